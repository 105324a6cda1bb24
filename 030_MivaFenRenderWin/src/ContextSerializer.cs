/*
 * Composites a run of source pixels onto a destination buffer in place using the premultiplied
 * darken blend, weighted per pixel by an 8-bit mask. Each routine walks fontCollection pixels and
 * skips any pixel whose mask byte is 0. When the mask is below 255 it scales every source channel
 * by the mask, and it skips the pixel again if the scaled source alpha is 0. Otherwise it
 * overwrites the destination pixel with the blend. The overloads differ only in layout: packed
 * 32-bit ints, 4-byte pixels, 3-byte pixels treated as opaque, or 1-byte grey pixels, each fed
 * either from a source array or from one solid colour. The class keeps no fields, so calls do not
 * depend on one another.
 */
namespace MivaFen.Render.Win
{
    #region using

    using System;

    #endregion using

    #region class ContextSerializer

    /// <summary>
    /// Supplies the darken versions of the BitmapManager span routines. Every colour channel is
    /// computed as (min(S*Da, D*Sa) + S*(255-Da) + D*(255-Sa) + 255) &gt;&gt; 8, where S and D are
    /// the source and destination channel and Sa and Da are their alphas. When colour values do not
    /// exceed their alpha, as in premultiplied data, the sum stays at or below 65280, so the
    /// shifted result fits in a byte.
    /// </summary>
    class ContextSerializer : BitmapManager
    {
        #region public ContextSerializer()

        public ContextSerializer()
        {
            // do nothing
        }

        #endregion public ContextSerializer()

        #region internal override void AllocateTextFile(...)

