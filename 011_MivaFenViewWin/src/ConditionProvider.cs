using MivaFen.Parsing;
using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace MivaFen.View.Win
{
    /// <summary>
    /// Represents a helper class for rendering backgrounds.
    /// </summary>
    internal class ConditionProvider : IDisposable
    {
        /// <summary>
        /// Represents max allowed image in width and height.
        /// </summary>
        internal const int ExtSize = 512;

        private const int ByteMask = 255;
        private const int ByteShift = 8;
        private const int ImageSizeShift = 16;
        private const int ImageSizeMask = 65535;
        private const int DocumentHashShift = 32;
        private const int DocumentHashMask = 16777215;
        private const int PageIndexShift = 56;
        private const int PageIndexMask = 127;

        internal const int AnnotationFlagShift = 63;

        internal const int AnnotationFlagMask = 1;

#if !PORTABLE
        private RegistryOptions request;
        private int listIndex;
        private long identifier;
        private int width;
        private int height;
        private bool needsRender;
        private int[] buffer;
        private bool disposed;
        private bool isRendering;
        private NetworkService image;
#endif

        /// <summary>
        /// Initializes a new instance of the <see cref="ConditionProvider"/> class.
        /// </summary>
#if !PORTABLE
        internal ConditionProvider(PathTable request, int annotationFlag, int imageSize, int row, int column, int width, int height)
        {
            this.request = request;
            this.width = width;
            this.height = height;
            this.needsRender = true;

            this.identifier = (long)annotationFlag << ConditionProvider.AnnotationFlagShift | (long)request.UnregisterClient.DocumentID << PageIndexShift;
            this.identifier |= (long)request.SaveClient.EditResource << DocumentHashShift | (long)imageSize << ImageSizeShift | (long)row << 8 | column;
            this.listIndex = request.OrderMethod;
        }

        internal ConditionProvider(AssistantToken request, int annotationFlag, int imageSize, int row, int column, int width, int height)
        {
            this.request = request;
            this.width = width;
            this.height = height;
            this.needsRender = true;

            this.identifier = (long)annotationFlag << ConditionProvider.AnnotationFlagShift | (long)request.ResolveDomain.UnregisterClient.DocumentID << PageIndexShift;
            this.identifier |= (long)request.CopyIcon.OrderSymbol << DocumentHashShift | (long)imageSize << ImageSizeShift | (long)row << 8 | column;
            this.listIndex = request.OrderMethod;

            this.needsRender = true;
        }
#endif

        /// <summary>
        /// Gets or sets the page rendering or annotation request.
        /// </summary>
        internal RegistryOptions HideBuilder
        {
            get { return this.request; }
            set { request = value; }
        }

        /// <summary>
        /// Gets or sets the index of the list.
        /// </summary>
        internal int ListDisk
        {
            get { return listIndex; }
            set { this.listIndex = value; }
        }

        /// <summary>
        /// Gets the image identifier.
        /// </summary>
        /// <remarks>
        /// Identifier structure, from the highest bit.
        /// <pre>
        /// 1 bit  - Annotation flag.
        /// 7 bit  - Page index.
        /// 24 bit - Document hash code.
        /// 16 bit - Image size.
        /// 8 bit  - Vertical tile index.
        /// 8 bit  - Horizontal tile index.
        /// </pre>
        /// </remarks>
        internal long OrderSymbol
        {
            get { return identifier; }
        }

        /// <summary>
        /// Gets the annotation flag.
        /// </summary>
        internal int RegisterNetwork
        {
            get { return (int)(this.identifier >> ConditionProvider.AnnotationFlagShift & 1); }
        }

        /// <summary>
        /// Gets the index of the page.
        /// </summary>
        internal int RemoveIcon
        {
            get { return (int)(this.identifier >> PageIndexShift & 127); }
        }

        /// <summary>
        /// Gets the document hash code.
        /// </summary>
        internal int SelectPackage
        {
            get { return (int)(this.identifier >> DocumentHashShift & 16777215); }
        }

        /// <summary>
        /// Gets the size of the image.
        /// </summary>
        internal int DetachMenu
        {
            get { return (int)(this.identifier >> ImageSizeShift & 65535); }
        }

        /// <summary>
        /// Gets the vertical tile index.
        /// </summary>
        internal int ToggleView
        {
            get { return (int)(this.identifier >> 8 & 255); }
        }
      
        /// <summary>
        /// Gets the horizontal tile index.
        /// </summary>
        internal int QuoteLine
        {
            get { return (int)(this.identifier & 255); }
        }

        /// <summary>
        /// Gets image render offset in x coordinate.
        /// </summary>
        internal int CleanToolbox
        {
            get { return QuoteLine * ConditionProvider.ExtSize; }
        }

        /// <summary>
        /// Gets image render offset in y coordinate.
        /// </summary>
        internal int SplitNode
        {
            get { return this.ToggleView * ConditionProvider.ExtSize; }
        }

        /// <summary>
        /// Gets the image width.
        /// </summary>
        internal int ResolveClient
        {
            get { return this.width; }
        }

        /// <summary>
        /// Gets the image height.
        /// </summary>
        internal int RemoveLine
        {
            get { return this.height; }
        }

        /// <summary>
        /// Gets or sets whether this instance still needs rendering.
        /// </summary>
        internal bool DeleteRegistry
        {
            get { return this.needsRender; }
            set { this.needsRender = value; }
        }

        /// <summary>
        /// Gets or sets the pixel buffer.
        /// </summary>
        internal int[] SplitActivator
        {
            get { return buffer; }
            set { this.buffer = value; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is disposed.
        /// </summary>
        internal bool DetachAssistant
        {
            get { return this.disposed; }
        }

        /// <summary>
        /// Gets or sets wheter this instance page is being rendered.
        /// </summary>
        internal bool RebuildDrive
        {
            get { return this.isRendering; }
            set { isRendering = value; }
        }

        /// <summary>
        /// Updates this instance with the information from the specified instance.
        /// </summary>
        /// <param name="source">The background properties.</param>
        internal void JoinWindow(ConditionProvider source)
        {
            this.identifier = source.OrderSymbol;
            this.width = source.ResolveClient;
            this.height = source.RemoveLine;
            this.request = source.HideBuilder;
            this.listIndex = source.ListDisk;
        }

        /// <summary>
        /// Finalizes an instance of the <see cref="ConditionProvider"/> class.
        /// </summary>
        ~ConditionProvider()
        {
            this.HideConnection(false);
        }
        
        /// <summary>
        /// Releases unmanaged and - optionally - managed resources
        /// </summary>
        public void Dispose()
        {
            this.HideConnection(true);
            System.GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Gets the image.
        /// </summary>
        /// <value>The image.</value>
        internal NetworkService RebuildDomain
        {
            get { return this.image; }
        }

        /// <summary>
        /// Creates image for current properties.
        /// </summary>
        internal void DeleteProcess(bool transparent, double scale, ActionToken options)
        {
#if !PORTABLE
            // create image of current size.
            NetworkService image = new NetworkService(this.width, this.height, (float)scale, options);

            // clear image.
            DisposeDirectory(image, transparent);

            this.image = image;
#endif
        }

        /// <summary>
        /// Gets a value indicating whether the image is created.
        /// </summary>
        internal bool DisposeSolution
        {
            get { return image != null; }
        }

        internal void AllocateEditor()
        {
        }

        internal void RebuildView()
        {
        }

        /// <summary>
        /// Painting image buffer on image.
        /// </summary>
        /// <param name="newImageBuffer">The new image buffer.</param>
        /// <param name="startX">The start X.</param>
        /// <param name="startY">The start Y.</param>
        /// <param name="stride">The stride.</param>
        internal void DetachImage(int[] newImageBuffer, int startX, int startY, int stride)
        {
#if !PORTABLE
            // paint image lines onto background image.
            for (int i = 0; i < this.height; i++)
            {
                System.Runtime.InteropServices.Marshal.Copy(newImageBuffer, (i + startY) * stride + startX, IntPtr.Add(this.image.EditResource, i * this.width * 4), this.width);
            }
#endif
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
        protected virtual void HideConnection(bool disposing)
        {
            if (!this.disposed)
            {
                // release image.
                if (this.image != null)
                {
                    this.image.Dispose();
                    this.image = null;
                }

                this.disposed = true;
            }
        }

        /// <summary>
        /// Fills image.
        /// </summary>
        /// <param name="image">The image.</param>
        /// <param name="transparent">if set to <c>true</c> [transparent].</param>
        internal void DisposeDirectory(NetworkService image, bool transparent)
        {
            if (image != null)
            {
                using (Graphics g = Graphics.FromImage(image.DeploySelection))
                {
                    g.Clear(transparent ? Color.Transparent : Color.White);
                }
            }
        }
    }
}
