/*
 * Flags made of single bits from 8 upward, but 2048, 262144 and 524288 are skipped, so no member
 * uses those bits.
 */
using System;

namespace MivaFen.Inspector {
    [Flags]
    internal enum SymbolTreeAspectDesigner {
        firstContainer = 1,
        activeAddress,
        /// <summary>
        /// Implicit numbering makes activeAddress 2 and userDataDisposed 3, so userDataDisposed
        /// equals firstContainer | activeAddress rather than a bit of its own.
        /// </summary>
        userDataDisposed,
        currentNode = 8,
        addressSet = 16,
        queryHeader = 32,
        addressMap = 64,
        timer = 128,
        managerInstance = 256,
        previousContainer = 512,
        generatorCache = 1024,
        userDataID = 4096,
        handler = 8192,
        lockAvailable = 16384,
        lastColor = 32768,
        managerLength = 65536,
        valuesPosition = 131072,
        nameSet = 1048576,
        outputLength = 2097152,
    }
}
