/*
 * A sealed list of PaneResolver items whose constructor ignores its DialogType argument and starts
 * empty.
 */
using System.Collections.Generic;

// Disable missing comments warning
#pragma warning disable 1591

namespace MivaFen.Xamarin.Android
{
    internal sealed class DiskService : List<PaneResolver>
    {
        internal DiskService(DialogType rootSyncObject)
        {
        }
    }
}
