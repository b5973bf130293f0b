using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using com.obritra.sdk;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Jobs 6, 7, 8, 9 and 18: a level, its pause, weapons, supply and pre-battle panels, effects.</summary>
public class LevelTests : GameTest
{
    private const string Play = "UIRoot/UIRootHelp/Bottom/GridLayOut/Button_Play";
    private const string Ctrl = "/Canvas/Controllers/";
    private const string Finish = "/Canvas/FinishPanel/";
    /// <summary>
    /// Grid names inside the in-level picker: owned weapons, and weapons that still show a price or
    /// ad label.
    /// </summary>
    private const string Owned = "GridLayOutGroup", Locked = "GridLayOutGroup_Unowned";

    /// <summary>
    /// Looked up on every access, so it always reads the Player of the scene that is currently
    /// loaded.
    /// </summary>
    private static vp_PlayerInventory Inv => Get<vp_PlayerInventory>("/Player");
    private static int Coins => ArchiveData.GetInstance().GetPlayerMoney();
    /// <summary>
    /// A "remaining/total" text, for example "3/3" when level 1-1 starts; KillAll stops when it
    /// begins with "0/".
    /// </summary>
    private static string EnemyInfo => vp_GlobalEventReturn<string>.Send("GetEnemyInfo");
    /// <summary>
    /// Counts lines of the engine's object dump that are exactly Enemy(Clone); Multiline lets ^ and
    /// $ match at each line.
    /// </summary>
    private static int Enemies => Regex.Matches(Engine.Show(), @"^Enemy\(Clone\)$", RegexOptions.Multiline).Count;

    /// <summary>
    /// The loop both waits for and bounds the scene switch, failing after 100 frames; the two
    /// frames after it let the new scene run its first updates before a caller reads it.
    /// </summary>
    private void EnterLevel()
    {
        Click(Play);
        for (int i = 0; i < 100 && Engine.ActiveSceneName != "Level"; i++) Engine.Frame();
        Assert.Equal("Level", Engine.ActiveSceneName);
        Engine.Frame();
        Engine.Frame();
    }

    /// <summary>
    /// The chapter and level are written after the first Play tap and 0.1 s, so they replace the
    /// lobby's default choice; EnterLevel's second Play tap then starts that level.
    /// </summary>
    private void StartLevel(string map, int level)
    {
        BootToLobby();
        Click(Play);
        Engine.Run(0.1f);
        GameConst.GetInstance().currentMapName = map;
        GameConst.GetInstance().currentMapLevel = level;
        EnterLevel();
    }

    /// <summary>
    /// Waits up to 300 frames for an enemy to spawn, sends it the method with the text "100" and
    /// steps one frame so the death is handled; the returned position lets tests compare it with
    /// spawn points and coin effects.
    /// </summary>
    private static Vector3 Kill(string method = "Damage")
    {
        for (int i = 0; i < 300 && Engine.Find("Enemy(Clone)") == null; i++) Engine.Frame();
        Vector3 at = Engine.Find("Enemy(Clone)").transform.position;
        Engine.Send("Enemy(Clone)", method, "100");
        Engine.Frame();
        return at;
    }

    /// <summary>
    /// Loops on the remaining count rather than on live objects, so enemies of later waves are
    /// waited for inside Kill.
    /// </summary>
    private static void KillAll()
    {
        while (!EnemyInfo.StartsWith("0/")) Kill();
    }

    /// <summary>
    /// Single throws unless exactly one level toggle is on; the label read is like "1-2".
    /// </summary>
    private static string SelectedLevel()
    {
        Transform grid = Engine.Find("MapLevelContent/MapLevelGrid").transform;
        Transform on = Enumerable.Range(0, grid.childCount).Select(grid.GetChild).Single(t => t.GetComponent<Toggle>().isOn);
        return on.Find("Text_Level").GetComponent<Text>().text;
    }

    /// <summary>
    /// Inactive children are dropped, and the order is the grid's child order, which the picker
    /// test compares with the expected price order.
    /// </summary>
    private static List<Transform> Slots(string grid)
    {
        Transform g = Engine.Find("/Canvas/WeaponChooseInGame/" + grid).transform;
        return Enumerable.Range(0, g.childCount).Select(g.GetChild).Where(t => t.gameObject.activeSelf).ToList();
    }

