/*
 * Writes spans into an 8-bit grey strip surface through activePath.CloneMenu, reducing packed ARGB
 * colour to grey plus alpha. Coordinates are made relative to the surface by subtracting Bounds.X1
 * and Bounds.Y1, and the destination offset is a pixel index with no byte scaling. Grey is the
 * integer average of red, green and blue, both in ProcessBuilder and when LoadDomain fills its
 * two-byte-per-pixel scratch buffer.
 */
namespace SeldaZo
{
    using System;

    using MivaFen;
    using MivaFen.Rendering;
    using MivaFen.Rendering.RenderingSurfaces;

    internal class TeltanexStack : ConfigHelper
    {
        #region TeltanexStack Private Fields

        private PdfGray8StripRenderingSurface backupState;
        private byte[] currentColor;
        private const Int32 colorSpaceName = 256 * 256;

        #endregion

        #region Constructor

        internal TeltanexStack(PdfGray8StripRenderingSurface backupState)
        {
            this.backupState = backupState;
            // Two bytes per pixel for 65536 pixels, so LoadDomain expects userData no larger than
            // 65536.
            this.currentColor = new byte[2 * colorSpaceName];
        }

        #endregion

        #region Protected Methods

        internal override Int32 ProcessBuilder(Int32 input)
        {
            byte alpha = (byte)((input >> 24) & 0xFF);
            byte red = (byte)((input >> 16) & 0xFF);
            byte green = (byte)((input >> 8) & 0xFF);
            byte blue = (byte)(input & 0xFF);

            // Example: 0x80102030 has red 16, green 32 and blue 48; their sum 96 divided by 3
            // gives grey 32, so the result is 0x8020 with alpha in the upper byte.
            byte gray = (byte)((red + green + blue) / 3);
            return (alpha << 8) | gray;
        }

        internal override void TestAssembly(PaneAttribute handler)
        {
            Int32 y1 = handler.UncheckDatabase;
            Int32 count = handler.TestContext();
            Method seg;
            byte[][] bitmap = this.backupState.Bitmap;

            for (Int32 i = 1; i <= count; i++)
            {
                seg = handler.wrapperSet[i];

                // Destination offsets here stay in pixels, whereas the four-byte surface scales
                // them by sizeof(UInt32).
                this.activePath.CloneMenu(bitmap[y1 - this.backupState.Bounds.Y1],
                 seg.userDataAvailable - this.backupState.Bounds.X1, seg.userDataInitialized, handler.variableInstance, handler.syncObjectID, seg.valuesAvailable);
            }
        }

        internal override void LoadDomain(Int32 base_x, Int32 base_y, Int32 userData, Int32[] iccProfileData, Int32 offset, byte[] currentColor, Int32 offsetInByteArray)
        {
            byte alpha, red, green, blue;
            for (int i = 0; i < userData; i++)
            {
                alpha = (byte)((iccProfileData[offset + i] >> 24) & 0xFF);
                red   = (byte)((iccProfileData[offset + i] >> 16) & 0xFF);
                green = (byte)((iccProfileData[offset + i] >> 8) & 0xFF);
                blue  = (byte)(iccProfileData[offset + i] & 0XFF);

                // Each pixel is stored as grey then alpha from the start of the scratch buffer.
                this.currentColor[2 * i + 0] = (byte)((red + green + blue) / 3);
                this.currentColor[2 * i + 1] = alpha;
            }

            byte[][] bitmap = this.backupState.Bitmap;
            // The scratch buffer is read from index 0, while the caller's own byte array and
            // offset are passed through unchanged.
            this.activePath.CloneMenu(bitmap[base_y - this.backupState.Bounds.Y1],
                base_x - this.backupState.Bounds.X1, userData, this.currentColor, 0, currentColor, offsetInByteArray);
        }

        internal override void RegisterQueue(PdfRenderingSurface backdropSurface, Int32 backdrop_x, Int32 backdrop_y, Int32 surfaceWidth, Int32 surfaceHeight, Int32 destinationX, Int32 destinationY, IMaskRenderingSurface mask_surface, Int32 mask_x)
        {
            byte[][] surface_Bitmap = (backdropSurface as FileInvoker).Bitmap;

            Int32 mask_sourceX = backdrop_x;
            Int32 maskWrite = 0;
            byte[][] mask;

            if (mask_surface == null)
            {
                // Without a mask, one all-255 row serves every loop row because maskWrite stays 0;
                // with a mask, maskWrite 1 picks the row matching the loop row.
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
                maskWrite = 1;
                mask = (mask_surface as PdfGray8StripRenderingSurface).Bitmap;
            }

            byte[][] bitmap = this.backupState.Bitmap;

            for (Int32 row = 0; row < surfaceHeight; row++)
            {
                // The backdrop offset is backdrop_x times two bytes per pixel, while the
                // destination offset stays a pixel index.
                this.activePath.CloneMenu(bitmap[row + destinationY - this.backupState.Bounds.Y1],
                        destinationX - this.backupState.Bounds.X1, surfaceWidth,
                        surface_Bitmap[row + backdrop_y - backdropSurface.Bounds.Y1], backdrop_x * sizeof(UInt16),
                        mask[row * maskWrite], mask_sourceX);
            }
        }


        #endregion
    }
}
