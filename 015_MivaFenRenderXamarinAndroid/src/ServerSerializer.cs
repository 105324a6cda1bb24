/*
 * Composites a source color onto a span of destination pixels in place, under a per-pixel coverage
 * mask, for several pixel layouts. Each method walks variable pixels: a mask byte of 0 skips the
 * pixel, a byte below 255 scales every source channel, and a resulting source alpha of 0 also
 * skips it. Source and destination channels are premultiplied by their alpha and joined as s + d −
 * s·d/256, with alpha joined the same way where the destination stores one. UncheckDisk writes
 * packed-int or four-byte pixels with alpha, EditActivator writes three-byte pixels treated as
 * opaque, and Clean writes one-byte gray pixels from gray-plus-alpha sources. In each pair, one
 * overload reads a source pixel per mask byte and the other applies one packed int color to the
 * whole span.
 */
using Android.Graphics;

namespace MivaFen.Render.Xamarin.Android
{
    /// <summary>
    /// Has no fields, so the methods share no state and calls may come in any order.
    /// </summary>
    internal class ServerSerializer : DeploymentSet
    {
        public ServerSerializer()
        {
        }

        /// <summary>
        /// Pixel i reads destination handlerDisposed[logID + i], source nextGenerator[timerLength +
        /// i] and mask keywordsList[firstHandler + i], so each array needs variable entries past
        /// its offset; a variable of zero or less leaves the destination untouched.
        /// </summary>
        internal override void UncheckDisk(int[] handlerDisposed, int logID, int variable, int[] nextGenerator, int timerLength, byte[] keywordsList, int firstHandler)
        {
            byte red, green, blue, alpha, shapeAlpha, shapeRed, shapeGreen, shapeBlue, shapeBlueShortened, shapeGreenShortened, shapeRedShortened;
            for (int i = 0; i < variable; i++)
            {
                // A zero mask byte skips the pixel, so the destination keeps its old value.
                if (keywordsList[firstHandler + i] != 0)
                {
                    // The & 0xFF keeps only eight bits: >> on an int is arithmetic, so a pixel
                    // whose top byte is 128 or more is negative and would otherwise carry sign
                    // bits into the cast.
                    shapeAlpha = (byte)((nextGenerator[timerLength + i] >> 24) & 0xFF);
                    shapeRed = (byte)((nextGenerator[timerLength + i] >> 16) & 0xFF);
                    shapeGreen = (byte)((nextGenerator[timerLength + i] >> 8) & 0xFF);
                    shapeBlue = (byte)((nextGenerator[timerLength + i]) & 0xFF);

                    // Coverage 255 needs no scaling, since (c * 255 + 255) >> 8 equals c for every
                    // byte, e.g. 100 gives 25755 >> 8 = 100; below 255 alpha and colors are all
                    // scaled, e.g. 200 at coverage 128 gives 25855 >> 8 = 100.
                    if (keywordsList[firstHandler + i] < 255)
                    {
                        shapeRed = (byte)((shapeRed * keywordsList[firstHandler + i] + 0xFF) >> 8);
                        shapeGreen = (byte)((shapeGreen * keywordsList[firstHandler + i] + 0xFF) >> 8);
                        shapeBlue = (byte)((shapeBlue * keywordsList[firstHandler + i] + 0xFF) >> 8);
                        shapeAlpha = (byte)((shapeAlpha * keywordsList[firstHandler + i] + 0xFF) >> 8);
                    }

                    // An alpha of zero, whether from the pixel itself or from coverage rounding it
                    // down, leaves the destination unchanged.
                    if (shapeAlpha != 0)
                    {
                        // Premultiplies the source; each result is named for the destination byte
                        // at the same bit position, so bits 16–23 of source and destination are
                        // joined together, and likewise bits 8–15 and 0–7. Example: 100 at alpha
                        // 128 gives (12800 + 255) >> 8 = 50.
                        shapeBlueShortened = (byte)((shapeRed * shapeAlpha + 0xFF) >> 8);
                        shapeGreenShortened = (byte)((shapeGreen * shapeAlpha + 0xFF) >> 8);
                        shapeRedShortened = (byte)((shapeBlue * shapeAlpha + 0xFF) >> 8);

                        alpha = (byte)((handlerDisposed[logID + i] >> 24) & 0xFF);
                        blue = (byte)((handlerDisposed[logID + i] >> 16) & 0xFF);
                        green = (byte)((handlerDisposed[logID + i] >> 8) & 0xFF);
                        red = (byte)((handlerDisposed[logID + i]) & 0xFF);

                        // The destination is premultiplied by its own stored alpha before the two
                        // are joined.
                        byte blueImgAlpha = (byte)((blue * alpha + 0xFF) >> 8);
                        byte greenImgAlpha = (byte)((green * alpha + 0xFF) >> 8);
                        byte redImgAlpha = (byte)((red * alpha + 0xFF) >> 8);

                        // Each channel becomes s + d − (s·d + 255)/256; e.g. s = 100, d = 200
                        // gives 100 + 200 − 79 = 221. The result stays within 0..255, since 255
                        // and 255 give 255 + 255 − 255 = 255.
                        blue = (byte)(shapeBlueShortened + blueImgAlpha - ((shapeBlueShortened * blueImgAlpha + 0xFF) >> 8));
                        green = (byte)(shapeGreenShortened + greenImgAlpha - ((shapeGreenShortened * greenImgAlpha + 0xFF) >> 8));
                        red = (byte)(shapeRedShortened + redImgAlpha - ((shapeRedShortened * redImgAlpha + 0xFF) >> 8));
                        // The same formula for alpha never yields less than either input alpha,
                        // because (s·d + 255) >> 8 never exceeds d.
                        alpha = (byte)(shapeAlpha + alpha - ((shapeAlpha * alpha + 0xFF) >> 8));

                        // Packs the result in the layout it was read in, with channels stored as
                        // blended and not divided by the new alpha; an alpha of 128 or more makes
                        // the int negative, and + acts as | because the four fields do not
                        // overlap.
                        handlerDisposed[logID + i] = (alpha << 24) + (blue << 16) + (green << 8) + (red);
                    }
                }
            }
        }

