/*
 * Forwards a weapon index to the player's SetWeapon event, once Start has found the player.
 */
using UnityEngine;

public class WeaponSwitcher : MonoBehaviour {
    private vp_PlayerEventHandler m_Player;

    void Start() {
        m_Player = GameObject.FindObjectOfType<vp_PlayerEventHandler>();
    }

    public void OnWeaponSwitch(int index) {
        m_Player.SetWeapon.TryStart(index);
    }

    void Update() {

    }
}
