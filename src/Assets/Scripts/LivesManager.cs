/*
 * Tracks the player's lives and refills them one at a time over real elapsed time, up to a stored
 * maximum. On start, and when the app regains focus after losing it, it loads saved state and adds
 * the lives earned while away. While running, a one-second interval timer counts down to the next
 * life. Every change to the count or the last-update timestamp is written back through the shared
 * saved game state, and listeners are told through an event when lives go up.
 */
using UnityEngine;
using IxmeNo.Event;
using JLabs.Utilities;

public class LivesManager : MonoBehaviour 
{
	public bool isLivesTest;
	public event LivesIncremented LivesIncremented;
	public bool HasGainedFocus { get; set; }
	private bool HasLostFocus;
	public int testCurrentLives;

	private int _maxLives;
	private int _currentLives;

	/// <summary>
	/// Advanced only from Update; its IntervalReached event runs the per-tick countdown in
	/// OnProcessLivesReplenishTimer.
	/// </summary>
	private IntervalTimer            _timer             = new IntervalTimer(1f);
	private GameState                _gameState;

	private System.TimeSpan          _lifeReplenishTimeSpan ;
	private System.TimeSpan          _timeToReplenish = new System.TimeSpan(0,0,0);
	private System.TimeSpan          _initialTimeToReplenish = new System.TimeSpan(0,0,0);
	/// <summary>
	/// Amount taken off the countdown on each timer tick.
	/// </summary>
	private System.TimeSpan          _livesRefreshInterval = new System.TimeSpan(0,0,1);
	private System.DateTime          _lastLivesUpdate;
	private System.DateTime          _targetTime;

	AudioSource _audioSource;

	void Start () 
	{
		_audioSource = GetComponent<AudioSource> ();
		HasGainedFocus = false;
		_timer.IntervalReached+=OnProcessLivesReplenishTimer;
		_gameState = new GameState ();
		LoadLivesSettings ();

		// The test count replaces the loaded count before the catch-up runs, so it is still topped
		// up for time away.
		if (isLivesTest) {
			_currentLives = testCurrentLives;
		}

		CalculateAutoLives ();
	}

	void CalculateAutoLives(){
		// this method will calculate the amount of lives that deserved based on the
		// lives game setting and the last update of the life replenish time
		_timeToReplenish = new System.TimeSpan (0, 0, 0);
		// Each full replenish span since the last update earns one life. Example: last update 25
		// minutes ago, a 10-minute span and room below max gives two lives, moves the last update
		// forward 20 minutes and leaves 5 minutes on the countdown.
		_targetTime = _lastLivesUpdate.AddMinutes (_gameState.LifeReplenishTimeSpan.TotalMinutes);
		while (_targetTime < System.DateTime.UtcNow){
			if (_currentLives >= _gameState.MaxLives) {
				break; // break if the lives are at max otherwise it will end up in infinite loop
			} else {
				_currentLives ++;
				_lastLivesUpdate = _targetTime;
                _targetTime = _targetTime.AddMinutes (_lifeReplenishTimeSpan.TotalMinutes);
				SaveLivesSettings ();
			}
		}
		// At max the countdown is zeroed and the timestamp moved to now, so time spent full is
		// never later counted as earned lives.
		if (_currentLives < _gameState.MaxLives) {
			// add next timespan if lives is less than max
			_timeToReplenish = _targetTime - System.DateTime.UtcNow;
		} else {
			_timeToReplenish = _initialTimeToReplenish;
			_lastLivesUpdate = System.DateTime.UtcNow;
			SaveLivesSettings ();
		}
	}

	void Update () {
		_timer.Update ();
	}

	void SetLastLivesUpdateTime(){
		_lastLivesUpdate = System.DateTime.UtcNow ;
		SaveLivesSettings ();
	}

	public void LoadLivesSettings(){
		_gameState.Load ();
		_currentLives = _gameState.CurrentLives;
		_lifeReplenishTimeSpan = _gameState.LifeReplenishTimeSpan ;
		_lastLivesUpdate = _gameState.LastLivesUpdate ;
		_maxLives = _gameState.MaxLives;
	}

	/// <summary>
	/// Copies the cached max, count and timestamp into the shared state and persists it; each
	/// mutating method calls this after its change.
	/// </summary>
	public void SaveLivesSettings(){
		_gameState.MaxLives = _maxLives;
        _gameState.CurrentLives = _currentLives;
        _gameState.LastLivesUpdate = _lastLivesUpdate;
        _gameState.Save ();
	}


	void StartCountdown(){
		_timeToReplenish = _lifeReplenishTimeSpan ;
	}

	void ResetCountDown(){
		_timeToReplenish = _initialTimeToReplenish;
	}

	/// <summary>
	/// The count is not clamped to the maximum here, so adding several lives can take it past max;
	/// reaching or passing max zeroes the countdown.
	/// </summary>
	public void IncrementLives(int livesCount){
		_audioSource.Play ();
		_lastLivesUpdate = System.DateTime.UtcNow ;
		_currentLives += livesCount;
		if (_currentLives >= _maxLives) {
			ResetCountDown ();
		}
        SaveLivesSettings ();
		OnLivesIncremented ();
	}

	public void DecrementLives(){
        // Compares the saved count, not the cached one: if lives were full, the countdown restarts
        // from now with a full span. The count stops at zero.
        if (_gameState.CurrentLives == _gameState.MaxLives)
        {
            _lastLivesUpdate = System.DateTime.UtcNow;
            StartCountdown();
        }
		_currentLives--;
        if (_currentLives < 0)
        {
            _currentLives = 0;
        }
        SaveLivesSettings ();
	}

	public System.TimeSpan GetTimeToNextLifeReplenish(){
		return _timeToReplenish;
	}

	/// <summary>
	/// Runs only while below max. When the countdown reaches zero a life is added, and the
	/// countdown restarts with a full span, or zero if now full.
	/// </summary>
	void OnProcessLivesReplenishTimer(){
		if (_currentLives < _maxLives){
			_timeToReplenish = _timeToReplenish.Add (-_livesRefreshInterval);
			// when countdown reaches 0, increment lives and reset the countdown
			if (_timeToReplenish.TotalMinutes <= 0) {
				IncrementLives (1);
				if (_currentLives == _maxLives){
					_timeToReplenish = _initialTimeToReplenish;
				} else {
					_timeToReplenish = _lifeReplenishTimeSpan;
				}
				OnLivesIncremented ();
			}
		}

	}

	void OnLivesIncremented(){
		if (LivesIncremented != null) {
		// invoke event lives incremented
		LivesIncremented();
		}
	}

	public bool HasLivesLeft()
	{
		if (_currentLives <= 0) {
			return false;
		} else {
			return true;
		}
	}

	/// <summary>
	/// The first focus gained before any loss changes nothing, so startup does not repeat the
	/// catch-up done in Start.
	/// </summary>
	void OnApplicationFocus(bool focusStatus)
	{
		if (focusStatus)
		{
			if (HasLostFocus){
				CalculateAutoLives ();
				HasGainedFocus = true;
			}
		}
		else
		{
			HasLostFocus = true;
		}
	}
}
