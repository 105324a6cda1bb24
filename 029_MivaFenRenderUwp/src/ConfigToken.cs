/*
 * Writes rendered pixels into a PdfStripRenderingSurface<byte>, whose Bitmap holds one byte array
 * per row. Each override picks the row array by row - Bounds.Y1 and a byte offset of (column -
 * Bounds.X1) * 3, which gives three bytes per destination pixel. It then hands both, with the
 * source data, to addressLength.DisableProject. ProcessPath stages colors in the shared
 * RGBDscanLine buffer, so calls on one instance must not overlap.
 */
using MivaFen.Core.Xfa;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Uwp
{
    internal class ConfigToken : FormToken
    {
        PdfStripRenderingSurface<byte> uwpBitmapSurface;
        byte[] RGBDscanLine;
        const int RGBDscanLineWidthFactor = 65536;

        internal ConfigToken(PdfStripRenderingSurface<byte> uwpBitmapSurface)
        {
            this.uwpBitmapSurface = uwpBitmapSurface;
            RGBDscanLine = new byte[4 * RGBDscanLineWidthFactor];
        }

        internal override void IncreaseTreeNode(ActionSet source)
        {
            int rowy = source.UnregisterDeployment;
            int nDXC = source.TestPlugin();
            // Spans run from keywordsHeader index 1 through the count TestPlugin returns, all on
            // row UnregisterDeployment. With pathCollection 13 and Bounds.X1 10, the span starts
            // at byte 9 of that row.
            for (int x = 1; x <= nDXC; x++)
            {
                ImageLoader stipple = source.keywordsHeader[x];
                addressLength.DisableProject(this.uwpBitmapSurface.Bitmap[rowy - this.uwpBitmapSurface.Bounds.Y1], (stipple.pathCollection - this.uwpBitmapSurface.Bounds.X1) * 3, stipple.generatorEnabled, source.sessionInstance, source.userDataToken, stipple.sessionLength);
            }
        }

        internal override void ProcessPath(int BMaskWidth, int rowy, int nWidth, int[] fLUT, int fColIndex, byte[] bmprow, int n)
        {
            // Stages nWidth colors as four bytes each, in R, G, B, A order, even though the target
            // uses three bytes per pixel. The buffer holds 65536 pixels.
            for (int i = 0; i < nWidth; i++)
            {
                RGBDscanLine[4 * i + 3] = (byte)((fLUT[fColIndex + i] >> 24) & 0xFF); // A
                RGBDscanLine[4 * i + 0] = (byte)((fLUT[fColIndex + i] >> 16) & 0xFF); // R
                RGBDscanLine[4 * i + 1] = (byte)((fLUT[fColIndex + i] >> 8) & 0xFF); // G
                RGBDscanLine[4 * i + 2] = (byte)((fLUT[fColIndex + i] >> 0) & 0xFF); // B
            }
            addressLength.DisableProject(this.uwpBitmapSurface.Bitmap[rowy - this.uwpBitmapSurface.Bounds.Y1], (BMaskWidth - this.uwpBitmapSurface.Bounds.X1) * 3, nWidth, RGBDscanLine, 0, bmprow, n);
        }

        internal override void ListDisk(PdfRenderingSurface background, int rowCompositeRun, int width, int maskFirstChanged, int bulletOffset, int pixelCount, int colorCount, IMaskRenderingSurface mask, int maskGroupCount)
        {
            byte[][] backdrop = (background as PdfStripRenderingSurface<byte>).Bitmap;
            int rowOfBulletCount = rowCompositeRun;
            int arrayIndex = 0;
            byte[][] bulletRow;

            // Without a mask, a single 0xFF row is built and arrayIndex stays 0.
            // bulletRow[rowCounter * arrayIndex] is then that row for every line, read from index
            // 0.
            if (mask == null)
            {
                maskGroupCount = 0;
                rowOfBulletCount = 0;

                bulletRow = new byte[1][];

                bulletRow[0] = new byte[background.pathID];

                for (int i = 0; i < background.pathID; i++)
                {
                    bulletRow[0][i] = 0xFF;
                }
            }
            else
            {
                // With a mask, arrayIndex 1 selects mask row rowCounter, which is read from column
                // rowCompositeRun.
                arrayIndex = 1;
                bulletRow = (mask as PdfGray8StripRenderingSurface).Bitmap;
            }

            for (int rowCounter = 0; rowCounter < bulletOffset; rowCounter++)
            {
                // Backdrop rows use four bytes per pixel, hence the * 4 beside the destination's *
                // 3.
                addressLength.DisableProject(this.uwpBitmapSurface.Bitmap[rowCounter + colorCount - this.uwpBitmapSurface.Bounds.Y1], (pixelCount - this.uwpBitmapSurface.Bounds.X1) * 3, maskFirstChanged, backdrop[rowCounter + width - background.Bounds.Y1], (rowCompositeRun - background.Bounds.X1) * 4, bulletRow[rowCounter * arrayIndex], rowOfBulletCount);
            }
        }
    }
}
