// The boot and the rules every screen rests on: texts, sizes, the settings cipher, input edges, messages, data assets.
using MyGame;
using UnityEngine;
using Xunit;

public class CoreTests
{
    [Fact]
    public void BootReadsTextsFromTheTable()
    {
        TestHost.Start("Boot");
        GlobalWork gWork = GlobalWork.Instance;
        Assert.Equal("Stardust", gWork.localKingText.GetLocaliseText("UI_SYS_122", (int)DefineEnum.LANGUAGE.LANGUAGE_ENGLISH));
        Assert.Equal("NO_SUCH_ID", gWork.localKingText.GetLocaliseText("NO_SUCH_ID", (int)gWork.language));
        Assert.Equal(44, gWork.siMission.Length);
        Assert.Equal(-1, gWork.siGame.u8EquipItem);
    }

    [Fact]
    public void SizesAreTenthsOfAMillimetre()
    {
        Assert.Equal("65m0cm0mm", StringHelper.ConvertSizeToString(StringHelper.GetDiplayKatariSizeUnit(650000), null));
        Assert.Equal("1cm2mm", StringHelper.ConvertSizeToString(StringHelper.GetDiplayKatariSizeUnit(123), null));
    }

    [Fact]
    public void CryptRoundTripsToAsciiAndRejectsGarbage()
    {
        string secret = Crypt.Encrypt("0,1,1,0,0,1,1,1,");
        Assert.NotEqual("0,1,1,0,0,1,1,1,", secret);
        Assert.All(secret, c => Assert.True(c < 128));
        Assert.Equal("0,1,1,0,0,1,1,1,", Crypt.Decrypt(secret));
        Assert.Equal("", Crypt.Decrypt("not a cipher"));
    }

    [Fact]
    public void InputIsDownOnlyOnTheFrameOfThePress()
    {
        TestHost.Start("Boot");
        InputStatus pad = InputController.Instance.Pad(0);
        Host.SetKey(KeyCode.Return, true);
        Host.Frame();
        Assert.True(pad.IsDown(InputStatus.KeyMap.A));
        Assert.True(InputController.Instance.IsSelectDown(0));
        Host.Frame();
        Assert.False(pad.IsDown(InputStatus.KeyMap.A));
        Assert.True(pad.IsPush(InputStatus.KeyMap.A));
        Host.SetKey(KeyCode.Return, false);
        Host.Frame();
        Assert.False(pad.IsPush(InputStatus.KeyMap.A));
    }

    [Fact]
    public void MessagePagesTurnWithDecideThenEnd()
    {
        TestHost.Start("Boot");
        MsgSys msg = Object.FindObjectOfType<MsgSys>();
        msg.gYm_MessageForceEnd();
        msg.gYm_MessageRequest("@SEL_MUSEIGEN");
        Host.Frame();
        Assert.Equal(Define.TRUE, msg.gYm_MessageCheckJob());
        string first = msg.textWindow.text;
        Host.Press(KeyCode.Return);
        Host.Frame();
        Assert.NotEqual(first, msg.textWindow.text);
        Assert.Equal(Define.TRUE, msg.gYm_MessageCheckJob());
        Host.Frame();
        Host.Press(KeyCode.Return);
        Host.Frame();
        Assert.Equal(Define.FALSE, msg.gYm_MessageCheckJob());
    }

    [Fact]
    public void DataAssetsLoadThenIndex()
    {
        TestHost.Start("Boot");
        Entity_eula eula = Resources.Load<Entity_eula>("Data/Entity_eula");
        Assert.Equal("Do you agree?", eula.getParam("EULA_02")["en"]);
        Assert.Empty(eula.getParam("nope"));
        Entity_aoignore ignore = Resources.Load<Entity_aoignore>("Data/Entity_aoignore");
        Assert.Equal("node_house_01", ignore.GetStageParam(2)[0]);
        Assert.Null(ignore.GetStageParam(9));
        Assert.Equal("The End", Resources.Load<Entity_endRoll>("Data/Entity_endRoll").list_eng[1].CONTENT);
    }
}