        /// <summary>
        /// Blends fontCollection packed pixels from handlerDisposed, starting at index
        /// windowCollection, into previousMessage starting at wrapperInitialized, using mask bytes
        /// from uriLength starting at captionEnabled. A count of zero or less does nothing. All
        /// three ranges must hold fontCollection entries past their offsets. Otherwise an array
        /// access throws IndexOutOfRangeException partway through, and the pixels before it are
        /// already written.
        /// </summary>
        internal override void AllocateTextFile(int[] previousMessage, int wrapperInitialized, int fontCollection, int[] handlerDisposed, int windowCollection, byte[] uriLength, int captionEnabled)
        {
            byte appData, wndBackground, wndForeground, foundClassList, wndHeight, wndIcon, wndStyle, wndTitle;

            for (int objectData = 0; objectData < fontCollection; objectData++)
            {
                // A mask of 0 means no coverage, so the destination pixel stays exactly as it was
                // and the source is not read.
                if (uriLength[captionEnabled + objectData] != 0)
                {
                    // In the packed layout, alpha sits in bits 24-31 and the three colour channels
                    // in bits 16-23, 8-15 and 0-7. The destination is unpacked the same way below,
                    // so channels pair up by bit position.
                    wndForeground = (byte)((handlerDisposed[windowCollection + objectData] >> 24) & 0xff);
                    wndHeight = (byte)((handlerDisposed[windowCollection + objectData] >> 16) & 0xff);
                    wndIcon = (byte)((handlerDisposed[windowCollection + objectData] >> 8) & 0xff);
                    wndStyle = (byte)(handlerDisposed[windowCollection + objectData] & 0xff);

                    // A partial mask scales alpha and colour alike, which keeps colour no larger
                    // than alpha. (x*m + 255) >> 8 approximates x*m/255: alpha 200 with mask 128
                    // gives (25600 + 255) >> 8 = 100. A mask of 255 would return x unchanged, so
                    // that case skips the multiply.
                    if (uriLength[captionEnabled + objectData] < 0xFF) // apply to the whole src
                    {
                        wndHeight = (byte)((wndHeight * uriLength[captionEnabled + objectData] + 0xFF) >> 8);
                        wndIcon = (byte)((wndIcon * uriLength[captionEnabled + objectData] + 0xFF) >> 8);
                        wndStyle = (byte)((wndStyle * uriLength[captionEnabled + objectData] + 0xFF) >> 8);
                        wndForeground = (byte)((wndForeground * uriLength[captionEnabled + objectData] + 0xFF) >> 8);
                    }

                    // Because of the +255 in the scaling, a non-zero alpha times a non-zero mask
                    // never rounds to 0. So this test only skips pixels whose source alpha was
                    // already 0.
                    if (wndForeground != 0)
                    {
                        // The destination is read only after the source is known to contribute, so
                        // fully masked or transparent pixels cost no destination access.
                        appData = (byte)((previousMessage[wrapperInitialized + objectData] >> 24) & 0xff);
                        wndBackground = (byte)((previousMessage[wrapperInitialized + objectData] >> 16) & 0xff);
                        foundClassList = (byte)((previousMessage[wrapperInitialized + objectData] >> 8) & 0xff);
                        wndTitle = (byte)((previousMessage[wrapperInitialized + objectData]) & 0xff);

                        // These complements feed the S*(255-Da) and D*(255-Sa) terms. Where the
                        // destination is transparent the source shows through, and where the
                        // source is transparent the destination keeps its value.
                        byte oneMinusDstAlpha = (byte)(0xFF - appData);
                        byte oneMinusSpriteForeground = (byte)(0xFF - wndForeground);

                        // With both pixels opaque, S=200 and D=100 give min(51000, 25500) + 0 + 0
                        // + 255 = 25755, and 25755 >> 8 = 100, the darker of the two. The next two
                        // lines repeat this for the other channels with their own values.
                        wndBackground = (byte)(((Math.Min(wndHeight * appData, wndBackground * wndForeground) + (wndHeight * oneMinusDstAlpha) + (wndBackground * oneMinusSpriteForeground) + 0xFF) >> 8));
                        foundClassList = (byte)(((Math.Min(wndIcon * appData, foundClassList * wndForeground) + (wndIcon * oneMinusDstAlpha) + (foundClassList * oneMinusSpriteForeground) + 0xFF) >> 8));
                        wndTitle = (byte)(((Math.Min(wndStyle * appData, wndTitle * wndForeground) + (wndStyle * oneMinusDstAlpha) + (wndTitle * oneMinusSpriteForeground) + 0xFF) >> 8));

                        // Result alpha is Sa + Da - Sa*Da/255 with the same rounding: 128 over 128
                        // gives 256 - ((16384 + 255) >> 8) = 256 - 64 = 192, and an opaque
                        // destination stays 255. This line must come after the colour lines,
                        // because they still read the old destination alpha from appData.
                        appData = (byte)((wndForeground + appData) - ((wndForeground * appData + 0xFF) >> 8));

                        // Each part is below 256, so adding the shifted bytes gives the same bits
                        // as OR-ing them. An alpha of 128 or more lands in the sign bit and yields
                        // a negative int whose bit pattern the unpacking reads back correctly.
                        previousMessage[wrapperInitialized + objectData] = (appData << 24) + (wndBackground << 16) + (foundClassList << 8) + wndTitle;
                    }
                }
            }
        }

