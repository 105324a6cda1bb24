/*
 * Blends a source color into destination pixels. Each color channel uses a three-branch formula
 * computed in double precision, while alpha uses the integer union a + d - round(a*d/255). Each
 * overload walks parentAddress pixels and skips those with coverage 0 or with source alpha 0. It
 * folds coverage into the source values by dividing by 65025 (255*255), which yields 0..1. Each
 * normalized destination channel is compared with the destination alpha to pick a branch. Results
 * are rounded back to bytes and overwrite the destination in place. PrintForm covers packed-int
 * and four-byte pixels, and SortImage covers opaque three-byte pixels.
 */
using System;

namespace SeldaZo
{
    /// <summary>
    /// Uses the same ActivityStack entry points and argument conventions as BuilderLoader but
    /// replaces the integer screen rule on the color channels with a double-precision formula.
    /// </summary>
    internal class PartitionCollection : ActivityStack
    {
        public PartitionCollection()
        {
        }
        
        /// <summary>
        /// Packed-int pixels with a per-pixel source color. Alpha sits in bits 24–31, and the
        /// source bytes named W, X and Y in bits 16–23, 8–15 and 0–7 feed the destination's blue,
        /// green and red positions. Index, count and coverage arguments mean the same as in the
        /// other forms.
        /// </summary>
        internal override void PrintForm(int[] generator, int currentManager, int parentAddress, int[] syncObjectLength, int childName, byte[] keywordsHandle, int rootGenerator)
        {
            unchecked
            {
                // b1 holds the source alpha byte, and srcColorW, X and Y hold the three source
                // color bytes. The src1 locals hold the destination pixel and later the result.
                byte src1a;
                byte src1r;
                byte src1g;
                byte src1b;
                byte b1;
                byte srcColorW;
                byte srcColorX;
                byte srcColorY;
                for (int i = 0; i < parentAddress; i++)
                {
                    if (keywordsHandle[rootGenerator + i] == 0) continue;
                    
                    b1 = (byte)((syncObjectLength[childName + i] >> 24) & 0xff);
                    srcColorW = (byte)((syncObjectLength[childName + i] >> 16) & 0xff);
                    srcColorX = (byte)((syncObjectLength[childName + i] >>  8) & 0xff);
                    srcColorY  = (byte)((syncObjectLength[childName + i]) & 0xff);
                    
                    // Coverage scaling and normalization happen in one step as
                    // value*coverage/65025. Channel 255 at coverage 255 gives 1.0, and channel 128
                    // at coverage 128 gives 16384/65025 ≈ 0.252. The source colors are not
                    // multiplied by the source alpha.
                    double srcColorZ1 = (((double)srcColorW) * keywordsHandle[rootGenerator + i])/65025;
                    double srcColorZ2 = (((double)srcColorX) * keywordsHandle[rootGenerator + i]) / 65025;
                    double srcColorZ  = (((double)srcColorY) * keywordsHandle[rootGenerator + i]) / 65025;
                    // src1bp is the source alpha on the same 0..1 scale and serves as Sa in every
                    // branch below.
                    double src1bp = (((double)b1) * keywordsHandle[rootGenerator + i]) / 65025;

                    double srcColorBluePremul;
                    double srcColorGreenPremul;
                    double srcColorRedPremul;

                    // Since coverage 0 was already skipped, src1bp is 0 only when the source alpha
                    // byte is 0, and such a pixel is left unchanged.
                    if (src1bp <= 0) continue;
                    
                    // The destination uses the same packed layout as the source.
                    src1a = (byte)((generator[currentManager + i] >> 24) & 0xff);
                    src1b = (byte)((generator[currentManager + i] >> 16) & 0xff);
                    src1g = (byte)((generator[currentManager + i] >> 8) & 0xff);
                    src1r = (byte)((generator[currentManager + i]) & 0xff);

                    // Destination colors are normalized to 0..1 as stored, with no division by
                    // their alpha; the branches divide by src1ap themselves.
                    double src1bpi = (((double)src1b)) / 255;
                    double src1gp = (((double)src1g)) / 255;
                    double src1rp = (((double)src1r)) / 255;

                    // A destination alpha of 0 becomes 1 (≈0.0039) here only because the branches
                    // divide by src1ap. The unchanged src1a still feeds the output alpha.
                    double src1ap = (((double)(((src1a == 0) ? (byte)1 : src1a)))) / 255;

                    // The alpha byte gets the integer coverage scaling separately from src1bp, so
                    // the output alpha and the Sa used in the formula are rounded differently. b1
                    // is reloaded from the source on the next pixel, so overwriting it here stays
                    // confined to this pixel.
                    if (keywordsHandle[rootGenerator + i] < 255)
                    {
                        b1 = (byte)((b1 * keywordsHandle[rootGenerator + i] + 255) >> 8);
                    }

                    #region Figure

                    // First branch, used when twice the source channel is below the source alpha
                    // (Sc 0.25, Sa 1.0 gives 0.5 < 1): Dc*(Sa + (1 - Dc/Da)*(2Sc - Sa)) + Sc*(1 -
                    // Da) + Dc*(1 - Sa).
                    if (2 * srcColorZ1 < src1bp)
                    {
                        srcColorBluePremul = (((src1bpi) * (src1bp + (1 - (src1bpi / src1ap)) * (2 * srcColorZ1 - src1bp))) + srcColorZ1 * (1 - src1ap) + (src1bpi) * (1 - src1bp));
                    }
                    else if (8 * src1bpi <= src1ap)
                    {
                        // Second branch, used when eight times the destination channel is at most
                        // the destination alpha: the middle term gains the factor (3 - 8*Dc/Da).
                        // With Sc 1, Sa 1, Dc 0.1 and Da 1, the factor is 2.2 and the result is
                        // 0.1*(1 + 0.9*1*2.2) = 0.298.
                        srcColorBluePremul = (((src1bpi) * (src1bp + (1 - ((src1bpi)) / (src1ap)) * (2 * srcColorZ1 - src1bp) * (3 - 8 * (src1bpi) / (src1ap)))) + srcColorZ1 * (1 - src1ap) + (src1bpi) * (1 - src1bp));
                    }
                    else
                    {
                        // Third branch, whose middle term is (sqrt(Dc/Da)*Da - Dc)*(2Sc - Sa).
                        // With Sc 1, Sa 1, Dc 0.25 and Da 1 this gives 0.25 + 0.25 = 0.5. The
                        // trailing terms Sc*(1 - Da) and Dc*(1 - Sa) are the same in all three
                        // branches.
                        srcColorBluePremul = ((src1bpi) * src1bp + (Math.Sqrt((src1bpi) / src1ap) * src1ap - (src1bpi)) * (2 * srcColorZ1 - src1bp) + srcColorZ1 * (1 - src1ap) + (src1bpi) * (1 - src1bp));
                    }

                    // Green and red repeat the same three branches with their own source and
                    // destination channels.
                    if (2 * srcColorZ2 < src1bp)
                    {
                        srcColorGreenPremul = (((src1gp) * (src1bp + (1 - (src1gp / src1ap)) * (2 * srcColorZ2 - src1bp))) + srcColorZ2 * (1 - src1ap) + (src1gp) * (1 - src1bp));
                    }
                    else if (8 * (src1gp) <= src1ap)
                    {
                        srcColorGreenPremul = (((src1gp) * (src1bp + (1 - ((src1gp)) / (src1ap)) * (2 * srcColorZ2 - src1bp) * (3 - 8 * ((src1gp)) / (src1ap)))) + srcColorZ2 * (1 - src1ap) + (src1gp) * (1 - src1bp));
                    }
                    else
                    {
                        srcColorGreenPremul = ((src1gp) * src1bp + (Math.Sqrt((src1gp) / src1ap) * src1ap - (src1gp)) * (2 * srcColorZ2 - src1bp) + srcColorZ2 * (1 - src1ap) + (src1gp) * (1 - src1bp));
                    }

                    if (2 * srcColorZ < src1bp)
                    {
                        srcColorRedPremul = ((src1rp) * (src1bp + (1 - (src1rp / src1ap)) * (2 * srcColorZ - src1bp)) + srcColorZ * (1 - src1ap) + (src1rp) * (1 - src1bp));
                    }
                    else if (8 * src1rp <= src1ap)
                    {
                        srcColorRedPremul = ((src1rp) * (src1bp + (1 - ((src1rp)) / (src1ap)) * (2 * srcColorZ - src1bp) * (3 - 8 * (src1rp) / (src1ap))) + srcColorZ * (1 - src1ap) + (src1rp) * (1 - src1bp));
                    }
                    else
                    {
                        srcColorRedPremul = ((src1rp) * src1bp + (Math.Sqrt((src1rp) / src1ap) * src1ap - (src1rp)) * (2 * srcColorZ - src1bp) + srcColorZ * (1 - src1ap) + (src1rp) * (1 - src1bp));
                    }
                    #endregion

                    // Each double result is scaled back to 0..255 and rounded to nearest by adding
                    // 0.5 before the truncating byte cast, so 0.5 becomes 127.5 + 0.5 = 128.
                    src1b = (byte)(srcColorBluePremul * 255 + 0.5);
                    src1g = (byte)(srcColorGreenPremul * 255 + 0.5);
                    src1r = (byte)(srcColorRedPremul * 255 + 0.5);
                    // Output alpha uses the integer union rule: b1 128 over a destination alpha of
                    // 128 gives 128 + 128 - 64 = 192.
                    src1a = (byte)(b1 + src1a - ((b1 * src1a + 255) >> 8));

                    // The result is repacked in the layout the destination was read with.
                    generator[currentManager + i] = (src1a << 24) + (src1b << 16) + (src1g << 8) + src1r;
                }
            }
        }

