/*
 * Composites a run of source pixels into a destination buffer in place, weighting each source
 * pixel by a per-pixel coverage byte. Each method skips pixels with zero coverage and scales the
 * source alpha by the coverage. It then premultiplies source and destination channels by their
 * alphas and combines each channel as the larger of the two cross-weighted products, plus each
 * side's share outside the other's alpha, which gives a lighten-style blend. All arithmetic is
 * integer, with (x * y + 255) >> 8 standing in for x * y / 255. Overloads come in pairs, one
 * reading a source buffer at its own offset and one applying a single packed colour across the
 * run, for packed 32-bit ARGB, four-byte, three-byte opaque, one-byte and two-byte
 * value-plus-alpha layouts.
 */
using System;
using System.Linq;

namespace MivaFen.Render.Xamarin.Android
{
    /// <summary>
    /// Parameters keep their roles by position, not by name. In the source-buffer overloads the
    /// order is destination array, destination offset, pixel count, source array, source offset,
    /// coverage array, coverage offset. In the packed-colour overloads the order is destination
    /// array, destination offset, pixel count, colour, coverage array, coverage offset, so colorSet
    /// and generatorCount change meaning between the two forms.
    /// </summary>
    class ActivityService : DriveOptions
    {
        /// <summary>
        /// Blends 32-bit packed ARGB source pixels onto 32-bit packed ARGB destination pixels.
        /// Alpha sits in bits 24-31, and the other channels sit in bits 16-23, 8-15 and 0-7.
        /// </summary>
        internal override void RemoveDevice(int[] currentWindow, int managerLength, int currentMessage, int[] caption, int colorSet, byte[] generatorCount, int keywords)
        {
            byte srcAlpha, srcRed, srcGreen, srcBlue;
            byte invSrcRatio,invRatio;
            byte red, green, blue, alpha, newAlpha, redDst, blueDst, greenDst;
            // A pixel count of zero or less runs no iterations and leaves the destination
            // untouched.
            for (int j = 0; j < currentMessage; j++)
            {
                // Zero coverage leaves the destination pixel exactly as it was.
                if (generatorCount[keywords + j] != 0)
                {
                    srcAlpha = (byte)((caption[colorSet + j] >> 24) & 0xFF);
                    srcRed = (byte)((caption[colorSet + j] >> 16) & 0xFF);
                    srcGreen = (byte)((caption[colorSet + j] >> 8) & 0xFF);
                    srcBlue = (byte)(caption[colorSet + j] & 0xFF);
                    
                    // Coverage 255 keeps the source alpha unchanged; lower coverage scales it, for
                    // example alpha 200 at coverage 128 gives (25600 + 255) >> 8 = 100.
                    if (generatorCount[keywords + j] < 255)
                    {
                        srcAlpha = (byte)(((srcAlpha * generatorCount[keywords + j]) + 255) >> 8);
                    }

                    // The +255 rounding keeps any nonzero alpha times nonzero coverage at 1 or
                    // more, so this test skips only pixels whose own source alpha is 0.
                    if (srcAlpha != 0)
                    {                
                        // Premultiplies the source channels by the scaled alpha, so each channel
                        // is at most srcAlpha.
                        srcRed = (byte)(((srcRed * srcAlpha) + 255) >> 8);
                        srcGreen = (byte)(((srcGreen * srcAlpha) + 255) >> 8);
                        srcBlue = (byte)(((srcBlue * srcAlpha) + 255) >> 8);

                        alpha = (byte)((currentWindow[managerLength + j] >> 24) & 0xFF);
                        red = (byte)((currentWindow[managerLength + j] >> 16) & 0xFF);
                        green = (byte)((currentWindow[managerLength + j] >> 8) & 0xFF);
                        blue = (byte)(currentWindow[managerLength + j] & 0xFF);

                        // The destination is premultiplied by its own alpha before blending, so a
                        // fully transparent destination contributes nothing.
                        redDst = (byte)(((red * alpha) + 255) >> 8);
                        greenDst = (byte)(((green * alpha) + 255) >> 8);
                        blueDst = (byte)(((blue * alpha) + 255) >> 8);

                        // invSrcRatio is the part of the source lying outside the destination's
                        // coverage, and invRatio is the part of the destination lying outside the
                        // source's.
                        invSrcRatio = (byte)(255 - alpha);
                        invRatio = (byte)(255 - srcAlpha);

                        // The value built from the bits-16 channel lands in the variable blue and
                        // is written back at bits 16, so every channel returns to its own
                        // position. Example with both alphas 255, source 200 and destination 100:
                        // Max(51000, 25500) + 0 + 0 + 255 = 51255, and >> 8 gives 200, the lighter
                        // value.
                        blue = (byte)((Math.Max(srcRed * alpha, redDst * srcAlpha) + (srcRed * invSrcRatio) + (redDst * invRatio) + 255) >> 8);
                        green = (byte)((Math.Max(srcGreen * alpha, greenDst * srcAlpha) + (srcGreen * invSrcRatio) + (greenDst * invRatio) + 255) >> 8);
                        red = (byte)((Math.Max(srcBlue * alpha, blueDst * srcAlpha) + (srcBlue * invSrcRatio) + (blueDst * invRatio) + 255) >> 8);

                        // Union of the two alphas, a + b - a*b; for example 128 and 128 give 128 +
                        // 128 - 64 = 192.
                        newAlpha = (byte)(srcAlpha + alpha - ((srcAlpha * alpha + 255) >> 8));

                        // The blended channels are stored as the formula produced them,
                        // premultiplied, and are not divided back by newAlpha.
                        currentWindow[managerLength + j] = (newAlpha << 24) + (blue << 16) + (green << 8) + red;
                    }
                }
            }
        }

