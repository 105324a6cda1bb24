/*
 * Writes rendered pixels into the flat bitmap of a PdfByteRenderingSurface, which uses four bytes
 * per pixel. Each override turns surface coordinates into the byte offset ((row - Bounds.Y1) *
 * pathID + column - Bounds.X1) * 4. It then passes the target array, that offset and its source
 * data to addressLength.LoadPath. ProcessPath first repacks colors into the shared RGBDscanLine
 * buffer, so calls on one instance must not overlap.
 */
using MivaFen.Core.Xfa;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Uwp
{
    internal class BuilderLayout : FormToken
    {
        PdfByteRenderingSurface uwpBitmapSurface;
        byte[] RGBDscanLine;
        const int RGBDscanLineWidthFactor = 32768;

        internal BuilderLayout(PdfByteRenderingSurface uwpBitmapSurface)
        {
            this.uwpBitmapSurface = uwpBitmapSurface;
            RGBDscanLine = new byte[4 * RGBDscanLineWidthFactor];
        }

        internal override void IncreaseTreeNode(ActionSet source)
        {
            int rowy = source.UnregisterDeployment;
            int nDXC = source.TestPlugin();
            // Spans are read from keywordsHeader index 1 through the count TestPlugin returns, all
            // on row UnregisterDeployment. With Bounds at (10, 20), pathID 100, row 25 and
            // pathCollection 13, the offset is (5 * 100 + 3) * 4 = 2012.
            for (int x = 1; x <= nDXC; x++)
            {
                ImageLoader stipple = source.keywordsHeader[x];
                addressLength.LoadPath(this.uwpBitmapSurface.Bitmap, ((rowy - this.uwpBitmapSurface.Bounds.Y1) * this.uwpBitmapSurface.pathID + stipple.pathCollection - this.uwpBitmapSurface.Bounds.X1) * 4, stipple.generatorEnabled, source.sessionInstance, source.userDataToken, stipple.sessionLength);
            }
        }

        internal override void ProcessPath(int BMaskWidth, int rowy, int nWidth, int[] fLUT, int fColIndex, byte[] bmprow, int n)
        {
            // Repacks nWidth ARGB integers into R, G, B, A byte order; nWidth must fit the
            // 32768-pixel buffer. For example, 0x80FF4020 becomes FF 40 20 80.
            for (int i = 0; i < nWidth; i++)
            {
                RGBDscanLine[4 * i + 3] = (byte)((fLUT[fColIndex + i] >> 24) & 0xFF); // A
                RGBDscanLine[4 * i + 0] = (byte)((fLUT[fColIndex + i] >> 16) & 0xFF); // R
                RGBDscanLine[4 * i + 1] = (byte)((fLUT[fColIndex + i] >> 8) & 0xFF); // G
                RGBDscanLine[4 * i + 2] = (byte)((fLUT[fColIndex + i] >> 0) & 0xFF); // B
            }
            addressLength.LoadPath(this.uwpBitmapSurface.Bitmap, ((rowy - this.uwpBitmapSurface.Bounds.Y1) * this.uwpBitmapSurface.pathID + BMaskWidth - this.uwpBitmapSurface.Bounds.X1) * 4, nWidth, RGBDscanLine, 0, bmprow, n);
        }

        internal override void ListDisk(PdfRenderingSurface background, int rowCompositeRun, int width, int maskFirstChanged, int bulletOffset, int pixelCount, int colorCount, IMaskRenderingSurface mask, int maskGroupCount)
        {
            byte[] backdrop = (background as PdfByteRenderingSurface).Bitmap;

            int rowOfBulletCount = rowCompositeRun;

            int pixelOffset = background.pathID;

            byte[] bulletRow;

            // Without a mask, one row of 0xFF bytes, as long as a background row, is built and
            // both mask offsets are zeroed. Every row then reads that same row from index 0.
            if (mask == null)
            {
                maskGroupCount = 0;
                rowOfBulletCount = 0;
                pixelOffset = 0;

                bulletRow = new byte[background.pathID];

                for (int i = 0; i < background.pathID; i++)
                {
                    bulletRow[i] = 0xFF;
                }
            }
            else
            {
                bulletRow = (mask as PdfGray8RenderingSurface).Bitmap;
            }

            // Copies bulletOffset rows of maskFirstChanged pixels. Destination rows start at
            // colorCount and column pixelCount, backdrop rows at width and column rowCompositeRun,
            // and mask data at rowCounter * pathID + rowCompositeRun.
            for (int rowCounter = 0; rowCounter < bulletOffset; rowCounter++)
            {
                addressLength.LoadPath(this.uwpBitmapSurface.Bitmap, ((rowCounter + colorCount - this.uwpBitmapSurface.Bounds.Y1) * this.uwpBitmapSurface.pathID + pixelCount - this.uwpBitmapSurface.Bounds.X1) * 4, maskFirstChanged, backdrop, ((rowCounter + width - background.Bounds.Y1) * background.pathID + rowCompositeRun - background.Bounds.X1) * 4, bulletRow, rowCounter * pixelOffset + rowOfBulletCount);
            }
        }
    }
}
