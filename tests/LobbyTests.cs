/*
 * Drives the lobby through clicks, key presses and run time, then checks which panels are active,
 * the saved PlayerPrefs values, the recorded SDK calls and the window stack. Every test starts
 * from BootToLobby, often after seeding PlayerPrefs so the lobby reads a chosen profile or chapter
 * progress. UI paths are built from the shared prefixes and the Window helper. OpenChapter opens
 * the level area before picking a chapter, so chapter tests can call it repeatedly. The last tests
 * use UIMainController and UIWindowManager directly to check push, pop, replace and window reuse.
 */
using System.Collections.Generic;
using System.Linq;
using com.obritra.sdk;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Jobs 3, 4, 5 and 16: the lobby, chapter and level choice, playing a level, the window stack.</summary>
public class LobbyTests : GameTest
{
    /// <summary>
    /// Bottom bar grid holding the Play, Lobby, Shop, Rank and Setting buttons; the trailing slash
    /// lets child names be appended directly.
    /// </summary>
    private const string Bar = "UIRoot/UIRootHelp/Bottom/GridLayOut/";
    /// <summary>
    /// Top strip of the chapter map, holding the profile, video and rate buttons.
    /// </summary>
    private const string Top = "UIRoot/UIRootBack/MapChoosePlane/TopPlane/";
    /// <summary>
    /// Level-choice area; callers strip the trailing slash with TrimEnd when they need the object
    /// itself rather than a prefix.
    /// </summary>
    private const string Levels = "UIRoot/UIRootBack/MapChoosePlane/MapLevelChoose/";
    /// <summary>
    /// Lock overlay inside the level content; its active state is how these tests tell a locked
    /// chapter from an open one.
    /// </summary>
    private const string Lock = Levels + "MapLevelContent/LevelLockedTips";
    private const string Play = Bar + "Button_Play";

    /// <summary>
    /// Builds a window path under one UI root, with the panel named after the type plus Panel; for
    /// example Window("UIRootFront", "Setting") gives UIRoot/UIRootFront/SettingPanel/Setting.
    /// </summary>
    private static string Window(string root, string type)
    {
        return "UIRoot/" + root + "/" + type + "Panel/" + type;
    }

    private void OpenChapter(int chapter)
    {
        // Play is clicked only when the level area is hidden, because Play with the area open
        // tries to start a level, as the locked-chapter test shows.
        if (!IsActive(Levels.TrimEnd('/')))
        {
            Click(Play);
            // Gives the level area a tenth of a second to appear before its chapter button is
            // clicked.
            Engine.Run(0.1f);
        }
        Click(Levels + "MapGrid/ChooseMapBtn" + chapter);
    }

    /// <summary>
    /// Collects the Toggle of every grid child in child order, so index 0 is level 1 and index 19
    /// is level 20.
    /// </summary>
    private static List<Toggle> LevelToggles()
    {
        Transform grid = Engine.Find(Levels + "MapLevelContent/MapLevelGrid").transform;
        return Enumerable.Range(0, grid.childCount).Select(i => grid.GetChild(i).GetComponent<Toggle>()).ToList();
    }

    /// <summary>Own name, head and flag come from the saved profile; an unknown country hides the flag.</summary>
    [Theory]
    [InlineData("US", true)]
    [InlineData("ZZ", false)]
    public void LobbyShowsSavedNameHeadAndFlag(string country, bool flagShown)
    {
        // The profile keys are written before boot so they are in place when the lobby is built.
        PlayerPrefs.SetString("PlayFabDisplayName", "Sniper7");
        PlayerPrefs.SetInt("PlayFabHeadIconIndex", 3);
        PlayerPrefs.SetString("SelfCountryCode", country);
        BootToLobby();
        Assert.Equal("Sniper7", TextOf(Top + "Button_SelfInfo/Text_Name"));
        // Only the sprite name's ending is checked, so head index 3 must pick a sprite whose name
        // ends in Head3.
        Assert.EndsWith("Head3", Get<Image>(Top + "Button_SelfInfo/Image_Head").sprite.name);
        Image flag = Get<Image>(Top + "Button_SelfInfo/Image_Country");
        // For ZZ the flag Image stays but is disabled, so its sprite is checked only in the US
        // case.
        Assert.Equal(flagShown, flag.enabled);
        if (flagShown)
        {
            Assert.EndsWith(country, flag.sprite.name);
        }
    }

