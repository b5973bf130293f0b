/*
 * Finds children by name anywhere under a GameObject and shows floating text tips. The search is
 * depth-first in child order and returns the first match; the generic form then takes a component
 * from that child. A tip is a prefab instantiated from Resources with its text set, moved upward
 * by a DOTween tween and destroyed on a timer.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// 通用工具：按名字深度查找子物体、飘字提示。
/// </summary>
public class GameUtility
{
    private static GameUtility _instance;

    /// <summary>
    /// 飘字上移的距离和时间，之后销毁
    /// </summary>
    private const float TipsMoveDistance = 150f;
    private const float TipsMoveTime = 1f;
    /// <summary>
    /// The lifetime of 1.5 s outlasts the 1 s move, so a tip rests 0.5 s at the top before it is
    /// destroyed.
    /// </summary>
    private const float TipsLifeTime = 1.5f;

    public static GameUtility GetInstance()
    {
        if (_instance == null)
        {
            _instance = new GameUtility();
        }
        return _instance;
    }

    /// <summary>
    /// 深度优先按名字查找子物体（包括未激活的，不包括自己），返回其上的组件 T。
    /// </summary>
    public static T FindDeepChild<T>(GameObject parent, string childName) where T : Component
    {
        Transform child = FindDeepChild(parent, childName);
        // This returns null both when no child has the name and when the child found has no T.
        return child == null ? null : child.GetComponent<T>();
    }

    /// <summary>
    /// 深度优先按名字查找子物体（包括未激活的，不包括自己），找不到返回 null。
    /// </summary>
    public static Transform FindDeepChild(GameObject parent, string childName)
    {
        return FindInChildren(parent.transform, childName);
    }

    private static Transform FindInChildren(Transform parent, string childName)
    {
        for (int i = 0; i < parent.childCount; i++)
        {
            Transform child = parent.GetChild(i);
            // A child is checked before its own descendants, and earlier siblings' subtrees before
            // later siblings. If the root's children are [B, X] and B also has a child X, B/X is
            // returned.
            if (child.name == childName)
            {
                return child;
            }
            Transform found = FindInChildren(child, childName);
            if (found != null)
            {
                return found;
            }
        }
        return null;
    }

    /// <summary>
    /// 创建一条向上飘动的提示文字，飘完后销毁。
    /// </summary>
    public void CreateDoMoveTips(string message)
    {
        GameObject tips = Object.Instantiate(Resources.Load<GameObject>("UI/Tips"));
        tips.GetComponentInChildren<Text>().text = message;
        // The tip moves 150 units up from its current local y over 1 s; for example, from y = 0 to
        // 150.
        tips.transform.DOLocalMoveY(tips.transform.localPosition.y + TipsMoveDistance, TipsMoveTime);
        Object.Destroy(tips, TipsLifeTime);
    }
}
