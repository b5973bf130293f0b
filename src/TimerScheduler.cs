/*
 * Keeps pending callbacks with due times in real seconds. Tick runs each callback whose time has
 * come, then either moves its due time on or drops it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 简单定时器，按真实时间（realtimeSinceStartup）计时，游戏暂停时也照常运行。
/// 由 UnityCallSDK.Update 每帧调用 Tick。
/// </summary>
public static class TimerScheduler
{
    private class Timer
    {
        public float interval;
        public float dueTime;
        public int repeatLeft;
        public Action callback;
    }

    private static List<Timer> _timers = new List<Timer>();

    /// <summary>
    /// ms 毫秒后执行 callback；repeat 为 0 只执行一次，大于 0 时之后每隔 ms 再执行 repeat 次。
    /// </summary>
    public static void AddTimer(int ms, int repeat, Action callback)
    {
        // For example, 1500 ms gives 1.5 s, and with repeat 2 the callback runs at 1.5, 3.0 and
        // 4.5 s.
        float interval = ms / 1000f;
        _timers.Add(new Timer
        {
            interval = interval,
            dueTime = Time.realtimeSinceStartup + interval,
            repeatLeft = repeat,
            callback = callback
        });
    }

    public static void Tick()
    {
        float now = Time.realtimeSinceStartup;
        // 遍历副本，回调里新加的定时器从下一次 Tick 开始计算
        foreach (Timer timer in _timers.ToArray())
        {
            if (now < timer.dueTime)
            {
                continue;
            }
            if (timer.repeatLeft > 0)
            {
                timer.repeatLeft--;
                // The interval is added to the old due time, not to now, so timing does not drift.
                // After a stall the timer fires at most once per Tick and catches up on later
                // ticks.
                timer.dueTime += timer.interval;
            }
            else
            {
                _timers.Remove(timer);
            }
            timer.callback();
        }
    }
}
