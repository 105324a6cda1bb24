/*
 * Composites a source onto a destination buffer in place with a multiply blend, s·d + s·(255 − da)
 * + d·(255 − sa), on premultiplied values rounded by adding 255 before the shift. A per-pixel
 * coverage byte skips the pixel at 0 and scales the source alpha below 255. ChangeGroup writes
 * packed 32-bit or four-byte pixels and CloseEmulator writes two-byte grey-and-alpha pixels. Both
 * premultiply, blend, take the union alpha and divide back, or copy the source when the
 * destination alpha is 0. QuotePlugin and ConnectView write three-byte and one-byte pixels with
 * alpha fixed at 255. Each name has a per-pixel source form and a single packed colour form.
 */
namespace MivaFen.Render.Uwp
{
    /// <summary>
    /// Overrides the same RegistryLayout members as OutlineResolver, plus CloseEmulator, and
    /// declares no fields of its own.
    /// </summary>
    internal class PluginToken : RegistryLayout
    {
        public PluginToken()
        {
        }

        /// <summary>
        /// Packed 32-bit source and destination, with alpha in bits 24–31 and colour in the lower
        /// three bytes. Offsets count ints, and coverage comes from nextReason starting at
        /// optionsCache.
        /// </summary>
        internal override void ChangeGroup(int[] parentLine, int childLock, int currentUrl, int[] filterSet, int nextName, byte[] nextReason, int optionsCache)
        {
            for (int i = 0; i < currentUrl; i++)
            {
                if (nextReason[optionsCache + i] == 0)
                {
                    continue;
                }

                byte b = (byte)((filterSet[nextName + i] >> 24) & 0xFF);
                byte b2 = (byte)((filterSet[nextName + i] >> 16) & 0xFF);
                byte b3 = (byte)((filterSet[nextName + i] >> 8) & 0xFF);
                byte b4 = (byte)(filterSet[nextName + i] & 0xFF);
                // Coverage scales only alpha. For example, alpha 200 at coverage 64 gives (12800 +
                // 255) >> 8 = 50.
                if (nextReason[optionsCache + i] < 255)
                {
                    b = (byte)((b * nextReason[optionsCache + i] + 255) >> 8);
                }

                // A source alpha that rounds to zero adds nothing, so the pixel is left as it was.
                if (b == 0)
                {
                    continue;
                }

                byte b5 = (byte)((b2 * b + 255) >> 8);
                byte b6 = (byte)((b3 * b + 255) >> 8);
                byte b7 = (byte)((b4 * b + 255) >> 8);
                byte b8 = (byte)((parentLine[childLock + i] >> 24) & 0xFF);
                byte b9 = (byte)((parentLine[childLock + i] >> 16) & 0xFF);
                byte b10 = (byte)((parentLine[childLock + i] >> 8) & 0xFF);
                byte b11 = (byte)(parentLine[childLock + i] & 0xFF);
                // A transparent destination takes the source as is in the else branch. The blend
                // would return about the same, but through a round trip of premultiplying and
                // dividing: colour 200 at alpha 128 would come back as 199.
                if (b8 != 0)
                {
                    byte b12 = (byte)((b9 * b8 + 255) >> 8);
                    byte b13 = (byte)((b10 * b8 + 255) >> 8);
                    byte b14 = (byte)((b11 * b8 + 255) >> 8);
                    byte b15 = (byte)(255 - b);
                    byte b16 = (byte)(255 - b8);
                    // Multiply blend on premultiplied values. With both alphas 255, source 200
                    // over destination 60 gives (200·60 + 0 + 0 + 255) >> 8 = 47.
                    b9 = (byte)((b5 * b12 + b5 * b16 + b12 * b15 + 255) >> 8);
                    b10 = (byte)((b6 * b13 + b6 * b16 + b13 * b15 + 255) >> 8);
                    b11 = (byte)((b7 * b14 + b7 * b16 + b14 * b15 + 255) >> 8);
                    // Union alpha. It is never below the source alpha, which is at least 1 here,
                    // so the divisions below are safe from zero.
                    b8 = (byte)(b + b8 - ((b * b8 + 255) >> 8));
                    // Back to straight colour, capped at 255 in case a blended channel exceeds the
                    // new alpha.
                    b9 = (byte)System.Math.Min(255, b9 * 255 / b8);
                    b10 = (byte)System.Math.Min(255, b10 * 255 / b8);
                    b11 = (byte)System.Math.Min(255, b11 * 255 / b8);
                }
                else
                {
                    // Unpremultiplied source colour together with its coverage-scaled alpha.
                    b9 = b2;
                    b10 = b3;
                    b11 = b4;
                    b8 = b;
                }

                // Repacked with alpha in the top byte, matching how the pixel was read.
                parentLine[childLock + i] = (b8 << 24) + (b9 << 16) + (b10 << 8) + b11;
            }
        }

