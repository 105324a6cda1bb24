/*
 * Blends an incoming color into a run of destination pixels, in place, under a per-pixel coverage
 * byte, using the hard-light formula on premultiplied channels with the branch chosen by the
 * incoming color. Each method walks containerInstance pixels, skips zero coverage, scales the
 * incoming color by partial coverage, skips a zero resulting alpha, then blends every channel and
 * stores it back. The overloads differ only in layout: packed ARGB ints, four-byte RGBA,
 * three-byte RGB over an opaque destination, and a two-byte value-plus-alpha source over a
 * one-byte destination, each taking either a source span or one packed int color. No fields exist,
 * so calls share no state.
 */
namespace MivaFen.Render.Uwp
{
    /// <summary>
    /// Overrides the DialogManager blend entry points; nameMap is always the destination and is
    /// modified in place, while the source, coverage and offsets are only read.
    /// </summary>
    internal class ControlDesigner : DialogManager
    {
        public ControlDesigner()
        {
        }
        /// <summary>
        /// Packed-int to packed-int case: source pixels come from pathMap starting at handlerList,
        /// coverage bytes from timerList starting at currentOutput, and results go to nameMap
        /// starting at currentHandler, one int per pixel.
        /// </summary>
        internal override void SplitResource(int[] nameMap, int currentHandler, int containerInstance, int[] pathMap, int handlerList, byte[] timerList, int currentOutput)
        {
            // Unchecked keeps the int-to-byte casts truncating instead of throwing if the project
            // is built with overflow checking.
            unchecked
            {
                // Letters c hold the incoming (source) channels and letters s the destination
                // channels; s is reused for the blended results.
                byte sa, sr, sg, sb, ca, cr, cg, cb;
				
                for (int index = 0; index < containerInstance; index++)
                {
                    // Zero coverage leaves the destination pixel untouched, so no read or write
                    // happens for it.
                    if (timerList[currentOutput + index] != 0)
                    {
                        // Packed layout is alpha in bits 24-31, then red, green and blue in
                        // descending bytes.
                        ca = (byte)((pathMap[handlerList + index] >> 24) & 0xFF);
                        cr = (byte)((pathMap[handlerList + index] >> 16) & 0xFF);
                        cg = (byte)((pathMap[handlerList + index] >> 8) & 0xFF);
                        cb = (byte)((pathMap[handlerList + index]) & 0xFF);

                        // Full coverage (255) skips scaling so an opaque source stays exactly
                        // unchanged.
                        if (timerList[currentOutput + index] < 255)
                        {
                            // (x * cover + 255) >> 8 approximates x * cover / 255 rounding up, for
                            // example 200 * 128 = 25600, plus 255 gives 25855, shifted gives 100;
                            // any nonzero x with nonzero cover stays at least 1, since 1 * 1 + 255
                            // = 256 gives 1.
                            ca = (byte)((ca * timerList[currentOutput + index] + 255) >> 8);
                            cr = (byte)((cr * timerList[currentOutput + index] + 255) >> 8);
                            cg = (byte)((cg * timerList[currentOutput + index] + 255) >> 8);
                            cb = (byte)((cb * timerList[currentOutput + index] + 255) >> 8);
                        }
                        // Because the scaling rounds up, ca is zero here only when the source
                        // alpha itself was zero.
                        if (ca != 0)
                        {
                            sa = (byte)((nameMap[currentHandler + index] >> 24) & 0xFF);
                            sr = (byte)((nameMap[currentHandler + index] >> 16) & 0xFF);
                            sg = (byte)((nameMap[currentHandler + index] >> 8) & 0xFF);
                            sb = (byte)((nameMap[currentHandler + index]) & 0xFF);

                            // These are the 1 - alpha factors of the formula in byte units; frame
                            // is the product of both alphas.
                            var inverseSA = (byte)(255 - sa);
                            var inverseCA = (byte)(255 - ca);
                            var frame = ca * sa;
                                                        
                            // When twice the source channel is below the source alpha this uses
                            // 2*c*s, otherwise alpha product minus 2*(sa-s)*(ca-c), both plus the
                            // uncovered terms, then divided by 256. With both alphas 255, cr 100
                            // and sr 200 gives 40000 >> 8 = 156; cr 200 and sr 100 gives 65025 -
                            // 17050 + 255 = 48230 >> 8 = 188.
                            sr = (byte)(((2 * cr < ca ? 2 * cr * sr + cr * inverseSA + sr * inverseCA : frame - 2 * (sa - sr) * (ca - cr) + cr * inverseSA + sr * inverseCA + 255)) >> 8);
                            sg = (byte)(((2 * cg < ca ? 2 * cg * sg + cg * inverseSA + sg * inverseCA : frame - 2 * (sa - sg) * (ca - cg) + cg * inverseSA + sg * inverseCA + 255)) >> 8);
                            sb = (byte)(((2 * cb < ca ? 2 * cb * sb + cb * inverseSA + sb * inverseCA : frame - 2 * (sa - sb) * (ca - cb) + cb * inverseSA + sb * inverseCA + 255)) >> 8);
                            // Source-over alpha, ca + sa - ca*sa/255; for ca 128 and sa 128, 16384
                            // + 255 = 16639 >> 8 = 64, so 256 - 64 = 192.
                            sa = (byte)(ca + sa - ((ca * sa + 255) >> 8));
                            
                            // Repacks in the same ARGB order it was read; an alpha of 128 or more
                            // makes the int negative, which is the expected bit pattern.
                            nameMap[currentHandler + index] = (sa << 24) + (sr << 16) + (sg << 8) + sb;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Solid-color variant of the packed-int blend: pathMap is one packed ARGB color used for
        /// every pixel, and coverage comes from handlerList starting at timerList.
        /// </summary>
        internal override void SplitResource(int[] nameMap, int currentHandler, int containerInstance, int pathMap, byte[] handlerList, int timerList)
        {
            unchecked
            {
                byte sa, sr, sg, sb, ca, cr, cg, cb;
                
                for (int index = 0; index < containerInstance; index++)
                {
                    if (handlerList[timerList + index] != 0)
                    {
                        // The color is re-extracted each pixel because the coverage scaling below
                        // overwrites these locals.
                        ca = (byte)((pathMap >> 24) & 0xFF);
                        cr = (byte)((pathMap >> 16) & 0xFF);
                        cg = (byte)((pathMap >> 8) & 0xFF);
                        cb = (byte)((pathMap) & 0xFF);

                        // Same up-rounding scale by coverage as the span overload, leaving 255
                        // coverage unscaled.
                        if (handlerList[timerList + index] < 255)
                        {
                            ca = (byte)((ca * handlerList[timerList + index] + 255) >> 8);
                            cr = (byte)((cr * handlerList[timerList + index] + 255) >> 8);
                            cg = (byte)((cg * handlerList[timerList + index] + 255) >> 8);
                            cb = (byte)((cb * handlerList[timerList + index] + 255) >> 8);
                        }
                        // Only a zero source alpha reaches this skip, because scaling never rounds
                        // a nonzero alpha down to zero.
                        if (ca != 0)
                        {
                            sa = (byte)((nameMap[currentHandler + index] >> 24) & 0xFF);
                            sr = (byte)((nameMap[currentHandler + index] >> 16) & 0xFF);
                            sg = (byte)((nameMap[currentHandler + index] >> 8) & 0xFF);
                            sb = (byte)((nameMap[currentHandler + index]) & 0xFF);

                            var inverseSA = (byte)(255 - sa);
                            var inverseCA = (byte)(255 - ca);
                            var frame = ca * sa;

                            // Same hard-light branch test on the incoming channel against its
                            // alpha, applied to each color channel.
                            sr = (byte)(((2 * cr < ca ? 2 * cr * sr + cr * inverseSA + sr * inverseCA : frame - 2 * (sa - sr) * (ca - cr) + cr * inverseSA + sr * inverseCA + 255)) >> 8);
                            sg = (byte)(((2 * cg < ca ? 2 * cg * sg + cg * inverseSA + sg * inverseCA : frame - 2 * (sa - sg) * (ca - cg) + cg * inverseSA + sg * inverseCA + 255)) >> 8);
                            sb = (byte)(((2 * cb < ca ? 2 * cb * sb + cb * inverseSA + sb * inverseCA : frame - 2 * (sa - sb) * (ca - cb) + cb * inverseSA + sb * inverseCA + 255)) >> 8);
                            sa = (byte)(ca + sa - ((ca * sa + 255) >> 8));

                            // Written back as one packed ARGB int, replacing the destination
                            // pixel.
                            nameMap[currentHandler + index] = (sa << 24) + (sr << 16) + (sg << 8) + sb;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Byte-buffer variant: each pixel is four bytes in red, green, blue, alpha order, so
        /// offsets advance by 4 * index while coverage advances by one byte per pixel.
        /// </summary>
        internal override void SplitResource(byte[] nameMap, int currentHandler, int containerInstance, byte[] pathMap, int handlerList, byte[] timerList, int currentOutput)
        {
            unchecked
            {
                byte sa, sr, sg, sb, ca, cr, cg, cb;
				
                for (int index = 0; index < containerInstance; index++)
                {
                    if (timerList[currentOutput + index] != 0)
                    {
                        // Unlike the packed ints, alpha is the last byte here, at offset +3.
                        cr = pathMap[handlerList + 4 * index];
						cg = pathMap[handlerList + 4 * index + 1];
						cb = pathMap[handlerList + 4 * index + 2];
						ca = pathMap[handlerList + 4 * index + 3];

                        if (timerList[currentOutput + index] < 255)
                        {
                            ca = (byte)((ca * timerList[currentOutput + index] + 255) >> 8);
                            cr = (byte)((cr * timerList[currentOutput + index] + 255) >> 8);
                            cg = (byte)((cg * timerList[currentOutput + index] + 255) >> 8);
                            cb = (byte)((cb * timerList[currentOutput + index] + 255) >> 8);
                        }
                        if (ca != 0)
                        {
                            // Destination bytes use the same red, green, blue, alpha order at
                            // currentHandler + 4 * index.
                            sr = nameMap[currentHandler + 4 * index];
							sg = nameMap[currentHandler + 4 * index + 1];
							sb = nameMap[currentHandler + 4 * index + 2];
							sa = nameMap[currentHandler + 4 * index + 3];

                            var inverseSA = (byte)(255 - sa);
                            var inverseCA = (byte)(255 - ca);
                            var frame = ca * sa;
                                                        
                            // Same blend arithmetic as the packed overloads; only the load and
                            // store layout differ.
                            sr = (byte)(((2 * cr < ca ? 2 * cr * sr + cr * inverseSA + sr * inverseCA : frame - 2 * (sa - sr) * (ca - cr) + cr * inverseSA + sr * inverseCA + 255)) >> 8);
                            sg = (byte)(((2 * cg < ca ? 2 * cg * sg + cg * inverseSA + sg * inverseCA : frame - 2 * (sa - sg) * (ca - cg) + cg * inverseSA + sg * inverseCA + 255)) >> 8);
                            sb = (byte)(((2 * cb < ca ? 2 * cb * sb + cb * inverseSA + sb * inverseCA : frame - 2 * (sa - sb) * (ca - cb) + cb * inverseSA + sb * inverseCA + 255)) >> 8);

                            // Alpha is updated after the color channels because they still need
                            // the old destination alpha through inverseSA and frame.
                            sa = (byte)(ca + sa - ((ca * sa + 255) >> 8));
                            
                            // Stored back in the same four-byte order as read.
                            nameMap[currentHandler + 4 * index] = sr;
							nameMap[currentHandler + 4 * index + 1] = sg;
							nameMap[currentHandler + 4 * index + 2] = sb;
							nameMap[currentHandler + 4 * index + 3] = sa;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Solid packed ARGB color blended into four-byte RGBA destination pixels, with coverage
        /// bytes read from handlerList starting at timerList.
        /// </summary>
        internal override void SplitResource(byte[] nameMap, int currentHandler, int containerInstance, int pathMap, byte[] handlerList, int timerList)
        {
            unchecked
            {
                byte sa, sr, sg, sb, ca, cr, cg, cb;
				
                for (int index = 0; index < containerInstance; index++)
                {
                    if (handlerList[timerList + index] != 0)
                    {
                        // The int color keeps alpha in the top byte even though the destination
                        // stores alpha last.
                        ca = (byte)((pathMap >> 24) & 0xFF);
                        cr = (byte)((pathMap >> 16) & 0xFF);
                        cg = (byte)((pathMap >> 8) & 0xFF);
                        cb = (byte)((pathMap) & 0xFF);

                        if (handlerList[timerList + index] < 255)
                        {
                            ca = (byte)((ca * handlerList[timerList + index] + 255) >> 8);
                            cr = (byte)((cr * handlerList[timerList + index] + 255) >> 8);
                            cg = (byte)((cg * handlerList[timerList + index] + 255) >> 8);
                            cb = (byte)((cb * handlerList[timerList + index] + 255) >> 8);
                        }
                        if (ca != 0)
                        {
                           	// Destination alpha at +3 feeds both the blend and the new alpha.
                           	sr = nameMap[currentHandler + 4 * index];
							sg = nameMap[currentHandler + 4 * index + 1];
							sb = nameMap[currentHandler + 4 * index + 2];
							sa = nameMap[currentHandler + 4 * index + 3];

                            var inverseSA = (byte)(255 - sa);
                            var inverseCA = (byte)(255 - ca);
                            var frame = ca * sa;

                            sr = (byte)(((2 * cr < ca ? 2 * cr * sr + cr * inverseSA + sr * inverseCA : frame - 2 * (sa - sr) * (ca - cr) + cr * inverseSA + sr * inverseCA + 255)) >> 8);
                            sg = (byte)(((2 * cg < ca ? 2 * cg * sg + cg * inverseSA + sg * inverseCA : frame - 2 * (sa - sg) * (ca - cg) + cg * inverseSA + sg * inverseCA + 255)) >> 8);
                            sb = (byte)(((2 * cb < ca ? 2 * cb * sb + cb * inverseSA + sb * inverseCA : frame - 2 * (sa - sb) * (ca - cb) + cb * inverseSA + sb * inverseCA + 255)) >> 8);


                            // Source-over alpha as in the other overloads, written to the fourth
                            // byte of the pixel.
                            sa = (byte)(ca + sa - ((ca * sa + 255) >> 8));
                            
                            nameMap[currentHandler + 4 * index] = sr;
							nameMap[currentHandler + 4 * index + 1] = sg;
							nameMap[currentHandler + 4 * index + 2] = sb;
							nameMap[currentHandler + 4 * index + 3] = sa;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Four-byte RGBA source span blended into a three-byte RGB destination that has no alpha
        /// channel and is treated as fully opaque.
        /// </summary>
        internal override void CleanSymbol(byte[] nameMap, int currentHandler, int containerInstance, byte[] pathMap, int handlerList, byte[] timerList, int currentOutput)
        {
            // alphaExtra stands in for the missing destination alpha as 255, which makes inverseSA
            // 0 and drops the source-over-uncovered term from each channel.
            int alphaExtra = 255;
            unchecked
            {
                // Here sa holds the incoming alpha, not a destination alpha, playing the role ca
                // has in the four-channel overloads.
                byte sr, sg, sb, cr, cg, cb, sa;
                int index = 0;
                for (; index < containerInstance; index++)
                {
                    if (timerList[currentOutput + index] != 0)
                    {
                        // Source pixels step by 4 bytes, destination pixels by 3, so the two
                        // offsets advance at different rates.
                        cr = pathMap[handlerList + 4 * index];
                        cg = pathMap[handlerList + 4 * index + 1];
                        cb = pathMap[handlerList + 4 * index + 2];
                        sa = pathMap[handlerList + 4 * index + 3];

                        // Coverage scaling rounds up as elsewhere, so sa becomes zero only when
                        // the source alpha was zero.
                        if (timerList[currentOutput + index] < 255)
                        {
                            sa = (byte)((sa * timerList[currentOutput + index] + 255) >> 8);
                            cr = (byte)((cr * timerList[currentOutput + index] + 255) >> 8);
                            cg = (byte)((cg * timerList[currentOutput + index] + 255) >> 8);
                            cb = (byte)((cb * timerList[currentOutput + index] + 255) >> 8);
                        }
                        if (sa != 0)
                        {
                            // Three destination bytes per pixel in red, green, blue order; no
                            // alpha is read or written.
                            sr = nameMap[currentHandler + 3 * index];
                            sg = nameMap[currentHandler + 3 * index + 1];
                            sb = nameMap[currentHandler + 3 * index + 2];
                            var inverseSA = (byte)(255 - alphaExtra);
                            var inverseCA = (byte)(255 - sa);
                            // With alphaExtra 255, frame is sa * 255, the alpha product for an
                            // opaque destination.
                            var frame = sa * alphaExtra;

                            // Same hard-light test with sa as the source alpha and 255 in place of
                            // the destination alpha; for sa 255, cr 100 and sr 200 gives 40000 >>
                            // 8 = 156.
                            sr = (byte)(((2 * cr < sa ? 2 * cr * sr + cr * inverseSA + sr * inverseCA : frame - 2 * (alphaExtra - sr) * (sa - cr) + cr * inverseSA + sr * inverseCA + 255)) >> 8);
                            sg = (byte)(((2 * cg < sa ? 2 * cg * sg + cg * inverseSA + sg * inverseCA : frame - 2 * (alphaExtra - sg) * (sa - cg) + cg * inverseSA + sg * inverseCA + 255)) >> 8);
                            sb = (byte)(((2 * cb < sa ? 2 * cb * sb + cb * inverseSA + sb * inverseCA : frame - 2 * (alphaExtra - sb) * (sa - cb) + cb * inverseSA + sb * inverseCA + 255)) >> 8);

                            // Only color is written; the destination stays implicitly opaque, so
                            // no alpha update is needed.
                            nameMap[currentHandler + 3 * index] = sr;
                            nameMap[currentHandler + 3 * index + 1] = sg;
                            nameMap[currentHandler + 3 * index + 2] = sb;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Solid packed ARGB color blended into the three-byte RGB destination, with coverage read
        /// from handlerList starting at timerList.
        /// </summary>
        internal override void CleanSymbol(byte[] nameMap, int currentHandler, int containerInstance, int pathMap, byte[] handlerList, int timerList)
        {
            int alphaExtra = 255;
            unchecked
            {
                byte sr, sg, sb, cr, cg, cb, sa;
                int index = 0;
                for (; index < containerInstance; index++)
                {
                    if (handlerList[timerList + index] != 0)
                    {
                        // The top byte of the packed color becomes the source alpha and is
                        // rescaled by coverage below.
                        sa = (byte)((pathMap >> 24) & 0xFF);
                        cr = (byte)((pathMap >> 16) & 0xFF);
                        cg = (byte)((pathMap >> 8) & 0xFF);
                        cb = (byte)((pathMap) & 0xFF);

                        if (handlerList[timerList + index] < 255)
                        {
                            sa = (byte)((sa * handlerList[timerList + index] + 255) >> 8);
                            cr = (byte)((cr * handlerList[timerList + index] + 255) >> 8);
                            cg = (byte)((cg * handlerList[timerList + index] + 255) >> 8);
                            cb = (byte)((cb * handlerList[timerList + index] + 255) >> 8);
                        }
                        if (sa != 0)
                        {
                            // Three-byte destination stride as in the span overload.
                            sr = nameMap[currentHandler + 3 * index];
                            sg = nameMap[currentHandler + 3 * index + 1];
                            sb = nameMap[currentHandler + 3 * index + 2];
                            var inverseSA = (byte)(255 - alphaExtra);
                            var inverseCA = (byte)(255 - sa);
                            var frame = sa * alphaExtra;

                            // Identical arithmetic to the span overload with the same
                            // opaque-destination substitution.
                            sr = (byte)(((2 * cr < sa ? 2 * cr * sr + cr * inverseSA + sr * inverseCA : frame - 2 * (alphaExtra - sr) * (sa - cr) + cr * inverseSA + sr * inverseCA + 255)) >> 8);
                            sg = (byte)(((2 * cg < sa ? 2 * cg * sg + cg * inverseSA + sg * inverseCA : frame - 2 * (alphaExtra - sg) * (sa - cg) + cg * inverseSA + sg * inverseCA + 255)) >> 8);
                            sb = (byte)(((2 * cb < sa ? 2 * cb * sb + cb * inverseSA + sb * inverseCA : frame - 2 * (alphaExtra - sb) * (sa - cb) + cb * inverseSA + sb * inverseCA + 255)) >> 8);

                            nameMap[currentHandler + 3 * index] = sr;
                            nameMap[currentHandler + 3 * index + 1] = sg;
                            nameMap[currentHandler + 3 * index + 2] = sb;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Single-channel case: the source is two bytes per pixel, value then alpha, and the
        /// destination is one byte per pixel with its alpha treated as 255.
        /// </summary>
        internal override void DisconnectActivity(byte[] nameMap, int currentHandler, int containerInstance, byte[] pathMap, int handlerList, byte[] timerList, int currentOutput)
        {
            // As in CleanSymbol, the fixed 255 makes inverseSA 0, so the result depends on the
            // scaled source, its alpha and the old destination byte.
            int alphaExtra = 255;
            unchecked
            {
                byte sa, ca, cr;
                int index = 0;
                for (; index < containerInstance; index++)
                {
                    if (timerList[currentOutput + index] != 0)
                    {
                        // Source offset steps by 2 * index while destination and coverage step by
                        // one byte per pixel.
                        cr = pathMap[handlerList + 2 * index];
                        ca = pathMap[handlerList + 2 * index + 1];

                        if (timerList[currentOutput + index] < 255)
                        {
                            ca = (byte)((ca * timerList[currentOutput + index] + 255) >> 8);
                            cr = (byte)((cr * timerList[currentOutput + index] + 255) >> 8);
                        }
                        if (ca != 0)
                        {
                            // Here sa is the destination value itself, not an alpha; it is blended
                            // and overwritten.
                            sa = nameMap[currentHandler + index];
                            var inverseSA = (byte)(255 - alphaExtra);
                            var inverseCA = (byte)(255 - ca);
                            var frame = ca * alphaExtra;

                            // Hard-light test on the single source value against its alpha; for ca
                            // 255, cr 200 and sa 100 gives 65025 - 2 * 155 * 55 + 255 = 48230 >> 8
                            // = 188.
                            sa = (byte)(((2 * cr < ca ? 2 * cr * sa + cr * inverseSA + sa * inverseCA : frame - 2 * (alphaExtra - sa) * (ca - cr) + cr * inverseSA + sa * inverseCA + 255)) >> 8);
                            nameMap[currentHandler + index] = sa;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Solid-color single-channel variant: the packed int supplies value and alpha, and
        /// coverage comes from handlerList starting at timerList.
        /// </summary>
        internal override void DisconnectActivity(byte[] nameMap, int currentHandler, int containerInstance, int pathMap, byte[] handlerList, int timerList)
        {
            int alphaExtra = 255;
            unchecked
            {
                byte sa, ca, cr;
                int index = 0;
                for (; index < containerInstance; index++)
                {
                    if (handlerList[timerList + index] != 0)
                    {
                        // Only the low two bytes are used: bits 8-15 as alpha and bits 0-7 as the
                        // value; higher bits are ignored.
                        ca = (byte)((pathMap >> 8) & 0xFF);
                        cr = (byte)((pathMap) & 0xFF);

                        // Both the value and its alpha scale by partial coverage with the same
                        // up-rounding as every other overload.
                        if (handlerList[timerList + index] < 255)
                        {
                            ca = (byte)((ca * handlerList[timerList + index] + 255) >> 8);
                            cr = (byte)((cr * handlerList[timerList + index] + 255) >> 8);
                        }
                        if (ca != 0)
                        {
                            sa = nameMap[currentHandler + index];
                            var inverseSA = (byte)(255 - alphaExtra);
                            var inverseCA = (byte)(255 - ca);
                            var frame = ca * alphaExtra;

                            // Same one-channel blend as the span overload, written back to the
                            // single destination byte.
                            sa = (byte)(((2 * cr < ca ? 2 * cr * sa + cr * inverseSA + sa * inverseCA : frame - 2 * (alphaExtra - sa) * (ca - cr) + cr * inverseSA + sa * inverseCA + 255)) >> 8);
                            nameMap[currentHandler + index] = sa;
                        }
                    }
                }
            }
        }
    }
}
