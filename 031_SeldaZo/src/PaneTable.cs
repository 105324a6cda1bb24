/*
 * Blends a run of pixels into a destination buffer under a per-pixel coverage mask. Each color
 * channel uses a two-branch, color-dodge style formula, and alpha uses the usual union. Each
 * method name covers one destination layout and has two overloads: one reads a source span pixel
 * by pixel, the other blends one solid color given as a packed int. The layouts are packed ARGB
 * ints, four bytes R,G,B,A, three bytes R,G,B treated as opaque, and one gray byte with a
 * gray-plus-alpha source. Every overload walks count pixels from the given offsets, skips pixels
 * whose coverage or scaled alpha is zero, and writes in place.
 */
namespace SeldaZo
{
    /// <summary>
    /// Overrides the blend entry points of ProcessToken and declares no fields, so one instance can
    /// work on any buffers.
    /// </summary>
    internal class PaneTable : ProcessToken
    {
        /// <summary>
        /// Packed-ARGB destination with a packed-ARGB source span. nextPath/userDataHeader are the
        /// destination and its start index, variableHandle is the pixel count,
        /// categoryAvailable/currentPropStore are the source and its start, and
        /// firstContainer/activeUserData are the coverage bytes and their start. Each array must
        /// hold variableHandle entries past its offset.
        /// </summary>
        internal override void SplitReference(int[] nextPath, int userDataHeader, int variableHandle, int[] categoryAvailable, int currentPropStore, byte[] firstContainer, int activeUserData)
        {
            byte dstAlpha;
            byte dstRed;
            byte dstGreen;
            byte dstBlue;
            byte srcAlpha;
            byte srcRed;
            byte srcGreen;
            byte srcBlue;
            for (int i = 0; i < variableHandle; i++)
            {
                // Coverage 0 leaves the destination pixel untouched, and the source is not even
                // read.
                if (firstContainer[activeUserData + i] != 0)
                {
                    // Alpha sits in bits 24 to 31. The & 255 mask is needed because >> on a
                    // negative int (alpha 128 or more) fills with sign bits.
                    srcAlpha = (byte)(categoryAvailable[currentPropStore + i] >> 24 & 255);
                    srcRed = (byte)(categoryAvailable[currentPropStore + i] >> 16 & 255);
                    srcGreen = (byte)(categoryAvailable[currentPropStore + i] >> 8 & 255);
                    srcBlue = (byte)(categoryAvailable[currentPropStore + i] & 255);
                    // Full coverage (255) keeps the source alpha as is; partial coverage scales
                    // it, so alpha 200 at coverage 128 gives (25600 + 255) >> 8 = 100.
                    if (firstContainer[activeUserData + i] < 255)
                    {
                        srcAlpha = (byte)((int)(srcAlpha * firstContainer[activeUserData + i] + 255) >> 8);
                    }
                    // A source whose alpha ends at zero contributes nothing. Skipping it also
                    // keeps the division by srcAlpha in the second branch from seeing zero.
                    if (srcAlpha != 0)
                    {
                        dstAlpha = (byte)(nextPath[userDataHeader + i] >> 24 & 255);
                        dstRed = (byte)(nextPath[userDataHeader + i] >> 16 & 255);
                        dstGreen = (byte)(nextPath[userDataHeader + i] >> 8 & 255);
                        dstBlue = (byte)(nextPath[userDataHeader + i] & 255);
                        byte invDstAlpha = (byte)(255 - dstAlpha);
                        byte invSrcAlpha = (byte)(255 - srcAlpha);
                        // These products form the branch test: srcChannel*dstAlpha +
                        // dstChannel*srcAlpha is compared against srcAlpha*dstAlpha.
                        int dstRedScaled = (int)(dstRed * srcAlpha);
                        int dstGreenScaled = (int)(dstGreen * srcAlpha);
                        int dstBlueScaled = (int)(dstBlue * srcAlpha);
                        int srcRedScaled = srcRed * dstAlpha;
                        int srcGreenScaled = srcGreen * dstAlpha;
                        int srcBlueScaled = srcBlue * dstAlpha;
                        int alphaProduct = (int)(srcAlpha * dstAlpha);
                        // The first branch is alphaProduct + src*(255-dstAlpha) +
                        // dst*(255-srcAlpha), with +255 >> 8 standing in for division by 255.
                        // Opaque 200 over opaque 100: 51000 + 25500 >= 65025, so the result is
                        // (65025 + 255) >> 8 = 255. The second branch divides dst*srcAlpha by 255
                        // - (src<<8)/srcAlpha. Opaque 50 over opaque 100 gives 25500 / (255 - 50)
                        // = 124 plus a zero tail term. The cast to byte keeps the low 8 bits.
                        dstRed = (byte)((srcRedScaled + dstRedScaled >= alphaProduct) ? (alphaProduct + (int)srcRed * (int)invDstAlpha + (int)dstRed * (int)invSrcAlpha + 255 >> 8) : (dstRedScaled / (255 - ((int)srcRed << 8) / (int)srcAlpha) + ((int)srcRed * (int)invDstAlpha + (int)dstRed * (int)invSrcAlpha + 255 >> 8)));
                        dstGreen = (byte)((srcGreenScaled + dstGreenScaled >= alphaProduct) ? (alphaProduct + (int)srcGreen * (int)invDstAlpha + (int)dstGreen * (int)invSrcAlpha + 255 >> 8) : (dstGreenScaled / (255 - ((int)srcGreen << 8) / (int)srcAlpha) + ((int)srcGreen * (int)invDstAlpha + (int)dstGreen * (int)invSrcAlpha + 255 >> 8)));
                        dstBlue = (byte)((srcBlueScaled + dstBlueScaled >= alphaProduct) ? (alphaProduct + (int)srcBlue * (int)invDstAlpha + (int)dstBlue * (int)invSrcAlpha + 255 >> 8) : (dstBlueScaled / (255 - ((int)srcBlue << 8) / (int)srcAlpha) + ((int)srcBlue * (int)invDstAlpha + (int)dstBlue * (int)invSrcAlpha + 255 >> 8)));
                        // The result alpha is srcAlpha + dstAlpha - srcAlpha*dstAlpha/255; 128
                        // over 128 gives 256 - ((16384 + 255) >> 8) = 256 - 64 = 192.
                        dstAlpha = (byte)((int)srcAlpha + dstAlpha - (srcAlpha * dstAlpha + 255 >> 8));
                        // Repacks as ARGB. Shifting alpha into bit 31 can make the int negative,
                        // which the extraction masks handle when the pixel is read again.
                        nextPath[userDataHeader + i] = ((int)dstAlpha << 24) + ((int)dstRed << 16) + ((int)dstGreen << 8) + (int)dstBlue;
                    }
                }
            }
        }

