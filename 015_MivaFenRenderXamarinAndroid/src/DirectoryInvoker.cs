/*
 * Blends source pixels into a destination buffer. Each pixel is weighted by a per-pixel coverage
 * byte, and the result keeps, per channel, the smaller of the two alpha-weighted products plus the
 * parts of each colour not covered by the other's alpha. The overloads differ only in data layout:
 * packed 32-bit ints, 4-byte, 3-byte and grey buffers, each taking either a per-pixel source array
 * or one solid packed colour. Every overload runs the same steps per pixel: skip zero coverage,
 * scale the source by coverage, skip if the scaled alpha is zero, then blend and write back in
 * place.
 */
using System;

namespace MivaFen.Render.Xamarin.Android
{
    /// <summary>
    /// In the array-source overloads, the parameters run destination buffer, destination start,
    /// pixel count, source buffer, source start, coverage buffer, coverage start. The solid-colour
    /// overloads drop the source start, so the names shift: captionEnabled is the packed colour,
    /// previousWrapper is the coverage buffer and uriToken is the coverage start.
    /// </summary>
    internal class DirectoryInvoker : ProcessLayout
    {
        public DirectoryInvoker()
        { }

        /// <summary>
        /// Blends packed ARGB ints from captionEnabled into userDataList. Pixel i reads source
        /// index previousWrapper + i, coverage index currentWindow + i, and destination index
        /// currentNode + i.
        /// </summary>
        internal override void SortStub(int[] userDataList, int currentNode, int addressCache, int[] captionEnabled, int previousWrapper, byte[] uriToken, int currentWindow)
        {
            byte srcAlpha;
            byte srcB;
            byte srcG;
            byte srcR;

            byte newAlpha;
            byte newB;
            byte newG;
            byte newR;

            // addressCache is the pixel count, so a count of zero or less leaves the destination
            // untouched. The caller must make sure every indexed range fits its array; otherwise
            // the indexing throws partway through and leaves the earlier pixels already written.
            for (var i = 0; i < addressCache; i++)
            {
                // Coverage 0 means the pixel is not touched at all. This also skips the unpacking
                // and blend work.
                if (uriToken[currentWindow + i] != 0)
                {
                    // Packed layout is alpha in bits 24 to 31, red in bits 16 to 23, green in bits
                    // 8 to 15 and blue in bits 0 to 7.
                    newAlpha = (byte)((captionEnabled[previousWrapper + i] >> 24) & 255);
                    newR = (byte)((captionEnabled[previousWrapper + i] >> 16) & 255);
                    newG = (byte)((captionEnabled[previousWrapper + i] >> 8) & 255);
                    newB = (byte)((captionEnabled[previousWrapper + i]) & 255);

                    // At full coverage (255) the source is used unchanged. Otherwise each channel,
                    // alpha included, is multiplied by coverage and approximately divided by 255
                    // via (x * c + 255) >> 8. For example, red 200 at coverage 128 gives (25600 +
                    // 255) >> 8 = 100.
                    if (uriToken[currentWindow + i] < 255)
                    {
                        newR = (byte)(((newR) * uriToken[currentWindow + i] + 255) >> 8);
                        newG = (byte)(((newG) * uriToken[currentWindow + i] + 255) >> 8);
                        newB = (byte)(((newB) * uriToken[currentWindow + i] + 255) >> 8);
                        newAlpha = (byte)(((newAlpha) * uriToken[currentWindow + i] + 255) >> 8);
                    }

                    // A source whose alpha, after coverage, is 0 would leave the destination
                    // unchanged, so the write is skipped.
                    if (newAlpha != 0)
                    {
                        srcAlpha = (byte)((userDataList[currentNode + i] >> 24) & 255);
                        srcR = (byte)((userDataList[currentNode + i] >> 16) & 255);
                        srcG = (byte)((userDataList[currentNode + i] >> 8) & 255);
                        srcB = (byte)((userDataList[currentNode + i]) & 255);

                        // Both values stay in 0 to 255 because each alpha is a byte.
                        var invSrcAlpha = (byte)(255 - srcAlpha);
                        var invNewAlpha = (byte)(255 - newAlpha);

                        // The channel is min(new * srcA, src * newA) + new * (255 - srcA) + src *
                        // (255 - newA), then divided by about 255. For example, new red 100, alpha
                        // 200 over destination red 150, alpha 255 gives 25500 + 0 + 8250, and
                        // (33750 + 255) >> 8 = 132.
                        srcR = (byte)((Math.Min(newR * srcAlpha, srcR * newAlpha) + newR * invSrcAlpha + srcR * invNewAlpha + 255) >> 8);
                        srcG = (byte)((Math.Min(newG * srcAlpha, srcG * newAlpha) + newG * invSrcAlpha + srcG * invNewAlpha + 255) >> 8);
                        srcB = (byte)((Math.Min(newB * srcAlpha, srcB * newAlpha) + newB * invSrcAlpha + srcB * invNewAlpha + 255) >> 8);

                        // Result alpha is newA + srcA - newA * srcA / 255. For example, 200 over
                        // 255 gives 455 - 200 = 255, so an opaque destination stays opaque.
                        srcAlpha = (byte)(newAlpha + srcAlpha - (((newAlpha) * srcAlpha + 255) >> 8));

                        // Each field is 0 to 255, so the additions never carry between fields. An
                        // alpha of 128 or more makes the int negative, but the bit pattern is
                        // still the packed ARGB value.
                        userDataList[currentNode + i] = (srcAlpha << 24) + (srcR << 16) + (srcG << 8) + (srcB);
                    }
                }
            }
        }

