/*
 * Presents a four-channel pixel surface whose storage element type T picks the backing surface:
 * byte uses MemoryService, int uses PdfArgbIntRenderingSurface, and any other type is rejected at
 * construction. Size, the memory flag, mask conversion, allocation checks and reinitialization are
 * forwarded to that backing surface. This class keeps a cached reference to the backing surface's
 * pixel array and exposes it as T[]. The two line-export methods copy rows of 4 bytes per pixel
 * from that array and reorder each pixel's bytes, so their output order differs from the in-memory
 * order.
 */
using System;
using System.ComponentModel;
using System.IO;
using MivaFen.Render.Xamarin.Mac;
using MivaFen.Rendering.Core;

namespace MivaFen.Rendering.RenderingSurfaces
{
    /// <summary>
    /// Represents a surface on which PDF content can be rendered with 4 100% opaque channels in each pixel.
    /// The order of channels is A, R, G, B.
    /// </summary>
    public class PdfArgbRenderingSurface<T> : PdfRenderingSurface where T : struct
    {
        /// <summary>
        /// Held as object because T is only known at run time; it must be re-read whenever the
        /// backing surface may replace its array, as TestStub does.
        /// </summary>
        private object bitmapObject;
        
        /// <summary>
        /// Initializes a new instance of the MivaFen.Rendering.RenderingSurfaces.PdfArgbRenderingSurface class.
        /// </summary>
        public PdfArgbRenderingSurface(int width, int height) : this(0, 0, width, height)
        {
        }


        /// <summary>
        /// Initializes a new instance of the MivaFen.Rendering.RenderingSurfaces.PdfArgbRenderingSurface class.
        /// </summary>
        public PdfArgbRenderingSurface() : this(0, 0, 0, 0)
        {
        }
        
