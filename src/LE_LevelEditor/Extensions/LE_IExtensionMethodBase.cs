namespace LE_LevelEditor.Extensions
{
    /// <summary>
    /// Base of all extension methods
    /// </summary>
    public interface LE_IExtensionMethodBase
    {
        /// <summary>
        /// Orders competing extension implementations.
        /// </summary>
        int Priority { get; }
    }
}