        /// <summary>
        /// One packed colour for every pixel, with coverage from nextName starting at nextReason.
        /// </summary>
        internal override void ChangeGroup(int[] parentLine, int childLock, int currentUrl, int filterSet, byte[] nextName, int nextReason)
        {
            // Colour channels are unpacked once before the loop, since nothing in the loop changes
            // them.
            byte b = (byte)((filterSet >> 16) & 0xFF);
            byte b2 = (byte)((filterSet >> 8) & 0xFF);
            byte b3 = (byte)(filterSet & 0xFF);
            for (int i = 0; i < currentUrl; i++)
            {
                if (nextName[nextReason + i] == 0)
                {
                    continue;
                }

                // Alpha is unpacked per pixel because each pixel's coverage scales b4 in place.
                byte b4 = (byte)((filterSet >> 24) & 0xFF);
                if (nextName[nextReason + i] < 255)
                {
                    b4 = (byte)((b4 * nextName[nextReason + i] + 255) >> 8);
                }

                if (b4 == 0)
                {
                    continue;
                }

                byte b5 = (byte)((b * b4 + 255) >> 8);
                byte b6 = (byte)((b2 * b4 + 255) >> 8);
                byte b7 = (byte)((b3 * b4 + 255) >> 8);
                byte b8 = (byte)((parentLine[childLock + i] >> 24) & 0xFF);
                byte b9 = (byte)((parentLine[childLock + i] >> 16) & 0xFF);
                byte b10 = (byte)((parentLine[childLock + i] >> 8) & 0xFF);
                byte b11 = (byte)(parentLine[childLock + i] & 0xFF);
                // Same split as the per-pixel overload: blend when the destination has alpha, copy
                // otherwise.
                if (b8 != 0)
                {
                    byte b12 = (byte)((b9 * b8 + 255) >> 8);
                    byte b13 = (byte)((b10 * b8 + 255) >> 8);
                    byte b14 = (byte)((b11 * b8 + 255) >> 8);
                    byte b15 = (byte)(255 - b4);
                    byte b16 = (byte)(255 - b8);
                    b9 = (byte)((b5 * b12 + b5 * b16 + b12 * b15 + 255) >> 8);
                    b10 = (byte)((b6 * b13 + b6 * b16 + b13 * b15 + 255) >> 8);
                    b11 = (byte)((b7 * b14 + b7 * b16 + b14 * b15 + 255) >> 8);
                    // Union alpha, at least the nonzero scaled b4.
                    b8 = (byte)(b4 + b8 - ((b4 * b8 + 255) >> 8));
                    b9 = (byte)System.Math.Min(255, b9 * 255 / b8);
                    b10 = (byte)System.Math.Min(255, b10 * 255 / b8);
                    b11 = (byte)System.Math.Min(255, b11 * 255 / b8);
                }
                else
                {
                    b9 = b;
                    b10 = b2;
                    b11 = b3;
                    b8 = b4;
                }

                parentLine[childLock + i] = (b8 << 24) + (b9 << 16) + (b10 << 8) + b11;
            }
        }

