/*
 * Event functions for table 0, called repeatedly by event_executer. The first four share one
 * pattern keyed on the shared event_manager.ClickWaitSteps, and each call marks the event Exec. At
 * step 0 the function opens its dialog with an arrow and moves to step 1. At step 1 it polls
 * Dialig_manager.IsEndDialogDisp and, once that reports true, marks the event Done and resets the
 * step to 0 for the next event. Along the way they show, grey and hide the hopper sprite of
 * scene_master_002. The last one turns on the black mask and quits after a delay.
 */
using UnityEngine;

/// <summary>
/// Sample Event-tbl
/// </summary>
public static class eventfunc_Table000
{
    private static int sts_cnt = 0;	                        // シーケンス
    private static float timer;                                 // タイマ

    public static bool flg_black_mask;
    
    /// <summary>
    /// サンプルイベント１
    /// 説明イベント。常に有効（繰り返し）
    /// </summary>
    /// <returns></returns>
    public static int EventFunc0000()
    {
        event_manager.SetEventToExec(0, 0);
        if (event_manager.ClickWaitSteps == 0)
        {
            Dialig_manager.SetDialog(0, true);
            event_manager.ClickWaitSteps = 1;
        }
        else if (event_manager.ClickWaitSteps == 1)
        {
            if (Dialig_manager.IsEndDialogDisp())
            {
                event_manager.SetEventToDone(0, 0);
                event_manager.ClickWaitSteps = 0;
            }
        }
        return 0;
    }

    /// <summary>
    /// サンプルイベント２
    /// 説明イベント。常に有効（繰り返し）
    /// </summary>
    /// <returns></returns>
    public static int EventFunc0001()
    {
        event_manager.SetEventToExec(0, 1);
        if (event_manager.ClickWaitSteps == 0)
        {
            Dialig_manager.SetDialog(1, true);
            scene_master_002.sprite_hopper.enabled = true;
            event_manager.ClickWaitSteps = 1;
        }
        else if (event_manager.ClickWaitSteps == 1)
        {
            if (Dialig_manager.IsEndDialogDisp())
            {
                event_manager.SetEventToDone(0, 1);
                event_manager.ClickWaitSteps = 0;
            }
        }
        return 0;
    }

    /// <summary>
    /// サンプルイベント３
    /// 説明イベント。常に有効（繰り返し）
    /// </summary>
    /// <returns></returns>
    public static int EventFunc0002()
    {
        event_manager.SetEventToExec(0, 2);
        if (event_manager.ClickWaitSteps == 0)
        {
            Dialig_manager.SetDialog(2, true);
            // A tint of 150 of 255 per channel darkens the sprite to about 59 % brightness while
            // keeping it opaque.
            scene_master_002.sprite_hopper.color = new Color32(150, 150, 150,255);
            event_manager.ClickWaitSteps = 1;
        }
        else if (event_manager.ClickWaitSteps == 1)
        {
            if (Dialig_manager.IsEndDialogDisp())
            {
                event_manager.SetEventToDone(0, 2);
                event_manager.ClickWaitSteps = 0;
            }
        }
        return 0;
    }

    /// <summary>
    /// サンプルイベント４
    /// 説明イベント。常に有効（繰り返し）
    /// </summary>
    /// <returns></returns>
    public static int EventFunc0003()
    {
        event_manager.SetEventToExec(0, 3);
        if (event_manager.ClickWaitSteps == 0)
        {
            
            Dialig_manager.SetDialog(3, true);
            scene_master_002.sprite_hopper.enabled = false;
            event_manager.ClickWaitSteps = 1;
        }
        else if (event_manager.ClickWaitSteps == 1)
        {
            if (Dialig_manager.IsEndDialogDisp())
            {
                event_manager.SetEventToDone(0, 3);
                event_manager.ClickWaitSteps = 0;
            }
        }
        return 0;
    }

    /// <summary>
    /// エンディングイベント
    /// </summary>
    /// <returns></returns>
    public static int EventFunc0004()
    {
        // Stepwise sequence in the static sts_cnt: 0 records the time and raises flg_black_mask,
        // which scene_master_002 turns into an active black mask and then clears; 1 waits until
        // more than 2 s of game_time have passed; 2 marks the event Exec and quits. Until step 2
        // the event is not marked Exec, so event_executer keeps reaching it through its first-call
        // branch.
        switch (sts_cnt)
        {
            case 0:
                timer = resource_manager.game_time;
                flg_black_mask = true;
                sts_cnt = 1;
                break;
            case 1:
                // Both sides use game_time, which only changes on the 100 ms cycle, so the wait is
                // measured in steps of about 0.1 s.
                if (timer + 2.0f < resource_manager.game_time)
                {
                    sts_cnt = 2;
                }
                break;
            case 2:
                event_manager.SetEventToExec(0, 4);
                Application.Quit();
                break;
            default:
                sts_cnt = 2;
                break;
        }
        return 0;
    }
}
