using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Rules of the core classes (issue 4) and job 14: weapon ownership saved.</summary>
public class CoreRulesTests : GameTest
{
    /// <summary>Job 14: the saved 0/1 string is read at launch (first two always owned); a purchase is saved.</summary>
    [Fact]
    public void WeaponOwnershipReadAtLaunchAndSavedOnBuy()
    {
        PlayerPrefs.SetString("weapon", "0000000000001");
        BootToLobby();
        Assert.Equal("11000000000010", string.Concat(WeaponManager.Instance.weapons.Select(w => w.owned ? 1 : 0)));
        ArchiveData.GetInstance().UseMoney(-100000);
        Click("UIRoot/UIRootHelp/Bottom/GridLayOut/Button_Shop");
        Click("Button_Next");
        Click("Button_Buy");
        Assert.Equal("11100000000010", PlayerPrefs.GetString("weapon"));
    }

    /// <summary>Job 14: the clear option overwrites the save with the first two weapons only.</summary>
    [Fact]
    public void ClearWeaponKeepsOnlyFirstTwo()
    {
        PlayerPrefs.SetString("weapon", "11111111111111");
        BootToLobby();
        WeaponManager.Instance.isClearWeapon = true;
        WeaponManager.Instance.InitWeapon();
        string saved = PlayerPrefs.GetString("weapon");
        Assert.Equal("11" + new string('0', 12), saved);
        Assert.Equal(2, WeaponManager.Instance.weapons.Count(w => w.owned));
    }

    /// <summary>UseMoney takes coins; a negative amount adds them.</summary>
    [Fact]
    public void UseMoneyTakesAndNegativeAdds()
    {
        ArchiveData.GetInstance().UseMoney(-500);
        ArchiveData.GetInstance().UseMoney(200);
        Assert.Equal(300, PlayerPrefs.GetInt("PlayerMoney"));
    }

    /// <summary>A chapter opens when the earlier chapters' stars reach half their levels; chapter 1 is always open.</summary>
    [Theory]
    [InlineData(1, 1, 1, 0, false)]
    [InlineData(10, 1, 2, 9, true)]
    [InlineData(11, 1, 2, 10, false)]
    [InlineData(11, 10, 3, 19, true)]
    [InlineData(15, 7, 3, 20, false)]
    public void ChapterLockFollowsStars(int level1, int level2, int chapter, int stars, bool locked)
    {
        ArchiveData.GetInstance().SetMapLevel("ChooseMapBtn1", level1);
        ArchiveData.GetInstance().SetMapLevel("ChooseMapBtn2", level2);
        Assert.Equal(stars, GameConst.GetInstance().DownMapIndexUnlockLevelNum(chapter));
        Assert.Equal(locked, GameConst.GetInstance().CheckIsLocked(chapter));
    }

    /// <summary>A chapter bought or unlocked by ad is open without stars.</summary>
    [Fact]
    public void UnlockedFlagOpensChapter()
    {
        Assert.True(GameConst.GetInstance().CheckIsLocked(4));
        ArchiveData.GetInstance().SetIsUnLockedNum("ChooseMapBtn4", 1);
        Assert.False(GameConst.GetInstance().CheckIsLocked(4));
        Assert.True(GameConst.GetInstance().CheckIsLocked(3));
    }

    /// <summary>Timers run in real time while paused, repeat, and one added in a callback fires.</summary>
    [Fact]
    public void TimersRunInRealTime()
    {
        Assert.NotNull(SingleData<UnityCallSDK>.Instance);
        Time.timeScale = 0;
        int once = 0, repeated = 0;
        bool inner = false;
        TimerScheduler.AddTimer(1000, 0, () => once++);
        TimerScheduler.AddTimer(500, 2, () => repeated++);
        TimerScheduler.AddTimer(300, 0, () => TimerScheduler.AddTimer(300, 0, () => inner = true));
        Engine.Run(0.4f);
        Assert.False(inner);
        Engine.Run(0.55f);
        Assert.True(inner);
        Assert.Equal(0, once);
        Engine.Run(0.1f);
        Assert.Equal(1, once);
        Engine.Run(2f);
        Assert.Equal(1, once);
        Assert.Equal(3, repeated);
        Assert.Empty(Engine.Exceptions);
    }

    /// <summary>Listeners are keyed by name and argument types; removal stops only that one.</summary>
    [Fact]
    public void EventsKeyedByNameAndArgumentTypes()
    {
        EventManager events = EventDispatcher.GetInstance().GetEventManagerInstance;
        var got = new List<string>();
        System.Action<string> onString = s => got.Add("s:" + s);
        events.AddEventListener<string>("E", onString);
        events.AddEventListener<int>("E", i => got.Add("i:" + i));
        events.AddEventListener("E", () => got.Add("none"));
        events.AddEventListener<string, int, bool>("E", (s, i, b) => got.Add(s + i + b));
        events.TriggerEvent<string>("E", "a");
        events.TriggerEvent<string, int, bool>("E", "m", 3, true);
        events.TriggerEvent<string>("F", "b");
        events.RemoveEventListener<string>("E", onString);
        events.TriggerEvent<string>("E", "c");
        events.TriggerEvent<int>("E", 7);
        Assert.Equal(new[] { "s:a", "m3True", "i:7" }, got);
    }
}