        /// <summary>
        /// Same blend, but with one solid packed colour, handlerDisposed, as the source for every
        /// pixel. Only the destination previousMessage (from wrapperInitialized) and the mask
        /// windowCollection (from uriLength) advance with the loop.
        /// </summary>
        internal override void AllocateTextFile(int[] previousMessage, int wrapperInitialized, int fontCollection, int handlerDisposed, byte[] windowCollection, int uriLength)
        {
            byte appData, wndBackground, wndForeground, foundClassList, wndHeight, wndIcon, wndStyle, wndTitle;

            for (int objectData = 0; objectData < fontCollection; objectData++)
            {
                if (windowCollection[uriLength + objectData] != 0)
                {
                    // The colour is unpacked again for every pixel because the mask step below
                    // overwrites these locals, and each pixel must start from the unscaled colour.
                    wndForeground = (byte)((handlerDisposed >> 24) & 0xff);
                    wndHeight = (byte)((handlerDisposed >> 16) & 0xff);
                    wndIcon = (byte)((handlerDisposed >> 8) & 0xff);
                    wndStyle = (byte)(handlerDisposed & 0xff);

                    if (windowCollection[uriLength + objectData] < 0xFF) // apply to the whole src
                    {
                        wndHeight = (byte)((wndHeight * windowCollection[uriLength + objectData] + 0xFF) >> 8);
                        wndIcon = (byte)((wndIcon * windowCollection[uriLength + objectData] + 0xFF) >> 8);
                        wndStyle = (byte)((wndStyle * windowCollection[uriLength + objectData] + 0xFF) >> 8);
                        wndForeground = (byte)((wndForeground * windowCollection[uriLength + objectData] + 0xFF) >> 8);
                    }

                    if (wndForeground != 0)
                    {
                        appData = (byte)((previousMessage[wrapperInitialized + objectData] >> 24) & 0xff);
                        wndBackground = (byte)((previousMessage[wrapperInitialized + objectData] >> 16) & 0xff);
                        foundClassList = (byte)((previousMessage[wrapperInitialized + objectData] >> 8) & 0xff);
                        wndTitle = (byte)((previousMessage[wrapperInitialized + objectData]) & 0xff);

                        byte oneMinusDstAlpha = (byte)(0xFF - appData);
                        byte oneMinusSpriteForeground = (byte)(0xFF - wndForeground);

                        // Same darken arithmetic as the array-source overload, with the same
                        // byte-range rule for premultiplied input.
                        wndBackground = (byte)(((Math.Min(wndHeight * appData, wndBackground * wndForeground) + (wndHeight * oneMinusDstAlpha) + (wndBackground * oneMinusSpriteForeground) + 0xFF) >> 8));
                        foundClassList = (byte)(((Math.Min(wndIcon * appData, foundClassList * wndForeground) + (wndIcon * oneMinusDstAlpha) + (foundClassList * oneMinusSpriteForeground) + 0xFF) >> 8));
                        wndTitle = (byte)(((Math.Min(wndStyle * appData, wndTitle * wndForeground) + (wndStyle * oneMinusDstAlpha) + (wndTitle * oneMinusSpriteForeground) + 0xFF) >> 8));

                        appData = (byte)((wndForeground + appData) - ((wndForeground * appData + 0xFF) >> 8));

                        previousMessage[wrapperInitialized + objectData] = (appData << 24) + (wndBackground << 16) + (foundClassList << 8) + wndTitle;
                    }
                }
            }
        }

