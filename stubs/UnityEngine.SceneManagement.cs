// Unityエンジンの素朴な代用品（stand-in）。本物のUnityではない。
// シーンファイルは無く、各シーンのオブジェクトは host/ が登録した配置関数で作る。
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single,
        Additive,
    }

    public static class SceneManager
    {
        /// <summary>
        /// シーン名ごとの配置関数。host/ が登録する。
        /// </summary>
        public static readonly Dictionary<string, Action> layouts = new();
        public static readonly List<string> loaded = new();
        /// <summary>
        /// 配置中のシーン名。新しいGameObjectはこのシーンに属する。
        /// </summary>
        public static string building;
        static readonly List<Action> pending = new();

        /// <summary>
        /// Unityと同じく、ロードは次のフレームの始めに行われる。
        /// </summary>
        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            pending.Add(() =>
            {
                if (mode == LoadSceneMode.Single)
                {
                    destroy(go => true);
                    loaded.Clear();
                }
                building = sceneName;
                loaded.Add(sceneName);
                layouts[sceneName]();
                building = null;
            });
        }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            AsyncOperation operation = new();
            LoadScene(sceneName, mode);
            // In this stub, completed fires in the same apply_pending, right after the load. In
            // Unity, an async load completes over later frames.
            pending.Add(operation.complete);
            return operation;
        }

        /// <summary>
        /// Returns nothing in this stub, unlike Unity, which returns an AsyncOperation.
        /// </summary>
        public static void UnloadSceneAsync(string sceneName)
        {
            pending.Add(() =>
            {
                destroy(go => go.scene == sceneName);
                loaded.Remove(sceneName);
            });
        }

        /// <summary>
        /// 溜まったロードとアンロードを順に行う。host/ のプレイヤーループがフレームの始めに呼ぶ。
        /// </summary>
        public static void apply_pending()
        {
            Action[] operations = pending.ToArray();
            pending.Clear();
            foreach (Action operation in operations)
            {
                operation();
            }
        }

        static void destroy(Predicate<GameObject> match)
        {
            foreach (GameObject go in GameObject.all.FindAll(match))
            {
                go.destroyed = true;
                go.components.ForEach(component => component.destroyed = true);
                GameObject.all.Remove(go);
            }
        }
    }
}
