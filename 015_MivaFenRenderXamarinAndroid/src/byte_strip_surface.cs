/*
 * Writers for several pixel layouts, each wrapping one surface and overriding the same
 * StubSerializer hooks. EnableMenu copies a line's rendered segments, RebuildToolbar writes a run
 * of ARGB ints with per-pixel alpha, and NavigateRegistry copies a rectangle from a source surface
 * of the same kind through an optional gray mask. Strip surfaces keep one array per row, picked by
 * y minus Bounds.Y1, while byte surfaces keep one flat array with rows of Width pixels. Layouts
 * whose bytes differ from a packed ARGB int unpack the colors into a private staging buffer first.
 * The per-pixel work is handed to activeCancel's FreeDialog, OrderMenuItem or OpenNode.
 */
namespace MivaFen.Render.Xamarin.Android
{
    using System.Runtime.CompilerServices;
    using MivaFen.Rendering.RenderingSurfaces;

#region Struct: ARGB32 Strip - 4 BYTES

        /// <summary>
        /// Processes 32-bit integer pixels of strip surfaces.
        /// </summary>
        internal class DriveStream : StubSerializer
        {
            #region Fields

            /// <summary>
            /// Surface whose rows are int arrays holding one packed color per pixel, so colors pass
            /// through without unpacking.
            /// </summary>
            private readonly PdfStripRenderingSurface<int> surface;

            #endregion Fields

            #region Constructors

            internal DriveStream(PdfStripRenderingSurface<int> surface)
            {
                this.surface = surface;
            }

            #endregion Constructors

            #region Methods

            /// <summary>
            /// Renders the segments of a line.
            /// </summary>
            internal override void EnableMenu(ViewStack line)
            {
                int y = line.AttachAspect;

                for (int count = line.SplitTeltanex(), i = 1; i <= count; i++)
                {
                    AspectLayout segment = line.parentValues[i];
                    // The row is chosen by y minus Bounds.Y1 and the segment start by versionCache
                    // minus Bounds.X1, both as int indexes; rootContainer pixels follow, with
                    // nextOptions and the line's lastName data from containerCache passed on to
                    // FreeDialog.
                    activeCancel.FreeDialog(surface.Bitmap[y - surface.Bounds.Y1], segment.versionCache - surface.Bounds.X1, segment.rootContainer, line.nextOptions, line.lastName, segment.containerCache);
                }
            }

            /// <summary>
            /// Writes a run of pixels.
            /// </summary>
            internal override void RebuildToolbar(int x, int y, int count, int[] colors, int colorOffset,
                byte[] alpha, int alphaOffset)
            {
                // The int colors go to FreeDialog as given; with Bounds.X1 8 and x 20 the run
                // starts at element 12 of the row.
                this.activeCancel.FreeDialog(surface.Bitmap[y - surface.Bounds.Y1], x - surface.Bounds.X1,
                    count, colors, colorOffset, alpha, alphaOffset);
            }

            internal override void NavigateRegistry(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height,
                int destX, int destY, IMaskRenderingSurface mask,
                int maskOffset)
            {
                // The cast requires the source to be an int strip surface of the same kind as this
                // one.
                int[][] sourceRows = ((PdfStripRenderingSurface<int>)source).Bitmap;
                int maskX = sourceX;
                int maskRowStep = 0;
                byte[][] maskRows;

                // Without a mask, a single row of source.Width bytes all set to 255 is built,
                // maskX drops to 0 and the row step stays 0, so every copied row reads that same
                // mask row from its start.
                if (mask == null)
                {
                    maskX = 0;
                    maskRows = new byte[1][];
                    maskRows[0] = new byte[source.Width];

                    for (int i = 0; i < maskRows[0].Length; i++)
                    {
                        maskRows[0][i] = 255;
                    }
                }
                else
                {
                    // With a mask, each copied row reads its own mask row starting at sourceX, so
                    // the mask must be a Gray8 strip surface with at least height rows.
                    maskRowStep = 1;
                    maskRows = ((PdfGray8StripRenderingSurface)mask).Bitmap;
                }

                for (int row = 0; row < height; row++)
                {
                    // Rectangle row r goes from source row r + sourceY - source.Bounds.Y1 to
                    // destination row r + destY - Bounds.Y1; sourceX is passed as given while
                    // destX is shifted by Bounds.X1.
                    this.activeCancel.FreeDialog(surface.Bitmap[row + destY - surface.Bounds.Y1],
                        destX - surface.Bounds.X1, width, sourceRows[row + sourceY - source.Bounds.Y1], sourceX, maskRows[row * maskRowStep], maskX);
                }
            }

