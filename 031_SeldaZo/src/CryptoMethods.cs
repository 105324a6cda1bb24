/*
 * Blends source pixels into a destination pixel buffer in place, one pixel per loop pass, with
 * each pixel weighted by a coverage byte from a separate array. ResourceTable declares ten
 * overloads, and two subclasses override them: ProcessType does straight alpha compositing in
 * floating point, and ViewEditor uses an integer per-channel formula that picks one of two
 * expressions. The method name sets the destination layout. EnableTextFile works on four channels
 * (a packed Int32 with alpha in the top byte, or four bytes r,g,b,a). SaveQueue works on three
 * opaque bytes, DeleteMenu on one byte, and FindCondition on a value byte plus an alpha byte.
 * Every name has a seven-argument form that reads a source pixel array at its own offset, and a
 * six-argument form that applies one packed Int32 color to every pixel. No method checks bounds,
 * so the caller must size the arrays for the offsets plus the count.
 */
using System;

namespace SeldaZo
{
    /// <summary>
    /// Base for the blenders. Every overload throws NotSupportedException except the six-argument
    /// SaveQueue, so a subclass has to override any form it will be called through. In the
    /// seven-argument forms the order is: destination, destination offset, pixel count, source
    /// array, source offset, coverage array, coverage offset. In the six-argument forms the order
    /// is: destination, destination offset, pixel count, packed color, coverage array, coverage
    /// offset.
    /// </summary>
    internal class ResourceTable
    {
        /// <summary>
        /// Destination and source both hold one Int32 per pixel, read with the alpha in bits 24–31,
        /// then red, green and blue. The coverage array needs queryCount + currentNames entries.
        /// </summary>
        internal virtual void EnableTextFile(Int32[] queryToken, Int32 dataInitialized, Int32 currentNames, Int32[] nextTimer, Int32 activeValues, Byte[] parentNames, Int32 queryCount)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Applies the single packed color nextTimer to currentNames destination Int32 pixels,
        /// using activeValues[parentNames + i] as each pixel's coverage.
        /// </summary>
        internal virtual void EnableTextFile(Int32[] queryToken, Int32 dataInitialized, Int32 currentNames, Int32 nextTimer, Byte[] activeValues, Int32 parentNames)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Byte buffers with four bytes per pixel in r,g,b,a order. Pixel i starts at offset + 4 *
        /// i in both queryToken and nextTimer.
        /// </summary>
        internal virtual void EnableTextFile(Byte[] queryToken, Int32 dataInitialized, Int32 currentNames, Byte[] nextTimer, Int32 activeValues, Byte[] parentNames, Int32 queryCount)
        {
            throw new NotSupportedException();
        }

        internal virtual void EnableTextFile(Byte[] queryToken, Int32 dataInitialized, Int32 currentNames, Int32 nextTimer, Byte[] activeValues, Int32 parentNames)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Destination has one byte per pixel; in the seven-argument form the source has two bytes
        /// per pixel.
        /// </summary>
        internal virtual void DeleteMenu(Byte[] queryToken, Int32 dataInitialized, Int32 currentNames, Byte[] nextTimer, Int32 activeValues, Byte[] parentNames, Int32 queryCount)
        {
            throw new NotSupportedException();
        }

        internal virtual void DeleteMenu(Byte[] queryToken, Int32 dataInitialized, Int32 currentNames, Int32 nextTimer, Byte[] activeValues, Int32 parentNames)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Destination has two bytes per pixel, a value followed by its alpha.
        /// </summary>
        internal virtual void FindCondition(Byte[] queryToken, Int32 dataInitialized, Int32 currentNames, Byte[] nextTimer, Int32 activeValues, Byte[] parentNames, Int32 queryCount)
        {
            throw new NotSupportedException();
        }

        internal virtual void FindCondition(Byte[] queryToken, Int32 dataInitialized, Int32 currentNames, Int32 nextTimer, Byte[] activeValues, Int32 parentNames)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Destination has three bytes per pixel with no alpha byte, and the source has four bytes
        /// per pixel.
        /// </summary>
        internal virtual void SaveQueue(Byte[] queryToken, Int32 dataInitialized, Int32 currentNames, Byte[] nextTimer, Int32 activeValues, Byte[] parentNames, Int32 queryCount)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Returns without touching queryToken, so on a subclass that does not override it this
        /// call is silently a no-op rather than throwing like the other base overloads.
        /// </summary>
        internal virtual void SaveQueue(Byte[] queryToken, Int32 dataInitialized, Int32 currentNames, Int32 nextTimer, Byte[] activeValues, Int32 parentNames)
        {
        }

    }

