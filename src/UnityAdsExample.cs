/*
 * Wraps Unity Ads calls to show a default ad, a rewarded video and a skippable video placement.
 * ReadyAd must be called first to set IsReady, because ShowRewardedAd checks only that flag and
 * does not ask the ad service again. Both placement-specific shows report through
 * HandleShowResult, which sets AddFinished only when an ad plays to the end.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class UnityAdsExample : MonoBehaviour
{
    public bool AddFinished;
    public bool IsReady;
   public void ShowAd()
    {
                if (Advertisement.IsReady())
                {
                    Advertisement.Show();
                }
    }
    public void ReadyAd()
    {
        if (Advertisement.IsReady("rewardedVideo"))
        {
            IsReady = true;
        }
    }

    // Implement test code to show a Rewarded Video
    public void ShowRewardedAd()
    {

        if (IsReady)
        {
            // Clearing the flag before showing means each ReadyAd call allows at most one rewarded
            // show.
            IsReady = false;
            var options = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Show("rewardedVideo", options);
        }
    }
    public void  ShowSkipVedioAd()
    {
        if (Advertisement.IsReady("skipvedio"))
        {
            var options = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Show("skipvedio", options);
        }
    }
    void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log("The ad was successfully shown.");
                AddFinished = true;
                break;
            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
                break;
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                break;
        }
    }
}
