/*
 * xUnit tests that play the whole game through game_host, each running one job. Each test boots or
 * reboots the game and feeds the same text commands a player would type. It then checks the loaded
 * scenes, named UI objects, audio sources and the game's static state. Time, Input, settings and
 * scene lists are static and never reset between tests, so timing checks are relative to boot. The
 * tests also rely on the order by_name_order gives.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Xunit.Abstractions;
using Xunit.Sdk;

/// <summary>
/// ゲームは実行中の静的状態を持つので、テストは一つのクラスで名前順に、並列にせず走らせる。
/// </summary>
public class by_name_order : ITestCaseOrderer
{
    public IEnumerable<T> OrderTestCases<T>(IEnumerable<T> testCases) where T : ITestCase
    {
        // Ordinal order makes job0 to job9 run in sequence; a name such as job10 would sort before
        // job2.
        return testCases.OrderBy(test => test.TestMethod.Method.Name, StringComparer.Ordinal);
    }
}

/// <summary>
/// 各ジョブを、host/ のシーンとプレイヤーループでプレイヤーと同じコマンドから動かす。
/// </summary>
[TestCaseOrderer("by_name_order", "Game.Tests")]
public partial class game_tests
{
    const string STORY_SCENE = "scene002(ニューゲーム01)";
    /// <summary>
    /// Reading persistentDataPath also creates the folder. job0 deletes this file so that booting
    /// has to write a fresh one.
    /// </summary>
    static readonly string setting_path = Path.Combine(Application.persistentDataPath, "Setting.json");

    static void run(params string[] commands)
    {
        foreach (string command in commands)
        {
            game_host.run_command(command);
        }
    }

    static void boot_to_title()
    {
        game_host.boot();
        // job0 shows the title scenes appear between 2.9 s and 3.1 s after boot, so 3.2 s (192
        // frames) is safely past that.
        run("wait 3.2");
    }

    static T get<T>(string name)
    {
        // A missing object throws a NullReferenceException; a missing component type gives
        // default.
        return game_host.find(name).GetComponent<T>();
    }

    static string[] se_played()
    {
        // The list is emptied after reading, so each call returns only the sounds since the
        // previous call. Calling it first discards the sounds from booting.
        string[] played = SE_manager.audioSource.one_shots.Select(clip => clip.name).ToArray();
        SE_manager.audioSource.one_shots.Clear();
        return played;
    }

    static string dialog_text(int id)
    {
        // The full text the game holds for that dialogue id, taken from the out parameter.
        Dialig_manager_text.get_text(id, out string text);
        return text;
    }

    static void alpha_follows_sine(Func<Color> color, Blink blink)
    {
        // Reads Blink's non-public time field each frame. Alpha must equal sin(time) * 0.5 + 0.5
        // to 4 decimals; for example time 0 gives 0.5 and time π/2 gives 1.0.
        FieldInfo time = typeof(Blink).GetField("time", BindingFlags.Instance | BindingFlags.NonPublic);
        List<float> alphas = new();
        for (int frame = 0; frame < 90; frame++)
        {
            game_host.run_frame();
            alphas.Add(color().a);
            Assert.Equal(Mathf.Sin((float)time.GetValue(blink)) * 0.5f + 0.5f, color().a, 4);
        }
        // Over 90 frames (1.5 s) alpha must dip below 0.05 and rise above 0.95, so a full swing
        // has to happen.
        Assert.True(alphas.Min() < 0.05f && alphas.Max() > 0.95f);
    }

    [Fact]
    public void job0_start_shows_title_after_video()
    {
        File.Delete(setting_path);
        game_host.boot();
        // 2.9 s is 174 frames, and only the boot scene may be loaded by then.
        run("wait 2.9");
        Assert.Equal(new[] { scene_layout.BOOT_SCENE }, SceneManager.loaded);

        run("wait 0.2");
        // 12 more frames (186 in all) bring the three title scenes, in this load order, with boot
        // gone.
        Assert.Equal(new[] { "sys_main", "Debug_console", "intro_menu" }, SceneManager.loaded);
        Assert.True(File.Exists(setting_path));
        Assert.Equal("version：0.00002 - 2024/2/8", get<Text>("GameObject[0]").text);
        Assert.True(BGM_manager.audioSource.isPlaying);
        Assert.Equal("BGM0", BGM_manager.audioSource.clip.name);
    }

    [Fact]
    public void job1_title_new_game_loads_story_after_3_seconds()
    {
        boot_to_title();
        se_played();
        // Hovering plays SE0, and New Game plays SE1 and shows the fade box.
        run("press intro_menu.Onpoint_button");
        Assert.Equal(new[] { "SE0" }, se_played());
        run("press intro_menu.Onclick_NewGame");
        Assert.Equal(new[] { "SE1" }, se_played());
        Assert.True(game_host.find("fade_in_box").activeSelf);

        // A second New Game press during the transition must play nothing. The title scenes must
        // still be loaded after 2.9 s.
        run("press intro_menu.Onclick_NewGame", "wait 2.9");
        Assert.Empty(se_played());
        Assert.Equal(new[] { "sys_main", "Debug_console", "intro_menu" }, SceneManager.loaded);

        Canvas overlay = get<Canvas>("load_screen");
        bool covered = false;
        // The load canvas must be enabled on at least one of these 12 frames and off again at the
        // end. By then the story scene has replaced intro_menu, while sys_main and Debug_console
        // stay.
        for (int frame = 0; frame < 12; frame++)
        {
            game_host.run_frame();
            covered |= overlay.enabled;
        }
        Assert.True(covered);
        Assert.False(overlay.enabled);
        Assert.Equal(new[] { "sys_main", "Debug_console", STORY_SCENE }, SceneManager.loaded);
        Assert.Equal(STORY_SCENE, scene_loader.active_scene[0]);
    }

    [Fact]
    public void job2_title_exit_quits_after_3_seconds()
    {
        boot_to_title();
        se_played();
        run("press intro_menu.Onclick_Exit");
        Assert.Equal(new[] { "SE1" }, se_played());
        // The quit must come between 2.9 s and 3.1 s after Exit. The wait loop stops early once
        // quit_requested is set.
        run("wait 2.9");
        Assert.False(Application.quit_requested);
        run("wait 0.2");
        Assert.True(Application.quit_requested);
    }

    [Fact]
    public void job3_settings_panel_applies_saves_and_reads_back()
    {
        boot_to_title();
        Canvas panel = get<Canvas>("Setting_box");
        run("press intro_menu.Onclick_setting");
        Assert.True(panel.enabled);

        // set only changes the dropdown value, and the press runs the handler that reads it.
        // Option 1 gives the English labels, spelled as the game writes them.
        run("set Setting_language 1", "press setting_menu.Onset_language");
        string[] labels = { "text_Setting_resolution", "text_Setting_BGM_Vol", "text_Setting_SE_Vol", "text_Setting_language" };
        Assert.Equal(new[] { "Resolution", "BGM Volume", "SE Volume", "Langeage" }, labels.Select(label => get<Text>(label).text));

        run("set Setting_resolution 1", "press setting_menu.Onset_res");
        // Resolution option 1 is expected to mean 1280x720.
        Assert.Equal((1280, 720), (Screen.width, Screen.height));

        // No handler is pressed for the sliders. One frame (0.02 s rounds to 1) must carry their
        // values into Setting_Common and into both AudioSources.
        run("set Setting_BGM_Vol 0.5", "set Setting_SE_Vol 0.25", "wait 0.02");
        Assert.Equal((0.5f, 0.25f), (Setting_Common.BGMvol, Setting_Common.SEvol));
        Assert.Equal((0.5f, 0.25f), (BGM_manager.audioSource.volume, SE_manager.audioSource.volume));

        run("press setting_menu.Onclick_exit");
        Assert.False(panel.enabled);
        // The exact JSON the game saves when the panel closes, with field names as written.
        Assert.Equal("{\"language\":1,\"reresolution\":1,\"BGMvol\":0.5,\"SEvol\":0.25}", File.ReadAllText(setting_path).Trim());

        // The statics are reset to defaults before the reboot, so the values checked next can only
        // come from reading Setting.json back.
        Setting_Common.language = 0;
        Setting_Common.resolution = 0;
        Setting_Common.BGMvol = Setting_Common.SEvol = 1.0f;
        boot_to_title();
        Assert.Equal((1, 1, 0.5f, 0.25f), (Setting_Common.language, Setting_Common.resolution, Setting_Common.BGMvol, Setting_Common.SEvol));
        Assert.Equal((1280, 720), (Screen.width, Screen.height));
        // With language 1 kept, the first dialogue opens with English text in a white tag.
        run("press intro_menu.Onclick_NewGame", "wait 3.2", "click");
        Assert.StartsWith("<color=#ffffff>This is a sample text.", get<Text>("Dialog").text);
    }

    [Fact]
    public void job4_dialogue_types_in_colour_and_waits_for_click_and_release()
    {
        boot_to_title();
        // 3.3 s lands after the story scene has loaded but while the first line is still being
        // typed.
        run("press intro_menu.Onclick_NewGame", "wait 3.3");
        Text dialog = get<Text>("Dialog");
        GameObject arrow = game_host.find("DialogArrow");
        Func<string, string> untagged = text => Regex.Replace(text, "</?color[^>]*>", "");
        string typed = dialog.text;
        // Each typed character sits in its own white colour tag.
        Assert.Matches("^(<color=#ffffff>[^<]</color>)+$", typed);
        Assert.StartsWith(untagged(typed), untagged(dialog_text(0)));
        run("wait 0.1");
        Assert.StartsWith(typed, dialog.text);
        Assert.True(dialog.text.Length > typed.Length);
        Assert.False(arrow.activeSelf);

        // Holding the button straight through Input for 30 frames must finish the line and show
        // the arrow. Releasing it alone must not advance, so a full click is needed to move to
        // dialogue 1, which contains a red tag.
        Input.mouse_left = true;
        run("wait 0.5");
        Assert.Equal(dialog_text(0), dialog.text);
        Assert.True(arrow.activeSelf);
        Input.mouse_left = false;
        run("wait 0.5");
        Assert.Equal(dialog_text(0), dialog.text);

        run("click", "wait 3");
        Assert.Equal(untagged(dialog_text(1)), untagged(dialog.text));
        Assert.Contains("<color=#ff0000>", dialog.text);
    }

    [Fact]
    public void job5_story_runs_dialogues_in_order_then_ends()
    {
        boot_to_title();
        run("press intro_menu.Onclick_NewGame", "wait 3.3");
        // Whether the hopper sprite is shown for dialogues 0 to 3. From id 2 on, its colour must
        // be grey 150 rather than white 255.
        bool[] hopper_shown = { false, true, true, false };
        for (int id = 0; id < 4; id++)
        {
            // The first click must show the full line, and the click after it moves on to the next
            // dialogue.
            run("click");
            Assert.Equal(dialog_text(id), get<Text>("Dialog").text);
            Assert.Equal(hopper_shown[id], scene_master_002.sprite_hopper.enabled);
            Color color = scene_master_002.sprite_hopper.color;
            double grey = id >= 2 ? 150 : 255;
            Assert.Equal((grey, grey, grey), (Math.Round(color.r * 255), Math.Round(color.g * 255), Math.Round(color.b * 255)));
            run("click", "wait 0.1");
        }
        // After the fourth dialogue the black mask shows, and the quit must land between 1.8 s and
        // 2.3 s later.
        Assert.True(game_host.find("black_mask").activeSelf);
        run("wait 1.8");
        Assert.False(Application.quit_requested);
        run("wait 0.5");
        Assert.True(Application.quit_requested);
    }

    [Fact]
    public void job6_audio_bgm_and_se_take_effect_on_the_next_frame()
    {
        boot_to_title();
        AudioSource bgm = BGM_manager.audioSource;
        // Stop and Play are called directly. The play request must not act before a frame runs,
        // and must act within one frame.
        BGM_manager.Stop_BGM();
        run("wait 0.5");
        Assert.False(bgm.isPlaying);

        BGM_manager.Play_BGM(0);
        Assert.False(bgm.isPlaying);
        run("wait 0.02");
        Assert.True(bgm.isPlaying);
        Assert.Equal(Setting_Common.BGMvol, bgm.volume);

        se_played();
        // Two SE requests in the same frame must yield only the later one, SE1.
        SE_manager.Play_SE(0);
        SE_manager.Play_SE(1);
        run("wait 0.02");
        Assert.Equal(new[] { "SE1" }, se_played());
    }

    [Fact]
    public void job7_debug_console_shows_state_and_runs_commands()
    {
        // Old dumps are removed so that exactly one .txt file exists after dump_log.
        foreach (string dump in Directory.GetFiles(Application.persistentDataPath, "*.txt"))
        {
            File.Delete(dump);
        }
        boot_to_title();
        Canvas console = get<Canvas>("Consolebox");
        // Home must open the console within 3 frames and set the click lock. The console lines
        // then show the scene list, resolution and BGM state, spaced as the game formats them.
        run("key Home", "wait 0.05");
        Assert.True(console.enabled);
        Assert.True(Game_Common.Get_ClickLock);
        Assert.Contains("scene0 - intro_menu", get<Text>("ConsoleText[1]").text);
        Assert.Contains("resolution -  " + Setting_Common.resolution, get<Text>("ConsoleText[5]").text);
        Assert.Contains("BGM -  0  True", get<Text>("ConsoleText[6]").text);

        // The command is typed into the console's input field and sent with Return. Within 12
        // frames it must load scene table 1 and show the story event's ID.
        run("set ConsoleText[2] scene_read_tbl 1", "key Return", "wait 0.2");
        Assert.Equal(1, scene_loader.active_scene_table_num);
        Assert.Contains(STORY_SCENE, SceneManager.loaded);
        Assert.Contains("EventID -  サンプルイベント001", get<Text>("ConsoleText[7]").text);
        // While the click lock is on, a click must not bring up the full first dialogue.
        run("click");
        Assert.NotEqual(dialog_text(0), get<Text>("Dialog").text);

        run("set ConsoleText[2] dump_log 0", "key Return");
        string written = File.ReadAllText(Assert.Single(Directory.GetFiles(Application.persistentDataPath, "*.txt")));
        Assert.Contains("scene0 - " + STORY_SCENE, written);
        Assert.Contains("~■Setting_infoData", written);

        // Closing the console must release the lock, so the next click completes dialogue 0.
        run("key Home");
        Assert.False(console.enabled);
        Assert.False(Game_Common.Get_ClickLock);
        run("click");
        Assert.Equal(dialog_text(0), get<Text>("Dialog").text);
    }

    [Fact]
    public void job8_system_loop_feeds_the_watchdog()
    {
        boot_to_title();
        // After 18 more frames the watchdog must be fed. Its game_time must be within 0.2 s of
        // Time.time, fps must be near 60, and the Profiler memory figures must be positive.
        run("wait 0.3");
        Assert.True(resource_manager.wd_status);
        Assert.InRange(resource_manager.game_time, Time.time - 0.2f, Time.time);
        Assert.Equal(60.0f, resource_manager.fps, 1);
        Assert.True(resource_manager.mono_heap_size > 0 && resource_manager.mono_user_size > 0 && resource_manager.total_alloc_mem_size > 0);

        // Unloading Debug_console destroys the DebugConsole object, after which wd_status must
        // drop within 0.3 s.
        SceneManager.UnloadSceneAsync("Debug_console");
        run("wait 0.3");
        Assert.False(resource_manager.wd_status);
    }

    [Fact]
    public void job9_blink_pulses_the_dialogue_arrow()
    {
        boot_to_title();
        // The click finishes typing the first line, which brings up the blinking arrow.
        run("press intro_menu.Onclick_NewGame", "wait 3.3", "click");
        GameObject arrow = game_host.find("DialogArrow");
        Assert.True(arrow.activeSelf);
        alpha_follows_sine(() => arrow.GetComponent<Image>().color, arrow.GetComponent<Blink>());
    }
}
