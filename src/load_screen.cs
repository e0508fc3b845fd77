/*
 * Lets any script show or hide one overlay canvas through static methods. The canvas is captured
 * in Start, and calls made before then do nothing.
 */
using UnityEngine;

public class load_screen : MonoBehaviour
{
    private static Canvas loadscreen;
    void Start()
    {
        loadscreen = GetComponent<Canvas>();
    }
    public static void loadscreen_off()
    {
        if (loadscreen != null)
        {
            loadscreen.enabled = false;
        }
    }
    public static void loadscreen_on()
    {
        if (loadscreen != null)
        {
            loadscreen.enabled = true;
        }
    }
}
