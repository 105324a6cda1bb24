/*
 * Blends runs of pixels into a destination buffer in place, one pixel per loop step, and weights
 * each pixel by a coverage byte read from a separate mask array. StreamTree declares ten overloads
 * that throw NotSupportedException by default, except one ClearPath overload that does nothing.
 * MethodProvider overrides all ten with alpha-over blending, and StreamQueue overrides the four
 * DetachFunction overloads with a different channel blend. Every method takes the destination
 * array and its start offset, then a pixel count, then either a source array with its offset or
 * one packed int color, then the mask array and its offset. Offsets are element indices, so byte
 * buffers advance 4, 3, 2 or 1 bytes per pixel depending on the overload, while the mask always
 * advances one byte per pixel.
 */
namespace MivaFen.Render.Win
{
    /// <summary>
    /// Source-over compositing for straight, non-premultiplied color. Where the destination is not
    /// fully opaque, its new alpha becomes a + f - a*f and the color weight f is divided by that
    /// alpha, so a fully transparent destination takes the source color outright.
    /// </summary>
    internal class MethodProvider : StreamTree
    {
        #region Constructors

        public MethodProvider()
        {
        }

        #endregion

        #region Methods
        /// <summary>
        /// Blends packed ARGB source pixels (alpha in bits 24-31) into packed ARGB destination
        /// pixels after scaling the source alpha by the mask byte. Pixels whose scaled alpha is 0
        /// are left untouched, and pixels at 255 are overwritten with the source value.
        /// </summary>
        internal override void DetachFunction(int[] valuesCount, int handlerCollection, int userDataLength, int[] keywordsID, int lastCaption, byte[] lineAvailable, int nextMessage)
        {
            byte a1, r1, g1, b1;
            byte a2, r2, g2, b2;

            double blendFactor, blendFactor2;

            for (int i = 0; i < userDataLength; i++)
            {
                // (alpha*mask + 255) >> 8 approximates alpha*mask/255: 255 and 255 give 255, and
                // 255 and 128 give 128. Any two nonzero bytes give at least 1, so 0 arises only
                // from a zero alpha or a zero mask. The & 255 after >> 24 drops the sign bits that
                // the arithmetic shift brings in when alpha is 128 or more.
                a2 = (byte)((((keywordsID[lastCaption + i] >> 24) & 255) * lineAvailable[nextMessage + i] + 255) >> 8);
                if (a2 != 0)
                {
                    // Reaching 255 needs both the source alpha and the mask at 255, so the copied
                    // source value is itself fully opaque.
                    if (a2 == 255)
                    {
                        valuesCount[handlerCollection + i] = keywordsID[lastCaption + i];
                    }
                    else
                    {
                        r2 = (byte)((keywordsID[lastCaption + i] >> 16) & 255);
                        g2 = (byte)((keywordsID[lastCaption + i] >> 8) & 255);
                        b2 = (byte)((keywordsID[lastCaption + i]) & 255);

                        a1 = (byte)((valuesCount[handlerCollection + i] >> 24) & 255);
                        r1 = (byte)((valuesCount[handlerCollection + i] >> 16) & 255);
                        g1 = (byte)((valuesCount[handlerCollection + i] >> 8) & 255);
                        b1 = (byte)((valuesCount[handlerCollection + i]) & 255);

                        blendFactor = a2 / 255.0;

                        // An opaque destination keeps alpha 255 and the plain weight. Otherwise
                        // alpha becomes a + f - a*f and the weight is renormalized. Example:
                        // destination alpha 0 and f = 0.5 give factor 0.5 and a1 = 127 after
                        // truncation. The weight then becomes 1.0, so the source color replaces
                        // the destination. The divide never hits zero, because f is above 0 on
                        // this path.
                        if (a1 != 255)
                        {
                            double factor = a1 / 255.0;

                            factor = factor + blendFactor - factor * blendFactor;

                            a1 = (byte)(factor * 255.0);
                            blendFactor /= factor;
                        }

                        // The byte casts below truncate toward zero, so a mix that lands at 99.9
                        // stores 99.
                        blendFactor2 = 1 - blendFactor;

                        b1 = (byte)(b1 * blendFactor2 + b2 * blendFactor);
                        g1 = (byte)(g1 * blendFactor2 + g2 * blendFactor);
                        r1 = (byte)(r1 * blendFactor2 + r2 * blendFactor);

                        // Shifting an alpha of 128 or more left by 24 gives a negative int, but
                        // the bit pattern is still the ARGB word that the masked reads above take
                        // apart.
                        valuesCount[handlerCollection + i] = (a1 << 24) + (r1 << 16) + (g1 << 8) + b1;
                    }
                }
            }
        }

