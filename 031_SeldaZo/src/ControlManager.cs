/*
 * Blends a source colour into destination pixels in place, one pixel per loop step, under a
 * per-pixel coverage byte. Every overload takes the same path: a pixel whose coverage is 0 is
 * skipped, coverage below 255 scales the source alpha, and a pixel whose scaled alpha is 0 is
 * skipped too. Each colour channel is then combined with a two-branch formula, and where the
 * destination stores alpha it becomes Sa + Da - Sa*Da. The overloads differ only in pixel layout:
 * packed ints with alpha in the top byte, four bytes with alpha last, three bytes treated as
 * opaque, and one grey byte. No state is kept between calls.
 */
namespace SeldaZo
{
    /// <summary>
    /// The empty constructor leaves nothing to initialise, and every overload works only on its
    /// arguments, so results depend on nothing but the arrays, offsets and counts passed in.
    /// </summary>
    internal class ControlManager : PackageStream
    {
        public ControlManager()
        {
            
        }

        /// <summary>
        /// Per-pixel packed source. For pathHeader pixels, destination int
        /// logPosition[managerInitialized + i] is blended with source int firstWindow[lockMap + i]
        /// under coverage generatorDisposed[nextPath + i]. Each int holds alpha in bits 24-31 and
        /// three colour channels in the bytes below it. A zero or negative pathHeader leaves the
        /// destination untouched.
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
                // Zero coverage leaves this destination pixel exactly as it was, and no source
                // value is read for it.
                if (generatorDisposed[nextPath + i] != 0)
                {
                   
                    //sColor
                    colorIcons = (byte)((firstWindow[lockMap + i] >> 24) & 0xff);
                    emailGlobal = (byte)((firstWindow[lockMap + i] >> 16) & 0xff);
                    thresholdMean = (byte)((firstWindow[lockMap + i] >> 8) & 0xff);
                    emphasisJson = (byte)((firstWindow[lockMap + i]) & 0xff);

                    // At full coverage (255) the scaling is skipped so the alpha stays exact.
                    // Below that, alpha is multiplied by coverage and divided by 256, rounding up:
                    // alpha 200 at coverage 128 gives (25600 + 255) >> 8 = 100. Only alpha is
                    // scaled here; the three colour bytes keep their stored values.
                    if (generatorDisposed[nextPath + i] < 255)
                    {
                        colorIcons = (byte)((colorIcons * generatorDisposed[nextPath + i] + 0xff) >> 8);
                    }


                    // This guard also protects the divisions by colorIcons in the second branch of
                    // each channel formula below. A source alpha that scaled down to 0 leaves the
                    // pixel untouched.
                    if (colorIcons != 0)
                    {
                        // The destination is unpacked the same way as the source. An int whose top
                        // byte is 128 or more is negative, and the & 0xff mask discards the sign
                        // bits that the arithmetic shift brings in.
                        ratio = (byte)((logPosition[managerInitialized + i] >> 24) & 0xff);
                        guidance = (byte)((logPosition[managerInitialized + i] >> 16) & 0xff);
                        distributeInstance = (byte)((logPosition[managerInitialized + i] >> 8) & 0xff);
                        fileInitial = (byte)((logPosition[managerInitialized + i]) & 0xff);

                        // These are the complements of the two alphas. Each weights one side's
                        // colour on the part that the other side's alpha leaves uncovered.
                        byte shiftWidget = (byte)(255 - ratio);
                        byte backupActual = (byte)(255 - colorIcons);

                        // Products of each destination channel with the source alpha, of each
                        // source channel with the destination alpha (depositGig, uiSource,
                        // atlanticStudent), and of the two alphas (guyChapter). Each is at most
                        // 255 * 255 = 65025, so int arithmetic has plenty of room.
                        int windowsHeight = guidance * colorIcons;
                        int periodDetail = distributeInstance * colorIcons;
                        int latinIndia = fileInitial * colorIcons;

                        int depositGig = emailGlobal * ratio;


                        int uiSource = thresholdMean * ratio;
                        int atlanticStudent = emphasisJson * ratio;
                        int guyChapter = colorIcons * ratio;
                        // If source*Da plus destination*Sa reaches Sa*Da, the first expression is
                        // used. Otherwise the destination term is divided by 255 minus the source
                        // channel over its alpha (scaled by 256). In the first expression + binds
                        // tighter than >>, so the whole sum is shifted. Example with both alphas
                        // 255: source 100 over destination 50 gives 38250 < 65025, so 12750 / (255
                        // - 25600 / 255) = 12750 / 155 = 82. Destination 200 instead gives 76500
                        // >= 65025, so (65025 + 255) >> 8 = 255.
                        guidance = (byte)(((depositGig + windowsHeight) >= guyChapter)

                            ?
                            guyChapter + emailGlobal * shiftWidget + guidance * backupActual + 0xff >> 8
                            :
                             ((windowsHeight) / (255 - (emailGlobal << 8) / colorIcons) + ((emailGlobal * shiftWidget + guidance * backupActual + 0xff) >> 8)));
                         

                        // The second colour channel uses the same test and the same two
                        // expressions, built from its own products uiSource and periodDetail.
                        distributeInstance = (byte)(((uiSource + periodDetail) >= guyChapter)

                             ?
                            guyChapter + thresholdMean * shiftWidget + distributeInstance * backupActual + 0xff >> 8
                            :
                            ((periodDetail) / (255 - (thresholdMean << 8) / colorIcons) + ((thresholdMean * shiftWidget + distributeInstance * backupActual + 0xff) >> 8)));
                      

                        // The third channel is computed independently in the same way. Any change
                        // to the formula has to be repeated for all three channels in every
                        // overload of this class.
                        fileInitial = (byte)(((atlanticStudent + latinIndia) >= guyChapter)

                            ?
                            guyChapter + emphasisJson * shiftWidget + fileInitial * backupActual + 0xff >> 8
                            :
                             ((latinIndia) / (255 - (emphasisJson << 8) / colorIcons) + ((emphasisJson * shiftWidget + fileInitial * backupActual + 0xff) >> 8)));



                        // The new alpha is Sa + Da - Sa*Da/256, rounded up: source 128 over
                        // destination 200 gives 128 + 200 - 100 = 228. It must come after the
                        // three channels, because they still read the old destination alpha
                        // through ratio and shiftWidget.
                        ratio = (byte)(
                            colorIcons + ratio - ((colorIcons * ratio + 0xff) >> 8));
                        // Repacks the pixel with alpha in the top byte. Each value sits in its own
                        // 8 bits, so adding them equals OR-ing them. Alpha 128 or more makes the
                        // int negative, with the same bit pattern.
                        logPosition[managerInitialized + i] = (ratio << 24) + (guidance << 16) + (distributeInstance << 8) + fileInitial;
                    }
                }
            }
        }



        /// <summary>
        /// Single-colour variant: the packed source firstWindow is the same for every pixel, and
        /// only the coverage varies. The parameter roles shift compared with the per-pixel
        /// overload: here lockMap is the coverage array and generatorDisposed is its offset.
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
                // A pixel with coverage 0 is skipped and keeps its destination value.
                if (lockMap[generatorDisposed + i] != 0)
                {

                    //sColor
                    colorIcons = (byte)((firstWindow >> 24) & 0xff);
                    // The colour is unpacked again for every pixel because the coverage scaling
                    // below overwrites colorIcons. Unpacking it once before the loop would carry
                    // one pixel's scaled alpha into the next.
                    emailGlobal = (byte)((firstWindow >> 16) & 0xff);
                    thresholdMean = (byte)((firstWindow >> 8) & 0xff);
                    emphasisJson = (byte)((firstWindow) & 0xff);

                    // Coverage 255 keeps the colour's own alpha. Lower coverage scales only the
                    // alpha, rounding up after the multiply.
                    if (lockMap[generatorDisposed + i] < 255)
                    {
                        colorIcons = (byte)((colorIcons * lockMap[generatorDisposed + i] + 0xff) >> 8);
                    }


                    // Guards the divisions by colorIcons below, and leaves the pixel untouched
                    // when the scaled alpha is 0.
                    if (colorIcons != 0)
                    {
                        ratio = (byte)((logPosition[managerInitialized + i] >> 24) & 0xff);
                        guidance = (byte)((logPosition[managerInitialized + i] >> 16) & 0xff);
                        distributeInstance = (byte)((logPosition[managerInitialized + i] >> 8) & 0xff);
                        fileInitial = (byte)((logPosition[managerInitialized + i]) & 0xff);

                        byte shiftWidget = (byte)(255 - ratio);
                        byte backupActual = (byte)(255 - colorIcons);

                        int windowsHeight = guidance * colorIcons;
                        int periodDetail = distributeInstance * colorIcons;
                        int latinIndia = fileInitial * colorIcons;

                        int depositGig = emailGlobal * ratio;


                        int uiSource = thresholdMean * ratio;
                        int atlanticStudent = emphasisJson * ratio;
                        int guyChapter = colorIcons * ratio;

                        // Same formula as the per-pixel overload. With destination alpha 0,
                        // depositGig and guyChapter are 0, so the test always passes. The result
                        // is then (colour * 255 + destination * (255 - Sa) + 255) >> 8: colour 100
                        // at alpha 255 gives 25755 >> 8 = 100, the source colour itself.
                        guidance = (byte)(((depositGig + windowsHeight) >= guyChapter)

                            ?
                            guyChapter + emailGlobal * shiftWidget + guidance * backupActual + 0xff >> 8
                            :
                             ((windowsHeight) / (255 - (emailGlobal << 8) / colorIcons) + ((emailGlobal * shiftWidget + guidance * backupActual + 0xff) >> 8)));

                        distributeInstance = (byte)(((uiSource + periodDetail) >= guyChapter)

                            ?
                            guyChapter + thresholdMean * shiftWidget + distributeInstance * backupActual + 0xff >> 8
                            :
                            ((periodDetail) / (255 - (thresholdMean << 8) / colorIcons) + ((thresholdMean * shiftWidget + distributeInstance * backupActual + 0xff) >> 8)));

                        fileInitial = (byte)(((atlanticStudent + latinIndia) >= guyChapter)

                            ?
                            guyChapter + emphasisJson * shiftWidget + fileInitial * backupActual + 0xff >> 8
                            :
                             ((latinIndia) / (255 - (emphasisJson << 8) / colorIcons) + ((emphasisJson * shiftWidget + fileInitial * backupActual + 0xff) >> 8)));



                        // The alpha update waits until all three channels are done, since they
                        // need the old destination alpha.
                        ratio = (byte)(colorIcons + ratio - ((colorIcons * ratio + 0xff) >> 8));
                        // Written back as one packed int, with alpha in bits 24-31.
                        logPosition[managerInitialized + i] = (ratio << 24) + (guidance << 16) + (distributeInstance << 8) + fileInitial;
                    }
                }
            }
        }

        /// <summary>
        /// Byte-array pixels of four bytes each: three colour bytes at offsets 0 to 2 and alpha at
        /// offset 3, with pixel i at 4 * i past lockMap (source) or managerInitialized
        /// (destination). Coverage stays one byte per pixel at nextPath + i.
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
                if (generatorDisposed[nextPath + i] != 0)
                {
                    //sColor
                    emailGlobal = firstWindow[lockMap + 4 * i];
                    thresholdMean = firstWindow[lockMap + 4 * i + 1];
                    emphasisJson = firstWindow[lockMap + 4 * i + 2];
                    colorIcons = firstWindow[lockMap + 4 * i + 3];

                    // Only the alpha byte is scaled by coverage, rounding as (alpha * coverage +
                    // 255) >> 8. Full coverage keeps it unchanged.
                    if (generatorDisposed[nextPath + i] < 255)
                    {
                        colorIcons = (byte)((colorIcons * generatorDisposed[nextPath + i] + 0xff) >> 8);
                    }

                    // Skips pixels whose scaled alpha is 0. The second branches below divide by
                    // this value.
                    if (colorIcons != 0)
                    {
                        // Destination bytes are colour first and alpha last, which is the reverse
                        // of the packed-int order where alpha is the top byte.
                        guidance = logPosition[managerInitialized + 4 * i];
                        distributeInstance = logPosition[managerInitialized + 4 * i + 1];
                        fileInitial = logPosition[managerInitialized + 4 * i + 2];
                        ratio = logPosition[managerInitialized + 4 * i + 3];

                        byte shiftWidget = (byte)(255 - ratio);
                        byte backupActual = (byte)(255 - colorIcons);

                        int windowsHeight = guidance * colorIcons;
                        int periodDetail = distributeInstance * colorIcons;
                        int latinIndia = fileInitial * colorIcons;

                        int depositGig = emailGlobal * ratio;


                        int uiSource = thresholdMean * ratio;
                        int atlanticStudent = emphasisJson * ratio;
                        int guyChapter = colorIcons * ratio;


                        // Same branching formula as the packed overloads. Example: source alpha
                        // 128 and destination alpha 255, source 100 over destination 200. Here
                        // 25500 + 25600 >= 32640, so the result is (32640 + 0 + 200 * 127 + 255)
                        // >> 8 = 58295 >> 8 = 227.
                        guidance = (byte)(((depositGig + windowsHeight) >= guyChapter)

                            ?
                            guyChapter + emailGlobal * shiftWidget + guidance * backupActual + 0xff >> 8
                            :
                             ((windowsHeight) / (255 - (emailGlobal << 8) / colorIcons) + ((emailGlobal * shiftWidget + guidance * backupActual + 0xff) >> 8)));

                        distributeInstance = (byte)(((uiSource + periodDetail) >= guyChapter)

                            ?
                            guyChapter + thresholdMean * shiftWidget + distributeInstance * backupActual + 0xff >> 8
                            :
                            ((periodDetail) / (255 - (thresholdMean << 8) / colorIcons) + ((thresholdMean * shiftWidget + distributeInstance * backupActual + 0xff) >> 8)));

                        fileInitial = (byte)(((atlanticStudent + latinIndia) >= guyChapter)

                            ?
                            guyChapter + emphasisJson * shiftWidget + fileInitial * backupActual + 0xff >> 8
                            :
                             ((latinIndia) / (255 - (emphasisJson << 8) / colorIcons) + ((emphasisJson * shiftWidget + fileInitial * backupActual + 0xff) >> 8)));

                        // The alpha is updated only after the channels, which still need the old
                        // value.
                        ratio = (byte)(colorIcons + ratio - ((colorIcons * ratio + 0xff) >> 8));
                        // Each result is stored as its own byte; the (byte) casts above already
                        // cut it to 8 bits.
                        logPosition[managerInitialized + 4 * i] = guidance;
                        logPosition[managerInitialized + 4 * i + 1] = distributeInstance;
                        logPosition[managerInitialized + 4 * i + 2] = fileInitial;
                        logPosition[managerInitialized + 4 * i + 3] = ratio;
                    }
                }
            }
        }

        /// <summary>
        /// A single packed colour (alpha in bits 24-31) blended into four-byte destination pixels
        /// whose alpha is the last byte. Coverage comes from lockMap at offset generatorDisposed +
        /// i.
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
                // Zero coverage leaves all four destination bytes of the pixel unchanged.
                if (lockMap[generatorDisposed + i] != 0)
                {
                    //sColor
                    colorIcons = (byte)((firstWindow >> 24) & 0xff);
                    // The colour is re-read for each pixel because the alpha variable is
                    // overwritten by coverage scaling just below.
                    emailGlobal = (byte)((firstWindow >> 16) & 0xff);
                    thresholdMean = (byte)((firstWindow >> 8) & 0xff);
                    emphasisJson = (byte)((firstWindow) & 0xff);

                    // Scales only the alpha by coverage, rounding up after the multiply; the
                    // colour bytes are left as unpacked.
                    if (lockMap[generatorDisposed + i] < 255)
                    {
                        colorIcons = (byte)((colorIcons * lockMap[generatorDisposed + i] + 0xff) >> 8);
                    }

                    // Skips the pixel if the scaled alpha is 0, which also keeps the divisions
                    // below away from zero.
                    if (colorIcons != 0)
                    {
                        // Unlike the packed source above, the destination is read as separate
                        // bytes, with alpha at offset 3.
                        guidance = logPosition[managerInitialized + 4 * i];
                        distributeInstance = logPosition[managerInitialized + 4 * i + 1];
                        fileInitial = logPosition[managerInitialized + 4 * i + 2];
                        ratio = logPosition[managerInitialized + 4 * i + 3];

                        byte shiftWidget = (byte)(255 - ratio);
                        byte backupActual = (byte)(255 - colorIcons);




                       



                        int windowsHeight = guidance * colorIcons;
                        int periodDetail = distributeInstance * colorIcons;
                        int latinIndia = fileInitial * colorIcons;

                        int depositGig = emailGlobal * ratio;


                        int uiSource = thresholdMean * ratio;
                        int atlanticStudent = emphasisJson * ratio;
                        int guyChapter = colorIcons * ratio;


                        // Same per-channel formula as the other overloads, driven by the one
                        // colour for every pixel.
                        guidance = (byte)(((depositGig + windowsHeight) >= guyChapter)

                            ?
                            guyChapter + emailGlobal * shiftWidget + guidance * backupActual + 0xff >> 8
                            :
                             ((windowsHeight) / (255 - (emailGlobal << 8) / colorIcons) + ((emailGlobal * shiftWidget + guidance * backupActual + 0xff) >> 8)));

                        distributeInstance = (byte)(((uiSource + periodDetail) >= guyChapter)

                            ?
                            guyChapter + thresholdMean * shiftWidget + distributeInstance * backupActual + 0xff >> 8
                            :
                            ((periodDetail) / (255 - (thresholdMean << 8) / colorIcons) + ((thresholdMean * shiftWidget + distributeInstance * backupActual + 0xff) >> 8)));

                        fileInitial = (byte)(((atlanticStudent + latinIndia) >= guyChapter)

                            ?
                            guyChapter + emphasisJson * shiftWidget + fileInitial * backupActual + 0xff >> 8
                            :
                             ((latinIndia) / (255 - (emphasisJson << 8) / colorIcons) + ((emphasisJson * shiftWidget + fileInitial * backupActual + 0xff) >> 8)));


                        // New alpha from the old destination alpha and the scaled source alpha,
                        // computed only after the channels have used the old one.
                        ratio = (byte)(colorIcons + ratio - ((colorIcons * ratio + 0xff) >> 8));
                        // Writes back all four bytes, alpha last.
                        logPosition[managerInitialized + 4 * i] = guidance;
                        logPosition[managerInitialized + 4 * i + 1] = distributeInstance;
                        logPosition[managerInitialized + 4 * i + 2] = fileInitial;
                        logPosition[managerInitialized + 4 * i + 3] = ratio;
                    }
                }
            }
        }


        /// <summary>
        /// Four-byte source pixels (alpha last) blended into three-byte destination pixels that
        /// have no alpha byte, with pixel i at managerInitialized + 3 * i. The destination is
        /// treated as fully opaque.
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

            // The destination alpha is fixed at 255 for every pixel. This makes shiftWidget 0, so
            // the source*(255 - Da) terms drop out. Nothing updates it, because there is no alpha
            // byte to write.
            var ratio = (byte)0xff;

            for (int i = 0; i < pathHeader; i++)
            {

                // Zero coverage skips the pixel, and none of its bytes are read or written.
                if (generatorDisposed[nextPath + i] != 0)
                {
                    //sColor

                    emailGlobal = firstWindow[lockMap + 4 * i];
                    thresholdMean = firstWindow[lockMap + 4 * i + 1];
                    emphasisJson = firstWindow[lockMap + 4 * i + 2];
                    colorIcons = firstWindow[lockMap + 4 * i + 3];

                    // Only the source alpha is scaled by coverage, as in the other overloads of
                    // this class.
                    if (generatorDisposed[nextPath + i] < 255)
                    {
                        colorIcons = (byte)((colorIcons * generatorDisposed[nextPath + i] + 0xff) >> 8);
                    }


                    // Skips the pixel when the scaled alpha is 0, which also guards the divisions
                    // by colorIcons.
                    if (colorIcons != 0)
                    {
                        // Destination pixels are three bytes apart. The source pixels read above
                        // are four bytes apart, so the two arrays advance at different rates.
                        guidance = logPosition[managerInitialized + 3 * i];
                        distributeInstance = logPosition[managerInitialized + 3 * i + 1];
                        fileInitial = logPosition[managerInitialized + 3 * i + 2];


                        byte shiftWidget = (byte)(255 - ratio);
                        byte backupActual = (byte)(255 - colorIcons);

                        int windowsHeight = guidance * colorIcons;
                        int periodDetail = distributeInstance * colorIcons;
                        int latinIndia = fileInitial * colorIcons;

                        int depositGig = emailGlobal * ratio;


                        int uiSource = thresholdMean * ratio;
                        int atlanticStudent = emphasisJson * ratio;
                        int guyChapter = colorIcons * ratio;


                        // With ratio at 255 the test becomes source * 255 + destination * Sa >= Sa
                        // * 255. Example with Sa 255, source 100 over destination 50: 25500 +
                        // 12750 < 65025, so the result is 12750 / 155 = 82.
                        guidance = (byte)(((depositGig + windowsHeight) >= guyChapter)

                            ?
                            guyChapter + emailGlobal * shiftWidget + guidance * backupActual + 0xff >> 8
                            :
                             ((windowsHeight) / (255 - (emailGlobal << 8) / colorIcons) + ((emailGlobal * shiftWidget + guidance * backupActual + 0xff) >> 8)));

                        distributeInstance = (byte)(((uiSource + periodDetail) >= guyChapter)

                            ?
                            guyChapter + thresholdMean * shiftWidget + distributeInstance * backupActual + 0xff >> 8
                            :
                            ((periodDetail) / (255 - (thresholdMean << 8) / colorIcons) + ((thresholdMean * shiftWidget + distributeInstance * backupActual + 0xff) >> 8)));

                        fileInitial = (byte)(((atlanticStudent + latinIndia) >= guyChapter)

                            ?
                            guyChapter + emphasisJson * shiftWidget + fileInitial * backupActual + 0xff >> 8
                            :
                             ((latinIndia) / (255 - (emphasisJson << 8) / colorIcons) + ((emphasisJson * shiftWidget + fileInitial * backupActual + 0xff) >> 8)));


                     


                   
                        // Only the three colour bytes are written, with no alpha update.
                        logPosition[managerInitialized + 3 * i] = guidance;
                        logPosition[managerInitialized + 3 * i + 1] = distributeInstance;
                        logPosition[managerInitialized + 3 * i + 2] = fileInitial;
                    }
                }
            }
        }

        /// <summary>
        /// A single packed colour blended into three-byte opaque destination pixels. lockMap holds
        /// the coverage, and generatorDisposed is its offset.
        /// </summary>
        internal override void CopyAddin(byte[] logPosition, int managerInitialized, int pathHeader, int firstWindow, byte[] lockMap, int generatorDisposed)
        {
            // The destination alpha is fixed at 255, as in the per-pixel three-byte overload, so
            // the destination counts as fully covered.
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
                // Zero coverage leaves the pixel unchanged.
                if (lockMap[generatorDisposed + i] != 0)
                {
                    //sColor
                    colorIcons = (byte)((firstWindow >> 24) & 0xff);
                    // The colour is unpacked again on each pass because colorIcons is overwritten
                    // by the coverage scaling below.
                    emailGlobal = (byte)((firstWindow >> 16) & 0xff);
                    thresholdMean = (byte)((firstWindow >> 8) & 0xff);
                    emphasisJson = (byte)((firstWindow) & 0xff);

                    // Scales only the alpha, rounding up: alpha 255 at coverage 64 gives (16320 +
                    // 255) >> 8 = 64.
                    if (lockMap[generatorDisposed + i] < 255)
                    {
                        colorIcons = (byte)((colorIcons * lockMap[generatorDisposed + i] + 0xff) >> 8);
                    }

                    // A scaled alpha of 0 skips the pixel and avoids dividing by zero below.
                    if (colorIcons != 0)
                    {
                        guidance = logPosition[managerInitialized + 3 * i];
                        distributeInstance = logPosition[managerInitialized + 3 * i + 1];
                        fileInitial = logPosition[managerInitialized + 3 * i + 2];

                        byte shiftWidget = (byte)(255 - ratio);
                        byte backupActual = (byte)(255 - colorIcons);

                       


                        int windowsHeight = guidance * colorIcons;
                        int periodDetail = distributeInstance * colorIcons;
                        int latinIndia = fileInitial * colorIcons;

                        int depositGig = emailGlobal * ratio;


                        int uiSource = thresholdMean * ratio;
                        int atlanticStudent = emphasisJson * ratio;
                        int guyChapter = colorIcons * ratio;


                        // Same formula with ratio at 255. With colour 100, Sa 64 and destination
                        // 200, 25500 + 12800 >= 16320, so the result is (16320 + 0 + 200 * 191 +
                        // 255) >> 8 = 54775 >> 8 = 213.
                        guidance = (byte)(((depositGig + windowsHeight) >= guyChapter)

                            ?
                            guyChapter + emailGlobal * shiftWidget + guidance * backupActual + 0xff >> 8
                            :
                             ((windowsHeight) / (255 - (emailGlobal << 8) / colorIcons) + ((emailGlobal * shiftWidget + guidance * backupActual + 0xff) >> 8)));

                        distributeInstance = (byte)(((uiSource + periodDetail) >= guyChapter)

                            ?
                            guyChapter + thresholdMean * shiftWidget + distributeInstance * backupActual + 0xff >> 8
                            :
                            ((periodDetail) / (255 - (thresholdMean << 8) / colorIcons) + ((thresholdMean * shiftWidget + distributeInstance * backupActual + 0xff) >> 8)));

                        fileInitial = (byte)(((atlanticStudent + latinIndia) >= guyChapter)

                            ?
                            guyChapter + emphasisJson * shiftWidget + fileInitial * backupActual + 0xff >> 8
                            :
                             ((latinIndia) / (255 - (emphasisJson << 8) / colorIcons) + ((emphasisJson * shiftWidget + fileInitial * backupActual + 0xff) >> 8)));


                  



                        // Writes the three colour bytes back; the destination has no alpha.
                        logPosition[managerInitialized + 3 * i] = guidance;
                        logPosition[managerInitialized + 3 * i + 1] = distributeInstance;
                        logPosition[managerInitialized + 3 * i + 2] = fileInitial;
                    }
                }
            }
        }

        /// <summary>
        /// Grey variant: each source pixel is two bytes (grey value, then alpha), and each
        /// destination pixel is one grey byte treated as opaque. Only the alpha is scaled by
        /// coverage.
        /// </summary>
        internal override void SearchEditor(byte[] logPosition, int managerInitialized, int pathHeader, byte[] firstWindow, int lockMap, byte[] generatorDisposed, int nextPath)
        {
            // The destination alpha is fixed at 255, so shiftWidget is 0 and the source grey's
            // uncovered-destination term vanishes.
            var ratio = (byte)0xff;
                   
                byte guidance;
                byte colorIcons; byte emailGlobal;

                for (int i = 0; i < pathHeader; i++)
                {
                    // Coverage 0 leaves the grey byte untouched.
                    if (generatorDisposed[nextPath + i] != 0)
                    {


                        emailGlobal = firstWindow[lockMap + 2 * i];
                        colorIcons = firstWindow[lockMap + 2 * i + 1];

                        // Coverage below 255 scales only the alpha byte; the grey value is used as
                        // stored.
                        if (generatorDisposed[nextPath + i] < 255)
                        {
                            colorIcons = (byte)((colorIcons * generatorDisposed[nextPath + i] + 0xff) >> 8);
                        }

                        // Skips the pixel when the scaled alpha is 0, because the second branch
                        // divides by it.
                        if (colorIcons != 0)
                        {
                            // One destination byte per pixel, so it is indexed by i rather than a
                            // multiple of it.
                            guidance = logPosition[managerInitialized + i];

                            byte shiftWidget = (byte)(255 - ratio);
                            byte backupActual = (byte)(255 - colorIcons);

                            int depositGig = emailGlobal * ratio;

                            int guyChapter = colorIcons * ratio;
                            int validateOffset = guidance * colorIcons;


                            // Single-channel form of the same formula. With alpha 255, grey 200
                            // over 100: 51000 + 25500 >= 65025, so (65025 + 255) >> 8 = 255. Grey
                            // 50 over 100: 12750 + 25500 < 65025, so 25500 / (255 - 12800 / 255) =
                            // 25500 / 205 = 124.
                            guidance = (byte)(((depositGig + validateOffset) >= guyChapter)

                            ?
                              guyChapter + emailGlobal * shiftWidget + guidance * backupActual + 0xff >> 8
                            :

                            ((validateOffset) / (255 - (emailGlobal << 8) / colorIcons) + ((emailGlobal * shiftWidget + guidance * backupActual + 0xff) >> 8)));



                            // Stores the blended grey; there is no alpha to update.
                            logPosition[managerInitialized + i] = guidance;
                        }
                    }
                }
          
        }

        /// <summary>
        /// A single grey colour packed into firstWindow, with alpha in bits 8-15 and grey in bits
        /// 0-7; the masks ignore any higher bits. Coverage comes from lockMap at generatorDisposed
        /// + i, and the destination is one opaque grey byte per pixel.
        /// </summary>
        internal override void SearchEditor(byte[] logPosition, int managerInitialized, int pathHeader, int firstWindow, byte[] lockMap, int generatorDisposed)
        {
            // The destination alpha is fixed at 255, the same as in the per-pixel grey overload.
            var ratio = (byte)0xff;

            {
                byte guidance;
                byte colorIcons;
                byte emailGlobal;

                for (int i = 0; i < pathHeader; i++)
                {
                    if (lockMap[generatorDisposed + i] != 0)
                    {

                        // Re-read every pixel because the coverage scaling below overwrites
                        // colorIcons.
                        colorIcons = (byte)((firstWindow >> 8) & 0xff);
                        emailGlobal = (byte)((firstWindow) & 0xff);

                        // Only the alpha is scaled by coverage; the grey value stays as packed.
                        if (lockMap[generatorDisposed + i] < 255)
                        {
                            colorIcons = (byte)((colorIcons * lockMap[generatorDisposed + i] + 0xff) >> 8);
                        }

                        // A zero scaled alpha skips the pixel and keeps the division below well
                        // defined.
                        if (colorIcons != 0)
                        {
                            guidance = logPosition[managerInitialized + i];

                            byte shiftWidget = (byte)(255 - ratio);
                            byte backupActual = (byte)(255 - colorIcons);

                            int depositGig = emailGlobal * ratio;

                            int guyChapter = colorIcons * ratio;
                            int validateOffset = guidance * colorIcons;


                            // Same single-channel branching as the per-pixel grey overload, with
                            // the one grey value for every pixel.
                            guidance = (byte)(((depositGig + validateOffset) >= guyChapter)

                            ?
                              guyChapter + emailGlobal * shiftWidget + guidance * backupActual + 0xff >> 8
                            :

                            ((validateOffset) / (255 - (emailGlobal << 8) / colorIcons) + ((emailGlobal * shiftWidget + guidance * backupActual + 0xff) >> 8)));

                            logPosition[managerInitialized + i] = guidance;
                        }
                    }
                }
            }
        }
    }
}
