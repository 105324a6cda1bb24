/*
 * Stores a pixel area as a jagged array with one array per row: four bytes per pixel when T is
 * byte, and one packed int per pixel otherwise. The constructors chain down to one that picks the
 * pixel format and elements per pixel from T. That constructor allocates rows only when no matrix
 * is supplied. Fill, in-place reorder, sub-area copy and row export all branch on the same T test
 * and work on TestOutline directly. Export works on copies, so the stored rows keep their order.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.IO;
namespace MivaFen.Inspector
{
    /// <summary>
    /// Defines 2D row-major pixel format matrix.
    /// </summary>
    public class DeploymentProvider<T> : DiskSet<T> where T : struct
    {
        /// <summary>
        /// Initializes new instance of <see cref="DeploymentProvider{T}"/> class.
        /// </summary>
        /// <param name="width">Width in pixels of the rendering area.</param>
        /// <param name="height">Height in pixels of the rendering area.</param>
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        public DeploymentProvider(int width, int height) : this(0, 0, width, height)
        {
        }

        /// <summary>
        /// Initializes new instance of <see cref="DeploymentProvider{T}"/> class.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        public DeploymentProvider() : this(0, 0, 4096, 4096)
        {
        }

        /// <summary>
        /// Initializes new instance of <see cref="DeploymentProvider{T}"/> class.
        /// </summary>
        /// <param name="x">The left co-ordinate of the rendering area.</param>
        /// <param name="y">The top co-ordinate of the rendering area.</param>
        /// <param name="width">Width in pixels of the rendering area.</param>
        /// <param name="height">Height in pixels of the rendering area.</param>
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        internal DeploymentProvider(int x, int y, int width, int height) : this(null, x, y, width, height)
        {
        }

        /// <summary>
        /// Initializes new instance of <see cref="DeploymentProvider{T}"/> class.
        /// </summary>
        /// <param name="value">The 2D pixel matrix to initialize.</param>
        /// <param name="x">The left co-ordinate of the rendering area.</param>
        /// <param name="y">The top co-ordinate of the rendering area.</param>
        /// <param name="width">Width in pixels of the rendering area.</param>
        /// <param name="height">Height in pixels of the rendering area.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        internal DeploymentProvider(T[][] value, int x, int y, int width, int height) : base(value, x, y, width, height)
        {
            // The T check fixes the layout for the object's lifetime. categorySet is the number of
            // array elements per pixel: 4 for byte rows, 1 for int rows. ViewVector uses it to
            // size rows.
            if (typeof(T) == typeof(byte))
            {
                activeManager = ImageResolver.Rgba32;
                categorySet = 4;
            }
            else
            {
                activeManager = ImageResolver.Bgra32;
                categorySet = 1;
            }

            // Rows are allocated for the area only when no matrix is passed in; a supplied matrix
            // goes to the base constructor instead.
            if (value == null)
            {
                BuildBitmap(x, y, width, height);
            }

            currentName = true;

            addressAvailable = 0;
        }

        internal override void BuildBitmap(int x, int y, int width, int height)
        {
            base.BuildBitmap(x, y, width, height);
        }

        /// <summary>
        /// Resets rendering area rendering area to specify color.
        /// </summary>
        /// <param name="red">Byte value of the red pixel component.</param>
        /// <param name="green">Byte value of the green pixel component.</param>
        /// <param name="blue">Byte value of the blue pixel component.</param>
        /// <param name="alpha">Byte value of the alpha channel pixel component.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void ResolveNetwork(byte red, byte green, byte blue, byte alpha)
        {
            // Byte rows receive the components in R, G, B, A order in each 4-byte pixel, while int
            // rows receive one packed value.
            if (typeof(T) == typeof(byte))
            {
                var data = TestOutline as byte[][];

                for (var k = 0; k < data.Length; k += 1)
                {
                    var imageArray = data[k];

                    // Rows are walked in steps of 4, so each byte row's length is expected to be a
                    // multiple of 4.
                    for (var j = 0; j < imageArray.Length; j += 4)
                    {
                        imageArray[j] = red;
                        imageArray[j + 1] = green;
                        imageArray[j + 2] = blue;
                        imageArray[j + 3] = alpha;
                    }
                }
            }
            else
            {
                // Packs alpha into the top byte and blue into the lowest. For example, red 255,
                // green 128, blue 0, alpha 255 gives 0xFFFF8000, which is a negative int because
                // alpha fills the sign bit.
                var value = (alpha << 24) + (red << 16) + (green << 8) + blue;

                var data = TestOutline as int[][];

                for (var k = 0; k < data.Length; k += 1)
                {
                    var imageArray = data[k];

                    for (var j = 0; j < imageArray.Length; j += 1)
                    {
                        imageArray[j] = value;
                    }
                }
            }
        }

        /// <summary>
        /// Reverses order of color components for all pixels.
        /// </summary>
        internal override void RemoveGroup()
        {
            if (typeof(T) == typeof(byte))
            {
                var data = TestOutline as byte[][];

                // When ExtractStub is set, translucent pixels are also blended onto white and made
                // opaque; otherwise only the channel order changes and alpha is kept.
                if (ExtractStub)
                {
                    for (var k = 0; k < data.Length; k += 1)
                    {
                        var imageArray = data[k];

                        for (var j = 0; j < imageArray.Length; j += 4)
                        {
                            var alpha = imageArray[j + 3];

                            if (alpha < 255)
                            {
                                // Fully transparent pixels become opaque white directly; all four
                                // bytes are equal, so no swap is needed.
                                if (alpha == 0)
                                {
                                    imageArray[j] = imageArray[j + 1] = imageArray[j + 2] = imageArray[j + 3] = 255;
                                }
                                else
                                {
                                    var red = imageArray[j];
                                    var green = imageArray[j + 1];
                                    var blue = imageArray[j + 2];

                                    // Blends over white as (alpha*c + (255-alpha)*255) >> 8. With
                                    // alpha 128 and red 200 this is (25600 + 32385) >> 8 = 226,
                                    // and red 0 gives 126.
                                    var value = (255 - alpha) * 255;
                                    red = (byte)((alpha * red + value) >> 8);
                                    green = (byte)((alpha * green + value) >> 8);
                                    blue = (byte)((alpha * blue + value) >> 8);

                                    // Blended values are written back with red and blue exchanged,
                                    // the same reordering the opaque branch does by swapping bytes
                                    // 0 and 2.
                                    imageArray[j] = blue;
                                    imageArray[j + 1] = green;
                                    imageArray[j + 2] = red;
                                    imageArray[j + 3] = 255;
                                }
                            }
                            else
                            {
                                var component = imageArray[j + 2];
                                imageArray[j + 2] = imageArray[j];
                                imageArray[j] = component;
                            }
                        }
                    }
                }
                else
                {
                    // Swapping bytes 0 and 2 is its own inverse, so running this path twice
                    // restores the original rows.
                    for (var k = 0; k < data.Length; k += 1)
                    {
                        var imageArray = data[k];

                        for (var j = 0; j < imageArray.Length; j += 4)
                        {
                            var component = imageArray[j + 2];
                            imageArray[j + 2] = imageArray[j];
                            imageArray[j] = component;
                        }
                    }
                }
            }
            else
            {
                var data = TestOutline as int[][];

                if (ExtractStub)
                {
                    for (var k = 0; k < data.Length; k += 1)
                    {
                        var imageArray = data[k];

                        for (var j = 0; j < imageArray.Length; j += 1)
                        {
                            // Unpacks the channels from the layout ResolveNetwork writes, with
                            // alpha in the top byte and blue in the lowest.
                            var red = (byte)((imageArray[j] >> 16) & 0xff);
                            var green = (byte)((imageArray[j] >> 8) & 0xff);
                            var blue = (byte)(imageArray[j] & 0xff);
                            var alpha = (byte)(imageArray[j] >> 24);

                            if (alpha < 255)
                            {
                                if (alpha == 0)
                                {
                                    blue = green = red = 255;
                                }
                                else
                                {
                                    var value = (255 - alpha) * 255;
                                    red = (byte)((alpha * red + value) >> 8);
                                    green = (byte)((alpha * green + value) >> 8);
                                    blue = (byte)((alpha * blue + value) >> 8);
                                }
                            }

                            // Repacks with blue on top and 255 in the lowest byte, so every pixel,
                            // opaque ones included, leaves this path reordered and opaque.
                            imageArray[j] = (blue << 24) + (green << 16) + (red << 8) + 255;
                        }
                    }
                }
                else
                {
                    for (var k = 0; k < data.Length; k += 1)
                    {
                        var imageArray = data[k];

                        for (var j = 0; j < imageArray.Length; j += 1)
                        {
                            var alpha = (byte)((imageArray[j] >> 24) & 0xff);
                            var red = (byte)((imageArray[j] >> 16) & 0xff);
                            var green = (byte)((imageArray[j] >> 8) & 0xff);
                            var blue = (byte)(imageArray[j] & 0xff);
                            // Reverses the int's byte order: alpha moves from the top byte to the
                            // bottom and blue moves to the top, with alpha's value kept.
                            imageArray[j] = (blue << 24) + (green << 16) + (red << 8) + alpha;
                        }
                    }
                }
            }
        }

        internal override bool ViewVector(int width, int height)
        {
            var data = TestOutline;
            // True when the stored rows are too small for the requested area: fewer rows than
            // height, or a first row shorter than width times elements per pixel, such as 400
            // bytes for a 100-pixel byte row. Only row 0 is measured, so all rows are taken to
            // share one length.
            return data.Length < height || data[0].Length < width * categorySet;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override FormAttribute DetachRegistry(int x, int y, int width, int height, bool copyPixels)
        {
            // The new image allocates its own rows for the requested area through the constructor
            // chain, so it shares no storage with this one.
            var image = new DeploymentProvider<T>(x, y, width, height);

            if (copyPixels)
            {
                if (typeof(T) == typeof(byte))
                {
                    var mainData = TestOutline as byte[][];
                    var rentedData = image.TestOutline as byte[][];

                    for (var z = 0; z < height; z += 1)
                    {
                        // Requested coordinates become local row and column by subtracting
                        // lockMap.managerInitialized and lockMap.lineAvailable. For byte rows the
                        // column and width are scaled by 4, so x 15 with lockMap.lineAvailable 10
                        // starts copying at byte 20.
                        Array.Copy(mainData[y - lockMap.managerInitialized + z], (x - lockMap.lineAvailable) * 4, rentedData[z], 0, width * 4);
                    }
                }
                else
                {
                    var mainData = TestOutline as int[][];
                    var rentedData = image.TestOutline as int[][];

                    for (var z = 0; z < height; z += 1)
                    {
                        Array.Copy(mainData[y - lockMap.managerInitialized + z], x - lockMap.lineAvailable, rentedData[z], 0, width);
                    }
                }
            }

            return image;
        }

        internal override void FormatTeltanex(Stream stream, int[] lines, int[] lineBytes)
        {
            // One scratch buffer of SelectIcon pixels times 4 bytes is reused for every row, so
            // stored rows are never reordered. Each row must hold at least that many bytes.
            var rowBytes = SelectIcon * 4;
            var buffer = new byte[rowBytes];
            if (typeof(T) == typeof(byte))
            {
                var data = TestOutline as byte[][];

                // Writes SaveDevice rows. lines and lineBytes need at least that many entries, and
                // each entry receives a row's starting stream offset and byte count.
                for (var k = 0; k < SaveDevice; k += 1)
                {
                    Buffer.BlockCopy(data[k], 0, buffer, 0, rowBytes);
                    for (var j = 0; j < buffer.Length; j += 4)
                    {
                        var component = buffer[j + 2];
                        buffer[j + 2] = buffer[j];
                        buffer[j] = component;
                    }

                    lines[k] = (int)stream.Position;
                    stream.Write(buffer, 0, rowBytes);
                    lineBytes[k] = rowBytes;
                }
            }
            else
            {
                var data = TestOutline as int[][];

                for (var k = 0; k < SaveDevice; k += 1)
                {
                    // Buffer.BlockCopy copies the ints' raw bytes in memory order, so the
                    // permutation below acts on that byte order rather than on the packed bit
                    // positions.
                    Buffer.BlockCopy(data[k], 0, buffer, 0, rowBytes);
                    for (var j = 0; j < buffer.Length; j += 4)
                    {
                        // Rotates each 4-byte group so byte 3 moves to the front and bytes 0 to 2
                        // shift up one place.
                        var component = buffer[j];
                        buffer[j] = buffer[j + 3];
                        buffer[j + 3] = buffer[j + 2];
                        buffer[j + 2] = buffer[j + 1];
                        buffer[j + 1] = component;
                    }

                    lines[k] = (int)stream.Position;
                    stream.Write(buffer, 0, rowBytes);

                    lineBytes[k] = rowBytes;
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void QuoteComponent(int row, byte[] buffer, int offset, int length)
        {
            // The row width comes from lockMap.ReplaceComponent, not from the row array. The
            // caller's buffer must have room for that many bytes past offset.
            var rowBytes = lockMap.ReplaceComponent * 4;
            if (typeof(T) == typeof(byte))
            {
                var data = TestOutline as byte[][];
                // The reorder runs in the caller's buffer after the copy, so the stored row is
                // untouched; it matches the per-group conversion in FormatTeltanex.
                Buffer.BlockCopy(data[row], 0, buffer, offset, rowBytes);
                for (int j = offset; j < rowBytes + offset; j += 4)
                {
                    var component = buffer[j + 2];
                    buffer[j + 2] = buffer[j];
                    buffer[j] = component;
                }
            }
            else
            {
                var data = TestOutline as int[][];
                Buffer.BlockCopy(data[row], 0, buffer, offset, rowBytes);
                for (int j = offset; j < rowBytes + offset; j += 4)
                {
                    var component = buffer[j];
                    buffer[j] = buffer[j + 3];
                    buffer[j + 3] = buffer[j + 2];
                    buffer[j + 2] = buffer[j + 1];
                    buffer[j + 1] = component;
                }
            }
        }
    }
}
