/// <summary>
/// 背景音乐类型，名字即 Resources/Music 下的音频名
/// </summary>
public enum MusicType
{
    Music_MainInterface
}
