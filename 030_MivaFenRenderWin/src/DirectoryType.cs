/*
 * Blends pixel spans onto a destination with a screen rule, S + D − S·D on premultiplied values,
 * each pixel gated and weighted by a coverage byte. The overloads cover packed int pixels,
 * four-byte pixels, three-byte pixels without alpha and single-byte pixels, each with either a
 * source array or one packed colour for every pixel. Every overload skips pixels whose coverage or
 * scaled source alpha is zero. It then scales the source by coverage, premultiplies both sides
 * with the rounded (x*y+255)>>8 product and writes the result in place. Nothing is kept between
 * calls.
 */
namespace MivaFen.Render.Win
{
    /// <summary>
    /// Has no fields; each override writes only to its destination array.
    /// </summary>
    internal class DirectoryType : StoreInfo
    {
        public DirectoryType()
        {
        }

        internal override void CleanFunction(int[] activeMessage, int nextReason, int activeLock, int[] caption, int colorAvailable, byte[] @lock, int parentReason)
        {
            byte aAnswer;
            byte bAnswer;
            byte cAnswer;
            byte dAnswer;
            byte eAnswer;
            byte fAnswer;
            byte gAnswer;
            byte hAnswer;
            byte iAnswer;
            byte jAnswer;
            byte kAnswer;
            byte lAnswer;
            byte mAnswer;
            byte nAnswer;

            int i = 0;
            while (i < activeLock)
            {
                if (@lock[parentReason + i] != 0)
                {
                    // Get the source pixels

                    hAnswer = (byte)((caption[colorAvailable + i] >> 24) & 0xff);
                    iAnswer = (byte)((caption[colorAvailable + i] >> 16) & 0xff);
                    jAnswer = (byte)((caption[colorAvailable + i] >> 8) & 0xff);
                    kAnswer = (byte)(caption[colorAvailable + i] & 0xff);

                    // Premultiplied alpha
                    if (@lock[parentReason + i] < 0xff)
                    {
                        // Coverage scales the colour channels too, and the colour is then
                        // multiplied by the scaled alpha below. With coverage 128, an opaque
                        // channel of 255 becomes 128 here and (128*128+255)>>8 = 64 after
                        // premultiplication, while alpha becomes 128.
                        iAnswer = (byte)((iAnswer * @lock[parentReason + i] + 0xFF) >> 8);
                        jAnswer = (byte)((jAnswer * @lock[parentReason + i] + 0xFF) >> 8);
                        kAnswer = (byte)((kAnswer * @lock[parentReason + i] + 0xFF) >> 8);
                        hAnswer = (byte)((hAnswer * @lock[parentReason + i] + 0xFF) >> 8);
                    }

                    // With coverage non-zero, a scaled alpha of 0 comes only from a source alpha
                    // of 0; such a pixel is left as it was.
                    if (hAnswer != 0)
                    {
                        // Adjust the source pixel
                        lAnswer = (byte)((iAnswer * hAnswer + 0xFF) >> 8);
                        mAnswer = (byte)((jAnswer * hAnswer + 0xFF) >> 8);
                        nAnswer = (byte)((kAnswer * hAnswer + 0xFF) >> 8);

                        // Masking after >> 24 matters because a destination with alpha of 128 or
                        // more is a negative int and the shift brings in ones.
                        aAnswer = (byte)((activeMessage[nextReason + i] >> 24) & 0xff);
                        bAnswer = (byte)((activeMessage[nextReason + i] >> 16) & 0xff);
                        cAnswer = (byte)((activeMessage[nextReason + i] >> 8) & 0xff);
                        dAnswer = (byte)(activeMessage[nextReason + i] & 0xff);

                        // premultiply belowpixel
                        eAnswer = (byte)((bAnswer * aAnswer + 0xFF) >> 8);
                        fAnswer = (byte)((cAnswer * aAnswer + 0xFF) >> 8);
                        gAnswer = (byte)((dAnswer * aAnswer + 0xFF) >> 8);


                        // The sum minus the rounded product never exceeds 255 for inputs in 0–255:
                        // 255 + 255 − 255 = 255. Example: 128 and 128 give 256 − ((16384+255)>>8 =
                        // 64) = 192, and a source of 0 returns the premultiplied destination
                        // unchanged.
                        bAnswer = (byte)(lAnswer + eAnswer - ((lAnswer * eAnswer + 0xFF) >> 8));
                        cAnswer = (byte)(mAnswer + fAnswer - ((mAnswer * fAnswer + 0xFF) >> 8));
                        dAnswer = (byte)(nAnswer + gAnswer - ((nAnswer * gAnswer + 0xFF) >> 8));
                        // Alpha follows the same screen formula, so either side at 255 gives 255.
                        aAnswer = (byte)(hAnswer + aAnswer - ((hAnswer * aAnswer + 0xFF) >> 8));


                        // The fields do not overlap, so + acts as |; alpha of 128 or more makes
                        // the stored int negative.
                        activeMessage[nextReason + i] = (aAnswer << 24) + (bAnswer << 16) + (cAnswer << 8) + dAnswer;
                    }
                }
                i++;
            }
        }

