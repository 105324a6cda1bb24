/*
 * Blends source pixels into a destination run with a screen rule on premultiplied channels: each
 * result channel is s + d - round(s*d/255), so it never ends below the larger input. Each overload
 * walks parentAddress pixels and skips any whose coverage byte is 0. It scales the source by
 * coverage when that is below 255 and skips again if the scaled source alpha is 0. It then
 * premultiplies source and destination by their alphas, combines them and overwrites the
 * destination in place. PrintForm handles four-channel pixels, SortImage three-byte pixels without
 * alpha, and ShowStub one-byte gray pixels, each with a per-pixel-source form and a
 * single-packed-color form.
 */
namespace SeldaZo
{
    /// <summary>
    /// The overrides read and write only their arguments, and the class declares no fields, so one
    /// instance can be reused for any number of runs.
    /// </summary>
    internal class BuilderLoader : ActivityStack
    {
        public BuilderLoader()
        {
        }
        
        /// <summary>
        /// Packed-int form: each int holds alpha in bits 24–31 and the channels named blue, green
        /// and red in bits 16–23, 8–15 and 0–7. currentManager and childName are pixel indexes into
        /// generator and syncObjectLength, and parentAddress is the pixel count. keywordsHandle,
        /// starting at rootGenerator, gives one coverage byte per pixel. A count of 0 or less
        /// leaves generator untouched.
        /// </summary>
        internal override void PrintForm(int[] generator, int currentManager, int parentAddress, int[] syncObjectLength, int childName, byte[] keywordsHandle, int rootGenerator)
        {
            unchecked
            {
                // The src1 locals hold the destination channels as read, and the src2 locals hold
                // its premultiplied values and then the result. They are fully reassigned for each
                // pixel, so nothing carries between iterations.
                byte src1a;
                byte src1r;
                byte src1g;
                byte src1b;
                byte src2a;
                byte src2r;
                byte src2g;
                byte src2b;
                for (int i = 0; i < parentAddress; i++)
                {
                    // Coverage 0 leaves the destination pixel exactly as it was.
                    if (keywordsHandle[rootGenerator + i] == 0) continue;
                    // The source pixel uses the same packed layout as the destination. Masking
                    // with 0xff after the shift leaves just the wanted byte even when the int is
                    // negative, which happens when alpha is 128 or more.
                    byte colorAlpha = (byte)((syncObjectLength[childName + i] >> 24) & 0xff);
                    byte colorBlue = (byte)((syncObjectLength[childName + i] >> 16) & 0xff);
                    byte colorGreen = (byte)((syncObjectLength[childName + i] >> 8) & 0xff);
                    byte colorRed = (byte)((syncObjectLength[childName + i] & 0xff));

                    // Partial coverage scales all four source channels, alpha included, with
                    // (x*c+255)>>8. For example, x=200 and c=128 give (25600+255)>>8 = 100. At
                    // c=255 the same formula returns x unchanged (x=100 gives 25755>>8 = 100), so
                    // skipping it at full coverage does not change the result.
                    if (keywordsHandle[rootGenerator + i] < 255)
                    {
                        colorBlue = (byte)((colorBlue * keywordsHandle[rootGenerator + i] + 255) >> 8);
                        colorGreen = (byte)((colorGreen * keywordsHandle[rootGenerator + i] + 255) >> 8);
                        colorRed = (byte)((colorRed * keywordsHandle[rootGenerator + i] + 255) >> 8);
                        colorAlpha = (byte)((colorAlpha * keywordsHandle[rootGenerator + i] + 255) >> 8);
                    }
                    
                    // Skipping here leaves the stored destination bytes exactly as they were
                    // instead of rewriting them through the steps below.
                    if (colorAlpha == 0) continue;

                    // Colors are premultiplied by the alpha that was already scaled by coverage,
                    // so at partial coverage the coverage reaches the colors twice. For color 255,
                    // alpha 255 and coverage 128, both become 128 after scaling, and then
                    // (128*128+255)>>8 = 64.
                    byte srcColorBluePremulIndex = (byte)((colorBlue * colorAlpha + 255) >> 8);
                    byte srcColorGreenPremulIndex = (byte)((colorGreen * colorAlpha + 255) >> 8);
                    byte srcColorRedPremulIndex = (byte)((colorRed * colorAlpha + 255) >> 8);
                    byte srcColorAlphaPremulIndex = colorAlpha;


                    src1a = (byte)((generator[currentManager + i] >> 24) & 0xff);
                    src1b = (byte)((generator[currentManager + i] >> 16) & 0xff);
                    src1g = (byte)((generator[currentManager + i] >> 8) & 0xff);
                    src1r = (byte)((generator[currentManager + i]) & 0xff);

                    // The destination is premultiplied by its own alpha with the same rounding, so
                    // a destination alpha of 0 turns every destination color into 0.
                    src2b = (byte)((src1b * src1a + 255) >> 8);
                    src2g = (byte)((src1g * src1a + 255) >> 8);
                    src2r = (byte)((src1r * src1a + 255) >> 8);
                    src2a = src1a;

                    // Screen per channel: s + d - ((s*d+255)>>8). For s=128 and d=128 this is 256
                    // - 64 = 192. s=0 returns d, s=255 returns 255, and the result always stays
                    // within 0..255.
                    src2b = (byte)(srcColorBluePremulIndex + src2b - ((srcColorBluePremulIndex * src2b + 255) >> 8));
                    src2g = (byte)(srcColorGreenPremulIndex + src2g - ((srcColorGreenPremulIndex * src2g + 255) >> 8));
                    src2r = (byte)(srcColorRedPremulIndex + src2r - ((srcColorRedPremulIndex * src2r + 255) >> 8));
                    // Alpha follows the same rule, so two layers of alpha 128 combine to 192.
                    src2a = (byte)(srcColorAlphaPremulIndex + src2a - ((srcColorAlphaPremulIndex * src2a + 255) >> 8));

                    // An alpha of 128 or more lands in the sign bit, so a stored pixel may be
                    // negative. The unpacking above masks each shifted value with 0xff, so such
                    // pixels still read back correctly.
                    generator[currentManager + i] = (src2a << 24) + (src2b << 16) + (src2g << 8) + src2r;
                }
            }
        }

