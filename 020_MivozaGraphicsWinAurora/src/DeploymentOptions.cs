/*
 * Implements ActivatorDesigner over a native handle created from an ActionTree's handle,
 * overriding its operations with DockingPaneConverter calls that take this handle first. Some
 * methods adapt values on the way: start-plus-length values become end coordinates and back,
 * AddinStream values are packed into 32-bit integers, a bool becomes 0 or 1, and a null ActionTree
 * or BuilderType becomes IntPtr.Zero. The matrix getters seed an identity matrix that native code
 * overwrites through ref parameters. SortControl releases the handle once, reached from Dispose or
 * the finalizer.
 */
using System;
using System.Security;
using MivaFen.Graphics;

namespace Mivoza.Graphics.Win.Aurora
{
    [SuppressUnmanagedCodeSecurity]
    internal class DeploymentOptions : ActivatorDesigner, IDisposable
    {
        /// <summary>
        /// Native handle owned by this instance; every forwarding override passes it as the first
        /// native argument.
        /// </summary>
        internal IntPtr lastPath;

        /// <summary>
        /// Disposal flag, set after the first SortControl call so the release via SplitCommand is
        /// not repeated.
        /// </summary>
        private bool wrapperCount;

        /// <summary>
        /// The ActionTree must be non-null because its handle is the source for OpenStore; a null
        /// result throws OutOfMemoryException.
        /// </summary>
        internal DeploymentOptions(ActionTree lastFont)
        {
            this.lastPath = DockingPaneConverter.OpenStore(lastFont.lastPath);
            if (this.lastPath == IntPtr.Zero)
            {
                throw new OutOfMemoryException(TextFileEventArgs.ConnectActivity(125));
            }
        }

        protected virtual void SortControl(bool lastFont)
        {
            if (this.wrapperCount)
            {
                return;
            }
            if (this.lastPath != IntPtr.Zero)
            {
                DockingPaneConverter.SplitCommand(this.lastPath);
            }
            this.wrapperCount = true;
        }

        ~DeploymentOptions()
        {
            this.SortControl(false);
        }

        /// <summary>
        /// Overrides the base Dispose so the release also happens when called through an
        /// ActivatorDesigner reference.
        /// </summary>
        public override void Dispose()
        {
            this.SortControl(true);
            GC.SuppressFinalize(this);
        }

        internal override void OrderDockingPane(double lastFont, double lastPath, double wrapperCount, double propStoreHeader, double handlerHandle, double wrapperMap)
        {
            DockingPaneConverter.ToggleOptions(this.lastPath, lastFont, lastPath, wrapperCount, propStoreHeader, handlerHandle, wrapperMap);
        }

        internal override void SelectSolution(double lastFont, double lastPath, double wrapperCount, double propStoreHeader, double handlerHandle, double wrapperMap)
        {
            DockingPaneConverter.ToggleStream(this.lastPath, lastFont, lastPath, wrapperCount, propStoreHeader, handlerHandle, wrapperMap);
        }

        internal override void DisconnectMemory(double lastFont, double lastPath, double wrapperCount, double propStoreHeader)
        {
            DockingPaneConverter.DeleteToolbox(this.lastPath, lastFont, lastPath, wrapperCount, propStoreHeader);
        }

        /// <summary>
        /// Unlike the other forwarding methods, this one checks the native result: any nonzero
        /// return throws InvalidOperationException.
        /// </summary>
        internal override void GenerateToolbar(int lastFont)
        {
            if (DockingPaneConverter.ClearEditor(this.lastPath, lastFont) != 0)
            {
                throw new InvalidOperationException(TextFileEventArgs.ConnectActivity(64));
            }
        }

        internal override void FindTemplate(int lastFont)
        {
            DockingPaneConverter.ListCondition(this.lastPath, lastFont);
        }

        internal override void SelectDisk(int lastFont)
        {
            DockingPaneConverter.UpdatePane(this.lastPath, lastFont);
        }

        internal override void FindComponent(double lastFont, double lastPath, double wrapperCount, double propStoreHeader, double handlerHandle, double wrapperMap)
        {
            DockingPaneConverter.ShowSelection(this.lastPath, lastFont, lastPath, wrapperCount, propStoreHeader, handlerHandle, wrapperMap);
        }

        /// <summary>
        /// Starts from the identity (1, 0, 0, 1, 0, 0), so if native code writes nothing the result
        /// is the identity rather than a zero matrix; RebuildResource fills the six values by
        /// reference.
        /// </summary>
        internal override PdfMatrix ReduceGroup()
        {
            Double m11 = (Double)1;
            Double m12 = (Double)0;
            Double m21 = (Double)0;
            Double m22 = (Double)1;
            Double offsetX = (Double)0;
            Double offsetY = (Double)0;
            DockingPaneConverter.RebuildResource(this.lastPath, ref m11, ref m12, ref m21, ref m22, ref offsetX, ref offsetY);
            return new PdfMatrix(m11, m12, m21, m22, offsetX, offsetY);
        }