        /// <summary>
        /// Same blend as the per-pixel int overload, with one packed colour applied to every pixel.
        /// Coverage comes from previousWrapper starting at uriToken, and the destination from
        /// userDataList starting at currentNode.
        /// </summary>
        internal override void SortStub(int[] userDataList, int currentNode, int addressCache, int captionEnabled, byte[] previousWrapper, int uriToken)
        {
            byte srcAlpha;
            byte srcB;
            byte srcG;
            byte srcR;

            byte newAlpha;
            byte newB;
            byte newG;
            byte newR;

            for (var i = 0; i < addressCache; i++)
            {
                if (previousWrapper[uriToken + i] != 0)
                {
                    // The colour is unpacked again on every covered pixel. This is needed because
                    // the coverage scaling below overwrites the unpacked values.
                    newAlpha = (byte)((captionEnabled >> 24) & 255);
                    newR = (byte)((captionEnabled >> 16) & 255);
                    newG = (byte)((captionEnabled >> 8) & 255);
                    newB = (byte)((captionEnabled) & 255);

                    if (previousWrapper[uriToken + i] < 255)
                    {
                        newR = (byte)(((newR) * previousWrapper[uriToken + i] + 255) >> 8);
                        newG = (byte)(((newG) * previousWrapper[uriToken + i] + 255) >> 8);
                        newB = (byte)(((newB) * previousWrapper[uriToken + i] + 255) >> 8);
                        newAlpha = (byte)(((newAlpha) * previousWrapper[uriToken + i] + 255) >> 8);
                    }

                    if (newAlpha != 0)
                    {
                        srcAlpha = (byte)((userDataList[currentNode + i] >> 24) & 255);
                        srcR = (byte)((userDataList[currentNode + i] >> 16) & 255);
                        srcG = (byte)((userDataList[currentNode + i] >> 8) & 255);
                        srcB = (byte)((userDataList[currentNode + i]) & 255);

                        var invSrcAlpha = (byte)(255 - srcAlpha);
                        var invNewAlpha = (byte)(255 - newAlpha);
                        srcR = (byte)((Math.Min(newR * srcAlpha, srcR * newAlpha) + newR * invSrcAlpha + srcR * invNewAlpha + 255) >> 8);
                        srcG = (byte)((Math.Min(newG * srcAlpha, srcG * newAlpha) + newG * invSrcAlpha + srcG * invNewAlpha + 255) >> 8);
                        srcB = (byte)((Math.Min(newB * srcAlpha, srcB * newAlpha) + newB * invSrcAlpha + srcB * invNewAlpha + 255) >> 8);

                        srcAlpha = (byte)(newAlpha + srcAlpha - (((newAlpha) * srcAlpha + 255) >> 8));

                        userDataList[currentNode + i] = (srcAlpha << 24) + (srcR << 16) + (srcG << 8) + (srcB);
                    }
                }
            }
        }

