/*
 * Blends source pixels onto destination rows so that each channel keeps the lighter of the two
 * premultiplied colours, plus whatever each layer shows where the other is transparent. Each
 * method walks variable pixels and reads one mask byte per pixel: zero skips the pixel, values
 * below 255 scale the source alpha, and 255 leaves it. UncheckDisk handles packed ARGB ints and
 * 4-byte RGBA rows, EditActivator 3-byte RGB destinations, FormatMethod 2-byte gray-alpha
 * destinations and Clean 1-byte gray destinations; the RGB and 1-byte gray destinations are taken
 * as opaque. Each comes as a source-row overload and a solid-colour overload, and no state is kept
 * between calls.
 */
using System;
using System.Runtime.CompilerServices;


namespace MivaFen.Render.Xamarin.Android
{
    /// <summary>
    /// Declares no fields, so the overrides depend only on their arguments and write their results
    /// into the destination array in place.
    /// </summary>
    internal class TemplateTable : DeploymentSet
    {
        public TemplateTable()
        {
        }

        /// <summary>
        /// Source pixel i is nextGenerator[timerLength + i], destination pixel i is
        /// handlerDisposed[logID + i], and its coverage is keywordsList[firstHandler + i]. Both
        /// pixel arrays pack alpha in bits 24-31, then red, green and blue. If any range is shorter
        /// than variable, indexing throws IndexOutOfRangeException partway through, and any pixels
        /// already processed stay rewritten.
        /// </summary>
        internal override void UncheckDisk(int[] handlerDisposed, int logID, int variable, int[] nextGenerator, int timerLength, byte[] keywordsList, int firstHandler)
        {
            int i;

            for (i = 0; i < variable; i++)
            {
                // A zero mask byte leaves the destination pixel untouched, so uncovered pixels
                // cost only this test.
                if (keywordsList[firstHandler + i] != 0)
                {
                    byte sa;
                    byte sr;
                    byte sg;
                    byte sb;
                    byte psr;
                    byte psg;
                    byte psb;
                    byte a;
                    byte r;
                    byte g;
                    byte b;
                    byte pr;
                    byte pg;
                    byte pb;

                    // Unpack the source with the same shifts the result is packed with at the end
                    // of the loop body.
                    sa = (byte)((nextGenerator[timerLength + i] >> 24) & 0xff);
                    sr = (byte)((nextGenerator[timerLength + i] >> 16) & 0xff);
                    sg = (byte)((nextGenerator[timerLength + i] >> 8) & 0xff);
                    sb = (byte)(nextGenerator[timerLength + i] & 0xff);

                    //opacity
                    if (keywordsList[firstHandler + i] < 255)
                    {
                        // (x * y + 255) >> 8 approximates x * y / 255 while keeping 0 at 0 and 255
                        // at 255; for sa = 255 and mask 128, (32640 + 255) >> 8 = 32895 >> 8 =
                        // 128. A mask of 255 skips the multiply, which would return sa unchanged
                        // anyway.
                        sa = (byte)((sa * keywordsList[firstHandler + i] + 255) >> 8);
                    }

                    // Scaling cannot turn a nonzero alpha into zero, because sa * mask + 255
                    // reaches 256 when both are at least 1, so this test skips only pixels whose
                    // own source alpha is zero.
                    if (sa != 0)
                    {
                        // Premultiply the source colour by the masked alpha. The result never
                        // exceeds sa, since (c * sa + 255) >> 8 is at most ((sa + 1) * 255) >> 8,
                        // which is below sa + 1.
                        psr = (byte)((sr * sa + 255) >> 8);
                        psg = (byte)((sg * sa + 255) >> 8);
                        psb = (byte)((sb * sa + 255) >> 8);

                        a = (byte)((handlerDisposed[logID + i] >> 24) & 0xff);
                        r = (byte)((handlerDisposed[logID + i] >> 16) & 0xff);
                        g = (byte)((handlerDisposed[logID + i] >> 8) & 0xff);
                        b = (byte)(handlerDisposed[logID + i] & 0xff);

                        // The destination is premultiplied the same way so both layers enter the
                        // blend on the same scale.
                        pr = (byte)((r * a + 255) >> 8);
                        pg = (byte)((g * a + 255) >> 8);
                        pb = (byte)((b * a + 255) >> 8);

                        // v and u are the parts of each layer left uncovered by its own alpha;
                        // they let the source show where the destination is transparent and the
                        // destination show where the source is.
                        byte v = (byte)(255 - a);
                        byte u = (byte)(255 - sa);

                        // max(psr * a, pr * sa) keeps whichever colour is lighter after each is
                        // weighted by the other layer's alpha, then psr * v and pr * u add each
                        // layer's uncovered share. Example, both opaque with sr = 200 and r = 100:
                        // psr = 200, pr = 100, v = u = 0, so (max(51000, 25500) + 255) >> 8 =
                        // 51255 >> 8 = 200. Over a transparent destination (a = 0, pr = 0) the
                        // result is (psr * 255 + 255) >> 8 = psr.
                        r = (byte)((Math.Max(psr * a, pr * sa) + psr * v + pr * u + 255) >> 8);
                        g = (byte)((Math.Max(psg * a, pg * sa) + psg * v + pg * u + 255) >> 8);
                        b = (byte)((Math.Max(psb * a, pb * sa) + psb * v + pb * u + 255) >> 8);

                        // Result alpha is sa + a - sa * a / 255, the coverage of both layers
                        // together; for sa = a = 128, (16384 + 255) >> 8 = 64, giving 192. It
                        // comes after the colour lines because they still need the old destination
                        // alpha.
                        a = (byte)(sa + a - ((sa * a + 255) >> 8));
                        // For alpha of 128 or more, a << 24 sets the sign bit; the unpack masks
                        // each byte with 0xff, so the negative int reads back correctly.
                        handlerDisposed[logID + i] = (a << 24) + (r << 16) + (g << 8) + b;
                    }
                }
            }
        }

