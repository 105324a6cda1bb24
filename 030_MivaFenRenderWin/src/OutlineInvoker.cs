/*
 * Blends source pixels into a destination buffer in place, one span of pixels per call, with a
 * per-pixel mask byte (0 to 255) that scales source alpha. It handles five pixel layouts: packed
 * 32-bit ARGB ints, four-byte RGBA, three-byte RGB whose destination counts as opaque, one-byte
 * gray, and two-byte gray-alpha. Each layout has two overloads, one reading a source span and one
 * using a single packed colour for every pixel. Every method follows the same steps: skip pixels
 * whose mask is 0, scale source alpha by a partial mask, skip pixels whose alpha ends at 0,
 * combine with the destination through the same rounded formula, and write the result back.
 */
namespace MivaFen.Render.Win
{
    /// <summary>
    /// Declares no fields of its own, and every override works only on the arrays and offsets
    /// passed in.
    /// </summary>
    internal class OutlineInvoker : DeviceSet
    {
        public OutlineInvoker()
        {
        }

        /// <summary>
        /// Blends valuesAvailable packed ARGB ints from captionSet starting at parentWrapper into
        /// userDataCollection starting at urlDisposed, with mask bytes from variableHeader starting
        /// at outputDisposed. Pixel i uses offset + i in all three arrays, so each array needs at
        /// least offset + valuesAvailable entries or indexing throws IndexOutOfRangeException. A
        /// count of zero or less writes nothing.
        /// </summary>
        internal override void JoinMemory(int[] userDataCollection, int urlDisposed, int valuesAvailable, int[] captionSet, int parentWrapper, byte[] variableHeader, int outputDisposed)
        {
            for (int i = 0; i < valuesAvailable; i++)
            {
                // A mask of 0 leaves the destination pixel untouched without reading the source.
                if (variableHeader[outputDisposed + i] != 0)
                {
                    // The & 0xFF keeps each channel in 0..255 even though >> on a negative int
                    // (alpha 128 or more sets the sign bit) shifts copies of the sign bit in from
                    // the left.
                    byte sourceAlpha = (byte)((captionSet[parentWrapper + i] >> 24) & 0xFF);
                    byte sourceRed = (byte)((captionSet[parentWrapper + i] >> 16) & 0xFF);
                    byte sourceGreen = (byte)((captionSet[parentWrapper + i] >> 8) & 0xFF);
                    byte sourceBlue = (byte)(captionSet[parentWrapper + i] & 0xFF);

                    // A mask of 255 keeps alpha as read, and any value from 1 to 254 scales it.
                    if (variableHeader[outputDisposed + i] < 255)
                    {
                        // (a * m + 255) >> 8 approximates a * m / 255 in integer math: alpha 200
                        // under mask 128 gives (25600 + 255) >> 8 = 100, and 255 under 255 would
                        // stay 255.
                        sourceAlpha = (byte)((sourceAlpha * variableHeader[outputDisposed + i] + 255) >> 8);
                    }

                    // A source alpha that is 0 as read, or that rounds to 0 after scaling, leaves
                    // the destination unchanged.
                    if (sourceAlpha != 0)
                    {
                        // Each colour channel is scaled by the effective alpha with the same
                        // rounding, so red 255 at alpha 128 becomes (32640 + 255) >> 8 = 128.
                        byte premultSourceRed   = (byte)((sourceRed * sourceAlpha + 255) >> 8);
                        byte premultSourceGreen = (byte)((sourceGreen * sourceAlpha + 255) >> 8);
                        byte premultSourceBlue  = (byte)((sourceBlue * sourceAlpha + 255) >> 8);

                        byte resultRed;
                        byte resultGreen;
                        byte resultBlue;
                        byte resultAlpha;

                        // Destination alpha picks the path below, and a destination with alpha 0
                        // takes the source channels unblended.
                        byte destAlpha = (byte)((userDataCollection[urlDisposed + i] >> 24) & 0xFF);

                        if (destAlpha != 0)
                        {
                            // Destination channels get the same alpha scaling as the source, so
                            // both sides enter the formula in the same scaled form.
                            byte premultDestRed   = (byte)((((userDataCollection[urlDisposed + i] >> 16) & 0xFF) * destAlpha + 255) >> 8);
                            byte premultDestGreen = (byte)((((userDataCollection[urlDisposed + i] >>  8) & 0xFF) * destAlpha + 255) >> 8);
                            byte premultDestBlue  = (byte)((( userDataCollection[urlDisposed + i]        & 0xFF) * destAlpha + 255) >> 8);

                            // backRed is 255 minus source alpha and backAlpha is 255 minus
                            // destination alpha; each weights one layer's colour by how
                            // transparent the other layer is.
                            byte backRed   = (byte)(255 - sourceAlpha);
                            byte backAlpha = (byte)(255 - destAlpha);

                            // Each channel sums source times destination, source times destination
                            // transparency and destination times source transparency, then rounds
                            // with + 255 >> 8, the premultiplied multiply blend formula. With an
                            // opaque destination backAlpha is 0, so an opaque white source (255)
                            // over a channel of 100 gives (25500 + 255) >> 8 = 100, and an opaque
                            // black source gives 0.
                            resultRed   = (byte)((premultSourceRed   * premultDestRed   + premultSourceRed   * backAlpha + premultDestRed   * backRed + 255) >> 8);
                            resultGreen = (byte)((premultSourceGreen * premultDestGreen + premultSourceGreen * backAlpha + premultDestGreen * backRed + 255) >> 8);
                            resultBlue  = (byte)((premultSourceBlue  * premultDestBlue  + premultSourceBlue  * backAlpha + premultDestBlue  * backRed + 255) >> 8);
                            // Result alpha is sa + da - sa * da / 255: 128 with 128 gives 256 -
                            // ((16384 + 255) >> 8) = 256 - 64 = 192, and a source alpha of 255
                            // gives 255 for any nonzero destination alpha.
                            resultAlpha = (byte)((sourceAlpha + destAlpha) - ((sourceAlpha * destAlpha + 255) >> 8));
                        }
                        else
                        {
                            // Colour channels are copied as read, while alpha is the mask-scaled
                            // value.
                            resultRed   = sourceRed;
                            resultGreen = sourceGreen;
                            resultBlue  = sourceBlue;
                            resultAlpha = sourceAlpha;
                        }

                        // Alpha goes to bits 24 to 31 and blue to bits 0 to 7; the fields don't
                        // overlap, so + acts like |, and alpha of 128 or more yields a negative
                        // int under C#'s default unchecked arithmetic.
                        userDataCollection[urlDisposed + i] = (resultAlpha << 24) + (resultRed << 16) + (resultGreen << 8) + resultBlue;
                    }
                }
            }
        }