        /// <summary>
        /// Blends one packed ARGB colour, in caption, across a run of packed ARGB destination
        /// pixels, using colorSet as the coverage array and generatorCount as its offset.
        /// </summary>
        internal override void RemoveDevice(int[] currentWindow, int managerLength, int currentMessage, int caption, byte[] colorSet, int generatorCount)
        {
            byte red, green, blue, alpha, newAlpha;
            byte invSrcRatio;
            byte invRatio;
            // The colour channels are unpacked once outside the loop because they do not change
            // from pixel to pixel.
            byte srcRed = (byte)((caption >> 16) & 0xFF);
            byte srcGreen = (byte)((caption >> 8) & 0xFF);
            byte srcBlue = (byte)(caption & 0xFF);

            byte srcAlpha,srcRedVal,srcGreenVal,srcBlueValue;
            byte redDst,blueDst,greenDst;

            for (int j = 0; j < currentMessage; j++)
            {
                if (colorSet[generatorCount + j] != 0)
                {
                    // The alpha is reloaded for every pixel because the coverage scaling below
                    // overwrites it.
                    srcAlpha = (byte)((caption >> 24) & 0xFF);

                    if (colorSet[generatorCount + j] < 255)
                    {
                        srcAlpha = (byte)(((srcAlpha * colorSet[generatorCount + j]) + 255) >> 8);
                    }

                    if (srcAlpha != 0)
                    {                        
                        // The premultiplied values go into separate variables so that srcRed,
                        // srcGreen and srcBlue stay unscaled for the next pixel.
                        srcRedVal = (byte)(((srcRed * srcAlpha) + 255) >> 8);
                        srcGreenVal = (byte)(((srcGreen * srcAlpha) + 255) >> 8);
                        srcBlueValue = (byte)(((srcBlue * srcAlpha) + 255) >> 8);

                        alpha = (byte)((currentWindow[managerLength + j] >> 24) & 0xFF);
                        red = (byte)((currentWindow[managerLength + j] >> 16) & 0xFF);
                        green = (byte)((currentWindow[managerLength + j] >> 8) & 0xFF);
                        blue = (byte)(currentWindow[managerLength + j] & 0xFF);

                        redDst = (byte)(((red * alpha) + 255) >> 8);
                        greenDst = (byte)(((green * alpha) + 255) >> 8);
                        blueDst = (byte)(((blue * alpha) + 255) >> 8);

                        invSrcRatio = (byte)(255 - alpha);
                        invRatio = (byte)(255 - srcAlpha);

                        // Same lighten formula as the buffer overload, with blue again holding the
                        // bits-16 result.
                        blue = (byte)((Math.Max(srcRedVal * alpha, redDst * srcAlpha) + (srcRedVal * invSrcRatio) + (redDst * invRatio) + 255) >> 8);
                        green = (byte)((Math.Max(srcGreenVal * alpha, greenDst * srcAlpha) + (srcGreenVal * invSrcRatio) + (greenDst * invRatio) + 255) >> 8);
                        red = (byte)((Math.Max(srcBlueValue * alpha, blueDst * srcAlpha) + (srcBlueValue * invSrcRatio) + (blueDst * invRatio) + 255) >> 8);

                        newAlpha = (byte)(srcAlpha + alpha - ((srcAlpha * alpha + 255) >> 8));

                        currentWindow[managerLength + j] = (newAlpha << 24) + (blue << 16) + (green << 8) + red;
                    }
                }
            }
        }