        /// <summary>
        /// Packed-ARGB destination blended with one solid color, categoryAvailable. The mask at
        /// currentPropStore/firstContainer still varies per pixel, so the color's alpha is rescaled
        /// inside the loop for each pixel.
        /// </summary>
        internal override void SplitReference(int[] nextPath, int userDataHeader, int variableHandle, int categoryAvailable, byte[] currentPropStore, int firstContainer)
        {
            byte dstAlpha;
            byte dstRed;
            byte dstGreen;
            byte dstBlue;
            byte srcAlpha;
            byte srcRed;
            byte srcGreen;
            byte srcBlue;
            for (int i = 0; i < variableHandle; i++)
            {
                if (currentPropStore[firstContainer + i] != 0)
                {
                    // The color is unpacked again for every pixel because srcAlpha is overwritten
                    // by the coverage scaling below.
                    srcAlpha = (byte)(categoryAvailable >> 24 & 255);
                    srcRed = (byte)(categoryAvailable >> 16 & 255);
                    srcGreen = (byte)(categoryAvailable >> 8 & 255);
                    srcBlue = (byte)(categoryAvailable & 255);
                    if (currentPropStore[firstContainer + i] < 255)
                    {
                        srcAlpha = (byte)((int)(srcAlpha * currentPropStore[firstContainer + i] + 255) >> 8);
                    }
                    if (srcAlpha != 0)
                    {
                        dstAlpha = (byte)(nextPath[userDataHeader + i] >> 24 & 255);
                        dstRed = (byte)(nextPath[userDataHeader + i] >> 16 & 255);
                        dstGreen = (byte)(nextPath[userDataHeader + i] >> 8 & 255);
                        dstBlue = (byte)(nextPath[userDataHeader + i] & 255);
                        byte invDstAlpha = (byte)(255 - dstAlpha);
                        byte invSrcAlpha = (byte)(255 - srcAlpha);
                        int dstRedScaled = (int)(dstRed * srcAlpha);
                        int dstGreenScaled = (int)(dstGreen * srcAlpha);
                        int dstBlueScaled = (int)(dstBlue * srcAlpha);
                        int srcRedScaled = srcRed * dstAlpha;
                        int srcGreenScaled = srcGreen * dstAlpha;
                        int srcBlueScaled = srcBlue * dstAlpha;
                        int alphaProduct = (int)(srcAlpha * dstAlpha);
                        // Same per-channel formula and branch test as the span overload; only
                        // where the source values come from differs.
                        dstRed = (byte)((srcRedScaled + dstRedScaled >= alphaProduct) ? (alphaProduct + (int)srcRed * (int)invDstAlpha + (int)dstRed * (int)invSrcAlpha + 255 >> 8) : (dstRedScaled / (255 - ((int)srcRed << 8) / (int)srcAlpha) + ((int)srcRed * (int)invDstAlpha + (int)dstRed * (int)invSrcAlpha + 255 >> 8)));
                        dstGreen = (byte)((srcGreenScaled + dstGreenScaled >= alphaProduct) ? (alphaProduct + (int)srcGreen * (int)invDstAlpha + (int)dstGreen * (int)invSrcAlpha + 255 >> 8) : (dstGreenScaled / (255 - ((int)srcGreen << 8) / (int)srcAlpha) + ((int)srcGreen * (int)invDstAlpha + (int)dstGreen * (int)invSrcAlpha + 255 >> 8)));
                        dstBlue = (byte)((srcBlueScaled + dstBlueScaled >= alphaProduct) ? (alphaProduct + (int)srcBlue * (int)invDstAlpha + (int)dstBlue * (int)invSrcAlpha + 255 >> 8) : (dstBlueScaled / (255 - ((int)srcBlue << 8) / (int)srcAlpha) + ((int)srcBlue * (int)invDstAlpha + (int)dstBlue * (int)invSrcAlpha + 255 >> 8)));
                        dstAlpha = (byte)((int)srcAlpha + dstAlpha - (srcAlpha * dstAlpha + 255 >> 8));
                        nextPath[userDataHeader + i] = ((int)dstAlpha << 24) + ((int)dstRed << 16) + ((int)dstGreen << 8) + (int)dstBlue;
                    }
                }
            }
        }

