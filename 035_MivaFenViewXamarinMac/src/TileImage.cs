/*
 * Holds the raw pixels rendered for one PageTile and turns them into a CoreGraphics image the
 * first time Image is read. TileRenderJob fills Pixels on a worker thread; TileImageCache and
 * TileRenderManager later read Image and call Release. Zoom records the value the pixels were
 * rendered at, which is how the caches spot stale tiles. SetOptions chooses between two byte
 * orders.
 */
using System;
using MivaFen.Rendering;

namespace MivaFen.View.Xamarin.Mac
{
    class TileImage
    {
        /// <summary>
        /// True when SetOptions received a non-null first option. It selects the byte order and the
        /// alpha position of the output.
        /// </summary>
        private bool customRenderer;
        private CoreGraphics.CGImage image;
        internal PageTile Tile;
        private int[] pixels;
        internal double Zoom;

        internal TileImage(PageTile tile)
        {
            Tile = tile;
        }

        /// <summary>
        /// Built once, on first read, and kept. Afterwards pixels is cleared so the int array can
        /// be collected, and later reads return the same image. A first read while Pixels is null
        /// fails on the array access.
        /// </summary>
        internal CoreGraphics.CGImage Image
        {
            get
            {
                if (image == null)
                {
                    int sourceWidth = Tile.Right - Tile.Left;
                    int sourceHeight = Tile.Bottom - Tile.Top;
                    int width = sourceWidth;
                    int height = sourceHeight;
                    // A tile that is not borderless carries a one-pixel margin on every side, so
                    // the output is two pixels smaller in each direction: a 514x514 source gives
                    // 512x512.
                    if (!Tile.Borderless)
                    {
                        width = sourceWidth - 2;
                        height = sourceHeight - 2;
                    }
                    int pixel = 0;
                    int index = 0;
                    var data = new byte[width * height * 4];
                    // The custom path produces bytes with alpha last and the default path with
                    // alpha first, matching the two byte layouts written below.
                    var alphaInfo = customRenderer ? CoreGraphics.CGImageAlphaInfo.Last : CoreGraphics.CGImageAlphaInfo.First;
                    if (Tile.Borderless)
                    {
                        for (int row = 0; row < height; row++)
                        {
                            for (int column = 0; column < width; column++)
                            {
                                // Rows are flipped, so source row 0 becomes the last output row.
                                // With height 4, source row 0 column 2 lands at index 3*width+2.
                                index = (height - 1 - row) * width + column;
                                pixel = pixels[row * sourceWidth + column];
                                // The custom path writes the int's low byte first; the default
                                // path writes its high byte first.
                                if (customRenderer)
                                {
                                    data[index * 4 + 3] = (byte)((pixel >> 24) & 0xff);
                                    data[index * 4 + 2] = (byte)((pixel >> 16) & 0xff);
                                    data[index * 4 + 1] = (byte)((pixel >> 8) & 0xff);
                                    data[index * 4] = (byte)(pixel & 0xff);
                                }
                                else
                                {
                                    data[index * 4] = (byte)((pixel >> 24) & 0xff);
                                    data[index * 4 + 1] = (byte)((pixel >> 16) & 0xff);
                                    data[index * 4 + 2] = (byte)((pixel >> 8) & 0xff);
                                    data[index * 4 + 3] = (byte)(pixel & 0xff);
                                }
                            }
                        }
                    }
                    else
                    {
                        for (int row = 1; row <= height; row++)
                        {
                            for (int column = 1; column <= width; column++)
                            {
                                // Rows and columns start at 1 to skip the margin, so source (1,1)
                                // maps to column 0 of the last output row.
                                index = (height - row) * width + column - 1;
                                pixel = pixels[row * sourceWidth + column];
                                if (customRenderer)
                                {
                                    data[index * 4 + 3] = (byte)((pixel >> 24) & 0xff);
                                    data[index * 4 + 2] = (byte)((pixel >> 16) & 0xff);
                                    data[index * 4 + 1] = (byte)((pixel >> 8) & 0xff);
                                    data[index * 4] = (byte)(pixel & 0xff);
                                }
                                else
                                {
                                    data[index * 4] = (byte)((pixel >> 24) & 0xff);
                                    data[index * 4 + 1] = (byte)((pixel >> 16) & 0xff);
                                    data[index * 4 + 2] = (byte)((pixel >> 8) & 0xff);
                                    data[index * 4 + 3] = (byte)(pixel & 0xff);
                                }
                            }
                        }
                    }
                    CoreGraphics.CGDataProvider provider = new CoreGraphics.CGDataProvider(data, 0, data.Length);
                    // 8 bits per component, 32 bits per pixel, device RGB, and width*4 bytes per
                    // row with no padding.
                    image = new CoreGraphics.CGImage(width, height, 8, 32, width * 4, CoreGraphics.CGColorSpace.CreateDeviceRGB(),
                                    alphaInfo, provider, (nfloat[])null, false, CoreGraphics.CGColorRenderingIntent.Default);
                    pixels = null;
                }
                return image;
            }
        }

        /// <summary>
        /// Only the first option is examined, and only for null.
        /// </summary>
        internal void SetOptions(object[] options) { this.customRenderer = options[0] != null; }

        /// <summary>
        /// Disposes the image if one was built; pixels that were never converted are left as they
        /// are.
        /// </summary>
        internal void Release()
        {
            if (image != null)
            {
                image.Dispose();
            }
        }

        internal int[] Pixels { get { return pixels; } set { pixels = value; } }
    }
}
