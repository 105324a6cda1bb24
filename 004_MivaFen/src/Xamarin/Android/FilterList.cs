/*
 * Declares internal integer enumerations that hold no state and call nothing. Several reuse the
 * same member names with different numbers, so a name means nothing without its enum type. Values
 * matter only where other code casts, compares or stores them.
 */
using System;

namespace MivaFen.Xamarin.Android
{
    internal enum ActionStack : int
    {
        rootSyncObject = 0,
        childReason = 1,
        uriLength = 2,
        timerList = 3,
        colorToken = 4,
    }

    internal enum ProjectType : int
    {
        rootSyncObject = 0,
        childReason = 1,
        uriLength = 2,
        timerList = 3,
        colorToken = 4,
        categoryID = 5,
        logDisposed = 6,
    }

    internal enum DeploymentFactory
    {
        rootSyncObject = 0,
        childReason = 1,
    }

    internal enum DiskLayout : int
    {
        rootSyncObject = 0,
        childReason = 1,
        uriLength = 2,
        timerList = 3,
        /// <summary>
        /// Shares the value 3 with timerList, so the two compare equal and a cast from 3 cannot
        /// tell them apart.
        /// </summary>
        colorToken = 3,
    }

    internal enum DiskToken : int
    {
        rootSyncObject = 0,
        childReason = 1,
        uriLength = 2,
        timerList = 3,
        colorToken = 4,
        /// <summary>
        /// Same value as colorToken, so ToString on 4 yields only one of the two names.
        /// </summary>
        categoryID = 4,
    }

    internal enum MemoryInfo : int
    {
        rootSyncObject = 0,
        childReason = 1,
        uriLength = 2,
        timerList = 3,
    }

    internal enum RegistrySite : int
    {
        /// <summary>
        /// Numbering starts at 2, so default(RegistrySite), which is 0, matches no named member.
        /// </summary>
        rootSyncObject = 2,
        childReason = 3,
        uriLength = 4,
        timerList = 5,
    }

    internal enum ActivatorQueue : int
    {
        rootSyncObject = 0,
        childReason = 1,
        uriLength = 2,
        timerList = 3,
        colorToken = 4,
        categoryID = 5,
        logDisposed = 6,
        rootQuery = 8,
    }

    internal enum ClientEventArgs
    {
        rootSyncObject = 5,
        childReason = 7,
        uriLength = 9,
        timerList = 10,
        colorToken = 12,
    }

    [Flags]
    internal enum FunctionLayout : int
    {
        rootSyncObject = 0,
        childReason = 1,
        uriLength = 2,
        timerList = 4,
        colorToken = 8,
        /// <summary>
        /// Combines timerList and colorToken, since 4 | 8 is 12; logDisposed adds childReason for
        /// 13.
        /// </summary>
        categoryID = 12,
        logDisposed = 13,
        rootQuery = 3,
        idPosition = 16,
        filterSet = 32,
        childUrl = 64,
    }

    internal enum AddinList : int
    {
        rootSyncObject = 0,
        childReason = 1,
        uriLength = 2,
        timerList = 3,
        colorToken = 4,
        categoryID = 4,
    }
}
