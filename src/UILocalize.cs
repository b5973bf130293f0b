using UnityEngine;

/// <summary>
/// Very simple script that does only one thing: it lets you specify the key by which the value is retrieved.
/// </summary>

[ExecuteInEditMode]
[RequireComponent(typeof(UIWidget))]
[AddComponentMenu("NGUI/UI/Localize")]
public class UILocalize : MonoBehaviour
{
    /// <summary>
    /// Localization key.
    /// </summary>

    public string key;

    /// <summary>
    /// Stays false until Start has run, so OnEnable skips localizing on the first enable and Start
    /// does it once instead.
    /// </summary>
    bool mStarted = false;

    /// <summary>
    /// Manually set the localization value.
    /// </summary>

    public string value { set { if (!string.IsNullOrEmpty(value)) { var widget = GetComponent<UIWidget>(); UILabel lbl = widget as UILabel; UISprite sp = widget as UISprite; if (lbl != null) { // If this is a label used by input, we should localize its default value instead
                        // An empty or null value is ignored by the setter, so a missing
                        // translation leaves the widget unchanged.
                        UIInput input = NGUITools.FindInParents<UIInput>(lbl.gameObject); if (input != null && input.label == lbl) { input.defaultText = value; } else { lbl.text = value;
                        } } else if (sp != null) { // Also fix the pixel size on sprites
                        // If there is a button placed on a sprite, it should also have its normal
                        // sprite set by default (the same thing that UIButton.OnLocalize() does).
                        UIButton bt = NGUITools.FindInParents<UIButton>(sp.gameObject); if (bt != null && bt.tweenTarget == sp.gameObject) { bt.normalSprite = value; } sp.spriteName = value; sp.MakePixelPerfect(); } } } }

    void OnEnable()
    {
        // Re-applies the current language whenever the object is re-enabled, since a language
        // change broadcast while it was disabled would have been missed.
        if (mStarted) OnLocalize();
    }

    void Start()
    {
        mStarted = true;
        OnLocalize();
    }

    /// <summary>
    /// This function is called by the Localization manager via a broadcast SendMessage.
    /// </summary>

    void OnLocalize()
    {
        // If no localization key has been specified, use the label's text as the key
        if (string.IsNullOrEmpty(key))
        {
            // The key taken from the label text is kept, so later localizations use that same key
            // rather than the translated text.
            UILabel lbl = GetComponent<UILabel>();
            if (lbl != null) key = lbl.text;
        }

        // If we still don't have a key, leave the value as blank
        if (!string.IsNullOrEmpty(key)) value = Localization.Get(key);
    }
}
