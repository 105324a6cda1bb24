/*
 * Blends a source colour into destination pixels in place under a per-pixel coverage byte. For
 * each colour channel it keeps the smaller of source*Da and destination*Sa, then adds each side's
 * colour over the part the other's alpha leaves uncovered. Each overload skips pixels with
 * coverage 0, scales all four source channels by coverage below 255, skips pixels whose scaled
 * alpha is 0, and writes the result back. Layouts cover packed ints with alpha in the top byte,
 * four bytes with alpha last, three opaque bytes, and one grey byte.
 */
using System;
using System.Linq;

namespace SeldaZo
{
    /// <summary>
    /// Holds no fields, so every result depends only on the arrays and offsets passed to each
    /// override.
    /// </summary>
    internal class ReferenceResolver : PackageStream
    {
        public ReferenceResolver()
        {
        }

        /// <summary>
        /// Per-pixel packed source. Pixel i of logPosition at managerInitialized + i is blended
        /// with firstWindow[lockMap + i] under coverage generatorDisposed[nextPath + i], for
        /// pathHeader pixels. Each int keeps alpha in bits 24-31 and the three colour channels
        /// below it.
        /// </summary>
        internal override void QuoteAction(int[] logPosition, int managerInitialized, int pathHeader, int[] firstWindow, int lockMap, byte[] generatorDisposed, int nextPath)
        {
            byte ratio;
            byte guidance;
            byte distributeInstance;
            byte fileInitial;

            byte colorIcons;
            byte emailGlobal;
            byte thresholdMean;
            byte emphasisJson;

            for (int i = 0; i < pathHeader; i++)
            {
                // A pixel with coverage 0 is not read or written.
                if (generatorDisposed[nextPath + i] != 0)
                {
                    //sColor
                    colorIcons = (byte)((firstWindow[lockMap + i] >> 24) & 0xff);
                    emailGlobal = (byte)((firstWindow[lockMap + i] >> 16) & 0xff);
                    thresholdMean = (byte)((firstWindow[lockMap + i] >> 8) & 0xff);
                    emphasisJson = (byte)((firstWindow[lockMap + i]) & 0xff);

                    // Unlike an alpha-only scaling, all four source values are scaled by coverage
                    // here, each as (v * c + 255) >> 8. For example, channel 100 at coverage 128
                    // becomes (12800 + 255) >> 8 = 50.
                    if (generatorDisposed[nextPath + i] < 255)
                    {
                        emailGlobal = (byte)((emailGlobal * generatorDisposed[nextPath + i] + 0xff) >> 8);
                        thresholdMean = (byte)((thresholdMean * generatorDisposed[nextPath + i] + 0xff) >> 8);
                        emphasisJson = (byte)((emphasisJson * generatorDisposed[nextPath + i] + 0xff) >> 8);
                        colorIcons = (byte)((colorIcons * generatorDisposed[nextPath + i] + 0xff) >> 8);
                    }
                    // Pixels whose scaled alpha is 0 are left untouched.
                    if (colorIcons != 0)
                    {
                        // Unpacking the destination masks off the sign bits that >> brings in when
                        // the top byte is 128 or more.
                        ratio = (byte)((logPosition[managerInitialized + i] >> 24) & 0xff);
                        guidance = (byte)((logPosition[managerInitialized + i] >> 16) & 0xff);
                        distributeInstance = (byte)((logPosition[managerInitialized + i] >> 8) & 0xff);
                        fileInitial = (byte)((logPosition[managerInitialized + i]) & 0xff);

                        // These are the uncovered shares of each side: 255 minus the destination
                        // alpha and 255 minus the source alpha.
                        byte shiftWidget = (byte)(255 - ratio);
                        byte backupActual = (byte)(255 - colorIcons);

                        // Per channel: Min(Sc*Da, Dc*Sa) + Sc*(255 - Da) + Dc*(255 - Sa) + 255,
                        // all shifted right by 8, since + binds tighter than >>. With both alphas
                        // 255, source 100 over destination 200 gives (Min(25500, 51000) + 255) >>
                        // 8 = 100, the smaller value.
                        guidance = (byte)(System.Math.Min(emailGlobal * ratio, guidance * colorIcons) + emailGlobal * shiftWidget + guidance * backupActual + 0xff >> 8);

                        // The second and third channels use the same expression, each with its own
                        // source and destination values.
                        distributeInstance = (byte)(System.Math.Min(thresholdMean * ratio, distributeInstance * colorIcons) + thresholdMean * shiftWidget + distributeInstance * backupActual + 0xff >> 8);
                        fileInitial = (byte)(System.Math.Min(emphasisJson * ratio, fileInitial * colorIcons) + emphasisJson * shiftWidget + fileInitial * backupActual + 0xff >> 8);



                        // New alpha is Sa + Da - Sa*Da/256 rounded up. It is computed after the
                        // channels, because they still read the old destination alpha.
                        ratio = (byte)(colorIcons + ratio - ((colorIcons * ratio + 0xff) >> 8));
                        // Repacked with alpha in the top byte; each byte fills its own 8 bits, so
                        // the sum equals an OR.
                        logPosition[managerInitialized + i] = (ratio << 24) + (guidance << 16) + (distributeInstance << 8) + fileInitial;
                    }
                }
            }
        }