        /// <summary>
        /// Four-byte-per-pixel buffers in R, G, B, A order for both destination and source, indexed
        /// at offset + 4*i. The coverage array stays one byte per pixel at activeUserData + i.
        /// </summary>
        internal override void SplitReference(byte[] nextPath, int userDataHeader, int variableHandle, byte[] categoryAvailable, int currentPropStore, byte[] firstContainer, int activeUserData)
        {
            for (int i = 0; i < variableHandle; i++)
            {
                if (firstContainer[activeUserData + i] != 0)
                {
                    // Byte order here is R, G, B, A, unlike the packed ints, where alpha is the
                    // top byte.
                    byte srcRed = categoryAvailable[currentPropStore + 4 * i];
                    byte srcGreen = categoryAvailable[currentPropStore + 4 * i + 1];
                    byte srcBlue = categoryAvailable[currentPropStore + 4 * i + 2];
                    byte srcAlpha = categoryAvailable[currentPropStore + 4 * i + 3];
                    if (firstContainer[activeUserData + i] < 255)
                    {
                        srcAlpha = (byte)((int)(srcAlpha * firstContainer[activeUserData + i] + 255) >> 8);
                    }
                    if (srcAlpha != 0)
                    {
                        byte dstRed = nextPath[userDataHeader + 4 * i];
                        byte dstGreen = nextPath[userDataHeader + 4 * i + 1];
                        byte dstBlue = nextPath[userDataHeader + 4 * i + 2];
                        byte dstAlpha = nextPath[userDataHeader + 4 * i + 3];
                        byte invDstAlpha = (byte)(255 - dstAlpha);
                        byte invSrcAlpha = (byte)(255 - srcAlpha);
                        int dstRedScaled = (int)(dstRed * srcAlpha);
                        int dstGreenScaled = (int)(dstGreen * srcAlpha);
                        int dstBlueScaled = (int)(dstBlue * srcAlpha);
                        int srcRedScaled = (int)(srcRed * dstAlpha);
                        int srcGreenScaled = (int)(srcGreen * dstAlpha);
                        int srcBlueScaled = (int)(srcBlue * dstAlpha);
                        int alphaProduct = (int)(srcAlpha * dstAlpha);
                        dstRed = (byte)((srcRedScaled + dstRedScaled >= alphaProduct) ? (alphaProduct + (int)srcRed * (int)invDstAlpha + (int)dstRed * (int)invSrcAlpha + 255 >> 8) : (dstRedScaled / (255 - ((int)srcRed << 8) / (int)srcAlpha) + ((int)srcRed * (int)invDstAlpha + (int)dstRed * (int)invSrcAlpha + 255 >> 8)));
                        dstGreen = (byte)((srcGreenScaled + dstGreenScaled >= alphaProduct) ? (alphaProduct + (int)srcGreen * (int)invDstAlpha + (int)dstGreen * (int)invSrcAlpha + 255 >> 8) : (dstGreenScaled / (255 - ((int)srcGreen << 8) / (int)srcAlpha) + ((int)srcGreen * (int)invDstAlpha + (int)dstGreen * (int)invSrcAlpha + 255 >> 8)));
                        dstBlue = (byte)((srcBlueScaled + dstBlueScaled >= alphaProduct) ? (alphaProduct + (int)srcBlue * (int)invDstAlpha + (int)dstBlue * (int)invSrcAlpha + 255 >> 8) : (dstBlueScaled / (255 - ((int)srcBlue << 8) / (int)srcAlpha) + ((int)srcBlue * (int)invDstAlpha + (int)dstBlue * (int)invSrcAlpha + 255 >> 8)));
                        dstAlpha = (byte)((int)srcAlpha + dstAlpha - (srcAlpha * dstAlpha + 255 >> 8));
                        // Channels are written back to the same positions they were read from,
                        // with alpha updated by the same union as in the packed overloads.
                        nextPath[userDataHeader + 4 * i] = dstRed;
                        nextPath[userDataHeader + 4 * i + 1] = dstGreen;
                        nextPath[userDataHeader + 4 * i + 2] = dstBlue;
                        nextPath[userDataHeader + 4 * i + 3] = dstAlpha;
                    }
                }
            }
        }

