/*
 * Flags enum whose members keep default sequential values 0 through 6; for example, filterID is 5.
 */
using System;

namespace MivaFen.Xamarin.iOS
{
    [Flags]
    enum ProjectSettings
    {
        uriCollection,
        containerCache,
        filterInitialized,
        nextVersion,
        addressMap,
        filterID,
        childSession,
    }
}
