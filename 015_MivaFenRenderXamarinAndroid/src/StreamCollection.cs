/*
 * Blends source pixels into a destination buffer in place using ordinary source-over compositing
 * of non-premultiplied colour, computed in double precision. Every method halves the source alpha
 * before use, so one source pixel contributes with at most 127/255 opacity. Buffers come as packed
 * ARGB ints, four-byte RGBA, two-byte value/alpha, single-channel bytes or three-byte RGB. Each
 * has a form with a per-pixel source array and a form with one packed colour, always weighted by a
 * one-byte-per-pixel coverage mask. Where the destination carries alpha and is not opaque, output
 * alpha is the union of both alphas and the source weight is renormalised by it. Layouts without
 * alpha use a plain linear mix.
 */
namespace MivaFen.Render.Xamarin.Android
{
    class StreamCollection : ActivityService
    {
        /// <summary>
        /// Packed ARGB variant. The source alpha is scaled by coverage as (a*m + 255) &gt;&gt; 8
        /// and then halved. For example, a=255 and m=255 give 255 and then 127, so the source
        /// weight a1 is 127/255 ≈ 0.498.
        /// </summary>
        internal override void RebuildResource(int[] timerPosition, int parentContainer, int uriCount, int[] pathToken, int messagePosition, byte[] variableCollection, int nodePosition)
        {
            double a1;
            double a0;
            double ta;

            byte alpha0, red0, green0, blue0;
            byte alpha1, red1, green1, blue1;

            for (int i = 0; i < uriCount; i++)
            {
                // A mask byte of 0 makes this (x*0 + 255) >> 8 = 0, so the pixel is skipped
                // without a separate mask check.
                alpha1 = (byte)((((pathToken[messagePosition + i] >> 24) & 255) * variableCollection[nodePosition + i] + 255) >> 8);
                alpha1 /= 2;
                if (alpha1 == 0)
                    continue;
                if (alpha1 == 255)
                {
                    timerPosition[parentContainer + i] = pathToken[messagePosition + i];
                    continue;
                }
                red1 = (byte)((pathToken[messagePosition + i] >> 16) & 255);
                green1 = (byte)((pathToken[messagePosition + i] >> 8) & 255);
                blue1 = (byte)(pathToken[messagePosition + i] & 255);

                // The & 255 isolates each byte, since >> on an int with a high alpha sign-extends.
                alpha0 = (byte)((timerPosition[parentContainer + i] >> 24) & 255);
                red0 = (byte)((timerPosition[parentContainer + i] >> 16) & 255);
                green0 = (byte)((timerPosition[parentContainer + i] >> 8) & 255);
                blue0 = (byte)(timerPosition[parentContainer + i] & 255);

                a1 = alpha1 / 255.0;
                // For a non-opaque destination, output alpha is ad + as - ad*as and the source
                // weight becomes as divided by that union, which is the non-premultiplied
                // source-over rule. Example: ad=0.5, as=0.25 give ta=0.625,
                // alpha0=(byte)159.375=159 and a weight of 0.4. An opaque destination skips this
                // and keeps alpha0 at 255.
                if (alpha0 != 255)
                {
                    ta = alpha0 / 255.0;
                    ta = ta + a1 - ta * a1;
                    alpha0 = (byte)(ta * 255.0);
                    a1 /= ta;
                }
                // Each channel is a linear mix weighted by a0 = 1 - a1, and the byte casts
                // truncate. For example, 100*0.6 + 200*0.4 gives 140.
                a0 = 1.0 - a1;
                blue0 = (byte)(blue0 * a0 + blue1 * a1);
                green0 = (byte)(green0 * a0 + green1 * a1);
                red0 = (byte)(red0 * a0 + red1 * a1);
                // Adding the shifted bytes rebuilds the ARGB layout read at the top of the loop.
                timerPosition[parentContainer + i] = (alpha0 << 24) + (red0 << 16) + (green0 << 8) + blue0;
            }

        }
        /// <summary>
        /// Solid packed colour, with the mask array passed as messagePosition and its offset as
        /// variableCollection. The colour channels are unpacked once before the loop because only
        /// the mask-scaled alpha changes from pixel to pixel.
        /// </summary>
        internal override void RebuildResource(int[] timerPosition, int parentContainer, int uriCount, int pathToken, byte[] messagePosition, int variableCollection)
        {
            byte red0, green0, blue0, alpha0;
            byte red1 = (byte)((pathToken >> 16) & 255);
            byte green1 = (byte)((pathToken >> 8) & 255);
            byte blue1 = (byte)(pathToken & 255);
            byte alpha1 = (byte)((pathToken >> 24) & 255);

            byte alpha;
            
            double a1;
            double a0;
            double ta;

            for (var i = 0; i < uriCount;i++ )
            {
                // As in the per-pixel int form, coverage is applied before halving. A mask of 0
                // therefore yields 0, and the pixel is skipped.
                alpha = (byte)((alpha1 * messagePosition[variableCollection + i] + 255) >> 8);
                alpha /= 2;
                if (alpha == 0)
                    continue;
                if (alpha == 255)
                {
                    timerPosition[parentContainer + i] = pathToken;
                    continue;
                }
                alpha0 = (byte)((timerPosition[parentContainer + i] >> 24) & 255);
                red0 = (byte)((timerPosition[parentContainer + i] >> 16) & 255);
                green0 = (byte)((timerPosition[parentContainer + i] >> 8) & 255);
                blue0 = (byte)(timerPosition[parentContainer + i] & 255);
                a1 = alpha / 255.0;
                if (alpha0 != 255)
                {
                    ta = alpha0 / 255.0;
                    ta = ta + a1 - ta * a1;
                    alpha0 = (byte)(ta * 255.0);
                    a1 /= ta;
                }
                a0 = 1.0 - a1;
                blue0 = (byte)(blue0 * a0 + blue1 * a1);
                green0 = (byte)(green0 * a0 + green1 * a1);
                red0 = (byte)(red0 * a0 + red1 * a1);
                timerPosition[parentContainer + i] = (alpha0 << 24) + (red0 << 16) + (green0 << 8) + blue0;
            }
           
        }
        /// <summary>
        /// Four-byte RGBA variant. Here the source alpha is halved first and the mask is folded in
        /// afterwards as a double, colorAlpha = m*alpha1/255/255. For example, m=255 and alpha1=200
        /// halve to 100 and give 100/255 ≈ 0.392.
        /// </summary>
        internal override void RebuildResource(byte[] timerPosition, int parentContainer, int uriCount, byte[] pathToken, int messagePosition, byte[] variableCollection, int nodePosition)
        {
            byte red1, green1, blue1, alpha1;
            double colorAlpha;
            byte red0, green0, blue0, alpha0;
            double rightSum;
            double ta;

            for (var i = 0; i < uriCount; i++)
            {
                if (variableCollection[nodePosition + i] == 0)
                    continue;
                
                // Alpha is the fourth byte of each RGBA group. Integer halving truncates, so a
                // source alpha of 1 becomes 0 and the pixel is skipped.
                alpha1 = pathToken[messagePosition + 4 * i + 3];
                alpha1 = (byte)(alpha1 / 2);
                if (alpha1 == 0)
                    continue;
                red1 = pathToken[messagePosition + 4 * i];
                green1 = pathToken[messagePosition + 4 * i + 1];
                blue1 = pathToken[messagePosition + 4 * i + 2];
                red0 = timerPosition[parentContainer + 4 * i];
                green0 = timerPosition[parentContainer + 4 * i + 1];
                blue0 = timerPosition[parentContainer + 4 * i + 2];
                alpha0 = timerPosition[parentContainer + 4 * i + 3];

                colorAlpha = (variableCollection[nodePosition + i] * alpha1) / 255.0 / 255.0;
                // The same union-alpha and renormalised-weight step as the packed variant, applied
                // to the destination's fourth byte.
                if (alpha0 != 255)
                {
                    ta = alpha0 / 255.0;
                    ta = ta + colorAlpha - ta * colorAlpha;
                    alpha0 = (byte)(ta * 255.0);
                    colorAlpha /= ta;
                }
                rightSum = 1.0 - colorAlpha;
                blue0 = (byte)(blue0 * rightSum + blue1 * colorAlpha);
                green0 = (byte)(green0 * rightSum + green1 * colorAlpha);
                red0 = (byte)(red0 * rightSum + red1 * colorAlpha);

                timerPosition[parentContainer + 4 * i] = red0;
                timerPosition[parentContainer + 4 * i + 1] = green0;
                timerPosition[parentContainer + 4 * i + 2] = blue0;
                timerPosition[parentContainer + 4 * i + 3] = alpha0;
            }
        }
        /// <summary>
        /// Solid packed ARGB colour over RGBA bytes. The colour channels are unpacked once, while
        /// the alpha is unpacked and halved on each pixel and then scaled by the mask in integer
        /// steps.
        /// </summary>
        internal override void RebuildResource(byte[] timerPosition, int parentContainer, int uriCount, int pathToken, byte[] messagePosition, int variableCollection)
        {
            byte red0, green0, blue0, alpha0;
            byte red1 = (byte)((pathToken >> 16) & 255);
            byte green1 = (byte)((pathToken >> 8) & 255);
            byte blue1 = (byte)(pathToken & 255);

            byte alpha;
            byte alpha1;
            double colorAlpha;
            double rightSum;
            double ta;

            for (var i = 0; i < uriCount;i++ )
            {
                if (messagePosition[variableCollection + i] == 0)
                    continue;
                alpha1 = (byte)((pathToken >> 24) & 255);
                alpha1 = (byte)(alpha1 / 2);
                if (alpha1 == 0)
                    continue;
                // Precedence makes this (alpha1*m + 255) >> 8, because + binds tighter than >>.
                // For example, alpha1=127 and m=128 give 16511 >> 8 = 64.
                alpha = (byte)(alpha1 * messagePosition[variableCollection + i] + 255 >> 8);
                if (alpha == 255)
                {
                    timerPosition[parentContainer + 4 * i] = red1;
                    timerPosition[parentContainer + 4 * i + 1] = green1;
                    timerPosition[parentContainer + 4 * i + 2] = blue1;
                    timerPosition[parentContainer + 4 * i + 3] = alpha;
                    continue;
                }
                red0 = timerPosition[parentContainer + 4 * i];
                green0 = timerPosition[parentContainer + 4 * i + 1];
                blue0 = timerPosition[parentContainer + 4 * i + 2];
                alpha0 = timerPosition[parentContainer + 4 * i + 3];

                // The integer alpha becomes a 0-1 weight, and it is renormalised below only when
                // the destination is not opaque.
                colorAlpha = alpha / 255.0;
                if (alpha0 != 255)
                {
                    ta = alpha0 / 255.0;
                    ta = ta + colorAlpha - ta * colorAlpha;
                    alpha0 = (byte)(ta * 255.0);
                    colorAlpha /= ta;
                }
                rightSum = 1.0 - colorAlpha;
                blue0 = (byte)(blue0 * rightSum + blue1 * colorAlpha);
                green0 = (byte)(green0 * rightSum + green1 * colorAlpha);
                red0 = (byte)(red0 * rightSum + red1 * colorAlpha);

                timerPosition[parentContainer + 4 * i] = red0;
                timerPosition[parentContainer + 4 * i + 1] = green0;
                timerPosition[parentContainer + 4 * i + 2] = blue0;
                timerPosition[parentContainer + 4 * i + 3] = alpha0;
            }
        }

