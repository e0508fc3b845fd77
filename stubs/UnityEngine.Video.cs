// Unityエンジンの素朴な代用品（stand-in）。本物のUnityではない。
// 映像は無く、ゲーム時間3秒の空のプレースホルダークリップを再生する。
namespace UnityEngine.Video
{
    public class VideoPlayer : Behaviour
    {
        public delegate void EventHandler(VideoPlayer source);
        public event EventHandler loopPointReached;
        public bool isLooping;
        public bool isPlaying;
        /// <summary>
        /// length and time are floats here, while Unity's VideoPlayer uses doubles.
        /// </summary>
        public float length = 3.0f;
        public float time;

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
            time = 0;
        }

        /// <summary>
        /// 再生位置を進め、終端でloopPointReachedを出す。host/ のプレイヤーループが毎フレーム呼ぶ。
        /// </summary>
        public void advance(float delta)
        {
            if (!isPlaying)
            {
                return;
            }
            time += delta;
            if (time >= length)
            {
                time = isLooping ? time - length : length;
                isPlaying = isLooping;
                loopPointReached?.Invoke(this);
            }
        }
    }
}