        /// <summary>
        /// Single-color form: syncObjectLength is one packed color in the same layout, applied to
        /// every pixel. childName is the coverage array, and keywordsHandle is its starting index.
        /// </summary>
        internal override void PrintForm(int[] generator, int currentManager, int parentAddress, int syncObjectLength, byte[] childName, int keywordsHandle)
        {
            unchecked
            {
                byte src1a;
                byte src1r;
                byte src1g;
                byte src1b;
                byte src2a;
                byte src2r;
                byte src2g;
                byte src2b;
                
                for (int i = 0; i < parentAddress; i++)
                {
                    if (childName[keywordsHandle + i] == 0) continue;
                    // The color is unpacked inside the loop rather than once before it because the
                    // coverage step below overwrites these locals. Every pixel therefore starts
                    // from the unscaled color.
                    byte colorAlpha = (byte)((syncObjectLength >> 24) & 0xff);
                    byte colorBlue = (byte)((syncObjectLength >> 16) & 0xff);
                    byte colorGreen = (byte)((syncObjectLength >> 8) & 0xff);
                    byte colorRed = (byte)((syncObjectLength & 0xff));

                    if (childName[keywordsHandle + i] < 255)
                    {
                        colorBlue = (byte)((colorBlue * childName[keywordsHandle + i] + 255) >> 8);
                        colorGreen = (byte)((colorGreen * childName[keywordsHandle + i] + 255) >> 8);
                        colorRed = (byte)((colorRed * childName[keywordsHandle + i] + 255) >> 8);
                        colorAlpha = (byte)((colorAlpha * childName[keywordsHandle + i] + 255) >> 8);
                    }
                    if (colorAlpha == 0) continue;
                    byte srcColorBluePremulIndex = (byte)((colorBlue * colorAlpha + 255) >> 8);
                    byte srcColorGreenPremulIndex = (byte)((colorGreen * colorAlpha + 255) >> 8);
                    byte srcColorRedPremulIndex = (byte)((colorRed * colorAlpha + 255) >> 8);
                    byte srcColorAlphaPremulIndex = colorAlpha;
                    
                    src1a = (byte)((generator[currentManager + i] >> 24) & 0xff);
                    src1b = (byte)((generator[currentManager + i] >> 16) & 0xff);
                    src1g = (byte)((generator[currentManager + i] >> 8) & 0xff);
                    src1r = (byte)((generator[currentManager + i]) & 0xff);

                    src2b = (byte)((src1b * src1a + 255) >> 8);
                    src2g = (byte)((src1g * src1a + 255) >> 8);
                    src2r = (byte)((src1r * src1a + 255) >> 8);
                    src2a = src1a;

                    src2b = (byte)(srcColorBluePremulIndex + src2b - ((srcColorBluePremulIndex * src2b + 255) >> 8));
                    src2g = (byte)(srcColorGreenPremulIndex + src2g - ((srcColorGreenPremulIndex * src2g + 255) >> 8));
                    src2r = (byte)(srcColorRedPremulIndex + src2r - ((srcColorRedPremulIndex * src2r + 255) >> 8));
                    src2a = (byte)(srcColorAlphaPremulIndex + src2a - ((srcColorAlphaPremulIndex * src2a + 255) >> 8));

                    generator[currentManager + i] = (src2a << 24) + (src2b << 16) + (src2g << 8) + src2r;
                }
            }
        }
        
