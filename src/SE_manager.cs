using UnityEngine;


/// <summary>
/// SE管理ルーチン。
/// </summary>
public class SE_manager : MonoBehaviour
{

    public AudioClip[] SE;
    public GameObject audio_source;
    public static bool playing_se = false;

    public static int req_play_seNo = -1;
    public static AudioSource audioSource;
    // Start is called before the first frame update
    void Start()
    {
        audioSource = GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {
        audioSource.volume = Setting_Common.SEvol;
        // Only one request is held per frame, so two Play_SE calls before an Update play only the
        // last one.
        if(playing_se)
        {
            audioSource.PlayOneShot(SE[req_play_seNo]);
            playing_se = false;
        }
    }

    /// <summary>
    /// SEを再生
    /// </summary>
    public static void Play_SE(int soundNo)
    {
        // The number is stored before the flag so that Update always reads a set index.
        req_play_seNo = soundNo;
        playing_se = true;
    }
}
