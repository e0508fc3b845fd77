/// <summary>
/// DialogTextのリソースファイル。
/// 日本語リストと英語リストを用意する。
/// Idと合致した行を表示。
/// リミッターは設けない。
/// 改行表示を入れたい場合は\nを挿入する。ここに書き込む。
/// </summary>
public static class Dialig_manager_text
{
    /// <summary>
    /// 選択されている言語のテキストを渡す
    /// </summary>
    /// <param name="id"></param>
    /// <param name="text"></param>
    /// <returns></returns>
    public static bool get_text(int id, out string text)
    {
        bool ret = false;

        // Both tables are checked on every call and must have the same length.
        if (DialogText_Num != DialogText_Num_en)
        {
            throw new System.Exception("日本語と英語でダイアログの数が合いません");
        }
        
        // An id past the end gives false and an empty string.
        if (id >= DialogText_Num)
        {
            ret = false;
            text = "";
        }
        else
        {
            ret = true;
            // Any other language value also gives an empty string but still returns true.
            if (Setting_Common.language == 0)
            {
                text = DialogText_jp[id];
            }
            else if (Setting_Common.language == 1)
            {
                text = DialogText_en[id];
            }
            else
            {
                text = "";
            }

        }
        return ret;
    }

    /// <summary>
    /// Rows are matched to the English table by index; the tags use exactly the
    /// "&lt;color=#rrggbb&gt;" and "&lt;/color&gt;" forms that Dialig_manager's typing code steps
    /// over.
    /// </summary>
    private static readonly string[] DialogText_jp =
    {
        "<color=#ffffff>このテキストはサンプルです。\nこの行から改行されます。\n</color>"
        , "<color=#ffffff>一部の文字は、</color><color=#ff0000>色を変える</color><color=#ffffff>ことができます</color>\n"
        , "<color=#ffffff>ゲームは完成していないので、ここまでです\n</color>"
        , "<color=#ffffff>完成をお楽しみに！\n</color>"
    };
    
    /// <summary>
    /// Declared after the array, so the static initializer sees it already filled.
    /// </summary>
    private static readonly int DialogText_Num = DialogText_jp.Length;

    private static readonly string[] DialogText_en =
    {
        "<color=#ffffff>This is a sample text.\nChanges start from this line.\n</color>"
        , "<color=#ffffff>Some characters change </color><color=#ff0000>color.</color>\n"
        , "<color=#ffffff>The game isn't finished, so that's all.\n</color>"
        , "<color=#ffffff>Look forward to the completion！\n</color>"
    };
    
    /// <summary>
    /// Same ordering rule as the Japanese count.
    /// </summary>
    private static readonly int DialogText_Num_en = DialogText_en.Length;

}
