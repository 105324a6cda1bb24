/*
 * Composites a source onto a destination pixel buffer in place, one pixel at a time, using the
 * hard-light blend on premultiplied 8-bit channels with source-over alpha. Each AspectQueue
 * override pairs a destination layout with a source. The destination layouts are packed 32-bit
 * ARGB ints, 4-byte RGBA, opaque 3-byte RGB and opaque 1-byte gray. The source is either a buffer
 * read at its own offset or one packed color used for every pixel. A coverage byte array, read
 * from its own offset, decides per pixel whether the source is applied and how strongly. The class
 * has no fields, so each call depends only on its arguments and the caller's arrays.
 */
using MivaFen.Rendering.Internal;
namespace MivaFen.Render.Xamarin.Android
{
    internal class ProjectService : AspectQueue
    {
        public ProjectService()
            : base()
        {
        }

        /// <summary>
        /// Blends containerCache packed ARGB source ints starting at cancelEnabled[outputList] into
        /// packed ARGB destination ints starting at versionCache[rootContainer], with
        /// activeCancel[optionsMap + i] as the coverage of pixel i. Every array needs
        /// containerCache entries past its offset; otherwise an IndexOutOfRangeException is thrown
        /// partway through, after earlier pixels have already been written. A count of zero or less
        /// writes nothing.
        /// </summary>
        internal override void FreeDialog(int[] versionCache, int rootContainer, int containerCache, int[] cancelEnabled, int outputList, byte[] activeCancel, int optionsMap)
        {
            // Unchecked makes the narrowing byte casts below truncate instead of throwing when the
            // build turns on overflow checking.
            unchecked
            {
                for (int i = 0; i < containerCache; i++)
                {
                    // Zero coverage leaves the destination pixel untouched and skips reading
                    // either color.
                    if (activeCancel[optionsMap + i] != 0)
                    {
                        // Alpha sits in the top byte, then red, green and blue; the & 255 keeps
                        // only the low byte, dropping the sign bits that the shift copies down
                        // from a negative int.
                        byte srcAlpha = (byte)(cancelEnabled[outputList + i] >> 24 & 255);
                        byte srcRed = (byte)(cancelEnabled[outputList + i] >> 16 & 255);
                        byte srcGreen = (byte)(cancelEnabled[outputList + i] >> 8 & 255);
                        byte srcBlue = (byte)(cancelEnabled[outputList + i] & 255);
                        // Full coverage of 255 skips scaling. Partial coverage multiplies every
                        // channel, colour included, because the channels are premultiplied; (x * c
                        // + 255) >> 8 approximates x * c / 255, so x = 200 and c = 128 give (25600
                        // + 255) >> 8 = 100.
                        if (activeCancel[optionsMap + i] < 255)
                        {
                            srcAlpha = (byte)((srcAlpha * activeCancel[optionsMap + i] + 255) >> 8);
                            srcRed = (byte)((srcRed * activeCancel[optionsMap + i] + 255) >> 8);
                            srcGreen = (byte)((srcGreen * activeCancel[optionsMap + i] + 255) >> 8);
                            srcBlue = (byte)((srcBlue * activeCancel[optionsMap + i] + 255) >> 8);
                        }
                        // Scaling keeps a zero alpha at 0, since (0 * c + 255) >> 8 = 0, and keeps
                        // any nonzero alpha at 1 or more. This test therefore drops only sources
                        // that were already fully transparent.
                        if (srcAlpha != 0)
                        {
                            byte dstAlpha = (byte)(versionCache[rootContainer + i] >> 24 & 255);
                            byte dstRed = (byte)(versionCache[rootContainer + i] >> 16 & 255);
                            byte dstGreen = (byte)(versionCache[rootContainer + i] >> 8 & 255);
                            byte dstBlue = (byte)(versionCache[rootContainer + i] & 255);
                            // These hold 255 - Da and 255 - Sa, which weight the part of each
                            // colour lying outside the other's alpha; alphaProduct is the Sa * Da
                            // term of the screen branch.
                            byte invDstAlpha = (byte)(255 - dstAlpha);
                            byte invSrcAlpha = (byte)(255 - srcAlpha);
                            int alphaProduct = srcAlpha * dstAlpha;
                            // Hard light chooses its branch from the source. When 2 * Sc < Sa it
                            // multiplies (2 * Sc * Dc); otherwise it screens (Sa * Da - 2 * (Da -
                            // Dc) * (Sa - Sc)). Both branches add the two outside terms, all on a
                            // 255 * 255 scale, and >> 8 scales back. For example, Sc = 50, Sa =
                            // 200, Dc = 100, Da = 255: 100 < 200, so 10000 + 0 + 100 * 55 = 15500,
                            // and 15500 >> 8 = 60.
                            dstRed = (byte)(((2 * srcRed < srcAlpha ? 2 * srcRed * dstRed + srcRed * invDstAlpha + dstRed * invSrcAlpha : alphaProduct - 2 * (dstAlpha - dstRed) * (srcAlpha - srcRed) + srcRed * invDstAlpha + dstRed * invSrcAlpha + 255)) >> 8);
                            // Screen-branch example: Sc = 150, Sa = 200, Dc = 100, Da = 255 gives
                            // 51000 - 2 * 155 * 50 + 0 + 5500 + 255 = 41255, and 41255 >> 8 = 161.
                            dstGreen = (byte)(((2 * srcGreen < srcAlpha ? 2 * srcGreen * dstGreen + srcGreen * invDstAlpha + dstGreen * invSrcAlpha : alphaProduct - 2 * (dstAlpha - dstGreen) * (srcAlpha - srcGreen) + srcGreen * invDstAlpha + dstGreen * invSrcAlpha + 255)) >> 8);
                            dstBlue = (byte)(((2 * srcBlue < srcAlpha ? 2 * srcBlue * dstBlue + srcBlue * invDstAlpha + dstBlue * invSrcAlpha : alphaProduct - 2 * (dstAlpha - dstBlue) * (srcAlpha - srcBlue) + srcBlue * invDstAlpha + dstBlue * invSrcAlpha + 255)) >> 8);
                            // Source-over alpha is Sa + Da - Sa * Da / 255, so Sa = 200 and Da =
                            // 100 give 300 - ((20000 + 255) >> 8) = 300 - 79 = 221. It comes after
                            // the three colour lines because those still read the pre-blend
                            // dstAlpha.
                            dstAlpha = (byte)(srcAlpha + dstAlpha - (srcAlpha * dstAlpha + 255 >> 8));
                            // Repacks the channels in the same ARGB order they were read; an alpha
                            // of 128 or more makes the int negative, which is the expected bit
                            // pattern.
                            versionCache[rootContainer + i] = (dstAlpha << 24) + (dstRed << 16) + (dstGreen << 8) + dstBlue;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same blend as the buffer overload above, but one packed ARGB colour, cancelEnabled, is
        /// used for every pixel, and coverage is read from outputList starting at activeCancel. The
        /// colour is unpacked again for each covered pixel because partial coverage overwrites the
        /// unpacked locals.
        /// </summary>
        internal override void FreeDialog(int[] versionCache, int rootContainer, int containerCache, int cancelEnabled, byte[] outputList, int activeCancel)
        {
            unchecked
            {
                for (int i = 0; i < containerCache; i++)
                {
                    // Coverage alone decides which pixels are visited; a colour whose alpha is 0
                    // still reaches the srcAlpha test and writes nothing.
                    if (outputList[activeCancel + i] != 0)
                    {
                        byte srcAlpha = (byte)(cancelEnabled >> 24 & 255);
                        byte srcRed = (byte)(cancelEnabled >> 16 & 255);
                        byte srcGreen = (byte)(cancelEnabled >> 8 & 255);
                        byte srcBlue = (byte)(cancelEnabled & 255);
                        if (outputList[activeCancel + i] < 255)
                        {
                            srcAlpha = (byte)((srcAlpha * outputList[activeCancel + i] + 255) >> 8);
                            srcRed = (byte)((srcRed * outputList[activeCancel + i] + 255) >> 8);
                            srcGreen = (byte)((srcGreen * outputList[activeCancel + i] + 255) >> 8);
                            srcBlue = (byte)((srcBlue * outputList[activeCancel + i] + 255) >> 8);
                        }
                        if (srcAlpha != 0)
                        {
                            byte dstAlpha = (byte)(versionCache[rootContainer + i] >> 24 & 255);
                            byte dstRed = (byte)(versionCache[rootContainer + i] >> 16 & 255);
                            byte dstGreen = (byte)(versionCache[rootContainer + i] >> 8 & 255);
                            byte dstBlue = (byte)(versionCache[rootContainer + i] & 255);
                            byte invDstAlpha = (byte)(255 - dstAlpha);
                            byte invSrcAlpha = (byte)(255 - srcAlpha);
                            int alphaProduct = srcAlpha * dstAlpha;
                            dstRed = (byte)(((2 * srcRed < srcAlpha ? 2 * srcRed * dstRed + srcRed * invDstAlpha + dstRed * invSrcAlpha : alphaProduct - 2 * (dstAlpha - dstRed) * (srcAlpha - srcRed) + srcRed * invDstAlpha + dstRed * invSrcAlpha + 255)) >> 8);
                            dstGreen = (byte)(((2 * srcGreen < srcAlpha ? 2 * srcGreen * dstGreen + srcGreen * invDstAlpha + dstGreen * invSrcAlpha : alphaProduct - 2 * (dstAlpha - dstGreen) * (srcAlpha - srcGreen) + srcGreen * invDstAlpha + dstGreen * invSrcAlpha + 255)) >> 8);
                            dstBlue = (byte)(((2 * srcBlue < srcAlpha ? 2 * srcBlue * dstBlue + srcBlue * invDstAlpha + dstBlue * invSrcAlpha : alphaProduct - 2 * (dstAlpha - dstBlue) * (srcAlpha - srcBlue) + srcBlue * invDstAlpha + dstBlue * invSrcAlpha + 255)) >> 8);
                            dstAlpha = (byte)(srcAlpha + dstAlpha - (srcAlpha * dstAlpha + 255 >> 8));
                            versionCache[rootContainer + i] = (dstAlpha << 24) + (dstRed << 16) + (dstGreen << 8) + dstBlue;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Byte-buffer form: source and destination pixels are 4 bytes each in R, G, B, A order, so
        /// pixel i sits at offset + 4 * i, while coverage stays one byte per pixel at optionsMap +
        /// i. Each pixel buffer needs 4 * containerCache bytes past its offset.
        /// </summary>
        internal override void FreeDialog(byte[] versionCache, int rootContainer, int containerCache, byte[] cancelEnabled, int outputList, byte[] activeCancel, int optionsMap)
        {
            unchecked
            {
                for (int i = 0; i < containerCache; i++)
                {
                    if (activeCancel[optionsMap + i] != 0)
                    {
                        // Bytes go straight into the channels; unlike the packed form, alpha comes
                        // last here.
                        byte srcRed = cancelEnabled[outputList + 4 * i];
                        byte srcGreen = cancelEnabled[outputList + 4 * i + 1];
                        byte srcBlue = cancelEnabled[outputList + 4 * i + 2];
                        byte srcAlpha = cancelEnabled[outputList + 4 * i + 3];
                        if (activeCancel[optionsMap + i] < 255)
                        {
                            srcAlpha = (byte)((srcAlpha * activeCancel[optionsMap + i] + 255) >> 8);
                            srcRed = (byte)((srcRed * activeCancel[optionsMap + i] + 255) >> 8);
                            srcGreen = (byte)((srcGreen * activeCancel[optionsMap + i] + 255) >> 8);
                            srcBlue = (byte)((srcBlue * activeCancel[optionsMap + i] + 255) >> 8);
                        }
                        if (srcAlpha != 0)
                        {
                            byte dstRed = versionCache[rootContainer + 4 * i];
                            byte dstGreen = versionCache[rootContainer + 4 * i + 1];
                            byte dstBlue = versionCache[rootContainer + 4 * i + 2];
                            byte dstAlpha = versionCache[rootContainer + 4 * i + 3];
                            byte invDstAlpha = (byte)(255 - dstAlpha);
                            byte invSrcAlpha = (byte)(255 - srcAlpha);
                            int alphaProduct = srcAlpha * dstAlpha;
                            dstRed = (byte)(((2 * srcRed < srcAlpha ? 2 * srcRed * dstRed + srcRed * invDstAlpha + dstRed * invSrcAlpha : alphaProduct - 2 * (dstAlpha - dstRed) * (srcAlpha - srcRed) + srcRed * invDstAlpha + dstRed * invSrcAlpha + 255)) >> 8);
                            dstGreen = (byte)(((2 * srcGreen < srcAlpha ? 2 * srcGreen * dstGreen + srcGreen * invDstAlpha + dstGreen * invSrcAlpha : alphaProduct - 2 * (dstAlpha - dstGreen) * (srcAlpha - srcGreen) + srcGreen * invDstAlpha + dstGreen * invSrcAlpha + 255)) >> 8);
                            dstBlue = (byte)(((2 * srcBlue < srcAlpha ? 2 * srcBlue * dstBlue + srcBlue * invDstAlpha + dstBlue * invSrcAlpha : alphaProduct - 2 * (dstAlpha - dstBlue) * (srcAlpha - srcBlue) + srcBlue * invDstAlpha + dstBlue * invSrcAlpha + 255)) >> 8);
                            dstAlpha = (byte)(srcAlpha + dstAlpha - (srcAlpha * dstAlpha + 255 >> 8));
                            // Written back in place in the same R, G, B, A order they were read,
                            // alpha included.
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
        /// Solid-colour form for 4-byte RGBA destinations. The colour argument is still packed ARGB
        /// with alpha in the top byte, while the destination bytes run R, G, B, A, so the two
        /// orders differ.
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
                            srcAlpha = (byte)((srcAlpha * outputList[activeCancel + i] + 255) >> 8);
                            srcRed = (byte)((srcRed * outputList[activeCancel + i] + 255) >> 8);
                            srcGreen = (byte)((srcGreen * outputList[activeCancel + i] + 255) >> 8);
                            srcBlue = (byte)((srcBlue * outputList[activeCancel + i] + 255) >> 8);
                        }
                        if (srcAlpha != 0)
                        {
                            byte dstRed = versionCache[rootContainer + 4 * i];
                            byte dstGreen = versionCache[rootContainer + 4 * i + 1];
                            byte dstBlue = versionCache[rootContainer + 4 * i + 2];
                            byte dstAlpha = versionCache[rootContainer + 4 * i + 3];
                            byte invDstAlpha = (byte)(255 - dstAlpha);
                            byte invSrcAlpha = (byte)(255 - srcAlpha);
                            int alphaProduct = srcAlpha * dstAlpha;
                            dstRed = (byte)(((2 * srcRed < srcAlpha ? 2 * srcRed * dstRed + srcRed * invDstAlpha + dstRed * invSrcAlpha : alphaProduct - 2 * (dstAlpha - dstRed) * (srcAlpha - srcRed) + srcRed * invDstAlpha + dstRed * invSrcAlpha + 255)) >> 8);
                            dstGreen = (byte)(((2 * srcGreen < srcAlpha ? 2 * srcGreen * dstGreen + srcGreen * invDstAlpha + dstGreen * invSrcAlpha : alphaProduct - 2 * (dstAlpha - dstGreen) * (srcAlpha - srcGreen) + srcGreen * invDstAlpha + dstGreen * invSrcAlpha + 255)) >> 8);
                            dstBlue = (byte)(((2 * srcBlue < srcAlpha ? 2 * srcBlue * dstBlue + srcBlue * invDstAlpha + dstBlue * invSrcAlpha : alphaProduct - 2 * (dstAlpha - dstBlue) * (srcAlpha - srcBlue) + srcBlue * invDstAlpha + dstBlue * invSrcAlpha + 255)) >> 8);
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
        /// Opaque 3-byte destination: pixels are R, G, B at rootContainer + 3 * i with no alpha
        /// byte, so Da is fixed at 255. That makes invDstAlpha 0 and alphaProduct 255 * Sa, and no
        /// alpha is written back. The source is still 4-byte RGBA at outputList + 4 * i, so the two
        /// buffers advance at different strides.
        /// </summary>
        internal override void OrderMenuItem(byte[] versionCache, int rootContainer, int containerCache, byte[] cancelEnabled, int outputList, byte[] activeCancel, int optionsMap)
        {
            unchecked
            {
                // Nothing in the loop assigns this value, so it is set once before the loop.
                byte dstAlpha = 255;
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
                            srcAlpha = (byte)((srcAlpha * activeCancel[optionsMap + i] + 255) >> 8);
                            srcRed = (byte)((srcRed * activeCancel[optionsMap + i] + 255) >> 8);
                            srcGreen = (byte)((srcGreen * activeCancel[optionsMap + i] + 255) >> 8);
                            srcBlue = (byte)((srcBlue * activeCancel[optionsMap + i] + 255) >> 8);
                        }
                        if (srcAlpha != 0)
                        {
                            byte dstRed = versionCache[rootContainer + 3 * i];
                            byte dstGreen = versionCache[rootContainer + 3 * i + 1];
                            byte dstBlue = versionCache[rootContainer + 3 * i + 2];
                            // With Da fixed at 255 this is 0, so the srcRed * invDstAlpha term
                            // adds nothing.
                            byte invDstAlpha = (byte)(255 - dstAlpha);
                            byte invSrcAlpha = (byte)(255 - srcAlpha);
                            int alphaProduct = srcAlpha * dstAlpha;
                            // Opaque example: Sc = 200, Sa = 255, Dc = 64. Since 400 >= 255 the
                            // screen branch runs: 65025 - 2 * 191 * 55 + 0 + 0 + 255 = 44270, and
                            // 44270 >> 8 = 172.
                            dstRed = (byte)(((2 * srcRed < srcAlpha ? 2 * srcRed * dstRed + srcRed * invDstAlpha + dstRed * invSrcAlpha : alphaProduct - 2 * (dstAlpha - dstRed) * (srcAlpha - srcRed) + srcRed * invDstAlpha + dstRed * invSrcAlpha + 255)) >> 8);
                            dstGreen = (byte)(((2 * srcGreen < srcAlpha ? 2 * srcGreen * dstGreen + srcGreen * invDstAlpha + dstGreen * invSrcAlpha : alphaProduct - 2 * (dstAlpha - dstGreen) * (srcAlpha - srcGreen) + srcGreen * invDstAlpha + dstGreen * invSrcAlpha + 255)) >> 8);
                            dstBlue = (byte)(((2 * srcBlue < srcAlpha ? 2 * srcBlue * dstBlue + srcBlue * invDstAlpha + dstBlue * invSrcAlpha : alphaProduct - 2 * (dstAlpha - dstBlue) * (srcAlpha - srcBlue) + srcBlue * invDstAlpha + dstBlue * invSrcAlpha + 255)) >> 8);
                            versionCache[rootContainer + 3 * i] = dstRed;
                            versionCache[rootContainer + 3 * i + 1] = dstGreen;
                            versionCache[rootContainer + 3 * i + 2] = dstBlue;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Solid packed ARGB colour blended onto the opaque 3-byte RGB destination, with coverage
        /// read from outputList at activeCancel; the per-pixel steps match the buffer overload
        /// above.
        /// </summary>
        internal override void OrderMenuItem(byte[] versionCache, int rootContainer, int containerCache, int cancelEnabled, byte[] outputList, int activeCancel)
        {
            unchecked
            {
                byte dstAlpha = 255;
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
                            srcAlpha = (byte)((srcAlpha * outputList[activeCancel + i] + 255) >> 8);
                            srcRed = (byte)((srcRed * outputList[activeCancel + i] + 255) >> 8);
                            srcGreen = (byte)((srcGreen * outputList[activeCancel + i] + 255) >> 8);
                            srcBlue = (byte)((srcBlue * outputList[activeCancel + i] + 255) >> 8);
                        }
                        if (srcAlpha != 0)
                        {
                            byte dstRed = versionCache[rootContainer + 3 * i];
                            byte dstGreen = versionCache[rootContainer + 3 * i + 1];
                            byte dstBlue = versionCache[rootContainer + 3 * i + 2];
                            byte invDstAlpha = (byte)(255 - dstAlpha);
                            byte invSrcAlpha = (byte)(255 - srcAlpha);
                            int alphaProduct = srcAlpha * dstAlpha;
                            dstRed = (byte)(((2 * srcRed < srcAlpha ? 2 * srcRed * dstRed + srcRed * invDstAlpha + dstRed * invSrcAlpha : alphaProduct - 2 * (dstAlpha - dstRed) * (srcAlpha - srcRed) + srcRed * invDstAlpha + dstRed * invSrcAlpha + 255)) >> 8);
                            dstGreen = (byte)(((2 * srcGreen < srcAlpha ? 2 * srcGreen * dstGreen + srcGreen * invDstAlpha + dstGreen * invSrcAlpha : alphaProduct - 2 * (dstAlpha - dstGreen) * (srcAlpha - srcGreen) + srcGreen * invDstAlpha + dstGreen * invSrcAlpha + 255)) >> 8);
                            dstBlue = (byte)(((2 * srcBlue < srcAlpha ? 2 * srcBlue * dstBlue + srcBlue * invDstAlpha + dstBlue * invSrcAlpha : alphaProduct - 2 * (dstAlpha - dstBlue) * (srcAlpha - srcBlue) + srcBlue * invDstAlpha + dstBlue * invSrcAlpha + 255)) >> 8);
                            versionCache[rootContainer + 3 * i] = dstRed;
                            versionCache[rootContainer + 3 * i + 1] = dstGreen;
                            versionCache[rootContainer + 3 * i + 2] = dstBlue;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Opaque 8-bit gray destination, one byte per pixel at rootContainer + i. The source is
        /// gray plus alpha, 2 bytes per pixel at outputList + 2 * i. A single channel is blended
        /// with the same hard-light branch test, and Da is fixed at 255.
        /// </summary>
        internal override void OpenNode(byte[] versionCache, int rootContainer, int containerCache, byte[] cancelEnabled, int outputList, byte[] activeCancel, int optionsMap)
        {
            unchecked
            {
                byte dstAlpha = 255;
                for (int i = 0; i < containerCache; i++)
                {
                    if (activeCancel[optionsMap + i] != 0)
                    {
                        // Gray comes first in each source pair, alpha second.
                        byte srcGray = cancelEnabled[outputList + 2 * i];
                        byte srcAlpha = cancelEnabled[outputList + 2 * i + 1];
                        if (activeCancel[optionsMap + i] < 255)
                        {
                            srcAlpha = (byte)((srcAlpha * activeCancel[optionsMap + i] + 255) >> 8);
                            srcGray = (byte)((srcGray * activeCancel[optionsMap + i] + 255) >> 8);
                        }
                        if (srcAlpha != 0)
                        {
                            byte dstGray = versionCache[rootContainer + i];
                            byte invDstAlpha = (byte)(255 - dstAlpha);
                            byte invSrcAlpha = (byte)(255 - srcAlpha);
                            int alphaProduct = srcAlpha * dstAlpha;
                            // Example: Sg = 40, Sa = 128, Dg = 200. Since 80 < 128 the multiply
                            // branch gives 2 * 40 * 200 + 0 + 200 * 127 = 41400, and 41400 >> 8 =
                            // 161.
                            dstGray = (byte)(((2 * srcGray < srcAlpha ? 2 * srcGray * dstGray + srcGray * invDstAlpha + dstGray * invSrcAlpha : alphaProduct - 2 * (dstAlpha - dstGray) * (srcAlpha - srcGray) + srcGray * invDstAlpha + dstGray * invSrcAlpha + 255)) >> 8);
                            versionCache[rootContainer + i] = dstGray;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Solid-colour gray form: the int holds alpha in bits 8 to 15 and gray in the low byte,
        /// and coverage comes from outputList starting at activeCancel.
        /// </summary>
        internal override void OpenNode(byte[] versionCache, int rootContainer, int containerCache, int cancelEnabled, byte[] outputList, int activeCancel)
        {
            unchecked
            {
                byte dstAlpha = 255;
                for (int i = 0; i < containerCache; i++)
                {
                    if (outputList[activeCancel + i] != 0)
                    {
                        // Only the low 16 bits are read, unlike the 32-bit ARGB colours of the
                        // other overloads; higher bits are ignored.
                        byte srcAlpha = (byte)(cancelEnabled >> 8 & 255);
                        byte srcGray = (byte)(cancelEnabled & 255);
                        if (outputList[activeCancel + i] < 255)
                        {
                            srcAlpha = (byte)((srcAlpha * outputList[activeCancel + i] + 255) >> 8);
                            srcGray = (byte)((srcGray * outputList[activeCancel + i] + 255) >> 8);
                        }
                        if (srcAlpha != 0)
                        {
                            byte dstGray = versionCache[rootContainer + i];
                            byte invDstAlpha = (byte)(255 - dstAlpha);
                            byte invSrcAlpha = (byte)(255 - srcAlpha);
                            int alphaProduct = srcAlpha * dstAlpha;
                            dstGray = (byte)(((2 * srcGray < srcAlpha ? 2 * srcGray * dstGray + srcGray * invDstAlpha + dstGray * invSrcAlpha : alphaProduct - 2 * (dstAlpha - dstGray) * (srcAlpha - srcGray) + srcGray * invDstAlpha + dstGray * invSrcAlpha + 255)) >> 8);
                            versionCache[rootContainer + i] = dstGray;
                        }
                    }
                }
            }
        }
    }
}
