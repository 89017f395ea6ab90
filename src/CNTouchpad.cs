/*
 * Turns a drag into movement: each touch point is projected to world space through the parent
 * camera, and its offset from the previous point becomes the axis value, scaled to unit length
 * while IsAlwaysNormalized is on.
 */
using UnityEngine;

public class CNTouchpad : CNAbstractController {

    #region Properties

    [HideInInspector]
    [SerializeField]
    private bool _isAlwaysNormalized = true;
    public bool IsAlwaysNormalized {
        get{
            return _isAlwaysNormalized;
        }
        set{
            _isAlwaysNormalized = value;
        }
    }
    public Vector3 PreviousPosition { get; set; }

    #endregion

    #region Overriden methods

    protected virtual void Update() {
        if (TweakIfNeeded()){
            return;
        }

        Touch touch;

        // On the frame a touch is captured this seeds PreviousPosition, so the first TweakControl
        // offset starts where the finger landed.
        if (IsTouchCaptured(out touch)){
            PreviousPosition = ParentCamera.ScreenToWorldPoint(touch.position);
        }
    }

    protected override void TweakControl(Vector2 touchPosition) {
        Vector3 worldPoint = ParentCamera.ScreenToWorldPoint(touchPosition);
        Vector3 directionVector = (worldPoint - PreviousPosition);
        if (IsAlwaysNormalized){
            directionVector.Normalize();
        }
        CurrentAxisValues = directionVector;
        OnControllerMoved(directionVector);
        PreviousPosition = worldPoint;
    }

    #endregion
}