    private static string NameOf(Transform slot) => slot.Find("Text_WeaponName").GetComponent<Text>().text;

    private static Transform Slot(string grid, string name) => Slots(grid).Single(s => NameOf(s) == name);

    /// <summary>
    /// Calls the buy button directly with null event data instead of going through Engine.Click,
    /// then steps one frame for the result.
    /// </summary>
    private static void Tap(Transform slot)
    {
        slot.Find("Button_Buy").GetComponent<Button>().OnPointerClick(null);
        Engine.Frame();
    }

    [Fact]
    public void PlayerWinsFirstLevelFromLobbyAndGoesOnToTheNext()
    {
        BootToLobby();
        Click(Play);
        Engine.Run(0.5f);
        Assert.Equal("1-1", SelectedLevel());
        EnterLevel();
        Assert.False(IsActive("/Canvas/ZhanQianZhunBei"));
        int coins = Coins;
        for (int i = 0; i < 3; i++) Kill();
        // 4.5 s after the third kill the result panel is up, with 00:02 of play shown.
        Engine.Run(4.5f);
        Assert.Equal("胜利", TextOf(Finish + "Text_Result"));
        Assert.Equal("+900", TextOf(Finish + "Text_Reward"));
        Assert.Equal("00:02", TextOf(Finish + "Text_Time"));
        Assert.False(IsActive(Ctrl.TrimEnd('/')));
        // Winning 1-1 raises chapter 1's saved level to 2, which the lobby then selects as 1-2.
        Assert.Equal(2, ArchiveData.GetInstance().GetMapLevel("ChooseMapBtn1"));
        // The +900 reward is not paid while the result panel is shown; it arrives only after
        // Button_Next returns to Main.
        Assert.Equal(coins, Coins);
        Click(Finish + "Button_Next");
        Engine.Run(0.5f);
        Assert.Equal("Main", Engine.ActiveSceneName);
        Assert.Equal(coins + 900, Coins);
        Assert.Equal("1-2", SelectedLevel());
        Assert.Empty(Engine.Exceptions);
    }

    /// <summary>
    /// Enemies appear between 1.8 s and 2.1 s after entry; for example chapter 7 level 5 gives 8
    /// enemies of hp 10, two of them at once.
    /// </summary>
    [Theory]
    [InlineData("ChooseMapBtn1", 1, 3, 2, 2)]
    [InlineData("ChooseMapBtn7", 5, 8, 10, 2)]
    [InlineData("ChooseMapBtn7", 13, 14, 14, 3)]
    public void EnemyCountHealthAndFirstWaveFollowChapterAndLevel(string map, int level, int total, float hp, int wave)
    {
        StartLevel(map, level);
        Engine.Run(1.8f);
        Assert.Equal(0, Enemies);
        Engine.Run(0.3f);
        Assert.Equal(wave, Enemies);
        Assert.Equal(total + "/" + total, EnemyInfo);
        Assert.Equal(hp, Get<Health>("Enemy(Clone)").hp);
    }

    [Fact]
    public void EachDeathIsCountedSentToppedUpAndPaidWithACoin()
    {
        StartLevel("ChooseMapBtn1", 1);
        var remain = new List<int>();
        vp_GlobalCallback<int> onRemain = remain.Add;
        vp_GlobalEvent<int>.Register("UpdateEnemyRemain", onRemain);
        // 2.1 s lets the first wave spawn before the spawn points are collected.
        Engine.Run(2.1f);
        var points = GameObject.FindGameObjectsWithTag("spwan").Select(p => p.transform.position).ToList();
        var deaths = new List<Vector3> { Kill("HeadShot") };
        // The coin effect starts at the position where the head-shot enemy died.
        Assert.Equal(deaths[0], Engine.Find("/Canvas/UIMoneyCollect/Coin(Clone)").transform.position);
        // Level 1-1 has 3 enemies with 2 on the field, so the first death brings in the third and
        // 2 stay live; after the second death only 1 is left.
        Assert.Equal(2, Enemies);
        deaths.Add(Kill());
        Assert.Equal(1, Enemies);
        deaths.Add(Kill());
        vp_GlobalEvent<int>.Unregister("UpdateEnemyRemain", onRemain);
        Assert.Equal(new[] { 2, 1, 0 }, remain);
        // Each death happened at one of the tagged spawn points, and at three different ones.
        Assert.All(deaths, d => Assert.Contains(d, points));
        Assert.Equal(3, deaths.Distinct().Count());
        Assert.Equal(4, Engine.Find("/Canvas/UIMoneyCollect").transform.childCount);
        // Kills and head shots are stored in PlayerPrefs counters.
        Assert.Equal(3, PlayerPrefs.GetInt("Kill"));
        Assert.Equal(1, PlayerPrefs.GetInt("HeadShots"));
    }

