// The boot and the rules every screen rests on: texts and data assets.
using UnityEngine;
using Xunit;

public class CoreTests
{
    [Fact]
    public void BootReadsTextsFromTheTable()
    {
        TestHost.Start("Boot");
        GlobalWork gWork = GlobalWork.Instance;
        // Looks up UI_SYS_122 in English explicitly, so the result does not depend on the language
        // the boot chose.
        Assert.Equal("Stardust", gWork.localKingText.GetLocaliseText("UI_SYS_122", (int)DefineEnum.LANGUAGE.LANGUAGE_ENGLISH));
        // An id missing from the table comes back unchanged.
        Assert.Equal("NO_SUCH_ID", gWork.localKingText.GetLocaliseText("NO_SUCH_ID", (int)gWork.language));
        // After boot there are 44 mission records, and u8EquipItem starts at -1.
        Assert.Equal(44, gWork.siMission.Length);
        Assert.Equal(-1, gWork.siGame.u8EquipItem);
    }

    [Fact]
    public void DataAssetsLoadThenIndex()
    {
        TestHost.Start("Boot");
        Entity_eula eula = Resources.Load<Entity_eula>("Data/Entity_eula");
        Assert.Equal("Do you agree?", eula.getParam("EULA_02")["en"]);
        // A key with no row gives an empty collection, not null, while a stage with no entry below
        // gives null.
        Assert.Empty(eula.getParam("nope"));
        Entity_aoignore ignore = Resources.Load<Entity_aoignore>("Data/Entity_aoignore");
        Assert.Equal("node_house_01", ignore.GetStageParam(2)[0]);
        Assert.Null(ignore.GetStageParam(9));
        Assert.Equal("The End", Resources.Load<Entity_endRoll>("Data/Entity_endRoll").list_eng[1].CONTENT);
    }
}