        /// <summary>
        /// Single packed color for every pixel. childName is the coverage array, and keywordsHandle
        /// is its starting index.
        /// </summary>
        internal override void PrintForm(int[] generator, int currentManager, int parentAddress, int syncObjectLength, byte[] childName, int keywordsHandle)
        {
            unchecked
            {
                byte src1a;
                byte src1r;
                byte src1g;
                byte src1b;
                // These four bytes are unpacked once because the loop never modifies them.
                byte b1 = (byte)((syncObjectLength >> 24) & 0xff);
                byte srcColorW = (byte)((syncObjectLength >> 16) & 0xff);
                byte srcColorX = (byte)((syncObjectLength >> 8) & 0xff);
                byte srcColorY = (byte)((syncObjectLength & 0xff));
                
                for (int i = 0; i < parentAddress; i++)
                {
                    if (childName[keywordsHandle + i] == 0) continue;
                    // Only coverage changes from pixel to pixel, so the four normalized source
                    // values are recomputed from it on each pass.
                    double srcColorZ1 = (((double)srcColorW) * childName[keywordsHandle + i]) / 65025;
                    double srcColorZ2 = (((double)srcColorX) * childName[keywordsHandle + i]) / 65025;
                    double srcColorZ = (((double)srcColorY) * childName[keywordsHandle + i]) / 65025;
                    double src1bp = (((double)b1) * childName[keywordsHandle + i]) / 65025;

                    double srcColorBluePremul;
                    double srcColorGreenPremul;
                    double srcColorRedPremul;

                    // Because b1 is fixed, a color with alpha 0 leaves every pixel of the run
                    // unchanged.
                    if (src1bp <= 0) continue;
                    
                    src1a = (byte)((generator[currentManager + i] >> 24) & 0xff);
                    src1b = (byte)((generator[currentManager + i] >> 16) & 0xff);
                    src1g = (byte)((generator[currentManager + i] >> 8) & 0xff);
                    src1r = (byte)((generator[currentManager + i]) & 0xff);

                    double src1bpi = (((double)src1b)) / 255;
                    double src1gp = (((double)src1g)) / 255;
                    double src1rp = (((double)src1r)) / 255;

                    double src1ap = (((double)(((src1a == 0) ? (byte)1 : src1a)))) / 255;

                    // A separate srcAlpha is needed because b1 is shared by all iterations.
                    // Scaling b1 in place would compound one pixel's coverage into the next.
                    byte srcAlpha = b1;
                    if (childName[keywordsHandle + i] < 255)
                    {
                        srcAlpha = (byte)((b1 * childName[keywordsHandle + i] + 255) >> 8);
                    }

                    #region Figure

                    if (2 * srcColorZ1 < src1bp)
                    {
                        srcColorBluePremul = (((src1bpi) * (src1bp + (1 - (src1bpi / src1ap)) * (2 * srcColorZ1 - src1bp))) + srcColorZ1 * (1 - src1ap) + (src1bpi) * (1 - src1bp));
                    }
                    else if (8 * src1bpi <= src1ap)
                    {
                        srcColorBluePremul = (((src1bpi) * (src1bp + (1 - ((src1bpi)) / (src1ap)) * (2 * srcColorZ1 - src1bp) * (3 - 8 * (src1bpi) / (src1ap)))) + srcColorZ1 * (1 - src1ap) + (src1bpi) * (1 - src1bp));
                    }
                    else
                    {
                        srcColorBluePremul = ((src1bpi) * src1bp + (Math.Sqrt((src1bpi) / src1ap) * src1ap - (src1bpi)) * (2 * srcColorZ1 - src1bp) + srcColorZ1 * (1 - src1ap) + (src1bpi) * (1 - src1bp));
                    }

                    if (2 * srcColorZ2 < src1bp)
                    {
                        srcColorGreenPremul = (((src1gp) * (src1bp + (1 - (src1gp / src1ap)) * (2 * srcColorZ2 - src1bp))) + srcColorZ2 * (1 - src1ap) + (src1gp) * (1 - src1bp));
                    }
                    else if (8 * (src1gp) <= src1ap)
                    {
                        srcColorGreenPremul = (((src1gp) * (src1bp + (1 - ((src1gp)) / (src1ap)) * (2 * srcColorZ2 - src1bp) * (3 - 8 * ((src1gp)) / (src1ap)))) + srcColorZ2 * (1 - src1ap) + (src1gp) * (1 - src1bp));
                    }
                    else
                    {
                        srcColorGreenPremul = ((src1gp) * src1bp + (Math.Sqrt((src1gp) / src1ap) * src1ap - (src1gp)) * (2 * srcColorZ2 - src1bp) + srcColorZ2 * (1 - src1ap) + (src1gp) * (1 - src1bp));
                    }

                    if (2 * srcColorZ < src1bp)
                    {
                        srcColorRedPremul = ((src1rp) * (src1bp + (1 - (src1rp / src1ap)) * (2 * srcColorZ - src1bp)) + srcColorZ * (1 - src1ap) + (src1rp) * (1 - src1bp));
                    }
                    else if (8 * src1rp <= src1ap)
                    {
                        srcColorRedPremul = ((src1rp) * (src1bp + (1 - ((src1rp)) / (src1ap)) * (2 * srcColorZ - src1bp) * (3 - 8 * (src1rp) / (src1ap))) + srcColorZ * (1 - src1ap) + (src1rp) * (1 - src1bp));
                    }
                    else
                    {
                        srcColorRedPremul = ((src1rp) * src1bp + (Math.Sqrt((src1rp) / src1ap) * src1ap - (src1rp)) * (2 * srcColorZ - src1bp) + srcColorZ * (1 - src1ap) + (src1rp) * (1 - src1bp));
                    }
                    #endregion

                    src1b = (byte)(srcColorBluePremul * 255 + 0.5);
                    src1g = (byte)(srcColorGreenPremul * 255 + 0.5);
                    src1r = (byte)(srcColorRedPremul * 255 + 0.5);
                    // The output alpha uses the per-pixel srcAlpha, not b1.
                    src1a = (byte)(srcAlpha + src1a - ((srcAlpha * src1a + 255) >> 8));

                    generator[currentManager + i] = (src1a << 24) + (src1b << 16) + (src1g << 8) + src1r;
                }
            }
        }
        
