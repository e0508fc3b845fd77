/*
 * Holds one static flag, Get_ClickLock, shared by every script and false at start.
 */
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Game_Common
{
    //各スクリプトから参照する事項を記載する

    //==============================
    public static bool Get_ClickLock = false;
}
