/// <summary>
/// 一个推荐游戏：显示权重和包名
/// </summary>
public class HighlyPromotionGameInfo
{
    public int showWeight;
    public string highlyGamePackageId;
}