        /// <summary>
        /// Same blend as the overload above, but the single packed color nextGenerator is used for
        /// every pixel and only the mask, read from timerLength[keywordsList + i], varies per
        /// pixel.
        /// </summary>
        internal override void UncheckDisk(int[] handlerDisposed, int logID, int variable, int nextGenerator, byte[] timerLength, int keywordsList)
        {
            byte red, green, blue, alpha, shapeAlpha, shapeRed, shapeGreen, shapeBlue, shapeBlueShortened, shapeGreenShortened, shapeRedShortened;
            for (int i = 0; i < variable; i++)
            {
                if (timerLength[keywordsList + i] != 0)
                {
                    // The color is unpacked again for each pixel because coverage scaling below
                    // overwrites these locals.
                    shapeAlpha = (byte)((nextGenerator >> 24) & 0xFF);
                    shapeRed = (byte)((nextGenerator >> 16) & 0xFF);
                    shapeGreen = (byte)((nextGenerator >> 8) & 0xFF);
                    shapeBlue = (byte)((nextGenerator) & 0xFF);

                    if (timerLength[keywordsList + i] < 255)
                    {
                        shapeRed = (byte)((shapeRed * timerLength[keywordsList + i] + 0xFF) >> 8);
                        shapeGreen = (byte)((shapeGreen * timerLength[keywordsList + i] + 0xFF) >> 8);
                        shapeBlue = (byte)((shapeBlue * timerLength[keywordsList + i] + 0xFF) >> 8);
                        shapeAlpha = (byte)((shapeAlpha * timerLength[keywordsList + i] + 0xFF) >> 8);
                    }

                    if (shapeAlpha != 0)
                    {
                        shapeBlueShortened = (byte)((shapeRed * shapeAlpha + 0xFF) >> 8);
                        shapeGreenShortened = (byte)((shapeGreen * shapeAlpha + 0xFF) >> 8);
                        shapeRedShortened = (byte)((shapeBlue * shapeAlpha + 0xFF) >> 8);

                        alpha = (byte)((handlerDisposed[logID + i] >> 24) & 0xFF);
                        blue = (byte)((handlerDisposed[logID + i] >> 16) & 0xFF);
                        green = (byte)((handlerDisposed[logID + i] >> 8) & 0xFF);
                        red = (byte)((handlerDisposed[logID + i]) & 0xFF);

                        byte blueImgAlpha = (byte)((blue * alpha + 0xFF) >> 8);
                        byte greenImgAlpha = (byte)((green * alpha + 0xFF) >> 8);
                        byte redImgAlpha = (byte)((red * alpha + 0xFF) >> 8);

                        blue = (byte)(shapeBlueShortened + blueImgAlpha - ((shapeBlueShortened * blueImgAlpha + 0xFF) >> 8));
                        green = (byte)(shapeGreenShortened + greenImgAlpha - ((shapeGreenShortened * greenImgAlpha + 0xFF) >> 8));
                        red = (byte)(shapeRedShortened + redImgAlpha - ((shapeRedShortened * redImgAlpha + 0xFF) >> 8));
                        alpha = (byte)(shapeAlpha + alpha - ((shapeAlpha * alpha + 0xFF) >> 8));

                        handlerDisposed[logID + i] = (alpha << 24) + (blue << 16) + (green << 8) + (red);
                    }
                }
            }
        }

