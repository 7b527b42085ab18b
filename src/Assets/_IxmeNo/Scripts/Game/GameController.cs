/*
 * Runs one level: it loads the saved GameState, lines up the launch button and paddle with the
 * ball start, fills a pool of inactive balls sized by the ball count, clears the scene and has
 * LevelEditor load the current level, then counts its Target objects. Until the level ends, each
 * Update compares the targets hit, which IncrementTargetAcquiredCount reports, with that count,
 * and also checks whether every ball has been launched and lost. Either outcome shows the end
 * canvas, whose button handlers load scenes, spend coins through CoinCanvasController or award
 * treats. Events from LivesManager and CoinCanvasController keep the retry and skip buttons
 * current while that menu is open.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using UnityEngine.UI;

public class GameController : MonoBehaviour {
    public Canvas canvas;
    public Canvas canvasCompletedGame;
    /// <summary>
    /// One sprite holder per ball slot. Start touches indexes 3 and 4, and OnAddNewBall repaints
    /// indexes 0 to CurrentBalls - 1.
    /// </summary>
    public GameObject[] lives;
    public Sprite ballGrey;
    public Sprite ballFilled;
    public GameObject ball;
	public Vector2 ballStartPos;

    public int startLevel;
    public bool TestALevel;

    public bool isLevelEditor = false;

    
    public Button btnNextLevel;
    public Button btnRetryLevel;
    public Button btnSkipLevel;


    public Button btnPipe;
    public GameObject paddle;

    public Text txtSkips;
    public Text txtRetry;
    public GameObject panelEndMenu;

    public Text txtLives;
    public Text txtReplenishCountgdown;

    /// <summary>
    /// Set once the level is won or lost outside the level editor, so that CheckGameStatus stops
    /// running and cannot spend a life twice.
    /// </summary>
    bool _gameEnded = false;
    /// <summary>
    /// Makes sure CheckGameStatus awards at most one treat per level, even if it runs again.
    /// </summary>
    bool _hasWonTreat;
    /// <summary>
    /// Pre-built balls, all inactive until OnAddNewBall switches the next free one on.
    /// </summary>
    private GameObject[] _balls;
    CatPanelController _cpc;
    LevelEditor _levelEditor;
    LivesManager _livesManager;
    CanvasLivesController _livesController;
    CoinCanvasController _ccc;
    PanelCatsController _pcc;
    AnalyticsManager _analytics = new AnalyticsManager();
    GameState _gameState = new GameState();
    Animator anim;
    CatTreatManager _treats;
	
    /// <summary>
    /// Balls still left to launch in this level, starting at CurrentBalls. This is not
    /// _gameState.CurrentLives, the saved life count that is spent when a level is lost.
    /// </summary>
    private int _currentLives;
    int _targetCount;
    /// <summary>
    /// Targets hit so far. The level is won when this reaches _targetCount.
    /// </summary>
    int _currentTargetCount;
    
    string _currentLevelName;

    void Awake() {
        Application.targetFrameRate = 60;
    }
	// Use this for initialization
	void Start () {
        // Load must come first, because every later step reads the level, the ball count and the
        // costs from the shared settings it fills.
        _gameState.Load();
        if (!isLevelEditor) {
            GameObject panelCanvasFade = GameObject.FindGameObjectWithTag("CanvasFader");
            anim = panelCanvasFade.GetComponent<Animator>();
            // Both objects take their x from ballStartPos and keep their own y. The paddle sits
            // 0.25 units to the left of the ball.
            Vector3 btnNewBallPos = new Vector3(ballStartPos.x, btnPipe.transform.position.y, 0);
            Vector3 paddlePos = new Vector3(ballStartPos.x-0.25f, paddle.transform.position.y, 0);
            btnPipe.transform.position = btnNewBallPos;
            paddle.transform.position = paddlePos;
            canvasCompletedGame.gameObject.SetActive(false);
            _analytics.StartLevel(_gameState.CurrentLevel);
            _treats = new CatTreatManager(_gameState);
        }

        if (!isLevelEditor) {
            _cpc = GetComponent<CatPanelController>();
            GameObject objCatsController = GameObject.FindGameObjectWithTag("PanelCatsController");
            _pcc = objCatsController.GetComponent<PanelCatsController>();

            GameObject canvasLives = GameObject.Find("CanvasLives");
            _livesManager = canvasLives.GetComponent<LivesManager>();
            _livesManager.LivesIncremented += IncrementedLivesListener;
            _livesController = canvasLives.GetComponent<CanvasLivesController>();
            GameObject objCCC = GameObject.Find("CanvasCoins");
            _ccc = objCCC.GetComponent<CoinCanvasController>();
            _ccc.CoinsIncremented += OnCoinsIncremented;

            UpdateSkipsText();

            // Slots beyond the owned ball count are shown grey. With 3 balls, slots 3 and 4 are
            // grey; with 4, only slot 4.
            if (_gameState.CurrentBalls == 3) {
                SpriteRenderer sr = lives[3].GetComponent<SpriteRenderer>();
                sr.sprite = ballGrey;
                sr = lives[4].GetComponent<SpriteRenderer>();
                sr.sprite = ballGrey;
            }
            if (_gameState.CurrentBalls == 4) {
                SpriteRenderer sr = lives[4].GetComponent<SpriteRenderer>();
                sr.sprite = ballGrey;
            }
        }

        // Each ball is created once at the start position and left inactive, so later launches
        // only reactivate pooled objects.
        _balls = new GameObject[_gameState.CurrentBalls];
        for (int i = 0; i < _gameState.CurrentBalls; i++) {
            GameObject go = (GameObject)Instantiate(ball, new Vector3(ballStartPos.x, ballStartPos.y, 0f), Quaternion.identity);
            go.SetActive(false);
            _balls[i] = go;
        }
        _levelEditor = gameObject.GetComponent<LevelEditor>();
        // For testing, this overwrites the saved level with startLevel and persists it before the
        // level is loaded.
        if (TestALevel) {
            _gameState.CurrentLevel = startLevel;
            _gameState.Save();
        }
       


        // Tagged objects are cleared first, so the level that loads next starts from an empty
        // playfield.
        KillAll();
        if (!isLevelEditor) {
            _levelEditor.GameLoadLevel(_gameState.CurrentLevel.ToString());
        }
        // count initial targets in level...
        GameObject[] targets = GameObject.FindGameObjectsWithTag("Target");
        // Counted after the level loads. A level with no targets gives 0, and 0 hits already
        // equals 0, so it counts as won on the first Update.
        _targetCount = targets.Length;

        // The launch budget for this level is the owned ball count.
        _currentLives = _gameState.CurrentBalls;
        ShowGameOver(false);
	}
    void Update() {
        if (!_gameEnded) {
            CheckGameStatus();
        }
    }

    void UpdateLives() {
        _livesController.OnLivesIncremented();
    }

    public void KillAll() {
        KillAllObjects("BouncyBlock");
        KillAllObjects("Brick");
        KillAllObjects("BrittleBrick");
        KillAllObjects("Target");
    }
    private void KillAllObjects(string tagName) {
        GameObject[] objects = GameObject.FindGameObjectsWithTag(tagName);
        foreach (GameObject o in objects) {
            Destroy(o);
        }
    }

    /// <summary>
    /// A win is checked before a loss, so hitting the last target with the last ball counts as a
    /// win. In the level editor neither branch ends the game, so the check keeps running.
    /// </summary>
    private void CheckGameStatus() {
        if (_currentTargetCount == _targetCount) {
            if (!isLevelEditor) {
                btnNextLevel.gameObject.SetActive(true);
                btnRetryLevel.gameObject.SetActive(false);
                btnSkipLevel.gameObject.SetActive(false);

                if (!_hasWonTreat) {
                    _treats.WonTreat();
                    _hasWonTreat = true;
                }
                ShowGameOver(true);
                _gameEnded = true;
            }
        } else {
            // Losing needs two things: no balls left to launch, and no pooled ball whose
            // BallController still reports IsAlive.
            if (_currentLives == 0) {
                int liveCount = 0;
                foreach (GameObject w in _balls) {
                    BallController ballController = w.GetComponent<BallController>();
                    if (ballController.IsAlive) {
                        liveCount++;
                    }
                }

                if (liveCount == 0 && !isLevelEditor) {
                    btnNextLevel.gameObject.SetActive(false);
                    // One saved life is spent per lost level. The retry button only stays usable
                    // if a life remains after that.
                    _livesManager.DecrementLives();
                    UpdateLives();
                    if (_gameState.CurrentLives > 0) {
                        btnRetryLevel.gameObject.SetActive(true);
                    } else {
                        btnRetryLevel.enabled = false;
                        txtRetry.text = "You need lives";
                    }
                    _gameEnded = true;
                    ShowGameOver(true);
                }
            }
        }
        
    }

    /// <summary>
    /// Turns on the first inactive pooled ball and spends one launch. When the budget is 0, nothing
    /// happens.
    /// </summary>
    public void OnAddNewBall() {
        if (_currentLives > 0) {
            for (int i = 0; i < _gameState.CurrentBalls; i++) {
                if (!_balls[i].activeSelf) {
                    _balls[i].SetActive(true);
                    BallController bc = _balls[i].GetComponent<BallController>();
                    bc.IsAlive = true;
                    break;
                }
            }

            _currentLives--;


            // Repaints the slots to show what is left. With 3 balls and 2 left after this launch,
            // slots 0 and 1 are filled and slot 2 is grey.
            for (int i = 0; i < _gameState.CurrentBalls; i++) {
                if (i < _currentLives) {
                    SpriteRenderer sr = lives[i].GetComponent<SpriteRenderer>();
                    sr.sprite = ballFilled;
                } else {
                    SpriteRenderer sr = lives[i].GetComponent<SpriteRenderer>();
                    sr.sprite = ballGrey;
                }
            }
        }
    }

    public void IncrementTargetAcquiredCount() {
        _currentTargetCount++;
    }

    /// <summary>
    /// Called with false from Start to hide the end canvas, and with true when the level ends.
    /// </summary>
    void ShowGameOver(bool doShow) {
        canvas.gameObject.SetActive(doShow);
        if (doShow) {
            if (_hasWonTreat) {
                _pcc.OnAnimTrophy();
            }
            _cpc.OnEndGame();
            // The completed-game canvas only appears when the last level has actually been won.
            if (_gameState.CurrentLevel == _gameState.EndLevel && _hasWonTreat) {
                _analytics.GameCompleted();
                canvasCompletedGame.gameObject.SetActive(true);
            }
        }
        
    }
    /// <summary>
    /// Fires the same fader trigger that SkipDelay fires after its wait.
    /// </summary>
    public void OnLoadNextLevel() {
        anim.SetTrigger("GameOver");
    }

    public void OnRetryLevel() {
        SceneManager.LoadScene(2);
    }

    /// <summary>
    /// Buying a skip does everything a win does (treat, cat panel, trophy) but without
    /// ShowGameOver, then waits in SkipDelay before the fade.
    /// </summary>
    public void OnUse1Skip() {
        if (_ccc.CanBuySkip()) {
            _analytics.SkipLevel(_gameState.CurrentLevel);
            panelEndMenu.SetActive(false);
            _ccc.DoBuySkip();
            _treats.WonTreat();
            _cpc.OnEndGame();
            _pcc.OnAnimTrophy();
            StartCoroutine(SkipDelay());
        }
    }

    /// <summary>
    /// Waits 2.5 seconds of scaled time before triggering the fade.
    /// </summary>
    IEnumerator SkipDelay() {
        yield return new WaitForSeconds(2.5f);
        anim.SetTrigger("GameOver");
    }

    /// <summary>
    /// The skip button is shown only while CoinCanvasController reports that a skip is affordable.
    /// Its label shows SkipCoinsCost.
    /// </summary>
    private void UpdateSkipsText() {
        if (_ccc.CanBuySkip()) {
            btnSkipLevel.gameObject.SetActive(true);
            txtSkips.text = "Skip Level? \n      " + _gameState.SkipCoinsCost;
        } else {
            btnSkipLevel.gameObject.SetActive(false);
        }
    }
    void OnCoinsIncremented() {
        UpdateSkipsText();
    }
    /// <summary>
    /// When lives refill to exactly 1 on an unwon level, this restores the retry button and text
    /// that CheckGameStatus had disabled at 0 lives.
    /// </summary>
    void IncrementedLivesListener() {
        if (_gameState.CurrentLives > 0) {
            if (_gameState.CurrentLives == 1 && !_hasWonTreat) {
                btnRetryLevel.gameObject.SetActive(true);
                btnRetryLevel.enabled = true;
                txtRetry.text = "Retry Level";
            }
        } else {
            btnRetryLevel.gameObject.SetActive(false);
        }

    }
    public void OnRestartSave() {
        _gameState.CurrentLevel = 1;
        _gameState.Save();
        SceneManager.LoadScene(2);
    }

    /// <summary>
    /// Resets the level, owned cats and every treat count, then saves. Coins and the other settings
    /// keep their values.
    /// </summary>
    public void OnRestartErase() {
        _gameState.CurrentLevel = 1;
        _gameState.OwnedCats = new System.Collections.Generic.List<int>();
        foreach (CatTreats treat in _gameState.CatTreats) {
            treat.TreatCount = 0;
        }
        _gameState.Save();
        SceneManager.LoadScene(2);
    }

    public void OnMainMenu() {
        SceneManager.LoadScene(1);
    }
}