        /// <summary>
        /// Solid-colour form: every covered pixel is blended with the one ARGB colour
        /// nextGenerator, while timerLength is the mask array and keywordsList its start offset.
        /// </summary>
        internal override void UncheckDisk(int[] handlerDisposed, int logID, int variable, int nextGenerator, byte[] timerLength, int keywordsList)
        {
            int i;

            // The colour channels are the same for every pixel, so they are unpacked once outside
            // the loop.
            byte sr = (byte)((nextGenerator >> 16) & 0xff);
            byte sg = (byte)((nextGenerator >> 8) & 0xff);
            byte sb = (byte)(nextGenerator & 0xff);

            for (i = 0; i < variable; i++)
            {
                if (timerLength[keywordsList + i] != 0)
                {
                    byte sa;
                    byte psr;
                    byte psg;
                    byte psb;
                    byte a;
                    byte r;
                    byte g;
                    byte b;
                    byte pr;
                    byte pg;
                    byte pb;

                    // Alpha is re-read on each pixel because the coverage step below overwrites sa
                    // in place; hoisting it would compound the previous pixels' coverage.
                    sa = (byte)((nextGenerator >> 24) & 0xff);

                    //opacity
                    if (timerLength[keywordsList + i] < 255)
                    {
                        sa = (byte)((sa * timerLength[keywordsList + i] + 255) >> 8);
                    }

                    if (sa != 0)
                    {
                        // The premultiplied colour depends on this pixel's masked alpha, so unlike
                        // sr, sg and sb it must be computed inside the loop.
                        psr = (byte)((sr * sa + 255) >> 8);
                        psg = (byte)((sg * sa + 255) >> 8);
                        psb = (byte)((sb * sa + 255) >> 8);

                        a = (byte)((handlerDisposed[logID + i] >> 24) & 0xff);
                        r = (byte)((handlerDisposed[logID + i] >> 16) & 0xff);
                        g = (byte)((handlerDisposed[logID + i] >> 8) & 0xff);
                        b = (byte)(handlerDisposed[logID + i] & 0xff);

                        pr = (byte)((r * a + 255) >> 8);
                        pg = (byte)((g * a + 255) >> 8);
                        pb = (byte)((b * a + 255) >> 8);

                        byte v = (byte)(255 - a);
                        byte u = (byte)(255 - sa);

                        r = (byte)((Math.Max(psr * a, pr * sa) + psr * v + pr * u + 255) >> 8);
                        g = (byte)((Math.Max(psg * a, pg * sa) + psg * v + pg * u + 255) >> 8);
                        b = (byte)((Math.Max(psb * a, pb * sa) + psb * v + pb * u + 255) >> 8);
                        a = (byte)(sa + a - ((sa * a + 255) >> 8));
                        handlerDisposed[logID + i] = (a << 24) + (r << 16) + (g << 8) + b;

                    }
                }
            }
        }


