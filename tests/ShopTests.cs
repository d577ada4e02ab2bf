/*
 * Starts the shop scene from saved preference values and feeds it frames of key, pad, stick and
 * tap input. The tests then check the listed weapons, the equipped slots, the money digits, the
 * pop-ups and the saved prefs. Open and Press are the drivers every test goes through: Open starts
 * the scene and runs one idle frame, and Press follows each input frame with a 0.3 s wait.
 * Children, Shown, Anim and Text read scene state back by object path.
 */
using System.Linq;
using Example;
using UnityEngine;
using Xunit;

public class ShopTests
{
    /// <summary>Opens the shop and runs its first frame.</summary>
    static void Open(params string[] settings)
    {
        // Settings are key=value preference pairs such as money=1234 or slot1=usp.
        Play.Start("shop", settings);
        Host.Run("");
    }

    /// <summary>Each line a frame, then the 0.3 s repeat delay.</summary>
    static void Press(params string[] lines)
    {
        foreach (string line in lines)
        {
            Host.Run(line);
            Host.Run("wait 0.3");
        }
    }

    static string[] Children(string path)
    {
        Transform parent = GameObject.Find(path).transform;
        // Names come back in child order, so assertions on them also check the order of the list
        // and the slots.
        return Enumerable.Range(0, parent.childCount).Select(i => parent.GetChild(i).name).ToArray();
    }

    static bool Shown(string path) => Host.Find<Renderer>(path).enabled;

    static string Anim(string path) => Host.Find<PackedSprite>(path).anim;

    static string Text(string path) => Host.Find<UIControl>(path).text;

    [Fact]
    public void OpensFromTheSavedPrefs()
    {
        Open("money=1234", "weapon0=2", "weapon1=1", "slot1=usp", "slot2=gelaote");
        // weapon0=2 reads as owned and weapon1=1 as for sale, and the list holds those two entries
        // followed by nine locked ones; slot1 and slot2 fill button1 and button2 in that order.
        Assert.Equal(new[] { "gelaote(Clone)", "usp(Clone)" }.Concat(Enumerable.Repeat("locked(Clone)", 9)), Children("Scroll List/Mover"));
        Assert.Equal("owned", Text("Scroll List/Mover/gelaote(Clone)"));
        Assert.Equal("for sale", Text("Scroll List/Mover/usp(Clone)"));
        Assert.Equal("usp", Text("button1/usp(Clone)"));
        Assert.Equal("gelaote", Text("button2/gelaote(Clone)"));
        Assert.Equal(0, GameObject.Find("button3").transform.childCount);
        // Money fills digit2 to digit5 from the ones place up: 1234 gives digit5 "1", digit4 "2",
        // digit3 "3" and digit2 "4", while digit1 gets no animation.
        Assert.Equal(new[] { null, "4", "3", "2", "1" }, new[] { "digit1", "digit2", "digit3", "digit4", "digit5" }.Select(Anim));
        // The guide shows while weapons_tutorial is unset, and opening the shop stores 1, so the
        // second open skips it.
        Assert.NotNull(GameObject.Find("Scroll List/NewbieGuide"));
        Assert.Equal(1, PlayerPrefs.GetInt("weapons_tutorial"));

        Open("weapons_tutorial=1");
        Assert.Null(GameObject.Find("Scroll List/NewbieGuide"));
    }

    [Fact]
    public void BrowsingShowsStatsNoticeAndCursorAndStaysPutOnALockedEntry()
    {
        Open("weapon0=2", "weapon1=1");
        // left moves into the weapon list and down selects entry 1, the usp; its power and speed
        // textures are named from DataSettings and its notice is M92F.
        Press("left", "down");
        DataSettings settings = Host.Find<DataSettings>("DataSettings");
        Assert.Equal("power" + settings.selectWeapon1_Power, Host.Find<Renderer>("PowerBar").material.mainTexture.name);
        Assert.Equal("speed" + settings.selectWeapon1_Speed, Host.Find<Renderer>("SpeedBar").material.mainTexture.name);
        Assert.True(Shown("WeaponNotice/M92F"));
        Assert.False(Shown("WeaponNotice/pistol"));
        Vector3 cursor = GameObject.Find("SetWeaponActive").transform.position;
        // The cursor sits at the selected entry, offset by (-0.08, 0, 0.1).
        Assert.Equal(GameObject.Find("Scroll List/Mover/usp(Clone)").transform.position + new Vector3(-0.08f, 0, 0.1f), cursor);

        Play.Output();
        // The next entry is locked: moving onto it logs no exception and changes the notice, but
        // the cursor keeps its last position.
        Press("down");
        Assert.DoesNotContain("Exception", Play.Output());
        Assert.True(Shown("WeaponNotice/DE"));
        Assert.Equal(cursor, GameObject.Find("SetWeaponActive").transform.position);
        Press("down");
        Assert.True(Shown("WeaponNotice/Magnam"));
    }

