/*
 * Debug overlay toggled with the Home key. Start binds the static UI references from fixed
 * ConsoleText slots, so it must run before Debug_console_routine, which the 10 ms cycle in
 * sys_loop_routine calls. While the overlay is shown, each call rewrites the resource, scene,
 * setting, sound and event panels from static state in other managers. It also checks the input
 * field for a command typed as a word, a space and an integer. While open, it raises
 * Game_Common.Get_ClickLock, which the dialog code checks before reacting to clicks.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System;
using System.IO;


public class DebugConsole:MonoBehaviour
{
    public GameObject[] ConsoleText;
    public GameObject Consolebox;
    static Text resource_info;
    static Text scene_info;
    static GameObject input_cons;
    static Image panels;
    static TMP_InputField inputField;
    static Text command_info;
    static Text setting_info;
    static Text sound_info;
    static Text event_info;
    static Canvas Consolebox_canvas;

    /// <summary>
    /// Constant gate for the whole routine; only the value 1 lets it run.
    /// </summary>
    static readonly int debug_mode = 1;
    static bool disp_console = false;


    void Start()
    {
        DebugConsole.disp_console = false;
        // Slot order is fixed: 0 resource, 1 scene, 2 input field, 3 background panel, 4 command
        // echo, 5 settings, 6 sound, 7 event; slot 2 must carry a TMP_InputField, slot 3 an Image
        // and the others a Text.
        resource_info = ConsoleText[0].GetComponent<Text>();
        scene_info = ConsoleText[1].GetComponent<Text>();
        input_cons = ConsoleText[2];
        inputField = ConsoleText[2].GetComponent<TMP_InputField>();
        panels = ConsoleText[3].GetComponent<Image>();
        command_info = ConsoleText[4].GetComponent<Text>();
        setting_info  = ConsoleText[5].GetComponent<Text>();
        Consolebox_canvas = Consolebox.GetComponent<Canvas>();
        sound_info = ConsoleText[6].GetComponent<Text>();
        event_info = ConsoleText[7].GetComponent<Text>();
        
    }


    void Update()
    {
        resource_manager.wd_debug_console = true;
    }

    public static void Debug_console_routine()
    {
        if(debug_mode == 1)
        {
            Toggle_disp_mode();
            if (disp_console)
            {
                ShowDebugConsole_resource();
                ShowDebugConsole_scene();
                ShowDebugConsole_setting();
                ShowDebugConsole_sound();
                ShowDebugConsole_event();
                Get_Command_by_Input();

            }
        }
    }

    private static void ShowDebugConsole_resource()
    {
        // Profiler sizes are bytes divided by 1000 with integer division, e.g. 2,048,000 bytes
        // shows as 2048.
        resource_info.text = "\n ~■resourceData~~~~~~~~~~~~~~~"
                       + "\n Playing Time -  " + resource_manager.game_time.ToString()
                       + "\n FPS -  " + resource_manager.fps.ToString()
                       + "\n mono_heap_size(KB) -  " + (resource_manager.mono_heap_size / 1000).ToString()
                       + "\n mono_user_size(KB) -  " + (resource_manager.mono_user_size / 1000).ToString()
                       + "\n total_alloc_mem_size(KB) -  " + (resource_manager.total_alloc_mem_size / 1000).ToString()
                       + "\n wd_status -  " + resource_manager.wd_status.ToString()
                       + "\n version -  " + Game_Define.SOFT_VIRSION
                       + "\n ~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~";
    }

    private static void ShowDebugConsole_event()
    {
        event_info.text = "\n ~■eventData~~~~~~~~~~~~~~~~~~"
                       + "\n EventTBLmaster -  " + event_executer.Active_event_table.ToString()
                       + "\n EventID -  " + event_executer.Active_event_func
                       + "\n EventCnt -  " + event_executer.EventCnt.ToString()
                       + "\n EventLength -  " + event_executer.Active_event_lenght.ToString()
                       + "\n EventLock -  " + event_executer.Event_Exec_Lock.ToString()
                           + "\n ~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~";
    }

    private static void ShowDebugConsole_scene()
    {
        scene_info.text = "\n ~■scene_infoData~~~~~~~~~~~~~~~"
                       + "\n active scene table -  " + scene_loader.active_scene_table_num.ToString();
        // Expects scene_loader.active_scene to hold at least 20 entries.
        for (int t = 0; t < 20; t++)
        {
            scene_info.text += "\n scene" + t.ToString() + " - " + scene_loader.active_scene[t];
        }
        scene_info.text += "\n ~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~";
    }

    private static void ShowDebugConsole_setting()
    {
        setting_info.text = "\n ~■Setting_infoData~~~~~~~~~~~~~~~"
                       + "\n resolution -  " + Setting_Common.resolution.ToString()
                       + "\n BGMvol -  " + Setting_Common.BGMvol.ToString()
                       + "\n SEvol -  " + Setting_Common.SEvol.ToString()
                       + "\n ~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~";
    }

    private static void ShowDebugConsole_sound()
    {
        sound_info.text = "\n ~■Sound_infoData~~~~~~~~~~~~~~~"
                       + "\n BGM -  " + BGM_manager.now_play_bgmNo.ToString()
                       + "  " + BGM_manager.playing_bgm.ToString()
                       + "\n SE -  " + SE_manager.req_play_seNo.ToString()
                       + "\n ~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~";
    }

    private static void Get_Command_by_Input()
    {
        if (Input.GetKeyDown(KeyCode.Return) && disp_console)
        {
            string input_txt = inputField.text;
            // A space at position 0, or no space at all (IndexOf gives -1), fails the check below,
            // so a command needs a non-empty name.
            int line_end_ptr = input_txt.IndexOf(" "); // 最初の文字を探して、スペースで区切る
            int textCounts = input_txt.Length;
            if (line_end_ptr > 0 && textCounts > 0)
            {
                // Example: "scene_read_tbl 2" splits into the name "scene_read_tbl" and the value
                // 2; "dump_log" still needs some number after its space.
                String cmd_txt = input_txt.Substring(0, line_end_ptr);
                // Nothing runs when the text after the space is not a number, and that includes an
                // empty string.
                if (int.TryParse(input_txt.Substring((line_end_ptr + 1), (textCounts - (line_end_ptr + 1))), out int cmd_value))
                {
                    // The command runs before the echo is updated, so a dump_log written now holds
                    // the previous echo, not this one.
                    exec_command(cmd_txt, cmd_value);
                    command_info.text = "command_type " + cmd_txt + " enter_value " + cmd_value;
                }
            }
        }
    }

    /// <summary>
    /// HomeキーでCanvasのenable切替。ブラウザのデバッグモードと同じ操作で反応しないためにalt削った
    /// </summary>
    private static void Toggle_disp_mode()
    {

        if (Input.GetKeyDown(KeyCode.Home)) // Homeキーでトグル
        {
            // Opening sets the click lock so clicks meant for the console do not advance dialogs;
            // closing releases it.
            if(!disp_console)
            {
                Game_Common.Get_ClickLock = true;
                Consolebox_canvas.enabled = true;
                disp_console = true;
            }
            else
            {
                Game_Common.Get_ClickLock = false;
                Consolebox_canvas.enabled = false;
                disp_console = false;
            }
        }
    }

    private static void exec_command(string command, int cvalue)
    {
        switch(command)
        {
            // Passes the value straight to scene_loader as a scene table number.
            case "scene_read_tbl":
                scene_loader.active_scene_table(cvalue);
                break;
            case "dump_log":
                {
                    // Dumps the current text of all six panels, which are only refreshed while the
                    // console is shown.
                    string msg = resource_info.text + scene_info.text + command_info.text + setting_info.text + sound_info.text + event_info.text;
                    StreamWriter fileAppend;
                    // The file name joins the year, month, day, hour, minute and second without
                    // zero padding, and append=false replaces any file already under that name.
                    fileAppend = new StreamWriter(Application.persistentDataPath + "/" + DateTime.Now.Year.ToString()
                        + DateTime.Now.Month.ToString() + DateTime.Now.Day.ToString()
                        + DateTime.Now.Hour.ToString() + DateTime.Now.Minute.ToString()
                        + DateTime.Now.Second.ToString() + ".txt", false);
                    fileAppend.WriteLine(msg);
                    fileAppend.Flush();
                    fileAppend.Close();
                }
                break;
            default:
                Debug.Log("無効なデバッグコマンド");
                break;
        }
    }
}