        /// <summary>
        /// Four-byte pixels with colour in bytes 0–2 and alpha in byte 3. Offsets count bytes, so
        /// pixel i starts at offset + 4·i, while coverage advances one byte per pixel.
        /// </summary>
        internal override void ChangeGroup(byte[] parentLine, int childLock, int currentUrl, byte[] filterSet, int nextName, byte[] nextReason, int optionsCache)
        {
            for (int i = 0; i < currentUrl; i++)
            {
                if (nextReason[optionsCache + i] == 0)
                {
                    continue;
                }

                byte num2 = filterSet[nextName + 4 * i];
                byte num3 = filterSet[nextName + 4 * i + 1];
                byte num4 = filterSet[nextName + 4 * i + 2];
                byte num5 = filterSet[nextName + 4 * i + 3];
                // Only alpha takes the coverage. The colour is premultiplied by the result
                // afterwards.
                if (nextReason[optionsCache + i] < 255)
                {
                    num5 = (byte)((num5 * nextReason[optionsCache + i] + 255) >> 8);
                }

                if (num5 == 0)
                {
                    continue;
                }

                byte num6 = (byte)((num2 * num5 + 255) >> 8);
                byte num7 = (byte)((num3 * num5 + 255) >> 8);
                byte num8 = (byte)((num4 * num5 + 255) >> 8);
                byte b = parentLine[childLock + 4 * i];
                byte b2 = parentLine[childLock + 4 * i + 1];
                byte b3 = parentLine[childLock + 4 * i + 2];
                byte b4 = parentLine[childLock + 4 * i + 3];
                // With destination alpha 0 the else branch copies the source bytes and scaled
                // alpha instead of blending.
                if (b4 != 0)
                {
                    byte num9 = (byte)((b * b4 + 255) >> 8);
                    byte num10 = (byte)((b2 * b4 + 255) >> 8);
                    byte num11 = (byte)((b3 * b4 + 255) >> 8);
                    byte num12 = (byte)(255 - num5);
                    byte num13 = (byte)(255 - b4);
                    // Multiply blend on premultiplied values, as in the int overloads.
                    b = (byte)((num6 * num9 + num6 * num13 + num9 * num12 + 255) >> 8);
                    b2 = (byte)((num7 * num10 + num7 * num13 + num10 * num12 + 255) >> 8);
                    b3 = (byte)((num8 * num11 + num8 * num13 + num11 * num12 + 255) >> 8);
                    // The new alpha, never below num5, which is nonzero here, so the divisions
                    // cannot hit zero.
                    b4 = (byte)(num5 + b4 - ((num5 * b4 + 255) >> 8));
                    b = (byte)System.Math.Min(255, b * 255 / b4);
                    b2 = (byte)System.Math.Min(255, b2 * 255 / b4);
                    b3 = (byte)System.Math.Min(255, b3 * 255 / b4);
                }
                else
                {
                    // The straight source colour is stored directly, skipping the premultiply
                    // round trip.
                    b = num2;
                    b2 = num3;
                    b3 = num4;
                    b4 = num5;
                }

                // All four bytes are rewritten in both branches.
                parentLine[childLock + 4 * i] = b;
                parentLine[childLock + 4 * i + 1] = b2;
                parentLine[childLock + 4 * i + 2] = b3;
                parentLine[childLock + 4 * i + 3] = b4;
            }
        }

        /// <summary>
        /// Packed colour onto four-byte pixels. Bits 16–23 go to byte 0, bits 8–15 to byte 1 and
        /// bits 0–7 to byte 2. The coverage-scaled alpha from bits 24–31 goes to byte 3.
        /// </summary>
        internal override void ChangeGroup(byte[] parentLine, int childLock, int currentUrl, int filterSet, byte[] nextName, int nextReason)
        {
            // Colour is unpacked once because only the alpha varies per pixel.
            byte b = (byte)((filterSet >> 16) & 0xFF);
            byte b2 = (byte)((filterSet >> 8) & 0xFF);
            byte b3 = (byte)(filterSet & 0xFF);
            for (int i = 0; i < currentUrl; i++)
            {
                if (nextName[nextReason + i] == 0)
                {
                    continue;
                }

                byte num2 = (byte)((filterSet >> 24) & 0xFF);
                if (nextName[nextReason + i] < 255)
                {
                    num2 = (byte)((num2 * nextName[nextReason + i] + 255) >> 8);
                }

                if (num2 == 0)
                {
                    continue;
                }

                byte num3 = (byte)((b * num2 + 255) >> 8);
                byte num4 = (byte)((b2 * num2 + 255) >> 8);
                byte num5 = (byte)((b3 * num2 + 255) >> 8);
                byte b4 = parentLine[childLock + 4 * i];
                byte b5 = parentLine[childLock + 4 * i + 1];
                byte b6 = parentLine[childLock + 4 * i + 2];
                byte num6 = parentLine[childLock + 4 * i + 3];
                // A transparent destination takes the packed colour unblended.
                if (num6 != 0)
                {
                    byte num7 = (byte)((b4 * num6 + 255) >> 8);
                    byte num8 = (byte)((b5 * num6 + 255) >> 8);
                    byte num9 = (byte)((b6 * num6 + 255) >> 8);
                    byte num10 = (byte)(255 - num2);
                    byte num11 = (byte)(255 - num6);
                    // Multiply blend per channel, as in the other ChangeGroup overloads.
                    b4 = (byte)((num3 * num7 + num3 * num11 + num7 * num10 + 255) >> 8);
                    b5 = (byte)((num4 * num8 + num4 * num11 + num8 * num10 + 255) >> 8);
                    b6 = (byte)((num5 * num9 + num5 * num11 + num9 * num10 + 255) >> 8);
                    // Union alpha, at least the nonzero num2, so it is a safe divisor.
                    num6 = (byte)(num2 + num6 - ((num2 * num6 + 255) >> 8));
                    b4 = (byte)System.Math.Min(255, b4 * 255 / num6);
                    b5 = (byte)System.Math.Min(255, b5 * 255 / num6);
                    b6 = (byte)System.Math.Min(255, b6 * 255 / num6);
                }
                else
                {
                    // Copies the hoisted colour bytes and this pixel's scaled alpha.
                    b4 = b;
                    b5 = b2;
                    b6 = b3;
                    num6 = num2;
                }

                parentLine[childLock + 4 * i] = b4;
                parentLine[childLock + 4 * i + 1] = b5;
                parentLine[childLock + 4 * i + 2] = b6;
                parentLine[childLock + 4 * i + 3] = num6;
            }
        }

