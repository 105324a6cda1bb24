/*
 * Reads TrueType-style glyph records from a stream and replays them onto an ExtensibleGraphicPath.
 * The uint array holds each glyph's start offset, and entry i+1 marks where glyph i ends.
 * SelectFunction decodes a simple glyph (contour end indices, skipped instruction bytes,
 * run-length flags, and delta-coded X then Y values), appends four extra points, applies an
 * optional matrix, and hands the points to DisposeSelection, which walks each contour and emits
 * path calls. DisconnectAspect reads composite components, folds each one's scale and offsets into
 * a matrix, and dispatches to SelectFunction or back into itself. The scratch buffer and
 * activeComposites are instance state shared across that recursion.
 */
using System;
using System.IO;

using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Services;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Win
{
    internal class MenuScope
    {
        /// <summary>
        /// Bits of the per-point flag byte in the TrueType glyf layout: one-byte deltas, a repeat
        /// count following the flag, and a same-or-positive bit whose meaning depends on the short
        /// bit.
        /// </summary>
        private const int XShortVector = 2;
        private const int YShortVector = 4;
        private const int RepeatFlag = 8;
        private const int XIsSameOrPositive = 16;
        private const int YIsSameOrPositive = 32;

        /// <summary>
        /// CurveMask keeps the two low flag bits; DisposeSelection classifies a point by comparing
        /// that masked value with these three constants.
        /// </summary>
        private const int CurveMask = 3;
        private const int Curve = 0;
        private const int OnCurve = 1;
        private const int OtherCurve = 2;

        /// <summary>
        /// Bits of a composite component's flags word: 2-byte or 1-byte arguments, whether they are
        /// offsets, which scale form follows, and whether another component comes after this one.
        /// </summary>
        private const int Argument1And2AreWords = 1;
        private const int ArgsAreXYValues = 2;
        private const int WeHaveAScale = 8;
        private const int MoreComponents = 32;
        private const int WeHaveAnXAndYScale = 64;
        private const int WeHaveATwoByTwo = 128;

        /// <summary>
        /// Scratch buffer handed to every PdfNumberReader call; allocated once and reused by nested
        /// calls.
        /// </summary>
        private byte[] windowInstance;
        private Teltanex caption;
        /// <summary>
        /// Composite glyph indices currently being expanded; an index already in the set is
        /// skipped, which stops a composite that refers back to itself from recursing forever.
        /// </summary>
        private System.Collections.Generic.HashSet<int> activeComposites = new System.Collections.Generic.HashSet<int>();

        internal MenuScope(Teltanex windowInstance)
        {
            this.caption = windowInstance;
            this.windowInstance = new byte[32];
        }

        #region Glyph

        /// <summary>
        /// Returns without output on any range or size failure, and appends to the definition only
        /// when DisposeSelection reports a drawable outline.
        /// </summary>
        private void SelectFunction(Stream windowInstance, uint[] caption, int previousKeywords, GlyphDefinition sessionInstance, PdfMatrix captionCollection, ExtensibleGraphicPath childName)
        {
            // Rejects indices outside the offset table before any read.
            if (previousKeywords < 0 || previousKeywords >= caption.Length)
                return;

            uint lineInstance = caption[previousKeywords];
            // The header is five 2-byte values, 10 bytes, so a span of 10 bytes or less has no
            // outline data. With offsets 100 and 110 the span is 10, and nothing is drawn.
            if (caption[previousKeywords + 1] - lineInstance <= 10)
                return;

            var parentMessage = windowInstance.Seek(caption[previousKeywords], SeekOrigin.Begin);
            short categoryID = PdfNumberReader.ReadShort(windowInstance, this.windowInstance);
            // A non-positive contour count marks a composite or empty glyph, which is handled
            // elsewhere; counts above 128 are rejected, which caps the end-index array.
            if (categoryID <= 0 || categoryID > 128)
                return;

            // The four bounding-box values are read to move the stream past them.
            short pathList = PdfNumberReader.ReadShort(windowInstance, this.windowInstance);
            short containerCount = PdfNumberReader.ReadShort(windowInstance, this.windowInstance);
            short lastValues = PdfNumberReader.ReadShort(windowInstance, this.windowInstance);
            short valuesInitialized = PdfNumberReader.ReadShort(windowInstance, this.windowInstance);
            PdfPoint[] lockPosition = new PdfPoint[] { new PdfPoint(), new PdfPoint(), new PdfPoint(), new PdfPoint() };

            int queryCollection = 0;
            // End-point indices, one per contour, in file order; the last one plus one gives the
            // point count.
            ushort[] syncObjectList = new ushort[categoryID];
            for (queryCollection = 0; queryCollection < categoryID; queryCollection++)
            {
                syncObjectList[queryCollection] = PdfNumberReader.ReadUShort(windowInstance, this.windowInstance);
            }

            // Length of the instruction bytes, which are skipped rather than interpreted.
            int keyPath = PdfNumberReader.ReadUShort(windowInstance, this.windowInstance);
            var index = windowInstance.Seek((uint)keyPath, SeekOrigin.Current);

            // End indices 3 and 9 give 10 points, indices 0 through 9.
            int lockPath = syncObjectList[syncObjectList.Length - 1] + 1;
            // Each point needs at least one flag byte, so fewer remaining bytes than points means
            // the record is cut short.
            if (windowInstance.Length - windowInstance.Position < lockPath)
                return;

            // Both arrays get four extra slots for the appended points.
            PdfPoint[] exportItem = new PdfPoint[lockPath + 4];
            byte[] valuesState = new byte[lockPath + 4];
            for (queryCollection = 0; queryCollection < lockPath; queryCollection++)
            {
                byte value = (byte)PdfNumberReader.ReadByte(windowInstance);
                valuesState[queryCollection] = value;
                exportItem[queryCollection] = new PdfPoint();
                // A repeated flag is followed by a count byte, and the same flag fills that many
                // further slots: flag F with count 2 fills three slots. Repeats past the point
                // count are consumed but not stored.
                if ((valuesState[queryCollection] & RepeatFlag) == RepeatFlag)
                {
                    byte repeat = (byte)PdfNumberReader.ReadByte(windowInstance);
                    for (; repeat > 0; repeat--)
                    {
                        queryCollection++;
                        if (queryCollection < lockPath)
                        {
                            valuesState[queryCollection] = value;
                            exportItem[queryCollection] = new PdfPoint();
                        }
                    }
                }
            }

            int validationHandler = 0;
            int ticks = 0;
            // X values are deltas from the previous point, summed in ticks. With the short bit
            // set, one byte is read; it is positive if the same bit is set and negative otherwise.
            // With the short bit clear, a signed 2-byte delta is read, unless the same bit is set,
            // which means a delta of 0. Deltas 10, -3 and 0 give X values 10, 7 and 7.
            for (queryCollection = 0; queryCollection < lockPath; queryCollection++)
            {
                validationHandler = 0;
                if ((valuesState[queryCollection] & XShortVector) != 0)
                {
                    validationHandler = PdfNumberReader.ReadByte(windowInstance);
                    if ((valuesState[queryCollection] & XIsSameOrPositive) == 0)
                        validationHandler = -validationHandler;
                }
                else if ((valuesState[queryCollection] & XIsSameOrPositive) == 0)
                {
                    validationHandler = PdfNumberReader.ReadShort(windowInstance, this.windowInstance);
                }

                ticks += validationHandler;
                exportItem[queryCollection].X = ticks;
                valuesState[queryCollection] = (byte)(valuesState[queryCollection] & ~(XShortVector | XIsSameOrPositive));
            }

            validationHandler = 0;
            ticks = 0;
            // Y uses the same scheme with its own short and same bits, read only after all X
            // values, in the order they occur in the stream.
            for (queryCollection = 0; queryCollection < lockPath; queryCollection++)
            {
                validationHandler = 0;
                if ((valuesState[queryCollection] & YShortVector) != 0)
                {
                    validationHandler = PdfNumberReader.ReadByte(windowInstance);
                    if ((valuesState[queryCollection] & YIsSameOrPositive) == 0)
                        validationHandler = -validationHandler;
                }
                else if ((valuesState[queryCollection] & YIsSameOrPositive) == 0)
                {
                    validationHandler = PdfNumberReader.ReadShort(windowInstance, this.windowInstance);
                }

                ticks += validationHandler;
                exportItem[queryCollection].Y = ticks;
                valuesState[queryCollection] = (byte)(valuesState[queryCollection] & ~(XShortVector | XIsSameOrPositive));
            }

            // The four appended points come after the outline points, so the shift and transform
            // below move them too; DisposeSelection indexes only up to each contour's end index.
            System.Array.Copy(lockPosition, 0, exportItem, lockPath, 4);
            lockPath = lockPath + 4; // Add phantom points


            // If the first appended point has a nonzero X, every point is shifted left by that
            // amount.
            if (lockPosition[0].X != 0)
            {
                double managerCache = lockPosition[0].X;
                for (queryCollection = 0; queryCollection < lockPath; queryCollection++)
                {
                    exportItem[queryCollection].X = exportItem[queryCollection].X - managerCache;
                }
            }

            // With no matrix the points stay in font units.
            if (captionCollection != null)
                captionCollection.TransformPoints(exportItem);

            // An exception during replay is swallowed, so a malformed glyph adds nothing to the
            // definition, while any calls already made on the path remain.
            try
            {
                if (DisposeSelection(syncObjectList, exportItem, valuesState, childName))
                    sessionInstance.EnableEmulator.Add(childName.OrderGroup());
            }
            catch
            {
            }
        }

        /// <summary>
        /// The stream must sit just after a composite glyph's contour count, because the next four
        /// values read are its bounding box. All components are read first and expanded afterwards,
        /// because expanding one seeks the stream elsewhere.
        /// </summary>
        private void DisconnectAspect(Stream windowInstance, uint[] caption, GlyphDefinition previousKeywords, PdfMatrix sessionInstance, ExtensibleGraphicPath captionCollection)
        {
            OtfCompositeGlyph otfCompositeGlyph = null;
            ushort flags = 0;
            var otfCompositeGlyphs = new System.Collections.Generic.List<OtfCompositeGlyph>();
            short unitsPerEMove = PdfNumberReader.ReadShort(windowInstance, this.windowInstance);
            PdfNumberReader.ReadShort(windowInstance, this.windowInstance);
            short otfCompositeGlyphToggle = PdfNumberReader.ReadShort(windowInstance, this.windowInstance);
            short otfCompositeGlypheMove = PdfNumberReader.ReadShort(windowInstance, this.windowInstance);

            // Each component is a flags word, a glyph index, two arguments and an optional scale
            // block; the loop repeats while MoreComponents is set, so at least one component is
            // always read.
            do
            {
                otfCompositeGlyph = new OtfCompositeGlyph();
                otfCompositeGlyphs.Add(otfCompositeGlyph);
                flags = PdfNumberReader.ReadUShort(windowInstance, this.windowInstance);
                otfCompositeGlyph.Flags = flags;
                otfCompositeGlyph.GlyphIndex = PdfNumberReader.ReadUShort(windowInstance, this.windowInstance);
                otfCompositeGlyph.XScale = 1;
                otfCompositeGlyph.YScale = 1;

                if ((flags & Argument1And2AreWords) == Argument1And2AreWords)
                {
                    otfCompositeGlyph.Argument1 = PdfNumberReader.ReadShort(windowInstance, this.windowInstance);
                    otfCompositeGlyph.Argument2 = PdfNumberReader.ReadShort(windowInstance, this.windowInstance);
                }
                else
                {
                    // Byte arguments are signed, so 0xFE reads as -2.
                    otfCompositeGlyph.Argument1 = (sbyte)PdfNumberReader.ReadByte(windowInstance);
                    otfCompositeGlyph.Argument2 = (sbyte)PdfNumberReader.ReadByte(windowInstance);
                }

                // Scales are F2Dot14 fixed-point values; a single scale is copied to both axes,
                // and with no scale bit both stay 1.
                if ((flags & WeHaveAScale) == WeHaveAScale)
                {
                    otfCompositeGlyph.XScale = PdfNumberReader.ReadF2Dot14(windowInstance, this.windowInstance);
                    otfCompositeGlyph.YScale = otfCompositeGlyph.XScale;
                }
                else if ((flags & WeHaveAnXAndYScale) == WeHaveAnXAndYScale)
                {
                    otfCompositeGlyph.XScale = PdfNumberReader.ReadF2Dot14(windowInstance, this.windowInstance);
                    otfCompositeGlyph.YScale = PdfNumberReader.ReadF2Dot14(windowInstance, this.windowInstance);
                }
                else if ((flags & WeHaveATwoByTwo) == WeHaveATwoByTwo || flags == 0x110F)
                {
                    otfCompositeGlyph.XScale = PdfNumberReader.ReadF2Dot14(windowInstance, this.windowInstance);
                    otfCompositeGlyph.Scale01 = PdfNumberReader.ReadF2Dot14(windowInstance, this.windowInstance);
                    otfCompositeGlyph.Scale10 = PdfNumberReader.ReadF2Dot14(windowInstance, this.windowInstance);
                    otfCompositeGlyph.YScale = PdfNumberReader.ReadF2Dot14(windowInstance, this.windowInstance);
                }
            }
            while ((flags & MoreComponents) != 0);

            int xGlyphIndex;

            // Second pass: build each component's matrix and draw the component it names.
            for (int componentIndex = 0; componentIndex < otfCompositeGlyphs.Count; componentIndex++)
            {
                otfCompositeGlyph = otfCompositeGlyphs[componentIndex];
                double compositeXScale = 1;
                double compositeScale01 = 0;
                double compositeScale10 = 0;
                double compositeYScale = 1;
                double compositeXOffset = 0;
                double compositeYOffset = 0;
                xGlyphIndex = otfCompositeGlyph.GlyphIndex;


                // Arguments become offsets only when ArgsAreXYValues is set; otherwise the offsets
                // stay 0.
                if ((otfCompositeGlyph.Flags & ArgsAreXYValues) == ArgsAreXYValues)
                {
                    compositeXOffset = otfCompositeGlyph.Argument1;
                    compositeYOffset = otfCompositeGlyph.Argument2;
                }

                if ((otfCompositeGlyph.Flags & WeHaveAScale) == WeHaveAScale ||
                    (otfCompositeGlyph.Flags & WeHaveAnXAndYScale) == WeHaveAnXAndYScale)
                {
                    compositeXScale = otfCompositeGlyph.XScale;
                    compositeYScale = otfCompositeGlyph.YScale;
                }

                // The two-by-two form takes its offsets from the arguments regardless of
                // ArgsAreXYValues and fills all four scale entries.
                if ((otfCompositeGlyph.Flags & WeHaveATwoByTwo) == WeHaveATwoByTwo || otfCompositeGlyph.Flags == 0x110F)
                {
                    compositeXOffset = otfCompositeGlyph.Argument1;
                    compositeYOffset = otfCompositeGlyph.Argument2;

                    compositeXScale = otfCompositeGlyph.XScale;
                    compositeScale01 = otfCompositeGlyph.Scale01;
                    compositeScale10 = otfCompositeGlyph.Scale10;
                    compositeYScale = otfCompositeGlyph.YScale;
                }

                // Scale 0.5 with offsets (100, 0) gives matrix (0.5, 0, 0, 0.5, 100, 0); a parent
                // matrix is multiplied in, so nested components inherit the outer transform.
                var exportItem = new PdfMatrix(compositeXScale, compositeScale01, compositeScale10, compositeYScale, compositeXOffset, compositeYOffset);
                if (sessionInstance != null)
                    exportItem.Multiply(sessionInstance);

                // Component indices outside the offset table are skipped without output.
                if (xGlyphIndex >= 0 && xGlyphIndex < caption.Length)
                {
                    var managerLength = caption[xGlyphIndex];
                    // This is the same emptiness test as in SelectFunction: the span must exceed
                    // the 10-byte header, and the start must lie inside the stream.
                    if (caption[xGlyphIndex + 1] > managerLength + 10 && managerLength < windowInstance.Length)
                    {
                        windowInstance.Seek(caption[xGlyphIndex], SeekOrigin.Begin);
                        // A positive contour count means a simple glyph; zero or a negative count
                        // is treated as a nested composite.
                        if (PdfNumberReader.ReadShort(windowInstance, this.windowInstance) > 0)
                        {
                            var position = windowInstance.Seek(-2, SeekOrigin.Current);
                            // The path is reset before each simple component, so each component's
                            // outline becomes its own entry in the definition.
                            captionCollection.RemoveMethod();
                            SelectFunction(windowInstance, caption, xGlyphIndex, previousKeywords, exportItem, captionCollection);
                        }
                        else if (activeComposites.Add(xGlyphIndex))
                        {
                            // The finally block removes the index even if recursion throws, so a
                            // later sibling component can still use the same composite.
                            try
                            {
                                DisconnectAspect(windowInstance, caption, previousKeywords, exportItem, captionCollection);
                            }
                            finally
                            {
                                activeComposites.Remove(xGlyphIndex);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Replays the points onto the path contour by contour, from end indices, points and flags.
        /// It returns false at the first flag pattern it cannot draw, leaving calls already made on
        /// the path, and returns true after closing the last contour.
        /// </summary>
        private bool DisposeSelection(ushort[] windowInstance, PdfPoint[] caption, byte[] previousKeywords, ExtensibleGraphicPath sessionInstance)
        {
            int pointIndex = 0;
            double xb, yb, xc, yc, managerCache, firstPropStore;
            for (int contourIndex = 0; contourIndex < windowInstance.Length; contourIndex++) // set contours
            {
                bool spotterName = true;
                int endIndex = windowInstance[contourIndex];
                xb = caption[pointIndex].X;
                yb = caption[pointIndex].Y;
                xc = caption[endIndex].X;
                yc = caption[endIndex].Y;
                managerCache = xb;
                firstPropStore = yb;
                // Only the two low flag bits decide the point type.
                byte chipName = (byte)(previousKeywords[pointIndex] & CurveMask);

                if (chipName == OtherCurve)  // contour starts with OtherCurve(C)
                    return false;
                else if (chipName == Curve)    // start with Curve position at C, is C(OtherCurve) or C(Curve)
                {
                    // A contour that starts on a Curve point needs another start. If the last
                    // point is OnCurve, it becomes the start and is dropped from the end so it is
                    // not drawn twice; otherwise the start is the midpoint of the first and last
                    // points, so (0,0) and (10,20) give (5,10).
                    if ((previousKeywords[endIndex] & CurveMask) == OnCurve)    // last is OnCurve(C)
                    {
                        xb = xc;
                        yb = yc;       // start Position P is at C
                        endIndex--;     // skip C(OnCurve)
                    }
                    else
                    {   // last is Curve or OtherCurve
                        xb = (xb + xc) / 2;
                        yb = (yb + yc) / 2;       // start Position P is at mid point C
                        xc = xb;
                        yc = yb;      // last curve point Pc is C
                    }

                    // Stepping back makes the loop below revisit the first point, since it was not
                    // used as the start.
                    pointIndex--;
                }

                sessionInstance.ReduceAssistant(xb, yb); // P

                // pointIndex is advanced before each read, so the start point is not emitted a
                // second time.
                while (pointIndex < endIndex)
                {
                    pointIndex++;
                    chipName = (byte)(previousKeywords[pointIndex] & CurveMask);

                    if (chipName == OnCurve)
                    {
                        sessionInstance.FindRegistry(caption[pointIndex].X, caption[pointIndex].Y);
                    }
                    else if (chipName == Curve)   // Curve Position is at C
                    {
                        // Consecutive Curve points are joined at their midpoints: P at (0,0) then
                        // C at (10,20) gives a CloneToolbar call ending at (5,10), and C becomes
                        // the next P. The run ends at the next OnCurve point.
                        bool lineClosed = false;
                        managerCache = caption[pointIndex].X;
                        firstPropStore = caption[pointIndex].Y; //P
                        while (pointIndex < endIndex)
                        {
                            pointIndex++;
                            chipName = (byte)(previousKeywords[pointIndex] & CurveMask);
                            xc = caption[pointIndex].X;
                            yc = caption[pointIndex].Y;
                            if (chipName == OnCurve) // endpoint C is OnCurve(C)
                            {
                                sessionInstance.CloneToolbar(managerCache, firstPropStore, xc, yc);  // draw line from to P to endpoint C; 1 done with this curve
                                lineClosed = true;
                                break;
                            }
                            else if (chipName == Curve) // next point is a Curve(C)
                            {
                                double xd = (managerCache + xc) / 2;
                                double yd = (firstPropStore + yc) / 2;   // draw line using mid point N
                                sessionInstance.CloneToolbar(managerCache, firstPropStore, xd, yd);         // draw line from to P to N
                                managerCache = xc;
                                firstPropStore = yc;  // new start P
                                continue; // next iteration
                            }
                            else
                            {   // next point is an Otherptcurve
                                return false;
                            }
                        }

                        // When the contour ends inside a run of Curve points, the last one is
                        // joined back to the start, and the closing FindRegistry is skipped.
                        if (lineClosed)
                            continue;

                        sessionInstance.CloneToolbar(managerCache, firstPropStore, xb, yb);
                        spotterName = false;
                        break;
                    }
                    else //   chipName == OtherCurve => C is OtherCurve(Pc)
                    {
                        // An OtherCurve point must be followed by another OtherCurve in the same
                        // contour. That pair and the next point feed UnregisterWindow, or the
                        // start point is used if the contour ends there.
                        if ((pointIndex + 1 > endIndex) || ((previousKeywords[pointIndex + 1] & CurveMask) != OtherCurve))
                        {
                            return false;
                        }
                        pointIndex = pointIndex + 2;
                        double xg = caption[pointIndex - 2].X;
                        double yg = caption[pointIndex - 2].Y;
                        double xh = caption[pointIndex - 1].X;
                        double yh = caption[pointIndex - 1].Y;
                        if (pointIndex <= endIndex)
                        {
                            double xi = caption[pointIndex].X;
                            double yi = caption[pointIndex].Y;
                            sessionInstance.UnregisterWindow(xg, yg, xh, yh, xi, yi);    // do the curve
                        }
                        else
                        {
                            sessionInstance.UnregisterWindow(xg, yg, xh, yh, xb, yb);      // close the curve
                            spotterName = false;
                            break;
                        }
                    }
                }

                // Contours that did not close through a curve get a final FindRegistry back to the
                // start.
                if (spotterName)
                    sessionInstance.FindRegistry(xb, yb);

                // Recomputed from the end index because the start handling may have moved
                // pointIndex or shortened endIndex; this places the next contour at its first
                // point.
                pointIndex = windowInstance[contourIndex] + 1;
            }

            // SelectComponent and ToggleNetwork run once after all contours, not once per contour.
            sessionInstance.SelectComponent();     // Close the last contour.
            sessionInstance.ToggleNetwork();

            return true;
        }
        #endregion Glyph
    }
}