        internal override void CleanFunction(int[] activeMessage, int nextReason, int activeLock, int caption, byte[] colorAvailable, int @lock)
        {
            byte aAnswer;
            byte bAnswer;
            byte cAnswer;
            byte dAnswer;
            byte eAnswer;
            byte fAnswer;
            byte gAnswer;
            byte hAnswer;
            byte iAnswer;
            byte jAnswer;
            byte kAnswer;
            byte lAnswer;
            byte mAnswer;
            byte nAnswer;

            int i = 0;
            while (i < activeLock)
            {
                if (colorAvailable[@lock + i] != 0)
                {
                    // Get the source pixels

                    hAnswer = (byte)((caption >> 24) & 0xff);
                    iAnswer = (byte)((caption >> 16) & 0xff);
                    jAnswer = (byte)((caption >> 8) & 0xff);
                    kAnswer = (byte)(caption & 0xff);

                    // Premultiplied alpha
                    if (colorAvailable[@lock + i] < 0xff)
                    {
                        // Coverage scales the local copies only; caption is not changed, so each
                        // pixel starts again from the full colour.
                        iAnswer = (byte)((iAnswer * colorAvailable[@lock + i] + 0xFF) >> 8);
                        jAnswer = (byte)((jAnswer * colorAvailable[@lock + i] + 0xFF) >> 8);
                        kAnswer = (byte)((kAnswer * colorAvailable[@lock + i] + 0xFF) >> 8);
                        hAnswer = (byte)((hAnswer * colorAvailable[@lock + i] + 0xFF) >> 8);
                    }

                    // False for every pixel when the colour's alpha byte is 0, so such a call
                    // writes nothing.
                    if (hAnswer != 0)
                    {

                        // Adjust the source pixel
                        lAnswer = (byte)((iAnswer * hAnswer + 0xFF) >> 8);
                        mAnswer = (byte)((jAnswer * hAnswer + 0xFF) >> 8);
                        nAnswer = (byte)((kAnswer * hAnswer + 0xFF) >> 8);

                        aAnswer = (byte)((activeMessage[nextReason + i] >> 24) & 0xff);
                        bAnswer = (byte)((activeMessage[nextReason + i] >> 16) & 0xff);
                        cAnswer = (byte)((activeMessage[nextReason + i] >> 8) & 0xff);
                        dAnswer = (byte)(activeMessage[nextReason + i] & 0xff);

                        // premultiply belowpixel
                        eAnswer = (byte)((bAnswer * aAnswer + 0xFF) >> 8);
                        fAnswer = (byte)((cAnswer * aAnswer + 0xFF) >> 8);
                        gAnswer = (byte)((dAnswer * aAnswer + 0xFF) >> 8);


                        bAnswer = (byte)(lAnswer + eAnswer - ((lAnswer * eAnswer + 0xFF) >> 8));
                        cAnswer = (byte)(mAnswer + fAnswer - ((mAnswer * fAnswer + 0xFF) >> 8));
                        dAnswer = (byte)(nAnswer + gAnswer - ((nAnswer * gAnswer + 0xFF) >> 8));
                        aAnswer = (byte)(hAnswer + aAnswer - ((hAnswer * aAnswer + 0xFF) >> 8));


                        activeMessage[nextReason + i] = (aAnswer << 24) + (bAnswer << 16) + (cAnswer << 8) + dAnswer;
                    }


                }
                i++;
            }
        }

