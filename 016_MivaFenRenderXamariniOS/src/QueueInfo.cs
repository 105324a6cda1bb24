/*
 * Composites source pixels onto a destination buffer, scaling each pixel's source alpha by a mask
 * byte. There is one overload pair per pixel layout: packed 32-bit ints, 4-byte pixels, 1-byte
 * over 2-byte, 2-byte, and 3-byte destinations without alpha. In each pair, one method reads
 * source pixels from an array at an offset and the other applies a single packed color. A zero
 * mask or a zero source alpha leaves the destination pixel untouched. Otherwise each channel is
 * interpolated toward the source. Where the destination has its own alpha, that alpha is combined
 * source-over style first and the color weight is divided by the result.
 */
namespace MivaFen.Render.Xamarin.iOS
{
    internal class QueueInfo : FileSettings
    {
        /// <summary>
        /// Blends filterLength packed ints from variableToken[lastWrapper..] into
        /// uriCount[pathToken..], weighted by the mask bytes captionCollection[outputHeader..].
        /// Each int holds alpha in bits 24–31 and three channels below it. No offset is
        /// range-checked, so every array must hold its offset plus the count.
        /// </summary>
        internal override void QuoteCommand(int[] uriCount, int pathToken, int filterLength, int[] variableToken, int lastWrapper, byte[] captionCollection, int outputHeader)
        {
            for (int i = 0; i < filterLength; i++)
            {
                if (captionCollection[outputHeader + i] != 0)
                {
                    // A zero source alpha skips the pixel, just as a zero mask does, so the
                    // destination keeps its value.
                    byte b = (byte)(variableToken[lastWrapper + i] >> 24 & 255);
                    if (b != 0)
                    {
                        // Folds the mask into alpha as (alpha*mask+255)>>8. Alpha 200 with mask
                        // 128 gives 25855>>8 = 100, and 255 with 255 gives 65280>>8 = 255. Any two
                        // nonzero inputs give at least 1.
                        b = (byte)((b * captionCollection[outputHeader + i] + 255 >> 8 & 255));
                        // When the folded alpha is fully opaque, the source int replaces the
                        // destination, alpha included, with no arithmetic.
                        if (b == 255)
                        {
                            uriCount[pathToken + i] = variableToken[lastWrapper + i];
                        }
                        else
                        {
                            byte b2 = (byte)(variableToken[lastWrapper + i] >> 16 & 255);
                            byte b3 = (byte)(variableToken[lastWrapper + i] >> 8 & 255);
                            byte b4 = (byte)(variableToken[lastWrapper + i] & 255);
                            byte b5 = (byte)(uriCount[pathToken + i] >> 24 & 255);
                            byte b6 = (byte)(uriCount[pathToken + i] >> 16 & 255);
                            byte b7 = (byte)(uriCount[pathToken + i] >> 8 & 255);
                            byte b8 = (byte)(uriCount[pathToken + i] & 255);
                            double num = (double)b / 255.0;
                            // A destination already at alpha 255 stays 255, and the weight is used
                            // as is. Otherwise the alphas combine as d + s − d·s and the weight is
                            // divided by that result, so a fully transparent destination takes the
                            // source color outright. Example: d = s = 128/255 gives 0.752, stored
                            // as 191, and a color weight of about 0.667.
                            if (b5 != 255)
                            {
                                double num2 = (double)b5 / 255.0;
                                num2 = num2 + num - num2 * num;
                                b5 = (byte)(num2 * 255.0);
                                // The combined alpha is at least the source weight, which is
                                // positive here, so this never divides by zero and the weight
                                // stays at most 1.
                                num /= num2;
                            }
                            // Each channel moves linearly from the destination value toward the
                            // source value; the byte casts truncate, so 127.9 becomes 127.
                            double num3 = 1.0 - num;
                            b8 = (byte)((double)b8 * num3 + (double)b4 * num);
                            b7 = (byte)((double)b7 * num3 + (double)b3 * num);
                            b6 = (byte)((double)b6 * num3 + (double)b2 * num);
                            // Repacks alpha and channels into their original bit positions. With
                            // an alpha of 128 or more the int is negative, and the shifts above
                            // still unpack it correctly.
                            uriCount[pathToken + i] = ((int)b5 << 24) + ((int)b6 << 16) + ((int)b7 << 8) + (int)b8;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Same blend as the array form, but one packed color, variableToken, is applied to every
        /// masked pixel; here lastWrapper is the mask and captionCollection is its offset.
        /// </summary>
        internal override void QuoteCommand(int[] uriCount, int pathToken, int filterLength, int variableToken, byte[] lastWrapper, int captionCollection)
        {
            // The color's channels are unpacked once, before the loop. Alpha is re-read on every
            // pass because the fold below overwrites b4.
            byte b = (byte)(variableToken >> 16 & 255);
            byte b2 = (byte)(variableToken >> 8 & 255);
            byte b3 = (byte)(variableToken & 255);
            for (int i = 0; i < filterLength; i++)
            {
                if (lastWrapper[captionCollection + i] != 0)
                {
                    byte b4 = (byte)(variableToken >> 24 & 255);
                    if (b4 != 0)
                    {
                        b4 = (byte)((int)(b4 * lastWrapper[captionCollection + i] + 255 >> 8 & 255));
                        if (b4 == 255)
                        {
                            uriCount[pathToken + i] = variableToken;
                        }
                        else
                        {
                            byte b5 = (byte)(uriCount[pathToken + i] >> 24 & 255);
                            byte b6 = (byte)(uriCount[pathToken + i] >> 16 & 255);
                            byte b7 = (byte)(uriCount[pathToken + i] >> 8 & 255);
                            byte b8 = (byte)(uriCount[pathToken + i] & 255);
                            double num = (double)b4 / 255.0;
                            if (b5 != 255)
                            {
                                double num2 = (double)b5 / 255.0;
                                num2 = num2 + num - num2 * num;
                                b5 = (byte)(num2 * 255.0);
                                num /= num2;
                            }
                            double num3 = 1.0 - num;
                            b8 = (byte)((double)b8 * num3 + (double)b3 * num);
                            b7 = (byte)((double)b7 * num3 + (double)b2 * num);
                            b6 = (byte)((double)b6 * num3 + (double)b * num);
                            uriCount[pathToken + i] = ((int)b5 << 24) + ((int)b6 << 16) + ((int)b7 << 8) + (int)b8;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// In this byte-buffer form, source and destination both use 4 bytes per pixel, with
        /// channels at offsets 0–2 and alpha at offset 3; pixel i starts at i*4 past each offset.
        /// </summary>
        internal override void QuoteCommand(byte[] uriCount, int pathToken, int filterLength, byte[] variableToken, int lastWrapper, byte[] captionCollection, int outputHeader)
        {
            for (int i = 0; i < filterLength; i++)
            {
                if (captionCollection[outputHeader + i] != 0)
                {
                    byte b = variableToken[lastWrapper + i * 4 + 3];
                    if (b != 0)
                    {
                        byte b2 = variableToken[lastWrapper + i * 4];
                        byte b3 = variableToken[lastWrapper + i * 4 + 1];
                        byte b4 = variableToken[lastWrapper + i * 4 + 2];
                        byte b5 = uriCount[pathToken + i * 4];
                        byte b6 = uriCount[pathToken + i * 4 + 1];
                        byte b7 = uriCount[pathToken + i * 4 + 2];
                        byte b8 = uriCount[pathToken + i * 4 + 3];
                        // The weight here is mask·alpha/255/255 in floating point, with no integer
                        // fold and no opaque shortcut. Mask 255 with alpha 255 gives exactly 1.0,
                        // and the general path then copies the source channels and leaves alpha at
                        // 255.
                        double num = (double)captionCollection[outputHeader + i] * (double)b / 255.0 / 255.0;
                        if (b8 != 255)
                        {
                            double num2 = (double)b8 / 255.0;
                            num2 = num2 + num - num2 * num;
                            b8 = (byte)(num2 * 255.0);
                            num /= num2;
                        }
                        double num3 = 1.0 - num;
                        b7 = (byte)((double)b7 * num3 + (double)b4 * num);
                        b6 = (byte)((double)b6 * num3 + (double)b3 * num);
                        b5 = (byte)((double)b5 * num3 + (double)b2 * num);
                        // Offsets 0–2 receive the source's offsets 0–2 in the same order, and
                        // offset 3 receives the combined alpha.
                        uriCount[pathToken + i * 4] = b5;
                        uriCount[pathToken + i * 4 + 1] = b6;
                        uriCount[pathToken + i * 4 + 2] = b7;
                        uriCount[pathToken + i * 4 + 3] = b8;
                    }
                }
            }
        }
        /// <summary>
        /// Solid-color form for 4-byte pixels. Bits 16–23 of the color go to byte 0, bits 8–15 to
        /// byte 1, bits 0–7 to byte 2, and alpha to byte 3. Like the packed-int solid form, it uses
        /// the integer fold and an opaque shortcut.
        /// </summary>
        internal override void QuoteCommand(byte[] uriCount, int pathToken, int filterLength, int variableToken, byte[] lastWrapper, int captionCollection)
        {
            byte b = (byte)(variableToken >> 16 & 255);
            byte b2 = (byte)(variableToken >> 8 & 255);
            byte b3 = (byte)(variableToken & 255);
            for (int i = 0; i < filterLength; i++)
            {
                if (lastWrapper[captionCollection + i] != 0)
                {
                    byte b4 = (byte)(variableToken >> 24 & 255);
                    if (b4 != 0)
                    {
                        b4 = (byte)((int)(b4 * lastWrapper[captionCollection + i] + 255 >> 8 & 255));
                        if (b4 == 255)
                        {
                            // b4 is 255 here, so the alpha byte written is fully opaque.
                            uriCount[pathToken + i * 4] = b;
                            uriCount[pathToken + i * 4 + 1] = b2;
                            uriCount[pathToken + i * 4 + 2] = b3;
                            uriCount[pathToken + i * 4 + 3] = b4;
                        }
                        else
                        {
                            byte b5 = uriCount[pathToken + i * 4];
                            byte b6 = uriCount[pathToken + i * 4 + 1];
                            byte b7 = uriCount[pathToken + i * 4 + 2];
                            byte b8 = uriCount[pathToken + i * 4 + 3];
                            double num = (double)b4 / 255.0;
                            if (b8 != 255)
                            {
                                double num2 = (double)b8 / 255.0;
                                num2 = num2 + num - num2 * num;
                                b8 = (byte)(num2 * 255.0);
                                num /= num2;
                            }
                            double num3 = 1.0 - num;
                            b7 = (byte)((double)b7 * num3 + (double)b3 * num);
                            b6 = (byte)((double)b6 * num3 + (double)b2 * num);
                            b5 = (byte)((double)b5 * num3 + (double)b * num);
                            uriCount[pathToken + i * 4] = b5;
                            uriCount[pathToken + i * 4 + 1] = b6;
                            uriCount[pathToken + i * 4 + 2] = b7;
                            uriCount[pathToken + i * 4 + 3] = b8;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Blends a two-byte source (value at i*2, alpha at i*2+1) into a one-byte-per-pixel
        /// destination. The destination has no alpha, so the weight mask·alpha/255/255 is used
        /// directly. For example, mask 255 and alpha 128 blending 200 onto 0 give 200·0.502 =
        /// 100.4, stored as 100.
        /// </summary>
        internal override void GeneratePackage(byte[] uriCount, int pathToken, int filterLength, byte[] variableToken, int lastWrapper, byte[] captionCollection, int outputHeader)
        {
            for (int i = 0; i < filterLength; i++)
            {
                if (captionCollection[outputHeader + i] != 0)
                {
                    byte b = variableToken[lastWrapper + i * 2 + 1];
                    if (b != 0)
                    {
                        byte b2 = variableToken[lastWrapper + i * 2];
                        byte b3 = uriCount[pathToken + i];
                        double num = (double)captionCollection[outputHeader + i] * (double)b / 255.0 / 255.0;
                        double num2 = 1.0 - num;
                        b3 = (byte)((double)b3 * num2 + (double)b2 * num);
                        uriCount[pathToken + i] = b3;
                    }
                }
            }
        }
        /// <summary>
        /// Solid form of the single-channel blend: the color packs alpha in bits 8–15 and the value
        /// in bits 0–7.
        /// </summary>
        internal override void GeneratePackage(byte[] uriCount, int pathToken, int filterLength, int variableToken, byte[] lastWrapper, int captionCollection)
        {
            byte b = (byte)(variableToken >> 8 & 255);
            byte b2 = (byte)(variableToken & 255);
            for (int i = 0; i < filterLength; i++)
            {
                // The color's alpha is tested on every pass together with the mask, so a zero
                // alpha runs the loop but writes nothing.
                if (lastWrapper[captionCollection + i] != 0 && b != 0)
                {
                    byte b3 = uriCount[pathToken + i];
                    double num = (double)lastWrapper[captionCollection + i] * (double)b / 255.0 / 255.0;
                    double num2 = 1.0 - num;
                    b3 = (byte)((double)b3 * num2 + (double)b2 * num);
                    uriCount[pathToken + i] = b3;
                }
            }
        }
        /// <summary>
        /// Both sides use two bytes per pixel, value at i*2 and alpha at i*2+1. The destination
        /// alpha is combined as in the 4-byte form before the value is interpolated.
        /// </summary>
        internal override void ResolveClient(byte[] uriCount, int pathToken, int filterLength, byte[] variableToken, int lastWrapper, byte[] captionCollection, int outputHeader)
        {
            for (int i = 0; i < filterLength; i++)
            {
                if (captionCollection[outputHeader + i] != 0)
                {
                    byte b = variableToken[lastWrapper + i * 2 + 1];
                    if (b != 0)
                    {
                        byte b2 = variableToken[lastWrapper + i * 2];
                        byte b3 = uriCount[pathToken + i * 2];
                        byte b4 = uriCount[pathToken + i * 2 + 1];
                        double num = (double)captionCollection[outputHeader + i] * (double)b / 255.0 / 255.0;
                        if (b4 != 255)
                        {
                            double num2 = (double)b4 / 255.0;
                            num2 = num2 + num - num2 * num;
                            b4 = (byte)(num2 * 255.0);
                            num /= num2;
                        }
                        double num3 = 1.0 - num;
                        b3 = (byte)((double)b3 * num3 + (double)b2 * num);
                        uriCount[pathToken + i * 2] = b3;
                        uriCount[pathToken + i * 2 + 1] = b4;
                    }
                }
            }
        }
        /// <summary>
        /// Solid variant of the two-byte blend, using the same 16-bit packing as the single-channel
        /// solid form; the weight is floating point with no opaque shortcut.
        /// </summary>
        internal override void ResolveClient(byte[] uriCount, int pathToken, int filterLength, int variableToken, byte[] lastWrapper, int captionCollection)
        {
            byte b = (byte)(variableToken >> 8 & 255);
            byte b2 = (byte)(variableToken & 255);
            for (int i = 0; i < filterLength; i++)
            {
                if (lastWrapper[captionCollection + i] != 0 && b != 0)
                {
                    byte b3 = uriCount[pathToken + i * 2];
                    byte b4 = uriCount[pathToken + i * 2 + 1];
                    double num = (double)lastWrapper[captionCollection + i] * (double)b / 255.0 / 255.0;
                    if (b4 != 255)
                    {
                        double num2 = (double)b4 / 255.0;
                        num2 = num2 + num - num2 * num;
                        b4 = (byte)(num2 * 255.0);
                        num /= num2;
                    }
                    double num3 = 1.0 - num;
                    b3 = (byte)((double)b3 * num3 + (double)b2 * num);
                    uriCount[pathToken + i * 2] = b3;
                    uriCount[pathToken + i * 2 + 1] = b4;
                }
            }
        }
        /// <summary>
        /// Destination pixels are 3 bytes with no alpha, blended from 4-byte source pixels whose
        /// alpha at offset 3 only sets the weight. Source offsets 0–2 map to destination offsets
        /// 0–2 at i*3.
        /// </summary>
        internal override void UpdateWindow(byte[] uriCount, int pathToken, int filterLength, byte[] variableToken, int lastWrapper, byte[] captionCollection, int outputHeader)
        {
            for (int i = 0; i < filterLength; i++)
            {
                if (captionCollection[outputHeader + i] != 0)
                {
                    byte b = variableToken[lastWrapper + i * 4 + 3];
                    if (b != 0)
                    {
                        byte b2 = variableToken[lastWrapper + i * 4];
                        byte b3 = variableToken[lastWrapper + i * 4 + 1];
                        byte b4 = variableToken[lastWrapper + i * 4 + 2];
                        byte b5 = uriCount[pathToken + i * 3];
                        byte b6 = uriCount[pathToken + i * 3 + 1];
                        byte b7 = uriCount[pathToken + i * 3 + 2];
                        double num = (double)captionCollection[outputHeader + i] * (double)b / 255.0 / 255.0;
                        double num2 = 1.0 - num;
                        b7 = (byte)((double)b7 * num2 + (double)b4 * num);
                        b6 = (byte)((double)b6 * num2 + (double)b3 * num);
                        b5 = (byte)((double)b5 * num2 + (double)b2 * num);
                        uriCount[pathToken + i * 3] = b5;
                        uriCount[pathToken + i * 3 + 1] = b6;
                        uriCount[pathToken + i * 3 + 2] = b7;
                    }
                }
            }
        }
        /// <summary>
        /// Solid form for 3-byte destinations: bits 24–31 are the alpha, and bits 16–23, 8–15 and
        /// 0–7 go to bytes 0, 1 and 2.
        /// </summary>
        internal override void UpdateWindow(byte[] uriCount, int pathToken, int filterLength, int variableToken, byte[] lastWrapper, int captionCollection)
        {
            byte b = (byte)(variableToken >> 24 & 255);
            byte b2 = (byte)(variableToken >> 16 & 255);
            byte b3 = (byte)(variableToken >> 8 & 255);
            byte b4 = (byte)(variableToken & 255);
            for (int i = 0; i < filterLength; i++)
            {
                if (lastWrapper[captionCollection + i] != 0 && b != 0)
                {
                    byte b5 = uriCount[pathToken + i * 3];
                    byte b6 = uriCount[pathToken + i * 3 + 1];
                    byte b7 = uriCount[pathToken + i * 3 + 2];
                    double num = (double)lastWrapper[captionCollection + i] * (double)b / 255.0 / 255.0;
                    double num2 = 1.0 - num;
                    b7 = (byte)((double)b7 * num2 + (double)b4 * num);
                    b6 = (byte)((double)b6 * num2 + (double)b3 * num);
                    b5 = (byte)((double)b5 * num2 + (double)b2 * num);
                    uriCount[pathToken + i * 3] = b5;
                    uriCount[pathToken + i * 3 + 1] = b6;
                    uriCount[pathToken + i * 3 + 2] = b7;
                }
            }
        }
    }
}