        /// <summary>
        /// Byte-buffer version with 4 bytes per pixel. The source offset is previousWrapper + 4 * i
        /// and the destination offset is currentNode + 4 * i, while coverage still advances one
        /// byte per pixel.
        /// </summary>
        internal override void SortStub(byte[] userDataList, int currentNode, int addressCache, byte[] captionEnabled, int previousWrapper, byte[] uriToken, int currentWindow)
        {
            byte srcAlpha;
            byte srcB;
            byte srcG;
            byte srcR;

            byte newAlpha;
            byte newB;
            byte newG;
            byte newR;

            for (var i = 0; i < addressCache; i++)
            {
                if (uriToken[currentWindow + i] != 0)
                {
                    // Source bytes 0 to 3 are read as R, G, B, alpha. Alpha must be the fourth
                    // byte for the zero-alpha skip and the alpha merge to use the right value.
                    newR = captionEnabled[previousWrapper + 4 * i];
                    newG = captionEnabled[previousWrapper + 4 * i + 1];
                    newB = captionEnabled[previousWrapper + 4 * i + 2];
                    newAlpha = captionEnabled[previousWrapper + 4 * i + 3];

                    if (uriToken[currentWindow + i] < 255)
                    {
                        newR = (byte)(((newR) * uriToken[currentWindow + i] + 255) >> 8);
                        newG = (byte)(((newG) * uriToken[currentWindow + i] + 255) >> 8);
                        newB = (byte)(((newB) * uriToken[currentWindow + i] + 255) >> 8);
                        newAlpha = (byte)(((newAlpha) * uriToken[currentWindow + i] + 255) >> 8);
                    }

                    if (newAlpha != 0)
                    {
                        // Destination bytes 0 to 3 are read as B, G, R, alpha.
                        srcB = userDataList[currentNode + 4 * i];
                        srcG = userDataList[currentNode + 4 * i + 1];
                        srcR = userDataList[currentNode + 4 * i + 2];
                        srcAlpha = userDataList[currentNode + 4 * i + 3];

                        var invSrcAlpha = (byte)(255 - srcAlpha);
                        var invNewAlpha = (byte)(255 - newAlpha);

                        // Channels are paired by byte position, not by name. Source byte 0 (newR)
                        // blends with destination byte 0 (srcB), and source byte 2 (newB) with
                        // destination byte 2 (srcR).
                        srcB = (byte)((Math.Min(newR * srcAlpha, srcB * newAlpha) + newR * invSrcAlpha + srcB * invNewAlpha + 255) >> 8);
                        srcG = (byte)((Math.Min(newG * srcAlpha, srcG * newAlpha) + newG * invSrcAlpha + srcG * invNewAlpha + 255) >> 8);
                        srcR = (byte)((Math.Min(newB * srcAlpha, srcR * newAlpha) + newB * invSrcAlpha + srcR * invNewAlpha + 255) >> 8);

                        srcAlpha = (byte)(newAlpha + srcAlpha - (((newAlpha) * srcAlpha + 255) >> 8));

                        // Writes back in the same byte order that was read, so bytes the formula
                        // did not change keep their positions.
                        userDataList[currentNode + 4 * i] = srcB;
                        userDataList[currentNode + 4 * i + 1] = srcG;
                        userDataList[currentNode + 4 * i + 2] = srcR;
                        userDataList[currentNode + 4 * i + 3] = srcAlpha;
                    }
                }
            }
        }

