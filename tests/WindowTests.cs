/*
 * Boots to the lobby with GameTest helpers and opens each window by clicking hierarchy paths. Each
 * test then checks the visible texts, images and active flags, the state saved in PlayerPrefs,
 * ArchiveData and AudioManager, and the calls recorded by U3dPlugin. Tests seed PlayerPrefs before
 * BootToLobby, so the values are in place when the lobby loads, and the open helpers keep that
 * order. Store purchases are refused until AppStore.PayForTests(true), so tests click once to see
 * a refusal and again after paying. The about test adds a local HTTP server and points a download
 * prefix at it through Engine.UrlMap.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using com.obritra.sdk;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Jobs 10–13 and 15: shop, leaderboard, settings, profile and about windows of the lobby.
public class WindowTests : GameTest
{
    /// <summary>
    /// Path prefixes for the lobby's bottom bar and the shop, leaderboard and lobby settings
    /// windows; Lvl is the settings window inside the level scene, which has a different root.
    /// </summary>
    private const string Bar = "UIRoot/UIRootHelp/Bottom/GridLayOut/";
    private const string Shop = "UIRoot/UIRootFront/ShopPlanePanel/ShopPlane/WeaponShopContent/";
    private const string Board = "UIRoot/UIRootFront/LeaderBoardPanel/LeaderBoard/";
    private const string Set = "UIRoot/UIRootFront/SettingPanel/Setting/";
    private const string Lvl = "Canvas/Setting/";

    private static int Money => PlayerPrefs.GetInt("PlayerMoney");
    /// <summary>
    /// One character per weapon index in the saved string, '1' owned and '0' not; index 2 is the
    /// rifle that Next shows from the first page, since index 1 is skipped.
    /// </summary>
    private static char Owned(int i) => PlayerPrefs.GetString("weapon")[i];
    /// <summary>
    /// Counts the enabled star images 1 to 3, so the result is between 0 and 3.
    /// </summary>
    private static int Stars => Enumerable.Range(1, 3).Count(i => Get<Image>(Shop + "Stars/Image_Star" + i).enabled);
    /// <summary>
    /// Bundles name, star count, price and description into one tuple, so a single Assert.Equal
    /// checks a whole page.
    /// </summary>
    private static (string, int, string, string) Shown() => (TextOf(Shop + "Text_GunName"), Stars, TextOf(Shop + "Button_Buy/Text_Price"), TextOf(Shop + "Text_WeaponDes"));

    /// <summary>
    /// Money is stored before BootToLobby; the default 0 puts every coin purchase out of reach.
    /// </summary>
    private void OpenShop(int money = 0)
    {
        PlayerPrefs.SetInt("PlayerMoney", money);
        BootToLobby();
        Click(Bar + "Button_Shop");
    }

    // Job 10: paging skips index 1 both ways and wraps, showing name, stars, price and description.
    [Fact]
    public void ShopPagesWeaponsSkippingTheSecond()
    {
        OpenShop();
        Assert.Equal(("手雷", 3, "500", "投掷后延时爆炸，对范围内的敌人造成伤害。"), Shown());
        Click(Shop + "Button_Next");
        Assert.Equal(("47式突击步枪", 2, "2000", "经典突击步枪，威力大，后坐力也较大。"), Shown());
        Click(Shop + "Button_Up");
        Assert.Equal("手雷", TextOf(Shop + "Text_GunName"));
        // Up from index 0 wraps to the last weapon instead of the skipped index 1, and Next from
        // there wraps back to index 0.
        Click(Shop + "Button_Up");
        Assert.Equal("7式火箭筒", TextOf(Shop + "Text_GunName"));
        Click(Shop + "Button_Next");
        Assert.Equal("手雷", TextOf(Shop + "Text_GunName"));
        // Paging past both ends must not raise any exception inside the engine.
        Assert.Empty(Engine.Exceptions);
    }

    // Description and the not-enough-coins tip follow the current language; one coin short buys nothing.
    [Theory]
    [InlineData(SystemLanguage.ChineseSimplified, "金币不足", "经典突击步枪，威力大，后坐力也较大。")]
    [InlineData(SystemLanguage.English, "Not enough money!!", "A classic assault rifle: strong hits and a strong kick.")]
    [InlineData(SystemLanguage.Japanese, "金貨がない", "定番のアサルトライフル。威力が高く反動も大きい。")]
    public void ShopSpeaksTheLanguageAndRefusesTooFewCoins(SystemLanguage language, string tip, string description)
    {
        Engine.SystemLanguage = language;
        // 1999 is one coin below the rifle's 2000 price on the second page.
        OpenShop(1999);
        Click(Shop + "Button_Next");
        Assert.Equal(description, TextOf(Shop + "Text_WeaponDes"));
        Click(Shop + "Button_Buy");
        Assert.Equal(tip, TextOf("Tips(Clone)/Text_Tips"));
        // A refusal changes neither the coins nor the ownership flag, and the buy button stays.
        Assert.Equal((1999, '0'), (Money, Owned(2)));
        Assert.True(IsActive(Shop + "Button_Buy"));
    }

    // The exact price buys: coins taken, weapon owned and saved, buy button gone, progress reported.
    [Fact]
    public void BuyingWithEnoughCoinsOwnsAndSaves()
    {
        OpenShop(2000);
        Click(Shop + "Button_Next");
        Click(Shop + "Button_Buy");
        // 2000 - 2000 leaves 0 coins, and index 2 of the 14-character string turns to 1.
        Assert.Equal((0, "11100000000000"), (Money, PlayerPrefs.GetString("weapon")));
        Assert.False(IsActive(Shop + "Button_Buy"));
        Assert.Contains(U3dPlugin.Calls, c => c.StartsWith("getGameProgress(Game_Weapone, AK-47"));
    }

    // Grenades stay on sale and every purchase adds its pack to the saved count.
    [Fact]
    public void GrenadesStack()
    {
        // 1000 coins pay for two grenade purchases at 500 each; each adds 5, so the count reaches
        // 10 and the coins reach 0.
        OpenShop(1000);
        Click(Shop + "Button_Buy");
        Click(Shop + "Button_Buy");
        Assert.Equal((10, 0), (ArchiveData.GetInstance().GetGrenadeNum(), Money));
        Assert.Equal("X10", TextOf(Shop + "Image_Grenade/Text_GrenadeNum"));
        Assert.True(IsActive(Shop + "Button_Buy"));
    }

    // The video button runs the weapon's ad then the store: refused grants nothing, paid grants (grenades stack).
    [Fact]
    public void VideoButtonRunsAdThenStoreWhichGrantsOnlyWhenPaid()
    {
        OpenShop();
        Click(Shop + "Button_Next");
        // Before payment is enabled, the click only records the ad call and the store refuses, so
        // index 2 stays unowned.
        Click(Shop + "Button_Buy_Cost");
        Assert.Contains(U3dPlugin.Calls, c => c.StartsWith("U3dCallIOS(62,"));
        Assert.Equal('0', Owned(2));
        AppStore.PayForTests(true);
        Click(Shop + "Button_Buy_Cost");
        Assert.Equal('1', Owned(2));
        Assert.False(IsActive(Shop + "Button_Buy"));
        // On the grenade page the ad call carries another code, and a paid grant adds one pack of
        // 5.
        Click(Shop + "Button_Up");
        Click(Shop + "Button_Buy_Cost");
        Assert.Contains(U3dPlugin.Calls, c => c.StartsWith("U3dCallIOS(56,"));
        Assert.Equal(5, ArchiveData.GetInstance().GetGrenadeNum());
    }

    /// <summary>
    /// Seeds the name and both scores before boot; setting FirstRank skips the first-display path,
    /// which FirstDisplayShowsHeadshotsList covers.
    /// </summary>
    private void OpenBoard(int headShots, int kills, bool firstRankSeen = true)
    {
        PlayerPrefs.SetString("PlayFabDisplayName", "Sniper");
        PlayerPrefs.SetInt("HeadShots", headShots);
        PlayerPrefs.SetInt("Kill", kills);
        if (firstRankSeen)
        {
            PlayerPrefs.SetInt("FirstRank", 1);
        }
        BootToLobby();
        Click(Bar + "Button_Rank");
    }

    /// <summary>
    /// Renders each active row as rank, name and score, adding " medal" when the rank image is
    /// enabled; inactive rows are skipped, so counts reflect only shown entries.
    /// </summary>
    private static List<string> Rows()
    {
        Transform content = Engine.Find(Board + "LeaderBoardItemContent").transform;
        var rows = new List<string>();
        for (int i = 0; i < content.childCount; i++)
        {
            Transform row = content.GetChild(i);
            if (row.gameObject.activeSelf)
            {
                string Txt(string n) => row.Find(n).GetComponent<Text>().text;
                rows.Add(Txt("Text_Rank") + " " + Txt("Text_Name") + " " + Txt("Text_KillNum") + (row.Find("Image_Rank").GetComponent<Image>().enabled ? " medal" : ""));
            }
        }
        return rows;
    }

    // Job 11: both boards with the own score ranked in once, medals for 1–3, own row, refresh and reopen.
    [Fact]
    public void LeaderboardRanksOwnScoresOnce()
    {
        OpenBoard(700, 600);
        Assert.Equal("爆头", TextOf(Board + "Text_Title"));
        List<string> rows = Rows();
        // Ten fixed entries plus the player's own row give 11.
        Assert.Equal(11, rows.Count);
        // 700 lies below 740 and above 650, so the player takes rank 5 and the later entries shift
        // down.
        Assert.Equal(new[] { "1 player_one 899 medal", "2 漠漠纷纷 780 medal", "3 柒柒 770 medal", "4 王王 740", "5 Sniper 700", "6 维维 650" }, rows.Take(6));
        Assert.Equal(("Sniper", "700"), (TextOf(Board + "SelfRankItem/Text_SelfName"), TextOf(Board + "SelfRankItem/Text_SelfKillNum")));
        Click(Board + "UpdateBtn");
        // A refresh must rebuild the same rows rather than insert the player a second time.
        Assert.Equal(rows, Rows());
        // The kills board puts 600 at rank 8 and shows 600 as the own score.
        Click(Board + "GloabalKillShotBtn");
        rows = Rows();
        Assert.Equal(("杀敌", 11, "1 player_one 999 medal", "8 Sniper 600", "600"),
            (TextOf(Board + "Text_Title"), rows.Count, rows[0], rows[7], TextOf(Board + "SelfRankItem/Text_SelfKillNum")));
        // Leaving and reopening must keep exactly one own row on the headshots board.
        Click(Bar + "Button_Lobby");
        Click(Bar + "Button_Rank");
        rows = Rows();
        Assert.Equal((11, "5 Sniper 700"), (rows.Count, rows[4]));
        Assert.Single(rows, r => r.Contains("Sniper"));
    }

    // The own headshots go in above the first lower score: ties stay below, 55 or less never enters.
    [Theory]
    [InlineData(900, 1)]
    [InlineData(740, 5)]
    [InlineData(55, 0)]
    public void OwnHeadshotsGoInBelowTies(int headShots, int rank)
    {
        // 740 ties rank 4, so the player lands at rank 5 without a medal; 900 tops the list at
        // rank 1 with a medal; 55 adds no row, leaving 10.
        OpenBoard(headShots, 0);
        List<string> rows = Rows();
        if (rank == 0)
        {
            Assert.Equal(10, rows.Count);
            Assert.DoesNotContain(rows, r => r.Contains("Sniper"));
        }
        else
        {
            Assert.Equal(11, rows.Count);
            // Only ranks 1 to 3 carry the medal suffix.
            Assert.Equal(rank + " Sniper " + headShots + (rank < 4 ? " medal" : ""), rows[rank - 1]);
        }
    }

    // The very first display shows the chosen headshots board too.
    [Fact]
    public void FirstDisplayShowsHeadshotsList()
    {
        // Without FirstRank the board still lists headshots, and opening it stores FirstRank as 1.
        OpenBoard(0, 0, false);
        Assert.Equal("1 player_one 899 medal", Rows()[0]);
        Assert.Equal(1, PlayerPrefs.GetInt("FirstRank"));
    }

    // Job 12 (lobby): toggles saved and applied (music, volume broadcast to a shell), close, reopen, quit after 0.1 s.
    [Fact]
    public void LobbySettingsApplyTogglesCloseAndQuit()
    {
        BootToLobby();
        Click(Bar + "Button_Setting");
        // The lobby shows only quit; reload and back-to-lobby appear in the level.
        Assert.Equal((false, false, true), (IsActive(Set + "Button_Reload"), IsActive(Set + "Button_BackMainIn"), IsActive(Set + "Button_QuitGame")));
        Click(Set + "Toggle_Sound");
        Click(Set + "Toggle_Music");
        Assert.Equal((0, 0), (PlayerPrefs.GetInt("SoundIsOn"), PlayerPrefs.GetInt("MusicIsOn")));
        Assert.Equal((false, false), (AudioManager.instance.isSoundVolumeOn, AudioManager.instance.isMusicVolumeOn));
        // With both toggles off, the AudioManager's own AudioSource drops to volume 0.
        Assert.Equal(0f, AudioManager.instance.GetComponent<AudioSource>().volume);
        Click(Set + "Button_Close");
        Assert.False(IsActive(Set + "Toggle_Sound"));
        Click(Bar + "Button_Setting");
        // Reopening restores the toggle from the saved value instead of resetting it.
        Assert.False(Get<Toggle>(Set + "Toggle_Sound").isOn);
        Click(Set + "Toggle_Sound");
        Assert.True(AudioManager.instance.isSoundVolumeOn);
        Click(Set + "Button_QuitGame");
        // The quit request waits for engine time, so the click alone must not set it.
        Assert.False(Engine.QuitRequested);
        Engine.Run(0.1f);
        Assert.True(Engine.QuitRequested);
    }

    // Job 12 (level): sound off reaches GameController, reload reloads the level, back goes to the lobby.
    [Fact]
    public void LevelSettingsMuteReloadAndGoBackToLobby()
    {
        BootToLobby();
        // Two Play clicks and 6 s of loading bring up the Level scene.
        Click(Bar + "Button_Play");
        Click(Bar + "Button_Play");
        Engine.Run(6f);
        Assert.Equal("Level", Engine.ActiveSceneName);
        Click("Canvas/Controllers/Button_Setting");
        // The level's settings window shows the opposite set of buttons from the lobby's.
        Assert.Equal((true, true, false), (IsActive(Lvl + "Button_Reload"), IsActive(Lvl + "Button_BackMainIn"), IsActive(Lvl + "Button_QuitGame")));
        Click(Lvl + "Toggle_Sound");
        GameController level = Get<GameController>("GameController");
        Assert.Equal(0f, level.GetComponent<AudioSource>().volume);
        Click(Lvl + "Button_Reload");
        Assert.Equal("Level", Engine.ActiveSceneName);
        // Unity's overloaded == reports the destroyed GameController as null after the reload,
        // while a fresh one exists at the same path.
        Assert.True(level == null);
        Assert.NotNull(Engine.Find("GameController"));
        Click("Canvas/Controllers/Button_Setting");
        Click(Lvl + "Button_BackMainIn");
        Assert.Equal("Main", Engine.ActiveSceneName);
    }

    // Job 13: a row per weapon, owned white, unowned grey with dollar price; refused buy keeps it, paid buy owns and saves.
    [Fact]
    public void ProfileListsWeaponsAndBuysThroughTheStore()
    {
        BootToLobby();
        Click("UIRoot/UIRootBack/MapChoosePlane/TopPlane/Button_SelfInfo");
        Transform list = Engine.Find("UIRoot/UIRootFront/SelfProfilePanel/SelfProfile/WeaponContent").transform;
        Assert.Equal(14, list.childCount);
        // The #n suffix is used here as 1-based: #1 is the grenade, owned from the start, and #3
        // is the rifle at weapon index 2.
        const string Grenade = "WeaponContent/WeaponItem_Profile(Clone)#1/", Ak = "WeaponContent/WeaponItem_Profile(Clone)#3/";
        Assert.Equal(Color.white, Get<Text>(Grenade + "Text_WeaponName").color);
        Assert.False(IsActive(Grenade + "Image_CostMoney"));
        Assert.Equal(("47式突击步枪", "$1.99"), (TextOf(Ak + "Text_WeaponName"), TextOf(Ak + "Image_CostMoney/Text")));
        Assert.Equal(Color.gray, Get<Text>(Ak + "Text_WeaponName").color);
        Click(Ak + "Button_Buy");
        // The refused store purchase leaves the row grey and index 2 unowned.
        Assert.Equal((Color.gray, '0'), (Get<Text>(Ak + "Text_WeaponName").color, Owned(2)));
        AppStore.PayForTests(true);
        Click(Ak + "Button_Buy");
        // The paid purchase sets index 2 only; index 3 stays 0.
        Assert.Equal((Color.white, '1', '0'), (Get<Text>(Ak + "Text_WeaponName").color, Owned(2), Owned(3)));
        Assert.False(IsActive(Ak + "Image_CostMoney"));
    }

    // Job 15: company name, SDK-hidden parts, the agreement text downloaded from a local server; the missing privacy text changes nothing.
    [Fact]
    public void AboutPageShowsCompanyAndDownloadsTexts()
    {
        // Binding port 0 lets the system pick a free port, which is released for HttpListener to
        // take.
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        var files = new Dictionary<string, string> { ["/None/yhxy.txt"] = "用户协议正文" };
        using var server = new HttpListener();
        server.Prefixes.Add("http://127.0.0.1:" + port + "/");
        server.Start();
        // Serves requests on a background task: known paths get 200 with their text, and others
        // get 404 with "Not Found".
        Task.Run(() =>
        {
            while (server.IsListening)
            {
                // GetContext blocks; when using disposes the listener, the call ends by throwing,
                // which stops this task.
                HttpListenerContext ctx = server.GetContext();
                ctx.Response.StatusCode = files.ContainsKey(ctx.Request.Url.AbsolutePath) ? 200 : 404;
                ctx.Response.Close(Encoding.UTF8.GetBytes(files.GetValueOrDefault(ctx.Request.Url.AbsolutePath, "Not Found")), false);
            }
        });
        // Downloads under this prefix go to the local server; the mapping is removed after 2 s,
        // once the texts have arrived.
        Engine.UrlMap["https://downloads.example/apk/raw/"] = "http://127.0.0.1:" + port + "/";
        const string A = "UIRoot/UIRootBack/MapChoosePlane/AboutPage/";
        BootToLobby();
        Click("UIRoot/UIRootBack/MapChoosePlane/ShareParent/Button_About");
        Engine.Run(2f);
        Engine.UrlMap.Remove("https://downloads.example/apk/raw/");
        Assert.Equal("公司名称：示例工作室", TextOf(A + "Text_CompanyName"));
        Assert.Equal((false, false), (IsActive(A + "Iphone"), IsActive(A + "Button_GengDuo")));
        // The 404 leaves the second text empty rather than showing the error body.
        Assert.Equal(("用户协议正文", ""), (TextOf(A + "Text_Xy"), TextOf(A + "Text_Zc")));
    }
}