    /// <summary>
    /// Integer blender. Each channel result is chosen by comparing the sum of the cross products of
    /// color and alpha against the product of the two alphas. It does not override FindCondition,
    /// so both FindCondition forms still throw here.
    /// </summary>
    internal class ViewEditor : ResourceTable
    {
        /// <summary>
        /// For each pixel whose coverage is nonzero, scales the source alpha by coverage, then
        /// replaces the destination's alpha and three channels with the blended values.
        /// </summary>
        internal override void EnableTextFile(Int32[] queryToken, Int32 dataInitialized, Int32 currentNames, Int32[] nextTimer, Int32 activeValues, Byte[] parentNames, Int32 queryCount)
        {
            for (Int32 i = 0; i < currentNames; i++)
            {
                // A coverage of 0 skips the pixel entirely, leaving the destination unchanged.
                if (parentNames[queryCount + i] != 0)
                {
                    Byte a1 = (Byte)((nextTimer[activeValues + i] >> 24) & 0xff);
                    Byte r1 = (Byte)((nextTimer[activeValues + i] >> 16) & 0xff);
                    Byte g1 = (Byte)((nextTimer[activeValues + i] >> 8) & 0xff);
                    Byte b1 = (Byte)((nextTimer[activeValues + i]) & 0xff);
                    // Only coverage below 255 rescales the alpha. For example, a1 = 200 with
                    // coverage 128 gives (25600 + 255) >> 8 = 100.
                    if (parentNames[queryCount + i] < 255)
                    {
                        a1 = (Byte)((a1 * parentNames[queryCount + i] + 0xff) >> 8);
                    }

                    // A scaled alpha of 0 must be skipped, because the second branch below divides
                    // by a1.
                    if (a1 != 0)
                    {
                        Byte a0 = (Byte)((queryToken[dataInitialized + i] >> 24) & 0xff);
                        Byte r0 = (Byte)((queryToken[dataInitialized + i] >> 16) & 0xff);
                        Byte g0 = (Byte)((queryToken[dataInitialized + i] >> 8) & 0xff);
                        Byte b0 = (Byte)(queryToken[dataInitialized + i] & 0xff);

                        // These are the complements of the destination alpha and the source alpha.
                        // Each one multiplies the other side's color in the shared tail term.
                        Byte ac1 = (Byte)(255 - a0);
                        Byte ac2 = (Byte)(255 - a1);

                        // Each destination channel is multiplied by the source alpha, and each
                        // source channel by the destination alpha.
                        Int32 pr0 = r0 * a1;
                        Int32 pg0 = g0 * a1;
                        Int32 pb0 = b0 * a1;

                        Int32 pr1 = r1 * a0;
                        Int32 pg1 = g1 * a0;
                        Int32 pb1 = b1 * a0;

                        Int32 pa = a1 * a0;

                        // Since + binds tighter than >>, each expression ends in (sum + 255) >> 8.
                        // Example with both alphas 255, so both complements are 0: r1 = 200, r0 =
                        // 100 gives 76500 >= 65025, so the result is (65025 + 255) >> 8 = 255.
                        // With r1 = 50, r0 = 100 the sum is 38250, so the second branch runs:
                        // 12800 / 255 = 50, then 25500 / 205 = 124, plus 0, giving 124.
                        r0 = (Byte)(pr1 + pr0 >= pa ? pa + r1 * ac1 + r0 * ac2 + 0xff >> 8 : pr0 / (255 - ((r1 << 8) / a1)) + (r1 * ac1 + r0 * ac2 + 0xff >> 8));
                        g0 = (Byte)(pg1 + pg0 >= pa ? pa + g1 * ac1 + g0 * ac2 + 0xff >> 8 : pg0 / (255 - ((g1 << 8) / a1)) + (g1 * ac1 + g0 * ac2 + 0xff >> 8));
                        b0 = (Byte)(pb1 + pb0 >= pa ? pa + b1 * ac1 + b0 * ac2 + 0xff >> 8 : pb0 / (255 - ((b1 << 8) / a1)) + (b1 * ac1 + b0 * ac2 + 0xff >> 8));
                        // The combined alpha is a1 + a0 − a1·a0/255, rounded up. For example, 128
                        // and 128 give 128 + 128 − 64 = 192.
                        a0 = (Byte)(a1 + a0 - (a1 * a0 + 0xff >> 8));

                        // Repacks the pixel in the same alpha, red, green, blue bit positions it
                        // was read from.
                        queryToken[dataInitialized + i] = (a0 << 24) + (r0 << 16) + (g0 << 8) + b0;
                    }
                }
            }
        }

        /// <summary>
        /// Same formula as the array form. The packed color is unpacked inside the loop, so a1 is
        /// restored before each coverage scaling.
        /// </summary>
        internal override void EnableTextFile(Int32[] queryToken, Int32 dataInitialized, Int32 currentNames, Int32 nextTimer, Byte[] activeValues, Int32 parentNames)
        {
            for (Int32 i = 0; i < currentNames; i++)
            {
                if (activeValues[parentNames + i] != 0)
                {
                    Byte a1 = (Byte)((nextTimer >> 24) & 0xff);
                    Byte r1 = (Byte)((nextTimer >> 16) & 0xff);
                    Byte g1 = (Byte)((nextTimer >> 8) & 0xff);
                    Byte b1 = (Byte)((nextTimer) & 0xff);

                    if (activeValues[parentNames + i] < 255)
                    {
                        a1 = (Byte)((a1 * activeValues[parentNames + i] + 0xff) >> 8);
                    }

                    if (a1 != 0)
                    {
                        Byte a0 = (Byte)((queryToken[dataInitialized + i] >> 24) & 0xff);
                        Byte r0 = (Byte)((queryToken[dataInitialized + i] >> 16) & 0xff);
                        Byte g0 = (Byte)((queryToken[dataInitialized + i] >> 8) & 0xff);
                        Byte b0 = (Byte)(queryToken[dataInitialized + i] & 0xff);

                        Byte ac1 = (Byte)(255 - a0);
                        Byte ac2 = (Byte)(255 - a1);

                        Int32 pr0 = r0 * a1;
                        Int32 pg0 = g0 * a1;
                        Int32 pb0 = b0 * a1;

                        Int32 pr1 = r1 * a0;
                        Int32 pg1 = g1 * a0;
                        Int32 pb1 = b1 * a0;

                        Int32 pa = a1 * a0;

                        r0 = (Byte)(pr1 + pr0 >= pa ? pa + r1 * ac1 + r0 * ac2 + 0xff >> 8 : pr0 / (255 - ((r1 << 8) / a1)) + (r1 * ac1 + r0 * ac2 + 0xff >> 8));
                        g0 = (Byte)(pg1 + pg0 >= pa ? pa + g1 * ac1 + g0 * ac2 + 0xff >> 8 : pg0 / (255 - ((g1 << 8) / a1)) + (g1 * ac1 + g0 * ac2 + 0xff >> 8));
                        b0 = (Byte)(pb1 + pb0 >= pa ? pa + b1 * ac1 + b0 * ac2 + 0xff >> 8 : pb0 / (255 - ((b1 << 8) / a1)) + (b1 * ac1 + b0 * ac2 + 0xff >> 8));
                        a0 = (Byte)(a1 + a0 - (a1 * a0 + 0xff >> 8));

                        queryToken[dataInitialized + i] = (a0 << 24) + (r0 << 16) + (g0 << 8) + b0;
                    }
                }
            }
        }

