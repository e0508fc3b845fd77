/*
 * Plays one background clip at a time from the BGM array. Play_BGM only records the requested
 * index. Each frame, Update copies the volume setting, swaps and starts the clip when the request
 * differs from what is playing, and sets the BGM watchdog heartbeat. Stop_BGM stops playback at
 * once and sets both indexes to -1.
 */
using UnityEngine;

/// <summary>
/// BGM管理ルーチン。
/// </summary>
public class BGM_manager : MonoBehaviour
{

    public AudioClip[] BGM;
    public GameObject audio_source;
    public static int now_play_bgmNo = -1;
    public static bool playing_bgm = false;

    public static int req_play_bgmNo = -1;
    public static AudioSource audioSource;
    // Start is called before the first frame update
    void Start()
    {
        audioSource = GetComponent<AudioSource>();
        
    }

    // Update is called once per frame
    void Update()
    {
        audioSource.volume = Setting_Common.BGMvol;
        // Requesting the index that is already playing does not restart it, and after Stop_BGM
        // both sides are -1, so nothing starts.
        if(now_play_bgmNo != req_play_bgmNo)
        {
            Debug.Log("BGM変更 No" + req_play_bgmNo);
            audioSource.Stop();
            audioSource.clip = BGM[req_play_bgmNo];
            audioSource.Play();
            playing_bgm = true;
            now_play_bgmNo = req_play_bgmNo;
        }

        resource_manager.wd_BGM = true;
    }

    /// <summary>
    /// BGMを再生
    /// </summary>
    public static void Play_BGM(int soundNo)
    {
        req_play_bgmNo = soundNo;
    }

    /// <summary>
    /// BGMを停止
    /// </summary>
    public static void Stop_BGM()
    {
        now_play_bgmNo = -1;
        req_play_bgmNo = -1;
        audioSource.Stop();
        playing_bgm = false;
    }
}
