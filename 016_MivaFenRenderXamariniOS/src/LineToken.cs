/*
 * Blends a source into a run of target pixels with the multiply formula Sc*Dc + Sc*(1 - Da) +
 * Dc*(1 - Sa) on premultiplied values, rescaled by (x*y + 255) >> 8. Targets that carry alpha
 * store the union alpha Sa + Da - Sa*Da. Their colour is divided back by it, rounded and capped at
 * 255, so stored colour is not premultiplied. Targets without alpha are treated as opaque and need
 * no division. Each overload loops over filterInitialized pixels, skips zero coverage, scales the
 * source alpha by coverage below 255, and writes in place. The layouts are packed ints, four bytes
 * with alpha last, three opaque colour bytes, one opaque byte, and grey plus alpha, each with an
 * image or a solid int source.
 */
namespace MivaFen.Render.Xamarin.iOS
{
    /// <summary>
    /// The class declares no fields, so each method works only on its arguments and writes only
    /// into its first array.
    /// </summary>
    internal class LineToken : ViewTable
    {
        public LineToken()
        {
        }

        /// <summary>
        /// Packed-int variant. Target and source are one int per pixel, with alpha in bits 24 to 31
        /// and colour in the lower three bytes. Coverage is one byte per pixel from logToken. All
        /// three arrays need filterInitialized entries past their offsets.
        /// </summary>
        internal override void PrintTeltanex(int[] sessionCount, int activePath, int filterInitialized, int[] parentQuery, int optionsCollection, byte[] parentFilter, int logToken)
        {
            {
                // The first four locals hold the target's alpha and colour, and boundCallback,
                // ownerFilter, fieldMap and blockList hold the source's. decimalState,
                // databaseName and sortBox are the premultiplied source colour, and readPointer,
                // nextPointer and tailPointer the premultiplied target colour.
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
                    // Zero coverage leaves the target pixel untouched.
                    if (parentFilter[logToken + layoutTotal] != 0)
                    {
                        // The & 255 after each shift drops sign bits brought in when alpha is 128
                        // or more.
                        boundCallback = (byte)(parentQuery[optionsCollection + layoutTotal] >> 24 & 255);
                        ownerFilter = (byte)(parentQuery[optionsCollection + layoutTotal] >> 16 & 255);
                        fieldMap = (byte)(parentQuery[optionsCollection + layoutTotal] >> 8 & 255);
                        blockList = (byte)(parentQuery[optionsCollection + layoutTotal] & 255);

                        // Only alpha is scaled by coverage. The byte product has no (short) casts
                        // but is still computed in int, since both operands are promoted.
                        if (parentFilter[logToken + layoutTotal] < 255)
                            boundCallback = (byte)(boundCallback * parentFilter[logToken + layoutTotal] + 255 >> 8);

                        // Nonzero coverage times nonzero alpha keeps at least 1, so only a source
                        // alpha of 0 stops here.
                        if (boundCallback != 0)
                        {
                            // For example, colour 200 at alpha 128 premultiplies to (25600 + 255)
                            // >> 8 = 100.
                            decimalState = (byte)((short)ownerFilter * (short)boundCallback + 255 >> 8);
                            databaseName = (byte)((short)fieldMap * (short)boundCallback + 255 >> 8);
                            sortBox = (byte)((short)blockList * (short)boundCallback + 255 >> 8);

                            // The target is read with the same packing as the source.
                            activeEnd = (byte)(sessionCount[activePath + layoutTotal] >> 24 & 255);
                            fontControl = (byte)(sessionCount[activePath + layoutTotal] >> 16 & 255);
                            lastPath = (byte)(sessionCount[activePath + layoutTotal] >> 8 & 255);
                            scopeFactory = (byte)(sessionCount[activePath + layoutTotal] & 255);

                            // A target with alpha 0 takes the else branch and becomes the straight
                            // source colour with the coverage-scaled alpha. The blend path would
                            // reach nearly the same values, since with Da = 0 it reduces to Sc*Sa
                            // divided by Sa, but only after two rounding steps.
                            if (activeEnd != 0)
                            {
                                // The target colour is premultiplied by its alpha before blending.
                                readPointer = (byte)((short)fontControl * (short)activeEnd + 255 >> 8);
                                nextPointer = (byte)((short)lastPath * (short)activeEnd + 255 >> 8);
                                tailPointer = (byte)((short)scopeFactory * (short)activeEnd + 255 >> 8);

                                // toggleCell is 1 - Sa and splitControl is 1 - Da, in 0..255
                                // units.
                                byte toggleCell = (byte)(255 - boundCallback);
                                byte splitControl = (byte)(255 - activeEnd);
                                // The three products are on the 255*255 scale and are summed
                                // before one rounding shift. For example, opaque source 128 over
                                // opaque target 200 gives (25600 + 0 + 0 + 255) >> 8 = 100.
                                fontControl = (byte)((short)decimalState * (short)readPointer + (short)decimalState * (short)splitControl + (short)readPointer * (short)toggleCell + 255 >> 8);
                                lastPath = (byte)((short)databaseName * (short)nextPointer + (short)databaseName * (short)splitControl + (short)nextPointer * (short)toggleCell + 255 >> 8);
                                scopeFactory = (byte)((short)sortBox * (short)tailPointer + (short)sortBox * (short)splitControl + (short)tailPointer * (short)toggleCell + 255 >> 8);
                                // The union alpha is at least the larger of the two nonzero input
                                // alphas, so the divisions below never divide by zero.
                                activeEnd = (byte)(boundCallback + activeEnd - ((short)boundCallback * (short)activeEnd + 255 >> 8));
                                // Divide back by the new alpha with round-half-up, (c*255 + a/2) /
                                // a. For example, premultiplied 64 at alpha 128 gives (16320 + 64)
                                // / 128 = 128. Math.Min keeps any quotient above 255 within a
                                // byte.
                                fontControl = (byte)System.Math.Min(255, (fontControl * 255 + activeEnd / 2) / activeEnd);
                                lastPath = (byte)System.Math.Min(255, (lastPath * 255 + activeEnd / 2) / activeEnd);
                                scopeFactory = (byte)System.Math.Min(255, (scopeFactory * 255 + activeEnd / 2) / activeEnd);
                            }
                            else
                            {
                                // The straight source colour and scaled alpha are copied, matching
                                // the unpremultiplied form the other branch stores.
                                fontControl = ownerFilter;
                                lastPath = fieldMap;
                                scopeFactory = blockList;
                                activeEnd = boundCallback;
                            }

                            // Alpha of 128 or more lands in bit 31 and makes the int negative,
                            // which the & 255 on the next read undoes.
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
        /// Solid colour over the packed-int target. The three colour bytes are unpacked once before
        /// the loop because nothing changes them. Alpha is re-read per pixel because coverage
        /// overwrites it. Only sessionCount and optionsCollection are indexed.
        /// </summary>
        internal override void PrintTeltanex(int[] sessionCount, int activePath, int filterInitialized, int parentQuery, byte[] optionsCollection, int parentFilter)
        {
            byte activeEnd;
            byte fontControl;
            byte lastPath;
            byte scopeFactory;
            byte readPointer;
            byte nextPointer;
            byte tailPointer;
            byte boundCallback;

            byte ownerFilter = (byte)(parentQuery >> 16 & 255);
            byte fieldMap = (byte)(parentQuery >> 8 & 255);
            byte blockList = (byte)(parentQuery & 255);

            {
                byte decimalState;
                byte databaseName;
                byte sortBox;
                for (var layoutTotal = 0; layoutTotal < filterInitialized; layoutTotal++)
                {
                    // Zero coverage skips the pixel entirely.
                    if (optionsCollection[parentFilter + layoutTotal] != 0)
                    {
                        // The alpha is reloaded from parentQuery for each pixel, so one pixel's
                        // coverage does not carry into the next.
                        boundCallback = (byte)(parentQuery >> 24 & 255);

                        // For example, alpha 128 at coverage 128 gives (16384 + 255) >> 8 = 64.
                        if (optionsCollection[parentFilter + layoutTotal] < 255)
                            boundCallback = (byte)((short)boundCallback * (short)optionsCollection[parentFilter + layoutTotal] + 255 >> 8);

                        // Only a solid alpha of 0 reaches zero here.
                        if (boundCallback != 0)
                        {
                            // These are premultiplied per pixel because the alpha varies with
                            // coverage.
                            decimalState = (byte)((short)ownerFilter * (short)boundCallback + 255 >> 8);
                            databaseName = (byte)((short)fieldMap * (short)boundCallback + 255 >> 8);
                            sortBox = (byte)((short)blockList * (short)boundCallback + 255 >> 8);

                            // The target is unpacked with alpha from the top byte.
                            activeEnd = (byte)(sessionCount[activePath + layoutTotal] >> 24 & 255);
                            fontControl = (byte)(sessionCount[activePath + layoutTotal] >> 16 & 255);
                            lastPath = (byte)(sessionCount[activePath + layoutTotal] >> 8 & 255);
                            scopeFactory = (byte)(sessionCount[activePath + layoutTotal] & 255);

                            // With target alpha 0, the pixel takes the solid colour's straight
                            // bytes and its coverage-scaled alpha.
                            if (activeEnd != 0)
                            {
                                // Target colour is premultiplied by target alpha.
                                readPointer = (byte)((short)fontControl * (short)activeEnd + 255 >> 8);
                                nextPointer = (byte)((short)lastPath * (short)activeEnd + 255 >> 8);
                                tailPointer = (byte)((short)scopeFactory * (short)activeEnd + 255 >> 8);

                                byte toggleCell = (byte)(255 - boundCallback);
                                byte breadthProcessor = (byte)(255 - activeEnd);
                                // Example: a half-covered black source (colour 0, alpha 128) over
                                // opaque target 200 gives decimalState 0 and toggleCell 127, so (0
                                // + 0 + 200*127 + 255) >> 8 = 100, halfway to black.
                                fontControl = (byte)((short)decimalState * (short)readPointer + (short)decimalState * (short)breadthProcessor + (short)readPointer * (short)toggleCell + 255 >> 8);
                                lastPath = (byte)((short)databaseName * (short)nextPointer + (short)databaseName * (short)breadthProcessor + (short)nextPointer * (short)toggleCell + 255 >> 8);
                                scopeFactory = (byte)((short)sortBox * (short)tailPointer + (short)sortBox * (short)breadthProcessor + (short)tailPointer * (short)toggleCell + 255 >> 8);
                                // For example, 128 over an opaque target gives 255, and then the
                                // division below leaves each colour unchanged, since (c*255 + 127)
                                // / 255 = c.
                                activeEnd = (byte)(boundCallback + activeEnd - ((short)boundCallback * (short)activeEnd + 255 >> 8));
                                // The colour is divided back by the union alpha with round-half-up
                                // and capped at 255.
                                fontControl = (byte)System.Math.Min(255, (fontControl * 255 + activeEnd / 2) / activeEnd);
                                lastPath = (byte)System.Math.Min(255, (lastPath * 255 + activeEnd / 2) / activeEnd);
                                scopeFactory = (byte)System.Math.Min(255, (scopeFactory * 255 + activeEnd / 2) / activeEnd);
                            }
                            else
                            {
                                // The solid colour's straight bytes and the scaled alpha are
                                // copied.
                                fontControl = ownerFilter;
                                lastPath = fieldMap;
                                scopeFactory = blockList;
                                activeEnd = boundCallback;
                            }

                            // The pixel is packed as alpha, then the three colour bytes from high
                            // to low.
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
        /// Four-byte variant. Colour is at bytes 0 to 2 and alpha at byte 3 for both target and
        /// source, so pixel i starts at offset + 4*i. Coverage is one byte per pixel at logToken +
        /// i.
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
                        // Alpha comes last in the byte layout, unlike the packed ints.
                        ownerFilter = parentQuery[optionsCollection + 4 * layoutTotal];
                        fieldMap = parentQuery[optionsCollection + 4 * layoutTotal + 1];
                        blockList = parentQuery[optionsCollection + 4 * layoutTotal + 2];
                        boundCallback = parentQuery[optionsCollection + 4 * layoutTotal + 3];

                        // Only the source alpha is scaled, and the colour follows through the
                        // premultiply below.
                        if (parentFilter[logToken + layoutTotal] < 255)
                            boundCallback = (byte)((short)boundCallback * (short)parentFilter[logToken + layoutTotal] + 255 >> 8);

                        // A pixel whose source alpha ends at 0 is left unchanged.
                        if (boundCallback != 0)
                        {
                            // Source colour is premultiplied by the coverage-scaled alpha.
                            decimalState = (byte)((short)ownerFilter * (short)boundCallback + 255 >> 8);
                            databaseName = (byte)((short)fieldMap * (short)boundCallback + 255 >> 8);
                            sortBox = (byte)((short)blockList * (short)boundCallback + 255 >> 8);

                            // The target is read in the same byte order, with alpha at byte 3.
                            fontControl = sessionCount[activePath + 4 * layoutTotal];
                            lastPath = sessionCount[activePath + 4 * layoutTotal + 1];
                            scopeFactory = sessionCount[activePath + 4 * layoutTotal + 2];
                            activeEnd = sessionCount[activePath + 4 * layoutTotal + 3];

                            // A transparent target takes the source's straight colour and scaled
                            // alpha directly, without the blend and division.
                            if (activeEnd != 0)
                            {
                                // Target colour is premultiplied by its own alpha.
                                readPointer = (byte)((short)fontControl * (short)activeEnd + 255 >> 8);
                                nextPointer = (byte)((short)lastPath * (short)activeEnd + 255 >> 8);
                                tailPointer = (byte)((short)scopeFactory * (short)activeEnd + 255 >> 8);

                                byte toggleCell = (byte)(255 - boundCallback);
                                byte splitControl = (byte)(255 - activeEnd);
                                // Multiplying by an opaque white source leaves an opaque target
                                // unchanged. decimalState 255 and both weights 0 give (255*Dc +
                                // 255) >> 8 = Dc.
                                fontControl = (byte)((short)decimalState * (short)readPointer + (short)decimalState * (short)splitControl + (short)readPointer * (short)toggleCell + 255 >> 8);
                                lastPath = (byte)((short)databaseName * (short)nextPointer + (short)databaseName * (short)splitControl + (short)nextPointer * (short)toggleCell + 255 >> 8);
                                scopeFactory = (byte)((short)sortBox * (short)tailPointer + (short)sortBox * (short)splitControl + (short)tailPointer * (short)toggleCell + 255 >> 8);
                                // The union alpha is nonzero here because both inputs are nonzero.
                                activeEnd = (byte)(boundCallback + activeEnd - ((short)boundCallback * (short)activeEnd + 255 >> 8));
                                // The divisor is the union alpha, which is at least the larger
                                // input alpha, so it is never zero in this branch.
                                fontControl = (byte)System.Math.Min(255, (fontControl * 255 + activeEnd / 2) / activeEnd);
                                lastPath = (byte)System.Math.Min(255, (lastPath * 255 + activeEnd / 2) / activeEnd);
                                scopeFactory = (byte)System.Math.Min(255, (scopeFactory * 255 + activeEnd / 2) / activeEnd);
                            }
                            else
                            {
                                // The straight source bytes are copied, not the premultiplied
                                // ones.
                                fontControl = ownerFilter;
                                lastPath = fieldMap;
                                scopeFactory = blockList;
                                activeEnd = boundCallback;
                            }

                            // Colour bytes 0 to 2 and alpha byte 3 are written back in place.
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
        /// colour below, while the target keeps alpha at byte 3.
        /// </summary>
        internal override void PrintTeltanex(byte[] sessionCount, int activePath, int filterInitialized, int parentQuery, byte[] optionsCollection, int parentFilter)
        {
            byte activeEnd;
            byte fontControl;
            byte lastPath;
            byte scopeFactory;
            byte readPointer;
            byte nextPointer;
            byte tailPointer;
            byte boundCallback;

            // The colour bytes are extracted once, because only alpha is changed per pixel.
            byte ownerFilter = (byte)(parentQuery >> 16 & 255);
            byte fieldMap = (byte)(parentQuery >> 8 & 255);
            byte blockList = (byte)(parentQuery & 255);

            {
                byte decimalState;
                byte databaseName;
                byte sortBox;
                for (var layoutTotal = 0; layoutTotal < filterInitialized; layoutTotal++)
                {
                    if (optionsCollection[parentFilter + layoutTotal] != 0)
                    {
                        // Alpha is reloaded per pixel because the coverage step overwrites it.
                        boundCallback = (byte)(parentQuery >> 24 & 255);

                        // For example, opaque alpha at coverage 200 gives (51000 + 255) >> 8 =
                        // 200.
                        if (optionsCollection[parentFilter + layoutTotal] < 255)
                            boundCallback = (byte)((short)boundCallback * (short)optionsCollection[parentFilter + layoutTotal] + 255 >> 8);

                        if (boundCallback != 0)
                        {
                            // The solid colour is premultiplied by this pixel's scaled alpha.
                            decimalState = (byte)((short)ownerFilter * (short)boundCallback + 255 >> 8);
                            databaseName = (byte)((short)fieldMap * (short)boundCallback + 255 >> 8);
                            sortBox = (byte)((short)blockList * (short)boundCallback + 255 >> 8);

                            // The target bytes are read in memory order, alpha last.
                            fontControl = sessionCount[activePath + 4 * layoutTotal];
                            lastPath = sessionCount[activePath + 4 * layoutTotal + 1];
                            scopeFactory = sessionCount[activePath + 4 * layoutTotal + 2];
                            activeEnd = sessionCount[activePath + 4 * layoutTotal + 3];

                            // A transparent target skips the blend and takes the solid colour
                            // straight.
                            if (activeEnd != 0)
                            {
                                readPointer = (byte)((short)fontControl * (short)activeEnd + 255 >> 8);
                                nextPointer = (byte)((short)lastPath * (short)activeEnd + 255 >> 8);
                                tailPointer = (byte)((short)scopeFactory * (short)activeEnd + 255 >> 8);

                                byte toggleCell = (byte)(255 - boundCallback);
                                byte breadthProcessor = (byte)(255 - activeEnd);
                                // Example: target 200 at alpha 128 under opaque source 100 gives
                                // readPointer 100 and breadthProcessor 127. The sum is (100*100 +
                                // 100*127 + 0 + 255) >> 8 = 89, and with the union alpha 255 the
                                // division keeps 89.
                                fontControl = (byte)((short)decimalState * (short)readPointer + (short)decimalState * (short)breadthProcessor + (short)readPointer * (short)toggleCell + 255 >> 8);
                                lastPath = (byte)((short)databaseName * (short)nextPointer + (short)databaseName * (short)breadthProcessor + (short)nextPointer * (short)toggleCell + 255 >> 8);
                                scopeFactory = (byte)((short)sortBox * (short)tailPointer + (short)sortBox * (short)breadthProcessor + (short)tailPointer * (short)toggleCell + 255 >> 8);
                                // The union alpha is stored at byte 3.
                                activeEnd = (byte)(boundCallback + activeEnd - ((short)boundCallback * (short)activeEnd + 255 >> 8));
                                // Round-half-up division by the union alpha, capped at 255.
                                fontControl = (byte)System.Math.Min(255, (fontControl * 255 + activeEnd / 2) / activeEnd);
                                lastPath = (byte)System.Math.Min(255, (lastPath * 255 + activeEnd / 2) / activeEnd);
                                scopeFactory = (byte)System.Math.Min(255, (scopeFactory * 255 + activeEnd / 2) / activeEnd);
                            }
                            else
                            {
                                // The straight solid colour and the scaled alpha are copied.
                                fontControl = ownerFilter;
                                lastPath = fieldMap;
                                scopeFactory = blockList;
                                activeEnd = boundCallback;
                            }
                            // The four bytes are written back in place.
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
        /// Three-byte target with no alpha byte. The source is four bytes per pixel with alpha
        /// last, and coverage scales only the source alpha. Source stride is 4 and target stride is
        /// 3.
        /// </summary>
        internal override void AttachServer(byte[] sessionCount, int activePath, int filterInitialized, byte[] parentQuery, int optionsCollection, byte[] parentFilter, int logToken)
        {
            // The fixed target alpha of 255 makes decodingSession 0, which drops the Sc*(1 - Da)
            // term. No division by alpha follows, since no target alpha is stored.
            byte sourceFilter = 255;

            {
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
                        // The source is read with colour at bytes 0 to 2 and alpha at byte 3.
                        ownerFilter = parentQuery[optionsCollection + 4 * layoutTotal];
                        fieldMap = parentQuery[optionsCollection + 4 * layoutTotal + 1];
                        blockList = parentQuery[optionsCollection + 4 * layoutTotal + 2];
                        boundCallback = parentQuery[optionsCollection + 4 * layoutTotal + 3];

                        // For example, source alpha 200 at coverage 128 gives (25600 + 255) >> 8 =
                        // 100.
                        if (parentFilter[logToken + layoutTotal] < 255)
                            boundCallback = (byte)((short)boundCallback * (short)parentFilter[logToken + layoutTotal] + 255 >> 8);

                        // A zero source alpha leaves the target bytes unchanged.
                        if (boundCallback != 0)
                        {
                            // Source colour is premultiplied by the scaled alpha.
                            decimalState = (byte)((short)ownerFilter * (short)boundCallback + 255 >> 8);
                            databaseName = (byte)((short)fieldMap * (short)boundCallback + 255 >> 8);
                            sortBox = (byte)((short)blockList * (short)boundCallback + 255 >> 8);

                            // The target is three bytes per pixel at activePath + 3*i.
                            fontControl = sessionCount[activePath + 3 * layoutTotal];
                            lastPath = sessionCount[activePath + 3 * layoutTotal + 1];
                            scopeFactory = sessionCount[activePath + 3 * layoutTotal + 2];

                            // The target is copied without premultiplying, since multiplying by
                            // alpha 255 would return the same value.
                            readPointer = fontControl;
                            nextPointer = lastPath;
                            tailPointer = scopeFactory;

                            byte decodingSession = (byte)(255 - sourceFilter);
                            byte invertFilter = (byte)(255 - boundCallback);
                            // Example: source colour 100 at alpha 128 premultiplies to 50 and sets
                            // invertFilter to 127. Over target 200 this gives (50*200 + 0 +
                            // 200*127 + 255) >> 8 = 35655 >> 8 = 139.
                            fontControl = (byte)((short)decimalState * (short)readPointer + (short)decimalState * (short)decodingSession + (short)readPointer * (short)invertFilter + 255 >> 8);
                            lastPath = (byte)((short)databaseName * (short)nextPointer + (short)databaseName * (short)decodingSession + (short)nextPointer * (short)invertFilter + 255 >> 8);
                            scopeFactory = (byte)((short)sortBox * (short)tailPointer + (short)sortBox * (short)decodingSession + (short)tailPointer * (short)invertFilter + 255 >> 8);

                            // Only the three colour bytes are written back.
                            sessionCount[activePath + 3 * layoutTotal] = fontControl;
                            sessionCount[activePath + 3 * layoutTotal + 1] = lastPath;
                            sessionCount[activePath + 3 * layoutTotal + 2] = scopeFactory;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Solid colour over the three-byte target. Alpha comes from bits 24 to 31 and colour from
        /// the three lower bytes.
        /// </summary>
        internal override void AttachServer(byte[] sessionCount, int activePath, int filterInitialized, int parentQuery, byte[] optionsCollection, int parentFilter)
        {
            byte sourceFilter = 255;
            byte fontControl;
            byte lastPath;
            byte scopeFactory;
            byte readPointer;
            byte nextPointer;
            byte tailPointer;
            byte boundCallback;

            // The colour bytes are unpacked once before the loop, because no step changes them.
            byte ownerFilter = (byte)(parentQuery >> 16 & 255);
            byte fieldMap = (byte)(parentQuery >> 8 & 255);
            byte blockList = (byte)(parentQuery & 255);

            {
                byte decimalState;
                byte databaseName;
                byte sortBox;
                for (var layoutTotal = 0; layoutTotal < filterInitialized; layoutTotal++)
                {
                    if (optionsCollection[parentFilter + layoutTotal] != 0)
                    {
                        // Alpha is reloaded per pixel because coverage overwrites it.
                        boundCallback = (byte)(parentQuery >> 24 & 255);

                        // Coverage below 255 scales the alpha, and 255 leaves it as is.
                        if (optionsCollection[parentFilter + layoutTotal] < 255)
                            boundCallback = (byte)((short)boundCallback * (short)optionsCollection[parentFilter + layoutTotal] + 255 >> 8);

                        if (boundCallback != 0)
                        {
                            // The solid colour is premultiplied by this pixel's alpha.
                            decimalState = (byte)((short)ownerFilter * (short)boundCallback + 255 >> 8);
                            databaseName = (byte)((short)fieldMap * (short)boundCallback + 255 >> 8);
                            sortBox = (byte)((short)blockList * (short)boundCallback + 255 >> 8);

                            // The target colour is read at stride 3.
                            fontControl = sessionCount[activePath + 3 * layoutTotal];
                            lastPath = sessionCount[activePath + 3 * layoutTotal + 1];
                            scopeFactory = sessionCount[activePath + 3 * layoutTotal + 2];

                            readPointer = fontControl;
                            nextPointer = lastPath;
                            tailPointer = scopeFactory;

                            byte decodingSession = (byte)(255 - sourceFilter);
                            byte invertFilter = (byte)(255 - boundCallback);
                            // With decodingSession 0 this is Sc*Dc + Dc*(1 - Sa). An opaque black
                            // source turns every channel to (0 + 0 + 0 + 255) >> 8 = 0.
                            fontControl = (byte)((short)decimalState * (short)readPointer + (short)decimalState * (short)decodingSession + (short)readPointer * (short)invertFilter + 255 >> 8);
                            lastPath = (byte)((short)databaseName * (short)nextPointer + (short)databaseName * (short)decodingSession + (short)nextPointer * (short)invertFilter + 255 >> 8);
                            scopeFactory = (byte)((short)sortBox * (short)tailPointer + (short)sortBox * (short)decodingSession + (short)tailPointer * (short)invertFilter + 255 >> 8);

                            // The blended colour replaces the three target bytes.
                            sessionCount[activePath + 3 * layoutTotal] = fontControl;
                            sessionCount[activePath + 3 * layoutTotal + 1] = lastPath;
                            sessionCount[activePath + 3 * layoutTotal + 2] = scopeFactory;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// One-byte opaque target with a two-byte source pixel, value first then alpha. Coverage
        /// scales only the alpha, and the value is premultiplied afterwards.
        /// </summary>
        internal override void SplitClient(byte[] sessionCount, int activePath, int filterInitialized, byte[] parentQuery, int optionsCollection, byte[] parentFilter, int logToken)
        {
            byte sourceFilter = 255;
            {
                byte fontControl;
                byte readPointer;
                byte scopeFactory;
                byte boundCallback;
                byte fieldMap;
                for (var layoutTotal = 0; layoutTotal < filterInitialized; layoutTotal++)
                {
                    if (parentFilter[logToken + layoutTotal] != 0)
                    {
                        // The source value and alpha are read at optionsCollection + 2*i.
                        boundCallback = parentQuery[optionsCollection + 2 * layoutTotal];
                        scopeFactory = parentQuery[optionsCollection + 2 * layoutTotal + 1];

                        // For example, alpha 255 at coverage 64 gives (16320 + 255) >> 8 = 64.
                        if (parentFilter[logToken + layoutTotal] < 255)
                            scopeFactory = (byte)((short)scopeFactory * (short)parentFilter[logToken + layoutTotal] + 255 >> 8);

                        // A zero alpha leaves the target byte unchanged.
                        if (scopeFactory != 0)
                        {
                            // The value is premultiplied by the coverage-scaled alpha.
                            fieldMap = (byte)((short)boundCallback * (short)scopeFactory + 255 >> 8);
                            fontControl = sessionCount[activePath + layoutTotal];
                            // The target byte is used as is, since its alpha is taken as 255.
                            readPointer = fontControl;

                            byte decodingSession = (byte)(255 - sourceFilter);
                            byte invertFilter = (byte)(255 - scopeFactory);
                            // Multiplying by opaque white leaves the target as it was. For
                            // example, target 90 gives (255*90 + 0 + 90*0 + 255) >> 8 = 90.
                            fontControl = (byte)((short)fieldMap * (short)readPointer + (short)fieldMap * (short)decodingSession + (short)readPointer * (short)invertFilter + 255 >> 8);

                            // Only the single target byte is written back.
                            sessionCount[activePath + layoutTotal] = fontControl;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Solid single-byte source. The value is in bits 0 to 7 of parentQuery and the alpha in
        /// bits 8 to 15.
        /// </summary>
        internal override void SplitClient(byte[] sessionCount, int activePath, int filterInitialized, int parentQuery, byte[] optionsCollection, int parentFilter)
        {
            byte sourceFilter = 255;

            byte fontControl;
            byte scopeFactory;
            byte boundCallback;

            // The value is extracted once, because nothing in the loop changes it.
            byte blockList = (byte)(parentQuery & 255);

            {
                byte ownerFilter;
                for (var layoutTotal = 0; layoutTotal < filterInitialized; layoutTotal++)
                {
                    if (optionsCollection[parentFilter + layoutTotal] != 0)
                    {
                        // Alpha is reloaded per pixel because coverage overwrites it.
                        boundCallback = (byte)(parentQuery >> 8 & 255);

                        // Coverage below 255 scales the alpha.
                        if (optionsCollection[parentFilter + layoutTotal] < 255)
                            boundCallback = (byte)((short)boundCallback * (short)optionsCollection[parentFilter + layoutTotal] + 255 >> 8);

                        if (boundCallback != 0)
                        {
                            // The value is premultiplied by this pixel's alpha.
                            ownerFilter = (byte)((short)blockList * (short)boundCallback + 255 >> 8);

                            fontControl = sessionCount[activePath + layoutTotal];
                            // The target is copied as is, since it has no alpha of its own.
                            scopeFactory = fontControl;

                            byte decodingSession = (byte)(255 - sourceFilter);
                            byte invertFilter = (byte)(255 - boundCallback);
                            // A value of 0 leaves only Dc*(1 - Sa). For example, target 200 under
                            // black at alpha 64 becomes (200*191 + 255) >> 8 = 150.
                            fontControl = (byte)((short)ownerFilter * (short)scopeFactory + (short)ownerFilter * (short)decodingSession + (short)scopeFactory * (short)invertFilter + 255 >> 8);

                            // The blended value replaces the target byte.
                            sessionCount[activePath + layoutTotal] = fontControl;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Grey-plus-alpha variant. Target and source hold two bytes per pixel, grey then alpha, at
        /// offset + 2*i. Coverage scales only the source alpha. The result grey is divided back by
        /// the union alpha, so the target stores straight grey.
        /// </summary>
        internal override void UncheckTemplate(byte[] sessionCount, int activePath, int filterInitialized, byte[] parentQuery, int optionsCollection, byte[] parentFilter, int logToken)
        {
            {
                byte lastPath;
                byte scopeFactory;
                byte readPointer;
                byte sortBox;
                byte databaseName;
                byte boundCallback;
                for (var layoutTotal = 0; layoutTotal < filterInitialized; layoutTotal++)
                {
                    if (parentFilter[logToken + layoutTotal] != 0)
                    {
                        // databaseName is the source grey and sortBox its alpha.
                        databaseName = parentQuery[optionsCollection + 2 * layoutTotal];
                        sortBox = parentQuery[optionsCollection + 2 * layoutTotal + 1];

                        // Coverage scales only the alpha. The grey picks it up through the
                        // premultiply below.
                        if (parentFilter[logToken + layoutTotal] < 255)
                            sortBox = (byte)((short)sortBox * (short)parentFilter[logToken + layoutTotal] + 255 >> 8);

                        // A zero source alpha leaves both target bytes unchanged.
                        if (sortBox != 0)
                        {
                            // Source grey is premultiplied by the scaled alpha.
                            boundCallback = (byte)((short)databaseName * (short)sortBox + 255 >> 8);
                            // readPointer is the target grey and lastPath the target alpha.
                            readPointer = sessionCount[activePath + 2 * layoutTotal];
                            lastPath = sessionCount[activePath + 2 * layoutTotal + 1];

                            // The target grey is premultiplied by its own alpha, using the same
                            // rounding as the source.
                            scopeFactory = (byte)((short)readPointer * (short)lastPath + 255 >> 8);
                            // decodingSession is 1 - Sa and sortCallback is 1 - Da.
                            byte decodingSession = (byte)(255 - sortBox);
                            byte sortCallback = (byte)(255 - lastPath);
                            // These are the multiply terms Sc*Dc + Sc*(1 - Da) + Dc*(1 - Sa)
                            // summed before one rounding shift.
                            readPointer = (byte)((short)boundCallback * (short)scopeFactory + (short)boundCallback * (short)sortCallback + (short)scopeFactory * (short)decodingSession + 255 >> 8);
                            // The union alpha is at least the source alpha, which is nonzero here,
                            // so the division below never divides by zero.
                            lastPath = (byte)((short)sortBox + (short)lastPath - ((short)sortBox * (short)lastPath + 255 >> 8));
                            // There is no transparent-target shortcut here. Source grey 200 at
                            // alpha 128 over alpha 0 gives premultiplied 100 and union 128, and
                            // (25500 + 64) / 128 = 199, one step below the source after rounding.
                            readPointer = (byte)System.Math.Min(255, (readPointer * 255 + lastPath / 2) / lastPath);

                            // Grey and union alpha are written back in place.
                            sessionCount[activePath + 2 * layoutTotal] = readPointer;
                            sessionCount[activePath + 2 * layoutTotal + 1] = lastPath;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Solid grey source. The grey is in bits 0 to 7 of parentQuery and the alpha in bits 8 to
        /// 15, applied over the grey-plus-alpha target.
        /// </summary>
        internal override void UncheckTemplate(byte[] sessionCount, int activePath, int filterInitialized, int parentQuery, byte[] optionsCollection, int parentFilter)
        {
            byte lastPath;
            byte scopeFactory;
            byte readPointer;
            byte sortBox;

            // The grey is extracted once before the loop, because nothing changes it.
            byte blockList = (byte)(parentQuery & 255);

            {
                byte boundCallback;
                for (var layoutTotal = 0; layoutTotal < filterInitialized; layoutTotal++)
                {
                    if (optionsCollection[parentFilter + layoutTotal] != 0)
                    {
                        // Alpha is reloaded per pixel because the coverage step overwrites it.
                        sortBox = (byte)(parentQuery >> 8 & 255);

                        // For example, alpha 200 at coverage 128 gives (25600 + 255) >> 8 = 100.
                        if (optionsCollection[parentFilter + layoutTotal] < 255)
                            sortBox = (byte)((short)sortBox * (short)optionsCollection[parentFilter + layoutTotal] + 255 >> 8);

                        // Only a solid alpha of 0 skips the pixel.
                        if (sortBox != 0)
                        {
                            // The grey is premultiplied by this pixel's scaled alpha.
                            boundCallback = (byte)((short)blockList * (short)sortBox + 255 >> 8);
                            // Target grey and target alpha are read from the two bytes of pixel i.
                            readPointer = sessionCount[activePath + 2 * layoutTotal];
                            lastPath = sessionCount[activePath + 2 * layoutTotal + 1];

                            // The target grey is premultiplied by its own alpha. For example, grey
                            // 200 at alpha 128 becomes 100.
                            scopeFactory = (byte)((short)readPointer * (short)lastPath + 255 >> 8);
                            byte decodingSession = (byte)(255 - sortBox);
                            byte sortCallback = (byte)(255 - lastPath);
                            // Example: solid grey 100 at alpha 255 over opaque grey 200 gives
                            // (100*200 + 0 + 0 + 255) >> 8 = 79.
                            readPointer = (byte)((short)boundCallback * (short)scopeFactory + (short)boundCallback * (short)sortCallback + (short)scopeFactory * (short)decodingSession + 255 >> 8);
                            // The union alpha is written as the new target alpha. Over an opaque
                            // target it stays 255.
                            lastPath = (byte)((short)sortBox + (short)lastPath - ((short)sortBox * (short)lastPath + 255 >> 8));
                            // Round-half-up division by the union alpha, capped at 255. At alpha
                            // 255 it returns the grey unchanged, so 79 stays 79.
                            readPointer = (byte)System.Math.Min(255, (readPointer * 255 + lastPath / 2) / lastPath);

                            // The grey and alpha bytes of pixel i are written back.
                            sessionCount[activePath + 2 * layoutTotal] = readPointer;
                            sessionCount[activePath + 2 * layoutTotal + 1] = lastPath;
                        }
                    }
                }
            }
        }
    }
}
