/*
 * Holds one rendered tile as a packed int pixel array and, on the first read of Image, turns it
 * into a CoreGraphics image. A renderer fills the pixel buffer, which must be set before Image is
 * read. After conversion the array is dropped and the image is kept until Free disposes it.
 * SetFormat picks which of two byte layouts the ints are unpacked into.
 */
using CoreGraphics;

namespace MivaFen.View.Xamarin.Mac
{
    internal class TileBitmap
    {
        /// <summary>
        /// True when SetFormat received a non-null first element; selects the alpha-last byte
        /// layout instead of alpha-first.
        /// </summary>
        private bool m_rgbaFormat;
        private CGImage m_image;
        internal VectorTree tileInfo;
        private int[] m_pixels;
        internal double zoom;

        internal TileBitmap(VectorTree key)
        {
            this.tileInfo = key;
        }

        internal CGImage Image
        {
            get
            {
                if (m_image == null)
                {
                    int bitmapWidth = tileInfo.filterCollection - tileInfo.previousWindow;
                    int bitmapHeight = tileInfo.parentFont - tileInfo.parentId;
                    int tileWidth = bitmapWidth;
                    int tileHeight = bitmapHeight;
                    // When optionsCache is false, the source has a one-pixel border on every side,
                    // so the image is two pixels smaller in each dimension. For example, a 258 by
                    // 258 buffer gives a 256 by 256 image.
                    if (!tileInfo.optionsCache)
                    {
                        tileWidth = bitmapWidth - 2;
                        tileHeight = bitmapHeight - 2;
                    }
                    int rgba = 0;
                    int indx = 0;
                    // Four bytes per pixel, in rows of tileWidth*4 bytes, matching the
                    // bytes-per-row value passed to CGImage.
                    byte[] bgra = new byte[tileWidth * tileHeight * 4];

                    

                    CGImageAlphaInfo flags = m_rgbaFormat ? CGImageAlphaInfo.Last : CGImageAlphaInfo.First;
                    if (tileInfo.optionsCache)
                    {
                        for (int y = 0; y < tileHeight; ++y)
                            for (int x = 0; x < tileWidth; ++x)
                            {
                                // Rows are written bottom-up, which flips the tile vertically:
                                // source row 0 lands in the last output row.
                                indx = (tileHeight - 1 - y) * tileWidth + x;
                                rgba = m_pixels[y * (bitmapWidth) + x];
                                // In both layouts the int's top byte lands in the alpha slot. For
                                // example, 0xFF102030 becomes bytes 30 20 10 FF on the RGBA path
                                // and FF 10 20 30 on the alpha-first path.
                                if (m_rgbaFormat)
                                {
                                    bgra[indx * 4 + 3] = (byte)(rgba >> 24 & 0xff);
                                    bgra[indx * 4 + 2] = (byte)(rgba >> 16 & 0xff);
                                    bgra[indx * 4 + 1] = (byte)(rgba >> 8 & 0xff);
                                    bgra[indx * 4 + 0] = (byte)(rgba & 0xff);
                                }
                                else
                                {
                                    bgra[indx * 4 + 0] = (byte)(rgba >> 24 & 0xff);
                                    bgra[indx * 4 + 1] = (byte)(rgba >> 16 & 0xff);
                                    bgra[indx * 4 + 2] = (byte)(rgba >> 8 & 0xff);
                                    bgra[indx * 4 + 3] = (byte)(rgba & 0xff);
                                }
                            }
                    }
                    else
                    {
                        for (int y = 1; y <= tileHeight; ++y)
                            for (int x = 1; x <= tileWidth; ++x)
                            {
                                // The source starts at row 1 and column 1 to skip the border.
                                // Source row y goes to output row tileHeight-y, so row 1 becomes
                                // the last row, and x-1 shifts the columns back to start at zero.
                                indx = (tileHeight - y) * tileWidth + x - 1;
                                rgba = m_pixels[y * (bitmapWidth) + x];
                                if (m_rgbaFormat)
                                {
                                    bgra[indx * 4 + 3] = (byte)(rgba >> 24 & 0xff);
                                    bgra[indx * 4 + 2] = (byte)(rgba >> 16 & 0xff);
                                    bgra[indx * 4 + 1] = (byte)(rgba >> 8 & 0xff);
                                    bgra[indx * 4 + 0] = (byte)(rgba & 0xff);
                                }
                                else
                                {
                                    bgra[indx * 4 + 0] = (byte)(rgba >> 24 & 0xff);
                                    bgra[indx * 4 + 1] = (byte)(rgba >> 16 & 0xff);
                                    bgra[indx * 4 + 2] = (byte)(rgba >> 8 & 0xff);
                                    bgra[indx * 4 + 3] = (byte)(rgba & 0xff);
                                }
                            }
                    }
                    CGDataProvider dataProvider = new CGDataProvider(bgra, 0, bgra.Length);
                    m_image = new CGImage(tileWidth, tileHeight, 8, 32,
                        tileWidth * 4, CGColorSpace.CreateDeviceRGB(), flags, dataProvider, null, false, CGColorRenderingIntent.Default);

                    // Releases the pixel array after conversion, so Pixels reads null afterwards
                    // and the image cannot be rebuilt from it.
                    m_pixels = null;
                }
                return m_image;
            }
        }

        internal void SetFormat(object[] state)
        {
            m_rgbaFormat = (state[0] != null);
        }

        /// <summary>
        /// Disposes the image only if Image was read at some point; a tile that was never converted
        /// has no image to release.
        /// </summary>
        internal void Free()
        {
            if (m_image != null)
                m_image.Dispose();
        }

        internal int[] Pixels { get { return m_pixels; } set { m_pixels = value; } }
    }
}