        /// <summary>
        /// In this byte-buffer form every pixel takes four consecutive bytes, so pixel i starts at
        /// offset + 4*i in both source and destination. The mask still advances one byte per pixel,
        /// and the fourth byte of each pixel is its alpha.
        /// </summary>
        internal override void AllocateTextFile(byte[] previousMessage, int wrapperInitialized, int fontCollection, byte[] handlerDisposed, int windowCollection, byte[] uriLength, int captionEnabled)
        {
            byte appData, wndBackground, wndForeground, foundClassList, wndHeight, wndIcon, wndStyle, wndTitle;
            for (int objectData = 0; objectData < fontCollection; objectData++)
            {
                if (uriLength[captionEnabled + objectData] != 0)
                {
                    // The first three bytes fill the same locals as bits 16-23, 8-15 and 0-7 of
                    // the packed form, so the blend lines are identical across layouts.
                    wndHeight = handlerDisposed[windowCollection + 4 * objectData];
                    wndIcon = handlerDisposed[windowCollection + 4 * objectData + 1];
                    wndStyle = handlerDisposed[windowCollection + 4 * objectData + 2];
                    wndForeground = handlerDisposed[windowCollection + 4 * objectData + 3];

                    if (uriLength[captionEnabled + objectData] < 0xFF) // apply to the whole src
                    {
                        wndHeight = (byte)((wndHeight * uriLength[captionEnabled + objectData] + 0xFF) >> 8);
                        wndIcon = (byte)((wndIcon * uriLength[captionEnabled + objectData] + 0xFF) >> 8);
                        wndStyle = (byte)((wndStyle * uriLength[captionEnabled + objectData] + 0xFF) >> 8);
                        wndForeground = (byte)((wndForeground * uriLength[captionEnabled + objectData] + 0xFF) >> 8);
                    }

                    if (wndForeground != 0)
                    {
                        // The destination is read in the same byte order as the source, so byte k
                        // of one is always combined with byte k of the other.
                        wndBackground = previousMessage[wrapperInitialized + 4 * objectData];
                        foundClassList = previousMessage[wrapperInitialized + 4 * objectData + 1];
                        wndTitle = previousMessage[wrapperInitialized + 4 * objectData + 2];
                        appData = previousMessage[wrapperInitialized + 4 * objectData + 3];

                        byte oneMinusDstAlpha = (byte)(0xFF - appData);
                        byte oneMinusSpriteForeground = (byte)(0xFF - wndForeground);

                        wndBackground = (byte)(((Math.Min(wndHeight * appData, wndBackground * wndForeground) + (wndHeight * oneMinusDstAlpha) + (wndBackground * oneMinusSpriteForeground) + 0xFF) >> 8));
                        foundClassList = (byte)(((Math.Min(wndIcon * appData, foundClassList * wndForeground) + (wndIcon * oneMinusDstAlpha) + (foundClassList * oneMinusSpriteForeground) + 0xFF) >> 8));
                        wndTitle = (byte)(((Math.Min(wndStyle * appData, wndTitle * wndForeground) + (wndStyle * oneMinusDstAlpha) + (wndTitle * oneMinusSpriteForeground) + 0xFF) >> 8));

                        appData = (byte)((wndForeground + appData) - ((wndForeground * appData + 0xFF) >> 8));

                        // All four bytes are written back, including the combined alpha; pixels
                        // skipped above keep their original bytes.
                        previousMessage[wrapperInitialized + 4 * objectData] = wndBackground;
                        previousMessage[wrapperInitialized + 4 * objectData + 1] = foundClassList;
                        previousMessage[wrapperInitialized + 4 * objectData + 2] = wndTitle;
                        previousMessage[wrapperInitialized + 4 * objectData + 3] = appData;
                    }
                }
            }
        }

        /// <summary>
        /// Blends a solid packed colour into four-byte pixels. Bits 16-23, 8-15, 0-7 and 24-31 of
        /// the colour meet bytes 0, 1, 2 and 3 of each destination pixel.
        /// </summary>
        internal override void AllocateTextFile(byte[] previousMessage, int wrapperInitialized, int fontCollection, int handlerDisposed, byte[] windowCollection, int uriLength)
        {
            byte appData, wndBackground, wndForeground, foundClassList, wndHeight, wndIcon, wndStyle, wndTitle;
            for (int objectData = 0; objectData < fontCollection; objectData++)
            {
                if (windowCollection[uriLength + objectData] != 0)
                {
                    // The colour is unpacked per pixel for the same reason as in the packed
                    // solid-colour overload: the mask scaling overwrites these values.
                    wndForeground = (byte)((handlerDisposed >> 24) & 0xff);
                    wndHeight = (byte)((handlerDisposed >> 16) & 0xff);
                    wndIcon = (byte)((handlerDisposed >> 8) & 0xff);
                    wndStyle = (byte)(handlerDisposed & 0xff);

                    if (windowCollection[uriLength + objectData] < 0xFF) // apply to the whole src
                    {
                        wndHeight = (byte)((wndHeight * windowCollection[uriLength + objectData] + 0xFF) >> 8);
                        wndIcon = (byte)((wndIcon * windowCollection[uriLength + objectData] + 0xFF) >> 8);
                        wndStyle = (byte)((wndStyle * windowCollection[uriLength + objectData] + 0xFF) >> 8);
                        wndForeground = (byte)((wndForeground * windowCollection[uriLength + objectData] + 0xFF) >> 8);
                    }

                    if (wndForeground != 0)
                    {
                        wndBackground = previousMessage[wrapperInitialized + 4 * objectData];
                        foundClassList = previousMessage[wrapperInitialized + 4 * objectData + 1];
                        wndTitle = previousMessage[wrapperInitialized + 4 * objectData + 2];
                        appData = previousMessage[wrapperInitialized + 4 * objectData + 3];

                        byte oneMinusDstAlpha = (byte)(0xFF - appData);
                        byte oneMinusSpriteForeground = (byte)(0xFF - wndForeground);

                        wndBackground = (byte)(((Math.Min(wndHeight * appData, wndBackground * wndForeground) + (wndHeight * oneMinusDstAlpha) + (wndBackground * oneMinusSpriteForeground) + 0xFF) >> 8));
                        foundClassList = (byte)(((Math.Min(wndIcon * appData, foundClassList * wndForeground) + (wndIcon * oneMinusDstAlpha) + (foundClassList * oneMinusSpriteForeground) + 0xFF) >> 8));
                        wndTitle = (byte)(((Math.Min(wndStyle * appData, wndTitle * wndForeground) + (wndStyle * oneMinusDstAlpha) + (wndTitle * oneMinusSpriteForeground) + 0xFF) >> 8));

                        appData = (byte)((wndForeground + appData) - ((wndForeground * appData + 0xFF) >> 8));

                        previousMessage[wrapperInitialized + 4 * objectData] = wndBackground;
                        previousMessage[wrapperInitialized + 4 * objectData + 1] = foundClassList;
                        previousMessage[wrapperInitialized + 4 * objectData + 2] = wndTitle;
                        previousMessage[wrapperInitialized + 4 * objectData + 3] = appData;
                    }
                }
            }
        }

