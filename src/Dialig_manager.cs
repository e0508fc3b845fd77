/*
 * Typewriter-style dialog box. SetDialog fetches a string by id from Dialig_manager_text.
 * SetDialogAsText resets the box and starts typing, and Update then appends one character at a
 * time, wrapping each in its own rich-text color tag. A left click, unless the click lock is on,
 * shows the whole text at once. When the text is complete, the arrow appears if one was requested;
 * without an arrow, typing simply ends. With an arrow, typing ends once the button is up, and
 * IsEndDialogDisp then reports one full press-and-release. All state is static, so one box serves
 * the whole game.
 */
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// シナリオ表示管理。
/// </summary>
public class Dialig_manager : MonoBehaviour
{
    static string currentSentence = "";
    static string AllSentence = ""; // 総メッセージ格納用
    static float timeUntilDisplay = 0;
    public GameObject DialogBox;
    public GameObject Dialog;
    public GameObject DialogArrow;
    const float intervalForCharDisplay = 0.05f;
    /// <summary>
    /// 1-based position of the next character in currentSentence; typing continues while it is at
    /// most CharCountToWrite.
    /// </summary>
    static int lastUpdateCharCount = 1;
    static int CharCountToWrite = 0;
    static Canvas Canvas_DialogBox;
    static Text TextBuff;
    static bool ArrowClickEnd = false;
    static bool ArrowStatus;
    static bool ReqArrow;
    static string text_color = "ffffff";
    static bool NowTexting = false;
    // Start is called before the first frame update
    void Start()
    {
        Canvas_DialogBox = DialogBox.GetComponent<Canvas>();
        DialogArrow.SetActive(false);
        TextBuff = Dialog.GetComponent<Text>();
        TextBuff.text = "";
        ReqArrow = false;
        Canvas_DialogBox.enabled = false;
    }

    // Update is called once per frame
    void Update()
    {
        // Captured before this frame's changes; IsEndDialogDisp reads this copy.
        ArrowStatus = DialogArrow.activeSelf;
        if (NowTexting)
        {
            DialogArrow.SetActive(false);
            if (CharCountToWrite >= lastUpdateCharCount)
            {
                // A character is written only once more than 0.05 s has built up since the last
                // one, and at most one per frame.
                if (timeUntilDisplay > intervalForCharDisplay)
                {
                    string GetNextChar = currentSentence.Substring(lastUpdateCharCount - 1, 1);

                    if (GetNextChar == "<")
                    {
                        // Fixed tag layout: in "<color=#ff0000>" the hex starts 7 after the 'c'
                        // and the tag is 15 characters long, so the index lands just past '>' and
                        // the following character is written in this same step. "</color>" is 8
                        // characters and is skipped without writing anything.
                        if ("c" == currentSentence.Substring(lastUpdateCharCount, 1))
                        {
                            text_color = currentSentence.Substring(lastUpdateCharCount + 7, 6);
                            lastUpdateCharCount += 15;
                        }
                        else if ("/" == currentSentence.Substring(lastUpdateCharCount, 1))
                        {
                            lastUpdateCharCount += 8;
                            GetNextChar = ">";
                        }
                    }

                    if (GetNextChar != ">")
                    {
                        TextBuff.text += "<color=#" + text_color + ">";
                        TextBuff.text += currentSentence.Substring(lastUpdateCharCount - 1, 1);
                        TextBuff.text += "</color>";
                        lastUpdateCharCount += 1;
                    }
                    timeUntilDisplay = 0;
                }
                else
                {
                    timeUntilDisplay += Time.deltaTime;
                }
            }
            else
            {
                //表示文字数が前回と同一or格納総文字より大きい
                if (ReqArrow)
                {
                    DialogArrow.SetActive(true);
                }
                else
                {
                    NowTexting = false;
                }

            }

            if (Input.GetMouseButton(0) && (!Game_Common.Get_ClickLock ))
            {
                if (ReqArrow)
                {
                    DialogArrow.SetActive(true);
                }
                text_color = "ffffff"; //fforceにする必要はないけど念のため。
                // AllSentence still holds its tags, so the full text keeps its colors; moving the
                // counter past the end stops the character loop.
                TextBuff.text = AllSentence;
                lastUpdateCharCount = AllSentence.Length +1;
            }

            if (!(Input.GetMouseButton(0)) && DialogArrow.activeSelf) // ダイアログ持たずにフリックでダイアログ消えるのよくない
            {
                NowTexting = false;
            }
        }
        else
        {
            timeUntilDisplay = 0;
        }
    }

    public static void Disable_dialog_box()
    {
        Canvas_DialogBox.enabled = false;
    }

    public static void SetDialog(int dialogID, bool enableArrow = false)
    {
        string dialogText;
        Canvas_DialogBox.enabled = true;
        TextBuff.text = "";
        Dialig_manager_text.get_text(dialogID, out dialogText); //dialog_text受取
        SetDialogAsText(dialogText, enableArrow);
    }

    public static void SetDialogAsText(string texts, bool enableArrow = false)
    {
        Canvas_DialogBox.enabled = true;
        TextBuff.text = "";
        if(enableArrow)
        {
            ReqArrow = true;
        }
        else
        {
            ReqArrow = false;
        }
        currentSentence = texts;
        AllSentence = texts;
        NowTexting = true;
        CharCountToWrite = currentSentence.Length;
        lastUpdateCharCount = 1;
    }

    public static bool IsEndDialogDisp()
    {
        bool ret = false;
        // Two-phase: a press while the finished dialog shows its arrow latches ArrowClickEnd, and
        // true comes only on a later frame with the button up, once per press. The click that
        // skipped typing cannot count, because NowTexting stays true until that button is
        // released.
        if (ArrowStatus && !ArrowClickEnd && !NowTexting && (!Game_Common.Get_ClickLock) && Input.GetMouseButton(0))
        {
            ArrowClickEnd = true;
        }

        if (ArrowClickEnd == true && !Input.GetMouseButton(0))
        {
            ArrowClickEnd = false;
            ret = true;
        }
        return ret;
    }
}
