/*
 * Exposes surfaces as readable streams. ResourceHelper.WriteTo copies everything from the current
 * position onward into another stream in 64 KiB blocks, then puts the position back.
 * AssistantOptions reads a black-and-white strip surface whose length is one bit per pixel, with
 * rows padded to whole bytes. It maps the inherited position onto strips of ExitBookmark bytes
 * each.
 */
namespace MivaFen.Render.Uwp
{
    using MivaFen.Rendering.RenderingSurfaces;
    using System;
    using System.IO;

    internal sealed class AssistantOptions : ResourceHelper
    {
        // Fields

        Int32 timer;

        // Constructor

        internal AssistantOptions(PdfBlackWhiteStripRenderingSurface timer)
            : base(timer)
        {
            // Rows round up to whole bytes: width 10 and height 3 give 2*3=6 bytes.
            valuesMap = (timer.Width + 7) / 8 * timer.Height;
        }

        // Properties

        internal Int32 ExitBookmark
        {
            get { return this.timer; }
            set { this.timer = value; }
        }

        // Methoods

        public override Int32 Read(Byte[] buffer, Int32 offset, Int32 count)
        {
            // An empty surface, or a position already at the end, gives 0 bytes, which tells
            // stream callers the data has run out.
            if ((valuesMap == 0) || (captionEnabled == valuesMap))
            {
                return 0;
            }

            // Clips the request to the bytes remaining.
            Int32 size = (Int32)Math.Min(valuesMap - captionEnabled, count);
            Byte[][] data = ((PdfBlackWhiteStripRenderingSurface)nextContainer).Bitmap;

            // ExitBookmark must be set to a nonzero strip length first, or this throws
            // DivideByZeroException. With 100-byte strips and position 250, reading starts in
            // strip 2 at offset 50.
            Int32 leftIndex = (Int32)(captionEnabled / timer);
            Int32 offsetIndex = (Int32)(captionEnabled % timer);
            captionEnabled += size;

            for (Int32 itemCount, left = size; left > 0; )
            {
                itemCount = Math.Min(left, timer - offsetIndex);
                Array.Copy(data[leftIndex], offsetIndex, buffer, offset, itemCount);
                // The subtraction can overshoot into a negative value on the last strip, which
                // just ends the loop.
                left -= timer - offsetIndex;
                leftIndex++;
                offsetIndex = 0;
                offset += itemCount;
            }

            return size;
        }
    }

    internal abstract class ResourceHelper : SymbolHelper
    {
        // Constructor

        internal ResourceHelper(PdfRenderingSurface timer) : base(timer) { /**/ }

        // Methoods

        public override void WriteTo(Stream stream)
        {
            Byte[] buffer = new Byte[65536];
            Int32 count = buffer.Length;

            // Save current position.
            Int64 position = Position;

            // A short read ends the loop. If the total is an exact multiple of 65536, one extra
            // Read returns 0 and writes nothing.
            while (count == buffer.Length)
            {
                count = Read(buffer, 0, buffer.Length);
                stream.Write(buffer, 0, count);
            }

            Position = position;
        }
    }
}
