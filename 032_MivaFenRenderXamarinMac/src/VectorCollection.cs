/*
 * Composites pixels onto a destination buffer in place through an 8-bit coverage mask, one mask
 * byte per pixel. Each colour channel is blended in three branches: one when the source channel is
 * below half its alpha, one when the backdrop channel is at most a quarter of its alpha, and a
 * square-root branch otherwise, which is the piecewise shape of the soft-light blend mode. The
 * four ReplaceSelection overloads cover packed ARGB int pixels and 4-byte RGBA byte pixels, each
 * taking either a source buffer or one solid colour. OpenDrive blends RGBA source pixels onto a
 * 3-byte RGB destination that it treats as opaque. Every method reads only its arguments, and a
 * pixel is left untouched when its mask byte is zero or its masked source alpha is zero.
 */
using System;

namespace MivaFen.Render.Xamarin.Mac {
    /// <summary>
    /// Overrides the IconFactory pixel hooks, all with the same blend, and holds no fields. The
    /// five overrides differ only in how pixels are packed and where the source colour comes from.
    /// </summary>
    internal class VectorCollection : IconFactory {
        public VectorCollection() {
        }

        /// <summary>
        /// Blends count pixels, where source and destination are ARGB ints with alpha in the top
        /// byte and blue in the low byte. Pixel i reads source[sourceOffset + i],
        /// destination[destinationOffset + i] and mask[maskOffset + i], so each array needs count
        /// entries past its offset or the indexing throws. A mask of 255 applies the source at full
        /// strength, and smaller values weaken both its colour and its alpha in proportion.
        /// </summary>
        internal override void ReplaceSelection(int[] destination, int destinationOffset, int count, int[] source, int sourceOffset, byte[] mask, int maskOffset) {
            {
                byte destAlpha, destRed, destGreen, destBlue;
                byte sourceAlpha, sourceGreen, sourceBlue;
                int index = 0;
                for (; index < count; ++index) {
                    // A zero mask byte skips the pixel, so the destination keeps its old value,
                    // and no further work is done for that pixel.
                    if (mask[maskOffset + index] != 0) {
                        // Shifting a negative int is arithmetic, but the & 0xff drops the copied
                        // sign bits. For example, 0x80FF4000 gives alpha 128, red 255, green 64
                        // and blue 0.
                        sourceAlpha = (byte)((source[sourceOffset + index] >> 24) & 0xff);
                        int sourceRed = (byte)((source[sourceOffset + index] >> 16) & 0xff);
                        sourceGreen = (byte)((source[sourceOffset + index] >> 8) & 0xff);
                        sourceBlue = (byte)(source[sourceOffset + index] & 0xff);

                        // 65025 is 255·255, so one division both scales the channel by mask/255
                        // and maps it into 0..1. For example, red 255 with mask 128 gives
                        // 255·128/65025 ≈ 0.502, and with mask 255 it gives exactly 1.0.
                        double sourceR = (double)sourceRed * (double)mask[maskOffset + index] / 65025.0;
                        double sourceG = (double)sourceGreen * (double)mask[maskOffset + index] / 65025.0;
                        double sourceB = (double)sourceBlue * (double)mask[maskOffset + index] / 65025.0;
                        double sourceA = (double)sourceAlpha * (double)mask[maskOffset + index] / 65025.0;

                        // A source whose alpha is zero after masking would add nothing, so the
                        // pixel is left as it is and the blend formulas never run with zero source
                        // alpha.
                        if (sourceA > 0.0) {
                            destAlpha = (byte)((destination[destinationOffset + index] >> 24) & 0xff);
                            destRed = (byte)((destination[destinationOffset + index] >> 16) & 0xff);
                            destGreen = (byte)((destination[destinationOffset + index] >> 8) & 0xff);
                            destBlue = (byte)(destination[destinationOffset + index] & 0xff);

                            // Backdrop channels are plain byte/255 values, but the branches below
                            // divide them by backdropA. They are therefore handled as values that
                            // already carry the backdrop alpha, and Cb/αb recovers the bare
                            // colour.
                            double backdropR = (double)destRed / 255.0;
                            double backdropG = (double)destGreen / 255.0;
                            double backdropB = (double)destBlue / 255.0;
                            // A zero destination alpha is read as 1/255 (about 0.0039), so that
                            // the divisions by backdropA and the square root of
                            // backdropR/backdropA below never divide by zero.
                            double backdropA = (double)(destAlpha == 0 ? 1 : destAlpha) / 255.0;

                            // The byte sourceAlpha feeds only the result alpha, and sourceA
                            // already has the mask applied, so this step scales the byte the same
                            // way. (a·m + 255) >> 8 approximates a·m/255 without a division: a =
                            // 200 and m = 128 give 25855 >> 8 = 100. At mask 255 the byte is kept
                            // as it is.
                            if (mask[maskOffset + index] < 255) {
                                sourceAlpha = (byte)((sourceAlpha * mask[maskOffset + index] + 0xff) >> 8);
                            }

                            // Darkening branch, taken when the source channel is below half its
                            // alpha (2·Cs < αs), so the factor (1 − Cb/αb)(2·Cs − αs) is negative.
                            // For example, with an opaque backdrop of 0.502 and source red 0 at αs
                            // = 1, the result is 0.502·(1 + 0.498·(−1)) = 0.250, which is stored
                            // as 64.
                            if (2.0 * sourceR < sourceA) {
                                backdropR = backdropR * (sourceA + (1.0 - backdropR / backdropA) * (2.0 * sourceR - sourceA)) + sourceR * (1.0 - backdropA) + backdropR * (1.0 - sourceA);
                            }
                            else if (8.0 * backdropR <= backdropA) {
                                // Reached when the source is at least half its alpha and the
                                // backdrop channel is at most a quarter of its alpha (8·Cb ≤ αb).
                                // The lightening term is then shaped by the extra polynomial
                                // factor (3 − 8·Cb/αb).
                                backdropR = backdropR * (sourceA + (1.0 - backdropR / backdropA) * (2.0 * sourceR - sourceA) * (3.0 - 8.0 * backdropR / backdropA)) + sourceR * (1.0 - backdropA) + backdropR * (1.0 - sourceA);
                            }
                            else {
                                // Remaining case, where the backdrop is above a quarter of its
                                // alpha: lightening uses sqrt(Cb/αb)·αb − Cb. For example, an
                                // opaque backdrop of 0.502 under full red (sourceR = sourceA = 1)
                                // gives 0.502 + (0.7085 − 0.502) = 0.7085, stored as 181. The
                                // trailing terms Cs·(1 − αb) + Cb·(1 − αs) add the part of each
                                // layer the other does not cover, and both vanish when the two
                                // layers are opaque.
                                backdropR = backdropR * sourceA + (Math.Sqrt(backdropR / backdropA) * backdropA - backdropR) * (2.0 * sourceR - sourceA) + sourceR * (1.0 - backdropA) + backdropR * (1.0 - sourceA);
                            }

                            // Green and blue repeat the red cases with their own values. Each
                            // channel picks its branch on its own, so one pixel can mix darkening
                            // and lightening channels.
                            if (2.0 * sourceG < sourceA) {
                                backdropG = backdropG * (sourceA + (1.0 - backdropG / backdropA) * (2.0 * sourceG - sourceA)) + sourceG * (1.0 - backdropA) + backdropG * (1.0 - sourceA);
                            }
                            else if (8.0 * backdropG <= backdropA) {
                                backdropG = backdropG * (sourceA + (1.0 - backdropG / backdropA) * (2.0 * sourceG - sourceA) * (3.0 - 8.0 * backdropG / backdropA)) + sourceG * (1.0 - backdropA) + backdropG * (1.0 - sourceA);
                            }
                            else {
                                backdropG = backdropG * sourceA + (Math.Sqrt(backdropG / backdropA) * backdropA - backdropG) * (2.0 * sourceG - sourceA) + sourceG * (1.0 - backdropA) + backdropG * (1.0 - sourceA);
                            }

                            if (2.0 * sourceB < sourceA) {
                                backdropB = backdropB * (sourceA + (1.0 - backdropB / backdropA) * (2.0 * sourceB - sourceA)) + sourceB * (1.0 - backdropA) + backdropB * (1.0 - sourceA);
                            }
                            else if (8.0 * backdropB <= backdropA) {
                                backdropB = backdropB * (sourceA + (1.0 - backdropB / backdropA) * (2.0 * sourceB - sourceA) * (3.0 - 8.0 * backdropB / backdropA)) + sourceB * (1.0 - backdropA) + backdropB * (1.0 - sourceA);
                            }
                            else {
                                backdropB = backdropB * sourceA + (Math.Sqrt(backdropB / backdropA) * backdropA - backdropB) * (2.0 * sourceB - sourceA) + sourceB * (1.0 - backdropA) + backdropB * (1.0 - sourceA);
                            }

                            // Adding 0.5 before the byte cast rounds to the nearest value instead
                            // of truncating: 0.7085·255 = 180.67 becomes 181.
                            destRed = (byte)(backdropR * 255.0 + 0.5);
                            destGreen = (byte)(backdropG * 255.0 + 0.5);
                            destBlue = (byte)(backdropB * 255.0 + 0.5);
                            // The result alpha is αs + αb − αs·αb in bytes, with the product
                            // approximated by (a·b + 255) >> 8. For example, a = 100 and b = 200
                            // give 300 − 79 = 221, and two inputs of 255 stay at 255. This uses
                            // the raw destAlpha rather than the 1/255 floor, so a transparent
                            // destination takes the masked source alpha.
                            destAlpha = (byte)(sourceAlpha + destAlpha - ((sourceAlpha * destAlpha + 0xff) >> 8));
                            // Repacks the channels in the same ARGB order they were read, so
                            // blended and skipped pixels keep one layout in the buffer.
                            destination[destinationOffset + index] = (destAlpha << 24) + (destRed << 16) + (destGreen << 8) + destBlue;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same blend as the buffer overload, except every masked pixel takes the one ARGB colour
        /// and only the mask varies its strength per pixel. The colour is split into channels once,
        /// before the loop.
        /// </summary>
        internal override void ReplaceSelection(int[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset) {
            byte destAlpha, destRed, destGreen, destBlue;

            byte colorAlpha = (byte)((color >> 24) & 255);
            byte colorRed = (byte)((color >> 16) & 255);
            byte colorGreen = (byte)((color >> 8) & 255);
            byte colorBlue = (byte)(color & 255);

            for (int index = 0; index < count; ++index) {
                if (mask[maskOffset + index] != 0) {
                    // This is reset from colorAlpha on every pixel because the mask step below
                    // overwrites sourceAlpha. Without the reset, one pixel's mask would compound
                    // into the next pixel's alpha.
                    byte sourceAlpha = colorAlpha;
                    double sourceR = (double)colorRed * (double)mask[maskOffset + index] / 65025.0;
                    double sourceG = (double)colorGreen * (double)mask[maskOffset + index] / 65025.0;
                    double sourceB = (double)colorBlue * (double)mask[maskOffset + index] / 65025.0;
                    double sourceA = (double)sourceAlpha * (double)mask[maskOffset + index] / 65025.0;

                    // With a colour alpha of 0, sourceA is 0 for every pixel, so the whole call
                    // leaves the destination unchanged.
                    if (sourceA > 0.0) {
                        destAlpha = (byte)(((destination[destinationOffset + index]) >> 24) & 255);
                        destRed = (byte)(((destination[destinationOffset + index]) >> 16) & 255);
                        destGreen = (byte)(((destination[destinationOffset + index]) >> 8) & 255);
                        destBlue = (byte)((destination[destinationOffset + index]) & 255);

                        double backdropR = (double)destRed / 255.0;
                        double backdropG = (double)destGreen / 255.0;
                        double backdropB = (double)destBlue / 255.0;
                        double backdropA = (double)(destAlpha == 0 ? 1 : destAlpha) / 255.0;

                        // The masked byte alpha here comes from the colour's own alpha, so a
                        // half-transparent colour under mask 128 ends up near a quarter of full
                        // alpha.
                        if (mask[maskOffset + index] < 255) {
                            sourceAlpha = (byte)((sourceAlpha * mask[maskOffset + index] + 0xff) >> 8);
                        }

                        if (2.0 * sourceR < sourceA) {
                            backdropR = backdropR * (sourceA + (1.0 - backdropR / backdropA) * (2.0 * sourceR - sourceA)) + sourceR * (1.0 - backdropA) + backdropR * (1.0 - sourceA);
                        }
                        else if (8.0 * backdropR <= backdropA) {
                            backdropR = backdropR * (sourceA + (1.0 - backdropR / backdropA) * (2.0 * sourceR - sourceA) * (3.0 - 8.0 * backdropR / backdropA)) + sourceR * (1.0 - backdropA) + backdropR * (1.0 - sourceA);
                        }
                        else {
                            backdropR = backdropR * sourceA + (Math.Sqrt(backdropR / backdropA) * backdropA - backdropR) * (2.0 * sourceR - sourceA) + sourceR * (1.0 - backdropA) + backdropR * (1.0 - sourceA);
                        }

                        if (2.0 * sourceG < sourceA) {
                            backdropG = backdropG * (sourceA + (1.0 - backdropG / backdropA) * (2.0 * sourceG - sourceA)) + sourceG * (1.0 - backdropA) + backdropG * (1.0 - sourceA);
                        }
                        else if (8.0 * backdropG <= backdropA) {
                            backdropG = backdropG * (sourceA + (1.0 - backdropG / backdropA) * (2.0 * sourceG - sourceA) * (3.0 - 8.0 * backdropG / backdropA)) + sourceG * (1.0 - backdropA) + backdropG * (1.0 - sourceA);
                        }
                        else {
                            backdropG = backdropG * sourceA + (Math.Sqrt(backdropG / backdropA) * backdropA - backdropG) * (2.0 * sourceG - sourceA) + sourceG * (1.0 - backdropA) + backdropG * (1.0 - sourceA);
                        }

                        if (2.0 * sourceB < sourceA) {
                            backdropB = backdropB * (sourceA + (1.0 - backdropB / backdropA) * (2.0 * sourceB - sourceA)) + sourceB * (1.0 - backdropA) + backdropB * (1.0 - sourceA);
                        }
                        else if (8.0 * backdropB <= backdropA) {
                            backdropB = backdropB * (sourceA + (1.0 - backdropB / backdropA) * (2.0 * sourceB - sourceA) * (3.0 - 8.0 * backdropB / backdropA)) + sourceB * (1.0 - backdropA) + backdropB * (1.0 - sourceA);
                        }
                        else {
                            backdropB = backdropB * sourceA + (Math.Sqrt(backdropB / backdropA) * backdropA - backdropB) * (2.0 * sourceB - sourceA) + sourceB * (1.0 - backdropA) + backdropB * (1.0 - sourceA);
                        }

                        destRed = (byte)(backdropR * 255.0 + 0.5);
                        destGreen = (byte)(backdropG * 255.0 + 0.5);
                        destBlue = (byte)(backdropB * 255.0 + 0.5);
                        destAlpha = (byte)(sourceAlpha + destAlpha - ((sourceAlpha * destAlpha + 0xff) >> 8));
                        destination[destinationOffset + index] = (destAlpha << 24) + (destRed << 16) + (destGreen << 8) + destBlue;
                    }
                }
            }
        }

        /// <summary>
        /// Byte-buffer form, where each pixel is four bytes in R, G, B, A order. Pixel i therefore
        /// starts at offset + 4·i in both source and destination, while the mask still has one byte
        /// per pixel at maskOffset + i. The buffers need 4·count bytes past their offsets, and the
        /// mask needs count bytes.
        /// </summary>
        internal override void ReplaceSelection(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset) {
            {
                byte destAlpha, destRed, destGreen, destBlue;
                byte sourceRed, sourceGreen, sourceBlue, sourceAlpha;
                int index = 0;
                for (; index < count; ++index) {
                    if (mask[maskOffset + index] != 0) {
                        // Channel order here follows byte position (R, G, B, A), unlike the int
                        // overloads, where alpha is the high byte.
                        sourceRed = source[sourceOffset + 4 * index];
                        sourceGreen = source[sourceOffset + 4 * index + 1];
                        sourceBlue = source[sourceOffset + 4 * index + 2];
                        sourceAlpha = source[sourceOffset + 4 * index + 3];

                        double sourceR = (double)sourceRed * (double)mask[maskOffset + index] / 65025.0;
                        double sourceG = (double)sourceGreen * (double)mask[maskOffset + index] / 65025.0;
                        double sourceB = (double)sourceBlue * (double)mask[maskOffset + index] / 65025.0;
                        double sourceA = (double)sourceAlpha * (double)mask[maskOffset + index] / 65025.0;

                        if (sourceA > 0.0) {
                            destRed = destination[destinationOffset + 4 * index];
                            destGreen = destination[destinationOffset + 4 * index + 1];
                            destBlue = destination[destinationOffset + 4 * index + 2];
                            // The destination alpha comes from the fourth byte. As in the int
                            // form, a zero value is floored to 1/255 only inside backdropA and not
                            // in the alpha merge.
                            destAlpha = destination[destinationOffset + 4 * index + 3];

                            double backdropR = (double)destRed / 255.0;
                            double backdropG = (double)destGreen / 255.0;
                            double backdropB = (double)destBlue / 255.0;
                            double backdropA = (double)(destAlpha == 0 ? 1 : destAlpha) / 255.0;

                            if (mask[maskOffset + index] < 255) {
                                sourceAlpha = (byte)((sourceAlpha * mask[maskOffset + index] + 0xff) >> 8);
                            }

                            if (2.0 * sourceR < sourceA) {
                                backdropR = backdropR * (sourceA + (1.0 - backdropR / backdropA) * (2.0 * sourceR - sourceA)) + sourceR * (1.0 - backdropA) + backdropR * (1.0 - sourceA);
                            }
                            else if (8.0 * backdropR <= backdropA) {
                                backdropR = backdropR * (sourceA + (1.0 - backdropR / backdropA) * (2.0 * sourceR - sourceA) * (3.0 - 8.0 * backdropR / backdropA)) + sourceR * (1.0 - backdropA) + backdropR * (1.0 - sourceA);
                            }
                            else {
                                backdropR = backdropR * sourceA + (Math.Sqrt(backdropR / backdropA) * backdropA - backdropR) * (2.0 * sourceR - sourceA) + sourceR * (1.0 - backdropA) + backdropR * (1.0 - sourceA);
                            }

                            if (2.0 * sourceG < sourceA) {
                                backdropG = backdropG * (sourceA + (1.0 - backdropG / backdropA) * (2.0 * sourceG - sourceA)) + sourceG * (1.0 - backdropA) + backdropG * (1.0 - sourceA);
                            }
                            else if (8.0 * backdropG <= backdropA) {
                                backdropG = backdropG * (sourceA + (1.0 - backdropG / backdropA) * (2.0 * sourceG - sourceA) * (3.0 - 8.0 * backdropG / backdropA)) + sourceG * (1.0 - backdropA) + backdropG * (1.0 - sourceA);
                            }
                            else {
                                backdropG = backdropG * sourceA + (Math.Sqrt(backdropG / backdropA) * backdropA - backdropG) * (2.0 * sourceG - sourceA) + sourceG * (1.0 - backdropA) + backdropG * (1.0 - sourceA);
                            }

                            if (2.0 * sourceB < sourceA) {
                                backdropB = backdropB * (sourceA + (1.0 - backdropB / backdropA) * (2.0 * sourceB - sourceA)) + sourceB * (1.0 - backdropA) + backdropB * (1.0 - sourceA);
                            }
                            else if (8.0 * backdropB <= backdropA) {
                                backdropB = backdropB * (sourceA + (1.0 - backdropB / backdropA) * (2.0 * sourceB - sourceA) * (3.0 - 8.0 * backdropB / backdropA)) + sourceB * (1.0 - backdropA) + backdropB * (1.0 - sourceA);
                            }
                            else {
                                backdropB = backdropB * sourceA + (Math.Sqrt(backdropB / backdropA) * backdropA - backdropB) * (2.0 * sourceB - sourceA) + sourceB * (1.0 - backdropA) + backdropB * (1.0 - sourceA);
                            }

                            destRed = (byte)(backdropR * 255.0 + 0.5);
                            destGreen = (byte)(backdropG * 255.0 + 0.5);
                            destBlue = (byte)(backdropB * 255.0 + 0.5);
                            destAlpha = (byte)(sourceAlpha + destAlpha - ((sourceAlpha * destAlpha + 0xff) >> 8));
                            // All four bytes are rewritten, alpha included, in the order they were
                            // read.
                            destination[destinationOffset + 4 * index] = destRed;
                            destination[destinationOffset + 4 * index + 1] = destGreen;
                            destination[destinationOffset + 4 * index + 2] = destBlue;
                            destination[destinationOffset + 4 * index + 3] = destAlpha;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Solid-colour form for RGBA byte buffers. The colour still arrives as a packed ARGB int
        /// with alpha in the top byte, but it is written out in R, G, B, A byte order.
        /// </summary>
        internal override void ReplaceSelection(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset) {
            byte colorAlpha = (byte)((color >> 24) & 255);
            byte colorRed = (byte)((color >> 16) & 255);
            byte colorGreen = (byte)((color >> 8) & 255);
            byte colorBlue = (byte)(color & 255);

            byte destAlpha, destRed, destGreen, destBlue;
            for (int index = 0; index < count; ++index) {
                if (mask[maskOffset + index] != 0) {
                    // This is a fresh copy for each pixel, because the mask step below overwrites
                    // it.
                    byte sourceAlpha = colorAlpha;
                    double sourceR = (double)colorRed * (double)mask[maskOffset + index] / 65025.0;
                    double sourceG = (double)colorGreen * (double)mask[maskOffset + index] / 65025.0;
                    double sourceB = (double)colorBlue * (double)mask[maskOffset + index] / 65025.0;
                    double sourceA = (double)sourceAlpha * (double)mask[maskOffset + index] / 65025.0;

                    if (sourceA > 0.0) {
                        destRed = destination[destinationOffset + 4 * index];
                        destGreen = destination[destinationOffset + 4 * index + 1];
                        destBlue = destination[destinationOffset + 4 * index + 2];
                        destAlpha = destination[destinationOffset + 4 * index + 3];

                        double backdropR = (double)destRed / 255.0;
                        double backdropG = (double)destGreen / 255.0;
                        double backdropB = (double)destBlue / 255.0;
                        double backdropA = (double)(destAlpha == 0 ? 1 : destAlpha) / 255.0;

                        if (mask[maskOffset + index] < 255) {
                            sourceAlpha = (byte)((sourceAlpha * mask[maskOffset + index] + 0xff) >> 8);
                        }

                        if (2.0 * sourceR < sourceA) {
                            backdropR = backdropR * (sourceA + (1.0 - backdropR / backdropA) * (2.0 * sourceR - sourceA)) + sourceR * (1.0 - backdropA) + backdropR * (1.0 - sourceA);
                        }
                        else if (8.0 * backdropR <= backdropA) {
                            backdropR = backdropR * (sourceA + (1.0 - backdropR / backdropA) * (2.0 * sourceR - sourceA) * (3.0 - 8.0 * backdropR / backdropA)) + sourceR * (1.0 - backdropA) + backdropR * (1.0 - sourceA);
                        }
                        else {
                            backdropR = backdropR * sourceA + (Math.Sqrt(backdropR / backdropA) * backdropA - backdropR) * (2.0 * sourceR - sourceA) + sourceR * (1.0 - backdropA) + backdropR * (1.0 - sourceA);
                        }

                        if (2.0 * sourceG < sourceA) {
                            backdropG = backdropG * (sourceA + (1.0 - backdropG / backdropA) * (2.0 * sourceG - sourceA)) + sourceG * (1.0 - backdropA) + backdropG * (1.0 - sourceA);
                        }
                        else if (8.0 * backdropG <= backdropA) {
                            backdropG = backdropG * (sourceA + (1.0 - backdropG / backdropA) * (2.0 * sourceG - sourceA) * (3.0 - 8.0 * backdropG / backdropA)) + sourceG * (1.0 - backdropA) + backdropG * (1.0 - sourceA);
                        }
                        else {
                            backdropG = backdropG * sourceA + (Math.Sqrt(backdropG / backdropA) * backdropA - backdropG) * (2.0 * sourceG - sourceA) + sourceG * (1.0 - backdropA) + backdropG * (1.0 - sourceA);
                        }

                        if (2.0 * sourceB < sourceA) {
                            backdropB = backdropB * (sourceA + (1.0 - backdropB / backdropA) * (2.0 * sourceB - sourceA)) + sourceB * (1.0 - backdropA) + backdropB * (1.0 - sourceA);
                        }
                        else if (8.0 * backdropB <= backdropA) {
                            backdropB = backdropB * (sourceA + (1.0 - backdropB / backdropA) * (2.0 * sourceB - sourceA) * (3.0 - 8.0 * backdropB / backdropA)) + sourceB * (1.0 - backdropA) + backdropB * (1.0 - sourceA);
                        }
                        else {
                            backdropB = backdropB * sourceA + (Math.Sqrt(backdropB / backdropA) * backdropA - backdropB) * (2.0 * sourceB - sourceA) + sourceB * (1.0 - backdropA) + backdropB * (1.0 - sourceA);
                        }

                        destRed = (byte)(backdropR * 255.0 + 0.5);
                        destGreen = (byte)(backdropG * 255.0 + 0.5);
                        destBlue = (byte)(backdropB * 255.0 + 0.5);
                        destAlpha = (byte)(sourceAlpha + destAlpha - ((sourceAlpha * destAlpha + 0xff) >> 8));
                        destination[destinationOffset + 4 * index] = destRed;
                        destination[destinationOffset + 4 * index + 1] = destGreen;
                        destination[destinationOffset + 4 * index + 2] = destBlue;
                        destination[destinationOffset + 4 * index + 3] = destAlpha;
                    }
                }
            }
        }

        /// <summary>
        /// Blends 4-byte RGBA source pixels onto a 3-byte RGB destination, so pixel i reads the
        /// source at sourceOffset + 4·i but the destination at destinationOffset + 3·i. The
        /// destination needs 3·count bytes past its offset, the source 4·count and the mask count.
        /// </summary>
        internal override void OpenDrive(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset) {
            {
                byte destRed, destGreen, destBlue, destAlpha;
                byte sourceRed, sourceGreen, sourceBlue, sourceAlpha;
                int index = 0;
                for (; index < count; ++index) {
                    if (mask[maskOffset + index] != 0) {
                        sourceRed = source[sourceOffset + 4 * index];
                        sourceGreen = source[sourceOffset + 4 * index + 1];
                        sourceBlue = source[sourceOffset + 4 * index + 2];
                        sourceAlpha = source[sourceOffset + 4 * index + 3];

                        double sourceR = (double)sourceRed * (double)mask[maskOffset + index] / 65025.0;
                        double sourceG = (double)sourceGreen * (double)mask[maskOffset + index] / 65025.0;
                        double sourceB = (double)sourceBlue * (double)mask[maskOffset + index] / 65025.0;
                        double sourceA = (double)sourceAlpha * (double)mask[maskOffset + index] / 65025.0;

                        if (sourceA > 0.0) {
                            destRed = destination[destinationOffset + 3 * index];
                            destGreen = destination[destinationOffset + 3 * index + 1];
                            destBlue = destination[destinationOffset + 3 * index + 2];
                            // The destination has no alpha byte, so it is taken as 255. backdropA
                            // is then exactly 1.0, which removes the Cs·(1 − αb) term from every
                            // branch and makes Cb/αb equal to Cb.
                            destAlpha = 0xff;
                            double backdropR = (double)destRed / 255.0;
                            double backdropG = (double)destGreen / 255.0;
                            double backdropB = (double)destBlue / 255.0;
                            double backdropA = (double)(destAlpha == 0 ? 1 : destAlpha) / 255.0;

                            if (mask[maskOffset + index] < 255) {
                                sourceAlpha = (byte)((sourceAlpha * mask[maskOffset + index] + 0xff) >> 8);
                            }

                            // With αb = 1, this reduces to Cb·(1 + (1 − Cb)(2·Cs − αs)) + Cb·(1 −
                            // αs).
                            if (2.0 * sourceR < sourceA) {
                                backdropR = backdropR * (sourceA + (1.0 - backdropR / backdropA) * (2.0 * sourceR - sourceA)) + sourceR * (1.0 - backdropA) + backdropR * (1.0 - sourceA);
                            }
                            else if (8.0 * backdropR <= backdropA) {
                                backdropR = backdropR * (sourceA + (1.0 - backdropR / backdropA) * (2.0 * sourceR - sourceA) * (3.0 - 8.0 * backdropR / backdropA)) + sourceR * (1.0 - backdropA) + backdropR * (1.0 - sourceA);
                            }
                            else {
                                backdropR = backdropR * sourceA + (Math.Sqrt(backdropR / backdropA) * backdropA - backdropR) * (2.0 * sourceR - sourceA) + sourceR * (1.0 - backdropA) + backdropR * (1.0 - sourceA);
                            }

                            if (2.0 * sourceG < sourceA) {
                                backdropG = backdropG * (sourceA + (1.0 - backdropG / backdropA) * (2.0 * sourceG - sourceA)) + sourceG * (1.0 - backdropA) + backdropG * (1.0 - sourceA);
                            }
                            else if (8.0 * backdropG <= backdropA) {
                                backdropG = backdropG * (sourceA + (1.0 - backdropG / backdropA) * (2.0 * sourceG - sourceA) * (3.0 - 8.0 * backdropG / backdropA)) + sourceG * (1.0 - backdropA) + backdropG * (1.0 - sourceA);
                            }
                            else {
                                backdropG = backdropG * sourceA + (Math.Sqrt(backdropG / backdropA) * backdropA - backdropG) * (2.0 * sourceG - sourceA) + sourceG * (1.0 - backdropA) + backdropG * (1.0 - sourceA);
                            }

                            if (2.0 * sourceB < sourceA) {
                                backdropB = backdropB * (sourceA + (1.0 - backdropB / backdropA) * (2.0 * sourceB - sourceA)) + sourceB * (1.0 - backdropA) + backdropB * (1.0 - sourceA);
                            }
                            else if (8.0 * backdropB <= backdropA) {
                                backdropB = backdropB * (sourceA + (1.0 - backdropB / backdropA) * (2.0 * sourceB - sourceA) * (3.0 - 8.0 * backdropB / backdropA)) + sourceB * (1.0 - backdropA) + backdropB * (1.0 - sourceA);
                            }
                            else {
                                backdropB = backdropB * sourceA + (Math.Sqrt(backdropB / backdropA) * backdropA - backdropB) * (2.0 * sourceB - sourceA) + sourceB * (1.0 - backdropA) + backdropB * (1.0 - sourceA);
                            }

                            // Only the three colour bytes are written back for each pixel, which
                            // keeps the 3-byte stride of the destination intact.
                            destRed = (byte)(backdropR * 255.0 + 0.5);
                            destGreen = (byte)(backdropG * 255.0 + 0.5);
                            destBlue = (byte)(backdropB * 255.0 + 0.5);
                            destination[destinationOffset + 3 * index] = destRed;
                            destination[destinationOffset + 3 * index + 1] = destGreen;
                            destination[destinationOffset + 3 * index + 2] = destBlue;
                        }
                    }
                }
            }
        }
    }
}
