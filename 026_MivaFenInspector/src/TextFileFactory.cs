/*
 * Declares int enums and a delegate that takes one OptionsInvoker; the using directive supplies
 * the Flags attribute.
 */
using System;

namespace MivaFen.Inspector
{
    /// <summary>
    /// Flags marks the values as combinable bits, and its only member is bit 1.
    /// </summary>
    [Flags]
    internal enum TextFileFactory : int
    {
        lineAvailable = 1,
    }

    internal delegate void TextFileResolver(OptionsInvoker gs);

    public enum TextFileSet : int
    {
        lineAvailable = 0,
        managerInitialized = 1,
        activeMessage = 2,
        lastPropStore = 3,
        childVariable = 4,
    }

    public enum TextFileStream : int
    {
        lineAvailable = 0,
        managerInitialized = 1,
        activeMessage = 2,
    }
}