        /// <summary>
        /// Same blend as the overload above, but one packed ARGB colour in captionSet serves every
        /// pixel, so only the destination and the mask bytes in parentWrapper starting at
        /// variableHeader are indexed.
        /// </summary>
        internal override void JoinMemory(int[] userDataCollection, int urlDisposed, int valuesAvailable, int captionSet, byte[] parentWrapper, int variableHeader)
        {
            // Colour channels are unpacked once, before the loop, because they are the same for
            // every pixel.
            byte sourceRed   = (byte)((captionSet >> 16) & 0xFF);
            byte sourceGreen = (byte)((captionSet >>  8) & 0xFF);
            byte sourceBlue  = (byte)( captionSet        & 0xFF);

            // Pixel i reads mask byte variableHeader + i and destination int urlDisposed + i.
            for (int i = 0; i < valuesAvailable; i++)
            {
                if (parentWrapper[variableHeader + i] != 0)
                {
                    // Alpha is read again for each pixel rather than once before the loop, because
                    // the mask scaling below overwrites it and the next pixel needs the original
                    // value.
                    byte sourceAlpha = (byte)((captionSet >> 24) & 0xFF);

                    if (parentWrapper[variableHeader + i] < 255)
                    {
                        sourceAlpha = (byte)((sourceAlpha * parentWrapper[variableHeader + i] + 255) >> 8);
                    }

                    if (sourceAlpha != 0)
                    {
                        byte premultSourceRed   = (byte)((sourceRed * sourceAlpha + 255) >> 8);
                        byte premultSourceGreen = (byte)((sourceGreen * sourceAlpha + 255) >> 8);
                        byte premultSourceBlue  = (byte)((sourceBlue * sourceAlpha + 255) >> 8);

                        byte resultRed;
                        byte resultGreen;
                        byte resultBlue;
                        byte resultAlpha;

                        // The destination int is unpacked with the same shifts and masks as the
                        // source colour.
                        byte destAlpha = (byte)((userDataCollection[urlDisposed + i] >> 24) & 0xFF);

                        if (destAlpha != 0)
                        {
                            byte premultDestRed   = (byte)((((userDataCollection[urlDisposed + i] >> 16) & 0xFF) * destAlpha + 255) >> 8);
                            byte premultDestGreen = (byte)((((userDataCollection[urlDisposed + i] >>  8) & 0xFF) * destAlpha + 255) >> 8);
                            byte premultDestBlue  = (byte)((( userDataCollection[urlDisposed + i]        & 0xFF) * destAlpha + 255) >> 8);

                            byte backRed   = (byte)(255 - sourceAlpha);
                            byte backAlpha = (byte)(255 - destAlpha);

                            resultRed   = (byte)((premultSourceRed   * premultDestRed   + premultSourceRed   * backAlpha + premultDestRed   * backRed + 255) >> 8);
                            resultGreen = (byte)((premultSourceGreen * premultDestGreen + premultSourceGreen * backAlpha + premultDestGreen * backRed + 255) >> 8);
                            resultBlue  = (byte)((premultSourceBlue  * premultDestBlue  + premultSourceBlue  * backAlpha + premultDestBlue  * backRed + 255) >> 8);
                            resultAlpha = (byte)((sourceAlpha + destAlpha) - ((sourceAlpha * destAlpha + 255) >> 8));
                        }
                        else
                        {
                            resultRed   = sourceRed;
                            resultGreen = sourceGreen;
                            resultBlue  = sourceBlue;
                            resultAlpha = sourceAlpha;
                        }

                        // The result is written back in the same ARGB packing the destination was
                        // read in.
                        userDataCollection[urlDisposed + i] = (resultAlpha << 24) + (resultRed << 16) + (resultGreen << 8) + resultBlue;
                    }
                }
            }
        }

