/*
 * Contract for anything that can report whether it is currently visible.
 */
using UnityEngine;

namespace LS_LevelStreaming
{
    public interface LS_ITrigger
    {
        bool IsVisible();
    }
}