    /// <summary>Job 3: the bottom bar splits the screen in five; each button opens its window or returns to the lobby.</summary>
    [Fact]
    public void BottomBarOpensEachWindowAndReturnsToLobby()
    {
        BootToLobby();
        // Each cell must be a fifth of the screen width to two decimal places; on a
        // 1000-pixel-wide screen that is 200.
        Assert.Equal(Screen.width / 5f, Get<GridLayoutGroup>(Bar.TrimEnd('/')).cellSize.x, 2);
        // Each pair names a bar button and the window type it opens under UIRootFront; returning
        // to the lobby after each one means every window is opened from the lobby.
        foreach (var (button, type) in new[] { ("Button_Shop", "ShopPlane"), ("Button_Rank", "LeaderBoard"), ("Button_Setting", "Setting") })
        {
            Click(Bar + button);
            Assert.True(IsActive(Window("UIRootFront", type)), type);
            Click(Bar + "Button_Lobby");
            Assert.False(IsActive(Window("UIRootFront", type)), type);
            // ShareParent being active is the sign that the lobby map is showing again.
            Assert.True(IsActive("UIRoot/UIRootBack/MapChoosePlane/ShareParent"));
        }
        Click(Top + "Button_SelfInfo");
        Assert.True(IsActive(Window("UIRootFront", "SelfProfile")));
        // Fails if any exception was recorded while the windows opened and closed.
        Assert.Empty(Engine.Exceptions);
    }

    /// <summary>The video button pays the reward after the ad and floats a tip; the rate button opens the store page.</summary>
    [Fact]
    public void VideoButtonPaysCoinsAndRateOpensStore()
    {
        BootToLobby();
        // The balance is read before the click so the reward is checked as a difference.
        int coins = ArchiveData.GetInstance().GetPlayerMoney();
        Click(Top + "Button_VideoReward");
        Assert.Contains(U3dPlugin.Calls, c => c.StartsWith("U3dCallIOS(50,"));
        // No time is run between the click and this check, so the reward must already be in
        // PlayerPrefs when the click returns.
        Assert.Equal(coins + GameConfig.watchVideoRewardNum, PlayerPrefs.GetInt("PlayerMoney"));
        GameObject tip = Engine.Find("Tips(Clone)");
        Assert.Equal("你获得 " + GameConfig.watchVideoRewardNum + "金币", tip.GetComponentInChildren<Text>().text);
        // The tip's height is sampled before half a second runs and must be higher afterwards,
        // which is how the floating is tested.
        float y = tip.transform.localPosition.y;
        Engine.Run(0.5f);
        Assert.True(tip.transform.localPosition.y > y);
        Click(Top + "ButtonRate");
        // Opening the store page is checked through the log text.
        Assert.Contains("OpenURL " + GameConfig.RateGameAndroidUrl, Log.ToString());
    }

    /// <summary>Escape opens settings; a second Escape quits only within 0.5 s.</summary>
    [Theory]
    [InlineData(0.3f, true)]
    [InlineData(0.6f, false)]
    public void EscapeOpensSettingsAndQuickSecondEscapeQuits(float gap, bool quits)
    {
        BootToLobby();
        Engine.PressKey(KeyCode.Escape);
        // One frame after the key press is enough for settings to appear.
        Engine.Frame();
        Assert.True(IsActive(Window("UIRootFront", "Setting")));
        // The gap is run between the presses: 0.3 s lies inside the 0.5 s limit and quits, 0.6 s
        // lies outside and does not.
        Engine.Run(gap);
        Engine.PressKey(KeyCode.Escape);
        // Extra time after the second press lets the quit request land before QuitRequested is
        // read.
        Engine.Run(0.3f);
        Assert.Equal(quits, Engine.QuitRequested);
    }