        /// <summary>
        /// Blends four-byte source pixels onto four-byte destination pixels, each pixel stored as
        /// three colour bytes followed by alpha at offset 3, with a stride of 4 * j.
        /// </summary>
        internal override void RemoveDevice(byte[] currentWindow, int managerLength, int currentMessage, byte[] caption, int colorSet, byte[] generatorCount, int keywords)
        {
            byte srcAlpha, srcRed, srcGreen, srcBlue;
            byte invSrcRatio, invRatio;
            byte red, green, blue, alpha, newAlpha, redDst, blueDst, greenDst;
            for (int j = 0; j < currentMessage; j++)
            {
                if (generatorCount[keywords + j] != 0)
                {
                    // The source byte order is read as red, green, blue, alpha at offsets 0 to 3.
                    srcRed = caption[colorSet + 4 * j];
                    srcGreen = caption[colorSet + 4 * j + 1];
                    srcBlue = caption[colorSet + 4 * j + 2];
                    srcAlpha = caption[colorSet + 4 * j + 3];

                    if (generatorCount[keywords + j] < 255)
                    {
                        srcAlpha = (byte)(((srcAlpha * generatorCount[keywords + j]) + 255) >> 8);
                    }

                    if (srcAlpha != 0)
                    {
                        srcRed = (byte)(((srcRed * srcAlpha) + 255) >> 8);
                        srcGreen = (byte)(((srcGreen * srcAlpha) + 255) >> 8);
                        srcBlue = (byte)(((srcBlue * srcAlpha) + 255) >> 8);

                        // The destination uses the same four-byte order as the source.
                        red = currentWindow[managerLength + 4 * j];
                        green = currentWindow[managerLength + 4 * j + 1];
                        blue = currentWindow[managerLength + 4 * j + 2];
                        alpha = currentWindow[managerLength + 4 * j + 3];

                        redDst = (byte)(((red * alpha) + 255) >> 8);
                        greenDst = (byte)(((green * alpha) + 255) >> 8);
                        blueDst = (byte)(((blue * alpha) + 255) >> 8);

                        invSrcRatio = (byte)(255 - alpha);
                        invRatio = (byte)(255 - srcAlpha);

                        // Here the variable names match the byte order, so each channel is written
                        // back to its own offset.
                        red = (byte)((Math.Max(srcRed * alpha, redDst * srcAlpha) + (srcRed * invSrcRatio) + (redDst * invRatio) + 255) >> 8);
                        green = (byte)((Math.Max(srcGreen * alpha, greenDst * srcAlpha) + (srcGreen * invSrcRatio) + (greenDst * invRatio) + 255) >> 8);
                        blue = (byte)((Math.Max(srcBlue * alpha, blueDst * srcAlpha) + (srcBlue * invSrcRatio) + (blueDst * invRatio) + 255) >> 8);

                        // Example: source alpha 255 over any destination alpha gives 255 + a - a =
                        // 255, a fully opaque result.
                        newAlpha = (byte)(srcAlpha + alpha - ((srcAlpha * alpha + 255) >> 8));

                        currentWindow[managerLength + 4 * j] = red;
                        currentWindow[managerLength + 4 * j + 1] = green;
                        currentWindow[managerLength + 4 * j + 2] = blue;
                        currentWindow[managerLength + 4 * j + 3] = newAlpha;
                    }
                }
            }
        }