        /// <summary>
        /// Four-byte-per-pixel version. nextReason and colorAvailable are byte offsets advanced by
        /// i &lt;&lt; 2, bytes 0–2 are colour and byte 3 is alpha, and parentReason counts coverage
        /// bytes. Byte 0 takes the role of bits 16–23 in the packed overloads.
        /// </summary>
        internal override void CleanFunction(byte[] activeMessage, int nextReason, int activeLock, byte[] caption, int colorAvailable, byte[] @lock, int parentReason)
        {
            byte aAnswer;
            byte bAnswer;
            byte cAnswer;
            byte dAnswer;
            byte eAnswer;
            byte fAnswer;
            byte gAnswer;
            byte hAnswer;
            byte iAnswer;
            byte jAnswer;
            byte kAnswer;
            byte lAnswer;
            byte mAnswer;
            byte nAnswer;

            int i = 0;
            while (i < activeLock)
            {
                if (@lock[parentReason + i] != 0)
                {
                    // Get the source pixels

                    iAnswer = caption[colorAvailable + (i << 2)];
                    jAnswer = caption[colorAvailable + (i << 2) + 1];
                    kAnswer = caption[colorAvailable + (i << 2) + 2];
                    hAnswer = caption[colorAvailable + (i << 2) + 3];

                    // Premultiplied alpha
                    if (@lock[parentReason + i] < 0xff)
                    {
                        iAnswer = (byte)((iAnswer * @lock[parentReason + i] + 0xFF) >> 8);
                        jAnswer = (byte)((jAnswer * @lock[parentReason + i] + 0xFF) >> 8);
                        kAnswer = (byte)((kAnswer * @lock[parentReason + i] + 0xFF) >> 8);
                        hAnswer = (byte)((hAnswer * @lock[parentReason + i] + 0xFF) >> 8);

                    }

                    if (hAnswer != 0)
                    {

                        // Adjust the source pixel
                        lAnswer = (byte)((iAnswer * hAnswer + 0xFF) >> 8);
                        mAnswer = (byte)((jAnswer * hAnswer + 0xFF) >> 8);
                        nAnswer = (byte)((kAnswer * hAnswer + 0xFF) >> 8);

                        // When the destination alpha byte is 0, the premultiplied destination is
                        // 0, so the result is the premultiplied source with the source alpha.
                        bAnswer = activeMessage[nextReason + (i << 2)];
                        cAnswer = activeMessage[nextReason + (i << 2) + 1];
                        dAnswer = activeMessage[nextReason + (i << 2) + 2];
                        aAnswer = activeMessage[nextReason + (i << 2) + 3];

                        // premultiply belowpixel
                        eAnswer = (byte)((bAnswer * aAnswer + 0xFF) >> 8);
                        fAnswer = (byte)((cAnswer * aAnswer + 0xFF) >> 8);
                        gAnswer = (byte)((dAnswer * aAnswer + 0xFF) >> 8);

                        bAnswer = (byte)(lAnswer + eAnswer - ((lAnswer * eAnswer + 0xFF) >> 8));
                        cAnswer = (byte)(mAnswer + fAnswer - ((mAnswer * fAnswer + 0xFF) >> 8));
                        dAnswer = (byte)(nAnswer + gAnswer - ((nAnswer * gAnswer + 0xFF) >> 8));
                        aAnswer = (byte)(hAnswer + aAnswer - ((hAnswer * aAnswer + 0xFF) >> 8));


                        // Colour bytes and then alpha are written back in the order they were
                        // read.
                        activeMessage[nextReason + (i << 2)] = bAnswer;
                        activeMessage[nextReason + (i << 2) + 1] = cAnswer;
                        activeMessage[nextReason + (i << 2) + 2] = dAnswer;
                        activeMessage[nextReason + (i << 2) + 3] = aAnswer;
                    }

                }
                i++;
            }

        }

