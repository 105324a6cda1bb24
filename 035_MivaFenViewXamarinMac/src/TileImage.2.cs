/*
 * Holds one tile's rendered pixels as packed 32-bit ints and turns them into a CoreGraphics image
 * the first time Image is read; after that the pixel array is released. TileRenderingManager
 * allocates Pixels, records the zoom and calls SetRendererSettings. A TileRenderingContext then
 * fills the buffer on a thread-pool thread. TileImageCache compares the zoom and calls
 * DisposeImage when it replaces or drops the tile.
 */
namespace MivaFen.View.Xamarin.Mac
{
    using CoreGraphics;
    using Foundation;

    internal class TileImage
    {
        /// <summary>
        /// Set when a graphic renderer factory was supplied; it selects the byte order and where
        /// alpha sits in the output.
        /// </summary>
        private bool customRenderer;

        private CGImage image;

        internal PageTile tile;

        private int[] pixels;

        internal double zoom;

        internal CGImage Image
        {
            get
            {
                // The image is built only once; later reads return the stored CGImage even though
                // the pixel array is then null.
                if (this.image == null)
                {
                    int fullWidth = this.tile.right - this.tile.left;
                    int fullHeight = this.tile.bottom - this.tile.top;
                    int imageWidth = fullWidth;
                    int imageHeight = fullHeight;
                    // A bordered buffer has a one-pixel frame on every side, so the image is two
                    // pixels smaller in each dimension; e.g. a 514x514 buffer yields a 512x512
                    // image.
                    if (!this.tile.withoutBorder)
                    {
                        imageWidth = fullWidth - 2;
                        imageHeight = fullHeight - 2;
                    }
                    int pixel = 0;
                    int index = 0;
                    // Four bytes per pixel, rows packed with no padding, matching the imageWidth *
                    // 4 row stride passed to CGImage.
                    byte[] imageData = new byte[imageWidth * imageHeight * 4];
                    // Custom-renderer pixels put alpha last; default pixels put alpha first.
                    CGImageAlphaInfo alphaInfo = (this.customRenderer ? CGImageAlphaInfo.Last : CGImageAlphaInfo.First);
                    if (!this.tile.withoutBorder)
                    {
                        for (int i = 1; i <= imageHeight; i++)
                        {
                            for (int j = 1; j <= imageWidth; j++)
                            {
                                // Rows are written bottom-up: source row i (counted from 1) lands
                                // on output row imageHeight - i, and source column j on j - 1,
                                // which skips the frame.
                                index = (imageHeight - i) * imageWidth + j - 1;
                                pixel = this.pixels[i * fullWidth + j];
                                if (this.customRenderer)
                                {
                                    // Custom path: the int's low byte is written first and its
                                    // high byte last.
                                    imageData[index * 4 + 3] = (byte)(pixel >> 24 & 255);
                                    imageData[index * 4 + 2] = (byte)(pixel >> 16 & 255);
                                    imageData[index * 4 + 1] = (byte)(pixel >> 8 & 255);
                                    imageData[index * 4] = (byte)(pixel & 255);
                                }
                                else
                                {
                                    // Default path: the int's high byte is written first, so with
                                    // the alpha-first layout that byte is read as alpha.
                                    imageData[index * 4] = (byte)(pixel >> 24 & 255);
                                    imageData[index * 4 + 1] = (byte)(pixel >> 16 & 255);
                                    imageData[index * 4 + 2] = (byte)(pixel >> 8 & 255);
                                    imageData[index * 4 + 3] = (byte)(pixel & 255);
                                }
                            }
                        }
                    }
                    else
                    {
                        for (int k = 0; k < imageHeight; k++)
                        {
                            for (int l = 0; l < imageWidth; l++)
                            {
                                // Same vertical flip without a frame: source row k lands on output
                                // row imageHeight - 1 - k.
                                index = (imageHeight - 1 - k) * imageWidth + l;
                                pixel = this.pixels[k * fullWidth + l];
                                if (this.customRenderer)
                                {
                                    imageData[index * 4 + 3] = (byte)(pixel >> 24 & 255);
                                    imageData[index * 4 + 2] = (byte)(pixel >> 16 & 255);
                                    imageData[index * 4 + 1] = (byte)(pixel >> 8 & 255);
                                    imageData[index * 4] = (byte)(pixel & 255);
                                }
                                else
                                {
                                    imageData[index * 4] = (byte)(pixel >> 24 & 255);
                                    imageData[index * 4 + 1] = (byte)(pixel >> 16 & 255);
                                    imageData[index * 4 + 2] = (byte)(pixel >> 8 & 255);
                                    imageData[index * 4 + 3] = (byte)(pixel & 255);
                                }
                            }
                        }
                    }
                    CGDataProvider dataProvider = new CGDataProvider(imageData, 0, (int)imageData.Length);
                    this.image = new CGImage(imageWidth, imageHeight, 8, 32, imageWidth * 4, CGColorSpace.CreateDeviceRGB(), alphaInfo, dataProvider, null, false, CGColorRenderingIntent.Default);
                    // The pixel buffer is dropped once its contents are copied into the image.
                    this.pixels = null;
                }
                return this.image;
            }
        }

        internal TileImage(PageTile tile)
        {
            this.tile = tile;
        }

        internal void SetRendererSettings(object[] settings)
        {
            // Only whether the first setting is non-null matters here.
            this.customRenderer = (settings[0] != null ? true : false);
        }

        internal void DisposeImage()
        {
            if (this.image != null)
            {
                this.image.Dispose();
            }
        }

        internal int[] Pixels
        {
            get
            {
                return this.pixels;
            }
            set
            {
                this.pixels = value;
            }
        }
    }
}