        /// <summary>
        /// Four-byte pixels in blue, green, red, alpha order at offset + 4*i, for both destination
        /// and source. Coverage stays one byte per pixel at rootGenerator + i.
        /// </summary>
        internal override void PrintForm(byte[] generator, int currentManager, int parentAddress, byte[] syncObjectLength, int childName, byte[] keywordsHandle, int rootGenerator)
        {
            unchecked
            {
                byte src1a;
                byte src1r;
                byte src1g;
                byte src1b;
                byte b1;
                byte srcColorW;
                byte srcColorX;
                byte srcColorY;
                

                for (int i = 0; i < parentAddress; i++)
                {
                    if (keywordsHandle[rootGenerator + i] == 0) continue;
                    // Bytes 0–2 of source pixel i feed W, X and Y, and byte 3 is its alpha.
                    srcColorW = syncObjectLength[childName + i * 4 + 0];
                    srcColorX = syncObjectLength[childName + i * 4 + 1];
                    srcColorY = syncObjectLength[childName + i * 4 + 2];
                    b1 = syncObjectLength[childName + i * 4 + 3];
                    
                    double srcColorZ1 = (((double)srcColorW) * keywordsHandle[rootGenerator + i])/65025;
                    double srcColorZ2 = (((double)srcColorX) * keywordsHandle[rootGenerator + i]) / 65025;
                    double srcColorZ  = (((double)srcColorY) * keywordsHandle[rootGenerator + i]) / 65025;
                    double src1bp = (((double)b1) * keywordsHandle[rootGenerator + i]) / 65025;

                    double srcColorBluePremul;
                    double srcColorGreenPremul;
                    double srcColorRedPremul;

                    if (src1bp <= 0) continue;

                    src1b = generator[currentManager + i * 4 + 0];
                    src1g = generator[currentManager + i * 4 + 1];
                    src1r = generator[currentManager + i * 4 + 2];
                    // Byte 3 is the destination alpha, and a value of 0 is guarded below as in the
                    // packed form.
                    src1a = generator[currentManager + i * 4 + 3];
                    
                    double src1bpi = (((double)src1b)) / 255;
                    double src1gp = (((double)src1g)) / 255;
                    double src1rp = (((double)src1r)) / 255;

                    double src1ap = (((double)(((src1a == 0) ? (byte)1 : src1a)))) / 255;

                    if (keywordsHandle[rootGenerator + i] < 255)
                    {
                        // b1 is read fresh from the source for every pixel, so scaling it in place
                        // affects only this pixel.
                        b1 = (byte)((b1 * keywordsHandle[rootGenerator + i] + 255) >> 8);
                    }

                    #region Figure
                    if (2 * srcColorZ1 < src1bp)
                    {
                        srcColorBluePremul = (((src1bpi) * (src1bp + (1 - (src1bpi / src1ap)) * (2 * srcColorZ1 - src1bp))) + srcColorZ1 * (1 - src1ap) + (src1bpi) * (1 - src1bp));
                    }
                    else if (8 * src1bpi <= src1ap)
                    {
                        srcColorBluePremul =  (((src1bpi) * (src1bp + (1 - ((src1bpi)) / (src1ap)) * (2 * srcColorZ1 - src1bp) * (3 - 8 * (src1bpi) / (src1ap)))) + srcColorZ1 * (1 - src1ap) + (src1bpi) * (1 - src1bp));
                    }
                    else
                    {
                        srcColorBluePremul = ((src1bpi) * src1bp + (Math.Sqrt((src1bpi) / src1ap) * src1ap - (src1bpi)) * (2 * srcColorZ1 - src1bp) + srcColorZ1 * (1 - src1ap) + (src1bpi) * (1 - src1bp));
                    }
                    if (2 * srcColorZ2 < src1bp)
                    {
                        srcColorGreenPremul =  (((src1gp) * (src1bp + (1 - (src1gp / src1ap)) * (2 * srcColorZ2 - src1bp))) + srcColorZ2 * (1 - src1ap) + (src1gp) * (1 - src1bp));
                    }
                    else if (8 * (src1gp) <= src1ap)
                    {
                        srcColorGreenPremul = (((src1gp) * (src1bp + (1 - ((src1gp)) / (src1ap)) * (2 * srcColorZ2 - src1bp) * (3 - 8 * ((src1gp)) / (src1ap)))) + srcColorZ2 * (1 - src1ap) + (src1gp) * (1 - src1bp));
                    }
                    else
                    {
                        srcColorGreenPremul = ((src1gp) * src1bp + (Math.Sqrt((src1gp) / src1ap) * src1ap - (src1gp)) * (2 * srcColorZ2 - src1bp) + srcColorZ2 * (1 - src1ap) + (src1gp) * (1 - src1bp));
                    }
                    if (2 * srcColorZ < src1bp)
                    {
                        srcColorRedPremul =  ((src1rp) * (src1bp + (1 - (src1rp / src1ap)) * (2 * srcColorZ - src1bp)) + srcColorZ * (1 - src1ap) + (src1rp) * (1 - src1bp));
                    }
                    else if (8 * src1rp <= src1ap)
                    {
                        srcColorRedPremul = ((src1rp) * (src1bp + (1 - ((src1rp)) / (src1ap)) * (2 * srcColorZ - src1bp) * (3 - 8 * (src1rp) / (src1ap))) + srcColorZ * (1 - src1ap) + (src1rp) * (1 - src1bp));
                    }
                    else
                    {
                        srcColorRedPremul = ((src1rp) * src1bp + (Math.Sqrt((src1rp) / src1ap) * src1ap - (src1rp)) * (2 * srcColorZ - src1bp) + srcColorZ * (1 - src1ap) + (src1rp) * (1 - src1bp));
                    }
                    #endregion

                    src1b = (byte)(srcColorBluePremul * 255 + 0.5);
                    src1g = (byte)(srcColorGreenPremul * 255 + 0.5);
                    src1r = (byte)(srcColorRedPremul * 255 + 0.5);
                    src1a = (byte)(b1 + src1a - ((b1 * src1a + 255) >> 8));

                    // Results go back to bytes 0–3 in the order they were read.
                    generator[currentManager + i * 4 + 0] = src1b;
                    generator[currentManager + i * 4 + 1] = src1g;
                    generator[currentManager + i * 4 + 2] = src1r;
                    generator[currentManager + i * 4 + 3] = src1a;
                }

                
            }
        }
        
