// Stand-in of the UFPS plug-in (VisionPunk): vp_FPPlayerDamageHandler, the player's health; Damage(float) is delivered as a message.
using UnityEngine;

public class vp_FPPlayerDamageHandler : MonoBehaviour
{
    public float health = 10f;

    /// <summary>Loses health; at zero the player is dead.</summary>
    public void Damage(float damage)
    {
        vp_PlayerEventHandler player = GetComponent<vp_PlayerEventHandler>();
        if (player != null && player.Dead.Active)
        {
            return;
        }
        health -= damage;
        if (health <= 0 && player != null)
        {
            health = 0;
            player.Dead.Start();
        }
    }
}