        /// <summary>
        /// Solid packed-ARGB color onto the four-byte R, G, B, A buffer. The color's alpha comes
        /// from bits 24 to 31, while the destination is addressed by byte position.
        /// </summary>
        internal override void SplitReference(byte[] nextPath, int userDataHeader, int variableHandle, int categoryAvailable, byte[] currentPropStore, int firstContainer)
        {
            byte dstAlpha;
            byte dstRed;
            byte dstGreen;
            byte dstBlue;
            byte srcAlpha;
            byte srcRed;
            byte srcGreen;
            byte srcBlue;
            for (int i = 0; i < variableHandle; i++)
            {
                if (currentPropStore[firstContainer + i] != 0)
                {
                    srcAlpha = (byte)(categoryAvailable >> 24 & 255);
                    srcRed = (byte)(categoryAvailable >> 16 & 255);
                    srcGreen = (byte)(categoryAvailable >> 8 & 255);
                    srcBlue = (byte)(categoryAvailable & 255);
                    if (currentPropStore[firstContainer + i] < 255)
                    {
                        srcAlpha = (byte)((int)(srcAlpha * currentPropStore[firstContainer + i] + 255) >> 8);
                    }
                    if (srcAlpha != 0)
                    {
                        // The order in which the four bytes are read does not matter; each lands
                        // in its own variable before any write.
                        dstGreen = nextPath[userDataHeader + 4 * i + 1];
                        dstBlue = nextPath[userDataHeader + 4 * i + 2];
                        dstAlpha = nextPath[userDataHeader + 4 * i + 3];
                        dstRed = nextPath[userDataHeader + 4 * i];
                        byte invDstAlpha = (byte)(255 - dstAlpha);
                        byte invSrcAlpha = (byte)(255 - srcAlpha);
                        int dstRedScaled = (int)(dstRed * srcAlpha);
                        int dstGreenScaled = (int)(dstGreen * srcAlpha);
                        int dstBlueScaled = (int)(dstBlue * srcAlpha);
                        int srcRedScaled = (int)(srcRed * dstAlpha);
                        int srcGreenScaled = (int)(srcGreen * dstAlpha);
                        int srcBlueScaled = (int)(srcBlue * dstAlpha);
                        int alphaProduct = (int)(srcAlpha * dstAlpha);
                        dstRed = (byte)((srcRedScaled + dstRedScaled >= alphaProduct) ? (alphaProduct + (int)srcRed * (int)invDstAlpha + (int)dstRed * (int)invSrcAlpha + 255 >> 8) : (dstRedScaled / (255 - ((int)srcRed << 8) / (int)srcAlpha) + ((int)srcRed * (int)invDstAlpha + (int)dstRed * (int)invSrcAlpha + 255 >> 8)));
                        dstGreen = (byte)((srcGreenScaled + dstGreenScaled >= alphaProduct) ? (alphaProduct + (int)srcGreen * (int)invDstAlpha + (int)dstGreen * (int)invSrcAlpha + 255 >> 8) : (dstGreenScaled / (255 - ((int)srcGreen << 8) / (int)srcAlpha) + ((int)srcGreen * (int)invDstAlpha + (int)dstGreen * (int)invSrcAlpha + 255 >> 8)));
                        dstBlue = (byte)((srcBlueScaled + dstBlueScaled >= alphaProduct) ? (alphaProduct + (int)srcBlue * (int)invDstAlpha + (int)dstBlue * (int)invSrcAlpha + 255 >> 8) : (dstBlueScaled / (255 - ((int)srcBlue << 8) / (int)srcAlpha) + ((int)srcBlue * (int)invDstAlpha + (int)dstBlue * (int)invSrcAlpha + 255 >> 8)));
                        dstAlpha = (byte)((int)srcAlpha + dstAlpha - (srcAlpha * dstAlpha + 255 >> 8));
                        nextPath[userDataHeader + 4 * i] = dstRed;
                        nextPath[userDataHeader + 4 * i + 1] = dstGreen;
                        nextPath[userDataHeader + 4 * i + 2] = dstBlue;
                        nextPath[userDataHeader + 4 * i + 3] = dstAlpha;
                    }
                }
            }
        }