        /// <summary>
        /// Single packed colour for all pixels. Here lockMap is the coverage array and
        /// generatorDisposed its offset, which differs from the per-pixel overload.
        /// </summary>
        internal override void QuoteAction(int[] logPosition, int managerInitialized, int pathHeader, int firstWindow, byte[] lockMap, int generatorDisposed)
        {
            byte ratio;
            byte guidance;
            byte distributeInstance;
            byte fileInitial;
            byte colorIcons;
            byte emailGlobal;
            byte thresholdMean;
            byte emphasisJson;
            for (int i = 0; i < pathHeader; i++)
            {
                // Zero coverage skips the pixel.
                if (lockMap[generatorDisposed + i] != 0)
                {

                    //sColor
                    colorIcons = (byte)((firstWindow >> 24) & 0xff);
                    // All four values are unpacked again for each pixel because the coverage
                    // scaling below overwrites every one of them.
                    emailGlobal = (byte)((firstWindow >> 16) & 0xff);
                    thresholdMean = (byte)((firstWindow >> 8) & 0xff);
                    emphasisJson = (byte)((firstWindow) & 0xff);

                    // Scales colour and alpha together, so a half-covered pixel uses a colour that
                    // is half as strong as well as half as opaque.
                    if (lockMap[generatorDisposed + i] < 255)
                    {
                        emailGlobal = (byte)((emailGlobal * lockMap[generatorDisposed + i] + 0xff) >> 8);
                        thresholdMean = (byte)((thresholdMean * lockMap[generatorDisposed + i] + 0xff) >> 8);
                        emphasisJson = (byte)((emphasisJson * lockMap[generatorDisposed + i] + 0xff) >> 8);
                        colorIcons = (byte)((colorIcons * lockMap[generatorDisposed + i] + 0xff) >> 8);
                    }
                    // Skips the pixel when the scaled alpha is 0.
                    if (colorIcons != 0)
                    {
                        ratio = (byte)((logPosition[managerInitialized + i] >> 24) & 0xff);
                        guidance = (byte)((logPosition[managerInitialized + i] >> 16) & 0xff);
                        distributeInstance = (byte)((logPosition[managerInitialized + i] >> 8) & 0xff);
                        fileInitial = (byte)((logPosition[managerInitialized + i]) & 0xff);

                        byte shiftWidget = (byte)(255 - ratio);
                        byte backupActual = (byte)(255 - colorIcons);
                        // Example with Sa 128 after coverage, Da 255, source 100 over destination
                        // 200: Min(25500, 25600) + 0 + 200 * 127 + 255 = 51155, and 51155 >> 8 =
                        // 199.
                        guidance = (byte)(System.Math.Min(emailGlobal * ratio, guidance * colorIcons) + emailGlobal * shiftWidget + guidance * backupActual + 0xff >> 8);
                        distributeInstance = (byte)(System.Math.Min(thresholdMean * ratio, distributeInstance * colorIcons) + thresholdMean * shiftWidget + distributeInstance * backupActual + 0xff >> 8);
                        fileInitial = (byte)(System.Math.Min(emphasisJson * ratio, fileInitial * colorIcons) + emphasisJson * shiftWidget + fileInitial * backupActual + 0xff >> 8);


                        // The alpha is merged after the channels, which need the old value.
                        ratio = (byte)(colorIcons + ratio - ((colorIcons * ratio + 0xff) >> 8));
                        // Written back as one packed int.
                        logPosition[managerInitialized + i] = (ratio << 24) + (guidance << 16) + (distributeInstance << 8) + fileInitial;
                    }
                }
            }
        }