        /// <summary>
        /// Blends one packed ARGB colour into four-byte destination pixels, alpha at offset 3.
        /// </summary>
        internal override void RemoveDevice(byte[] currentWindow, int managerLength, int currentMessage, int caption, byte[] colorSet, int generatorCount)
        {
            byte red, green, blue, alpha, newAlpha;
            byte invSrcRatio;
            byte invRatio;
            // Bits 16-23 of the colour go to byte offset 0, bits 8-15 to offset 1 and bits 0-7 to
            // offset 2.
            byte srcRed = (byte)((caption >> 16) & 0xFF);
            byte srcGreen = (byte)((caption >> 8) & 0xFF);
            byte srcBlue = (byte)(caption & 0xFF);

            byte srcAlpha,srcRedVal,srcGreenVal,srcBlueValue;
            byte redDst, blueDst, greenDst;

            for (int j = 0; j < currentMessage; j++)
            {
                if (colorSet[generatorCount + j] != 0)
                {
                    // Reloaded for each pixel because coverage scaling replaces it.
                    srcAlpha = (byte)((caption >> 24) & 0xFF);

                    if (colorSet[generatorCount + j] < 255)
                    {
                        srcAlpha = (byte)(((srcAlpha * colorSet[generatorCount + j]) + 255) >> 8);
                    }

                    if (srcAlpha != 0)
                    {
                        srcRedVal = (byte)(((srcRed * srcAlpha) + 255) >> 8);
                        srcGreenVal = (byte)(((srcGreen * srcAlpha) + 255) >> 8);
                        srcBlueValue = (byte)(((srcBlue * srcAlpha) + 255) >> 8);

                        red = currentWindow[managerLength + 4 * j];
                        green = currentWindow[managerLength + 4 * j + 1];
                        blue = currentWindow[managerLength + 4 * j + 2];
                        alpha = currentWindow[managerLength + 4 * j + 3];

                        redDst = (byte)(((red * alpha) + 255) >> 8);
                        greenDst = (byte)(((green * alpha) + 255) >> 8);
                        blueDst = (byte)(((blue * alpha) + 255) >> 8);

                        invSrcRatio = (byte)(255 - alpha);
                        invRatio = (byte)(255 - srcAlpha);

                        red = (byte)((Math.Max(srcRedVal * alpha, redDst * srcAlpha) + (srcRedVal * invSrcRatio) + (redDst * invRatio) + 255) >> 8);
                        green = (byte)((Math.Max(srcGreenVal * alpha, greenDst * srcAlpha) + (srcGreenVal * invSrcRatio) + (greenDst * invRatio) + 255) >> 8);
                        blue = (byte)((Math.Max(srcBlueValue * alpha, blueDst * srcAlpha) + (srcBlueValue * invSrcRatio) + (blueDst * invRatio) + 255) >> 8);

                        newAlpha = (byte)(srcAlpha + alpha - ((srcAlpha * alpha + 255) >> 8));

                        currentWindow[managerLength + 4 * j] = red;
                        currentWindow[managerLength + 4 * j + 1] = green;
                        currentWindow[managerLength + 4 * j + 2] = blue;
                        currentWindow[managerLength + 4 * j + 3] = newAlpha;
                    }
                }
            }
        }