        internal override void CleanFunction(byte[] activeMessage, int nextReason, int activeLock, int caption, byte[] colorAvailable, int @lock)
        {
            byte aAnswer;
            byte bAnswer;
            byte cAnswer;
            byte dAnswer;
            byte eAnswer;
            byte fAnswer;
            byte gAnswer;
            byte hAnswer;
            byte iAnswer;
            byte jAnswer;
            byte kAnswer;
            byte lAnswer;
            byte mAnswer;
            byte nAnswer;

            int i = 0;
            while (i < activeLock)
            {
                if (colorAvailable[@lock + i] != 0)
                {
                    // Get the source pixels
                    hAnswer = (byte)((caption >> 24) & 0xff);
                    iAnswer = (byte)((caption >> 16) & 0xff);
                    jAnswer = (byte)((caption >> 8) & 0xff);
                    kAnswer = (byte)(caption & 0xff);

                    // Premultiplied alpha
                    if (colorAvailable[@lock + i] < 0xff)
                    {
                        iAnswer = (byte)((iAnswer * colorAvailable[@lock + i] + 0xFF) >> 8);
                        jAnswer = (byte)((jAnswer * colorAvailable[@lock + i] + 0xFF) >> 8);
                        kAnswer = (byte)((kAnswer * colorAvailable[@lock + i] + 0xFF) >> 8);
                        hAnswer = (byte)((hAnswer * colorAvailable[@lock + i] + 0xFF) >> 8);
                    }

                    if (hAnswer != 0)
                    {
                        // Adjust the source pixel
                        lAnswer = (byte)((iAnswer * hAnswer + 0xFF) >> 8);
                        mAnswer = (byte)((jAnswer * hAnswer + 0xFF) >> 8);
                        nAnswer = (byte)((kAnswer * hAnswer + 0xFF) >> 8);

                        bAnswer = activeMessage[nextReason + (i << 2)];
                        cAnswer = activeMessage[nextReason + (i << 2) + 1];
                        dAnswer = activeMessage[nextReason + (i << 2) + 2];
                        aAnswer = activeMessage[nextReason + (i << 2) + 3];

                        // premultiply belowpixel
                        eAnswer = (byte)((bAnswer * aAnswer + 0xFF) >> 8);
                        fAnswer = (byte)((cAnswer * aAnswer + 0xFF) >> 8);
                        gAnswer = (byte)((dAnswer * aAnswer + 0xFF) >> 8);


                        // An opaque source channel of 255 at full coverage gives 255 + e − e = 255
                        // whatever the destination holds.
                        bAnswer = (byte)(lAnswer + eAnswer - ((lAnswer * eAnswer + 0xFF) >> 8));
                        cAnswer = (byte)(mAnswer + fAnswer - ((mAnswer * fAnswer + 0xFF) >> 8));
                        dAnswer = (byte)(nAnswer + gAnswer - ((nAnswer * gAnswer + 0xFF) >> 8));
                        aAnswer = (byte)(hAnswer + aAnswer - ((hAnswer * aAnswer + 0xFF) >> 8));


                        activeMessage[nextReason + (i << 2)] = bAnswer;
                        activeMessage[nextReason + (i << 2) + 1] = cAnswer;
                        activeMessage[nextReason + (i << 2) + 2] = dAnswer;
                        activeMessage[nextReason + (i << 2) + 3] = aAnswer;

                    }


                }
                i++;
            }

        }

        /// <summary>
        /// Screens four-byte source pixels onto a destination of three bytes per pixel with no
        /// alpha. aAnswer stays 255, so the destination counts as opaque and no alpha is computed
        /// or written. nextReason advances three bytes per pixel and colorAvailable four.
        /// </summary>
        internal override void CloseView(byte[] activeMessage, int nextReason, int activeLock, byte[] caption, int colorAvailable, byte[] @lock, int parentReason)
        {
            byte aAnswer = 0xff;
            byte bAnswer;
            byte cAnswer;
            byte dAnswer;
            byte eAnswer;
            byte fAnswer;
            byte gAnswer;
            byte hAnswer;
            byte iAnswer;
            byte jAnswer;
            byte kAnswer;
            byte lAnswer;
            byte mAnswer;
            byte nAnswer;

            int i = 0;
            while (i < activeLock)
            {
                if (@lock[parentReason + i] != 0)
                {
                    // Get the source pixels
                    iAnswer = caption[colorAvailable + (i << 2)];
                    jAnswer = caption[colorAvailable + (i << 2) + 1];
                    kAnswer = caption[colorAvailable + (i << 2) + 2];
                    hAnswer = caption[colorAvailable + (i << 2) + 3];

                    // Premultiplied alpha
                    if (@lock[parentReason + i] < 0xff)
                    {
                        iAnswer = (byte)((iAnswer * @lock[parentReason + i] + 0xFF) >> 8);
                        jAnswer = (byte)((jAnswer * @lock[parentReason + i] + 0xFF) >> 8);
                        kAnswer = (byte)((kAnswer * @lock[parentReason + i] + 0xFF) >> 8);
                        hAnswer = (byte)((hAnswer * @lock[parentReason + i] + 0xFF) >> 8);
                    }

                    if (hAnswer != 0)
                    {
                        // Adjust the source pixel
                        lAnswer = (byte)((iAnswer * hAnswer + 0xFF) >> 8);
                        mAnswer = (byte)((jAnswer * hAnswer + 0xFF) >> 8);
                        nAnswer = (byte)((kAnswer * hAnswer + 0xFF) >> 8);

                        // Get the bytes for Pixel
                        bAnswer = activeMessage[nextReason + (i * 3)];
                        cAnswer = activeMessage[nextReason + (i * 3) + 1];
                        dAnswer = activeMessage[nextReason + (i * 3) + 2];

                        // Premultiplied alpha
                        eAnswer = (byte)((bAnswer * aAnswer + 0xFF) >> 8);
                        // Multiplying by the fixed alpha 255 returns the same byte, e.g.
                        // (100*255+255)>>8 = 100, so these equal the destination bytes as read.
                        fAnswer = (byte)((cAnswer * aAnswer + 0xFF) >> 8);
                        gAnswer = (byte)((dAnswer * aAnswer + 0xFF) >> 8);

                        // Example: premultiplied source 100 over destination 100 gives 200 −
                        // ((10000+255)>>8 = 40) = 160.
                        bAnswer = (byte)(lAnswer + eAnswer - ((lAnswer * eAnswer + 0xFF) >> 8));
                        cAnswer = (byte)(mAnswer + fAnswer - ((mAnswer * fAnswer + 0xFF) >> 8));
                        dAnswer = (byte)(nAnswer + gAnswer - ((nAnswer * gAnswer + 0xFF) >> 8));

                        // Only the three bytes of this pixel are stored; the next byte belongs to
                        // the following pixel.
                        activeMessage[nextReason + (i * 3)] = bAnswer;
                        activeMessage[nextReason + (i * 3) + 1] = cAnswer;
                        activeMessage[nextReason + (i * 3) + 2] = dAnswer;
                    }
                }
                i++;
            }
        }

