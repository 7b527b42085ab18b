/*
 * Keeps a coin balance in a GameState loaded at Start and shows it in txtCurrentCoins as "x"
 * followed by the count. Purchase handlers subtract a cost only when the balance covers it, then
 * save and refresh the text. Handlers that add coins play the attached AudioSource, add the coins,
 * save, refresh and raise CoinsIncremented. Skips use two calls: CanBuySkip checks the balance and
 * DoBuySkip takes the coins.
 */
using UnityEngine;
using UnityEngine.UI;
using IxmeNo.Event;

public class CoinCanvasController : MonoBehaviour {
    public Text txtCurrentCoins;

    private AudioSource _audioSource;
    /// <summary>
    /// The object is created with the component, but its values come from Load in Start, so the
    /// handlers rely on Start having run.
    /// </summary>
    private GameState _gameState = new GameState();

    public event CoinsIncremented CoinsIncremented;
	// Use this for initialization
	void Start () {
        _audioSource = GetComponent<AudioSource>();
        _gameState.Load();
        UpdateText();
	}

    void Update() {
    }

    private void UpdateText() {
        txtCurrentCoins.text ="x"+ _gameState.CurrentCoins;
    }

    /// <summary>
    /// ////////////// Purchases
    /// </summary>
    public void OnBuy1Life() {
        // With 10 coins and a cost of 10, the purchase goes through and leaves 0. With 9 coins,
        // nothing changes.
        if (_gameState.CurrentCoins >= _gameState.LifeCoinsCost) {
            _gameState.CurrentCoins -= _gameState.LifeCoinsCost;
            _gameState.Save();
            UpdateText();
        }
    }
    public void OnBuyExtraBallSlot() {
        if (_gameState.CurrentCoins >= _gameState.BallSlotCoinsCost) {
            _gameState.CurrentCoins -= _gameState.BallSlotCoinsCost;
            _gameState.Save();
            UpdateText();
        }
    }
    public void OnBuyCoins1() {
        _audioSource.Play();
        _gameState.CurrentCoins += _gameState.BuyCoins1;
        _gameState.Save();
        UpdateText();
        OnCoinsIncremented();
    }
    public void OnBuyCoins2() {
        _audioSource.Play();
        _gameState.CurrentCoins += _gameState.BuyCoins2;
        _gameState.Save();
        UpdateText();
        OnCoinsIncremented();
    }
    public void OnBuyCoins3() {
        _audioSource.Play();
        _gameState.CurrentCoins += _gameState.BuyCoins3;
        _gameState.Save();
        UpdateText();
        OnCoinsIncremented();
    }
    public void OnRedeemCoins(int coins) {
        _audioSource.Play();
        _gameState.CurrentCoins += coins;
        _gameState.Save();
        UpdateText();
        OnCoinsIncremented();
    }

    //////Earnings
    public void OnEarnCoins() {
        _audioSource.Play();
        _gameState.CurrentCoins += _gameState.EarnCoins;
        _gameState.Save();
        UpdateText();
        OnCoinsIncremented();
    }
    public bool CanBuySkip() {
        if (_gameState.CurrentCoins >= _gameState.SkipCoinsCost) {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Takes the coins without checking the balance, so callers test CanBuySkip first. This method
    /// does not save the new balance.
    /// </summary>
    public void DoBuySkip() {
        _gameState.CurrentCoins -= _gameState.SkipCoinsCost;
        UpdateText();
    }
    private void OnCoinsIncremented() {
        // Skips the call when nothing is subscribed.
        if (CoinsIncremented != null) {
            CoinsIncremented();
        }
    }
}