            #endregion Methods
        }
#endregion

#region Struct: RGB_24 - 3 BYTES
        /// <summary>
        /// Writes into byte strip rows at three bytes per pixel, staging ARGB ints as four bytes
        /// per pixel before handing them on.
        /// </summary>
        internal class RegistryDesigner : StubSerializer
        {
            #region Fields

            private readonly PdfStripRenderingSurface<byte> surface;
            /// <summary>
            /// Staging area for RebuildToolbar with room for BufferPixels pixels at four bytes
            /// each; a run of count pixels fills its first 4 * count bytes and is overwritten by
            /// the next call.
            /// </summary>
            private readonly byte[] buffer;
            private const int           BufferPixels = 65536; // 2^16

            #endregion Fields

            #region Constructors

            internal RegistryDesigner(PdfStripRenderingSurface<byte> surface)
            {
                this.surface = surface;
                buffer = new byte[BufferPixels * 4];
            }

            #endregion Constructors

            #region Methods

            /// <summary>
            /// Renders the segments of a line.
            /// </summary>
            internal override void EnableMenu(ViewStack line)
            {
                int y = line.AttachAspect;

                for (int count = line.SplitTeltanex(), i = 1; i <= count; i++)
                {
                    AspectLayout segment = line.parentValues[i];
                    // The byte offset is the pixel offset times 3: versionCache 10 with Bounds.X1
                    // 2 starts at byte 24 of the row.
                    activeCancel.OrderMenuItem(surface.Bitmap[y - surface.Bounds.Y1], (segment.versionCache - surface.Bounds.X1) * 3, segment.rootContainer,
                        line.nextOptions, line.lastName, segment.containerCache);
                }
            }

            /// <summary>
            /// Writes a run of pixels.
            /// </summary>
            internal override void RebuildToolbar(int x, int y, int count, int[] colors, int colorOffset,
                byte[] alpha, int alphaOffset)
            {
                // Each color is unpacked in R, G, B, A order, so 0x80FF2010 becomes 0xFF, 0x20,
                // 0x10, 0x80 at bytes 4i to 4i + 3.
                for (int i = 0; i < count; i++)
                {
                    buffer[4 * i + 3] = (byte)((colors[colorOffset + i] >> 24) & 255);
                    buffer[4 * i] = (byte)((colors[colorOffset + i] >> 16) & 255);
                    buffer[4 * i + 1] = (byte)((colors[colorOffset + i] >> 8) & 255);
                    buffer[4 * i + 2] = (byte)(colors[colorOffset + i] & 255);
                }

                // The pixels are staged from buffer index 0, so the staged run is read from index 0.
                this.activeCancel.OrderMenuItem(surface.Bitmap[y - surface.Bounds.Y1], (x - surface.Bounds.X1) * 3, count,
                    buffer, 0, alpha, alphaOffset);
            }