    [Fact]
    public void BuyingConfirmsCancelsAndNeedsTheMoney()
    {
        Open("money=5000", "weapon0=2", "weapon1=1");
        // k on a for-sale weapon opens the buy pop-up with buy highlighted; right moves the
        // highlight to quxiaoactive, and k there closes the pop-up without buying.
        Press("left", "down", "k");
        Assert.True(Shown("IsBuyTips/buyactive"));
        Assert.False(Shown("IsBuyTips/buynormal"));
        Press("right");
        Assert.True(Shown("IsBuyTips/quxiaoactive"));
        Press("k");
        Assert.False(Shown("IsBuyTips/quxiaoactive"));
        Assert.Equal(1, PlayerPrefs.GetInt("weapon1"));

        // The pop-up opens again on buy, so confirming straight away buys.
        Press("k", "k");
        // The usp costs 1000 here: 5000 drops to 4000, weapon1 goes from 1 to 2, and the digits
        // read 4, 0, 0, 0 from digit5 down.
        Assert.Equal(4000, PlayerPrefs.GetInt("money"));
        Assert.Equal(2, PlayerPrefs.GetInt("weapon1"));
        Assert.Equal(new[] { null, "0", "0", "0", "4" }, new[] { "digit1", "digit2", "digit3", "digit4", "digit5" }.Select(Anim));
        UIListItem entry = Host.Find<UIScrollList>("Scroll List").GetItem(1);
        Assert.Equal(("usp(Clone)", "owned"), (entry.name, entry.text));
        Assert.Contains("play buy on BuySound", Play.Output());

        // With only 500, the notenough pop-up opens instead, and closing it leaves both money and
        // weapon1 unchanged.
        Open("money=500", "weapon1=1");
        Press("left", "down", "k");
        Assert.True(Shown("NotenoughTips/notenough"));
        Assert.False(Shown("IsBuyTips/buyactive"));
        Press("k");
        Assert.False(Shown("NotenoughTips/notenough"));
        Assert.Equal(500, PlayerPrefs.GetInt("money"));
        Assert.Equal(1, PlayerPrefs.GetInt("weapon1"));
    }

    [Fact]
    public void EquippingFillsTheFirstFreeSlotOnceUntilTheSlotsAreFull()
    {
        Open("money=9000", "weapon0=2", "weapon1=2", "weapon2=2", "weapon3=2", "weapon4=2");
        // k on an owned weapon equips it, and pressing k again on the same weapon does not add a
        // second copy.
        Press("left", "k", "k");
        Assert.Equal(new[] { "gelaote(Clone)" }, Children("button1"));
        Assert.Empty(Children("button2"));
        // Each further owned weapon goes into the next free slot, so the four slots fill in order
        // and the fifth weapon opens slotsfull.
        Press("down", "k", "down", "k", "down", "k");
        Assert.Equal(new[] { "usp(Clone)" }, Children("button2"));
        Assert.Equal(new[] { "diyuzuolun(Clone)" }, Children("button4"));
        Assert.False(Shown("MaxTips/slotsfull"));
        Press("down", "k");
        Assert.True(Shown("MaxTips/slotsfull"));

        // Confirming closes the pop-up and does not buy the owned weapon again.
        Press("k");
        Assert.False(Shown("MaxTips/slotsfull"));
        Assert.Equal(9000, PlayerPrefs.GetInt("money"));
    }

    [Fact]
    public void UnequippingClosesUpTheSlotsByKeysAndByTaps()
    {
        Open("slot1=gelaote", "slot2=usp", "slot3=shamozhiying");
        // right then k removes usp from button2, and shamozhiying moves up from button3 so no gap
        // is left.
        Press("right", "k");
        Assert.Equal(new[] { "gelaote(Clone)" }, Children("button1"));
        Assert.Equal(new[] { "shamozhiying(Clone)" }, Children("button2"));
        Assert.Empty(Children("button3"));

        // A tap takes effect on the following frame; the first tap, made before 1.1 s of play,
        // leaves the slots unchanged, while the same tap after that time removes gelaote.
        Host.Run("tap button1/gelaote(Clone)");
        Host.Run("");
        Assert.Equal(new[] { "gelaote(Clone)" }, Children("button1"));
        Play.Until(1.1f);
        Host.Run("tap button1/gelaote(Clone)");
        Host.Run("");
        Assert.Equal(new[] { "shamozhiying(Clone)" }, Children("button1"));
        Assert.Empty(Children("button2"));
    }

    [Fact]
    public void PlayingSavesTheLoadoutOrThePistolAndLoadsTheGame()
    {
        Open("slot1=usp", "slot2=m249");
        // The first k removes usp, up reaches the play button, and the final k saves every slot,
        // with empty ones stored as blank strings, before requesting GameSceneLoading.
        Press("k", "up");
        Host.Run("k");
        Assert.Equal("GameSceneLoading", Application.RequestedLevel);
        Assert.Equal(new[] { "m249", "", "", "" }, new[] { "slot1", "slot2", "slot3", "slot4" }.Select(PlayerPrefs.GetString));

        // With nothing equipped, playing stores gelaote in slot1.
        Open();
        Press("up");
        Host.Run("k");
        Assert.Equal("GameSceneLoading", Application.RequestedLevel);
        Assert.Equal("gelaote", PlayerPrefs.GetString("slot1"));
    }

    [Fact]
    public void QGoesBackToTheMenu()
    {
        Open();
        // q alone, with no wait after it, requests MenuScene2.
        Host.Run("q");
        Assert.Equal("MenuScene2", Application.RequestedLevel);
    }

    [Fact]
    public void ThePadBuysEquipsAndGoesBack()
    {
        Open("money=5000", "weapon1=1");
        // The empty line is a frame with nothing held; the stick at (0, 0.9) moves down, and the
        // pad keys that follow buy the usp and equip it into button1.
        Press("pad0:KEY_POV_LEFT", "", "stick0:0,0.9", "pad0:KEY_B", "pad0:KEY_Y", "pad0:KEY_A");
        Assert.Equal(2, PlayerPrefs.GetInt("weapon1"));
        Assert.Equal(new[] { "usp(Clone)" }, Children("button1"));
        // pad1 is a second pad, and its START also returns to MenuScene2.
        Host.Run("pad1:KEY_START");
        Assert.Equal("MenuScene2", Application.RequestedLevel);
    }
}
