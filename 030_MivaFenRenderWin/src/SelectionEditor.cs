/*
 * Renders a run of output pixels by bilinearly sampling a source image held as one strip of three
 * bytes per pixel. The constructor passes its arguments to the AddinFactory base and sets the
 * per-pixel byte stride. ViewOutline first positions rootPath with BuildPage. For each output
 * pixel it then gets an 8.8 fixed-point source coordinate from rootPath.ClearAssembly, blends the
 * four neighbouring source pixels and writes one packed int. It advances rootPath with
 * DeviceInvoker.ShowReference before the next pixel.
 */
namespace MivaFen.Render.Win
{
    internal class SelectionEditor : AddinFactory
    {
        internal SelectionEditor(global::MivaFen.Content.PdfVisualImage  activeManager,   DeviceInvoker dataPosition,   byte nextFilter)  : base(activeManager, dataPosition, nextFilter) 
        {
            // This is the byte stride per source pixel in every offset calculation, so each sample
            // reads three consecutive bytes.
            versionCollection = 3;
        }
        /// <summary>
        /// Writes into activeManager from index dataPosition onward, one int per pixel,
        /// parentVersion pixels in all; because the loop is do-while, one pixel is still written
        /// when parentVersion is zero or negative.
        /// </summary>
        internal override void ViewOutline(  int[]  activeManager , int dataPosition , int nextFilter ,  int managerToken , int parentVersion)
        {
            rootPath.BuildPage(nextFilter + rootUrl, managerToken + queryInstance, parentVersion);
            byte[] pixels = (syncObjectDisposed.ImageStream as MivaFen.Core.PdfImageStream).Strips[0];
            int width =syncObjectDisposed.Width;
            int height = syncObjectDisposed.Height;
            int[] components = new int[3];
                do
                {
                int offset;
                int fractionalX = 0; int fractionalY = 0;
                rootPath.ClearAssembly(ref fractionalX, ref fractionalY);
                // Coordinates carry 8 fractional bits: for example 0x1A40 splits into base 26 and
                // fraction 64.
                fractionalX -=captionID; fractionalY -= lastCancel;
                int baseX = fractionalX >> 8;
                int baseY = fractionalY >> 8;
                // 0x8000 is half of the 1 << 16 divisor applied by the final shifts, so each
                // component is rounded rather than truncated.
                components[0] = components[1] = components[2] = 0x8000;
                    fractionalX &= 0xff;
                    fractionalY &= 0xff;
                    int weight;
                    int x = baseX;
                    // Clamping to the image edge repeats border pixels instead of reading outside
                    // the strip.
                    if (x < 0) { x = 0; }
                    if (x >= width) { x = width - 1; }
                    int y = baseY;
                    if (y < 0) { y = 0; }
                    if (y >= height) { y = height - 1; }
                    // Rows are indexed from the bottom of the strip, so row y is stored at Height
                    // - y - 1.
                    offset = ((syncObjectDisposed.Height - y - 1) * width + x) * versionCollection;
                    // Each weight multiplies the distances to the opposite neighbour on both axes,
                    // so the nearer source pixel counts more.
                    weight = (keywordsEnabled - fractionalX) * (keywordsEnabled - fractionalY);
                    components[0] += weight * pixels[offset++];
                    components[1] += weight * pixels[offset++];
                    components[2] += weight * pixels[offset];
                    x = baseX + 1;
                    if (x < 0) { x = 0; }
                    if (x >= width) { x = width - 1; }
                    offset = ((syncObjectDisposed.Height - y - 1) * width + x) * versionCollection;
                    weight = fractionalX * (keywordsEnabled - fractionalY);
                    components[0] += weight * pixels[offset++];
                    components[1] += weight * pixels[offset++];
                    components[2] += weight * pixels[offset];
                    x = baseX;
                    if (x < 0) { x = 0; }
                    if (x >= width) { x = width - 1; }
                    y = baseY + 1;
                    if (y < 0) { y = 0; }
                    if (y >= height) { y = height - 1; }
                    offset = ((syncObjectDisposed.Height - y - 1) * width + x) * versionCollection;
                    weight = (keywordsEnabled - fractionalX) * fractionalY;
                    components[0] += weight * pixels[offset++];
                    components[1] += weight * pixels[offset++];
                    components[2] += weight * pixels[offset];
                    x = baseX + 1;
                    if (x < 0) { x = 0; }
                    if (x >= width) { x = width - 1; }
                    offset = ((syncObjectDisposed.Height - y - 1) * width + x) * versionCollection;
                    weight = fractionalX * fractionalY;
                    components[0] += weight * pixels[offset++];
                    components[1] += weight * pixels[offset++];
                    components[2] += weight * pixels[offset];
                    // firstGenerator fills the top byte, and each component contributes one byte
                    // taken from its sum after the 16-bit shift.
                    activeManager[dataPosition] = (firstGenerator << 24) + ((components[0] >> 16) << 16) + ((components[1] >> 16) << 8) + (components[2] >> 16);
                    dataPosition++;
                rootPath = DeviceInvoker.ShowReference(rootPath);
                parentVersion--;
                } while (parentVersion > 0);
        }
    }
}
