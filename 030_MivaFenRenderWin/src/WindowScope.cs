/*
 * Composites a run of source pixels onto a destination buffer in place using the premultiplied
 * exclusion blend, weighted per pixel by an 8-bit mask. Each routine skips pixels with mask 0,
 * scales source colour and alpha by the mask when it is below 255, and skips again if the scaled
 * alpha is 0. Otherwise it blends the colour, combines the alphas and writes the pixel back. The
 * four overloads cover packed 32-bit pixels and four-byte pixels, each from a source array or from
 * one solid colour, with the same parameters and unpacking as ContextSerializer's matching
 * overloads. No state is kept between calls.
 */
namespace MivaFen.Render.Win
{
    #region using


    #endregion using

    #region internal class WindowScope

    /// <summary>
    /// Every colour channel is computed as (S*Da + D*Sa - 2*S*D + S*(255-Da) + D*(255-Sa) + 255)
    /// &gt;&gt; 8. The alpha terms cancel, leaving S*(255-D) + D*(255-S). That value is never
    /// negative and at most 65025 for any byte inputs, so the shifted result always fits in a byte.
    /// </summary>
    internal class WindowScope : BitmapManager
    {
        #region public WindowScope()

        public WindowScope()
        {
            // do nothing
        }

        #endregion public WindowScope()

        #region internal override void AllocateTextFile(...)

        /// <summary>
        /// Blends a packed source array into a packed destination. handlerDisposed from
        /// windowCollection supplies pixel i, uriLength from captionEnabled supplies its mask, and
        /// previousMessage from wrapperInitialized is overwritten in place. Alpha sits in bits
        /// 24-31 and colour in bits 16-23, 8-15 and 0-7.
        /// </summary>
        internal override void AllocateTextFile(int[] previousMessage, int wrapperInitialized, int fontCollection, int[] handlerDisposed, int windowCollection, byte[] uriLength, int captionEnabled)
        {
            byte appData, wndBackground, wndForeground, foundClassList, wndHeight, wndIcon, wndStyle, wndTitle;

            for (int objectData = 0; objectData < fontCollection; objectData++)
            {
                if (uriLength[captionEnabled + objectData] != 0)
                {
                    wndForeground = (byte)((handlerDisposed[windowCollection + objectData] >> 24) & 0xff);
                    wndHeight = (byte)((handlerDisposed[windowCollection + objectData] >> 16) & 0xff);
                    wndIcon = (byte)((handlerDisposed[windowCollection + objectData] >> 8) & 0xff);
                    wndStyle = (byte)(handlerDisposed[windowCollection + objectData] & 0xff);

                    // The mask scales like this: (x*m + 255) >> 8, so alpha 200 under mask 128
                    // becomes 100. A mask of 255 would leave x unchanged, so that case is skipped.
                    if (uriLength[captionEnabled + objectData] < 0xFF) // apply to the whole src
                    {
                        wndHeight = (byte)((wndHeight * uriLength[captionEnabled + objectData] + 0xFF) >> 8);
                        wndIcon = (byte)((wndIcon * uriLength[captionEnabled + objectData] + 0xFF) >> 8);
                        wndStyle = (byte)((wndStyle * uriLength[captionEnabled + objectData] + 0xFF) >> 8);
                        wndForeground = (byte)((wndForeground * uriLength[captionEnabled + objectData] + 0xFF) >> 8);
                    }

                    // A non-zero alpha under a non-zero mask never rounds to 0, so this skips only
                    // pixels whose source alpha is 0.
                    if (wndForeground != 0)
                    {
                        appData = (byte)((previousMessage[wrapperInitialized + objectData] >> 24) & 0xff);
                        wndBackground = (byte)((previousMessage[wrapperInitialized + objectData] >> 16) & 0xff);
                        foundClassList = (byte)((previousMessage[wrapperInitialized + objectData] >> 8) & 0xff);
                        wndTitle = (byte)((previousMessage[wrapperInitialized + objectData]) & 0xff);

                        byte oneMinusDstAlpha = (byte)(0xFF - appData);
                        byte oneMinusSpriteForeground = (byte)(0xFF - wndForeground);

                        // With both pixels opaque, S=200 and D=100 give 200*155 + 100*55 = 36500,
                        // plus 255 is 36755, and 36755 >> 8 = 143. Equal values at 255 cancel to
                        // 0, and a source of 0 returns D unchanged.
                        wndBackground = (byte)(((wndHeight * appData) + (wndBackground * wndForeground) - 2 * (wndHeight * wndBackground) + (wndHeight * oneMinusDstAlpha) + (wndBackground * oneMinusSpriteForeground) + 0xFF) >> 8);
                        foundClassList = (byte)(((wndIcon * appData) + (foundClassList * wndForeground) - 2 * (wndIcon * foundClassList) + (wndIcon * oneMinusDstAlpha) + (foundClassList * oneMinusSpriteForeground) + 0xFF) >> 8);
                        wndTitle = (byte)(((wndStyle * appData) + (wndTitle * wndForeground) - 2 * (wndStyle * wndTitle) + (wndStyle * oneMinusDstAlpha) + (wndTitle * oneMinusSpriteForeground) + 0xFF) >> 8);

                        // Alpha combines as Sa + Da - Sa*Da/255, so 128 over 128 gives 192. This
                        // line runs after the colour lines because they still read the old
                        // destination alpha from appData.
                        appData = (byte)((wndForeground + appData) - ((wndForeground * appData + 0xFF) >> 8));

                        // The four parts are each below 256, so the sum packs them without
                        // overlap. An alpha of 128 or more produces a negative int with the
                        // intended bits.
                        previousMessage[wrapperInitialized + objectData] = (appData << 24) + (wndBackground << 16) + (foundClassList << 8) + wndTitle;
                    }
                }
            }
        }

