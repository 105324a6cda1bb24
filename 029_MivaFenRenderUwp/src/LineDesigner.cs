/*
 * Applies a soft-light blend of a source onto a destination pixel span, gated per pixel by an
 * 8-bit coverage mask. Each override walks versionHeader pixels and skips any pixel whose mask
 * byte is zero or whose coverage-scaled source alpha is zero. For the rest it scales the source
 * colour and alpha by mask/65025 into 0..1, blends each of the three colour channels against the
 * destination (read as premultiplied and divided by its alpha), and writes the result back in
 * place. The overloads differ only in layout: packed 32-bit ints or 4-byte pixels, a per-pixel
 * source array or one packed colour for the span, and in ExitDeployment a 3-byte destination with
 * implied opaque alpha.
 */
using System;

namespace MivaFen.Render.Uwp
{
    /// <summary>
    /// Holds no fields; each method works only on the buffers and offsets passed in, so calls share
    /// no state and need no particular order.
    /// </summary>
    internal class LineDesigner : TemplateEditor
    {
        public LineDesigner()
        {
        }

        /// <summary>
        /// Blends versionHeader packed-int source pixels from activeKeywords (starting at outputID)
        /// into packed-int destination pixels in currentOutput (starting at containerEnabled),
        /// using mask bytes from lockMap starting at syncObjectInitialized; each of the three
        /// arrays advances one element per pixel. Each int holds alpha in bits 24–31 and the three
        /// colour channels in bits 16–23, 8–15 and 0–7.
        /// </summary>
        internal override void DeleteLine(int[] currentOutput, int containerEnabled, int versionHeader, int[] activeKeywords, int outputID, byte[] lockMap, int syncObjectInitialized)
        {
            byte a;
            byte b;
            byte c;
            byte d;
            byte e;
            byte f;
            byte g;
            for (int num = 0; num < versionHeader; num++)
            {
                // A zero mask byte leaves the destination pixel untouched, so uncovered pixels
                // cost only this test.
                if (lockMap[syncObjectInitialized + num] != 0)
                {
                    // Unpacks the source: e is alpha, and f, g and num2 are the colour channels in
                    // high-to-low bit order.
                    e = (byte)((int)(activeKeywords[outputID + num] >> 24 & 255));
                    f = (byte)((int)(activeKeywords[outputID + num] >> 16 & 255));
                    g = (byte)((int)(activeKeywords[outputID + num] >> 8 & 255));
                    byte num2 = (byte)((int)(activeKeywords[outputID + num] & 255));
                    // Dividing channel × mask by 65025 (255 × 255) turns both bytes into fractions
                    // and multiplies them in one step; for channel 200 and mask 128, 25600 / 65025
                    // ≈ 0.394. The source channels are not divided by source alpha, so they enter
                    // the formula as premultiplied values.
                    double num3 = (double)(f * lockMap[syncObjectInitialized + num]) / 65025.0;
                    double num4 = (double)(g * lockMap[syncObjectInitialized + num]) / 65025.0;
                    double num5 = (double)(num2 * lockMap[syncObjectInitialized + num]) / 65025.0;
                    double num6 = (double)(e * lockMap[syncObjectInitialized + num]) / 65025.0;
                    // With a nonzero mask this is false only when the source alpha byte is zero,
                    // and then the destination pixel is kept as is.
                    if (num6 > 0.0)
                    {
                        a = (byte)((int)(currentOutput[containerEnabled + num] >> 24 & 255));
                        b = (byte)((int)(currentOutput[containerEnabled + num] >> 16 & 255));
                        c = (byte)((int)(currentOutput[containerEnabled + num] >> 8 & 255));
                        d = (byte)((int)(currentOutput[containerEnabled + num] & 255));
                        double num7 = (double)b / 255.0;
                        double num8 = (double)c / 255.0;
                        double num9 = (double)d / 255.0;
                        // A zero destination alpha is replaced by 1/255 so the Dc/Da divisions
                        // below never divide by zero; the unmodified a is still what the output
                        // alpha is built from.
                        double num10 = (double)((a != 0) ? a : 1) / 255.0;
                        // At full coverage the source alpha byte is used unchanged; otherwise (e ×
                        // m + 255) >> 8 approximates e × m / 255 in integer math, e.g. e = 200, m
                        // = 128 gives 25855 >> 8 = 100 against an exact 100.4. This byte feeds
                        // only the output alpha; the colour blend uses num6.
                        if (lockMap[syncObjectInitialized + num] < 255)
                        {
                            e = (byte)(e * lockMap[syncObjectInitialized + num] + 255 >> 8);
                        }
                        // Soft-light for the first colour channel, chosen among three branches;
                        // each ends with Sc(1 − Da) + Dc(1 − Sa), the parts of source and
                        // destination lying outside the other's coverage.
                        if (2.0 * num3 < num6)
                        {
                            // Taken when 2·Sc < Sa. With Sc = 0.2, Sa = 0.8, Dc = 0.5, Da = 1: 0.5
                            // × (0.8 + 0.5 × (0.4 − 0.8)) = 0.3, plus 0 plus 0.5 × 0.2 = 0.1,
                            // giving 0.4.
                            num7 = num7 * (num6 + (1.0 - num7 / num10) * (2.0 * num3 - num6)) + num3 * (1.0 - num10) + num7 * (1.0 - num6);
                        }
                        else if (8.0 * num7 <= num10)
                        {
                            // Taken when 2·Sc ≥ Sa and Dc is at most one eighth of Da; the extra
                            // factor (3 − 8·Dc/Da) runs from 3 at Dc = 0 down to 2 at Dc = Da/8.
                            num7 = num7 * (num6 + (1.0 - num7 / num10) * (2.0 * num3 - num6) * (3.0 - 8.0 * num7 / num10)) + num3 * (1.0 - num10) + num7 * (1.0 - num6);
                        }
                        else
                        {
                            // Remaining case: the term sqrt(Dc/Da)·Da − Dc takes the place of Dc(1
                            // − Dc/Da); for Dc = 0.25 and Da = 1 it is 0.5 − 0.25 = 0.25.
                            num7 = num7 * num6 + (Math.Sqrt(num7 / num10) * num10 - num7) * (2.0 * num3 - num6) + num3 * (1.0 - num10) + num7 * (1.0 - num6);
                        }
                        // The second and third channels repeat the same three-branch test with
                        // their own source value and the shared Sa and Da.
                        if (2.0 * num4 < num6)
                        {
                            num8 = num8 * (num6 + (1.0 - num8 / num10) * (2.0 * num4 - num6)) + num4 * (1.0 - num10) + num8 * (1.0 - num6);
                        }
                        else if (8.0 * num8 <= num10)
                        {
                            num8 = num8 * (num6 + (1.0 - num8 / num10) * (2.0 * num4 - num6) * (3.0 - 8.0 * num8 / num10)) + num4 * (1.0 - num10) + num8 * (1.0 - num6);
                        }
                        else
                        {
                            num8 = num8 * num6 + (Math.Sqrt(num8 / num10) * num10 - num8) * (2.0 * num4 - num6) + num4 * (1.0 - num10) + num8 * (1.0 - num6);
                        }
                        if (2.0 * num5 < num6)
                        {
                            num9 = num9 * (num6 + (1.0 - num9 / num10) * (2.0 * num5 - num6)) + num5 * (1.0 - num10) + num9 * (1.0 - num6);
                        }
                        else if (8.0 * num9 <= num10)
                        {
                            num9 = num9 * (num6 + (1.0 - num9 / num10) * (2.0 * num5 - num6) * (3.0 - 8.0 * num9 / num10)) + num5 * (1.0 - num10) + num9 * (1.0 - num6);
                        }
                        else
                        {
                            num9 = num9 * num6 + (Math.Sqrt(num9 / num10) * num10 - num9) * (2.0 * num5 - num6) + num5 * (1.0 - num10) + num9 * (1.0 - num6);
                        }
                        // Rounds each 0..1 result to the nearest byte by adding 0.5 before the
                        // cast truncates.
                        b = (byte)(num7 * 255.0 + 0.5);
                        c = (byte)(num8 * 255.0 + 0.5);
                        d = (byte)(num9 * 255.0 + 0.5);
                        // Output alpha is Sa + Da − Sa·Da in byte form, using the coverage-scaled
                        // e and the original destination a; for e = 128 and a = 128, (16384 + 255)
                        // >> 8 = 64, so a = 192.
                        a = (byte)(e + a - (e * a + 255 >> 8));
                        // Repacks in the same bit layout it was read from; an alpha of 128 or more
                        // sets the sign bit of the int.
                        currentOutput[containerEnabled + num] = ((int)a << 24) + ((int)b << 16) + ((int)c << 8) + (int)d;
                    }
                }
            }
        }

