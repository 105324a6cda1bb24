/*
 * Writes spans of four-byte pixels into a byte strip surface through activePath.QuoteSymbol. Each
 * method picks a row by subtracting Bounds.Y1 and a byte offset by subtracting Bounds.X1 and
 * multiplying by four, so the bitmap covers only the surface's bounds. Segment spans,
 * packed-colour spans and backdrop rectangles all go through that one call.
 */
namespace SeldaZo
{
    using System;

    using MivaFen;
    using MivaFen.Rendering;
    using MivaFen.Rendering.RenderingSurfaces;

    internal class MenuItemLoader : ConfigHelper
    {
        #region MenuItemLoader Private Fields

        private PdfStripRenderingSurface<byte> backupState;
        private byte[] currentColor;
        /// <summary>
        /// Pixel capacity of the scratch buffer, 65536, so LoadDomain expects userData no larger
        /// than that.
        /// </summary>
        private const Int32 colorSpaceName = 256 * 256;

        #endregion

        #region Constructor

        internal MenuItemLoader(PdfStripRenderingSurface<byte> backupState)
        {
            this.backupState = backupState;
            this.currentColor = new byte[4 * colorSpaceName];
        }

        #endregion

        #region MenuItemLoader Protected Methods

        internal override void TestAssembly(PaneAttribute handler)
        {
            Int32 y1 = handler.UncheckDatabase;
            for (Int32 i = 1, count = handler.TestContext(); i <= count; i++)
            {
                // Segments are read from index 1 to TestContext() inclusive, all on row
                // UncheckDatabase. Example: with Bounds.X1 = 100 a segment at x 110 starts at byte
                // 40.
                Method seg = handler.wrapperSet[i];

                this.activePath.QuoteSymbol(this.backupState.Bitmap[y1 - this.backupState.Bounds.Y1],
                    (seg.userDataAvailable - this.backupState.Bounds.X1) * sizeof(UInt32), seg.userDataInitialized, handler.variableInstance, handler.syncObjectID, seg.valuesAvailable);
            }
        }

        internal override void LoadDomain(Int32 base_x, Int32 base_y, Int32 userData, Int32[] iccProfileData, Int32 offset, byte[] currentColor, Int32 offsetInByteArray)
        {
            for(Int32 i = 0; i < userData; i++)
            {
                // The packed ARGB int is split into bytes in R, G, B, A order. Example: 0x80102030
                // gives 0x10, 0x20, 0x30, 0x80.
                this.currentColor[4 * i + 3] = (byte)((iccProfileData[offset + i] >> 24) & 0xFF);
                this.currentColor[4 * i + 0] = (byte)((iccProfileData[offset + i] >> 16) & 0xFF);
                this.currentColor[4 * i + 1] = (byte)((iccProfileData[offset + i] >> 8) & 0xFF);
                this.currentColor[4 * i + 2] = (byte)(iccProfileData[offset + i] & 0xFF);
            }

            // The scratch field is read from index 0, while the parameter of the same name and its
            // offset are passed on as a separate source.
            this.activePath.QuoteSymbol(this.backupState.Bitmap[base_y - this.backupState.Bounds.Y1],
                (base_x - this.backupState.Bounds.X1) * sizeof(UInt32), userData, this.currentColor, 0, currentColor, offsetInByteArray);
        }

        internal override void RegisterQueue(PdfRenderingSurface backdropSurface, Int32 backdrop_x, Int32 backdrop_y, Int32 surfaceWidth, Int32 surfaceHeight, Int32 destinationX, Int32 destinationY, IMaskRenderingSurface mask_surface, Int32 mask_x)
        {
            byte[][] surface_Bitmap = (backdropSurface as PdfStripRenderingSurface<byte>).Bitmap;

            Int32 mask_sourceX = backdrop_x;
            Int32 maskWrite = 0;
            byte[][] mask;

            if (mask_surface == null)
            {
                // Without a mask, one row of 255 bytes as wide as the backdrop serves every loop
                // row: maskWrite stays 0, so mask[row * maskWrite] always picks that row, read
                // from column 0.
                mask_sourceX = 0;
                mask = new byte[1][];
                mask[0] = new byte[backdropSurface.Width];
                for (int i = 0; i < mask[0].Length; i++)
                {
                    mask[0][i] = 255;
                }
            }
            else
            {
                // With a mask, maskWrite 1 makes the mask row equal the loop row, read from
                // backdrop_x.
                maskWrite = 1;
                mask = (mask_surface as PdfGray8StripRenderingSurface).Bitmap;
            }

            for (Int32 row = 0; row < surfaceHeight; row++)
            {
                // Destination and backdrop rows are each shifted by their own surface's Bounds.Y1,
                // and the backdrop offset is backdrop_x times four bytes.
                this.activePath.QuoteSymbol(this.backupState.Bitmap[row + destinationY - this.backupState.Bounds.Y1],
                    (destinationX - this.backupState.Bounds.X1) * sizeof(UInt32), surfaceWidth,
                    surface_Bitmap[row + backdrop_y - backdropSurface.Bounds.Y1], backdrop_x * sizeof(UInt32),
                    mask[row * maskWrite], mask_sourceX);
            }
        }


        #endregion
    }
}
