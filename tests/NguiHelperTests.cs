using System;
using UnityEngine;
using Xunit;

/// <summary>Job 19: NGUI helpers built in code.</summary>
public class NguiHelperTests : GameTest
{
    /// <summary>A label takes its key's value, a keyless label uses its text as key, a button's sprite takes the value too.</summary>
    [Fact]
    public void LocalizeSetsLabelAndSprite()
    {
        Localization.language = "English";
        UILabel keyed = new GameObject("Keyed").AddComponent<UILabel>();
        keyed.gameObject.AddComponent<UILocalize>().key = "Setting";
        UILabel keyless = new GameObject("Keyless").AddComponent<UILabel>();
        keyless.text = "Win";
        keyless.gameObject.AddComponent<UILocalize>();
        GameObject button = new GameObject("Button");
        UISprite sprite = button.AddComponent<UISprite>();
        UIButton bt = button.AddComponent<UIButton>();
        button.AddComponent<UILocalize>().key = "Pause";
        Engine.Frame();
        Assert.Equal("Settings", keyed.text);
        Assert.Equal("Victory", keyless.text);
        Assert.Equal("Paused", sprite.spriteName);
        Assert.Equal("Paused", bt.normalSprite);
        Assert.Empty(Engine.Exceptions);
    }

    /// <summary>The popup's choice colours the widget; an unknown choice leaves the colour.</summary>
    [Fact]
    public void PopupChoiceColoursWidget()
    {
        GameObject go = new GameObject("Coloured");
        UISprite sprite = go.AddComponent<UISprite>();
        SetColorOnSelection setter = go.AddComponent<SetColorOnSelection>();
        UIPopupList popup = new GameObject("Popup").AddComponent<UIPopupList>();
        popup.onChange.AddListener(setter.SetSpriteBySelection);
        Engine.Frame();
        popup.value = "Red";
        Assert.Equal(Color.red, sprite.color);
        popup.value = "Purple";
        Assert.Equal(Color.red, sprite.color);
        popup.value = "Cyan";
        Assert.Equal(Color.cyan, sprite.color);
    }

    /// <summary>Shader LOD follows the quality level.</summary>
    [Fact]
    public void ShaderLodFollowsQuality()
    {
        Shader.globalMaximumLOD = 50;
        new GameObject("Quality").AddComponent<ShaderQuality>();
        Engine.Frame();
        Assert.Equal((QualitySettings.GetQualityLevel() + 1) * 100, Shader.globalMaximumLOD);
    }

    /// <summary>The orthographic size is half the camera's pixel height and follows a screen change.</summary>
    [Fact]
    public void OrthoCameraFollowsScreen()
    {
        Camera cam = new GameObject("Cam").AddComponent<Camera>();
        cam.gameObject.AddComponent<UIOrthoCamera>();
        Engine.Frame();
        Assert.True(cam.orthographic);
        Assert.Equal(375f, cam.orthographicSize);
        Engine.ScreenHeight = 1080;
        Engine.Frame();
        Assert.Equal(540f, cam.orthographicSize);
    }

    /// <summary>Setters write and return true only on a change (two nulls are equal).</summary>
    [Fact]
    public void SettersWriteOnlyOnChange()
    {
        Type util = typeof(UILocalize).Assembly.GetType("SetPropertyUtilityExt");
        Func<string, Type, object[], bool> set = (name, t, args) => (bool)(t == null ? util.GetMethod(name)
            : util.GetMethod(name).MakeGenericMethod(t)).Invoke(null, args);
        object[] color = { Color.red, Color.red }, number = { 3, 4 }, text = { null, "a" };
        Assert.False(set("SetColor", null, color));
        color[1] = Color.blue;
        Assert.True(set("SetColor", null, color) && color[0].Equals(Color.blue));
        Assert.True(set("SetStruct", typeof(int), number) && number[0].Equals(4));
        Assert.False(set("SetStruct", typeof(int), number));
        Assert.False(set("SetClass", typeof(string), new object[] { null, null }));
        Assert.True(set("SetClass", typeof(string), text) && "a".Equals(text[0]));
        Assert.False(set("SetClass", typeof(string), text));
    }
}