        /// <summary>
        /// Same blend as the array overload, but every pixel uses one packed ARGB color. Its
        /// channels are unpacked once before the loop, and only its alpha is scaled per pixel by
        /// the mask.
        /// </summary>
        internal override void DetachFunction(int[] valuesCount, int handlerCollection, int userDataLength, int keywordsID, byte[] lastCaption, int lineAvailable)
        {
            byte a, b, c, d;
            byte a2 = (byte)((keywordsID >> 24) & 255);
            byte a1;
            byte r2 = (byte)((keywordsID >> 16) & 255);
            byte g2 = (byte)((keywordsID >> 8) & 255);
            byte b2 = (byte)((keywordsID) & 255);

            double blendFactor, blendFactor2;

            for (int i = 0; i < userDataLength; i++)
            {
                // Unlike the array overloads, this one does not test the mask for zero first: a
                // zero mask yields a1 = 0 through this scaling, and the pixel is skipped.
                a1 = (byte)((a2 * lastCaption[lineAvailable + i] + 255) >> 8);

                if (a1 != 0)
                {
                    if (a1 == 255)
                    {
                        // Stores the whole packed color. This is reached only when both its alpha
                        // and the mask byte are 255.
                        valuesCount[handlerCollection + i] = keywordsID;
                    }
                    else
                    {
                        // Here a, b, c and d hold the destination's alpha, red, green and blue, in
                        // that order.
                        a = (byte)((valuesCount[handlerCollection + i] >> 24) & 255);
                        b = (byte)((valuesCount[handlerCollection + i] >> 16) & 255);
                        c = (byte)((valuesCount[handlerCollection + i] >> 8) & 255);
                        d = (byte)((valuesCount[handlerCollection + i]) & 255);

                        blendFactor = a1 / 255.0;

                        if (a != 255)
                        {
                            double factor = a / 255.0;

                            factor = factor + blendFactor - factor * blendFactor;

                            a = (byte)(factor * 255.0);

                            blendFactor /= factor;
                        }

                        blendFactor2 = 1.0 - blendFactor;

                        d = (byte)(d * blendFactor2 + b2 * blendFactor);
                        c = (byte)(c * blendFactor2 + g2 * blendFactor);
                        b = (byte)(b * blendFactor2 + r2 * blendFactor);

                        valuesCount[handlerCollection + i] = (a << 24) + (b << 16) + (c << 8) + d;
                    }
                }
            }
        }

        /// <summary>
        /// Byte buffers with four bytes per pixel in R, G, B, A order for both source and
        /// destination, so pixel i starts at offset + i*4. There is no shortcut for full opacity:
        /// every pixel with a nonzero mask and nonzero source alpha goes through the blend.
        /// </summary>
        internal override void DetachFunction(byte[] valuesCount, int handlerCollection, int userDataLength, byte[] keywordsID, int lastCaption, byte[] lineAvailable, int nextMessage)
        {
            byte a1, r1, g1, b1;
            byte a2, r2, g2, b2;

            double blendFactor, blendFactor2, factor;

            for (int i = 0; i < userDataLength; i++)
            {
                // The mask is tested before the source is read, so zero-coverage pixels cost no
                // source reads.
                if (lineAvailable[nextMessage + i] != 0)
                {
                    a2 = keywordsID[lastCaption + i * 4 + 3];

                    if (a2 != 0)
                    {
                        r2 = keywordsID[lastCaption + i * 4];
                        g2 = keywordsID[lastCaption + i * 4 + 1];
                        b2 = keywordsID[lastCaption + i * 4 + 2];

                        r1 = valuesCount[handlerCollection + i * 4];
                        g1 = valuesCount[handlerCollection + i * 4 + 1];
                        b1 = valuesCount[handlerCollection + i * 4 + 2];
                        a1 = valuesCount[handlerCollection + i * 4 + 3];

                        // Mask and source alpha are combined in floating point without rounding:
                        // mask 255 and alpha 128 give 32640 / 65025, about 0.502.
                        blendFactor = (lineAvailable[nextMessage + i] * a2) / 255.0 / 255.0;

                        if (a1 != 255)
                        {
                            factor = a1 / 255.0;

                            factor = factor + blendFactor - factor * blendFactor;

                            a1 = (byte)(factor * 255.0);

                            blendFactor /= factor;
                        }

                        blendFactor2 = 1 - blendFactor;

                        b1 = (byte)(b1 * blendFactor2 + b2 * blendFactor);
                        g1 = (byte)(g1 * blendFactor2 + g2 * blendFactor);
                        r1 = (byte)(r1 * blendFactor2 + r2 * blendFactor);

                        // Written back in the same R, G, B, A order in which the bytes were read.
                        valuesCount[handlerCollection + i * 4] = r1;
                        valuesCount[handlerCollection + i * 4 + 1] = g1;
                        valuesCount[handlerCollection + i * 4 + 2] = b1;
                        valuesCount[handlerCollection + i * 4 + 3] = a1;
                    }
                }
            }
        }

