using UnityEngine;

/// <summary>
/// アプリ起動時処理。
/// </summary>
public class sys_powerup : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        sys_powerup_init();
    }

    /// <summary>
    /// 供給すべき初期化を行う場所。
    /// この起動フェーズでは、リソース管理、初期制御のみを行う。
    /// ビューに直接関与する処理が多く、描画クラスが起動してからでないと読めないので。
    /// </summary>
    public static void sys_powerup_init()
    {
        Debug.Log("ゲーム起動開始");
        // This order lets scene_loader start with the settings already read.
        setting_menu.read_setting();
        scene_loader.pwon_init();
        Debug.Log("ゲーム起動完了");
    }
}