        /// <summary>
        /// Byte-array form of the first overload: source and destination pixels are four bytes each
        /// at timerLength + 4·i and logID + 4·i, while the mask still holds one byte per pixel at
        /// firstHandler + i.
        /// </summary>
        internal override void UncheckDisk(byte[] handlerDisposed, int logID, int variable, byte[] nextGenerator, int timerLength, byte[] keywordsList, int firstHandler)
        {
            byte red, green, blue, alpha, shapeAlpha, shapeRed, shapeGreen, shapeBlue, shapeBlueShortened, shapeGreenShortened, shapeRedShortened;
            for (int i = 0; i < variable; i++)
            {
                if (keywordsList[firstHandler + i] != 0)
                {
                    // Offset 3 is the alpha in both source and destination; the other three source
                    // bytes are read in offset order 0, 1, 2.
                    shapeRed = nextGenerator[timerLength + 4 * i];
                    shapeGreen = nextGenerator[timerLength + 4 * i + 1];
                    shapeBlue = nextGenerator[timerLength + 4 * i + 2];
                    shapeAlpha = nextGenerator[timerLength + 4 * i + 3];

                    if (keywordsList[firstHandler + i] < 255)
                    {
                        shapeRed = (byte)((shapeRed * keywordsList[firstHandler + i] + 0xFF) >> 8);
                        shapeGreen = (byte)((shapeGreen * keywordsList[firstHandler + i] + 0xFF) >> 8);
                        shapeBlue = (byte)((shapeBlue * keywordsList[firstHandler + i] + 0xFF) >> 8);
                        shapeAlpha = (byte)((shapeAlpha * keywordsList[firstHandler + i] + 0xFF) >> 8);
                    }

                    if (shapeAlpha != 0)
                    {
                        // shapeBlueShortened comes from source offset 0 and is joined with
                        // destination offset 0 below, so every byte offset blends with the same
                        // offset.
                        shapeBlueShortened = (byte)((shapeRed * shapeAlpha + 0xFF) >> 8);
                        shapeGreenShortened = (byte)((shapeGreen * shapeAlpha + 0xFF) >> 8);
                        shapeRedShortened = (byte)((shapeBlue * shapeAlpha + 0xFF) >> 8);

                        blue = handlerDisposed[logID + 4 * i];
                        green = handlerDisposed[logID + 4 * i + 1];
                        red = handlerDisposed[logID + 4 * i + 2];
                        alpha = handlerDisposed[logID + 4 * i + 3];

                        byte blueImgAlpha = (byte)((blue * alpha + 0xFF) >> 8);
                        byte greenImgAlpha = (byte)((green * alpha + 0xFF) >> 8);
                        byte redImgAlpha = (byte)((red * alpha + 0xFF) >> 8);

                        blue = (byte)(shapeBlueShortened + blueImgAlpha - ((shapeBlueShortened * blueImgAlpha + 0xFF) >> 8));
                        green = (byte)(shapeGreenShortened + greenImgAlpha - ((shapeGreenShortened * greenImgAlpha + 0xFF) >> 8));
                        red = (byte)(shapeRedShortened + redImgAlpha - ((shapeRedShortened * redImgAlpha + 0xFF) >> 8));
                        alpha = (byte)(shapeAlpha + alpha - ((shapeAlpha * alpha + 0xFF) >> 8));

                        // All four bytes are written back, including the combined alpha at offset
                        // 3.
                        handlerDisposed[logID + 4 * i] = blue;
                        handlerDisposed[logID + 4 * i + 1] = green;
                        handlerDisposed[logID + 4 * i + 2] = red;
                        handlerDisposed[logID + 4 * i + 3] = alpha;
                    }
                }
            }
        }

