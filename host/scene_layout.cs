/*
 * Builds every scene's objects in code. register puts one layout method per scene name into
 * SceneManager.layouts. SceneManager calls that method when a queued load is applied, and each
 * object created then carries that scene's name. Each method creates GameObjects, adds the game's
 * components and fills their fields with the new objects. UI parts placed on a Canvas are recorded
 * in canvas_of, which print_screen reads. Audio clips are only named, with no sound.
 */
using System.Collections.Generic;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Video;

/// <summary>
/// エンジン側の役割：シーンファイルの代わりに、各シーンのオブジェクトをコードで置く。
/// オブジェクト名は、それを指すフィールドの名前にする。絵と音は空のプレースホルダー。
/// </summary>
public static class scene_layout
{
    public const string BOOT_SCENE = "boot";

    /// <summary>
    /// 各オブジェクトが載るCanvas。画面表示で、隠れたCanvas上のものを省くために使う。
    /// </summary>
    public static readonly Dictionary<GameObject, Canvas> canvas_of = new();

    public static void register()
    {
        // The keys must equal the names the game passes to LoadScene. The story scene's name is
        // the same string the tests load.
        SceneManager.layouts[BOOT_SCENE] = boot;
        SceneManager.layouts["sys_main"] = sys_main;
        SceneManager.layouts["Debug_console"] = debug_console;
        SceneManager.layouts["intro_menu"] = intro_menu_scene;
        SceneManager.layouts["scene002(ニューゲーム01)"] = scene002;
    }

    static void boot()
    {
        new GameObject("sys_powerup").AddComponent<sys_powerup>();
        intro_video video = new GameObject("intro_video").AddComponent<intro_video>();
        // videoPlayer is a non-public serialized field, so it is filled by reflection. The
        // VideoPlayer sits on the same object, so it goes away with the boot scene.
        set_serialized(video, "videoPlayer", video.gameObject.AddComponent<VideoPlayer>());
    }

    static void sys_main()
    {
        new GameObject("sys_loop_routine").AddComponent<sys_loop_routine>();
        new GameObject("scene_loader").AddComponent<scene_loader>();

        BGM_manager bgm = new GameObject("BGM_manager").AddComponent<BGM_manager>();
        bgm.gameObject.AddComponent<AudioSource>();
        // The manager gets the GameObject itself, which carries the AudioSource added on the line
        // before.
        bgm.audio_source = bgm.gameObject;
        bgm.BGM = new[] { new AudioClip("BGM0") };

        SE_manager se = new GameObject("SE_manager").AddComponent<SE_manager>();
        se.gameObject.AddComponent<AudioSource>();
        se.audio_source = se.gameObject;
        // Index 0 and index 1 become the SE0 and SE1 clips that the tests expect from hover and
        // click.
        se.SE = new[] { new AudioClip("SE0"), new AudioClip("SE1") };

        Dialig_manager dialog = new GameObject("Dialig_manager").AddComponent<Dialig_manager>();
        // A null canvas means the box's own object is not in canvas_of. Its children are hidden
        // from the screen while the box is disabled.
        Canvas box = add<Canvas>("DialogBox", null);
        dialog.DialogBox = box.gameObject;
        dialog.Dialog = add<Text>("Dialog", box).gameObject;
        dialog.DialogArrow = add<Image>("DialogArrow", box).gameObject;
        dialog.DialogArrow.AddComponent<Blink>();

        Canvas load = add<Canvas>("load_screen", null);
        // The loading canvas starts hidden; the tests expect it to show briefly while the story
        // scene loads.
        load.enabled = false;
        load.gameObject.AddComponent<load_screen>();
    }

    static void debug_console()
    {
        DebugConsole console = new GameObject("DebugConsole").AddComponent<DebugConsole>();
        Canvas box = add<Canvas>("Consolebox", null);
        // The console stays hidden until the game opens it.
        box.enabled = false;
        console.Consolebox = box.gameObject;
        // Order matters: element 2 is the input field that commands are typed into, and element 3
        // is an image. Each object's name carries its index so set commands can reach it.
        console.ConsoleText = new[]
        {
            add<Text>("ConsoleText[0]", box).gameObject,
            add<Text>("ConsoleText[1]", box).gameObject,
            add<TMP_InputField>("ConsoleText[2]", box).gameObject,
            add<Image>("ConsoleText[3]", box).gameObject,
            add<Text>("ConsoleText[4]", box).gameObject,
            add<Text>("ConsoleText[5]", box).gameObject,
            add<Text>("ConsoleText[6]", box).gameObject,
            add<Text>("ConsoleText[7]", box).gameObject,
        };
    }

    static void intro_menu_scene()
    {
        intro_menu menu = new GameObject("intro_menu").AddComponent<intro_menu>();
        menu.GameObject = new[] { add<Text>("GameObject[0]", null).gameObject };
        // fade_in_box is not on a canvas, so it is listed whenever it is active.
        menu.fade_in_box = add<Image>("fade_in_box", null).gameObject;

        setting_menu setting = new GameObject("setting_menu").AddComponent<setting_menu>();
        Canvas box = add<Canvas>("Setting_box", null);
        setting.Setting_box = box.gameObject;
        setting.Setting_resolution = add<TMP_Dropdown>("Setting_resolution", box).gameObject;
        setting.Setting_language = add<TMP_Dropdown>("Setting_language", box).gameObject;
        setting.Setting_BGM_Vol = add<Slider>("Setting_BGM_Vol", box).gameObject;
        setting.Setting_SE_Vol = add<Slider>("Setting_SE_Vol", box).gameObject;
        setting.text_Setting_resolution = add<Text>("text_Setting_resolution", box).gameObject;
        setting.text_Setting_language = add<Text>("text_Setting_language", box).gameObject;
        setting.text_Setting_BGM_Vol = add<Text>("text_Setting_BGM_Vol", box).gameObject;
        setting.text_Setting_SE_Vol = add<Text>("text_Setting_SE_Vol", box).gameObject;
    }

    static void scene002()
    {
        scene_master_002 master = new GameObject("scene_master_002").AddComponent<scene_master_002>();
        master.hopper = add<SpriteRenderer>("hopper", null).gameObject;
        master.black_mask = add<Image>("black_mask", null).gameObject;
        // The mask starts inactive, and the game turns it on at the end of the story.
        master.black_mask.SetActive(false);
    }

    static T add<T>(string name, Canvas canvas) where T : Component, new()
    {
        GameObject go = new GameObject(name);
        // The implicit bool conversion means a null or destroyed canvas records nothing.
        if (canvas)
        {
            canvas_of[go] = canvas;
        }
        return go.AddComponent<T>();
    }

    /// <summary>
    /// エディタと同じく、privateの[SerializeField]にも値を入れる。
    /// </summary>
    static void set_serialized(object target, string field, object value)
    {
        // Only non-public instance fields are searched. A public field of that name gives null,
        // and SetValue then throws.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }
}
