/// <summary>
/// Saved record of one mission, indexed by (int)GAMEINFO_MIS. u32ClearSize is in tenths of a
/// millimetre; u32CatchRanking[0] is the star name number.
/// </summary>
public class SI_MISSION
{
    public int u16ClearCount;
    public int u16CatchCount_B;
    public int[] u32CatchRanking = new int[3];
    public int u32ClearSize;
    public int u8Rating;
    public int u8Name_A;
}
