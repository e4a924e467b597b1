/*
 * Drives the game screen: level labels, an animated progress bar, the game-over and main dialogs,
 * and a looping promo video. OnEnable subscribes to PlayerController's UpdateLevelInfo and
 * UpdateLevelBar events. Each bar update replaces the one fill coroutine held in stop. A non-lose
 * result advances the level saved in PlayerPrefs and asks LevelManager for a new level. When
 * Prefences.IsVideoOn is set, the downloaded file plays on a VideoPlayer built at runtime and
 * repeats until PlayerController.hold turns true.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using UnityEngine.Advertisements;
using UnityEngine.Video;
public class UIController : MonoBehaviour
{
    public GameObject HoldImage,GameOverDialog;
    public Text currentLevel, nextLevel;
    public Image fillImage;
    const int START_LEVEL = 1;
    /// <summary>
    /// Animated bar progress, in the same units as totalAmount; reset to 0 whenever the bar
    /// restarts.
    /// </summary>
    private float fillAmount;
    public RawImage image;
    public Text GameName;
    public GameObject MyVideoObject;
    public GameObject MainDialog;
    private VideoPlayer videoPlayer;
    /// <summary>
    /// stop holds the fill-bar coroutine; StopSound holds the current video loop iteration so
    /// Update can halt it.
    /// </summary>
    private Coroutine stop,StopSound;
    string subject = "Stack Ball Fall";
    string body = "https://play.google.com/store/apps/details?id=com.example.ballstack";

    void OnEnable()
    {
        // With nothing saved, the level shown is Const.LEVEL_COUNT; the next label is always one
        // higher.
        currentLevel.text = PlayerPrefs.GetInt(Const.CURRENT_LEVEL, Const.LEVEL_COUNT).ToString();
        nextLevel.text = (PlayerPrefs.GetInt(Const.CURRENT_LEVEL, Const.LEVEL_COUNT) + 1).ToString();
        GameName.text = Prefences.MyVideoInfo.title;
        PlayerController.UpdateLevelInfo += UpdateLevelInfo;
        PlayerController.UpdateLevelBar += UpdateLevelBar;
        if (Prefences.IsVideoOn)
        {
            MyVideoObject.SetActive(true);
            StopSound = StartCoroutine(playVideo());
        }
        else
        {
            MyVideoObject.SetActive(false);
        }
    }
    private void Update()
    {
        // Checked every frame; once hold is set, the overlay hides and the video stops.
        // videoPlayer is null when no video was started.
        if (PlayerController.hold)
        {
            HoldImage.SetActive(false);
            MyVideoObject.SetActive(false);
            if(StopSound!=null)
            StopCoroutine(StopSound);
            videoPlayer?.Stop();
        }
    }
    void UpdateLevelInfo(string status)
    {
        // Cancels any running fill and empties the bar before the result is handled.
        if (stop != null)
        {
            StopCoroutine(stop);
            fillAmount = 0;
            fillImage.fillAmount = 0;
        }
        // Any status other than Const.LOSE counts as a passed level.
        if (status == Const.LOSE)
        {
            GameOverDialog.SetActive(true);
        }
        else
        {
            GameStatus();
        }
    }
    void GameStatus()
    {
        // This also ends the video loop and the fill coroutine.
        StopAllCoroutines();
        fillAmount = 0;
        fillImage.fillAmount = 0;
        // A saved 4 becomes 5, so the labels read 5 and 6.
        int nextValue = PlayerPrefs.GetInt(Const.CURRENT_LEVEL, Const.LEVEL_COUNT) + 1;
        PlayerPrefs.SetInt(Const.CURRENT_LEVEL, nextValue);
        currentLevel.text = PlayerPrefs.GetInt(Const.CURRENT_LEVEL, Const.LEVEL_COUNT).ToString();
        nextLevel.text = (PlayerPrefs.GetInt(Const.CURRENT_LEVEL, Const.LEVEL_COUNT) + 1).ToString();
        LevelManager.Instance.InstantiateLevel();
    }
    public void RestartGame()
    {
        fillAmount = 0;
        fillImage.fillAmount = 0;
        if (stop != null)
            StopCoroutine(stop);
        LevelManager.Instance.InstantiateLevel();
        
        PlayerController.Instance.ReStartMyGame();
        GameOverDialog.SetActive(false);

    }
    /// <summary>
    /// Each event replaces the running animation, and the new one continues from the current field
    /// value instead of from zero.
    /// </summary>
    void UpdateLevelBar(float fillAmount, float totalAmount)
    {
        if (stop == null)
        {
            stop = StartCoroutine(FillLevelBar(fillAmount, totalAmount));
        }
        else
        {
            StopCoroutine(stop);
            stop = StartCoroutine(FillLevelBar(fillAmount, totalAmount));

        }

    }
    /// <summary>
    /// The parameter shadows the field. The field rises 8 units per second until it reaches the
    /// target, so the last step can overshoot slightly; going from 0 to 4 takes about half a
    /// second, and with totalAmount 10 a field of 2 fills 0.2 of the bar. A target below the
    /// current value exits at once.
    /// </summary>
    IEnumerator FillLevelBar(float fillAmount, float totalAmount)
    {
        while (this.fillAmount < fillAmount)
        {
            this.fillAmount += Time.deltaTime * 8;
            fillImage.fillAmount = (this.fillAmount) / totalAmount;
            yield return null;
        }
        
    }
    public void GameOver()
    {
        Application.Quit();
    }

    public void Rate()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.ballstack");
    }

    /// <summary>
    /// Builds an Android ACTION_SEND intent carrying subject and body as plain text and starts it
    /// from Unity's current activity through the Java bridge.
    /// </summary>
    public void Share()
    {
       
    AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
    AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
    intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));       
    //setting share message and subject
    intentObject.Call<AndroidJavaObject>("setType", "text/plain");
    intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), subject);
    intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), body);
    AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
    AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
    currentActivity.Call("startActivity", intentObject);
    }

    /// <summary>
    /// The first run creates the player once, routing audio track 0 to a new AudioSource; later
    /// runs reuse it. When playback ends, the coroutine starts itself again and stores the new
    /// handle in StopSound, so stopping StopSound ends the loop.
    /// </summary>
    IEnumerator playVideo(bool firstRun=true)
        {
            Debug.Log("corountine start");
            if (firstRun)
            {
                GameObject myvp = new GameObject("VP");
                myvp.transform.SetParent(transform);

                videoPlayer = myvp.AddComponent<VideoPlayer>();

                AudioSource audioSource = myvp.AddComponent<AudioSource>();

                videoPlayer.playOnAwake = false;
                audioSource.playOnAwake = false;

                videoPlayer.source = VideoSource.Url;
                videoPlayer.audioOutputMode = VideoAudioOutputMode.AudioSource;
                videoPlayer.EnableAudioTrack(0, true);
                videoPlayer.SetTargetAudioSource(0, audioSource);

                videoPlayer.url = Application.persistentDataPath +"/videoFile.mp4";
            }
            videoPlayer.Prepare();

            while (!videoPlayer.isPrepared)
            {
                yield return null;
            }
            // The texture is assigned only after preparation completes.
            image.texture = videoPlayer.texture;
            videoPlayer.Play();
            while(videoPlayer.isPlaying)
            yield return null;

            
            StopSound = StartCoroutine(playVideo(false));
        }

    public void VideoLink()
    {
        string link = "https://play.google.com/store/apps/details?id=";
        // Appends the package name saved by ServerController to the store page address.
        Application.OpenURL( link + Prefences.MyVideoInfo.package_name);
    }
    public void StartMyGame()
    {
        MainDialog.SetActive(false);
        HoldImage.SetActive(false);
        MyVideoObject.SetActive(false);
        PlayerController.Instance.ReStartMyGame();
    }

    public void Home()
    {
        fillAmount = 0;
        fillImage.fillAmount = 0;
        if (stop != null)
            StopCoroutine(stop);
        
        MainDialog.SetActive(true);
        LevelManager.Instance.InstantiateLevel();
        GameOverDialog.SetActive(false);
    }
}
