/*
 * Keeps a pixel area as one flat byte array of four bytes per pixel, row after row, with the
 * area's bounds held in lockMap. Every constructor reaches BuildBitmap, which allocates both the
 * array and the bounds; LoadReference can later replace the array. Most methods walk the array in
 * 4-byte steps and exchange bytes 0 and 2. The export paths do this on copies or undo it
 * afterwards, so the stored order is kept.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.IO;
namespace MivaFen.Inspector
{
    /// <summary>
    /// Defines 2D pixel format matrix, in order Blue-Green-Red-Alpha per pixel in 32bbp BGRA format. Data is linear in the row order.
    /// </summary>
    public class SolutionManager : ControlHelper
    {
        /// <summary>
        /// Initializes new instance of <see cref="SolutionManager"/> class.
        /// </summary>
        /// <param name="width">Width in pixels of the rendering area.</param>
        /// <param name="height">Height in pixels of the rendering area.</param>
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        public SolutionManager(int width, int height) : this(0, 0, width, height)
        {
            currentName = true;
        }

        /// <summary>
        /// Initializes new instance of <see cref="SolutionManager"/> class.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        public SolutionManager()
        {
            // With no size given, the area is 4096 by 4096, which allocates 4096 * 4096 * 4 =
            // 67,108,864 bytes.
            BuildBitmap(0, 0, 4096, 4096);
        }

        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        internal SolutionManager(int x, int y, int width, int height)
        {
            BuildBitmap(x, y, width, height);
        }

        internal override void BuildBitmap(int x, int y, int width, int height)
        {
            // The buffer has no row padding, so the row stride is width * 4 bytes.
            lineAvailable = new byte[width * height * 4];

            addressAvailable = 0;

            activeManager = ImageResolver.Bgra32;

            // Bounds are passed as left, top, right and bottom, with the last two computed as x +
            // width and y + height.
            lockMap = new PartitionAttribute(x, y, x + width, y + height);
        }

        internal override void ShowConnection(int height)
        {
            messageCollection = new ControlInvoker[height];

            for (var k = 0; k < height; k += 1)
            {
                messageCollection[k] = new ControlInvoker(this);
            }
        }

        /// <summary>
        /// Swaps the red and blue components of all pixels.
        /// </summary>
        public override void CloneMenuItem()
        {
            // Exchanging bytes 0 and 2 of every pixel is its own inverse, so two calls restore the
            // original order.
            for (var i = 0; i < lineAvailable.Length; i += 4)
            {
                var blue = lineAvailable[i];
                lineAvailable[i] = lineAvailable[i + 2];
                lineAvailable[i + 2] = blue;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override FormAttribute DetachRegistry(int x, int y, int width, int height, bool copyPixels)
        {
            VectorSet image = new VectorSet(x, y, width, height);

            if (copyPixels)
            {
                int target = 0;
                var i = 0;

                for (var row = 0; row < height; row += 1)
                {
                    for (var column = 0; column < width; column += 1)
                    {
                        // The source index uses SelectIcon as the row stride in pixels, with x and
                        // y as offsets into this buffer. With SelectIcon 100, x 2 and y 3, the
                        // first pixel is read from 4 * (300 + 2) = 1208.
                        i = 4 * ((row + y) * SelectIcon + (column + x));

                        // The target is packed with the requested width as its stride, and byte 3
                        // is set to 255 so every copied pixel is opaque.
                        target = 4 * (row * width + column);

                        image.TestOutline[target] = lineAvailable[i];
                        image.TestOutline[target + 1] = lineAvailable[i + 1];
                        image.TestOutline[target + 2] = lineAvailable[i + 2];
                        image.TestOutline[target + 3] = 255;
                    }
                }
            }

            return image;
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
            // Only bytes 0 to 2 are written, in blue, green, red order; byte 3 of each pixel keeps
            // its previous value.
            for (var i = 0; i < lineAvailable.Length; i += 4)
            {
                lineAvailable[i] = blue;
                lineAvailable[i + 1] = green;
                lineAvailable[i + 2] = red;
            }
        }

        internal override void DetachVector(Stream stream)
        {
            stream.Write(lineAvailable, 0, SelectIcon * SaveDevice * 4);
        }

        internal override bool ViewVector(int width, int height)
        {
            // True when the buffer is too small for the requested size; for example, 100 by 100
            // needs 40,000 bytes.
            return width * height * 4 > lineAvailable.Length;
        }

        internal override void LoadReference(object data)
        {
            // The object must be a byte[] or the cast throws; lockMap keeps its current bounds.
            lineAvailable = (byte[])data;
        }

        internal override int LoadCommand()
        {
            return lockMap.AttachDrive * lockMap.ReplaceComponent * 4;
        }

        internal override void FormatTeltanex(Stream stream, int[] lines, int[] lineBytes)
        {
            var h = lockMap.AttachDrive;
            var rowBytes = lockMap.ReplaceComponent * 4;

            // Each row is copied into this scratch buffer and swapped there, so the stored array
            // keeps its order. lines and lineBytes are not filled on this path.
            var buffer = new byte[rowBytes];

            var data = TestOutline;

            for (var k = 0; k < h; k += 1)
            {
                Buffer.BlockCopy(data, k * rowBytes, buffer, 0, rowBytes);
                for (var j = 0; j < buffer.Length; j += 4)
                {
                    var component = buffer[j + 2];
                    buffer[j + 2] = buffer[j];
                    buffer[j] = component;
                }

                stream.Write(buffer, 0, rowBytes);
            }
        }

        internal override void IncreaseDockingPane(Stream stream, LineInfo drawing, int[] lines, int[] lineBytes)
        {
            byte[] bytesOfBitmap = TestOutline;

            // Red and blue are swapped in the stored array itself before encoding, and the loop
            // after encoding swaps them back.
            for (var j = 0; j < bytesOfBitmap.Length; j += 4)
            {
                var component = bytesOfBitmap[j];
                bytesOfBitmap[j] = bytesOfBitmap[j + 2];
                bytesOfBitmap[j + 2] = component;
            }

            if (drawing == LineInfo.Flate)
            {
                var position = stream.Position;

                var memoryStream = new MemoryStream(bytesOfBitmap);

                var length = StubService.DisposeMethod(memoryStream, stream);

                // The position is set to the start plus the length StubService.DisposeMethod
                // returns, so later writes follow its output.
                stream.Position = position + length;
            }
            else
            {
                var memoryStream = new MemoryStream(bytesOfBitmap);

                var encoder = new EditorStack(new AddinHelper());

                encoder.ReduceDialog(memoryStream, stream);
            }

            for (var j = 0; j < bytesOfBitmap.Length; j += 4)
            {
                var component = bytesOfBitmap[j];
                bytesOfBitmap[j] = bytesOfBitmap[j + 2];
                bytesOfBitmap[j + 2] = component;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void QuoteComponent(int row, byte[] buffer, int offset, int length)
        {
            // Row offsets assume a stride of lockMap.ReplaceComponent * 4 bytes, and the caller's
            // buffer needs that many bytes past offset.
            var rowBytes = lockMap.ReplaceComponent * 4;
            Buffer.BlockCopy(TestOutline, row * rowBytes, buffer, offset, rowBytes);
            for (int j = offset; j < rowBytes + offset; j += 4)
            {
                var component = buffer[j + 2];
                buffer[j + 2] = buffer[j];
                buffer[j] = component;
            }
        }
    }
}