    /// <summary>Job 4: 20 toggles built once, labelled chapter-level, unlocked up to the saved progress; the choice is saved.</summary>
    [Fact]
    public void LevelPanelUnlocksLevelsUpToSavedProgress()
    {
        // Chapter 1 is saved at 11 and chapter 2 at 3; only chapter 2's progress is checked toggle
        // by toggle.
        PlayerPrefs.SetInt("MapLevel_ChooseMapBtn1", 11);
        PlayerPrefs.SetInt("MapLevel_ChooseMapBtn2", 3);
        BootToLobby();
        Click(Play);
        Engine.Run(0.1f);
        // The panel first shows chapter 1, whose first toggle reads 1-1.
        Assert.Equal("1-1", LevelToggles()[0].GetComponentInChildren<Text>().text);
        OpenChapter(2);
        Assert.False(IsActive(Lock));
        // Choosing a chapter saves its button name, which is what brings chapter 2 back after the
        // lobby round trip below.
        Assert.Equal("ChooseMapBtn2", PlayerPrefs.GetString("ChooseMapName"));
        // Leaving and reopening the panel checks that it still holds exactly 20 toggles, now
        // relabelled for chapter 2.
        Click(Bar + "Button_Lobby");
        Click(Play);
        Engine.Run(0.1f);
        List<Toggle> toggles = LevelToggles();
        Assert.Equal(20, toggles.Count);
        for (int i = 1; i <= 20; i++)
        {
            Assert.Equal("2-" + i, toggles[i - 1].GetComponentInChildren<Text>().text);
            // With progress 3, toggles 1 to 3 are interactable and 4 to 20 are not.
            Assert.Equal(i <= 3, toggles[i - 1].interactable);
        }
        // Index 2 is level 3, the highest unlocked level, which starts selected.
        Assert.True(toggles[2].isOn);
    }

    /// <summary>Chapters 3 and 4 without stars are locked, block play, and open through their own rewarded ad.</summary>
    [Theory]
    [InlineData(3, "0/20", "65")]
    [InlineData(4, "0/30", "66")]
    public void LockedChapterBlocksPlayUntilItsAdIsWatched(int chapter, string stars, string adId)
    {
        BootToLobby();
        OpenChapter(chapter);
        Assert.True(IsActive(Lock));
        // A fresh profile shows 0/20 stars for chapter 3 and 0/30 for chapter 4.
        Assert.Equal(stars, TextOf(Lock + "/Text_FillAmount"));
        Click(Play);
        // Half a second after Play the scene is still Main and Loading never opened, so a locked
        // chapter cannot start.
        Engine.Run(0.5f);
        Assert.Equal("Main", Engine.ActiveSceneName);
        Assert.False(IsActive(Window("UIRootFront", "Loading")));
        Click(Lock + "/Button_WatchAds");
        // Each chapter asks for its own ad id, 65 for chapter 3 and 66 for chapter 4, and the
        // unlock is checked straight after the click with no time run.
        Assert.Contains(U3dPlugin.Calls, c => c.StartsWith("U3dCallIOS(" + adId + ","));
        Assert.False(IsActive(Lock));
        Assert.False(GameConst.GetInstance().CheckIsLocked(chapter));
        Click(Play);
        // Once unlocked, Play opens Loading within the click.
        Assert.True(IsActive(Window("UIRootFront", "Loading")));
    }

