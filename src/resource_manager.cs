/*
 * Static store of runtime figures and a software watchdog, both driven by exec_routine on the 100
 * ms cycle. Between checks, sys_loop_routine, scene_loader, DebugConsole and BGM_manager each set
 * their wd_ heartbeat flag. The watchdog reports true only if all four were set since the previous
 * check, then clears them.
 */
using UnityEngine;
using UnityEngine.Profiling;
/// <summary>
/// 実行時リソースの計測とウォッチドッグ監視を行う。
/// </summary>
public class resource_manager : MonoBehaviour
{
    public static float game_time;
    public static float fps;
    public static long mono_heap_size;
    public static long mono_user_size;
    public static long runtime_mem_size;
    public static long total_alloc_mem_size;
    public static bool wd_status;
    public static bool wd_sys_main;
    public static bool wd_scene_loader;
    public static bool wd_debug_console;
    public static bool wd_BGM;

    public static void pwon_init()
    {
        game_time = 0;
        fps = 0;
        mono_heap_size = 0;  
        mono_user_size = 0;  
        runtime_mem_size = 0;  
        total_alloc_mem_size = 0;  
        wd_status = false ;  
    }

    public static void exec_routine()
    {
        game_time = Time.realtimeSinceStartup;
        // Taken from the last frame only, e.g. a 0.02 s frame reads as 50 fps.
        fps = 1.0f / Time.deltaTime;
        mono_heap_size = Profiler.GetMonoHeapSizeLong();
        mono_user_size = Profiler.GetMonoUsedSizeLong();
        total_alloc_mem_size = Profiler.GetTotalAllocatedMemoryLong();
        watchdog();
    }

    private static void watchdog()
    {
        if (wd_sys_main && wd_scene_loader && wd_debug_console && wd_BGM)
        {
            wd_status = true;
        }
        else
        {
            wd_status = false;
        }
        wd_sys_main = false;
        wd_scene_loader = false;
        wd_debug_console = false;
        wd_BGM = false;
    }
}
