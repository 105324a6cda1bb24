/*
 * Internal enumeration of three members: lineAvailable zero, managerInitialized one, activeMessage
 * two.
 */
using System; // Int32
using System.Collections; // IList
using System.Collections.Generic; // IList<Byte>

namespace MivaFen.Inspector {
    enum PartitionListContextEditor {
        lineAvailable,

        managerInitialized,

        activeMessage
    }
}
