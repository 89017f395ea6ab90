using UnityEngine;

namespace LE_LevelEditor.LEInput
{
    /// <summary>
    /// Handling raw input for LE_CameraManager and touch gesture recognition.
    /// </summary>
    public interface LE_IInputHandler
    {
        /// <summary>
        /// Sets cursor position when level editor core updates.
        /// </summary>
        void SetCursorPosition( Vector3 p_cursorScreenCoords );

        /// <summary>
        /// Sets whether a cursor action is performed e.g. place an object.
        /// </summary>
        void SetIsCursorAction( bool p_isCursorAction );

        /// <summary>
        /// LE_CameraManager moving camera on x,z-axe.
        /// </summary>
        /// <param name="p_fromScreenCoords">cursor position of last frame</param>
        /// <param name="p_toScreenCoords">cursor position of current frame</param>
        void MoveCamera( Vector3 p_fromScreenCoords, Vector3 p_toScreenCoords );

        /// <summary>
        /// LE_CameraManager rotating camera.
        /// </summary>
        /// <param name="p_fromScreenCoords">cursor position of last frame</param>
        /// <param name="p_toScreenCoords">cursor position of current frame</param>
        void RotateCamera( Vector3 p_fromScreenCoords, Vector3 p_toScreenCoords );

        /// <summary>
        /// LE_CameraManager rotating camera around the point the camera looks at.
        /// </summary>
        /// <param name="p_fromScreenCoords">cursor position of last frame</param>
        /// <param name="p_toScreenCoords">cursor position of current frame</param>
        void RotateCameraAroundPivot( Vector3 p_fromScreenCoords, Vector3 p_toScreenCoords );
    }
}