    /// <summary>Chapters 5 to 7 are open from the start.</summary>
    [Fact]
    public void LastThreeChaptersAreUnlocked()
    {
        BootToLobby();
        // Only the first pass clicks Play; later passes find the level area open and just switch
        // chapter.
        for (int chapter = 5; chapter <= 7; chapter++)
        {
            OpenChapter(chapter);
            Assert.False(IsActive(Lock), "chapter " + chapter);
        }
    }

    /// <summary>Buying a chapter in the store unlocks it only when the store pays.</summary>
    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void StoreUnlocksChapterOnlyWhenPaid(bool pays)
    {
        // The store outcome is set before boot; paying unlocks chapter 3, not paying leaves it
        // locked.
        AppStore.PayForTests(pays);
        BootToLobby();
        OpenChapter(3);
        // The unlock handler is sent to the level-choice object as a message rather than reached
        // by a click.
        Engine.Send(Levels.TrimEnd('/'), "OnClickUnlockedMapBtn", null);
        Engine.Frame();
        // The lock flag and the overlay must agree: both locked when unpaid, both open when paid.
        Assert.Equal(!pays, GameConst.GetInstance().CheckIsLocked(3));
        Assert.Equal(!pays, IsActive(Lock));
    }

    /// <summary>Job 5: play pushes Loading, the SDK answers 113, the marker runs to the end, Level loads; the guide only the first time.</summary>
    [Theory]
    [InlineData(0, true)]
    [InlineData(1, false)]
    public void PlayLoadsLevelAndShowsGuideFirstTimeOnly(int playedBefore, bool guide)
    {
        // 0 marks a player who has not played and must see the guide; 1 must not.
        PlayerPrefs.SetInt("NewPlayerOnce", playedBefore);
        BootToLobby();
        OpenChapter(1);
        // Clearing the record ensures the 113 call found below comes from this Play click.
        U3dPlugin.Calls.Clear();
        Click(Play);
        Assert.True(IsActive(Window("UIRootFront", "Loading")));
        Assert.Contains(U3dPlugin.Calls, c => c.StartsWith("U3dCallIOS(113,"));
        RectTransform marker = Get<Image>(Window("UIRootFront", "Loading") + "/Image_SliderBG/Image_SliderContent").rectTransform;
        var xs = new List<float>();
        // Samples the marker's x once per frame while the scene is still Main, for at most 100
        // frames, so the loop ends as soon as Level has loaded.
        for (int n = 0; n < 100 && Engine.ActiveSceneName == "Main"; n++)
        {
            xs.Add(marker.anchoredPosition.x);
            Engine.Frame();
        }
        Assert.Equal("Level", Engine.ActiveSceneName);
        // A sample strictly between 0 and 666 shows the marker moved through the middle, and the
        // last sample before the switch must be exactly 666.
        Assert.Contains(xs, x => x > 0 && x < 666);
        Assert.Equal(666f, xs.Last());
        Assert.Equal(guide, IsActive("NewPlayerGUID/Image_Guide"));
        // The flag ends at 1 in both cases, so the guide cannot show a second time.
        Assert.Equal(1, PlayerPrefs.GetInt("NewPlayerOnce"));
    }

    /// <summary>Job 16: push moves the covered window back, pushing a type on the stack pops to it, close pops.</summary>
    [Fact]
    public void WindowStackPushesPopsToAndPops()
    {
        BootToLobby();
        UIMainController ui = UIMainController.GetInstance();
        // Shop, then Setting, then the profile are pushed, leaving the profile on top.
        Click(Bar + "Button_Shop");
        Click(Bar + "Button_Setting");
        Click(Top + "Button_SelfInfo");
        Assert.Equal(UIType.SelfProfile, ui.GetCurrentUIType());
        // The covered Setting window is now found under UIRootBack, so a push moves the previous
        // top window back.
        Assert.True(IsActive(Window("UIRootBack", "Setting")));
        // Escape closes only the top window, leaving Setting as the current type.
        Engine.PressKey(KeyCode.Escape);
        Engine.Frame();
        Assert.Equal(UIType.Setting, ui.GetCurrentUIType());
        Assert.False(IsActive("SelfProfilePanel/SelfProfile"));
        // Closing Setting with its button pops back to Shop, which returns to UIRootFront.
        Click(Window("UIRootFront", "Setting") + "/Button_Close");
        Assert.Equal(UIType.ShopPlane, ui.GetCurrentUIType());
        Assert.True(IsActive(Window("UIRootFront", "ShopPlane")));
        Assert.False(IsActive("SettingPanel/Setting"));
    }