        /// <summary>
        /// Byte form with four bytes per pixel in blue, green, red, alpha order. currentManager and
        /// childName are byte offsets of the first pixel, so pixel i starts at offset + 4*i.
        /// Coverage is still one byte per pixel at rootGenerator + i.
        /// </summary>
        internal override void PrintForm(byte[] generator, int currentManager, int parentAddress, byte[] syncObjectLength, int childName, byte[] keywordsHandle, int rootGenerator)
        {
            unchecked
            {
                byte src1a;
                byte src1r;
                byte src1g;
                byte src1b;
                byte src2a;
                byte src2r;
                byte src2g;
                byte src2b;
                for (int i = 0; i < parentAddress; i++)
                {
                    if (keywordsHandle[rootGenerator + i] == 0) continue;
                    byte colorBlue = syncObjectLength[childName + i * 4 + 0];
                    byte colorGreen = syncObjectLength[childName + i * 4 + 1];
                    byte colorRed = syncObjectLength[childName + i * 4 + 2];
                    byte colorAlpha = syncObjectLength[childName + i * 4 + 3];

                    if (keywordsHandle[rootGenerator + i] < 255)
                    {
                        colorBlue = (byte)((colorBlue * keywordsHandle[rootGenerator + i] + 255) >> 8);
                        colorGreen = (byte)((colorGreen * keywordsHandle[rootGenerator + i] + 255) >> 8);
                        colorRed = (byte)((colorRed * keywordsHandle[rootGenerator + i] + 255) >> 8);
                        colorAlpha = (byte)((colorAlpha * keywordsHandle[rootGenerator + i] + 255) >> 8);
                    }

                    if (colorAlpha == 0) continue;

                    byte srcColorBluePremulIndex = (byte)((colorBlue * colorAlpha + 255) >> 8);
                    byte srcColorGreenPremulIndex = (byte)((colorGreen * colorAlpha + 255) >> 8);
                    byte srcColorRedPremulIndex = (byte)((colorRed * colorAlpha + 255) >> 8);
                    byte srcColorAlphaPremulIndex = colorAlpha;


                    // Destination bytes follow the same four-byte order, and the combined values
                    // go back to these same four positions.
                    src1b = generator[currentManager + i * 4 + 0];
                    src1g = generator[currentManager + i * 4 + 1];
                    src1r = generator[currentManager + i * 4 + 2];
                    src1a = generator[currentManager + i * 4 + 3];

                    src2b = (byte)((src1b * src1a + 255) >> 8);
                    src2g = (byte)((src1g * src1a + 255) >> 8);
                    src2r = (byte)((src1r * src1a + 255) >> 8);
                    src2a = src1a;

                    src2b = (byte)(srcColorBluePremulIndex + src2b - ((srcColorBluePremulIndex * src2b + 255) >> 8));
                    src2g = (byte)(srcColorGreenPremulIndex + src2g - ((srcColorGreenPremulIndex * src2g + 255) >> 8));
                    src2r = (byte)(srcColorRedPremulIndex + src2r - ((srcColorRedPremulIndex * src2r + 255) >> 8));
                    src2a = (byte)(srcColorAlphaPremulIndex + src2a - ((srcColorAlphaPremulIndex * src2a + 255) >> 8));

                    generator[currentManager + i * 4 + 0] = src2b;
                    generator[currentManager + i * 4 + 1] = src2g;
                    generator[currentManager + i * 4 + 2] = src2r;
                    generator[currentManager + i * 4 + 3] = src2a;
                }
            }
        }