        /// <summary>
        /// Single-channel destination with a two-byte (value, alpha) source. The destination has no
        /// alpha, so the value is a plain mix by colorAlpha with no renormalisation.
        /// </summary>
        internal override void GenerateWindow(byte[] timerPosition, int parentContainer, int uriCount, byte[] pathToken, int messagePosition, byte[] variableCollection, int nodePosition)
        {
            byte red0;
            byte red1, alpha1;

            double colorAlpha;
            double rightSum;

            for (var i = 0; i < uriCount; i++)
            {
                if (variableCollection[nodePosition + i] == 0)
                    continue;
                alpha1 = pathToken[messagePosition + 2 * i + 1];
                alpha1 = (byte)(alpha1 / 2);
                if (alpha1 == 0)
                    continue;
                red1 = pathToken[messagePosition + 2 * i];
                red0 = timerPosition[parentContainer + i];
                // The int product m*alpha1 is computed before the double divisions. For example,
                // m=128 and alpha1=100 give 12800/65025 ≈ 0.197.
                colorAlpha = variableCollection[nodePosition + i] * alpha1 / 255.0 / 255.0;
                rightSum = 1.0 - colorAlpha;
                red0 = (byte)(red0 * rightSum + red1 * colorAlpha);
                
                timerPosition[parentContainer + i] = red0;
            }
        }
        /// <summary>
        /// Solid single-channel colour: the value is in bits 0-7 of pathToken and is read once,
        /// while the alpha in bits 8-15 is re-read and halved on each pixel.
        /// </summary>
        internal override void GenerateWindow(byte[] timerPosition, int parentContainer, int uriCount, int pathToken, byte[] messagePosition, int variableCollection)
        {
            byte red0;
            byte red1, alpha1;

            double colorAlpha;
            double rightSum;
            red1 = (byte)(pathToken & 255);

            for (var i = 0; i < uriCount; i++)
            {
                if (messagePosition[variableCollection + i] == 0)
                    continue;
                alpha1 = (byte)((pathToken >> 8) & 255);
                alpha1 = (byte)(alpha1 / 2);
                if (alpha1 == 0)
                    continue;
                red0 = timerPosition[parentContainer + i];
                colorAlpha = messagePosition[variableCollection + i] * alpha1 / 255.0 / 255.0;
                rightSum = 1.0 - colorAlpha;
                red0 = (byte)(red0 * rightSum + red1 * colorAlpha);

                timerPosition[parentContainer + i] = red0;
            }
        }
        /// <summary>
        /// Two-byte value/alpha layout for both buffers. The value is mixed like a colour channel,
        /// and the destination alpha slot is updated with the same union rule as the four-channel
        /// variants.
        /// </summary>
        internal override void EnablePartition(byte[] timerPosition, int parentContainer, int uriCount, byte[] pathToken, int messagePosition, byte[] variableCollection, int nodePosition)
        {
            double a1;
            double a0;
            double ta;

            byte alpha0, value0;
            byte alpha1, value1;

            for (var i = 0; i < uriCount; i++)
            {
                if (variableCollection[nodePosition + i] == 0)
                    continue;
                alpha1 = pathToken[messagePosition + 2 * i + 1];
                alpha1 = (byte)(alpha1 / 2);
                if (alpha1 == 0)
                    continue;
                
                value1 = pathToken[messagePosition + 2 * i];
                // Destination pixel i occupies two bytes: the value at parentContainer + 2*i and
                // its alpha right after it.
                value0 = timerPosition[parentContainer + 2 * i];
                alpha0 = timerPosition[parentContainer + 2 * i + 1];

                a1 = variableCollection[nodePosition + i] * alpha1 / 255.0 / 255.0; 
                if (alpha0 != 255)
                {
                    ta = alpha0 / 255.0;
                    ta = ta + a1 - ta * a1;
                    alpha0 = (byte)(ta * 255.0);
                    a1 /= ta;
                }
                a0 = 1.0 - a1;
                value0 = (byte)(value0 * a0 + value1 * a1);
                timerPosition[parentContainer + 2 * i] = value0;
                timerPosition[parentContainer + 2 * i + 1] = alpha0;
            }
        }
        /// <summary>
        /// Solid value/alpha colour: the value comes from bits 0-7 of pathToken and the alpha from
        /// bits 8-15, with the mask array passed as messagePosition and its offset as
        /// variableCollection. Here the local alpha holds the destination's alpha slot.
        /// </summary>
        internal override void EnablePartition(byte[] timerPosition, int parentContainer, int uriCount, int pathToken, byte[] messagePosition, int variableCollection)
        {
            byte alpha;
            byte value0;
            byte value1 = (byte)(pathToken & 255);
            byte alpha1;

            double a1;
            double a0;
            double ta;

            for (var i = 0; i < uriCount; i++)
            {
                if (messagePosition[variableCollection + i] == 0)
                    continue;
                alpha1 = (byte)((pathToken >> 8) & 255);
                alpha1 = (byte)(alpha1 / 2);
                if (alpha1 == 0)
                    continue;
                value0 = timerPosition[parentContainer + 2 * i];
                alpha = timerPosition[parentContainer + 2 * i + 1];
                a1 = messagePosition[variableCollection + i] * alpha1 / 255.0 / 255.0;
                // When the destination alpha is below 255, the weight is renormalised by the union
                // alpha, as in the per-pixel form.
                if (alpha != 255)
                {
                    ta = alpha / 255.0;
                    ta = ta + a1 - ta * a1;
                    alpha = (byte)(ta * 255.0);
                    a1 /= ta;
                }
                a0 = 1.0 - a1;
                value0 = (byte)(value0 * a0 + value1 * a1);

                timerPosition[parentContainer + 2 * i] = value0;
                timerPosition[parentContainer + 2 * i + 1] = alpha;
            }
        }
        /// <summary>
        /// Three-byte RGB destination with a four-byte RGBA source. The destination has no alpha,
        /// so it is treated as opaque and only its three colour bytes are mixed and written.
        /// </summary>
        internal override void DetachCondition(byte[] timerPosition, int parentContainer, int uriCount, byte[] pathToken, int messagePosition, byte[] variableCollection, int nodePosition)
        {
            double colorAlpha;
            byte red0, green0, blue0;
            byte alpha1, red1, green1, blue1;
            double leftSum;

            for (var i = 0; i < uriCount; i++)
            {
                if (variableCollection[nodePosition + i] == 0)
                    continue;
                alpha1 = pathToken[messagePosition + 4 * i + 3];
                alpha1 = (byte)(alpha1 / 2);
                if (alpha1 == 0)
                    continue;
                red1 = pathToken[messagePosition + 4 * i];
                green1 = pathToken[messagePosition + 4 * i + 1];
                blue1 = pathToken[messagePosition + 4 * i + 2];

                red0 = timerPosition[parentContainer + 3 * i];
                green0 = timerPosition[parentContainer + 3 * i + 1];
                blue0 = timerPosition[parentContainer + 3 * i + 2];

                // The weight combines mask and halved source alpha, and leftSum = 1 - colorAlpha
                // keeps the destination's share. With m=255 and alpha1=127 that share is about
                // 0.502.
                colorAlpha = variableCollection[nodePosition + i] * alpha1 / 255.0 / 255.0;
                leftSum = 1.0 - colorAlpha;
                blue0 = (byte)(blue0 * leftSum + blue1 * colorAlpha);
                green0 = (byte)(green0 * leftSum + green1 * colorAlpha);
                red0 = (byte)(red0 * leftSum + red1 * colorAlpha);

                timerPosition[parentContainer + 3 * i] = red0;
                timerPosition[parentContainer + 3 * i + 1] = green0;
                timerPosition[parentContainer + 3 * i + 2] = blue0;
            }
        }
        /// <summary>
        /// Solid packed ARGB colour over three-byte RGB. The colour channels are unpacked once, and
        /// the alpha is read from bits 24-31 and halved on each pixel.
        /// </summary>
        internal override void DetachCondition(byte[] timerPosition, int parentContainer, int uriCount, int pathToken, byte[] messagePosition, int variableCollection)
        {
            double colorAlpha;
            byte red0, green0, blue0;
            byte alpha1;
            byte red1 = (byte)((pathToken >> 16) & 255);
            byte green1 = (byte)((pathToken >> 8) & 255);
            byte blue1 = (byte)(pathToken & 255);
            double leftSum;

            for (var i = 0; i < uriCount; i++)
            {
                if (messagePosition[variableCollection + i] == 0)
                    continue;
                alpha1 = (byte)((pathToken >> 24) & 255);
                alpha1 = (byte)(alpha1 / 2);
                if (alpha1 == 0)
                    continue;
                red0 = timerPosition[parentContainer + 3 * i];
                green0 = timerPosition[parentContainer + 3 * i + 1];
                blue0 = timerPosition[parentContainer + 3 * i + 2];
                // No renormalisation is applied here because the destination has no alpha to
                // combine with.
                colorAlpha = messagePosition[variableCollection + i] * alpha1 / 255.0 / 255.0;
                leftSum = 1.0 - colorAlpha;
                blue0 = (byte)(blue0 * leftSum + blue1 * colorAlpha);
                green0 = (byte)(green0 * leftSum + green1 * colorAlpha);
                red0 = (byte)(red0 * leftSum + red1 * colorAlpha);

                timerPosition[parentContainer + 3 * i] = red0;
                timerPosition[parentContainer + 3 * i + 1] = green0;
                timerPosition[parentContainer + 3 * i + 2] = blue0;
            }
        }
    }
}
