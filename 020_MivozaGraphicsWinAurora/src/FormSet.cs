/*
 * Overrides the ImageEventArgs members over a handle that StreamQueue.AddNode creates from a
 * DirectoryList's handle. Nearly every override passes this handle, then its own arguments, to one
 * StreamQueue function, taking the handle fields out of any AssemblyHelper, EmulatorDictionary,
 * WindowService, IconProvider or DirectoryList arguments. A few overrides convert values on the
 * way: sizes become right and bottom edges and back, NodeInfo values become packed UInt32s, and
 * booleans become 0 or 1. Six values are also read back into a PdfMatrix. The handle is released
 * once, through QuoteMenuItem, by Dispose or the finalizer.
 */
using System;
using System.Security;
using MivaFen.Graphics;

namespace Mivoza.Graphics.Win.Aurora
{
    [SuppressUnmanagedCodeSecurity()]
    internal class FormSet : ImageEventArgs, IDisposable
    {
        /// <summary>
        /// Handle to this object's own StreamQueue state; it is set only in the constructor and
        /// keeps its value after release.
        /// </summary>
        internal IntPtr colorHeader;

        /// <summary>
        /// True once QuoteMenuItem has run, so the release happens at most once.
        /// </summary>
        private bool parentPropStore;
        internal FormSet(DirectoryList nodeCount)
        {
            // The DirectoryList argument must be non-null, since its colorHeader field is read
            // directly.
            colorHeader = StreamQueue.AddNode(nodeCount.colorHeader);

            if (colorHeader == IntPtr.Zero)
            {
                throw new OutOfMemoryException(EditorSet.ProcessConfig(125));
            }
        }

        protected virtual void NavigateReference(Boolean nodeCount)
        {
            if (!parentPropStore)
            {
                if (colorHeader != IntPtr.Zero)
                {
                    StreamQueue.QuoteMenuItem(colorHeader);
                }

                parentPropStore = true;
            }
        }

        ~FormSet()
        {
            NavigateReference(false);
        }

        /// <summary>
        /// Overrides the base Dispose. Suppressing finalization afterwards keeps the finalizer from
        /// calling NavigateReference again, though the flag would also stop a second release.
        /// </summary>
        public override void Dispose()
        {
            NavigateReference(true);
            GC.SuppressFinalize(this);
        }

        internal override void RegisterContext(Double nodeCount, Double colorHeader, Double parentPropStore, Double managerCount, Double parentTimer, Double filterCollection)
        {
            StreamQueue.SplitPartition(this.colorHeader, nodeCount, colorHeader, parentPropStore, managerCount, parentTimer, filterCollection);
        }

        internal override void DisableMenuItem(Double nodeCount, Double colorHeader, Double parentPropStore, Double managerCount, Double parentTimer, Double filterCollection)
        {
            StreamQueue.DisposeToolbox(this.colorHeader, nodeCount, colorHeader, parentPropStore, managerCount, parentTimer, filterCollection);
        }

        internal override void ClearBuilder(Double nodeCount, Double colorHeader, Double parentPropStore, Double managerCount)
        {
            StreamQueue.OrderMenu(this.colorHeader, nodeCount, colorHeader, parentPropStore, managerCount);
        }

        internal override void ChangeSolution(Int32 nodeCount)
        {
            // A nonzero result from FormatMenuItem becomes an InvalidOperationException, with its
            // message read from the EditorSet table at offset 64.
            if (StreamQueue.FormatMenuItem(colorHeader, nodeCount) != 0)
            {
                throw new InvalidOperationException(EditorSet.ProcessConfig(64));
            }
        }

        internal override void CopyAddin(Int32 nodeCount)
        {
            StreamQueue.DisconnectConnection(colorHeader, nodeCount);
        }

        internal override void OrderStore(Int32 nodeCount)
        {
            StreamQueue.IncreaseComponent(colorHeader, nodeCount);
        }

        internal override void ResolvePane(Double nodeCount, Double colorHeader, Double parentPropStore, Double managerCount, Double parentTimer, Double filterCollection)
        {
            StreamQueue.ExitMenuItem(this.colorHeader, nodeCount, colorHeader, parentPropStore, managerCount, parentTimer, filterCollection);
        }

        internal override PdfMatrix SaveTeltanex()
        {
            // Starts from 1, 0, 0, 1, 0, 0, the identity pattern for a six-value affine matrix, so
            // any value AllocateWindow leaves unchanged keeps its identity entry.
            Double nodeCount = 1.0;
            Double colorHeader = 0.0, parentPropStore = 0.0, managerCount = 1.0, parentTimer = 0.0, filterCollection = 0.0;

            // All six values are passed by ref, so AllocateWindow writes into them, and the
            // PdfMatrix is built from whatever they hold afterwards.
            StreamQueue.AllocateWindow(this.colorHeader, ref nodeCount, ref colorHeader, ref parentPropStore, ref managerCount, ref parentTimer, ref filterCollection);

            return new PdfMatrix(nodeCount, colorHeader, parentPropStore, managerCount, parentTimer, filterCollection);
        }