            internal override void NavigateRegistry(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height,
                int destX, int destY, IMaskRenderingSurface mask,
                int maskOffset)
            {
                byte[][] sourceRows = ((PdfStripRenderingSurface<byte>)source).Bitmap;
                int maskX = sourceX;
                int   maskRowStep        = 0;
                byte[][]      maskRows;

                // No mask: a row of source.Width bytes set to 255 is shared by every copied row
                // through a step of 0, read from maskX 0.
                if (mask == null)
                {
                    maskX = 0;
                    maskRows = new byte[1][];
                    maskRows[0] = new byte[source.Width];

                    for (int i = 0; i < maskRows[0].Length; i++)
                    {
                        maskRows[0][i] = 255;
                    }
                }
                else
                {
                    maskRowStep = 1;
                    // A mask must be a Gray8 strip surface, read one row per copied row from
                    // sourceX.
                    maskRows = ((PdfGray8StripRenderingSurface)mask).Bitmap;
                }

                for (int row = 0; row < height; row++)
                {
                    // Source rows are read at sourceX * 4, four bytes per pixel, while destination
                    // rows are written at three bytes per pixel from (destX - Bounds.X1) * 3.
                    this.activeCancel.OrderMenuItem(surface.Bitmap[row + destY - surface.Bounds.Y1], (destX - surface.Bounds.X1) * 3,
                        width, sourceRows[row + sourceY - source.Bounds.Y1], sourceX * 4, maskRows[row * maskRowStep], maskX);
                }
            }

            #endregion Methods
        }
#endregion

        #region Struct: Gray8 - 1 BYTE
        /// <summary>
        /// Copies a line's rendered gray bytes into one-byte-per-pixel strip rows and returns its
        /// surface as an IMaskRenderingSurface.
        /// </summary>
        internal class MenuItemSite : StubSerializer
        {
            #region Fields

            private readonly PdfGray8StripRenderingSurface surface;

            #endregion Fields

            #region Constructors

            internal MenuItemSite(PdfGray8StripRenderingSurface surface)
            {
                this.surface = surface;
            }

            #endregion Constructors

            #region Methods

            /// <summary>
            /// Returns the surface as a mask.
            /// </summary>
            internal override IMaskRenderingSurface SplitTextFile()
            {
                return surface;
            }

            /// <summary>
            /// Renders the segments of a line.
            /// </summary>
            internal override void EnableMenu(ViewStack line)
            {
                int y = line.AttachAspect;

                for (int count = line.SplitTeltanex(), i = 1; i <= count; i++)
                {
                    AspectLayout segment = line.parentValues[i];
                    // BlockCopy counts bytes, and at one byte per pixel rootContainer bytes cover
                    // rootContainer pixels, starting at versionCache - Bounds.X1 in row y -
                    // Bounds.Y1.
                    System.Buffer.BlockCopy(line.lastName, segment.containerCache, surface.Bitmap[y - surface.Bounds.Y1], segment.versionCache - surface.Bounds.X1, segment.rootContainer);
                }
            }

            #endregion Methods
        }
#endregion

#region Struct: RGBA32 - 4 BYTES

        /// <summary>
        /// Processes 32-bit pixels of byte surfaces.
        /// </summary>
        internal class BuilderSet : StubSerializer
        {
            #region Fields

            /// <summary>
            /// Flat byte surface at four bytes per pixel, so a pixel's byte offset is (row * Width
            /// + column) * 4.
            /// </summary>
            private readonly PdfByteRenderingSurface surface;
            /// <summary>
            /// Staging area for up to BufferPixels pixels at four bytes each; a run of count pixels
            /// fills the first 4 * count bytes.
            /// </summary>
            private readonly byte[]                  buffer;
            private const int                        BufferPixels = 32768; // 2^15

            #endregion Fields

            #region Constructors

            internal BuilderSet(PdfByteRenderingSurface surface)
            {
                this.surface = surface;
                buffer = new byte[BufferPixels * 4];
            }

            #endregion Constructors

            #region Methods

            /// <summary>
            /// Renders the segments of a line.
            /// </summary>
            internal override void EnableMenu(ViewStack line)
            {
                int y = line.AttachAspect;

                for (int count = line.SplitTeltanex(), i = 1; i <= count; i++)
                {
                    AspectLayout segment = line.parentValues[i];
                    // Example: Width 100, Bounds at 0, 0, y 2 and versionCache 3 give (2 * 100 +
                    // 3) * 4 = 812.
                    activeCancel.FreeDialog(surface.Bitmap, ((y - surface.Bounds.Y1) * surface.Width + (segment.versionCache - surface.Bounds.X1)) * 4, segment.rootContainer,
                        line.nextOptions, line.lastName, segment.containerCache);
                }
            }

