using MivaFen.Graphics;
using System;


using System.Security;
using System.Runtime.ConstrainedExecution;

namespace Mivoza.Graphics.Wpf.Aurora
{
    /// <summary>
    /// Drawing context bound to a native target created from a NodeLoader. Every override forwards
    /// to native code with this handle.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    internal class DiskAttribute : BuilderScope, IDisposable
    {
        internal IntPtr handle;
        bool disposed;

        /// <summary>
        /// Releases the handle at most once. Both Dispose and the finalizer come through here.
        /// </summary>
        protected virtual void DeleteToolbar(bool disposing)
        {
            if (!disposed)
            {
                if (handle != IntPtr.Zero)
                {
                    Directory.NavigateOptions(handle);
                }

                disposed = true;
            }
        }

        ~DiskAttribute()
        {
            DeleteToolbar(false);
        }

        public override void Dispose()
        {
            DeleteToolbar(true);

            GC.SuppressFinalize(this);
        }
        
        
        /// <summary>
        /// target must not be null. A zero handle is reported as out of memory.
        /// </summary>
        internal DiskAttribute(NodeLoader target)
        {
            this.handle = Directory.RebuildVector(target.handle);
            if (this.handle == IntPtr.Zero)
                throw new OutOfMemoryException(StoreEventArgs.OrderProcess(125));
        }

        internal override void CloseIcon(double xOffsetX, double xOffsetY, double yOffsetX, double yOffsetY, double xOffset, double yOffset)
        {
            Directory.CheckPage(this.handle, xOffsetX, xOffsetY, yOffsetX, yOffsetY, xOffset, yOffset);
        }

        internal override void JoinMemory(double xScaleX, double xScaleY, double yScaleX, double yScaleY, double xShearX, double yShearY)
        {
            Directory.ViewOutline(this.handle, xScaleX, xScaleY, yScaleX, yScaleY, xShearX, yShearY);
        }

        internal override void CopyAssistant(double xScaleX, double xScaleY, double yScaleX, double yScaleY)
        {
            Directory.RemoveCommand(this.handle, xScaleX, xScaleY, yScaleX, yScaleY);
        }

        /// <summary>
        /// Unlike the other two channel setters, this one checks the native status, and any nonzero
        /// result throws.
        /// </summary>
        internal override void GenerateTeltanex(int strokeColorR)
        {
            if (Directory.CopySolution(handle, strokeColorR) != 0)
            {
                throw new InvalidOperationException(StoreEventArgs.OrderProcess(64));
            }
        }

        internal override void ChangeVector(int strokeColorG)
        {
            Directory.EditDevice(handle, strokeColorG);
        }

        internal override void ReduceBuilder(int strokeColorB)
        {
            Directory.CleanDockingPane(handle, strokeColorB);
        }

        internal override void InsertXmlFile(double fillColorR, double fillColorG, double fillColorB, double fillColorSum, double strokeColorSum, double opacity)
        {
            Directory.IncreaseTextFile(this.handle, fillColorR, fillColorG, fillColorB, fillColorSum, strokeColorSum, opacity);
        }

        internal override PdfMatrix ResolveClient()
        {
            // Outputs start at identity values (m11 = m22 = 1, the rest 0), so fields the native
            // call leaves untouched keep them.
            double m11 = 1.0, m12 = 0.0, m21 = 0.0, m22 = 1.0, offsetX = 0.0, offsetY = 0.0;

            Directory.ChangeIcon(handle, ref m11, ref m12, ref m21, ref m22, ref offsetX, ref offsetY);

            return new PdfMatrix(m11, m12, m21, m22, offsetX, offsetY);
        }

        internal override PdfMatrix ListPartition()
        {
            double m11 = 1.0, m12 = 0.0, m21 = 0.0, m22 = 1.0, offsetX = 0.0, offsetY = 0.0;

            // Same identity defaults as ResolveClient, but read through a different native call.
            Directory.EnableBitmap(handle, ref m11, ref m12, ref m21, ref m22, ref offsetX, ref offsetY);

            return new PdfMatrix(m11, m12, m21, m22, offsetX, offsetY);
        }

        internal override void GenerateActivator(ConditionDictionary rgbColorSpaceConversionMatrix, WindowSettings matrix)
        {
            Directory.ProcessPartition(handle, rgbColorSpaceConversionMatrix.handle, matrix.addressDisposed);
        }

        internal override void DisconnectBookmark(NodeQueue surface, WindowSettings conversionMatrix, int width, int height)
        {
            Directory.PublishMenu(handle, surface.handle, conversionMatrix.addressDisposed, width, height);
        }

        internal override void LoadXmlFile(OptionsInfo bitmap, double blurRadius)
        {
            Directory.UnregisterServer(handle, bitmap.handle, blurRadius);
        }

        internal override void CloseActivity(WindowSettings surface, ConditionDictionary shadowColor, byte offsetX, byte offsetY)
        {
            // A null shadow color is sent as a zero pointer. surface must not be null.
            IntPtr shadowMatrix = shadowColor != null ? shadowColor.handle : IntPtr.Zero;
            Directory.IncreaseToolbox(handle, surface.addressDisposed, shadowMatrix, offsetX, offsetY);
        }

        internal override void IncreaseProcess(int targetX, int targetY, int targetWidth, int targetHeight)
        {
            // Native code takes edges, not sizes. Example: x 10 and width 20 give right edge 30.
            Directory.CopyAssembly(handle, targetX, targetY, targetX + targetWidth, targetY + targetHeight);
        }

        /// <summary>
        /// A null brush is sent as a zero pointer.
        /// </summary>
        internal override void SelectConnection(NodeLoader brush)
        {
            if (brush != null)
            {
                Directory.HideCondition(handle, brush.handle);
            }
            else
            {
                Directory.HideCondition(handle, IntPtr.Zero);
            }
        }

        internal override void DeleteFile(ref int offsetX, ref int offsetY, ref int offsetWidth, ref int offsetHeight)
        {
            int offsetSize = 0, offsetPicture = 0;

            // Native code returns right and bottom edges, which are turned back into sizes.
            // Example: left 10 and right 30 give width 20.
            Directory.ExitRegistry(handle, ref offsetX, ref offsetY, ref offsetSize, ref offsetPicture);

            offsetWidth = offsetSize - offsetX;

            offsetHeight = offsetPicture - offsetY;
        }

        /// <summary>
        /// brush must not be null here, unlike SelectConnection.
        /// </summary>
        internal override void InsertConfig(NodeLoader brush, int width, int height)
        {
            Directory.AllocateOutline(handle, brush.handle, width, height);
        }

        /// <summary>
        /// Array and pointer overloads call separate native entry points, so each pair must stay
        /// matched to its own.
        /// </summary>
        internal override void ProcessTemplate(Byte[] brush, uint width, uint height, int stride, double dpi)
        {
            Directory.FreeServer(handle, brush, width, height, stride, dpi);
        }

        internal override void ProcessTemplate(IntPtr brush, uint width, uint height, int stride, double dpi)
        {
            Directory.RegisterComponent(handle, brush, width, height, stride, dpi);
        }

        internal override void ListPane(Byte[] brush, uint width, uint height, int stride, double dpi)
        {
            Directory.EditToolbar(handle, brush, width, height, stride, dpi);
        }

        internal override void ListPane(IntPtr brush, uint width, uint height, int stride, double dpi)
        {
            Directory.GenerateTextFile(handle, brush, width, height, stride, dpi);
        }

        internal override void BatchBuildStore(IntPtr brush, uint width, uint height, int stride, double dpi)
        {
            Directory.FormatOptions(handle, brush, width, height, stride, dpi);
        }

        internal override void QuoteBookmark(Byte[] brush, uint width, uint height, int stride, double dpi)
        {
            Directory.FindAspect(handle, brush, width, height, stride, dpi);
        }

        internal override void QuoteBookmark(IntPtr brush, uint width, uint height, int stride, double dpi)
        {
            Directory.InsertDockingPane(handle, brush, width, height, stride, dpi);
        }

        /// <summary>
        /// Only this pair passes maskWidth along with the mask array.
        /// </summary>
        internal override void FindTextFile(Byte[] brush, uint width, uint height, int stride, Byte[] bmask, uint maskWidth, double dpi)
        {
            Directory.EditBuilder(handle, brush, width, height, stride, bmask, maskWidth, dpi);
        }

        internal override void FindTextFile(IntPtr brush, uint width, uint height, int stride, Byte[] bmask, uint maskWidth, double dpi)
        {
            Directory.IncreaseIcon(handle, brush, width, height, stride, bmask, maskWidth, dpi);
        }

        internal override void EnableMenuItem(Byte[] brush, uint width, uint height, int stride, Byte[] bmask, double dpi)
        {
            Directory.GenerateAddin(handle, brush, width, height, stride, bmask, dpi);
        }

        internal override void EnableMenuItem(IntPtr brush, uint width, uint height, int stride, Byte[] bmask, double dpi)
        {
            Directory.ToggleReference(handle, brush, width, height, stride, bmask, dpi);
        }

        internal override void ToggleAction(double xScaleX, double xScaleY, double yScaleX, double yScaleY, Node center, Node radius, bool spreadMethod)
        {
            // center and radius are packed into 32-bit colors by Node.OrderProcess. spreadMethod
            // is sent as 0 or 1.
            Directory.FindNetwork(handle, xScaleX, xScaleY, yScaleX, yScaleY, center.OrderProcess(), radius.OrderProcess(), Convert.ToInt32(spreadMethod));
        }

        internal override void TogglePartition(NodeLoader gradientMap, double contrast)
        {
            Directory.OrderDomain(handle, gradientMap.handle, contrast);
        }

    }
}
