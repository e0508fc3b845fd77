/*
 * Runs periodic work from Update at three rates measured on Time.time: 10 ms for the event overlap
 * check and debug console, 100 ms for resource metrics and the watchdog, and 1000 ms for its
 * overrun check only. Start resets the timers and runs the power-on resets of resource_manager and
 * event_manager.
 */
using UnityEngine;
public class sys_loop_routine : MonoBehaviour
{
    static float last_time_10ms;
    static float last_time_100ms;
    static float last_time_1000ms;

    // Start is called before the first frame update
    void Start()
    {
        last_time_10ms = 0;
        last_time_100ms = 0;
        last_time_1000ms = 0;
        resource_manager.pwon_init();
        event_manager.Initialize();
    }

    // Update is called once per frame
    void Update()
    {
        exec_routine();
        resource_manager.wd_sys_main = true;
    }

    public static void exec_routine()
    {
        if (Time.time - last_time_10ms >= 0.01f) //毎秒０．０１
        {
            // Each cycle runs at most once per frame and restarts from the current time, so a gap
            // of twice the period or more, e.g. 25 ms for the 10 ms cycle, logs a skip.
            if (Time.time - last_time_10ms >= 0.02f)
            {
                Debug.Log("10ms周期処理がスキップされました");
            }
            event_manager.Main();
            DebugConsole.Debug_console_routine();
            last_time_10ms = Time.time;
        }
        if (Time.time - last_time_100ms >= 0.1f) //毎秒０．１
        {
            if (Time.time - last_time_100ms >= 0.2f)
            {
                Debug.Log("100ms周期処理がスキップされました");
            }

            resource_manager.exec_routine();
            last_time_100ms = Time.time;
        }
        if (Time.time - last_time_1000ms >= 1.0f)
        {
            if (Time.time - last_time_1000ms >= 2.0f)
            {
                Debug.Log("1000ms周期処理がスキップされました");
            }
            last_time_1000ms = Time.time;
        }
    }
}