        /// <summary>
        /// Blends four-byte source pixels onto three-byte destination pixels that have no alpha
        /// byte, so the destination stride is 3 * j while the source stride stays 4 * j.
        /// </summary>
        internal override void ViewConnection(byte[] currentWindow, int managerLength, int currentMessage, byte[] caption, int colorSet, byte[] generatorCount, int keywords)
        {
            // The destination is treated as fully opaque. With alpha 255, redDst equals red (100
            // gives 25755 >> 8 = 100), and invSrcRatio is 0, which removes the source-outside
            // term.
            byte alpha = 255;

            byte srcAlpha, srcRed, srcGreen, srcBlue;
            byte invSrcRatio;
            byte red, green, blue, redDst, blueDst, greenDst;
            for (int j = 0; j < currentMessage; j++)
            {
                if (generatorCount[keywords + j] != 0)
                {
                    srcRed = caption[colorSet + 4 * j];
                    srcGreen = caption[colorSet + 4 * j + 1];
                    srcBlue = caption[colorSet + 4 * j + 2];
                    srcAlpha = caption[colorSet + 4 * j + 3];

                    if (generatorCount[keywords + j] < 255)
                    {
                        srcAlpha = (byte)(((srcAlpha * generatorCount[keywords + j]) + 255) >> 8);
                    }

                    if (srcAlpha != 0)
                    {
                        srcRed = (byte)(((srcRed * srcAlpha) + 255) >> 8);
                        srcGreen = (byte)(((srcGreen * srcAlpha) + 255) >> 8);
                        srcBlue = (byte)(((srcBlue * srcAlpha) + 255) >> 8);

                        red = currentWindow[managerLength + 3 * j];
                        green = currentWindow[managerLength + 3 * j + 1];
                        blue = currentWindow[managerLength + 3 * j + 2];

                        redDst = (byte)(((red * alpha) + 255) >> 8);
                        greenDst = (byte)(((green * alpha) + 255) >> 8);
                        blueDst = (byte)(((blue * alpha) + 255) >> 8);

                        invSrcRatio = (byte)(255 - alpha);

                        // With the destination opaque this reduces to Max(src * 255, dst *
                        // srcAlpha) + dst * (255 - srcAlpha). For example, premultiplied source 60
                        // at alpha 128 over destination 100 gives 15300 + 12700 + 255 = 28255, and
                        // >> 8 gives 110.
                        red = (byte)((Math.Max(srcRed * alpha, redDst * srcAlpha) + (srcRed * invSrcRatio) + (redDst * (255 - srcAlpha)) + 255) >> 8);
                        green = (byte)((Math.Max(srcGreen * alpha, greenDst * srcAlpha) + (srcGreen * invSrcRatio) + (greenDst * (255 - srcAlpha)) + 255) >> 8);
                        blue = (byte)((Math.Max(srcBlue * alpha, blueDst * srcAlpha) + (srcBlue * invSrcRatio) + (blueDst * (255 - srcAlpha)) + 255) >> 8);
                        
                        // No alpha is written back because the layout has no alpha byte.
                        currentWindow[managerLength + 3 * j] = red;
                        currentWindow[managerLength + 3 * j + 1] = green;
                        currentWindow[managerLength + 3 * j + 2] = blue;
                    }
                }
            }
        }

        /// <summary>
        /// Applies one packed ARGB colour to three-byte opaque destination pixels; bits 16-23 go to
        /// offset 0.
        /// </summary>
        internal override void ViewConnection(byte[] currentWindow, int managerLength, int currentMessage, int caption, byte[] colorSet, int generatorCount)
        {
            byte alpha = 255;
            byte red, green, blue;
            byte invSrcRatio;
            byte redDst, blueDst, greenDst;
            byte srcAlpha,srcRed, srcGreen, srcBlue;
            byte srcRedVal, srcGreenVal, srcBlueValue;

            srcRed = (byte)((caption >> 16) & 255);
            srcGreen = (byte)((caption >> 8) & 255);
            srcBlue = (byte)((caption) & 255);

            for (int j = 0; j < currentMessage; j++)
            {
                if (colorSet[generatorCount + j] != 0)
                {
                    // Reloaded per pixel since the coverage scaling below changes it.
                    srcAlpha = (byte)((caption >> 24) & 255);

                    if (colorSet[generatorCount + j] < 255)
                    {
                        srcAlpha = (byte)(((srcAlpha * colorSet[generatorCount + j]) + 255) >> 8);
                    }

                    if (srcAlpha != 0)
                    {
                        srcRedVal = (byte)(((srcRed * srcAlpha) + 255) >> 8);
                        srcGreenVal = (byte)(((srcGreen * srcAlpha) + 255) >> 8);
                        srcBlueValue = (byte)(((srcBlue * srcAlpha) + 255) >> 8);

                        red = currentWindow[managerLength + 3 * j];
                        green = currentWindow[managerLength + 3 * j + 1];
                        blue = currentWindow[managerLength + 3 * j + 2];

                        redDst = (byte)(((red * alpha) + 255) >> 8);
                        greenDst = (byte)(((green * alpha) + 255) >> 8);
                        blueDst = (byte)(((blue * alpha) + 255) >> 8);

                        invSrcRatio = (byte)(255 - alpha);

                        red = (byte)((Math.Max(srcRedVal * alpha, redDst * srcAlpha) + (srcRedVal * invSrcRatio) + (redDst * (255 - srcAlpha)) + 255) >> 8);
                        green = (byte)((Math.Max(srcGreenVal * alpha, greenDst * srcAlpha) + (srcGreenVal * invSrcRatio) + (greenDst * (255 - srcAlpha)) + 255) >> 8);
                        blue = (byte)((Math.Max(srcBlueValue * alpha, blueDst * srcAlpha) + (srcBlueValue * invSrcRatio) + (blueDst * (255 - srcAlpha)) + 255) >> 8);
                        
                        currentWindow[managerLength + 3 * j] = red;
                        currentWindow[managerLength + 3 * j + 1] = green;
                        currentWindow[managerLength + 3 * j + 2] = blue;
                    }
                }
            }
        }