        /// <summary>
        /// Byte-row form: source and destination take 4 bytes per pixel in R, G, B, A order, so
        /// pixel i starts at offset + 4 * i, while the mask still advances one byte per pixel.
        /// </summary>
        internal override void UncheckDisk(byte[] handlerDisposed, int logID, int variable, byte[] nextGenerator, int timerLength, byte[] keywordsList, int firstHandler)
        {
            int i;

            for (i = 0; i < variable; i++)
            {
                if (keywordsList[firstHandler + i] != 0)
                {
                    byte sa;
                    byte sr;
                    byte sg;
                    byte sb;
                    byte psr;
                    byte psg;
                    byte psb;
                    byte a;
                    byte r;
                    byte g;
                    byte b;
                    byte pr;
                    byte pg;
                    byte pb;

                    // Here alpha is the fourth byte of the pixel rather than the high byte of a
                    // packed int.
                    sr = nextGenerator[timerLength + 4 * i];
                    sg = nextGenerator[timerLength + 4 * i + 1];
                    sb = nextGenerator[timerLength + 4 * i + 2];
                    sa = nextGenerator[timerLength + 4 * i + 3];

                    //opacity
                    if (keywordsList[firstHandler + i] < 255)
                    {
                        sa = (byte)((sa * keywordsList[firstHandler + i] + 255) >> 8);
                    }

                    if (sa != 0)
                    {
                        psr = (byte)((sr * sa + 255) >> 8);
                        psg = (byte)((sg * sa + 255) >> 8);
                        psb = (byte)((sb * sa + 255) >> 8);

                        r = handlerDisposed[logID + 4 * i];
                        g = handlerDisposed[logID + 4 * i + 1];
                        b = handlerDisposed[logID + 4 * i + 2];
                        a = handlerDisposed[logID + 4 * i + 3];

                        pr = (byte)((r * a + 255) >> 8);
                        pg = (byte)((g * a + 255) >> 8);
                        pb = (byte)((b * a + 255) >> 8);

                        byte v = (byte)(255 - a);
                        byte u = (byte)(255 - sa);

                        r = (byte)((Math.Max(psr * a, pr * sa) + psr * v + pr * u + 255) >> 8);
                        g = (byte)((Math.Max(psg * a, pg * sa) + psg * v + pg * u + 255) >> 8);
                        b = (byte)((Math.Max(psb * a, pb * sa) + psb * v + pb * u + 255) >> 8);

                        a = (byte)(sa + a - ((sa * a + 255) >> 8));
                        // All four bytes are written, the union alpha included, so the row stays
                        // in R, G, B, A order for the next call.
                        handlerDisposed[logID + 4 * i] = r;
                        handlerDisposed[logID + 4 * i + 1] = g;
                        handlerDisposed[logID + 4 * i + 2] = b;
                        handlerDisposed[logID + 4 * i + 3] = a;
                    }
                }
            }
        }

