using UnityEngine;
using UnityEngine.SceneManagement;
public struct Scene_table
{
    public int No;
    public string SceneName;
}

public class scene_loader : MonoBehaviour
{

    /// <summary>
    /// Sized for 50 entries, but only the first 20 are ever reset or filled; the rest stay null.
    /// </summary>
    public static string[] active_scene = new string[50];
    public static int active_scene_table_num = 0;

    private static readonly Scene_table[] Scene_table_000 =
    {
        new()
        {
            No = 000,
            SceneName = "intro_menu"
        },
    };

    private static readonly Scene_table[] Scene_table_001 =
    {
        new()
        {
            No = 000,
            SceneName = "scene002(ニューゲーム01)"
        },
    };

    private static readonly Scene_table[][] Scene_table_Master =
    {
        Scene_table_000,
        Scene_table_001,
    };

    /// <summary>
    /// Number of scene groups; active_scene_table rejects any index at or above this.
    /// </summary>
    public static int Scene_table_Master_Num = Scene_table_Master.Length;


    private void Update()
    {
        resource_manager.wd_scene_loader = true;
    }

    /// <summary>
    /// Marks every slot empty with "NOP" and sets the group index to -1 so the next switch skips
    /// unloading.
    /// </summary>
    public static void pwon_init()
    {
        //コモン初期化
        for (int i = 0; i < 20; i++)
        {
            active_scene[i] = "NOP";
        }
        active_scene_table_num = -1;
    }



    /// <summary>
    /// Single-mode load of "sys_main" replaces every open scene; the console is then added on top.
    /// </summary>
    public static void active_main_sys()
    {
        SceneManager.LoadScene("sys_main");
        SceneManager.LoadScene("Debug_console", LoadSceneMode.Additive);
    }



    /// <summary>
    /// Unloads the current group, then loads group TableNum additively under the overlay until the
    /// loads finish.
    /// A negative TableNum is not caught by the bounds check and would fail on the array lookup.
    /// </summary>
    public static void active_scene_table(int TableNum)
    {
        //存在チェック
        if (TableNum >= Scene_table_Master_Num)
        {
            return;
        }
        //現在シーンのアンロード
        load_screen.loadscreen_on();

        for (int i = 0; i < 20; i++)
        {
            active_scene[i] = "NOP";
        }
        // -1 means no group is loaded yet, so there is nothing to unload.
        if (active_scene_table_num > -1)
        {
            for (int num = 0; num < Scene_table_Master[active_scene_table_num].Length; num++)
            {
                string SceneName = Scene_table_Master[active_scene_table_num][num].SceneName;
                // Async unload returns at once; the log line runs before the scene is actually
                // gone.
                SceneManager.UnloadSceneAsync(SceneName);
                Debug.Log(SceneName + " シーンアンロード完了");
            }
        }

        //新規シーンのロード
        AsyncOperation loading = null;
        {
            for (int num = 0; num < Scene_table_Master[TableNum].Length; num++)
            {
                string SceneName = Scene_table_Master[TableNum][num].SceneName;
                // Additive loads take effect next frame, so the "done" log runs before the scenes
                // are ready.
                loading = SceneManager.LoadSceneAsync(SceneName, LoadSceneMode.Additive);
                Debug.Log(SceneName + " シーンロード完了");
                // Scenes past index 19 load but are not recorded in active_scene.
                if (num < 20)
                {
                    active_scene[num] = SceneName;
                }
            }
        }
        // Scenes load in order, so the overlay goes off when the last one is in.
        loading.completed += operation => load_screen.loadscreen_off();
        // Set last so the unload above still sees the previous group.
        active_scene_table_num = TableNum;
    }
}
