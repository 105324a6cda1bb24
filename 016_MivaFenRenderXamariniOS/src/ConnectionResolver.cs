/*
 * Blends a source into a run of target pixels with an overlay formula. For each colour channel it
 * picks a multiply-like or a screen-like branch from the target value, and it rescales 0..255
 * products with (x*y + 255) >> 8. Each overload walks filterInitialized pixels from its start
 * offsets, skips pixels whose coverage byte is zero, scales the source alpha by coverage below
 * 255, and overwrites the target array in place. The layouts are packed ints with alpha in the top
 * byte, four bytes per pixel with alpha last, three colour bytes with an implied opaque alpha, or
 * one byte per pixel. Each layout has one overload taking a per-pixel source array and one taking
 * a single solid colour packed in an int.
 */
namespace MivaFen.Render.Xamarin.iOS
{
    /// <summary>
    /// The class declares no fields, so every method depends only on its arguments and writes only
    /// into its first array.
    /// </summary>
    internal class ConnectionResolver : ViewTable
    {
        public ConnectionResolver()
        {
        }

        /// <summary>
        /// Packed-int variant. The target sessionCount from activePath and the source parentQuery
        /// from optionsCollection hold one int per pixel, and parentFilter from logToken holds one
        /// coverage byte per pixel. Each of the three arrays needs filterInitialized entries past
        /// its offset. A short array throws IndexOutOfRangeException partway through, after the
        /// earlier pixels have already been overwritten.
        /// </summary>
        internal override void PrintTeltanex(int[] sessionCount, int activePath, int filterInitialized, int[] parentQuery, int optionsCollection, byte[] parentFilter, int logToken)
        {
            {
                // activeEnd, fontControl, lastPath and scopeFactory hold the target's alpha and
                // colour, and boundCallback, ownerFilter, fieldMap and blockList hold the
                // source's. decimalState, databaseName and sortBox become the premultiplied source
                // colour, and readPointer, nextPointer and tailPointer the premultiplied target
                // colour.
                byte activeEnd;
                byte fontControl;
                byte lastPath;
                byte scopeFactory;
                byte readPointer;
                byte nextPointer;
                byte tailPointer;
                byte boundCallback;
                byte ownerFilter;
                byte fieldMap;
                byte blockList;
                byte decimalState;
                byte databaseName;
                byte sortBox;
                // layoutTotal indexes the same pixel in target, source and coverage. A
                // filterInitialized of zero or less reads and writes nothing.
                for (var layoutTotal = 0; layoutTotal < filterInitialized; layoutTotal++)
                {
                    // Zero coverage leaves the target pixel untouched and skips reading the source
                    // pixel.
                    if (parentFilter[logToken + layoutTotal] != 0)
                    {
                        // Alpha is in bits 24 to 31 and the colour bytes are in 16 to 23, 8 to 15
                        // and 0 to 7. The & 255 after each shift drops the sign bits that an
                        // arithmetic shift brings in when alpha is 128 or more.
                        boundCallback = (byte)(parentQuery[optionsCollection + layoutTotal] >> 24 & 255);
                        ownerFilter = (byte)(parentQuery[optionsCollection + layoutTotal] >> 16 & 255);
                        fieldMap = (byte)(parentQuery[optionsCollection + layoutTotal] >> 8 & 255);
                        blockList = (byte)(parentQuery[optionsCollection + layoutTotal] & 255);

                        // Coverage of 255 skips the multiply, which would return the alpha
                        // unchanged anyway since (a*255 + 255) >> 8 equals a. Lower coverage
                        // scales it: alpha 200 at coverage 128 gives (25600 + 255) >> 8 = 100.
                        // Both byte operands are promoted to int, so the product cannot wrap.
                        if (parentFilter[logToken + layoutTotal] < 255)
                            boundCallback = (byte)(boundCallback * parentFilter[logToken + layoutTotal] + 255 >> 8);

                        // Coverage is nonzero here, and (a*c + 255) >> 8 is at least 1 once a*c
                        // reaches 1. So only a source alpha of zero skips the pixel at this test.
                        if (boundCallback != 0)
                        {
                            // Premultiply the source colour by its alpha. The rounding keeps both
                            // ends exact: 0 stays 0 and 255 at alpha 255 stays 255, while colour
                            // 128 at alpha 128 becomes (16384 + 255) >> 8 = 64.
                            decimalState = (byte)((short)ownerFilter * (short)boundCallback + 255 >> 8);
                            databaseName = (byte)((short)fieldMap * (short)boundCallback + 255 >> 8);
                            sortBox = (byte)((short)blockList * (short)boundCallback + 255 >> 8);

                            // The target pixel uses the same packing as the source, with alpha in
                            // the top byte.
                            activeEnd = (byte)(sessionCount[activePath + layoutTotal] >> 24 & 255);
                            fontControl = (byte)(sessionCount[activePath + layoutTotal] >> 16 & 255);
                            lastPath = (byte)(sessionCount[activePath + layoutTotal] >> 8 & 255);
                            scopeFactory = (byte)(sessionCount[activePath + layoutTotal] & 255);

                            // Premultiplying the target as well puts both operands on the
                            // premultiplied scale that the blend formula uses. A target alpha of 0
                            // turns every target colour into 0.
                            readPointer = (byte)((short)fontControl * (short)activeEnd + 255 >> 8);
                            nextPointer = (byte)((short)lastPath * (short)activeEnd + 255 >> 8);
                            tailPointer = (byte)((short)scopeFactory * (short)activeEnd + 255 >> 8);

                            // decodingSession is 1 - ad and invertFilter is 1 - as, in 0..255
                            // units. Each weights the part of one layer's colour that the other
                            // layer does not cover.
                            byte decodingSession = (byte)(255 - activeEnd);
                            byte invertFilter = (byte)(255 - boundCallback);
                            // If 2*Cd < ad (Cd premultiplied), the result is 2*Cs*Cd + Cs*(1-ad) + Cd*(1-as).
                            // Otherwise it is the screen-like branch Cs*(1+ad) + Cd*(1+as) -
                            // 2*Cs*Cd - as*ad. The whole expression is computed in int because 2 *
                            // 255 * 255 exceeds a short. The first branch adds no 255 before the
                            // shift, so it rounds down rather than up.
                            fontControl = (byte)((2 * readPointer < activeEnd
                                ? 2 * decimalState * readPointer + decimalState * decodingSession + readPointer * invertFilter
                                : decimalState * (255 + activeEnd) + readPointer * (255 + boundCallback) -
                                  2 * readPointer * decimalState - activeEnd * boundCallback + 255) >> 8);

                            // The branch is chosen per channel, so one pixel can take the
                            // multiply-like branch in one colour and the screen-like branch in
                            // another.
                            lastPath = (byte)((2 * nextPointer < activeEnd
                                ? 2 * databaseName * nextPointer + databaseName * decodingSession + nextPointer * invertFilter
                                : databaseName * (255 + activeEnd) + nextPointer * (255 + boundCallback) -
                                  2 * nextPointer * databaseName - activeEnd * boundCallback + 255) >> 8);

                            // Example with both layers opaque: target 200 gives 2*200 >= 255, so
                            // the second branch runs. With source 100 the sum is 51000 + 102000 -
                            // 40000 - 65025 + 255 = 48230, and >> 8 gives 188.
                            scopeFactory = (byte)((2 * tailPointer < activeEnd
                                ? 2 * sortBox * tailPointer + sortBox * decodingSession + tailPointer * invertFilter
                                : sortBox * (255 + activeEnd) + tailPointer * (255 + boundCallback) -
                                  2 * tailPointer * sortBox - activeEnd * boundCallback + 255) >> 8);

                            // Result alpha is the union as + ad - as*ad. For example, 128 over 128
                            // gives 256 - 64 = 192, and if either side is 255 the result is 255.
                            activeEnd = (byte)(boundCallback + activeEnd - ((short)boundCallback * (short)activeEnd + 255 >> 8));

                            // The pixel is packed back in the read layout. An alpha of 128 or more
                            // lands in bit 31 and makes the int negative, which the & 255 on the
                            // next read undoes. The colour bytes are stored as the blend computed
                            // them, with no division by the new alpha.
                            sessionCount[activePath + layoutTotal] = (activeEnd << 24)
                                + (fontControl << 16)
                                + (lastPath << 8)
                                + scopeFactory;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Solid-colour variant of the packed-int blend. parentQuery is one packed colour used for
        /// every pixel, and optionsCollection from parentFilter gives the coverage bytes. Only the
        /// target and coverage arrays are indexed, so only they need filterInitialized entries past
        /// their offsets.
        /// </summary>
        internal override void PrintTeltanex(int[] sessionCount, int activePath, int filterInitialized, int parentQuery, byte[] optionsCollection, int parentFilter)
        {
            {
                byte activeEnd;
                byte fontControl;
                byte lastPath;
                byte scopeFactory;
                byte readPointer;
                byte nextPointer;
                byte tailPointer;
                byte boundCallback;
                byte ownerFilter;
                byte fieldMap;
                byte blockList;
                byte decimalState;
                byte databaseName;
                byte sortBox;
                for (var layoutTotal = 0; layoutTotal < filterInitialized; layoutTotal++)
                {
                    // Zero coverage skips the pixel before the solid colour is unpacked.
                    if (optionsCollection[parentFilter + layoutTotal] != 0)
                    {
                        // All four bytes are unpacked again for each covered pixel. The coverage
                        // step below overwrites boundCallback, and it must start from the colour's
                        // own alpha every time.
                        boundCallback = (byte)(parentQuery >> 24 & 255);
                        ownerFilter = (byte)(parentQuery >> 16 & 255);
                        fieldMap = (byte)(parentQuery >> 8 & 255);
                        blockList = (byte)(parentQuery & 255);

                        // Coverage scales only the alpha, and the colour picks it up through the
                        // premultiply that follows. For example, an opaque colour at coverage 64
                        // gets alpha (16320 + 255) >> 8 = 64.
                        if (optionsCollection[parentFilter + layoutTotal] < 255)
                            boundCallback = (byte)((short)boundCallback * (short)optionsCollection[parentFilter + layoutTotal] + 255 >> 8);

                        // Only a solid colour whose alpha is 0 fails this test, and then no pixel
                        // changes.
                        if (boundCallback != 0)
                        {
                            // These are computed per pixel because the coverage-scaled alpha can
                            // differ from one pixel to the next.
                            decimalState = (byte)((short)ownerFilter * (short)boundCallback + 255 >> 8);
                            databaseName = (byte)((short)fieldMap * (short)boundCallback + 255 >> 8);
                            sortBox = (byte)((short)blockList * (short)boundCallback + 255 >> 8);

                            activeEnd = (byte)(sessionCount[activePath + layoutTotal] >> 24 & 255);
                            fontControl = (byte)(sessionCount[activePath + layoutTotal] >> 16 & 255);
                            lastPath = (byte)(sessionCount[activePath + layoutTotal] >> 8 & 255);
                            scopeFactory = (byte)(sessionCount[activePath + layoutTotal] & 255);

                            // With a target alpha of 0 these are all 0. Since 2*0 < 0 is false,
                            // the second branch runs and reduces to (Cs*255 + 255) >> 8, roughly
                            // the premultiplied source colour, while the alpha step returns the
                            // source alpha.
                            readPointer = (byte)((short)fontControl * (short)activeEnd + 255 >> 8);
                            nextPointer = (byte)((short)lastPath * (short)activeEnd + 255 >> 8);
                            tailPointer = (byte)((short)scopeFactory * (short)activeEnd + 255 >> 8);

                            // These are the weights 1 - ad and 1 - as, and the blend below follows
                            // the image variant's formula line for line.
                            byte decodingSession = (byte)(255 - activeEnd);
                            byte invertFilter = (byte)(255 - boundCallback);
                            fontControl = (byte)((2 * readPointer < activeEnd
                                ? 2 * decimalState * readPointer + decimalState * decodingSession + readPointer * invertFilter
                                : decimalState * (255 + activeEnd) + readPointer * (255 + boundCallback) -
                                  2 * readPointer * decimalState - activeEnd * boundCallback + 255) >> 8);

                            lastPath = (byte)((2 * nextPointer < activeEnd
                                ? 2 * databaseName * nextPointer + databaseName * decodingSession + nextPointer * invertFilter
                                : databaseName * (255 + activeEnd) + nextPointer * (255 + boundCallback) -
                                  2 * nextPointer * databaseName - activeEnd * boundCallback + 255) >> 8);

                            scopeFactory = (byte)((2 * tailPointer < activeEnd
                                ? 2 * sortBox * tailPointer + sortBox * decodingSession + tailPointer * invertFilter
                                : sortBox * (255 + activeEnd) + tailPointer * (255 + boundCallback) -
                                  2 * tailPointer * sortBox - activeEnd * boundCallback + 255) >> 8);

                            // This is the union of the coverage-scaled source alpha and the target
                            // alpha.
                            activeEnd = (byte)(boundCallback + activeEnd - ((short)boundCallback * (short)activeEnd + 255 >> 8));

                            // The pixel is packed back as alpha, then the three colour bytes from
                            // high to low.
                            sessionCount[activePath + layoutTotal] = (activeEnd << 24)
                                + (fontControl << 16)
                                + (lastPath << 8)
                                + scopeFactory;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Four-byte variant. Target and source hold colour bytes 0 to 2 and alpha at byte 3, so
        /// pixel i starts at offset + 4*i, while coverage stays one byte per pixel at logToken + i.
        /// sessionCount and parentQuery each need 4*filterInitialized bytes past their offsets.
        /// </summary>
        internal override void PrintTeltanex(byte[] sessionCount, int activePath, int filterInitialized, byte[] parentQuery, int optionsCollection, byte[] parentFilter, int logToken)
        {
            {
                byte activeEnd;
                byte fontControl;
                byte lastPath;
                byte scopeFactory;
                byte readPointer;
                byte nextPointer;
                byte tailPointer;
                byte boundCallback;
                byte ownerFilter;
                byte fieldMap;
                byte blockList;
                byte decimalState;
                byte databaseName;
                byte sortBox;
                for (var layoutTotal = 0; layoutTotal < filterInitialized; layoutTotal++)
                {
                    if (parentFilter[logToken + layoutTotal] != 0)
                    {
                        // Unlike the packed ints, alpha comes last here. The three colour bytes
                        // are read in memory order into ownerFilter, fieldMap and blockList.
                        ownerFilter = parentQuery[optionsCollection + 4 * layoutTotal];
                        fieldMap = parentQuery[optionsCollection + 4 * layoutTotal + 1];
                        blockList = parentQuery[optionsCollection + 4 * layoutTotal + 2];
                        boundCallback = parentQuery[optionsCollection + 4 * layoutTotal + 3];

                        // Only alpha is scaled here. Alpha 255 at coverage 200 gives (51000 + 255)
                        // >> 8 = 200, and the colour is then premultiplied by that 200.
                        if (parentFilter[logToken + layoutTotal] < 255)
                            boundCallback = (byte)((short)boundCallback * (short)parentFilter[logToken + layoutTotal] + 255 >> 8);

                        // A source alpha of 0 at byte 3 leaves the target pixel unchanged. A
                        // nonzero alpha with nonzero coverage keeps at least 1.
                        if (boundCallback != 0)
                        {
                            decimalState = (byte)((short)ownerFilter * (short)boundCallback + 255 >> 8);
                            databaseName = (byte)((short)fieldMap * (short)boundCallback + 255 >> 8);
                            sortBox = (byte)((short)blockList * (short)boundCallback + 255 >> 8);

                            // The target pixel is read in the same byte order as the source, with
                            // alpha at byte 3.
                            fontControl = sessionCount[activePath + 4 * layoutTotal];
                            lastPath = sessionCount[activePath + 4 * layoutTotal + 1];
                            scopeFactory = sessionCount[activePath + 4 * layoutTotal + 2];
                            activeEnd = sessionCount[activePath + 4 * layoutTotal + 3];

                            // The target colour is premultiplied by its own alpha before blending,
                            // with the same rounding as the source.
                            readPointer = (byte)((short)fontControl * (short)activeEnd + 255 >> 8);
                            nextPointer = (byte)((short)lastPath * (short)activeEnd + 255 >> 8);
                            tailPointer = (byte)((short)scopeFactory * (short)activeEnd + 255 >> 8);

                            // An opaque source makes invertFilter 0, which drops the Cd*(1 - as)
                            // term from the first branch. An opaque target makes decodingSession 0
                            // and drops Cs*(1 - ad).
                            byte decodingSession = (byte)(255 - activeEnd);
                            byte invertFilter = (byte)(255 - boundCallback);
                            // First-branch example with opaque layers: target 60 satisfies 2*60 <
                            // 255, so source 100 gives 2*100*60 + 0 + 0 = 12000, and >> 8 gives
                            // 46.
                            fontControl = (byte)((2 * readPointer < activeEnd
                                ? 2 * decimalState * readPointer + decimalState * decodingSession + readPointer * invertFilter
                                : decimalState * (255 + activeEnd) + readPointer * (255 + boundCallback) -
                                  2 * readPointer * decimalState - activeEnd * boundCallback + 255) >> 8);

                            // The test 2*Cd < ad on premultiplied values acts as a straight-colour
                            // test against half. With target alpha 128, a straight 120
                            // premultiplies to (15360 + 255) >> 8 = 60, and 120 < 128 selects the
                            // first branch.
                            lastPath = (byte)((2 * nextPointer < activeEnd
                                ? 2 * databaseName * nextPointer + databaseName * decodingSession + nextPointer * invertFilter
                                : databaseName * (255 + activeEnd) + nextPointer * (255 + boundCallback) -
                                  2 * nextPointer * databaseName - activeEnd * boundCallback + 255) >> 8);

                            scopeFactory = (byte)((2 * tailPointer < activeEnd
                                ? 2 * sortBox * tailPointer + sortBox * decodingSession + tailPointer * invertFilter
                                : sortBox * (255 + activeEnd) + tailPointer * (255 + boundCallback) -
                                  2 * tailPointer * sortBox - activeEnd * boundCallback + 255) >> 8);

                            // The union alpha is stored at byte 3.
                            activeEnd = (byte)(boundCallback + activeEnd - ((short)boundCallback * (short)activeEnd + 255 >> 8));

                            // Colour bytes 0 to 2 and alpha byte 3 are written back in place. The
                            // colour is stored as the blend computed it, with no division by the
                            // new alpha.
                            sessionCount[activePath + 4 * layoutTotal] = fontControl;
                            sessionCount[activePath + 4 * layoutTotal + 1] = lastPath;
                            sessionCount[activePath + 4 * layoutTotal + 2] = scopeFactory;
                            sessionCount[activePath + 4 * layoutTotal + 3] = activeEnd;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Solid colour over the four-byte target. parentQuery packs alpha in bits 24 to 31 and
        /// colour below, as in the packed-int variants, while the target keeps alpha at byte 3.
        /// Only sessionCount and the coverage array optionsCollection are indexed.
        /// </summary>
        internal override void PrintTeltanex(byte[] sessionCount, int activePath, int filterInitialized, int parentQuery, byte[] optionsCollection, int parentFilter)
        {
            {
                byte activeEnd;
                byte fontControl;
                byte lastPath;
                byte scopeFactory;
                byte readPointer;
                byte nextPointer;
                byte tailPointer;
                byte boundCallback;
                byte ownerFilter;
                byte fieldMap;
                byte blockList;
                byte decimalState;
                byte databaseName;
                byte sortBox;
                for (var layoutTotal = 0; layoutTotal < filterInitialized; layoutTotal++)
                {
                    if (optionsCollection[parentFilter + layoutTotal] != 0)
                    {
                        // The colour is re-unpacked for every covered pixel because coverage
                        // scaling overwrites boundCallback.
                        boundCallback = (byte)(parentQuery >> 24 & 255);
                        ownerFilter = (byte)(parentQuery >> 16 & 255);
                        fieldMap = (byte)(parentQuery >> 8 & 255);
                        blockList = (byte)(parentQuery & 255);

                        // Coverage scales only the alpha. The colour bytes get it through the
                        // premultiply that follows.
                        if (optionsCollection[parentFilter + layoutTotal] < 255)
                            boundCallback = (byte)((short)boundCallback * (short)optionsCollection[parentFilter + layoutTotal] + 255 >> 8);

                        // Only a solid alpha of 0 skips here, since nonzero coverage keeps any
                        // nonzero alpha at 1 or more.
                        if (boundCallback != 0)
                        {
                            decimalState = (byte)((short)ownerFilter * (short)boundCallback + 255 >> 8);
                            databaseName = (byte)((short)fieldMap * (short)boundCallback + 255 >> 8);
                            sortBox = (byte)((short)blockList * (short)boundCallback + 255 >> 8);

                            // The target bytes are read in memory order, with alpha last.
                            fontControl = sessionCount[activePath + 4 * layoutTotal];
                            lastPath = sessionCount[activePath + 4 * layoutTotal + 1];
                            scopeFactory = sessionCount[activePath + 4 * layoutTotal + 2];
                            activeEnd = sessionCount[activePath + 4 * layoutTotal + 3];

                            // The target colour is premultiplied, so a fully transparent target
                            // contributes 0 to every channel.
                            readPointer = (byte)((short)fontControl * (short)activeEnd + 255 >> 8);
                            nextPointer = (byte)((short)lastPath * (short)activeEnd + 255 >> 8);
                            tailPointer = (byte)((short)scopeFactory * (short)activeEnd + 255 >> 8);

                            byte decodingSession = (byte)(255 - activeEnd);
                            byte invertFilter = (byte)(255 - boundCallback);
                            // This is the overlay blend per channel, as in the image variant. The
                            // first branch adds no 255 before the shift and rounds down, while the
                            // second adds 255 and rounds up.
                            fontControl = (byte)((2 * readPointer < activeEnd
                                ? 2 * decimalState * readPointer + decimalState * decodingSession + readPointer * invertFilter
                                : decimalState * (255 + activeEnd) + readPointer * (255 + boundCallback) -
                                  2 * readPointer * decimalState - activeEnd * boundCallback + 255) >> 8);

                            lastPath = (byte)((2 * nextPointer < activeEnd
                                ? 2 * databaseName * nextPointer + databaseName * decodingSession + nextPointer * invertFilter
                                : databaseName * (255 + activeEnd) + nextPointer * (255 + boundCallback) -
                                  2 * nextPointer * databaseName - activeEnd * boundCallback + 255) >> 8);

                            scopeFactory = (byte)((2 * tailPointer < activeEnd
                                ? 2 * sortBox * tailPointer + sortBox * decodingSession + tailPointer * invertFilter
                                : sortBox * (255 + activeEnd) + tailPointer * (255 + boundCallback) -
                                  2 * tailPointer * sortBox - activeEnd * boundCallback + 255) >> 8);

                            // Union alpha: for example, 64 over 64 gives 128 - 16 = 112.
                            activeEnd = (byte)(boundCallback + activeEnd - ((short)boundCallback * (short)activeEnd + 255 >> 8));

                            // The result is written back with colour at bytes 0 to 2 and alpha at
                            // byte 3.
                            sessionCount[activePath + 4 * layoutTotal] = fontControl;
                            sessionCount[activePath + 4 * layoutTotal + 1] = lastPath;
                            sessionCount[activePath + 4 * layoutTotal + 2] = scopeFactory;
                            sessionCount[activePath + 4 * layoutTotal + 3] = activeEnd;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Image source over a 3-byte opaque colour target. The colour bytes are premultiplied by
        /// the source alpha and, unlike the other overloads, coverage scales all four source bytes.
        /// </summary>
        internal override void AttachServer(byte[] sessionCount, int activePath, int filterInitialized, byte[] parentQuery, int optionsCollection, byte[] parentFilter, int logToken)
        {
            // The three-byte target has no alpha byte, so its alpha is fixed at 255. This makes
            // decodingSession 0 below, which removes the Cs*(1 - ad) term, and makes commandGroup
            // equal to as*255.
            byte sourceFilter = 255;

            {
                byte fontControl;
                byte lastPath;
                byte scopeFactory;
                byte readPointer;
                byte sortBox;
                byte databaseName;
                byte ownerFilter;
                for (var layoutTotal = 0; layoutTotal < filterInitialized; layoutTotal++)
                {
                    if (parentFilter[logToken + layoutTotal] != 0)
                    {
                        // Source pixels take four bytes with alpha last and target pixels take
                        // three, so the source stride is 4 and the target stride is 3.
                        ownerFilter = parentQuery[optionsCollection + 4 * layoutTotal];
                        readPointer = parentQuery[optionsCollection + 4 * layoutTotal + 1];
                        sortBox = parentQuery[optionsCollection + 4 * layoutTotal + 2];
                        databaseName = parentQuery[optionsCollection + 4 * layoutTotal + 3];
                        // The colour is premultiplied before coverage is applied: colour 200 at
                        // alpha 128 becomes (25600 + 255) >> 8 = 100.
                        ownerFilter = (byte)((short)ownerFilter * (short)databaseName + 255 >> 8);
                        readPointer = (byte)((short)readPointer * (short)databaseName + 255 >> 8);
                        sortBox = (byte)((short)sortBox * (short)databaseName + 255 >> 8);

                        // Coverage then scales the premultiplied colours and alpha alike, which
                        // keeps each colour no larger than its alpha. For example, 100 and 128 at
                        // coverage 128 become 50 and 64.
                        if (parentFilter[logToken + layoutTotal] < 255)
                        {
                            ownerFilter = (byte)((short)ownerFilter * (short)parentFilter[logToken + layoutTotal] + 255 >> 8);
                            readPointer = (byte)((short)readPointer * (short)parentFilter[logToken + layoutTotal] + 255 >> 8);
                            sortBox = (byte)((short)sortBox * (short)parentFilter[logToken + layoutTotal] + 255 >> 8);
                            databaseName = (byte)((short)databaseName * (short)parentFilter[logToken + layoutTotal] + 255 >> 8);
                        }
                        // Zero alpha after coverage leaves the three target bytes as they were.
                        if (databaseName != 0)
                        {
                            // The target colour is used without premultiplying, because
                            // multiplying by the fixed alpha 255 would not change it.
                            fontControl = sessionCount[activePath + 3 * layoutTotal];
                            lastPath = sessionCount[activePath + 3 * layoutTotal + 1];
                            scopeFactory = sessionCount[activePath + 3 * layoutTotal + 2];

                            byte decodingSession = (byte)(255 - sourceFilter);
                            byte invertFilter = (byte)(255 - databaseName);
                            // commandGroup is as*ad, the leading term of the second branch,
                            // computed once for all three channels.
                            int commandGroup = databaseName * sourceFilter;

                            // With ad fixed at 255, a target channel of 127 or less takes the
                            // first branch. The second branch is as*ad - 2*(ad - Cd)*(as - Cs) +
                            // Cs*(1 - ad) + Cd*(1 - as). Expanded, it equals the Cs*(1 + ad) +
                            // Cd*(1 + as) - 2*Cs*Cd - as*ad form of the four-channel variants.
                            fontControl = (byte)((2 * fontControl < sourceFilter
                                ? 2 * ownerFilter * fontControl + ownerFilter * decodingSession +
                                  fontControl * invertFilter
                                : commandGroup - 2 * (sourceFilter - fontControl) * (databaseName - ownerFilter) +
                                  ownerFilter * decodingSession + fontControl * invertFilter + 255) >> 8);

                            // Example with an opaque source: target 200 and source 100 give 65025
                            // - 2*55*155 + 0 + 0 + 255 = 48230, and >> 8 gives 188, the same as
                            // the packed-int form.
                            lastPath = (byte)((2 * lastPath < sourceFilter
                                ? 2 * readPointer * lastPath + readPointer * decodingSession + lastPath * invertFilter
                                : commandGroup - 2 * (sourceFilter - lastPath) * (databaseName - readPointer) +
                                  readPointer * decodingSession + lastPath * invertFilter + 255) >> 8);

                            scopeFactory = (byte)((2 * scopeFactory < sourceFilter
                                ? 2 * sortBox * scopeFactory + sortBox * decodingSession + scopeFactory * invertFilter
                                : commandGroup - 2 * (sourceFilter - scopeFactory) * (databaseName - sortBox) +
                                  sortBox * decodingSession + scopeFactory * invertFilter + 255) >> 8);

                            // Only the three colour bytes are written, and no alpha is stored for
                            // this target.
                            sessionCount[activePath + 3 * layoutTotal] = fontControl;
                            sessionCount[activePath + 3 * layoutTotal + 1] = lastPath;
                            sessionCount[activePath + 3 * layoutTotal + 2] = scopeFactory;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Solid colour over the three-byte target. Alpha comes from bits 24 to 31 of parentQuery
        /// and colour from the three lower bytes. As in the image variant, the colour is
        /// premultiplied and then scaled by coverage together with the alpha.
        /// </summary>
        internal override void AttachServer(byte[] sessionCount, int activePath, int filterInitialized, int parentQuery, byte[] optionsCollection, int parentFilter)
        {
            byte sourceFilter = 255;
            {
                byte fontControl;
                byte lastPath;
                byte scopeFactory;
                byte databaseName;
                byte ownerFilter;
                byte fieldMap;
                byte blockList;
                for (var layoutTotal = 0; layoutTotal < filterInitialized; layoutTotal++)
                {
                    if (optionsCollection[parentFilter + layoutTotal] != 0)
                    {
                        // The colour is unpacked and premultiplied anew for each covered pixel
                        // because the coverage step overwrites all four values.
                        databaseName = (byte)(parentQuery >> 24 & 255);
                        ownerFilter = (byte)(parentQuery >> 16 & 255);
                        fieldMap = (byte)(parentQuery >> 8 & 255);
                        blockList = (byte)(parentQuery & 255);
                        ownerFilter = (byte)((short)ownerFilter * (short)databaseName + 255 >> 8);
                        fieldMap = (byte)((short)fieldMap * (short)databaseName + 255 >> 8);
                        blockList = (byte)((short)blockList * (short)databaseName + 255 >> 8);

                        // For example, a premultiplied colour of 255 and alpha of 255 at coverage
                        // 100 both become (25500 + 255) >> 8 = 100.
                        if (optionsCollection[parentFilter + layoutTotal] < 255)
                        {
                            ownerFilter = (byte)((short)ownerFilter * (short)optionsCollection[parentFilter + layoutTotal] + 255 >> 8);
                            fieldMap = (byte)((short)fieldMap * (short)optionsCollection[parentFilter + layoutTotal] + 255 >> 8);
                            blockList = (byte)((short)blockList * (short)optionsCollection[parentFilter + layoutTotal] + 255 >> 8);
                            databaseName = (byte)((short)databaseName * (short)optionsCollection[parentFilter + layoutTotal] + 255 >> 8);
                        }
                        // A zero alpha here comes only from a solid colour whose own alpha is 0.
                        if (databaseName != 0)
                        {
                            // The target is three bytes per pixel, so pixel i starts at activePath
                            // + 3*i.
                            fontControl = sessionCount[activePath + 3 * layoutTotal];
                            lastPath = sessionCount[activePath + 3 * layoutTotal + 1];
                            scopeFactory = sessionCount[activePath + 3 * layoutTotal + 2];

                            byte decodingSession = (byte)(255 - sourceFilter);
                            byte invertFilter = (byte)(255 - databaseName);
                            // Because the target alpha is 255, commandGroup is simply the source
                            // alpha scaled by 255.
                            int commandGroup = databaseName * sourceFilter;

                            // This is the same overlay per channel as the image variant: a target
                            // channel of 127 or less takes the first branch.
                            fontControl = (byte)((2 * fontControl < sourceFilter
                                ? 2 * ownerFilter * fontControl + ownerFilter * decodingSession +
                                  fontControl * invertFilter
                                : commandGroup - 2 * (sourceFilter - fontControl) * (databaseName - ownerFilter) +
                                  ownerFilter * decodingSession + fontControl * invertFilter + 255) >> 8);

                            lastPath = (byte)((2 * lastPath < sourceFilter
                                ? 2 * fieldMap * lastPath + fieldMap * decodingSession + lastPath * invertFilter
                                : commandGroup - 2 * (sourceFilter - lastPath) * (databaseName - fieldMap) +
                                  fieldMap * decodingSession + lastPath * invertFilter + 255) >> 8);

                            // A target channel of 0 stays 0 whatever the source. Every term of the
                            // first branch has a factor Cd or 1 - ad, and both are 0.
                            scopeFactory = (byte)((2 * scopeFactory < sourceFilter
                                ? 2 * blockList * scopeFactory + blockList * decodingSession + scopeFactory * invertFilter
                                : commandGroup - 2 * (sourceFilter - scopeFactory) * (databaseName - blockList) +
                                  blockList * decodingSession + scopeFactory * invertFilter + 255) >> 8);

                            // The blended colour is written back over the three target bytes.
                            sessionCount[activePath + 3 * layoutTotal] = fontControl;
                            sessionCount[activePath + 3 * layoutTotal + 1] = lastPath;
                            sessionCount[activePath + 3 * layoutTotal + 2] = scopeFactory;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Single-byte variant with the target alpha fixed at 255. The target has one byte per
        /// pixel at activePath + i, and the source has two bytes at optionsCollection + 2*i, value
        /// first and alpha second.
        /// </summary>
        internal override void SplitClient(byte[] sessionCount, int activePath, int filterInitialized, byte[] parentQuery, int optionsCollection, byte[] parentFilter, int logToken)
        {
            // As with the three-byte target, this fixed alpha makes decodingSession 0.
            byte sourceFilter = 255;
            {
                byte fontControl;
                byte scopeFactory;
                byte boundCallback;
                for (var layoutTotal = 0; layoutTotal < filterInitialized; layoutTotal++)
                {
                    if (parentFilter[logToken + layoutTotal] != 0)
                    {
                        // The source value is premultiplied by its alpha before coverage is
                        // applied.
                        boundCallback = parentQuery[optionsCollection + 2 * layoutTotal];
                        scopeFactory = parentQuery[optionsCollection + 2 * layoutTotal + 1];
                        boundCallback = (byte)((short)boundCallback * (short)scopeFactory + 255 >> 8);

                        // Coverage scales the premultiplied value and the alpha together, keeping
                        // the value no larger than the alpha.
                        if (parentFilter[logToken + layoutTotal] < 255)
                        {
                            boundCallback = (byte)((short)boundCallback * (short)parentFilter[logToken + layoutTotal] + 255 >> 8);
                            scopeFactory = (byte)((short)scopeFactory * (short)parentFilter[logToken + layoutTotal] + 255 >> 8);
                        }
                        // A source alpha that ends at 0 leaves the target byte unchanged.
                        if (scopeFactory != 0)
                        {
                            // The target byte is used as is, since its alpha is 255.
                            fontControl = sessionCount[activePath + layoutTotal];
                            byte decodingSession = (byte)(255 - sourceFilter);
                            byte invertFilter = (byte)(255 - scopeFactory);
                            // commandGroup is as*ad for the second branch.
                            int commandGroup = scopeFactory * sourceFilter;
                            // First-branch example: target 100 satisfies 2*100 < 255. A source
                            // value of 200 at alpha 255 gives 2*200*100 + 0 + 100*0 = 40000, and
                            // >> 8 gives 156.
                            fontControl = (byte)((2 * fontControl < sourceFilter
                                ? 2 * boundCallback * fontControl + boundCallback * decodingSession +
                                  fontControl * invertFilter
                                : commandGroup - 2 * (sourceFilter - fontControl) * (scopeFactory - boundCallback) +
                                  boundCallback * decodingSession + fontControl * invertFilter + 255) >> 8);
                            // Only the single value byte is written back.
                            sessionCount[activePath + layoutTotal] = fontControl;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Solid single-byte source. The value is in bits 0 to 7 of parentQuery and the alpha in
        /// bits 8 to 15. Bits above 15 are not read.
        /// </summary>
        internal override void SplitClient(byte[] sessionCount, int activePath, int filterInitialized, int parentQuery, byte[] optionsCollection, int parentFilter)
        {
            byte sourceFilter = 255;

            {
                byte fontControl;
                byte scopeFactory;
                byte boundCallback;

                for (var layoutTotal = 0; layoutTotal < filterInitialized; layoutTotal++)
                {
                    if (optionsCollection[parentFilter + layoutTotal] != 0)
                    {
                        // The colour is re-unpacked and premultiplied per pixel because the
                        // coverage step overwrites both values.
                        scopeFactory = (byte)(parentQuery >> 8 & 255);
                        boundCallback = (byte)(parentQuery & 255);
                        boundCallback = (byte)((short)boundCallback * (short)scopeFactory + 255 >> 8);

                        // For example, alpha 255 at coverage 128 becomes (32640 + 255) >> 8 = 128.
                        if (optionsCollection[parentFilter + layoutTotal] < 255)
                        {
                            boundCallback = (byte)((short)boundCallback * (short)optionsCollection[parentFilter + layoutTotal] + 255 >> 8);
                            scopeFactory = (byte)((short)scopeFactory * (short)optionsCollection[parentFilter + layoutTotal] + 255 >> 8);
                        }
                        // Only a solid alpha of 0 skips the pixel here.
                        if (scopeFactory != 0)
                        {
                            fontControl = sessionCount[activePath + layoutTotal];
                            byte decodingSession = (byte)(255 - sourceFilter);
                            byte invertFilter = (byte)(255 - scopeFactory);
                            int commandGroup = scopeFactory * sourceFilter;
                            // A white target stays white. Cd = 255 zeroes the 2*(ad - Cd) term and
                            // leaves as*255 + 255*(255 - as) + 255 = 65280, which >> 8 gives 255.
                            fontControl = (byte)((2 * fontControl < sourceFilter
                                ? 2 * boundCallback * fontControl + boundCallback * decodingSession +
                                  fontControl * invertFilter
                                : commandGroup - 2 * (sourceFilter - fontControl) * (scopeFactory - boundCallback) +
                                  boundCallback * decodingSession + fontControl * invertFilter + 255) >> 8);
                            // The blended value replaces the target byte.
                            sessionCount[activePath + layoutTotal] = fontControl;
                        }
                    }
                }
            }
        }
    }
}