        /// <summary>
        /// The destination is three bytes per pixel with no alpha, so num stands for its alpha and
        /// stays 255. That makes num11 zero, so the s·(255 − da) term adds nothing. Results are
        /// stored without dividing back. The source is four bytes per pixel with alpha in byte 3.
        /// </summary>
        internal override void QuotePlugin(byte[] parentLine, int childLock, int currentUrl, byte[] filterSet, int nextName, byte[] nextReason, int optionsCache)
        {
            byte num = byte.MaxValue;

            for (int i = 0; i < currentUrl; i++)
            {
                if (nextReason[optionsCache + i] == 0)
                {
                    continue;
                }

                byte num2 = filterSet[nextName + 4 * i];
                byte num3 = filterSet[nextName + 4 * i + 1];
                byte num4 = filterSet[nextName + 4 * i + 2];
                byte num5 = filterSet[nextName + 4 * i + 3];
                // Coverage scales only alpha here. The colour is premultiplied afterwards by that
                // scaled alpha.
                if (nextReason[optionsCache + i] < 255)
                {
                    num5 = (byte)((num5 * nextReason[optionsCache + i] + 255) >> 8);
                }

                if (num5 == 0)
                {
                    continue;
                }

                // Premultiplied source colour. The destination needs no such step, because
                // premultiplying by 255 leaves each byte as it is.
                byte num6 = (byte)((num2 * num5 + 255) >> 8);
                byte num7 = (byte)((num3 * num5 + 255) >> 8);
                byte num8 = (byte)((num4 * num5 + 255) >> 8);
                // The destination is stepped by 3·i while the source is stepped by 4·i.
                byte num9 = parentLine[childLock + 3 * i];
                byte b = parentLine[childLock + 3 * i + 1];
                byte b2 = parentLine[childLock + 3 * i + 2];
                byte b3 = num9;
                byte b4 = b;
                byte b5 = b2;
                // num10 is the share of the destination that the source leaves uncovered.
                byte num10 = (byte)(255 - num5);
                byte num11 = (byte)(255 - num);
                // Example: source 200 at alpha 128 premultiplies to 100. Over destination 100 this
                // gives (100·100 + 0 + 100·127 + 255) >> 8 = 89.
                num9 = (byte)((num6 * b3 + num6 * num11 + b3 * num10 + 255) >> 8);
                b = (byte)((num7 * b4 + num7 * num11 + b4 * num10 + 255) >> 8);
                b2 = (byte)((num8 * b5 + num8 * num11 + b5 * num10 + 255) >> 8);
                // Only colour is written, since there is no destination alpha.
                parentLine[childLock + 3 * i] = num9;
                parentLine[childLock + 3 * i + 1] = b;
                parentLine[childLock + 3 * i + 2] = b2;
            }
        }

