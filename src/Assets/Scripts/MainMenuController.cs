/*
 * Serves both the splash scene and the main menu, switched by isSplash. On the splash it writes a
 * default saved state from inspector values when no save exists, loads it, then applies the
 * inspector's reset and test switches. On the menu it keeps the tutorial button's label in step
 * with the saved setting and loads other scenes by build index.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MainMenuController : MonoBehaviour {

	public bool forcePurchaserInitialised;
	public bool resetCosts;
	public bool resetCoins;
	public bool resetLevelto1;

	// required for actual game
	public int endLevel;
	public bool setTestLives;
	public bool setTestSkips;
	public bool setLivesSkipsToInitialValues;
	public bool setLastReplenishToNow;
	public int initialLives ;
	public int initialBalls ;
	public int initialSkips ;
	public int maxBalls ;
	public int maxSkips ;

	public int testLivesCount;
	public int testSkipsCount;
	public int testLevelToStart;
	public int lifeReplensihMinutes;

	public int initialCoins = 100;
	public int buyCoins1 = 10;
	public int buyCoins2 = 24;
	public int buyCoins3 = 40;
	public int earnCoins = 1;
	public int skipCoinsCost = 2;
	public int lifeCoinsCost = 15;
	public int ballSlotCoinsCost = 15;
	public int treatsTilCatUnlocked;

	// required for splash
	public bool isSplash;
	public Text txtEnableTutorial;
	public Text txtTest;

	GameState _gameState = new GameState();

	// Use this for initialization
	void Start () {
		// Purchaser readiness is cleared on every entry to this scene; the inspector flag can
		// force it on.
		PurchaserState.IsInitialised = false ;
		if (forcePurchaserInitialised) {
			PurchaserState.IsInitialised = true ;
		}

		if (!isSplash){
			UpdateTutorialText();
		}
		if (isSplash)
		{
			// First run: defaults are written before loading, so Load has a file to read.
			if (!_gameState.SaveFileExists ()) {
				ResetGameState ();
			} 
			_gameState.Load ();

			if (resetCosts) {
				ResetGameState ();
			}

			if (resetCoins){
				_gameState.CurrentCoins = initialCoins;
			}

			// The replenish span is taken from the inspector on every splash, not only on reset.
			_gameState.LifeReplenishTimeSpan = new System.TimeSpan (0, lifeReplensihMinutes, 0);
			_gameState.Save ();

			// Set after the Save above, so it is persisted only if a later switch saves again.
			if (setLastReplenishToNow == true){
				_gameState.LastLivesUpdate = System.DateTime.UtcNow;
			}

			// set the player to start from level 1
			if (resetLevelto1){
				_gameState.CurrentLevel = 1;
				_gameState.Save();
			}

			// sets the player to start from the test level
			if (testLevelToStart > 0) {
				// Like the timestamp, the test level is persisted only if a later switch saves.
				_gameState.CurrentLevel = testLevelToStart;
			}
			// overwrites the current lives count with a test value
			if (setTestLives) {
				_gameState.CurrentLives = testLivesCount;
				_gameState.Save ();
			}
			// overwrites the current skips count with the test value
			if (setTestSkips) {
				_gameState.CurrentSkips = testSkipsCount;
				_gameState.Save ();
			}
		}
	}

	/// <summary>
	/// Builds a fresh state from inspector values: level 1, no owned cats, zero treats for cats 1
	/// and 2, max lives equal to initial lives, coins at the initial amount and the tutorial on,
	/// then saves it.
	/// </summary>
	void ResetGameState(){

		_gameState.EndLevel = endLevel;
		_gameState.TreatTilCatUnlocked = treatsTilCatUnlocked;
		_gameState.OwnedCats = new List<int>();
		_gameState.CatTreats = new List<CatTreats>(){new CatTreats(){CatID =1,TreatCount = 0},new CatTreats(){CatID=2,TreatCount=0}};
		_gameState.CurrentLevel = 1;
		_gameState.CurrentBalls = initialBalls;
		_gameState.CurrentLives = initialLives;
		_gameState.CurrentSkips = initialSkips;
		_gameState.MaxBalls = maxBalls;
		_gameState.MaxSkips = maxSkips;
		_gameState.MaxLives = initialLives;
		_gameState.InitialCoins = initialCoins;
		_gameState.CurrentCoins = initialCoins;
		_gameState.BuyCoins1 = buyCoins1;
		_gameState.BuyCoins2 = buyCoins2;
		_gameState.BuyCoins3 = buyCoins3;
		_gameState.EarnCoins = earnCoins;
		_gameState.SkipCoinsCost = skipCoinsCost;
		_gameState.LifeCoinsCost = lifeCoinsCost;
		_gameState.BallSlotCoinsCost = ballSlotCoinsCost;
		_gameState.EnableTutorial = true;

		_gameState.Save ();
	}
	// Update is called once per frame
	void Update () {
			
	}

	/// <summary>
	/// Scene numbers follow the build settings order.
	/// </summary>
	public void OnStartGame(){
		SceneManager.LoadScene (2);
	}

	public void OnOpenMyCats(){
		SceneManager.LoadScene (3);
	}

	public void OnEnableTutorial(){

		_gameState.EnableTutorial = !_gameState.EnableTutorial;
		_gameState.Save ();
		UpdateTutorialText ();
	}


	public void OnPromo(){
		SceneManager.LoadScene (4);
	}

	/// <summary>
	/// The label names the action the button will take, so it reads "Disable" while the tutorial is
	/// on.
	/// </summary>
	void UpdateTutorialText(){
		if (_gameState.EnableTutorial) {
			txtEnableTutorial.text = "Disable Tutorial";
		} else {
			txtEnableTutorial.text = "Enable Tutorial";
		}
	}
}
