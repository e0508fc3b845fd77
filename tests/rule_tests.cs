/*
 * Exercises the error paths and edge rules the game's jobs rely on: a blinking Text, bad
 * debug-console commands, out-of-range dialog lookups, event overruns and a settings file without
 * volumes. log_of captures Console output so tests can assert on logged warnings. Some tests
 * restore the static state they change before returning.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// ジョブが頼る規則と、その誤り経路。
/// </summary>
public partial class game_tests
{
    /// <summary>
    /// Swaps Console.Out for a buffer while action runs; the finally restores the old writer even
    /// if action throws.
    /// </summary>
    static string log_of(Action action)
    {
        TextWriter console = Console.Out;
        StringWriter log = new();
        Console.SetOut(log);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(console);
        }
        return log.ToString();
    }

    [Fact]
    public void rule_blink_pulses_a_text_too()
    {
        GameObject go = new GameObject("blinking_text");
        Text text = go.AddComponent<Text>();
        // Passing the Text's color getter makes the shared sine check read the Text's alpha.
        alpha_follows_sine(() => text.color, go.AddComponent<Blink>());
    }

    [Fact]
    public void rule_debug_console_ignores_bad_commands()
    {
        boot_to_title();
        Text command_info = get<Text>("ConsoleText[4]");
        run("key Home");
        // An unknown command must only log a warning, not throw.
        string log = log_of(() => run("set ConsoleText[2] bogus 1", "key Return"));
        Assert.Contains("無効なデバッグコマンド", log);

        // Table 9 is rejected: the active table stays 0 and only the boot scenes remain loaded.
        run("set ConsoleText[2] scene_read_tbl 9", "key Return", "wait 0.1");
        Assert.Equal(0, scene_loader.active_scene_table_num);
        Assert.Equal(new[] { "sys_main", "Debug_console", "intro_menu" }, UnityEngine.SceneManagement.SceneManager.loaded);

        // With no value given, the info line still shows the last value entered, 9.
        run("set ConsoleText[2] scene_read_tbl", "key Return");
        Assert.Equal("command_type scene_read_tbl enter_value 9", command_info.text);
        run("key Home");
    }

    [Fact]
    public void rule_dialog_text_lookup_out_of_range()
    {
        // Index 4 is past the table, so lookup returns false with an empty string.
        Assert.False(Dialig_manager_text.get_text(4, out string text));
        Assert.Equal("", text);
        int language = Setting_Common.language;
        // Language 2 also yields empty text; the finally restores the language.
        Setting_Common.language = 2;
        try
        {
            Dialig_manager_text.get_text(0, out text);
            Assert.Equal("", text);
        }
        finally
        {
            Setting_Common.language = language;
        }
    }

    [Fact]
    public void rule_event_table_overrun_and_multiple_events()
    {
        event_executer.Set_event_table(0, 0);
        // Setting the counter to the table length makes the next execution run past the end, which
        // must throw.
        event_executer.EventCnt = event_executer.EventTable.Length;
        Assert.Throws<Exception>(() => event_executer.Exec_event_table());

        event_manager.SetEventToExec(0, 0);
        Assert.DoesNotContain("イベント実行数が許容を超える", log_of(() => event_manager.Main()));
        event_manager.SetEventToExec(0, 1);
        // Event (0,1) exceeds the allowed execution count, unlike (0,0), so the warning appears.
        Assert.Contains("イベント実行数が許容を超える", log_of(() => event_manager.Main()));
        event_manager.Initialize();
    }

    [Fact]
    public void rule_read_setting_defaults_missing_volumes_to_full()
    {
        // BGMvol and SEvol are absent, so both must default to 1.0.
        File.WriteAllText(setting_path, "{\"language\":0,\"reresolution\":0}");
        setting_menu.read_setting();
        Assert.Equal((1.0f, 1.0f), (Setting_Common.BGMvol, Setting_Common.SEvol));
    }
}
