/*
 * Composites source pixels onto a destination buffer in place using the exclusion blend, gated and
 * scaled by a per-pixel 8-bit coverage mask. The four UpdateFile overrides differ only in data
 * layout: the destination is either packed 32-bit ints or 4-byte RGBA runs, and the source is
 * either an array walked alongside it or one packed colour reused for every pixel. Each loop reads
 * coverage, scales the source channels by it, skips pixels whose coverage or scaled alpha is zero,
 * and writes back an exclusion colour with source-over alpha. The class declares no fields, so
 * each call depends only on its arguments.
 */
using CoreText;
using CoreGraphics;

namespace MivaFen.Render.Xamarin.iOS
{
    internal class DatabaseScope : GroupQueue
    {
        public DatabaseScope() : base()
        {
        }

        /// <summary>
        /// Packed source onto a packed destination: uriCollection from containerCache, nextVersion
        /// from addressMap and the coverage bytes in filterID from childSession are all walked with
        /// the same index for filterInitialized pixels. Each array needs that many entries past its
        /// offset or indexing throws IndexOutOfRangeException, and a count of zero or less leaves
        /// the destination unchanged.
        /// </summary>
        internal override void UpdateFile(int[] uriCollection, int containerCache, int
        filterInitialized, int[] nextVersion, int addressMap, byte[] filterID, int childSession)
        {
            {
                byte destAlpha;
                byte destRed;
                byte destGreen;
                byte destBlue;
                byte srcAlpha;
                byte srcRed;
                byte srcGreen;
                byte srcBlue;
                int index = 0;
                for (; index < filterInitialized; index++)
                {
                    // Zero coverage leaves this destination pixel exactly as it was, without
                    // reading the source.
                    if (filterID[childSession + index] != 0)
                    {
                        // The packed layout is alpha in bits 24-31, then red, green and blue. When
                        // alpha is 128 or more the int is negative, and the mask discards the sign
                        // bits that the arithmetic shift carries down.
                        srcAlpha = (byte)((nextVersion[addressMap + index] >> 24) & 255);
                        srcRed = (byte)((nextVersion[addressMap + index] >> 16) & 255);
                        srcGreen = (byte)((nextVersion[addressMap + index] >> 8) & 255);
                        srcBlue = (byte)(nextVersion[addressMap + index] & 255);
                        // Full coverage skips scaling. Otherwise (x*c + 255) >> 8 approximates
                        // x*c/255: x=255, c=128 gives (32640+255) >> 8 = 128. Any nonzero x with
                        // nonzero c yields at least 1, so this scaling never turns a visible alpha
                        // into zero.
                        if (filterID[childSession + index] < 255)
                        {
                            srcRed = (byte)(((srcRed * filterID[childSession + index]) + 255) >> 8);
                            srcGreen = (byte)(((srcGreen * filterID[childSession + index]) + 255) >> 8);
                            srcBlue = (byte)(((srcBlue * filterID[childSession + index]) + 255) >> 8);
                            srcAlpha = (byte)(((srcAlpha * filterID[childSession + index]) + 255) >> 8);
                        }

                        // Hence the only source skipped here is one whose own alpha is zero, and
                        // its destination pixel is left untouched.
                        if (srcAlpha != 0)
                        {
                            destAlpha = (byte)((uriCollection[containerCache + index] >> 24) & 255);
                            destRed = (byte)((uriCollection[containerCache + index] >> 16) & 255);
                            destGreen = (byte)((uriCollection[containerCache + index] >> 8) & 255);
                            destBlue = (byte)(uriCollection[containerCache + index] & 255);
                            byte invDestAlpha = (byte)(255 - destAlpha);
                            byte invSrcAlpha = (byte)(255 - srcAlpha);
                            // In these colour lines the alpha terms cancel, since S*Da +
                            // S*(255-Da) = 255*S, leaving 255*S + 255*D - 2*S*D, which stays
                            // within 0..65025, so the byte cast never wraps. With S=255 and D=100:
                            // 65025 + 25500 - 51000 + 255 = 39780, and >> 8 gives 155, close to
                            // 255-100. With S=0 and D=100: 25755 >> 8 = 100, unchanged.
                            destRed = (byte)(((((srcRed * destAlpha) + (destRed * srcAlpha)) - (2 * srcRed * destRed) + (srcRed * invDestAlpha)) + (destRed * invSrcAlpha) + 255) >> 8);
                            destGreen = (byte)(((((srcGreen * destAlpha) + (destGreen * srcAlpha)) - (2 * srcGreen * destGreen) + (srcGreen * invDestAlpha)) + (destGreen * invSrcAlpha) + 255) >> 8);
                            destBlue = (byte)(((((srcBlue * destAlpha) + (destBlue * srcAlpha)) - (2 * srcBlue * destBlue) + (srcBlue * invDestAlpha)) + (destBlue * invSrcAlpha) + 255) >> 8);
                            // Source-over alpha Sa + Da - Sa*Da/255: Sa=Da=128 gives 128 + 128 -
                            // ((16384+255) >> 8) = 192, and two opaque alphas stay 255.
                            destAlpha = (byte)(srcAlpha + destAlpha - (((srcAlpha * destAlpha) + 255) >> 8));
                            // Repacks in the same bit layout it was read from. An alpha of 128 or
                            // more makes the sum negative, which the masks on the next read
                            // handle.
                            uriCollection[containerCache + index] = (destAlpha << 24) + (destRed << 16) + (destGreen << 8) + destBlue;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// One packed colour for every pixel. Here nextVersion is the colour, addressMap is the
        /// coverage array and filterID is its start offset, so the parameter roles differ from the
        /// array overload above. The destination walk and the blend are the same.
        /// </summary>
        internal override void UpdateFile(int[] uriCollection, int containerCache, int
        filterInitialized, int nextVersion, byte[] addressMap, int filterID)
        {
            {
                byte destAlpha;
                byte destRed;
                byte destGreen;
                byte destBlue;
                byte srcAlpha;
                byte srcRed;
                byte srcGreen;
                byte srcBlue;
                int index = 0;
                for (; index < filterInitialized; index++)
                {
                    if (addressMap[filterID + index] != 0)
                    {
                        // The colour is unpacked again for every pixel because the coverage
                        // scaling below overwrites these locals. Moving it out of the loop would
                        // carry one pixel's scaled values into the next.
                        srcAlpha = (byte)((nextVersion >> 24) & 255);
                        srcRed = (byte)((nextVersion >> 16) & 255);
                        srcGreen = (byte)((nextVersion >> 8) & 255);
                        srcBlue = (byte)(nextVersion & 255);
                        if (addressMap[filterID + index] < 255)
                        {
                            srcRed = (byte)(((srcRed * addressMap[filterID + index]) + 255) >> 8);
                            srcGreen = (byte)(((srcGreen * addressMap[filterID + index]) + 255) >> 8);
                            srcBlue = (byte)(((srcBlue * addressMap[filterID + index]) + 255) >> 8);
                            srcAlpha = (byte)(((srcAlpha * addressMap[filterID + index]) + 255) >> 8);
                        }

                        if (srcAlpha != 0)
                        {
                            destAlpha = (byte)((uriCollection[containerCache + index] >> 24) & 255);
                            destRed = (byte)((uriCollection[containerCache + index] >> 16) & 255);
                            destGreen = (byte)((uriCollection[containerCache + index] >> 8) & 255);
                            destBlue = (byte)(uriCollection[containerCache + index] & 255);
                            byte invDestAlpha = (byte)(255 - destAlpha);
                            byte invSrcAlpha = (byte)(255 - srcAlpha);
                            destRed = (byte)(((((srcRed * destAlpha) + (destRed * srcAlpha)) - (2 * srcRed * destRed) + (srcRed * invDestAlpha)) + (destRed * invSrcAlpha) + 255) >> 8);
                            destGreen = (byte)(((((srcGreen * destAlpha) + (destGreen * srcAlpha)) - (2 * srcGreen * destGreen) + (srcGreen * invDestAlpha)) + (destGreen * invSrcAlpha) + 255) >> 8);
                            destBlue = (byte)(((((srcBlue * destAlpha) + (destBlue * srcAlpha)) - (2 * srcBlue * destBlue) + (srcBlue * invDestAlpha)) + (destBlue * invSrcAlpha) + 255) >> 8);
                            destAlpha = (byte)(srcAlpha + destAlpha - (((srcAlpha * destAlpha) + 255) >> 8));
                            uriCollection[containerCache + index] = (destAlpha << 24) + (destRed << 16) + (destGreen << 8) + destBlue;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// RGBA byte version. Each pixel is four bytes, so containerCache and addressMap are byte
        /// offsets and a pixel steps by 4, while the coverage in filterID stays one byte per pixel
        /// from childSession. uriCollection needs containerCache + 4*filterInitialized bytes, and
        /// nextVersion needs addressMap + 4*filterInitialized.
        /// </summary>
        internal override void UpdateFile(byte[] uriCollection, int containerCache, int
        filterInitialized, byte[] nextVersion, int addressMap, byte[] filterID, int childSession)
        {
            {
                byte destAlpha;
                byte destRed;
                byte destGreen;
                byte destBlue;
                byte srcAlpha;
                byte srcRed;
                byte srcGreen;
                byte srcBlue;
                int index = 0;
                for (; index < filterInitialized; index++)
                {
                    if (filterID[childSession + index] != 0)
                    {
                        // Bytes are in red, green, blue, alpha order, unlike the packed form,
                        // where alpha is the top byte.
                        srcRed = nextVersion[addressMap + (4 * index)];
                        srcGreen = nextVersion[addressMap + (4 * index) + 1];
                        srcBlue = nextVersion[addressMap + (4 * index) + 2];
                        srcAlpha = nextVersion[addressMap + (4 * index) + 3];
                        if (filterID[childSession + index] < 255)
                        {
                            srcRed = (byte)(((srcRed * filterID[childSession + index]) + 255) >> 8);
                            srcGreen = (byte)(((srcGreen * filterID[childSession + index]) + 255) >> 8);
                            srcBlue = (byte)(((srcBlue * filterID[childSession + index]) + 255) >> 8);
                            srcAlpha = (byte)(((srcAlpha * filterID[childSession + index]) + 255) >> 8);
                        }

                        if (srcAlpha != 0)
                        {
                            destRed = uriCollection[containerCache + (4 * index)];
                            destGreen = uriCollection[containerCache + (4 * index) + 1];
                            destBlue = uriCollection[containerCache + (4 * index) + 2];
                            destAlpha = uriCollection[containerCache + (4 * index) + 3];
                            byte invDestAlpha = (byte)(255 - destAlpha);
                            byte invSrcAlpha = (byte)(255 - srcAlpha);
                            destRed = (byte)(((((srcRed * destAlpha) + (destRed * srcAlpha)) - (2 * srcRed * destRed) + (srcRed * invDestAlpha)) + (destRed * invSrcAlpha) + 255) >> 8);
                            destGreen = (byte)(((((srcGreen * destAlpha) + (destGreen * srcAlpha)) - (2 * srcGreen * destGreen) + (srcGreen * invDestAlpha)) + (destGreen * invSrcAlpha) + 255) >> 8);
                            destBlue = (byte)(((((srcBlue * destAlpha) + (destBlue * srcAlpha)) - (2 * srcBlue * destBlue) + (srcBlue * invDestAlpha)) + (destBlue * invSrcAlpha) + 255) >> 8);
                            destAlpha = (byte)(srcAlpha + destAlpha - (((srcAlpha * destAlpha) + 255) >> 8));
                            // The four bytes are stored back in the order they were read. Skipped
                            // pixels keep their old bytes.
                            uriCollection[containerCache + (4 * index)] = destRed;
                            uriCollection[containerCache + (4 * index) + 1] = destGreen;
                            uriCollection[containerCache + (4 * index) + 2] = destBlue;
                            uriCollection[containerCache + (4 * index) + 3] = destAlpha;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Byte RGBA destination with one packed colour. The colour is read in packed alpha-high
        /// order but written into red, green, blue, alpha bytes, with coverage taken from
        /// addressMap at offset filterID.
        /// </summary>
        internal override void UpdateFile(byte[] uriCollection, int containerCache, int
        filterInitialized, int nextVersion, byte[] addressMap, int filterID)
        {
            {
                byte destAlpha;
                byte destRed;
                byte destGreen;
                byte destBlue;
                byte srcAlpha;
                byte srcRed;
                byte srcGreen;
                byte srcBlue;
                int index = 0;
                for (; index < filterInitialized; index++)
                {
                    if (addressMap[filterID + index] != 0)
                    {
                        // Re-unpacked for each pixel because the scaling below overwrites these
                        // locals.
                        srcAlpha = (byte)((nextVersion >> 24) & 255);
                        srcRed = (byte)((nextVersion >> 16) & 255);
                        srcGreen = (byte)((nextVersion >> 8) & 255);
                        srcBlue = (byte)(nextVersion & 255);
                        if (addressMap[filterID + index] < 255)
                        {
                            srcRed = (byte)(((srcRed * addressMap[filterID + index]) + 255) >> 8);
                            srcGreen = (byte)(((srcGreen * addressMap[filterID + index]) + 255) >> 8);
                            srcBlue = (byte)(((srcBlue * addressMap[filterID + index]) + 255) >> 8);
                            srcAlpha = (byte)(((srcAlpha * addressMap[filterID + index]) + 255) >> 8);
                        }

                        if (srcAlpha != 0)
                        {
                            destRed = uriCollection[containerCache + (4 * index)];
                            destGreen = uriCollection[containerCache + (4 * index) + 1];
                            destBlue = uriCollection[containerCache + (4 * index) + 2];
                            destAlpha = uriCollection[containerCache + (4 * index) + 3];
                            byte invDestAlpha = (byte)(255 - destAlpha);
                            byte invSrcAlpha = (byte)(255 - srcAlpha);
                            destRed = (byte)(((((srcRed * destAlpha) + (destRed * srcAlpha)) - (2 * srcRed * destRed) + (srcRed * invDestAlpha)) + (destRed * invSrcAlpha) + 255) >> 8);
                            destGreen = (byte)(((((srcGreen * destAlpha) + (destGreen * srcAlpha)) - (2 * srcGreen * destGreen) + (srcGreen * invDestAlpha)) + (destGreen * invSrcAlpha) + 255) >> 8);
                            destBlue = (byte)(((((srcBlue * destAlpha) + (destBlue * srcAlpha)) - (2 * srcBlue * destBlue) + (srcBlue * invDestAlpha)) + (destBlue * invSrcAlpha) + 255) >> 8);
                            destAlpha = (byte)(srcAlpha + destAlpha - (((srcAlpha * destAlpha) + 255) >> 8));
                            uriCollection[containerCache + (4 * index)] = destRed;
                            uriCollection[containerCache + (4 * index) + 1] = destGreen;
                            uriCollection[containerCache + (4 * index) + 2] = destBlue;
                            uriCollection[containerCache + (4 * index) + 3] = destAlpha;
                        }
                    }
                }
            }
        }
    }
}