    [Theory]
    [InlineData("ChooseMapBtn1", 1, false, false)]
    [InlineData("ChooseMapBtn1", 2, true, false)]
    [InlineData("ChooseMapBtn1", 3, true, true)]
    [InlineData("ChooseMapBtn2", 1, true, true)]
    public void PreBattleAndSupplyPanelsFollowChapterLevelAndHalfTheKills(string map, int level, bool preBattle, bool supply)
    {
        StartLevel(map, level);
        Assert.Equal(preBattle, IsActive("/Canvas/ZhanQianZhunBei"));
        // Integer half of the total, so a total of 3 gives 1: the loop then kills nobody and the
        // first Kill is the one expected to open the supply panel.
        int half = int.Parse(EnemyInfo.Split('/')[1]) / 2;
        for (int i = 1; i < half; i++) Kill();
        Assert.False(IsActive("/Canvas/BujiPanel"));
        Kill();
        Assert.Equal(supply, IsActive("/Canvas/BujiPanel"));
    }

    [Theory]
    [InlineData(10, 3, 10, "1-4")]
    [InlineData(20, 20, 20, "1-20")]
    public void WinSavesProgressOnlyForwardAndCapped(int saved, int level, int after, string next)
    {
        // Saved 10 while playing 3 stays 10, and the lobby moves to the level after the one played
        // (1-4); saved 20 while playing 20 stays 20, and the lobby stays at 1-20.
        ArchiveData.GetInstance().SetMapLevel("ChooseMapBtn1", saved);
        StartLevel("ChooseMapBtn1", level);
        KillAll();
        Engine.Run(4.5f);
        Assert.Equal("胜利", TextOf(Finish + "Text_Result"));
        Assert.Equal(after, ArchiveData.GetInstance().GetMapLevel("ChooseMapBtn1"));
        Click(Finish + "Button_Next");
        Engine.Run(0.5f);
        Assert.Equal(next, SelectedLevel());
    }

    [Theory]
    [InlineData(true, "Button_Retry", "00:02")]
    [InlineData(false, "Button_Home", "01:30")]
    public void LevelIsLostOnPlayerDeathOrTimeOut(bool death, string button, string time)
    {
        ArchiveData.GetInstance().SetMapLevel("ChooseMapBtn1", 5);
        StartLevel("ChooseMapBtn1", 3);
        Kill();
        int coins = Coins;
        if (death) Engine.Send("Player", "Damage", "100");
        else Engine.Run(88f);
        Engine.Run(4.5f);
        Assert.Equal("失败", TextOf(Finish + "Text_Result"));
        Assert.Equal("+300", TextOf(Finish + "Text_Reward"));
        Assert.Equal(time, TextOf(Finish + "Text_Time"));
        Assert.False(IsActive(Finish + "Button_Next"));
        // A loss leaves the saved level at 5 and hides Button_Next.
        Assert.Equal(5, ArchiveData.GetInstance().GetMapLevel("ChooseMapBtn1"));
        Click(Finish + button);
        Engine.Run(0.5f);
        Assert.Equal("Main", Engine.ActiveSceneName);
        // A loss pays +300, but only when the result panel is left.
        Assert.Equal(coins + 300, Coins);
        // Only Retry reopens the level chooser, and it reopens it on the lost level 1-3; Home does
        // not.
        Assert.Equal(death, IsActive("MapChoosePlane/MapLevelChoose"));
        if (death) Assert.Equal("1-3", SelectedLevel());
    }

