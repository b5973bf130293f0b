// Stand-in of the UFPS plug-in (VisionPunk): vp_FPInputMobile, the mobile input of the player.
using UnityEngine;

public class vp_FPInputMobile : MonoBehaviour
{
    private vp_FPPlayerEventHandler _player;

    /// <summary>The event handler on the same object.</summary>
    public vp_FPPlayerEventHandler FPPlayer
    {
        get
        {
            if (_player == null)
            {
                _player = GetComponent<vp_FPPlayerEventHandler>();
            }
            return _player;
        }
    }
}