        /// <summary>
        /// RGBA byte version: each pixel is four bytes in red, green, blue, alpha order, so pixel i
        /// starts at offset + 4 * i in the destination and the source. The mask still advances one
        /// byte per pixel. urlDisposed and parentWrapper are byte offsets, so for example pixel 3
        /// from offset 0 reads bytes 12 to 15.
        /// </summary>
        internal override void JoinMemory(byte[] userDataCollection, int urlDisposed, int valuesAvailable, byte[] captionSet, int parentWrapper, byte[] variableHeader, int outputDisposed)
        {
            for (int i = 0; i < valuesAvailable; i++)
            {
                if (variableHeader[outputDisposed + i] != 0)
                {
                    // Channels come straight from bytes, so no shifting or masking is needed.
                    byte sourceRed   = captionSet[parentWrapper + 4 * i];
                    byte sourceGreen = captionSet[parentWrapper + 4 * i + 1];
                    byte sourceBlue  = captionSet[parentWrapper + 4 * i + 2];
                    byte sourceAlpha = captionSet[parentWrapper + 4 * i + 3];

                    if (variableHeader[outputDisposed + i] < 255)
                    {
                        sourceAlpha = (byte)((sourceAlpha * variableHeader[outputDisposed + i] + 255) >> 8);
                    }

                    if (sourceAlpha != 0)
                    {
                        byte premultSourceRed   = (byte)((sourceRed * sourceAlpha + 255) >> 8);
                        byte premultSourceGreen = (byte)((sourceGreen * sourceAlpha + 255) >> 8);
                        byte premultSourceBlue  = (byte)((sourceBlue * sourceAlpha + 255) >> 8);

                        byte resultRed;
                        byte resultGreen;
                        byte resultBlue;
                        byte resultAlpha;

                        // The destination is read only after both skip checks, so skipped pixels
                        // never touch it.
                        byte destRed   = userDataCollection[urlDisposed + 4 * i];
                        byte destGreen = userDataCollection[urlDisposed + 4 * i + 1];
                        byte destBlue  = userDataCollection[urlDisposed + 4 * i + 2];
                        // Destination alpha is the fourth byte of the pixel.
                        byte destAlpha = userDataCollection[urlDisposed + 4 * i + 3];

                        if (destAlpha != 0)
                        {
                            byte premultDestRed   = (byte)((destRed * destAlpha + 255) >> 8);
                            byte premultDestGreen = (byte)((destGreen * destAlpha + 255) >> 8);
                            byte premultDestBlue  = (byte)((destBlue * destAlpha + 255) >> 8);

                            byte backRed   = (byte)(255 - sourceAlpha);
                            byte backAlpha = (byte)(255 - destAlpha);

                            resultRed   = (byte)((premultSourceRed   * premultDestRed   + premultSourceRed   * backAlpha + premultDestRed   * backRed + 255) >> 8);
                            resultGreen = (byte)((premultSourceGreen * premultDestGreen + premultSourceGreen * backAlpha + premultDestGreen * backRed + 255) >> 8);
                            resultBlue  = (byte)((premultSourceBlue  * premultDestBlue  + premultSourceBlue  * backAlpha + premultDestBlue  * backRed + 255) >> 8);
                            resultAlpha = (byte)((sourceAlpha + destAlpha) - ((sourceAlpha * destAlpha + 255) >> 8));
                        }
                        else
                        {
                            resultRed   = sourceRed;
                            resultGreen = sourceGreen;
                            resultBlue  = sourceBlue;
                            resultAlpha = sourceAlpha;
                        }

                        // All four bytes, alpha included, are written back, and only for pixels
                        // that passed both skips.
                        userDataCollection[urlDisposed + 4 * i]     = resultRed;
                        userDataCollection[urlDisposed + 4 * i + 1] = resultGreen;
                        userDataCollection[urlDisposed + 4 * i + 2] = resultBlue;
                        userDataCollection[urlDisposed + 4 * i + 3] = resultAlpha;
                    }
                }
            }
        }

