/*
 * Shows a Unity Ads rewarded video and credits coins when it is watched to the end. OnEarnCoins
 * starts ShowAd if the "rewardedVideo" placement is ready, otherwise it starts a connectivity
 * check that reports its status in txtDebug. ShowAd shows the video with HandleShowResult as its
 * callback, and on a finished view that callback logs analytics and tells the coin canvas found in
 * Start.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using System;

public class AdManager : MonoBehaviour {

    public bool testMode;
    public Text txtDebug;

    /// <summary>
    /// Set only by checkInternetConnection once a request succeeds, which ends its retry loop.
    /// </summary>
    private bool unityAdsInitialized;
    private AnalyticsManager _analytics = new AnalyticsManager();
    private int _count = 1;

    private CoinCanvasController _ccc;

    void Start()
    {
        GameObject coins = GameObject.Find("CanvasCoins");
        _ccc = coins.GetComponent<CoinCanvasController>();
    }

    public void OnEarnCoins()
    {
        if (!Advertisement.IsReady("rewardedVideo"))
        {
            StartCoroutine(checkInternetConnection());
        }
        else
        {
            StartCoroutine(ShowAd());
        }
    }

    IEnumerator ShowAd()
    {
        txtDebug.text = "Loading...";

        // Yields once per frame, so the coroutine keeps waiting for as long as the placement stays
        // unready.
        while (!Advertisement.IsReady("rewardedVideo"))
        {
            yield return null;  
        }

        try
        {
            var options = new ShowOptions { resultCallback = HandleShowResult };

            if (Advertisement.IsReady("rewardedVideo"))
            {
                try
                {
                    _count++;

                    Advertisement.Show("rewardedVideo", options);
                }
                catch(Exception)
                {
                }

            }
        }
        catch(Exception)
        {
        }
    }
     
    void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            // Only a finished view earns coins; skipped views are only logged.
            case ShowResult.Finished:

                _analytics.WatchAd();
                _ccc.OnEarnCoins();
                txtDebug.text = "Coins Awarded! :)";
                Debug.Log("Video completed. User rewarded coins.");
                break;
            case ShowResult.Skipped:
                
                Debug.LogWarning("Video was skipped.");
                break;
            case ShowResult.Failed:
                txtDebug.text = "Video failed to show";
                
                Debug.LogError("Video failed to show.");
                break;
        }
    }

    public IEnumerator checkInternetConnection()
    {
        var timeCheck = 2f;

        while (!unityAdsInitialized)
        {
            // Connectivity is judged by whether this request completes without an error.
            WWW www = new WWW("http://google.com");
            float timer = Time.fixedTime;

            yield return www;

            if (www.error == null)
            {
                unityAdsInitialized = true;
                // The connection is only reported here; showing an ad still goes through
                // OnEarnCoins.
                txtDebug.text = "Connected! : Restart Game to watch Ads";
                break;
            }

            float t = Time.fixedTime - timer;
            // Keeps attempts at least two seconds apart, e.g. a failure after 0.5 s waits 1.5 s
            // more; a failure after more than two seconds retries at once without updating the
            // message.
            if (t < timeCheck)
            {
                txtDebug.text = "No Internet Connection, please connect to Internet.";
                yield return new WaitForSeconds(timeCheck - t);
            }
        }
    }
}