        /// <summary>
        /// Blends two-byte source pixels onto one-byte destination pixels, with source and
        /// destination advancing at different strides (2 * j against j).
        /// </summary>
        internal override void SelectSymbol(byte[] currentWindow, int managerLength, int currentMessage, byte[] caption, int colorSet, byte[] generatorCount, int keywords)
        {
            // The single destination byte has no alpha of its own and is treated as opaque.
            byte alpha = 255;
            byte currentAlpha, alphaDst;
            byte srcAlpha, srcValue;

            for (int j = 0; j < currentMessage; j++)
            {
                if (generatorCount[keywords + j] != 0)
                {
                    // The source value sits at the even byte and its alpha at the odd byte.
                    srcValue = caption[colorSet + 2 * j];                
                    srcAlpha = caption[colorSet + 2 * j + 1];

                    if (generatorCount[keywords + j] < 255)
                    {
                        srcAlpha = (byte)(((srcAlpha * generatorCount[keywords + j]) + 255) >> 8);
                    }

                    if (srcAlpha != 0)
                    {
                        srcValue = (byte)(((srcValue * srcAlpha) + 255) >> 8);

                        currentAlpha = currentWindow[managerLength + j];
                        alphaDst = (byte)(((currentAlpha * alpha) + 255) >> 8);

                        // Same opaque-destination lighten formula as the three-byte case, applied
                        // to one channel. For example, premultiplied source 200 at alpha 255 over
                        // destination 100 gives 51000 + 0 + 255 = 51255, and >> 8 gives 200.
                        currentAlpha = (byte)((Math.Max(srcValue * alpha, alphaDst * srcAlpha) + (srcValue * (255 - alpha)) + (alphaDst * (255 - srcAlpha)) + 255) >> 8);
                        currentWindow[managerLength + j] = currentAlpha;
                    }
                }
            }
        }

        /// <summary>
        /// Applies one packed value to one-byte destination pixels; the value is in bits 0-7 and
        /// its alpha in bits 8-15 of caption.
        /// </summary>
        internal override void SelectSymbol(byte[] currentWindow, int managerLength, int currentMessage, int caption, byte[] colorSet, int generatorCount)
        {
            byte alpha = 255;
            byte currentAlpha, alphaDst;
            byte srcValue = (byte)(caption & 255);
            byte srcAlpha, srcPremultiplied;

            for (int j = 0; j < currentMessage; j++)
            {
                if (colorSet[generatorCount + j] != 0)
                {
                    // Reloaded per pixel because coverage scaling overwrites it.
                    srcAlpha = (byte)((caption >> 8) & 255);

                    if (colorSet[generatorCount + j] < 255)
                    {
                        srcAlpha = (byte)(((srcAlpha * colorSet[generatorCount + j]) + 255) >> 8);
                    }

                    if (srcAlpha != 0)
                    {
                        // Stored separately so that srcValue stays unscaled for the following
                        // pixels.
                        srcPremultiplied = (byte)(((srcValue * srcAlpha) + 255) >> 8);

                        currentAlpha = currentWindow[managerLength + j];
                        alphaDst = (byte)(((currentAlpha * alpha) + 255) >> 8);

                        currentAlpha = (byte)((Math.Max(srcPremultiplied * alpha, alphaDst * srcAlpha) + (srcPremultiplied * (255 - alpha)) + (alphaDst * (255 - srcAlpha)) + 255) >> 8);
                        currentWindow[managerLength + j] = currentAlpha;
                    }
                }
            }
        }

