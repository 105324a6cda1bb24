/*
 * Declares five int enums. Four number their members in sequence from zero, and
 * ToolbarProviderContextEditor uses the powers of two 1, 2 and 4.
 */
using System;

namespace MivaFen.Inspector
{
    internal enum ToolbarEditor : int
    {
        lineAvailable = 0,
        managerInitialized = 1,
        activeMessage = 2,
        lastPropStore = 3,
        childVariable = 4,
    }

    public enum ToolbarEventArgs : int
    {
        lineAvailable = 0,
        managerInitialized = 1,
        activeMessage = 2,
        lastPropStore = 3,
    }

    /// <summary>
    /// In this Flags enum, lineAvailable = 0 is the empty combination, and the two bits 1 and 2
    /// combine to 3, which no member names.
    /// </summary>
    [Flags]
    public enum ToolbarProvider : int
    {
        lineAvailable = 0,
        managerInitialized = 1,
        activeMessage = 2,
    }

    /// <summary>
    /// The values are distinct bits, so they can be ORed without overlap even though the enum has
    /// no Flags attribute.
    /// </summary>
    internal enum ToolbarProviderContextEditor : int
    {
        lineAvailable = 1,
        managerInitialized = 2,
        activeMessage = 4,
    }

    internal enum ToolbarSite : int
    {
        lineAvailable = 0,
        managerInitialized = 1,
        activeMessage = 2,
        lastPropStore = 3,
        childVariable = 4,
    }
}