        /// <summary>
        /// Solid-colour form for 4-byte rows: the colour arrives packed as ARGB bits in
        /// nextGenerator, but results are stored as bytes in R, G, B, A order.
        /// </summary>
        internal override void UncheckDisk(byte[] handlerDisposed, int logID, int variable, int nextGenerator, byte[] timerLength, int keywordsList)
        {
            int i;

            byte sr = (byte)((nextGenerator >> 16) & 0xff);
            byte sg = (byte)((nextGenerator >> 8) & 0xff);
            byte sb = (byte)(nextGenerator & 0xff);

            for (i = 0; i < variable; i++)
            {
                if (timerLength[keywordsList + i] != 0)
                {
                    byte sa;
                    byte psr;
                    byte psg;
                    byte psb;
                    byte a;
                    byte r;
                    byte g;
                    byte b;
                    byte pr;
                    byte pg;
                    byte pb;

                    sa = (byte)((nextGenerator >> 24) & 0xff);

                    //opacity
                    if (timerLength[keywordsList + i] < 255)
                    {
                        sa = (byte)((sa * timerLength[keywordsList + i] + 255) >> 8);
                    }

                    if (sa != 0)
                    {
                        psr = (byte)((sr * sa + 255) >> 8);
                        psg = (byte)((sg * sa + 255) >> 8);
                        psb = (byte)((sb * sa + 255) >> 8);

                        // Destination bytes are read in the same R, G, B, A order in which they
                        // are written back below.
                        r = handlerDisposed[logID + 4 * i];
                        g = handlerDisposed[logID + 4 * i + 1];
                        b = handlerDisposed[logID + 4 * i + 2];
                        a = handlerDisposed[logID + 4 * i + 3];

                        pr = (byte)((r * a + 255) >> 8);
                        pg = (byte)((g * a + 255) >> 8);
                        pb = (byte)((b * a + 255) >> 8);

                        byte v = (byte)(255 - a);
                        byte u = (byte)(255 - sa);

                        r = (byte)((Math.Max(psr * a, pr * sa) + psr * v + pr * u + 255) >> 8);
                        g = (byte)((Math.Max(psg * a, pg * sa) + psg * v + pg * u + 255) >> 8);
                        b = (byte)((Math.Max(psb * a, pb * sa) + psb * v + pb * u + 255) >> 8);
                        a = (byte)(sa + a - ((sa * a + 255) >> 8));
                        handlerDisposed[logID + 4 * i] = r;
                        handlerDisposed[logID + 4 * i + 1] = g;
                        handlerDisposed[logID + 4 * i + 2] = b;
                        handlerDisposed[logID + 4 * i + 3] = a;
                    }
                }
            }
        }

