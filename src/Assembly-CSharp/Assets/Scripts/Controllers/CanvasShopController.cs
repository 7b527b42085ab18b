/*
 * Runs the in-game shop: it opens and closes the shop panel, sells lives and extra ball slots for
 * coins, and shows the buy-ball button only while a slot can be bought. Start reads the saved game
 * state and finds the lives and coin canvases by name, so the purchase handlers depend on it
 * having run first. Each purchase checks the coin balance in the game state, logs an analytics
 * event, then hands the change to the lives manager or coin canvas. When the coin canvas raises
 * CoinsIncremented, the buy-ball button is shown again if a slot has become affordable.
 */
using UnityEngine;
using UnityEngine.UI;

public class CanvasShopController : MonoBehaviour {

    public GameObject panelShop;
    public Button btnBuyLife, btnBuyBall;
    public Text txtBuyLife, txtBuyBall;

    private LivesManager _livesManager;
    private CoinCanvasController _ccc;
    private GameState _gameState = new GameState();
    private AnalyticsManager _analytics = new AnalyticsManager();
	
    void Start()
    {
        _gameState.Load();

        // The ball button starts hidden when every slot is filled or coins fall short, e.g. with
        // CurrentBalls 3 and MaxBalls 3 it is hidden whatever the balance.
        if (_gameState.CurrentBalls == _gameState.MaxBalls ||
            _gameState.CurrentCoins < _gameState.BallSlotCoinsCost)
        {
            btnBuyBall.gameObject.SetActive(false);
        }

        var canvasLives = GameObject.Find("CanvasLives");
        _livesManager = canvasLives.GetComponent<LivesManager>();

        var canvasCoins = GameObject.Find("CanvasCoins");
        _ccc = canvasCoins.GetComponent<CoinCanvasController>();

        // Lets the ball button come back after coins are earned, since purchases and the initial
        // check only ever hide it.
        _ccc.CoinsIncremented += OnCanBuyBalls;

        UpdateCosts();
    }

    private void UpdateCosts()
    {
        // Appends the cost on a new line to the label text set in the scene, so each call adds
        // another line.
        txtBuyBall.text += "\n" + _gameState.BallSlotCoinsCost;
        txtBuyLife.text += "\n" + _gameState.LifeCoinsCost;   
    }

	void Update () 
    {
        // This only switches the Button component on; whether the ball button is visible is
        // controlled separately through SetActive.
        if(_gameState.CurrentLives < _gameState.MaxLives)
        {
            btnBuyLife.enabled = true;
        }

        if (_gameState.CurrentBalls < _gameState.MaxBalls)
        {
            btnBuyBall.enabled = true;
        }
	}

    public void OnOpenShop()
    {
        _analytics.OpenShop();

        panelShop.SetActive(true);
    }

    public void OnCloseShop()
    {
        panelShop.SetActive(false);
    }

    public void OnBuy1Life()
    {
        // The cost check uses the game state's coin count; the coin canvas is told of the purchase
        // only after the life has been added.
        if (_gameState.CurrentCoins >= _gameState.LifeCoinsCost)
        {
            _analytics.BuyLife();

            _livesManager.IncrementLives(1);
            _ccc.OnBuy1Life();
        }
    }

    public void OnBuyExtraBallSlot()
    {
        if(_gameState.CurrentCoins >= _gameState.BallSlotCoinsCost &&
            _gameState.CurrentBalls < _gameState.MaxBalls)
        {
            _analytics.BuyBall();

            _gameState.CurrentBalls ++;
            _ccc.OnBuyExtraBallSlot();
            
            // Rechecked after the purchase so the button hides as soon as the last slot is bought
            // or the remaining coins no longer cover another slot.
            if(_gameState.CurrentBalls == _gameState.MaxBalls ||
            _gameState.CurrentCoins < _gameState.BallSlotCoinsCost)
            {
                btnBuyBall.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Handler for CoinsIncremented, subscribed in Start.
    /// </summary>
    private void OnCanBuyBalls()
    {
        if(_gameState.CurrentBalls < _gameState.MaxBalls &&
            _gameState.CurrentCoins >= _gameState.BallSlotCoinsCost)
        {
            btnBuyBall.gameObject.SetActive(true);
        }
    }
}
