/*
 * Makes a touchpad fling: after the finger lifts, the last drag vector keeps being reported,
 * shrinking by SpeedDecay each frame until it is negligible.
 */
using UnityEngine;

public class CNThrowableTouchpad : CNTouchpad {

    #region Properties

    [HideInInspector]
    [SerializeField]
    private float _speedDecay = 0.9f;
    public float SpeedDecay {
        get{
            return _speedDecay;
        }
        set{
            _speedDecay = value;
        }
    }

    #endregion

    #region Overriden methods

    protected override void ResetControlState() {
        IsCurrentlyTweaking = false;
        OnFingerLifted();
    }

    protected override void Update() {
        base.Update();
        // While the finger is down the drag itself reports the value; the fling starts at the lift.
        if (IsCurrentlyTweaking) {
            return;
        }

        // With the default 0.9, a unit vector's squared length after n frames is 0.81^n, which
        // first drops to 0.001 at frame 33; it then snaps to zero and reporting stops.
        if (CurrentAxisValues.sqrMagnitude <= 0.001f) {
            CurrentAxisValues = Vector2.zero;
        } else {
            CurrentAxisValues *= SpeedDecay;
            OnControllerMoved(CurrentAxisValues);
        }
    }

    #endregion

}
