using UnityEngine;
using UnityEngine.Video;

public class intro_video : MonoBehaviour
{
    [SerializeField] private VideoPlayer videoPlayer;

    // Start is called before the first frame update
    void Start()
    {
        // Because initialisation runs here, a scene that starts with this object also calls
        // sys_powerup_init.
        sys_powerup.sys_powerup_init(); // ビデオ演出の後すぐに操作できるよう初期化設定を行っておく
        videoPlayer.loopPointReached += FinishPlayingVideo;
    }

    // Update is called once per frame
    void Update()
    {
        // Play is called every frame, so the video never stays stopped while this object is
        // active; the end of the video is caught by loopPointReached, not by a stop.
        videoPlayer.isLooping = true;
        videoPlayer.Play();
    }
    
    public void FinishPlayingVideo(VideoPlayer vp)
    {
        videoPlayer.Stop();
        scene_loader.active_main_sys();
        scene_loader.active_scene_table(0);
    }

}