        /// <summary>
        /// Four-byte pixels with three colour bytes then alpha, pixel i at 4 * i past the source
        /// offset lockMap and the destination offset managerInitialized. Coverage is one byte per
        /// pixel at nextPath + i.
        /// </summary>
        internal override void QuoteAction(byte[] logPosition, int managerInitialized, int pathHeader, byte[] firstWindow, int lockMap, byte[] generatorDisposed, int nextPath)
        {
            byte ratio;
            byte guidance;
            byte distributeInstance;
            byte fileInitial;

            byte colorIcons;
            byte emailGlobal;
            byte thresholdMean;
            byte emphasisJson;

            for (int i = 0; i < pathHeader; i++)
            {
                // Coverage 0 leaves the four destination bytes as they are.
                if (generatorDisposed[nextPath + i] != 0)
                {
                    //sColor
                    emailGlobal = firstWindow[lockMap + 4 * i];
                    thresholdMean = firstWindow[lockMap + 4 * i + 1];
                    emphasisJson = firstWindow[lockMap + 4 * i + 2];
                    colorIcons = firstWindow[lockMap + 4 * i + 3];

                    // Every source byte, alpha included, is scaled by coverage with the same
                    // round-up division by 256.
                    if (generatorDisposed[nextPath + i] < 255)
                    {
                        emailGlobal = (byte)((emailGlobal * generatorDisposed[nextPath + i] + 0xff) >> 8);
                        thresholdMean = (byte)((thresholdMean * generatorDisposed[nextPath + i] + 0xff) >> 8);
                        emphasisJson = (byte)((emphasisJson * generatorDisposed[nextPath + i] + 0xff) >> 8);
                        colorIcons = (byte)((colorIcons * generatorDisposed[nextPath + i] + 0xff) >> 8);
                    }

                    // A zero scaled alpha skips the pixel.
                    if (colorIcons != 0)
                    {
                        // Destination bytes are in the same order as the source: colour first,
                        // alpha last.
                        guidance = logPosition[managerInitialized + 4 * i];
                        distributeInstance = logPosition[managerInitialized + 4 * i + 1];
                        fileInitial = logPosition[managerInitialized + 4 * i + 2];
                        ratio = logPosition[managerInitialized + 4 * i + 3];

                        byte shiftWidget = (byte)(255 - ratio);
                        byte backupActual = (byte)(255 - colorIcons);

                        // With destination alpha 0, the Min term is 0 and shiftWidget is 255, so
                        // the source is laid on the empty destination: colour 100 at Sa 255 gives
                        // (25500 + 255) >> 8 = 100.
                        guidance = (byte)(System.Math.Min(emailGlobal * ratio, guidance * colorIcons) + emailGlobal * shiftWidget + guidance * backupActual + 0xff >> 8);
                        distributeInstance = (byte)(System.Math.Min(thresholdMean * ratio, distributeInstance * colorIcons) + thresholdMean * shiftWidget + distributeInstance * backupActual + 0xff >> 8);
                        fileInitial = (byte)(System.Math.Min(emphasisJson * ratio, fileInitial * colorIcons) + emphasisJson * shiftWidget + fileInitial * backupActual + 0xff >> 8);

                        // Alpha update after the channels, rounding up the Sa*Da product.
                        ratio = (byte)(colorIcons + ratio - ((colorIcons * ratio + 0xff) >> 8));
                        // All four bytes are written back, alpha at offset 3.
                        logPosition[managerInitialized + 4 * i] = guidance;
                        logPosition[managerInitialized + 4 * i + 1] = distributeInstance;
                        logPosition[managerInitialized + 4 * i + 2] = fileInitial;
                        logPosition[managerInitialized + 4 * i + 3] = ratio;
                    }
                }
            }
        }

