/*
 * Maps an output span into source space: ConnectStub transforms both span ends through the matrix
 * into 24.8 fixed point and builds one GroupSite per axis over the span's length; samplers then
 * read the current position with CloseAspect and call FreeAssistant after each pixel.
 * DeleteDatabase restarts both GroupSites from their current values toward a new end point.
 */
using MivaFen.Graphics;

namespace MivaFen.Render.Xamarin.Mac
{
    /// <summary>
    /// Input and Output data position.
    /// </summary>
    internal class BuilderHelper
    {
        const int SubpixelShift = 8;
        private const int SubpixelScale = 256;
        PdfMatrix matrix;
        GroupSite xInterpolator;
        GroupSite yInterpolator;

        internal BuilderHelper(PdfMatrix transform)
        {
            this.matrix = transform;
        }

        BuilderHelper(PdfMatrix transform, double x, double y, int length)
            : this(transform)
        {
            this.ConnectStub(x, y, length);
        }

        internal PdfMatrix ProcessFile
        {
            get { return this.matrix; }
        }

        internal void ConnectStub(double x, double y, int length)
        {
            double dstX = x;
            double dstY = y;
            this.matrix.TransformPoint(ref dstX, ref dstY);
            // Scale by 256 and add 0.5 before truncation, e.g. 10.3 becomes 2637, whose >> 8 is
            // pixel 10.
            int startX = (int)(dstX * 256 + 0.5);
            int startY = (int)(dstY * 256 + 0.5);

            // The end is (x + length, y) mapped through the same matrix.
            dstX = x + length;
            dstY = y;

            this.matrix.TransformPoint(ref dstX, ref dstY);
            int endX = (int)(dstX * 256 + 0.5);
            int endY = (int)(dstY * 256 + 0.5);

            this.xInterpolator = new GroupSite(startX, endX, length);
            this.yInterpolator = new GroupSite(startY, endY, length);
        }

        internal void DeleteDatabase(double x, double y, int length)
        {
            this.matrix.TransformPoint(ref x, ref y);

            this.xInterpolator = new GroupSite(this.xInterpolator.FreeAssistant, (int)(x * 256 + 0.5), length);
            this.yInterpolator = new GroupSite(this.yInterpolator.FreeAssistant, (int)(y * 256 + 0.5), length);
        }

        public static BuilderHelper FreeAssistant(BuilderHelper helper)
        {
            // Both axes are replaced together so x and y stay on the same output pixel.
            helper.xInterpolator = GroupSite.CloseAspect(helper.xInterpolator);
            helper.yInterpolator = GroupSite.CloseAspect(helper.yInterpolator);

            return helper;
        }

        internal void CloseAspect(ref int x, ref int y)
        {
            x = this.xInterpolator.FreeAssistant;
            y = this.yInterpolator.FreeAssistant;
        }
    }
}
