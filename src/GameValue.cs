/// <summary>
/// 上报用的当前地图 id 和关卡。
/// </summary>
public static class GameValue
{
    public static int mapId;
    public static int level;
}