        /// <summary>
        /// Same blend as the packed-int overload above, but one packed colour, activeKeywords, is
        /// applied across the whole span; here lockMap is the offset into the mask array outputID,
        /// and the destination advances one int per pixel.
        /// </summary>
        internal override void DeleteLine(int[] currentOutput, int containerEnabled, int versionHeader, int activeKeywords, byte[] outputID, int lockMap)
        {
            byte a;
            byte b;
            byte c;
            byte d;
            byte e = (byte)(activeKeywords >> 24 & 255);
            // sourceAlpha keeps the unscaled alpha because e is overwritten by the coverage
            // scaling inside the loop.
            byte sourceAlpha = e;
            byte f = (byte)(activeKeywords >> 16 & 255);
            byte g = (byte)(activeKeywords >> 8 & 255);
            byte h = (byte)(activeKeywords & 255);
            for (int i = 0; i < versionHeader; i++)
            {
                if (outputID[lockMap + i] != 0)
                {
                    // Restores e for each pixel; without this a partly covered pixel would leave a
                    // reduced alpha that the next pixel would scale again.
                    e = sourceAlpha;
                    double num = (double)(f * outputID[lockMap + i]) / 65025.0;
                    double num2 = (double)(g * outputID[lockMap + i]) / 65025.0;
                    double num3 = (double)(h * outputID[lockMap + i]) / 65025.0;
                    // The source components are constant over the span but are recomputed per
                    // pixel because each mask byte can differ.
                    double num4 = (double)(e * outputID[lockMap + i]) / 65025.0;
                    if (num4 > 0.0)
                    {
                        // Destination unpacking, the three-branch blend and the write-back below
                        // match the first overload step for step.
                        a = (byte)(currentOutput[containerEnabled + i] >> 24 & 255);
                        b = (byte)(currentOutput[containerEnabled + i] >> 16 & 255);
                        c = (byte)(currentOutput[containerEnabled + i] >> 8 & 255);
                        d = (byte)(currentOutput[containerEnabled + i] & 255);
                        double num5 = (double)b / 255.0;
                        double num6 = (double)c / 255.0;
                        double num7 = (double)d / 255.0;
                        double num8 = (double)((a != 0) ? a : 1) / 255.0;
                        if (outputID[lockMap + i] < 255)
                        {
                            e = (byte)(e * outputID[lockMap + i] + 255 >> 8);
                        }
                        if (2.0 * num < num4)
                        {
                            num5 = num5 * (num4 + (1.0 - num5 / num8) * (2.0 * num - num4)) + num * (1.0 - num8) + num5 * (1.0 - num4);
                        }
                        else if (8.0 * num5 <= num8)
                        {
                            num5 = num5 * (num4 + (1.0 - num5 / num8) * (2.0 * num - num4) * (3.0 - 8.0 * num5 / num8)) + num * (1.0 - num8) + num5 * (1.0 - num4);
                        }
                        else
                        {
                            num5 = num5 * num4 + (Math.Sqrt(num5 / num8) * num8 - num5) * (2.0 * num - num4) + num * (1.0 - num8) + num5 * (1.0 - num4);
                        }
                        if (2.0 * num2 < num4)
                        {
                            num6 = num6 * (num4 + (1.0 - num6 / num8) * (2.0 * num2 - num4)) + num2 * (1.0 - num8) + num6 * (1.0 - num4);
                        }
                        else if (8.0 * num6 <= num8)
                        {
                            num6 = num6 * (num4 + (1.0 - num6 / num8) * (2.0 * num2 - num4) * (3.0 - 8.0 * num6 / num8)) + num2 * (1.0 - num8) + num6 * (1.0 - num4);
                        }
                        else
                        {
                            num6 = num6 * num4 + (Math.Sqrt(num6 / num8) * num8 - num6) * (2.0 * num2 - num4) + num2 * (1.0 - num8) + num6 * (1.0 - num4);
                        }
                        if (2.0 * num3 < num4)
                        {
                            num7 = num7 * (num4 + (1.0 - num7 / num8) * (2.0 * num3 - num4)) + num3 * (1.0 - num8) + num7 * (1.0 - num4);
                        }
                        else if (8.0 * num7 <= num8)
                        {
                            num7 = num7 * (num4 + (1.0 - num7 / num8) * (2.0 * num3 - num4) * (3.0 - 8.0 * num7 / num8)) + num3 * (1.0 - num8) + num7 * (1.0 - num4);
                        }
                        else
                        {
                            num7 = num7 * num4 + (Math.Sqrt(num7 / num8) * num8 - num7) * (2.0 * num3 - num4) + num3 * (1.0 - num8) + num7 * (1.0 - num4);
                        }
                        b = (byte)(num5 * 255.0 + 0.5);
                        c = (byte)(num6 * 255.0 + 0.5);
                        d = (byte)(num7 * 255.0 + 0.5);
                        // Uses the e restored at the top of this iteration and, under partial
                        // coverage, rescaled above.
                        a = (byte)(e + a - (e * a + 255 >> 8));
                        currentOutput[containerEnabled + i] = ((int)a << 24) + ((int)b << 16) + ((int)c << 8) + (int)d;
                    }
                }
            }
        }

