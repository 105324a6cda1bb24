/*
 * Declares a set of bit flags, each member a single power of two from 1 up to 67108864;
 * addressToken and userDataID carry the same value, so they compare equal and cannot be told
 * apart.
 */
using System;

namespace MivaFen.Wpf
{
    [Flags]
    internal enum ContextInvoker
    {
        uriInitialized = 1,
        generatorDisposed = 2,
        childVersion = 4,
        previousCaption = 16384,
        activeSession = 32768,
        variableID = 65536,
        addressToken = 33554432,
        fontPosition = 4096,
        categoryHandle = 8192,
        sessionInitialized = 1048576,
        currentNames = 4194304,
        lastColor = 8388608,
        idCollection = 16777216,
        userDataID = 33554432,
        wrapperCollection = 131072,
        log = 262144,
        nodeCount = 524288,
        reasonCount = 2097152,
        nameAvailable = 67108864,
    }
}