        /// <summary>
        /// Three-byte-per-pixel R, G, B destination with a four-byte R, G, B, A source span. The
        /// destination has no alpha channel and is treated as opaque, so dstAlpha is fixed at 255
        /// and never written.
        /// </summary>
        internal override void AllocateXmlFile(byte[] nextPath, int userDataHeader, int variableHandle, byte[] categoryAvailable, int currentPropStore, byte[] firstContainer, int activeUserData)
        {
            // With dstAlpha at 255, invDstAlpha is 0, so the src*(255-dstAlpha) term drops out and
            // alphaProduct equals 255*srcAlpha.
            byte dstAlpha = byte.MaxValue;
            for (int i = 0; i < variableHandle; i++)
            {
                if (firstContainer[activeUserData + i] != 0)
                {
                    byte srcRed = categoryAvailable[currentPropStore + 4 * i];
                    byte srcGreen = categoryAvailable[currentPropStore + 4 * i + 1];
                    byte srcBlue = categoryAvailable[currentPropStore + 4 * i + 2];
                    byte srcAlpha = categoryAvailable[currentPropStore + 4 * i + 3];
                    if (firstContainer[activeUserData + i] < 255)
                    {
                        srcAlpha = (byte)((int)(srcAlpha * firstContainer[activeUserData + i] + 255) >> 8);
                    }
                    if (srcAlpha != 0)
                    {
                        // The destination stride is 3 while the source stride is 4, so the two
                        // indexes advance at different rates.
                        byte dstRed = nextPath[userDataHeader + 3 * i];
                        byte dstGreen = nextPath[userDataHeader + 3 * i + 1];
                        byte dstBlue = nextPath[userDataHeader + 3 * i + 2];
                        byte invDstAlpha = (byte)(255 - dstAlpha);
                        byte invSrcAlpha = (byte)(255 - srcAlpha);
                        int dstGreenScaled = (int)(dstGreen * srcAlpha);
                        int dstBlueScaled = (int)(dstBlue * srcAlpha);
                        int dstRedScaled = (int)(dstRed * srcAlpha);
                        int srcGreenScaled = (int)(srcGreen * dstAlpha);
                        int srcBlueScaled = (int)(srcBlue * dstAlpha);
                        int srcRedScaled = (int)(srcRed * dstAlpha);
                        int alphaProduct = (int)(srcAlpha * dstAlpha);
                        // The order of the channel computations does not matter, because each
                        // formula reads only its own channel.
                        dstGreen = (byte)((srcGreenScaled + dstGreenScaled >= alphaProduct) ? (alphaProduct + (int)srcGreen * (int)invDstAlpha + (int)dstGreen * (int)invSrcAlpha + 255 >> 8) : (dstGreenScaled / (255 - ((int)srcGreen << 8) / (int)srcAlpha) + ((int)srcGreen * (int)invDstAlpha + (int)dstGreen * (int)invSrcAlpha + 255 >> 8)));
                        dstBlue = (byte)((srcBlueScaled + dstBlueScaled >= alphaProduct) ? (alphaProduct + (int)srcBlue * (int)invDstAlpha + (int)dstBlue * (int)invSrcAlpha + 255 >> 8) : (dstBlueScaled / (255 - ((int)srcBlue << 8) / (int)srcAlpha) + ((int)srcBlue * (int)invDstAlpha + (int)dstBlue * (int)invSrcAlpha + 255 >> 8)));
                        dstRed = (byte)((srcRedScaled + dstRedScaled >= alphaProduct) ? (alphaProduct + (int)srcRed * (int)invDstAlpha + (int)dstRed * (int)invSrcAlpha + 255 >> 8) : (dstRedScaled / (255 - ((int)srcRed << 8) / (int)srcAlpha) + ((int)srcRed * (int)invDstAlpha + (int)dstRed * (int)invSrcAlpha + 255 >> 8)));
                        // Only color is stored back; there is no alpha byte to update.
                        nextPath[userDataHeader + 3 * i] = dstRed;
                        nextPath[userDataHeader + 3 * i + 1] = dstGreen;
                        nextPath[userDataHeader + 3 * i + 2] = dstBlue;
                    }
                }
            }
        }