        /// <summary>
        /// Blends a 4-byte RGBA source row onto a 3-byte RGB destination, which stores no alpha, so
        /// destination alpha is fixed at 255 for every pixel. That makes v zero and pr equal to r,
        /// because (r * 255 + 255) &gt;&gt; 8 = r for any byte, so each channel reduces to (max(psr
        /// * 255, r * sa) + r * (255 - sa) + 255) &gt;&gt; 8.
        /// </summary>
        internal override void EditActivator(byte[] handlerDisposed, int logID, int variable, byte[] nextGenerator, int timerLength, byte[] keywordsList, int firstHandler)
        {
            byte a = 255;

            for (int i = 0; i < variable; i++)
            {
                if (keywordsList[firstHandler + i] != 0)
                {
                    byte sa;
                    byte sr;
                    byte sg;
                    byte sb;
                    byte psr;
                    byte psg;
                    byte psb;
                    byte r;
                    byte g;
                    byte b;
                    byte pr;
                    byte pg;
                    byte pb;

                    sr = nextGenerator[timerLength + 4 * i];
                    sg = nextGenerator[timerLength + 4 * i + 1];
                    sb = nextGenerator[timerLength + 4 * i + 2];
                    sa = nextGenerator[timerLength + 4 * i + 3];

                    //opacity
                    if (keywordsList[firstHandler + i] < 255)
                    {
                        sa = (byte)((sa * keywordsList[firstHandler + i] + 255) >> 8);
                    }

                    if (sa != 0)
                    {
                        psr = (byte)((sr * sa + 255) >> 8);
                        psg = (byte)((sg * sa + 255) >> 8);
                        psb = (byte)((sb * sa + 255) >> 8);
                        // Destination pixel i starts at logID + 3 * i while source pixel i starts
                        // at timerLength + 4 * i, so the two offsets advance at different rates.
                        r = handlerDisposed[logID + 3 * i];
                        g = handlerDisposed[logID + 3 * i + 1];
                        b = handlerDisposed[logID + 3 * i + 2];

                        pr = (byte)((r * a + 255) >> 8);
                        pg = (byte)((g * a + 255) >> 8);
                        pb = (byte)((b * a + 255) >> 8);

                        byte v = (byte)(255 - a);
                        byte u = (byte)(255 - sa);

                        // Example: half-transparent black (sr = 0, sa = 128) over r = 200 gives
                        // psr = 0 and (max(0, 25600) + 200 * 127 + 255) >> 8 = 51255 >> 8 = 200,
                        // so a darker source leaves the channel as it was.
                        r = (byte)((Math.Max(psr * a, pr * sa) + psr * v + pr * u + 255) >> 8);
                        g = (byte)((Math.Max(psg * a, pg * sa) + psg * v + pg * u + 255) >> 8);
                        b = (byte)((Math.Max(psb * a, pb * sa) + psb * v + pb * u + 255) >> 8);

                        // Only the colour is stored; with no alpha byte in the destination, the
                        // union alpha step of the 4-byte paths has no place here.
                        handlerDisposed[logID + 3 * i] = r;
                        handlerDisposed[logID + 3 * i + 1] = g;
                        handlerDisposed[logID + 3 * i + 2] = b;
                    }
                }
            }
        }

        /// <summary>
        /// Solid-colour form for RGB destinations: one ARGB colour comes from nextGenerator and the
        /// mask from timerLength starting at keywordsList, with destination alpha again fixed at
        /// 255.
        /// </summary>
        internal override void EditActivator(byte[] handlerDisposed, int logID, int variable, int nextGenerator, byte[] timerLength, int keywordsList)
        {
            byte a = 255;

            byte sr = (byte)((nextGenerator >> 16) & 0xff);
            byte sg = (byte)((nextGenerator >> 8) & 0xff);
            byte sb = (byte)(nextGenerator & 0xff);
            for (int i = 0; i < variable; i++)
            {
                if (timerLength[keywordsList + i] != 0)
                {
                    byte sa;
                    byte psr;
                    byte psg;
                    byte psb;
                    byte r;
                    byte g;
                    byte b;
                    byte pr;
                    byte pg;
                    byte pb;

                    // Restored per pixel because the coverage step scales sa in place.
                    sa = (byte)((nextGenerator >> 24) & 0xff);

                    //opacity
                    if (timerLength[keywordsList + i] < 255)
                    {
                        sa = (byte)((sa * timerLength[keywordsList + i] + 255) >> 8);
                    }

                    if (sa != 0)
                    {
                        psr = (byte)((sr * sa + 255) >> 8);
                        psg = (byte)((sg * sa + 255) >> 8);
                        psb = (byte)((sb * sa + 255) >> 8);
                        // Only the destination needs a stride, 3 bytes per pixel; the colour is
                        // constant and the mask steps by one.
                        r = handlerDisposed[logID + 3 * i];
                        g = handlerDisposed[logID + 3 * i + 1];
                        b = handlerDisposed[logID + 3 * i + 2];

                        pr = (byte)((r * a + 255) >> 8);
                        pg = (byte)((g * a + 255) >> 8);
                        pb = (byte)((b * a + 255) >> 8);

                        byte v = (byte)(255 - a);
                        byte u = (byte)(255 - sa);

                        r = (byte)((Math.Max(psr * a, pr * sa) + psr * v + pr * u + 255) >> 8);
                        g = (byte)((Math.Max(psg * a, pg * sa) + psg * v + pg * u + 255) >> 8);
                        b = (byte)((Math.Max(psb * a, pb * sa) + psb * v + pb * u + 255) >> 8);

                        handlerDisposed[logID + 3 * i] = r;
                        handlerDisposed[logID + 3 * i + 1] = g;
                        handlerDisposed[logID + 3 * i + 2] = b;
                    }
                }
            }
        }


