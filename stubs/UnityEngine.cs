// Unityエンジンの素朴な代用品（stand-in）。本物のUnityではない。
// src/ と host/ が呼ぶメンバーだけを持ち、プレイヤーループは host/ が回す。
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        /// <summary>
        /// シーンのアンロードで立つ。破棄済みのオブジェクトはfalseとして扱う。
        /// </summary>
        public bool destroyed;

        public static implicit operator bool(Object obj)
        {
            return obj is not null && !obj.destroyed;
        }
    }

    public class GameObject : Object
    {
        /// <summary>
        /// 生きているオブジェクトの生成順リスト。host/ のプレイヤーループが読む。
        /// </summary>
        public static readonly List<GameObject> all = new();
        public readonly List<Component> components = new();
        public readonly string scene = SceneManager.building;

        public bool activeSelf { get; private set; } = true;

        public GameObject(string name)
        {
            this.name = name;
            all.Add(this);
        }

        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        public T GetComponent<T>()
        {
            foreach (Component component in components)
            {
                if (component is T found)
                {
                    return found;
                }
            }
            return default;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            // No Awake is called here, unlike Unity, which calls it during AddComponent.
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        readonly List<(IEnumerator routine, float resume_time)> coroutines = new();

        /// <summary>
        /// Returns nothing here, while Unity returns a Coroutine handle.
        /// </summary>
        public void StartCoroutine(IEnumerator routine)
        {
            step_coroutine(routine);
        }

        /// <summary>
        /// 待ち時間を過ぎたコルーチンを再開する。host/ のプレイヤーループが毎フレーム呼ぶ。
        /// </summary>
        public void run_coroutines()
        {
            foreach (var coroutine in coroutines.ToArray())
            {
                if (Time.time >= coroutine.resume_time)
                {
                    coroutines.Remove(coroutine);
                    step_coroutine(coroutine.routine);
                }
            }
        }

        void step_coroutine(IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                // Any other yielded value, including an AsyncOperation or a nested IEnumerator,
                // only delays to the next frame here. Unity waits for those to finish.
                float wait = routine.Current is WaitForSeconds seconds ? seconds.seconds : 0;
                coroutines.Add((routine, Time.time + wait));
            }
        }
    }

    public class WaitForSeconds
    {
        public readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    /// <summary>
    /// シーンの非同期ロード。ロードが済むとcompletedが呼ばれる。
    /// </summary>
    public class AsyncOperation
    {
        public event Action<AsyncOperation> completed;

        public void complete()
        {
            completed?.Invoke(this);
        }
    }

    public class SerializeField : Attribute
    {
    }

    public class Canvas : Behaviour
    {
    }

    public class SpriteRenderer : Behaviour
    {
        public Color color = new Color(1, 1, 1, 1);
    }

    public class AudioClip : Object
    {
        /// <summary>
        /// 音の無い名前だけのプレースホルダー。
        /// </summary>
        public AudioClip(string name)
        {
            this.name = name;
        }
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1.0f;
        public AudioClip clip;
        public bool isPlaying;
        /// <summary>
        /// PlayOneShotで鳴らしたクリップの記録。画面表示のたびに host/ が空にする。
        /// </summary>
        public readonly List<AudioClip> one_shots = new();

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }

        public void PlayOneShot(AudioClip shot)
        {
            one_shots.Add(shot);
        }
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }
    }

    public struct Color32
    {
        public byte r;
        public byte g;
        public byte b;
        public byte a;

        public Color32(byte r, byte g, byte b, byte a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static implicit operator Color(Color32 c)
        {
            return new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);
        }
    }

    public static class Mathf
    {
        public static float Sin(float f)
        {
            return (float)Math.Sin(f);
        }
    }

    /// <summary>
    /// host/ のプレイヤーループが1フレームごとに進める。
    /// </summary>
    public static class Time
    {
        /// <summary>
        /// Fixed at one sixtieth of a second in this stub. In Unity it is the measured length of
        /// the last frame.
        /// </summary>
        public static float deltaTime = 1.0f / 60.0f;
        public static float time;
        public static float realtimeSinceStartup;
    }

    public enum KeyCode
    {
        Return,
        Home,
    }

    /// <summary>
    /// host/ のプレイヤーループが入力コマンドから設定する。
    /// </summary>
    public static class Input
    {
        public static KeyCode? key_down;
        public static bool mouse_left;

        public static bool GetKeyDown(KeyCode key)
        {
            return key_down == key;
        }

        public static bool GetMouseButton(int button)
        {
            // Only the left button, 0, can be held in this stub, while Unity also reports buttons
            // 1 and 2.
            return button == 0 && mouse_left;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public static class Application
    {
        /// <summary>
        /// ユーザーごとの書き込めるフォルダー（設定フォルダーの unity3d/起動したアセンブリ名）。
        /// </summary>
        public static string persistentDataPath
        {
            get
            {
                string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData, Environment.SpecialFolderOption.DoNotVerify), "unity3d", Assembly.GetEntryAssembly().GetName().Name);
                Directory.CreateDirectory(path);
                return path;
            }
        }

        /// <summary>
        /// Quitで立ち、host/ のプレイヤーループを終わらせる。
        /// </summary>
        public static bool quit_requested;

        public static void Quit()
        {
            quit_requested = true;
        }
    }

    public static class Screen
    {
        public static int width;
        public static int height;
        public static bool fullScreen;

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            // Applied at once here; Unity applies a resolution change when the current frame ends.
            Screen.width = width;
            Screen.height = height;
            fullScreen = fullscreen;
        }
    }

    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = new() { IncludeFields = true };

        public static string ToJson(object obj)
        {
            // System.Text.Json writes public fields and public properties but skips private
            // [SerializeField] fields. Unity's JsonUtility writes public and [SerializeField]
            // fields and no properties.
            return JsonSerializer.Serialize(obj, obj.GetType(), options);
        }

        public static T FromJson<T>(string json)
        {
            // Unityと同じく、空の文字列はnullになる。
            return string.IsNullOrEmpty(json) ? default : JsonSerializer.Deserialize<T>(json, options);
        }
    }
}