        /// <summary>
        /// Solid packed-ARGB color onto the opaque three-byte R, G, B destination, with the fixed
        /// dstAlpha of 255 as in the span overload.
        /// </summary>
        internal override void AllocateXmlFile(byte[] nextPath, int userDataHeader, int variableHandle, int categoryAvailable, byte[] currentPropStore, int firstContainer)
        {
            byte dstAlpha = byte.MaxValue;
            byte dstRed;
            byte dstGreen;
            byte dstBlue;
            byte srcAlpha;
            byte srcRed;
            byte srcGreen;
            byte srcBlue;
            for (int i = 0; i < variableHandle; i++)
            {
                if (currentPropStore[firstContainer + i] != 0)
                {
                    srcAlpha = (byte)(categoryAvailable >> 24 & 255);
                    srcRed = (byte)(categoryAvailable >> 16 & 255);
                    srcGreen = (byte)(categoryAvailable >> 8 & 255);
                    srcBlue = (byte)(categoryAvailable & 255);
                    if (currentPropStore[firstContainer + i] < 255)
                    {
                        srcAlpha = (byte)((int)(srcAlpha * currentPropStore[firstContainer + i] + 255) >> 8);
                    }
                    if (srcAlpha != 0)
                    {
                        dstRed = nextPath[userDataHeader + 3 * i];
                        dstGreen = nextPath[userDataHeader + 3 * i + 1];
                        dstBlue = nextPath[userDataHeader + 3 * i + 2];
                        byte invDstAlpha = (byte)(255 - dstAlpha);
                        byte invSrcAlpha = (byte)(255 - srcAlpha);
                        int dstGreenScaled = (int)(dstGreen * srcAlpha);
                        int dstBlueScaled = (int)(dstBlue * srcAlpha);
                        int dstRedScaled = (int)(dstRed * srcAlpha);
                        int srcGreenScaled = (int)(srcGreen * dstAlpha);
                        int srcBlueScaled = (int)(srcBlue * dstAlpha);
                        int srcRedScaled = (int)(srcRed * dstAlpha);
                        int alphaProduct = (int)(srcAlpha * dstAlpha);
                        dstGreen = (byte)((srcGreenScaled + dstGreenScaled >= alphaProduct) ? (alphaProduct + (int)srcGreen * (int)invDstAlpha + (int)dstGreen * (int)invSrcAlpha + 255 >> 8) : (dstGreenScaled / (255 - ((int)srcGreen << 8) / (int)srcAlpha) + ((int)srcGreen * (int)invDstAlpha + (int)dstGreen * (int)invSrcAlpha + 255 >> 8)));
                        dstBlue = (byte)((srcBlueScaled + dstBlueScaled >= alphaProduct) ? (alphaProduct + (int)srcBlue * (int)invDstAlpha + (int)dstBlue * (int)invSrcAlpha + 255 >> 8) : (dstBlueScaled / (255 - ((int)srcBlue << 8) / (int)srcAlpha) + ((int)srcBlue * (int)invDstAlpha + (int)dstBlue * (int)invSrcAlpha + 255 >> 8)));
                        dstRed = (byte)((srcRedScaled + dstRedScaled >= alphaProduct) ? (alphaProduct + (int)srcRed * (int)invDstAlpha + (int)dstRed * (int)invSrcAlpha + 255 >> 8) : (dstRedScaled / (255 - ((int)srcRed << 8) / (int)srcAlpha) + ((int)srcRed * (int)invDstAlpha + (int)dstRed * (int)invSrcAlpha + 255 >> 8)));
                        nextPath[userDataHeader + 3 * i] = dstRed;
                        nextPath[userDataHeader + 3 * i + 1] = dstGreen;
                        nextPath[userDataHeader + 3 * i + 2] = dstBlue;
                    }
                }
            }
        }

