using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of every test: a fresh engine and fresh game singletons, then the game as the host starts it.
/// </summary>
public abstract class GameTest
{
    protected readonly StringWriter Log = new StringWriter();

    protected GameTest()
    {
        Engine.Reset();
        Engine.LogWriter = Log;
        Engine.PrefsFile = null;
        Engine.SystemLanguage = SystemLanguage.ChineseSimplified;
        PlayerPrefs.DeleteAll();
        ResetStatics();
    }

    private static readonly Type[] StaticHolders =
    {
        typeof(ArchiveData), typeof(GameConst), typeof(LoadingOnces), typeof(TimerScheduler), typeof(EventDispatcher),
        typeof(UIWindowManager), typeof(PlayFabManager), typeof(PurchaseManage), typeof(PromotionGameManager),
        typeof(UnityCallSDK), typeof(GameConfig), typeof(com.obritra.sdk.U3dPlugin), typeof(AppStore), typeof(LeanTween),
    };

    private static readonly Dictionary<FieldInfo, object> LaunchValues = new Dictionary<FieldInfo, object>();

    static GameTest()
    {
        foreach (FieldInfo f in StaticFields())
        {
            LaunchValues[f] = f.GetValue(null);
        }
    }

    private static IEnumerable<FieldInfo> StaticFields()
    {
        return StaticHolders.SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
            .Where(f => !f.IsLiteral && !f.IsInitOnly);
    }

    /// <summary>
    /// Plain static state lives on between tests in one process: values go back to what they were at launch,
    /// collections start empty, singletons are made anew.
    /// </summary>
    private static void ResetStatics()
    {
        foreach (FieldInfo f in StaticFields())
        {
            object value = LaunchValues[f];
            if (value is System.Collections.IEnumerable && !(value is string))
            {
                value = Activator.CreateInstance(f.FieldType);
            }
            else if (value != null && !f.FieldType.IsValueType && !(value is string))
            {
                value = null;
            }
            f.SetValue(null, value);
        }
    }

    /// <summary>Starts at the Init scene and runs until the lobby is up (about 8 s).</summary>
    protected void BootToLobby()
    {
        Engine.LoadFirstScene("Init");
        Engine.Run(9f);
        Assert.Equal("Main", Engine.ActiveSceneName);
    }

    protected void Click(string path)
    {
        Assert.True(Engine.Click(path), "nothing took the tap on " + path);
        Engine.Frame();
    }

    protected static T Get<T>(string path) where T : Component
    {
        GameObject go = Engine.Find(path);
        Assert.NotNull(go);
        return go.GetComponent<T>();
    }

    protected static string TextOf(string path)
    {
        return Get<UnityEngine.UI.Text>(path).text;
    }

    protected static bool IsActive(string path)
    {
        return GameObject.Find(path) != null;
    }
}
