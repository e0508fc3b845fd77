/*
 * Holds compile-time constants: a version string and a debug level whose listed settings are 1, 2
 * and 9.
 */
using UnityEngine;
using static Game_Common;

public static class Game_Define
{
    //ソフトのバージョン
    public const string SOFT_VIRSION = "0.00002 - 2024/2/8";

    //デバッグモードの表示
    //1:通常時、2:デバッグ時(デバック表示)、9:ほぼ全て出力表示
    public const int DEBUG_MODE = 1;
}