        internal override PdfMatrix AllocateDisk()
        {
            // The same identity defaults apply as in SaveTeltanex.
            Double nodeCount = 1.0;
            Double colorHeader = 0.0, parentPropStore = 0.0, managerCount = 1.0, parentTimer = 0.0, filterCollection = 0.0;

            // ViewClient writes into the same six ref slots, and the PdfMatrix is built from them
            // in the same order.
            StreamQueue.ViewClient(this.colorHeader, ref nodeCount, ref colorHeader, ref parentPropStore, ref managerCount, ref parentTimer, ref filterCollection);

            return new PdfMatrix(nodeCount, colorHeader, parentPropStore, managerCount, parentTimer, filterCollection);

        }

        internal override void InsertImage(AssemblyHelper nodeCount, WindowService colorHeader)
        {
            // Both arguments must be non-null, because their handle fields are read without
            // checks.
            StreamQueue.ExtractTeltanex(this.colorHeader, nodeCount.nodeCount, colorHeader.nodeCount);
        }

        internal override void ConnectReference(EmulatorDictionary nodeCount, WindowService colorHeader, Int32 parentPropStore, Int32 managerCount)
        {
            StreamQueue.ProcessIcon(this.colorHeader, nodeCount.nodeCount, colorHeader.nodeCount, parentPropStore, managerCount);
        }

        internal override void TogglePartition(IconProvider nodeCount, Double colorHeader)
        {
            StreamQueue.CleanEmulator(this.colorHeader, nodeCount.nodeCount, colorHeader);
        }

        internal override void EnableImage(WindowService nodeCount, AssemblyHelper colorHeader, Byte parentPropStore, Byte managerCount)
        {
            // A null AssemblyHelper is passed as IntPtr.Zero, while the WindowService argument has
            // no such check and must be non-null.
            IntPtr parentTimer = colorHeader != null ? colorHeader.nodeCount : IntPtr.Zero;

            StreamQueue.FormatStore(this.colorHeader, nodeCount.nodeCount, parentTimer, parentPropStore, managerCount);
        }

        internal override void UncheckCondition(Int32 nodeCount, Int32 colorHeader, Int32 parentPropStore, Int32 managerCount)
        {
            // Turns position and size into edges: (10, 20, 30, 40) reaches ConnectPlugin as 10,
            // 20, 40, 60.
            StreamQueue.ConnectPlugin(this.colorHeader, nodeCount, colorHeader, nodeCount + parentPropStore, colorHeader + managerCount);
        }

        internal override void DeployRegistry(DirectoryList nodeCount)
        {
            // A null DirectoryList is passed to CopyControl as IntPtr.Zero instead of throwing.
            if (nodeCount != null)
            {
                StreamQueue.CopyControl(colorHeader, nodeCount.colorHeader);
            }
            else
            {
                StreamQueue.CopyControl(colorHeader, IntPtr.Zero);
            }
        }

        internal override void ToggleDomain(ref Int32 nodeCount, ref Int32 colorHeader, ref Int32 parentPropStore, ref Int32 managerCount)
        {
            Int32 right = 0, bottom = 0;

            // CloneFunction writes left and top straight into the caller's first two ref
            // arguments, and the right and bottom edges into locals. Those edges are then turned
            // back into width and height, so left 10 and right 40 give a width of 30.
            StreamQueue.CloneFunction(this.colorHeader, ref nodeCount, ref colorHeader, ref right, ref bottom);

            parentPropStore = right - nodeCount;
            managerCount = bottom - colorHeader;
        }

        /// <summary>
        /// The DirectoryList must be non-null; only its handle goes to CopyDockingPane.
        /// </summary>
        internal override void SaveRegistry(DirectoryList nodeCount, Int32 colorHeader, Int32 parentPropStore)
        {
            StreamQueue.CopyDockingPane(this.colorHeader, nodeCount.colorHeader, colorHeader, parentPropStore);
        }

        /// <summary>
        /// Each of these operations has two overloads, one taking a managed Byte[] and one taking
        /// an IntPtr, and the two go to different StreamQueue functions. The same split holds for
        /// FormatBuilder, EnablePartition, ListActivity and UncheckTreeNode.
        /// </summary>
        internal override void LoadSymbol(Byte[] nodeCount, UInt32 colorHeader, UInt32 parentPropStore, Int32 managerCount, Double parentTimer)
        {
            StreamQueue.ClearTextFile(this.colorHeader, nodeCount, colorHeader, parentPropStore, managerCount, parentTimer);
        }