        /// <summary>
        /// One packed int color over four-byte destination pixels under a mask: the int's bits
        /// 24–31 are the alpha, bits 16–23 blend into destination byte 0, bits 8–15 into byte 1 and
        /// bits 0–7 into byte 2.
        /// </summary>
        internal override void UncheckDisk(byte[] handlerDisposed, int logID, int variable, int nextGenerator, byte[] timerLength, int keywordsList)
        {
            byte red, green, blue, alpha, shapeAlpha, shapeRed, shapeGreen, shapeBlue, shapeBlueShortened, shapeGreenShortened, shapeRedShortened;
            for (int i = 0; i < variable; i++)
            {
                if (timerLength[keywordsList + i] != 0)
                {
                    shapeAlpha = (byte)((nextGenerator >> 24) & 0xFF);
                    shapeRed = (byte)((nextGenerator >> 16) & 0xFF);
                    shapeGreen = (byte)((nextGenerator >> 8) & 0xFF);
                    shapeBlue = (byte)((nextGenerator) & 0xFF);

                    if (timerLength[keywordsList + i] < 255)
                    {
                        shapeRed = (byte)((shapeRed * timerLength[keywordsList + i] + 0xFF) >> 8);
                        shapeGreen = (byte)((shapeGreen * timerLength[keywordsList + i] + 0xFF) >> 8);
                        shapeBlue = (byte)((shapeBlue * timerLength[keywordsList + i] + 0xFF) >> 8);
                        shapeAlpha = (byte)((shapeAlpha * timerLength[keywordsList + i] + 0xFF) >> 8);
                    }

                    if (shapeAlpha != 0)
                    {
                        shapeBlueShortened = (byte)((shapeRed * shapeAlpha + 0xFF) >> 8);
                        shapeGreenShortened = (byte)((shapeGreen * shapeAlpha + 0xFF) >> 8);
                        shapeRedShortened = (byte)((shapeBlue * shapeAlpha + 0xFF) >> 8);

                        blue = handlerDisposed[logID + 4 * i];
                        green = handlerDisposed[logID + 4 * i + 1];
                        red = handlerDisposed[logID + 4 * i + 2];
                        alpha = handlerDisposed[logID + 4 * i + 3];

                        byte blueImgAlpha = (byte)((blue * alpha + 0xFF) >> 8);
                        byte greenImgAlpha = (byte)((green * alpha + 0xFF) >> 8);
                        byte redImgAlpha = (byte)((red * alpha + 0xFF) >> 8);

                        blue = (byte)(shapeBlueShortened + blueImgAlpha - ((shapeBlueShortened * blueImgAlpha + 0xFF) >> 8));
                        green = (byte)(shapeGreenShortened + greenImgAlpha - ((shapeGreenShortened * greenImgAlpha + 0xFF) >> 8));
                        red = (byte)(shapeRedShortened + redImgAlpha - ((shapeRedShortened * redImgAlpha + 0xFF) >> 8));
                        alpha = (byte)(shapeAlpha + alpha - ((shapeAlpha * alpha + 0xFF) >> 8));

                        handlerDisposed[logID + 4 * i] = blue;
                        handlerDisposed[logID + 4 * i + 1] = green;
                        handlerDisposed[logID + 4 * i + 2] = red;
                        handlerDisposed[logID + 4 * i + 3] = alpha;
                    }
                }
            }
        }