        /// <summary>
        /// One packed color over four-byte pixels. Its bits 16–23, 8–15, 0–7 and 24–31 play the
        /// roles of bytes 0, 1, 2 and 3 of a pixel in the per-pixel byte form.
        /// </summary>
        internal override void PrintForm(byte[] generator, int currentManager, int parentAddress, int syncObjectLength, byte[] childName, int keywordsHandle)
        {
            unchecked
            {
                byte src1a;
                byte src1r;
                byte src1g;
                byte src1b;
                byte src2a;
                byte src2r;
                byte src2g;
                byte src2b;



                for (int i = 0; i < parentAddress; i++)
                {
                    if (childName[keywordsHandle + i] == 0) continue;
                    // As in the packed-int single-color form, the color is unpacked per pixel
                    // because the coverage step overwrites these locals.
                    byte colorAlpha = (byte)((syncObjectLength >> 24) & 0xff);
                    byte colorBlue = (byte)((syncObjectLength >> 16) & 0xff);
                    byte colorGreen = (byte)((syncObjectLength >> 8) & 0xff);
                    byte colorRed = (byte)((syncObjectLength & 0xff));

                    if (childName[keywordsHandle + i] < 255)
                    {
                        colorBlue = (byte)((colorBlue * childName[keywordsHandle + i] + 255) >> 8);
                        colorGreen = (byte)((colorGreen * childName[keywordsHandle + i] + 255) >> 8);
                        colorRed = (byte)((colorRed * childName[keywordsHandle + i] + 255) >> 8);
                        colorAlpha = (byte)((colorAlpha * childName[keywordsHandle + i] + 255) >> 8);
                    }
                    if (colorAlpha == 0) continue;
                    byte srcColorBluePremulIndex = (byte)((colorBlue * colorAlpha + 255) >> 8);
                    byte srcColorGreenPremulIndex = (byte)((colorGreen * colorAlpha + 255) >> 8);
                    byte srcColorRedPremulIndex = (byte)((colorRed * colorAlpha + 255) >> 8);
                    byte srcColorAlphaPremulIndex = colorAlpha;



                    src1b = generator[currentManager + i * 4 + 0];
                    src1g = generator[currentManager + i * 4 + 1];
                    src1r = generator[currentManager + i * 4 + 2];
                    src1a = generator[currentManager + i * 4 + 3];

                    src2b = (byte)((src1b * src1a + 255) >> 8);
                    src2g = (byte)((src1g * src1a + 255) >> 8);
                    src2r = (byte)((src1r * src1a + 255) >> 8);
                    src2a = src1a;

                    src2b = (byte)(srcColorBluePremulIndex + src2b - ((srcColorBluePremulIndex * src2b + 255) >> 8));
                    src2g = (byte)(srcColorGreenPremulIndex + src2g - ((srcColorGreenPremulIndex * src2g + 255) >> 8));
                    src2r = (byte)(srcColorRedPremulIndex + src2r - ((srcColorRedPremulIndex * src2r + 255) >> 8));
                    src2a = (byte)(srcColorAlphaPremulIndex + src2a - ((srcColorAlphaPremulIndex * src2a + 255) >> 8));


                    generator[currentManager + i * 4 + 0] = src2b;
                    generator[currentManager + i * 4 + 1] = src2g;
                    generator[currentManager + i * 4 + 2] = src2r;
                    generator[currentManager + i * 4 + 3] = src2a;
                }
            }
        }

