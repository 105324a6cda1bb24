using System;

namespace MivaFen.NetCore
{
    // STAND-IN: the JBIG2 segment and page decoders (generic, refinement, text and halftone
    // regions, symbol and pattern dictionaries, page composition) are in no copy of the library.
    // These classes let the JBIG2 filter (Jbig2Decoder in NetCore/LzwCodec.cs, driven by
    // Jbig2Parser) compile; decoding throws NotSupportedException, which the filter's
    // callers (StreamFilters) catch, leaving the image data empty.

    /// <summary>
    /// One JBIG2 segment: its flags (Flags, the low six bits are the type) and data length
    /// (DataLength).
    /// </summary>
    internal class Jbig2Segment
    {
        internal byte Flags;
        internal uint DataLength;

        internal static Jbig2Segment ParseSegmentHeader(Jbig2Context context, byte[] data, int offset, int length, ref int consumed)
        {
            throw new NotSupportedException("JBIG2 decoding is not part of this library copy.");
        }

        internal static int ParseSegment(Jbig2Context context, Jbig2Segment segment, byte[] data, int offset)
        {
            throw new NotSupportedException("JBIG2 decoding is not part of this library copy.");
        }
    }

    /// <summary>
    /// One JBIG2 page: its state, stripe position and page image.
    /// </summary>
    internal class Jbig2Page
    {
        internal Jbig2PageState State;
        internal int Number;
        internal Jbig2Image Image;

        internal static void CompletePage(Jbig2Context context)
        {
            throw new NotSupportedException("JBIG2 decoding is not part of this library copy.");
        }

        internal static Jbig2Image PageOut(Jbig2Context context)
        {
            throw new NotSupportedException("JBIG2 decoding is not part of this library copy.");
        }
    }

    /// <summary>
    /// A decoded JBIG2 page image: packed rows, one bit per pixel (Data).
    /// </summary>
    internal class Jbig2Image
    {
        internal byte[] Data;
    }
}