            /// <summary>
            /// Writes a run of pixels.
            /// </summary>
            internal override void RebuildToolbar(int x, int y, int count, int[] colors, int colorOffset,
                byte[] alpha, int alphaOffset)
            {
                // Unpacks each ARGB int into the buffer in R, G, B, A order at four bytes per
                // pixel, from index 0.
                for (int i = 0; i < count; i++)
                {
                    buffer[4 * i + 3] = (byte)((colors[colorOffset + i] >> 24) & 255);
                    buffer[4 * i] = (byte)((colors[colorOffset + i] >> 16) & 255);
                    buffer[4 * i + 1] = (byte)((colors[colorOffset + i] >> 8) & 255);
                    buffer[4 * i + 2] = (byte)(colors[colorOffset + i] & 255);
                }

                // The pixels are staged from buffer index 0, so the staged run is read from index 0.
                this.activeCancel.FreeDialog(surface.Bitmap, ((y - surface.Bounds.Y1) * surface.Width + (x - surface.Bounds.X1)) * 4,
                    count, buffer, 0, alpha, alphaOffset);
            }

            internal override void NavigateRegistry(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height,
                int destX, int destY, IMaskRenderingSurface mask,
                int maskOffset)
            {
                byte[] sourceBytes = ((PdfByteRenderingSurface)source).Bitmap;
                int    maskX = sourceX;
                int   maskStride        = source.Width;
                byte[]        maskBytes;

                // No mask: one row of source.Width bytes set to 255 with stride 0 and maskX 0, so
                // every row reads the same bytes from offset 0.
                if (mask == null)
                {
                    maskX = 0;
                    maskStride = 0;
                    maskBytes = new byte[source.Width];

                    for (int i = 0; i < maskBytes.Length; i++)
                    {
                        maskBytes[i] = 255;
                    }
                }
                else
                {
                    // With a mask, the mask offset starts at maskX = sourceX and advances
                    // source.Width bytes per copied row, so the mask is read as a flat Gray8 array
                    // with the source's row width.
                    maskBytes = ((PdfGray8RenderingSurface)mask).Bitmap;
                }

                for (int row = 0; row < height; row++)
                {
                    // Both sides count four bytes per pixel; the source offset uses the source's
                    // Width and Bounds.Y1 with sourceX as given.
                    this.activeCancel.FreeDialog(surface.Bitmap, ((row + destY - surface.Bounds.Y1) * surface.Width + (destX - surface.Bounds.X1)) * 4,
                        width, sourceBytes, ((row + sourceY - source.Bounds.Y1) * source.Width + sourceX) * 4, maskBytes, row * maskStride + maskX);
                }
            }

            #endregion Methods
        }
#endregion

#region Struct: GrayAlpha16 - 2 BYTES
        /// <summary>
        /// Writes into a flat byte surface at two bytes per pixel, gray then alpha, turning ARGB
        /// colors to gray by averaging red, green and blue.
        /// </summary>
        internal class StoreStream : StubSerializer
        {
            #region Fields

            private readonly PdfByteRenderingSurface surface;
            private readonly byte[]                  buffer;
            /// <summary>
            /// Staging area for up to BufferPixels pixels at two bytes each.
            /// </summary>
            private const int                        BufferPixels = 16384; // 2^14

            #endregion Fields

            #region Constructors

            internal StoreStream(PdfByteRenderingSurface surface)
            {
                this.surface = surface;
                buffer = new byte[BufferPixels * 2];
            }

            #endregion Constructors

            #region Methods