        /// <summary>
        /// Solid packed colour blended into a 4-byte-per-pixel buffer. Following the byte pairing
        /// above, bits 16 to 23 of the colour blend into byte 0 of each pixel, bits 8 to 15 into
        /// byte 1, bits 0 to 7 into byte 2, and bits 24 to 31 into the alpha byte 3.
        /// </summary>
        internal override void SortStub(byte[] userDataList, int currentNode, int addressCache, int captionEnabled, byte[] previousWrapper, int uriToken)
        {
            byte srcAlpha;
            byte srcB;
            byte srcG;
            byte srcR;

            byte newAlpha;
            byte newB;
            byte newG;
            byte newR;

            for (var i = 0; i < addressCache; i++)
            {
                if (previousWrapper[uriToken + i] != 0)
                {
                    newAlpha = (byte)((captionEnabled >> 24) & 255);
                    newR = (byte)((captionEnabled >> 16) & 255);
                    newG = (byte)((captionEnabled >> 8) & 255);
                    newB = (byte)((captionEnabled) & 255);

                    if (previousWrapper[uriToken + i] < 255)
                    {
                        newR = (byte)(((newR) * previousWrapper[uriToken + i] + 255) >> 8);
                        newG = (byte)(((newG) * previousWrapper[uriToken + i] + 255) >> 8);
                        newB = (byte)(((newB) * previousWrapper[uriToken + i] + 255) >> 8);
                        newAlpha = (byte)(((newAlpha) * previousWrapper[uriToken + i] + 255) >> 8);
                    }

                    if (newAlpha != 0)
                    {
                        srcB = userDataList[currentNode + 4 * i];
                        srcG = userDataList[currentNode + 4 * i + 1];
                        srcR = userDataList[currentNode + 4 * i + 2];
                        srcAlpha = userDataList[currentNode + 4 * i + 3];

                        var invSrcAlpha = (byte)(255 - srcAlpha);
                        var invNewAlpha = (byte)(255 - newAlpha);

                        srcB = (byte)((Math.Min(newR * srcAlpha, srcB * newAlpha) + newR * invSrcAlpha + srcB * invNewAlpha + 255) >> 8);
                        srcG = (byte)((Math.Min(newG * srcAlpha, srcG * newAlpha) + newG * invSrcAlpha + srcG * invNewAlpha + 255) >> 8);
                        srcR = (byte)((Math.Min(newB * srcAlpha, srcR * newAlpha) + newB * invSrcAlpha + srcR * invNewAlpha + 255) >> 8);

                        srcAlpha = (byte)(newAlpha + srcAlpha - (((newAlpha) * srcAlpha + 255) >> 8));

                        userDataList[currentNode + 4 * i] = srcB;
                        userDataList[currentNode + 4 * i + 1] = srcG;
                        userDataList[currentNode + 4 * i + 2] = srcR;
                        userDataList[currentNode + 4 * i + 3] = srcAlpha;
                    }
                }
            }
        }

