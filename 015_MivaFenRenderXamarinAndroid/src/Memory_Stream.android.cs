/*
 * Composites a source onto a destination pixel buffer in place using the difference blend on
 * premultiplied 8-bit channels with source-over alpha. A coverage byte per pixel gates the source
 * and scales it. The AspectQueue overrides cover packed 32-bit ARGB int destinations and 4-byte
 * RGBA byte destinations. Each is fed either by a source buffer at its own offset or by one packed
 * ARGB colour. The class keeps no fields, so each call depends only on its arguments.
 */
using System;
using System.Linq;
using MivaFen.Rendering.Internal;
using MivaFen.Render.Xamarin.Android;
namespace MivaFen.Render.Xamarin.Android
{
    internal class MemoryStream : AspectQueue
    {
        public MemoryStream()
            : base()
        {
        }

        /// <summary>
        /// Blends the packed source at cancelEnabled[outputList + i] into
        /// versionCache[rootContainer + i] under coverage activeCancel[optionsMap + i]. Each array
        /// needs containerCache entries past its offset, and a count of zero or less writes
        /// nothing.
        /// </summary>
        internal override void FreeDialog(int[] versionCache, int rootContainer, int containerCache, int[] cancelEnabled, int outputList, byte[] activeCancel, int optionsMap)
        {
            unchecked
            {
                for (int i = 0; i < containerCache; i++)
                {
                    // Zero coverage skips the pixel entirely, leaving the destination as it was.
                    if (activeCancel[optionsMap + i] != 0)
                    {
                        byte srcAlpha = (byte)(cancelEnabled[outputList + i] >> 24 & 255);
                        byte srcRed = (byte)(cancelEnabled[outputList + i] >> 16 & 255);
                        byte srcGreen = (byte)(cancelEnabled[outputList + i] >> 8 & 255);
                        byte srcBlue = (byte)(cancelEnabled[outputList + i] & 255);
                        // Partial coverage scales all four premultiplied channels by about c / 255
                        // via (x * c + 255) >> 8; for example, x = 100 and c = 64 give (6400 +
                        // 255) >> 8 = 25. Full coverage leaves the channels as read.
                        if (activeCancel[optionsMap + i] < 255)
                        {
                            srcRed = (byte)((srcRed * activeCancel[optionsMap + i] + 255) >> 8);
                            srcGreen = (byte)((srcGreen * activeCancel[optionsMap + i] + 255) >> 8);
                            srcBlue = (byte)((srcBlue * activeCancel[optionsMap + i] + 255) >> 8);
                            srcAlpha = (byte)((srcAlpha * activeCancel[optionsMap + i] + 255) >> 8);
                        }
                        // Nonzero coverage cannot turn a nonzero alpha into 0, so only sources
                        // that were already transparent stop here.
                        if (srcAlpha != 0)
                        {
                            byte dstAlpha = (byte)(versionCache[rootContainer + i] >> 24 & 255);
                            byte dstRed = (byte)(versionCache[rootContainer + i] >> 16 & 255);
                            byte dstGreen = (byte)(versionCache[rootContainer + i] >> 8 & 255);
                            byte dstBlue = (byte)(versionCache[rootContainer + i] & 255);
                            // Difference on premultiplied values: Sc + Dc - 2 * min(Sc * Da, Dc *
                            // Sa) / 255 subtracts twice the smaller alpha-weighted colour. With
                            // both opaque, Sc = 100 and Dc = 200: min(25500, 51000) = 25500,
                            // (51000 + 255) >> 8 = 200, and 300 - 200 = 100, which equals |200 -
                            // 100|.
                            dstRed = (byte)(srcRed + dstRed - ((2 * System.Math.Min(srcRed * dstAlpha, dstRed * srcAlpha) + 255) >> 8));
                            dstGreen = (byte)(srcGreen + dstGreen - ((2 * System.Math.Min(srcGreen * dstAlpha, dstGreen * srcAlpha) + 255) >> 8));
                            dstBlue = (byte)(srcBlue + dstBlue - ((2 * System.Math.Min(srcBlue * dstAlpha, dstBlue * srcAlpha) + 255) >> 8));
                            // Source-over alpha comes after the colours, which still read the old
                            // dstAlpha. An opaque source, Sa = 255, yields 255 whatever Da was.
                            dstAlpha = (byte)(srcAlpha + dstAlpha - (srcAlpha * dstAlpha + 255 >> 8));
                            versionCache[rootContainer + i] = (dstAlpha << 24) + (dstRed << 16) + (dstGreen << 8) + dstBlue;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same difference blend with one packed ARGB colour for every pixel and coverage read from
        /// outputList at activeCancel. The colour is unpacked again for each covered pixel because
        /// scaling overwrites the local channels.
        /// </summary>
        internal override void FreeDialog(int[] versionCache, int rootContainer, int containerCache, int cancelEnabled, byte[] outputList, int activeCancel)
        {
            unchecked
            {
                for (int i = 0; i < containerCache; i++)
                {
                    if (outputList[activeCancel + i] != 0)
                    {
                        byte srcAlpha = (byte)(cancelEnabled >> 24 & 255);
                        byte srcRed = (byte)(cancelEnabled >> 16 & 255);
                        byte srcGreen = (byte)(cancelEnabled >> 8 & 255);
                        byte srcBlue = (byte)(cancelEnabled & 255);
                        if (outputList[activeCancel + i] < 255)
                        {
                            srcRed = (byte)((srcRed * outputList[activeCancel + i] + 255) >> 8);
                            srcGreen = (byte)((srcGreen * outputList[activeCancel + i] + 255) >> 8);
                            srcBlue = (byte)((srcBlue * outputList[activeCancel + i] + 255) >> 8);
                            srcAlpha = (byte)((srcAlpha * outputList[activeCancel + i] + 255) >> 8);
                        }
                        if (srcAlpha != 0)
                        {
                            byte dstAlpha = (byte)(versionCache[rootContainer + i] >> 24 & 255);
                            byte dstRed = (byte)(versionCache[rootContainer + i] >> 16 & 255);
                            byte dstGreen = (byte)(versionCache[rootContainer + i] >> 8 & 255);
                            byte dstBlue = (byte)(versionCache[rootContainer + i] & 255);
                            dstRed = (byte)(srcRed + dstRed - ((2 * System.Math.Min(srcRed * dstAlpha, dstRed * srcAlpha) + 255) >> 8));
                            dstGreen = (byte)(srcGreen + dstGreen - ((2 * System.Math.Min(srcGreen * dstAlpha, dstGreen * srcAlpha) + 255) >> 8));
                            dstBlue = (byte)(srcBlue + dstBlue - ((2 * System.Math.Min(srcBlue * dstAlpha, dstBlue * srcAlpha) + 255) >> 8));
                            dstAlpha = (byte)(srcAlpha + dstAlpha - (srcAlpha * dstAlpha + 255 >> 8));
                            versionCache[rootContainer + i] = (dstAlpha << 24) + (dstRed << 16) + (dstGreen << 8) + dstBlue;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Byte-buffer form: pixels are 4 bytes each in R, G, B, A order on both sides at offset +
        /// 4 * i, with one coverage byte per pixel at optionsMap + i.
        /// </summary>
        internal override void FreeDialog(byte[] versionCache, int rootContainer, int containerCache, byte[] cancelEnabled, int outputList, byte[] activeCancel, int optionsMap)
        {
            unchecked
            {
                for (int i = 0; i < containerCache; i++)
                {
                    if (activeCancel[optionsMap + i] != 0)
                    {
                        byte srcRed = cancelEnabled[outputList + 4 * i];
                        byte srcGreen = cancelEnabled[outputList + 4 * i + 1];
                        byte srcBlue = cancelEnabled[outputList + 4 * i + 2];
                        byte srcAlpha = cancelEnabled[outputList + 4 * i + 3];
                        if (activeCancel[optionsMap + i] < 255)
                        {
                            srcRed = (byte)((srcRed * activeCancel[optionsMap + i] + 255) >> 8);
                            srcGreen = (byte)((srcGreen * activeCancel[optionsMap + i] + 255) >> 8);
                            srcBlue = (byte)((srcBlue * activeCancel[optionsMap + i] + 255) >> 8);
                            srcAlpha = (byte)((srcAlpha * activeCancel[optionsMap + i] + 255) >> 8);
                        }
                        if (srcAlpha != 0)
                        {
                            byte dstRed = versionCache[rootContainer + 4 * i];
                            byte dstGreen = versionCache[rootContainer + 4 * i + 1];
                            byte dstBlue = versionCache[rootContainer + 4 * i + 2];
                            byte dstAlpha = versionCache[rootContainer + 4 * i + 3];
                            // With a translucent source the min picks the smaller weighted
                            // product. Sc = 100, Sa = 128, Dc = 60, Da = 255 gives min(25500,
                            // 7680) = 7680, (15360 + 255) >> 8 = 60, and 160 - 60 = 100.
                            dstRed = (byte)(srcRed + dstRed - ((2 * System.Math.Min(srcRed * dstAlpha, dstRed * srcAlpha) + 255) >> 8));
                            dstGreen = (byte)(srcGreen + dstGreen - ((2 * System.Math.Min(srcGreen * dstAlpha, dstGreen * srcAlpha) + 255) >> 8));
                            dstBlue = (byte)(srcBlue + dstBlue - ((2 * System.Math.Min(srcBlue * dstAlpha, dstBlue * srcAlpha) + 255) >> 8));
                            dstAlpha = (byte)(srcAlpha + dstAlpha - (srcAlpha * dstAlpha + 255 >> 8));
                            versionCache[rootContainer + 4 * i] = dstRed;
                            versionCache[rootContainer + 4 * i + 1] = dstGreen;
                            versionCache[rootContainer + 4 * i + 2] = dstBlue;
                            versionCache[rootContainer + 4 * i + 3] = dstAlpha;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Solid-colour form for the RGBA byte destination. The colour stays packed ARGB with alpha
        /// in the top byte, while the destination bytes run R, G, B, A.
        /// </summary>
        internal override void FreeDialog(byte[] versionCache, int rootContainer, int containerCache, int cancelEnabled, byte[] outputList, int activeCancel)
        {
            unchecked
            {
                for (int i = 0; i < containerCache; i++)
                {
                    if (outputList[activeCancel + i] != 0)
                    {
                        byte srcAlpha = (byte)(cancelEnabled >> 24 & 255);
                        byte srcRed = (byte)(cancelEnabled >> 16 & 255);
                        byte srcGreen = (byte)(cancelEnabled >> 8 & 255);
                        byte srcBlue = (byte)(cancelEnabled & 255);
                        if (outputList[activeCancel + i] < 255)
                        {
                            srcRed = (byte)((srcRed * outputList[activeCancel + i] + 255) >> 8);
                            srcGreen = (byte)((srcGreen * outputList[activeCancel + i] + 255) >> 8);
                            srcBlue = (byte)((srcBlue * outputList[activeCancel + i] + 255) >> 8);
                            srcAlpha = (byte)((srcAlpha * outputList[activeCancel + i] + 255) >> 8);
                        }
                        if (srcAlpha != 0)
                        {
                            byte dstRed = versionCache[rootContainer + 4 * i];
                            byte dstGreen = versionCache[rootContainer + 4 * i + 1];
                            byte dstBlue = versionCache[rootContainer + 4 * i + 2];
                            byte dstAlpha = versionCache[rootContainer + 4 * i + 3];
                            dstRed = (byte)(srcRed + dstRed - ((2 * System.Math.Min(srcRed * dstAlpha, dstRed * srcAlpha) + 255) >> 8));
                            dstGreen = (byte)(srcGreen + dstGreen - ((2 * System.Math.Min(srcGreen * dstAlpha, dstGreen * srcAlpha) + 255) >> 8));
                            dstBlue = (byte)(srcBlue + dstBlue - ((2 * System.Math.Min(srcBlue * dstAlpha, dstBlue * srcAlpha) + 255) >> 8));
                            dstAlpha = (byte)(srcAlpha + dstAlpha - (srcAlpha * dstAlpha + 255 >> 8));
                            // Written back in the same R, G, B, A order as read above, with the
                            // updated alpha last.
                            versionCache[rootContainer + 4 * i] = dstRed;
                            versionCache[rootContainer + 4 * i + 1] = dstGreen;
                            versionCache[rootContainer + 4 * i + 2] = dstBlue;
                            versionCache[rootContainer + 4 * i + 3] = dstAlpha;
                        }
                    }
                }
            }
        }
    }
}
