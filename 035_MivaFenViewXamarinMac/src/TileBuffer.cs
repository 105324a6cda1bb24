/*
 * Holds one tile's rendered pixels as ints in Data, filled by a render task, and turns them into a
 * CGImage on first access to Image, after which Data is set to null. The source rows run store_x -
 * offsetX ints apart. A one-pixel border is trimmed unless tileInfo.noBorder is set, and rows are
 * flipped bottom-to-top. SetRenderers decides the byte order and alpha position used for the
 * image. Cleanup disposes the image when one exists.
 */
using CoreGraphics;

namespace MivaFen.View.Xamarin.Mac
{
    internal class TileBuffer
    {
        #region Internal Fields

        internal TileInfo tileInfo;

        /// <summary>
        /// Zoom the pixels were rendered at; caches and the render manager compare it for exact
        /// equality.
        /// </summary>
        internal double zoom;

        #endregion Internal Fields

        #region Private Fields

        private bool m_customRenderer;

        private CGImage m_image;

        private int[] m_data;

        #endregion Private Fields

        #region Internal Constructors

        internal TileBuffer(TileInfo tileInfo)
        {
            this.tileInfo = tileInfo;
        }

        #endregion Internal Constructors

        #region Internal Properties

        internal int[] Data
        {
            get { return m_data; }
            set { m_data = value; }
        }

        internal CGImage Image
        {
            get
            {
                if (m_image == null)
                {
                    // Example with a border: stride 514 and rows 514 give a 512 by 512 image read
                    // from source rows and columns 1 to 512.
                    int stride = tileInfo.store_x - tileInfo.offsetX;
                    int rows = tileInfo.store_y - tileInfo.offsetY;
                    int width = stride;
                    int height = rows;
                    if (!tileInfo.noBorder)
                    {
                        width = stride - 2;
                        height = rows - 2;
                    }

                    byte[] pixels = new byte[width * height * 4];
                    // Custom renderer output gets alpha in the last byte; the default gets it in
                    // the first.
                    CGImageAlphaInfo alphaInfo = m_customRenderer ? CGImageAlphaInfo.Last : CGImageAlphaInfo.First;

                    if (tileInfo.noBorder)
                    {
                        for (int row = 0; row < height; row++)
                        {
                            for (int col = 0; col < width; col++)
                            {
                                // Source row 0 lands in the last destination row, flipping the
                                // image vertically.
                                StorePixel(pixels, (height - 1 - row) * width + col, m_data[row * stride + col]);
                            }
                        }
                    }
                    else
                    {
                        for (int row = 1; row <= height; row++)
                        {
                            for (int col = 1; col <= width; col++)
                            {
                                // Source rows start at 1 to skip the border; row 1 lands at
                                // destination row height-1 and column col-1.
                                StorePixel(pixels, (height - row) * width + col - 1, m_data[row * stride + col]);
                            }
                        }
                    }

                    CGDataProvider provider = new CGDataProvider(pixels, 0, pixels.Length);
                    m_image = new CGImage(width, height, 8, 32, width * 4, CGColorSpace.CreateDeviceRGB(), alphaInfo, provider, null, false, CGColorRenderingIntent.Default);
                    // Data is dropped after conversion, so it must be complete before Image is
                    // first read.
                    m_data = null;
                }
                return m_image;
            }
        }

        #endregion Internal Properties

        #region Internal Methods

        /// <summary>
        /// Only element 0 is checked, so the array needs at least one element; TileRenderManager
        /// passes its renderer factory there.
        /// </summary>
        internal void SetRenderers(object[] renderers)
        {
            m_customRenderer = renderers[0] != null;
        }

        internal void Cleanup()
        {
            if (m_image != null)
            {
                m_image.Dispose();
            }
        }

        #endregion Internal Methods

        #region Private Methods

        /// <summary>
        /// Writes four bytes per pixel at index*4. For color 0x11223344 the custom order gives 44
        /// 33 22 11 and the default gives 11 22 33 44. In both orders the int's top byte lands in
        /// the alpha slot chosen in Image.
        /// </summary>
        private void StorePixel(byte[] pixels, int index, int color)
        {
            int offset = index * 4;
            if (m_customRenderer)
            {
                pixels[offset + 3] = (byte)((color >> 24) & 0xFF);
                pixels[offset + 2] = (byte)((color >> 16) & 0xFF);
                pixels[offset + 1] = (byte)((color >> 8) & 0xFF);
                pixels[offset] = (byte)(color & 0xFF);
            }
            else
            {
                pixels[offset] = (byte)((color >> 24) & 0xFF);
                pixels[offset + 1] = (byte)((color >> 16) & 0xFF);
                pixels[offset + 2] = (byte)((color >> 8) & 0xFF);
                pixels[offset + 3] = (byte)(color & 0xFF);
            }
        }

        #endregion Private Methods
    }
}
