/*
 * Shows one level toggle in the level grid. Awake caches the toggle, background, label and grey
 * lock colours and hooks the value-changed listener. After creating it, MapLevelPlane sets
 * MapLevelIndex and calls SetMapNowLevel to show the locked or unlocked state. The isOn setter and
 * a user switching the toggle on both write MapLevelIndex into GameConst.currentMapLevel, so the
 * toggle turned on last decides the level.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// MapLevelToggle 的ui逻辑脚本
/// </summary>
public class MapLevelToggle : MonoBehaviour
{


    /// <summary>
    /// toggle按钮
    /// </summary>
    [HideInInspector]
    public Toggle _mapToggle;

    /// <summary>
    /// 星级数目列表
    /// </summary>
    public List<Image> _starImageList = new List<Image>();

    /// <summary>
    /// toggle按钮的背景色
    /// </summary>
    private Image _toggleBg;
    /// <summary>
    /// 关卡的文字
    /// </summary>
    private Text _mapLevel;

    /// <summary>
    /// Both colours are set to the same grey in Awake.
    /// </summary>
    private Color _lockStarColor;
    private Color _lockBgColor;
    /// <summary>
    /// 关卡的索引下标
    /// </summary>
    private int _mapLevelIndex = 0;
    public int MapLevelIndex
    {
        get { return _mapLevelIndex; }
        set { _mapLevelIndex = value; }
    }
    /// <summary>
    /// Write-only. It writes this level into GameConst.currentMapLevel even when the value is
    /// false, and only then changes the toggle.
    /// </summary>
    public bool isOn
    {
        set
        {
            GameConst.GetInstance().currentMapLevel = _mapLevelIndex;
            _mapToggle.isOn = value;
        }
    }



    // Use this for initialization
    void Awake()
    {
        _lockStarColor = new Color(170.0f / 255, 170.0f / 255, 170.0f / 255, 1);
        _lockBgColor = new Color(170.0f / 255, 170.0f / 255, 170.0f / 255, 1);
        _mapToggle = this.gameObject.GetComponent<Toggle>();
        _toggleBg = GameUtility.FindDeepChild<Image>(this.gameObject, "Image_BG");
        _mapLevel = GameUtility.FindDeepChild<Text>(this.gameObject, "Text_Level");
        EventTriggerListener.OnToggleValueChangedListener(_mapToggle, OnToggleValueChanged);
    }

    /// <summary>
    /// 设置这个支行的展示状态
    /// </summary>
    /// <param name="nowMapIndex">玩家当前打到的关卡ID</param>
    /// <param name="levelStars">该关卡的星级</param>
    public void SetMapNowLevel(int nowMapIndex, int mapLevel = 1, int levelStars = 1)
    {
        // With progress 5, toggles 1 to 5 are unlocked and 6 onward are greyed; stars up to
        // levelStars turn yellow.
        if (nowMapIndex >= this._mapLevelIndex)//如果玩家当前关卡等于或高于逻辑关卡数，则是解锁状态。
        {
            this._toggleBg.color = Color.white;
            int index = 1;
            foreach (var item in this._starImageList)//遍历3颗星，根据该关卡完成情况，得到的星低于3颗，则显示未获取颜色
            {
                if (levelStars >= index)
                {
                    Color color;
                    ColorUtility.TryParseHtmlString("#FFE300FF", out color);
                    item.color = color;
                }
                else
                {
                    item.color = _lockStarColor;
                }
                index++;
            }
        }
        else//锁了。将背景色置为_lockBgColor
        {
            this._toggleBg.color = _lockBgColor;
            foreach (var item in this._starImageList)
            {
                item.color = _lockStarColor;
            }
        }
        // Uses the same test as the colouring, so a toggle the player cannot press is always the
        // greyed one.
        this._mapToggle.interactable = nowMapIndex >= _mapLevelIndex;
        // The label is the chapter and level, such as "3-7" for level 7 of chapter 3.
        _mapLevel.text = mapLevel + "-" + _mapLevelIndex;
    }


    /// <summary>
    /// Only switching on writes the level; switching off leaves currentMapLevel unchanged.
    /// </summary>
    private void OnToggleValueChanged(bool isOn)
    {
        if (isOn)
        {
            GameConst.GetInstance().currentMapLevel = _mapLevelIndex;
        }

    }
}