        internal override void CloseView(byte[] activeMessage, int nextReason, int activeLock, int caption, byte[] colorAvailable, int @lock)
        {
            byte aAnswer = 0xff;
            byte bAnswer;
            byte cAnswer;
            byte dAnswer;
            byte eAnswer;
            byte fAnswer;
            byte gAnswer;
            byte hAnswer;
            byte iAnswer;
            byte jAnswer;
            byte kAnswer;
            byte lAnswer;
            byte mAnswer;
            byte nAnswer;

            int i = 0;
            while (i < activeLock)
            {
                if (colorAvailable[@lock + i] != 0)
                {
                    // Get the source pixels
                    hAnswer = (byte)((caption >> 24) & 0xff);
                    iAnswer = (byte)((caption >> 16) & 0xff);
                    jAnswer = (byte)((caption >> 8) & 0xff);
                    kAnswer = (byte)(caption & 0xff);

                    // Premultiplied alpha
                    if (colorAvailable[@lock + i] < 0xff)
                    {
                        iAnswer = (byte)((iAnswer * colorAvailable[@lock + i] + 0xFF) >> 8);
                        jAnswer = (byte)((jAnswer * colorAvailable[@lock + i] + 0xFF) >> 8);
                        kAnswer = (byte)((kAnswer * colorAvailable[@lock + i] + 0xFF) >> 8);
                        hAnswer = (byte)((hAnswer * colorAvailable[@lock + i] + 0xFF) >> 8);
                    }

                    // False for every pixel when the colour's alpha byte is 0, so such a call
                    // changes nothing.
                    if (hAnswer != 0)
                    {
                        // Adjust the source pixel
                        lAnswer = (byte)((iAnswer * hAnswer + 0xFF) >> 8);
                        mAnswer = (byte)((jAnswer * hAnswer + 0xFF) >> 8);
                        nAnswer = (byte)((kAnswer * hAnswer + 0xFF) >> 8);

                        // Get the bytes for Pixel
                        bAnswer = activeMessage[nextReason + (i * 3)];
                        cAnswer = activeMessage[nextReason + (i * 3) + 1];
                        dAnswer = activeMessage[nextReason + (i * 3) + 2];

                        // Premultiplied alpha
                        eAnswer = (byte)((bAnswer * aAnswer + 0xFF) >> 8);
                        fAnswer = (byte)((cAnswer * aAnswer + 0xFF) >> 8);
                        gAnswer = (byte)((dAnswer * aAnswer + 0xFF) >> 8);

                        bAnswer = (byte)(lAnswer + eAnswer - ((lAnswer * eAnswer + 0xFF) >> 8));
                        cAnswer = (byte)(mAnswer + fAnswer - ((mAnswer * fAnswer + 0xFF) >> 8));
                        dAnswer = (byte)(nAnswer + gAnswer - ((nAnswer * gAnswer + 0xFF) >> 8));

                        activeMessage[nextReason + (i * 3)] = bAnswer;
                        activeMessage[nextReason + (i * 3) + 1] = cAnswer;
                        activeMessage[nextReason + (i * 3) + 2] = dAnswer;
                    }
                }
                i++;
            }
        }