        /// <summary>
        /// Solid-colour version of the RGBA byte blend: captionSet is a packed ARGB int as in the
        /// second overload, while the destination keeps the four-byte red, green, blue, alpha
        /// order.
        /// </summary>
        internal override void JoinMemory(byte[] userDataCollection, int urlDisposed, int valuesAvailable, int captionSet, byte[] parentWrapper, int variableHeader)
        {
            // The int's channels are unpacked once outside the loop, and its top byte is read per
            // pixel below.
            byte sourceRed   = (byte)((captionSet >> 16) & 0xFF);
            byte sourceGreen = (byte)((captionSet >>  8) & 0xFF);
            byte sourceBlue  = (byte)( captionSet        & 0xFF);

            for (int i = 0; i < valuesAvailable; i++)
            {
                if (parentWrapper[variableHeader + i] != 0)
                {
                    // Alpha is reset from the packed colour for each pixel because the scaling
                    // below overwrites it.
                    byte sourceAlpha = (byte)((captionSet >> 24) & 0xFF);

                    if (parentWrapper[variableHeader + i] < 255)
                    {
                        sourceAlpha = (byte)((sourceAlpha * parentWrapper[variableHeader + i] + 255) >> 8);
                    }

                    if (sourceAlpha != 0)
                    {
                        byte premultSourceRed   = (byte)((sourceRed * sourceAlpha + 255) >> 8);
                        byte premultSourceGreen = (byte)((sourceGreen * sourceAlpha + 255) >> 8);
                        byte premultSourceBlue  = (byte)((sourceBlue * sourceAlpha + 255) >> 8);

                        byte resultRed;
                        byte resultGreen;
                        byte resultBlue;
                        byte resultAlpha;

                        // Destination pixel i starts at urlDisposed + 4 * i.
                        byte destRed   = userDataCollection[urlDisposed + 4 * i];
                        byte destGreen = userDataCollection[urlDisposed + 4 * i + 1];
                        byte destBlue  = userDataCollection[urlDisposed + 4 * i + 2];
                        byte destAlpha = userDataCollection[urlDisposed + 4 * i + 3];

                        if (destAlpha != 0)
                        {
                            byte premultDestRed   = (byte)((destRed * destAlpha + 255) >> 8);
                            byte premultDestGreen = (byte)((destGreen * destAlpha + 255) >> 8);
                            byte premultDestBlue  = (byte)((destBlue * destAlpha + 255) >> 8);

                            byte backRed   = (byte)(255 - sourceAlpha);
                            byte backAlpha = (byte)(255 - destAlpha);

                            resultRed   = (byte)((premultSourceRed   * premultDestRed   + premultSourceRed   * backAlpha + premultDestRed   * backRed + 255) >> 8);
                            resultGreen = (byte)((premultSourceGreen * premultDestGreen + premultSourceGreen * backAlpha + premultDestGreen * backRed + 255) >> 8);
                            resultBlue  = (byte)((premultSourceBlue  * premultDestBlue  + premultSourceBlue  * backAlpha + premultDestBlue  * backRed + 255) >> 8);
                            resultAlpha = (byte)((sourceAlpha + destAlpha) - ((sourceAlpha * destAlpha + 255) >> 8));
                        }
                        else
                        {
                            resultRed   = sourceRed;
                            resultGreen = sourceGreen;
                            resultBlue  = sourceBlue;
                            resultAlpha = sourceAlpha;
                        }

                        // Writes back in byte order red, green, blue, alpha, which is not the
                        // order of the packed source int.
                        userDataCollection[urlDisposed + 4 * i]     = resultRed;
                        userDataCollection[urlDisposed + 4 * i + 1] = resultGreen;
                        userDataCollection[urlDisposed + 4 * i + 2] = resultBlue;
                        userDataCollection[urlDisposed + 4 * i + 3] = resultAlpha;
                    }
                }
            }
        }