        /// <summary>
        /// One packed color over four-byte pixels. Bits 16–23, 8–15 and 0–7 feed destination bytes
        /// 0, 1 and 2, and bits 24–31 feed the alpha in byte 3.
        /// </summary>
        internal override void PrintForm(byte[] generator, int currentManager, int parentAddress, int syncObjectLength, byte[] childName, int keywordsHandle)
        {
            unchecked
            {
                byte src1a;
                byte src1r;
                byte src1g;
                byte src1b;
                byte b1 = (byte)((syncObjectLength >> 24) & 0xff);
                byte srcColorW = (byte)((syncObjectLength >> 16) & 0xff);
                byte srcColorX = (byte)((syncObjectLength >> 8) & 0xff);
                byte srcColorY = (byte)((syncObjectLength & 0xff));

                for (int i = 0; i < parentAddress; i++)
                {
                    if (childName[keywordsHandle + i] == 0) continue;
                    double srcColorZ1 = (((double)srcColorW) * childName[keywordsHandle + i]) / 65025;
                    double srcColorZ2 = (((double)srcColorX) * childName[keywordsHandle + i]) / 65025;
                    double srcColorZ  = (((double)srcColorY) * childName[keywordsHandle + i]) / 65025;
                    double src1bp = (((double)b1) * childName[keywordsHandle + i]) / 65025;

                    double srcColorBluePremul;
                    double srcColorGreenPremul;
                    double srcColorRedPremul;

                    if (src1bp <= 0) continue;
                    
                    src1b = generator[currentManager + i * 4 + 0];
                    src1g = generator[currentManager + i * 4 + 1];
                    src1r = generator[currentManager + i * 4 + 2];
                    src1a = generator[currentManager + i * 4 + 3];

                    double src1bpi = (((double)src1b)) / 255;
                    double src1gp = (((double)src1g)) / 255;
                    double src1rp = (((double)src1r)) / 255;

                    double src1ap = (((double)(((src1a == 0) ? (byte)1 : src1a)))) / 255;

                    // As in the packed single-color form, the per-pixel srcAlpha keeps the shared
                    // b1 unscaled.
                    byte srcAlpha = b1;
                    if (childName[keywordsHandle + i] < 255)
                    {
                        srcAlpha = (byte)((b1 * childName[keywordsHandle + i] + 255) >> 8);
                    }

                    #region Figure

                    if (2 * srcColorZ1 < src1bp)
                    {
                        srcColorBluePremul = (((src1bpi) * (src1bp + (1 - (src1bpi / src1ap)) * (2 * srcColorZ1 - src1bp))) + srcColorZ1 * (1 - src1ap) + (src1bpi) * (1 - src1bp));
                    }
                    else if (8 * src1bpi <= src1ap)
                    {
                        srcColorBluePremul = (((src1bpi) * (src1bp + (1 - ((src1bpi)) / (src1ap)) * (2 * srcColorZ1 - src1bp) * (3 - 8 * (src1bpi) / (src1ap)))) + srcColorZ1 * (1 - src1ap) + (src1bpi) * (1 - src1bp));
                    }
                    else
                    {
                        srcColorBluePremul = ((src1bpi) * src1bp + (Math.Sqrt((src1bpi) / src1ap) * src1ap - (src1bpi)) * (2 * srcColorZ1 - src1bp) + srcColorZ1 * (1 - src1ap) + (src1bpi) * (1 - src1bp));
                    }

                    if (2 * srcColorZ2 < src1bp)
                    {
                        srcColorGreenPremul = (((src1gp) * (src1bp + (1 - (src1gp / src1ap)) * (2 * srcColorZ2 - src1bp))) + srcColorZ2 * (1 - src1ap) + (src1gp) * (1 - src1bp));
                    }
                    else if (8 * (src1gp) <= src1ap)
                    {
                        srcColorGreenPremul = (((src1gp) * (src1bp + (1 - ((src1gp)) / (src1ap)) * (2 * srcColorZ2 - src1bp) * (3 - 8 * ((src1gp)) / (src1ap)))) + srcColorZ2 * (1 - src1ap) + (src1gp) * (1 - src1bp));
                    }
                    else
                    {
                        srcColorGreenPremul = ((src1gp) * src1bp + (Math.Sqrt((src1gp) / src1ap) * src1ap - (src1gp)) * (2 * srcColorZ2 - src1bp) + srcColorZ2 * (1 - src1ap) + (src1gp) * (1 - src1bp));
                    }

                    if (2 * srcColorZ < src1bp)
                    {
                        srcColorRedPremul = ((src1rp) * (src1bp + (1 - (src1rp / src1ap)) * (2 * srcColorZ - src1bp)) + srcColorZ * (1 - src1ap) + (src1rp) * (1 - src1bp));
                    }
                    else if (8 * src1rp <= src1ap)
                    {
                        srcColorRedPremul = ((src1rp) * (src1bp + (1 - ((src1rp)) / (src1ap)) * (2 * srcColorZ - src1bp) * (3 - 8 * (src1rp) / (src1ap))) + srcColorZ * (1 - src1ap) + (src1rp) * (1 - src1bp));
                    }
                    else
                    {
                        srcColorRedPremul = ((src1rp) * src1bp + (Math.Sqrt((src1rp) / src1ap) * src1ap - (src1rp)) * (2 * srcColorZ - src1bp) + srcColorZ * (1 - src1ap) + (src1rp) * (1 - src1bp));
                    }
                    #endregion

                    src1b = (byte)(srcColorBluePremul * 255 + 0.5);
                    src1g = (byte)(srcColorGreenPremul * 255 + 0.5);
                    src1r = (byte)(srcColorRedPremul * 255 + 0.5);
                    src1a = (byte)(srcAlpha + src1a - ((srcAlpha * src1a + 255) >> 8));

                    // The combined channels overwrite the same four bytes they were read from.
                    generator[currentManager + i * 4 + 0] = src1b;
                    generator[currentManager + i * 4 + 1] = src1g;
                    generator[currentManager + i * 4 + 2] = src1r;
                    generator[currentManager + i * 4 + 3] = src1a;
                }
            }
        }

