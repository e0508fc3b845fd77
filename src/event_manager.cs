/// <summary>
/// Holds the list of event tables, where table 0 binds five events to the eventfunc_Table000
/// functions, with an Exec and a Done flag per event that event functions and event_executer read
/// and write. SetEventToExec and SetEventToDone always leave exactly one of the two flags set,
/// while the Initialize methods clear both. GetEventTable hands out the table array itself, so
/// flags changed here are seen through event_executer's reference. Main counts Exec flags over
/// every table and logs when more than one is set, returning 1 in that case and 0 otherwise.
/// ClickWaitSteps is one step counter shared by all dialog events.
/// </summary>
public static class event_manager
{
    public static int ClickWaitSteps = 0;
    const int ALLOW_EXEC_NUM = 1; // 実行可能な多重実行数

    /// <summary>
    /// 全イベントテーブルの初期化
    /// </summary>
    public static void Initialize() // EventTable配列の初期化
    {
        for (int num1 = 0; num1 < Eventfunc_Table_Master_Num; num1++)
        {
            for (int num2 = 0; num2 < Eventfunc_TableMaster[num1].Length; num2++)
            {
                Eventfunc_TableMaster[num1][num2].Exec = false;
                Eventfunc_TableMaster[num1][num2].Done = false;
            }
        }
    }

    /// <summary>
    /// イベントテーブルの初期化
    /// </summary>
    /// <param name="TableNum"></param>
    public static void InitializeSelectTable(int TableNum) // EventTable配列の初期化
    {
            for (int num2 = 0; num2 < Eventfunc_TableMaster[TableNum].Length; num2++)
            {
                Eventfunc_TableMaster[TableNum][num2].Exec = false;
                Eventfunc_TableMaster[TableNum][num2].Done = false;
            }
    }

    /// <summary>
    /// イベントのテーブル参照初期化
    /// </summary>
    /// <param name="TableNum"></param>
    /// <param name="EventNum"></param>
    public static void InitializeSelectEvent(int TableNum , int EventNum) // EventTable配列の初期化
    {
        Eventfunc_TableMaster[TableNum][EventNum].Exec = false;
        Eventfunc_TableMaster[TableNum][EventNum].Done = false;
    }

    /// <summary>
    /// Exec配列内をチェックして多重実行を検出する。
    /// </summary>
    /// <returns>（今は使われていない）</returns>
    public static int Main()
    {
        int retVal = ALLOW_EXEC_NUM;
        int AccExecNum = 0;


        for (int num1 = 0; num1 < Eventfunc_Table_Master_Num; num1++)
        {
            for (int num2 = 0; num2 < Eventfunc_TableMaster[num1].Length; num2++)
            {
                if (Eventfunc_TableMaster[num1][num2].Exec == true)
                {
                    AccExecNum += 1;
                }
            }
        }
        if (AccExecNum > ALLOW_EXEC_NUM)
        {
            UnityEngine.Debug.Log("イベント実行数が許容を超える");
            retVal = ALLOW_EXEC_NUM;
        }
        else
        {
            retVal = 0;
        }
        return retVal;
    }

    public static Events[] GetEventTable(int TableNum)
    {
        return Eventfunc_TableMaster[TableNum];
    }
    /// <summary>
    /// イベントを完了状態にする
    /// </summary>
    /// <param name="TableNum"></param>
    /// <param name="EventNum"></param>
    public static void SetEventToDone(int TableNum , int EventNum)
    {
        Eventfunc_TableMaster[TableNum][EventNum].Done = true;
        Eventfunc_TableMaster[TableNum][EventNum].Exec = false;
    }

    /// <summary>
    /// イベントを実行状態にする
    /// </summary>
    /// <param name="TableNum"></param>
    /// <param name="EventNum"></param>
    public static void SetEventToExec(int TableNum, int EventNum)
    {
        Eventfunc_TableMaster[TableNum][EventNum].Done = false;
        Eventfunc_TableMaster[TableNum][EventNum].Exec = true;
    }

    /// <summary>
    /// イベント実行の参照を返す
    /// </summary>
    /// <param name="TableNum"></param>
    /// <param name="EventNum"></param>
    /// <returns></returns>
    public static bool GetEventStatus(int TableNum, int EventNum)
    {
        return Eventfunc_TableMaster[TableNum][EventNum].Exec;
    }

    /// <summary>
    /// イベント実行完了の参照を返す
    /// </summary>
    /// <param name="TableNum"></param>
    /// <param name="EventNum"></param>
    /// <returns></returns>
    public static bool GetEventDone(int TableNum, int EventNum)
    {
        return Eventfunc_TableMaster[TableNum][EventNum].Done;
    }

    private static Events[] Eventfunc_Table000 = new Events[]
    {
        new Events { No = 0, Func = eventfunc_Table000.EventFunc0000, Exec = false, Done = false , EventID = "サンプルイベント001", Loop = true},
        new Events { No = 1, Func = eventfunc_Table000.EventFunc0001, Exec = false, Done = false , EventID = "サンプルイベント002", Loop = true},
        new Events { No = 2, Func = eventfunc_Table000.EventFunc0002, Exec = false, Done = false , EventID = "サンプルイベント003", Loop = true},
        new Events { No = 3, Func = eventfunc_Table000.EventFunc0003, Exec = false, Done = false , EventID = "サンプルイベント004", Loop = true},
        new Events { No = 4, Func = eventfunc_Table000.EventFunc0004, Exec = false, Done = false , EventID = "サンプルイベント005", Loop = true},
    };

    private static Events[][] Eventfunc_TableMaster = new Events[][] {
        Eventfunc_Table000
    };
    public static int Eventfunc_Table_Master_Num = Eventfunc_TableMaster.Length;
}
