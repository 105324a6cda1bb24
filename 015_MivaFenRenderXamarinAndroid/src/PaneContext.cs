/*
 * Blends source pixels into a destination buffer using the per-channel difference of the two
 * alpha-weighted colours, weighted by a per-pixel coverage byte. There are overloads for packed
 * ARGB int buffers and 4-byte-per-pixel byte buffers, each taking either a per-pixel source array
 * or one solid packed colour. Per pixel, zero coverage is skipped and a partial coverage scales
 * all source channels. A zero resulting alpha skips the write. The destination is then overwritten
 * in place with the new colour and the combined alpha.
 */
using System;

namespace MivaFen.Render.Xamarin.Android
{
    internal class PaneContext : ProcessLayout
    {
        public PaneContext()
        { }

        /// <summary>
        /// Parameters follow the same roles as the sibling blend classes: destination, destination
        /// start, pixel count, source, source start, coverage, coverage start. A non-positive count
        /// writes nothing.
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

            for (var i = 0; i < addressCache; i++)
            {
                if (uriToken[currentWindow + i] != 0)
                {
                    newAlpha = (byte)((captionEnabled[previousWrapper + i] >> 24) & 255);
                    newR = (byte)((captionEnabled[previousWrapper + i] >> 16) & 255);
                    newG = (byte)((captionEnabled[previousWrapper + i] >> 8) & 255);
                    newB = (byte)((captionEnabled[previousWrapper + i]) & 255);

                    if (uriToken[currentWindow + i] < 255)
                    {
                        newR = (byte)(((newR) * uriToken[currentWindow + i] + 255) >> 8);
                        newG = (byte)(((newG) * uriToken[currentWindow + i] + 255) >> 8);
                        newB = (byte)(((newB) * uriToken[currentWindow + i] + 255) >> 8);
                        newAlpha = (byte)(((newAlpha) * uriToken[currentWindow + i] + 255) >> 8);
                    }

                    if (newAlpha != 0)
                    {
                        srcAlpha = (byte)((userDataList[currentNode + i] >> 24) & 255);
                        srcR = (byte)((userDataList[currentNode + i] >> 16) & 255);
                        srcG = (byte)((userDataList[currentNode + i] >> 8) & 255);
                        srcB = (byte)((userDataList[currentNode + i]) & 255);

                        // The channel is new + src - 2 * min(new * srcA, src * newA) / 255. For
                        // example, new red 100, alpha 200 over destination red 150, alpha 255
                        // gives (51000 + 255) >> 8 = 200, so 100 + 150 - 200 = 50. The (byte) cast
                        // keeps only the low 8 bits if the sum leaves 0 to 255.
                        srcR = (byte)(newR + srcR - (((2 * Math.Min(newR * srcAlpha, srcR * newAlpha) + 255)) >> 8));
                        srcG = (byte)(newG + srcG - (((2 * Math.Min(newG * srcAlpha, srcG * newAlpha) + 255)) >> 8));
                        srcB = (byte)(newB + srcB - (((2 * Math.Min(newB * srcAlpha, srcB * newAlpha) + 255)) >> 8));
                        // Alpha is merged as newA + srcA - newA * srcA / 255, the same rule used
                        // by the other channel-blend classes.
                        srcAlpha = (byte)(newAlpha + srcAlpha - (((newAlpha) * srcAlpha + 255) >> 8));

                        // Fields are 0 to 255, so the additions never carry between them. An alpha
                        // of 128 or more makes the int negative while keeping the packed bit
                        // pattern.
                        userDataList[currentNode + i] = (srcAlpha << 24) + (srcR << 16) + (srcG << 8) + (srcB);
                    }
                }
            }
        }

        /// <summary>
        /// One packed ARGB colour is applied to every pixel, with coverage read from
        /// previousWrapper starting at uriToken. The colour is unpacked again per pixel because
        /// coverage scaling overwrites the unpacked values.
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

                        srcR = (byte)(newR + srcR - (((2 * Math.Min(newR * srcAlpha, srcR * newAlpha) + 255)) >> 8));
                        srcG = (byte)(newG + srcG - (((2 * Math.Min(newG * srcAlpha, srcG * newAlpha) + 255)) >> 8));
                        srcB = (byte)(newB + srcB - (((2 * Math.Min(newB * srcAlpha, srcB * newAlpha) + 255)) >> 8));
                        srcAlpha = (byte)(newAlpha + srcAlpha - (((newAlpha) * srcAlpha + 255) >> 8));

                        userDataList[currentNode + i] = (srcAlpha << 24) + (srcR << 16) + (srcG << 8) + (srcB);
                    }
                }
            }
        }

        /// <summary>
        /// Four bytes per pixel: the source is read as R, G, B, alpha and the destination as B, G,
        /// R, alpha, both at offset start + 4 * i. Coverage advances one byte per pixel.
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
                        srcB = userDataList[currentNode + 4 * i];
                        srcG = userDataList[currentNode + 4 * i + 1];
                        srcR = userDataList[currentNode + 4 * i + 2];
                        srcAlpha = userDataList[currentNode + 4 * i + 3];

                        // Channels pair by byte position. Source byte 0 (newR) goes with
                        // destination byte 0 (srcB), and source byte 2 with destination byte 2, so
                        // red and blue labels cross here.
                        srcB = (byte)(newR + srcB - (((2 * Math.Min(newR * srcAlpha, srcB * newAlpha) + 255)) >> 8));
                        srcG = (byte)(newG + srcG - (((2 * Math.Min(newG * srcAlpha, srcG * newAlpha) + 255)) >> 8));
                        srcR = (byte)(newB + srcR - (((2 * Math.Min(newB * srcAlpha, srcR * newAlpha) + 255)) >> 8));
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
        /// Solid packed colour into a 4-byte buffer. Colour bits 16 to 23 blend into byte 0, bits 8
        /// to 15 into byte 1, bits 0 to 7 into byte 2 and bits 24 to 31 into the alpha byte 3.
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

                        srcB = (byte)(newR + srcB - (((2 * Math.Min(newR * srcAlpha, srcB * newAlpha) + 255)) >> 8));
                        srcG = (byte)(newG + srcG - (((2 * Math.Min(newG * srcAlpha, srcG * newAlpha) + 255)) >> 8));
                        srcR = (byte)(newB + srcR - (((2 * Math.Min(newB * srcAlpha, srcR * newAlpha) + 255)) >> 8));
                        srcAlpha = (byte)(newAlpha + srcAlpha - (((newAlpha) * srcAlpha + 255) >> 8));

                        userDataList[currentNode + 4 * i] = srcB;
                        userDataList[currentNode + 4 * i + 1] = srcG;
                        userDataList[currentNode + 4 * i + 2] = srcR;
                        userDataList[currentNode + 4 * i + 3] = srcAlpha;
                    }
                }
            }
        }
    }
}
