/// <summary>
/// イベント実行排他判断用。
/// イベント側で実行権限を持っている場合は、Lockを行って実行を許可する。
/// （たとえばここに置いている変数を使っても良い）
/// </summary>
public static class event_executer
{
    /// <summary>
    /// While this is true, Exec_event_table does nothing past the overlap check.
    /// </summary>
    public static bool Event_Exec_Lock = false;
    public static int EventCnt;
    public static string Active_event_func = "NOP";
    public static int Active_event_table = -1;
    public static int Active_event_lenght = 0;
    public static Events[] EventTable;

    /// <summary>
    /// Clears every flag in the chosen table, starts at event event_cnt, and resets the shared
    /// dialog step so the first event begins at its step 0.
    /// </summary>
    public static void Set_event_table(int event_table_master , int event_cnt)
    {
        Event_Exec_Lock = true;
        event_manager.InitializeSelectTable(event_table_master);
        EventCnt = event_cnt;
        EventTable = event_manager.GetEventTable(event_table_master);
        Active_event_table = event_table_master;
        Active_event_lenght = EventTable.Length;
        Event_Exec_Lock = false;
        event_manager.ClickWaitSteps = 0;
    }

    public static void Exec_event_table()
    {
        event_manager.Main();

        //変数参照、セットが未完成の場合は処理しない
        if (!Event_Exec_Lock)
        {
            if (EventCnt < EventTable.Length)
            {
                // A finished event moves the counter on only when its Exec flag is clear, which
                // SetEventToDone does together with setting Done.
                if (EventTable[EventCnt].Done == true)
                {
                    //Done == trueの場合はEventCntを進めて終了。
                    if (EventTable[EventCnt].Exec == false)
                    {
                        EventCnt++;
                    }
                }
                else
                {
                    // The first call starts the event; the dialog events then mark themselves
                    // Exec, so later calls come through the Loop branch until they mark themselves
                    // Done.
                    if (EventTable[EventCnt].Exec == false)
                    {
                        EventTable[EventCnt].Func();
                        Active_event_func = EventTable[EventCnt].EventID;
                    }
                    else
                    {
                        if (EventTable[EventCnt].Loop == true)
                        {
                            EventTable[EventCnt].Func();
                        }
                    }

                }
            }
            else
            {
                // With five events this fires once the counter reaches 5.
                throw new System.Exception("イベントカウンタがイベントテーブルの上限を超えました");
            }
        }
    }
}
