/*
 * Bit flags that can be combined; parentUserData (0) means no flag is set.
 */
using System;

namespace MivaFen.Mono
{
    [Flags]
    internal enum DomainConverter
    {
        parentUserData = 0b__0,

        urlEnabled = 0b__0_0_1,

        categoryHeader = 0b__0_1_0,

        propStoreHeader = 0b__1_0_0,

        childSyncObject = 0b__1_0_0_0,

        pathMap = 0b__1_0_0_0_0,

        propStoreSet = 0b__1_0_0_0_0_0,

        /// <summary>
        /// Union of all six single-bit values, 0b111111 or 63.
        /// </summary>
        cancelToken = propStoreHeader | childSyncObject | pathMap | propStoreSet | urlEnabled | categoryHeader,

    }
}
