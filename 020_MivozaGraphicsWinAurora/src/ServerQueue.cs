/*
 * ServerQueue is the working subclass of TeltanexHelper. It opens a handle from a ComponentContext
 * handle through ResourceOptions.DisposeDrive and overrides each virtual member so the call goes
 * to a ResourceOptions function with that handle first. Wrapper arguments are reduced to their
 * handle fields, and rectangles given as width and height become right and bottom edges and back
 * again. Colors held in MemoryOptions are packed to UInt32. The handle is released once, by
 * Dispose or by the finalizer.
 */
using System;
using System.Security;
using MivaFen.Graphics;

namespace Mivoza.Graphics.Win.Aurora
{
    /// <exclude />
    [SuppressUnmanagedCodeSecurity]
    internal class ServerQueue : TeltanexHelper, IDisposable
    {
        /// <summary>
        /// Handle owned by this object, passed as the first argument by every override below.
        /// </summary>
        internal IntPtr currentNames;
        
        bool disposed = false;

        internal ServerQueue(ComponentContext context)
        {
            // Only the context's handle is copied here. The context object is not held, so its
            // lifetime is managed separately.
            this.currentNames = ResourceOptions.DisposeDrive(context.currentNames);

            if (this.currentNames == IntPtr.Zero)
            {
                throw new OutOfMemoryException(ConfigLoader.ShowSelection(125));
            }
        }
        
        protected virtual void FindDeployment(bool disposing)
        {
            if (this.disposed == false)
            {
                // The handle is zero only when the constructor threw, and the finalizer still runs
                // on that partly built object.
                if (this.currentNames != IntPtr.Zero)
                {
                    ResourceOptions.RemoveToolbox(this.currentNames);
                }

                this.disposed = true;
            }
        }

        ~ServerQueue()
        {
            this.FindDeployment(false);
        }

        /// <summary>
        /// Overrides the base no-op Dispose, so disposing through a TeltanexHelper reference also
        /// releases the handle.
        /// </summary>
        public override void Dispose()
        {
            this.FindDeployment(true);
            GC.SuppressFinalize(this);
        }

        internal override void ViewConfig(double value1, double value2, double value3, double value4, double value5, double value6)
        {
            ResourceOptions.FreeDevice(this.currentNames, value1, value2, value3, value4, value5, value6);
        }

        internal override void RegisterServer(double value1, double value2, double value3, double value4, double value5, double value6)
        {
            // Same six-value shape as ViewConfig but routed to a different ResourceOptions
            // function.
            ResourceOptions.CopyDockingPane(this.currentNames, value1, value2, value3, value4, value5, value6);
        }

        internal override void RebuildDevice(double value1, double value2, double value3, double value4)
        {
            ResourceOptions.EditConnection(this.currentNames, value1, value2, value3, value4);
        }

        internal override void PublishDialog(int value)
        {
            // Only this method checks a result: a nonzero return becomes an
            // InvalidOperationException.
            if (ResourceOptions.EditXmlFile(this.currentNames, value) != 0)
            {
                throw new InvalidOperationException(ConfigLoader.ShowSelection(64));
            }
        }

        internal override void ClearCommand(int value)
        {
            ResourceOptions.DeployGroup(this.currentNames, value);
        }

        internal override void InsertMenuItem(int value)
        {
            ResourceOptions.RebuildTextFile(this.currentNames, value);
        }

        internal override void ExtractTeltanex(double value1, double value2, double value3, double value4, double value5, double value6)
        {
            ResourceOptions.OrderActivity(this.currentNames, value1, value2, value3, value4, value5, value6);
        }

        internal override PdfMatrix PrintControl()
        {
            // Starts from the identity matrix (1, 0, 0, 1, 0, 0). The call fills all six by
            // reference, and any value it leaves alone stays at identity.
            double m11 = 1, m12 = 0, m21 = 0, m22 = 1, offsetX = 0, offsetY = 0;
            
            ResourceOptions.AddPackage(this.currentNames, ref m11, ref m12, ref m21, ref m22, ref offsetX, ref offsetY);

            return new PdfMatrix(m11, m12, m21, m22, offsetX, offsetY);
        }

        internal override PdfMatrix ConnectAssembly()
        {
            // Same pattern as PrintControl, filled by SaveBuilder instead.
            double m11 = 1, m12 = 0, m21 = 0, m22 = 1, offsetX = 0, offsetY = 0;

            ResourceOptions.SaveBuilder(this.currentNames, ref m11, ref m12, ref m21, ref m22, ref offsetX, ref offsetY);

            return new PdfMatrix(m11, m12, m21, m22, offsetX, offsetY);
        }

        internal override void ExtractAction(TreeNodeStream nodeStream, TextFileLayout layout)
        {
            // Both wrappers are read for their handles, so neither may be null here, unlike
            // InsertSolution's nodeStream.
            ResourceOptions.PrintOutline(this.currentNames, nodeStream.nextPropStore, layout.nextPropStore);
        }

        internal override void DeployForm(BitmapDesigner designer, TextFileLayout layout, int value1, int value2)
        {
            // The designer and layout handles go first, and the two ints pass through unchanged.
            ResourceOptions.OpenNode(this.currentNames, designer.nextPropStore, layout.nextPropStore, value1, value2);
        }

        internal override void CopyRegistry(SelectionResolver resolver, double value)
        {
            // The resolver must not be null, and only its handle is sent.
            ResourceOptions.ExtractNetwork(this.currentNames, resolver.nextPropStore, value);
        }