        /// <summary>
        /// Blends two-byte source pixels onto two-byte destination pixels, each pixel holding a
        /// value at the even byte and an alpha at the odd byte. Unlike the one-byte and three-byte
        /// cases, the destination alpha takes part in the blend and is updated.
        /// </summary>
        internal override void ResolvePage(byte[] currentWindow, int managerLength, int currentMessage, byte[] caption, int colorSet, byte[] generatorCount, int keywords)
        {
            byte currentAlpha, currentLuminance, luminanceDst;
            byte srcAlpha, srcLuminance;
            for (int j = 0; j < currentMessage; j++)
            {
                if (generatorCount[keywords + j] != 0)
                {
                    srcLuminance = caption[colorSet + 2 * j];
                    srcAlpha = caption[colorSet + 2 * j + 1];

                    if (generatorCount[keywords + j] < 255)
                    {
                        srcAlpha = (byte)(((srcAlpha * generatorCount[keywords + j]) + 255) >> 8);
                    }

                    if (srcAlpha != 0)
                    {
                        srcLuminance = (byte)(((srcLuminance * srcAlpha) + 255) >> 8);

                        currentLuminance = currentWindow[managerLength + 2 * j];
                        currentAlpha = currentWindow[managerLength + 2 * j + 1];

                        // The destination value is premultiplied by the destination's own alpha,
                        // which is read from the pixel rather than fixed at 255.
                        luminanceDst = (byte)(((currentLuminance * currentAlpha) + 255) >> 8);

                        // The old currentAlpha must still be in place here, which is why the alpha
                        // update comes on the next line and not before.
                        currentLuminance = (byte)((Math.Max(srcLuminance * currentAlpha, luminanceDst * srcAlpha) + (srcLuminance * (255 - currentAlpha)) + (luminanceDst * (255 - srcAlpha)) + 255) >> 8);
                        // Union alpha; for example source 128 over destination 128 gives 192.
                        currentAlpha = (byte)(srcAlpha + currentAlpha - ((srcAlpha * currentAlpha + 255) >> 8));

                        currentWindow[managerLength + 2 * j] = currentLuminance;
                        currentWindow[managerLength + 2 * j + 1] = currentAlpha;
                    }
                }
            }
        }

        /// <summary>
        /// Applies one packed value to two-byte value-plus-alpha pixels; the value is in bits 0-7
        /// and its alpha in bits 8-15 of caption.
        /// </summary>
        internal override void ResolvePage(byte[] currentWindow, int managerLength, int currentMessage, int caption, byte[] colorSet, int generatorCount)
        {
            byte currentAlpha, currentLuminance, luminanceDst;
            byte srcLuminance = (byte)((caption & 255));
            byte srcAlpha, srcPremultiplied;

            for (int j = 0; j < currentMessage; j++)
            {
                if (colorSet[generatorCount + j] != 0)
                {
                    // Reloaded per pixel since the coverage scaling replaces it.
                    srcAlpha = (byte)((caption >> 8) & 255);

                    if (colorSet[generatorCount + j] < 255)
                    {
                        srcAlpha = (byte)(((srcAlpha * colorSet[generatorCount + j]) + 255) >> 8);
                    }

                    if (srcAlpha != 0)
                    {
                        srcPremultiplied = (byte)(((srcLuminance * srcAlpha) + 255) >> 8);

                        currentLuminance = currentWindow[managerLength + 2 * j];
                        currentAlpha = currentWindow[managerLength + 2 * j + 1];

                        luminanceDst = (byte)(((currentLuminance * currentAlpha) + 255) >> 8);

                        currentLuminance = (byte)((Math.Max(srcPremultiplied * currentAlpha, luminanceDst * srcAlpha) + (srcPremultiplied * (255 - currentAlpha)) + (luminanceDst * (255 - srcAlpha)) + 255) >> 8);
                        currentAlpha = (byte)(srcAlpha + currentAlpha - ((srcAlpha * currentAlpha + 255) >> 8));

                        currentWindow[managerLength + 2 * j] = currentLuminance;
                        currentWindow[managerLength + 2 * j + 1] = currentAlpha;
                    }
                }
            }
        }
    }
}
