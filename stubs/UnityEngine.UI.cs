// Unityエンジンの素朴な代用品（stand-in）。本物のUnityではない。
// src/ と host/ が呼ぶメンバーだけを持つ。
namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
        public Color color = new Color(1, 1, 1, 1);
    }

    public class Image : Behaviour
    {
        public Color color = new Color(1, 1, 1, 1);
    }

    public class Slider : Behaviour
    {
        /// <summary>
        /// Plain field: no clamping and no onValueChanged, unlike Unity's Slider.
        /// </summary>
        public float value;
    }
}