        /// <summary>
        /// Blends one packed ARGB color into a four-byte R, G, B, A buffer. The color's alpha byte
        /// is re-read for every pixel and scaled by the mask with the (x*m + 255) &gt;&gt; 8
        /// rounding. When the result is 255, the color is stored directly with alpha 255.
        /// </summary>
        internal override void DetachFunction(byte[] valuesCount, int handlerCollection, int userDataLength, int keywordsID, byte[] lastCaption, int lineAvailable)
        {
            byte a;
            byte a1, r1, g1, b1;
            byte r2 = (byte)((keywordsID >> 16) & 255);
            byte g2 = (byte)((keywordsID >> 8) & 255);
            byte b2 = (byte)((keywordsID) & 255);

            double blendFactor, blendFactor2, factor;

            for (int i = 0; i < userDataLength; i++)
            {
                if (lastCaption[lineAvailable + i] != 0)
                {
                    a1 = (byte)((keywordsID >> 24) & 255);

                    if (a1 != 0)
                    {
                        // a1 is reused: it first holds the color's own alpha, then the mask-scaled
                        // alpha that drives the blend.
                        a1 = (byte)((a1 * lastCaption[lineAvailable + i] + 255) >> 8);

                        if (a1 == 255)
                        {
                            valuesCount[handlerCollection + i * 4] = r2;
                            valuesCount[handlerCollection + i * 4 + 1] = g2;
                            valuesCount[handlerCollection + i * 4 + 2] = b2;
                            valuesCount[handlerCollection + i * 4 + 3] = a1;
                        }
                        else
                        {
                            r1 = valuesCount[handlerCollection + i * 4];
                            g1 = valuesCount[handlerCollection + i * 4 + 1];
                            b1 = valuesCount[handlerCollection + i * 4 + 2];
                            a = valuesCount[handlerCollection + i * 4 + 3];

                            // From here the steps match the array overload, with a holding the
                            // destination alpha.
                            blendFactor = a1 / 255.0;

                            if (a != 255)
                            {
                                factor = a / 255.0;

                                factor = factor + blendFactor - factor * blendFactor;

                                a = (byte)(factor * 255.0);

                                blendFactor /= factor;
                            }

                            blendFactor2 = 1.0 - blendFactor;

                            b1 = (byte)(b1 * blendFactor2 + b2 * blendFactor);
                            g1 = (byte)(g1 * blendFactor2 + g2 * blendFactor);
                            r1 = (byte)(r1 * blendFactor2 + r2 * blendFactor);

                            valuesCount[handlerCollection + i * 4] = r1;
                            valuesCount[handlerCollection + i * 4 + 1] = g1;
                            valuesCount[handlerCollection + i * 4 + 2] = b1;
                            valuesCount[handlerCollection + i * 4 + 3] = a;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Single-channel blend: the destination has one byte per pixel and no alpha, and the
        /// source has two bytes per pixel, a value then its alpha. Each touched pixel becomes
        /// dst*(1-f) + value*f, with f = mask*alpha/65025, so the destination keeps no record of
        /// coverage.
        /// </summary>
        internal override void RebuildFunction(byte[] valuesCount, int handlerCollection, int userDataLength, byte[] keywordsID, int lastCaption, byte[] lineAvailable, int nextMessage)
        {
            byte value, alpha;
            double factor, factor2;

            for (int i = 0; i < userDataLength; i++)
            {
                if (lineAvailable[nextMessage + i] != 0)
                {
                    // The source advances two bytes per pixel while the destination advances one,
                    // hence i*2 here and plain i below.
                    alpha = keywordsID[lastCaption + i * 2 + 1];
                    if (alpha != 0)
                    {
                        value = keywordsID[lastCaption + i * 2];

                        factor = (lineAvailable[nextMessage + i] * alpha) / 255.0 / 255.0;
                        factor2 = 1.0 - factor;

                        // Example: destination 0 and value 200 with mask 255 and alpha 255 give f
                        // = 1.0 and a result of 200. With alpha 128, f is about 0.502 and the
                        // result is 100 after truncation.
                        value = (byte)(valuesCount[handlerCollection + i] * factor2 + value * factor);
                        valuesCount[handlerCollection + i] = value;
                    }
                }
            }
        }

        /// <summary>
        /// keywordsID packs the blend alpha in bits 8-15 and the value in bits 0-7; for example,
        /// 0x80FF gives alpha 128 and value 255. Bits above 15 are ignored.
        /// </summary>
        internal override void RebuildFunction(byte[] valuesCount, int handlerCollection, int userDataLength, int keywordsID, byte[] lastCaption, int lineAvailable)
        {
            byte value;
            byte filter = (byte)((keywordsID >> 8) & 255);
            byte filterValue = (byte)(keywordsID & 255);

            double factor, factor2;

            for (int i = 0; i < userDataLength; i++)
            {
                // The alpha test sits inside the loop, so a zero alpha still walks every pixel but
                // writes none.
                if (lastCaption[lineAvailable + i] != 0 && filter != 0)
                {
                    value = valuesCount[handlerCollection + i];
                    factor = (lastCaption[lineAvailable + i] * filter) / 255.0 / 255.0;
                    factor2 = 1.0 - factor;

                    value = (byte)(value * factor2 + filterValue * factor);
                    valuesCount[handlerCollection + i] = value;
                }
            }
        }

        /// <summary>
        /// Value-plus-alpha blend: source and destination both hold two bytes per pixel, a value
        /// then an alpha. The destination alpha is updated with the same renormalized over rule as
        /// the four-channel overloads.
        /// </summary>
        internal override void DisposePackage(byte[] valuesCount, int handlerCollection, int userDataLength, byte[] keywordsID, int lastCaption, byte[] lineAvailable, int nextMessage)
        {
            byte v1, a1;
            byte v2, a2;

            double blendFactor, blendFactor2, tmpFactor;

            for (int i = 0; i < userDataLength; i++)
            {
                if (lineAvailable[nextMessage + i] != 0)
                {
                    a2 = keywordsID[lastCaption + i * 2 + 1];

                    if (a2 != 0)
                    {
                        v2 = keywordsID[lastCaption + i * 2];

                        // Destination pixel i occupies bytes offset + i*2 (value) and offset + i*2
                        // + 1 (alpha).
                        v1 = valuesCount[handlerCollection + i * 2];
                        a1 = valuesCount[handlerCollection + i * 2 + 1];

                        blendFactor = (lineAvailable[nextMessage + i] * a2) / 255.0 / 255.0;

                        if (a1 != 255)
                        {
                            tmpFactor = a1 / 255.0;

                            tmpFactor = tmpFactor + blendFactor - tmpFactor * blendFactor;

                            a1 = (byte)(tmpFactor * 255.0);

                            blendFactor /= tmpFactor;
                        }

                        blendFactor2 = 1 - blendFactor;

                        v1 = (byte)(v1 * blendFactor2 + v2 * blendFactor);

                        valuesCount[handlerCollection + i * 2] = v1;
                        valuesCount[handlerCollection + i * 2 + 1] = a1;
                    }
                }
            }
        }

        /// <summary>
        /// Single-color form of the two-byte blend. The color is packed with alpha in bits 8-15 and
        /// value in bits 0-7, as in RebuildFunction's int overload.
        /// </summary>
        internal override void DisposePackage(byte[] valuesCount, int handlerCollection, int userDataLength, int keywordsID, byte[] lastCaption, int lineAvailable)
        {
            byte v1, a1;
            byte filter = (byte)((keywordsID >> 8) & 255);
            byte filterValue = (byte)(keywordsID & 255);

            double blendFactor, blendFactor2, tmpFactor;

            for (int i = 0; i < userDataLength; i++)
            {
                if (lastCaption[lineAvailable + i] != 0 && filter != 0)
                {
                    v1 = valuesCount[handlerCollection + i * 2];
                    a1 = valuesCount[handlerCollection + i * 2 + 1];

                    blendFactor = (lastCaption[lineAvailable + i] * filter) / 255.0 / 255.0;

                    // The weight divide cannot hit zero: f is positive once the mask and alpha are
                    // nonzero, so a + f - a*f is positive too.
                    if (a1 != 255)
                    {
                        tmpFactor = a1 / 255.0;

                        tmpFactor = tmpFactor + blendFactor - tmpFactor * blendFactor;

                        a1 = (byte)(tmpFactor * 255.0);

                        blendFactor /= tmpFactor;
                    }

                    blendFactor2 = 1 - blendFactor;

                    v1 = (byte)(v1 * blendFactor2 + filterValue * blendFactor);

                    valuesCount[handlerCollection + i * 2] = v1;
                    valuesCount[handlerCollection + i * 2 + 1] = a1;

                }
            }
        }

        /// <summary>
        /// Blends a four-byte R, G, B, A source into a three-byte destination that has no alpha of
        /// its own, using a plain linear mix with weight mask*alpha/65025. Destination byte 0 takes
        /// the source red, byte 1 its green and byte 2 its blue, whatever the local names suggest.
        /// </summary>
        internal override void ClearPath(byte[] valuesCount, int handlerCollection, int userDataLength, byte[] keywordsID, int lastCaption, byte[] lineAvailable, int nextMessage)
        {
            byte a1, r1, g1;
            byte a2, r2, g2, b2;

            double blendFactor, blendFactor2;

            for (int i = 0; i < userDataLength; i++)
            {
                if (lineAvailable[nextMessage + i] != 0)
                {
                    a2 = keywordsID[lastCaption + i * 4 + 3];

                    if (a2 != 0)
                    {
                        r2 = keywordsID[lastCaption + i * 4];
                        g2 = keywordsID[lastCaption + i * 4 + 1];
                        b2 = keywordsID[lastCaption + i * 4 + 2];

                        // The destination advances three bytes per pixel and the source four, so
                        // the two index strides differ.
                        a1 = valuesCount[handlerCollection + i * 3];
                        r1 = valuesCount[handlerCollection + i * 3 + 1];
                        g1 = valuesCount[handlerCollection + i * 3 + 2];

                        blendFactor = (lineAvailable[nextMessage + i] * a2) / 255.0 / 255.0;
                        blendFactor2 = 1 - blendFactor;

                        // There is no renormalization step: with no destination alpha, the weight
                        // is used as computed.
                        g1 = (byte)(g1 * blendFactor2 + b2 * blendFactor);
                        r1 = (byte)(r1 * blendFactor2 + g2 * blendFactor);
                        a1 = (byte)(a1 * blendFactor2 + r2 * blendFactor);

                        valuesCount[handlerCollection + i * 3] = a1;
                        valuesCount[handlerCollection + i * 3 + 1] = r1;
                        valuesCount[handlerCollection + i * 3 + 2] = g1;
                    }
                }
            }
        }

        /// <summary>
        /// Mixes one packed ARGB color into the three-byte destination. A color alpha of 0 leaves
        /// every pixel as it was.
        /// </summary>
        internal override void ClearPath(byte[] valuesCount, int handlerCollection, int userDataLength, int keywordsID, byte[] lastCaption, int lineAvailable)
        {
            byte a1, r1, g1;
            byte a2 = (byte)((keywordsID >> 24) & 255);
            byte r2 = (byte)((keywordsID >> 16) & 255);
            byte g2 = (byte)((keywordsID >> 8) & 255);
            byte b2 = (byte)((keywordsID) & 255);

            double blendFactor, blendFactor2;

            for (int i = 0; i < userDataLength; i++)
            {
                if (lastCaption[lineAvailable + i] != 0 && a2 != 0)
                {
                    // Same byte mapping as the array overload: byte 0 pairs with the color's red,
                    // byte 1 with its green and byte 2 with its blue.
                    a1 = valuesCount[handlerCollection + i * 3];
                    r1 = valuesCount[handlerCollection + i * 3 + 1];
                    g1 = valuesCount[handlerCollection + i * 3 + 2];
                    blendFactor = (lastCaption[lineAvailable + i] * a2) / 255.0 / 255.0;
                    blendFactor2 = 1 - blendFactor;

                    g1 = (byte)(g1 * blendFactor2 + b2 * blendFactor);
                    r1 = (byte)(r1 * blendFactor2 + g2 * blendFactor);
                    a1 = (byte)(a1 * blendFactor2 + r2 * blendFactor);

                    valuesCount[handlerCollection + i * 3] = a1;
                    valuesCount[handlerCollection + i * 3 + 1] = r1;
                    valuesCount[handlerCollection + i * 3 + 2] = g1;
                }
            }
        }

        #endregion
    }

    /// <summary>
    /// Base for the blenders. Calling an overload that a subclass does not override throws
    /// NotSupportedException, except for the int-color ClearPath overload, whose empty body makes
    /// such a call do nothing.
    /// </summary>
    internal class StreamTree
    {
        #region methods

        internal virtual void DetachFunction(int[] valuesCount, int handlerCollection, int userDataLength, int[] keywordsID, int lastCaption, byte[] lineAvailable, int nextMessage)
        {
            throw new System.NotSupportedException();
        }

        internal virtual void DetachFunction(int[] valuesCount, int handlerCollection, int userDataLength, int keywordsID, byte[] lastCaption, int lineAvailable)
        {
            throw new System.NotSupportedException();
        }

        internal virtual void DetachFunction(byte[] valuesCount, int handlerCollection, int userDataLength, byte[] keywordsID, int lastCaption, byte[] lineAvailable, int nextMessage)
        {
            throw new System.NotSupportedException();
        }

        internal virtual void DetachFunction(byte[] valuesCount, int handlerCollection, int userDataLength, int keywordsID, byte[] lastCaption, int lineAvailable)
        {
            throw new System.NotSupportedException();
        }

        /// <summary>
        /// StreamQueue inherits this and the following overloads unchanged, so calling
        /// RebuildFunction, DisposePackage or the array form of ClearPath on it throws.
        /// </summary>
        internal virtual void RebuildFunction(byte[] valuesCount, int handlerCollection, int userDataLength, byte[] keywordsID, int lastCaption, byte[] lineAvailable, int nextMessage)
        {
            throw new System.NotSupportedException();
        }

        internal virtual void RebuildFunction(byte[] valuesCount, int handlerCollection, int userDataLength, int keywordsID, byte[] lastCaption, int lineAvailable)
        {
            throw new System.NotSupportedException();
        }

        internal virtual void DisposePackage(byte[] valuesCount, int handlerCollection, int userDataLength, byte[] keywordsID, int lastCaption, byte[] lineAvailable, int nextMessage)
        {
            throw new System.NotSupportedException();
        }

        internal virtual void DisposePackage(byte[] valuesCount, int handlerCollection, int userDataLength, int keywordsID, byte[] lastCaption, int lineAvailable)
        {
            throw new System.NotSupportedException();
        }

        internal virtual void ClearPath(byte[] valuesCount, int handlerCollection, int userDataLength, byte[] keywordsID, int lastCaption, byte[] lineAvailable, int nextMessage)
        {
            throw new System.NotSupportedException();
        }

        /// <summary>
        /// Empty body: on StreamQueue, which does not override it, this call leaves the destination
        /// unchanged instead of throwing.
        /// </summary>
        internal virtual void ClearPath(byte[] valuesCount, int handlerCollection, int userDataLength, int keywordsID, byte[] lastCaption, int lineAvailable)
        {
        }
        #endregion
    }

    /// <summary>
    /// Implements only the four DetachFunction layouts. Its blend combines each destination and
    /// source channel as d + s - 2*d*s/255 and merges alphas as a union. The mask scales all four
    /// source channels, not just alpha, before the blend.
    /// </summary>
    internal class StreamQueue : StreamTree
    {
        #region Methods

        #region IQueueLayer

        /// <summary>
        /// Packed ARGB source array into a packed ARGB destination array, with the same bit layout
        /// as MethodProvider's first overload.
        /// </summary>
        internal override void DetachFunction(int[] valuesCount, int handlerCollection, int userDataLength, int[] keywordsID, 
            int lastCaption, byte[] lineAvailable, int nextMessage)
        {
            byte a1, r1, g1, b1;
            byte a2, r2, g2, b2;
            byte tmp1, tmp2;

            for (int i = 0; i < userDataLength; i++)
            {
                if (lineAvailable[nextMessage + i] != 0)
                {
                    a2 = (byte)((keywordsID[lastCaption + i] >> 24) & 255);
                    r2 = (byte)((keywordsID[lastCaption + i] >> 16) & 255);
                    g2 = (byte)((keywordsID[lastCaption + i] >> 8) & 255);
                    b2 = (byte)((keywordsID[lastCaption + i]) & 255);

                    // A mask below 255 scales color and alpha alike with (x*m + 255) >> 8. At 255
                    // the source is used as read.
                    if (lineAvailable[nextMessage + i] < 255)
                    {
                        r2 = (byte)((r2 * lineAvailable[nextMessage + i] + 255) >> 8);
                        g2 = (byte)((g2 * lineAvailable[nextMessage + i] + 255) >> 8);
                        b2 = (byte)((b2 * lineAvailable[nextMessage + i] + 255) >> 8);

                        a2 = (byte)((a2 * lineAvailable[nextMessage + i] + 255) >> 8);
                    }

                    // The destination alpha plays no part in skipping: any pixel with nonzero
                    // scaled source alpha is rewritten, even a fully transparent one.
                    if (a2 != 0)
                    {
                        a1 = (byte)((valuesCount[handlerCollection + i] >> 24) & 255);
                        r1 = (byte)((valuesCount[handlerCollection + i] >> 16) & 255);
                        g1 = (byte)((valuesCount[handlerCollection + i] >> 8) & 255);
                        b1 = (byte)((valuesCount[handlerCollection + i]) & 255);

                        tmp1 = (byte)(255 - a1);
                        tmp2 = (byte)(255 - a2);

                        // The alpha terms cancel: r2*a1 + r2*(255 - a1) is 255*r2, and likewise
                        // for r1. The expression is therefore (255*(r1 + r2) - 2*r1*r2 + 255) >> 8
                        // and depends only on the two channel values. Examples: 255 and 255 give
                        // 0, 0 and 200 give 200, and 255 and 0 give 255. The sum is never negative
                        // and never above 65280, so the byte cast does not wrap.
                        r1 = (byte)((r2 * a1 + r1 * a2 - 2 * r2 * r1 + r2 * tmp1 + r1 * tmp2 + 255) >> 8);
                        g1 = (byte)((g2 * a1 + g1 * a2 - 2 * g2 * g1 + g2 * tmp1 + g1 * tmp2 + 255) >> 8);
                        b1 = (byte)((b2 * a1 + b1 * a2 - 2 * b2 * b1 + b2 * tmp1 + b1 * tmp2 + 255) >> 8);
                        // Union of coverages, a1 + a2 - a1*a2/255: for example, 128 and 128 give
                        // 256 - 64 = 192.
                        a1 = (byte)(a2 + a1 - ((a2 * a1 + 255) >> 8));

                        valuesCount[handlerCollection + i] = (a1 << 24) + (r1 << 16) + (g1 << 8) + b1;
                    }
                }
            }
        }

        /// <summary>
        /// Single packed ARGB color. It is unpacked afresh and mask-scaled for each covered pixel,
        /// then combined exactly as in the array overload.
        /// </summary>
        internal override void DetachFunction(int[] valuesCount, int handlerCollection, int userDataLength,
            int keywordsID, byte[] lastCaption, int lineAvailable)
        {
            byte a1, r1, g1, b1;
            byte a2, r2, g2, b2;

            for (int i = 0; i < userDataLength; i++)
            {
                if (lastCaption[lineAvailable + i] != 0)
                {
                    a2 = (byte)((keywordsID >> 24) & 255);
                    r2 = (byte)((keywordsID >> 16) & 255);
                    g2 = (byte)((keywordsID >> 8) & 255);
                    b2 = (byte)((keywordsID) & 255);

                    if (lastCaption[lineAvailable + i] < 255)
                    {
                        r2 = (byte)((r2 * lastCaption[lineAvailable + i] + 255) >> 8);
                        g2 = (byte)((g2 * lastCaption[lineAvailable + i] + 255) >> 8);
                        b2 = (byte)((b2 * lastCaption[lineAvailable + i] + 255) >> 8);

                        a2 = (byte)((a2 * lastCaption[lineAvailable + i] + 255) >> 8);
                    }

                    if (a2 != 0)
                    {
                        a1 = (byte)((valuesCount[handlerCollection + i] >> 24) & 255);
                        r1 = (byte)((valuesCount[handlerCollection + i] >> 16) & 255);
                        g1 = (byte)((valuesCount[handlerCollection + i] >> 8) & 255);
                        b1 = (byte)((valuesCount[handlerCollection + i]) & 255);

                        byte tmp1 = (byte)(255 - a1);
                        byte tmp2 = (byte)(255 - a2);

                        r1 = (byte)((r2 * a1 + r1 * a2 - 2 * r2 * r1 + r2 * tmp1 + r1 * tmp2 + 255) >> 8);
                        g1 = (byte)((g2 * a1 + g1 * a2 - 2 * g2 * g1 + g2 * tmp1 + g1 * tmp2 + 255) >> 8);
                        b1 = (byte)((b2 * a1 + b1 * a2 - 2 * b2 * b1 + b2 * tmp1 + b1 * tmp2 + 255) >> 8);
                        a1 = (byte)(a2 + a1 - ((a2 * a1 + 255) >> 8));

                        valuesCount[handlerCollection + i] = (a1 << 24) + (r1 << 16) + (g1 << 8) + b1;
                    }
                }
            }
        }

        /// <summary>
        /// Four-byte R, G, B, A source and destination, with pixel i at offset + i*4, following the
        /// same steps as the packed overloads.
        /// </summary>
        internal override void DetachFunction(byte[] valuesCount, int handlerCollection, int userDataLength,
            byte[] keywordsID, int lastCaption, byte[] lineAvailable, int nextMessage)
        {
            byte a1, r1, g1, b1;
            byte a2, r2, g2, b2;
            byte tmp1, tmp2;

            for (int i = 0; i < userDataLength; i++)
            {
                if (lineAvailable[nextMessage + i] != 0)
                {
                    r2 = keywordsID[lastCaption + i * 4];
                    g2 = keywordsID[lastCaption + i * 4 + 1];
                    b2 = keywordsID[lastCaption + i * 4 + 2];
                    a2 = keywordsID[lastCaption + i * 4 + 3];

                    if (lineAvailable[nextMessage + i] < 255)
                    {
                        r2 = (byte)((r2 * lineAvailable[nextMessage + i] + 255) >> 8);
                        g2 = (byte)((g2 * lineAvailable[nextMessage + i] + 255) >> 8);
                        b2 = (byte)((b2 * lineAvailable[nextMessage + i] + 255) >> 8);

                        a2 = (byte)((a2 * lineAvailable[nextMessage + i] + 255) >> 8);
                    }

                    if (a2 != 0)
                    {
                        r1 = valuesCount[handlerCollection + i * 4];
                        g1 = valuesCount[handlerCollection + i * 4 + 1];
                        b1 = valuesCount[handlerCollection + i * 4 + 2];
                        a1 = valuesCount[handlerCollection + i * 4 + 3];

                        tmp1 = (byte)(255 - a1);
                        tmp2 = (byte)(255 - a2);

                        r1 = (byte)((r2 * a1 + r1 * a2 - 2 * r2 * r1 + r2 * tmp1 + r1 * tmp2 + 255) >> 8);
                        g1 = (byte)((g2 * a1 + g1 * a2 - 2 * g2 * g1 + g2 * tmp1 + g1 * tmp2 + 255) >> 8);
                        b1 = (byte)((b2 * a1 + b1 * a2 - 2 * b2 * b1 + b2 * tmp1 + b1 * tmp2 + 255) >> 8);
                        a1 = (byte)(a2 + a1 - ((a2 * a1 + 255) >> 8));

                        valuesCount[handlerCollection + i * 4] = r1;
                        valuesCount[handlerCollection + i * 4 + 1] = g1;
                        valuesCount[handlerCollection + i * 4 + 2] = b1;
                        valuesCount[handlerCollection + i * 4 + 3] = a1;
                    }
                }
            }
        }

        /// <summary>
        /// Single packed ARGB color into a four-byte R, G, B, A buffer. The color is unpacked per
        /// pixel, and channels are written back in R, G, B, A order.
        /// </summary>
        internal override void DetachFunction(byte[] valuesCount, int handlerCollection, int userDataLength,
            int keywordsID, byte[] lastCaption, int lineAvailable)
        {
            byte a1, r1, g1, b1;
            byte a2, r2, g2, b2;
            byte tmp1, tmp2;

            for (int i = 0; i < userDataLength; i++)
            {
                if (lastCaption[lineAvailable + i] != 0)
                {
                    a2 = (byte)((keywordsID >> 24) & 255);
                    r2 = (byte)((keywordsID >> 16) & 255);
                    g2 = (byte)((keywordsID >> 8) & 255);
                    b2 = (byte)((keywordsID) & 255);
                    if (lastCaption[lineAvailable + i] < 255)
                    {
                        r2 = (byte)((r2 * lastCaption[lineAvailable + i] + 255) >> 8);
                        g2 = (byte)((g2 * lastCaption[lineAvailable + i] + 255) >> 8);
                        b2 = (byte)((b2 * lastCaption[lineAvailable + i] + 255) >> 8);

                        a2 = (byte)((a2 * lastCaption[lineAvailable + i] + 255) >> 8);
                    }

                    if (a2 != 0)
                    {
                        r1 = valuesCount[handlerCollection + i * 4];
                        g1 = valuesCount[handlerCollection + i * 4 + 1];
                        b1 = valuesCount[handlerCollection + i * 4 + 2];
                        a1 = valuesCount[handlerCollection + i * 4 + 3];

                        tmp1 = (byte)(255 - a1);
                        tmp2 = (byte)(255 - a2);

                        r1 = (byte)((r2 * a1 + r1 * a2 - 2 * r2 * r1 + r2 * tmp1 + r1 * tmp2 + 255) >> 8);
                        g1 = (byte)((g2 * a1 + g1 * a2 - 2 * g2 * g1 + g2 * tmp1 + g1 * tmp2 + 255) >> 8);
                        b1 = (byte)((b2 * a1 + b1 * a2 - 2 * b2 * b1 + b2 * tmp1 + b1 * tmp2 + 255) >> 8);
                        a1 = (byte)(a2 + a1 - ((a2 * a1 + 255) >> 8));

                        valuesCount[handlerCollection + i * 4] = r1;
                        valuesCount[handlerCollection + i * 4 + 1] = g1;
                        valuesCount[handlerCollection + i * 4 + 2] = b1;
                        valuesCount[handlerCollection + i * 4 + 3] = a1;
                    }
                }
            }
        }

        #endregion

        #endregion
    }
}