        #endregion internal override void AllocateTextFile(...)

        #region internal override void CopyEmulator(...)

        /// <summary>
        /// Blends four-byte source pixels into a destination of three bytes per pixel with no alpha
        /// byte. The destination is treated as fully opaque, so only colour is updated.
        /// </summary>
        internal override void CopyEmulator(byte[] previousMessage, int wrapperInitialized, int fontCollection, byte[] handlerDisposed, int windowCollection, byte[] uriLength, int captionEnabled)
        {
            byte appData, wndBackground, wndForeground, foundClassList, wndHeight, wndIcon, wndStyle, wndTitle;
            for (int objectData = 0; objectData < fontCollection; objectData++)
            {
                if (uriLength[captionEnabled + objectData] != 0)
                {
                    wndHeight = handlerDisposed[windowCollection + 4 * objectData];
                    wndIcon = handlerDisposed[windowCollection + 4 * objectData + 1];
                    wndStyle = handlerDisposed[windowCollection + 4 * objectData + 2];
                    wndForeground = handlerDisposed[windowCollection + 4 * objectData + 3];

                    if (uriLength[captionEnabled + objectData] < 0xFF) // apply to the whole src
                    {
                        wndHeight = (byte)((wndHeight * uriLength[captionEnabled + objectData] + 0xFF) >> 8);
                        wndIcon = (byte)((wndIcon * uriLength[captionEnabled + objectData] + 0xFF) >> 8);
                        wndStyle = (byte)((wndStyle * uriLength[captionEnabled + objectData] + 0xFF) >> 8);
                        wndForeground = (byte)((wndForeground * uriLength[captionEnabled + objectData] + 0xFF) >> 8);
                    }

                    if (wndForeground != 0)
                    {
                        // Destination pixel i starts at wrapperInitialized + 3*i, while the source
                        // keeps its stride of four.
                        wndBackground = previousMessage[wrapperInitialized + 3 * objectData];
                        foundClassList = previousMessage[wrapperInitialized + 3 * objectData + 1];
                        wndTitle = previousMessage[wrapperInitialized + 3 * objectData + 2];
                        // Fixing the destination alpha at 255 makes oneMinusDstAlpha 0 and removes
                        // the S*(255-Da) term, leaving (min(S*255, D*Sa) + D*(255-Sa) + 255) >> 8.
                        // For example, S=100, Sa=128, D=200 gives min(25500, 25600) + 25400 + 255
                        // = 51155, and 51155 >> 8 = 199.
                        appData = 0xFF;

                        byte oneMinusDstAlpha = (byte)(0xFF - appData);
                        byte oneMinusSpriteForeground = (byte)(0xFF - wndForeground);

                        wndBackground = (byte)(((Math.Min(wndHeight * appData, wndBackground * wndForeground) + (wndHeight * oneMinusDstAlpha) + (wndBackground * oneMinusSpriteForeground) + 0xFF) >> 8));
                        foundClassList = (byte)(((Math.Min(wndIcon * appData, foundClassList * wndForeground) + (wndIcon * oneMinusDstAlpha) + (foundClassList * oneMinusSpriteForeground) + 0xFF) >> 8));
                        wndTitle = (byte)(((Math.Min(wndStyle * appData, wndTitle * wndForeground) + (wndStyle * oneMinusDstAlpha) + (wndTitle * oneMinusSpriteForeground) + 0xFF) >> 8));

                        // Only the three colour bytes are stored; with no destination alpha byte,
                        // the combined alpha is never computed.
                        previousMessage[wrapperInitialized + 3 * objectData] = wndBackground;
                        previousMessage[wrapperInitialized + 3 * objectData + 1] = foundClassList;
                        previousMessage[wrapperInitialized + 3 * objectData + 2] = wndTitle;
                    }
                }
            }
        }

