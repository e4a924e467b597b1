// A plain stand-in for the engine's modules, and for the ad service: always ready, every ad seen to the end.

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static string wanted;
        /// <summary>
        /// Unlike Unity, no scene loads here: the name is only kept, and every object and coroutine
        /// is dropped at once.
        /// </summary>
        public static void LoadScene(string sceneName)
        {
            GameObject.scene.Clear();
            Coroutine.running.Clear();
            wanted = sceneName;
        }
    }
}

namespace UnityEngine.UI
{
    public class Text
    {
        public string text;
    }

    public class Image
    {
        public float fillAmount;
    }

    public class RawImage
    {
        public Texture texture;
    }
}

namespace UnityEngine.Video
{
    public enum VideoSource { Url }
    public enum VideoAudioOutputMode { AudioSource }

    public class VideoPlayer : Component
    {
        public bool playOnAwake, isPrepared;
        public VideoSource source;
        public VideoAudioOutputMode audioOutputMode;
        public string url;
        public Texture texture = new();
        float end;
        public bool isPlaying => Time.time < end;
        public void Prepare() => isPrepared = File.Exists(url);
        public void EnableAudioTrack(ushort trackIndex, bool enabled)
        {
        }
        public void SetTargetAudioSource(ushort trackIndex, AudioSource source)
        {
        }
        public void Play()
        {
            // Any clip counts as playing for two seconds after Play, unlike Unity.
            end = Time.time + 2;
            Debug.Log("video " + url);
        }
        public void Stop()
        {
            if (isPlaying)
                Debug.Log("video stopped");
            end = 0;
        }
    }
}

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public System.Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        public static bool IsReady(string placementId = "video") => true;
        public static void Show(string placementId = "video", ShowOptions options = null)
        {
            Debug.Log("ad " + placementId);
            options?.resultCallback(ShowResult.Finished);
        }
    }
}

namespace UnityEngine.Networking
{
}

namespace UnityEngine.EventSystems
{
}
