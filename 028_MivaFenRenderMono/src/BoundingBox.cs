/*
 * Composites rasterized spans, runs of template pixels and masked image blocks into a 32-bit
 * integer surface. ProjectProvider is the span record that PackageToken.CopyNetwork reads: a start
 * x, a length and an offset passed on with each span. PackageToken turns every target coordinate
 * into a flat bitmap index relative to the surface bounds, and the inherited
 * previousOutput.ReduceTreeNode does the blending. DockingPaneProvider keeps a mask surface
 * together with an origin rectangle and forwards pixel-index and mask-line lookups to it.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Mono
{
    internal class ProjectProvider
    {
        #region Variables

        /// <summary>
        /// Start x of the span in device pixels; CopyNetwork subtracts the surface's left bound
        /// from it.
        /// </summary>
        internal int dataEnabled;

        /// <summary>
        /// Number of pixels in the span, passed to the blender as the run length.
        /// </summary>
        internal int wrapperDisposed;

        /// <summary>
        /// Offset passed as the last blender argument, next to the scanline's childMessage and
        /// fontToken.
        /// </summary>
        internal int wrapperHandle;

        #endregion Variables
    }
    ////////////////////////////////////////
    internal class PackageToken : ContextLayout
    {
        #region Variables

        /// <summary>
        /// Target surface: its Bounds give the origin subtracted from every coordinate, and its
        /// Width is the row stride of Bitmap.
        /// </summary>
        private PdfIntRenderingSurface surface;

        #endregion Variables

        #region Constructors

        internal PackageToken(PdfIntRenderingSurface pdfSurface)
            : base()
        {
            surface = pdfSurface;
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Blends each span of one finished scanline. Spans are read from index 1 through
        /// SelectNode() inclusive, so slot 0 of nextQuery is not read here. The flat index is (row
        /// - Y1) * Width + (x - X1): bounds starting at (10, 20), width 100, row 25 and span x 14
        /// give 5 * 100 + 4 = 504.
        /// </summary>
        internal override void CopyNetwork(ConfigDesigner scanline)
        {
            int row = scanline.DeployControl;
            int span_num = scanline.SelectNode();

            for (int i = 1; i <= span_num; i++)
            {
                var span = scanline.nextQuery[i];
                previousOutput.ReduceTreeNode(surface.Bitmap
                    , ((row - surface.Bounds.Y1) * surface.Width) + (span.dataEnabled - surface.Bounds.X1)
                    , span.wrapperDisposed, scanline.childMessage, scanline.fontToken, span.wrapperHandle);
            }
        }

        //generic template provider
        internal override void RegisterTemplate(int x, int y, int length, int[] templateBuffer, int templateOffset, byte[] templateAlpha, int templateAlphaOffset)
        {
            // Uses the same index arithmetic as CopyNetwork, applied to a single run of template
            // colors and alphas.
            previousOutput.ReduceTreeNode(surface.Bitmap, ((y - surface.Bounds.Y1) * surface.Width) + (x - surface.Bounds.X1), length, templateBuffer, templateOffset, templateAlpha, templateAlphaOffset);
        }

        internal override void ListRegistry(PdfRenderingSurface sourceSurface, int sourceX, int sourceY, int width, int height, int targetX, int targetY, IMaskRenderingSurface maskSurface, int maskX)
        {
            int[] imagebuf = (sourceSurface as PdfIntRenderingSurface).Bitmap;
            int src_span_length = sourceX;
            int src_span_width = sourceSurface.Width;
            byte[] maskBuffer;

            // Without a mask, a single row of 255 values as wide as the source is built. Setting
            // the stride and start offset to zero makes every output row read that same fully
            // opaque row from offset 0.
            if (maskSurface == null)
            {
                maskX = 0;
                src_span_length = 0;
                src_span_width = 0;

                maskBuffer = new byte[sourceSurface.Width];

                for (int index = 0; index < sourceSurface.Width; index++)
                    maskBuffer[index] = 255;
            }
            else
            {
                // A supplied mask is read as a Gray8 surface; its rows are addressed with the
                // source width as stride, starting at sourceX.
                maskBuffer = (maskSurface as PdfGray8RenderingSurface).Bitmap;
            }

            for (int yi = 0; yi < height; yi++)
            {
                // The target index is the target position minus this surface's bounds; the source
                // index is the source position minus the source surface's bounds.
                previousOutput.ReduceTreeNode(surface.Bitmap
                    , ((yi + targetY - surface.Bounds.Y1) * surface.Width) + (targetX - surface.Bounds.X1)
                    , width, imagebuf, (((yi + sourceY - sourceSurface.Bounds.Y1) *
                    sourceSurface.Width) + sourceX), maskBuffer, ((yi * src_span_width) + src_span_length));
            }
        }

        #endregion Methods
    }
    ///////////////////////////////////////
    internal class DockingPaneProvider
    {
        #region Variables

        private int x;

        private int y;

        private int width;

        private int height;

        /// <summary>
        /// Mask surface that the lookups delegate to; it is null after the parameterless
        /// constructor until RegisterTemplate supplies one.
        /// </summary>
        internal IMaskRenderingSurface address;

        #endregion Variables

        #region Constructors

        internal DockingPaneProvider()
        {
            x = 0;
            y = 0;
            width = 0;
            height = 0;
            address = null;
        }

        internal DockingPaneProvider(IMaskRenderingSurface pdfSurface, int x, int y, int width, int height)
        {
            RegisterTemplate(pdfSurface, x, y, width, height);
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Passes the stored x, y origin and width to the mask surface along with the requested
        /// point.
        /// </summary>
        internal int AllocateProcess(int x, int y)
        {
            return address.GetIndexForPixel(x, y, this.x, this.y, width);
        }

        //mask image line provider
        internal byte[] CopyNetwork(int y)
        {
            // Passes the stored y origin along so the surface can resolve which mask row to
            // return.
            return address.GetMaskLine(y, this.y);
        }

        //maskrender provider
        internal void RegisterTemplate(IMaskRenderingSurface maskSurface, int x, int y, int width, int height)
        {
            // Overwrites any earlier mask and rectangle, so the same provider can be pointed at
            // another mask.
            address = maskSurface;
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }

        #endregion Methods
    }

    class ToolbarEditor
    {
        public ToolbarEditor() { }
        internal void ReduceTreeNode() { }
        internal void FreeRegistry(double x, double y, int command) { }
        private void SavePage() { }
        private void BatchBuildStub(int codeSegment) { }

        internal int BuildView(ref double x, ref double y) { return 0; }
    }
}
