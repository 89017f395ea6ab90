/*
 * A visibility trigger that is also handed new positions through Update.
 */
using UnityEngine;

namespace LS_LevelStreaming
{
    public interface LS_ITriggerByUpdatedPosition : LS_ITrigger
    {
        void Update( Vector3 p_newPosition );
    }
}