        /// <summary>
        /// Blends four-byte source pixels into three-byte destination pixels at logID + 3·i, which
        /// carry no alpha and are treated as opaque.
        /// </summary>
        internal override void EditActivator(byte[] handlerDisposed, int logID, int variable, byte[] nextGenerator, int timerLength, byte[] keywordsList, int firstHandler)
        {
            // A fixed alpha of 255 makes the destination premultiply a no-op, since (d * 255 +
            // 255) >> 8 is d for every byte, e.g. 100 gives 25755 >> 8 = 100.
            byte alpha = 0xFF;
            byte red, green, blue, shapeAlpha, shapeRed, shapeGreen, shapeBlue, shapeBlueShortened, shapeGreenShortened, shapeRedShortened;
            for (int i = 0; i < variable; i++)
            {
                if (keywordsList[firstHandler + i] != 0)
                {
                    shapeRed = nextGenerator[timerLength + 4 * i];
                    shapeGreen = nextGenerator[timerLength + 4 * i + 1];
                    shapeBlue = nextGenerator[timerLength + 4 * i + 2];
                    shapeAlpha = nextGenerator[timerLength + 4 * i + 3];

                    if (keywordsList[firstHandler + i] < 255)
                    {
                        shapeRed = (byte)((shapeRed * keywordsList[firstHandler + i] + 0xFF) >> 8);
                        shapeGreen = (byte)((shapeGreen * keywordsList[firstHandler + i] + 0xFF) >> 8);
                        shapeBlue = (byte)((shapeBlue * keywordsList[firstHandler + i] + 0xFF) >> 8);
                        shapeAlpha = (byte)((shapeAlpha * keywordsList[firstHandler + i] + 0xFF) >> 8);
                    }

                    if (shapeAlpha != 0)
                    {
                        shapeBlueShortened = (byte)((shapeRed * shapeAlpha + 0xFF) >> 8);
                        shapeGreenShortened = (byte)((shapeGreen * shapeAlpha + 0xFF) >> 8);
                        shapeRedShortened = (byte)((shapeBlue * shapeAlpha + 0xFF) >> 8);

                        // Source offset 0 still lands on destination offset 0; here the source
                        // alpha only weights the colors, because the destination has no alpha byte
                        // to update.
                        blue = handlerDisposed[logID + 3 * i];
                        green = handlerDisposed[logID + 3 * i + 1];
                        red = handlerDisposed[logID + 3 * i + 2];

                        byte blueImgAlpha = (byte)((blue * alpha + 0xFF) >> 8);
                        byte greenImgAlpha = (byte)((green * alpha + 0xFF) >> 8);
                        byte redImgAlpha = (byte)((red * alpha + 0xFF) >> 8);

                        blue = (byte)(shapeBlueShortened + blueImgAlpha - ((shapeBlueShortened * blueImgAlpha + 0xFF) >> 8));
                        green = (byte)(shapeGreenShortened + greenImgAlpha - ((shapeGreenShortened * greenImgAlpha + 0xFF) >> 8));
                        red = (byte)(shapeRedShortened + redImgAlpha - ((shapeRedShortened * redImgAlpha + 0xFF) >> 8));

                        // No alpha is written, so each destination pixel stays three bytes wide.
                        handlerDisposed[logID + 3 * i] = blue;
                        handlerDisposed[logID + 3 * i + 1] = green;
                        handlerDisposed[logID + 3 * i + 2] = red;
                    }
                }
            }
        }

        /// <summary>
        /// Packed-int color version of the method above for three-byte opaque destinations; the
        /// color's top byte scales the colors but is never stored.
        /// </summary>
        internal override void EditActivator(byte[] handlerDisposed, int logID, int variable, int nextGenerator, byte[] timerLength, int keywordsList)
        {
            byte alpha = 0xFF;
            byte red, green, blue, shapeAlpha, shapeRed, shapeGreen, shapeBlue, shapeBlueShortened, shapeGreenShortened, shapeRedShortened;
            for (int i = 0; i < variable; i++)
            {
                if (timerLength[keywordsList + i] != 0)
                {
                    shapeAlpha = (byte)((nextGenerator >> 24) & 0xFF);
                    shapeRed = (byte)((nextGenerator >> 16) & 0xFF);
                    shapeGreen = (byte)((nextGenerator >> 8) & 0xFF);
                    shapeBlue = (byte)((nextGenerator) & 0xFF);

                    if (timerLength[keywordsList + i] < 255)
                    {
                        shapeRed = (byte)((shapeRed * timerLength[keywordsList + i] + 0xFF) >> 8);
                        shapeGreen = (byte)((shapeGreen * timerLength[keywordsList + i] + 0xFF) >> 8);
                        shapeBlue = (byte)((shapeBlue * timerLength[keywordsList + i] + 0xFF) >> 8);
                        shapeAlpha = (byte)((shapeAlpha * timerLength[keywordsList + i] + 0xFF) >> 8);
                    }

                    if (shapeAlpha != 0)
                    {
                        shapeBlueShortened = (byte)((shapeRed * shapeAlpha + 0xFF) >> 8);
                        shapeGreenShortened = (byte)((shapeGreen * shapeAlpha + 0xFF) >> 8);
                        shapeRedShortened = (byte)((shapeBlue * shapeAlpha + 0xFF) >> 8);

                        blue = handlerDisposed[logID + 3 * i];
                        green = handlerDisposed[logID + 3 * i + 1];
                        red = handlerDisposed[logID + 3 * i + 2];

                        byte blueImgAlpha = (byte)((blue * alpha + 0xFF) >> 8);
                        byte greenImgAlpha = (byte)((green * alpha + 0xFF) >> 8);
                        byte redImgAlpha = (byte)((red * alpha + 0xFF) >> 8);

                        blue = (byte)(shapeBlueShortened + blueImgAlpha - ((shapeBlueShortened * blueImgAlpha + 0xFF) >> 8));
                        green = (byte)(shapeGreenShortened + greenImgAlpha - ((shapeGreenShortened * greenImgAlpha + 0xFF) >> 8));
                        red = (byte)(shapeRedShortened + redImgAlpha - ((shapeRedShortened * redImgAlpha + 0xFF) >> 8));

                        handlerDisposed[logID + 3 * i] = blue;
                        handlerDisposed[logID + 3 * i + 1] = green;
                        handlerDisposed[logID + 3 * i + 2] = red;
                    }
                }
            }
        }