        /// <summary>
        /// Blends four-byte RGBA source pixels into a destination of three bytes per pixel (red,
        /// green, blue) with no alpha byte. The destination counts as opaque through the constant
        /// destAlpha, so there is no branch for an empty destination and no alpha is written.
        /// </summary>
        internal override void CheckStub(byte[] userDataCollection, int urlDisposed, int valuesAvailable, byte[] captionSet, int parentWrapper, byte[] variableHeader, int outputDisposed)
        {
            // With destination alpha fixed at 255, backAlpha below is 0 and the
            // source-times-destination-transparency term drops out.
            const byte destAlpha = 255;

            for (int i = 0; i < valuesAvailable; i++)
            {
                if (variableHeader[outputDisposed + i] != 0)
                {
                    byte sourceRed   = captionSet[parentWrapper + 4 * i];
                    byte sourceGreen = captionSet[parentWrapper + 4 * i + 1];
                    byte sourceBlue  = captionSet[parentWrapper + 4 * i + 2];
                    byte sourceAlpha = captionSet[parentWrapper + 4 * i + 3];

                    if (variableHeader[outputDisposed + i] < 255)
                    {
                        sourceAlpha = (byte)((sourceAlpha * variableHeader[outputDisposed + i] + 255) >> 8);
                    }

                    if (sourceAlpha != 0)
                    {
                        byte premultSourceRed   = (byte)((sourceRed * sourceAlpha + 255) >> 8);
                        byte premultSourceGreen = (byte)((sourceGreen * sourceAlpha + 255) >> 8);
                        byte premultSourceBlue  = (byte)((sourceBlue * sourceAlpha + 255) >> 8);

                        byte resultRed;
                        byte resultGreen;
                        byte resultBlue;

                        // The destination stride is 3 and the source stride is 4, so the arrays
                        // advance at different rates: pixel 2 reads source bytes from offset 8 and
                        // destination bytes from offset 6.
                        byte destRed   = userDataCollection[urlDisposed + 3 * i];
                        byte destGreen = userDataCollection[urlDisposed + 3 * i + 1];
                        byte destBlue  = userDataCollection[urlDisposed + 3 * i + 2];

                        {
                            // An opaque destination needs no alpha scaling, so its channels are
                            // used as read.
                            byte premultDestRed   = destRed;
                            byte premultDestGreen = destGreen;
                            byte premultDestBlue  = destBlue;

                            byte backRed   = (byte)(255 - sourceAlpha);
                            byte backAlpha = (byte)(255 - destAlpha);

                            // With backAlpha 0 this becomes (ps * d + d * (255 - sa) + 255) >> 8,
                            // so source red 0 at alpha 128 over destination 200 gives (0 + 25400 +
                            // 255) >> 8 = 100.
                            resultRed   = (byte)((premultSourceRed   * premultDestRed   + premultSourceRed   * backAlpha + premultDestRed   * backRed + 255) >> 8);
                            resultGreen = (byte)((premultSourceGreen * premultDestGreen + premultSourceGreen * backAlpha + premultDestGreen * backRed + 255) >> 8);
                            resultBlue  = (byte)((premultSourceBlue  * premultDestBlue  + premultSourceBlue  * backAlpha + premultDestBlue  * backRed + 255) >> 8);
                        }

                        // Only the three colour bytes are written, since the pixel has no alpha
                        // byte.
                        userDataCollection[urlDisposed + 3 * i]     = resultRed;
                        userDataCollection[urlDisposed + 3 * i + 1] = resultGreen;
                        userDataCollection[urlDisposed + 3 * i + 2] = resultBlue;
                    }
                }
            }
        }

