using System;

namespace LE_LevelEditor.Extensions
{
    /// <summary>
    /// Extension Method for loading any file source types like Steam Workshop
    /// </summary>
    public interface LE_IExtensionMethodLoad : LE_IExtensionMethodBase
    {
        /// <summary>
        /// Callback when the level has been loaded
        /// </summary>
        void Load ( object p_sender, Action<byte[][]> p_onLoadedCallback, bool p_isReload );
    }
}
