/*
 * Runs once when the scene starts and decides whether the next scene gets a promo video. It sends
 * the app identifier to a server, parses the JSON reply into MyVideo, and on a true status
 * downloads the video file and records its package name and title in Prefences. A 3-second timer
 * runs at the same time; unless the reply cancels it first, it clears IsVideoOn and loads the
 * scene. Both paths load "GamePlay" through loadMyScene after a 2-second wait.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;

public class ServerController : MonoBehaviour
{
    /// <summary>
    /// Handle of the 3-second fallback timer, kept so DownloadMyVideo can cancel it.
    /// </summary>
    Coroutine stop;
    private void Start()
    {
        StartCoroutine(DownloadMyVideo());
        // DownloadMyVideo runs only up to its first yield inside the call above, so stop is
        // assigned before DownloadMyVideo can reach StopCoroutine(stop).
        stop = StartCoroutine(LoadScene());
    }
    /// <summary>
    /// JsonUtility fills these public fields by name, so they must match the reply's keys.
    /// </summary>
    [System.Serializable]
    private class MyVideo
    {
        public bool status;
        public string video_url;
        public string package_name;
        public string title;
    }
    IEnumerator DownloadMyVideo()
    {
        WWW www= new WWW("http://ads.example/video_ads.php?p=" + Application.identifier);
        
            yield return www;
            // On a request error nothing is set here, so the fallback timer alone loads the scene,
            // with IsVideoOn false.
            if (www.error == null)
            {
                Debug.Log(www.text);
            MyVideo myVideo = JsonUtility.FromJson<MyVideo>(www.text);
                if (myVideo.status == true)
                {
                    // Stopped so the timer cannot clear IsVideoOn or load the scene while the
                    // video download runs past 3 seconds.
                    StopCoroutine(stop);
                  Prefences.IsVideoOn = true;
                Debug.Log(myVideo.video_url);
                WWW www_video = new WWW(myVideo.video_url);
                yield return www_video;
                if(www_video.error==null)
                 {
                     // UIController.playVideo reads this same path.
                     File.WriteAllBytes(Application.persistentDataPath +"/videoFile.mp4", www_video.bytes);
                     Prefences.MyVideoInfo.package_name = myVideo.package_name;
                     Prefences.MyVideoInfo.title = myVideo.title;
                     StartCoroutine(loadMyScene());
                    
                 }
                 else
                 {
                     Prefences.IsVideoOn = false;
                     StartCoroutine(loadMyScene());
                 }
                
                }
                else
                {
                  Prefences.IsVideoOn = false;
                StartCoroutine(loadMyScene());
                }
            }
       
    }
    IEnumerator loadMyScene()
    {
        yield return new WaitForSeconds(2);
        SceneManager.LoadScene("GamePlay");
    }
    /// <summary>
    /// Adds frame times until 3 seconds have passed; at 60 fps that is about 180 frames.
    /// </summary>
    IEnumerator LoadScene()
    {
        float time = 0;
        while (time < 3)
        {
            time += Time.deltaTime;
            yield return null;
        }
        Prefences.IsVideoOn = false;
        StartCoroutine(loadMyScene());
    }
}
