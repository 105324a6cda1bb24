/*
 * Reads TrueType-style glyph outlines from a font stream, where offsets[i] and offsets[i + 1]
 * bound glyph i, and adds them to a GlyphDefinition. ReadSimpleGlyph decodes contour end points,
 * flags and delta-coded coordinates, transforms the points and hands them to BuildContours, which
 * emits segments into the shared ExtensibleGraphicPath. ReadCompositeGlyph reads component
 * records, builds each component's matrix combined with the caller's, and recurses into simple or
 * nested composite components, using activeComposites to stop cycles. Each finished outline is
 * saved from the path into glyph.ShowConfig.
 */
using System.Collections.Generic;
using System.IO;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Services;

namespace MivaFen.Render.Mono
{
    internal class ViewContext
    {
        /// <summary>
        /// Ten bytes is the glyph header alone (contour count plus four bounding-box shorts), so
        /// glyph data no longer than that has no outline and is skipped.
        /// </summary>
        private const uint MinGlyphLength = 10;
        /// <summary>
        /// Upper limit on contours for a simple glyph; larger counts cause the glyph to be skipped.
        /// </summary>
        private const int MaxContourCount = 128;

        /// <summary>
        /// Per-point flag bits: a short vector means a one-byte delta whose sign comes from the
        /// same-or-positive bit; without a short vector, that bit set means the coordinate repeats
        /// the previous one.
        /// </summary>
        private const int XShortVector = 2;
        private const int YShortVector = 4;
        private const int RepeatFlag = 8;
        private const int XSameOrPositive = 16;
        private const int YSameOrPositive = 32;
        /// <summary>
        /// The low two flag bits give the point type; after coordinate decoding only bit value 1
        /// can remain, since value 2 doubles as XShortVector and is cleared.
        /// </summary>
        private const int PointTypeMask = 3;
        private const int OffCurvePoint = 0;
        private const int OnCurvePoint = 1;
        private const int CubicPoint = 2;

        /// <summary>
        /// Composite component flags; SpecialTwoByTwoFlags is matched only as an exact whole flags
        /// value.
        /// </summary>
        private const int ArgsAreWords = 1;
        private const int ArgsAreXyValues = 2;
        private const int WeHaveAScale = 8;
        private const int MoreComponents = 32;
        private const int WeHaveAnXAndYScale = 64;
        private const int WeHaveATwoByTwo = 128;
        private const int SpecialTwoByTwoFlags = 4367;