        /// <summary>
        /// Same arithmetic as the Int32 form, but the channels are read from and written back to
        /// four consecutive bytes in r,g,b,a order.
        /// </summary>
        internal override void EnableTextFile(Byte[] queryToken, Int32 dataInitialized, Int32 currentNames, Byte[] nextTimer, Int32 activeValues, Byte[] parentNames, Int32 queryCount)
        {
            for (Int32 i = 0; i < currentNames; i++)
            {
                if (parentNames[queryCount + i] != 0)
                {
                    // Source and destination use the same stride of 4, each counted from its own
                    // offset.
                    Byte r1 = nextTimer[activeValues + (4 * i) + 0];
                    Byte g1 = nextTimer[activeValues + (4 * i) + 1];
                    Byte b1 = nextTimer[activeValues + (4 * i) + 2];
                    Byte a1 = nextTimer[activeValues + (4 * i) + 3];
                    if (parentNames[queryCount + i] < 255)
                    {
                        a1 = (Byte)((a1 * parentNames[queryCount + i] + 0xff) >> 8);
                    }

                    if (a1 != 0)
                    {
                        Byte r0 = queryToken[dataInitialized + (4 * i) + 0];
                        Byte g0 = queryToken[dataInitialized + (4 * i) + 1];
                        Byte b0 = queryToken[dataInitialized + (4 * i) + 2];
                        Byte a0 = queryToken[dataInitialized + (4 * i) + 3];

                        Byte ac1 = (Byte)(255 - a0);
                        Byte ac2 = (Byte)(255 - a1);

                        Int32 pr0 = r0 * a1;
                        Int32 pg0 = g0 * a1;
                        Int32 pb0 = b0 * a1;

                        Int32 pr1 = r1 * a0;
                        Int32 pg1 = g1 * a0;
                        Int32 pb1 = b1 * a0;

                        Int32 pa = a1 * a0;

                        r0 = (Byte)(pr1 + pr0 >= pa ? pa + r1 * ac1 + r0 * ac2 + 0xff >> 8 : pr0 / (255 - ((r1 << 8) / a1)) + (r1 * ac1 + r0 * ac2 + 0xff >> 8));
                        g0 = (Byte)(pg1 + pg0 >= pa ? pa + g1 * ac1 + g0 * ac2 + 0xff >> 8 : pg0 / (255 - ((g1 << 8) / a1)) + (g1 * ac1 + g0 * ac2 + 0xff >> 8));
                        b0 = (Byte)(pb1 + pb0 >= pa ? pa + b1 * ac1 + b0 * ac2 + 0xff >> 8 : pb0 / (255 - ((b1 << 8) / a1)) + (b1 * ac1 + b0 * ac2 + 0xff >> 8));
                        a0 = (Byte)(a1 + a0 - (a1 * a0 + 0xff >> 8));

                        queryToken[dataInitialized + (4 * i) + 0] = r0;
                        queryToken[dataInitialized + (4 * i) + 1] = g0;
                        queryToken[dataInitialized + (4 * i) + 2] = b0;
                        queryToken[dataInitialized + (4 * i) + 3] = a0;
                    }
                }
            }
        }

        /// <summary>
        /// The color arrives as a packed Int32 with alpha in the top byte, but it is written back
        /// into the destination's r,g,b,a byte order.
        /// </summary>
        internal override void EnableTextFile(Byte[] queryToken, Int32 dataInitialized, Int32 currentNames, Int32 nextTimer, Byte[] activeValues, Int32 parentNames)
        {
            for (Int32 i = 0; i < currentNames; i++)
            {
                if (activeValues[parentNames + i] != 0)
                {
                    Byte a1 = (Byte)((nextTimer >> 24) & 0xff);
                    Byte r1 = (Byte)((nextTimer >> 16) & 0xff);
                    Byte g1 = (Byte)((nextTimer >> 8) & 0xff);
                    Byte b1 = (Byte)((nextTimer) & 0xff);

                    if (activeValues[parentNames + i] < 255)
                    {
                        a1 = (Byte)((a1 * activeValues[parentNames + i] + 0xff) >> 8);
                    }

                    if (a1 != 0)
                    {
                        Byte r0 = queryToken[dataInitialized + (4 * i) + 0];
                        Byte g0 = queryToken[dataInitialized + (4 * i) + 1];
                        Byte b0 = queryToken[dataInitialized + (4 * i) + 2];
                        Byte a0 = queryToken[dataInitialized + (4 * i) + 3];

                        Byte ac1 = (Byte)(255 - a0);
                        Byte ac2 = (Byte)(255 - a1);

                        Int32 pr0 = r0 * a1;
                        Int32 pg0 = g0 * a1;
                        Int32 pb0 = b0 * a1;

                        Int32 pr1 = r1 * a0;
                        Int32 pg1 = g1 * a0;
                        Int32 pb1 = b1 * a0;

                        Int32 pa = a1 * a0;

                        r0 = (Byte)(pr1 + pr0 >= pa ? pa + r1 * ac1 + r0 * ac2 + 0xff >> 8 : pr0 / (255 - ((r1 << 8) / a1)) + (r1 * ac1 + r0 * ac2 + 0xff >> 8));
                        g0 = (Byte)(pg1 + pg0 >= pa ? pa + g1 * ac1 + g0 * ac2 + 0xff >> 8 : pg0 / (255 - ((g1 << 8) / a1)) + (g1 * ac1 + g0 * ac2 + 0xff >> 8));
                        b0 = (Byte)(pb1 + pb0 >= pa ? pa + b1 * ac1 + b0 * ac2 + 0xff >> 8 : pb0 / (255 - ((b1 << 8) / a1)) + (b1 * ac1 + b0 * ac2 + 0xff >> 8));
                        a0 = (Byte)(a1 + a0 - (a1 * a0 + 0xff >> 8));

                        queryToken[dataInitialized + (4 * i) + 0] = r0;
                        queryToken[dataInitialized + (4 * i) + 1] = g0;
                        queryToken[dataInitialized + (4 * i) + 2] = b0;
                        queryToken[dataInitialized + (4 * i) + 3] = a0;
                    }
                }
            }
        }