        /// <summary>
        /// Same blend into a 3-byte-per-pixel destination with no alpha byte; the source still has
        /// 4 bytes per pixel. Source byte k pairs with destination byte k for k = 0, 1, 2.
        /// </summary>
        internal override void TestSolution(byte[] userDataList, int currentNode, int addressCache, byte[] captionEnabled, int previousWrapper, byte[] uriToken, int currentWindow)
        {
            byte srcAlpha;
            byte srcB;
            byte srcG;
            byte srcR;

            byte newAlpha;
            byte newB;
            byte newG;
            byte newR;

            for (var i = 0; i < addressCache; i++)
            {
                if (uriToken[currentWindow + i] != 0)
                {
                    newR = captionEnabled[previousWrapper + 4 * i];
                    newG = captionEnabled[previousWrapper + 4 * i + 1];
                    newB = captionEnabled[previousWrapper + 4 * i + 2];
                    newAlpha = captionEnabled[previousWrapper + 4 * i + 3];

                    if (uriToken[currentWindow + i] < 255)
                    {
                        newR = (byte)(((newR) * uriToken[currentWindow + i] + 255) >> 8);
                        newG = (byte)(((newG) * uriToken[currentWindow + i] + 255) >> 8);
                        newB = (byte)(((newB) * uriToken[currentWindow + i] + 255) >> 8);
                        newAlpha = (byte)(((newAlpha) * uriToken[currentWindow + i] + 255) >> 8);
                    }

                    if (newAlpha != 0)
                    {
                        // The destination stride is 3 while the source stride is 4, so the two
                        // offsets advance at different rates.
                        srcB = userDataList[currentNode + 3 * i];
                        srcG = userDataList[currentNode + 3 * i + 1];
                        srcR = userDataList[currentNode + 3 * i + 2];
                        // The destination is treated as opaque. invSrcAlpha is then 0, so the
                        // new-colour-only term drops out of the formula.
                        srcAlpha = 255;

                        var invSrcAlpha = (byte)(255 - srcAlpha);
                        var invNewAlpha = (byte)(255 - newAlpha);

                        // With srcA fixed at 255, the result is (min(new * 255, src * newA) + src
                        // * (255 - newA) + 255) >> 8. For example, destination 100 with new 200 at
                        // alpha 128 gives 12800 + 12700, so (25500 + 255) >> 8 = 100.
                        srcB = (byte)((Math.Min(newR * srcAlpha, srcB * newAlpha) + newR * invSrcAlpha + srcB * invNewAlpha + 255) >> 8);
                        srcG = (byte)((Math.Min(newG * srcAlpha, srcG * newAlpha) + newG * invSrcAlpha + srcG * invNewAlpha + 255) >> 8);
                        srcR = (byte)((Math.Min(newB * srcAlpha, srcR * newAlpha) + newB * invSrcAlpha + srcR * invNewAlpha + 255) >> 8);

                        // Only the three colour bytes are stored. srcAlpha is not written, so the
                        // buffer never gains an alpha channel.
                        userDataList[currentNode + 3 * i] = srcB;
                        userDataList[currentNode + 3 * i + 1] = srcG;
                        userDataList[currentNode + 3 * i + 2] = srcR;
                    }
                }
            }
        }

        /// <summary>
        /// Solid packed colour over a 3-byte destination. Bits 16 to 23 go into byte 0, bits 8 to
        /// 15 into byte 1 and bits 0 to 7 into byte 2; alpha only weights the blend.
        /// </summary>
        internal override void TestSolution(byte[] userDataList, int currentNode, int addressCache, int captionEnabled, byte[] previousWrapper, int uriToken)
        {
            byte srcAlpha;
            byte srcB;
            byte srcG;
            byte srcR;

            byte newAlpha;
            byte newB;
            byte newG;
            byte newR;

            for (var i = 0; i < addressCache; i++)
            {
                if (previousWrapper[uriToken + i] != 0)
                {
                    newAlpha = (byte)((captionEnabled >> 24) & 255);
                    newR = (byte)((captionEnabled >> 16) & 255);
                    newG = (byte)((captionEnabled >> 8) & 255);
                    newB = (byte)((captionEnabled) & 255);

                    if (previousWrapper[uriToken + i] < 255)
                    {
                        newR = (byte)(((newR) * previousWrapper[uriToken + i] + 255) >> 8);
                        newG = (byte)(((newG) * previousWrapper[uriToken + i] + 255) >> 8);
                        newB = (byte)(((newB) * previousWrapper[uriToken + i] + 255) >> 8);
                        newAlpha = (byte)(((newAlpha) * previousWrapper[uriToken + i] + 255) >> 8);
                    }

                    if (newAlpha != 0)
                    {
                        srcB = userDataList[currentNode + 3 * i];
                        srcG = userDataList[currentNode + 3 * i + 1];
                        srcR = userDataList[currentNode + 3 * i + 2];
                        srcAlpha = 255;

                        var invSrcAlpha = (byte)(255 - srcAlpha);
                        var invNewAlpha = (byte)(255 - newAlpha);
                        srcB = (byte)((Math.Min(newR * srcAlpha, srcB * newAlpha) + newR * invSrcAlpha + srcB * invNewAlpha + 255) >> 8);
                        srcG = (byte)((Math.Min(newG * srcAlpha, srcG * newAlpha) + newG * invSrcAlpha + srcG * invNewAlpha + 255) >> 8);
                        srcR = (byte)((Math.Min(newB * srcAlpha, srcR * newAlpha) + newB * invSrcAlpha + srcR * invNewAlpha + 255) >> 8);

                        userDataList[currentNode + 3 * i] = srcB;
                        userDataList[currentNode + 3 * i + 1] = srcG;
                        userDataList[currentNode + 3 * i + 2] = srcR;
                    }
                }
            }
        }

