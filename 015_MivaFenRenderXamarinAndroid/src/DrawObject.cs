/*
 * Shared state for filters that write runs of output pixels, plus the fixed-point coordinate
 * interpolator they read. EmulatorDesigner holds the source image, the interpolator, a global
 * alpha and pixel-centre offsets. Subclasses override ConnectStream to derive scale factors and
 * ExitOutline to fill a run. WindowOptions maps a run's ends through a matrix into 1/256-pixel
 * units and is read, then stepped, once per pixel.
 */
namespace MivaFen.Render.Xamarin.Android
{
    using MivaFen.Content;
    using MivaFen.Graphics;

    internal class EmulatorDesigner
    {
        protected const int activeOptions = 256;
        protected const int nodeAvailable = 8;
        protected const int variableCount = 255;

        protected WindowOptions rootReason;
        protected PdfVisualImage keywordsMap;
        protected int containerInitialized;
        protected int nodeCache;
        protected double lastLock;
        protected double reasonInitialized;
        protected int filterID;
        protected byte cancelList;

        internal EmulatorDesigner(PdfVisualImage image, WindowOptions sampler, byte alpha)
        {
            this.keywordsMap = image;
            this.rootReason = sampler;
            this.cancelList = alpha;
            // The 0.5 offsets sample at pixel centres; 128 is half of one 256-unit pixel, added to
            // subpixel positions in SolutionQueue.
            this.lastLock = this.reasonInitialized = 0.5;
            this.containerInitialized = this.nodeCache = 128;
        }

        internal WindowOptions PrintDockingPane
        {
            get => this.rootReason;
            set => this.rootReason = value;
        }

        internal PdfVisualImage LoadBuilder => this.keywordsMap;

        /// <summary>
        /// No-op hooks that QueueSettings and SolutionQueue override.
        /// </summary>
        internal virtual void ConnectStream()
        {
        }

        internal virtual void ExitOutline(
            int[] targetPixels,
           int targetOffset,
           int x,
           int y,
           int count)
        {
        }
    }

    /// <summary>
    /// Interpolates transformed coordinates with eight fraction bits, keeping one ToolbarHelper per
    /// axis.
    /// </summary>
    internal class WindowOptions
    {
        private const int subpixelBits = 8;
        private const int subpixelScale = 1 << subpixelBits;

        private PdfMatrix matrix;
        private ToolbarHelper xStepper, yStepper;

        internal WindowOptions(PdfMatrix matrix) => this.matrix = matrix;

        private WindowOptions(
            PdfMatrix matrix,
            double x,
            double y,
            int quality)
            : this(matrix) => this.RegisterResource(x, y, quality);

        internal PdfMatrix DeployMenuItem => this.matrix;

        /// <summary>
        /// Transforms the start point and the point quality pixels to its right. Both are converted
        /// to 1/256 units with rounding (10.5 becomes 2688), and each stepper is set to span them
        /// in quality steps.
        /// </summary>
        internal void RegisterResource(double xPos, double yPos, int quality)
        {
            double x0 = xPos, y0 = yPos;
            this.matrix.TransformPoint(ref x0, ref y0);
            int px0 = (int)((x0 * subpixelScale) + 0.5);
            int py0 = (int)((y0 * subpixelScale) + 0.5);
            double x1 = xPos + quality, y1 = yPos;
            this.matrix.TransformPoint(ref x1, ref y1);
            int px1 = (int)((x1 * subpixelScale) + 0.5);
            int py1 = (int)((y1 * subpixelScale) + 0.5);

            this.xStepper = new ToolbarHelper(px0, px1, quality);
            this.yStepper = new ToolbarHelper(py0, py1, quality);
        }

        /// <summary>
        /// Restarts both steppers from their current values toward a new transformed end point.
        /// </summary>
        internal void ReduceSymbol(double xoffset, double yoffset, int quality)
        {
            double x = xoffset, y = yoffset;
            this.matrix.TransformPoint(ref x, ref y);
            this.xStepper = new ToolbarHelper(this.xStepper.RebuildView, (int)((x * subpixelScale) + 0.5), quality);
            this.yStepper = new ToolbarHelper(this.yStepper.RebuildView, (int)((y * subpixelScale) + 0.5), quality);
        }

        /// <summary>
        /// Replaces each stepper with the result of ToolbarHelper.DisableDockingPane; SolutionQueue
        /// calls this once per written pixel.
        /// </summary>
        public static WindowOptions RebuildView(WindowOptions options)
        {
            options.xStepper = ToolbarHelper.DisableDockingPane(options.xStepper);
            options.yStepper = ToolbarHelper.DisableDockingPane(options.yStepper);
            return options;
        }

        /// <summary>
        /// Reads the current positions in 1/256 units.
        /// </summary>
        internal void DisableDockingPane(ref int xOff, ref int yOff)
        {
            xOff = this.xStepper.RebuildView;
            yOff = this.yStepper.RebuildView;
        }
    }
}