        /// <summary>
        /// Scratch buffer reused by every multi-byte PdfNumberReader call on this instance.
        /// </summary>
        byte[] buffer;
        ToolboxQueue fontSource;
        /// <summary>
        /// Indices of composite components currently being expanded, shared across the recursion so
        /// a component that refers back to one of its ancestors is not expanded again.
        /// </summary>
        HashSet<int> activeComposites = new HashSet<int>();
        internal ViewContext(ToolboxQueue fontSource)
        {
            this.fontSource = fontSource;
            this.buffer = new byte[32];
        }
        /// <summary>
        /// Reads the simple glyph at offsets[glyphIndex], decodes its points, applies matrix if
        /// given, and on success appends path.SavePath() to glyph; a bad index, too-short data, a
        /// bad contour count or too few remaining bytes make it return without adding anything.
        /// </summary>
        void ReadSimpleGlyph(Stream stream, uint[] offsets, int glyphIndex, GlyphDefinition glyph, PdfMatrix matrix, ExtensibleGraphicPath path)
        {

            if (glyphIndex < 0 || glyphIndex >= offsets.Length) return;
            uint offset = offsets[glyphIndex];
            if (offsets[glyphIndex + 1] - offset <= MinGlyphLength) return;
            // Positions from offsets regardless of where the caller left the stream.
            stream.Seek(offsets[glyphIndex], SeekOrigin.Begin);
            short contourCount = PdfNumberReader.ReadShort(stream, this.buffer);
            if (contourCount <= 0 || contourCount > MaxContourCount) return;
            short xMin = PdfNumberReader.ReadShort(stream, this.buffer);
            short yMin = PdfNumberReader.ReadShort(stream, this.buffer);
            short xMax = PdfNumberReader.ReadShort(stream, this.buffer);
            PdfNumberReader.ReadShort(stream, this.buffer);
            PdfPoint[] phantomPoints = new PdfPoint[] { new PdfPoint(), new PdfPoint(), new PdfPoint(), new PdfPoint() };

            int index = 0;
            // Each entry is a contour's last point index; e.g. {3, 7} means points 0–3 and 4–7, so
            // the point count is 7 + 1 = 8.
            ushort[] endPoints = new ushort[contourCount];
            index = 0;
            while (index < contourCount)
            {
                endPoints[index] = PdfNumberReader.ReadUShort(stream, this.buffer);
                index++;
            }
            int instructionLength = PdfNumberReader.ReadUShort(stream, this.buffer);
            stream.Seek(instructionLength, SeekOrigin.Current);
            int pointCount = endPoints[endPoints.Length - 1] + 1;
            // Each point needs at least one flag byte, so fewer remaining bytes than points means
            // truncated data.
            if (stream.Length - stream.Position < pointCount) return;
            PdfPoint[] points = new PdfPoint[pointCount + 4];
            byte[] flags = new byte[pointCount + 4];
            index = 0;
            while (index < pointCount)
            {
                byte flag = (byte)PdfNumberReader.ReadByte(stream);
                flags[index] = flag;
                points[index] = new PdfPoint();
                // A repeated flag is followed by a count byte, so a flag with RepeatFlag and count
                // 3 fills four entries; repeats past pointCount are dropped, but index still
                // advances so the loop ends.
                if ((flags[index] & RepeatFlag) == RepeatFlag)
                {
                    for (byte repeat = (byte)PdfNumberReader.ReadByte(stream); repeat > 0; repeat--)
                    {
                        index++;
                        if (index < pointCount)
                        {
                            flags[index] = flag;
                            points[index] = new PdfPoint();
                        }
                    }
                }
                index++;
            }

            // X values come first, as deltas summed from zero: previous x 100 plus a short-vector
            // byte 20 with XSameOrPositive clear gives 80, a long delta is a signed 16-bit read,
            // and XSameOrPositive alone means delta 0.
            int delta, coordinate;
            delta = 0;
            coordinate = 0;
            index = 0;
            while (index < pointCount)
            {
                delta = 0;
                if ((flags[index] & XShortVector) != 0)
                {
                    delta = PdfNumberReader.ReadByte(stream);
                    if ((flags[index] & XSameOrPositive) == 0) delta = -delta;
                }
                else if ((flags[index] & XSameOrPositive) == 0)
                    delta = PdfNumberReader.ReadShort(stream, this.buffer);
                coordinate += delta;
                points[index].X = coordinate;
                // Clearing these bits leaves only the on-curve bit inside PointTypeMask; otherwise
                // XShortVector (2) would be read by BuildContours as CubicPoint.
                flags[index] = (byte)(flags[index] & ~(XShortVector | XSameOrPositive));
                index++;
            }

            delta = 0;
            coordinate = 0;
            index = 0;
            // Y data follows all X data in the stream and is decoded the same way with the Y flag
            // bits.
            while (index < pointCount)
            {
                delta = 0;
                if ((flags[index] & YShortVector) != 0)
                {
                    delta = PdfNumberReader.ReadByte(stream);
                    if ((flags[index] & YSameOrPositive) == 0) delta = -delta;
                }
                else if ((flags[index] & YSameOrPositive) == 0)
                    delta = PdfNumberReader.ReadShort(stream, this.buffer);
                coordinate += delta;
                points[index].Y = coordinate;
                flags[index] = (byte)(flags[index] & ~(XShortVector | XSameOrPositive));
                index++;
            }

            // The four extra points sit after the outline so later transforms act on them too;
            // BuildContours only reaches indices up to the last end point.
            System.Array.Copy(phantomPoints, 0, points, pointCount, 4);
            pointCount += 4;

            if (phantomPoints[0].X != 0)
            {
                double shift = phantomPoints[0].X;
                index = 0;
                while (index < pointCount)
                {
                    points[index].X = points[index].X - shift;
                    index++;
                }
            }
            // Points are transformed in place before contours are built, which is how a composite
            // component's offset and scale reach its outline.
            if (matrix != null)
                matrix.TransformPoints(points);
            // An exception while building contours is caught and the outline is not saved; a false
            // return also saves nothing, though segments already emitted remain on the path
            // object.
            try
            {
                if (BuildContours(endPoints, points, flags, path))
                    glyph.ShowConfig.Add(path.SavePath());
            }
            catch { }
        }
        /// <summary>
        /// The stream must sit just after the composite glyph's contour count, since only the four
        /// bounding-box shorts are read before the first component record.
        /// </summary>
        void ReadCompositeGlyph(Stream stream, uint[] offsets, GlyphDefinition glyph, PdfMatrix matrix, ExtensibleGraphicPath path)
        {

            OtfCompositeGlyph component = null;
            ushort flags = 0;
            List<OtfCompositeGlyph> components = new List<OtfCompositeGlyph>();
            PdfNumberReader.ReadShort(stream, this.buffer);
            short yMin = PdfNumberReader.ReadShort(stream, this.buffer);
            short xMax = PdfNumberReader.ReadShort(stream, this.buffer);
            short yMax = PdfNumberReader.ReadShort(stream, this.buffer);
            // All records are read before any component is drawn, because drawing seeks the stream
            // to other glyphs.
            do
            {
                component = new OtfCompositeGlyph();
                components.Add(component);
                flags = PdfNumberReader.ReadUShort(stream, this.buffer);
                component.Flags = flags;
                component.GlyphIndex = PdfNumberReader.ReadUShort(stream, this.buffer);
                component.XScale = 1;
                component.YScale = 1;
                // Arguments are signed 16-bit words or signed bytes; scales are F2Dot14 values,
                // and without a scale flag both axes keep 1.
                if ((flags & ArgsAreWords) == ArgsAreWords)
                {
                    component.Argument1 = PdfNumberReader.ReadShort(stream, this.buffer);
                    component.Argument2 = PdfNumberReader.ReadShort(stream, this.buffer);
                }
                else
                {
                    component.Argument1 = (sbyte)PdfNumberReader.ReadByte(stream);
                    component.Argument2 = (sbyte)PdfNumberReader.ReadByte(stream);
                }
                if ((flags & WeHaveAScale) == WeHaveAScale)
                {
                    component.XScale = PdfNumberReader.ReadF2Dot14(stream, this.buffer);
                    component.YScale = component.XScale;
                }
                else if ((flags & WeHaveAnXAndYScale) == WeHaveAnXAndYScale)
                {
                    component.XScale = PdfNumberReader.ReadF2Dot14(stream, this.buffer);
                    component.YScale = PdfNumberReader.ReadF2Dot14(stream, this.buffer);
                }
                else if ((flags & WeHaveATwoByTwo) == WeHaveATwoByTwo || flags == SpecialTwoByTwoFlags)
                {
                    component.XScale = PdfNumberReader.ReadF2Dot14(stream, this.buffer);
                    component.Scale01 = PdfNumberReader.ReadF2Dot14(stream, this.buffer);
                    component.Scale10 = PdfNumberReader.ReadF2Dot14(stream, this.buffer);
                    component.YScale = PdfNumberReader.ReadF2Dot14(stream, this.buffer);
                }
            } while ((flags & MoreComponents) != 0);

            int componentIndex;
            for (int index = 0; index < components.Count; index++)
            {
                double m11 = 1, m12 = 0, m21 = 0, m22 = 1, dx = 0, dy = 0;
                component = components[index];
                componentIndex = component.GlyphIndex;
                // Arguments become an x/y offset only with ArgsAreXyValues, except in the
                // two-by-two case below, which always uses them. E.g. flags ArgsAreXyValues plus
                // WeHaveAScale, arguments (50, -20) and scale 0.5 give matrix (0.5, 0, 0, 0.5, 50,
                // -20).
                if ((component.Flags & ArgsAreXyValues) == ArgsAreXyValues)
                {
                    dx = component.Argument1;
                    dy = component.Argument2;
                }
                if ((component.Flags & WeHaveAScale) == WeHaveAScale ||
                    (component.Flags & WeHaveAnXAndYScale) == WeHaveAnXAndYScale)
                {
                    m11 = component.XScale;
                    m22 = component.YScale;
                }
                if ((component.Flags & WeHaveATwoByTwo) == WeHaveATwoByTwo || component.Flags == SpecialTwoByTwoFlags)
                {
                    dx = component.Argument1;
                    dy = component.Argument2;
                    m11 = component.XScale;
                    m12 = component.Scale01;
                    m21 = component.Scale10;
                    m22 = component.YScale;
                }
                PdfMatrix transform = new PdfMatrix(m11, m12, m21, m22, dx, dy);
                // Combining with the caller's matrix lets nested components carry the transforms
                // of every level above them.
                if (matrix != null)
                    transform.Multiply(matrix);
                if (componentIndex >= 0 && componentIndex < offsets.Length)
                {
                    uint offset = offsets[componentIndex];
                    // Components with ten or fewer bytes of data, or with an offset past the
                    // stream end, are skipped.
                    if (offsets[componentIndex + 1] > offset + MinGlyphLength && offset < stream.Length)
                    {
                        var glyphPosition = stream.Seek(offsets[componentIndex], SeekOrigin.Begin);
                        // A positive contour count marks a simple component; PublishFunction runs
                        // before each one, and each is saved into the glyph as its own path.
                        if (PdfNumberReader.ReadShort(stream, this.buffer) > 0)
                        {
                            var headerPosition = stream.Seek(-2, SeekOrigin.Current);
                            path.PublishFunction();
                            ReadSimpleGlyph(stream, offsets, componentIndex, glyph, transform, path);
                        }
                        else if (this.activeComposites.Add(componentIndex))
                        {
                            try
                            {
                                ReadCompositeGlyph(stream, offsets, glyph, transform, path);
                            }
                            finally
                            {
                                this.activeComposites.Remove(componentIndex);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Turns decoded points into path segments contour by contour; DeployNetwork, ExitSolution,
        /// EnablePackage and RegisterMethod get the move, line, curve and close steps that
        /// RegistrySerializer also maps them to, and HideCondition takes a quadratic control point
        /// and end point. Returns false, leaving the path partly built, when a cubic point cannot
        /// pair.
        /// </summary>
        bool BuildContours(ushort[] endPoints, PdfPoint[] points, byte[] flags, ExtensibleGraphicPath path)
        {
            double startX, startY, endX, endY, controlX, controlY;
            int current = 0;
            for (int contour = 0; contour < endPoints.Length; contour++)
            {
                bool closeWithLine = true;
                int last = endPoints[contour];
                startX = points[current].X;
                startY = points[current].Y;
                endX = points[last].X;
                endY = points[last].Y;
                controlX = startX;
                controlY = startY;
                byte type = (byte)(flags[current] & PointTypeMask);
                if (type == CubicPoint)
                    return false;
                // An off-curve first point makes the start either the last point, when that is
                // on-curve (last is pulled back so it isn't drawn twice), or the midpoint of first
                // and last, e.g. (0,0) and (10,20) give (5,10); stepping current back lets the
                // loop treat the first point as a control point.
                if (type == OffCurvePoint)
                {
                    if ((flags[last] & PointTypeMask) == OnCurvePoint)
                    {
                        startX = endX;
                        startY = endY;
                        last--;
                    }
                    else
                    {
                        startX = (startX + endX) / 2;
                        startY = (startY + endY) / 2;
                        endX = startX;
                        endY = startY;
                    }
                    current--;
                }
                path.DeployNetwork(startX, startY);
                while (current < last)
                {
                    current++;
                    type = (byte)(flags[current] & PointTypeMask);
                    if (type == OnCurvePoint)
                        path.ExitSolution(points[current].X, points[current].Y);
                    else if (type == OffCurvePoint)
                    {
                        // Consecutive off-curve points imply on-curve midpoints: on (0,0), off
                        // (10,10), off (20,10), on (30,0) yields a quadratic to (15,10) with
                        // control (10,10), then to (30,0) with control (20,10).
                        bool reachedOnPoint = false;
                        double nextX, nextY, midX, midY;
                        controlX = points[current].X;
                        controlY = points[current].Y;
                        while (current < last)
                        {
                            current++;
                            type = (byte)(flags[current] & PointTypeMask);
                            nextX = points[current].X;
                            nextY = points[current].Y;
                            if (type == OnCurvePoint)
                            {
                                path.HideCondition(controlX, controlY, nextX, nextY);
                                reachedOnPoint = true;
                                break;
                            }
                            if (type != OffCurvePoint)
                                return false;
                            midX = (controlX + nextX) / 2;
                            midY = (controlY + nextY) / 2;
                            path.HideCondition(controlX, controlY, midX, midY);
                            controlX = nextX;
                            controlY = nextY;
                        }
                        // If the contour ran out while still off-curve, the last control point
                        // curves back to the start and no closing line is drawn.
                        if (reachedOnPoint)
                            continue;
                        path.HideCondition(controlX, controlY, startX, startY);
                        closeWithLine = false;
                        break;
                    }
                    else
                    {
                        // Cubic points must come in pairs, followed by the end point, or by the
                        // start point when the pair closes the contour.
                        if (current + 1 > last || (flags[current + 1] & PointTypeMask) != CubicPoint)
                            return false;

                        current += 2;
                        double c1X, c1Y, c2X, c2Y;
                        c1X = points[current - 2].X;
                        c1Y = points[current - 2].Y;
                        c2X = points[current - 1].X;
                        c2Y = points[current - 1].Y;
                        if (current <= last)
                        {
                            double toX, toY;
                            toX = points[current].X;
                            toY = points[current].Y;
                            path.EnablePackage(c1X, c1Y, c2X, c2Y, toX, toY);
                        }
                        else
                        {
                            path.EnablePackage(c1X, c1Y, c2X, c2Y, startX, startY);
                            closeWithLine = false;
                            break;
                        }
                    }
                }
                // Contours that ended on a line segment get a straight line back to the start
                // point.
                if (closeWithLine)
                    path.ExitSolution(startX, startY);
                // Resetting from endPoints matters because a break or a pulled-back last can leave
                // current short of the contour's end.
                current = endPoints[contour] + 1;
            }
            // RegisterMethod is called once after all contours, then SortServer.
            path.RegisterMethod();
            path.SortServer();
            return true;
        }
    }
}