        /// <summary>
        /// Three-byte destination. The destination alpha is fixed at 255, so no alpha is read or
        /// stored.
        /// </summary>
        internal override void SaveQueue(Byte[] queryToken, Int32 dataInitialized, Int32 currentNames, Byte[] nextTimer, Int32 activeValues, Byte[] parentNames, Int32 queryCount)
        {
            // Because a0 is 255, ac1 is 0 and the source color's complement term drops out. pa
            // then equals a1 · 255.
            Byte a0 = 255;
            for (Int32 i = 0; i < currentNames; i++)
            {
                if (parentNames[queryCount + i] != 0)
                {
                    Byte r1 = nextTimer[activeValues + (4 * i) + 0];
                    Byte g1 = nextTimer[activeValues + (4 * i) + 1];
                    Byte b1 = nextTimer[activeValues + (4 * i) + 2];
                    Byte a1 = nextTimer[activeValues + (4 * i) + 3];
                    if (parentNames[queryCount + i] < 255)
                    {
                        a1 = (Byte)((a1 * parentNames[queryCount + i] + 0xff) >> 8);
                    }

                    if (a1 != 0)
                    {
                        // Destination pixels use a stride of 3, while the source keeps a stride of
                        // 4.
                        Byte r0 = queryToken[dataInitialized + (3 * i) + 0];
                        Byte g0 = queryToken[dataInitialized + (3 * i) + 1];
                        Byte b0 = queryToken[dataInitialized + (3 * i) + 2];

                        Byte ac1 = (Byte)(255 - a0);
                        Byte ac2 = (Byte)(255 - a1);

                        Int32 pr0 = r0 * a1;
                        Int32 pg0 = g0 * a1;
                        Int32 pb0 = b0 * a1;

                        Int32 pr1 = r1 * a0;
                        Int32 pg1 = g1 * a0;
                        Int32 pb1 = b1 * a0;

                        Int32 pa = a1 * a0;

                        r0 = (Byte)(pr1 + pr0 >= pa ? pa + r1 * ac1 + r0 * ac2 + 0xff >> 8 : pr0 / (255 - ((r1 << 8) / a1)) + (r1 * ac1 + r0 * ac2 + 0xff >> 8));
                        g0 = (Byte)(pg1 + pg0 >= pa ? pa + g1 * ac1 + g0 * ac2 + 0xff >> 8 : pg0 / (255 - ((g1 << 8) / a1)) + (g1 * ac1 + g0 * ac2 + 0xff >> 8));
                        b0 = (Byte)(pb1 + pb0 >= pa ? pa + b1 * ac1 + b0 * ac2 + 0xff >> 8 : pb0 / (255 - ((b1 << 8) / a1)) + (b1 * ac1 + b0 * ac2 + 0xff >> 8));

                        queryToken[dataInitialized + (3 * i) + 0] = r0;
                        queryToken[dataInitialized + (3 * i) + 1] = g0;
                        queryToken[dataInitialized + (3 * i) + 2] = b0;
                    }
                }
            }
        }

        /// <summary>
        /// Single packed color onto a three-byte opaque destination. The alpha comes from the top
        /// byte.
        /// </summary>
        internal override void SaveQueue(Byte[] queryToken, Int32 dataInitialized, Int32 currentNames, Int32 nextTimer, Byte[] activeValues, Int32 parentNames)
        {
            Byte a0 = 255;
            for (Int32 i = 0; i < currentNames; i++)
            {
                if (activeValues[parentNames + i] != 0)
                {
                    Byte a1 = (Byte)((nextTimer >> 24) & 0xff);
                    Byte r1 = (Byte)((nextTimer >> 16) & 0xff);
                    Byte g1 = (Byte)((nextTimer >> 8) & 0xff);
                    Byte b1 = (Byte)((nextTimer) & 0xff);

                    if (activeValues[parentNames + i] < 255)
                    {
                        a1 = (Byte)((a1 * activeValues[parentNames + i] + 0xff) >> 8);
                    }

                    if (a1 != 0)
                    {
                        Byte r0 = queryToken[dataInitialized + (3 * i) + 0];
                        Byte g0 = queryToken[dataInitialized + (3 * i) + 1];
                        Byte b0 = queryToken[dataInitialized + (3 * i) + 2];

                        Byte ac1 = (Byte)(255 - a0);
                        Byte ac2 = (Byte)(255 - a1);

                        Int32 pr0 = r0 * a1;
                        Int32 pg0 = g0 * a1;
                        Int32 pb0 = b0 * a1;

                        Int32 pr1 = r1 * a0;
                        Int32 pg1 = g1 * a0;
                        Int32 pb1 = b1 * a0;

                        Int32 pa = a1 * a0;

                        r0 = (Byte)(pr1 + pr0 >= pa ? pa + r1 * ac1 + r0 * ac2 + 0xff >> 8 : pr0 / (255 - ((r1 << 8) / a1)) + (r1 * ac1 + r0 * ac2 + 0xff >> 8));
                        g0 = (Byte)(pg1 + pg0 >= pa ? pa + g1 * ac1 + g0 * ac2 + 0xff >> 8 : pg0 / (255 - ((g1 << 8) / a1)) + (g1 * ac1 + g0 * ac2 + 0xff >> 8));
                        b0 = (Byte)(pb1 + pb0 >= pa ? pa + b1 * ac1 + b0 * ac2 + 0xff >> 8 : pb0 / (255 - ((b1 << 8) / a1)) + (b1 * ac1 + b0 * ac2 + 0xff >> 8));

                        queryToken[dataInitialized + (3 * i) + 0] = r0;
                        queryToken[dataInitialized + (3 * i) + 1] = g0;
                        queryToken[dataInitialized + (3 * i) + 2] = b0;
                    }
                }
            }
        }