        /// <summary>
        /// Three-byte destination pixels (blue, green, red at currentManager + 3*i) with no alpha
        /// byte. The source is four bytes per pixel as in the byte form of PrintForm, and only the
        /// three color bytes of the result are written.
        /// </summary>
        internal override void SortImage(byte[] generator, int currentManager, int parentAddress, byte[] syncObjectLength, int childName, byte[] keywordsHandle, int rootGenerator)
        {
            unchecked
            {
                // This constant stands for the destination's implied alpha, fixed at 255 because
                // these pixels carry none.
                const byte srcAlpha = 255;
                byte src1b;
                byte src1g;
                byte src1r;
                byte src2b;
                byte src2g;
                byte src2r;
                for (int i = 0; i < parentAddress; i++)
                {
                    if (keywordsHandle[rootGenerator + i] == 0) continue;
                    byte colorBlue = syncObjectLength[childName + i * 4 + 0];
                    byte colorGreen = syncObjectLength[childName + i * 4 + 1];
                    byte colorRed = syncObjectLength[childName + i * 4 + 2];
                    byte colorAlpha = syncObjectLength[childName + i * 4 + 3];

                    if (keywordsHandle[rootGenerator + i] < 255)
                    {
                        colorBlue = (byte)((colorBlue * keywordsHandle[rootGenerator + i] + 255) >> 8);
                        colorGreen = (byte)((colorGreen * keywordsHandle[rootGenerator + i] + 255) >> 8);
                        colorRed = (byte)((colorRed * keywordsHandle[rootGenerator + i] + 255) >> 8);
                        colorAlpha = (byte)((colorAlpha * keywordsHandle[rootGenerator + i] + 255) >> 8);
                    }

                    if (colorAlpha == 0) continue;

                    byte srcColorBluePremulIndex = (byte)((colorBlue * colorAlpha + 255) >> 8);
                    byte srcColorGreenPremulIndex = (byte)((colorGreen * colorAlpha + 255) >> 8);
                    byte srcColorRedPremulIndex = (byte)((colorRed * colorAlpha + 255) >> 8);

                    src1b = generator[currentManager + i * 3 + 0];
                    src1g = generator[currentManager + i * 3 + 1];
                    src1r = generator[currentManager + i * 3 + 2];

                    // Premultiplying by 255 returns each channel unchanged, since (x*255+255)>>8 =
                    // x for every byte (100 gives 25755>>8 = 100), so src2 starts equal to src1.
                    src2b = (byte)((src1b * srcAlpha + 255) >> 8);
                    src2g = (byte)((src1g * srcAlpha + 255) >> 8);
                    src2r = (byte)((src1r * srcAlpha + 255) >> 8);

                    // Only the colors are combined. The source alpha shapes the result solely
                    // through the premultiplied source colors, and nothing records it in the
                    // destination.
                    src2b = (byte)(srcColorBluePremulIndex + src2b - ((srcColorBluePremulIndex * src2b + 255) >> 8));
                    src2g = (byte)(srcColorGreenPremulIndex + src2g - ((srcColorGreenPremulIndex * src2g + 255) >> 8));
                    src2r = (byte)(srcColorRedPremulIndex + src2r - ((srcColorRedPremulIndex * src2r + 255) >> 8));

                    generator[currentManager + i * 3 + 0] = src2b;
                    generator[currentManager + i * 3 + 1] = src2g;
                    generator[currentManager + i * 3 + 2] = src2r;
                }
            }
        }
        
        /// <summary>
        /// Three-byte destination with one packed color for every pixel, split into alpha and the
        /// three channels the same way as in the packed PrintForm forms.
        /// </summary>
        internal override void SortImage(byte[] generator, int currentManager, int parentAddress, int syncObjectLength, byte[] childName, int keywordsHandle)
        {
            unchecked
            {
                const byte srcAlpha = 255;
                byte src1b;
                byte src1g;
                byte src1r;
                byte src2b;
                byte src2g;
                byte src2r;
                
                for (int i = 0; i < parentAddress; i++)
                {
                    if (childName[keywordsHandle + i] == 0) continue;
                    // Unpacked per pixel for the same reason as in the single-color PrintForm
                    // forms: the coverage step overwrites these locals.
                    byte colorAlpha = (byte)((syncObjectLength >> 24) & 0xff);
                    byte colorBlue = (byte)((syncObjectLength >> 16) & 0xff);
                    byte colorGreen = (byte)((syncObjectLength >> 8) & 0xff);
                    byte colorRed = (byte)((syncObjectLength & 0xff));

                    if (childName[keywordsHandle + i] < 255)
                    {
                        colorBlue = (byte)((colorBlue * childName[keywordsHandle + i] + 255) >> 8);
                        colorGreen = (byte)((colorGreen * childName[keywordsHandle + i] + 255) >> 8);
                        colorRed = (byte)((colorRed * childName[keywordsHandle + i] + 255) >> 8);
                        colorAlpha = (byte)((colorAlpha * childName[keywordsHandle + i] + 255) >> 8);
                    }

                    if (colorAlpha == 0) continue;

                    byte srcColorBluePremulIndex = (byte)((colorBlue * colorAlpha + 255) >> 8);
                    byte srcColorGreenPremulIndex = (byte)((colorGreen * colorAlpha + 255) >> 8);
                    byte srcColorRedPremulIndex = (byte)((colorRed * colorAlpha + 255) >> 8);

                    src1b = generator[currentManager + i * 3 + 0];
                    src1g = generator[currentManager + i * 3 + 1];
                    src1r = generator[currentManager + i * 3 + 2];

                    src2b = (byte)((src1b * srcAlpha + 255) >> 8);
                    src2g = (byte)((src1g * srcAlpha + 255) >> 8);
                    src2r = (byte)((src1r * srcAlpha + 255) >> 8);

                    src2b = (byte)(srcColorBluePremulIndex + src2b - ((srcColorBluePremulIndex * src2b + 255) >> 8));
                    src2g = (byte)(srcColorGreenPremulIndex + src2g - ((srcColorGreenPremulIndex * src2g + 255) >> 8));
                    src2r = (byte)(srcColorRedPremulIndex + src2r - ((srcColorRedPremulIndex * src2r + 255) >> 8));

                    generator[currentManager + i * 3 + 0] = src2b;
                    generator[currentManager + i * 3 + 1] = src2g;
                    generator[currentManager + i * 3 + 2] = src2r;
                }
            }
        }

