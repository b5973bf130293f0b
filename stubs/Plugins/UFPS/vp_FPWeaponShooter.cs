// Stand-in of the UFPS plug-in (VisionPunk): vp_FPWeaponShooter, fires the current weapon through the game's GameManager.CreateShootBullet.
using System.Collections.Generic;
using UnityEngine;

public class vp_FPWeaponShooter : MonoBehaviour
{
    public Transform bulletPrefab;
    public float damage = 1f;

    /// <summary>The weapons that fire their own projectile instead of bulletPrefab, each with the projectile at the same index.</summary>
    public List<vp_ItemType> projectileWeapons = new List<vp_ItemType>();
    public List<Transform> projectilePrefabs = new List<Transform>();

    /// <summary>The shell a gun ejects with each shot; it lies there for shellLifeTime seconds.</summary>
    public Transform shellPrefab;
    public float shellLifeTime = 5f;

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
            int index = projectileWeapons.IndexOf(inventory.CurrentWeapon);
            Transform projectile = index >= 0 ? projectilePrefabs[index] : bulletPrefab;
            GameManager.Instance.CreateShootBullet(projectile, transform.position, transform.rotation, damage);
            if (shellPrefab != null && projectile.GetComponent<vp_Grenade>() == null)
            {
                Destroy(Instantiate(shellPrefab, transform.position, transform.rotation).gameObject, shellLifeTime);
            }
        }
        if (player.Attack.Active)
        {
            player.Attack.Stop();
        }
    }
}