        /// <summary>
        /// The source has two bytes per pixel, a value then its alpha. The destination has one byte
        /// per pixel and is treated as opaque.
        /// </summary>
        internal override void DeleteMenu(Byte[] queryToken, Int32 dataInitialized, Int32 currentNames, Byte[] nextTimer, Int32 activeValues, Byte[] parentNames, Int32 queryCount)
        {
            Byte a0 = 255;
            for (Int32 i = 0; i < currentNames; i++)
            {
                if (parentNames[queryCount + i] != 0)
                {
                    Byte r1 = nextTimer[activeValues + (2 * i) + 0];
                    Byte a1 = nextTimer[activeValues + (2 * i) + 1];
                    if (parentNames[queryCount + i] < 255)
                    {
                        a1 = (Byte)((a1 * parentNames[queryCount + i] + 0xff) >> 8);
                    }

                    if (a1 != 0)
                    {
                        // The destination stride is 1, while the source index uses 2 * i.
                        Byte r0 = queryToken[dataInitialized + i];

                        Byte ac1 = (Byte)(255 - a0);
                        Byte ac2 = (Byte)(255 - a1);

                        Int32 pr0 = r0 * a1;

                        Int32 pr1 = r1 * a0;

                        Int32 pa = a1 * a0;

                        r0 = (Byte)(pr1 + pr0 >= pa ? pa + r1 * ac1 + r0 * ac2 + 0xff >> 8 : pr0 / (255 - ((r1 << 8) / a1)) + (r1 * ac1 + r0 * ac2 + 0xff >> 8));

                        queryToken[dataInitialized + i] = r0;
                    }
                }
            }
        }

