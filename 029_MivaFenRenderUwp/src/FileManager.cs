/*
 * Holds a surface as one Int32 per pixel, typed BgraInt. ProcessSelection and RemoveVector either
 * allocate the array or adopt one passed in, and set Bounds. SaveConnection re-packs each pixel
 * from A,R,G,B into B,G,R,A, ordered from high byte to low. When AttachNode is set, SaveConnection
 * also flattens the pixels onto opaque white. SelectSymbol then writes the pixels to a stream as
 * R,G,B,A bytes in chunks. ReadProcessedImageLine copies one row's raw memory out.
 */
namespace MivaFen.Render.Uwp
{
    using MivaFen.Rendering.Core;
    using MivaFen.Rendering.RenderingSurfaces;
    using System;
    using System.ComponentModel;
    using System.IO;

    internal class FileManager : PdfIntRenderingSurface
    {
        // Constructor

        internal FileManager(Int32 timer, Int32 nextContainer) : this(0, 0, timer, nextContainer) { /**/ }

        internal FileManager()
        {
            ProcessSelection(0, 0, 0, 0);
        }

        internal FileManager(Int32 timer, Int32 nextContainer, Int32 valuesMap, Int32 captionEnabled)
        {
            ProcessSelection(timer, nextContainer, valuesMap, captionEnabled);
        }

        internal FileManager(Int32[] timer, Int32 nextContainer, Int32 valuesMap, Int32 captionEnabled, Int32 containerID)
        {
            RemoveVector(timer, nextContainer, valuesMap, captionEnabled, containerID);
        }

        //Methods

        internal override void ProcessSelection(Int32 timer, Int32 nextContainer, Int32 valuesMap, Int32 captionEnabled)
        {
            // Passing a null array makes RemoveVector allocate a fresh one.
            RemoveVector(null, timer, nextContainer, valuesMap, captionEnabled);
        }

        internal void RemoveVector(Int32[] timer, Int32 nextContainer, Int32 valuesMap, Int32 captionEnabled, Int32 containerID)
        {
            hasAlphaChannel = true;
            // A supplied array becomes the pixel store directly, with no check against the given
            // size.
            bitmap = timer;

            if (timer == null)
            {
                // One Int32 per pixel, width times height.
                bitmap = new Int32[captionEnabled * containerID];
            }

            channelCount = 4;
            type = PdfRenderingSurfaceType.BgraInt;
            Bounds = new BoundingBox(nextContainer, valuesMap, nextContainer + captionEnabled, valuesMap + containerID);
        }

