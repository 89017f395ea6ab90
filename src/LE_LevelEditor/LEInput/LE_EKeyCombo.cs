/*
 * Key combinations as bit flags with values 1, 2, 4 and 8, so several can be OR-ed into one value.
 */
using System;

namespace LE_LevelEditor.LEInput
{
    [Flags]
    public enum LE_EKeyCombo
    {
        FOCUS = 1,
        DUPLICATE = 2,
        UNDO = 4,
        REDO = 8,
    }
}