            /// <summary>
            /// Converts an ARGB color to a 16-bit alpha and gray value.
            /// </summary>
            internal override int RemoveStream(int color)
            {
                byte alpha = (byte)((color >> 24) & 255);
                byte red = (byte)((color >> 16) & 255);
                byte green = (byte)((color >> 8) & 255);
                byte blue = (byte)(color & 255);
                // The average uses integer division and truncates: red 255, green 32 and blue 16
                // sum to 303 and give gray 101.
                byte gray = (byte)((red + green + blue) / 3);
                // Alpha goes in the high byte and gray in the low byte, so 0x80FF2010 yields
                // 0x8065.
                return (alpha << 8) | gray;
            }

            /// <summary>
            /// Renders the segments of a line.
            /// </summary>
            internal override void EnableMenu(ViewStack line)
            {
                int y = line.AttachAspect;

                for (int count = line.SplitTeltanex(), i = 1; i <= count; i++)
                {
                    AspectLayout segment = line.parentValues[i];
                    // OpenNode receives the destination as a pixel index, row * Width + column,
                    // with no bytes-per-pixel factor.
                    activeCancel.OpenNode(surface.Bitmap, (y - surface.Bounds.Y1) * surface.Width + (segment.versionCache - surface.Bounds.X1), segment.rootContainer,
                        line.nextOptions, line.lastName, segment.containerCache);
                }
            }

            /// <summary>
            /// Writes a run of pixels.
            /// </summary>
            internal override void RebuildToolbar(int x, int y, int count, int[] colors, int colorOffset,
                byte[] alpha, int alphaOffset)
            {
                {
                    // CONVERT
                    byte red, green, blue, colorAlpha;
                    int   i = 0;

                    for (; i < count; i++)
                    {
                        colorAlpha = (byte)((colors[colorOffset + i] >> 24) & 255);
                        red = (byte)((colors[colorOffset + i] >> 16) & 255);
                        green = (byte)((colors[colorOffset + i] >> 8) & 255);
                        blue = (byte)(colors[colorOffset + i] & 255);



                        // Gray byte first and alpha second, using the same truncating average as
                        // RemoveStream.
                        buffer[2 * i] = (byte)((red + green + blue) / 3);
                        buffer[2 * i + 1] = colorAlpha;
                    }
                }
                // The pixels are staged from buffer index 0, so the staged run is read from index 0.
                this.activeCancel.OpenNode(surface.Bitmap, (y - surface.Bounds.Y1) * surface.Width + (x - surface.Bounds.X1), count,
                    buffer, 0, alpha, alphaOffset);
            }

            internal override void NavigateRegistry(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height,
                int destX, int destY, IMaskRenderingSurface mask,
                int maskOffset)
            {
                byte[] sourceBytes = ((PdfByteRenderingSurface)source).Bitmap;
                int    maskX = sourceX;
                int   maskStride        = source.Width;
                byte[]        maskBytes;

                // No mask: a source.Width row of 255 bytes with stride 0 and maskX 0 serves every
                // copied row.
                if (mask == null)
                {
                    maskX = 0;
                    maskStride = 0;
                    maskBytes = new byte[source.Width];

                    for (int i = 0; i < source.Width; i++)
                    {
                        maskBytes[i] = 255;
                    }
                }
                else
                {
                    maskBytes = ((PdfGray8RenderingSurface)mask).Bitmap;
                }

                for (int row = 0; row < height; row++)
                {
                    // The source offset is doubled to a byte offset for two bytes per pixel, while
                    // the destination stays a pixel index; the mask offset advances source.Width
                    // bytes per row, or 0 without a mask.
                    this.activeCancel.OpenNode(surface.Bitmap, (row + destY - surface.Bounds.Y1) * surface.Width + (destX - surface.Bounds.X1),
                        width, sourceBytes, ((row + sourceY - source.Bounds.Y1) * source.Width + sourceX) * 2, maskBytes, row * maskStride + maskX);
                }
            }

            #endregion Methods
        }
#endregion

