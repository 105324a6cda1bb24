/*
 * Turns one outline glyph from an OpenType glyph table, looked up by glyph index, into path
 * objects collected on a GlyphDefinition. UpdateWindow finds the glyph's byte range from the
 * location offsets and wraps the glyph table bytes in a MemoryStream. A positive contour count
 * sends the glyph to ReadSimpleGlyph, and any other count to ReadCompositeGlyph, which recurses
 * into both readers with an accumulated component matrix. ReadSimpleGlyph decodes flags and delta
 * coordinates and hands them to BuildGlyphOutline, which feeds each contour into the caller's
 * ExtensibleGraphicPath. UpdateWindow finally applies one scale and advance matrix to every
 * collected path.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Services;

namespace MivaFen.Render.Xamarin.Android
{
    /// <summary>
    /// Represents access to embedded font program.
    /// </summary>
    internal class StubStream 
    {
        #region Fields
        /// <summary>
        /// Supplies the font object (DisableProject) and the RebuildImage divisor that UpdateWindow
        /// uses to scale glyph coordinates down.
        /// </summary>
        private SelectionHelper m_Config;
        /// <summary>
        /// Scratch buffer handed to every multi-byte PdfNumberReader call on this instance,
        /// including calls made during composite recursion.
        /// </summary>
        private readonly byte[] m_CopyBuffer;
        #endregion

        #region Constructors and Destructors
   
		/// <summary>
		/// The helper is stored as given and read again on every UpdateWindow call, so its font and
		/// scale are taken at call time.
		/// </summary>
		internal StubStream(SelectionHelper config)
        {
            m_Config = config;
            m_CopyBuffer = new byte[32];
        }


        #endregion

        #region Instance Methods
        /// <summary>
        /// Returns an empty GlyphDefinition rather than throwing when the index is negative, past
        /// the offsets, the glyph has 10 bytes or fewer, its offset lies beyond the table data, or
        /// anything inside throws. The passed path object is reused as the builder for every simple
        /// glyph read during this call.
        /// </summary>
        internal GlyphDefinition UpdateWindow(int index, bool useHorizontalMetrics, double advanceWidth, ExtensibleGraphicPath icmColorTransform)
        {
            var glyphDefinition = new GlyphDefinition();

            // Every exception below is swallowed, so a malformed glyph yields whatever paths were
            // already added before the failure.
            try
            {
				var otfFont = m_Config.DisableProject;

				// The location table gives the start offset of each glyph, and glyph i spans
				// offsets[i] up to offsets[i + 1].
				var loca = otfFont.GetFontTable(LocaTableTag);
				var locaTable = (OtfLocaTable)loca;

				var offsets = locaTable.Offsets;

                {
					var otfFont1 = m_Config.DisableProject;
					var glyfTable = otfFont1.GetFontTable(GlyfTableTag);
					var dataTable = (OtfGlyfTable)glyfTable;
					// The reader works on a fresh MemoryStream over the whole glyph table, so
					// every later Seek uses offsets relative to the table start.
					var stream = new MemoryStream(dataTable.TableData);

					if (index >= 0)
					{
						// The test index < offsets.Length - 1 keeps offsets[index + 1] in range;
						// with 5 offsets only indices 0 to 3 are accepted.
						if ((offsets != null) && (index < offsets.Length - 1))
						{
                            var offset = offsets[index];
                            var nextOffset = offsets[index + 1];

                            // A glyph whose byte range is 10 bytes or fewer is treated as having
                            // no outline, since the contour count and bounding box alone take 10
                            // bytes.
                            if ((nextOffset - offset) > 10) // no data for empty glyph
                            {
                                if (offset < (ulong) stream.Length)
                                {
                                    stream.Seek(offsets[index], SeekOrigin.Begin);
                                    // Only the contour count is read here to pick the reader; the
                                    // bounding box follows at the current position.
                                    short numberOfContours = PdfNumberReader.ReadShort(stream, m_CopyBuffer);

                                    // Font units are divided by RebuildImage; with RebuildImage
                                    // 1000 a point at x = 500 ends up at 0.5.
                                    double horizontalScaleFactor = 1.0 / (m_Config.RebuildImage);

                                    var advanceTransform = new PdfMatrix( horizontalScaleFactor, 0, 0, 1.0 / m_Config.RebuildImage, 0, 0);
                                    // When an explicit advance width is given instead of the
                                    // font's horizontal metrics, the glyph is fitted to it using
                                    // the hmtx width for this index.
                                    if (!useHorizontalMetrics && (advanceWidth > 0))
                                    {
										var otfFont2 = m_Config.DisableProject;
										var hmtxTable = otfFont2.HmtxTable;

                                        if ((hmtxTable != null) && (index < hmtxTable.Widths.Length))
                                        {
                                            var glyphAdvanceWidth = hmtxTable.Widths[index];

                                            if (glyphAdvanceWidth > 0)
                                            {
                                                // A narrower glyph is shifted right by the missing
                                                // width: advanceWidth 600, glyph width 500 and
                                                // RebuildImage 1000 give TX = 0.1, with X scale left
                                                // at 0.001.
                                                if (glyphAdvanceWidth < advanceWidth)
                                                {
                                                    advanceTransform.TX = (advanceWidth - glyphAdvanceWidth)/m_Config.RebuildImage;
                                                }
                                                else
                                                {
                                                    // A glyph at least as wide is squeezed horizontally:
                                                    // advanceWidth 600 and glyph width 700 give M11 =
                                                    // 0.001 * 600 / 700, about 0.000857.
                                                    advanceTransform.M11 = (advanceTransform.M11*advanceWidth)/glyphAdvanceWidth;
                                                }
                                            }
                                        }
                                    }
                                    if (numberOfContours > 0)
                                    {
                                        // Steps back over the two contour-count bytes because
                                        // ReadSimpleGlyph seeks to the glyph start and reads the
                                        // count itself.
                                        stream.Seek(-2, SeekOrigin.Current);
                                        // Called on the shared path before each simple glyph is
                                        // read, both here and for simple components in
                                        // ReadCompositeGlyph.
                                        icmColorTransform.FreeXmlFile();
                                        ReadSimpleGlyph(stream, offsets, index, glyphDefinition, null, icmColorTransform);
                                    }
                                    else
                                    {
                                        // The set holds the glyph indices on the current component
                                        // recursion path and stops a component that refers back to
                                        // an ancestor. The composite call starts with the stream
                                        // just past the contour count.
                                        var processed = new HashSet<int>();
                                        ReadCompositeGlyph(stream, offsets, glyphDefinition, null, icmColorTransform, processed);
                                    }
                                    // The advance matrix is applied after all components are
                                    // collected, so composite offsets are expressed in font units
                                    // before scaling.
                                    foreach (var path in glyphDefinition.ListMethod)
									{
										path.CloneDockingPane(advanceTransform);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
            }
            return glyphDefinition;
        }

        #region Methods

		/// <summary>
		/// Decodes one simple glyph at offsets[index], in font units, optionally transformed by a
		/// parent component matrix, and appends one finished path to glyphDefinition. Silently
		/// returns when the glyph is empty, its contour count is not between 1 and 128, or too few
		/// bytes remain for the flags.
		/// </summary>
		void ReadSimpleGlyph(Stream stream, uint[] offsets, int index, GlyphDefinition glyphDefinition, PdfMatrix transformMatrix, ExtensibleGraphicPath icmColorTransform)
        {
            if ((index < 0) || (index >= offsets.Length))
            {
                return;
            }

            var offset = offsets[index];
            var nextOffset = offsets[index + 1];

            if ((nextOffset - offset) <= 10) // no data for empty glyph
            {
                return;
            }

			// Seeks absolutely, so this method works whatever position the caller left the stream
			// at.
			var returnValue = stream.Seek(offsets[index], SeekOrigin.Begin);
            short numberOfContours = PdfNumberReader.ReadShort(stream, m_CopyBuffer);

            // Counts of zero or less belong to composite glyphs, and counts above 128 are refused
            // here as well.
            if ((numberOfContours <= 0) || (numberOfContours > 128))
            {
                return;
            }

            // The bounding box is read only to move past it; the four values are not used
            // afterwards.
            short xMin1 = PdfNumberReader.ReadShort(stream, m_CopyBuffer);// xMin (not signed short, but signed number)
            short yMin1 = PdfNumberReader.ReadShort(stream, m_CopyBuffer);// yMin (same converted to short)
            short xMax1 = PdfNumberReader.ReadShort(stream, m_CopyBuffer);// xMax
            short yMax1 = PdfNumberReader.ReadShort(stream, m_CopyBuffer);// yMax


            // Four extra points appended after the outline points; the arrays below reserve room
            // for them.
            var phantomPoints = new PdfPoint[] { new PdfPoint(), new PdfPoint(), new PdfPoint(), new PdfPoint() };

            // Each entry is the index of the last point of that contour, so contour j runs from
            // the previous end + 1 to contourEnds[j].
            var contourEnds = new ushort[numberOfContours];
            for (var i = 0; i < numberOfContours; i++)
            {
                ushort endPointIndex = PdfNumberReader.ReadUShort(stream, m_CopyBuffer);
                contourEnds[i] = endPointIndex;
            }

            // Only the length is needed, to skip the hinting instruction bytes that follow.
            ushort instructionLength = PdfNumberReader.ReadUShort(stream, m_CopyBuffer);// number of bytes for instructions (don't need)
            var pos = stream.Seek(instructionLength, SeekOrigin.Current);
            // The last contour's end index fixes the point count, e.g. ends {3, 9} give 10 points.
            int pointCount = contourEnds[contourEnds.Length - 1] + 1;

            // Each point needs at least one flag byte, so fewer remaining bytes than points means
            // the data cannot hold this glyph.
            if ((stream.Length - stream.Position) < pointCount)
            {
                return;
            }

            var points = new PdfPoint[pointCount + 4];

            var flags = new byte[pointCount + 4];
            for (var i = 0; i < pointCount; i++) // here we have array of flag values, each byte is a flag except REPEAT flag that requires the repeat count for next byte
            {
				var orgFlags = (byte)PdfNumberReader.ReadByte(stream);

                flags[i] = orgFlags;

                points[i] = new PdfPoint();

                // this flag indicates that next byte specifies total count of this flags value
                if ((flags[i] & 8) == 8)
                {
                    // Bit 0x08 means the next byte is a repeat count; flags 0x09 followed by 3
                    // fill four entries with 0x09 and consume only two bytes.
                    var repeatFlags = (byte)PdfNumberReader.ReadByte(stream);
                    for (byte j = repeatFlags; j > 0; j--)
                    {
                        // Moves the outer index forward as well, so the outer loop resumes after
                        // the repeated entries; copies beyond pointCount are dropped.
                        i++; // skip to next flag element
                        if (i < pointCount) // copy (repeat) flags value and clear processed flags
                        {
                            flags[i] = orgFlags; // same flags value
                            points[i] = new PdfPoint();
                        }
                    }
                }
            }

            // now we have array of flags for each point there is one byte per point
            // for x axis we have array of short integers



            double x = 0;
            int integerHolder = 0;

            for (int i = 0; i < pointCount; i++) // read absolute or relative (offset) points to x arrays
            {
                integerHolder = 0;

                // With the short bit set, one unsigned byte follows and the same bit 0x10 gives
                // its sign: flags 0x12 with byte 5 adds +5, flags 0x02 with byte 5 adds -5.
                if ((flags[i] & FlagXShortVectorOrPositive) != 0) //x_short
                {
                    integerHolder = PdfNumberReader.ReadByte(stream);

                    // if X SAME is 1 then it is positive
                    if ((flags[i] & FlagXAreTheSame) == 0)
                    {
                        integerHolder = -integerHolder;
                    }
                }
                else if ((flags[i] & FlagXAreTheSame) == 0) // this flags does not have the same value so there is 2 byte representation
                {
                    // Short bit clear and 0x10 clear means a signed 16-bit delta; short bit clear
                    // and 0x10 set reads nothing and keeps the previous coordinate.
                    integerHolder = PdfNumberReader.ReadShort(stream, m_CopyBuffer);
                }

                // Coordinates are stored as deltas, so x is a running sum starting from 0: deltas
                // 10, -3, 0 give 10, 7, 7.
                x += integerHolder;
                points[i].X = x;
                // Clears both X bits, so after this loop the low two bits hold only the on-curve
                // bit and the point type masked in BuildGlyphOutline is 0 or 1.
                flags[i] &= unchecked((byte)(~(FlagXShortVectorOrPositive | FlagXAreTheSame))); // clear
            }

            // the same for y
            integerHolder = 0;
            double y = 0;

            for (int i = 0; i < pointCount; i++) // read absolute or relative (offset) points to y arrays
            {
                integerHolder = 0;
                // Same decoding as X, using bit 0x04 for one byte and bit 0x20 for sign or repeat,
                // with its own running sum.
                if ((flags[i] & FlagYShortVectorOrPositive) != 0) //y_short
                {
                    integerHolder = PdfNumberReader.ReadByte(stream);

                    // if Y SAME is 1 then it is positive

                    if ((flags[i] & FlagYAreTheSame) == 0)
                    {
                        integerHolder = -integerHolder;
                    }
                }
                else if ((flags[i] & FlagYAreTheSame) == 0) // this flags does not have the same value so there is 2 byte representation
                {
                    integerHolder = PdfNumberReader.ReadShort(stream, m_CopyBuffer);
                }

                y += integerHolder;
                points[i].Y = y;
                // Clears the Y bits so they cannot be mistaken for other meanings later.
                flags[i] &= unchecked((byte)(~(FlagYShortVectorOrPositive | FlagYAreTheSame))); // clear
            }

            // The phantom points go after the real points, so the contour end indices still point
            // at outline points only.
            Array.Copy(phantomPoints, 0, points, pointCount, 4); // apply phantom points
            pointCount += 4;

            // we need to adjust all coordinates to left most point xMin
            if (phantomPoints[0].X != 0)
            {
                // Shifts every X, phantom points included, by the first phantom point's X whenever
                // that value is nonzero.
                double leftPart = phantomPoints[0].X;
                for (int i = 0; i < pointCount; i++)
                {
                    points[i].X -= leftPart;
                }
            }

            // Only component glyphs pass a matrix; UpdateWindow passes null for a top-level simple
            // glyph.
            if (transformMatrix != null)
            {
                transformMatrix.TransformPoints(points);
            }

            try
            {
                // The builder output is added only when BuildGlyphOutline finished all contours;
                // an exception or a refused point type leaves the definition unchanged.
                if (BuildGlyphOutline(contourEnds, points, flags, icmColorTransform))
                {
                    glyphDefinition.ListMethod.Add(icmColorTransform.ChangeMemory());
                }
            }
            catch
            {
            }
            return;
        }

        /// <summary>
        /// Expects the stream just past the two contour-count bytes. All component records are
        /// parsed first because each recursive read seeks the shared stream to another glyph, which
        /// would lose this glyph's read position.
        /// </summary>
        void ReadCompositeGlyph(Stream stream, uint[] offsets, GlyphDefinition glyphDefinition, PdfMatrix transformMatrix, ExtensibleGraphicPath icmColorTransform, HashSet<int> processed)
        {
            OtfCompositeGlyph glyph = null;
            ushort glyphFlags = 0;
            var components = new List<OtfCompositeGlyph>();

            // skip header
            {
                // Skips the composite's 8-byte bounding box so the stream sits on the first
                // component record.
                short xMin1 = PdfNumberReader.ReadShort(stream, m_CopyBuffer);// xMin (not signed short, but signed number)
                short yMin1 = PdfNumberReader.ReadShort(stream, m_CopyBuffer);// yMin (same converted to short)
                short xMax1 = PdfNumberReader.ReadShort(stream, m_CopyBuffer);// xMax
                short yMax1 = PdfNumberReader.ReadShort(stream, m_CopyBuffer);
            }

            // Each record is component flags, a glyph index, two offset or point arguments, then
            // zero, one, two or four scale values chosen by the flags.
            do
            {
                glyph = new OtfCompositeGlyph();
                components.Add(glyph);

                glyphFlags = PdfNumberReader.ReadUShort(stream, m_CopyBuffer);
                glyph.Flags = glyphFlags;

                glyph.GlyphIndex = PdfNumberReader.ReadUShort(stream, m_CopyBuffer);


                glyph.XScale = 1;
                glyph.YScale = 1;

                // Bit 0x01 selects 16-bit arguments, otherwise two signed bytes, so byte 0xFF
                // becomes -1.
                if ((glyphFlags & 1) == 1)
                {
                    glyph.Argument1 = PdfNumberReader.ReadShort(stream, m_CopyBuffer);
                    glyph.Argument2 = PdfNumberReader.ReadShort(stream, m_CopyBuffer);
                }
                else // Argument are bytes
                {
                    glyph.Argument1 = (sbyte)PdfNumberReader.ReadByte(stream);
                    glyph.Argument2 = (sbyte)PdfNumberReader.ReadByte(stream);
                }

                if ((glyphFlags & 8) == 8) // We have a scale; the scale value is F2Dot14
                {
                    glyph.XScale = PdfNumberReader.ReadF2Dot14(stream, m_CopyBuffer);
                    glyph.YScale = glyph.XScale;
                }
                else if ((glyphFlags & 0x40) == 0x40) // We have an X / Y scale ( uneven scaling) the values are F2Dot14
                {
                    glyph.XScale = PdfNumberReader.ReadF2Dot14(stream, m_CopyBuffer);
                    glyph.YScale = PdfNumberReader.ReadF2Dot14(stream, m_CopyBuffer);
                }
                else if ((glyphFlags & 0x80) == 0x80 || glyphFlags == 0x110F) // We have a 2x2 transformation that allows scaling, rotation, and mirroring
                {
                    // The four values fill a 2x2 matrix in the order XScale, Scale01, Scale10,
                    // YScale.
                    glyph.XScale = PdfNumberReader.ReadF2Dot14(stream, m_CopyBuffer);
                    glyph.Scale01 = PdfNumberReader.ReadF2Dot14(stream, m_CopyBuffer);
                    glyph.Scale10 = PdfNumberReader.ReadF2Dot14(stream, m_CopyBuffer);
                    glyph.YScale = PdfNumberReader.ReadF2Dot14(stream, m_CopyBuffer);
                }
            }
            while ((glyphFlags & 0x20) != 0);

            // These values are reset for each component, so a component without its own offset or
            // scale flag uses the identity placement.
            double xBefore = 1;
            double scale01By = 0;
            double scale10By = 0;
            double yBefore = 1;
            double moveByX = 0;
            double moveByY = 0;
            // Each component gets its own matrix built from its stored flags, then is drawn
            // through ReadSimpleGlyph or a further ReadCompositeGlyph.
            for (int j = 0; j < components.Count; j++)
            {
                glyph = components[j];
                int nextGlyphIndex = glyph.GlyphIndex;
                xBefore = 1;
                scale01By = 0;
                scale10By = 0;
                yBefore = 1;
                moveByX = 0;
                moveByY = 0;

                // Bit 0x02 makes the arguments an X/Y offset; without it the offset stays 0 unless
                // the 2x2 branch below sets it.
                if ((glyph.Flags & 0x2) == 0x2) // ARGS_ARE_XY_VALUE
                {
                    moveByX = glyph.Argument1;
                    moveByY = glyph.Argument2;
                }

                // For bit 0x08 both scales hold the same value, because the parse loop copied
                // XScale into YScale.
                if ((glyph.Flags & 8) == 8) //We have a scale. Scale is the same value for X & Y axes and F2Dot14.
                {
                    xBefore = glyph.XScale;
                    yBefore = glyph.YScale;
                }
                else if ((glyph.Flags & 0x40) == 0x40) //We have an X / Y scale ( uneven scaling). Format is F2Dot14 for values
                {
                    xBefore = glyph.XScale;
                    yBefore = glyph.YScale;
                }

                // Flags 0x0083 with arguments 100 and -50 and scales 1, 0, 0, -1 give the matrix
                // (1, 0, 0, -1, 100, -50), a mirrored copy moved by (100, -50).
                if ((glyph.Flags & 0x80) == 0x80 || glyph.Flags == 0x110F)  //We have a 2x2 transformation that allows scaling, rotation and mirroring
                {
                    moveByX = glyph.Argument1;
                    moveByY = glyph.Argument2;
                    xBefore = glyph.XScale;
                    scale01By = glyph.Scale01;
                    scale10By = glyph.Scale10;
                    yBefore = glyph.YScale;
                }

                // Without any scale or offset flag this is the identity matrix, so the component
                // is drawn as stored.
                var thisTransformMatrix = new PdfMatrix(xBefore, scale01By, scale10By, yBefore, moveByX, moveByY);
                if (transformMatrix != null)
                {
                    // Combines the component's own placement with the parent's matrix, so nested
                    // components pick up every ancestor's transform.
                    thisTransformMatrix.Multiply(transformMatrix);
                }

                // An index outside the offsets table skips this component but keeps processing the
                // others.
                if ((nextGlyphIndex >= 0) && (nextGlyphIndex < offsets.Length))
                {
                    // A glyph already on the current path is skipped, so a component referring
                    // back to an ancestor cannot recurse without end.
                    bool alreadyProcessed = processed.Contains(nextGlyphIndex);

                    if (!alreadyProcessed)
                    {
                        processed.Add(nextGlyphIndex);

                        uint offset = offsets[nextGlyphIndex];
                        uint nextOffset = offsets[nextGlyphIndex + 1];

                        // Uses the same empty-glyph and in-range tests as UpdateWindow before
                        // seeking to the component's data.
                        if ((nextOffset > (offset + 10)) // no data for empty glyph
                            && ((ulong)offset < (ulong)stream.Length))
                        {
                            var returnValue = stream.Seek(offsets[nextGlyphIndex], SeekOrigin.Begin);

                            short numberOfContours = PdfNumberReader.ReadShort(stream, m_CopyBuffer);

                            if (numberOfContours > 0)
                            {
                                // Steps back over the count so ReadSimpleGlyph can re-read it; the
                                // composite branch instead continues from just after the count.
                                returnValue = stream.Seek(-2, SeekOrigin.Current);
                                icmColorTransform.FreeXmlFile();
                                ReadSimpleGlyph(stream, offsets, nextGlyphIndex, glyphDefinition, thisTransformMatrix, icmColorTransform);
                            }
                            else
                            {
                                ReadCompositeGlyph(stream, offsets, glyphDefinition, thisTransformMatrix, icmColorTransform, processed);
                            }
                        }

                        // Removing the index after the branch lets the same glyph appear again in
                        // a sibling component; only ancestors stay in the set.
                        bool returnValue3 = processed.Remove(nextGlyphIndex);
                    }
                }
            }

            return;
        }

        /// <summary>
        /// Walks each contour in order, feeding its points into the path object, and returns false
        /// as soon as a point type it cannot handle appears. Point type 0 is off-curve, 1 is
        /// on-curve, and 2 is handled as a pair of controls before an end point.
        /// </summary>
        bool BuildGlyphOutline(ushort[] piContourEnds, PdfPoint[] np, byte[] arKoefListe, ExtensibleGraphicPath octTree)
        {
            var noOfElements = piContourEnds.Length;
            double x,
                   y,
                   firstX,
                   firstY,
                   lastX,
                   lastY;
            int contourFirstPoint = 0;


            {
                int onCurveFlags;

                for (int j = 0; j < noOfElements; j++) // each contour
                {
                    var drawNextFigure = true;
                    // Despite its name this holds the end index of contour j and marks where the
                    // inner walk stops; it can be lowered by one below.
                    onCurveFlags = piContourEnds[j]; // last point in contour
                    firstX = np[contourFirstPoint].X;
                    firstY = np[contourFirstPoint].Y;

                    lastX = np[onCurveFlags].X; // last point
                    lastY = np[onCurveFlags].Y;


                    x = firstX;
                    y = firstY;

                    // The first point's type decides the start point passed to ShowMenu.
                    int flags = (byte)(arKoefListe[contourFirstPoint] & PointTypeMask);

                    if (flags == 2)
                    {
                        return false;
                    }

                    // An off-curve first point cannot start the contour, so the start comes from
                    // the last point or from a midpoint.
                    if (flags == 0) // off-curve first point
                    {
                        // If the last point is on-curve it becomes the start, and the end index
                        // drops by one so that point is not drawn twice.
                        if ((arKoefListe[onCurveFlags] & PointTypeMask) == 1) // last point on curve
                        {
                            x = lastX;
                            y = lastY;
                            onCurveFlags--;
                        }
                        else // off-curved - need to find mid point
                        {
                            // Two off-curve ends give an implied on-curve start halfway between
                            // them: first (0, 0) and last (10, 20) start at (5, 10).
                            x = ((firstX + lastX) / 2.0);
                            y = ((firstY + lastY) / 2.0);
                            lastX = x;
                            lastY = y;
                        }
                        // Stepping back one lets the loop's pre-increment revisit the first point,
                        // which still has to act as a control point.
                        contourFirstPoint--;
                    }


                    // The computed start point is also the target the contour is closed back to at
                    // the end.
                    octTree.ShowMenu(x, y);

                    // Each pass consumes one or more points, and the index always points at the
                    // last point already used.
                    while (contourFirstPoint < onCurveFlags)
                    {
                        contourFirstPoint++;

                        double x1, y1, x2, y2;
                        flags = arKoefListe[contourFirstPoint] & PointTypeMask;

                        // An on-curve point is passed straight to CloneLine.
                        if (flags == 1)
                        {
                            octTree.CloneLine(np[contourFirstPoint].X, np[contourFirstPoint].Y);
                            continue;
                        }

                        // An off-curve point starts a run of controls that ends at the next
                        // on-curve point or at the end of the contour.
                        if (flags == 0) //curve off
                        {
                            // next after off-curve point could be on-curve or off-curve
                            bool move = false; //next curve 
                            firstX = np[contourFirstPoint].X;
                            firstY = np[contourFirstPoint].Y;

                            // process all off-curve points
                            while (contourFirstPoint < onCurveFlags)
                            {
                                contourFirstPoint++;
                                flags = arKoefListe[contourFirstPoint] & PointTypeMask;

                                double midx = np[contourFirstPoint].X;
                                double midy = np[contourFirstPoint].Y;

                                // An on-curve point ends the run: controls (0, 0), (10, 0) then
                                // on-curve (10, 10) produce calls (0, 0)->(5, 0) and (10, 0)->(10,
                                // 10).
                                if (flags == 1)
                                {
                                    octTree.BatchBuildConfig(
                                        firstX,
                                        firstY,
                                        midx,
                                        midy);

                                    move = true;
                                    break;
                                }

                                // Only off-curve points may continue the run; any other type
                                // aborts the whole outline.
                                if (flags != 0)
                                {
                                    return false;
                                }

                                // Two off-curve points in a row imply an on-curve point at their
                                // midpoint, which ends one curve and starts the next.
                                x1 = ((firstX + midx)/2.0);
                                y1 = ((firstY + midy)/2.0);

                                octTree.BatchBuildConfig(firstX,
                                                         firstY,
                                                         x1,
                                                         y1);

                                firstX = midx;
                                firstY = midy;
                            }

                            // Running out of points mid-run closes the contour with a curve to the
                            // start point, so the closing CloneLine is skipped.
                            if (!move)
                            {
                                // connect first with zero
                                octTree.BatchBuildConfig(firstX,
                                                         firstY,
                                                         x,
                                                         y);

                                drawNextFigure = false;
                                break;
                            }

                            continue;
                        }


                        // must be two off-curve points
                        if (contourFirstPoint + 1 > onCurveFlags || (arKoefListe[contourFirstPoint + 1] & PointTypeMask) != 2)
                        {
                            return false;
                        }

                        // The pair of type-2 points are the controls, and the point after them, if
                        // still inside the contour, is the end.
                        contourFirstPoint += 2;

                        var prefetchedX = np[contourFirstPoint - 2].X;
                        var prefetchedY = np[contourFirstPoint - 2].Y;

                        x1 = np[contourFirstPoint - 1].X;
                        y1 = np[contourFirstPoint - 1].Y;

                        if (contourFirstPoint <= onCurveFlags)
                        {
                            x2 = np[contourFirstPoint].X;
                            y2 = np[contourFirstPoint].Y;

                            octTree.ResolveImage(prefetchedX,
                                                 prefetchedY,
                                                 x1,
                                                 y1,
                                                 x2,
                                                 y2);
                        }
                        else
                        {
                            // When the pair ends the contour, the curve closes on the start point
                            // instead.
                            octTree.ResolveImage(prefetchedX,
                                                 prefetchedY,
                                                 x1,
                                                 y1,
                                                 x,
                                                 y);

                            drawNextFigure = false;
                            break;
                        }
                    }

                    // Contours that did not already close with a curve get a final CloneLine back
                    // to the start.
                    if (drawNextFigure)
                    {
                        octTree.CloneLine(x, y);
                    }

                    // Reset from the stored end rather than onCurveFlags, since that value may
                    // have been lowered for an off-curve first point.
                    contourFirstPoint = piContourEnds[j] + 1;
                }
            }
            
            {
                // Called once after all contours, before the caller collects the result from the
                // path object.
                octTree.CheckComponent();
                octTree.CloseEditor();
            }

            return true;
        }

        #endregion
        #endregion

        #region Constants
        /// <summary>
        /// Tag passed to GetFontTable to fetch the location table.
        /// </summary>
        const int LocaTableTag = 0x6C6F6361;
        const int GlyfTableTag = 0x676C7966;
        /// <summary>
        /// Selects the point type from a flag byte after the coordinate bits have been cleared.
        /// </summary>
        const byte PointTypeMask = 0x03;
        const byte FlagOnCurve = 0x01;
        /// <summary>
        /// The X and Y sign or repeat bits and short-vector bits used while decoding coordinates.
        /// </summary>
        const byte FlagXAreTheSame = 0x10;
        const byte FlagXShortVectorOrPositive = 0x02;
        const byte FlagYAreTheSame = 0x20;
        const byte FlagYShortVectorOrPositive = 0x04;
        #endregion
    }

}