        /// <summary>
        /// Here the byte in bits 8–15 (r1) is the one scaled by coverage and used as the opacity.
        /// The low byte (a1) is the value blended in.
        /// </summary>
        internal override void DeleteMenu(Byte[] queryToken, Int32 dataInitialized, Int32 currentNames, Int32 nextTimer, Byte[] activeValues, Int32 parentNames)
        {
            Byte a0 = 255;
            for (Int32 i = 0; i < currentNames; i++)
            {
                if (activeValues[parentNames + i] != 0)
                {
                    Byte r1 = (Byte)((nextTimer >> 8) & 0xff);
                    Byte a1 = (Byte)((nextTimer) & 0xff);
                    if (activeValues[parentNames + i] < 255)
                    {
                        // Coverage rescales r1, which is why the zero check and the divisor below
                        // use r1 and not a1.
                        r1 = (Byte)((r1 * activeValues[parentNames + i] + 0xff) >> 8);
                    }

                    if (r1 != 0)
                    {
                        Byte r0 = queryToken[dataInitialized + i];

                        Byte ac1 = (Byte)(255 - a0);
                        Byte ac2 = (Byte)(255 - r1);

                        Int32 pr0 = r0 * r1;

                        Int32 pr1 = a1 * a0;

                        Int32 pa = r1 * a0;

                        // The same two-branch formula, with a1 as the source value and r1 as the
                        // source alpha.
                        r0 = (Byte)(pr1 + pr0 >= pa ? pa + a1 * ac1 + r0 * ac2 + 0xff >> 8 : pr0 / (255 - ((a1 << 8) / r1)) + (a1 * ac1 + r0 * ac2 + 0xff >> 8));

                        queryToken[dataInitialized + i] = r0;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Floating-point blender. It mixes each channel as destination·(1 − w) + source·w. When the
    /// destination alpha is below 255, it first builds the composite alpha and divides w by it. It
    /// overrides all ten overloads.
    /// </summary>
    internal class ProcessType : ResourceTable
    {
        /// <summary>
        /// Packed-Int32 array form. Coverage is folded into the source alpha before anything else.
        /// </summary>
        internal override void EnableTextFile(Int32[] queryToken, Int32 dataInitialized, Int32 currentNames, Int32[] nextTimer, Int32 activeValues, Byte[] parentNames, Int32 queryCount)
        {
            for (Int32 i = 0; i < currentNames; i++)
            {
                // There is no separate coverage check: coverage 0 yields (0 + 255) >> 8 = 0, which
                // is skipped. For example, alpha 200 with coverage 128 gives 25855 >> 8 = 100.
                Byte a = (Byte)(((nextTimer[activeValues + i] >> 24) & 0xff) * parentNames[queryCount + i] + 0xff >> 8);
                if (a != 0)
                {
                    // Only full source alpha with full coverage reaches 255, and then the source
                    // Int32 is copied over unchanged.
                    if (a == 0xff)
                    {
                        queryToken[dataInitialized + i] = nextTimer[activeValues + i];
                    }
                    else
                    {
                        Byte r1 = (Byte)((nextTimer[activeValues + i] >> 16) & 0xff);
                        Byte g1 = (Byte)((nextTimer[activeValues + i] >> 8) & 0xff);
                        Byte b1 = (Byte)((nextTimer[activeValues + i]) & 0xff);
                        Byte a0 = (Byte)((queryToken[dataInitialized + i] >> 24) & 0xff);
                        Byte r0 = (Byte)((queryToken[dataInitialized + i] >> 16) & 0xff);
                        Byte g0 = (Byte)((queryToken[dataInitialized + i] >> 8) & 0xff);
                        Byte b0 = (Byte)(queryToken[dataInitialized + i] & 0xff);

                        // Converts the effective source alpha to the range 0 to 1.
                        Double aa1 = ((Double)a) / 255;
                        // For a destination that is not opaque, the new alpha is a0 + a1 − a0·a1.
                        // Example: 128 and 128 give 0.502 + 0.502 − 0.252 = 0.752, stored as 191.
                        // The source weight becomes 0.502 / 0.752 ≈ 0.667.
                        if (a0 != 0xff)
                        {
                            Double aa0 = ((Double)a0) / 255;
                            aa0 = aa0 + aa1 - (aa0 * aa1);
                            // The Byte cast truncates, so 191.8 becomes 191.
                            a0 = (Byte)(aa0 * 255);
                            aa1 /= aa0;
                        }
                        // Destination weight. With an opaque destination this is simply 1 minus
                        // the effective source alpha.
                        Double aa2 = 1 - aa1;

                        // Each channel is a weighted mix, and the cast truncates toward zero.
                        b0 = (Byte)(b0 * aa2 + b1 * aa1);
                        g0 = (Byte)(g0 * aa2 + g1 * aa1);
                        r0 = (Byte)(r0 * aa2 + r1 * aa1);

                        queryToken[dataInitialized + i] = (a0 << 24) + (r0 << 16) + (g0 << 8) + b0;
                    }
                }
            }
        }

        /// <summary>
        /// r1 holds the top (alpha) byte of the packed color. g1, b1 and a1 hold red, green and
        /// blue. All four are unpacked once, before the loop.
        /// </summary>
        internal override void EnableTextFile(Int32[] queryToken, Int32 dataInitialized, Int32 currentNames, Int32 nextTimer, Byte[] activeValues, Int32 parentNames)
        {
            Byte a0;
            Byte r1 = (Byte)((nextTimer >> 24) & 0xff);
            Byte a;
            Byte g1 = (Byte)((nextTimer >> 16) & 0xff);
            Byte b1 = (Byte)((nextTimer >> 8) & 0xff);
            Byte a1 = (Byte)((nextTimer) & 0xff);

            for (Int32 i = 0; i < currentNames; i++)
            {
                // Effective alpha for this pixel: (alpha · coverage + 255) >> 8.
                a = (Byte)(r1 * activeValues[parentNames + i] + 0xff >> 8);
                if (a != 0)
                {
                    if (a == 0xff)
                    {
                        // Full effective alpha stores the packed color itself.
                        queryToken[dataInitialized + i] = nextTimer;
                    }
                    else
                    {
                        a0 = (Byte)((queryToken[dataInitialized + i] >> 24) & 0xff);
                        Byte r0 = (Byte)((queryToken[dataInitialized + i] >> 16) & 0xff);
                        Byte g0 = (Byte)((queryToken[dataInitialized + i] >> 8) & 0xff);
                        Byte b0 = (Byte)((queryToken[dataInitialized + i]) & 0xff);

                        Double aa1 = ((Double)a) / 255;
                        if (a0 != 0xff)
                        {
                            Double aa00 = ((Double)a0) / 255;
                            aa00 = aa00 + aa1 - (aa00 * aa1);
                            a0 = (Byte)(aa00 * 255);
                            aa1 /= aa00;
                        }
                        Double aa2 = 1 - aa1;

                        // Because of the shifted names, a1 feeds blue, b1 feeds green, and g1
                        // feeds red.
                        b0 = (Byte)(b0 * aa2 + a1 * aa1);
                        g0 = (Byte)(g0 * aa2 + b1 * aa1);
                        r0 = (Byte)(r0 * aa2 + g1 * aa1);

                        queryToken[dataInitialized + i] = (a0 << 24) + (r0 << 16) + (g0 << 8) + b0;
                    }
                }
            }
        }

        /// <summary>
        /// Four-byte r,g,b,a buffers. A source alpha of 0 or a coverage of 0 skips the pixel.
        /// </summary>
        internal override void EnableTextFile(Byte[] queryToken, Int32 dataInitialized, Int32 currentNames, Byte[] nextTimer, Int32 activeValues, Byte[] parentNames, Int32 queryCount)
        {
            for (Int32 i = 0; i < currentNames; i++)
            {
                if (parentNames[queryCount + i] != 0)
                {
                    Byte a1 = nextTimer[activeValues + (4 * i) + 3];
                    if (a1 != 0)
                    {
                        Byte r1 = nextTimer[activeValues + (4 * i) + 0];
                        Byte g1 = nextTimer[activeValues + (4 * i) + 1];
                        Byte b1 = nextTimer[activeValues + (4 * i) + 2];
                        Byte r0 = queryToken[dataInitialized + (4 * i) + 0];
                        Byte g0 = queryToken[dataInitialized + (4 * i) + 1];
                        Byte b0 = queryToken[dataInitialized + (4 * i) + 2];
                        Byte a0 = queryToken[dataInitialized + (4 * i) + 3];

                        // The weight is coverage times alpha over 255², so coverage 128 with alpha
                        // 255 gives 0.502.
                        Double aa1 = ((Double)parentNames[queryCount + i]) * a1 / 255 / 255;
                        if (a0 != 0xff)
                        {
                            Double aa0 = ((Double)a0) / 255;
                            aa0 = aa0 + aa1 - (aa0 * aa1);
                            a0 = (Byte)(aa0 * 255);
                            aa1 /= aa0;
                        }
                        Double aa2 = 1 - aa1;

                        b0 = (Byte)(b0 * aa2 + b1 * aa1);
                        g0 = (Byte)(g0 * aa2 + g1 * aa1);
                        r0 = (Byte)(r0 * aa2 + r1 * aa1);

                        queryToken[dataInitialized + (4 * i) + 0] = r0;
                        queryToken[dataInitialized + (4 * i) + 1] = g0;
                        queryToken[dataInitialized + (4 * i) + 2] = b0;
                        queryToken[dataInitialized + (4 * i) + 3] = a0;
                    }
                }
            }
        }

        /// <summary>
        /// Single packed color onto four-byte r,g,b,a pixels. Red, green and blue are unpacked
        /// once, before the loop.
        /// </summary>
        internal override void EnableTextFile(Byte[] queryToken, Int32 dataInitialized, Int32 currentNames, Int32 nextTimer, Byte[] activeValues, Int32 parentNames)
        {
            Byte r1 = (Byte)((nextTimer >> 16) & 0xff);
            Byte g1 = (Byte)((nextTimer >> 8) & 0xff);
            Byte b1 = (Byte)((nextTimer) & 0xff);
            Byte a1;

            for (Int32 i = 0; i < currentNames; i++)
            {
                if (activeValues[parentNames + i] != 0)
                {
                    // a1 is re-read for every pixel, because the line below overwrites it with the
                    // coverage-scaled value.
                    a1 = (Byte)((nextTimer >> 24) & 0xff);
                    if (a1 != 0)
                    {
                        a1 = (Byte)(a1 * activeValues[parentNames + i] + 0xff >> 8);
                        // At full strength the color bytes and an alpha of 255 are written
                        // directly.
                        if (a1 == 0xff)
                        {
                            queryToken[dataInitialized + (4 * i) + 0] = r1;
                            queryToken[dataInitialized + (4 * i) + 1] = g1;
                            queryToken[dataInitialized + (4 * i) + 2] = b1;
                            queryToken[dataInitialized + (4 * i) + 3] = a1;
                        }
                        else
                        {
                            Byte r0 = queryToken[dataInitialized + (4 * i) + 0];
                            Byte g0 = queryToken[dataInitialized + (4 * i) + 1];
                            Byte b0 = queryToken[dataInitialized + (4 * i) + 2];
                            Byte a0 = queryToken[dataInitialized + (4 * i) + 3];

                            Double aa1 = ((Double)a1) / 255;
                            if (a0 != 0xff)
                            {
                                Double aa0 = ((Double)a0) / 255;
                                aa0 = aa0 + aa1 - (aa0 * aa1);
                                a0 = (Byte)(aa0 * 255);
                                aa1 /= aa0;
                            }
                            Double aa2 = 1 - aa1;

                            b0 = (Byte)(b0 * aa2 + b1 * aa1);
                            g0 = (Byte)(g0 * aa2 + g1 * aa1);
                            r0 = (Byte)(r0 * aa2 + r1 * aa1);

                            queryToken[dataInitialized + (4 * i) + 0] = r0;
                            queryToken[dataInitialized + (4 * i) + 1] = g0;
                            queryToken[dataInitialized + (4 * i) + 2] = b0;
                            queryToken[dataInitialized + (4 * i) + 3] = a0;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Three-byte opaque destination, so the weight is used as is and there is no alpha to
        /// update.
        /// </summary>
        internal override void SaveQueue(Byte[] queryToken, Int32 dataInitialized, Int32 currentNames, Byte[] nextTimer, Int32 activeValues, Byte[] parentNames, Int32 queryCount)
        {
            for (Int32 i = 0; i < currentNames; i++)
            {
                if (parentNames[queryCount + i] != 0)
                {
                    Byte a1 = nextTimer[activeValues + (4 * i) + 3];
                    if (a1 != 0)
                    {
                        Byte r1 = nextTimer[activeValues + (4 * i) + 0];
                        Byte g1 = nextTimer[activeValues + (4 * i) + 1];
                        Byte b1 = nextTimer[activeValues + (4 * i) + 2];
                        Byte r0 = queryToken[dataInitialized + (3 * i) + 0];
                        Byte g0 = queryToken[dataInitialized + (3 * i) + 1];
                        Byte b0 = queryToken[dataInitialized + (3 * i) + 2];

                        // Example: coverage 255 and alpha 128 give 0.502, so each channel moves
                        // halfway toward the source.
                        Double aa1 = ((Double)parentNames[queryCount + i]) * a1 / 255 / 255;
                        Double aa2 = 1 - aa1;

                        b0 = (Byte)(b0 * aa2 + b1 * aa1);
                        g0 = (Byte)(g0 * aa2 + g1 * aa1);
                        r0 = (Byte)(r0 * aa2 + r1 * aa1);

                        queryToken[dataInitialized + (3 * i) + 0] = r0;
                        queryToken[dataInitialized + (3 * i) + 1] = g0;
                        queryToken[dataInitialized + (3 * i) + 2] = b0;
                    }
                }
            }
        }

        /// <summary>
        /// r1 is the top byte and acts as the alpha. g1, b1 and a1 are red, green and blue, written
        /// to destination bytes 0, 1 and 2.
        /// </summary>
        internal override void SaveQueue(Byte[] queryToken, Int32 dataInitialized, Int32 currentNames, Int32 nextTimer, Byte[] activeValues, Int32 parentNames)
        {
            Byte r1 = (Byte)((nextTimer >> 24) & 0xff);
            Byte g1 = (Byte)((nextTimer >> 16) & 0xff);
            Byte b1 = (Byte)((nextTimer >> 8) & 0xff);
            Byte a1 = (Byte)((nextTimer) & 0xff);

            for (Int32 i = 0; i < currentNames; i++)
            {
                if (activeValues[parentNames + i] != 0)
                {
                    // A packed alpha of 0 leaves every pixel unchanged, although the test is
                    // repeated on every pass.
                    if (r1 != 0)
                    {
                        Byte r0 = queryToken[dataInitialized + (3 * i) + 0];
                        Byte g0 = queryToken[dataInitialized + (3 * i) + 1];
                        Byte b0 = queryToken[dataInitialized + (3 * i) + 2];

                        Double aa1 = ((Double)activeValues[parentNames + i]) * r1 / 255 / 255;
                        Double aa2 = 1 - aa1;

                        // Destination byte 2 receives the low byte, byte 1 the bits 8–15, and byte
                        // 0 the bits 16–23.
                        b0 = (Byte)(b0 * aa2 + a1 * aa1);
                        g0 = (Byte)(g0 * aa2 + b1 * aa1);
                        r0 = (Byte)(r0 * aa2 + g1 * aa1);

                        queryToken[dataInitialized + (3 * i) + 0] = r0;
                        queryToken[dataInitialized + (3 * i) + 1] = g0;
                        queryToken[dataInitialized + (3 * i) + 2] = b0;
                    }
                }
            }
        }

        /// <summary>
        /// Source pairs are (value, alpha), and the destination holds one opaque byte per pixel.
        /// </summary>
        internal override void DeleteMenu(Byte[] queryToken, Int32 dataInitialized, Int32 currentNames, Byte[] nextTimer, Int32 activeValues, Byte[] parentNames, Int32 queryCount)
        {
            for (Int32 i = 0; i < currentNames; i++)
            {
                if (parentNames[queryCount + i] != 0)
                {
                    Byte a1 = nextTimer[activeValues + (2 * i) + 1];
                    if (a1 != 0)
                    {
                        Byte r1 = nextTimer[activeValues + (2 * i) + 0];
                        Byte r0 = queryToken[dataInitialized + i];

                        // The weight is coverage · alpha / 65025, with no alpha compositing
                        // because the destination is opaque.
                        Double aa1 = ((Double)parentNames[queryCount + i]) * a1 / 255 / 255;
                        Double aa2 = 1 - aa1;

                        r0 = (Byte)(r0 * aa2 + r1 * aa1);

                        queryToken[dataInitialized + i] = r0;
                    }
                }
            }
        }

        /// <summary>
        /// Bits 8–15 of the color (r1) are the alpha, and the low byte (a1) is the value.
        /// </summary>
        internal override void DeleteMenu(Byte[] queryToken, Int32 dataInitialized, Int32 currentNames, Int32 nextTimer, Byte[] activeValues, Int32 parentNames)
        {
            Byte r1 = (Byte)((nextTimer >> 8) & 0xff);
            Byte a1 = (Byte)((nextTimer) & 0xff);

            for (Int32 i = 0; i < currentNames; i++)
            {
                // Skips the pixel when either the coverage or the packed alpha is zero.
                if (activeValues[parentNames + i] != 0 && r1 != 0)
                {
                    Byte r0 = queryToken[dataInitialized + i];

                    Double aa1 = ((Double)activeValues[parentNames + i]) * r1 / 255 / 255;
                    Double aa2 = 1 - aa1;

                    r0 = (Byte)(r0 * aa2 + a1 * aa1);

                    queryToken[dataInitialized + i] = r0;
                }
            }
        }

        /// <summary>
        /// Both source and destination hold (value, alpha) byte pairs. Here r1 is the source alpha
        /// and g1 the source value, read from indexes 1 and 0.
        /// </summary>
        internal override void FindCondition(Byte[] queryToken, Int32 dataInitialized, Int32 currentNames, Byte[] nextTimer, Int32 activeValues, Byte[] parentNames, Int32 queryCount)
        {
            for (Int32 i = 0; i < currentNames; i++)
            {
                if (parentNames[queryCount + i] != 0)
                {
                    // The alpha is read first so that a transparent source pixel skips the other
                    // reads.
                    Byte r1 = nextTimer[activeValues + (2 * i) + 1];
                    if (r1 != 0)
                    {
                        Byte g1 = nextTimer[activeValues + (2 * i) + 0];
                        Byte r0 = queryToken[dataInitialized + (2 * i) + 0];
                        Byte aa0 = queryToken[dataInitialized + (2 * i) + 1];

                        Double aa1 = ((Double)parentNames[queryCount + i]) * r1 / 255 / 255;
                        // The destination alpha aa0 is a Byte. When it is below 255 it is
                        // composited as in the four-channel forms, and the source weight is
                        // divided by the result.
                        if (aa0 != 0xff)
                        {
                            Double ag0 = ((Double)aa0) / 255;
                            ag0 = ag0 + aa1 - (ag0 * aa1);
                            aa0 = (Byte)(ag0 * 255);
                            aa1 /= ag0;
                        }
                        Double aa2 = 1 - aa1;

                        r0 = (Byte)(r0 * aa2 + g1 * aa1);

                        queryToken[dataInitialized + (2 * i) + 0] = r0;
                        // The updated alpha is written back beside the value. It is unchanged when
                        // the destination was already 255.
                        queryToken[dataInitialized + (2 * i) + 1] = aa0;
                    }
                }
            }
        }

        /// <summary>
        /// Single packed color onto (value, alpha) pairs: bits 8–15 are the alpha and the low byte
        /// is the value.
        /// </summary>
        internal override void FindCondition(Byte[] queryToken, Int32 dataInitialized, Int32 currentNames, Int32 nextTimer, Byte[] activeValues, Int32 parentNames)
        {
            Byte r1 = (Byte)((nextTimer >> 8) & 0xff);
            Byte b1 = (Byte)((nextTimer) & 0xff);

            for (Int32 i = 0; i < currentNames; i++)
            {
                // A zero coverage or a zero packed alpha leaves the pair untouched.
                if (activeValues[parentNames + i] != 0 && r1 != 0)
                {
                    Byte r0 = queryToken[dataInitialized + (2 * i) + 0];
                    Byte a0 = queryToken[dataInitialized + (2 * i) + 1];

                    Double aa1 = ((Double)activeValues[parentNames + i]) * r1 / 255 / 255;
                    if (a0 != 0xff)
                    {
                        Double aa0 = ((Double)a0) / 255;
                        aa0 = aa0 + aa1 - (aa0 * aa1);
                        a0 = (Byte)(aa0 * 255);
                        aa1 /= aa0;
                    }
                    Double aa2 = 1 - aa1;

                    // The low byte b1 is mixed in with the (possibly re-weighted) source weight,
                    // and the new alpha is stored at index 1.
                    r0 = (Byte)(r0 * aa2 + b1 * aa1);

                    queryToken[dataInitialized + (2 * i) + 0] = r0;
                    queryToken[dataInitialized + (2 * i) + 1] = a0;
                }
            }
        }
    }
}
