/*
 * Rotates its object while the left mouse button is dragged. Nothing happens when the static flag
 * is off or when the shop or card machine state is active.
 */
using UnityEngine;

public class SC_ObjectRotator : MonoBehaviour
{
    public static bool enabled = true;

    private float _sensitivity;
    private Vector3 _mouseReference;
    private Vector3 _mouseOffset;
    private Vector3 _rotation;
    private bool _isRotating;

    // Use this for initialization
    void Start()
    {
        _sensitivity = 0.2f;
        _rotation = Vector3.zero;
    }

    // Update is called once per frame
    void Update()
    {

        if (!enabled || StateManager.Compare(State.Shop) || StateManager.Compare(State.CardMachine))
            return;

        if (Input.GetMouseButtonDown(0) && !_isRotating)
        {
            _isRotating = true;
            _mouseReference = Input.mousePosition;
        }
        if (Input.GetMouseButtonUp(0))
            _isRotating = false;

        if (_isRotating)
        {
            // The offset is per frame because the reference is reset below. For example, a
            // 10-pixel upward move adds 2 degrees of yaw and -0.2 degrees of pitch.
            _mouseOffset = (Input.mousePosition - _mouseReference);
            _rotation.y = (_mouseOffset.x + _mouseOffset.y) * _sensitivity;
            _rotation.x = -_mouseOffset.y * _sensitivity * 0.1f;
            transform.eulerAngles += _rotation;
            _mouseReference = Input.mousePosition;
        }
    }
}