        /// <summary>
        /// Byte-buffer form of the per-pixel blend: source and destination hold 4 bytes per pixel
        /// from offsets outputID and containerEnabled, so pixel n starts at offset + 4n, while the
        /// mask still advances one byte per pixel from syncObjectInitialized.
        /// </summary>
        internal override void DeleteLine(byte[] currentOutput, int containerEnabled, int versionHeader, byte[] activeKeywords, int outputID, byte[] lockMap, int syncObjectInitialized)
        {
            byte a;
            byte b;
            byte c;
            byte d;
            byte e;
            byte f;
            byte g;
            for (int num = 0; num < versionHeader; num++)
            {
                if (lockMap[syncObjectInitialized + num] != 0)
                {
                    // Bytes 0–2 of each pixel are the colour channels and byte 3 is alpha, the
                    // same order used for the destination below.
                    byte b2 = activeKeywords[outputID + 4 * num];
                    f = activeKeywords[outputID + 4 * num + 1];
                    g = activeKeywords[outputID + 4 * num + 2];
                    e = activeKeywords[outputID + 4 * num + 3];
                    double num2 = (double)(b2 * lockMap[syncObjectInitialized + num]) / 65025.0;
                    double num3 = (double)(f * lockMap[syncObjectInitialized + num]) / 65025.0;
                    double num4 = (double)(g * lockMap[syncObjectInitialized + num]) / 65025.0;
                    double num5 = (double)(e * lockMap[syncObjectInitialized + num]) / 65025.0;
                    if (num5 > 0.0)
                    {
                        // containerEnabled is a byte offset, not a pixel index; the destination is
                        // read in the same colour-then-alpha order as the source.
                        b = currentOutput[containerEnabled + 4 * num];
                        c = currentOutput[containerEnabled + 4 * num + 1];
                        d = currentOutput[containerEnabled + 4 * num + 2];
                        a = currentOutput[containerEnabled + 4 * num + 3];
                        double num6 = (double)b / 255.0;
                        double num7 = (double)c / 255.0;
                        double num8 = (double)d / 255.0;
                        double num9 = (double)((a != 0) ? a : 1) / 255.0;
                        if (lockMap[syncObjectInitialized + num] < 255)
                        {
                            e = (byte)(e * lockMap[syncObjectInitialized + num] + 255 >> 8);
                        }
                        // Same soft-light branches as in the packed-int overloads, applied channel
                        // by channel.
                        if (2.0 * num2 < num5)
                        {
                            num6 = num6 * (num5 + (1.0 - num6 / num9) * (2.0 * num2 - num5)) + num2 * (1.0 - num9) + num6 * (1.0 - num5);
                        }
                        else if (8.0 * num6 <= num9)
                        {
                            num6 = num6 * (num5 + (1.0 - num6 / num9) * (2.0 * num2 - num5) * (3.0 - 8.0 * num6 / num9)) + num2 * (1.0 - num9) + num6 * (1.0 - num5);
                        }
                        else
                        {
                            num6 = num6 * num5 + (Math.Sqrt(num6 / num9) * num9 - num6) * (2.0 * num2 - num5) + num2 * (1.0 - num9) + num6 * (1.0 - num5);
                        }
                        if (2.0 * num3 < num5)
                        {
                            num7 = num7 * (num5 + (1.0 - num7 / num9) * (2.0 * num3 - num5)) + num3 * (1.0 - num9) + num7 * (1.0 - num5);
                        }
                        else if (8.0 * num7 <= num9)
                        {
                            num7 = num7 * (num5 + (1.0 - num7 / num9) * (2.0 * num3 - num5) * (3.0 - 8.0 * num7 / num9)) + num3 * (1.0 - num9) + num7 * (1.0 - num5);
                        }
                        else
                        {
                            num7 = num7 * num5 + (Math.Sqrt(num7 / num9) * num9 - num7) * (2.0 * num3 - num5) + num3 * (1.0 - num9) + num7 * (1.0 - num5);
                        }
                        if (2.0 * num4 < num5)
                        {
                            num8 = num8 * (num5 + (1.0 - num8 / num9) * (2.0 * num4 - num5)) + num4 * (1.0 - num9) + num8 * (1.0 - num5);
                        }
                        else if (8.0 * num8 <= num9)
                        {
                            num8 = num8 * (num5 + (1.0 - num8 / num9) * (2.0 * num4 - num5) * (3.0 - 8.0 * num8 / num9)) + num4 * (1.0 - num9) + num8 * (1.0 - num5);
                        }
                        else
                        {
                            num8 = num8 * num5 + (Math.Sqrt(num8 / num9) * num9 - num8) * (2.0 * num4 - num5) + num4 * (1.0 - num9) + num8 * (1.0 - num5);
                        }
                        b = (byte)(num6 * 255.0 + 0.5);
                        c = (byte)(num7 * 255.0 + 0.5);
                        d = (byte)(num8 * 255.0 + 0.5);
                        a = (byte)(e + a - (e * a + 255 >> 8));
                        // Writes the four bytes back in the order they were read.
                        currentOutput[containerEnabled + 4 * num] = b;
                        currentOutput[containerEnabled + 4 * num + 1] = c;
                        currentOutput[containerEnabled + 4 * num + 2] = d;
                        currentOutput[containerEnabled + 4 * num + 3] = a;
                    }
                }
            }
        }