        /// <summary>
        /// Same exclusion blend, but with one solid packed colour as the source for every pixel.
        /// Only the destination and mask indices advance with the loop.
        /// </summary>
        internal override void AllocateTextFile(int[] previousMessage, int wrapperInitialized, int fontCollection, int handlerDisposed, byte[] windowCollection, int uriLength)
        {
            byte appData, wndBackground, wndForeground, foundClassList, wndHeight, wndIcon, wndStyle, wndTitle;

            for (int objectData = 0; objectData < fontCollection; objectData++)
            {
                if (windowCollection[uriLength + objectData] != 0)
                {
                    // The colour is unpacked on each pass because the mask scaling below
                    // overwrites these locals.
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

                        wndBackground = (byte)(((wndHeight * appData) + (wndBackground * wndForeground) - 2 * (wndHeight * wndBackground) + (wndHeight * oneMinusDstAlpha) + (wndBackground * oneMinusSpriteForeground) + 0xFF) >> 8);
                        foundClassList = (byte)(((wndIcon * appData) + (foundClassList * wndForeground) - 2 * (wndIcon * foundClassList) + (wndIcon * oneMinusDstAlpha) + (foundClassList * oneMinusSpriteForeground) + 0xFF) >> 8);
                        wndTitle = (byte)(((wndStyle * appData) + (wndTitle * wndForeground) - 2 * (wndStyle * wndTitle) + (wndStyle * oneMinusDstAlpha) + (wndTitle * oneMinusSpriteForeground) + 0xFF) >> 8);

                        appData = (byte)((wndForeground + appData) - ((wndForeground * appData + 0xFF) >> 8));

                        previousMessage[wrapperInitialized + objectData] = (appData << 24) + (wndBackground << 16) + (foundClassList << 8) + wndTitle;
                    }
                }
            }
        }

        /// <summary>
        /// Four-byte pixels: source and destination pixel i both start at offset + 4*i, the mask
        /// advances one byte per pixel, and byte 3 holds alpha.
        /// </summary>
        internal override void AllocateTextFile(byte[] previousMessage, int wrapperInitialized, int fontCollection, byte[] handlerDisposed, int windowCollection, byte[] uriLength, int captionEnabled)
        {
            byte appData, wndBackground, wndForeground, foundClassList, wndHeight, wndIcon, wndStyle, wndTitle;
            for (int objectData = 0; objectData < fontCollection; objectData++)
            {
                if (uriLength[captionEnabled + objectData] != 0)
                {
                    // Bytes 0, 1 and 2 fill the same locals as bits 16-23, 8-15 and 0-7 of the
                    // packed form, so the blend lines are identical to the packed overloads.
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
                        wndBackground = previousMessage[wrapperInitialized + 4 * objectData];
                        foundClassList = previousMessage[wrapperInitialized + 4 * objectData + 1];
                        wndTitle = previousMessage[wrapperInitialized + 4 * objectData + 2];
                        appData = previousMessage[wrapperInitialized + 4 * objectData + 3];

                        byte oneMinusDstAlpha = (byte)(0xFF - appData);
                        byte oneMinusSpriteForeground = (byte)(0xFF - wndForeground);

                        wndBackground = (byte)(((wndHeight * appData) + (wndBackground * wndForeground) - 2 * (wndHeight * wndBackground) + (wndHeight * oneMinusDstAlpha) + (wndBackground * oneMinusSpriteForeground) + 0xFF) >> 8);
                        foundClassList = (byte)(((wndIcon * appData) + (foundClassList * wndForeground) - 2 * (wndIcon * foundClassList) + (wndIcon * oneMinusDstAlpha) + (foundClassList * oneMinusSpriteForeground) + 0xFF) >> 8);
                        wndTitle = (byte)(((wndStyle * appData) + (wndTitle * wndForeground) - 2 * (wndStyle * wndTitle) + (wndStyle * oneMinusDstAlpha) + (wndTitle * oneMinusSpriteForeground) + 0xFF) >> 8);

                        appData = (byte)((wndForeground + appData) - ((wndForeground * appData + 0xFF) >> 8));

                        // All four bytes are written, with the combined alpha last; skipped pixels
                        // keep their original bytes.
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
        /// the colour pair with bytes 0 to 3 of each destination pixel.
        /// </summary>
        internal override void AllocateTextFile(byte[] previousMessage, int wrapperInitialized, int fontCollection, int handlerDisposed, byte[] windowCollection, int uriLength)
        {
            byte appData, wndBackground, wndForeground, foundClassList, wndHeight, wndIcon, wndStyle, wndTitle;
            for (int objectData = 0; objectData < fontCollection; objectData++)
            {
                if (windowCollection[uriLength + objectData] != 0)
                {
                    // The colour is unpacked again per pixel because the mask step overwrites
                    // these values.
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

                        wndBackground = (byte)(((wndHeight * appData) + (wndBackground * wndForeground) - 2 * (wndHeight * wndBackground) + (wndHeight * oneMinusDstAlpha) + (wndBackground * oneMinusSpriteForeground) + 0xFF) >> 8);
                        foundClassList = (byte)(((wndIcon * appData) + (foundClassList * wndForeground) - 2 * (wndIcon * foundClassList) + (wndIcon * oneMinusDstAlpha) + (foundClassList * oneMinusSpriteForeground) + 0xFF) >> 8);
                        wndTitle = (byte)(((wndStyle * appData) + (wndTitle * wndForeground) - 2 * (wndStyle * wndTitle) + (wndStyle * oneMinusDstAlpha) + (wndTitle * oneMinusSpriteForeground) + 0xFF) >> 8);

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
    }

    #endregion internal class WindowScope
}
