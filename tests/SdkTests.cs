/*
 * Calls UnityCallSDK methods directly or by reflection, runs time, then checks the recorded native
 * calls, the stored callbacks, the mask and the dialog. Sdk reads the one shared singleton, and
 * Count tallies exact matches in the recorded call list so repeated queries can be counted over
 * time. Every test but LoadingCallbackWaitsFor113 boots the lobby first; that one calls Loading
 * before booting to see the callback run before the SDK has started.
 */
using System;
using System.Linq;
using com.obritra.sdk;
using UnityEngine;
using Xunit;

/// <summary>Job 2: the SDK bridge; job 17: dialog and mask.</summary>
public class SdkTests : GameTest
{
    /// <summary>
    /// Every test reaches the SDK bridge through this single shared instance.
    /// </summary>
    private static UnityCallSDK Sdk => SingleData<UnityCallSDK>.Instance;

    /// <summary>
    /// Counts whole-string matches only, so the same call with other arguments is not counted.
    /// </summary>
    private static int Count(string call) => U3dPlugin.Calls.Count(c => c == call);

    /// <summary>Each rewarded-ad request's answer runs the action that request stored.</summary>
    [Theory]
    [InlineData("Cloth", "50")]
    [InlineData("BanSaiJi", "51")]
    [InlineData("QuSaiJi", "52")]
    [InlineData("SNSBei", "53")]
    [InlineData("UnLockEndless", "54")]
    [InlineData("UnLockUSA", "55")]
    [InlineData("UnLockTX", "56")]
    [InlineData("UnLockM249", "57")]
    [InlineData("UnLockAUG", "58")]
    [InlineData("UnLockRPG_7", "59")]
    [InlineData("UnLockM16", "60")]
    [InlineData("BuyDiamon_2", "61")]
    [InlineData("BuyAK47", "62")]
    [InlineData("BuyM79", "63")]
    [InlineData("BuJiRPG_7", "64")]
    [InlineData("BuyGUnLockedLe3", "65")]
    [InlineData("BuyGUnLockedLe4", "66")]
    [InlineData("OpenZQZB", "67")]
    public void RewardedAdAnswerRunsStoredAction(string request, string id)
    {
        BootToLobby();
        int ran = 0;
        // The request method is looked up by the name in InlineData and given a counting action;
        // the paired id is the number expected in the recorded call.
        typeof(UnityCallSDK).GetMethod(request).Invoke(Sdk, new object[] { (Action)(() => ran++) });
        // The action must not run during the request, only once 0.05 s have run and the answer has
        // arrived.
        Assert.Equal(0, ran);
        Engine.Run(0.05f);
        Assert.Equal(1, ran);
        Assert.Contains("U3dCallIOS(" + id + ", strNull, strNull)", U3dPlugin.Calls);
        Assert.Empty(Engine.Exceptions);
    }

    /// <summary>Each interstitial shows the mask and its answer hides it.</summary>
    [Theory]
    [InlineData("Paush")]
    [InlineData("OpenMap")]
    [InlineData("OpengameXF")]
    [InlineData("OpenBujiPanel")]
    [InlineData("OpenMenuXF")]
    [InlineData("OpenLevel")]
    [InlineData("GameFaily")]
    [InlineData("OpenZQZBPanel")]
    [InlineData("GameRank")]
    [InlineData("GameSucces")]
    public void InterstitialShowsMaskUntilAnswered(string request)
    {
        BootToLobby();
        Assert.False(IsActive("MaskMgr/mask"));
        // Interstitial requests take no arguments, so Invoke gets null.
        typeof(UnityCallSDK).GetMethod(request).Invoke(Sdk, null);
        Assert.True(IsActive("MaskMgr/mask"));
        Engine.Run(0.05f);
        Assert.False(IsActive("MaskMgr/mask"));
    }