        /// <summary>
        /// Grey blend. The source has 2 bytes per pixel (grey, then alpha), and the destination has
        /// 1 grey byte per pixel, assumed opaque.
        /// </summary>
        internal override void UpdateDisk(byte[] userDataList, int currentNode, int addressCache, byte[] captionEnabled, int previousWrapper, byte[] uriToken, int currentWindow)
        {
            // The destination alpha is a constant 255 for every pixel, so invSrcAlpha is always 0
            // in the formula below.
            byte srcAlpha = (255);
            byte srcGray;

            byte newAlpha;
            byte newGray;

            for (var i = 0; i < addressCache; i++)
            {
                if (uriToken[currentWindow + i] != 0)
                {
                    // The source stride is 2 while the destination stride is 1, so pixel i reads
                    // source bytes previousWrapper + 2i and previousWrapper + 2i + 1.
                    newGray = captionEnabled[previousWrapper + 2 * i];
                    newAlpha = captionEnabled[previousWrapper + 2 * i + 1];

                    // Grey and alpha are both scaled by coverage here, as in the colour overloads.
                    if (uriToken[currentWindow + i] < 255)
                    {
                        newGray = (byte)(((newGray) * uriToken[currentWindow + i] + 255) >> 8);
                        newAlpha = (byte)(((newAlpha) * uriToken[currentWindow + i] + 255) >> 8);
                    }

                    if (newAlpha != 0)
                    {
                        srcGray = userDataList[currentNode + i];

                        var invSrcAlpha = (byte)(255 - srcAlpha);
                        var invNewAlpha = (byte)(255 - newAlpha);

                        // For example, destination grey 180 under new grey 50 at alpha 255 gives
                        // min(12750, 45900) + 0 + 0, so (12750 + 255) >> 8 = 50. The darker value
                        // wins.
                        srcGray = (byte)((Math.Min(newGray * srcAlpha, srcGray * newAlpha) + newGray * invSrcAlpha + srcGray * invNewAlpha + 255) >> 8);

                        userDataList[currentNode + i] = srcGray;
                    }
                }
            }
        }

        /// <summary>
        /// Solid grey colour with coverage taken from previousWrapper starting at uriToken. Only
        /// the low 16 bits of captionEnabled are used.
        /// </summary>
        internal override void UpdateDisk(byte[] userDataList, int currentNode, int addressCache, int captionEnabled, byte[] previousWrapper, int uriToken)
        {
            byte srcAlpha = (255);
            byte srcGray;

            byte newAlpha;
            byte newGray;

            for (var i = 0; i < addressCache; i++)
            {
                if (previousWrapper[uriToken + i] != 0)
                {
                    // Alpha is bits 8 to 15 and grey is bits 0 to 7; any higher bits are ignored.
                    newAlpha = (byte)((captionEnabled >> 8) & 255);
                    newGray = (byte)((captionEnabled) & 255);

                    if (previousWrapper[uriToken + i] < 255)
                    {
                        newGray = (byte)(((newGray) * previousWrapper[uriToken + i] + 255) >> 8);
                        newAlpha = (byte)(((newAlpha) * previousWrapper[uriToken + i] + 255) >> 8);
                    }

                    if (newAlpha != 0)
                    {
                        srcGray = userDataList[currentNode + i];

                        var invSrcAlpha = (byte)(255 - srcAlpha);
                        var invNewAlpha = (byte)(255 - newAlpha);

                        srcGray = (byte)((Math.Min(newGray * srcAlpha, srcGray * newAlpha) + newGray * invSrcAlpha + srcGray * invNewAlpha + 255) >> 8);

                        userDataList[currentNode + i] = srcGray;
                    }
                }
            }
        }
    }
}