        /// <summary>
        /// Same identity seeding as ReduceGroup, but the six values are filled by CloneAction.
        /// </summary>
        internal override PdfMatrix BatchBuildDatabase()
        {
            Double m11 = (Double)1;
            Double m12 = (Double)0;
            Double m21 = (Double)0;
            Double m22 = (Double)1;
            Double offsetX = (Double)0;
            Double offsetY = (Double)0;
            DockingPaneConverter.CloneAction(this.lastPath, ref m11, ref m12, ref m21, ref m22, ref offsetX, ref offsetY);
            return new PdfMatrix(m11, m12, m21, m22, offsetX, offsetY);
        }

        /// <summary>
        /// Both wrappers must be non-null, since their handles are read directly.
        /// </summary>
        internal override void OpenRegistry(BuilderType lastFont, XmlFileScope lastPath)
        {
            DockingPaneConverter.ResolveTextFile(this.lastPath, lastFont.lastFont, lastPath.lastFont);
        }

        internal override void DisconnectFile(MenuItemLayout lastFont, XmlFileScope lastPath, int wrapperCount, int propStoreHeader)
        {
            DockingPaneConverter.IncreasePage(this.lastPath, lastFont.lastFont, lastPath.lastFont, wrapperCount, propStoreHeader);
        }

        /// <summary>
        /// Passes the ComponentInfo's handle, so that argument must be non-null.
        /// </summary>
        internal override void AllocatePartition(ComponentInfo lastFont, double lastPath)
        {
            DockingPaneConverter.UpdateStub(this.lastPath, lastFont.lastFont, lastPath);
        }

        /// <summary>
        /// The BuilderType may be null and is sent as IntPtr.Zero, but the XmlFileScope is
        /// dereferenced and must be present.
        /// </summary>
        internal override void OrderEditor(XmlFileScope lastFont, BuilderType lastPath, byte wrapperCount, byte propStoreHeader)
        {
            IntPtr propStoreHeaderPtr = (lastPath != null) ? lastPath.lastFont : IntPtr.Zero;
            DockingPaneConverter.FormatActivator(this.lastPath, lastFont.lastFont, propStoreHeaderPtr, wrapperCount, propStoreHeader);
        }

        /// <summary>
        /// Adds each length to its start to get end coordinates: (10, 20, 30, 40) is sent as (10,
        /// 20, 40, 60).
        /// </summary>
        internal override void IncreaseSelection(int lastFont, int lastPath, int wrapperCount, int propStoreHeader)
        {
            DockingPaneConverter.OrderStream(this.lastPath, lastFont, lastPath, lastFont + wrapperCount, lastPath + propStoreHeader);
        }

        /// <summary>
        /// A null tree is allowed and sent as IntPtr.Zero.
        /// </summary>
        internal override void ConnectMemory(ActionTree lastFont)
        {
            if (lastFont != null)
            {
                DockingPaneConverter.SortStream(this.lastPath, lastFont.lastPath);
            }
            else
            {
                DockingPaneConverter.SortStream(this.lastPath, IntPtr.Zero);
            }
        }

        /// <summary>
        /// The reverse of IncreaseSelection: ExitOutline gets the first pair and the end pair by
        /// reference, and the end minus the start gives the outputs. An end of (110, 70) with a
        /// start of (10, 20) yields 100 and 50.
        /// </summary>
        internal override void ChangePlugin(ref int lastFont, ref int lastPath, ref int wrapperCount, ref int propStoreHeader)
        {
            Int32 x1 = 0;
            Int32 y1 = 0;

            DockingPaneConverter.ExitOutline(this.lastPath, ref lastFont, ref lastPath, ref x1, ref y1);

            wrapperCount = (x1 - lastFont);
            propStoreHeader = (y1 - lastPath);
        }

        /// <summary>
        /// The tree is dereferenced here, so unlike ConnectMemory it must be non-null.
        /// </summary>
        internal override void EditDatabase(ActionTree lastFont, int lastPath, int wrapperCount)
        {
            DockingPaneConverter.ListControl(this.lastPath, lastFont.lastPath, lastPath, wrapperCount);
        }

        /// <summary>
        /// Each byte[] and IntPtr overload pair maps to two different native functions, so the same
        /// operation has a separate entry point for each data source.
        /// </summary>
        internal override void DisposeSymbol(byte[] lastFont, uint lastPath, uint wrapperCount, int propStoreHeader, double handlerHandle)
        {
            DockingPaneConverter.ConnectTextFile(this.lastPath, lastFont, lastPath, wrapperCount, propStoreHeader, handlerHandle);
        }

