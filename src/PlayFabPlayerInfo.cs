/// <summary>
/// 排行榜上的一名玩家（由 PlayFab 排行榜下载得到；服务器未重建，所以不会有实例）
/// </summary>
public class PlayFabPlayerInfo
{
}
