// Stand-in of the UFPS plug-in (VisionPunk): vp_FPPlayerEventHandler, the first-person player's event handler.
public class vp_FPPlayerEventHandler : vp_PlayerEventHandler
{
}
