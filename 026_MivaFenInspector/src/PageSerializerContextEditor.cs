/*
 * Public enumeration pinned to start at -1, so each later member counts up by one and
 * activeManager is five.
 */
using System; // NotSupportedException, ArgumentOutOfRangeException, IntPtr
using System.Collections.Generic; // Enumerator

namespace MivaFen.Inspector {
    public enum PageSerializerContextEditor {
        lineAvailable = -1,

        managerInitialized,

        activeMessage,

        lastPropStore,

        childVariable,

        messageCollection,

        activeManager
    }
}