        /// <summary>
        /// Passes null pixels, so the backing surface is created without a caller-supplied array.
        /// </summary>
        internal PdfArgbRenderingSurface(int x, int y, int width, int height) : this(
         null, x, y, width, height)
        {
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal PdfArgbRenderingSurface(T[] pixels, int x, int y, int width,
                                         int height)
        {
            hasAlphaChannel = true;
            // The branch is chosen by the exact type of T; pixels is handed on only in the int
            // branch, so the byte branch starts from the storage MemoryService creates itself.
            if (typeof(T) == typeof(byte))
            {
                baseSurface = new MemoryService(x, y, width, height);
                bitmapObject = (baseSurface as MemoryService).Bitmap;
            }
            else if (typeof(T) == typeof(int))
            {
                // The detour through object lets the generic array be cast to int[]; the result is
                // null when pixels is null.
                var intBitmap = (object)pixels as int[];
                baseSurface = new PdfArgbIntRenderingSurface(intBitmap, x, y, width, height);
                bitmapObject = (baseSurface as PdfArgbIntRenderingSurface).Bitmap;
            }
            else
            {
                // Any other T, such as float, fails here before baseSurface is set.
                throw new ArgumentOutOfRangeException(Assistant.DetachQueue(30625));
            }
            // Type and channel count are copied from the backing surface, so callers see its
            // format.
            type = baseSurface.Type;
            channelCount = baseSurface.ReduceMenu;
        }

        public override int Width
        {
            get
            {
                return baseSurface.Width;
            }
        }

        public override int Height
        {
            get
            {
                return baseSurface.Height;
            }
        }

        public T[] Bitmap
        {
            get
            {
                return bitmapObject as T[];
            }
        }

        internal override bool EnableMemory
        {
            get
            {
                return baseSurface.EnableMemory;
            }
            set
            {
                baseSurface.EnableMemory = value;
            }
        }

        internal override void TestStub(int x, int y, int width, int height)
        {
            baseSurface.TestStub(x, y, width, height);
            // Re-reads the array after the backing surface reinitializes, so Bitmap reflects
            // whatever array the backing surface now holds.
            if (typeof(T) == typeof(byte))
            {
                bitmapObject = (baseSurface as MemoryService).Bitmap;
            }
            else if(typeof(T) == typeof(int))
            {
                bitmapObject = (baseSurface as PdfArgbIntRenderingSurface).Bitmap;
            }
        }

        internal override TreeNodeProvider BatchBuildTemplate()
        {
            return baseSurface.BatchBuildTemplate();
        }
        
        internal override bool AllocateResource(int width, int height)
        {
            return baseSurface.AllocateResource(width, height);
        }

        /// <summary>
        /// Converts the current PdfRenderingSurface to a soft mask.
        /// </summary>
        /// <param name="luminosity">A flag indicating whether the luminosity of the surface or the alpha channel should be used for creating the soft mask.</param>
        /// <returns>An image mask.</returns>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public override IMaskRenderingSurface ConvertToSoftMask(bool luminosity)
        {
            return baseSurface.ConvertToSoftMask(luminosity);
        }

        internal override void NavigateConnection(Stream stream, int[] sourceChannels, int[] targetChannels)
        {
            // Width and height come from Bounds, and each row is width * 4 bytes whatever the
            // element type.
            var width = Bounds.Width;
            var height = Bounds.Height;
            var lenLine = width * 4;
            byte temp;

            var lineBuffer = new byte[lenLine];

            if (typeof(T) == typeof(byte))
            {
                var rawBitmap = (object)Bitmap as byte[];
                for (var line = 0; line < height; line++)
                {
                    // Row line starts at byte line * lenLine of the packed array.
                    Buffer.BlockCopy(rawBitmap, line * lenLine, lineBuffer, 0, lenLine);

                    // Reorder channels in line
                    for (int i = 0; i < lenLine; i += 4)
                    {
                        // Rotates each pixel one byte to the left, moving the first byte to the
                        // end: bytes 10, 20, 30, 40 are written as 20, 30, 40, 10.
                        temp = lineBuffer[i];
                        lineBuffer[i] = lineBuffer[i + 1];
                        lineBuffer[i + 1] = lineBuffer[i + 2];
                        lineBuffer[i + 2] = lineBuffer[i + 3];
                        lineBuffer[i + 3] = temp;
                    }

                    stream.Write(lineBuffer, 0, lenLine);
                }
            }
            else
            {
                var rawBitmap = (object)Bitmap as int[];
                for (var line = 0; line < height; line++)
                {
                    // BlockCopy counts in bytes even for int[], so line * lenLine skips line *
                    // width whole pixels.
                    Buffer.BlockCopy(rawBitmap, line * lenLine, lineBuffer, 0, lenLine);

                    // Reorder channels in line
                    for (int i = 0; i < lineBuffer.Length; i += 4)
                    {
                        // Swaps bytes 0 and 2 of each pixel; on a little-endian machine an int
                        // 0xFF102030 sits in memory as 30, 20, 10, FF and is written as 10, 20,
                        // 30, FF.
                        temp = lineBuffer[i + 2];
                        lineBuffer[i + 2] = lineBuffer[i];
                        lineBuffer[i] = temp;
                    }

                    stream.Write(lineBuffer, 0, lenLine);
                }
            }
        }
        
        /// <summary>
        /// Reads the processed image line at the specified index.
        /// </summary>
        /// <param name="y">The line index.</param>
        /// <param name="buffer">The buffer to read image data into.</param>
        /// <param name="offset">The buffer offset.</param>
        /// <param name="count">The number of bytes to read.</param>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
        {
            // The caller's buffer must have room for lenLine bytes from offset; row y starts at
            // byte y * lenLine of the array.
            var lenLine = Bounds.Width * 4;

            byte temp;
            if (typeof(T) == typeof(byte))
            {
                Buffer.BlockCopy((object)Bitmap as byte[], y * lenLine, buffer, offset, lenLine);

                // Same one-byte left rotation as NavigateConnection, applied in place within the
                // caller's buffer.
                for (var i = offset; i < lenLine + offset; i += 4)
                {
                    temp = buffer[i];
                    buffer[i] = buffer[i + 1];
                    buffer[i + 1] = buffer[i + 2];
                    buffer[i + 2] = buffer[i + 3];
                    buffer[i + 3] = temp;
                }
            }
            else
            {
                Buffer.BlockCopy((object)Bitmap as int[], y * lenLine, buffer, offset, lenLine);

                for (var i = offset; i < lenLine + offset; i += 4)
                {
                    // Same swap of bytes 0 and 2 as the int path of NavigateConnection.
                    temp = buffer[i + 2];
                    buffer[i + 2] = buffer[i];
                    buffer[i] = temp;
                }
            }
        }
    }
}
