/*
 * Runs the game as a text program on standard input. Main boots the boot scene and prints a
 * screen. It then reads one command per line, runs it through run_command, and prints the screen
 * again. It stops when input ends or once Application.Quit has set quit_requested. Each command
 * sets Input state, a UI value or calls a handler, then steps run_frame. run_frame applies queued
 * scene loads, gives each new behaviour its Start, then runs Update, coroutines and video, and
 * advances the shared static Time by a fixed deltaTime. print_screen walks every GameObject and
 * lists the visible text, controls and sounds.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Video;

/// <summary>
/// ゲームの起動。Unityエンジンの役割をする：ブートシーンを読み、プレイヤーループを回し、
/// 標準入力のコマンドをプレイヤーの入力として受け取る。
/// </summary>
public static class game_host
{
    /// <summary>
    /// Behaviours whose Start has run. Update runs only for members, so a behaviour created after
    /// this frame's Start pass gets its Start on the next frame before any Update. Destroyed
    /// members are dropped at the end of each frame.
    /// </summary>
    static readonly HashSet<MonoBehaviour> started = new();

    public static void Main()
    {
        Console.OutputEncoding = Encoding.UTF8;
        // boot already runs one frame, so the boot scene's objects exist before the first screen
        // is printed.
        boot();
        print_screen();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // When input is piped the typed line is not shown by the terminal, so echoing it puts
            // each command next to its output.
            if (Console.IsInputRedirected)
            {
                Console.WriteLine("> " + line);
            }
            try
            {
                run_command(line);
            }
            catch (Exception e)
            {
                // A press command calls the handler through reflection, which wraps its exception
                // in TargetInvocationException, so the inner message is shown. Parse errors and
                // unknown object names (find gives null) also land here, and the loop goes on.
                Console.WriteLine("cannot run \"" + line + "\": " + (e.InnerException ?? e).Message);
            }
            print_screen();
            // Checked after printing, so the screen from the quitting frame is still shown.
            if (Application.quit_requested)
            {
                Console.WriteLine("Application.Quit: the game has ended.");
                return;
            }
        }
        Console.WriteLine("End of input: the game has ended.");
    }

    /// <summary>
    /// ブートシーンから始める。すでに動いていれば、全シーンを置き換えて始め直す。
    /// </summary>
    public static void boot()
    {
        // The layouts dictionary entries are overwritten on each boot, so registering again on a
        // reboot is harmless.
        scene_layout.register();
        // Clearing the flag lets a game that has already quit run again after a reboot.
        Application.quit_requested = false;
        // LoadScene only queues the load, in Single mode, which destroys every existing object.
        // run_frame applies it at its start and then calls Start on the new behaviours.
        SceneManager.LoadScene(scene_layout.BOOT_SCENE);
        run_frame();
    }

    public static void run_command(string line)
    {
        // Splits at the first space only. For example, "set ConsoleText[2] scene_read_tbl 1" gives
        // "set" and "ConsoleText[2] scene_read_tbl 1", and the set case splits the rest again into
        // "ConsoleText[2]" and "scene_read_tbl 1".
        string[] words = line.Trim().Split(' ', 2);
        string rest = words.Length > 1 ? words[1].Trim() : "";
        switch (words[0])
        {
            case "wait":
                // Seconds become a whole number of frames by rounding. At 1/60 s per frame, "wait
                // 3.2" is 192 frames, "wait 0.02" is 1.2, so 1 frame, and "wait 0.005" is 0
                // frames.
                int frames = (int)Math.Round(float.Parse(rest, CultureInfo.InvariantCulture) / Time.deltaTime);
                for (int i = 0; i < frames && !Application.quit_requested; i++)
                {
                    run_frame();
                }
                break;
            case "click":
                // The button is held for one frame and released for the next, so code polling
                // GetMouseButton sees both a press and a release.
                Input.mouse_left = true;
                run_frame();
                Input.mouse_left = false;
                run_frame();
                break;
            case "key":
                // Only KeyCode names parse, and an unknown name throws and is reported by Main.
                // The key is down for exactly one frame, so GetKeyDown is true once; unlike click,
                // no frame runs after the release.
                Input.key_down = Enum.Parse<KeyCode>(rest);
                run_frame();
                Input.key_down = null;
                break;
            case "set":
                string[] target = rest.Split(' ', 2);
                // The value is written straight into the control and no change handler runs. Code
                // that reacts must read it during a frame, or be called by a following press.
                set_value(find(target[0]), target.Length > 1 ? target[1] : "");
                run_frame();
                break;
            case "press":
                string[] handler = rest.Split('.');
                // The first component in creation order whose class name matches is used.
                // GetMethod sees only public methods, and Invoke passes no arguments, so the
                // handler must take none.
                MonoBehaviour component = (MonoBehaviour)find_component(handler[0]);
                component.GetType().GetMethod(handler[1]).Invoke(component, null);
                run_frame();
                break;
            // An empty line runs no frame.
            case "":
                break;
            default:
                Console.WriteLine("commands: wait SECONDS | click | key Home|Return | set OBJECT VALUE | press COMPONENT.METHOD");
                break;
        }
    }

    /// <summary>
    /// Unityの1フレーム：シーンの入れ替え、初回のStart、Update、コルーチンと映像、そして時間を進める。
    /// </summary>
    public static void run_frame()
    {
        // Loads go first, so objects built by them get their Start in this same frame.
        SceneManager.apply_pending();
        foreach (MonoBehaviour behaviour in live<MonoBehaviour>())
        {
            // Checked again because an earlier Start in this pass may have disabled or destroyed
            // the behaviour. started.Add is false for a behaviour that has already started.
            if (is_live(behaviour) && started.Add(behaviour))
            {
                call(behaviour, "Start");
            }
        }
        foreach (MonoBehaviour behaviour in live<MonoBehaviour>())
        {
            if (is_live(behaviour) && started.Contains(behaviour))
            {
                call(behaviour, "Update");
            }
        }
        // Coroutines step after every Update, and each steps only once Time.time has reached its
        // resume time.
        foreach (MonoBehaviour behaviour in live<MonoBehaviour>())
        {
            behaviour.run_coroutines();
        }
        // loopPointReached handlers therefore run after this frame's coroutines.
        foreach (VideoPlayer video in live<VideoPlayer>())
        {
            video.advance(Time.deltaTime);
        }
        // Keeps the set from growing across scene reloads.
        started.RemoveWhere(behaviour => behaviour.destroyed);
        // Time moves only at the end, so all code in one frame sees the same Time.time.
        // realtimeSinceStartup copies it, so "real" time also grows by exactly deltaTime per
        // frame; after boot's first frame both are 1/60.
        Time.time += Time.deltaTime;
        Time.realtimeSinceStartup = Time.time;
    }

    /// <summary>
    /// 有効なコンポーネントのうち、アクティブなオブジェクトに付いているもの（生成順）。
    /// </summary>
    static List<T> live<T>() where T : Behaviour
    {
        List<T> found = new();
        // The order of GameObject.all is creation order, so Start and Update also run in creation
        // order.
        foreach (GameObject go in GameObject.all.ToArray())
        {
            foreach (Component component in go.components)
            {
                if (component is T behaviour && is_live(behaviour))
                {
                    found.Add(behaviour);
                }
            }
        }
        return found;
    }

    static bool is_live(Behaviour behaviour)
    {
        // Only the component's own object is checked, because objects have no parents in this
        // model.
        return behaviour.enabled && behaviour.gameObject.activeSelf && !behaviour.destroyed;
    }

    /// <summary>
    /// Unityと同じく、スクリプトの例外はログに出してフレームを続ける。
    /// </summary>
    static void call(MonoBehaviour behaviour, string method)
    {
        try
        {
            // Non-public methods are included because Start and Update are often private. A
            // behaviour without the method is skipped by the null-conditional.
            behaviour.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(behaviour, null);
        }
        catch (TargetInvocationException e)
        {
            // Only exceptions thrown inside the script method are caught here.
            Console.WriteLine("Exception in " + behaviour.GetType().Name + "." + method + ": " + e.InnerException.Message);
        }
    }

    public static GameObject find(string name)
    {
        // Returns the first match in creation order, or null when no object has that name.
        return GameObject.all.Find(go => go.name == name);
    }

    static Component find_component(string type_name)
    {
        foreach (GameObject go in GameObject.all)
        {
            Component found = go.components.Find(component => component.GetType().Name == type_name);
            // The implicit bool conversion treats both null and destroyed components as not found.
            // Matching uses the short class name, without a namespace.
            if (found)
            {
                return found;
            }
        }
        return null;
    }

    static void set_value(GameObject go, string value)
    {
        // The tests are in order Slider, then TMP_Dropdown, then input field. An object with none
        // of them throws a NullReferenceException at the last branch. A slider value is parsed
        // with the invariant culture, so "0.5" works everywhere.
        if (go.GetComponent<Slider>() is Slider slider)
        {
            slider.value = float.Parse(value, CultureInfo.InvariantCulture);
        }
        else if (go.GetComponent<TMP_Dropdown>() is TMP_Dropdown dropdown)
        {
            dropdown.value = int.Parse(value);
        }
        else
        {
            go.GetComponent<TMP_InputField>().text = value;
        }
    }

    /// <summary>
    /// 画面に見えているものの簡潔な表示。
    /// </summary>
    public static void print_screen()
    {
        StringBuilder screen = new();
        // Example header: "== 3.20 s | window 1280x720 windowed | scenes: sys_main, Debug_console,
        // intro_menu". Width and height stay 0 until SetResolution is called.
        screen.AppendFormat(CultureInfo.InvariantCulture, "== {0:0.00} s | window {1}x{2}{3} | scenes: {4}\n",
            Time.time, Screen.width, Screen.height, Screen.fullScreen ? " fullscreen" : " windowed", string.Join(", ", SceneManager.loaded));
        foreach (GameObject go in GameObject.all)
        {
            // Objects recorded under a disabled canvas are left out. Objects not in canvas_of are
            // shown whenever they are active.
            bool hidden = scene_layout.canvas_of.TryGetValue(go, out Canvas canvas) && !canvas.enabled;
            if (!go.activeSelf || hidden)
            {
                continue;
            }
            foreach (Component component in go.components)
            {
                // A Canvas line appears only while it is enabled, and an AudioSource line only
                // while it plays. Other component types print nothing.
                string shown = component switch
                {
                    Canvas c => c.enabled ? "[shown]" : null,
                    Text text => "\"" + readable(text.text) + "\"" + colour(text.color),
                    Image image => "image" + colour(image.color),
                    SpriteRenderer sprite => (sprite.enabled ? "sprite shown" : "sprite hidden") + colour(sprite.color),
                    Slider slider => slider.value.ToString(CultureInfo.InvariantCulture),
                    TMP_Dropdown dropdown => "option " + dropdown.value,
                    TMP_InputField input => "input \"" + input.text + "\"",
                    AudioSource audio => audio.isPlaying ? "playing " + audio.clip.name + " at volume " + audio.volume.ToString(CultureInfo.InvariantCulture) : null,
                    _ => null,
                };
                if (shown != null)
                {
                    screen.Append("   " + go.name + ": " + shown + "\n");
                }
                // Each one-shot is listed once and then forgotten, so a screen shows only the
                // sounds since the previous print.
                if (component is AudioSource source && source.one_shots.Count > 0)
                {
                    screen.Append("   " + go.name + ": played " + string.Join(", ", source.one_shots.ConvertAll(clip => clip.name)) + "\n");
                    source.one_shots.Clear();
                }
            }
        }
        Console.Write(screen);
    }

    /// <summary>
    /// 白の色タグは外す。それ以外の色は見えるように残す。
    /// </summary>
    static string readable(string text)
    {
        // The lazy match strips each white tag separately. For example,
        // "<color=#ffffff>H</color><color=#ff0000>i</color>" becomes "H<color=#ff0000>i</color>".
        // Newlines become ⏎ so each object stays on one line.
        text = Regex.Replace(text, "<color=#ffffff>(.*?)</color>", "$1", RegexOptions.Singleline);
        return text.Replace("\n", "⏎");
    }

    static string colour(Color c)
    {
        // Opaque white prints nothing; otherwise, for example, (1, 0, 0, 0.5) prints "
        // rgba(255,0,0,0.50)".
        if (c.r == 1 && c.g == 1 && c.b == 1 && c.a == 1)
        {
            return "";
        }
        return string.Format(CultureInfo.InvariantCulture, " rgba({0},{1},{2},{3:0.00})", Math.Round(c.r * 255), Math.Round(c.g * 255), Math.Round(c.b * 255), c.a);
    }
}
