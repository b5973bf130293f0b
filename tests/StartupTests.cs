/*
 * Loads the Init scene through GameTest's Engine, advances simulated time, and checks visible
 * objects, recorded U3dPlugin calls, SDK state and the active scene. It covers the timed start-up
 * sequence and checks that the Game_jiankang progress event is sent only while its PlayerPrefs key
 * is unset.
 */
using System.Linq;
using com.obritra.sdk;
using UnityEngine;
using Xunit;

/// <summary>Job 1: the start-up scene.</summary>
public class StartupTests : GameTest
{
    [Fact]
    public void StartUpShowsNoticeStartsSdkAndLoadsLobby()
    {
        Engine.LoadFirstScene("Init");
        Assert.True(IsActive("InitDManager/jiankang"));
        Engine.Run(0.1f);
        Assert.Contains(U3dPlugin.Calls, c => c.StartsWith("U3dCallIOS(801"));
        Assert.True(SingleData<UnityCallSDK>.Instance.isInitSucced);
        // At 4.1 s the init object is showing while jiankang is still up; one more second hides
        // jiankang.
        Engine.Run(4f);
        Assert.True(IsActive("InitDManager/init"));
        Engine.Run(1f);
        Assert.False(IsActive("InitDManager/jiankang"));
        Assert.Contains(U3dPlugin.Calls, c => c.StartsWith("getGameProgress(Game_jiankang,"));
        Engine.Run(3.2f);
        Assert.Equal("Main", Engine.ActiveSceneName);
    }

    [Fact]
    public void FirstLaunchEventIsSentOnlyOnce()
    {
        // With the key already stored, the Game_jiankangNum event must be sent in place of the
        // Game_jiankang one.
        PlayerPrefs.SetInt("Game_jiankang", 1);
        Engine.LoadFirstScene("Init");
        Engine.Run(0.1f);
        Assert.DoesNotContain(U3dPlugin.Calls, c => c.StartsWith("getGameProgress(Game_jiankang,"));
        Assert.Contains(U3dPlugin.Calls, c => c.StartsWith("getGameProgress(Game_jiankangNum,"));
    }
}
