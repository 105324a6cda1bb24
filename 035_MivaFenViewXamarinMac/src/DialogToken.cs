/*
 * Holds one rendered tile. A worker fills the integer pixel buffer set through InsertActivator,
 * and the first read of UpdateBuilder packs that buffer into a CoreGraphics image, caches the
 * image and drops the buffer. The tile's SelectionTable gives the buffer size and says whether a
 * one-pixel margin must be trimmed, and messageToken records the document timestamp the pixels
 * belong to.
 */
using CoreGraphics;
using Foundation;
using ObjCRuntime;

namespace MivaFen.View.Xamarin.Mac
{
    class DialogToken
    {
        internal DialogToken(SelectionTable tile)
        {
            this.managerAvailable = tile;
        }

        /// <summary>
        /// The image is built only once, so the buffer must be complete before the first read,
        /// because it is set to null afterwards.
        /// </summary>
        internal CGImage UpdateBuilder
        {
            get
            {
                if (this.image == null)
                {
                    int imageBufferWidth = managerAvailable.idHeader - managerAvailable.childPropStore;
                    int imageBufferHeight = managerAvailable.filterHeader - managerAvailable.timerHandle;
                    int imageWidth = imageBufferWidth;
                    int imageHeight = imageBufferHeight;
                    // Without the flag the buffer has a one-pixel margin on every side, so a 10x10
                    // buffer gives an 8x8 image.
                    if (!managerAvailable.lastTimer)
                    {
                        imageWidth = imageBufferWidth - 2; imageHeight = imageBufferHeight - 2;
                    }

                    int pixelData = 0;
                    int index = 0;
                    byte[] bits = new byte[imageWidth * imageHeight * 4];
                    // With a custom renderer each int is written low byte first and alpha is taken
                    // from the last byte; otherwise it is written high byte first with alpha
                    // first, so 0x11223344 becomes 44 33 22 11 in the first case and 11 22 33 44
                    // in the second.
                    CGImageAlphaInfo pixelFormat = this.hasCustomRenderer ? CGImageAlphaInfo.Last : CGImageAlphaInfo.First;
                    if (managerAvailable.lastTimer)
                    {
                        for (int y = 0; y < imageHeight; y++)
                        {
                            for (int x = 0; x < imageWidth; x++)
                            {
                                // Rows are flipped, so buffer row y lands in image row
                                // imageHeight-1-y.
                                index = (imageHeight - 1 - y) * imageWidth + x;
                                pixelData = pixels[y * imageBufferWidth + x];
                                if (this.hasCustomRenderer)
                                {
                                    bits[index * 4 + 3] = (byte)((pixelData >> 24) & 0xff);
                                    bits[index * 4 + 2] = (byte)((pixelData >> 16) & 0xff);
                                    bits[index * 4 + 1] = (byte)((pixelData >> 8) & 0xff);
                                    bits[index * 4] = (byte)((pixelData) & 0xff);
                                }
                                else
                                {
                                    bits[index * 4] = (byte)((pixelData >> 24) & 0xff);
                                    bits[index * 4 + 1] = (byte)((pixelData >> 16) & 0xff);
                                    bits[index * 4 + 2] = (byte)((pixelData >> 8) & 0xff);
                                    bits[index * 4 + 3] = (byte)((pixelData) & 0xff);
                                }
                            }
                        }
                    }
                    else
                    {
                        // The loops start at (1,1) to skip the margin, while rows still advance by
                        // the full buffer width; for an 8x8 image, source (1,1) goes to index
                        // 7*8+0 = 56, the first pixel of the last row.
                        for (int y = 1; y <= imageHeight; y++)
                        {
                            for (int x = 1; x <= imageWidth; x++)
                            {
                                index = (imageHeight - y) * imageWidth + x - 1;
                                pixelData = pixels[y * imageBufferWidth + x];
                                if (this.hasCustomRenderer)
                                {
                                    bits[index * 4 + 3] = (byte)((pixelData >> 24) & 0xff);
                                    bits[index * 4 + 2] = (byte)((pixelData >> 16) & 0xff);
                                    bits[index * 4 + 1] = (byte)((pixelData >> 8) & 0xff);
                                    bits[index * 4] = (byte)((pixelData) & 0xff);
                                }
                                else
                                {
                                    bits[index * 4] = (byte)((pixelData >> 24) & 0xff);
                                    bits[index * 4 + 1] = (byte)((pixelData >> 16) & 0xff);
                                    bits[index * 4 + 2] = (byte)((pixelData >> 8) & 0xff);
                                    bits[index * 4 + 3] = (byte)((pixelData) & 0xff);
                                }
                            }
                        }
                    }

                    CGDataProvider dataProvider = new CGDataProvider(bits, 0, bits.Length);
                    this.image = new CGImage(imageWidth, imageHeight, 8, 32, imageWidth * 4, CGColorSpace.CreateDeviceRGB(), pixelFormat, dataProvider, null, false, CGColorRenderingIntent.Default);
                    this.pixels = null;
                }

                return this.image;
            }
        }

        internal void DisableDevice(object[] parameters)
        {
            // A non-null first element, such as the renderer factory, selects the low-byte-first
            // layout.
            this.hasCustomRenderer = parameters[0] != null;
        }

        internal void ListLine()
        {
            if (this.image != null)
            {
                this.image.Dispose();
            }
        }

        internal int[] InsertActivator
        {
            set { this.pixels = value; }
            get { return this.pixels; }
        }

        private bool hasCustomRenderer;
        private CGImage image;

        internal SelectionTable managerAvailable;
        private int[] pixels;
        /// <summary>
        /// Document timestamp the pixels were rendered for; it is compared with the view's current
        /// timestamp to find stale tiles.
        /// </summary>
        internal double messageToken;
    }
}
