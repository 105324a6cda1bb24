/*
 * Keeps an image as one pixel array per row, in one of two layouts chosen by T at construction:
 * four bytes per pixel for byte, or one packed int per pixel for every other T. The constructor
 * records that choice in categorySet as array elements per pixel. It also allocates rows through
 * the base class when none are supplied. Every later method branches on typeof(T) the same way and
 * casts TestOutline to byte[][] or int[][]. ResolveNetwork and RemoveGroup change pixels in place,
 * DetachRegistry and ClearResource build new images from this one, and FormatTeltanex and
 * QuoteComponent copy rows out with each pixel's bytes reordered.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.IO;
namespace MivaFen.Inspector
{
    /// <summary>
    /// An image held as an array of pixel rows.
    /// </summary>
    public class ImageManager<T> : DiskSet<T> where T : struct
    {

        #region Constructors
        /// <summary>
        /// Creates an image of the given size.
        /// </summary>
        /// <param name="formatFile">The width.</param>
        /// <param name="managerInitialized">The height.</param>
        public ImageManager(int formatFile, int managerInitialized) : this(0, 0, formatFile, managerInitialized) { }

        /// <summary>
        /// Creates an empty image.
        /// </summary>
        public ImageManager() : this(0, 0, 0, 0) { }

        /// <summary>
        /// Creates an image for the given region.
        /// </summary>
        /// <param name="lineBitmap">The left position.</param>
        /// <param name="managerInitialized">The top position.</param>
        /// <param name="constraintStart">The width.</param>
        /// <param name="formatLine">The height.</param>
        internal ImageManager(int lineBitmap, int managerInitialized, int constraintStart, int formatLine) : this((T[][])null, lineBitmap, managerInitialized, constraintStart, formatLine) { }
        /// <summary>
        /// Creates an image for the given region over existing rows.
        /// </summary>
        /// <param name="byteData">The pixel rows, or null to allocate them.</param>
        /// <param name="imageIndex">The left position.</param>
        /// <param name="reOps">The top position.</param>
        /// <param name="componentHeight">The width.</param>
        /// <param name="lineBitmap">The height.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal ImageManager(T[][] byteData, int imageIndex, int reOps, int componentHeight, int lineBitmap) : base(byteData, imageIndex, reOps, componentHeight, lineBitmap)
        {
            // Byte rows spend four array elements on each pixel, so categorySet is 4; every other
            // T takes the one-element branch. ViewVector and DetachRegistry scale widths and
            // column offsets by this value.
            if (typeof(T) == typeof(byte))
            {
                activeManager = ImageResolver.childVariable;
                categorySet = 4;
            }
            else
            {
                activeManager = ImageResolver.lastPropStore;
                categorySet = 1;
            }
            // Rows are only allocated here when none were handed to the base constructor; supplied
            // rows skip this step.
            if (byteData == null)
            {
                BuildBitmap(imageIndex, reOps, componentHeight, lineBitmap);

            }
            // These two assignments run the same way whether the rows were supplied or allocated,
            // and for both element types.
            currentName = true;
            addressAvailable = 32;
        }
        /// <summary>
        /// Allocates the pixel rows for the given region.
        /// </summary>
        /// <param name="lineBitmap">The left position.</param>
        /// <param name="managerInitialized">The top position.</param>
        /// <param name="constraintStart">The width.</param>
        /// <param name="formatLine">The height.</param>
        internal override void BuildBitmap(int lineBitmap, int managerInitialized, int constraintStart, int formatLine)
        {
            // Defers wholly to DiskSet's allocation for the region.
            base.BuildBitmap(lineBitmap, managerInitialized, constraintStart, formatLine);
        }

        #endregion

        #region Image Processing
        /// <summary>
        /// Fills the image with one colour.
        /// </summary>
        /// <param name="lineBitmap">The red component.</param>
        /// <param name="managerInitialized">The green component.</param>
        /// <param name="constraintStart">The blue component.</param>
        /// <param name="mapName">The alpha component.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void ResolveNetwork(byte lineBitmap, byte managerInitialized, byte constraintStart, byte mapName)
        {
            var onlyImage = this.TestOutline;
            // Byte rows get the channels written in R, G, B, A order per pixel, so a row of width
            // w holds 4w bytes. The loop steps by 4 and expects each row length to be a multiple
            // of 4.
            if (typeof(T) == typeof(byte))
            {
                foreach (var line in onlyImage as byte[][])
                {
                    for (int charMap = 0; charMap < line.Length; charMap += 4)
                    {
                        //r
                        line[charMap] = lineBitmap;
                        //g
                        line[charMap + 1] = managerInitialized;
                        //b
                        line[charMap + 2] = constraintStart;
                        //alpha
                        line[charMap + 3] = mapName;
                    }
                }
            }
            else
            {
                // Packs one int with alpha in the top byte. For example, r 0x12, g 0x34, b 0x56, a
                // 0xFF gives 0xFF123456, which is negative as an int because the top bit is set.
                // That same value is then written to every element of every row.
                int sizeStart = (mapName << 24) | (lineBitmap << 16) | (managerInitialized << 8) | constraintStart;
                foreach (var line in onlyImage as int[][])
                {
                    for (int charMap = 0; charMap < line.Length; charMap++)
                    {
                        line[charMap] = sizeStart;
                    }
                }
            }
        }
        /// <summary>
        /// Moves the alpha byte to the front and, when requested, flattens transparent pixels onto white.
        /// </summary>
        internal override void RemoveGroup()
        {
            // Each four-byte pixel is rotated right by one, so R, G, B, A as ResolveNetwork writes
            // it becomes A, R, G, B. This runs on every call whatever ExtractStub says, so a
            // second call rotates the pixels again.
            if (typeof(T) == typeof(byte))
            {
                foreach (var line in this.TestOutline as byte[][])
                {
                    for (int charMap = 0; charMap < line.Length; charMap += 4)
                    {
                        var middleChange = line[charMap + 3];
                        line[charMap + 3] = line[charMap + 2];
                        line[charMap + 2] = line[charMap + 1];
                        line[charMap + 1] = line[charMap];
                        line[charMap] = middleChange;
                    }
                }
                // Flattening reads alpha from index 0, so it relies on the rotation above having
                // already run.
                if (ExtractStub)
                {
                    foreach (var line in this.TestOutline as byte[][])
                    {
                        for (int charMap = 0; charMap < line.Length; charMap += 4)
                        {
                            byte alpha = line[charMap];
                            // Fully opaque pixels (alpha 255) are left unchanged.
                            if (alpha < 255)
                            {
                                if (alpha == 0)
                                {
                                    line[charMap] = line[charMap + 1] = line[charMap + 2] = line[charMap + 3] = 255;
                                }
                                else
                                {
                                    byte r = line[charMap + 1];
                                    byte g = line[charMap + 2];
                                    byte b = line[charMap + 3];
                                    // Blends each channel over white as (alpha*c +
                                    // (255-alpha)*255) >> 8. With alpha 128, beta is 127*255 =
                                    // 32385: c = 0 gives 32385 >> 8 = 126, and c = 255 gives 65025
                                    // >> 8 = 254.
                                    int beta = (255 - alpha) * 255;
                                    r = (byte)(((alpha * r) + beta) >> 8);
                                    g = (byte)(((alpha * g) + beta) >> 8);
                                    b = (byte)(((alpha * b) + beta) >> 8);
                                    // After blending, alpha is forced to 255, so the pixel is
                                    // stored as opaque.
                                    line[charMap + 0] = 255;
                                    line[charMap + 1] = r;
                                    line[charMap + 2] = g;
                                    line[charMap + 3] = b;
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                // Packed ints already carry alpha in the top byte, in the same layout
                // ResolveNetwork writes, so no reordering is done and only the optional flattening
                // runs.
                if (ExtractStub)
                {
                    foreach (var line in this.TestOutline as int[][])
                    {
                        for (int charMap = 0; charMap < line.Length; charMap++)
                        {
                            // The shift is arithmetic and gives a negative int when the top bit is
                            // set, but the byte cast keeps only the low eight bits, which are the
                            // alpha byte.
                            byte alpha = (byte)(line[charMap] >> 24);

                            if (alpha < 255)
                            {
                                if (alpha == 0)
                                {
                                    // A fully transparent packed pixel becomes opaque white, as in
                                    // the byte path, and its colour bits are discarded.
                                    line[charMap] = (0xff << 24) | 0xffffff;
                                }
                                else
                                {
                                    byte r = (byte)(line[charMap] >> 16);
                                    byte g = (byte)(line[charMap] >> 8);
                                    byte b = (byte)(line[charMap]);
                                    int beta = (255 - alpha) * 255;
                                    r = (byte)(((alpha * r) + beta) >> 8);
                                    g = (byte)(((alpha * g) + beta) >> 8);
                                    b = (byte)(((alpha * b) + beta) >> 8);
                                    // Rebuilt in the same bit layout as ResolveNetwork's packed
                                    // value, with alpha set to 255.
                                    line[charMap] = (0xff << 24) | (r << 16) | (g << 8) | b;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Determines whether the rows are too small for the given size.
        /// </summary>
        /// <param name="componentHeight">The width.</param>
        /// <param name="imageIndex">The height.</param>
        /// <returns>True when the rows are too few or too short.</returns>
        internal override bool ViewVector(int componentHeight, int imageIndex)
        {
            // Compares the row count with the height, and row 0's length with the width times
            // categorySet; every row is taken to be as long as row 0. Example: byte rows, 10 rows
            // of 400 elements, asked for 100 by 10 gives false, while 101 by 10 gives true because
            // 400 < 404.
            return ((T[][])this.TestOutline).Length < imageIndex || ((T[][])this.TestOutline)[0].Length < componentHeight * categorySet;
        }

        /// <summary>
        /// Creates an image for the given region, optionally copying its pixels.
        /// </summary>
        /// <returns>The new image.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override FormAttribute DetachRegistry(int formatFile, int managerInitialized, int constraintStart, int formatLine, bool reOps)
        {
            // The four-int constructor passes null rows, so the new image gets its own rows from
            // BuildBitmap rather than this image's arrays.
            ImageManager<T> imageView = new ImageManager<T>(formatFile, managerInitialized, constraintStart, formatLine);
            // With reOps false, the new image keeps whatever its allocation left in its rows.
            if (reOps)
            {
                if (typeof(T) == typeof(byte))
                {
                    byte[][] sourceGroup = this.TestOutline as byte[][];
                    byte[][] targetGroup = imageView.TestOutline as byte[][];
                    for (int charMap = 0; charMap < formatLine; charMap++)
                    {
                        // The source row is the requested top minus this image's
                        // lockMap.managerInitialized, and the column is the requested left minus
                        // lockMap.lineAvailable, scaled to bytes. Example: origin left 10, top 20
                        // and a request at left 15, top 25, width 4, height 2 copies 16 bytes from
                        // offset 20 of rows 5 and 6. Array.Copy throws if the region runs past
                        // this image's rows.
                        Array.Copy(sourceGroup[managerInitialized - lockMap.managerInitialized + charMap], (formatFile - lockMap.lineAvailable) * categorySet, targetGroup[charMap], 0, constraintStart * categorySet);
                    }
                }
                else
                {
                    int[][] sourceGroup = this.TestOutline as int[][];
                    int[][] targetGroup = imageView.TestOutline as int[][];
                    for (int charMap = 0; charMap < formatLine; charMap++)
                    {
                        // Same offsets as the byte branch but unscaled, because one int is one
                        // pixel.
                        Array.Copy(sourceGroup[managerInitialized - lockMap.managerInitialized + charMap], formatFile - lockMap.lineAvailable, targetGroup[charMap], 0, constraintStart);
                    }
                }

            }
            return imageView;
        }
        /// <summary>
        /// Creates a grey image from this image.
        /// </summary>
        /// <param name="averageChannels">True to average the colour channels, false to take the green channel.</param>
        /// <returns>The grey image.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override MenuItemTable ClearResource(bool averageChannels)
        {
            // Only packed-int images can be turned grey; byte images reach the
            // NotSupportedException below.
            if (typeof(T) == typeof(int))
            {
                // The grey image is built from this image's AddStub, DetachClient, SelectIcon and
                // SaveDevice, and its rows hold one byte per pixel, indexed by column.
                PaneDesigner newMap = new PaneDesigner(AddStub, DetachClient, SelectIcon, SaveDevice);
                byte[][] newBytes = newMap.TestOutline;
                int[][] imageCanvas = this.TestOutline as int[][];
                if(averageChannels)
                {
                    // Rows run up to SaveDevice and columns up to SelectIcon.
                    for (int charMap = 0; charMap < SaveDevice; charMap++)
                    {
                        for (int lineConfig = 0; lineConfig < SelectIcon; lineConfig++)
                        {
                            // Averages red, green and blue with integer division and ignores
                            // alpha. For R 10, G 20, B 31 the sum 61 gives 20.
                            newBytes[charMap][lineConfig] = (byte)(((imageCanvas[charMap][lineConfig] >> 16 & 0xff) + (imageCanvas[charMap][lineConfig] >> 8 & 0xff) + (imageCanvas[charMap][lineConfig] & 0xff)) / 3);
                        }
                    }
                }
                else
                {
                    for (int charMap = 0; charMap < SaveDevice; charMap++)
                    {
                        for (int lineConfig = 0; lineConfig < SelectIcon; lineConfig++)
                        {
                            // Takes bits 8 to 15, the green channel of the packed value.
                            newBytes[charMap][lineConfig] = (byte)(imageCanvas[charMap][lineConfig] >> 8 & 0xff);
                        }
                    }
                }

                return newMap;
            }
            else
            {
                throw new NotSupportedException();
            }
        }
        /// <summary>
        /// Writes each row to the stream as SelectIcon * 4 bytes. Before each write it stores the
        /// row's starting stream position in hBitmapIcon, and after it stores the byte count in
        /// lineDepth. Both arrays need at least SaveDevice entries, and Position is cast to int.
        /// One scratch buffer is reused for every row, so the stored rows are not altered.
        /// </summary>
        internal override void FormatTeltanex(Stream lineImagenot, int[] hBitmapIcon, int[] lineDepth)
        {
            int lineSystemnot = SelectIcon * 4;
            byte[] lineCreated = new byte[lineSystemnot];
            if (typeof(T) == typeof(byte))
            {
                var everyImage = this.TestOutline as byte[][];
                for (int charMap = 0; charMap < SaveDevice; charMap++)
                {
                    Buffer.BlockCopy(everyImage[charMap], 0, lineCreated, 0, lineSystemnot);
                    // Rotating each pixel left by one undoes RemoveGroup's right rotation, turning
                    // A, R, G, B back into R, G, B, A.
                    for (int lineConfig = 0; lineConfig < lineSystemnot; lineConfig += 4)
                    {
                        byte buffer = lineCreated[lineConfig];
                        lineCreated[lineConfig] = lineCreated[lineConfig + 1];
                        lineCreated[lineConfig + 1] = lineCreated[lineConfig + 2];
                        lineCreated[lineConfig + 2] = lineCreated[lineConfig + 3];
                        lineCreated[lineConfig + 3] = buffer;
                    }
                    hBitmapIcon[charMap] = (int)lineImagenot.Position;
                    lineImagenot.Write(lineCreated, 0, lineSystemnot);
                    lineDepth[charMap] = lineSystemnot;
                }
            }
            else
            {
                var everyImage = this.TestOutline as int[][];
                for (int charMap = 0; charMap < SaveDevice; charMap++)
                {

                    // Buffer.BlockCopy counts bytes, so SelectIcon * 4 bytes copies SelectIcon
                    // ints.
                    Buffer.BlockCopy(everyImage[charMap], 0, lineCreated, 0, lineSystemnot);
                    // On a little-endian machine, a packed int lies in memory as B, G, R, A, so
                    // swapping bytes 0 and 2 gives R, G, B, A.
                    for (int lineConfig = 0; lineConfig < lineCreated.Length; lineConfig += 4)
                    {
                        byte buffer = lineCreated[lineConfig + 2];
                        lineCreated[lineConfig + 2] = lineCreated[lineConfig];
                        lineCreated[lineConfig] = buffer;
                    }
                    hBitmapIcon[charMap] = (int)lineImagenot.Position;
                    lineImagenot.Write(lineCreated, 0, lineSystemnot);
                    lineDepth[charMap] = lineSystemnot;
                }

            }
        }
        #endregion
        /// <summary>
        /// Copies one row into a byte buffer.
        /// </summary>
        /// <param name="lineBitmap">The row index.</param>
        /// <param name="formatLine">The target buffer.</param>
        /// <param name="managerInitialized">The offset in the target buffer.</param>
        /// <param name="octValue">Not used.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void QuoteComponent(int lineBitmap, byte[] formatLine, int managerInitialized, int octValue)
        {
            // The byte count comes from lockMap.ReplaceComponent, not SelectIcon. formatLine needs
            // room for that many bytes past offset managerInitialized, or BlockCopy throws.
            int lineSystemnot = lockMap.ReplaceComponent * 4;
            if (typeof(T) == typeof(byte))
            {
                byte[][] onlyImage = this.TestOutline as byte[][];
                // Unlike FormatTeltanex, this reorders in place in the caller's buffer, and the
                // stored rows stay untouched.
                Buffer.BlockCopy(onlyImage[lineBitmap], 0, formatLine, managerInitialized, lineSystemnot);
                // The loop bounds are shifted by the offset so only the copied span is reordered;
                // the rotation matches FormatTeltanex's byte branch.
                for (int charMap = managerInitialized; charMap < lineSystemnot + managerInitialized; charMap += 4)
                {
                    byte buffer = formatLine[charMap];
                    formatLine[charMap] = formatLine[charMap + 1];
                    formatLine[charMap + 1] = formatLine[charMap + 2];
                    formatLine[charMap + 2] = formatLine[charMap + 3];
                    formatLine[charMap + 3] = buffer;
                }
            }
            else
            {
                int[][] onlyImage = this.TestOutline as int[][];
                Buffer.BlockCopy(onlyImage[lineBitmap], 0, formatLine, managerInitialized, lineSystemnot);
                // Swaps bytes 0 and 2 of each pixel, as FormatTeltanex does for packed ints.
                for (int charMap = managerInitialized; charMap < lineSystemnot + managerInitialized; charMap += 4)
                {
                    byte buffer = formatLine[charMap + 2];
                    formatLine[charMap + 2] = formatLine[charMap];
                    formatLine[charMap] = buffer;
                }
            }
        }


    }
}