    [Fact]
    public void PauseButtonStopsTheLevelAndResumeGoesOn()
    {
        StartLevel("ChooseMapBtn1", 1);
        Click(Ctrl + "Button_Pause");
        Assert.True(vp_TimeUtility.Paused);
        Assert.Equal(0f, Time.timeScale);
        Assert.True(IsActive("/Canvas/PausePanel"));
        // While paused, 3 s pass with no enemy spawned and the 90 s clock not counting down.
        Engine.Run(3f);
        Assert.Equal(0, Enemies);
        Assert.Equal(90, vp_GlobalEventReturn<int>.Send("GetTimeLeft"));
        Click("/Canvas/PausePanel/Button_Resume");
        Assert.False(vp_TimeUtility.Paused);
        Assert.Equal(1f, Time.timeScale);
        Assert.False(IsActive("/Canvas/PausePanel"));
        // After resuming, the first wave of level 1-1 (2 enemies) appears within 2.1 s, as it does
        // without a pause.
        Engine.Run(2.1f);
        Assert.Equal(2, Enemies);
        KillAll();
        // Pausing and resuming after the last kill still reports the win to the plugin exactly
        // once.
        Click(Ctrl + "Button_Pause");
        Click("/Canvas/PausePanel/Button_Resume");
        Engine.Run(4.5f);
        Assert.Single(U3dPlugin.Calls, c => c.Contains("Game_GameWinNum"));
    }

    [Fact]
    public void PickerListsOwnedAndLockedByPriceAndLockedRunsAdThenRefusedStore()
    {
        StartLevel("ChooseMapBtn1", 1);
        Click(Ctrl + "Button_Weapon");
        Assert.Contains(U3dPlugin.Calls, c => c.StartsWith("U3dCallIOS(204,"));
        Assert.Equal(new[] { "手雷", "狙击步枪" }, Slots(Owned).Select(NameOf));
        Assert.Equal(new[] { "7式火箭筒", "249班用自动武器", "陆军通用步枪", "自动步枪-16", "榴弹发射器-79", "超级霰弹枪-4", "47式突击步枪" },
            Slots(Locked).Select(NameOf));
        // A weapon that is not owned and shows the ad label makes a plugin call with code 59 when
        // tapped, followed by a store purchase that the test store refuses; it then stays locked
        // and is not equipped.
        Transform rpg = Slot(Locked, "7式火箭筒");
        Assert.Equal("观看视频", rpg.Find("Image_CostMoney/Text").GetComponent<Text>().text);
        Tap(rpg);
        Engine.Frame();
        Assert.Contains(U3dPlugin.Calls, c => c.StartsWith("U3dCallIOS(59,"));
        Assert.Contains("AppStore: purchase com.weapon.rpg7 refused", Log.ToString());
        Assert.True(rpg.Find("Image_CostMoney").gameObject.activeSelf);
        Assert.NotEqual("7式火箭筒", Inv.CurrentWeapon.DisplayName);
        // With store payments made to succeed, the tapped weapon moves to the owned grid and 6
        // remain locked.
        AppStore.PayForTests(true);
        Tap(Slot(Locked, "249班用自动武器"));
        Click(Ctrl + "Button_Weapon");
        Assert.Contains("249班用自动武器", Slots(Owned).Select(NameOf));
        Assert.Equal(6, Slots(Locked).Count);
        Assert.DoesNotContain("249班用自动武器", Slots(Locked).Select(NameOf));
    }