        /// <summary>
        /// Gray form: each source pixel is two bytes, value then alpha, at timerLength + 2·i, and
        /// each destination pixel is one byte at logID + i, treated as opaque like the three-byte
        /// case.
        /// </summary>
        internal override void Clean(byte[] handlerDisposed, int logID, int variable, byte[] nextGenerator, int timerLength, byte[] keywordsList, int firstHandler)
        {
            byte alpha = 0xFF;
            byte value, shapeAlpha, shapeValue;
            for (int i = 0; i < variable; i++)
            {
                if (keywordsList[firstHandler + i] != 0)
                {
                    shapeValue = nextGenerator[timerLength + 2 * i];
                    shapeAlpha = nextGenerator[timerLength + 2 * i + 1];

                    if (keywordsList[firstHandler + i] < 255)
                    {
                        shapeValue = (byte)((shapeValue * keywordsList[firstHandler + i] + 0xFF) >> 8);
                        shapeAlpha = (byte)((shapeAlpha * keywordsList[firstHandler + i] + 0xFF) >> 8);
                    }

                    if (shapeAlpha != 0)
                    {
                        // Example: value 200 with alpha 128 gives (25600 + 255) >> 8 = 100; over a
                        // destination of 50, which the fixed alpha leaves at 50, the result is 100
                        // + 50 − 20 = 130.
                        byte shapeValueShortened = (byte)((shapeValue * shapeAlpha + 0xFF) >> 8);

                        value = handlerDisposed[logID + i];
                        byte valueAlpha = (byte)((value * alpha + 0xFF) >> 8);
                        value = (byte)(shapeValueShortened + valueAlpha - ((shapeValueShortened * valueAlpha + 0xFF) >> 8));

                        handlerDisposed[logID + i] = value;
                    }
                }
            }
        }

        /// <summary>
        /// One packed color for every pixel: bits 8–15 are the alpha and bits 0–7 the gray value,
        /// and no higher bits are read.
        /// </summary>
        internal override void Clean(byte[] handlerDisposed, int logID, int variable, int nextGenerator, byte[] timerLength, int keywordsList)
        {
            byte alpha = 0xFF;
            byte value, shapeAlpha, shapeValue;
            for (int i = 0; i < variable; i++)
            {
                if (timerLength[keywordsList + i] != 0)
                {
                    shapeAlpha = (byte)((nextGenerator >> 8) & 0xFF);
                    shapeValue = (byte)((nextGenerator) & 0xFF);

                    if (timerLength[keywordsList + i] < 255)
                    {
                        shapeValue = (byte)((shapeValue * timerLength[keywordsList + i] + 0xFF) >> 8);
                        shapeAlpha = (byte)((shapeAlpha * timerLength[keywordsList + i] + 0xFF) >> 8);
                    }

                    // As in every method here, a source alpha that is zero after coverage scaling
                    // leaves the destination byte as it was.
                    if (shapeAlpha != 0)
                    {
                        byte shapeValueShortened = (byte)((shapeValue * shapeAlpha + 0xFF) >> 8);

                        value = handlerDisposed[logID + i];
                        byte valueAlpha = (byte)((value * alpha + 0xFF) >> 8);
                        value = (byte)(shapeValueShortened + valueAlpha - ((shapeValueShortened * valueAlpha + 0xFF) >> 8));

                        handlerDisposed[logID + i] = value;
                    }
                }
            }
        }
    }
}
