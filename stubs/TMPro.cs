// Unityエンジン（TextMeshPro）の素朴な代用品（stand-in）。本物のUnityではない。
// src/ と host/ が呼ぶメンバーだけを持つ。
using UnityEngine;

namespace TMPro
{
    public class TMP_Dropdown : Behaviour
    {
        /// <summary>
        /// Plain field here; TextMeshPro's setter clamps it and raises onValueChanged.
        /// </summary>
        public int value;
    }

    public class TMP_InputField : Behaviour
    {
        public string text = "";
    }
}