        /// <summary>
        /// Gray form: the destination holds one byte per pixel at currentManager + i and is treated
        /// as opaque. The source holds two bytes per pixel, gray then alpha, at childName + 2*i, so
        /// syncObjectLength must hold at least 2*parentAddress bytes past childName.
        /// </summary>
        internal override void ShowStub(byte[] generator, int currentManager, int parentAddress, byte[] syncObjectLength, int childName, byte[] keywordsHandle, int rootGenerator)
        {
            unchecked
            {
                const byte srcAlpha = 255;
                byte src1;
                byte src2;
                
                for (int i = 0; i < parentAddress; i++)
                {
                    if (keywordsHandle[rootGenerator + i] == 0) continue;
                    byte colorGray = syncObjectLength[childName + 2 * i + 0];
                    byte colorAlpha = syncObjectLength[childName + 2 * i + 1];
                    
                    // Coverage scales gray and alpha with the same (x*c+255)>>8 rounding as the
                    // color forms.
                    if (keywordsHandle[rootGenerator + i] < 255)
                    {
                        colorGray = (byte)((colorGray * keywordsHandle[rootGenerator + i] + 255) >> 8);
                        colorAlpha = (byte)((colorAlpha * keywordsHandle[rootGenerator + i] + 255) >> 8);
                    }

                    if (colorAlpha == 0) continue;
                    
                    // Gray is premultiplied by alpha: gray 200 with alpha 128 gives (25600+255)>>8
                    // = 100.
                    byte srcColorIndex = (byte)((colorGray * colorAlpha + 255) >> 8);
                    src1 = generator[currentManager + i];
                    // Multiplying by the constant 255 returns src1 unchanged, as in SortImage.
                    src2 = (byte)((src1 * srcAlpha + 255) >> 8);
                    
                    // Screen on the single channel: source 100 over destination 100 gives 100 +
                    // 100 - ((10000+255)>>8 = 40) = 160.
                    src1 = (byte)(srcColorIndex + src2 - ((srcColorIndex * src2 + 255) >> 8));
                    
                    generator[currentManager + i] = src1;
                }
            }
        }

        /// <summary>
        /// Single-color gray form: only the low 16 bits of syncObjectLength are used, with bits
        /// 8–15 as alpha and bits 0–7 as gray.
        /// </summary>
        internal override void ShowStub(byte[] generator, int currentManager, int parentAddress, int syncObjectLength, byte[] childName, int keywordsHandle)
        {
            unchecked
            {
                const byte srcAlpha = 255;
                byte src1;
                byte src2;

                for (int i = 0; i < parentAddress; i++)
                {
                    if (childName[keywordsHandle + i] == 0) continue;

                    // Bits 16–31 of the packed value are never read, and the locals are rebuilt
                    // for each pixel because the coverage step overwrites them.
                    byte colorAlpha = (byte)((syncObjectLength >> 8) & 0xff);
                    byte colorGray = (byte)((syncObjectLength & 0xff));
                    if (childName[keywordsHandle + i] < 255)
                    {
                        colorGray = (byte)((colorGray * childName[keywordsHandle + i] + 255) >> 8);
                        colorAlpha = (byte)((colorAlpha * childName[keywordsHandle + i] + 255) >> 8);
                    }
                    if (colorAlpha == 0) continue;

                    byte srcColorIndex = (byte)((colorGray * colorAlpha + 255) >> 8);
                    src1 = generator[currentManager + i];
                    src2 = (byte)((src1 * srcAlpha + 255) >> 8);

                    src1 = (byte)(srcColorIndex + src2 - ((srcColorIndex * src2 + 255) >> 8));

                    generator[currentManager + i] = src1;
                }
            }
        }
    }
}