        internal override void LoadSymbol(IntPtr nodeCount, UInt32 colorHeader, UInt32 parentPropStore, Int32 managerCount, Double parentTimer)
        {
            StreamQueue.Enable(this.colorHeader, nodeCount, colorHeader, parentPropStore, managerCount, parentTimer);
        }

        internal override void FormatBuilder(Byte[] nodeCount, UInt32 colorHeader, UInt32 parentPropStore, Int32 managerCount, Double parentTimer)
        {
            StreamQueue.DeployTemplate(this.colorHeader, nodeCount, colorHeader, parentPropStore, managerCount, parentTimer);
        }

        internal override void FormatBuilder(IntPtr nodeCount, UInt32 colorHeader, UInt32 parentPropStore, Int32 managerCount, Double parentTimer)
        {
            StreamQueue.AllocateGroup(this.colorHeader, nodeCount, colorHeader, parentPropStore, managerCount, parentTimer);
        }

        internal override void DisposeTeltanex(IntPtr nodeCount, UInt32 colorHeader, UInt32 parentPropStore, Int32 managerCount, Double parentTimer)
        {
            StreamQueue.ExitBookmark(this.colorHeader, nodeCount, colorHeader, parentPropStore, managerCount, parentTimer);
        }

        internal override void EnablePartition(Byte[] nodeCount, UInt32 colorHeader, UInt32 parentPropStore, Int32 managerCount, Double parentTimer)
        {
            StreamQueue.InsertTextFile(this.colorHeader, nodeCount, colorHeader, parentPropStore, managerCount, parentTimer);
        }

        internal override void EnablePartition(IntPtr nodeCount, UInt32 colorHeader, UInt32 parentPropStore, Int32 managerCount, Double parentTimer)
        {
            StreamQueue.BatchBuildToolbar(this.colorHeader, nodeCount, colorHeader, parentPropStore, managerCount, parentTimer);
        }

        /// <summary>
        /// Unlike the overloads above, both versions also take a second Byte[] (parentTimer), which
        /// is passed on unchanged.
        /// </summary>
        internal override void ListActivity(Byte[] nodeCount, UInt32 colorHeader, UInt32 parentPropStore, Int32 managerCount, Byte[] parentTimer, UInt32 filterCollection, Double firstVariable)
        {
            StreamQueue.SplitConfig(this.colorHeader, nodeCount, colorHeader, parentPropStore, managerCount, parentTimer, filterCollection, firstVariable);
        }

        internal override void ListActivity(IntPtr nodeCount, UInt32 colorHeader, UInt32 parentPropStore, Int32 managerCount, Byte[] parentTimer, UInt32 filterCollection, Double firstVariable)
        {
            StreamQueue.PublishMethod(this.colorHeader, nodeCount, colorHeader, parentPropStore, managerCount, parentTimer, filterCollection, firstVariable);
        }

        internal override void UncheckTreeNode(Byte[] nodeCount, UInt32 colorHeader, UInt32 parentPropStore, Int32 managerCount, Byte[] parentTimer, Double filterCollection)
        {
            StreamQueue.InsertConnection(this.colorHeader, nodeCount, colorHeader, parentPropStore, managerCount, parentTimer, filterCollection);
        }

        internal override void UncheckTreeNode(IntPtr nodeCount, UInt32 colorHeader, UInt32 parentPropStore, Int32 managerCount, Byte[] parentTimer, Double filterCollection)
        {
            StreamQueue.ConnectPartition(this.colorHeader, nodeCount, colorHeader, parentPropStore, managerCount, parentTimer, filterCollection);
        }

        internal override void DeployNetwork(Double nodeCount, Double colorHeader, Double parentPropStore, Double managerCount, NodeInfo parentTimer, NodeInfo filterCollection, Boolean firstVariable)
        {
            // Both NodeInfo arguments are packed to UInt32 by their ProcessConfig, so their four
            // values should lie in 0..1. The boolean is passed on as 1 or 0.
            StreamQueue.NavigateAction(this.colorHeader, nodeCount, colorHeader, parentPropStore, managerCount, parentTimer.ProcessConfig(), filterCollection.ProcessConfig(), firstVariable ? 1 : 0);
        }

        internal override void SearchSymbol(DirectoryList nodeCount, Double colorHeader)
        {
            // Only the DirectoryList's handle and the double are passed on, so the list must be
            // non-null.
            StreamQueue.RemoveDeployment(this.colorHeader, nodeCount.colorHeader, colorHeader);
        }
    }
}
