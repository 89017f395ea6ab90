namespace LE_LevelEditor.Core
{
    // Please try to keep the enums about twice as wide as high.

    public enum LE_EObjectEditMode
    {
        /// <summary>
        /// NO_EDIT is first, so it is the default value of an unset field.
        /// </summary>
        NO_EDIT,
        MOVE,
        ROTATE,
        SCALE,
        SMART
    }

    /// <summary>
    /// SELF is the default value, being first.
    /// </summary>
    public enum LE_EObjectEditSpace
    {
        SELF,
        WORLD
    }
}
