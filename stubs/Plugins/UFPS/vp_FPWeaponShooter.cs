// Stand-in of the UFPS plug-in (VisionPunk): vp_FPWeaponShooter, fires the current weapon through the game's GameManager.CreateShootBullet.
using UnityEngine;

public class vp_FPWeaponShooter : MonoBehaviour
{
    public Transform bulletPrefab;
    public float damage = 1f;

    /// <summary>Fires one round of the current weapon unless dead, blocked or out of ammunition.</summary>
    public void Fire()
    {
        vp_PlayerEventHandler player = GetComponent<vp_PlayerEventHandler>();
        vp_PlayerInventory inventory = GetComponent<vp_PlayerInventory>();
        if (player == null || inventory == null || player.Dead.Active || !player.Attack.TryStart())
        {
            return;
        }
        if (inventory.TryUseRound() && GameManager.Instance)
        {
            GameManager.Instance.CreateShootBullet(bulletPrefab, transform.position, transform.rotation, damage);
        }
        if (player.Attack.Active)
        {
            player.Attack.Stop();
        }
    }
}