        /// <summary>
        /// Single-channel screen. The destination has one byte per pixel and the source two, the
        /// value at colorAvailable + (i &lt;&lt; 1) and alpha after it. Coverage scales both bytes
        /// before the value is premultiplied, so the value is weighted by coverage twice. The
        /// destination counts as opaque and no alpha is written.
        /// </summary>
        internal override void GenerateActivity(byte[] activeMessage, int nextReason, int activeLock, byte[] caption, int colorAvailable, byte[] @lock, int parentReason)
        {
            byte aAnswer = 0xff;
            byte bAnswer;
            byte cAnswer;
            byte dAnswer;
            byte eAnswer;
            byte fAnswer;

            int i = 0;
            while (i < activeLock)
            {
                if (@lock[parentReason + i] != 0)
                {
                    // Get the source pixels
                    dAnswer = caption[colorAvailable + (i << 1)];
                    cAnswer = caption[colorAvailable + (i << 1) + 1];

                    // Premultiplied alpha
                    if (@lock[parentReason + i] < 0xff)
                    {
                        dAnswer = (byte)((dAnswer * @lock[parentReason + i] + 0xFF) >> 8);
                        cAnswer = (byte)((cAnswer * @lock[parentReason + i] + 0xFF) >> 8);
                    }

                    if (cAnswer != 0)
                    {
                        // Example: value 200, alpha 255 and coverage 128 give value 100 and alpha
                        // 128 after scaling, then (100*128+255)>>8 = 50.
                        eAnswer = (byte)((dAnswer * cAnswer + 0xFF) >> 8);

                        // Get the bytes for Pixel
                        bAnswer = activeMessage[nextReason + i];

                        // Premultiplied alpha
                        fAnswer = (byte)((bAnswer * aAnswer + 0xFF) >> 8);

                        // Example: eAnswer 50 over destination 100 gives 150 − ((5000+255)>>8 =
                        // 20) = 130.
                        bAnswer = (byte)(eAnswer + fAnswer - ((eAnswer * fAnswer + 0xFF) >> 8));

                        activeMessage[nextReason + i] = bAnswer;
                    }
                }
                i++;
            }
        }

        internal override void GenerateActivity(byte[] activeMessage, int nextReason, int activeLock, int caption, byte[] colorAvailable, int @lock)
        {
            byte aAnswer = 0xff;
            byte bAnswer;
            byte cAnswer;
            byte dAnswer;
            byte eAnswer;
            byte fAnswer;

            int i = 0;
            while (i < activeLock)
            {
                if (colorAvailable[@lock + i] != 0)
                {
                    // Get the source pixels
                    cAnswer = (byte)((caption >> 8) & 0xff);
                    dAnswer = (byte)(caption & 0xff);

                    // Premultiplied alpha
                    if (colorAvailable[@lock + i] < 0xff)
                    {
                        dAnswer = (byte)((dAnswer * colorAvailable[@lock + i] + 0xFF) >> 8);
                        cAnswer = (byte)((cAnswer * colorAvailable[@lock + i] + 0xFF) >> 8);
                    }

                    if (cAnswer != 0)
                    {
                        // An opaque colour at full coverage passes through this product unchanged,
                        // since (d*255+255)>>8 equals d.
                        eAnswer = (byte)((dAnswer * cAnswer + 0xFF) >> 8);

                        // Get the bytes for Pixel
                        bAnswer = activeMessage[nextReason + i];

                        // Premultiplied alpha
                        fAnswer = (byte)((bAnswer * aAnswer + 0xFF) >> 8);

                        bAnswer = (byte)(eAnswer + fAnswer - ((eAnswer * fAnswer + 0xFF) >> 8));

                        // One byte per pixel is written; pixels with zero coverage are never read
                        // or written.
                        activeMessage[nextReason + i] = bAnswer;
                    }
                }
                i++;
            }
        }

    }
}
