/*
 * Declares two interfaces and eight enums. WindowDesigner returns an OptionsLayout from
 * OrderPartition. XmlFileCollection takes an id together with an array, offset and count, and
 * EditorBrowsable hides it from editor completion. The enums mix sequential codes with bit masks.
 */
using System;
using System.ComponentModel;

namespace MivaFen.Inspector
{
    public interface WindowDesigner
    {
        OptionsLayout OrderPartition();
    }

    [Flags]
    internal enum WindowManager : int
    {
        lineAvailable = 1,
        managerInitialized = 2,
        activeMessage = 4,
        lastPropStore = 8,
        childVariable = 16,
        /// <summary>
        /// 65280 is 0xFF00, which covers bits 8 through 15, so it never overlaps the single-bit
        /// values 1 to 16 above.
        /// </summary>
        messageCollection = 65280,
    }

    internal enum WindowResolverContextEditor : int
    {
        lineAvailable = 0,
        managerInitialized = 1,
        activeMessage = 2,
    }

    public enum WindowService : int
    {
        lineAvailable = 0,
        managerInitialized = 1,
        activeMessage = 2,
        lastPropStore = 3,
    }

    [Flags]
    internal enum WindowStackContextEditor : int
    {
        lineAvailable = 1,
        managerInitialized = 2,
        activeMessage = 4,
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface XmlFileCollection
    {
        void QuoteComponent(int id, byte[] data, int offset, int count);
    }

    public enum XmlFileEditorContextEditor : int
    {
        lineAvailable = 0,
        managerInitialized = 1,
    }

    /// <summary>
    /// The members are not declared in numeric order: activeMessage is 4096, lastPropStore to
    /// messageCollection run from 256 to 258, and activeManager is 4097.
    /// </summary>
    internal enum XmlFileLoader : int
    {
        lineAvailable = 9,
        managerInitialized = 12,
        activeMessage = 4096,
        lastPropStore = 256,
        childVariable = 257,
        messageCollection = 258,
        activeManager = 4097,
    }

    [Flags]
    public enum XmlFileManagerContextEditor : int
    {
        lineAvailable = 1,
        managerInitialized = 2,
        activeMessage = 4,
    }

    public enum XmlFileProvider : int
    {
        lineAvailable = 0,
        managerInitialized = 1,
        activeMessage = 2,
    }
}