        /// <summary>
        /// One-byte gray destination, treated as opaque like the RGB case. The source has two bytes
        /// per pixel: gray at currentPropStore + 2*i and its alpha in the byte after it.
        /// </summary>
        internal override void BatchBuildDisk(byte[] nextPath, int userDataHeader, int variableHandle, byte[] categoryAvailable, int currentPropStore, byte[] firstContainer, int activeUserData)
        {
            byte dstAlpha = byte.MaxValue;
            for (int i = 0; i < variableHandle; i++)
            {
                if (firstContainer[activeUserData + i] != 0)
                {
                    byte srcAlpha = categoryAvailable[currentPropStore + 2 * i + 1];
                    byte srcGray = categoryAvailable[currentPropStore + 2 * i];
                    if (firstContainer[activeUserData + i] < 255)
                    {
                        srcAlpha = (byte)((int)(srcAlpha * firstContainer[activeUserData + i] + 255) >> 8);
                    }
                    if (srcAlpha != 0)
                    {
                        byte dstGray = nextPath[userDataHeader + i];
                        byte invDstAlpha = (byte)(255 - dstAlpha);
                        byte invSrcAlpha = (byte)(255 - srcAlpha);
                        int dstGrayScaled = (int)(dstGray * srcAlpha);
                        int srcGrayScaled = (int)(srcGray * dstAlpha);
                        int alphaProduct = (int)(srcAlpha * dstAlpha);
                        // Applies the same two-branch formula to the single gray channel. At full
                        // coverage, gray 100 under source gray 200 with alpha 128 gives 51000 +
                        // 12800 >= 32640, so the result is (32640 + 0 + 100*127 + 255) >> 8 =
                        // 45595 >> 8 = 178.
                        dstGray = (byte)((srcGrayScaled + dstGrayScaled >= alphaProduct) ? (alphaProduct + (int)srcGray * (int)invDstAlpha + (int)dstGray * (int)invSrcAlpha + 255 >> 8) : (dstGrayScaled / (255 - ((int)srcGray << 8) / (int)srcAlpha) + ((int)srcGray * (int)invDstAlpha + (int)dstGray * (int)invSrcAlpha + 255 >> 8)));
                        nextPath[userDataHeader + i] = dstGray;
                    }
                }
            }
        }

