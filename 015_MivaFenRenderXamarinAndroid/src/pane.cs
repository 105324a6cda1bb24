/*
 * Blends source pixels onto destination rows with a two-branch rule chosen per channel by the
 * destination. Where twice the premultiplied destination value is below its alpha, the two colours
 * are multiplied; otherwise a screen-like complement is taken, and each layer's uncovered share is
 * added. Every method walks variable pixels, reading one mask byte each: zero skips the pixel,
 * values below 255 scale the source, and 255 leaves it. UncheckDisk covers packed ARGB ints and
 * 4-byte RGBA rows and updates alpha; EditActivator (3-byte RGB) and Clean (1-byte gray) take the
 * destination as opaque. Each has a row overload and a solid-colour overload.
 */
using System.Runtime.CompilerServices;


namespace MivaFen.Render.Xamarin.Android
{
    /// <summary>
    /// Has no fields; each override depends only on its arguments and rewrites the destination
    /// array in place.
    /// </summary>
    internal class Pane : DeploymentSet
    {
        public Pane()
        {
        }

        /// <summary>
        /// Source pixel i is nextGenerator[timerLength + i] and destination pixel i is
        /// handlerDisposed[logID + i], both packed as ARGB with alpha in bits 24-31; coverage comes
        /// from keywordsList[firstHandler + i].
        /// </summary>
        internal override void UncheckDisk(int[] handlerDisposed, int logID, int variable, int[] nextGenerator, int timerLength, byte[] keywordsList, int firstHandler)
        {
            int i;

            for (i = 0; i < variable; i++)
            {
                // Uncovered pixels are left exactly as they were.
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

                    sa = (byte)((nextGenerator[timerLength + i] >> 24) & 0xff);
                    sr = (byte)((nextGenerator[timerLength + i] >> 16) & 0xff);
                    sg = (byte)((nextGenerator[timerLength + i] >> 8) & 0xff);
                    sb = (byte)(nextGenerator[timerLength + i] & 0xff);

                    //opacity
                    if (keywordsList[firstHandler + i] < 255)
                    {
                        // Coverage scales only alpha here; the colour picks it up because it is
                        // premultiplied by this scaled sa on the next lines.
                        sa = (byte)((sa * keywordsList[firstHandler + i] + 255) >> 8);
                    }

                    // A nonzero alpha stays nonzero under this scaling (sa * mask + 255 is at
                    // least 256), so only pixels whose source alpha is already zero are skipped.
                    if (sa != 0)
                    {
                        psr = (byte)((sr * sa + 255) >> 8);
                        psg = (byte)((sg * sa + 255) >> 8);
                        psb = (byte)((sb * sa + 255) >> 8);

                        a = (byte)((handlerDisposed[logID + i] >> 24) & 0xff);
                        r = (byte)((handlerDisposed[logID + i] >> 16) & 0xff);
                        g = (byte)((handlerDisposed[logID + i] >> 8) & 0xff);
                        b = (byte)(handlerDisposed[logID + i] & 0xff);

                        // The destination is premultiplied too, and the branch test below compares
                        // these premultiplied values, not the stored ones, with alpha.
                        pr = (byte)((r * a + 255) >> 8);
                        pg = (byte)((g * a + 255) >> 8);
                        pb = (byte)((b * a + 255) >> 8);

                        // v and u are each layer's uncovered share, letting the source show
                        // through a transparent destination and the destination through a
                        // transparent source.
                        byte v = (byte)(255 - a);
                        byte u = (byte)(255 - sa);

                        // The branch is chosen by comparing twice the premultiplied destination
                        // channel with its alpha. The multiply side adds 2 * psr * pr to the
                        // single-coverage terms. The other side is the screen-style complement,
                        // which subtracts a * sa. Both sides are then rescaled by >> 8.
                        r = (byte)(((2 * pr < a) ? (2 * psr * pr + psr * v + pr * u) : (psr * (255 + a) + pr * (255 + sa) - 2 * pr * psr - a * sa + 255)) >> 8);
                        // Example with both opaque (v = u = 0): a dark destination pg = 50 passes
                        // 2 * 50 < 255, so psg = 100 gives 10000 >> 8 = 39. A light pg = 200 takes
                        // the other branch: (51000 + 102000 - 40000 - 65025 + 255) >> 8 = 48230 >>
                        // 8 = 188.
                        g = (byte)(((2 * pg < a) ? (2 * psg * pg + psg * v + pg * u) : (psg * (255 + a) + pg * (255 + sa) - 2 * pg * psg - a * sa + 255)) >> 8);
                        b = (byte)(((2 * pb < a) ? (2 * psb * pb + psb * v + pb * u) : (psb * (255 + a) + pb * (255 + sa) - 2 * pb * psb - a * sa + 255)) >> 8);

                        // Union of both alphas; it comes after the colour lines because they still
                        // read the old destination alpha.
                        a = (byte)(sa + a - ((sa * a + 255) >> 8));
                        // Packed back in the layout it was unpacked from. An alpha of 128 or more
                        // sets the sign bit, which the & 0xff masks absorb on unpacking.
                        handlerDisposed[logID + i] = (a << 24) + (r << 16) + (g << 8) + b;
                    }
                }
            }
        }