        /// <summary>
        /// Solid-colour version of the three-byte RGB blend: one packed ARGB int serves every
        /// pixel, and the mask byte for pixel i is parentWrapper[variableHeader + i].
        /// </summary>
        internal override void CheckStub(byte[] userDataCollection, int urlDisposed, int valuesAvailable, int captionSet, byte[] parentWrapper, int variableHeader)
        {
            // Same fixed opaque destination as the span overload, so the formula again loses its
            // backAlpha term.
            const byte destAlpha = 255;

            byte sourceRed   = (byte)((captionSet >> 16) & 0xFF);
            byte sourceGreen = (byte)((captionSet >>  8) & 0xFF);
            byte sourceBlue  = (byte)( captionSet        & 0xFF);

            for (int i = 0; i < valuesAvailable; i++)
            {
                if (parentWrapper[variableHeader + i] != 0)
                {
                    // Alpha is reread from the packed colour each pixel because the mask scaling
                    // replaces it.
                    byte sourceAlpha = (byte)((captionSet >> 24) & 0xFF);

                    if (parentWrapper[variableHeader + i] < 255)
                    {
                        sourceAlpha = (byte)((sourceAlpha * parentWrapper[variableHeader + i] + 255) >> 8);
                    }

                    if (sourceAlpha != 0)
                    {
                        byte premultSourceRed   = (byte)((sourceRed * sourceAlpha + 255) >> 8);
                        byte premultSourceGreen = (byte)((sourceGreen * sourceAlpha + 255) >> 8);
                        byte premultSourceBlue  = (byte)((sourceBlue * sourceAlpha + 255) >> 8);

                        byte resultRed;
                        byte resultGreen;
                        byte resultBlue;

                        // Destination pixel i starts at urlDisposed + 3 * i, counted in bytes.
                        byte destRed   = userDataCollection[urlDisposed + 3 * i];
                        byte destGreen = userDataCollection[urlDisposed + 3 * i + 1];
                        byte destBlue  = userDataCollection[urlDisposed + 3 * i + 2];

                        {
                            byte premultDestRed   = destRed;
                            byte premultDestGreen = destGreen;
                            byte premultDestBlue  = destBlue;

                            byte backRed   = (byte)(255 - sourceAlpha);
                            byte backAlpha = (byte)(255 - destAlpha);

                            resultRed   = (byte)((premultSourceRed   * premultDestRed   + premultSourceRed   * backAlpha + premultDestRed   * backRed + 255) >> 8);
                            resultGreen = (byte)((premultSourceGreen * premultDestGreen + premultSourceGreen * backAlpha + premultDestGreen * backRed + 255) >> 8);
                            resultBlue  = (byte)((premultSourceBlue  * premultDestBlue  + premultSourceBlue  * backAlpha + premultDestBlue  * backRed + 255) >> 8);
                        }

                        // Only red, green and blue are written, three bytes per pixel.
                        userDataCollection[urlDisposed + 3 * i]     = resultRed;
                        userDataCollection[urlDisposed + 3 * i + 1] = resultGreen;
                        userDataCollection[urlDisposed + 3 * i + 2] = resultBlue;
                    }
                }
            }
        }

