/*
 * Blends a span of pixels onto a destination with an overlay rule. Each pixel is gated and
 * weighted by one coverage byte. Each overload walks a pixel count from start offsets into the
 * destination, the source and the coverage bytes. It skips pixels whose coverage or scaled source
 * alpha is zero, premultiplies colour by alpha with a rounded (x*y+255)>>8 product, and writes the
 * blend back in place. The overloads differ in pixel layout (packed ints, four bytes, three bytes
 * with no stored alpha, or one byte) and in whether the source is an array or one packed colour
 * repeated for every pixel.
 */
namespace MivaFen.Render.Win
{
    /// <summary>
    /// Holds no fields, so one instance can serve any number of calls; each StoreInfo override
    /// below writes only to the destination array passed to it.
    /// </summary>
    internal class ComponentInvoker : StoreInfo
    {
        public ComponentInvoker()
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
                // Zero coverage skips the pixel before the source or destination is read, so that
                // destination value stays exactly as it was.
                if (@lock[parentReason + i] != 0)
                {
                    // Get the source pixels

                    hAnswer = (byte)((caption[colorAvailable + i] >> 24) & 0xff);
                    // Each read masks with 0xff because >> on an int whose top bit is set shifts
                    // in ones; any pixel with alpha 128 or more is stored as a negative int.
                    iAnswer = (byte)((caption[colorAvailable + i] >> 16) & 0xff);
                    jAnswer = (byte)((caption[colorAvailable + i] >> 8) & 0xff);
                    kAnswer = (byte)(caption[colorAvailable + i] & 0xff);

                    // Premultiplied alpha
                    if (@lock[parentReason + i] < 0xff)
                        hAnswer = (byte)((hAnswer * @lock[parentReason + i] + 0xFF) >> 8);

                    // Coverage below 255 scales only the source alpha; the colours pick it up
                    // through the premultiplication below. With coverage 128, an opaque alpha
                    // becomes (255*128+255)>>8 = 128. Coverage is non-zero here, so the product
                    // stays at least 1 for any alpha of 1 or more, and this test skips only pixels
                    // whose source alpha was already 0.
                    if (hAnswer != 0)
                    {
                        // Adjust the source pixel
                        lAnswer = (byte)((iAnswer * hAnswer + 0xFF) >> 8);
                        // (x*y+255)>>8 stands in for x*y/255 without a division. 255*255 gives
                        // 65280>>8 = 255 and 0 gives 255>>8 = 0, so full and empty alpha map
                        // exactly, and a colour of 200 at alpha 255 stays 200.
                        mAnswer = (byte)((jAnswer * hAnswer + 0xFF) >> 8);
                        nAnswer = (byte)((kAnswer * hAnswer + 0xFF) >> 8);

                        // premultiply belowpixel
                        // Get the bytes for Pixel
                        aAnswer = (byte)((activeMessage[nextReason + i] >> 24) & 0xff);
                        // The destination is unpacked into alpha aAnswer and straight channels
                        // bAnswer, cAnswer and dAnswer. The straight values are kept for the
                        // branch tests below, while eAnswer, fAnswer and gAnswer hold the
                        // premultiplied copies.
                        bAnswer = (byte)((activeMessage[nextReason + i] >> 16) & 0xff);
                        cAnswer = (byte)((activeMessage[nextReason + i] >> 8) & 0xff);
                        dAnswer = (byte)(activeMessage[nextReason + i] & 0xff);

                        // Premultiplied alpha
                        eAnswer = (byte)((bAnswer * aAnswer + 0xFF) >> 8);
                        fAnswer = (byte)((cAnswer * aAnswer + 0xFF) >> 8);
                        gAnswer = (byte)((dAnswer * aAnswer + 0xFF) >> 8);


                        // Get the inverted colors, based on the alpha value.
                        byte notA = (byte)(0xff - aAnswer);
                        // notA and notAlpha are the transparent parts of destination and source;
                        // with both pixels opaque they are 0 and the terms they weight drop out.
                        byte notAlpha = (byte)(0xff - hAnswer);


                        // Overlay of the first channel in premultiplied form, scaled by 256 before
                        // the shift. The test compares twice the straight destination channel with
                        // the destination alpha. Below it, 2·S·D plus each colour weighted by the
                        // other's transparency applies; otherwise S(255+Da) + D(255+Sa) − 2SD −
                        // Da·Sa applies. Example with both pixels opaque, source 200 and
                        // destination 50: 100 < 255, so 2*200*50 = 20000, and 20000>>8 = 78.
                        bAnswer =
                            (byte)(
                                ((2 * bAnswer < aAnswer) ? (2 * lAnswer * eAnswer) + (lAnswer * notA) + (eAnswer * notAlpha)
                                    : (lAnswer * (0xff + aAnswer) + eAnswer * (0xff + hAnswer) - 2 * eAnswer * lAnswer - aAnswer * hAnswer + 0xff))

                                >> 8)
                                ;

                        // Example for the other branch with both pixels opaque, source 200 and
                        // destination 200: 400 is not below 255, so 200*510 + 200*510 − 2*200*200
                        // − 255*255 + 255 = 59230, and 59230>>8 = 231, lighter than either input.
                        cAnswer =
                            (byte)(
                                ((2 * cAnswer < aAnswer) ? (2 * mAnswer * fAnswer) + (mAnswer * notA) + (fAnswer * notAlpha)
                                    : (mAnswer * (0xff + aAnswer) + fAnswer * (0xff + hAnswer) - 2 * fAnswer * mAnswer - aAnswer * hAnswer + 0xff))

                                >> 8)
                                ;

                        // Each channel tests its own straight destination value, so one pixel may
                        // take different branches in different channels.
                        dAnswer =
                            (byte)(
                                ((2 * dAnswer < aAnswer) ? (2 * nAnswer * gAnswer) + (nAnswer * notA) + (gAnswer * notAlpha)
                                    : (nAnswer * (0xff + aAnswer) + gAnswer * (0xff + hAnswer) - 2 * gAnswer * nAnswer - aAnswer * hAnswer + 0xff))

                                >> 8)
                                ;

                        // The new alpha is Sa + Da − Sa·Da, written last because the three channel
                        // formulas still read the old aAnswer. Example: 128 over 128 gives 128 +
                        // 128 − ((16384+255)>>8 = 64) = 192, and a source alpha of 255 gives 255
                        // whatever lies below.
                        aAnswer = (byte)(hAnswer + aAnswer - ((hAnswer * aAnswer + 0xFF) >> 8));


                        // A byte shifted left by 24 becomes an int, so alpha of 128 or more sets
                        // the sign bit; the four fields do not overlap, so + acts as |.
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
                // Coverage is indexed from @lock rather than from zero, so the span may start
                // partway into a longer coverage row.
                if (colorAvailable[@lock + i] != 0)
                {
                    // Get the source pixels

                    hAnswer = (byte)((caption >> 24) & 0xff);
                    iAnswer = (byte)((caption >> 16) & 0xff);
                    jAnswer = (byte)((caption >> 8) & 0xff);
                    kAnswer = (byte)(caption & 0xff);

                    // Premultiplied alpha
                    if (colorAvailable[@lock + i] < 0xff)
                        hAnswer = (byte)((hAnswer * colorAvailable[@lock + i] + 0xFF) >> 8);

                    // With coverage non-zero, this is false only when the colour's alpha byte is
                    // 0, and then it is false for every pixel, so the call changes nothing.
                    if (hAnswer != 0)
                    {
                        // Adjust the source pixel
                        lAnswer = (byte)((iAnswer * hAnswer + 0xFF) >> 8);
                        mAnswer = (byte)((jAnswer * hAnswer + 0xFF) >> 8);
                        nAnswer = (byte)((kAnswer * hAnswer + 0xFF) >> 8);

                        // premultiply belowpixel
                        // Get the bytes for Pixel
                        aAnswer = (byte)((activeMessage[nextReason + i] >> 24) & 0xff);
                        bAnswer = (byte)((activeMessage[nextReason + i] >> 16) & 0xff);
                        cAnswer = (byte)((activeMessage[nextReason + i] >> 8) & 0xff);
                        dAnswer = (byte)(activeMessage[nextReason + i] & 0xff);

                        // Premultiplied alpha
                        eAnswer = (byte)((bAnswer * aAnswer + 0xFF) >> 8);
                        fAnswer = (byte)((cAnswer * aAnswer + 0xFF) >> 8);
                        gAnswer = (byte)((dAnswer * aAnswer + 0xFF) >> 8);


                        // Get the inverted colors, based on the alpha value.
                        byte notA = (byte)(0xff - aAnswer);
                        byte notAlpha = (byte)(0xff - hAnswer);


                        bAnswer =
                           (byte)(
                               ((2 * bAnswer < aAnswer) ? (2 * lAnswer * eAnswer) + (lAnswer * notA) + (eAnswer * notAlpha)
                                   : (lAnswer * (0xff + aAnswer) + eAnswer * (0xff + hAnswer) - 2 * eAnswer * lAnswer - aAnswer * hAnswer + 0xff))

                               >> 8)
                               ;

                        cAnswer =
                            (byte)(
                                ((2 * cAnswer < aAnswer) ? (2 * mAnswer * fAnswer) + (mAnswer * notA) + (fAnswer * notAlpha)
                                    : (mAnswer * (0xff + aAnswer) + fAnswer * (0xff + hAnswer) - 2 * fAnswer * mAnswer - aAnswer * hAnswer + 0xff))

                                >> 8)
                                ;

                        dAnswer =
                           (byte)(
                               ((2 * dAnswer < aAnswer) ? (2 * nAnswer * gAnswer) + (nAnswer * notA) + (gAnswer * notAlpha)
                                   : (nAnswer * (0xff + aAnswer) + gAnswer * (0xff + hAnswer) - 2 * gAnswer * nAnswer - aAnswer * hAnswer + 0xff))

                               >> 8)
                               ;

                        aAnswer = (byte)(hAnswer + aAnswer - ((hAnswer * aAnswer + 0xFF) >> 8));


                        // Stored as one packed int; pixels with zero coverage keep their old value
                        // because the loop never reaches this store for them.
                        activeMessage[nextReason + i] = (aAnswer << 24) + (bAnswer << 16) + (cAnswer << 8) + dAnswer;
                    }
                }
                i++;
            }

        }