        #region Struct: RGB24 - 3 BYTES
        /// <summary>
        /// Writes into a flat byte surface at three bytes per pixel, while staged colors and source
        /// pixels are read at four bytes per pixel.
        /// </summary>
        internal class VectorConverter : StubSerializer
        {
            #region Fields

            private readonly PdfByteRenderingSurface         surface;
            private readonly byte[]          buffer;
            private const int          BufferPixels = 16384; // 2^14

            #endregion Fields

            #region Constructors

            internal VectorConverter(PdfByteRenderingSurface surface)
            {
                this.surface = surface;
                // Four bytes per staged pixel, for up to BufferPixels pixels.
                buffer = new byte[BufferPixels * 4];
            }

            #endregion Constructors

            #region Methods

            /// <summary>
            /// Renders the segments of a line.
            /// </summary>
            internal override void EnableMenu(ViewStack line)
            {
                int y = line.AttachAspect;

                for (int count = line.SplitTeltanex(), i = 1; i <= count; i++)
                {
                    AspectLayout segment = line.parentValues[i];
                    // The byte offset is the pixel index times 3: Width 50, y 1, versionCache 4
                    // and Bounds at 0, 0 give (50 + 4) * 3 = 162.
                    activeCancel.OrderMenuItem(surface.Bitmap, ((y - surface.Bounds.Y1) * surface.Width + (segment.versionCache - surface.Bounds.X1)) * 3, segment.rootContainer,
                        line.nextOptions, line.lastName, segment.containerCache);
                }
            }

            /// <summary>
            /// Writes a run of pixels.
            /// </summary>
            internal override void RebuildToolbar(int x, int y, int count, int[] colors, int colorOffset,
                byte[] alpha, int alphaOffset)
            {
                // Unpacks each ARGB int into R, G, B, A bytes at four bytes per pixel from buffer
                // index 0, and that staged run goes to OrderMenuItem from offset 0.
                for (int i = 0; i < count; i++)
                {
                    buffer[4 * i + 3] = (byte)((colors[colorOffset + i] >> 24) & 255);
                    buffer[4 * i] = (byte)((colors[colorOffset + i] >> 16) & 255);
                    buffer[4 * i + 1] = (byte)((colors[colorOffset + i] >> 8) & 255);
                    buffer[4 * i + 2] = (byte)(colors[colorOffset + i] & 255);
                }

                this.activeCancel.OrderMenuItem(surface.Bitmap, ((y - surface.Bounds.Y1) * surface.Width + (x - surface.Bounds.X1)) * 3,
                    count, buffer, 0, alpha, alphaOffset);
            }

            internal override void NavigateRegistry(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height,
                int destX, int destY, IMaskRenderingSurface mask,
                int maskOffset)
            {
                byte[] sourceBytes = ((PdfByteRenderingSurface)source).Bitmap;
                int    maskX = sourceX;
                int   maskStride        = source.Width;
                byte[]        maskBytes;

                // No mask: a source.Width row of 255 bytes, with stride 0 and maskX 0, is reused
                // for every copied row.
                if (mask == null)
                {
                    maskX = 0;
                    maskStride = 0;
                    maskBytes = new byte[source.Width];

                    for (int i = 0; i < source.Width; i++)
                    {
                        maskBytes[i] = 255;
                    }
                }
                else
                {
                    maskBytes = ((PdfGray8RenderingSurface)mask).Bitmap;
                }

                for (int row = 0; row < height; row++)
                {
                    // Destination rows advance Width * 3 bytes, source rows source.Width * 4
                    // bytes, and mask offsets source.Width bytes per row, or 0 without a mask.
                    this.activeCancel.OrderMenuItem(surface.Bitmap, ((row + destY - surface.Bounds.Y1) * surface.Width + (destX - surface.Bounds.X1)) * 3,
                        width, sourceBytes, ((row + sourceY - source.Bounds.Y1) * source.Width + sourceX) * 4, maskBytes, row * maskStride + maskX);
                }
            }

            #endregion Methods
        }
#endregion
}