        /// <summary>
        /// Packed colour onto three-byte pixels. Colour bits 16–23, 8–15 and 0–7 are unpacked once
        /// into b, b2 and b3 and go to bytes 0, 1 and 2.
        /// </summary>
        internal override void QuotePlugin(byte[] parentLine, int childLock, int currentUrl, int filterSet, byte[] nextName, int nextReason)
        {
            byte num = byte.MaxValue;
            byte b = (byte)((filterSet >> 16) & 0xFF);
            byte b2 = (byte)((filterSet >> 8) & 0xFF);
            byte b3 = (byte)(filterSet & 0xFF);
            for (int i = 0; i < currentUrl; i++)
            {
                if (nextName[nextReason + i] == 0)
                {
                    continue;
                }

                // Alpha is read per pixel because coverage scales b4 in place.
                byte b4 = (byte)((filterSet >> 24) & 0xFF);
                if (nextName[nextReason + i] < 255)
                {
                    b4 = (byte)((b4 * nextName[nextReason + i] + 255) >> 8);
                }

                if (b4 == 0)
                {
                    continue;
                }

                byte num2 = (byte)((b * b4 + 255) >> 8);
                byte num3 = (byte)((b2 * b4 + 255) >> 8);
                byte num4 = (byte)((b3 * b4 + 255) >> 8);
                byte num5 = parentLine[childLock + 3 * i];
                byte b5 = parentLine[childLock + 3 * i + 1];
                byte b6 = parentLine[childLock + 3 * i + 2];
                byte num6 = num5;
                byte num7 = b5;
                byte num8 = b6;
                byte b7 = (byte)(255 - b4);
                byte b8 = (byte)(255 - num);
                // Same multiply formula as the per-pixel overload, with num6–num8 holding the
                // destination bytes as read.
                num5 = (byte)((num2 * num6 + num2 * b8 + num6 * b7 + 255) >> 8);
                b5 = (byte)((num3 * num7 + num3 * b8 + num7 * b7 + 255) >> 8);
                b6 = (byte)((num4 * num8 + num4 * b8 + num8 * b7 + 255) >> 8);
                parentLine[childLock + 3 * i] = num5;
                parentLine[childLock + 3 * i + 1] = b5;
                parentLine[childLock + 3 * i + 2] = b6;
            }
        }

        /// <summary>
        /// Grey-and-alpha source, two bytes per pixel (grey, then alpha), onto one grey byte per
        /// pixel with alpha held at 255.
        /// </summary>
        internal override void ConnectView(byte[] parentLine, int childLock, int currentUrl, byte[] filterSet, int nextName, byte[] nextReason, int optionsCache)
        {
            byte num = byte.MaxValue;

            for (int i = 0; i < currentUrl; i++)
            {
                if (nextReason[optionsCache + i] == 0)
                {
                    continue;
                }

                byte num2 = filterSet[nextName + 2 * i];
                byte b = filterSet[nextName + 2 * i + 1];
                // Coverage scales only the alpha byte.
                if (nextReason[optionsCache + i] < 255)
                {
                    b = (byte)((b * nextReason[optionsCache + i] + 255) >> 8);
                }

                if (b == 0)
                {
                    continue;
                }

                // Grey is premultiplied by the coverage-scaled alpha.
                byte num3 = (byte)((num2 * b + 255) >> 8);
                byte num4 = parentLine[childLock + i];
                byte num5 = num4;
                byte num6 = (byte)(255 - b);
                byte num7 = (byte)(255 - num);
                // One-channel multiply. For example, source grey 255 at full alpha over 80 gives
                // (255·80 + 0 + 0 + 255) >> 8 = 80, so white leaves the destination unchanged.
                num4 = (byte)((num3 * num5 + num3 * num7 + num5 * num6 + 255) >> 8);
                parentLine[childLock + i] = num4;
            }
        }

        /// <summary>
        /// Packed grey form: grey from bits 0–7 and alpha from bits 8–15.
        /// </summary>
        internal override void ConnectView(byte[] parentLine, int childLock, int currentUrl, int filterSet, byte[] nextName, int nextReason)
        {
            byte num = byte.MaxValue;
            // Grey is unpacked once, since nothing in the loop changes it.
            byte b = (byte)(filterSet & 0xFF);
            for (int i = 0; i < currentUrl; i++)
            {
                if (nextName[nextReason + i] == 0)
                {
                    continue;
                }

                // Alpha is unpacked per pixel because coverage scales b2 in place.
                byte b2 = (byte)((filterSet >> 8) & 0xFF);
                if (nextName[nextReason + i] < 255)
                {
                    b2 = (byte)((b2 * nextName[nextReason + i] + 255) >> 8);
                }

                if (b2 == 0)
                {
                    continue;
                }

                byte num2 = (byte)((b * b2 + 255) >> 8);
                byte num3 = parentLine[childLock + i];
                byte num4 = num3;
                byte num5 = (byte)(255 - b2);
                byte num6 = (byte)(255 - num);
                // Same one-channel multiply as the per-pixel overload.
                num3 = (byte)((num2 * num4 + num2 * num6 + num4 * num5 + 255) >> 8);
                parentLine[childLock + i] = num3;
            }
        }

