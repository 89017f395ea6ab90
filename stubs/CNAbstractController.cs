// Small working replacement of the touch-stick base class that CNTouchpad derives from, written
// from its callers in src/: it captures a finger that goes down in its touch zone and follows it.
using System;
using UnityEngine;

public abstract class CNAbstractController : MonoBehaviour
{
    int capturedFinger;

    /// <summary>The screen rectangle, in pixels, where a finger going down is captured.</summary>
    public Rect TouchZone;
    public Vector2 CurrentAxisValues { get; set; }
    public bool IsCurrentlyTweaking { get; set; }
    public event Action<Vector3> ControllerMovedEvent;
    public event Action FingerLiftedEvent;

    /// <summary>The camera this control sits under.</summary>
    public Camera ParentCamera
    {
        get
        {
            for (Transform t = transform; t != null; t = t.parent)
                if (t.GetComponent<Camera>())
                    return t.GetComponent<Camera>();
            return null;
        }
    }

    public float GetAxis(string axisName)
    {
        if (axisName == "Horizontal")
            return CurrentAxisValues.x;
        if (axisName == "Vertical")
            return CurrentAxisValues.y;
        return 0f;
    }

    /// <summary>Follows the captured finger; true while it is down, else resets once.</summary>
    protected bool TweakIfNeeded()
    {
        if (!IsCurrentlyTweaking)
            return false;
        foreach (Touch touch in Input.touches)
            if (touch.fingerId == capturedFinger && touch.phase != TouchPhase.Ended)
            {
                TweakControl(touch.position);
                return true;
            }
        ResetControlState();
        return false;
    }

    /// <summary>Captures a finger that has just gone down inside the touch zone.</summary>
    protected bool IsTouchCaptured(out Touch capturedTouch)
    {
        foreach (Touch touch in Input.touches)
            if (touch.phase == TouchPhase.Began && TouchZone.Contains(touch.position))
            {
                capturedFinger = touch.fingerId;
                IsCurrentlyTweaking = true;
                capturedTouch = touch;
                return true;
            }
        capturedTouch = new Touch();
        return false;
    }

    protected abstract void TweakControl(Vector2 touchPosition);

    protected virtual void ResetControlState()
    {
        IsCurrentlyTweaking = false;
        CurrentAxisValues = Vector2.zero;
        OnFingerLifted();
    }

    protected void OnControllerMoved(Vector3 input)
    {
        if (ControllerMovedEvent != null)
            ControllerMovedEvent(input);
    }

    protected void OnFingerLifted()
    {
        if (FingerLiftedEvent != null)
            FingerLiftedEvent();
    }
}