        /// <summary>
        /// Solid-colour form: one ARGB colour in nextGenerator, the mask array in timerLength and
        /// its start offset in keywordsList.
        /// </summary>
        internal override void UncheckDisk(int[] handlerDisposed, int logID, int variable, int nextGenerator, byte[] timerLength, int keywordsList)
        {
            int i;

            // The colour channels are fixed for every pixel, so they are unpacked once; alpha is
            // not, since coverage changes it per pixel.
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

                    // Restored on each pixel because the coverage step overwrites sa in place.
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

                        a = (byte)((handlerDisposed[logID + i] >> 24) & 0xff);
                        r = (byte)((handlerDisposed[logID + i] >> 16) & 0xff);
                        g = (byte)((handlerDisposed[logID + i] >> 8) & 0xff);
                        b = (byte)(handlerDisposed[logID + i] & 0xff);

                        pr = (byte)((r * a + 255) >> 8);
                        pg = (byte)((g * a + 255) >> 8);
                        pb = (byte)((b * a + 255) >> 8);

                        byte v = (byte)(255 - a);
                        byte u = (byte)(255 - sa);

                        // Same two-branch blend as the row version, chosen by 2 * premultiplied
                        // destination channel against destination alpha.
                        r = (byte)(((2 * pr < a) ? (2 * psr * pr + psr * v + pr * u) : (psr * (255 + a) + pr * (255 + sa) - 2 * pr * psr - a * sa + 255)) >> 8);
                        g = (byte)(((2 * pg < a) ? (2 * psg * pg + psg * v + pg * u) : (psg * (255 + a) + pg * (255 + sa) - 2 * pg * psg - a * sa + 255)) >> 8);
                        b = (byte)(((2 * pb < a) ? (2 * psb * pb + psb * v + pb * u) : (psb * (255 + a) + pb * (255 + sa) - 2 * pb * psb - a * sa + 255)) >> 8);

                        a = (byte)(sa + a - ((sa * a + 255) >> 8));
                        handlerDisposed[logID + i] = (a << 24) + (r << 16) + (g << 8) + b;

                    }
                }
            }
        }


        /// <summary>
        /// Byte-row form: source and destination take 4 bytes per pixel in R, G, B, A order, so
        /// pixel i starts at offset + 4 * i; the mask still steps one byte per pixel.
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

                    sr = nextGenerator[timerLength + 4 * i];
                    sg = nextGenerator[timerLength + 4 * i + 1];
                    sb = nextGenerator[timerLength + 4 * i + 2];
                    // Alpha is the fourth byte of each source pixel.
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

                        // Destination bytes use the same R, G, B, A order and are written back in
                        // it below.
                        r = handlerDisposed[logID + 4 * i];
                        g = handlerDisposed[logID + 4 * i + 1];
                        b = handlerDisposed[logID + 4 * i + 2];
                        a = handlerDisposed[logID + 4 * i + 3];

                        pr = (byte)((r * a + 255) >> 8);
                        pg = (byte)((g * a + 255) >> 8);
                        pb = (byte)((b * a + 255) >> 8);

                        byte v = (byte)(255 - a);
                        byte u = (byte)(255 - sa);

                        // The branch test compares the premultiplied destination byte with alpha,
                        // and the blend terms use the premultiplied values.
                        r = (byte)(((2 * pr < a) ? (2 * psr * pr + psr * v + pr * u) : (psr * (255 + a) + pr * (255 + sa) - 2 * pr * psr - a * sa + 255)) >> 8);
                        g = (byte)(((2 * pg < a) ? (2 * psg * pg + psg * v + pg * u) : (psg * (255 + a) + pg * (255 + sa) - 2 * pg * psg - a * sa + 255)) >> 8);
                        b = (byte)(((2 * pb < a) ? (2 * psb * pb + psb * v + pb * u) : (psb * (255 + a) + pb * (255 + sa) - 2 * pb * psb - a * sa + 255)) >> 8);

                        a = (byte)(sa + a - ((sa * a + 255) >> 8));
                        // All four bytes are rewritten, so each covered pixel's alpha grows by the
                        // union rule.
                        handlerDisposed[logID + 4 * i] = r;
                        handlerDisposed[logID + 4 * i + 1] = g;
                        handlerDisposed[logID + 4 * i + 2] = b;
                        handlerDisposed[logID + 4 * i + 3] = a;
                    }
                }
            }
        }

        /// <summary>
        /// Solid-colour form for 4-byte rows: the colour arrives as ARGB bits in nextGenerator but
        /// is blended into bytes stored in R, G, B, A order.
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

                    // Reloaded per pixel, since the coverage step below scales sa in place.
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

                        r = handlerDisposed[logID + 4 * i];
                        g = handlerDisposed[logID + 4 * i + 1];
                        b = handlerDisposed[logID + 4 * i + 2];
                        a = handlerDisposed[logID + 4 * i + 3];

                        pr = (byte)((r * a + 255) >> 8);
                        pg = (byte)((g * a + 255) >> 8);
                        pb = (byte)((b * a + 255) >> 8);

                        byte v = (byte)(255 - a);
                        byte u = (byte)(255 - sa);

                        // Over a transparent destination (a = 0, so pr = 0 and v = 255), 2 * 0 < 0
                        // fails and the second branch runs. Every term but psr * 255 is zero, so
                        // the channel becomes (psr * 255 + 255) >> 8 = psr, the premultiplied
                        // source.
                        r = (byte)(((2 * pr < a) ? (2 * psr * pr + psr * v + pr * u) : (psr * (255 + a) + pr * (255 + sa) - 2 * pr * psr - a * sa + 255)) >> 8);
                        g = (byte)(((2 * pg < a) ? (2 * psg * pg + psg * v + pg * u) : (psg * (255 + a) + pg * (255 + sa) - 2 * pg * psg - a * sa + 255)) >> 8);
                        b = (byte)(((2 * pb < a) ? (2 * psb * pb + psb * v + pb * u) : (psb * (255 + a) + pb * (255 + sa) - 2 * pb * psb - a * sa + 255)) >> 8);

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
        /// Hard-light style blend from a 4-byte RGBA source row onto a 3-byte RGB destination
        /// treated as opaque. The source colour is premultiplied by its alpha first.
        /// </summary>
        internal override void EditActivator(byte[] handlerDisposed, int logID, int variable, byte[] nextGenerator, int timerLength, byte[] keywordsList, int firstHandler)
        {
            // The RGB destination stores no alpha, so its alpha is fixed at 255: v is always zero
            // and w equals sa * 255.
            byte a = 255;

            for (int i = 0; i < variable; i++)
            {
                if (keywordsList[firstHandler + i] != 0)
                {
                    byte r;
                    byte g;
                    byte b;
                    byte sa;
                    byte sr;
                    byte sg;
                    byte sb;

                    sr = nextGenerator[timerLength + 4 * i];
                    sg = nextGenerator[timerLength + 4 * i + 1];
                    sb = nextGenerator[timerLength + 4 * i + 2];
                    sa = nextGenerator[timerLength + 4 * i + 3];
                    // Here the source is premultiplied by its own alpha before the mask step, the
                    // reverse of the UncheckDisk order, where coverage scales sa first.
                    sr = (byte)((sr * sa + 255) >> 8);
                    sg = (byte)((sg * sa + 255) >> 8);
                    sb = (byte)((sb * sa + 255) >> 8);

                    //opacity
                    if (keywordsList[firstHandler + i] < 255)
                    {
                        // Unlike the 4-channel paths, the mask scales the colour channels as well
                        // as alpha, since the colour is premultiplied by sa above.
                        sr = (byte)((sr * keywordsList[firstHandler + i] + 255) >> 8);
                        sg = (byte)((sg * keywordsList[firstHandler + i] + 255) >> 8);
                        sb = (byte)((sb * keywordsList[firstHandler + i] + 255) >> 8);
                        sa = (byte)((sa * keywordsList[firstHandler + i] + 255) >> 8);
                    }

                    if (sa != 0)
                    {
                        // Destination pixel i starts at logID + 3 * i, and source pixel i at
                        // timerLength + 4 * i.
                        r = handlerDisposed[logID + 3 * i];
                        g = handlerDisposed[logID + 3 * i + 1];
                        b = handlerDisposed[logID + 3 * i + 2];

                        byte v = (byte)(255 - a);
                        byte u = (byte)(255 - sa);

                        // w is the product of both alphas; the second branch subtracts the
                        // complement term from it.
                        int w = sa * a;

                        // Example with an opaque mid-gray source (sr = 128, sa = 255, u = 0): r =
                        // 60 gives 2 * 128 * 60 = 15360 >> 8 = 60, and r = 200 gives (65025 - 2 *
                        // 55 * 127 + 255) >> 8 = 51310 >> 8 = 200, so mid-gray leaves both
                        // unchanged.
                        r = (byte)(((2 * r < a) ? (2 * sr * r + sr * v + r * u) : (w - 2 * (a - r) * (sa - sr) + sr * v + r * u + 255)) >> 8);
                        g = (byte)(((2 * g < a) ? (2 * sg * g + sg * v + g * u) : (w - 2 * (a - g) * (sa - sg) + sg * v + g * u + 255)) >> 8);
                        b = (byte)(((2 * b < a) ? (2 * sb * b + sb * v + b * u) : (w - 2 * (a - b) * (sa - sb) + sb * v + b * u + 255)) >> 8);

                        // Only the three colour bytes are written; the destination has no alpha to
                        // update.
                        handlerDisposed[logID + 3 * i] = r;
                        handlerDisposed[logID + 3 * i + 1] = g;
                        handlerDisposed[logID + 3 * i + 2] = b;
                    }
                }
            }
        }

        /// <summary>
        /// Solid-colour form for RGB destinations: nextGenerator is one ARGB colour, timerLength
        /// the mask array and keywordsList its start offset.
        /// </summary>
        internal override void EditActivator(byte[] handlerDisposed, int logID, int variable, int nextGenerator, byte[] timerLength, int keywordsList)
        {
            byte a = 255;

            for (int i = 0; i < variable; i++)
            {
                if (timerLength[keywordsList + i] != 0)
                {
                    byte r;
                    byte g;
                    byte b;
                    byte sa;
                    byte sr;
                    byte sg;
                    byte sb;

                    // Colour and alpha are unpacked and premultiplied anew on every pixel because
                    // the mask step below scales sr, sg, sb and sa in place; doing this once
                    // before the loop would compound coverage from pixel to pixel.
                    sa = (byte)((nextGenerator >> 24) & 0xff);
                    sr = (byte)((nextGenerator >> 16) & 0xff);
                    sg = (byte)((nextGenerator >> 8) & 0xff);
                    sb = (byte)(nextGenerator & 0xff);
                    sr = (byte)((sr * sa + 255) >> 8);
                    sg = (byte)((sg * sa + 255) >> 8);
                    sb = (byte)((sb * sa + 255) >> 8);

                    //opacity
                    if (timerLength[keywordsList + i] < 255)
                    {
                        sr = (byte)((sr * timerLength[keywordsList + i] + 255) >> 8);
                        sg = (byte)((sg * timerLength[keywordsList + i] + 255) >> 8);
                        sb = (byte)((sb * timerLength[keywordsList + i] + 255) >> 8);
                        sa = (byte)((sa * timerLength[keywordsList + i] + 255) >> 8);
                    }

                    if (sa != 0)
                    {
                        r = handlerDisposed[logID + 3 * i];
                        g = handlerDisposed[logID + 3 * i + 1];
                        b = handlerDisposed[logID + 3 * i + 2];

                        byte v = (byte)(255 - a);
                        byte u = (byte)(255 - sa);

                        int w = sa * a;

                        // Same per-channel rule as the row overload; w, v and u depend only on sa
                        // here, so they are the same for all three channels.
                        r = (byte)(((2 * r < a) ? (2 * sr * r + sr * v + r * u) : (w - 2 * (a - r) * (sa - sr) + sr * v + r * u + 255)) >> 8);
                        g = (byte)(((2 * g < a) ? (2 * sg * g + sg * v + g * u) : (w - 2 * (a - g) * (sa - sg) + sg * v + g * u + 255)) >> 8);
                        b = (byte)(((2 * b < a) ? (2 * sb * b + sb * v + b * u) : (w - 2 * (a - b) * (sa - sb) + sb * v + b * u + 255)) >> 8);

                        handlerDisposed[logID + 3 * i] = r;
                        handlerDisposed[logID + 3 * i + 1] = g;
                        handlerDisposed[logID + 3 * i + 2] = b;
                    }
                }
            }
        }


        /// <summary>
        /// Gray form: 2-byte source pixels, gray then alpha, are blended onto a 1-byte gray
        /// destination taken as opaque, using the same branch rule as EditActivator.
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

                    sk = nextGenerator[timerLength + 2 * i];
                    sa = nextGenerator[timerLength + 2 * i + 1];
                    // Gray is premultiplied by its alpha before coverage is applied, as in the RGB
                    // row form.
                    sk = (byte)((sk * sa + 255) >> 8);

                    //opacity
                    if (keywordsList[firstHandler + i] < 255)
                    {
                        // Gray and alpha are both scaled by the mask, keeping the premultiplied
                        // gray within its alpha.
                        sk = (byte)((sk * keywordsList[firstHandler + i] + 255) >> 8);
                        sa = (byte)((sa * keywordsList[firstHandler + i] + 255) >> 8);
                    }

                    if (sa != 0)
                    {
                        // Destination pixel i is the single byte at logID + i, against timerLength
                        // + 2 * i for the source.
                        k = handlerDisposed[logID + i];

                        byte v = (byte)(255 - a);
                        byte u = (byte)(255 - sa);

                        int w = sa * a;

                        // With a = 255 the branch switches at k = 128: 2 * 127 = 254 < 255 takes
                        // the product, while 2 * 128 = 256 takes the complement. Example, opaque
                        // black source (sk = 0, sa = 255) over k = 200: (65025 - 2 * 55 * 255 +
                        // 255) >> 8 = 37230 >> 8 = 145.
                        k = (byte)(((2 * k < a) ? (2 * sk * k + sk * v + k * u) : (w - 2 * (a - k) * (sa - sk) + sk * v + k * u + 255)) >> 8);

                        handlerDisposed[logID + i] = k;
                    }
                }
            }
        }

        /// <summary>
        /// Solid gray form: bits 0-7 of nextGenerator are the gray level and bits 8-15 its alpha;
        /// higher bits are not read.
        /// </summary>
        internal override void Clean(byte[] handlerDisposed, int logID, int variable, int nextGenerator, byte[] timerLength, int keywordsList)
        {
            byte a = 255;

            for (int i = 0; i < variable; i++)
            {
                if (timerLength[keywordsList + i] != 0)
                {
                    byte k;
                    byte sa;
                    byte sk;

                    // Reloaded and premultiplied on each pixel because the coverage step below
                    // overwrites sk and sa in place.
                    sa = (byte)((nextGenerator >> 8) & 0xff);
                    sk = (byte)(nextGenerator & 0xff);
                    sk = (byte)((sk * sa + 255) >> 8);

                    //opacity
                    if (timerLength[keywordsList + i] < 255)
                    {
                        sk = (byte)((sk * timerLength[keywordsList + i] + 255) >> 8);
                        sa = (byte)((sa * timerLength[keywordsList + i] + 255) >> 8);
                    }

                    if (sa != 0)
                    {
                        k = handlerDisposed[logID + i];

                        byte v = (byte)(255 - a);
                        byte u = (byte)(255 - sa);

                        // w equals sa * 255 here, since the destination is taken as opaque.
                        int w = sa * a;

                        k = (byte)(((2 * k < a) ? (2 * sk * k + sk * v + k * u) : (w - 2 * (a - k) * (sa - sk) + sk * v + k * u + 255)) >> 8);
                        handlerDisposed[logID + i] = k;
                    }
                }
            }
        }
    }
}
