// Stand-in for the level editor that hosts the level-editor scene (a host program, not rebuilt
// here): where the scripts choose the level database, and the save that collects metadata.
using System;
using System.Collections.Generic;

namespace LE_LevelEditor.Extensions
{
    /// <summary>The Steam Workshop level list; the Workshop can't be reached from here.</summary>
    public class LE_LevelDatabase_SteamWorkshop
    {
    }

    public class LE_FileSelection
    {
        /// <summary>The level database that load and save use.</summary>
        public object LevelDB;
    }

    public static class LE_ExtensionInterface
    {
        public static readonly LE_FileSelection FileSelectionInstance = new LE_FileSelection();
    }
}

namespace LE_LevelEditor.Events
{
    public class LE_CollectMetaDataEvent : EventArgs
    {
        public Dictionary<string, string> LevelMetaData { get; private set; }

        public LE_CollectMetaDataEvent(Dictionary<string, string> levelMetaData)
        {
            LevelMetaData = levelMetaData;
        }
    }

    public static class LE_EventInterface
    {
        public static event EventHandler<LE_CollectMetaDataEvent> OnCollectMetaDataBeforeSave;

        /// <summary>The editor's save: the handlers fill the level's metadata, which is returned.</summary>
        public static Dictionary<string, string> SaveLevel(Dictionary<string, string> levelMetaData)
        {
            LE_CollectMetaDataEvent args = new LE_CollectMetaDataEvent(levelMetaData);
            if (OnCollectMetaDataBeforeSave != null)
                OnCollectMetaDataBeforeSave(null, args);
            return args.LevelMetaData;
        }
    }
}