        internal override void SaveConnection()
        {
            Byte a, r, g, b;

            if (AttachNode)
            {
                // blend the pixels with a white background.
                for (Int32 i = 0; i < bitmap.Length; i++)
                {
                    // Reads the incoming packing: alpha in the top byte, then r, g, b.
                    r = (Byte)((bitmap[i] >> 16) & 0xFF);
                    g = (Byte)((bitmap[i] >> 8) & 0xFF);
                    b = (Byte)((bitmap[i]) & 0xFF);
                    a = (Byte)((bitmap[i]) >> 24);

                    if (a < 0xFF)
                    {
                        if (a == 0)
                        {
                            b = 0xFF;
                            g = 0xFF;
                            r = 0xFF;
                        }
                        else
                        {
                            // Uses the same white blend as the byte surface; for example, a=64 and
                            // r=0 give (192*255)>>8=191.
                            Int32 division = (256 - a) * 0xFF;
                            r = (Byte)((a * r + division) >> 8);
                            g = (Byte)((a * g + division) >> 8);
                            b = (Byte)((a * b + division) >> 8);
                        }
                    }

                    // Stores blue in the top byte and green, red below it, with opaque alpha in
                    // the low byte.
                    bitmap[i] = (b << 24) + (g << 16) + (r << 8) + 0xFF;
                }

                return;
            }

            for (Int32 i = 0; i < bitmap.Length; i++)
            {
                // Without blending, only the byte order changes; for example, 0x80102030 becomes
                // 0x30201080.
                a = (Byte)((bitmap[i] >> 24) & 0xFF);
                r = (Byte)((bitmap[i] >> 16) & 0xFF);
                g = (Byte)((bitmap[i] >> 8) & 0xFF);
                b = (Byte)((bitmap[i]) & 0xFF);
                bitmap[i] = (b << 24) + (g << 16) + (r << 8) + a;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override PdfRenderingSurface CreateCompatibleSurface(Int32 x, Int32 y, Int32 width, Int32 height, Boolean copyData)
        {
            FileManager surface = new FileManager(x, y, width, height);

            if (copyData)
            {
                for (Int32 ly = 0; ly < height; ly++)
                {
                    // Offsets here are in whole pixels, because each array element is a whole
                    // pixel.
                    Array.Copy(bitmap, (y - Bounds.Y1 + ly) * Width + (x - Bounds.X1), surface.bitmap, ly * width, width);
                }
            }

            return surface;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void Clear(Byte r, Byte g, Byte b, Byte a)
        {
            // Packs in the pre-SaveConnection order, alpha high and blue low.
            Int32 value = (a << 24) + (r << 16) + (g << 8) + b;

            for (Int32 i = 0; i < bitmap.Length; i++)
            {
                bitmap[i] = value;
            }
        }

        internal override void SelectSymbol(Stream timer)
        {
            // Converts at most 0x2000 pixels per pass, four output bytes each.
            Int32 fragment = Math.Min(0x2000, bitmap.Length);
            Int32 left = bitmap.Length;
            Int32 offset = 0;
            Int32 length = 0;
            Byte[] temp = new Byte[fragment * 4];

            while (left > 0)
            {
                length = 0;

                for (Int32 i = 0; i < fragment; i++)
                {
                    // For a pixel packed B,G,R,A from the high byte down, these writes produce
                    // R,G,B,A; for example, 0x30201080 gives 10,20,30,80 in hex.
                    temp[4 * length + 0] = (Byte)((bitmap[offset] >> 8) & 0xFF);
                    temp[4 * length + 1] = (Byte)((bitmap[offset] >> 16) & 0xFF);
                    temp[4 * length + 2] = (Byte)((bitmap[offset] >> 24) & 0xFF);
                    temp[4 * length + 3] = (Byte)(bitmap[offset] & 0xFF);
                    offset++;
                    length++;
                }

                timer.Write(temp, 0, length * 4);

                // The last pass shrinks to what remains; 10000 pixels are written as 8192 and then
                // 1808.
                left -= fragment;
                fragment = Math.Min(fragment, left);
            }
        }

        internal override Boolean RemoveSymbol(int timer, int nextContainer)
        {
            // Compares against the element count, one Int32 per pixel, not a byte count.
            Boolean valid = timer * nextContainer <= bitmap.Length;
            return valid;
        }

        internal override void ShowWindow(Object timer)
        {
            bitmap = (Int32[])timer;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void ReadProcessedImageLine(Int32 y, Byte[] buffer, Int32 offset, Int32 count)
        {
            // Buffer.BlockCopy copies the raw memory bytes of the ints. On a little-endian
            // machine, 0x30201080 lies in memory as 80,10,20,30, so the rotation below yields
            // 10,20,30,80.
            Int32 length = Bounds.Width * 4;

            // Copy the line of the rendered bitmap.
            Buffer.BlockCopy(Bitmap, y * length, buffer, offset, length);

            // Move the first byte of each pixel to the end, in place.
            Byte temp;

            for (Int32 i = offset; i < length + offset; i += 4)
            {
                temp = buffer[i];
                buffer[i] = buffer[i + 1];
                buffer[i + 1] = buffer[i + 2];
                buffer[i + 2] = buffer[i + 3];
                buffer[i + 3] = temp;
            }
        }
    }
}
