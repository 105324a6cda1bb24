/*
 * Holds one tile's pixels as they move from the renderer to the screen. The renderer fills Bitmap
 * with one packed int per pixel. The first read of Image copies those ints into a WriteableBitmap
 * and drops Bitmap, and Release later drops the image. Zoom records the zoom the tile was rendered
 * at, which the cache compares on lookup.
 */
using Windows.UI.Xaml.Controls;
using System.IO;
using System.Runtime.InteropServices.WindowsRuntime;
using Windows.UI.Xaml.Media.Imaging;

namespace MivaFen.View
{
    internal class TileData
    {
        
        #region Fields

        internal TileDefinition Definition;
        /// <summary>
        /// One int per pixel in row-major order, sized by TileManager to (X2 - X1) * (Y2 - Y1).
        /// </summary>
        private int[] bitmap;
        internal double Zoom;
        private WriteableBitmap image;
        private Image container;
        #endregion Fields

        #region Constructors

        internal TileData(TileDefinition definition)
        {
            this.Definition = definition;
        }

        #endregion Constructors

        #region Properties

        internal int[] Bitmap
        {
            get
            {
                return bitmap;
            }
            set
            {
                this.bitmap = value;
            }
        }

        /// <summary>
        /// The image is built once, on first access, after which Bitmap is set to null, so the
        /// packed pixels must be complete before Image is read.
        /// </summary>
        internal WriteableBitmap Image
        {
            get
            {
                if (this.image == null)
                {
                    int tileWidth = this.Definition.X2 - this.Definition.X1;
                    int tileHeight = this.Definition.Y2 - this.Definition.Y1;

                    int width = tileWidth;
                    int height = tileHeight;

                    // When IsAuroraTile is false, the tile carries a one-pixel border on each side
                    // that is cut off here; for example, a 514 by 514 tile gives a 512 by 512
                    // image.
                    if (!this.Definition.IsAuroraTile)
                    {
                        width -= 2;
                        height -= 2;
                    }
                    
                    int value = 0;
                    byte[] argb = new byte[4];

                    image = new WriteableBitmap(width, height);

                    using (Stream stream = image.PixelBuffer.AsStream())
                    {
                        if (this.Definition.IsAuroraTile)
                        {
                            for (int row = 0; row < height; row++)
                            {
                                // The row stride is the full tile width, even when the image is
                                // narrower.
                                int rowOffset = row * tileWidth;

                                for (int col = 0; col < width; col++)
                                {
                                    value = this.bitmap[rowOffset + col];

                                    // Writes the int's bytes from lowest to highest, so the top
                                    // byte lands in the fourth, alpha position of the BGRA pixel
                                    // buffer.
                                    argb[3] = (byte)(value >> 24 & 0xFF);
                                    argb[2] = (byte)(value >> 16 & 0xFF);
                                    argb[1] = (byte)(value >> 8 & 0xFF);
                                    argb[0] = (byte)(value & 0xFF);

                                    stream.Write(argb, 0, 4);
                                }
                            }
                        }
                        else
                        {
                            // Starts at row 1 and column 1 to skip the near border; the last row
                            // and column read are height and width, leaving the far border unread.
                            for (int row = 1; row <= height; row++)
                            {
                                int rowOffset = row * tileWidth;

                                for (int col = 1; col <= width; col++)
                                {
                                    value = this.bitmap[rowOffset + col];

                                    argb[3] = (byte)(value >> 24 & 0xFF);
                                    argb[2] = (byte)(value >> 16 & 0xFF);
                                    argb[1] = (byte)(value >> 8 & 0xFF);
                                    argb[0] = (byte)(value & 0xFF);

                                    stream.Write(argb, 0, 4);
                                }
                            }
                        }
                    }

                    this.bitmap = null;
                }

                return this.image;
            }
        }

        internal Image Container
        {
            get
            {
                return container;
            }
            set
            {
                this.container = value;
            }
        }

        #endregion Properties

        #region Methods

        internal void Init(object[] context)
        {
        }

        /// <summary>
        /// Only the image is dropped; Bitmap has already been cleared if Image was built.
        /// </summary>
        internal void Release()
        {
            image = null;
        }

        #endregion Methods
    }
}
