/*
 * Two enums with hand-picked values: StreamScope mixes plain numbers with shifts, and DriveStack
 * counts 0–2, doubles, then ends at Int32.MaxValue.
 */
using System;
namespace MivaFen.Inspector {
    enum StreamScope {
        logID = 9,
        firstContainer = 12,
        nodeInstance = 1 << 12,
        valuesID = 1 << 8,
        /// <summary>
        /// Shift binds tighter than OR, so this is 256 | 1 = 257.
        /// </summary>
        windowList = 1 << 8 | 1,
        idCache = 1 << 8 | 1 << 1,
        lineEnabled = 1 << 12 | 1,
    }


    enum DriveStack {
        logID,
        firstContainer,
        nodeInstance,
        valuesID = 1 << 2,
        windowList = 1 << 2 << 1,
        idCache = 1 << 2 << 2,
        lineEnabled = Int32.MaxValue,
    }
}
