using System;
using System.IO;
using System.ComponentModel;
using DXF=MivaFen.Rendering.Core;

namespace MivaFen.Rendering.RenderingSurfaces
{
    /// <summary>
    /// Represents a general ARGB surface.
    /// </summary>
    /// <typeparam name="T">Either byte or int</typeparam>
    public class PdfArgbRenderingSurface<T> : PdfRenderingSurface where T : struct
    {
        /// <summary>
        /// Holds the inner surface's pixel array, typed as object so that Bitmap can cast it to
        /// T[].
        /// </summary>
        private object listener;

        /// <summary>
        /// Constructs a new instance of PdfArgbRenderingSurface class.
        /// </summary>
        public PdfArgbRenderingSurface(int width, int height) : this(0, 0, width, height)
        {
        }

        /// <summary>
        /// Constructs a new instance of PdfArgbRenderingSurface class.
        /// </summary>
        public PdfArgbRenderingSurface() : this(0, 0, 0, 0)
        {
        }

        /// <summary>
        /// Constructs a new instance of PdfArgbRenderingSurface class.
        /// </summary>
        internal PdfArgbRenderingSurface(int x, int y, int width, int height) : this(null, x, y, width, height)
        {
        }

        /// <summary>
        /// Constructs a new instance of PdfArgbRenderingSurface class.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal PdfArgbRenderingSurface(T[] bitmap, int x, int y, int width, int height)
        {
            // Every operation is handed to an inner surface chosen by T; this class adds only the
            // typed array and the byte reordering.
            hasAlphaChannel = true;

            if (typeof(T) == typeof(byte))
            {
                // In the byte case the incoming bitmap argument is not used, and the inner surface
                // allocates its own buffer.
                baseSurface = new Render.Mono.NetworkCollection(x, y, width, height);
                listener = (baseSurface as Render.Mono.NetworkCollection).Bitmap;
            }
            else if (typeof(T) == typeof(int))
            {
                // The cast through object is needed because T cannot be converted to int[]
                // directly. A null bitmap is passed straight on to the inner surface.
                int[] pixels = (object)bitmap as int[];
                baseSurface = new PdfArgbIntRenderingSurface(pixels, x, y, width, height);
                listener = (baseSurface as PdfArgbIntRenderingSurface).Bitmap;
            }
            else
            {
                // Any T other than byte or int is rejected here, so the other methods only need to
                // handle those two.
                throw new ArgumentOutOfRangeException(Render.Mono.PaneStack.CloneDirectory(28803));
            }

            // Type and channel count are copied once at construction and are not refreshed after
            // ResolveActivity.
            type = baseSurface.Type;
            channelCount = baseSurface.CleanSolution;
        }
        
        public override int Width {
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

        /// <summary>
        /// Gets the stored bitmap.
        /// </summary>
        public T[] Bitmap
        {
            get
            {
                // Returns null if the stored array is not of type T[].
                return listener as T[];
            }
        }

        internal override bool NavigateLine
        {
            get
            {
                return baseSurface.NavigateLine;
            }
            set
            {
                baseSurface.NavigateLine = value;
            }
        }

        internal override void ResolveActivity(int x, int y, int width, int height)
        {
            // The inner surface may reallocate its buffer, so the cached array has to be fetched
            // again or it would point at the old buffer.
            baseSurface.ResolveActivity(x, y, width, height);

            if (typeof(T) == typeof(byte))
            {
                listener = (baseSurface as Render.Mono.NetworkCollection).Bitmap;
            }
            else if (typeof(T) == typeof(int))
            {
                listener = (baseSurface as PdfArgbIntRenderingSurface).Bitmap;
            }
        }

        internal override Render.Mono.LineContext ExitActivity()
        {
            return baseSurface.ExitActivity();
        }

        internal override bool FindPlugin(int width, int height)
        {
            return baseSurface.FindPlugin(width, height);
        }
        
        /// <summary>
        /// Converts the content of surface to soft mask.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override IMaskRenderingSurface ConvertToSoftMask(bool luminosity)
        {
            return baseSurface.ConvertToSoftMask(luminosity);
        }

        internal override void CloneReference(Stream collector, int[] height, int[] parent)
        {
            // Uses this surface's Bounds to size each row; each row is w * 4 bytes.
            int w = Bounds.Width;
            int h = Bounds.Height;
            int wl = w * 4;

            byte temp;

            byte[] line = new byte[wl];

            if (typeof(T) == typeof(byte))
            {
                byte[] bytes = (object)this.Bitmap as byte[];
                for (int i = 0; i < h; i++)
                {
                    Buffer.BlockCopy(bytes, i * wl, line, 0, wl);
                    // Rotates each group left by one byte, so alpha-red-green-blue bytes are
                    // written as red-green-blue-alpha.
                    for (int j = 0; j < wl; j += 4)
                    {
                        //               argb
                        // Swap order is rgba
                        temp = line[j];
                        line[j] = line[j + 1];
                        line[j + 1] = line[j + 2];
                        line[j + 2] = line[j + 3];
                        line[j + 3] = temp;
                    }

                    collector.Write(line, 0, wl);
                }
            }
            else
            {
                int[] integers = (object)this.Bitmap as int[];
                for (int i = 0; i < h; i++)
                {
                    // BlockCopy counts bytes, so the offset i * wl is i rows of 4-byte ints.
                    Buffer.BlockCopy(integers, i * wl, line, 0, wl);
                    for (int j = 0; j < line.Length; j += 4)
                    {
                        // Swaps bytes 0 and 2 of each raw int. On little-endian storage an
                        // alpha-red-green-blue int becomes red-green-blue-alpha.
                        temp = line[j + 2];
                        line[j + 2] = line[j];
                        line[j] = temp;
                    }

                    collector.Write(line, 0, wl);
                }
            }
        }
        
        /// <summary>
        /// Reads the processed line of image data (moved to "original" position according to system coordinates, like adding zeroes at the start of line).
        /// </summary>
        /// <param name="y">The y coordinate of the line (in original system coordinates).</param>
        /// <param name="buffer">The destination buffer, should match original image width.</param>
        /// <param name="offset">The destination buffer offset.</param>
        /// <param name="count">Count of bytes in one line (same as Surface width).</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
        {
            int lineSize = Bounds.Width * 4; // Should match count.
            byte b;
            if (typeof(T) == typeof(byte))
            {
                // The source offset is measured in bytes, y * lineSize. count is not used, and
                // each line copies Bounds.Width * 4 bytes.
                Buffer.BlockCopy((object)this.Bitmap as byte[], y * lineSize, buffer, offset, lineSize);
                for (int i = offset; i < lineSize + offset; i += 4)
                {
                    //                argb
                    // Swap order is rgba
                    b = buffer[i];
                    buffer[i] = buffer[i + 1];
                    buffer[i + 1] = buffer[i + 2];
                    buffer[i + 2] = buffer[i + 3];
                    buffer[i + 3] = b;
                }
            }
            else
            {
                Buffer.BlockCopy((object)this.Bitmap as int[], y * lineSize, buffer, offset, lineSize);
                for (int i = offset; i < lineSize + offset; i += 4)
                {
                    //                argb
                    // Swap order is rgba
                    b = buffer[i + 2];
                    // For int storage only bytes 0 and 2 are swapped, which gives
                    // red-green-blue-alpha on little-endian storage.
                    buffer[i + 2] = buffer[i];
                    buffer[i] = b;
                }
            }
        }
    }
}