        /// <summary>
        /// Single-channel version of the RGB blend: the source row holds 2 bytes per pixel, gray
        /// then alpha, and destination pixel i is the one gray byte at logID + i, taken as opaque
        /// with alpha fixed at 255.
        /// </summary>
        internal override void Clean(byte[] handlerDisposed, int logID, int variable, byte[] nextGenerator, int timerLength, byte[] keywordsList, int firstHandler)
        {
            byte a = 255;

            for (int i = 0; i < variable; i++)
            {
                if (keywordsList[firstHandler + i] != 0)
                {
                    byte k;
                    byte sa;
                    byte sk;
                    byte psk;
                    byte pk;

                    // Source pixel i starts at timerLength + 2 * i, with gray first and alpha
                    // second.
                    sk = nextGenerator[timerLength + 2 * i];
                    sa = nextGenerator[timerLength + 2 * i + 1];

                    //opacity
                    if (keywordsList[firstHandler + i] < 255)
                    {
                        sa = (byte)((sa * keywordsList[firstHandler + i] + 255) >> 8);
                    }

                    if (sa != 0)
                    {
                        psk = (byte)((sk * sa + 255) >> 8);
                        k = handlerDisposed[logID + i];
                        // With a fixed at 255, pk comes out equal to k, since (k * 255 + 255) >> 8
                        // = k for any byte.
                        pk = (byte)((k * a + 255) >> 8);

                        byte v = (byte)(255 - a);
                        byte u = (byte)(255 - sa);

                        // Since v is zero, the psk * v term adds nothing; the result is the
                        // lighter weighted gray plus the destination share the source leaves
                        // uncovered.
                        k = (byte)((Math.Max(psk * a, pk * sa) + psk * v + pk * u + 255) >> 8);

                        handlerDisposed[logID + i] = k;
                    }
                }
            }
        }

        /// <summary>
        /// Solid gray form: bits 0-7 of nextGenerator hold the gray level and bits 8-15 its alpha;
        /// higher bits are not read.
        /// </summary>
        internal override void Clean(byte[] handlerDisposed, int logID, int variable, int nextGenerator, byte[] timerLength, int keywordsList)
        {
            byte a = 255;

            byte sk = (byte)(nextGenerator & 0xff);

            for (int i = 0; i < variable; i++)
            {
                if (timerLength[keywordsList + i] != 0)
                {
                    byte k;
                    byte sa;
                    byte psk;
                    byte pk;

                    // Alpha comes from bits 8-15 and is reloaded on each pixel, since coverage
                    // scaling overwrites it.
                    sa = (byte)((nextGenerator >> 8) & 0xff);

                    //opacity
                    if (timerLength[keywordsList + i] < 255)
                    {
                        sa = (byte)((sa * timerLength[keywordsList + i] + 255) >> 8);
                    }

                    if (sa != 0)
                    {
                        psk = (byte)((sk * sa + 255) >> 8);
                        k = handlerDisposed[logID + i];
                        pk = (byte)((k * a + 255) >> 8);

                        byte v = (byte)(255 - a);
                        byte u = (byte)(255 - sa);

                        k = (byte)((Math.Max(psk * a, pk * sa) + psk * v + pk * u + 255) >> 8);

                        handlerDisposed[logID + i] = k;
                    }
                }
            }
        }

