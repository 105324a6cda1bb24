/*
 * Holds one tile's rendered pixels and turns them into a Core Graphics image on first request. The
 * render job fills PixelData with packed 32-bit integers covering the tile's full pixel extent.
 * The Image getter then strips the optional one-pixel border, flips rows bottom-to-top, unpacks
 * each integer into four bytes and wraps the buffer in a CGImage, dropping the integer array.
 * Initialize must run before Image so the byte order is chosen, and Clear disposes the image when
 * a cache evicts or replaces the tile.
 */
using CoreGraphics;

namespace MivaFen.View.Xamarin.Mac
{
    /// <summary>
    /// Contains rendered tile and its properties.
    /// </summary>
    internal class RenderedTile
    {
        /// <summary>
        /// Set by Initialize; it picks both the byte order written for each pixel and the alpha
        /// position given to the CGImage.
        /// </summary>
        private bool isPremultiplied;
        private CGImage image;

        internal Tile tile;
        private int[] pixelData;
        /// <summary>
        /// Zoom the pixels were rendered at; the tile cache and render manager compare it with the
        /// current zoom to decide whether to reuse the tile or render it again.
        /// </summary>
        internal double zoomFactor;

        /// <summary>
        /// Initializes a new instance of the RenderedTile class.
        /// </summary>
        /// <param name="tile">Tile.</param>
        internal RenderedTile(Tile tile)
        {
            this.tile = tile;
        }

        /// <summary>
        /// Gets CGImage contining rendered pixel data.
        /// </summary>
        internal CGImage Image
        {
            get
            {
                if (null == this.image)
                {
                    int tileWidth = this.tile.right - this.tile.left;
                    int tileHeight = this.tile.bottom - this.tile.top;
                    int bitampWidth = tileWidth;
                    int bitmapHeight = tileHeight;
                    // A padded tile carries a one-pixel border on every side, so the bitmap is two
                    // pixels narrower and shorter; for example, a 514 by 514 tile yields a 512 by
                    // 512 image.
                    if (!this.tile.isUnpadded)
                    {
                        bitampWidth = tileWidth - 2;
                        bitmapHeight = tileHeight - 2;
                    }

                    int pixel = 0;
                    int index = 0;

                    byte[] destBuffer = new byte[bitampWidth * bitmapHeight * 4];

                    CGImageAlphaInfo alphaInfo = isPremultiplied ? CGImageAlphaInfo.Last : CGImageAlphaInfo.First;

                    if (this.tile.isUnpadded)
                    {
                        for (int row = 0; row < bitmapHeight; row++)
                        {
                            for (int column = 0; column < bitampWidth; column++)
                            {
                                // Rows are written bottom-up: source row 0 lands in the last
                                // destination row, so the image is flipped vertically.
                                index = (bitmapHeight - 1 - row) * bitampWidth + column;
                                pixel = pixelData[row * tileWidth + column];

                                if (isPremultiplied)
                                {
                                    // Here the integer's bytes are written lowest first, so bits 0
                                    // to 7 go to the first byte and bits 24 to 31 to the fourth.
                                    destBuffer[index * 4 + 3] = (byte)((pixel >> 24) & 0xFF);
                                    destBuffer[index * 4 + 2] = (byte)((pixel >> 16) & 0xFF);
                                    destBuffer[index * 4 + 1] = (byte)((pixel >> 8) & 0xFF);
                                    destBuffer[index * 4] = (byte)(pixel & 0xFF);
                                }
                                else
                                {
                                    // Without premultiplication the bytes go highest first, so
                                    // bits 24 to 31 fill the first byte, the component the First
                                    // alpha setting treats as alpha.
                                    destBuffer[index * 4] = (byte)((pixel >> 24) & 0xFF);
                                    destBuffer[index * 4 + 1] = (byte)((pixel >> 16) & 0xFF);
                                    destBuffer[index * 4 + 2] = (byte)((pixel >> 8) & 0xFF);
                                    destBuffer[index * 4 + 3] = (byte)(pixel & 0xFF);
                                }
                            }
                        }
                    }
                    else
                    {
                        for (int row = 1; row <= bitmapHeight; row++)
                        {
                            for (int column = 1; column <= bitampWidth; column++)
                            {
                                // Loops start at 1 to skip the border. Source pixel (1,1) maps to
                                // the first column of the last destination row, and source rows
                                // are still indexed by the padded width.
                                index = (bitmapHeight - row) * bitampWidth + column - 1;
                                pixel = pixelData[row * tileWidth + column];

                                if (isPremultiplied)
                                {
                                    destBuffer[index * 4 + 3] = (byte)((pixel >> 24) & 0xFF);
                                    destBuffer[index * 4 + 2] = (byte)((pixel >> 16) & 0xFF);
                                    destBuffer[index * 4 + 1] = (byte)((pixel >> 8) & 0xFF);
                                    destBuffer[index * 4] = (byte)(pixel & 0xFF);
                                }
                                else
                                {
                                    destBuffer[index * 4] = (byte)((pixel >> 24) & 0xFF);
                                    destBuffer[index * 4 + 1] = (byte)((pixel >> 16) & 0xFF);
                                    destBuffer[index * 4 + 2] = (byte)((pixel >> 8) & 0xFF);
                                    destBuffer[index * 4 + 3] = (byte)(pixel & 0xFF);
                                }
                            }
                        }
                    }

                    CGDataProvider provider = new CGDataProvider(destBuffer, 0, destBuffer.Length);
                    // Eight bits per component, 32 bits per pixel and a stride of four bytes per
                    // column in device RGB match the buffer filled above.
                    this.image = new CGImage(bitampWidth, bitmapHeight, 8, 32, bitampWidth * 4, CGColorSpace.CreateDeviceRGB(), alphaInfo, provider, null, false, CGColorRenderingIntent.Default);
                    // The integer array is dropped after conversion, so PixelData reads null from
                    // here on.
                    this.pixelData = null;
                }

                return this.image;
            }
        }

        /// <summary>
        /// Initializes the object.
        /// </summary>
        /// <param name="args">Arguments; the first one is the graphic renderer factory.</param>
        internal void Initialize(object[] args)
        {
            // The render manager passes its renderer factory as the first argument, so having a
            // factory configured switches the tile to the premultiplied layout.
            this.isPremultiplied = args[0] != null;
        }

        /// <summary>
        /// Clears object data.
        /// </summary>
        internal void Clear()
        {
            // Disposes the image only if Image has already been read.
            if (null != this.image)
            {
                this.image.Dispose();
            }
        }

        /// <summary>
        /// Gets or sets picture data.
        /// </summary>
        internal int[] PixelData
        {
            get
            {
                return this.pixelData;
            }
            set
            {
                this.pixelData = value;
            }
        }
    }
}
