// The Prince's star on "UI_MainMenu": the places moved with L1/R1, presents worn and taken off, saves and loads, volumes.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class OujiStarTests
{
    /// <summary>
    /// Shorthand for the shared game state that setup and assertions read and write.
    /// </summary>
    static GlobalWork G => GlobalWork.Instance;

    static void Start(Action setup = null)
    {
        TestHost.Start("UI_MainMenu", setup);
        // Two frames let the menu's places and panels start before keys are pressed.
        Host.Frames(2);
    }

    /// <summary>Presses a key, then lets the panels' repeat delays and hand-overs run out.</summary>
    static void Key(KeyCode key, int frames = 8)
    {
        Host.Press(key);
        Host.Frames(frames);
        // Any logged exception fails at the key that caused it.
        Assert.DoesNotContain(Host.Log, l => l.StartsWith("Exception"));
    }

    /// <summary>R1 moves from the Earth to the star, and its menu opens entry 0 presents, 1 save or 2 sound.</summary>
    static void Open(int entry)
    {
        Key(KeyCode.E, 20);
        for (int i = 0; i < entry; i++)
            Key(KeyCode.DownArrow, 2);
        Key(KeyCode.Return);
    }

    /// <summary>
    /// GameObject.Find returns only active objects, so false means inactive or absent.
    /// </summary>
    static bool Active(string name) => GameObject.Find(name) != null;
    static string Text(string name) => GameObject.Find(name).GetComponent<Text>().text;
    /// <summary>
    /// Names of the active direct children of pre_root joined with commas; an empty string when
    /// nothing is worn.
    /// </summary>
    static string Worn() => string.Join(",", GameObject.Find("pre_root").transform.Cast<Transform>()
        .Where(t => t.gameObject.activeSelf).Select(t => t.name));

    [Fact]
    public void LAndRMoveRoundThePlacesAndOnlyThePlaceShownReadsTheKeys()
    {
        // With mission 1 cleared, R1 (E) goes Earth, star, mushroom and back to Earth, and L1 (Q)
        // walks the same ring the other way.
        Start(() => G.siMission[1].u16ClearCount = 1);
        string[] titles = { "Prince's Star", "Mushroom", "Earth", "Mushroom", "Prince's Star" };
        for (int i = 0; i < titles.Length; i++)
        {
            Key(i < 3 ? KeyCode.E : KeyCode.Q, 20);
            Assert.Equal(titles[i], Text("EarthCanvas/Title"));
        }
        // On the star the down key moves its menu cursor, while the Earth's globe object is
        // inactive.
        Key(KeyCode.DownArrow);
        Assert.True(Active("_go_menuCursor1"));
        Assert.False(Active("Sphere"));         // the Earth is off: its globe does not turn
        Key(KeyCode.Return);
        // While a panel is open R1 does not change the place.
        Key(KeyCode.E, 20);                     // a panel is open: no move
        Assert.Equal("Prince's Star", Text("EarthCanvas/Title"));
        Key(KeyCode.Escape);
        Key(KeyCode.Q, 20);
        // Starting mission 02 plays select sound 10, after which R1 is ignored and no star panel
        // is active.
        Host.Trigger(GameObject.Find("Icon02"), true);
        Key(KeyCode.Return);
        Key(KeyCode.E, 20);                     // the mission has started: no move, and nothing opens on the star
        Assert.Equal("Earth", Text("EarthCanvas/Title"));
        Assert.Contains("SE SELECT 10", Host.Log);
        Assert.False(Active("_go_parent"));
    }

    [Fact]
    public void PresentIsWornFromTheRingAndTakenOff()
    {
        Start(() =>
        {
            // Items 0 to 2 are owned, and item 2 is also marked new, which shows the new-present
            // badge.
            G.siGame.u8SwItem[0] = G.siGame.u8SwItem[1] = G.siGame.u8SwItem[2] = 1;
            G.siGame.u8ItemList[2] = 1;
        });
        // Decide on the Earth opens nothing on the star.
        Key(KeyCode.Return);
        Assert.False(Active("_go_present"));    // the star's menu reads no keys while the Earth is shown
        Open(0);
        Assert.True(Active("_go_newPresent"));
        Assert.Equal("Sumo belt", Text("_text_presentName"));
        // Wearing item 2 shows pre_03, one above the item index, and darkens ring image 4.
        Key(KeyCode.Return);
        Assert.Equal(2, G.siGame.u8EquipItem);
        Assert.Equal("pre_03", Worn());
        Assert.Equal(Color.black, GameObject.Find("_image_ringMenu4").GetComponent<Image>().color);
        Key(KeyCode.LeftArrow);
        Assert.Equal("???", Text("_text_presentName"));
        Assert.Equal("present_rotation_L", GameObject.Find("_animator_ringMenu").GetComponent<Animator>().currentState);
        // Left moves to an item not owned, shown as "???", whose decide changes nothing.
        Key(KeyCode.Return);
        Assert.Equal(2, G.siGame.u8EquipItem);  // not owned: nothing
        Key(KeyCode.Escape);
        Assert.False(Active("_go_present"));
        // Closing the ring clears every new mark, and the badge goes with it.
        Assert.All(G.siGame.u8ItemList, v => Assert.Equal(0, v));
        Assert.False(Active("_go_newPresent"));
        Key(KeyCode.Return);                    // the menu is back: the ring opens on the worn present
        Assert.Equal("Sumo belt", Text("_text_presentName"));
        // Decide on the worn present takes it off: -1, nothing worn, ring image white again.
        Key(KeyCode.Return);
        Assert.Equal(-1, G.siGame.u8EquipItem);
        Assert.Equal("", Worn());
        Assert.Equal(Color.white, GameObject.Find("_image_ringMenu4").GetComponent<Image>().color);
    }

    [Fact]
    public void OnlyAnOwnedPresentInRangeIsWorn()
    {
        Start(() =>
        {
            G.siGame.u8SwItem[12] = 1;
            G.siGame.u8EquipItem = 12;
        });
        // Item 12 owned and worn shows pre_13 and counts as having a camera.
        Assert.Equal("pre_13", Worn());
        Assert.True(UIOujiWear.HaveACamera());
        UIOujiWear wear = UnityEngine.Object.FindObjectOfType<UIOujiWear>();
        // 20 is out of range and 3 is not owned, so each leaves nothing worn, and the camera check
        // turns false.
        foreach (int equip in new[] { 20, 3 })
        {
            G.siGame.u8EquipItem = equip;
            wear.WearItem();
            Assert.Equal("", Worn());
        }
        Assert.False(UIOujiWear.HaveACamera());
    }

    [Fact]
    public void SaveThenLoadRestoresSiGameAndSiMission()
    {
        Start(() =>
        {
            // Old save slots are removed first so the save panel starts with every slot empty and
            // load unavailable.
            Directory.CreateDirectory(Application.persistentDataPath);
            foreach (string file in Directory.GetFiles(Application.persistentDataPath, "save_slot*.dat"))
                File.Delete(file);
            G.siMission[1].u16ClearCount = 1;
            G.siMission[5].u32ClearSize = 12345;
            G.siGame.u8SwItem[4] = 1;
            G.siGame.u8EquipItem = 4;
        });
        Open(1);
        // With no save, left leaves the save choice selected.
        Key(KeyCode.LeftArrow);                 // no save yet: load cannot be chosen
        Assert.True(Active("_image_saveSelected"));
        Key(KeyCode.Return);
        Assert.Equal("Save", Text("_text_mode"));
        Assert.Equal("1  Empty", Text("_text_slot0"));
        Key(KeyCode.Return);
        Assert.Equal("Save here?", GameObject.Find("textMP_description").GetComponent<TMPro.TMP_Text>().text);
        // Confirming writes save_slot0.dat and shows the one-button dialog, whose decide closes
        // the panel.
        Key(KeyCode.Return);
        Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "save_slot0.dat")));
        Assert.True(Active("DialogOne"));
        Key(KeyCode.Return);
        Assert.False(Active("_go_parent"));

        // A fresh start does not keep the previous state, so the values below can only come from
        // the load.
        Start();
        Assert.Equal(0, G.siMission[1].u16ClearCount);
        Open(1);
        // Escape closes the save panel; decide reopens it, and now that a save exists right
        // selects load.
        Key(KeyCode.Escape);
        Assert.False(Active("_go_parent"));
        Key(KeyCode.Return);
        Key(KeyCode.RightArrow);
        Assert.True(Active("_image_loadSelected"));
        Key(KeyCode.Return);
        Assert.Equal("Load", Text("_text_mode"));
        Assert.Equal("1  1 cleared", Text("_text_slot0"));
        Key(KeyCode.DownArrow);
        // Slot 1 is empty, so decide there opens no yes/no dialog.
        Key(KeyCode.Return);                    // an empty slot is not loaded
        Assert.False(Active("DialogYesNo"));
        Key(KeyCode.UpArrow);
        Key(KeyCode.Return);
        GameObject star = GameObject.Find("OujiStar");
        // The star is moved off home so the assertion below shows the load brings it back.
        star.transform.localPosition = new Vector3(3f, 0f, 0f);
        Key(KeyCode.Return, 20);
        Assert.Equal(1, G.siMission[1].u16ClearCount);
        Assert.Equal(12345, G.siMission[5].u32ClearSize);
        Assert.Equal(1, G.siGame.u8SwItem[4]);
        Assert.Equal(4, G.siGame.u8EquipItem);
        // The load restores all 44 missions together with the item and equip values.
        Assert.Equal(44, G.siMission.Length);
        Assert.False(Active("_go_parent"));
        Assert.Equal(Vector3.zero, star.transform.localPosition);   // home again: the menu listens
        Key(KeyCode.DownArrow, 1);
        Assert.True(Active("_go_menuCursor1"));
        Key(KeyCode.Q, 20);                     // back on the Earth: the loaded progress opens 02
        Host.Trigger(GameObject.Find("Icon02"), true);
        // Mission 02's goal text appears on the Earth after the load.
        Assert.Equal("Roll it up to 1m50cm", Text("EarthCanvas/EarthUI/Content"));
    }

    [Fact]
    public void VolumeStepsByOne33rdClampsAndIsKeptOnClose()
    {
        Start(() =>
        {
            G.bgmVolume = 0.5f;
            G.seVolume = 0f;
        });
        Open(2);
        Slider bgm = GameObject.Find("_slider_bgm").GetComponent<Slider>();
        Slider se = GameObject.Find("_slider_se").GetComponent<Slider>();
        Assert.Equal(0.5f, bgm.value);
        Assert.Equal(0f, se.value);
        Host.Log.Clear();
        Key(KeyCode.RightArrow);
        // Each step is 1/33 of the range: 0.5 + 0.030303 is logged as 0.530303.
        Assert.Equal(0.5f + 1f / 33, bgm.value, 5);
        Assert.Contains("vol BGM 0.530303", Host.Log);
        // X sets the BGM volume straight to its maximum, 1.
        Key(KeyCode.X);
        Assert.Equal(1f, bgm.value);
        Assert.Contains("vol BGM 1", Host.Log);
        Key(KeyCode.DownArrow);
        Host.Log.Clear();
        // The SE volume is already 0, so left clamps there and logs no volume change.
        Key(KeyCode.LeftArrow);
        Assert.Equal(0f, se.value);
        Assert.DoesNotContain(Host.Log, l => l.StartsWith("vol"));
        Key(KeyCode.Escape);
        Assert.False(Active("_go_music"));
        // Closing the panel keeps the slider values in the shared BGM and SE volumes.
        Assert.Equal(1f, G.bgmVolume);
        Assert.Equal(0f, G.seVolume);
    }
}