        /// <summary>
        /// Blends a solid packed colour into three-byte opaque pixels. The colour's bits 24-31
        /// serve only as Sa, in the mask scaling and in the blend.
        /// </summary>
        internal override void CopyEmulator(byte[] previousMessage, int wrapperInitialized, int fontCollection, int handlerDisposed, byte[] windowCollection, int uriLength)
        {
            byte appData, wndBackground, wndForeground, foundClassList, wndHeight, wndIcon, wndStyle, wndTitle;
            for (int objectData = 0; objectData < fontCollection; objectData++)
            {
                if (windowCollection[uriLength + objectData] != 0)
                {
                    wndForeground = (byte)((handlerDisposed >> 24) & 0xff);
                    wndHeight = (byte)((handlerDisposed >> 16) & 0xff);
                    wndIcon = (byte)((handlerDisposed >> 8) & 0xff);
                    wndStyle = (byte)(handlerDisposed & 0xff);

                    if (windowCollection[uriLength + objectData] < 0xFF) // apply to the whole src
                    {
                        wndHeight = (byte)((wndHeight * windowCollection[uriLength + objectData] + 0xFF) >> 8);
                        wndIcon = (byte)((wndIcon * windowCollection[uriLength + objectData] + 0xFF) >> 8);
                        wndStyle = (byte)((wndStyle * windowCollection[uriLength + objectData] + 0xFF) >> 8);
                        wndForeground = (byte)((wndForeground * windowCollection[uriLength + objectData] + 0xFF) >> 8);
                    }

                    if (wndForeground != 0)
                    {
                        wndBackground = previousMessage[wrapperInitialized + 3 * objectData];
                        foundClassList = previousMessage[wrapperInitialized + 3 * objectData + 1];
                        wndTitle = previousMessage[wrapperInitialized + 3 * objectData + 2];
                        appData = 0xFF;

                        byte oneMinusDstAlpha = (byte)(0xFF - appData);
                        byte oneMinusSpriteForeground = (byte)(0xFF - wndForeground);

                        wndBackground = (byte)(((Math.Min(wndHeight * appData, wndBackground * wndForeground) + (wndHeight * oneMinusDstAlpha) + (wndBackground * oneMinusSpriteForeground) + 0xFF) >> 8));
                        foundClassList = (byte)(((Math.Min(wndIcon * appData, foundClassList * wndForeground) + (wndIcon * oneMinusDstAlpha) + (foundClassList * oneMinusSpriteForeground) + 0xFF) >> 8));
                        wndTitle = (byte)(((Math.Min(wndStyle * appData, wndTitle * wndForeground) + (wndStyle * oneMinusDstAlpha) + (wndTitle * oneMinusSpriteForeground) + 0xFF) >> 8));

                        previousMessage[wrapperInitialized + 3 * objectData] = wndBackground;
                        previousMessage[wrapperInitialized + 3 * objectData + 1] = foundClassList;
                        previousMessage[wrapperInitialized + 3 * objectData + 2] = wndTitle;
                    }
                }
            }
        }

        #endregion internal override void CopyEmulator(...)

        #region internal override void RebuildEmulator(...)