        /// <summary>
        /// Blends two-byte gray-alpha source pixels into a one-byte gray destination that counts as
        /// opaque. It follows the three-byte RGB blend (same mask scaling, skip rules and reduced
        /// formula) on a single channel.
        /// </summary>
        internal override void UpdateGroup(byte[] userDataCollection, int urlDisposed, int valuesAvailable, byte[] captionSet, int parentWrapper, byte[] variableHeader, int outputDisposed)
        {
            const byte destAlpha = 255;

            for (int i = 0; i < valuesAvailable; i++)
            {
                if (variableHeader[outputDisposed + i] != 0)
                {
                    // Source pixel i starts at parentWrapper + 2 * i, gray first and alpha second,
                    // while the destination advances one byte per pixel.
                    byte sourceGray  = captionSet[parentWrapper + 2 * i];
                    byte sourceAlpha = captionSet[parentWrapper + 2 * i + 1];

                    if (variableHeader[outputDisposed + i] < 255)
                    {
                        sourceAlpha = (byte)((sourceAlpha * variableHeader[outputDisposed + i] + 255) >> 8);
                    }

                    if (sourceAlpha != 0)
                    {
                        byte premultSourceGray = (byte)((sourceGray * sourceAlpha + 255) >> 8);

                        byte resultGray;

                        // The destination gray byte is used as read because its alpha is fixed at
                        // 255.
                        byte destGray = userDataCollection[urlDisposed + i];

                        {
                            byte premultDestGray  = destGray;

                            byte backGray  = (byte)(255 - sourceAlpha);
                            byte backAlpha = (byte)(255 - destAlpha);

                            // Source gray 255 at alpha 255 leaves the destination as it is: (255 *
                            // 100 + 0 + 0 + 255) >> 8 = 100 for a destination of 100.
                            resultGray = (byte)((premultSourceGray * premultDestGray + premultSourceGray * backAlpha + premultDestGray * backGray + 255) >> 8);
                        }

                        // A single gray byte is written, and no alpha is stored.
                        userDataCollection[urlDisposed + i] = resultGray;
                    }
                }
            }
        }

        /// <summary>
        /// Solid gray version: captionSet holds gray in bits 0 to 7 and alpha in bits 8 to 15, and
        /// higher bits are ignored.
        /// </summary>
        internal override void UpdateGroup(byte[] userDataCollection, int urlDisposed, int valuesAvailable, int captionSet, byte[] parentWrapper, int variableHeader)
        {
            const byte destAlpha = 255;

            // Gray is taken once, since it is the same for every pixel.
            byte sourceGray = (byte)(captionSet & 0xFF);

            for (int i = 0; i < valuesAvailable; i++)
            {
                if (parentWrapper[variableHeader + i] != 0)
                {
                    // Alpha is reread from bits 8 to 15 for each pixel because the mask scaling
                    // overwrites it.
                    byte sourceAlpha = (byte)((captionSet >> 8) & 0xFF);

                    if (parentWrapper[variableHeader + i] < 255)
                    {
                        sourceAlpha = (byte)((sourceAlpha * parentWrapper[variableHeader + i] + 255) >> 8);
                    }

                    if (sourceAlpha != 0)
                    {
                        byte premultSourceGray = (byte)((sourceGray * sourceAlpha + 255) >> 8);

                        byte resultGray;

                        // Destination pixel i is the byte at urlDisposed + i.
                        byte destGray = userDataCollection[urlDisposed + i];

                        {
                            byte premultDestGray  = destGray;

                            byte backGray  = (byte)(255 - sourceAlpha);
                            byte backAlpha = (byte)(255 - destAlpha);

                            // Same reduced formula as the span overload, with backAlpha 0.
                            resultGray = (byte)((premultSourceGray * premultDestGray + premultSourceGray * backAlpha + premultDestGray * backGray + 255) >> 8);
                        }

                        userDataCollection[urlDisposed + i] = resultGray;
                    }
                }
            }
        }

