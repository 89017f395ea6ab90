namespace UndoRedo
{
    /// <summary>
    /// Defines an undo redo command with all information to undo/redo a certain action.
    /// Commands are used as Memento Pattern (with CommandStackBase as Caretaker class).
    /// </summary>
    public interface UR_ICommand
    {
        /// <summary>
        /// Returns the amount of bytes stored in this undo redo command.
        /// Used for GUI byte counters in the editor.
        /// </summary>
        long GetStoredBytes();

        /// <summary>
        /// Executes the current action API-wise.
        /// E.g set Unity properties on obj.
        /// </summary>
        /// <returns>Returns true if action is performed, else false</returns>
        bool Execute();

        /// <summary>
        /// Rolls back the executed action API-wise.
        /// </summary>
        /// <returns>Returns true if action is rolled back, else false</returns>
        bool Rollback();

        /// <summary>
        /// Combines the next action command to the current command and removes the next command
        /// from the command list. Only respect the data that changed between the two commands.
        /// IMPORTANT: The transform change of the current command is from the state before the
        /// previous commands have executed and vice versa with the next command. This way we can
        /// make one command from e.g. 5 creation/transform commands without loosing history steps.
        /// E.g. when the object creation wasn't added to the command list and only place an object
        /// ten times is given it's like placing it again and rearrange the object ten times to last
        /// position.
        /// </summary>
        bool CombineWithNext( UR_ICommand p_nextCmd );
    }
}