        /// <summary>
        /// A single packed colour (alpha in bits 24-31) blended into four-byte pixels with alpha
        /// last. Coverage is taken from lockMap at generatorDisposed + i.
        /// </summary>
        internal override void QuoteAction(byte[] logPosition, int managerInitialized, int pathHeader, int firstWindow, byte[] lockMap, int generatorDisposed)
        {
            byte ratio;
            byte guidance;
            byte distributeInstance;
            byte fileInitial;
            byte colorIcons;
            byte emailGlobal;
            byte thresholdMean;
            byte emphasisJson;


            for (int i = 0; i < pathHeader; i++)
            {
                // Pixels with coverage 0 are skipped.
                if (lockMap[generatorDisposed + i] != 0)
                {
                    //sColor
                    colorIcons = (byte)((firstWindow >> 24) & 0xff);
                    // Re-unpacked every pass because the coverage scaling overwrites all four
                    // values.
                    emailGlobal = (byte)((firstWindow >> 16) & 0xff);
                    thresholdMean = (byte)((firstWindow >> 8) & 0xff);
                    emphasisJson = (byte)((firstWindow) & 0xff);

                    // Coverage below 255 scales colour and alpha alike.
                    if (lockMap[generatorDisposed + i] < 255)
                    {
                        emailGlobal = (byte)((emailGlobal * lockMap[generatorDisposed + i] + 0xff) >> 8);
                        thresholdMean = (byte)((thresholdMean * lockMap[generatorDisposed + i] + 0xff) >> 8);
                        emphasisJson = (byte)((emphasisJson * lockMap[generatorDisposed + i] + 0xff) >> 8);
                        colorIcons = (byte)((colorIcons * lockMap[generatorDisposed + i] + 0xff) >> 8);
                    }

                    // Skips the pixel if coverage brought the alpha to 0.
                    if (colorIcons != 0)
                    {
                        // The destination is read as separate bytes, not as a packed int.
                        guidance = logPosition[managerInitialized + 4 * i];
                        distributeInstance = logPosition[managerInitialized + 4 * i + 1];
                        fileInitial = logPosition[managerInitialized + 4 * i + 2];
                        ratio = logPosition[managerInitialized + 4 * i + 3];

                        byte shiftWidget = (byte)(255 - ratio);
                        byte backupActual = (byte)(255 - colorIcons);

                        // The same Min-based channel formula as the other overloads.
                        guidance = (byte)(System.Math.Min(emailGlobal * ratio, guidance * colorIcons) + emailGlobal * shiftWidget + guidance * backupActual + 0xff >> 8);
                        distributeInstance = (byte)(System.Math.Min(thresholdMean * ratio, distributeInstance * colorIcons) + thresholdMean * shiftWidget + distributeInstance * backupActual + 0xff >> 8);
                        fileInitial = (byte)(System.Math.Min(emphasisJson * ratio, fileInitial * colorIcons) + emphasisJson * shiftWidget + fileInitial * backupActual + 0xff >> 8);


                        // The new alpha needs the old destination alpha, so it is computed last.
                        ratio = (byte)(colorIcons + ratio - ((colorIcons * ratio + 0xff) >> 8));
                        // Stores colour bytes at offsets 0 to 2 and alpha at offset 3.
                        logPosition[managerInitialized + 4 * i] = guidance;
                        logPosition[managerInitialized + 4 * i + 1] = distributeInstance;
                        logPosition[managerInitialized + 4 * i + 2] = fileInitial;
                        logPosition[managerInitialized + 4 * i + 3] = ratio;
                    }
                }
            }
        }