        /// <summary>
        /// Grey with alpha on both sides, two bytes per pixel: grey at offset + 2·i and alpha in
        /// the next byte. Unlike ConnectView, the destination keeps its own alpha, which is updated
        /// here.
        /// </summary>
        internal override void CloseEmulator(byte[] parentLine, int childLock, int currentUrl, byte[] filterSet, int nextName, byte[] nextReason, int optionsCache)
        {
            for (int i = 0; i < currentUrl; i++)
            {
                if (nextReason[optionsCache + i] == 0)
                {
                    continue;
                }

                // Source grey and alpha. Only the alpha takes the coverage.
                byte num = filterSet[nextName + 2 * i];
                byte b = filterSet[nextName + 2 * i + 1];
                if (nextReason[optionsCache + i] < 255)
                {
                    b = (byte)((b * nextReason[optionsCache + i] + 255) >> 8);
                }

                if (b == 0)
                {
                    continue;
                }

                byte num2 = (byte)((num * b + 255) >> 8);
                byte b2 = parentLine[childLock + 2 * i];
                byte num3 = parentLine[childLock + 2 * i + 1];
                // A transparent destination takes the source grey and scaled alpha unblended, in
                // the else branch.
                if (num3 != 0)
                {
                    // num5 and b3 are the uncovered shares of source and destination.
                    byte num4 = (byte)((b2 * num3 + 255) >> 8);
                    byte num5 = (byte)(255 - b);
                    byte b3 = (byte)(255 - num3);
                    // The destination grey is premultiplied by its own alpha before mixing.
                    b2 = (byte)((num2 * num4 + num2 * b3 + num4 * num5 + 255) >> 8);
                    // Union alpha, at least the nonzero scaled source alpha, so the division
                    // cannot hit zero. For example, alphas of 128 and 128 give 256 − ((16384 +
                    // 255) >> 8) = 256 − 64 = 192.
                    num3 = (byte)(b + num3 - ((b * num3 + 255) >> 8));
                    // Back to straight grey, capped at 255.
                    b2 = (byte)System.Math.Min(255, b2 * 255 / num3);
                }
                else
                {
                    // Straight source grey and scaled alpha, with no premultiply round trip.
                    b2 = num;
                    num3 = b;
                }
                // Both grey and alpha bytes are written in either branch.
                parentLine[childLock + 2 * i] = b2;
                parentLine[childLock + 2 * i + 1] = num3;
            }
        }

        /// <summary>
        /// Packed grey onto two-byte pixels: grey from bits 0–7 and alpha from bits 8–15.
        /// </summary>
        internal override void CloseEmulator(byte[] parentLine, int childLock, int currentUrl, int filterSet, byte[] nextName, int nextReason)
        {
            // Grey is unpacked once, since nothing in the loop changes it.
            byte b = (byte)(filterSet & 0xFF);
            for (int i = 0; i < currentUrl; i++)
            {
                if (nextName[nextReason + i] == 0)
                {
                    continue;
                }

                // Alpha is unpacked per pixel because coverage scales b2 in place.
                byte b2 = (byte)((filterSet >> 8) & 0xFF);
                if (nextName[nextReason + i] < 255)
                {
                    b2 = (byte)((b2 * nextName[nextReason + i] + 255) >> 8);
                }

                if (b2 == 0)
                {
                    continue;
                }

                byte num = (byte)((b * b2 + 255) >> 8);
                byte b3 = parentLine[childLock + 2 * i];
                byte num2 = parentLine[childLock + 2 * i + 1];
                // Same split as the per-pixel overload: blend when the destination has alpha, copy
                // otherwise.
                if (num2 != 0)
                {
                    byte num3 = (byte)((b3 * num2 + 255) >> 8);
                    byte num4 = (byte)(255 - b2);
                    byte b4 = (byte)(255 - num2);
                    // Multiply blend on the premultiplied greys, followed by the union alpha and
                    // the division back.
                    b3 = (byte)((num * num3 + num * b4 + num3 * num4 + 255) >> 8);
                    num2 = (byte)(b2 + num2 - ((b2 * num2 + 255) >> 8));
                    b3 = (byte)System.Math.Min(255, b3 * 255 / num2);
                }
                else
                {
                    b3 = b;
                    num2 = b2;
                }
                // The destination receives grey then alpha, in the same two-byte layout it was
                // read from.
                parentLine[childLock + 2 * i] = b3;
                parentLine[childLock + 2 * i + 1] = num2;
            }
        }
    }
}