    /// <summary>Replace swaps the top window; the help stack pushes, pops to and pops on its own root.</summary>
    [Fact]
    public void ReplaceAndHelpStack()
    {
        BootToLobby();
        UIMainController ui = UIMainController.GetInstance();
        // Replace puts Setting in Shop's place, so one Pop empties the main stack and the current
        // type becomes UnKnown.
        ui.Push(UIType.ShopPlane);
        ui.Replace(UIType.Setting);
        Assert.Equal(UIType.Setting, ui.GetCurrentUIType());
        Assert.False(IsActive("ShopPlanePanel/ShopPlane"));
        Assert.True(IsActive(Window("UIRootFront", "Setting")));
        ui.Pop();
        Assert.Equal(UIType.UnKnown, ui.GetCurrentUIType());
        Assert.False(IsActive("SettingPanel/Setting"));
        ui.HttpPush(UIType.Setting);
        ui.HttpPush(UIType.SelfProfile);
        Assert.Equal(UIType.SelfProfile, ui.GetCurrentHTTPUIType());
        Assert.True(IsActive(Window("UIRootHelp", "SelfProfile")));
        // Pushing Setting while it is lower on the help stack pops back to it and hides
        // SelfProfile.
        ui.HttpPush(UIType.Setting);
        Assert.Equal(UIType.Setting, ui.GetCurrentHTTPUIType());
        Assert.False(IsActive("SelfProfilePanel/SelfProfile"));
        ui.HttpPop();
        Assert.Equal(UIType.UnKnown, ui.GetCurrentHTTPUIType());
        Assert.False(IsActive("SettingPanel/Setting"));
        // The lobby button must also close a window left on the help stack.
        ui.HttpPush(UIType.SelfProfile);
        Click(Bar + "Button_Lobby");
        Assert.False(IsActive("SelfProfilePanel/SelfProfile"));
        // The bottom bar is hidden directly, and a push followed by a pop must show it again.
        Engine.Find("UIRoot/UIRootHelp/Bottom").SetActive(false);
        ui.Push(UIType.Setting);
        ui.Pop();
        Assert.True(IsActive("UIRoot/UIRootHelp/Bottom"));
    }

    /// <summary>A window is built once and reused, and rebuilt when its scene was reloaded.</summary>
    [Fact]
    public void WindowsAreReusedAndRebuiltAfterSceneChange()
    {
        BootToLobby();
        Click(Bar + "Button_Setting");
        // The window is kept so the same instance can be compared after a close and reopen.
        UIBaseWindow first = UIWindowManager.GetInstance().GetWindow(UIType.Setting);
        Click(Window("UIRootFront", "Setting") + "/Button_Close");
        Click(Bar + "Button_Setting");
        Assert.Same(first, UIWindowManager.GetInstance().GetWindow(UIType.Setting));
        // Reloading the start scene destroys the old window, so Unity's overloaded == reports the
        // held reference as null.
        LoadingScenesManager.GetInstance.LoadStartScene();
        Engine.Run(0.1f);
        Assert.True(first == null);
        Click(Bar + "Button_Setting");
        Assert.True(IsActive(Window("UIRootFront", "Setting")));
        // After the reload a new window instance is built instead of the destroyed one.
        Assert.NotSame(first, UIWindowManager.GetInstance().GetWindow(UIType.Setting));
        Assert.Empty(Engine.Exceptions);
    }
}
