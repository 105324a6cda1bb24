namespace SeldaZo
{
    /// <summary>
    /// Composes pixels with the normal (source over) blend mode.
    /// </summary>
    internal class AssemblyTree : NetworkList // this class is used for implementation of alpha blending models
	{
        #region method

        /// <summary>
        /// Composes the source pixels (Format32bppPArgb) with the pixels of the destination buffer (Format32bppPArgb).
        /// </summary>
        /// <param name="dest"> The target buffer (Format32bppPArgb). </param>
        /// <param name="destOffset"> The offset of the first pixel in the target buffer. </param>
        /// <param name="count"> Number of pixels to set. </param>
        /// <param name="src"> The source pixel buffer (Format32bppPArgb). </param>
        /// <param name="srcOffset"> The offset of the first pixel in the source buffer. </param>
        /// <param name="mask"> The mask buffer (Format8bppIndexed). </param>
        /// <param name="maskOffset"> The mask buffer (Format8bppIndexed) offset. </param>
        internal override void ReduceResource(int[] dest, int destOffset, int count, int[] src, int srcOffset, byte[] mask, int maskOffset)
		{
			unchecked
			{
                byte aBG, rBG, gBG, bBG, rSrc, gSrc, bSrc, srcAlpha;
                double alpha, invAlpha, sumAlpha;
                // Pixels are independent, so count may be zero or negative and the loop then
                // writes nothing; the caller must keep every offset plus count inside its buffer.
                for (int index = 0; index < count; index++)
				{
                    // srcAlpha = alpha(pixel) * alpha(mask)
                    srcAlpha = (byte)(((src[srcOffset + index] >> 24) & 0xFF) * mask[maskOffset + index] + 0xFF >> 8);
                    // The combined alpha is halved before use, so it never exceeds 127 and the
                    // opaque branch below is never taken; any change to this halving changes the
                    // strength of every blend in the method.
                    srcAlpha /= 2;

                    // A zero alpha leaves the destination pixel untouched, which also avoids the
                    // division by the combined alpha further down.
                    if (srcAlpha == 0)
					{
                        // Do nothing.
                        continue;
					}

                    // With an opaque source the pixel is copied whole, including its alpha byte.
                    if (srcAlpha == 0xFF)
					{
                        dest[destOffset + index] = src[srcOffset + index];
                        continue;
					}

                    rSrc = (byte)(src[srcOffset + index] >> 16 & 0xFF);
                    gSrc = (byte)(src[srcOffset + index] >> 8 & 0xFF);
                    bSrc = (byte)(src[srcOffset + index] & 0xFF);
                    aBG = (byte)(dest[destOffset + index] >> 24 & 0xFF);
                    rBG = (byte)(dest[destOffset + index] >> 16 & 0xFF);
                    gBG = (byte)(dest[destOffset + index] >> 8 & 0xFF);
                    bBG = (byte)(dest[destOffset + index] & 0xFF);
                    // alpha is in the range 0 to 1; for example a combined alpha of 127 gives
                    // about 0.498.
                    alpha = srcAlpha / 255d;

                    // For a non-opaque destination the result alpha is the union a + b - a*b, and
                    // alpha is rescaled by it so that the color mix keeps the source's share of
                    // coverage. Example: aBG 0 and alpha 0.5 give sumAlpha 0.5 and alpha 1.0, so
                    // the source color replaces the destination color.
                    if (aBG != 0xFF)
					{
                        sumAlpha = (double)aBG / 0xFF;
                        sumAlpha = (sumAlpha + alpha) - (sumAlpha * alpha);
                        // The cast truncates, so 0.5 * 255 gives 127, not 128.
                        aBG = (byte)(sumAlpha * 0xFF);
                        alpha /= sumAlpha;
					}

                    // Channels are mixed linearly; values stay within 0 to 255 because both
                    // weights are between 0 and 1 and add to 1.
                    invAlpha = 1.0 - alpha;
                    bBG = (byte)((bBG * invAlpha) + (bSrc * alpha));
                    gBG = (byte)((gBG * invAlpha) + (gSrc * alpha));
                    rBG = (byte)((rBG * invAlpha) + (rSrc * alpha));
                    // The alpha byte shifted by 24 can make the int negative; unchecked keeps this
                    // repacking free of overflow errors.
                    dest[destOffset + index] = (aBG << 24) + (rBG << 16) + (gBG << 8) + bBG;
                }
            }
		}

        /// <summary>
        /// Composes a solid color (Format32bppPArgb) with the pixels of the destination buffer (Format32bppPArgb).
        /// </summary>
        /// <param name="dest"> The target buffer (Format32bppPArgb). </param>
        /// <param name="destOffset"> The offset of the first pixel in the target buffer. </param>
        /// <param name="count"> Number of pixels to set. </param>
        /// <param name="color"> The solid color (color to compose with, Format32bppPArgb). </param>
        /// <param name="mask"> The mask buffer (Format8bppIndexed). </param>
        /// <param name="maskOffset"> The mask buffer (Format8bppIndexed) offset. </param>
        internal override void ReduceResource(int[] dest, int destOffset, int count, int color, byte[] mask, int maskOffset)
		{
			byte aBG, rBG, gBG, bBG;
            // The color's channels are extracted once outside the loop, since they are the same
            // for every pixel.
            byte colorAlpha = (byte)(color >> 24 & 0xFF);
            byte srcAlpha;
            byte rSrc = (byte)(color >> 16 & 0xFF);
            byte gSrc = (byte)(color >> 8 & 0xFF);
            byte bSrc = (byte)(color & 0xFF);

            unchecked
			{
                double alpha, invAlpha, sumAlpha;
                for (int index = 0; index < count; index++)
				{
                    // srcAlpha = alpha(color) * alpha(mask)
                    srcAlpha = (byte)(colorAlpha * mask[maskOffset + index] + 0xFF >> 8);
                    // As with the image source, the alpha is halved, so it stays at 127 or less
                    // and the copy branch below is not reached.
                    srcAlpha /= 2;

                    if (srcAlpha == 0)
					{
                        // Do nothing.
                        continue;
					}

                    if (srcAlpha == 0xFF)
					{
                        // The solid color is written unchanged, including its own alpha rather
                        // than the mask-scaled one.
                        dest[destOffset + index] = color;
                        continue;
					}

                    aBG = (byte)(dest[destOffset + index] >> 24 & 255);
                    rBG = (byte)(dest[destOffset + index] >> 16 & 255);
                    gBG = (byte)(dest[destOffset + index] >> 8 & 255);
                    bBG = (byte)(dest[destOffset + index] & 255);

                    alpha = srcAlpha / 255d;

                    // The same alpha union and rescale as in the image variant, so both paths give
                    // the same result for the same inputs.
                    if (aBG != 0xFF)
					{
                        sumAlpha = (double)aBG / 0xFF;
                        sumAlpha = (sumAlpha + alpha) - (sumAlpha * alpha);
                        aBG = (byte)(sumAlpha * 0xFF);
                        alpha /= sumAlpha;
					}

                    invAlpha = 1.0 - alpha;
                    bBG = (byte)((bBG * invAlpha) + (bSrc * alpha));
                    gBG = (byte)((gBG * invAlpha) + (gSrc * alpha));
                    rBG = (byte)((rBG * invAlpha) + (rSrc * alpha));
                    dest[destOffset + index] = (aBG << 24) + (rBG << 16) + (gBG << 8) + bBG;
                }
            }
		}

        /// <summary>
        /// Composes the source pixels (Format32bppPArgb) with the pixels of the destination buffer (Format32bppPArgb, 4 bytes per pixel).
        /// </summary>
        /// <param name="dest"> The target buffer (Format32bppPArgb). </param>
        /// <param name="destOffset"> The offset of the first pixel in the target buffer. </param>
        /// <param name="count"> Number of pixels to set. </param>
        /// <param name="src"> The source pixel buffer (Format32bppPArgb). </param>
        /// <param name="srcOffset"> The offset of the first pixel in the source buffer. </param>
        /// <param name="mask"> The mask buffer (Format8bppIndexed). </param>
        /// <param name="maskOffset"> The mask buffer (Format8bppIndexed) offset. </param>
        internal override void ReduceResource(byte[] dest, int destOffset, int count, byte[] src, int srcOffset, byte[] mask, int maskOffset)
		{
			unchecked
			{
                byte aBG, rBG, gBG, bBG, rSrc, gSrc, bSrc, srcAlpha;
                double alpha, invAlpha, sumAlpha;
                for (int index = 0; index < count; index++)
				{
                    // A zero mask value skips the pixel before any source byte is read.
                    if (mask[maskOffset + index] == 0)
					{
                        // Do nothing.
                        continue;
					}

                    // Bytes are in B, G, R, A order, 4 per pixel, so the alpha is at offset 3.
                    srcAlpha = src[srcOffset + (4 * index) + 3];
                    srcAlpha /= 2;

                    if (srcAlpha == 0)
					{
                        // Do nothing.
                        continue;
					}

                    bSrc = src[srcOffset + (4 * index) + 0];
                    gSrc = src[srcOffset + (4 * index) + 1];
                    rSrc = src[srcOffset + (4 * index) + 2];

                    bBG = dest[destOffset + (index * 4) + 0];
                    gBG = dest[destOffset + (index * 4) + 1];
                    rBG = dest[destOffset + (index * 4) + 2];
                    // The destination uses the same B, G, R, A byte order as the source and is
                    // written back in that order.
                    aBG = dest[destOffset + (index * 4) + 3];

                    // srcAlpha = alpha(pixel) * alpha(mask)
                    alpha = mask[maskOffset + index] * srcAlpha / 255d / 255d;

                    // Here alpha already includes the mask, so the union uses the masked alpha.
                    // Example: mask 255, halved alpha 127 and aBG 0 give alpha about 0.498,
                    // sumAlpha 0.498 and an alpha byte of 127.
                    if (aBG != 0xFF)
					{
                        sumAlpha = (double)aBG / 0xFF;
                        sumAlpha = (sumAlpha + alpha) - (sumAlpha * alpha);
                        aBG = (byte)(sumAlpha * 0xFF);
                        alpha /= sumAlpha;
					}

                    // Dest rgb * (1 - sourceAlpha) + source rgb * sourceAlpha
                    invAlpha = 1.0 - alpha;
                    rBG = (byte)((rBG * invAlpha) + (rSrc * alpha));
                    gBG = (byte)((gBG * invAlpha) + (gSrc * alpha));
                    bBG = (byte)((bBG * invAlpha) + (bSrc * alpha));
                    dest[destOffset + (index * 4) + 0] = bBG;
                    dest[destOffset + (index * 4) + 1] = gBG;
                    dest[destOffset + (index * 4) + 2] = rBG;
                    dest[destOffset + (index * 4) + 3] = aBG;
                }
            }
		}

        /// <summary>
        /// Composes a solid color (Format32bppPArgb) with the pixels of the destination buffer (4 bytes per pixel).
        /// </summary>
        /// <param name="dest"> The target buffer (4 bytes per pixel). </param>
        /// <param name="destOffset"> The offset of the first pixel in the target buffer. </param>
        /// <param name="count"> Number of pixels to set. </param>
        /// <param name="color"> The solid color (color to compose with, Format32bppPArgb). </param>
        /// <param name="mask"> The mask buffer (Format8bppIndexed). </param>
        /// <param name="maskOffset"> The mask buffer (Format8bppIndexed) offset. </param>
        internal override void ReduceResource(byte[] dest, int destOffset, int count, int color, byte[] mask, int maskOffset)
		{
			// The solid color's channels are read once; the loop only varies the mask.
			byte aBG, rBG, gBG, bBG, srcAlpha;
            byte rSrc = (byte)(color >> 16 & 255);
            byte gSrc = (byte)(color >> 8 & 255);
            byte bSrc = (byte)(color & 255);

            unchecked
			{
                double alpha, invAlpha, sumAlpha;
                for (int index = 0; index < count; index++)
				{
                    if (mask[maskOffset + index] == 0)
					{
                        // Do nothing.
                        continue;
					}

                    srcAlpha = (byte)(color >> 24 & 255);
                    // The color alpha is halved before the mask is applied, so the product below
                    // is at most 127 * 255 / 256, about 126, and the copy branch is not reached.
                    srcAlpha /= 2;

                    // A zero color alpha skips every pixel, since this check does not depend on
                    // the mask.
                    if (srcAlpha == 0)
					{
                        // Do nothing.
                        continue;
					}

                    // srcAlpha = alpha(color) * alpha(mask)
                    srcAlpha = (byte)(srcAlpha * mask[maskOffset + index] + 0xFF >> 8);

                    if (srcAlpha == 0xFF)
					{
                        dest[destOffset + (index * 4) + 0] = rSrc;
                        dest[destOffset + (index * 4) + 1] = gSrc;
                        dest[destOffset + (index * 4) + 2] = bSrc;
                        dest[destOffset + (index * 4) + 3] = srcAlpha;
                        continue;
					}

                    // This overload reads and writes destination bytes in R, G, B, A order, while
                    // the image overload above uses B, G, R, A.
                    rBG = dest[destOffset + (index * 4) + 0];
                    gBG = dest[destOffset + (index * 4) + 1];
                    bBG = dest[destOffset + (index * 4) + 2];
                    aBG = dest[destOffset + (index * 4) + 3];

                    alpha = srcAlpha / 255d;

                    // Dest rgb * (1 - sourceAlpha) + source rgb * sourceAlpha
                    if (aBG != 0xFF)
					{
                        sumAlpha = (double)aBG / 0xFF;
                        sumAlpha = (sumAlpha + alpha) - (sumAlpha * alpha);
                        aBG = (byte)(sumAlpha * 0xFF);
                        alpha /= sumAlpha;
					}

                    invAlpha = 1.0 - alpha;

                    bBG = (byte)((bBG * invAlpha) + (bSrc * alpha));
                    gBG = (byte)((gBG * invAlpha) + (gSrc * alpha));
                    rBG = (byte)((rBG * invAlpha) + (rSrc * alpha));
                    dest[destOffset + (index * 4) + 0] = rBG;
                    dest[destOffset + (index * 4) + 1] = gBG;
                    dest[destOffset + (index * 4) + 2] = bBG;
                    dest[destOffset + (index * 4) + 3] = aBG;
                }
            }
		}

        /// <summary>
        /// Composes the source pixels (gray and alpha, 2 bytes per pixel) with the pixels of the destination buffer (gray, 1 byte per pixel).
        /// </summary>
        /// <param name="dest"> The target buffer (1 byte per pixel). </param>
        /// <param name="destOffset"> The offset of the first pixel in the target buffer. </param>
        /// <param name="count"> Number of pixels to set. </param>
        /// <param name="src"> The source pixel buffer (2 bytes per pixel). </param>
        /// <param name="srcOffset"> The offset of the first pixel in the source buffer. </param>
        /// <param name="mask"> The mask buffer (Format8bppIndexed). </param>
        /// <param name="maskOffset"> The mask buffer (Format8bppIndexed) offset. </param>
        internal override void DisconnectOutline(byte[] dest, int destOffset, int count, byte[] src, int srcOffset, byte[] mask, int maskOffset)
		{
			unchecked
			{
                byte grayBG, graySrc, srcAlpha;
                double alpha, invAlpha;
                for (int index = 0; index < count; index++)
				{
                    // Only pixels with a non-zero mask and a non-zero halved alpha are touched;
                    // all others keep their gray value.
                    if (mask[maskOffset + index] != 0)
					{
                        // The source has 2 bytes per pixel, gray then alpha, while the destination
                        // has a single gray byte.
                        srcAlpha = src[srcOffset + (index * 2) + 1];
                        srcAlpha /= 2;

                        if (srcAlpha != 0)
						{
                            graySrc = src[srcOffset + (index * 2) + 0];
                            grayBG = dest[destOffset + index];

                            // srcalpha = maskAlpha * appearanceAlpha.
                            alpha = mask[maskOffset + index] * srcAlpha / 255d / 255d;

                            // The destination has no alpha channel, so it is treated as opaque and
                            // no union or rescale is needed.
                            invAlpha = 1.0 - alpha;
                            grayBG = (byte)((grayBG * invAlpha) + (graySrc * alpha));
                            dest[destOffset + index] = grayBG;
                        }
                    }
                }
            }
		}

        /// <summary>
        /// Composes a solid color (gray and alpha) with the pixels of the destination buffer (gray, 1 byte per pixel).
        /// </summary>
        /// <param name="dest"> The target buffer (1 byte per pixel). </param>
        /// <param name="destOffset"> The offset of the first pixel in the target buffer. </param>
        /// <param name="count"> Number of pixels to set. </param>
        /// <param name="color"> The solid color (gray in the low byte, alpha in the next byte). </param>
        /// <param name="mask"> The mask buffer (Format8bppIndexed). </param>
        /// <param name="maskOffset"> The mask buffer (Format8bppIndexed) offset. </param>
        internal override void DisconnectOutline(byte[] dest, int destOffset, int count, int color, byte[] mask, int maskOffset)
		{
            byte grayBG, srcAlpha;
            // The color stores gray in the low byte and alpha in the next byte, not in the top
            // byte as for the 32-bit color overloads.
            byte colorAlpha = (byte)(color >> 8 & 255);
            byte graySrc = (byte)(color & 255);

            unchecked
			{
                double alpha, invAlpha;
                for (int index = 0; index < count; index++)
				{
                    if (mask[maskOffset + index] != 0)
					{
                        // The halved color alpha is the same on every pixel; it is recomputed each
                        // time but only the mask varies.
                        srcAlpha = (byte)(colorAlpha / 2);

                        if (srcAlpha != 0)
						{
                            grayBG = dest[destOffset + index];

                            // srcalpha = maskAlpha * appearanceAlpha.
                            alpha = mask[maskOffset + index] * srcAlpha / 255d / 255d;
                            invAlpha = 1.0 - alpha;
                            grayBG = (byte)((grayBG * invAlpha) + (graySrc * alpha));
                            dest[destOffset + index] = grayBG;
                        }
                    }
                }
            }
		}

        /// <summary>
        /// Composes the source pixels (gray and alpha, 2 bytes per pixel) with the pixels of the destination buffer (gray and alpha, 2 bytes per pixel).
        /// </summary>
        /// <param name="dest"> The target buffer (2 bytes per pixel). </param>
        /// <param name="destOffset"> The offset of the first pixel in the target buffer. </param>
        /// <param name="count"> Number of pixels to set. </param>
        /// <param name="src"> The source pixel buffer (2 bytes per pixel). </param>
        /// <param name="srcOffset"> The offset of the first pixel in the source buffer. </param>
        /// <param name="mask"> The mask buffer (Format8bppIndexed). </param>
        /// <param name="maskOffset"> The mask buffer (Format8bppIndexed) offset. </param>
        internal override void HideAddin(byte[] dest, int destOffset, int count, byte[] src, int srcOffset, byte[] mask, int maskOffset)
		{
			unchecked
			{
                byte grayBG, graySrc, aBG, srcAlpha;
                double alpha, sumAlpha, invAlpha;
                for (int index = 0; index < count; index++)
				{
                    if (mask[maskOffset + index] != 0)
					{
                        // Both buffers here are 2 bytes per pixel, gray then alpha.
                        srcAlpha = src[srcOffset + (index * 2) + 1];
                        srcAlpha /= 2;

                        if (srcAlpha != 0)
						{
                            graySrc = src[srcOffset + (index * 2) + 0];
                            grayBG = dest[destOffset + (index * 2) + 0];
                            aBG = dest[destOffset + (index * 2) + 1];

                            // srcalpha = maskAlpha * appearanceAlpha.
                            alpha = mask[maskOffset + index] * srcAlpha / 255d / 255d;

                            // For a partly transparent destination, the alpha union is stored and
                            // alpha is rescaled by it, as in the 32-bit variants. Example: aBG 0
                            // and alpha 0.25 give a stored alpha of 63 and a gray fully replaced
                            // by the source.
                            if (aBG != 0xFF)
							{
                                sumAlpha = aBG / 255d;
                                sumAlpha = (sumAlpha + alpha) - (sumAlpha * alpha);
                                aBG = (byte)(sumAlpha * 0xFF);
                                alpha /= sumAlpha;
							}

                            invAlpha = 1.0 - alpha;
                            grayBG = (byte)((grayBG * invAlpha) + (graySrc * alpha));
                            dest[destOffset + (index * 2) + 0] = grayBG;
                            // The alpha byte is written even when it was already 255 and left
                            // unchanged.
                            dest[destOffset + (index * 2) + 1] = aBG;
                        }
                    }
                }
            }
		}

        /// <summary>
        /// Composes a solid color (gray and alpha) with the pixels of the destination buffer (gray and alpha, 2 bytes per pixel).
        /// </summary>
        /// <param name="dest">The target buffer (2 bytes per pixel).</param>
        /// <param name="destOffset">The offset of the first pixel in the target buffer.</param>
        /// <param name="count">Number of pixels to set.</param>
        /// <param name="color">The solid color (gray in the low byte, alpha in the next byte).</param>
        /// <param name="mask">The mask buffer (Format8bppIndexed).</param>
        /// <param name="maskOffset">The mask buffer (Format8bppIndexed) offset.</param>
        internal override void HideAddin(byte[] dest, int destOffset, int count, int color, byte[] mask, int maskOffset)
		{
			byte grayBG, aBG, srcAlpha;
            byte colorAlpha = (byte)(color >> 8 & 255);
            byte graySrc = (byte)(color & 255);

            unchecked
			{
                double alpha, sumAlpha, invAlpha;
                for (int index = 0; index < count; index++)
				{
                    if (mask[maskOffset + index] != 0)
					{
                        // The gray and alpha come from the low two bytes of color; the alpha is
                        // halved just like the per-pixel source alpha.
                        srcAlpha = (byte)(colorAlpha / 2);

                        if (srcAlpha != 0)
						{
                            grayBG = dest[destOffset + (index * 2) + 0];
                            aBG = dest[destOffset + (index * 2) + 1];

                            // srcalpha = maskAlpha * appearanceAlpha.
                            alpha = mask[maskOffset + index] * srcAlpha / 255d / 255d;

                            // The same union and rescale as the image overload, so the color and
                            // image paths agree.
                            if (aBG != 0xFF)
							{
                                sumAlpha = aBG / 255d;
                                sumAlpha = (sumAlpha + alpha) - (sumAlpha * alpha);
                                aBG = (byte)(sumAlpha * 0xFF);
                                alpha /= sumAlpha;
							}

                            invAlpha = 1.0 - alpha;
                            grayBG = (byte)((grayBG * invAlpha) + (graySrc * alpha));
                            dest[destOffset + (index * 2) + 0] = grayBG;
                            dest[destOffset + (index * 2) + 1] = aBG;
                        }
                    }
                }
            }
		}

        /// <summary>
        /// Composes the source pixels (Format32bppPArgb) with the pixels of the destination buffer (Format24bppRgb).
        /// </summary>
        /// <param name="dest">The target buffer (Format24bppRgb).</param>
        /// <param name="destOffset">The offset of the first pixel in the target buffer.</param>
        /// <param name="count">Number of pixels to set.</param>
        /// <param name="src">The source pixel buffer (Format32bppPArgb).</param>
        /// <param name="srcOffset">The offset of the first pixel in the source buffer.</param>
        /// <param name="mask">The mask buffer (Format8bppIndexed).</param>
        /// <param name="maskOffset">The mask buffer (Format8bppIndexed) offset.</param>
        internal override void PublishStub(byte[] dest, int destOffset, int count, byte[] src, int srcOffset, byte[] mask, int maskOffset)
		{
			unchecked
			{
                byte bBG, gBG, rBG, bSrc, gSrc, rSrc, srcAlpha;
                double alpha, invAlpha;
                for (int index = 0; index < count; index++)
				{
                    if (mask[maskOffset + index] != 0)
					{
                        // The source is 4 bytes per pixel, B, G, R, A; the destination is 3 bytes
                        // per pixel with no alpha.
                        srcAlpha = src[srcOffset + (index * 4) + 3];
                        srcAlpha /= 2;

                        if (srcAlpha != 0)
						{
                            bSrc = src[srcOffset + (index * 4) + 0];
                            gSrc = src[srcOffset + (index * 4) + 1];
                            rSrc = src[srcOffset + (index * 4) + 2];
                            // The destination stride is 3, so pixel index times 3 is its first
                            // byte; with no destination alpha it is treated as opaque.
                            bBG = dest[destOffset + (index * 3)];
                            gBG = dest[destOffset + (index * 3) + 1];
                            rBG = dest[destOffset + (index * 3) + 2];

                            // srcalpha = maskAlpha * appearanceAlpha.
                            alpha = mask[maskOffset + index] * srcAlpha / 255d / 255d;
                            invAlpha = 1.0 - alpha;
                            rBG = (byte)((rBG * invAlpha) + (rSrc * alpha));
                            gBG = (byte)((gBG * invAlpha) + (gSrc * alpha));
                            bBG = (byte)((bBG * invAlpha) + (bSrc * alpha));
                            dest[destOffset + (index * 3) + 0] = bBG;
                            dest[destOffset + (index * 3) + 1] = gBG;
                            dest[destOffset + (index * 3) + 2] = rBG;
                        }
                    }
                }
            }
		}

        /// <summary>
        /// Composes a solid color (Format32bppPArgb) with the pixels of the destination buffer (3 bytes per pixel).
        /// </summary>
        /// <param name="dest">The target buffer (3 bytes per pixel).</param>
        /// <param name="destOffset">The offset of the first pixel in the target buffer.</param>
        /// <param name="count">Number of pixels to set.</param>
        /// <param name="color">The solid color (color to compose with, Format32bppPArgb).</param>
        /// <param name="mask">The mask buffer (Format8bppIndexed).</param>
        /// <param name="maskOffset">The mask buffer (Format8bppIndexed) offset.</param>
        internal override void PublishStub(byte[] dest, int destOffset, int count, int color, byte[] mask, int maskOffset)
		{
			byte srcAlpha, rBG, gBG, bBG;
            byte colorAlpha = (byte)(color >> 24 & 255);
            byte rSrc = (byte)(color >> 16 & 255);
            byte gSrc = (byte)(color >> 8 & 255);
            byte bSrc = (byte)(color & 255);

            unchecked
			{
                double alpha, invAlpha;
                for (int index = 0; index < count; index++)
				{
                    if (mask[maskOffset + index] != 0)
					{
                        // The halved color alpha is the only alpha; it is the same for every
                        // pixel, so only the mask varies.
                        srcAlpha = (byte)(colorAlpha / 2);

                        if (srcAlpha != 0)
						{
                            // srcalpha = maskAlpha * appearanceAlpha.
                            alpha = mask[maskOffset + index] * srcAlpha / 255d / 255d;

                            // Dest rgb * (1 - sourceAlpha) + source rgb * sourceAlpha
                            rBG = dest[destOffset + (index * 3)];
                            gBG = dest[destOffset + (index * 3) + 1];
                            bBG = dest[destOffset + (index * 3) + 2];
                            invAlpha = 1.0 - alpha;
                            bBG = (byte)((bBG * invAlpha) + (bSrc * alpha));
                            gBG = (byte)((gBG * invAlpha) + (gSrc * alpha));
                            rBG = (byte)((rBG * invAlpha) + (rSrc * alpha));
                            dest[destOffset + (index * 3) + 0] = rBG;
                            dest[destOffset + (index * 3) + 1] = gBG;
                            dest[destOffset + (index * 3) + 2] = bBG;
                        }
                    }
                }
            }
		}

        #endregion
    }
}