        /// <summary>
        /// Blends two-byte gray-alpha source pixels into a two-byte gray-alpha destination and
        /// updates destination alpha. It follows the RGBA byte blend with one colour channel.
        /// </summary>
        internal override void JoinSymbol(byte[] userDataCollection, int urlDisposed, int valuesAvailable, byte[] captionSet, int parentWrapper, byte[] variableHeader, int outputDisposed)
        {
            for (int i = 0; i < valuesAvailable; i++)
            {
                if (variableHeader[outputDisposed + i] != 0)
                {
                    // Pixel i starts at parentWrapper + 2 * i in the source, and the destination
                    // uses the same two-byte stride.
                    byte sourceGray  = captionSet[parentWrapper + 2 * i];
                    byte sourceAlpha = captionSet[parentWrapper + 2 * i + 1];

                    if (variableHeader[outputDisposed + i] < 255)
                    {
                        sourceAlpha = (byte)((sourceAlpha * variableHeader[outputDisposed + i] + 255) >> 8);
                    }

                    if (sourceAlpha != 0)
                    {
                        byte premultSourceGray = (byte)((sourceGray * sourceAlpha + 255) >> 8);

                        byte resultGray;
                        byte resultAlpha;

                        // Destination gray and alpha are read only after the source has passed
                        // both skip checks.
                        byte destGray  = userDataCollection[urlDisposed + 2 * i];
                        byte destAlpha = userDataCollection[urlDisposed + 2 * i + 1];

                        if (destAlpha != 0)
                        {
                            // Destination gray is scaled by destination alpha, and an empty
                            // destination takes the source as it is.
                            byte premultDestGray  = (byte)((destGray * destAlpha + 255) >> 8);

                            // These weights play the same roles as backRed and backAlpha in the
                            // colour blends, for the single gray channel.
                            byte backGray  = (byte)(255 - sourceAlpha);
                            byte backAlpha = (byte)(255 - destAlpha);

                            resultGray = (byte)((premultSourceGray * premultDestGray + premultSourceGray * backAlpha + premultDestGray * backGray + 255) >> 8);
                            // Alpha combines as sa + da - sa * da / 255, so 255 with any nonzero
                            // destination alpha stays 255.
                            resultAlpha = (byte)((sourceAlpha + destAlpha) - ((sourceAlpha * destAlpha + 255) >> 8));
                        }
                        else
                        {
                            resultGray  = sourceGray;
                            resultAlpha = sourceAlpha;
                        }

                        // Both gray and alpha bytes are written back for each blended pixel.
                        userDataCollection[urlDisposed + 2 * i]     = resultGray;
                        userDataCollection[urlDisposed + 2 * i + 1] = resultAlpha;
                    }
                }
            }
        }

        /// <summary>
        /// Solid gray-alpha version: captionSet packs gray in bits 0 to 7 and alpha in bits 8 to
        /// 15, and the destination is two bytes per pixel.
        /// </summary>
        internal override void JoinSymbol(byte[] userDataCollection, int urlDisposed, int valuesAvailable, int captionSet, byte[] parentWrapper, int variableHeader)
        {
            // Gray is unpacked once, because it does not change across pixels.
            byte sourceGray = (byte)(captionSet & 0xFF);

            for (int i = 0; i < valuesAvailable; i++)
            {
                if (parentWrapper[variableHeader + i] != 0)
                {
                    // Alpha is reread per pixel because the mask scaling below replaces it.
                    byte sourceAlpha = (byte)((captionSet >> 8) & 0xFF);

                    if (parentWrapper[variableHeader + i] < 255)
                    {
                        sourceAlpha = (byte)((sourceAlpha * parentWrapper[variableHeader + i] + 255) >> 8);
                    }

                    if (sourceAlpha != 0)
                    {
                        byte premultSourceGray = (byte)((sourceGray * sourceAlpha + 255) >> 8);

                        byte resultGray;
                        byte resultAlpha;

                        byte destGray  = userDataCollection[urlDisposed + 2 * i];
                        // Destination gray is at urlDisposed + 2 * i and its alpha is the next
                        // byte.
                        byte destAlpha = userDataCollection[urlDisposed + 2 * i + 1];

                        if (destAlpha != 0)
                        {
                            byte premultDestGray  = (byte)((destGray * destAlpha + 255) >> 8);

                            byte backGray  = (byte)(255 - sourceAlpha);
                            byte backAlpha = (byte)(255 - destAlpha);

                            // Same rounded three-term formula as the span overload, including the
                            // backAlpha term because this destination has its own alpha.
                            resultGray = (byte)((premultSourceGray * premultDestGray + premultSourceGray * backAlpha + premultDestGray * backGray + 255) >> 8);
                            // Result alpha uses the same union rule, so 128 with 128 yields 192.
                            resultAlpha = (byte)((sourceAlpha + destAlpha) - ((sourceAlpha * destAlpha + 255) >> 8));
                        }
                        else
                        {
                            resultGray  = sourceGray;
                            resultAlpha = sourceAlpha;
                        }

                        // Gray and alpha are stored back in their two-byte slot, the same order
                        // they were read in.
                        userDataCollection[urlDisposed + 2 * i]     = resultGray;
                        userDataCollection[urlDisposed + 2 * i + 1] = resultAlpha;
                    }
                }
            }
        }
    }
}
