/*
 * Animates a UILabel's number from a start value to an end value over several frames. It shows the
 * number either as a truncated integer or as a percentage. Init sets the range and display mode
 * and shows the start value. Play then runs a coroutine that updates the text each frame and calls
 * an optional callback when the end value is reached.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LabelIntegerLerper : MonoBehaviour
{
    /// <summary>
    /// Scales the elapsed time, so at 1 the animation lasts about one second and at 2 about half a
    /// second.
    /// </summary>
    [SerializeField] float _speed = 1;

    UILabel _targetLabel;
    GameObject _myGO;
    UnityEngine.Events.UnityAction _onFinishEvent;
    float _from = 0;
    float _to = 10;
    float _current;
    bool _isPercentage = false;

    public void Init(int from, int to)
    {
        if(_targetLabel == null)
        {
            _targetLabel = GetComponent<UILabel>();
            if (_targetLabel == null)
            {
                return;
            }
        }

        _from = from;
        _to = to;
        _targetLabel.text = _from.ToString();

        _isPercentage = false;
    }

    /// <summary>
    /// A float range is shown as a percentage, so 0.25 to 1 displays 25% rising to 100%.
    /// </summary>
    public void Init(float from, float to)
    {
        if (_targetLabel == null)
        {
            _targetLabel = GetComponent<UILabel>();
            if (_targetLabel == null)
            {
                return;
            }
        }

        _from = from;
        _to = to;
        _targetLabel.text = _from.ToString();

        _isPercentage = true;
    }

    public void Play(UnityEngine.Events.UnityAction onFinishCallBack = null)
    {
        if (_targetLabel == null)
        {
            _targetLabel = GetComponent<UILabel>();
            if (_targetLabel == null)
            {
                return;
            }
        }
        _onFinishEvent = onFinishCallBack;
        _current = _from;
        StartCoroutine(LerpCoroutine());
    }

    IEnumerator LerpCoroutine()
    {
        bool reverse = _from > _to;
        float moveTime = 0f;
        float currentCount = 0f;

        while(true)
        {
            yield return null;

            moveTime += Time.deltaTime * _speed;
            // Mathf.Lerp clamps moveTime to 1, so _current lands exactly on _to and one of the
            // exit checks below is met.
            _current = Mathf.Lerp(_from, _to, moveTime);


            if (_isPercentage)
            {
                currentCount = _current;
                _targetLabel.text = string.Format("{0}%", (currentCount * 100f).ToString("#"));
            }
            else
            {
                // Truncation keeps an int range exact: going from 0 to 10, a value of 9.7 shows 9,
                // and only the clamped 10 ends the loop.
                currentCount = (int) _current;
                _targetLabel.text = currentCount.ToString();
            }

            if (!reverse && currentCount >= _to)
            {
                break;
            }

            if (reverse && currentCount <= _to)
            {
                break;
            }
        }

        if (_onFinishEvent != null)
        {
            _onFinishEvent();
        }
    }
}