        /// <summary>
        /// Solid gray color: the int carries gray in its low byte and alpha in bits 8 to 15, and
        /// its upper 16 bits are ignored.
        /// </summary>
        internal override void BatchBuildDisk(byte[] nextPath, int userDataHeader, int variableHandle, int categoryAvailable, byte[] currentPropStore, int firstContainer)
        {
            byte dstAlpha = byte.MaxValue;
            for (int i = 0; i < variableHandle; i++)
            {
                if (currentPropStore[firstContainer + i] != 0)
                {
                    byte srcAlpha = (byte)(categoryAvailable >> 8 & 255);
                    byte srcGray = (byte)(categoryAvailable & 255);
                    if (currentPropStore[firstContainer + i] < 255)
                    {
                        srcAlpha = (byte)((int)(srcAlpha * currentPropStore[firstContainer + i] + 255) >> 8);
                    }
                    if (srcAlpha != 0)
                    {
                        byte dstGray = nextPath[userDataHeader + i];
                        byte invDstAlpha = (byte)(255 - dstAlpha);
                        byte invSrcAlpha = (byte)(255 - srcAlpha);
                        int dstGrayScaled = (int)(dstGray * srcAlpha);
                        int srcGrayScaled = (int)(srcGray * dstAlpha);
                        int alphaProduct = (int)(srcAlpha * dstAlpha);
                        dstGray = (byte)((srcGrayScaled + dstGrayScaled >= alphaProduct) ? (alphaProduct + (int)srcGray * (int)invDstAlpha + (int)dstGray * (int)invSrcAlpha + 255 >> 8) : (dstGrayScaled / (255 - ((int)srcGray << 8) / (int)srcAlpha) + ((int)srcGray * (int)invDstAlpha + (int)dstGray * (int)invSrcAlpha + 255 >> 8)));
                        nextPath[userDataHeader + i] = dstGray;
                    }
                }
            }
        }
    }
}
