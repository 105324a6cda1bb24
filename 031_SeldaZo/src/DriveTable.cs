using System;

namespace SeldaZo
{
    /// <summary>
    /// Composes pixels with the lighten (MAX) blend mode.
    /// </summary>
    internal class DriveTable : NetworkList // this class is used for implementation of the MAX blending model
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
                byte aDest, rDest, gDest, bDest, aSrc, rSrc, gSrc, bSrc, a, r, g, b;
                byte mDestDiff, mSrcDiff;

                for (int index = 0; index < count; index++)
				{
                    // A zero mask leaves the destination pixel untouched; each remaining pixel is
                    // composed on its own.
                    if (mask[maskOffset + index] != 0)
					{
                        aSrc = (byte)(((src[srcOffset + index] >> 24) & 0xFF));
                        rSrc = (byte)(((src[srcOffset + index] >> 16) & 0xFF));
                        gSrc = (byte)(((src[srcOffset + index] >> 8) & 0xFF));
                        bSrc = (byte)(((src[srcOffset + index]) & 0xFF));

                        // A full mask leaves the source alpha unchanged; a partial mask scales it,
                        // for example 200 with mask 128 gives (25600 + 255) >> 8 = 100.
                        if (mask[maskOffset + index] < 0xFF)
                            aSrc = (byte)(((aSrc * mask[maskOffset + index]) + 0xFF) >> 8); // divide by 255

                        // A fully transparent source after masking leaves the destination pixel
                        // untouched.
                        if (aSrc != 0)
						{
                            // Source colors are multiplied by their alpha, using the +255 then >>
                            // 8 approximation of dividing by 255; 200 with alpha 128 gives 100.
                            rSrc = (byte)((rSrc * aSrc + 0xFF) >> 8);
                            gSrc = (byte)((gSrc * aSrc + 0xFF) >> 8);
                            bSrc = (byte)((bSrc * aSrc + 0xFF) >> 8);

                            aDest = (byte)(((dest[destOffset + index] >> 24) & 0xFF));
                            rDest = (byte)(((dest[destOffset + index] >> 16) & 0xFF));
                            gDest = (byte)(((dest[destOffset + index] >> 8) & 0xFF));
                            bDest = (byte)(((dest[destOffset + index]) & 0xFF));

                            // The destination colors are multiplied by the destination alpha the
                            // same way, so both sides are in the same scale before MAX.
                            r = (byte)(((rDest * aDest + 0xFF) >> 8)); // Divide by 255.
                            g = (byte)(((gDest * aDest + 0xFF) >> 8));
                            b = (byte)(((bDest * aDest + 0xFF) >> 8));

                            // The complement weights carry each color into the area the other
                            // layer does not cover.
                            mDestDiff = (byte)(0xFF - aDest);
                            mSrcDiff = (byte)(0xFF - aSrc);

                            // Lighten: the larger of the two colors, each weighted by the other's
                            // alpha, plus each color times the other's transparent part, divided
                            // by 255 through the shift. Example: an opaque destination (aDest 255)
                            // with r 100 and a source with rSrc 150 at alpha 255 gives (38250 + 0
                            // + 0 + 255) >> 8 = 150.
                            r = (byte)((Math.Max(rSrc * aDest, r * aSrc) + (rSrc * mDestDiff) + (r * mSrcDiff) + 0xFF) >> 8);
                            g = (byte)((Math.Max(gSrc * aDest, g * aSrc) + (gSrc * mDestDiff) + (g * mSrcDiff) + 0xFF) >> 8);
                            b = (byte)((Math.Max(bSrc * aDest, b * aSrc) + (bSrc * mDestDiff) + (b * mSrcDiff) + 0xFF) >> 8);
                            // The result alpha is the union a + b - a*b in byte form; 128 and 128
                            // give 256 - 64 = 192.
                            a = (byte)(aSrc + aDest - ((aSrc * aDest + 0xFF) >> 8));

                            // The result is written as stored; no divide by alpha is undone here.
                            dest[destOffset + index] = (a << 24) + (r << 16) + (g << 8) + b;
                        }
                    }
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
            byte aDest, rDest, gDest, bDest, aSrc, a, r, g, b;
            byte mDestDiff, mSrcDiff;
            byte rColor = (byte)(((color >> 16) & 0xFF));
            byte gColor = (byte)(((color >> 8) & 0xFF));
            byte bColor = (byte)(((color) & 0xFF));

			unchecked
			{
                byte rSrc, gSrc, bSrc;
                for (int index = 0; index < count; index++)
				{
                    if (mask[maskOffset + index] != 0)
					{
                        // The color alpha is read for each pixel and then scaled by the mask, as
                        // in the image overload.
                        aSrc = (byte)(((color >> 24) & 0xFF));

                        if (mask[maskOffset + index] < 0xFF)
                            aSrc = (byte)(((aSrc * mask[maskOffset + index]) + 0xFF) >> 8); // divide by 255

                        if (aSrc != 0)
						{
                            // The color is multiplied by the masked alpha on each pixel, since
                            // that alpha depends on the mask.
                            rSrc = (byte)((rColor * aSrc + 0xFF) >> 8);
                            gSrc = (byte)((gColor * aSrc + 0xFF) >> 8);
                            bSrc = (byte)((bColor * aSrc + 0xFF) >> 8);

                            // The same MAX formula as the image overload follows, so solid and
                            // image sources blend alike.
                            aDest = (byte)(((dest[destOffset + index] >> 24) & 0xFF));
                            rDest = (byte)(((dest[destOffset + index] >> 16) & 0xFF));
                            gDest = (byte)(((dest[destOffset + index] >> 8) & 0xFF));
                            bDest = (byte)(((dest[destOffset + index]) & 0xFF));

                            r = (byte)(((rDest * aDest + 0xFF) >> 8)); // Divide by 255.
                            g = (byte)(((gDest * aDest + 0xFF) >> 8));
                            b = (byte)(((bDest * aDest + 0xFF) >> 8));

                            mDestDiff = (byte)(0xFF - aDest);
                            mSrcDiff = (byte)(0xFF - aSrc);

                            r = (byte)((Math.Max(rSrc * aDest, r * aSrc) + (rSrc * mDestDiff) + (r * mSrcDiff) + 0xFF) >> 8);
                            g = (byte)((Math.Max(gSrc * aDest, g * aSrc) + (gSrc * mDestDiff) + (g * mSrcDiff) + 0xFF) >> 8);
                            b = (byte)((Math.Max(bSrc * aDest, b * aSrc) + (bSrc * mDestDiff) + (b * mSrcDiff) + 0xFF) >> 8);
                            a = (byte)(aSrc + aDest - ((aSrc * aDest + 0xFF) >> 8));

                            dest[destOffset + index] = (a << 24) + (r << 16) + (g << 8) + b;
                        }
                    }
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
                byte aDest, rDest, gDest, bDest, aSrc, rSrc, gSrc, bSrc, a, r, g, b;
                byte mDestDiff, mSrcDiff;
                for (int index = 0; index < count; index++)
				{
                    if (mask[maskOffset + index] != 0)
					{
                        // Source bytes are in B, G, R, A order, 4 per pixel.
                        bSrc = src[srcOffset + (index * 4) + 0];
                        gSrc = src[srcOffset + (index * 4) + 1];
                        rSrc = src[srcOffset + (index * 4) + 2];
                        aSrc = src[srcOffset + (index * 4) + 3];

                        if (mask[maskOffset + index] < 0xFF)
                            aSrc = (byte)(((aSrc * mask[maskOffset + index]) + 0xFF) >> 8); // divide by 255

                        if (aSrc != 0)
						{
                            bSrc = (byte)((bSrc * aSrc + 0xFF) >> 8);
                            gSrc = (byte)((gSrc * aSrc + 0xFF) >> 8);
                            rSrc = (byte)((rSrc * aSrc + 0xFF) >> 8);

                            // The destination is read as B, G, R, A and written back in the same
                            // order below.
                            aDest = dest[destOffset + (index * 4) + 3];
                            rDest = dest[destOffset + (index * 4) + 2];
                            gDest = dest[destOffset + (index * 4) + 1];
                            bDest = dest[destOffset + (index * 4) + 0];

                            r = (byte)(((rDest * aDest + 0xFF) >> 8)); // Divide by 255.
                            g = (byte)(((gDest * aDest + 0xFF) >> 8));
                            b = (byte)(((bDest * aDest + 0xFF) >> 8));

                            mDestDiff = (byte)(0xFF - aDest);
                            mSrcDiff = (byte)(0xFF - aSrc);

                            r = (byte)((Math.Max(rSrc * aDest, r * aSrc) + (rSrc * mDestDiff) + (r * mSrcDiff) + 0xFF) >> 8);
                            g = (byte)((Math.Max(gSrc * aDest, g * aSrc) + (gSrc * mDestDiff) + (g * mSrcDiff) + 0xFF) >> 8);
                            b = (byte)((Math.Max(bSrc * aDest, b * aSrc) + (bSrc * mDestDiff) + (b * mSrcDiff) + 0xFF) >> 8);
                            a = (byte)(aSrc + aDest - ((aSrc * aDest + 0xFF) >> 8));

                            // The bytes are written back in B, G, R, A order to match how they
                            // were read.
                            dest[destOffset + (index * 4) + 0] = b;
                            dest[destOffset + (index * 4) + 1] = g;
                            dest[destOffset + (index * 4) + 2] = r;
                            dest[destOffset + (index * 4) + 3] = a;
                        }
                    }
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
			byte aDest, rDest, gDest, bDest, aSrc, a, r, g, b;
            byte mDestDiff, mSrcDiff;
            byte rColor = (byte)(((color >> 16) & 0xFF));
            byte gColor = (byte)(((color >> 8) & 0xFF));
            byte bColor = (byte)(((color) & 0xFF));

            unchecked
			{
                byte rSrc, gSrc, bSrc;
                for (int index = 0; index < count; index++)
				{
                    if (mask[maskOffset + index] != 0)
					{
                        aSrc = (byte)(((color >> 24) & 0xFF));

                        if (mask[maskOffset + index] < 0xFF)
                            aSrc = (byte)(((aSrc * mask[maskOffset + index]) + 0xFF) >> 8); // divide by 255

                        if (aSrc != 0)
						{
                            rSrc = (byte)((rColor * aSrc + 0xFF) >> 8);
                            gSrc = (byte)((gColor * aSrc + 0xFF) >> 8);
                            bSrc = (byte)((bColor * aSrc + 0xFF) >> 8);

                            // This overload reads and writes the destination as B, G, R, A, as
                            // the image overload above does.
                            rDest = dest[destOffset + (index * 4) + 2];
                            gDest = dest[destOffset + (index * 4) + 1];
                            bDest = dest[destOffset + (index * 4) + 0];
                            aDest = dest[destOffset + (index * 4) + 3];

                            r = (byte)(((rDest * aDest + 0xFF) >> 8)); // Divide by 255.
                            g = (byte)(((gDest * aDest + 0xFF) >> 8));
                            b = (byte)(((bDest * aDest + 0xFF) >> 8));

                            mDestDiff = (byte)(0xFF - aDest);
                            mSrcDiff = (byte)(0xFF - aSrc);

                            r = (byte)((Math.Max(rSrc * aDest, r * aSrc) + (rSrc * mDestDiff) + (r * mSrcDiff) + 0xFF) >> 8);
                            g = (byte)((Math.Max(gSrc * aDest, g * aSrc) + (gSrc * mDestDiff) + (g * mSrcDiff) + 0xFF) >> 8);
                            b = (byte)((Math.Max(bSrc * aDest, b * aSrc) + (bSrc * mDestDiff) + (b * mSrcDiff) + 0xFF) >> 8);
                            a = (byte)(aSrc + aDest - ((aSrc * aDest + 0xFF) >> 8));

                            dest[destOffset + (index * 4) + 0] = b;
                            dest[destOffset + (index * 4) + 1] = g;
                            dest[destOffset + (index * 4) + 2] = r;
                            dest[destOffset + (index * 4) + 3] = a;
                        }
                    }
                }
            }
		}

        /// <summary>
        /// Composes the source pixels (Format32bppPArgb) with the pixels of the destination buffer (Format24bppRgb).
        /// </summary>
        /// <param name="dest"> The target buffer (Format24bppRgb). </param>
        /// <param name="destOffset"> The offset of the first pixel in the target buffer. </param>
        /// <param name="count"> Number of pixels to set. </param>
        /// <param name="src"> The source pixel buffer (Format32bppPArgb). </param>
        /// <param name="srcOffset"> The offset of the first pixel in the source buffer. </param>
        /// <param name="mask"> The mask buffer (Format8bppIndexed). </param>
        /// <param name="maskOffset"> The mask buffer (Format8bppIndexed) offset. </param>
        internal override void PublishStub(byte[] dest, int destOffset, int count, byte[] src, int srcOffset, byte[] mask, int maskOffset)
		{
			unchecked
			{
                // The 3-byte destination has no alpha, so it is treated as opaque; with aDest 255,
                // mDestDiff is 0 and the destination colors keep their value after the
                // pre-multiply step.
                byte alphaDest = 0xFF;
                byte aDest, rDest, gDest, bDest, aSrc, rSrc, gSrc, bSrc, r, g, b;
                byte mDestDiff, mSrcDiff;
                for (int index = 0; index < count; index++)
				{
                    if (mask[maskOffset + index] != 0)
					{
                        bSrc = src[srcOffset + (index * 4)];
                        gSrc = src[srcOffset + (index * 4) + 1];
                        rSrc = src[srcOffset + (index * 4) + 2];
                        aSrc = src[srcOffset + (index * 4) + 3];

                        if (mask[maskOffset + index] < 0xFF)
                            aSrc = (byte)(((aSrc * mask[maskOffset + index]) + 0xFF) >> 8); // divide by 255

                        if (aSrc != 0)
						{
                            bSrc = (byte)((bSrc * aSrc + 0xFF) >> 8);
                            gSrc = (byte)((gSrc * aSrc + 0xFF) >> 8);
                            rSrc = (byte)((rSrc * aSrc + 0xFF) >> 8);

                            aDest = alphaDest;
                            bDest = dest[destOffset + (index * 3)];
                            gDest = dest[destOffset + (index * 3) + 1];
                            rDest = dest[destOffset + (index * 3) + 2];

                            // With aDest 255, (x * 255 + 255) >> 8 returns x for every byte, so
                            // this step leaves the color unchanged.
                            r = (byte)(((rDest * aDest + 0xFF) >> 8)); // Divide by 255.
                            g = (byte)(((gDest * aDest + 0xFF) >> 8));
                            b = (byte)(((bDest * aDest + 0xFF) >> 8));

                            mDestDiff = (byte)(0xFF - aDest);
                            mSrcDiff = (byte)(0xFF - aSrc);

                            // No alpha is computed here because the destination stores none.
                            r = (byte)((Math.Max(rSrc * aDest, r * aSrc) + (rSrc * mDestDiff) + (r * mSrcDiff) + 0xFF) >> 8);
                            g = (byte)((Math.Max(gSrc * aDest, g * aSrc) + (gSrc * mDestDiff) + (g * mSrcDiff) + 0xFF) >> 8);
                            b = (byte)((Math.Max(bSrc * aDest, b * aSrc) + (bSrc * mDestDiff) + (b * mSrcDiff) + 0xFF) >> 8);

                            // The destination is written in B, G, R order, matching the read
                            // above.
                            dest[destOffset + (index * 3) + 0] = b;
                            dest[destOffset + (index * 3) + 1] = g;
                            dest[destOffset + (index * 3) + 2] = r;
                        }
                    }
                }
            }
		}

        /// <summary>
        /// Composes a solid color (Format32bppPArgb) with the pixels of the destination buffer (3 bytes per pixel).
        /// </summary>
        /// <param name="dest"> The target buffer (3 bytes per pixel). </param>
        /// <param name="destOffset"> The offset of the first pixel in the target buffer. </param>
        /// <param name="count"> Number of pixels to set. </param>
        /// <param name="color"> The solid color (color to compose with, Format32bppPArgb). </param>
        /// <param name="mask"> The mask buffer (Format8bppIndexed). </param>
        /// <param name="maskOffset"> The mask buffer (Format8bppIndexed) offset. </param>
        internal override void PublishStub(byte[] dest, int destOffset, int count, int color, byte[] mask, int maskOffset)
		{
			// The destination is treated as opaque, as in the image overload.
			byte alphaDest = 0xFF;
            byte aDest, rDest, gDest, bDest, aSrc, r, g, b;
            byte mDestDiff, mSrcDiff;
            byte rColor = (byte)(((color >> 16) & 0xFF));
            byte gColor = (byte)(((color >> 8) & 0xFF));
            byte bColor = (byte)(((color) & 0xFF));

            unchecked
			{
                byte rSrc, gSrc, bSrc;
                for (int index = 0; index < count; index++)
				{
                    if (mask[maskOffset + index] != 0)
					{
                        aSrc = (byte)(((color >> 24) & 0xFF));

                        if (mask[maskOffset + index] < 0xFF)
                            aSrc = (byte)(((aSrc * mask[maskOffset + index]) + 0xFF) >> 8); // divide by 255

                        if (aSrc != 0)
						{
                            rSrc = (byte)((rColor * aSrc + 0xFF) >> 8);
                            gSrc = (byte)((gColor * aSrc + 0xFF) >> 8);
                            bSrc = (byte)((bColor * aSrc + 0xFF) >> 8);

                            aDest = alphaDest;
                            // This overload reads and writes the 3 destination bytes as B, G, R,
                            // as the image overload does.
                            bDest = dest[destOffset + (index * 3)];
                            gDest = dest[destOffset + (index * 3) + 1];
                            rDest = dest[destOffset + (index * 3) + 2];

                            r = (byte)(((rDest * aDest + 0xFF) >> 8)); // Divide by 255.
                            g = (byte)(((gDest * aDest + 0xFF) >> 8));
                            b = (byte)(((bDest * aDest + 0xFF) >> 8));

                            mDestDiff = (byte)(0xFF - aDest);
                            mSrcDiff = (byte)(0xFF - aSrc);

                            r = (byte)((Math.Max(rSrc * aDest, r * aSrc) + (rSrc * mDestDiff) + (r * mSrcDiff) + 0xFF) >> 8);
                            g = (byte)((Math.Max(gSrc * aDest, g * aSrc) + (gSrc * mDestDiff) + (g * mSrcDiff) + 0xFF) >> 8);
                            b = (byte)((Math.Max(bSrc * aDest, b * aSrc) + (bSrc * mDestDiff) + (b * mSrcDiff) + 0xFF) >> 8);

                            dest[destOffset + (index * 3) + 0] = b;
                            dest[destOffset + (index * 3) + 1] = g;
                            dest[destOffset + (index * 3) + 2] = r;
                        }
                    }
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
            // The 1-byte gray destination has no alpha and is treated as opaque.
            byte alphaDest = 0xFF;

            unchecked
			{
                byte srcAlpha, graySrc, grayDest, gray;
                byte mDestDiff, mSrcDiff;

                for (int index = 0; index < count; index++)
				{
                    if (mask[maskOffset + index] != 0)
					{
                        // The source has 2 bytes per pixel, gray then alpha.
                        graySrc = src[srcOffset + (index * 2) + 0];
                        srcAlpha = src[srcOffset + (index * 2) + 1];

                        if (mask[maskOffset + index] < 0xFF)
                            srcAlpha = (byte)(((srcAlpha * mask[maskOffset + index]) + 0xFF) >> 8); // divide by 255

                        if (srcAlpha != 0)
						{
                            // The source gray is multiplied by its masked alpha before MAX, as the
                            // colors are in the 32-bit overloads.
                            graySrc = (byte)((graySrc * srcAlpha + 0xFF) >> 8);
                            grayDest = dest[destOffset + index];
                            gray = (byte)((grayDest * alphaDest + 0xFF) >> 8);

                            mDestDiff = (byte)(0xFF - alphaDest);
                            mSrcDiff = (byte)(0xFF - srcAlpha);

                            // With alphaDest 255, mDestDiff is 0, so the result is the larger of
                            // the two weighted grays plus the destination gray times the source's
                            // transparent part. Example: gray 100 with opaque source gray 150
                            // gives 150.
                            grayDest = (byte)((Math.Max(graySrc * alphaDest, gray * srcAlpha) + (graySrc * mDestDiff) + (gray * mSrcDiff) + 0xFF) >> 8);
                            dest[destOffset + index] = grayDest;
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
            byte alphaDest = 0xFF;
            byte grayDest, gray, srcAlpha;
            byte grayColor = (byte)(color & 0xFF);

            unchecked
			{
                byte graySrc, mDestDiff, mSrcDiff;
                for (int index = 0; index < count; index++)
				{
                    if (mask[maskOffset + index] != 0)
					{
                        // The color alpha is in the second byte; gray is in the low byte.
                        srcAlpha = (byte)((color >> 8) & 0xFF);

                        if (mask[maskOffset + index] < 0xFF)
                            srcAlpha = (byte)(((srcAlpha * mask[maskOffset + index]) + 0xFF) >> 8); // divide by 255

                        if (srcAlpha != 0)
						{
                            graySrc = (byte)((grayColor * srcAlpha + 0xFF) >> 8);
                            grayDest = dest[destOffset + index];
                            gray = (byte)((grayDest * alphaDest + 0xFF) >> 8);

                            mDestDiff = (byte)(0xFF - alphaDest);
                            mSrcDiff = (byte)(0xFF - srcAlpha);

                            grayDest = (byte)((Math.Max(graySrc * alphaDest, gray * srcAlpha) + (graySrc * mDestDiff) + (gray * mSrcDiff) + 0xFF) >> 8);
                            dest[destOffset + index] = grayDest;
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
                byte srcAlpha, graySrc, grayDest, aDest, gray;
                byte mDestDiff, mSrcDiff;

                for (int index = 0; index < count; index++)
				{
                    if (mask[maskOffset + index] != 0)
					{
                        // Both buffers are gray then alpha, 2 bytes per pixel.
                        graySrc = src[srcOffset + (index * 2) + 0];
                        srcAlpha = src[srcOffset + (index * 2) + 1];

                        if (mask[maskOffset + index] < 0xFF)
                            srcAlpha = (byte)(((srcAlpha * mask[maskOffset + index]) + 0xFF) >> 8); // divide by 255

                        if (srcAlpha != 0)
						{
                            graySrc = (byte)((graySrc * srcAlpha + 0xFF) >> 8);
                            grayDest = dest[destOffset + (index * 2) + 0];
                            aDest = dest[destOffset + (index * 2) + 1];
                            // The destination gray is multiplied by its own alpha before the MAX
                            // blend.
                            gray = (byte)((grayDest * aDest + 0xFF) >> 8);

                            mDestDiff = (byte)(0xFF - aDest);
                            mSrcDiff = (byte)(0xFF - srcAlpha);

                            grayDest = (byte)((Math.Max(graySrc * aDest, gray * srcAlpha) + (graySrc * mDestDiff) + (gray * mSrcDiff) + 0xFF) >> 8);
                            // The stored alpha becomes the union of source and destination; 128
                            // and 128 give 192.
                            aDest = (byte)(srcAlpha + aDest - ((srcAlpha * aDest + 0xFF) >> 8));
                            dest[destOffset + (index * 2) + 0] = grayDest;
                            dest[destOffset + (index * 2) + 1] = aDest;
                        }
                    }
                }
            }
		}

        /// <summary>
        /// Composes a solid color (gray and alpha) with the pixels of the destination buffer (gray and alpha, 2 bytes per pixel).
        /// </summary>
        /// <param name="dest"> The target buffer (2 bytes per pixel). </param>
        /// <param name="destOffset"> The offset of the first pixel in the target buffer. </param>
        /// <param name="count"> Number of pixels to set. </param>
        /// <param name="color"> The solid color (gray in the low byte, alpha in the next byte). </param>
        /// <param name="mask"> The mask buffer (Format8bppIndexed). </param>
        /// <param name="maskOffset"> The mask buffer (Format8bppIndexed) offset. </param>
        internal override void HideAddin(byte[] dest, int destOffset, int count, int color, byte[] mask, int maskOffset)
		{
            byte grayDest, aDest, gray, srcAlpha;
            byte grayColor = (byte)(color & 0xFF);

			unchecked
			{
                byte graySrc, mDestDiff, mSrcDiff;
                for (int index = 0; index < count; index++)
				{
                    if (mask[maskOffset + index] != 0)
					{
                        // The color alpha is re-read for each pixel, then scaled by that pixel's
                        // mask.
                        srcAlpha = (byte)((color >> 8) & 0xFF);

                        if (mask[maskOffset + index] < 0xFF)
                            srcAlpha = (byte)(((srcAlpha * mask[maskOffset + index]) + 0xFF) >> 8); // divide by 255

                        if (srcAlpha != 0)
						{
                            // Solid gray is multiplied by the masked alpha each pixel, since that
                            // alpha depends on the mask.
                            graySrc = (byte)((grayColor * srcAlpha + 0xFF) >> 8);
                            grayDest = dest[destOffset + (index * 2) + 0];
                            aDest = dest[destOffset + (index * 2) + 1];
                            gray = (byte)((grayDest * aDest + 0xFF) >> 8);

                            mDestDiff = (byte)(0xFF - aDest);
                            mSrcDiff = (byte)(0xFF - srcAlpha);

                            grayDest = (byte)((Math.Max(graySrc * aDest, gray * srcAlpha) + (graySrc * mDestDiff) + (gray * mSrcDiff) + 0xFF) >> 8);
                            aDest = (byte)(srcAlpha + aDest - ((srcAlpha * aDest + 0xFF) >> 8));
                            dest[destOffset + (index * 2) + 0] = grayDest;
                            dest[destOffset + (index * 2) + 1] = aDest;
                        }
                    }
                }
            }
		}
        #endregion
    }
}