        /// <summary>
        /// Byte-buffer form with one packed source colour for the span: activeKeywords is unpacked
        /// once, alpha from bits 24–31 and colour from the lower three bytes; the mask is outputID
        /// from offset lockMap, and the destination holds 4 bytes per pixel from containerEnabled.
        /// </summary>
        internal override void DeleteLine(byte[] currentOutput, int containerEnabled, int versionHeader, int activeKeywords, byte[] outputID, int lockMap)
        {
            byte a;
            byte b;
            byte c;
            byte d;
            byte e = (byte)(activeKeywords >> 24 & 255);
            // Keeps the original alpha so each pixel can start again from it.
            byte sourceAlpha = e;
            byte f = (byte)(activeKeywords >> 16 & 255);
            byte g = (byte)(activeKeywords >> 8 & 255);
            byte h = (byte)(activeKeywords & 255);
            for (int i = 0; i < versionHeader; i++)
            {
                if (outputID[lockMap + i] != 0)
                {
                    // The reset is needed because the partial-coverage step below overwrites e.
                    e = sourceAlpha;
                    double num = (double)(f * outputID[lockMap + i]) / 65025.0;
                    double num2 = (double)(g * outputID[lockMap + i]) / 65025.0;
                    double num3 = (double)(h * outputID[lockMap + i]) / 65025.0;
                    double num4 = (double)(e * outputID[lockMap + i]) / 65025.0;
                    if (num4 > 0.0)
                    {
                        // Pixel i occupies bytes containerEnabled + 4i through containerEnabled +
                        // 4i + 3, alpha last.
                        b = currentOutput[containerEnabled + 4 * i];
                        c = currentOutput[containerEnabled + 4 * i + 1];
                        d = currentOutput[containerEnabled + 4 * i + 2];
                        a = currentOutput[containerEnabled + 4 * i + 3];
                        double num5 = (double)b / 255.0;
                        double num6 = (double)c / 255.0;
                        double num7 = (double)d / 255.0;
                        double num8 = (double)((a != 0) ? a : 1) / 255.0;
                        if (outputID[lockMap + i] < 255)
                        {
                            e = (byte)(e * outputID[lockMap + i] + 255 >> 8);
                        }
                        if (2.0 * num < num4)
                        {
                            num5 = num5 * (num4 + (1.0 - num5 / num8) * (2.0 * num - num4)) + num * (1.0 - num8) + num5 * (1.0 - num4);
                        }
                        else if (8.0 * num5 <= num8)
                        {
                            num5 = num5 * (num4 + (1.0 - num5 / num8) * (2.0 * num - num4) * (3.0 - 8.0 * num5 / num8)) + num * (1.0 - num8) + num5 * (1.0 - num4);
                        }
                        else
                        {
                            num5 = num5 * num4 + (Math.Sqrt(num5 / num8) * num8 - num5) * (2.0 * num - num4) + num * (1.0 - num8) + num5 * (1.0 - num4);
                        }
                        if (2.0 * num2 < num4)
                        {
                            num6 = num6 * (num4 + (1.0 - num6 / num8) * (2.0 * num2 - num4)) + num2 * (1.0 - num8) + num6 * (1.0 - num4);
                        }
                        else if (8.0 * num6 <= num8)
                        {
                            num6 = num6 * (num4 + (1.0 - num6 / num8) * (2.0 * num2 - num4) * (3.0 - 8.0 * num6 / num8)) + num2 * (1.0 - num8) + num6 * (1.0 - num4);
                        }
                        else
                        {
                            num6 = num6 * num4 + (Math.Sqrt(num6 / num8) * num8 - num6) * (2.0 * num2 - num4) + num2 * (1.0 - num8) + num6 * (1.0 - num4);
                        }
                        if (2.0 * num3 < num4)
                        {
                            num7 = num7 * (num4 + (1.0 - num7 / num8) * (2.0 * num3 - num4)) + num3 * (1.0 - num8) + num7 * (1.0 - num4);
                        }
                        else if (8.0 * num7 <= num8)
                        {
                            num7 = num7 * (num4 + (1.0 - num7 / num8) * (2.0 * num3 - num4) * (3.0 - 8.0 * num7 / num8)) + num3 * (1.0 - num8) + num7 * (1.0 - num4);
                        }
                        else
                        {
                            num7 = num7 * num4 + (Math.Sqrt(num7 / num8) * num8 - num7) * (2.0 * num3 - num4) + num3 * (1.0 - num8) + num7 * (1.0 - num4);
                        }
                        b = (byte)(num5 * 255.0 + 0.5);
                        c = (byte)(num6 * 255.0 + 0.5);
                        d = (byte)(num7 * 255.0 + 0.5);
                        // Output alpha follows the same Sa + Da − Sa·Da formula as the other
                        // overloads.
                        a = (byte)(e + a - (e * a + 255 >> 8));
                        currentOutput[containerEnabled + 4 * i] = b;
                        currentOutput[containerEnabled + 4 * i + 1] = c;
                        currentOutput[containerEnabled + 4 * i + 2] = d;
                        currentOutput[containerEnabled + 4 * i + 3] = a;
                    }
                }
            }
        }

