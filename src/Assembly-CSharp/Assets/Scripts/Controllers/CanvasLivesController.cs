/*
 * Shows the current life count and a countdown to the next life. The count refreshes when the
 * LivesManager raises its increment event or reports regained focus. The countdown refreshes once
 * a second through an IntervalTimer that Update must drive by hand.
 */
using UnityEngine;
using UnityEngine.UI;
using JLabs.Utilities;

public class CanvasLivesController : MonoBehaviour
{
    public Text txtLivesCount, txtLivesReplenishCountdown;

    private IntervalTimer _timer;
    private LivesManager _livesManager;
    private GameState _gameState = new GameState();

    void Start()
    {
        _gameState.Load();

        _livesManager = GetComponent<LivesManager>();
        _livesManager.LivesIncremented += OnLivesIncremented;

        _timer = new IntervalTimer(1); //1 seconds
        _timer.IntervalReached += OnUpdateCountDown;

        txtLivesCount.text = "x" + _gameState.CurrentLives.ToString();
    }

    void Update()
    {
        if (_timer != null)
        {
            _timer.Update();
        } 

        if(_livesManager.HasGainedFocus)
        {
            UpdateLivesText();
        }
    }

    public void OnLivesIncremented()
    {
        UpdateLivesText();
    }

    private void OnUpdateCountDown()
    {
        var span = _livesManager.GetTimeToNextLifeReplenish();

        // A span of 2 minutes 5 seconds shows as 02:05. Whole hours are not shown.
        txtLivesReplenishCountdown.text = string.Format("{0}:{1}", span.Minutes.ToString("00"), span.Seconds.ToString("00"));
    }

    public void UpdateLivesText()
    {
        txtLivesCount.text = "x" + _gameState.CurrentLives.ToString();
    }
}
