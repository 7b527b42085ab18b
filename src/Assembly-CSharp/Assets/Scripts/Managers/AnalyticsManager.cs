/*
 * Sends custom events to Unity Analytics and posts some actions to the game's web service. Each
 * public method clears one shared dictionary, adds its parameters, and calls SendAnalyticData,
 * which sends the event under the enum member's name and logs the result. Because of the clearing,
 * parameters from one event never carry into the next. PostAction is static and builds its form
 * for a mobile device through WebServices.
 */
using System.Collections.Generic;
using JLabs.Enum;
using JLabs.Web;
using UnityEngine.Analytics;
using UnityEngine;


public class AnalyticsManager
{
    /// <summary>
    /// Reused by every event; each method clears it before adding its parameters.
    /// </summary>
    private Dictionary<string, object> _dic = new Dictionary<string, object>();

    public void OnSplashScreenEntered()
    {
        PostAction(EPostAction.AnalyticsSplashScreen, string.Empty);
    }

    public void StartLevel(int level)
    {
        // Clearing first matters because Add throws if a "level" key from an earlier call were
        // still present.
        _dic.Clear();
        _dic.Add("level", level);

        SendAnalyticData(AnalyticsEvents.StartLevel);

        // Start of a level is both sent to Unity Analytics and posted to the server, with the
        // level as text.
        PostAction(EPostAction.AnalyticsGameStart, level.ToString());
    }

    public void OpenShop()
    {
        _dic.Clear();
        SendAnalyticData(AnalyticsEvents.OpenShop);
    }

    public void WatchAd()
    {
        _dic.Clear();
        SendAnalyticData(AnalyticsEvents.WatchAd);
    }

    public void BuyCoins(int coins)
    {
        _dic.Clear();
        _dic.Add("coins", coins);

        SendAnalyticData(AnalyticsEvents.BuyCoins);
    }

    public void CatUnlocked(int catID)
    {
        _dic.Clear();
        _dic.Add("catID", catID);

        SendAnalyticData(AnalyticsEvents.Catunlocked);
    }

    public void GameCompleted()
    {
        _dic.Clear();

        SendAnalyticData(AnalyticsEvents.GameCompleted);
    }

    public void SkipLevel(int level)
    {
        _dic.Clear();
        _dic.Add("level", level);

        SendAnalyticData(AnalyticsEvents.SkipLevel);
    }

    public void BuyLife()
    {
        _dic.Clear();

        SendAnalyticData(AnalyticsEvents.BuyLife);
    }

    public void BuyBall()
    {
        _dic.Clear();

        SendAnalyticData(AnalyticsEvents.BuyBall);
    }

    public void RedeemCode(string code)
    {
        _dic.Clear();

        _dic.Add("code", code);

        SendAnalyticData(AnalyticsEvents.RedeemCode);
    }

    private void SendAnalyticData(AnalyticsEvents ae)
    {
        // The enum member name becomes the event name, e.g. AnalyticsEvents.StartLevel sends
        // "StartLevel".
        var key = ae.ToString();
        var result = Analytics.CustomEvent(key, _dic);

        if (result == AnalyticsResult.TooManyRequests)
        {

        }

        if (result == AnalyticsResult.InvalidData)
        {
            
        }

        // Every result is logged, including success.
        Debug.Log(result.ToString());
    }

    /// <summary>
    /// Static so callers can post without an instance; the splash screen posts with empty data.
    /// </summary>
    public static void PostAction(EPostAction action, string data)
    {
        var form = JLabs.Web.WebServices.CreatePostData(DeviceType.Mobile, action, data);
        var ws = new WebServices();
        ws.PostDataToServer(form);
    }
}
