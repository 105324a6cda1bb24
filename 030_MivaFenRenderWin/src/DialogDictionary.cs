/*
 * Turns glyph records from a TrueType glyf layout into calls on an ExtensibleGraphicPath.
 * ReadSimpleGlyph decodes contour ends, packed flags and delta-coded coordinates, applies an
 * optional matrix, and passes the points to AppendContours. AppendContours walks each contour,
 * emits line and quadratic segments, and lets ReadSimpleGlyph add the path's GeneratePackage
 * result to the glyph. ReadCompositeGlyph reads component records, builds each component's matrix
 * on top of the parent's, and recurses through the same offsets array. Entry i of offsets is where
 * glyph i starts and entry i+1 is where it ends, and every read moves the shared stream position.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Services;

namespace MivaFen.Render.Win
{
    /// <summary>
    /// Created for one glyph request. All its reads share one scratch buffer and the caller's
    /// stream.
    /// </summary>
    internal class DialogDictionary
    {
        private byte[] buffer;
        private DeviceDictionary owner;
        internal DialogDictionary(DeviceDictionary owner)
        {
            this.owner = owner;
            // Scratch space reused by every PdfNumberReader call on this instance.
            this.buffer = new byte[32];
        }
        private void ReadSimpleGlyph(Stream stream, uint[] offsets, int glyphIndex, MivaFen.Rendering.Core.Fonts.GlyphDefinition glyph, MivaFen.Graphics.PdfMatrix matrix, ExtensibleGraphicPath path)
        {
            // Glyph i needs entries i and i+1 in offsets. A record of 10 bytes or less holds only
            // the contour count and bounding box, so nothing is drawn.
            if (glyphIndex < 0 || glyphIndex >= offsets.Length - 1) return;
            uint start = offsets[glyphIndex];
            if (offsets[glyphIndex + 1] - start <= 10) return;
            stream.Seek(offsets[glyphIndex], SeekOrigin.Begin);

            short contourCount = MivaFen.Services.PdfNumberReader.ReadShort(stream, this.buffer);
            // A contour count of zero, a negative count, or a count above 128 leaves this method
            // without drawing anything.
            if (contourCount > 0 && contourCount <= 128)
            {
                short xMin = MivaFen.Services.PdfNumberReader.ReadShort(stream, this.buffer);
                short yMin = MivaFen.Services.PdfNumberReader.ReadShort(stream, this.buffer);
                MivaFen.Services.PdfNumberReader.ReadShort(stream, this.buffer);
                short yMax = MivaFen.Services.PdfNumberReader.ReadShort(stream, this.buffer);
                PdfPoint[] phantomPoints = { new PdfPoint(), new PdfPoint(), new PdfPoint(), new PdfPoint() };
                int index;
                ushort[] contourEnds = new ushort[contourCount];
                for (index = 0; index < contourCount; index++) contourEnds[index] = PdfNumberReader.ReadUShort(stream, this.buffer);
                // The last contour end sets the point count, so an earlier end beyond it means the
                // record is malformed and reading stops.
                int lastContourEnd = contourEnds[contourEnds.Length - 1];
                for (index = 0; index < contourCount; index++)
                {
                    if (contourEnds[index] > lastContourEnd) return;
                }
                int instructionLength = MivaFen.Services.PdfNumberReader.ReadUShort(stream, this.buffer);
                stream.Seek(instructionLength, SeekOrigin.Current);
                int pointCount = contourEnds[contourEnds.Length - 1] + 1;
                // Each point takes at least one flag byte, so fewer bytes left than points means
                // the record is truncated.
                if (stream.Length - stream.Position < pointCount) return;
                PdfPoint[] points = new PdfPoint[pointCount + 4];
                byte[] flags = new byte[pointCount + 4];
                for (index = 0; index < pointCount; index++)
                {
                    byte flag = (byte)PdfNumberReader.ReadByte(stream);
                    flags[index] = flag;
                    points[index] = new PdfPoint();
                    // Flag bit 8 means the next byte repeats this flag for that many following
                    // points. For example, flag 9 followed by 3 gives four points the same flag.
                    // Repeats past pointCount are dropped, but their byte is still consumed.
                    if ((flags[index] & 8) == 8) for (byte repeat = (byte)PdfNumberReader.ReadByte(stream); repeat > 0; repeat--)
                        {
                            index++;
                            if (index < pointCount)
                            {
                                flags[index] = flag;
                                points[index] = new PdfPoint();
                            }
                        }
                }
                int delta;
                int x = 0;
                int y = 0;
                for (index = 0; index < pointCount; index++)
                {
                    delta = 0;
                    // X deltas: bit 2 means one unsigned byte, made positive by bit 16 and
                    // negative without it. Without bit 2, bit 16 means the same x as before, and
                    // its absence means a signed 16-bit delta. A byte of 5 gives +5 with flags 18
                    // and -5 with flags 2.
                    if ((flags[index] & 2) != 0)
                    {
                        delta = MivaFen.Services.PdfNumberReader.ReadByte(stream);
                        if ((flags[index] & 16) == 0) delta = -delta;
                    }
                    else if ((flags[index] & 16) == 0)
                    {
                        delta = MivaFen.Services.PdfNumberReader.ReadShort(stream, this.buffer);
                    }
                    x = x + delta;
                    points[index].X = x;
                    // Clearing the bits with values 2 and 16 leaves flags & 3 equal to just the
                    // on-curve bit. AppendContours would read a value of 2 as a cubic control
                    // point.
                    flags[index] = (byte)(flags[index] & ~18);
                }
                delta = 0;
                for (index = 0; index < pointCount; index++)
                {
                    delta = 0;
                    if ((flags[index] & 4) != 0)
                    {
                        delta = PdfNumberReader.ReadByte(stream);
                        if ((flags[index] & 32) == 0) delta = -delta;
                    }
                    else if ((flags[index] & 32) == 0)
                    {
                        delta = PdfNumberReader.ReadShort(stream, this.buffer);
                    }
                    y = y + delta;
                    points[index].Y = y;
                    flags[index] = (byte)(flags[index] & ~18);
                }
                // The arrays were sized with four spare slots so these extra points go through the
                // same matrix as the outline.
                Array.Copy(phantomPoints, 0, points, pointCount, 4);
                pointCount += 4;
                if (phantomPoints[0].X != 0)
                {
                    double shift = phantomPoints[0].X;
                    for (index = 0; index < pointCount; index++) points[index].X = points[index].X - shift;
                }
                if (matrix != null) matrix.TransformPoints(points);
                try
                {
                    // An exception while building contours is swallowed, so this glyph part adds
                    // nothing. A false return also adds nothing.
                    if (AppendContours(contourEnds, points, flags, path)) glyph.JoinLine.Add(path.GeneratePackage());
                }
                catch
                {
                }
            }
        }
        /// <summary>
        /// Expects the stream to sit right after the glyph's contour count, where the bounding box
        /// begins. Components are all read before any is drawn because drawing seeks elsewhere in
        /// the stream.
        /// </summary>
        private void ReadCompositeGlyph(Stream stream, uint[] offsets, GlyphDefinition glyph, PdfMatrix matrix, ExtensibleGraphicPath path, HashSet<int> visitedGlyphs)
        {
            OtfCompositeGlyph component=null;
            ushort flags = 0;
            List<OtfCompositeGlyph> components=new List<OtfCompositeGlyph>();
            short xMin = PdfNumberReader.ReadShort(stream, this.buffer);
            short yMin = PdfNumberReader.ReadShort(stream, this.buffer);
            short xMax = PdfNumberReader.ReadShort(stream, this.buffer);
            short yMax = PdfNumberReader.ReadShort(stream, this.buffer);
            // Component records follow one another for as long as bit 32 is set in the previous
            // record's flags.
            do
            {
                component=new OtfCompositeGlyph();
                components.Add(component);
                flags = PdfNumberReader.ReadUShort(stream, this.buffer);
                component.Flags = flags;
                component.GlyphIndex = PdfNumberReader.ReadUShort(stream, this.buffer);
                component.XScale = 1.0;
                component.YScale = 1.0;
                // Bit 1 means both arguments are signed 16-bit values; otherwise each is a signed
                // byte.
                if ((flags & 1) == 1)
                {
                    component.Argument1 = PdfNumberReader.ReadShort(stream, this.buffer);
                    component.Argument2 = PdfNumberReader.ReadShort(stream, this.buffer);
                }
                else
                {
                    component.Argument1 = (sbyte)PdfNumberReader.ReadByte(stream);
                    component.Argument2 = (sbyte)PdfNumberReader.ReadByte(stream);
                }
                // Scales are F2Dot14 values: bit 8 gives one uniform scale, bit 64 separate x and
                // y scales, and bit 128 (or flags exactly 4367) a full 2x2 matrix.
                if ((flags & 8) == 8)
                {
                    component.XScale = PdfNumberReader.ReadF2Dot14(stream, this.buffer);
                    component.YScale = component.XScale;
                }
                else if ((flags & 64) == 64)
                {
                    component.XScale = PdfNumberReader.ReadF2Dot14(stream, this.buffer);
                    component.YScale = PdfNumberReader.ReadF2Dot14(stream, this.buffer);
                }
                else if ((flags & 128) == 128 || flags == 4367)
                {
                    component.XScale = PdfNumberReader.ReadF2Dot14(stream, this.buffer);
                    component.Scale01 = PdfNumberReader.ReadF2Dot14(stream, this.buffer);
                    component.Scale10 = PdfNumberReader.ReadF2Dot14(stream, this.buffer);
                    component.YScale = PdfNumberReader.ReadF2Dot14(stream, this.buffer);
                }
            }
            while ((flags & 32) != 0);
            // The transform values are reset for each component, so a component that sets no
            // scale or offset uses the identity transform.
            double scaleX = 1;
            double scale01 = 0;
            double scale10 = 0;
            double scaleY = 1;
            double offsetX = 0;
            double offsetY = 0;
            int componentIndex;
            for(int index=0;index<components.Count;index++)
            {
                component=components[index];
                scaleX = 1;
                scale01 = 0;
                scale10 = 0;
                scaleY = 1;
                offsetX = 0;
                offsetY = 0;
                componentIndex = component.GlyphIndex;
                // Bit 2 means the arguments are x and y offsets, not point numbers. When it is
                // clear, the offsets stay 0.
                if ((component.Flags & 2) == 2)
                {
                    offsetX = component.Argument1;
                    offsetY = component.Argument2;
                }
                if ((component.Flags & 8) == 8 || (component.Flags & 64) == 64)
                {
                    scaleX = component.XScale;
                    scaleY = component.YScale;
                }
                // The 2x2 case takes its offsets from the arguments even when bit 2 is clear.
                if ((component.Flags & 128) == 128 || component.Flags == 4367)
                {
                    offsetX = component.Argument1;
                    offsetY = component.Argument2;
                    scaleX = component.XScale;
                    scale01 = component.Scale01;
                    scale10 = component.Scale10;
                    scaleY = component.YScale;
                }
                // The component's own matrix is built first and then combined with the parent's,
                // so nested components stack their transforms.
                PdfMatrix transform = new PdfMatrix(scaleX, scale01, scale10, scaleY, offsetX, offsetY);
                if (matrix != null) transform.Multiply(matrix);
                // Guarding against recursion: the index is marked before recursing and removed
                // after it returns. A glyph can therefore repeat in sibling components but cannot
                // appear inside its own component chain.
                if (componentIndex >= 0 && componentIndex < offsets.Length - 1 && !visitedGlyphs.Contains(componentIndex))
                {
                    visitedGlyphs.Add(componentIndex);
                    uint start = offsets[componentIndex];
                    if (offsets[componentIndex + 1] > start + 10 && start < stream.Length)
                    {
                        stream.Seek(offsets[componentIndex], SeekOrigin.Begin);

                        short contourCount = PdfNumberReader.ReadShort(stream, this.buffer);
                        // A positive count means a simple glyph. Zero or a negative count is read
                        // again as a composite, with the stream left after the count.
                        if (contourCount > 0)
                        {
                            stream.Seek(-2, SeekOrigin.Current);
                            path.ShowStore();
                            ReadSimpleGlyph(stream, offsets, componentIndex, glyph, transform, path);
                        }
                        else
                        {
                            ReadCompositeGlyph(stream, offsets, glyph, transform, path, visitedGlyphs);
                        }
                    }
                    visitedGlyphs.Remove(componentIndex);
                }
            }
        }
        /// <summary>
        /// Returns false on a point type that cannot start or continue a segment. Segments already
        /// passed to the path stay there.
        /// </summary>
        private bool AppendContours(ushort[] contourEnds, PdfPoint[] points, byte[] flags, ExtensibleGraphicPath path)
        {
            double startX, startY, endX, endY, controlX, controlY;
            int pointIndex = 0;
            int lastIndex;
            byte pointType;
            bool closeWithLine;
            for (int contour = 0; contour < contourEnds.Length; contour++)
            {
                closeWithLine = true;
                lastIndex = contourEnds[contour];
                startX = points[pointIndex].X;
                startY = points[pointIndex].Y;
                endX = points[lastIndex].X;
                endY = points[lastIndex].Y;
                controlX = startX;
                controlY = startY;
                // After ReadSimpleGlyph masking, type 1 is on-curve and type 0 is off-curve. Type
                // 2 marks a cubic control point and cannot start a contour.
                pointType = (byte)(flags[pointIndex] & 3);
                if (pointType == 2) return false;
                // An off-curve first point needs an on-curve start. The start is the last point
                // when that one is on-curve, and the range is shortened by one. Otherwise it is
                // the midpoint of first and last: (0,0) and (10,10) give (5,5). Stepping
                // pointIndex back makes the loop revisit the first point as a control point.
                if (pointType == 0)
                {
                    if ((flags[lastIndex] & 3) == 1)
                    {
                        startX = endX;
                        startY = endY;
                        lastIndex--;
                    }
                    else
                    {
                        startX = (startX + endX) / 2;
                        startY = (startY + endY) / 2;
                        endX = startX;
                        endY = startY;
                    }
                    pointIndex--;
                }
                path.IncreaseControl(startX, startY);
                while (pointIndex < lastIndex)
                {
                    pointIndex++;
                    pointType = (byte)(flags[pointIndex] & 3);
                    if (pointType == 1)
                    {
                        path.ResolveConfig(points[pointIndex].X, points[pointIndex].Y);
                    }
                    else if (pointType == 0)
                    {
                        // Two off-curve points in a row imply an on-curve point at their midpoint.
                        // Controls (0,0) and (10,0) give a segment ending at (5,0), and (10,0)
                        // becomes the next control.
                        bool segmentClosed = false;
                        controlX = points[pointIndex].X;
                        controlY = points[pointIndex].Y;
                        while (pointIndex < lastIndex)
                        {
                            pointIndex++;
                            pointType = (byte)(flags[pointIndex] & 3);
                            double nextX = points[pointIndex].X;
                            double nextY = points[pointIndex].Y;
                            if (pointType == 1)
                            {
                                path.DeleteMenu(controlX, controlY, nextX, nextY);
                                segmentClosed = true;
                                break;
                            }
                            else if (pointType != 0) return false;
                            double midX = (controlX + nextX) / 2;
                            double midY = (controlY + nextY) / 2;
                            path.DeleteMenu(controlX, controlY, midX, midY);
                            controlX = nextX;
                            controlY = nextY;
                        }
                        if (segmentClosed) continue;
                        // A run of off-curve points that reaches the contour end closes with a
                        // curve back to the start. The closing line is then skipped.
                        path.DeleteMenu(controlX, controlY, startX, startY);
                        closeWithLine = false;
                        break;
                    }
                    else
                    {
                        // Type 2 points must come in pairs. When the pair is the last thing in the
                        // contour, the cubic ends at the start point.
                        if (pointIndex + 1 > lastIndex || (flags[pointIndex + 1] & 3) != 2) return false;
                        pointIndex += 2;
                        double control1X = points[pointIndex - 2].X;
                        double control1Y = points[pointIndex - 2].Y;
                        double control2X = points[pointIndex - 1].X;
                        double control2Y = points[pointIndex - 1].Y;
                        if (pointIndex <= lastIndex)
                        {
                            double toX = points[pointIndex].X;
                            double toY = points[pointIndex].Y;
                            path.ListClient(control1X,control1Y,control2X,control2Y,toX,toY);
                        }
                        else
                        {
                            path.ListClient(control1X,control1Y,control2X,control2Y,startX,startY);
                            closeWithLine = false;
                            break;
                        }
                    }
                }
                // A contour not already closed by a curve gets a final line back to its start
                // point.
                if (closeWithLine)
                {
                    path.ResolveConfig(startX, startY);
                }
                // Reset from the contour end because the start handling may have moved pointIndex
                // and lastIndex.
                pointIndex = contourEnds[contour] + 1;
            }
            // Called once after every contour is added, then true is returned so the caller adds
            // the finished path.
            path.IncreaseStream();
            path.DisconnectClient();
            return true;
        }
    }
}
