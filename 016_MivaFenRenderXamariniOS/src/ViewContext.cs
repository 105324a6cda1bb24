using MivaFen;
using MivaFen.Render;
using System;
using System.Linq;

namespace MivaFen.Render.Xamarin.iOS
{
    /// <summary>
    /// Holds no fields, so every override depends only on its arguments and writes only into the
    /// destination array passed to it.
    /// </summary>
    internal class ViewContext : ProcessHelper
    {
        /// <summary>
        /// Destination `previousMessage` and source `queryInstance` are packed ARGB ints (alpha in
        /// bits 24-31), indexed in ints from `firstColor` and `nextCategory`; the mask
        /// `managerCollection` has one byte per pixel from `cancelHandle`.
        /// </summary>
        internal override void ResolveVector(int[] previousMessage, int firstColor, int generatorList, int[] queryInstance, int nextCategory, byte[] managerCollection, int cancelHandle)
        {
            {
                // Names are reused across roles: after the premultiply steps, curveA/tmpR/tmpG
                // hold the premultiplied source R,G,B and tmpA/rsR/rsG hold the premultiplied
                // destination R,G,B.
                byte prevA, prevR, prevG, prevB, tmpR, tmpG, tmpA, rsR, rsG, rsB, rsA, curveA;
                int pixel = 0;
                for (; pixel < generatorList; pixel++)
                {
                    // A zero mask byte means no coverage, so the destination pixel keeps its old
                    // value.
                    if (managerCollection[cancelHandle + pixel] != 0)
                    {
                        // `>>` on int is arithmetic, so a pixel with alpha 128 or more (a negative
                        // int) sign-extends; the `& 255` keeps only the wanted byte.
                        rsA = (byte)(queryInstance[nextCategory + pixel] >> 24 & 255);
                        rsR = (byte)(queryInstance[nextCategory + pixel] >> 16 & 255);
                        rsG = (byte)(queryInstance[nextCategory + pixel] >> 8 & 255);
                        rsB = (byte)(queryInstance[nextCategory + pixel] & 255);
                        // At mask 255 the scaling would return rsA anyway, because (a*255+255)>>8
                        // equals a for every byte a; the branch only saves the multiply.
                        if (managerCollection[cancelHandle + pixel] < 255)
                        {
                            // (x*y+255)>>8 approximates x*y/255 and keeps 0 at 0 and 255*255 at
                            // 255; for example, alpha 200 with mask 128 gives (25600+255)>>8 =
                            // 100.
                            rsA = (byte)(rsA * managerCollection[cancelHandle + pixel] + 255 >> 8);
                        }
                        // With zero effective alpha the blend would not change the pixel; this
                        // skip also guarantees the result alpha computed below is at least 1.
                        if (rsA != 0)
                        {
                            curveA = (byte)(rsR * rsA + 255 >> 8);
                            tmpR = (byte)(rsG * rsA + 255 >> 8);
                            tmpG = (byte)(rsB * rsA + 255 >> 8);
                            prevA = (byte)(previousMessage[firstColor + pixel] >> 24 & 255);
                            prevR = (byte)(previousMessage[firstColor + pixel] >> 16 & 255);
                            prevG = (byte)(previousMessage[firstColor + pixel] >> 8 & 255);
                            prevB = (byte)(previousMessage[firstColor + pixel] & 255);
                            // Overwrites rsR and rsG with destination values, so the source
                            // premultiplies above must run first or the source green and blue
                            // would be lost.
                            tmpA = (byte)(prevR * prevA + 255 >> 8);
                            rsR = (byte)(prevG * prevA + 255 >> 8);
                            rsG = (byte)(prevB * prevA + 255 >> 8);
                            // pA and qA are 1 - alpha on the 0..255 scale, weighting the parts
                            // where only one of the two layers covers.
                            byte pA = (byte)(255 - prevA);
                            byte qA = (byte)(255 - rsA);
                            // Sums in 255*255 units before the final +255>>8. Example: an opaque
                            // source red of 255 over an opaque destination red of 0 gives
                            // Max(65025, 0) + 0 + 0 = 65025, and (65025+255)>>8 = 255.
                            prevR = (byte)(Math.Max(curveA * prevA, tmpA * rsA) + curveA * pA + tmpA * qA + 255 >> 8);
                            prevG = (byte)(Math.Max(tmpR * prevA, rsR * rsA) + tmpR * pA + rsR * qA + 255 >> 8);
                            prevB = (byte)(Math.Max(tmpG * prevA, rsG * rsA) + tmpG * pA + rsG * qA + 255 >> 8);
                            // Result alpha is as + ab - as*ab. Since (as*ab+255)>>8 never exceeds
                            // ab, the result is at least as, which is at least 1, so the divisions
                            // below never divide by zero. Example: 128 and 128 give 256 - 64 =
                            // 192.
                            prevA = (byte)(rsA + prevA - (rsA * prevA + 255 >> 8));
                            // Undoes the premultiply, rounding to nearest via + prevA/2; Min caps
                            // values that rounding pushes past 255. Example: premultiplied 100 at
                            // alpha 128 gives (25500+64)/128 = 199.
                            prevR = (byte)System.Math.Min(255, (prevR * 255 + prevA / 2) / prevA);
                            prevG = (byte)System.Math.Min(255, (prevG * 255 + prevA / 2) / prevA);
                            prevB = (byte)System.Math.Min(255, (prevB * 255 + prevA / 2) / prevA);
                            // An alpha of 128 or more sets the sign bit of the packed int, which
                            // is why every read masks after shifting.
                            previousMessage[firstColor + pixel] = (prevA << 24) + (prevR << 16) + (prevG << 8) + prevB;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Single-color variant: `queryInstance` is one packed ARGB color, `nextCategory` is the
        /// mask array and `managerCollection` its starting index. The color's RGB is unpacked once,
        /// outside the loop.
        /// </summary>
        internal override void ResolveVector(int[] previousMessage, int firstColor, int generatorList, int queryInstance, byte[] nextCategory, int managerCollection)
        {
            byte prevA, prevR, prevG, prevB, tmpR, tmpG, clipA, curveA;
            var srcR = (byte)(queryInstance >> 16 & 255);
            var srcG = (byte)(queryInstance >> 8 & 255);
            var srcB = (byte)(queryInstance & 255);
            {
                byte rsR, rsG, rsB;
                int pixel = 0;
                for (; pixel < generatorList; pixel++)
                {
                    if (nextCategory[managerCollection + pixel] != 0)
                    {
                        // Reloaded from the color for each pixel because the mask scaling below
                        // overwrites clipA; reading it once before the loop would compound the
                        // scaling pixel after pixel.
                        clipA = (byte)(queryInstance >> 24 & 255);
                        if (nextCategory[managerCollection + pixel] < 255)
                        {
                            clipA = (byte)(clipA * nextCategory[managerCollection + pixel] + 255 >> 8);
                        }
                        if (clipA != 0)
                        {
                            // Here rsR/rsG/rsB hold the premultiplied source and curveA/tmpR/tmpG
                            // the premultiplied destination, the reverse of the buffer overload's
                            // use of these names.
                            rsR = (byte)(srcR * clipA + 255 >> 8);
                            rsG = (byte)(srcG * clipA + 255 >> 8);
                            rsB = (byte)(srcB * clipA + 255 >> 8);
                            prevA = (byte)(previousMessage[firstColor + pixel] >> 24 & 255);
                            prevR = (byte)(previousMessage[firstColor + pixel] >> 16 & 255);
                            prevG = (byte)(previousMessage[firstColor + pixel] >> 8 & 255);
                            prevB = (byte)(previousMessage[firstColor + pixel] & 255);
                            curveA = (byte)(prevR * prevA + 255 >> 8);
                            tmpR = (byte)(prevG * prevA + 255 >> 8);
                            tmpG = (byte)(prevB * prevA + 255 >> 8);
                            byte pA = (byte)(255 - prevA);
                            byte qA = (byte)(255 - clipA);
                            // Same lighten sum as the buffer overload, with source terms written
                            // first; Max is symmetric, so the order does not change the result.
                            prevR = (byte)(Math.Max(rsR * prevA, curveA * clipA) + rsR * pA + curveA * qA + 255 >> 8);
                            prevG = (byte)(Math.Max(rsG * prevA, tmpR * clipA) + rsG * pA + tmpR * qA + 255 >> 8);
                            prevB = (byte)(Math.Max(rsB * prevA, tmpG * clipA) + rsB * pA + tmpG * qA + 255 >> 8);
                            prevA = (byte)(clipA + prevA - (clipA * prevA + 255 >> 8));
                            prevR = (byte)System.Math.Min(255, (prevR * 255 + prevA / 2) / prevA);
                            prevG = (byte)System.Math.Min(255, (prevG * 255 + prevA / 2) / prevA);
                            prevB = (byte)System.Math.Min(255, (prevB * 255 + prevA / 2) / prevA);
                            previousMessage[firstColor + pixel] = (prevA << 24) + (prevR << 16) + (prevG << 8) + prevB;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Byte layout: 4 bytes per pixel in R,G,B,A order, so `firstColor` and `nextCategory` are
        /// byte offsets scaled by 4 per pixel, while the mask still uses one byte per pixel at
        /// `cancelHandle + pixel`.
        /// </summary>
        internal override void ResolveVector(byte[] previousMessage, int firstColor, int generatorList, byte[] queryInstance, int nextCategory, byte[] managerCollection, int cancelHandle)
        {
            {
                byte prevA, prevR, prevG, prevB, tmpR, tmpG, tmpA, rsR, rsG, rsB, rsA, curveA;
                int pixel = 0;
                for (; pixel < generatorList; pixel++)
                {
                    if (managerCollection[cancelHandle + pixel] != 0)
                    {
                        // Channels come straight from the bytes, so no shifting or sign masking is
                        // needed, unlike the int overloads.
                        rsR = queryInstance[nextCategory + 4 * pixel];
                        rsG = queryInstance[nextCategory + 4 * pixel + 1];
                        rsB = queryInstance[nextCategory + 4 * pixel + 2];
                        rsA = queryInstance[nextCategory + 4 * pixel + 3];
                        if (managerCollection[cancelHandle + pixel] < 255)
                        {
                            rsA = (byte)(rsA * managerCollection[cancelHandle + pixel] + 255 >> 8);
                        }
                        if (rsA != 0)
                        {
                            curveA = (byte)(rsR * rsA + 255 >> 8);
                            tmpR = (byte)(rsG * rsA + 255 >> 8);
                            tmpG = (byte)(rsB * rsA + 255 >> 8);
                            prevR = previousMessage[firstColor + 4 * pixel];
                            prevG = previousMessage[firstColor + 4 * pixel + 1];
                            prevB = previousMessage[firstColor + 4 * pixel + 2];
                            prevA = previousMessage[firstColor + 4 * pixel + 3];
                            tmpA = (byte)(prevR * prevA + 255 >> 8);
                            rsR = (byte)(prevG * prevA + 255 >> 8);
                            rsG = (byte)(prevB * prevA + 255 >> 8);
                            byte pA = (byte)(255 - prevA);
                            byte qA = (byte)(255 - rsA);
                            prevR = (byte)(Math.Max(curveA * prevA, tmpA * rsA) + curveA * pA + tmpA * qA + 255 >> 8);
                            prevG = (byte)(Math.Max(tmpR * prevA, rsR * rsA) + tmpR * pA + rsR * qA + 255 >> 8);
                            prevB = (byte)(Math.Max(tmpG * prevA, rsG * rsA) + tmpG * pA + rsG * qA + 255 >> 8);
                            prevA = (byte)(rsA + prevA - (rsA * prevA + 255 >> 8));
                            prevR = (byte)System.Math.Min(255, (prevR * 255 + prevA / 2) / prevA);
                            prevG = (byte)System.Math.Min(255, (prevG * 255 + prevA / 2) / prevA);
                            prevB = (byte)System.Math.Min(255, (prevB * 255 + prevA / 2) / prevA);
                            // Written back in the same R,G,B,A order they were read, so the
                            // destination layout is preserved.
                            previousMessage[firstColor + 4 * pixel] = prevR;
                            previousMessage[firstColor + 4 * pixel + 1] = prevG;
                            previousMessage[firstColor + 4 * pixel + 2] = prevB;
                            previousMessage[firstColor + 4 * pixel + 3] = prevA;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Single-color variant for RGBA byte destinations; the color still arrives as a packed
        /// ARGB int and is split into channels once.
        /// </summary>
        internal override void ResolveVector(byte[] previousMessage, int firstColor, int generatorList, int queryInstance, byte[] nextCategory, int managerCollection)
        {
            byte prevA, prevR, prevG, prevB, tmpR, tmpG, clipA, curveA;
            var srcR = (byte)(queryInstance >> 16 & 255);
            var srcG = (byte)(queryInstance >> 8 & 255);
            var srcB = (byte)(queryInstance & 255);
            {
                byte rsR, rsG, rsB;
                int pixel = 0;
                for (; pixel < generatorList; pixel++)
                {
                    if (nextCategory[managerCollection + pixel] != 0)
                    {
                        // Reloaded for each pixel, since the mask scaling below overwrites clipA.
                        clipA = (byte)(queryInstance >> 24 & 255);
                        if (nextCategory[managerCollection + pixel] < 255)
                        {
                            clipA = (byte)(clipA * nextCategory[managerCollection + pixel] + 255 >> 8);
                        }
                        if (clipA != 0)
                        {
                            rsR = (byte)(srcR * clipA + 255 >> 8);
                            rsG = (byte)(srcG * clipA + 255 >> 8);
                            rsB = (byte)(srcB * clipA + 255 >> 8);
                            prevR = previousMessage[firstColor + 4 * pixel];
                            prevG = previousMessage[firstColor + 4 * pixel + 1];
                            prevB = previousMessage[firstColor + 4 * pixel + 2];
                            prevA = previousMessage[firstColor + 4 * pixel + 3];
                            curveA = (byte)(prevR * prevA + 255 >> 8);
                            tmpR = (byte)(prevG * prevA + 255 >> 8);
                            tmpG = (byte)(prevB * prevA + 255 >> 8);
                            byte pA = (byte)(255 - prevA);
                            byte qA = (byte)(255 - clipA);
                            prevR = (byte)(Math.Max(rsR * prevA, curveA * clipA) + rsR * pA + curveA * qA + 255 >> 8);
                            prevG = (byte)(Math.Max(rsG * prevA, tmpR * clipA) + rsG * pA + tmpR * qA + 255 >> 8);
                            prevB = (byte)(Math.Max(rsB * prevA, tmpG * clipA) + rsB * pA + tmpG * qA + 255 >> 8);
                            prevA = (byte)(clipA + prevA - (clipA * prevA + 255 >> 8));
                            prevR = (byte)System.Math.Min(255, (prevR * 255 + prevA / 2) / prevA);
                            prevG = (byte)System.Math.Min(255, (prevG * 255 + prevA / 2) / prevA);
                            prevB = (byte)System.Math.Min(255, (prevB * 255 + prevA / 2) / prevA);
                            previousMessage[firstColor + 4 * pixel] = prevR;
                            previousMessage[firstColor + 4 * pixel + 1] = prevG;
                            previousMessage[firstColor + 4 * pixel + 2] = prevB;
                            previousMessage[firstColor + 4 * pixel + 3] = prevA;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Destination is 3 bytes per pixel (R,G,B, no alpha) and treated as opaque; the source is
        /// 4-byte RGBA at `nextCategory + 4 * pixel`, and the mask is one byte per pixel.
        /// </summary>
        internal override void ProcessAction(byte[] previousMessage, int firstColor, int generatorList, byte[] queryInstance, int nextCategory, byte[] managerCollection, int cancelHandle)
        {
            // With kA fixed at 255, the destination premultiply (x*255+255)>>8 returns x exactly
            // (200 gives 51255>>8 = 200) and pA becomes 0, so the source-only term drops out.
            byte kA = 255;
            {
                byte prevR, prevG, prevB, tmpR, tmpG, tmpA, rsR, rsG, rsB, rsA, curveA;
                int pixel = 0;
                for (; pixel < generatorList; pixel++)
                {
                    if (managerCollection[cancelHandle + pixel] != 0)
                    {
                        rsR = queryInstance[nextCategory + 4 * pixel];
                        rsG = queryInstance[nextCategory + 4 * pixel + 1];
                        rsB = queryInstance[nextCategory + 4 * pixel + 2];
                        rsA = queryInstance[nextCategory + 4 * pixel + 3];
                        if (managerCollection[cancelHandle + pixel] < 255)
                        {
                            rsA = (byte)(rsA * managerCollection[cancelHandle + pixel] + 255 >> 8);
                        }
                        if (rsA != 0)
                        {
                            curveA = (byte)(rsR * rsA + 255 >> 8);
                            tmpR = (byte)(rsG * rsA + 255 >> 8);
                            tmpG = (byte)(rsB * rsA + 255 >> 8);
                            // Destination stride is 3, not 4, so `firstColor` indexes a packed RGB
                            // buffer.
                            prevR = previousMessage[firstColor + 3 * pixel];
                            prevG = previousMessage[firstColor + 3 * pixel + 1];
                            prevB = previousMessage[firstColor + 3 * pixel + 2];
                            tmpA = (byte)(prevR * kA + 255 >> 8);
                            rsR = (byte)(prevG * kA + 255 >> 8);
                            rsG = (byte)(prevB * kA + 255 >> 8);
                            byte pA = (byte)(255 - kA);
                            byte qA = (byte)(255 - rsA);
                            // Because the destination is opaque, no result alpha is computed and
                            // nothing is un-premultiplied. Example: source 100 at alpha 128
                            // premultiplies to 50; over destination 200 this gives max(12750,
                            // 25600) + 200*127 = 51000, and (51000+255)>>8 = 200, so the brighter
                            // destination stays.
                            prevR = (byte)(Math.Max(curveA * kA, tmpA * rsA) + curveA * pA + tmpA * qA + 255 >> 8);
                            prevG = (byte)(Math.Max(tmpR * kA, rsR * rsA) + tmpR * pA + rsR * qA + 255 >> 8);
                            prevB = (byte)(Math.Max(tmpG * kA, rsG * rsA) + tmpG * pA + rsG * qA + 255 >> 8);
                            previousMessage[firstColor + 3 * pixel] = prevR;
                            previousMessage[firstColor + 3 * pixel + 1] = prevG;
                            previousMessage[firstColor + 3 * pixel + 2] = prevB;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Single-color variant writing into a 3-byte opaque RGB destination; the packed color's
        /// own alpha, scaled by the mask, decides how much it contributes.
        /// </summary>
        internal override void ProcessAction(byte[] previousMessage, int firstColor, int generatorList, int queryInstance, byte[] nextCategory, int managerCollection)
        {
            byte kA = 255;
            byte prevR, prevG, prevB, tmpR, tmpG, clipA, curveA;
            var srcR = (byte)(queryInstance >> 16 & 255);
            var srcG = (byte)(queryInstance >> 8 & 255);
            var srcB = (byte)(queryInstance & 255);
            {
                byte rsR, rsG, rsB;
                int pixel = 0;
                for (; pixel < generatorList; pixel++)
                {
                    if (nextCategory[managerCollection + pixel] != 0)
                    {
                        // Reloaded for each pixel so the mask scaling of one pixel does not carry
                        // over to the next.
                        clipA = (byte)(queryInstance >> 24 & 255);
                        if (nextCategory[managerCollection + pixel] < 255)
                        {
                            clipA = (byte)(clipA * nextCategory[managerCollection + pixel] + 255 >> 8);
                        }
                        if (clipA != 0)
                        {
                            rsR = (byte)(srcR * clipA + 255 >> 8);
                            rsG = (byte)(srcG * clipA + 255 >> 8);
                            rsB = (byte)(srcB * clipA + 255 >> 8);
                            prevR = previousMessage[firstColor + 3 * pixel];
                            prevG = previousMessage[firstColor + 3 * pixel + 1];
                            prevB = previousMessage[firstColor + 3 * pixel + 2];
                            curveA = (byte)(prevR * kA + 255 >> 8);
                            tmpR = (byte)(prevG * kA + 255 >> 8);
                            tmpG = (byte)(prevB * kA + 255 >> 8);
                            byte pA = (byte)(255 - kA);
                            byte qA = (byte)(255 - clipA);
                            // pA is 0 here, so the rsR * pA term always adds nothing; the result
                            // is max(src*255, dst*alpha) + dst*(255-alpha), rescaled.
                            prevR = (byte)(Math.Max(rsR * kA, curveA * clipA) + rsR * pA + curveA * qA + 255 >> 8);
                            prevG = (byte)(Math.Max(rsG * kA, tmpR * clipA) + rsG * pA + tmpR * qA + 255 >> 8);
                            prevB = (byte)(Math.Max(rsB * kA, tmpG * clipA) + rsB * pA + tmpG * qA + 255 >> 8);
                            previousMessage[firstColor + 3 * pixel] = prevR;
                            previousMessage[firstColor + 3 * pixel + 1] = prevG;
                            previousMessage[firstColor + 3 * pixel + 2] = prevB;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gray variant: the destination is 1 opaque byte per pixel; the source is 2 bytes per
        /// pixel (value, then alpha) at `nextCategory + 2 * pixel`.
        /// </summary>
        internal override void ShowVector(byte[] previousMessage, int firstColor, int generatorList, byte[] queryInstance, int nextCategory, byte[] managerCollection, int cancelHandle)
        {
            byte kA = 255;
            {
                byte prevR, prevG, curveA, rsA, curveR;
                int pixel = 0;
                for (; pixel < generatorList; pixel++)
                {
                    if (managerCollection[cancelHandle + pixel] != 0)
                    {
                        // Despite its name, curveA is the source gray value; curveR becomes its
                        // premultiplied form.
                        curveA = queryInstance[nextCategory + 2 * pixel];
                        rsA = queryInstance[nextCategory + 2 * pixel + 1];
                        if (managerCollection[cancelHandle + pixel] < 255)
                        {
                            rsA = (byte)(rsA * managerCollection[cancelHandle + pixel] + 255 >> 8);
                        }
                        if (rsA != 0)
                        {
                            curveR = (byte)(curveA * rsA + 255 >> 8);
                            prevR = previousMessage[firstColor + pixel];
                            // prevG is the destination value premultiplied by kA = 255, which
                            // leaves it unchanged.
                            prevG = (byte)(prevR * kA + 255 >> 8);
                            byte pA = (byte)(255 - kA);
                            byte qA = (byte)(255 - rsA);
                            // One-channel form of the opaque lighten: with pA = 0 the result is
                            // max(src*255, dst*alpha) + dst*(255-alpha), rescaled to a byte.
                            prevR = (byte)(Math.Max(curveR * kA, prevG * rsA) + curveR * pA + prevG * qA + 255 >> 8);
                            previousMessage[firstColor + pixel] = prevR;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The single packed color carries the gray value in its low byte and its alpha in bits
        /// 8-15; higher bits are not read.
        /// </summary>
        internal override void ShowVector(byte[] previousMessage, int firstColor, int generatorList, int queryInstance, byte[] nextCategory, int managerCollection)
        {
            byte kA = 255;
            byte prevR, prevG, rsA;
            var curveA = (byte)(queryInstance & 255);
            {
                byte curveR;
                int pixel = 0;
                for (; pixel < generatorList; pixel++)
                {
                    if (nextCategory[managerCollection + pixel] != 0)
                    {
                        // Reloaded for each pixel because the mask scaling below overwrites rsA.
                        rsA = (byte)(queryInstance >> 8 & 255);
                        if (nextCategory[managerCollection + pixel] < 255)
                        {
                            rsA = (byte)(rsA * nextCategory[managerCollection + pixel] + 255 >> 8);
                        }
                        if (rsA != 0)
                        {
                            curveR = (byte)(curveA * rsA + 255 >> 8);
                            prevR = previousMessage[firstColor + pixel];
                            prevG = (byte)(prevR * kA + 255 >> 8);
                            byte pA = (byte)(255 - kA);
                            byte qA = (byte)(255 - rsA);
                            prevR = (byte)(Math.Max(curveR * kA, prevG * rsA) + curveR * pA + prevG * qA + 255 >> 8);
                            previousMessage[firstColor + pixel] = prevR;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gray-with-alpha variant: both the destination and the source use 2 bytes per pixel
        /// (value, alpha), and the destination alpha is both read and updated.
        /// </summary>
        internal override void AttachNode(byte[] previousMessage, int firstColor, int generatorList, byte[] queryInstance, int nextCategory, byte[] managerCollection, int cancelHandle)
        {
            {
                byte prevR, tmpA, tmpB, rsR, rsA, curveR;
                int pixel = 0;
                for (; pixel < generatorList; pixel++)
                {
                    if (managerCollection[cancelHandle + pixel] != 0)
                    {
                        rsR = queryInstance[nextCategory + 2 * pixel];
                        rsA = queryInstance[nextCategory + 2 * pixel + 1];
                        if (managerCollection[cancelHandle + pixel] < 255)
                        {
                            rsA = (byte)(rsA * managerCollection[cancelHandle + pixel] + 255 >> 8);
                        }
                        if (rsA != 0)
                        {
                            curveR = (byte)(rsR * rsA + 255 >> 8);
                            prevR = previousMessage[firstColor + 2 * pixel];
                            tmpA = previousMessage[firstColor + 2 * pixel + 1];
                            // tmpA is the destination alpha and tmpB the premultiplied destination
                            // value; unlike the opaque gray variant, pA is nonzero here.
                            tmpB = (byte)(prevR * tmpA + 255 >> 8);
                            byte pA = (byte)(255 - tmpA);
                            byte qA = (byte)(255 - rsA);
                            prevR = (byte)(Math.Max(curveR * tmpA, tmpB * rsA) + curveR * pA + tmpB * qA + 255 >> 8);
                            // tmpA is replaced by the combined alpha only after the sum above has
                            // used the old destination alpha; swapping the two lines would change
                            // the result.
                            tmpA = (byte)(rsA + tmpA - (rsA * tmpA + 255 >> 8));
                            // Value and alpha go back to the same two-byte slot they were read
                            // from.
                            previousMessage[firstColor + 2 * pixel] = prevR;
                            previousMessage[firstColor + 2 * pixel + 1] = tmpA;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Single-color gray-with-alpha variant: value in the color's low byte, alpha in bits 8-15,
        /// with the mask array in `nextCategory` starting at `managerCollection`.
        /// </summary>
        internal override void AttachNode(byte[] previousMessage, int firstColor, int generatorList, int queryInstance, byte[] nextCategory, int managerCollection)
        {
            byte prevR, tmpA, tmpB, rsA;
            var curveA = (byte)(queryInstance & 255);
            {
                byte curveR;
                int pixel = 0;
                for (; pixel < generatorList; pixel++)
                {
                    if (nextCategory[managerCollection + pixel] != 0)
                    {
                        // Reloaded for each pixel so the mask scaling below starts from the
                        // color's own alpha every time.
                        rsA = (byte)(queryInstance >> 8 & 255);
                        if (nextCategory[managerCollection + pixel] < 255)
                        {
                            rsA = (byte)(rsA * nextCategory[managerCollection + pixel] + 255 >> 8);
                        }
                        if (rsA != 0)
                        {
                            curveR = (byte)(curveA * rsA + 255 >> 8);
                            prevR = previousMessage[firstColor + 2 * pixel];
                            tmpA = previousMessage[firstColor + 2 * pixel + 1];
                            tmpB = (byte)(prevR * tmpA + 255 >> 8);
                            byte pA = (byte)(255 - tmpA);
                            byte qA = (byte)(255 - rsA);
                            prevR = (byte)(Math.Max(curveR * tmpA, tmpB * rsA) + curveR * pA + tmpB * qA + 255 >> 8);
                            // Same alpha union as the buffer overload: the result is at least rsA,
                            // so it is nonzero whenever this branch runs.
                            tmpA = (byte)(rsA + tmpA - (rsA * tmpA + 255 >> 8));
                            previousMessage[firstColor + 2 * pixel] = prevR;
                            previousMessage[firstColor + 2 * pixel + 1] = tmpA;
                        }
                    }
                }
            }
        }
    }
}
