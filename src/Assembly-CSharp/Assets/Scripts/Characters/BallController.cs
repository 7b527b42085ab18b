/*
 * Follows a ball's height each physics step to find where it turns from rising to falling and
 * back. It marks the ball dead once the latest peak and trough come within a threshold of each
 * other, or once it leaves the horizontal bounds. Peaks and troughs are also counted when they are
 * no higher, or no lower, than the previous ones.
 */
using UnityEngine;

public class BallController : MonoBehaviour
{
    public float leftBound;
    public float rightBound;
    public float ballFinishedThreshold;
    public bool IsAlive { get; set; }

    private bool _currDir;
    private bool _prevDir;
    private int _maxHeightRepeatCount;
    private int _minHeightRepeatCount;

    public int maxRepeatBounces = 5;

    private float maxBounceHeight = 5;
    private float minBounceHeight = -6;

    private float prevMaxBounceHeight = 5;
    private float prevMinBounceHeight = -6;

    private float currentHeight = 10;
    private float previousHeight = 20;

    void Start()
    {
        IsAlive = true;
    }

    void FixedUpdate()
    {
        currentHeight = gameObject.transform.position.y;

        if (_maxHeightRepeatCount >= maxRepeatBounces && _minHeightRepeatCount >= maxRepeatBounces)
        {
        }
        
        if (currentHeight > previousHeight)
        {
            _currDir = true;
        }
        else
        {
            _currDir = false;
        }

        // A fall after a rise marks a peak. The recorded height is the first sample after the top,
        // so it is slightly below the top. Equal heights count as falling.
        if (!_currDir && _prevDir)
        {
            maxBounceHeight = currentHeight;
                
            if(prevMaxBounceHeight >= maxBounceHeight)
            {
                _maxHeightRepeatCount++;
            }

            prevMaxBounceHeight = maxBounceHeight;
        }

        if (_currDir && !_prevDir)
        {
            minBounceHeight = currentHeight;

            if(prevMinBounceHeight <= minBounceHeight)
            {
                _minHeightRepeatCount++;
            }
            
            prevMinBounceHeight = minBounceHeight;
        }

        previousHeight = currentHeight;

        _prevDir = _currDir;

        //do we continue??
        if (maxBounceHeight - minBounceHeight <= ballFinishedThreshold)
        {
            // With a threshold of 0.5, a peak of 0.4 and a trough of 0.2 differ by 0.2, so the
            // ball stops. The starting 5 and -6 differ by 11.
            IsAlive = false;
        }

        if (gameObject.transform.position.x < leftBound || gameObject.transform.position.x > rightBound)
        {
            IsAlive = false;
        }
    }
}
