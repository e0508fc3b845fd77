/// <summary>
/// 設定に関する変数格納場所
/// </summary>
public static class Setting_Common
{
    /// <summary>
    /// 0 selects the Japanese dialog table, 1 the English one.
    /// </summary>
    public static int language = 0;
    public static int resolution = 0;
    public static float BGMvol = 1.0f;
    public static float SEvol = 1.0f;
}
