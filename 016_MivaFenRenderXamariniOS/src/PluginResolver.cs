/*
 * Composites sources onto destinations in place with the hard-light blend, under an 8-bit coverage
 * mask. UpdateFile handles packed 32-bit and 4-byte RGBA destinations, DeployResource handles
 * 3-byte RGB and CheckConnection handles 1-byte gray. Each has one form that walks a source array
 * beside the destination and one that reuses a single packed colour. The RGB and gray forms treat
 * the destination as opaque, fixing its alpha at 255 and never storing alpha. For every channel
 * the blend picks a multiply-like or a screen-like formula by comparing twice the scaled source
 * channel with the scaled source alpha, and calls keep no state between them.
 */
using CoreText;
using CoreGraphics;

namespace MivaFen.Render.Xamarin.iOS
{
    /// <summary>
    /// Hard-light blend for packed, RGBA, RGB and gray destinations. As in the exclusion routines,
    /// coverage scales the source alpha and colour channels together.
    /// </summary>
    internal class PluginResolver : GroupQueue
    {
        public PluginResolver() : base()
        {
        }

        /// <summary>
        /// Walks filterInitialized pixels: destination ints in uriCollection from containerCache,
        /// source ints in nextVersion from addressMap and coverage bytes in filterID from
        /// childSession, all with the same index. Each array needs that many entries past its
        /// offset or indexing throws IndexOutOfRangeException, and a count of zero or less changes
        /// nothing.
        /// </summary>
        internal override void UpdateFile(int[] uriCollection, int containerCache, int filterInitialized,
        int[] nextVersion, int addressMap, byte[] filterID, int childSession)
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
                    // Zero coverage leaves the destination pixel untouched.
                    if (filterID[childSession + index] != 0)
                    {
                        // The packed layout puts alpha in bits 24-31 and blue in bits 0-7. The
                        // mask removes the sign extension that an alpha of 128 or more causes.
                        srcAlpha = (byte)((nextVersion[addressMap + index] >> 24) & 255);
                        srcRed = (byte)((nextVersion[addressMap + index] >> 16) & 255);
                        srcGreen = (byte)((nextVersion[addressMap + index] >> 8) & 255);
                        srcBlue = (byte)(nextVersion[addressMap + index] & 255);
                        // Coverage reduces alpha, red, green and blue alike, so the branch test
                        // 2*s < Sa compares colour and alpha on the same scale.
                        if (filterID[childSession + index] < 255)
                        {
                            // (x*c + 255) >> 8 approximates x*c/255 and yields at least 1 for any
                            // nonzero x and c. For example, x=200 and c=128 give (25600+255) >> 8
                            // = 100.
                            srcAlpha = (byte)(((srcAlpha * filterID[childSession + index]) + 255) >> 8);
                            srcRed = (byte)(((srcRed * filterID[childSession + index]) + 255) >> 8);
                            srcGreen = (byte)(((srcGreen * filterID[childSession + index]) + 255) >> 8);
                            srcBlue = (byte)(((srcBlue * filterID[childSession + index]) + 255) >> 8);
                        }

                        // So the only source skipped after scaling is one whose own alpha was
                        // zero.
                        if (srcAlpha != 0)
                        {
                            destAlpha = (byte)((uriCollection[containerCache + index] >> 24) & 255);
                            destRed = (byte)((uriCollection[containerCache + index] >> 16) & 255);
                            destGreen = (byte)((uriCollection[containerCache + index] >> 8) & 255);
                            destBlue = (byte)(uriCollection[containerCache + index] & 255);
                            // The inverse alphas weight the part of each layer that the other does
                            // not cover. With an opaque destination, invDestAlpha is 0 and the
                            // source-only term drops out.
                            byte invDestAlpha = (byte)(255 - destAlpha);
                            byte invSrcAlpha = (byte)(255 - srcAlpha);
                            // Shared by the screen-like branch of all three channels, so it is
                            // computed once per pixel.
                            int alphaProduct = srcAlpha * destAlpha;
                            // When 2*S < Sa the channel uses 2*S*D, like multiply; otherwise it
                            // uses Sa*Da - 2*(Da-D)*(Sa-S), like screen, each plus the uncovered
                            // terms. For opaque pixels with S=50 and D=100: 10000 >> 8 = 39, near
                            // 2*50*100/255. With S=200 and D=100: 65025 - 2*155*55 = 47975, plus
                            // 255, and >> 8 gives 188, near 255 - 2*155*55/255.
                            destRed = (byte)((2 * srcRed < srcAlpha ? 2 * srcRed * destRed + srcRed * invDestAlpha + destRed * invSrcAlpha : alphaProduct - 2 * (destAlpha - destRed) * (srcAlpha - srcRed) + srcRed * invDestAlpha + destRed * invSrcAlpha + 255) >> 8);
                            destGreen = (byte)((2 * srcGreen < srcAlpha ? 2 * srcGreen * destGreen + srcGreen * invDestAlpha + destGreen * invSrcAlpha : alphaProduct - 2 * (destAlpha - destGreen) * (srcAlpha - srcGreen) + srcGreen * invDestAlpha + destGreen * invSrcAlpha + 255) >> 8);
                            destBlue = (byte)((2 * srcBlue < srcAlpha ? 2 * srcBlue * destBlue + srcBlue * invDestAlpha + destBlue * invSrcAlpha : alphaProduct - 2 * (destAlpha - destBlue) * (srcAlpha - srcBlue) + srcBlue * invDestAlpha + destBlue * invSrcAlpha + 255) >> 8);
                            // Alpha is updated only after the three colour lines, because they
                            // still read the old destination alpha through destAlpha, invDestAlpha
                            // and alphaProduct.
                            destAlpha = (byte)(srcAlpha + destAlpha - (((srcAlpha * destAlpha) + 255) >> 8));
                            // Repacks in the bit layout it was read from. An alpha of 128 or more
                            // gives a negative int.
                            uriCollection[containerCache + index] = (destAlpha << 24) + (destRed << 16) + (destGreen << 8) + destBlue;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Hard light with a single packed source colour. Coverage scales its alpha and colour for
        /// each pixel.
        /// </summary>
        internal override void UpdateFile(int[] uriCollection, int containerCache, int filterInitialized,
        int nextVersion, byte[] addressMap, int filterID)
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
                        // Unpacked again for each pixel because the coverage scaling below
                        // overwrites these locals.
                        srcAlpha = (byte)((nextVersion >> 24) & 255);
                        srcRed = (byte)((nextVersion >> 16) & 255);
                        srcGreen = (byte)((nextVersion >> 8) & 255);
                        srcBlue = (byte)(nextVersion & 255);
                        if (addressMap[filterID + index] < 255)
                        {
                            srcAlpha = (byte)(((srcAlpha * addressMap[filterID + index]) + 255) >> 8);
                            srcRed = (byte)(((srcRed * addressMap[filterID + index]) + 255) >> 8);
                            srcGreen = (byte)(((srcGreen * addressMap[filterID + index]) + 255) >> 8);
                            srcBlue = (byte)(((srcBlue * addressMap[filterID + index]) + 255) >> 8);
                        }

                        if (srcAlpha != 0)
                        {
                            destAlpha = (byte)((uriCollection[containerCache + index] >> 24) & 255);
                            destRed = (byte)((uriCollection[containerCache + index] >> 16) & 255);
                            destGreen = (byte)((uriCollection[containerCache + index] >> 8) & 255);
                            destBlue = (byte)(uriCollection[containerCache + index] & 255);
                            byte invDestAlpha = (byte)(255 - destAlpha);
                            byte invSrcAlpha = (byte)(255 - srcAlpha);
                            // Example: a colour with alpha 255 and red 200 under coverage 128
                            // scales to Sa=128 and S=100. The test 2*100 < 128 fails, so red takes
                            // the screen-like branch. Over an opaque red of 100: 32640 - 2*155*28
                            // = 23960, plus 100*127 = 36660, plus 255, and >> 8 gives 144.
                            int alphaProduct = srcAlpha * destAlpha;
                            destRed = (byte)((2 * srcRed < srcAlpha ? 2 * srcRed * destRed + srcRed * invDestAlpha + destRed * invSrcAlpha : alphaProduct - 2 * (destAlpha - destRed) * (srcAlpha - srcRed) + srcRed * invDestAlpha + destRed * invSrcAlpha + 255) >> 8);
                            destGreen = (byte)((2 * srcGreen < srcAlpha ? 2 * srcGreen * destGreen + srcGreen * invDestAlpha + destGreen * invSrcAlpha : alphaProduct - 2 * (destAlpha - destGreen) * (srcAlpha - srcGreen) + srcGreen * invDestAlpha + destGreen * invSrcAlpha + 255) >> 8);
                            destBlue = (byte)((2 * srcBlue < srcAlpha ? 2 * srcBlue * destBlue + srcBlue * invDestAlpha + destBlue * invSrcAlpha : alphaProduct - 2 * (destAlpha - destBlue) * (srcAlpha - srcBlue) + srcBlue * invDestAlpha + destBlue * invSrcAlpha + 255) >> 8);
                            destAlpha = (byte)(srcAlpha + destAlpha - (((srcAlpha * destAlpha) + 255) >> 8));
                            uriCollection[containerCache + index] = (destAlpha << 24) + (destRed << 16) + (destGreen << 8) + destBlue;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// RGBA byte layout. There are four bytes per pixel, so containerCache and addressMap are
        /// byte offsets stepping 4 per pixel, while the coverage in filterID is one byte per pixel
        /// from childSession.
        /// </summary>
        internal override void UpdateFile(byte[] uriCollection, int containerCache, int filterInitialized,
        byte[] nextVersion, int addressMap, byte[] filterID, int childSession)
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
                        // Byte order is red, green, blue, alpha, unlike the packed form.
                        srcRed = nextVersion[addressMap + (4 * index)];
                        srcGreen = nextVersion[addressMap + (4 * index) + 1];
                        srcBlue = nextVersion[addressMap + (4 * index) + 2];
                        srcAlpha = nextVersion[addressMap + (4 * index) + 3];
                        if (filterID[childSession + index] < 255)
                        {
                            srcAlpha = (byte)(((srcAlpha * filterID[childSession + index]) + 255) >> 8);
                            srcRed = (byte)(((srcRed * filterID[childSession + index]) + 255) >> 8);
                            srcGreen = (byte)(((srcGreen * filterID[childSession + index]) + 255) >> 8);
                            srcBlue = (byte)(((srcBlue * filterID[childSession + index]) + 255) >> 8);
                        }

                        if (srcAlpha != 0)
                        {
                            destRed = uriCollection[containerCache + (4 * index)];
                            destGreen = uriCollection[containerCache + (4 * index) + 1];
                            destBlue = uriCollection[containerCache + (4 * index) + 2];
                            destAlpha = uriCollection[containerCache + (4 * index) + 3];
                            byte invDestAlpha = (byte)(255 - destAlpha);
                            byte invSrcAlpha = (byte)(255 - srcAlpha);
                            int alphaProduct = srcAlpha * destAlpha;
                            destRed = (byte)((2 * srcRed < srcAlpha ? 2 * srcRed * destRed + srcRed * invDestAlpha + destRed * invSrcAlpha : alphaProduct - 2 * (destAlpha - destRed) * (srcAlpha - srcRed) + srcRed * invDestAlpha + destRed * invSrcAlpha + 255) >> 8);
                            destGreen = (byte)((2 * srcGreen < srcAlpha ? 2 * srcGreen * destGreen + srcGreen * invDestAlpha + destGreen * invSrcAlpha : alphaProduct - 2 * (destAlpha - destGreen) * (srcAlpha - srcGreen) + srcGreen * invDestAlpha + destGreen * invSrcAlpha + 255) >> 8);
                            destBlue = (byte)((2 * srcBlue < srcAlpha ? 2 * srcBlue * destBlue + srcBlue * invDestAlpha + destBlue * invSrcAlpha : alphaProduct - 2 * (destAlpha - destBlue) * (srcAlpha - srcBlue) + srcBlue * invDestAlpha + destBlue * invSrcAlpha + 255) >> 8);
                            destAlpha = (byte)(srcAlpha + destAlpha - (((srcAlpha * destAlpha) + 255) >> 8));
                            // Written back in the order they were read. Pixels skipped above keep
                            // their old bytes.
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
        /// RGBA byte destination with one packed colour, read in alpha-high order. Coverage comes
        /// from addressMap starting at filterID.
        /// </summary>
        internal override void UpdateFile(byte[] uriCollection, int containerCache, int filterInitialized, int
        nextVersion, byte[] addressMap, int filterID)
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
                            srcAlpha = (byte)(((srcAlpha * addressMap[filterID + index]) + 255) >> 8);
                            srcRed = (byte)(((srcRed * addressMap[filterID + index]) + 255) >> 8);
                            srcGreen = (byte)(((srcGreen * addressMap[filterID + index]) + 255) >> 8);
                            srcBlue = (byte)(((srcBlue * addressMap[filterID + index]) + 255) >> 8);
                        }

                        if (srcAlpha != 0)
                        {
                            destRed = uriCollection[containerCache + (4 * index)];
                            destGreen = uriCollection[containerCache + (4 * index) + 1];
                            destBlue = uriCollection[containerCache + (4 * index) + 2];
                            destAlpha = uriCollection[containerCache + (4 * index) + 3];
                            byte invDestAlpha = (byte)(255 - destAlpha);
                            byte invSrcAlpha = (byte)(255 - srcAlpha);
                            int alphaProduct = srcAlpha * destAlpha;
                            destRed = (byte)((2 * srcRed < srcAlpha ? 2 * srcRed * destRed + srcRed * invDestAlpha + destRed * invSrcAlpha : alphaProduct - 2 * (destAlpha - destRed) * (srcAlpha - srcRed) + srcRed * invDestAlpha + destRed * invSrcAlpha + 255) >> 8);
                            destGreen = (byte)((2 * srcGreen < srcAlpha ? 2 * srcGreen * destGreen + srcGreen * invDestAlpha + destGreen * invSrcAlpha : alphaProduct - 2 * (destAlpha - destGreen) * (srcAlpha - srcGreen) + srcGreen * invDestAlpha + destGreen * invSrcAlpha + 255) >> 8);
                            destBlue = (byte)((2 * srcBlue < srcAlpha ? 2 * srcBlue * destBlue + srcBlue * invDestAlpha + destBlue * invSrcAlpha : alphaProduct - 2 * (destAlpha - destBlue) * (srcAlpha - srcBlue) + srcBlue * invDestAlpha + destBlue * invSrcAlpha + 255) >> 8);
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

        /// <summary>
        /// RGB destination of three bytes per pixel (stride 3 from containerCache), with an RGBA
        /// source of four bytes per pixel (stride 4 from addressMap) and one coverage byte per
        /// pixel. The destination has no alpha, so it is treated as opaque and only its colour
        /// bytes change.
        /// </summary>
        internal override void DeployResource(byte[] uriCollection, int
        containerCache, int filterInitialized, byte[] nextVersion, int addressMap, byte[] filterID, int childSession)
        {
            // Held at 255 for every pixel, so invDestAlpha is 0 and alphaProduct is 255*Sa.
            // Nothing in the loop changes it.
            byte destAlpha = 255;
            {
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
                        srcRed = nextVersion[addressMap + (4 * index)];
                        srcGreen = nextVersion[addressMap + (4 * index) + 1];
                        srcBlue = nextVersion[addressMap + (4 * index) + 2];
                        srcAlpha = nextVersion[addressMap + (4 * index) + 3];
                        if (filterID[childSession + index] < 255)
                        {
                            srcAlpha = (byte)(((srcAlpha * filterID[childSession + index]) + 255) >> 8);
                            srcRed = (byte)(((srcRed * filterID[childSession + index]) + 255) >> 8);
                            srcGreen = (byte)(((srcGreen * filterID[childSession + index]) + 255) >> 8);
                            srcBlue = (byte)(((srcBlue * filterID[childSession + index]) + 255) >> 8);
                        }

                        if (srcAlpha != 0)
                        {
                            // Stride 3: pixel i starts at containerCache + 3*i, while its source
                            // starts at addressMap + 4*i.
                            destRed = uriCollection[containerCache + (3 * index)];
                            destGreen = uriCollection[containerCache + (3 * index) + 1];
                            destBlue = uriCollection[containerCache + (3 * index) + 2];
                            byte invDestAlpha = (byte)(255 - destAlpha);
                            byte invSrcAlpha = (byte)(255 - srcAlpha);
                            int alphaProduct = srcAlpha * destAlpha;
                            // Example with Sa=255, S=200 and D=100: 65025 - 2*155*55 = 47975, plus
                            // D*0 and 255, and >> 8 gives 188. With Sa=128 and S=50, the
                            // multiply-like branch gives 2*50*100 + 100*127 = 22700, and >> 8
                            // gives 88.
                            destRed = (byte)((2 * srcRed < srcAlpha ? 2 * srcRed * destRed + srcRed * invDestAlpha + destRed * invSrcAlpha : alphaProduct - 2 * (destAlpha - destRed) * (srcAlpha - srcRed) + srcRed * invDestAlpha + destRed * invSrcAlpha + 255) >> 8);
                            destGreen = (byte)((2 * srcGreen < srcAlpha ? 2 * srcGreen * destGreen + srcGreen * invDestAlpha + destGreen * invSrcAlpha : alphaProduct - 2 * (destAlpha - destGreen) * (srcAlpha - srcGreen) + srcGreen * invDestAlpha + destGreen * invSrcAlpha + 255) >> 8);
                            destBlue = (byte)((2 * srcBlue < srcAlpha ? 2 * srcBlue * destBlue + srcBlue * invDestAlpha + destBlue * invSrcAlpha : alphaProduct - 2 * (destAlpha - destBlue) * (srcAlpha - srcBlue) + srcBlue * invDestAlpha + destBlue * invSrcAlpha + 255) >> 8);
                            // No alpha byte is written, so the destination stays three bytes per
                            // pixel.
                            uriCollection[containerCache + (3 * index)] = destRed;
                            uriCollection[containerCache + (3 * index) + 1] = destGreen;
                            uriCollection[containerCache + (3 * index) + 2] = destBlue;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// RGB destination with one packed colour for all pixels. Coverage comes from addressMap at
        /// offset filterID, and the destination is treated as opaque as in the array form.
        /// </summary>
        internal override void DeployResource(byte[] uriCollection, int containerCache,
        int filterInitialized, int nextVersion, byte[] addressMap, int filterID)
        {
            byte destAlpha = 255;
            {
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
                        // Unpacked for each pixel because the scaling below overwrites these
                        // locals.
                        srcAlpha = (byte)((nextVersion >> 24) & 255);
                        srcRed = (byte)((nextVersion >> 16) & 255);
                        srcGreen = (byte)((nextVersion >> 8) & 255);
                        srcBlue = (byte)(nextVersion & 255);
                        if (addressMap[filterID + index] < 255)
                        {
                            srcAlpha = (byte)(((srcAlpha * addressMap[filterID + index]) + 255) >> 8);
                            srcRed = (byte)(((srcRed * addressMap[filterID + index]) + 255) >> 8);
                            srcGreen = (byte)(((srcGreen * addressMap[filterID + index]) + 255) >> 8);
                            srcBlue = (byte)(((srcBlue * addressMap[filterID + index]) + 255) >> 8);
                        }

                        if (srcAlpha != 0)
                        {
                            destRed = uriCollection[containerCache + (3 * index)];
                            destGreen = uriCollection[containerCache + (3 * index) + 1];
                            destBlue = uriCollection[containerCache + (3 * index) + 2];
                            byte invDestAlpha = (byte)(255 - destAlpha);
                            byte invSrcAlpha = (byte)(255 - srcAlpha);
                            int alphaProduct = srcAlpha * destAlpha;
                            destRed = (byte)((2 * srcRed < srcAlpha ? 2 * srcRed * destRed + srcRed * invDestAlpha + destRed * invSrcAlpha : alphaProduct - 2 * (destAlpha - destRed) * (srcAlpha - srcRed) + srcRed * invDestAlpha + destRed * invSrcAlpha + 255) >> 8);
                            destGreen = (byte)((2 * srcGreen < srcAlpha ? 2 * srcGreen * destGreen + srcGreen * invDestAlpha + destGreen * invSrcAlpha : alphaProduct - 2 * (destAlpha - destGreen) * (srcAlpha - srcGreen) + srcGreen * invDestAlpha + destGreen * invSrcAlpha + 255) >> 8);
                            destBlue = (byte)((2 * srcBlue < srcAlpha ? 2 * srcBlue * destBlue + srcBlue * invDestAlpha + destBlue * invSrcAlpha : alphaProduct - 2 * (destAlpha - destBlue) * (srcAlpha - srcBlue) + srcBlue * invDestAlpha + destBlue * invSrcAlpha + 255) >> 8);
                            uriCollection[containerCache + (3 * index)] = destRed;
                            uriCollection[containerCache + (3 * index) + 1] = destGreen;
                            uriCollection[containerCache + (3 * index) + 2] = destBlue;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gray destination of one byte per pixel, with a source of two bytes per pixel from
        /// addressMap and one coverage byte per pixel from childSession. The destination is treated
        /// as opaque, and only its gray byte is written.
        /// </summary>
        internal override void CheckConnection(byte[] uriCollection, int containerCache, int
        filterInitialized, byte[] nextVersion, int addressMap, byte[] filterID, int childSession)
        {
            // Fixed at 255, so invDestAlpha is 0 and the source-only term drops out of the blend.
            byte destAlpha = 255;
            {
                byte destGray;
                byte srcAlpha;
                byte srcGray;
                int index = 0;
                for (; index < filterInitialized; index++)
                {
                    if (filterID[childSession + index] != 0)
                    {
                        // Source pairs are stored gray first and alpha second, so pixel i starts
                        // at addressMap + 2*i.
                        srcGray = nextVersion[addressMap + (2 * index)];
                        srcAlpha = nextVersion[addressMap + (2 * index) + 1];
                        if (filterID[childSession + index] < 255)
                        {
                            srcAlpha = (byte)(((srcAlpha * filterID[childSession + index]) + 255) >> 8);
                            srcGray = (byte)(((srcGray * filterID[childSession + index]) + 255) >> 8);
                        }

                        if (srcAlpha != 0)
                        {
                            destGray = uriCollection[containerCache + index];
                            byte invDestAlpha = (byte)(255 - destAlpha);
                            byte invSrcAlpha = (byte)(255 - srcAlpha);
                            int alphaProduct = srcAlpha * destAlpha;
                            // The same hard-light choice as the colour forms, on a single channel.
                            // With Sa=255 and D=100, S=50 gives 10000 >> 8 = 39, and S=200 gives
                            // 188.
                            destGray = (byte)((2 * srcGray < srcAlpha ? 2 * srcGray * destGray + srcGray * invDestAlpha + destGray * invSrcAlpha : alphaProduct - 2 * (destAlpha - destGray) * (srcAlpha - srcGray) + srcGray * invDestAlpha + destGray * invSrcAlpha + 255) >> 8);
                            uriCollection[containerCache + index] = destGray;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gray destination with one packed gray colour: alpha sits in bits 8-15 and gray in bits
        /// 0-7, and higher bits are ignored. Coverage comes from addressMap at offset filterID.
        /// </summary>
        internal override void CheckConnection(byte[] uriCollection, int containerCache,
        int filterInitialized, int nextVersion, byte[] addressMap, int filterID)
        {
            byte destAlpha = 255;
            {
                byte destGray;
                byte srcAlpha;
                byte srcGray;
                int index = 0;
                for (; index < filterInitialized; index++)
                {
                    if (addressMap[filterID + index] != 0)
                    {
                        // Unpacked for each pixel because the scaling below overwrites these
                        // locals.
                        srcAlpha = (byte)((nextVersion >> 8) & 255);
                        srcGray = (byte)(nextVersion & 255);
                        if (addressMap[filterID + index] < 255)
                        {
                            srcAlpha = (byte)(((srcAlpha * addressMap[filterID + index]) + 255) >> 8);
                            srcGray = (byte)(((srcGray * addressMap[filterID + index]) + 255) >> 8);
                        }

                        if (srcAlpha != 0)
                        {
                            // One byte per pixel, so pixel i is at containerCache + i.
                            destGray = uriCollection[containerCache + index];
                            byte invDestAlpha = (byte)(255 - destAlpha);
                            byte invSrcAlpha = (byte)(255 - srcAlpha);
                            int alphaProduct = srcAlpha * destAlpha;
                            destGray = (byte)((2 * srcGray < srcAlpha ? 2 * srcGray * destGray + srcGray * invDestAlpha + destGray * invSrcAlpha : alphaProduct - 2 * (destAlpha - destGray) * (srcAlpha - srcGray) + srcGray * invDestAlpha + destGray * invSrcAlpha + 255) >> 8);
                            uriCollection[containerCache + index] = destGray;
                        }
                    }
                }
            }
        }
    }
}
