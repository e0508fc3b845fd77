/*
 * Runs the settings screen and saves its values as JSON. Start looks up the UI controls, hides the
 * settings canvas, fills the dropdowns and sliders from Setting_Common, and applies resolution and
 * language. Each frame the component copies the slider volumes back into Setting_Common, and the
 * dropdown handlers apply and store their choices at once. Closing the screen saves Setting_Common
 * to a file. read_setting loads that file back into Setting_Common, first creating it from the
 * current values if it is absent.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using System;
using System.IO;


public class setting_menu : MonoBehaviour
{
    public GameObject Setting_resolution;
    public GameObject Setting_box;

    public GameObject Setting_BGM_Vol;
    public GameObject Setting_SE_Vol;
    public GameObject Setting_language;
    public GameObject text_Setting_resolution;
    public GameObject text_Setting_BGM_Vol;
    public GameObject text_Setting_SE_Vol;
    public GameObject text_Setting_language;
    /// <summary>
    /// Static so Toggle_setting_menu can open the screen without an instance; it is null until
    /// Start has run.
    /// </summary>
    public static Canvas setting_screen;

    private static TMP_Dropdown res;
    private static TMP_Dropdown language;

    /// <summary>
    /// Static so the static language_set can reach them; they are only assigned in Start, which
    /// must therefore run before language_set.
    /// </summary>
    private static Text text_resolution;
    private static Text text_BGM_Vol;
    private static Text text_SE_Vol;
    private static Text text_language;

    void Start()
    {
        text_resolution = text_Setting_resolution.GetComponent<Text>();
        text_BGM_Vol = text_Setting_BGM_Vol.GetComponent<Text>();
        text_SE_Vol = text_Setting_SE_Vol.GetComponent<Text>();
        text_language = text_Setting_language.GetComponent<Text>();

        res = Setting_resolution.GetComponent<TMP_Dropdown>();
        language = Setting_language.GetComponent<TMP_Dropdown>();

        setting_screen = Setting_box.GetComponent<Canvas>();
        // Starts hidden; Toggle_setting_menu shows it and Onclick_exit hides it again.
        setting_screen.enabled = false;

        res.value = Setting_Common.resolution;
        language.value = Setting_Common.language;
        resolution_set(Setting_Common.resolution);
        language_set(Setting_Common.language);
        
        Setting_BGM_Vol.GetComponent<Slider>().value= Setting_Common.BGMvol;
        Setting_SE_Vol.GetComponent<Slider>().value = Setting_Common.SEvol;

    }
    private void Update()
    {
        Setting_Common.BGMvol = Setting_BGM_Vol.GetComponent<Slider>().value;
        Setting_Common.SEvol = Setting_SE_Vol.GetComponent<Slider>().value;

    }
    public void Onclick_exit()
    {
        write_setting();
        setting_screen.enabled = false;
    }

    public static void Toggle_setting_menu()
    {
        setting_screen.enabled = true;
    }
    public void Onset_res()
    {
        // Applies the size before recording the index that write_setting will save.
        resolution_set(res.value);
        Setting_Common.resolution = res.value;
    }

    public void Onset_language()
    {
        Setting_Common.language = language.value;
        language_set(Setting_Common.language);
    }

    private static readonly string fileName = "Setting.json";
    /// <summary>
    /// Stored in the per-user data folder, which stays writable where the game is installed
    /// read-only.
    /// </summary>
    private static readonly string filepath = Application.persistentDataPath + "/" + fileName;

    /// <summary>
    /// JsonUtility writes these public fields under their own names, so renaming one, such as
    /// reresolution, makes existing saved files load that field with its default value.
    /// </summary>
    [System.Serializable]
    private class Setting_Common_save
    {
        public int language;
        public int reresolution;
        public float BGMvol = 1.0f;
        public float SEvol = 1.0f;
    }

    public static void write_setting()
    {

        var obj = new Setting_Common_save()
        {
            language = Setting_Common.language,
            reresolution = Setting_Common.resolution,
            BGMvol = Setting_Common.BGMvol,
            SEvol = Setting_Common.SEvol,
        };
        string serialisedItemJson = JsonUtility.ToJson(obj);

        // Passing false overwrites rather than appends, so the file holds a single JSON line.
        StreamWriter sw = new StreamWriter(filepath, false);
        sw.WriteLine(serialisedItemJson);
        sw.Close();
        Debug.Log("serialisedItemJson " + serialisedItemJson);
    }
    public static void read_setting()
    {

        // A missing file is first created from the current Setting_Common values, so the reader
        // below always finds one.
        if (File.Exists(filepath) == false)
        {
            write_setting();
        }
        StreamReader sr = new StreamReader(filepath);
        string deserialisedItemJson = sr.ReadToEnd();
        sr.Close();

        // An empty file, as an interrupted save leaves, reads as all keys missing.
        var item = JsonUtility.FromJson<Setting_Common_save>(deserialisedItemJson) ?? new Setting_Common_save();

        Setting_Common.resolution = item.reresolution;
        // Only resolution is applied here; the labels follow Setting_Common.language when Start or
        // Onset_language calls language_set.
        resolution_set(Setting_Common.resolution);
        Setting_Common.language = item.language;
        Setting_Common.BGMvol= item.BGMvol;
        Setting_Common.SEvol = item.SEvol;
        
        Debug.Log("設定読み出し完了");
    }

    /// <summary>
    /// Maps an index to a windowed 16:9 size: 1 gives 1280x720 and 3 gives 1920x1080, while any
    /// other value leaves the window as it is.
    /// </summary>
    private static void resolution_set(int val)
    {
        switch (val)
        {
            default:
                break;
            case 0:
                Screen.SetResolution(1024, 576, false);
                break;
            case 1:
                Screen.SetResolution(1280, 720, false);
                break;
            case 2:
                Screen.SetResolution(1664, 936, false);
                break;
            case 3:
                Screen.SetResolution(1920, 1080, false);
                break;
        }
    }
    /// <summary>
    /// Index 0 sets Japanese labels and 1 sets English; any other value keeps the current texts.
    /// </summary>
    private static void language_set(int val)
    {
        switch (val)
        {
            default:
                break;
            case 0:
                text_resolution.text = "解像度";
                text_BGM_Vol.text = "BGM音量";
                text_SE_Vol.text = "SE音量";
                text_language.text = "言語";
                break;
            case 1:
                text_resolution.text = "Resolution";
                text_BGM_Vol.text = "BGM Volume";
                text_SE_Vol.text = "SE Volume";
                text_language.text = "Langeage";
                break;

        }
    }
}