        /// <summary>
        /// Four-byte source pixels (alpha last) blended into three-byte destination pixels, pixel i
        /// at managerInitialized + 3 * i. The destination has no alpha and counts as opaque.
        /// </summary>
        internal override void CopyAddin(byte[] logPosition, int managerInitialized, int pathHeader, byte[] firstWindow, int lockMap, byte[] generatorDisposed, int nextPath)
        {
            byte colorIcons;
            byte emailGlobal;
            byte thresholdMean;
            byte emphasisJson;

            byte guidance;
            byte distributeInstance;
            byte fileInitial;

            // Fixing the destination alpha at 255 makes shiftWidget 0, so each channel reduces to
            // Min(Sc*255, Dc*Sa) + Dc*(255 - Sa), shifted right by 8.
            var ratio = (byte)0xff;

            for (int i = 0; i < pathHeader; i++)
            {

                // Coverage 0 skips the pixel.
                if (generatorDisposed[nextPath + i] != 0)
                {
                    //sColor

                    emailGlobal = firstWindow[lockMap + 4 * i];
                    thresholdMean = firstWindow[lockMap + 4 * i + 1];
                    emphasisJson = firstWindow[lockMap + 4 * i + 2];
                    colorIcons = firstWindow[lockMap + 4 * i + 3];

                    // Coverage scales the three colour bytes and the alpha together.
                    if (generatorDisposed[nextPath + i] < 255)
                    {
                        emailGlobal = (byte)((emailGlobal * generatorDisposed[nextPath + i] + 0xff) >> 8);
                        thresholdMean = (byte)((thresholdMean * generatorDisposed[nextPath + i] + 0xff) >> 8);
                        emphasisJson = (byte)((emphasisJson * generatorDisposed[nextPath + i] + 0xff) >> 8);
                        colorIcons = (byte)((colorIcons * generatorDisposed[nextPath + i] + 0xff) >> 8);
                    }


                    // A zero scaled alpha leaves the three destination bytes unchanged.
                    if (colorIcons != 0)
                    {
                        // Destination pixels are three bytes apart, while source pixels are four
                        // apart.
                        guidance = logPosition[managerInitialized + 3 * i];
                        distributeInstance = logPosition[managerInitialized + 3 * i + 1];
                        fileInitial = logPosition[managerInitialized + 3 * i + 2];


                        byte shiftWidget = (byte)(255 - ratio);
                        byte backupActual = (byte)(255 - colorIcons);

                        // Example with Sa 255, source 100 over destination 200: (Min(25500, 51000)
                        // + 0 + 0 + 255) >> 8 = 100.
                        guidance = (byte)(System.Math.Min(emailGlobal * ratio, guidance * colorIcons) + emailGlobal * shiftWidget + guidance * backupActual + 0xff >> 8);
                        distributeInstance = (byte)(System.Math.Min(thresholdMean * ratio, distributeInstance * colorIcons) + thresholdMean * shiftWidget + distributeInstance * backupActual + 0xff >> 8);
                        fileInitial = (byte)(System.Math.Min(emphasisJson * ratio, fileInitial * colorIcons) + emphasisJson * shiftWidget + fileInitial * backupActual + 0xff >> 8);

                        // Only the colour bytes are written; there is no destination alpha.
                        logPosition[managerInitialized + 3 * i] = guidance;
                        logPosition[managerInitialized + 3 * i + 1] = distributeInstance;
                        logPosition[managerInitialized + 3 * i + 2] = fileInitial;
                    }
                }
            }
        }

