/*
 * Composites a source onto a destination pixel buffer in place using the exclusion blend on
 * premultiplied 8-bit channels with source-over alpha. A coverage byte per pixel gates and scales
 * the source. The AspectQueue overrides handle packed 32-bit ARGB int destinations and 4-byte RGBA
 * byte destinations. Each takes either a source buffer read at its own offset or one packed ARGB
 * colour applied to every pixel. No state is kept between calls.
 */
using MivaFen.Rendering.Internal;
namespace MivaFen.Render.Xamarin.Android
{
    internal class Package : AspectQueue
    {
        public Package()
            : base()
        {
        }

        /// <summary>
        /// Blends containerCache packed ARGB sources from cancelEnabled[outputList + i] into
        /// versionCache[rootContainer + i], using activeCancel[optionsMap + i] as coverage. An
        /// index past any array's end throws after earlier pixels have already been written.
        /// </summary>
        internal override void FreeDialog(int[] versionCache, int rootContainer, int containerCache, int[] cancelEnabled, int outputList, byte[] activeCancel, int optionsMap)
        {
            unchecked
            {
                for (int i = 0; i < containerCache; i++)
                {
                    // Zero coverage leaves the pixel as it is.
                    if (activeCancel[optionsMap + i] != 0)
                    {
                        byte srcAlpha = (byte)(cancelEnabled[outputList + i] >> 24 & 255);
                        byte srcRed = (byte)(cancelEnabled[outputList + i] >> 16 & 255);
                        byte srcGreen = (byte)(cancelEnabled[outputList + i] >> 8 & 255);
                        byte srcBlue = (byte)(cancelEnabled[outputList + i] & 255);
                        // Partial coverage scales all channels because they are premultiplied; (x
                        // * c + 255) >> 8 with x = 180 and c = 200 gives (36000 + 255) >> 8 = 141.
                        if (activeCancel[optionsMap + i] < 255)
                        {
                            srcRed = (byte)((srcRed * activeCancel[optionsMap + i] + 255) >> 8);
                            srcGreen = (byte)((srcGreen * activeCancel[optionsMap + i] + 255) >> 8);
                            srcBlue = (byte)((srcBlue * activeCancel[optionsMap + i] + 255) >> 8);
                            srcAlpha = (byte)((srcAlpha * activeCancel[optionsMap + i] + 255) >> 8);
                        }
                        // A source with alpha 0 stays at 0 after scaling and cannot change the
                        // pixel, so it is skipped.
                        if (srcAlpha != 0)
                        {
                            byte dstAlpha = (byte)(versionCache[rootContainer + i] >> 24 & 255);
                            byte dstRed = (byte)(versionCache[rootContainer + i] >> 16 & 255);
                            byte dstGreen = (byte)(versionCache[rootContainer + i] >> 8 & 255);
                            byte dstBlue = (byte)(versionCache[rootContainer + i] & 255);
                            // These hold 255 - Da and 255 - Sa, which weight the part of each
                            // colour that lies outside the other's alpha.
                            byte invDstAlpha = (byte)(255 - dstAlpha);
                            byte invSrcAlpha = (byte)(255 - srcAlpha);
                            // Exclusion on premultiplied values: Sc * Da + Dc * Sa - 2 * Sc * Dc,
                            // plus the two outside terms, all on a 255 * 255 scale before >> 8.
                            // With both opaque, Sc = 100 and Dc = 200: 25500 + 51000 - 40000 + 0 +
                            // 0 + 255 = 36755, and 36755 >> 8 = 143, close to 100 + 200 - 2 * 100
                            // * 200 / 255.
                            dstRed = (byte)((srcRed * dstAlpha + dstRed * srcAlpha - 2 * srcRed * dstRed + srcRed * invDstAlpha + dstRed * invSrcAlpha + 255) >> 8);
                            dstGreen = (byte)((srcGreen * dstAlpha + dstGreen * srcAlpha - 2 * srcGreen * dstGreen + srcGreen * invDstAlpha + dstGreen * invSrcAlpha + 255) >> 8);
                            dstBlue = (byte)((srcBlue * dstAlpha + dstBlue * srcAlpha - 2 * srcBlue * dstBlue + srcBlue * invDstAlpha + dstBlue * invSrcAlpha + 255) >> 8);
                            // Source-over alpha is computed after the colours because they still
                            // need the old Da.
                            dstAlpha = (byte)(srcAlpha + dstAlpha - (srcAlpha * dstAlpha + 255 >> 8));
                            // Repacked in the same ARGB order it was read.
                            versionCache[rootContainer + i] = (dstAlpha << 24) + (dstRed << 16) + (dstGreen << 8) + dstBlue;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Solid packed ARGB colour form with coverage taken from outputList starting at
        /// activeCancel. The colour is unpacked afresh for each covered pixel because scaling
        /// overwrites the locals.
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
                            byte invDstAlpha = (byte)(255 - dstAlpha);
                            byte invSrcAlpha = (byte)(255 - srcAlpha);
                            dstRed = (byte)((srcRed * dstAlpha + dstRed * srcAlpha - 2 * srcRed * dstRed + srcRed * invDstAlpha + dstRed * invSrcAlpha + 255) >> 8);
                            dstGreen = (byte)((srcGreen * dstAlpha + dstGreen * srcAlpha - 2 * srcGreen * dstGreen + srcGreen * invDstAlpha + dstGreen * invSrcAlpha + 255) >> 8);
                            dstBlue = (byte)((srcBlue * dstAlpha + dstBlue * srcAlpha - 2 * srcBlue * dstBlue + srcBlue * invDstAlpha + dstBlue * invSrcAlpha + 255) >> 8);
                            dstAlpha = (byte)(srcAlpha + dstAlpha - (srcAlpha * dstAlpha + 255 >> 8));
                            versionCache[rootContainer + i] = (dstAlpha << 24) + (dstRed << 16) + (dstGreen << 8) + dstBlue;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Byte-buffer form: pixels are 4 bytes each in R, G, B, A order at offset + 4 * i on both
        /// sides, with one coverage byte per pixel at optionsMap + i. Each pixel buffer needs 4 *
        /// containerCache bytes past its offset.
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
                            byte invDstAlpha = (byte)(255 - dstAlpha);
                            byte invSrcAlpha = (byte)(255 - srcAlpha);
                            // Over a fully transparent pixel (Da = 0, Dc = 0) only the srcRed *
                            // invDstAlpha term survives. So Sc = 100 gives (25500 + 255) >> 8 =
                            // 100, and the source shows through unchanged.
                            dstRed = (byte)((srcRed * dstAlpha + dstRed * srcAlpha - 2 * srcRed * dstRed + srcRed * invDstAlpha + dstRed * invSrcAlpha + 255) >> 8);
                            dstGreen = (byte)((srcGreen * dstAlpha + dstGreen * srcAlpha - 2 * srcGreen * dstGreen + srcGreen * invDstAlpha + dstGreen * invSrcAlpha + 255) >> 8);
                            dstBlue = (byte)((srcBlue * dstAlpha + dstBlue * srcAlpha - 2 * srcBlue * dstBlue + srcBlue * invDstAlpha + dstBlue * invSrcAlpha + 255) >> 8);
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
        /// Solid-colour form for RGBA bytes. The colour is packed ARGB with alpha in the top byte,
        /// while the destination bytes run R, G, B, A.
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
                            byte invDstAlpha = (byte)(255 - dstAlpha);
                            byte invSrcAlpha = (byte)(255 - srcAlpha);
                            dstRed = (byte)((srcRed * dstAlpha + dstRed * srcAlpha - 2 * srcRed * dstRed + srcRed * invDstAlpha + dstRed * invSrcAlpha + 255) >> 8);
                            dstGreen = (byte)((srcGreen * dstAlpha + dstGreen * srcAlpha - 2 * srcGreen * dstGreen + srcGreen * invDstAlpha + dstGreen * invSrcAlpha + 255) >> 8);
                            dstBlue = (byte)((srcBlue * dstAlpha + dstBlue * srcAlpha - 2 * srcBlue * dstBlue + srcBlue * invDstAlpha + dstBlue * invSrcAlpha + 255) >> 8);
                            // An opaque source, Sa = 255, makes the result 255 for any Da, since
                            // (255 * Da + 255) >> 8 equals Da.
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
    }
}