        internal override void InsertSolution(TextFileLayout layout, TreeNodeStream nodeStream, byte value1, byte value2)
        {
            // A null nodeStream is allowed and becomes IntPtr.Zero. The layout has no such check.
            IntPtr nodeStreamHandle = nodeStream != null ? nodeStream.nextPropStore : IntPtr.Zero;
            
            ResourceOptions.GenerateAspect(this.currentNames, layout.nextPropStore, nodeStreamHandle, value1, value2);
        }

        internal override void ClearQueue(int x, int y, int width, int height)
        {
            // Converts width and height to right and bottom edges: x 5 and width 10 give right 15.
            ResourceOptions.DisableView(this.currentNames, x, y, x + width, y + height);
        }

        internal override void DisposeReference(ComponentContext context)
        {
            // A null context is sent as IntPtr.Zero rather than rejected.
            if (context != null)
            {
                ResourceOptions.JoinStore(this.currentNames, context.currentNames);
            }
            else
            {
                ResourceOptions.JoinStore(this.currentNames, IntPtr.Zero);
            }
        }

        internal override void AddProcess(ref int x, ref int y, ref int width, ref int height)
        {
            // The call fills right and bottom, and may also change x and y.
            int right = 0, bottom = 0;

            ResourceOptions.PublishMenuItem(this.currentNames, ref x, ref y, ref right, ref bottom);

            // Computed after the call, so it uses the x and y the call returned: x 2 and right 12
            // give width 10.
            width = right - x;
            height = bottom - y;
        }

        internal override void ResolveDevice(ComponentContext context, int x, int y)
        {
            // The context must not be null here, unlike in DisposeReference.
            ResourceOptions.ListOutline(this.currentNames, context.currentNames, x, y);
        }

        internal override void OpenAspect(byte[] data, UInt32 value1, UInt32 value2, int value3, double value4)
        {
            // For each method below, the byte[] and IntPtr overloads go to separate
            // ResourceOptions functions. The IntPtr form hands over a pointer that must stay valid
            // for the call.
            ResourceOptions.ListDirectory(this.currentNames, data, value1, value2, value3, value4);
        }

        internal override void OpenAspect(IntPtr data, UInt32 value1, UInt32 value2, int value3, double value4)
        {
            ResourceOptions.AttachConfig(this.currentNames, data, value1, value2, value3, value4);
        }

        internal override void NavigateTreeNode(byte[] data, UInt32 value1, UInt32 value2, int value3, double value4)
        {
            ResourceOptions.RegisterMenu(this.currentNames, data, value1, value2, value3, value4);
        }

        internal override void NavigateTreeNode(IntPtr data, UInt32 value1, UInt32 value2, int value3, double value4)
        {
            ResourceOptions.LoadRegistry(this.currentNames, data, value1, value2, value3, value4);
        }

        internal override void ListPackage(IntPtr data, UInt32 value1, UInt32 value2, int value3, double value4)
        {
            // ListPackage has only a pointer form.
            ResourceOptions.EnableActivity(this.currentNames, data, value1, value2, value3, value4);
        }

        internal override void NavigateSolution(byte[] data, UInt32 value1, UInt32 value2, int value3, double value4)
        {
            ResourceOptions.EnableStore(this.currentNames, data, value1, value2, value3, value4);
        }

        internal override void NavigateSolution(IntPtr data, UInt32 value1, UInt32 value2, int value3, double value4)
        {
            ResourceOptions.PrintAssembly(this.currentNames, data, value1, value2, value3, value4);
        }

        internal override void SelectRegistry(byte[] data, UInt32 value1, UInt32 value2, int value3, byte[] extraData, UInt32 value4, double value5)
        {
            // Like the four-value overloads, plus extraData and value4 passed after the main data
            // set.
            ResourceOptions.SearchMethod(this.currentNames, data, value1, value2, value3, extraData, value4, value5);
        }

        internal override void SelectRegistry(IntPtr data, UInt32 value1, UInt32 value2, int value3, byte[] extraData, UInt32 value4, double value5)
        {
            ResourceOptions.RebuildProcess(this.currentNames, data, value1, value2, value3, extraData, value4, value5);
        }

        internal override void FreePage(byte[] data, UInt32 value1, UInt32 value2, int value3, byte[] extraData, double value4)
        {
            // Takes extraData but no second UInt32, unlike SelectRegistry.
            ResourceOptions.UnregisterAction(this.currentNames, data, value1, value2, value3, extraData, value4);
        }

        internal override void FreePage(IntPtr data, UInt32 value1, UInt32 value2, int value3, byte[] extraData, double value4)
        {
            ResourceOptions.LoadEmulator(this.currentNames, data, value1, value2, value3, extraData, value4);
        }

        internal override void RebuildDialog(double value1, double value2, double value3, double value4, MemoryOptions color1, MemoryOptions color2, bool flag)
        {
            // Each MemoryOptions is packed to one UInt32 by ShowSelection, and flag becomes 1 or
            // 0. Both colors must be non-null.
            ResourceOptions.JoinBuilder(this.currentNames, value1, value2, value3, value4, color1.ShowSelection(), color2.ShowSelection(), flag == true ? 1 : 0);
        }

		internal override void SortMethod(ComponentContext context, double value)
		{
			// The context must not be null, since its handle is read directly.
			ResourceOptions.AttachNode(this.currentNames, context.currentNames, value);
		}
    }
}
