namespace LE_LevelEditor.Extensions
{
    /// <summary>
    /// Extension Method for saving any file target types, Steam Workshop etc
    /// </summary>
    public interface LE_IExtensionMethodSave : LE_IExtensionMethodBase
    {
        /// <summary>
        /// Callback for when the level should be saved
        /// </summary>
        void Save (
            object p_sender, byte[] p_levelData, byte[] p_levelMeta, int p_removedDuplicatesCount );
    }
}