        /// <summary>
        /// Grey variant. The source has two bytes per pixel, a grey value followed by its alpha,
        /// and the destination has one grey byte per pixel with an implied alpha of 255.
        /// </summary>
        internal override void RebuildEmulator(byte[] previousMessage, int wrapperInitialized, int fontCollection, byte[] handlerDisposed, int windowCollection, byte[] uriLength, int captionEnabled)
        {
            // This is set once outside the loop because the destination carries no alpha, so it is
            // 255 for every pixel.
            byte appData = 0xFF;
            byte wndBackground, wndForeground, wndHeight;
            for (int objectData = 0; objectData < fontCollection; objectData++)
            {
                if (uriLength[captionEnabled + objectData] != 0)
                {
                    // Source pixel i starts at windowCollection + 2*i, while the destination and
                    // the mask advance one byte per pixel.
                    wndHeight = handlerDisposed[windowCollection + 2 * objectData];
                    wndForeground = handlerDisposed[windowCollection + 2 * objectData + 1];
                    // The grey value and the source alpha are both scaled by the mask here.
                    // Because the destination is opaque, the grey enters the result only through
                    // min(Sg*255, Dg*Sa).
                    if (uriLength[captionEnabled + objectData] < 0xFF) // apply to the whole src
                    {
                        wndHeight = (byte)((wndHeight * uriLength[captionEnabled + objectData] + 0xFF) >> 8);
                        wndForeground = (byte)((wndForeground * uriLength[captionEnabled + objectData] + 0xFF) >> 8);
                    }
                    if (wndForeground != 0)
                    {
                        wndBackground = previousMessage[wrapperInitialized + objectData];
                        byte oneMinusDstAlpha = (byte)(0xFF - appData);
                        byte oneMinusSpriteForeground = (byte)(0xFF - wndForeground);
                        // With an opaque source, S=50, Sa=255 and D=180 give min(12750, 45900) + 0
                        // + 0 + 255 = 13005, and 13005 >> 8 = 50, the darker grey.
                        wndBackground = (byte)(((Math.Min(wndHeight * appData, wndBackground * wndForeground) + (wndHeight * oneMinusDstAlpha) + (wndBackground * oneMinusSpriteForeground) + 0xFF) >> 8));
                        previousMessage[wrapperInitialized + objectData] = wndBackground;
                    }
                }
            }
        }

        /// <summary>
        /// Solid grey form: bits 8-15 of handlerDisposed hold the alpha and bits 0-7 the grey
        /// value. Higher bits are never read.
        /// </summary>
        internal override void RebuildEmulator(byte[] previousMessage, int wrapperInitialized, int fontCollection, int handlerDisposed, byte[] windowCollection, int uriLength)
        {
            byte appData = 0xFF;
            byte wndBackground, wndForeground, wndHeight;
            for (int objectData = 0; objectData < fontCollection; objectData++)
            {
                if (windowCollection[uriLength + objectData] != 0)
                {
                    wndForeground = (byte)((handlerDisposed >> 8) & 0xff);
                    wndHeight = (byte)(handlerDisposed & 0xff);
                    if (windowCollection[uriLength + objectData] < 0xFF) // apply to the whole src
                    {
                        wndHeight = (byte)((wndHeight * windowCollection[uriLength + objectData] + 0xFF) >> 8);
                        wndForeground = (byte)((wndForeground * windowCollection[uriLength + objectData] + 0xFF) >> 8);
                    }
                    if (wndForeground != 0)
                    {
                        wndBackground = previousMessage[wrapperInitialized + objectData];
                        byte oneMinusDstAlpha = (byte)(0xFF - appData);
                        byte oneMinusSpriteForeground = (byte)(0xFF - wndForeground);
                        wndBackground = (byte)(((Math.Min(wndHeight * appData, wndBackground * wndForeground) + (wndHeight * oneMinusDstAlpha) + (wndBackground * oneMinusSpriteForeground) + 0xFF) >> 8));
                        previousMessage[wrapperInitialized + objectData] = wndBackground;
                    }
                }
            }
        }

        #endregion internal override void RebuildEmulator(...)
    }

    #endregion class ContextSerializer
}