    /// <summary>Loading calls back at once before the SDK started, after that on the 113 answer.</summary>
    [Fact]
    public void LoadingCallbackWaitsFor113()
    {
        bool done = false;
        // Before BootToLobby the callback runs inside the call itself.
        Sdk.Loading(() => done = true);
        Assert.True(done);
        BootToLobby();
        done = false;
        Sdk.Loading(() => done = true);
        // After boot the callback is held, 113 is sent, and the next frame delivers the answer
        // that runs it.
        Assert.False(done);
        Assert.Contains("U3dCallIOS(113, strNull, strNull)", U3dPlugin.Calls);
        Engine.Frame();
        Assert.True(done);
    }

    /// <summary>ThreadGetState answers a pending query once; a second answer finds nothing pending.</summary>
    [Fact]
    public void StateAnswerReachesPendingQueryOnce()
    {
        BootToLobby();
        Data got = null;
        int answers = 0;
        // The query goes out with id 300; the next frame brings an answer carrying that id and an
        // interval of 30.
        UnityCallSDK.SendQueryStateID("300", d => { got = d; answers++; });
        Assert.Contains("getAndRe(300, , )", U3dPlugin.Calls);
        Engine.Frame();
        Assert.Equal("300", got.id);
        Assert.Equal("30", got.timeInterval);
        // A second answer for id 300 is sent by hand; the counter stays at 1 and an error line is
        // logged, because the pending query was already used.
        Engine.Send("UnityCallSDK", "ThreadGetState", "{\"id\":\"300\",\"state\":\"1\"}");
        Assert.Equal(1, answers);
        Assert.Contains("异步查询状态 出错", Log.ToString());
    }

    /// <summary>The banner query repeats every 30 s, or 60 s after the 150 answer.</summary>
    [Fact]
    public void BannerRefreshesOnItsInterval()
    {
        BootToLobby();
        string query = "getAndRe(202, , )";
        // One query at boot, none more after 20 s, a second one by 22 s.
        Assert.Equal(1, Count(query));
        Engine.Run(20f);
        Assert.Equal(1, Count(query));
        Engine.Run(2f);
        Assert.Equal(2, Count(query));
        Assert.Contains("U3dCallIOS(202, strNull, strNull)", U3dPlugin.Calls);
        // After the 150 answer, 31 s bring no new query and a further 30 s bring the third,
        // matching the 60 s interval.
        Engine.Send("UnityCallSDK", "SDKCallU3D", "150|0");
        Engine.Run(31f);
        Assert.Equal(2, Count(query));
        Engine.Run(30f);
        Assert.Equal(3, Count(query));
    }

    /// <summary>One-argument game progress reaches the SDK with four empty arguments.</summary>
    [Fact]
    public void OneArgumentProgressReachesSdkWithEmptyArgs()
    {
        BootToLobby();
        // Both progress reports sent at boot carry one real argument followed by four empty ones.
        Assert.Contains("getGameProgress(Game_jiankangNum, , , , )", U3dPlugin.Calls);
        Assert.Contains("getGameProgress(Game_mainNum, , , , )", U3dPlugin.Calls);
    }

    /// <summary>Job 17: a message shows for 2 s of game time, and stays while the game is paused.</summary>
    [Fact]
    public void DialogHidesAfterTwoSecondsOfGameTime()
    {
        BootToLobby();
        Engine.Send("DialogMgr", "ShowDialog", "暂无广告");
        Assert.Equal("暂无广告", TextOf("DialogMgr/dialog/info"));
        // 1.9 s keeps the dialog and a total of 2.1 s hides it.
        Engine.Run(1.9f);
        Assert.True(IsActive("DialogMgr/dialog"));
        Engine.Run(0.2f);
        Assert.False(IsActive("DialogMgr/dialog"));
        Engine.Send("DialogMgr", "ShowDialog", "x");
        // With timeScale at 0, the 3 s of run time add no game time, so the dialog stays; once the
        // scale is back at 1, 2.1 s hide it.
        Time.timeScale = 0;
        Engine.Run(3f);
        Assert.True(IsActive("DialogMgr/dialog"));
        Time.timeScale = 1;
        Engine.Run(2.1f);
        Assert.False(IsActive("DialogMgr/dialog"));
    }
}