        /// <summary>
        /// A single packed colour blended into three-byte opaque destination pixels, with coverage
        /// from lockMap at generatorDisposed + i.
        /// </summary>
        internal override void CopyAddin(byte[] logPosition, int managerInitialized, int pathHeader, int firstWindow, byte[] lockMap, int generatorDisposed)
        {
            // The opaque destination alpha is shared by every pixel and never changes.
            var ratio = (byte)0xff;
           

            byte colorIcons;
            byte emailGlobal;
            byte thresholdMean;
            byte emphasisJson;



            byte guidance;
            byte distributeInstance;
            byte fileInitial;

            for (int i = 0; i < pathHeader; i++)
            {
                // Pixels with coverage 0 are not touched.
                if (lockMap[generatorDisposed + i] != 0)
                {
                    //sColor
                    colorIcons = (byte)((firstWindow >> 24) & 0xff);
                    // The four values are unpacked again each pass because coverage scaling
                    // overwrites them.
                    emailGlobal = (byte)((firstWindow >> 16) & 0xff);
                    thresholdMean = (byte)((firstWindow >> 8) & 0xff);
                    emphasisJson = (byte)((firstWindow) & 0xff);

                    // All four values are scaled by coverage, rounding up after the multiply.
                    if (lockMap[generatorDisposed + i] < 255)
                    {
                        emailGlobal = (byte)((emailGlobal * lockMap[generatorDisposed + i] + 0xff) >> 8);
                        thresholdMean = (byte)((thresholdMean * lockMap[generatorDisposed + i] + 0xff) >> 8);
                        emphasisJson = (byte)((emphasisJson * lockMap[generatorDisposed + i] + 0xff) >> 8);
                        colorIcons = (byte)((colorIcons * lockMap[generatorDisposed + i] + 0xff) >> 8);
                    }

                    // Skips pixels whose alpha was scaled to 0.
                    if (colorIcons != 0)
                    {
                        // Three bytes per destination pixel, with no alpha byte.
                        guidance = logPosition[managerInitialized + 3 * i];
                        distributeInstance = logPosition[managerInitialized + 3 * i + 1];
                        fileInitial = logPosition[managerInitialized + 3 * i + 2];

                        byte shiftWidget = (byte)(255 - ratio);
                        byte backupActual = (byte)(255 - colorIcons);

                        // With Da fixed at 255, source 100 at Sa 128 over destination 200 gives
                        // (Min(25500, 25600) + 200 * 127 + 255) >> 8 = 51155 >> 8 = 199.
                        guidance = (byte)(System.Math.Min(emailGlobal * ratio, guidance * colorIcons) + emailGlobal * shiftWidget + guidance * backupActual + 0xff >> 8);
                        distributeInstance = (byte)(System.Math.Min(thresholdMean * ratio, distributeInstance * colorIcons) + thresholdMean * shiftWidget + distributeInstance * backupActual + 0xff >> 8);
                        fileInitial = (byte)(System.Math.Min(emphasisJson * ratio, fileInitial * colorIcons) + emphasisJson * shiftWidget + fileInitial * backupActual + 0xff >> 8);


                        // Writes back the three colour bytes.
                        logPosition[managerInitialized + 3 * i] = guidance;
                        logPosition[managerInitialized + 3 * i + 1] = distributeInstance;
                        logPosition[managerInitialized + 3 * i + 2] = fileInitial;
                    }
                }
            }
        }