        /// <summary>
        /// Blends 4-byte source pixels into a 3-byte destination that has no alpha channel: the
        /// source advances 4 bytes per pixel from outputID, the destination 3 bytes from
        /// containerEnabled, and the mask 1 byte from syncObjectInitialized.
        /// </summary>
        internal override void ExitDeployment(byte[] currentOutput, int containerEnabled, int versionHeader, byte[] activeKeywords, int outputID, byte[] lockMap, int syncObjectInitialized)
        {
            byte a;
            byte b;
            byte c;
            byte d;
            byte e;
            byte f;
            byte g;
            for (int num = 0; num < versionHeader; num++)
            {
                if (lockMap[syncObjectInitialized + num] != 0)
                {
                    byte b2 = activeKeywords[outputID + 4 * num];
                    f = activeKeywords[outputID + 4 * num + 1];
                    g = activeKeywords[outputID + 4 * num + 2];
                    e = activeKeywords[outputID + 4 * num + 3];
                    double num2 = (double)(b2 * lockMap[syncObjectInitialized + num]) / 65025.0;
                    double num3 = (double)(f * lockMap[syncObjectInitialized + num]) / 65025.0;
                    double num4 = (double)(g * lockMap[syncObjectInitialized + num]) / 65025.0;
                    double num5 = (double)(e * lockMap[syncObjectInitialized + num]) / 65025.0;
                    if (num5 > 0.0)
                    {
                        // Destination pixel n occupies bytes containerEnabled + 3n through
                        // containerEnabled + 3n + 2.
                        b = currentOutput[containerEnabled + 3 * num];
                        c = currentOutput[containerEnabled + 3 * num + 1];
                        d = currentOutput[containerEnabled + 3 * num + 2];
                        // The destination is treated as opaque, so Da is exactly 1: the a != 0
                        // guard never triggers, Dc/Da equals Dc, and every Sc(1 − Da) term is
                        // zero.
                        a = byte.MaxValue;
                        double num6 = (double)b / 255.0;
                        double num7 = (double)c / 255.0;
                        double num8 = (double)d / 255.0;
                        double num9 = (double)((a != 0) ? a : 1) / 255.0;
                        if (lockMap[syncObjectInitialized + num] < 255)
                        {
                            e = (byte)(e * lockMap[syncObjectInitialized + num] + 255 >> 8);
                        }
                        if (2.0 * num2 < num5)
                        {
                            num6 = num6 * (num5 + (1.0 - num6 / num9) * (2.0 * num2 - num5)) + num2 * (1.0 - num9) + num6 * (1.0 - num5);
                        }
                        else if (8.0 * num6 <= num9)
                        {
                            num6 = num6 * (num5 + (1.0 - num6 / num9) * (2.0 * num2 - num5) * (3.0 - 8.0 * num6 / num9)) + num2 * (1.0 - num9) + num6 * (1.0 - num5);
                        }
                        else
                        {
                            num6 = num6 * num5 + (Math.Sqrt(num6 / num9) * num9 - num6) * (2.0 * num2 - num5) + num2 * (1.0 - num9) + num6 * (1.0 - num5);
                        }
                        if (2.0 * num3 < num5)
                        {
                            num7 = num7 * (num5 + (1.0 - num7 / num9) * (2.0 * num3 - num5)) + num3 * (1.0 - num9) + num7 * (1.0 - num5);
                        }
                        else if (8.0 * num7 <= num9)
                        {
                            num7 = num7 * (num5 + (1.0 - num7 / num9) * (2.0 * num3 - num5) * (3.0 - 8.0 * num7 / num9)) + num3 * (1.0 - num9) + num7 * (1.0 - num5);
                        }
                        else
                        {
                            num7 = num7 * num5 + (Math.Sqrt(num7 / num9) * num9 - num7) * (2.0 * num3 - num5) + num3 * (1.0 - num9) + num7 * (1.0 - num5);
                        }
                        if (2.0 * num4 < num5)
                        {
                            num8 = num8 * (num5 + (1.0 - num8 / num9) * (2.0 * num4 - num5)) + num4 * (1.0 - num9) + num8 * (1.0 - num5);
                        }
                        else if (8.0 * num8 <= num9)
                        {
                            num8 = num8 * (num5 + (1.0 - num8 / num9) * (2.0 * num4 - num5) * (3.0 - 8.0 * num8 / num9)) + num4 * (1.0 - num9) + num8 * (1.0 - num5);
                        }
                        else
                        {
                            num8 = num8 * num5 + (Math.Sqrt(num8 / num9) * num9 - num8) * (2.0 * num4 - num5) + num4 * (1.0 - num9) + num8 * (1.0 - num5);
                        }
                        // Only the three colour bytes are written; no output alpha is computed
                        // because the destination has no byte to hold it.
                        b = (byte)(num6 * 255.0 + 0.5);
                        c = (byte)(num7 * 255.0 + 0.5);
                        d = (byte)(num8 * 255.0 + 0.5);
                        currentOutput[containerEnabled + 3 * num] = b;
                        currentOutput[containerEnabled + 3 * num + 1] = c;
                        currentOutput[containerEnabled + 3 * num + 2] = d;
                    }
                }
            }
        }
    }
}