        internal override void DisposeSymbol(IntPtr lastFont, uint lastPath, uint wrapperCount, int propStoreHeader, double handlerHandle)
        {
            DockingPaneConverter.ClearTemplate(this.lastPath, lastFont, lastPath, wrapperCount, propStoreHeader, handlerHandle);
        }

        internal override void UpdateTemplate(byte[] lastFont, uint lastPath, uint wrapperCount, int propStoreHeader, double handlerHandle)
        {
            DockingPaneConverter.ReduceToolbar(this.lastPath, lastFont, lastPath, wrapperCount, propStoreHeader, handlerHandle);
        }

        internal override void UpdateTemplate(IntPtr lastFont, uint lastPath, uint wrapperCount, int propStoreHeader, double handlerHandle)
        {
            DockingPaneConverter.ClonePackage(this.lastPath, lastFont, lastPath, wrapperCount, propStoreHeader, handlerHandle);
        }

        internal override void FindSolution(IntPtr lastFont, uint lastPath, uint wrapperCount, int propStoreHeader, double handlerHandle)
        {
            DockingPaneConverter.LoadResource(this.lastPath, lastFont, lastPath, wrapperCount, propStoreHeader, handlerHandle);
        }

        internal override void RemoveAssistant(byte[] lastFont, uint lastPath, uint wrapperCount, int propStoreHeader, double handlerHandle)
        {
            DockingPaneConverter.UnregisterOutline(this.lastPath, lastFont, lastPath, wrapperCount, propStoreHeader, handlerHandle);
        }

        internal override void RemoveAssistant(IntPtr lastFont, uint lastPath, uint wrapperCount, int propStoreHeader, double handlerHandle)
        {
            DockingPaneConverter.FreeOptions(this.lastPath, lastFont, lastPath, wrapperCount, propStoreHeader, handlerHandle);
        }

        internal override void RegisterGroup(byte[] lastFont, uint lastPath, uint wrapperCount, int propStoreHeader, byte[] handlerHandle, uint wrapperMap, double rootUrl)
        {
            DockingPaneConverter.ExitAction(this.lastPath, lastFont, lastPath, wrapperCount, propStoreHeader, handlerHandle, wrapperMap, rootUrl);
        }

        internal override void RegisterGroup(IntPtr lastFont, uint lastPath, uint wrapperCount, int propStoreHeader, byte[] handlerHandle, uint wrapperMap, double rootUrl)
        {
            DockingPaneConverter.JoinFile(this.lastPath, lastFont, lastPath, wrapperCount, propStoreHeader, handlerHandle, wrapperMap, rootUrl);
        }

        internal override void PrintToolbar(byte[] lastFont, uint lastPath, uint wrapperCount, int propStoreHeader, byte[] handlerHandle, double wrapperMap)
        {
            DockingPaneConverter.ToggleXmlFile(this.lastPath, lastFont, lastPath, wrapperCount, propStoreHeader, handlerHandle, wrapperMap);
        }

        internal override void PrintToolbar(IntPtr lastFont, uint lastPath, uint wrapperCount, int propStoreHeader, byte[] handlerHandle, double wrapperMap)
        {
            DockingPaneConverter.UnregisterFunction(this.lastPath, lastFont, lastPath, wrapperCount, propStoreHeader, handlerHandle, wrapperMap);
        }

        /// <summary>
        /// ConnectActivity is called on both AddinStream arguments, so neither may be null; (1,
        /// 0.5, 0, 1) becomes 0xFF8000FF, and the flag is sent as 1 for true and 0 for false.
        /// </summary>
        internal override void SortSolution(double lastFont, double lastPath, double wrapperCount, double propStoreHeader, AddinStream handlerHandle, AddinStream wrapperMap, bool rootUrl)
        {
            UInt32 rootUrlorMap = handlerHandle.ConnectActivity();
            UInt32 wrapperHandleOrMap = wrapperMap.ConnectActivity();
            DockingPaneConverter.ChangeCommand(this.lastPath, lastFont, lastPath, wrapperCount, propStoreHeader, rootUrlorMap, wrapperHandleOrMap, (rootUrl == false) ? 0 : 1);
        }

        /// <summary>
        /// Passes the tree's handle together with the double, so the tree must be non-null.
        /// </summary>
        internal override void AttachStream(ActionTree lastFont, double lastPath)
        {
            DockingPaneConverter.ViewNetwork(this.lastPath, lastFont.lastPath, lastPath);
        }
    }
}
