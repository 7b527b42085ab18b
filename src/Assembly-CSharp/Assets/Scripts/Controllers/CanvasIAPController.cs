/*
 * Drives the coin-shop panel. It fills each pack's label with the coin amount from the saved game
 * state and a fixed price, and opens and closes the panel. Each buy button is reported to
 * analytics and then forwarded to the Purchaser on the same object.
 */
using UnityEngine;
using UnityEngine.UI;

public class CanvasIAPController : MonoBehaviour
{
    public GameObject panelIAP;
    public Text txtBuyCoins1, txtBuyCoins2, txtBuyCoins3, txtWatchAd;
    public Text debugText;

    private Purchaser _purchaser;
    private GameState _gameState = new GameState();
    private AnalyticsManager _analytics = new AnalyticsManager();

    void Start()
    {
        _purchaser = GetComponent<Purchaser>();
        _gameState.Load();
        UpdateText();
    }

    void Update()
    {

    }

    private void UpdateText()
    {
        var argsCoin1 = "0.60";
        var argsCoin2 = "1.20";
        var argsCoin3 = "1.80";

        // Each label shows "x" and the amount, with the price on the next line. The amounts come
        // from the GameState loaded in Start.
        txtBuyCoins1.text = "x" + _gameState.BuyCoins1.ToString() + "\n£" + argsCoin1;
        txtBuyCoins2.text = "x" + _gameState.BuyCoins2.ToString() + "\n£" + argsCoin2;
        txtBuyCoins3.text = "x" + _gameState.BuyCoins3.ToString() + "\n£" + argsCoin3;
        txtWatchAd.text = "x" + _gameState.EarnCoins.ToString() + "\n";
    }

    public void OnOpenIAP()
    {
        panelIAP.SetActive(true);
    }

    public void OnCloseIAP()
    {
        debugText.text = string.Empty;
        panelIAP.SetActive(false);
    }

    public void OnBuyCoins1()
    {
        // Analytics is told before the purchase call, so the button press is recorded whatever the
        // purchase then does.
        _analytics.BuyCoins(_gameState.BuyCoins1);
        _purchaser.BuyCoins1();
    }

    public void OnBuyCoins2()
    {
        _analytics.BuyCoins(_gameState.BuyCoins2);
        _purchaser.BuyCoins2();
    }

    public void OnBuyCoins3()
    {
        _analytics.BuyCoins(_gameState.BuyCoins3);
        _purchaser.BuyCoins3();
    }
}
