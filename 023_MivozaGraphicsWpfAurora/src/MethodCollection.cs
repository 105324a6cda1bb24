/*
 * Implements each virtual member of ToolboxStack over a native handle that EnableReference creates
 * from an EmulatorType's handle. Every call forwards currentManager and its arguments to one
 * PartitionProvider function, unwrapping the handles of pen, brush, matrix, pattern and bitmap
 * wrappers and converting DiskList colors to packed integers. A few methods adapt values on the
 * way: rectangles change between width/height form and end-coordinate form, PdfMatrix reads start
 * from identity values, and a nonzero status from Change raises an exception. Dispose releases the
 * handle once and then suppresses the finalizer.
 */
using System;
using MivaFen.Graphics;
using System.Security;

namespace Mivoza.Graphics.Wpf.Aurora
{
    [SuppressUnmanagedCodeSecurity]
    internal class MethodCollection 
        : ToolboxStack, IDisposable
    {
        /// <summary>
        /// Native handle passed as the first argument of every PartitionProvider call below.
        /// </summary>
        internal readonly IntPtr currentManager;

        private bool disposed;

        /// <summary>
        /// Only the bitmap's handle is read; the EmulatorType object itself is not stored here.
        /// </summary>
        internal MethodCollection(EmulatorType bitmap)
        {
            currentManager = PartitionProvider.EnableReference(bitmap.currentManager);
            if (currentManager == IntPtr.Zero)
            {
                throw new OutOfMemoryException(TeltanexConverter.ShowStub(125));
            }
        }

        /// <summary>
        /// Releases the handle with PrintAddin at most once; both Dispose and the finalizer come
        /// through here.
        /// </summary>
        protected virtual void CleanPath(bool disposing)
        {
            // Ensures that we only free/call Dispose once.
            if (!disposed)
            {
                // Free memory associated with resource context.
                if (currentManager != IntPtr.Zero)
                {
                    PartitionProvider.PrintAddin(currentManager);
                }
                disposed = true;
            }
        }

        ~MethodCollection()
        {
            CleanPath(false);
        }

        /// <summary>
        /// Overrides the base no-op Dispose, so code holding a ToolboxStack reference still frees
        /// the native handle.
        /// </summary>
        public override void Dispose()
        {
            CleanPath(true);
            GC.SuppressFinalize(this);
        }

        internal override void SortImage(double value1, double value2, double value3, double value4, double value5, double value6)
        {
            // SortImage, FindVector and HideCommand each pass six doubles unchanged and differ
            // only in the native function they call.
            PartitionProvider.IncreaseAspect(this.currentManager, value1, value2, value3, value4, value5, value6);
        }

        internal override void FindVector(double value1, double value2, double value3, double value4, double value5, double value6)
        {
            PartitionProvider.CopyAssembly(this.currentManager, value1, value2, value3, value4, value5, value6);
        }

        internal override void OpenAssistant(double value1, double value2, double value3, double value4)
        {
            PartitionProvider.QuoteGroup(this.currentManager, value1, value2, value3, value4);
        }

        internal override void RegisterSymbol(int value)
        {
            // Change reports a status, and any value other than 0 becomes an
            // InvalidOperationException with a message from TeltanexConverter.ShowStub.
            int status = PartitionProvider.Change(currentManager, value);
            if (status != 0)
            {
                throw new InvalidOperationException(TeltanexConverter.ShowStub(64));
            }
        }

        internal override void RemoveStream(int value)
        {
            PartitionProvider.SaveView(currentManager, value);
        }

        internal override void SearchGroup(int value)
        {
            PartitionProvider.ProcessMenuItem(currentManager, value);
        }

        internal override void HideCommand(double value1, double value2, double value3, double value4, double value5, double value6)
        {
            PartitionProvider.DeployDrive(this.currentManager, value1, value2, value3, value4, value5, value6);
        }

        internal override PdfMatrix SplitAddin()
        {
            // Starts from 1, 0, 0, 1, 0, 0, so any component the native call leaves untouched
            // keeps its identity value in the returned PdfMatrix.
            double m11 = 1, m12 = 0, m21 = 0, m22 = 1, offsetX = 0, offsetY = 0;
            PartitionProvider.SaveComponent(currentManager, ref m11, ref m12, ref m21, ref m22, ref offsetX, ref offsetY);
            return new PdfMatrix(m11, m12, m21, m22, offsetX, offsetY);
        }

        internal override PdfMatrix ShowIcon()
        {
            // Uses the same identity starting values as SplitAddin, but reads them back through
            // InsertPage.
            double m11 = 1, m12 = 0, m21 = 0, m22 = 1, offsetX = 0, offsetY = 0;
            PartitionProvider.InsertPage(currentManager, ref m11, ref m12, ref m21, ref m22, ref offsetX, ref offsetY);
            return new PdfMatrix(m11, m12, m21, m22, offsetX, offsetY);
        }

        internal override void ConnectVector(GroupLayout pen, ActivatorType matrix)
        {
            // Both pen and matrix must be non-null, because their handles are read directly.
            PartitionProvider.DisablePane(this.currentManager, pen.generator, matrix.generator);
        }

        internal override void ResolveProject(AssemblyDesigner brush, ActivatorType matrix, int x, int y)
        {
            // x and y are passed unchanged, together with the brush and matrix handles.
            PartitionProvider.InsertCommand(this.currentManager, brush.generator, matrix.generator, x, y);
        }

        internal override void CleanServer(SolutionFactory pattern, double value)
        {
            PartitionProvider.SplitResource(this.currentManager, pattern.generator, value);
        }

        internal override void HideSolution(ActivatorType matrix, GroupLayout pen, byte firstOption, byte secondOption)
        {
            // pen is optional and a null pen sends a zero handle; matrix is still required.
            IntPtr pathHandle = pen != null ? pen.generator : IntPtr.Zero;
            PartitionProvider.RebuildCommand(this.currentManager, matrix.generator, pathHandle, firstOption, secondOption);
        }

        internal override void OpenStream(int x, int y, int width, int height)
        {
            // Converts size to end coordinates: x 10 with width 20 sends 10 and 30.
            PartitionProvider.SaveResource(this.currentManager, x, y, x + width, y + height);
        }

        internal override void ConnectFile(EmulatorType bitmap)
        {
            // A null bitmap sends IntPtr.Zero instead of throwing.
            if (bitmap != null)
            {
                PartitionProvider.SaveDrive(currentManager, bitmap.currentManager);
            }
            else
            {
                PartitionProvider.SaveDrive(currentManager, IntPtr.Zero);
            }
        }

        internal override void HideWindow(ref int x, ref int y, ref int width, ref int height)
        {
            int endX = 0, endY = 0;
            // The native call fills x, y and the end point, and width and height are derived
            // afterwards; an end of 30 with x 10 gives a width of 20.
            PartitionProvider.CloseSymbol(this.currentManager, ref x, ref y, ref endX, ref endY);
            width = endX - x;
            height = endY - y;
        }

        internal override void NavigateBuilder(EmulatorType bitmap, int x, int y)
        {
            PartitionProvider.ReplaceGroup(this.currentManager, bitmap.currentManager, x, y);
        }

        internal override void ReduceControl(byte[] data, uint width, uint height, int stride, double value)
        {
            // Each method that takes data has a byte array overload and an IntPtr overload, and
            // the two are routed to different native functions, so use the overload that matches
            // how the caller holds the data.
            PartitionProvider.SearchResource(this.currentManager, data, width, height, stride, value);
        }

        internal override void ReduceControl(IntPtr data, uint width, uint height, int stride, double value)
        {
            PartitionProvider.NavigateSymbol(this.currentManager, data, width, height, stride, value);
        }

        internal override void ClosePage(byte[] data, uint width, uint height, int stride, double value)
        {
            PartitionProvider.ToggleGroup(this.currentManager, data, width, height, stride, value);
        }

        internal override void ClosePage(IntPtr data, uint width, uint height, int stride, double value)
        {
            PartitionProvider.LoadDialog(this.currentManager, data, width, height, stride, value);
        }

        internal override void SelectOutline(IntPtr data, uint width, uint height, int stride, double value)
        {
            // SelectOutline exists only as an IntPtr overload.
            PartitionProvider.QuoteDisk(this.currentManager, data, width, height, stride, value);
        }

        internal override void RebuildActivity(byte[] data, uint width, uint height, int stride, double value)
        {
            PartitionProvider.HideContext(this.currentManager, data, width, height, stride, value);
        }

        internal override void RebuildActivity(IntPtr data, uint width, uint height, int stride, double value)
        {
            PartitionProvider.OpenBitmap(this.currentManager, data, width, height, stride, value);
        }

        internal override void SelectImage(byte[] data, uint width, uint height, int stride, byte[] extraData, uint extraLength, double value)
        {
            // extraLength is passed as given, not taken from extraData, so the caller must keep
            // the two consistent.
            PartitionProvider.SelectNode(this.currentManager, data, width, height, stride, extraData, extraLength, value);
        }

        internal override void SelectImage(IntPtr data, uint width, uint height, int stride, byte[] extraData, uint extraLength, double value)
        {
            PartitionProvider.ClearSelection(this.currentManager, data, width, height, stride, extraData, extraLength, value);
        }

        internal override void SelectVector(byte[] data, uint width, uint height, int stride, byte[] extraData, double value)
        {
            // SelectVector sends no length along with extraData.
            PartitionProvider.RegisterToolbar(this.currentManager, data, width, height, stride, extraData, value);
        }

        internal override void SelectVector(IntPtr data, uint width, uint height, int stride, byte[] extraData, double value)
        {
            PartitionProvider.SaveClient(this.currentManager, data, width, height, stride, extraData, value);
        }

        internal override void ClearPane(double value1, double value2, double value3, double value4, DiskList firstColor, DiskList secondColor, bool flag)
        {
            // DiskList.ShowStub packs each color into one unsigned integer, and flag is sent as 1
            // or 0.
            PartitionProvider.UnregisterStream(this.currentManager, value1, value2, value3, value4, firstColor.ShowStub(), secondColor.ShowStub(), flag ? 1 : 0);
        }

        internal override void EditSolution(EmulatorType bitmap, double value)
        {
            // A null bitmap throws NullReferenceException when its handle is read.
            PartitionProvider.NavigateTreeNode(this.currentManager, bitmap.currentManager, value);
        }
    }
}