        /// <summary>
        /// Opaque three-byte destination: no alpha byte is read or written. The source is four
        /// bytes per pixel as in the byte form of PrintForm, and b1 only feeds src1bp.
        /// </summary>
        internal override void SortImage(byte[] generator, int currentManager, int parentAddress, byte[] syncObjectLength, int childName, byte[] keywordsHandle, int rootGenerator)
        {
            unchecked
            {
                byte src1r;
                byte src1g;
                byte src1b;
                byte b1;
                byte a1;
                byte srcColorW;
                byte srcColorX;
                byte srcColorY;


                for (int i = 0; i < parentAddress; i++)
                {
                    if (keywordsHandle[rootGenerator + i] == 0) continue;
                    srcColorW = syncObjectLength[childName + i * 4 + 0];
                    srcColorX = syncObjectLength[childName + i * 4 + 1];
                    srcColorY = syncObjectLength[childName + i * 4 + 2];
                    b1 = syncObjectLength[childName + i * 4 + 3];

                    double srcColorZ1 = (((double)srcColorW) * keywordsHandle[rootGenerator + i]) / 65025;
                    double srcColorZ2 = (((double)srcColorX) * keywordsHandle[rootGenerator + i]) / 65025;
                    double srcColorZ = (((double)srcColorY) * keywordsHandle[rootGenerator + i]) / 65025;
                    double src1bp = (((double)b1) * keywordsHandle[rootGenerator + i]) / 65025;

                    double srcColorBluePremul;
                    double srcColorGreenPremul;
                    double srcColorRedPremul;

                    if (src1bp <= 0) continue;

                    src1b = generator[currentManager + i * 3 + 0];
                    src1g = generator[currentManager + i * 3 + 1];
                    src1r = generator[currentManager + i * 3 + 2];
                    // The destination has no alpha byte, so it is treated as fully opaque.
                    a1 = 255;

                    double src1bpi = (((double)src1b)) / 255;
                    double src1gp = (((double)src1g)) / 255;
                    double src1rp = (((double)src1r)) / 255;

                    // With a1 = 255 the zero guard never fires and src1ap is exactly 1.0, so Dc/Da
                    // equals Dc and the Sc*(1 - Da) term is 0 in every branch.
                    double src1ap = (((double)(((a1 == 0) ? (byte)1 : a1)))) / 255;

                    #region Figure

                    // With Da = 1 the first branch reduces to Dc*(Sa + (1 - Dc)*(2Sc - Sa)) +
                    // Dc*(1 - Sa). For Sc 0.25, Sa 1 and Dc 0.5 this is 0.5*0.75 = 0.375, which
                    // stores as 96.
                    if (2 * srcColorZ1 < src1bp)
                    {
                        srcColorBluePremul = (((src1bpi) * (src1bp + (1 - (src1bpi / src1ap)) * (2 * srcColorZ1 - src1bp))) + srcColorZ1 * (1 - src1ap) + (src1bpi) * (1 - src1bp));
                    }
                    else if (8 * src1bpi <= src1ap)
                    {
                        srcColorBluePremul = (((src1bpi) * (src1bp + (1 - ((src1bpi)) / (src1ap)) * (2 * srcColorZ1 - src1bp) * (3 - 8 * (src1bpi) / (src1ap)))) + srcColorZ1 * (1 - src1ap) + (src1bpi) * (1 - src1bp));
                    }
                    else
                    {
                        srcColorBluePremul = ((src1bpi) * src1bp + (Math.Sqrt((src1bpi) / src1ap) * src1ap - (src1bpi)) * (2 * srcColorZ1 - src1bp) + srcColorZ1 * (1 - src1ap) + (src1bpi) * (1 - src1bp));
                    }
                    if (2 * srcColorZ2 < src1bp)
                    {
                        srcColorGreenPremul = (((src1gp) * (src1bp + (1 - (src1gp / src1ap)) * (2 * srcColorZ2 - src1bp))) + srcColorZ2 * (1 - src1ap) + (src1gp) * (1 - src1bp));
                    }
                    else if (8 * (src1gp) <= src1ap)
                    {
                        srcColorGreenPremul = (((src1gp) * (src1bp + (1 - ((src1gp)) / (src1ap)) * (2 * srcColorZ2 - src1bp) * (3 - 8 * ((src1gp)) / (src1ap)))) + srcColorZ2 * (1 - src1ap) + (src1gp) * (1 - src1bp));
                    }
                    else
                    {
                        srcColorGreenPremul = ((src1gp) * src1bp + (Math.Sqrt((src1gp) / src1ap) * src1ap - (src1gp)) * (2 * srcColorZ2 - src1bp) + srcColorZ2 * (1 - src1ap) + (src1gp) * (1 - src1bp));
                    }
                    if (2 * srcColorZ < src1bp)
                    {
                        srcColorRedPremul = ((src1rp) * (src1bp + (1 - (src1rp / src1ap)) * (2 * srcColorZ - src1bp)) + srcColorZ * (1 - src1ap) + (src1rp) * (1 - src1bp));
                    }
                    else if (8 * src1rp <= src1ap)
                    {
                        srcColorRedPremul = ((src1rp) * (src1bp + (1 - ((src1rp)) / (src1ap)) * (2 * srcColorZ - src1bp) * (3 - 8 * (src1rp) / (src1ap))) + srcColorZ * (1 - src1ap) + (src1rp) * (1 - src1bp));
                    }
                    else
                    {
                        srcColorRedPremul = ((src1rp) * src1bp + (Math.Sqrt((src1rp) / src1ap) * src1ap - (src1rp)) * (2 * srcColorZ - src1bp) + srcColorZ * (1 - src1ap) + (src1rp) * (1 - src1bp));
                    }
                    #endregion
                    
                    // Only the three color bytes are written, rounded to nearest. No alpha is
                    // stored because the destination has no alpha byte.
                    generator[currentManager + i * 3 + 0] = (byte)(srcColorBluePremul * 255 + 0.5);
                    generator[currentManager + i * 3 + 1] = (byte)(srcColorGreenPremul * 255 + 0.5);
                    generator[currentManager + i * 3 + 2] = (byte)(srcColorRedPremul * 255 + 0.5);
                }
            }
        }
    }
}
