/*
 * Gathers the stored weapon string, money and grenade count into a string dictionary and passes it
 * to PlayFabManager.UpdateUserData, which acts only when logged in.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 云存档：把本地存档（武器、金币、手雷）交给 PlayFabManager 上传。
/// </summary>
public static class GamePlayData
{
    public static void SaveCloudData()
    {
        Dictionary<string, string> data = new Dictionary<string, string>();
        data["weapon"] = PlayerPrefs.GetString("weapon", string.Empty);
        data["money"] = ArchiveData.GetInstance().GetPlayerMoney().ToString();
        data["grenade"] = ArchiveData.GetInstance().GetGrenadeNum().ToString();
        PlayFabManager.instance.UpdateUserData(data);
    }
}
