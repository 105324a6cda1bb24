/*
 * Composites source pixels onto a destination buffer in place, under a per-pixel coverage mask,
 * for four-channel pixels stored either as packed ints or as four bytes each. Every overload walks
 * length pixels and skips any pixel whose mask byte is zero. It then scales the source channels by
 * a partial mask value and skips the pixel again if the scaled source alpha is zero. Each color
 * channel becomes source plus destination minus twice their product over 255, and alpha becomes
 * the union of both alphas. Channel positions come from EmulatorType in every overload.
 */
using MivaFen.Render;

namespace MivaFen.Render.Xamarin.Android
{
    /// <summary>
    /// Holds no state; each override reads only its parameters and writes only inside the
    /// destination range it is given.
    /// </summary>
    internal class AddinHelper : ResourceContext
    {
        public AddinHelper() : base()
        { }

        /// <summary>
        /// Packed-int source and destination, one int per pixel; pixel i reads
        /// source[sourceOffset+i], destination[destinationOffset+i] and mask[maskOffset+i], so each
        /// array needs length entries past its offset or the array indexer throws.
        /// </summary>
        internal override void AddMenu(int[] destination, int destinationOffset, int length, int[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            byte a, b, c, d, sa, sr, sg, sb;

            int i = 0;
            while (i < length)
            {
                // A zero mask byte leaves the destination pixel untouched and skips all unpacking.
                if (mask[maskOffset + i] != 0)
                {
                    // In the int layout the enum values act as byte shifts: activeFilter 3 selects
                    // bits 24-31 as alpha, firstContainer 2 red, lastSession 1 green and firstLock
                    // 0 blue.
                    sa = (byte)((source[sourceOffset + i] >> (int)EmulatorType.activeFilter * 8) & 0xff);
                    sr = (byte)((source[sourceOffset + i] >> (int)EmulatorType.firstContainer * 8) & 0xff);
                    sg = (byte)((source[sourceOffset + i] >> (int)EmulatorType.lastSession * 8) & 0xff);
                    sb = (byte)((source[sourceOffset + i] >> (int)EmulatorType.firstLock * 8) & 0xff);
                    // Partial coverage scales all four source channels, not just alpha, with
                    // (x*m+255)>>8 approximating x*m/255; for x=255 and m=128 this gives
                    // (32640+255)>>8 = 128. A full mask of 255 skips the multiply.
                    if (mask[maskOffset + i] < 255)
                    {
                        sr = (byte)((sr * mask[maskOffset + i] + 255) >> 8);
                        sg = (byte)((sg * mask[maskOffset + i] + 255) >> 8);
                        sb = (byte)((sb * mask[maskOffset + i] + 255) >> 8);
                        sa = (byte)((sa * mask[maskOffset + i] + 255) >> 8);
                    }

                    // A masked alpha that rounds to zero leaves the destination pixel as it was.
                    if (sa != 0)
                    {
                        a = (byte)((destination[destinationOffset + i] >> (int)EmulatorType.activeFilter * 8) & 0xff);
                        b = (byte)((destination[destinationOffset + i] >> (int)EmulatorType.firstContainer * 8) & 0xff);
                        c = (byte)((destination[destinationOffset + i] >> (int)EmulatorType.lastSession * 8) & 0xff);
                        d = (byte)((destination[destinationOffset + i] >> (int)EmulatorType.firstLock * 8) & 0xff);

                        // The inverse alphas cancel the alpha terms: sr*a + sr*(255-a) is 255*sr,
                        // so each channel reduces to (255*sr + 255*b - 2*sr*b + 255)>>8,
                        // independent of either alpha.
                        byte a2m = (byte)(255 - a);
                        byte sa2m = (byte)(255 - sa);

                        // Worked: sr=255 over b=100 gives (65025 - 25500 + 255)>>8 = 155, and sr=0
                        // over b=100 gives (25500+255)>>8 = 100. White therefore inverts the
                        // destination, black leaves it unchanged, and results stay within 0 to
                        // 255.
                        b = (byte)((sr * a + b * sa - 2 * (sr * b) + sr * a2m + b * sa2m + 255) >> 8);
                        c = (byte)((sg * a + c * sa - 2 * (sg * c) + sg * a2m + c * sa2m + 255) >> 8);
                        d = (byte)((sb * a + d * sa - 2 * (sb * d) + sb * a2m + d * sa2m + 255) >> 8);
                        // Alpha is the union sa + a - sa*a/255; sa=128 over a=128 gives
                        // 128+128-((16384+255)>>8) = 192.
                        a = (byte)(sa + a - ((sa * a + 255) >> 8));
                        // Repacks with fixed shifts 24/16/8/0, matching the enum positions read
                        // above; an alpha of 128 or more sets the int's sign bit.
                        destination[destinationOffset + i] = ((int)a << 24) + (b << 16) + (c << 8) + (d << 0);
                    }
                }

                ++i;
            }
        }

        /// <summary>
        /// Same blend with one packed color for every pixel instead of a source span, so only mask
        /// and destination are indexed; the color is unpacked again on each covered pixel.
        /// </summary>
        internal override void AddMenu(int[] destination, int destinationOffset, int length, int color, byte[] mask, int maskOffset)
        {
            byte a, b, c, d, sa, sr, sg, sb;

            int i = 0;
            while (i < length)
            {
                if (mask[maskOffset + i] != 0)
                {
                    sa = (byte)((color >> (int)EmulatorType.activeFilter * 8) & 0xff);
                    sr = (byte)((color >> (int)EmulatorType.firstContainer * 8) & 0xff);
                    sg = (byte)((color >> (int)EmulatorType.lastSession * 8) & 0xff);
                    sb = (byte)((color >> (int)EmulatorType.firstLock * 8) & 0xff);

                    if (mask[maskOffset + i] < 255)
                    {
                        sr = (byte)((sr * mask[maskOffset + i] + 255) >> 8);
                        sg = (byte)((sg * mask[maskOffset + i] + 255) >> 8);
                        sb = (byte)((sb * mask[maskOffset + i] + 255) >> 8);
                        sa = (byte)((sa * mask[maskOffset + i] + 255) >> 8);
                    }

                    if (sa != 0)
                    {
                        a = (byte)((destination[destinationOffset + i] >> (int)EmulatorType.activeFilter * 8) & 0xff);
                        b = (byte)((destination[destinationOffset + i] >> (int)EmulatorType.firstContainer * 8) & 0xff);
                        c = (byte)((destination[destinationOffset + i] >> (int)EmulatorType.lastSession * 8) & 0xff);
                        d = (byte)((destination[destinationOffset + i] >> (int)EmulatorType.firstLock * 8) & 0xff);

                        byte a2m = (byte)(255 - a);
                        byte sa2m = (byte)(255 - sa);

                        b = (byte)((sr * a + b * sa - 2 * (sr * b) + sr * a2m + b * sa2m + 255) >> 8);
                        c = (byte)((sg * a + c * sa - 2 * (sg * c) + sg * a2m + c * sa2m + 255) >> 8);
                        d = (byte)((sb * a + d * sa - 2 * (sb * d) + sb * a2m + d * sa2m + 255) >> 8);
                        a = (byte)(sa + a - ((sa * a + 255) >> 8));
                        destination[destinationOffset + i] = ((int)a << 24) + (b << 16) + (c << 8) + (d << 0);
                    }
                }

                ++i;
            }
        }

        /// <summary>
        /// Byte-array variant with four bytes per pixel at offset + 4*i, using the enum values as
        /// byte indices. Byte 0 is read as red, 1 green, 2 blue and 3 alpha, so firstLock selects
        /// red here but the blue shift in the int layout. Offsets count bytes, while the mask
        /// advances one byte per pixel.
        /// </summary>
        internal override void AddMenu(byte[] destination, int destinationOffset, int length, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            byte a, b, c, d, sa, sr, sg, sb;

            int i = 0;
            while (i < length)
            {
                if (mask[maskOffset + i] != 0)
                {
                    sr = source[sourceOffset + 4 * i + (int)EmulatorType.firstLock];
                    sg = source[sourceOffset + 4 * i + (int)EmulatorType.lastSession];
                    sb = source[sourceOffset + 4 * i + (int)EmulatorType.firstContainer];
                    sa = source[sourceOffset + 4 * i + (int)EmulatorType.activeFilter];

                    if (mask[maskOffset + i] < 255)
                    {
                        sr = (byte)((sr * mask[maskOffset + i] + 255) >> 8);
                        sg = (byte)((sg * mask[maskOffset + i] + 255) >> 8);
                        sb = (byte)((sb * mask[maskOffset + i] + 255) >> 8);
                        sa = (byte)((sa * mask[maskOffset + i] + 255) >> 8);
                    }

                    if (sa != 0)
                    {
                        b = destination[destinationOffset + 4 * i + (int)EmulatorType.firstLock];
                        c = destination[destinationOffset + 4 * i + (int)EmulatorType.lastSession];
                        d = destination[destinationOffset + 4 * i + (int)EmulatorType.firstContainer];
                        a = destination[destinationOffset + 4 * i + (int)EmulatorType.activeFilter];


                        byte a2m = (byte)(255 - a);
                        byte sa2m = (byte)(255 - sa);

                        b = (byte)((sr * a + b * sa - 2 * (sr * b) + sr * a2m + b * sa2m + 255) >> 8);
                        c = (byte)((sg * a + c * sa - 2 * (sg * c) + sg * a2m + c * sa2m + 255) >> 8);
                        d = (byte)((sb * a + d * sa - 2 * (sb * d) + sb * a2m + d * sa2m + 255) >> 8);
                        a = (byte)(sa + a - ((sa * a + 255) >> 8));
                        // Each channel goes back to the index it was read from, preserving the
                        // byte order.
                        destination[destinationOffset + 4 * i + (int)EmulatorType.firstLock] = b;
                        destination[destinationOffset + 4 * i + (int)EmulatorType.lastSession] = c;
                        destination[destinationOffset + 4 * i + (int)EmulatorType.firstContainer] = d;
                        destination[destinationOffset + 4 * i + (int)EmulatorType.activeFilter] = a;
                    }
                }

                ++i;
            }
        }

        /// <summary>
        /// A single packed color is unpacked with the int layout (alpha bits 24-31, red 16-23) and
        /// written with the byte layout (red at index 0).
        /// </summary>
        internal override void AddMenu(byte[] destination, int destinationOffset, int length, int color, byte[] mask, int maskOffset)
        {
            byte a, b, c, d, sa, sr, sg, sb;

            int i = 0;
            while (i < length)
            {
                if (mask[maskOffset + i] != 0)
                {
                    sa = (byte)((color >> (int)EmulatorType.activeFilter * 8) & 0xff);
                    sr = (byte)((color >> (int)EmulatorType.firstContainer * 8) & 0xff);
                    sg = (byte)((color >> (int)EmulatorType.lastSession * 8) & 0xff);
                    sb = (byte)((color >> (int)EmulatorType.firstLock * 8) & 0xff);

                    if (mask[maskOffset + i] < 255)
                    {
                        sr = (byte)((sr * mask[maskOffset + i] + 255) >> 8);
                        sg = (byte)((sg * mask[maskOffset + i] + 255) >> 8);
                        sb = (byte)((sb * mask[maskOffset + i] + 255) >> 8);
                        sa = (byte)((sa * mask[maskOffset + i] + 255) >> 8);
                    }

                    if (sa != 0)
                    {
                        b = destination[destinationOffset + 4 * i + (int)EmulatorType.firstLock];
                        c = destination[destinationOffset + 4 * i + (int)EmulatorType.lastSession];
                        d = destination[destinationOffset + 4 * i + (int)EmulatorType.firstContainer];
                        a = destination[destinationOffset + 4 * i + (int)EmulatorType.activeFilter];


                        byte a2m = (byte)(255 - a);
                        byte sa2m = (byte)(255 - sa);

                        b = (byte)((sr * a + b * sa - 2 * (sr * b) + sr * a2m + b * sa2m + 255) >> 8);
                        c = (byte)((sg * a + c * sa - 2 * (sg * c) + sg * a2m + c * sa2m + 255) >> 8);
                        d = (byte)((sb * a + d * sa - 2 * (sb * d) + sb * a2m + d * sa2m + 255) >> 8);
                        a = (byte)(sa + a - ((sa * a + 255) >> 8));
                        destination[destinationOffset + 4 * i + (int)EmulatorType.firstLock] = b;
                        destination[destinationOffset + 4 * i + (int)EmulatorType.lastSession] = c;
                        destination[destinationOffset + 4 * i + (int)EmulatorType.firstContainer] = d;
                        destination[destinationOffset + 4 * i + (int)EmulatorType.activeFilter] = a;
                    }
                }

                ++i;
            }
        }
    }
}
