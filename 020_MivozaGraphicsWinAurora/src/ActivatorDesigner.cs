/*
 * Declares a set of virtual operations whose base bodies do nothing, so calls made through this
 * type have no effect unless a subclass overrides them. The two matrix methods return a
 * default-constructed PdfMatrix, and ChangePlugin clears its last two ref arguments; these are the
 * only base behaviours with an observable result. Parameters are plain values, the document's
 * handle wrappers (ActionTree, BuilderType, XmlFileScope, MenuItemLayout, ComponentInfo) or
 * AddinStream four-component values. The stream filter operations come in byte[] and IntPtr pairs.
 */
using System;

namespace Mivoza.Graphics.Win.Aurora
{
    /// <summary>
    /// Base class of DeploymentOptions, which overrides every method declared here.
    /// </summary>
    internal class ActivatorDesigner
    {
        internal Object lastFont;

        internal virtual void OrderDockingPane(double lastFont, double lastPath, double wrapperCount, double propStoreHeader, double handlerHandle, double wrapperMap)
        {
        }

        internal virtual void SelectSolution(double lastFont, double lastPath, double wrapperCount, double propStoreHeader, double handlerHandle, double wrapperMap)
        {
        }

        internal virtual void DisconnectMemory(double lastFont, double lastPath, double wrapperCount, double propStoreHeader)
        {
        }

        internal virtual void GenerateToolbar(int lastFont)
        {
        }

        internal virtual void FindTemplate(int lastFont)
        {
        }

        internal virtual void SelectDisk(int lastFont)
        {
        }

        internal virtual void FindComponent(double lastFont, double lastPath, double wrapperCount, double propStoreHeader, double handlerHandle, double wrapperMap)
        {
        }

        /// <summary>
        /// Public and virtual so a caller holding the base type can release resources; the base
        /// version has nothing to free.
        /// </summary>
        public virtual void Dispose()
        {
        }

        /// <summary>
        /// Returns a default-constructed PdfMatrix when not overridden; DeploymentOptions instead
        /// starts from the identity and lets native code fill it.
        /// </summary>
        internal virtual MivaFen.Graphics.PdfMatrix ReduceGroup()
        {
            return new MivaFen.Graphics.PdfMatrix();
        }

        internal virtual MivaFen.Graphics.PdfMatrix BatchBuildDatabase()
        {
            return new MivaFen.Graphics.PdfMatrix();
        }

        internal virtual void OpenRegistry(BuilderType lastFont, XmlFileScope lastPath)
        {
        }

        internal virtual void DisconnectFile(MenuItemLayout lastFont, XmlFileScope lastPath, int wrapperCount, int propStoreHeader)
        {
        }

        internal virtual void AllocatePartition(ComponentInfo lastFont, double lastPath)
        {
        }

        internal virtual void OrderEditor(XmlFileScope lastFont, BuilderType lastPath, byte wrapperCount, byte propStoreHeader)
        {
        }

        internal virtual void IncreaseSelection(int lastFont, int lastPath, int wrapperCount, int propStoreHeader)
        {
        }

        /// <summary>
        /// The ActionTree argument may be null; DeploymentOptions passes IntPtr.Zero in that case.
        /// </summary>
        internal virtual void ConnectMemory(ActionTree lastFont)
        {
        }

        /// <summary>
        /// The base leaves the first two ref values as passed and sets the last two to 0, so
        /// callers get defined outputs; DeploymentOptions computes them from native end
        /// coordinates.
        /// </summary>
        internal virtual void ChangePlugin(ref int lastFont, ref int lastPath, ref int wrapperCount, ref int propStoreHeader)
        {
            wrapperCount = 0;
            propStoreHeader = 0;
        }

        internal virtual void EditDatabase(ActionTree lastFont, int lastPath, int wrapperCount)
        {
        }

        #region Streams filter methods

        /// <summary>
        /// Each stream operation has a byte[] overload and an IntPtr overload with the same
        /// trailing arguments, so data can come from a managed array or from unmanaged memory.
        /// </summary>
        internal virtual void DisposeSymbol(byte[] lastFont, uint lastPath, uint wrapperCount, int propStoreHeader, double handlerHandle)
        {
        }

        internal virtual void DisposeSymbol(IntPtr lastFont, uint lastPath, uint wrapperCount, int propStoreHeader, double handlerHandle)
        {
        }

        internal virtual void UpdateTemplate(byte[] lastFont, uint lastPath, uint wrapperCount, int propStoreHeader, double handlerHandle)
        {
        }

        internal virtual void UpdateTemplate(IntPtr lastFont, uint lastPath, uint wrapperCount, int propStoreHeader, double handlerHandle)
        {
        }

        internal virtual void FindSolution(IntPtr lastFont, uint lastPath, uint wrapperCount, int propStoreHeader, double handlerHandle)
        {
        }

        internal virtual void RemoveAssistant(byte[] lastFont, uint lastPath, uint wrapperCount, int propStoreHeader, double handlerHandle)
        {
        }

        internal virtual void RemoveAssistant(IntPtr lastFont, uint lastPath, uint wrapperCount, int propStoreHeader, double handlerHandle)
        {
        }

        internal virtual void RegisterGroup(byte[] lastFont, uint lastPath, uint wrapperCount, int propStoreHeader, byte[] handlerHandle, uint wrapperMap, double rootUrl)
        {
        }

        internal virtual void RegisterGroup(IntPtr lastFont, uint lastPath, uint wrapperCount, int propStoreHeader, byte[] handlerHandle, uint wrapperMap, double rootUrl)
        {
        }

        internal virtual void PrintToolbar(byte[] lastFont, uint lastPath, uint wrapperCount, int propStoreHeader, byte[] handlerHandle, double wrapperMap)
        {
        }

        internal virtual void PrintToolbar(IntPtr lastFont, uint lastPath, uint wrapperCount, int propStoreHeader, byte[] handlerHandle, double wrapperMap)
        {
        }

        /// <summary>
        /// Takes two AddinStream values and a flag; DeploymentOptions packs each value into 32 bits
        /// and the flag into 0 or 1 before the native call.
        /// </summary>
        internal virtual void SortSolution(double lastFont, double lastPath, double wrapperCount, double propStoreHeader, AddinStream handlerHandle, AddinStream wrapperMap, bool rootUrl)
        {
        }

        #endregion Streams filter methods

        internal virtual void AttachStream(ActionTree lastFont, double lastPath)
        {
        }
    }
}
