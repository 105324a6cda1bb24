/*
 * Contract keyed by a string name: one member returns a TeltanexLoaderAspectDesigner, and two
 * return IDisposable handles for the caller to dispose.
 */
using System;

namespace MivaFen.Inspector
{
    internal interface BookmarkTreeAspectDesigner
    {
        TeltanexLoaderAspectDesigner FormatPackage ( string name );
        IDisposable CleanEditor ( string name );
        IDisposable UncheckEmulator ( string name, object eventData, bool throwIfDisposed = false );
    }
}