        /// <summary>
        /// Gray-alpha form: source and destination both hold 2 bytes per pixel, gray then alpha, so
        /// unlike Clean the destination alpha is read per pixel and the union alpha is written
        /// back.
        /// </summary>
        internal override void FormatMethod(byte[] handlerDisposed, int logID, int variable, byte[] nextGenerator, int timerLength, byte[] keywordsList, int firstHandler)
        {
            for (int i = 0; i < variable; i++)
            {
                if (keywordsList[firstHandler + i] != 0)
                {
                    byte a;
                    byte k;
                    byte sa;
                    byte sk;
                    byte psk;
                    byte pk;

                    sk = nextGenerator[timerLength + 2 * i];
                    sa = nextGenerator[timerLength + 2 * i + 1];

                    //opacity
                    if (keywordsList[firstHandler + i] < 255)
                    {
                        sa = (byte)((sa * keywordsList[firstHandler + i] + 255) >> 8);
                    }

                    if (sa != 0)
                    {
                        psk = (byte)((sk * sa + 255) >> 8);
                        k = handlerDisposed[logID + 2 * i];
                        a = handlerDisposed[logID + 2 * i + 1];
                        // Premultiply the destination gray by its own alpha so it is on the same
                        // scale as psk.
                        pk = (byte)((k * a + 255) >> 8);

                        byte v = (byte)(255 - a);
                        byte u = (byte)(255 - sa);

                        k = (byte)((Math.Max(psk * a, pk * sa) + psk * v + pk * u + 255) >> 8);
                        // Must follow the gray blend, which still needs the destination's old
                        // alpha in a and v.
                        a = (byte)(sa + a - ((sa * a + 255) >> 8));

                        handlerDisposed[logID + 2 * i] = k;
                        handlerDisposed[logID + 2 * i + 1] = a;
                    }
                }
            }
        }

        /// <summary>
        /// Solid gray-alpha form. The locals are declared once outside the loop, but each one is
        /// assigned afresh before it is used on every covered pixel, so no value carries over from
        /// one pixel to the next.
        /// </summary>
        internal override void FormatMethod(byte[] handlerDisposed, int logID, int variable, int nextGenerator, byte[] timerLength, int keywordsList)
        {
            byte sk;
            byte sa;
            byte k;
            byte a;
            byte psk;
            byte pk;

            // Gray is the low byte of the colour and stays fixed, so it is read once.
            sk = (byte)(nextGenerator & 0xff);

            for (int i = 0; i < variable; i++)
            {
                if (timerLength[keywordsList + i] != 0)
                {
                    // Alpha, bits 8-15, is reloaded on each pixel because the coverage step below
                    // scales it in place.
                    sa = (byte)((nextGenerator >> 8) & 0xff);

                    //opacity
                    if (timerLength[keywordsList + i] < 255)
                    {
                        sa = (byte)((sa * timerLength[keywordsList + i] + 255) >> 8);
                    }

                    if (sa != 0)
                    {
                        psk = (byte)((sk * sa + 255) >> 8);
                        k = handlerDisposed[logID + 2 * i];
                        a = handlerDisposed[logID + 2 * i + 1];
                        pk = (byte)((k * a + 255) >> 8);

                        byte v = (byte)(255 - a);
                        byte u = (byte)(255 - sa);

                        k = (byte)((Math.Max(psk * a, pk * sa) + psk * v + pk * u + 255) >> 8);
                        // Over an opaque destination pixel (a = 255) the union gives 255 + sa - sa
                        // = 255, because (sa * 255 + 255) >> 8 = sa, so opaque pixels stay opaque.
                        a = (byte)(sa + a - ((sa * a + 255) >> 8));

                        handlerDisposed[logID + 2 * i] = k;
                        handlerDisposed[logID + 2 * i + 1] = a;
                    }
                }
            }
        }
    }
}
