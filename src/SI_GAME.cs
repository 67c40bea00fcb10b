/// <summary>
/// Saved game-wide record. u8EquipItem -1 is nothing worn; u8SwItem 1 is a gift owned, u8ItemList 1
/// a gift not yet seen; oujiArray 1 is a cousin found (0 is the prince); u8SwMonoCatch 1 is a
/// thing ever rolled up, by monoName index.
/// </summary>
public class SI_GAME
{
    public int explainedEternal;
    public int u8SwAppearNewConstellation;
    public int u8EquipItem = -1;
    public int u16StarDustCount;
    public int[] oujiArray = new int[24];
    public int[] u8SwMonoCatch = new int[0];
    public int[] u8ItemList = new int[15];
    public int[] u8SwItem = new int[15];
}