    [Fact]
    public void PickedUpAndTappedWeaponsAreEquippedWithAmmo()
    {
        StartLevel("ChooseMapBtn1", 1);
        Engine.Run(2.1f);
        GameManager.Instance.CreatePickUpWeaponItem(new Vector3(1, 0, 2), "AK-47");
        GameObject pickUp = Engine.Find("/SpawnPool/AK-47(Clone)");
        // The pickup is placed 0.7 above the given point.
        Assert.Equal(new Vector3(1, 0.7f, 2), pickUp.transform.position);
        // Raising the pick-up event directly with a display name equips that weapon and hides the
        // pickup object.
        EventDispatcher.GetInstance().GetEventManagerInstance.TriggerEvent<GameObject, string, int>("ON_PICK_UP_WEAPON_ITEM", pickUp, "47式突击步枪", 2);
        Assert.Equal("47式突击步枪", Inv.CurrentWeapon.DisplayName);
        Assert.False(pickUp.activeSelf);
        Click(Ctrl + "Button_Weapon");
        Tap(Slot(Owned, "狙击步枪"));
        Assert.Equal("狙击步枪", Inv.CurrentWeapon.DisplayName);
        // Tapping an owned slot equips it with 60 rounds and closes the picker.
        Assert.Equal(60, Inv.CurrentWeaponAmmoCount);
        Assert.False(IsActive("/Canvas/WeaponChooseInGame"));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void FireReusesPooledBulletsGrenadesUseSavedCountAndShopStopsTime()
    {
        ArchiveData.GetInstance().SetGrenadeNum(2);
        StartLevel("ChooseMapBtn1", 1);
        Click(Ctrl + "Button_Fire");
        GameObject bullet = Engine.Find("/SpawnPool/Bullet(Clone)");
        Assert.True(bullet.GetComponent<AS_Bullet>().started);
        // A collision deactivates the pooled bullet, and the next shot reuses that same object, as
        // Assert.Same checks.
        Engine.Send("/SpawnPool/Bullet(Clone)", "OnCollisionEnter", null);
        Assert.False(bullet.activeSelf);
        Click(Ctrl + "Button_Fire");
        Assert.Same(bullet, Engine.Find("/SpawnPool/Bullet(Clone)"));
        Click(Ctrl + "Button_Weapon");
        Tap(Slot(Owned, "手雷"));
        // Two throws 2 s apart use up both saved grenades, and both explode within the next 3 s.
        Click(Ctrl + "Button_Fire");
        Engine.Run(2f);
        Click(Ctrl + "Button_Fire");
        Assert.Equal(2, Regex.Matches(Engine.Show("/SpawnPool"), "Grenade").Count);
        Assert.Equal(0, ArchiveData.GetInstance().GetGrenadeNum());
        Engine.Run(3f);
        Assert.Equal(2, Regex.Matches(Log.ToString(), "Grenade\\(Clone\\) exploded").Count);
        // With no grenades left, firing throws nothing and the saved count stays at 0 rather than
        // going negative.
        Click(Ctrl + "Button_Fire");
        Assert.DoesNotContain("Grenade", Engine.Show("/SpawnPool"));
        Assert.Equal(0, ArchiveData.GetInstance().GetGrenadeNum());
        Click(Ctrl + "Button_Shop");
        Assert.Equal(0f, Time.timeScale);
        Assert.True(IsActive("/Canvas/ShopPlane"));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void PreBattlePanelTimersRunWhilePausedAndCloseResumes()
    {
        StartLevel("ChooseMapBtn2", 1);
        // Chapter 2 level 1 opens the pre-battle panel. Its close button appears between 1.8 s and
        // 2.1 s even though the game is paused, and a plugin call with code 105 follows within the
        // next second.
        Assert.False(IsActive("/Canvas/ZhanQianZhunBei/Close"));
        Click(Ctrl + "Button_Pause");
        Engine.Run(1.8f);
        Assert.False(IsActive("/Canvas/ZhanQianZhunBei/Close"));
        Engine.Run(0.3f);
        Assert.True(IsActive("/Canvas/ZhanQianZhunBei/Close"));
        Assert.DoesNotContain(U3dPlugin.Calls, c => c.StartsWith("U3dCallIOS(105,"));
        Engine.Run(1f);
        Assert.Contains(U3dPlugin.Calls, c => c.StartsWith("U3dCallIOS(105,"));
        Click("/Canvas/ZhanQianZhunBei/Close");
        Assert.False(IsActive("/Canvas/ZhanQianZhunBei"));
        // Closing the panel also clears the pause set by the Pause button.
        Assert.False(vp_TimeUtility.Paused);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void SupplyAdGivesTheRpgAndResumesTime()
    {
        StartLevel("ChooseMapBtn2", 1);
        Kill();
        Kill();
        Assert.True(IsActive("/Canvas/BujiPanel"));
        Engine.Run(2.1f);
        Assert.True(IsActive("/Canvas/BujiPanel/Close"));
        Engine.Run(1f);
        Assert.Contains(U3dPlugin.Calls, c => c.StartsWith("U3dCallIOS(118,"));
        // Time is forced to 0 before the tap, so the final check shows the supply button path
        // setting it back to 1.
        Time.timeScale = 0;
        Click("/Canvas/BujiPanel/BujiBtn");
        Engine.Frame();
        Assert.Contains(U3dPlugin.Calls, c => c.StartsWith("U3dCallIOS(64,"));
        Assert.Equal("7式火箭筒", Inv.CurrentWeapon.DisplayName);
        Assert.False(IsActive("/Canvas/BujiPanel"));
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void PreBattleRewardLendsTheTryWeaponAsOwnedInThePicker()
    {
        StartLevel("ChooseMapBtn2", 1);
        Click("/Canvas/ZhanQianZhunBei/ZQZBBtn");
        Engine.Frame();
        Assert.Contains(U3dPlugin.Calls, c => c.StartsWith("U3dCallIOS(67,"));
        Assert.False(IsActive("/Canvas/ZhanQianZhunBei"));
        Click(Ctrl + "Button_Weapon");
        // The lent weapon stays in the locked grid but shows no price and a white name, and
        // tapping it equips it like an owned one.
        Transform trial = Slot(Locked, "重型狙击枪");
        Assert.False(trial.Find("Image_CostMoney").gameObject.activeSelf);
        Assert.Equal(Color.white, trial.Find("Text_WeaponName").GetComponent<Text>().color);
        Tap(trial);
        Assert.Equal("重型狙击枪", Inv.CurrentWeapon.DisplayName);
    }

    [Fact]
    public void EjectedShellSoundFollowsSoundSettingAndTimeScale()
    {
        StartLevel("ChooseMapBtn1", 1);
        Click(Ctrl + "Button_Setting");
        // The first tap turns sound off, so the shell lands at volume 0; the second tap turns it
        // back on at volume 1.
        Click("/Canvas/Setting/Toggle_Sound");
        Click(Ctrl + "Button_Fire");
        AudioSource source = Get<AudioSource>("Shell(Clone)");
        Engine.Send("Shell(Clone)", "OnCollisionEnter", null);
        Assert.Contains("PlayOneShot Shell (volume 0, pitch 1)", Log.ToString());
        Click("/Canvas/Setting/Toggle_Sound");
        Assert.Equal(1f, source.volume);
        // The shell pitch follows the time scale after one frame, but pausing gives 0.5 rather
        // than the time scale of 0.
        Time.timeScale = 0.8f;
        Engine.Frame();
        Assert.Equal(0.8f, source.pitch);
        Click(Ctrl + "Button_Pause");
        Assert.Equal(0.5f, source.pitch);
    }

    [Fact]
    public void ShotgunHitSpreadsCopiesAroundTheCentreAndItsBulletIsReused()
    {
        // Marks a fifth weapon owned beside the first two; the slot holding the shotgun is then
        // picked by name.
        PlayerPrefs.SetString("weapon", "11001000000000");
        StartLevel("ChooseMapBtn1", 1);
        Click(Ctrl + "Button_Weapon");
        Tap(Slot(Owned, "超级霰弹枪-4"));
        Click(Ctrl + "Button_Fire");
        GameObject bullet = Engine.Find("/SpawnPool/ShotgunBullet(Clone)");
        bullet.transform.position = new Vector3(3, 1, 9);
        Engine.Send("/SpawnPool/ShotgunBullet(Clone)", "OnCollisionEnter", null);
        Assert.False(bullet.activeSelf);
        Transform hit = Engine.Find("ShotgunHit(Clone)").transform;
        Assert.Equal(new Vector3(3, 1, 9), hit.position);
        // The hit holds six children, and children 1 to 5 are checked as copies lying within ±0.4
        // in x and y, flat in z, and scaled between 1 and 1.5.
        Assert.Equal(6, hit.childCount);
        for (int i = 1; i < 6; i++)
        {
            Transform copy = hit.GetChild(i);
            Assert.True(copy.gameObject.activeSelf);
            Assert.InRange(copy.localPosition.x, -0.4f, 0.4f);
            Assert.InRange(copy.localPosition.y, -0.4f, 0.4f);
            Assert.Equal(0f, copy.localPosition.z);
            Assert.InRange(copy.localScale.x, 1f, 1.5f);
        }
        // After its collision the shotgun bullet is pooled, and the next shot reuses it.
        Click(Ctrl + "Button_Fire");
        Assert.Same(bullet, Engine.Find("/SpawnPool/ShotgunBullet(Clone)"));
    }
}
