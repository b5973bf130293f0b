/*
 * Serializable per-map settings edited in the Inspector: display name, scene to load, icon,
 * selection toggle, level count and enemy counts.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class LevelMap
{
    public string MapName;
    public string SceneName;
    public Texture2D MapIcon;
    public Toggle mapButton;
    [HideInInspector]
    public int index;
    public int MapId = 1;
    public int MapLevelCount = 40;

    public int enemyStartCount = 2;
    public int enemyMaxCount = 8;
}