        /// <summary>
        /// Byte-buffer form of the array overlay. Destination and source hold four bytes per pixel,
        /// bytes 0–2 colour and byte 3 alpha. nextReason and colorAvailable are byte offsets, while
        /// parentReason counts coverage bytes, one per pixel. Pixel i sits at offset + (i &lt;&lt;
        /// 2); with offset 8 and i = 3 that is bytes 20 to 23. Byte 0 takes the place that bits
        /// 16–23 have in the packed overloads.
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
                    // Alpha comes from byte 3 and is scaled by coverage before the colours are
                    // premultiplied, so they use the scaled value.
                    jAnswer = caption[colorAvailable + (i << 2) + 1];
                    kAnswer = caption[colorAvailable + (i << 2) + 2];
                    hAnswer = caption[colorAvailable + (i << 2) + 3];

                    // Premultiplied alpha
                    if (@lock[parentReason + i] < 0xff)
                        hAnswer = (byte)((hAnswer * @lock[parentReason + i] + 0xFF) >> 8);

                    if (hAnswer != 0)
                    {
                        // Adjust the source pixel
                        lAnswer = (byte)((iAnswer * hAnswer + 0xFF) >> 8);
                        mAnswer = (byte)((jAnswer * hAnswer + 0xFF) >> 8);
                        nAnswer = (byte)((kAnswer * hAnswer + 0xFF) >> 8);

                        // premultiply belowpixel
                        // Get the bytes for Pixel
                        bAnswer = activeMessage[nextReason + (i << 2)];
                        // When the destination alpha is 0, eAnswer, fAnswer and gAnswer are 0 and
                        // only the second branch can run; it reduces to (l*255+255)>>8, the
                        // premultiplied source channel itself, e.g. 100 stays 100.
                        cAnswer = activeMessage[nextReason + (i << 2) + 1];
                        dAnswer = activeMessage[nextReason + (i << 2) + 2];
                        aAnswer = activeMessage[nextReason + (i << 2) + 3];

                        // Premultiplied alpha
                        eAnswer = (byte)((bAnswer * aAnswer + 0xFF) >> 8);
                        fAnswer = (byte)((cAnswer * aAnswer + 0xFF) >> 8);
                        gAnswer = (byte)((dAnswer * aAnswer + 0xFF) >> 8);


                        // Get the inverted colors, based on the alpha value.
                        byte notA = (byte)(0xff - aAnswer);
                        byte notAlpha = (byte)(0xff - hAnswer);


                        bAnswer =
                       (byte)(
                           ((2 * bAnswer < aAnswer) ? (2 * lAnswer * eAnswer) + (lAnswer * notA) + (eAnswer * notAlpha)
                               : (lAnswer * (0xff + aAnswer) + eAnswer * (0xff + hAnswer) - 2 * eAnswer * lAnswer - aAnswer * hAnswer + 0xff))

                           >> 8)
                           ;

                        cAnswer =
                         (byte)(
                             ((2 * cAnswer < aAnswer) ? (2 * mAnswer * fAnswer) + (mAnswer * notA) + (fAnswer * notAlpha)
                                 : (mAnswer * (0xff + aAnswer) + fAnswer * (0xff + hAnswer) - 2 * fAnswer * mAnswer - aAnswer * hAnswer + 0xff))

                             >> 8)
                             ;

                        dAnswer =
                            (byte)(
                                ((2 * dAnswer < aAnswer) ? (2 * nAnswer * gAnswer) + (nAnswer * notA) + (gAnswer * notAlpha)
                                    : (nAnswer * (0xff + aAnswer) + gAnswer * (0xff + hAnswer) - 2 * gAnswer * nAnswer - aAnswer * hAnswer + 0xff))

                                >> 8)
                                ;

                        aAnswer = (byte)(hAnswer + aAnswer - ((hAnswer * aAnswer + 0xFF) >> 8));



                        // The bytes are stored in the order they were read; a span with no visible
                        // pixel leaves the buffer unchanged byte for byte.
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
                        hAnswer = (byte)((hAnswer * colorAvailable[@lock + i] + 0xFF) >> 8);

                    // False for every pixel when the colour's alpha byte is 0, so such a call
                    // writes nothing.
                    if (hAnswer != 0)
                    {
                        // Adjust the source pixel
                        lAnswer = (byte)((iAnswer * hAnswer + 0xFF) >> 8);
                        mAnswer = (byte)((jAnswer * hAnswer + 0xFF) >> 8);
                        nAnswer = (byte)((kAnswer * hAnswer + 0xFF) >> 8);

                        // premultiply belowpixel
                        // Get the bytes for Pixel
                        bAnswer = activeMessage[nextReason + (i << 2)];
                        cAnswer = activeMessage[nextReason + (i << 2) + 1];
                        dAnswer = activeMessage[nextReason + (i << 2) + 2];
                        aAnswer = activeMessage[nextReason + (i << 2) + 3];

                        // Premultiplied alpha
                        eAnswer = (byte)((bAnswer * aAnswer + 0xFF) >> 8);
                        fAnswer = (byte)((cAnswer * aAnswer + 0xFF) >> 8);
                        gAnswer = (byte)((dAnswer * aAnswer + 0xFF) >> 8);


                        // Get the inverted colors, based on the alpha value.
                        byte notA = (byte)(0xff - aAnswer);
                        byte notAlpha = (byte)(0xff - hAnswer);


                        bAnswer =
                      (byte)(
                          ((2 * bAnswer < aAnswer) ? (2 * lAnswer * eAnswer) + (lAnswer * notA) + (eAnswer * notAlpha)
                              : (lAnswer * (0xff + aAnswer) + eAnswer * (0xff + hAnswer) - 2 * eAnswer * lAnswer - aAnswer * hAnswer + 0xff))

                          >> 8)
                          ;

                        cAnswer =
                         (byte)(
                             ((2 * cAnswer < aAnswer) ? (2 * mAnswer * fAnswer) + (mAnswer * notA) + (fAnswer * notAlpha)
                                 : (mAnswer * (0xff + aAnswer) + fAnswer * (0xff + hAnswer) - 2 * fAnswer * mAnswer - aAnswer * hAnswer + 0xff))

                             >> 8)
                             ;

                        dAnswer =
                            (byte)(
                                ((2 * dAnswer < aAnswer) ? (2 * nAnswer * gAnswer) + (nAnswer * notA) + (gAnswer * notAlpha)
                                    : (nAnswer * (0xff + aAnswer) + gAnswer * (0xff + hAnswer) - 2 * gAnswer * nAnswer - aAnswer * hAnswer + 0xff))

                                >> 8)
                                ;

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
        /// Overlays four-byte source pixels onto a destination of three bytes per pixel that stores
        /// no alpha. aAnswer is fixed at 255, so the destination counts as opaque, and no alpha
        /// byte is ever written. nextReason counts destination bytes and advances three per pixel,
        /// colorAvailable counts source bytes and advances four, and parentReason counts coverage
        /// bytes.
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

            int i = 0;
            while (i < activeLock)
            {
                if (@lock[parentReason + i] != 0)
                {
                    // Get the source pixels
                    fAnswer = caption[colorAvailable + (i << 2)];
                    gAnswer = caption[colorAvailable + (i << 2) + 1];
                    hAnswer = caption[colorAvailable + (i << 2) + 2];
                    eAnswer = caption[colorAvailable + (i << 2) + 3];
                    // The source colour is premultiplied by its own alpha before coverage is
                    // applied, whereas CleanFunction scales alpha first. Example: colour 200 at
                    // alpha 128 becomes (200*128+255)>>8 = 100.
                    fAnswer = (byte)((fAnswer * eAnswer + 0xFF) >> 8);
                    gAnswer = (byte)((gAnswer * eAnswer + 0xFF) >> 8);
                    hAnswer = (byte)((hAnswer * eAnswer + 0xFF) >> 8);

                    // Premultiplied alpha
                    if (@lock[parentReason + i] < 0xff)
                    {
                        // Here coverage scales all four source bytes, colour as well as alpha,
                        // after the colour has been premultiplied by its alpha above.
                        fAnswer = (byte)((fAnswer * @lock[parentReason + i] + 0xFF) >> 8);
                        gAnswer = (byte)((gAnswer * @lock[parentReason + i] + 0xFF) >> 8);
                        hAnswer = (byte)((hAnswer * @lock[parentReason + i] + 0xFF) >> 8);
                        eAnswer = (byte)((eAnswer * @lock[parentReason + i] + 0xFF) >> 8);
                    }
                    // Coverage alone cannot bring a non-zero alpha to 0, since (e*m+255)>>8 is at
                    // least 1 when both are at least 1; so this skips only pixels whose source
                    // alpha is 0.
                    if (eAnswer != 0)
                    {
                        // Get the bytes for Pixel
                        bAnswer = activeMessage[nextReason + i * 3];
                        // The destination channels are used as read. With alpha fixed at 255,
                        // premultiplying would give the same values, since (b*255+255)>>8 equals
                        // b.
                        cAnswer = activeMessage[nextReason + i * 3 + 1];
                        dAnswer = activeMessage[nextReason + i * 3 + 2];

                        // premultiply overlay

                        // Get the inverted colors, based on the alpha value.
                        byte notBA = (byte)(0xff - aAnswer);
                        // aAnswer never changes from 255, so notBA is always 0 and every term
                        // weighted by it contributes nothing.
                        byte notAlpha = (byte)(0xff - eAnswer);

                        // premultiply screen product value
                        int screenNum = eAnswer * aAnswer;

                        // screenNum is Sa·255, and the branch test becomes 2·D < 255, i.e. D of
                        // 127 or less. Example with an opaque source of premultiplied colour 100
                        // over destination 50: 2*100*50 = 10000, and 10000>>8 = 39. Over
                        // destination 200: 65025 − 2*55*155 + 255 = 48230, and 48230>>8 = 188.
                        bAnswer =
                            (byte)(
                                ((2 * bAnswer < aAnswer) ? 2 * fAnswer * bAnswer + fAnswer * notBA + bAnswer * notAlpha
                                    : screenNum - 2 * (aAnswer - bAnswer) * (eAnswer - fAnswer) + fAnswer * notBA + bAnswer * notAlpha + 0xff)

                                >> 8)
                                ;
                        // The lower branch adds no 255 before the shift, so it rounds down, while
                        // the upper branch adds 255 as the premultiply steps do.
                        cAnswer =
                            (byte)(
                                ((2 * cAnswer < aAnswer) ? 2 * gAnswer * cAnswer + gAnswer * notBA + cAnswer * notAlpha
                                    : screenNum - 2 * (aAnswer - cAnswer) * (eAnswer - gAnswer) + gAnswer * notBA + cAnswer * notAlpha + 0xff)

                                >> 8)
                                ;
                        dAnswer =
                            (byte)(
                                ((2 * dAnswer < aAnswer) ? 2 * hAnswer * dAnswer + hAnswer * notBA + dAnswer * notAlpha
                                    : screenNum - 2 * (aAnswer - dAnswer) * (eAnswer - hAnswer) + hAnswer * notBA + dAnswer * notAlpha + 0xff)

                                >> 8)
                                ;

                        // Only the three colour bytes are written; the blended alpha is never
                        // computed in this layout.
                        activeMessage[nextReason + i * 3] = bAnswer;
                        activeMessage[nextReason + i * 3 + 1] = cAnswer;
                        activeMessage[nextReason + i * 3 + 2] = dAnswer;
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

            int i = 0;
            while (i < activeLock)
            {
                if (colorAvailable[@lock + i] != 0)
                {
                    // Get the source pixels
                    eAnswer = (byte)((caption >> 24) & 0xff);
                    fAnswer = (byte)((caption >> 16) & 0xff);
                    gAnswer = (byte)((caption >> 8) & 0xff);
                    hAnswer = (byte)(caption & 0xff);
                    // The colour is premultiplied anew for each visible pixel, then scaled by that
                    // pixel's coverage; with alpha and coverage both 255, the channels pass
                    // through unchanged.
                    fAnswer = (byte)((fAnswer * eAnswer + 0xFF) >> 8);
                    gAnswer = (byte)((gAnswer * eAnswer + 0xFF) >> 8);
                    hAnswer = (byte)((hAnswer * eAnswer + 0xFF) >> 8);

                    // Premultiplied alpha
                    if (colorAvailable[@lock + i] < 0xff)
                    {
                        fAnswer = (byte)((fAnswer * colorAvailable[@lock + i] + 0xFF) >> 8);
                        gAnswer = (byte)((gAnswer * colorAvailable[@lock + i] + 0xFF) >> 8);
                        hAnswer = (byte)((hAnswer * colorAvailable[@lock + i] + 0xFF) >> 8);
                        eAnswer = (byte)((eAnswer * colorAvailable[@lock + i] + 0xFF) >> 8);
                    }
                    // False on every pixel for a colour whose alpha byte is 0, so such a call
                    // changes nothing.
                    if (eAnswer != 0)
                    {
                        // Get the bytes for Pixel
                        bAnswer = activeMessage[nextReason + i * 3];
                        cAnswer = activeMessage[nextReason + i * 3 + 1];
                        dAnswer = activeMessage[nextReason + i * 3 + 2];

                        // premultiply overlay

                        // Get the inverted colors, based on the alpha value.
                        byte notBA = (byte)(0xff - aAnswer);
                        byte notAlpha = (byte)(0xff - eAnswer);

                        // premultiply screen product value
                        int screenNum = eAnswer * aAnswer;

                        bAnswer =
                         (byte)(
                             ((2 * bAnswer < aAnswer) ? 2 * fAnswer * bAnswer + fAnswer * notBA + bAnswer * notAlpha
                                 : screenNum - 2 * (aAnswer - bAnswer) * (eAnswer - fAnswer) + fAnswer * notBA + bAnswer * notAlpha + 0xff)

                             >> 8)
                             ;
                        cAnswer =
                            (byte)(
                                ((2 * cAnswer < aAnswer) ? 2 * gAnswer * cAnswer + gAnswer * notBA + cAnswer * notAlpha
                                    : screenNum - 2 * (aAnswer - cAnswer) * (eAnswer - gAnswer) + gAnswer * notBA + cAnswer * notAlpha + 0xff)

                                >> 8)
                                ;
                        dAnswer =
                            (byte)(
                                ((2 * dAnswer < aAnswer) ? 2 * hAnswer * dAnswer + hAnswer * notBA + dAnswer * notAlpha
                                    : screenNum - 2 * (aAnswer - dAnswer) * (eAnswer - hAnswer) + hAnswer * notBA + dAnswer * notAlpha + 0xff)

                                >> 8)
                                ;

                        activeMessage[nextReason + i * 3] = bAnswer;
                        activeMessage[nextReason + i * 3 + 1] = cAnswer;
                        activeMessage[nextReason + i * 3 + 2] = dAnswer;
                    }
                }
                i++;
            }
        }

        /// <summary>
        /// Single-channel overlay. The destination holds one byte per pixel and the source two,
        /// value then alpha, read at colorAvailable + (i &lt;&lt; 1). As in CloseView, the
        /// destination counts as opaque through aAnswer = 255 and no alpha is written. nextReason
        /// and parentReason index destination and coverage bytes, one per pixel.
        /// </summary>
        internal override void GenerateActivity(byte[] activeMessage, int nextReason, int activeLock, byte[] caption, int colorAvailable, byte[] @lock, int parentReason)
        {
            byte aAnswer = 0xff;
            byte bAnswer;
            byte cAnswer;
            byte dAnswer;

            int i = 0;
            while (i < activeLock)
            {
                if (@lock[parentReason + i] != 0)
                {
                    // Get the source pixels
                    dAnswer = caption[colorAvailable + (i << 1)];
                    cAnswer = caption[colorAvailable + (i << 1) + 1];
                    // The value is premultiplied before coverage, then coverage scales both bytes.
                    // Example: value 200, alpha 128 and coverage 128 give 200 → 100 →
                    // (100*128+255)>>8 = 50, and alpha 128 → 64.
                    dAnswer = (byte)((dAnswer * cAnswer + 0xFF) >> 8);

                    // Premultiplied alpha
                    if (@lock[parentReason + i] < 0xff)
                    {
                        dAnswer = (byte)((dAnswer * @lock[parentReason + i] + 0xFF) >> 8);
                        cAnswer = (byte)((cAnswer * @lock[parentReason + i] + 0xFF) >> 8);
                    }

                    // With coverage non-zero, the scaled alpha is 0 only for a source alpha of 0.
                    if (cAnswer != 0)
                    {
                        // Get the bytes for Pixel
                        bAnswer = activeMessage[nextReason + i];

                        // premultiply overlay

                        // Get the inverted colors, based on the alpha value.
                        byte notBA = (byte)(0xff - aAnswer);
                        byte notAlpha = (byte)(0xff - cAnswer);

                        // premultiply screen product value
                        int screenNum = cAnswer * aAnswer;

                        // Same overlay as the three-byte form on one channel. Example with source
                        // value 100 at alpha 255 over destination 50: 50*2 < 255, so 2*100*50 =
                        // 10000, and 10000>>8 = 39.
                        bAnswer =
                      (byte)(
                          ((2 * bAnswer < aAnswer) ? 2 * dAnswer * bAnswer + dAnswer * notBA + bAnswer * notAlpha
                              : screenNum - 2 * (aAnswer - bAnswer) * (cAnswer - dAnswer) + dAnswer * notBA + bAnswer * notAlpha + 0xff)

                          >> 8)
                          ;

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

            int i = 0;
            while (i < activeLock)
            {
                if (colorAvailable[@lock + i] != 0)
                {
                    // Get the source pixels
                    cAnswer = (byte)((caption >> 8) & 0xff);
                    dAnswer = (byte)(caption & 0xff);
                    dAnswer = (byte)((dAnswer * cAnswer + 0xFF) >> 8);

                    // Premultiplied alpha
                    if (colorAvailable[@lock + i] < 0xff)
                    {
                        dAnswer = (byte)((dAnswer * colorAvailable[@lock + i] + 0xFF) >> 8);
                        cAnswer = (byte)((cAnswer * colorAvailable[@lock + i] + 0xFF) >> 8);
                    }

                    if (cAnswer != 0)
                    {
                        // Get the bytes for Pixel
                        bAnswer = activeMessage[nextReason + i];

                        // premultiply overlay

                        // Get the inverted colors, based on the alpha value.
                        byte notBA = (byte)(0xff - aAnswer);
                        byte notAlpha = (byte)(0xff - cAnswer);

                        // premultiply screen product value
                        int screenNum = cAnswer * aAnswer;

                        bAnswer =
                      (byte)(
                          ((2 * bAnswer < aAnswer) ? 2 * dAnswer * bAnswer + dAnswer * notBA + bAnswer * notAlpha
                              : screenNum - 2 * (aAnswer - bAnswer) * (cAnswer - dAnswer) + dAnswer * notBA + bAnswer * notAlpha + 0xff)

                          >> 8)
                          ;

                        activeMessage[nextReason + i] = bAnswer;
                    }
                }
                i++;
            }
        }
    }
}
