/*
 * Title menu: Start shows the version, hides the fade cover, requests BGM 0 and hides the dialog
 * box. Hovering a button plays SE 0. New Game and Exit play SE 1 and show the fade cover, then
 * after 3 s load scene table 1 or quit.
 */
using UnityEngine;
using UnityEngine.UI;


public class intro_menu : MonoBehaviour
{
    public GameObject[] GameObject;
    public GameObject fade_in_box;

    Text virsionText;
    bool button_is_selected;
    // Start is called before the first frame update
    void Start()
    {
        virsionText = GameObject[0].GetComponent<Text>();
        fade_in_box.SetActive(false);
        virsionText.text = "version：" + Game_Define.SOFT_VIRSION;
        button_is_selected = false;
        BGM_manager.Play_BGM(0);
        Dialig_manager.Disable_dialog_box();

    }

    // Update is called once per frame
    void Update()
    {
    }

    public void Onpoint_button()
    {
        SE_manager.Play_SE(0);
    }
    public void Onclick_NewGame()
    {
        // Only Start clears button_is_selected, so once New Game or Exit starts, both ignore
        // further clicks for the life of this component.
        if (button_is_selected)
        {
            return;
        }
        button_is_selected = true;
        SE_manager.Play_SE(1);
        fade_in_box.SetActive(true);
        StartCoroutine(wait_Time_sec(3.0f));

    }
    private System.Collections.IEnumerator wait_Time_sec(float sec)
    {
        yield return new WaitForSeconds(sec);
        scene_loader.active_scene_table(1);
    }
    public void Onclick_setting()
    {
        // This button is not guarded by button_is_selected.
        setting_menu.Toggle_setting_menu();
    }

    public void Onclick_Exit()
    {
        if (button_is_selected)
        {
            return;
        }
        button_is_selected = true;
        SE_manager.Play_SE(1);
        fade_in_box.SetActive(true);
        StartCoroutine(wait_Time_sec_exit(3.0f));
    }

    private System.Collections.IEnumerator wait_Time_sec_exit(float sec)
    {
        yield return new WaitForSeconds(sec);
        Application.Quit();
    }
}
