/*
 * Turns a tile's rendered pixel buffer into a Core Graphics image, built on first read and kept
 * afterwards. RenderTileRenderer allocates Pixels, sets zoom and calls Initialize before a
 * background renderer fills the buffer. The Image getter then reads one int per pixel, drops a
 * one-pixel border unless the index says there is none, flips rows top to bottom, and writes four
 * bytes per pixel. The byte order depends on whether a graphic renderer was used. After conversion
 * the pixel buffer is released, and Dispose frees the image.
 */
using CoreGraphics;

namespace MivaFen.View.Xamarin.Mac
{
    /// <summary>
    /// Represents the render tile with resolution 72 DPI.
    /// </summary>
    internal class RenderTile
    {
        #region Constructors

        /// <summary>
        /// Initializes an instance of <see cref="RenderTile"/> class.
        /// </summary>
        /// <param name="tileIndex">Visual page request to render tile for.</param>
        internal RenderTile(RenderTileIndex tileIndex)
        {
            this.tileIndex = tileIndex;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Initializes the tile with the rendering parameters.
        /// </summary>
        /// <param name="parameters">Parameters: graphic renderer factory used for rendering, or null.</param>
        internal void Initialize(object[] parameters)
        {
            // The first parameter is the graphic renderer factory or null; a non-null one selects
            // the alpha-last layout used by Image, so this must run before Image is first read.
            this.usesGraphicRenderer = parameters[0] != null;
        }

        /// <summary>
        /// Disposes the tile image.
        /// </summary>
        internal void Dispose()
        {
            // Only the image is released; the field keeps the disposed instance and pixels is left
            // as it is.
            if (image != null)
            {
                image.Dispose();
            }
        }

        #endregion


        #region Properties

        /// <summary>
        /// Gets and sets render tile content.
        /// </summary>
        internal int[] Pixels
        {
            get
            {
                return pixels;
            }
            set
            {
                pixels = value;
            }
        }

        /// <summary>
        /// Gets rendered render tile.
        /// </summary>
        internal CGImage Image
        {
            get
            {
                // The conversion runs only once; later reads return the same image even if Pixels
                // was set again.
                if (image == null)
                {
                    int lenght = tileIndex.right - tileIndex.left;

                    int height = tileIndex.bottom - tileIndex.top;

                    int innerlength = lenght;
                    
                    int innerheight = height;

                    // A bordered tile sheds one pixel on every side, so each inner size is two
                    // less; for example left 0 and right 514 give a width of 514 and an inner
                    // width of 512.
                    if (!tileIndex.withoutBorder)
                    {
                        innerlength = lenght - 2;

                        innerheight = height - 2;
                    }

                    int argb = 0;

                    int len = 0;

                    byte[] newdata = new byte[innerlength * innerheight * 4];

                    // In both layouts the top byte of each int lands in the alpha slot: byte 3
                    // with alpha last, byte 0 with alpha first.
                    CGImageAlphaInfo alphaInfo = usesGraphicRenderer ? CGImageAlphaInfo.Last : CGImageAlphaInfo.First;

                    if (tileIndex.withoutBorder)
                    {
                        for (int y = 0; y < innerheight; y++)
                        {
                            for (int x = 0; x < innerlength; x++)
                            {
                                // Rows are mirrored, so source row 0 becomes the last destination
                                // row; with innerheight 512, y 0 writes row 511.
                                len = ((innerheight - 1 - y) * innerlength) + x;

                                // The source stride is the full tile width, which here equals the
                                // inner width.
                                argb = pixels[(y * lenght) + x];

                                if (usesGraphicRenderer)
                                {
                                    newdata[(len * 4) + 3] = (byte)((argb >> 24) & 0xFF);

                                    newdata[(len * 4) + 2] = (byte)((argb >> 16) & 0xFF);

                                    newdata[(len * 4) + 1] = (byte)((argb >> 8) & 0xFF);

                                    newdata[len * 4] = (byte)(argb & 0xFF);
                                }
                                else
                                {
                                    newdata[(len * 4)] = (byte)((argb >> 24) & 0xFF);

                                    newdata[(len * 4) + 1] = (byte)((argb >> 16) & 0xFF);

                                    newdata[(len * 4) + 2] = (byte)((argb >> 8) & 0xFF);

                                    newdata[(len * 4) + 3] = (byte)(argb & 0xFF);
                                }
                            }
                        }
                    }
                    else
                    {
                        // Starting at 1 and stopping at the inner size inclusive skips the first
                        // and last row and column; y 1 maps to the last destination row and x 1 to
                        // column 0.
                        for (int y = 1; y <= innerheight; y++)
                        {
                            for (int x = 1; x <= innerlength; x++)
                            {
                                len = ((innerheight - y) * innerlength) + x - 1;

                                argb = pixels[(y * lenght) + x];

                                if (usesGraphicRenderer)
                                {
                                    newdata[(len * 4) + 3] = (byte)((argb >> 24) & 0xFF);

                                    newdata[(len * 4) + 2] = (byte)((argb >> 16) & 0xFF);

                                    newdata[(len * 4) + 1] = (byte)((argb >> 8) & 0xFF);

                                    newdata[len * 4] = (byte)(argb & 0xFF);
                                }
                                else
                                {
                                    newdata[(len * 4)] = (byte)((argb >> 24) & 0xFF);

                                    newdata[(len * 4) + 1] = (byte)((argb >> 16) & 0xFF);

                                    newdata[(len * 4) + 2] = (byte)((argb >> 8) & 0xFF);

                                    newdata[(len * 4) + 3] = (byte)(argb & 0xFF);
                                }
                            }
                        }
                    }

                    // The image wraps this buffer as 8 bits per component, 32 bits per pixel, in
                    // device RGB, with rows innerlength times 4 bytes long.
                    CGDataProvider dataProvider = new CGDataProvider(newdata, 0, newdata.Length);

                    this.image = new CGImage(innerlength,
                                                    innerheight,
                                                    8,
                                                    32,
                                                    innerlength * 4,
                                                    CGColorSpace.CreateDeviceRGB(),
                                                    alphaInfo,
                                                    dataProvider,
                                                    null,
                                                    false,
                                                    CGColorRenderingIntent.Default);

                    // After conversion Pixels returns null, so the image cannot be rebuilt from
                    // the same buffer.
                    pixels = null;
                }

                return image;
            }
        }


        #endregion


        #region Privates

		private bool usesGraphicRenderer;
		private CGImage image;
        internal RenderTileIndex tileIndex;
        private int[] pixels;
        /// <summary>
        /// The cache and the renderer compare this scale factor to decide whether the tile is still
        /// current.
        /// </summary>
        internal double zoom;

        #endregion

    }
}