        /// <summary>
        /// Grey-with-alpha source (2 bytes, grey then alpha) into a one-byte grey destination
        /// treated as opaque. Coverage scales both the grey and alpha bytes, as in the colour
        /// overloads of this class.
        /// </summary>
        internal override void SearchEditor(byte[] logPosition, int managerInitialized, int pathHeader, byte[] firstWindow, int lockMap, byte[] generatorDisposed, int nextPath)
        {
            // The grey destination is treated as opaque through this fixed alpha, which zeroes
            // shiftWidget.
            var ratio = (byte)0xff;
   
            {
                byte guidance;
                byte colorIcons; byte emailGlobal;

        for (int i = 0; i < pathHeader; i++)
        {
            if (generatorDisposed[nextPath + i] != 0)
            {


                emailGlobal = firstWindow[lockMap + 2 * i];
                colorIcons = firstWindow[lockMap + 2 * i + 1];

                if (generatorDisposed[nextPath + i] < 255)
                {
                    // Grey and alpha are scaled together.
                    emailGlobal = (byte)((emailGlobal * generatorDisposed[nextPath + i] + 0xff) >> 8);
                    colorIcons = (byte)((colorIcons * generatorDisposed[nextPath + i] + 0xff) >> 8);
                }



                // Skips the pixel when the scaled alpha is 0.
                if (colorIcons != 0)
                {
                    guidance = logPosition[managerInitialized + i];

                    byte shiftWidget = (byte)(255 - ratio);
                    byte backupActual = (byte)(255 - colorIcons);



                    // Single-channel form: with Sa 255, grey 100 over 200 gives (Min(25500, 51000)
                    // + 0 + 0 + 255) >> 8 = 100.
                    guidance = (byte)(System.Math.Min(emailGlobal * ratio, guidance * colorIcons) + emailGlobal * shiftWidget + guidance * backupActual + 0xff >> 8);


                    // One byte per destination pixel, so it is indexed by i directly.
                    logPosition[managerInitialized + i] = guidance;
                }
            }
        }
        }
        }

       /// <summary>
       /// A single grey colour packed as alpha in bits 8-15 and grey in bits 0-7, blended into
       /// one-byte grey destination pixels treated as opaque. lockMap holds coverage at
       /// generatorDisposed + i.
       /// </summary>
       internal override void SearchEditor(byte[] logPosition, int managerInitialized, int pathHeader, int firstWindow, byte[] lockMap, int generatorDisposed)
       {
            // The destination alpha is fixed at 255 for every pixel.
            var ratio = (byte)0xff;

            {
                byte guidance;
                byte colorIcons;
                byte emailGlobal;

                for (int i = 0; i < pathHeader; i++)
                {
                    // Coverage 0 leaves the grey byte unchanged.
                    if (lockMap[generatorDisposed + i] != 0)
                    {

                        // Unpacked anew each pixel because the coverage step overwrites both
                        // values.
                        colorIcons = (byte)((firstWindow >> 8) & 0xff);
                        emailGlobal = (byte)((firstWindow) & 0xff);

                        if (lockMap[generatorDisposed + i] < 255)
                        {
                            // Grey and alpha are scaled by coverage, matching the per-pixel grey
                            // overload.
                            emailGlobal = (byte)((emailGlobal * lockMap[generatorDisposed + i] + 0xff) >> 8);
                            colorIcons = (byte)((colorIcons * lockMap[generatorDisposed + i] + 0xff) >> 8);
                        }



                        // Skips pixels whose alpha coverage brought to 0.
                        if (colorIcons != 0)
                        {
                            guidance = logPosition[managerInitialized + i];

                            byte shiftWidget = (byte)(255 - ratio);
                            byte backupActual = (byte)(255 - colorIcons);


                            // Keeps the darker of the two weighted greys and adds the
                            // destination's uncovered share. The source's uncovered term is 0
                            // because shiftWidget is 0.
                            guidance = (byte)(System.Math.Min(emailGlobal * ratio, guidance * colorIcons) + emailGlobal * shiftWidget + guidance * backupActual + 0xff >> 8);


                            // Stores the blended grey; there is no alpha byte to update.
                            logPosition[managerInitialized + i] = guidance;
                        }
                    }
                }
            }
        }
    }
}
