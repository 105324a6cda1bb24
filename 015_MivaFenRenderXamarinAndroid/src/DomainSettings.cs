/*
 * Reads TrueType glyph outlines into an ExtensibleGraphicPath. UpdateForm finds a glyph through
 * the loca offsets into the glyf table bytes, builds a matrix that divides by font.RemoveDevice
 * and optionally fits the advance width, then hands off to ReadSimpleGlyph or ReadCompositeGlyph.
 * Simple glyphs decode flag bytes and delta coordinates, and BuildContours turns the points into
 * move, line, quadratic and cubic calls on the path, adding the finished icon to the glyph.
 * Composite glyphs read their component records, chain each component's matrix with the parent's
 * and recurse, with compositePath blocking a component that is already being expanded. The scratch
 * buffer and compositePath are instance state reused by every call, so concurrent calls on one
 * instance would interfere.
 */
using System;
using System.IO;
using System.Collections.Generic;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Services;

namespace MivaFen.Render.Xamarin.Android
{
    internal class DomainSettings
    {
        // A buffer to store streams.
        private byte[] buffer;

        // Holds a reference to a font.
        private AddinManager font;

        // Glyph indexes of the composite glyphs currently being expanded.
        private HashSet<int> compositePath = new HashSet<int>();

        /// <summary>
        /// The 32-byte buffer is scratch space passed to every PdfNumberReader call made by this
        /// instance.
        /// </summary>
        internal DomainSettings(AddinManager font)
        {
            this.font = font;
            this.buffer = new byte[32];
        }

        /// <summary>
        /// Returns an empty GlyphDefinition in several cases: the index is negative or has no
        /// following loca entry, the glyph's data spans 10 bytes or fewer, the start offset lies
        /// past the table, or any step throws, because the catch below swallows every exception.
        /// Otherwise the glyph holds one icon per simple outline it reached, each already
        /// transformed into em units.
        /// </summary>
        internal GlyphDefinition UpdateForm(int glyphIndex, bool ignoreWidth, double width, ExtensibleGraphicPath path)
        {
            GlyphDefinition glyph = new GlyphDefinition();

            try
            {
                OtfFont locaFont = font.EditServer;
                var locaData = locaFont.GetFontTable(0x6C6F6361); // 'loca'
                // The 'as' cast gives null for a table of another type; reading Offsets then
                // throws, and the catch returns the empty glyph.
                OtfLocaTable locaTable = locaData as OtfLocaTable;
                uint[] offsets = locaTable.Offsets;
                // Use offsets to skip to the correct glyph definition.
                OtfFont glyfFont = font.EditServer;
                var glyfData = glyfFont.GetFontTable(0x676C7966); // 'glyf'
                OtfGlyfTable glyfTable = glyfData as OtfGlyfTable;

                // Read the glyph definitions.
                byte[] tableData = glyfTable.TableData;
                MemoryStream stream = new MemoryStream(tableData);
                if (glyphIndex >= 0)
                {

                    // loca has one more entry than there are glyphs, so glyph n spans offsets[n]
                    // to offsets[n + 1]; this bound leaves room for the n + 1 read.
                    if (offsets != null && glyphIndex < offsets.Length - 1)
                    {
                        uint start = offsets[glyphIndex];
                        uint end = offsets[glyphIndex + 1];

                        // Ten bytes are just the contour count and the bounding box, so a span
                        // that short has no outline to draw.
                        if (end - start > 10)
                        {
                            if ((ulong)start < (ulong)stream.Length)
                            {
                                stream.Seek(offsets[glyphIndex], SeekOrigin.Begin);

                                short contourCount = PdfNumberReader.ReadShort(stream, buffer);
                                // A positive count marks a simple glyph; zero or a negative count
                                // takes the composite branch.
                                bool isSimple = contourCount > 0;
                                // Divides every coordinate by font.RemoveDevice; with 2048, for
                                // example, x = 1024 becomes 0.5.
                                PdfMatrix transform = new PdfMatrix(1.0 / font.RemoveDevice, 0, 0, 1.0 / font.RemoveDevice, 0, 0);

                                // Apply any required advances metrics.
                                if (!ignoreWidth && width > 0)
                                {
                                    OtfFont metricsFont = font.EditServer;
                                    OtfHmtxTable hmtx = metricsFont.HmtxTable;

                                    if (hmtx != null)
                                    {
                                        if (glyphIndex < hmtx.Widths.Length)
                                        {
                                            ushort[] widths = hmtx.Widths;
                                            int glyphWidth = (int)widths[glyphIndex];
                                            if (glyphWidth > 0)
                                            {
                                                // A narrower glyph is shifted right by the full
                                                // difference: with width 600, glyph width 500 and
                                                // RemoveDevice 1000, TX is 0.1. A glyph that is
                                                // wider or equal is squeezed horizontally instead,
                                                // so width 400 against 500 scales M11 by 0.8.
                                                if (glyphWidth < width)
                                                {
                                                    transform.TX = (width - glyphWidth) / font.RemoveDevice;
                                                }
                                                else
                                                {
                                                    transform.M11 = transform.M11 * width / glyphWidth;
                                                }
                                            }
                                        }
                                    }
                                }

                                // Add the glyph paths to the collection.
                                if (isSimple)
                                {
                                    stream.Seek(-2, SeekOrigin.Current);
                                    path.DisableForm();
                                    // A null transform leaves the points in font units; scaling
                                    // happens for all icons in the loop below.
                                    ReadSimpleGlyph(stream, offsets, glyphIndex, glyph, null, path);
                                }
                                else
                                {
                                    // Seeding the set with the root index lets a component that
                                    // refers back to the root be skipped instead of recursing
                                    // without end. Clearing it afterwards leaves nothing behind
                                    // for the next call. The stream now sits just past the contour
                                    // count, which is where ReadCompositeGlyph expects the
                                    // bounding box.
                                    compositePath.Clear();
                                    compositePath.Add(glyphIndex);
                                    ReadCompositeGlyph(stream, offsets, glyph, null, path);
                                    compositePath.Clear();
                                }

                                // apply transformation
                                for (int i = 0; i < glyph.AttachSelection.Count; i++)
                                {
                                    // Each icon collected for this glyph, whether from one outline
                                    // or many components, receives the same em-unit and advance
                                    // transform.
                                    glyph.AttachSelection[i].UpdateStream(transform);
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
            }

            return glyph;
        }

        /// <summary>
        /// Decodes one simple glyph record starting at offsets[glyphIndex] and returns without
        /// adding anything in these cases: a header-only span, a contour count outside 1 to 128,
        /// too few bytes left for the flags, or a BuildContours result of false. It seeks by
        /// itself, so the caller's stream position does not matter.
        /// </summary>
        private void ReadSimpleGlyph(Stream stream, uint[] offsets, int glyphIndex, GlyphDefinition glyph, PdfMatrix transform, ExtensibleGraphicPath path)
        {
            if (glyphIndex < 0 || glyphIndex >= offsets.Length)
            {
                return;
            }

            uint start = offsets[glyphIndex];
            uint end = offsets[glyphIndex + 1];

            if (end - start <= 10)
            {
                return;
            }

            stream.Seek(offsets[glyphIndex], SeekOrigin.Begin);

            short contourCount = PdfNumberReader.ReadShort(stream, buffer);
            // Counts above 128 are rejected, which also bounds the size of the endPoints array.
            if (contourCount <= 0 || contourCount > 128)
            {
                return;
            }

            short xMin = PdfNumberReader.ReadShort(stream, buffer);
            short yMin = PdfNumberReader.ReadShort(stream, buffer);
            short xMax = PdfNumberReader.ReadShort(stream, buffer);
            short yMax = PdfNumberReader.ReadShort(stream, buffer);
            // Four extra points appended after the outline; if the first one has a non-zero X, it
            // is treated as a side bearing and subtracted from every point.
            PdfPoint[] phantomPoints = new PdfPoint[4] { new PdfPoint(), new PdfPoint(), new PdfPoint(), new PdfPoint() };

            // Read the contour end-point indexes.
            int i = 0;
            ushort[] endPoints = new ushort[(int)contourCount];
            for (i = 0; i < contourCount; i++)
            {
                // Each entry is the index of a contour's last point, so the final entry plus one
                // is the point count; for example, {3, 7} means points 0 to 3 and 4 to 7, eight in
                // total.
                endPoints[i] = PdfNumberReader.ReadUShort(stream, buffer);
            }

            // Read any embedded instructions.
            int instructionLength = PdfNumberReader.ReadUShort(stream, buffer);
            // Hinting instructions are skipped over and never executed.
            stream.Seek(instructionLength, SeekOrigin.Current);

            // Determine number of points and flags.
            int pointCount = endPoints[endPoints.Length - 1] + 1;
            // Every point needs at least one flag byte, so fewer remaining bytes than points means
            // the record is cut short.
            if (stream.Length - stream.Position < pointCount)
            {
                return;
            }

            // The four spare slots receive the phantom points after decoding.
            PdfPoint[] points = new PdfPoint[pointCount + 4];
            byte[] flags = new byte[pointCount + 4];

            // Read the flags.
            i = 0;
            for (; i < pointCount; i++)
            {
                byte flag = (byte)PdfNumberReader.ReadByte(stream);
                flags[i] = flag;
                points[i] = new PdfPoint();

                // Bit 0x08 means the next byte is a repeat count. Flag 0x09 followed by the byte 3
                // fills this slot and three more with 0x09, and the outer i++ then moves past the
                // last slot filled. The guard stops repeats from writing beyond pointCount.
                if ((flags[i] & 0x08) == 0x08)
                {
                    for (byte repeat = (byte)PdfNumberReader.ReadByte(stream); repeat > 0; repeat--)
                    {
                        i++;
                        if (i < pointCount)
                        {
                            flags[i] = flag;
                            points[i] = new PdfPoint();
                        }
                    }
                }
            }

            // Read the x-coordinates.
            int delta = 0;
            int coordinate = 0;
            i = 0;
            for (; i < pointCount; i++)
            {
                delta = 0;

                // Bit 0x02 selects a one-byte delta whose sign comes from bit 0x10: set means
                // positive, clear means negative, so flag 0x02 with byte 5 gives -5. Without 0x02,
                // a set 0x10 repeats the previous x (delta 0), and a clear 0x10 means a signed
                // 16-bit delta follows.
                if ((flags[i] & 0x02) != 0)
                {
                    delta = PdfNumberReader.ReadByte(stream);

                    if ((flags[i] & 0x10) == 0)
                    {
                        delta = -delta;
                    }
                }
                else if ((flags[i] & 0x10) == 0)
                {
                    delta = PdfNumberReader.ReadShort(stream, buffer);
                }

                // Coordinates accumulate from 0 as deltas from the previous point, so deltas 100,
                // -20 and 0 give x values of 100, 80 and 80.
                coordinate += delta;
                points[i].X = coordinate;
                // Clearing bits 0x02 and 0x10 leaves only the on-curve bit in the low two bits, so
                // BuildContours sees a point type of 0 (off-curve) or 1 (on-curve) here.
                flags[i] = (byte)(flags[i] & ~0x12);
            }

            // Read the Y-coordinates.
            delta = 0;
            coordinate = 0;
            i = 0;
            for (; i < pointCount; i++)
            {
                delta = 0;
                // Same scheme as x, but using bits 0x04 for a short delta and 0x20 for the sign or
                // repeat.
                if ((flags[i] & 0x04) != 0)
                {
                    delta = PdfNumberReader.ReadByte(stream);

                    if ((flags[i] & 0x20) == 0)
                    {
                        delta = -delta;
                    }
                }
                else if ((flags[i] & 0x20) == 0)
                {
                    delta = PdfNumberReader.ReadShort(stream, buffer);
                }

                coordinate += delta;
                points[i].Y = coordinate;
                flags[i] = (byte)(flags[i] & ~0x12);
            }

            // Handle leading side_bearing.
            System.Array.Copy(phantomPoints, 0, points, pointCount, 4);
            pointCount += 4;

            if (phantomPoints[0].X != 0)
            {
                double sideBearing = phantomPoints[0].X;
                for (i = 0; i < pointCount; i++)
                {
                    points[i].X -= sideBearing;
                }
            }

            // Rotate/Transform the contour if required.
            if (transform != null)
            {
                // Only composite components pass a transform; it applies the component's scale and
                // offset before the contours are built.
                transform.TransformPoints(points);
            }

            try
            {
                // An exception while building contours is swallowed and drops only this outline;
                // the path's icon is added only when BuildContours returns true.
                if (BuildContours(endPoints, points, flags, path))
                {
                    glyph.AttachSelection.Add(path.AllocateIcon());
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Expects the stream just past the contour count. It reads every component record first
        /// and renders them afterwards, because rendering seeks the shared stream to other glyphs.
        /// </summary>
        private void ReadCompositeGlyph(Stream stream, uint[] offsets, GlyphDefinition glyph, PdfMatrix parentTransform, ExtensibleGraphicPath path)
        {
            // This region is going to be used if the character glyph is a composite glyph.
            OtfCompositeGlyph component = null;
            ushort flags = 0;
            List<OtfCompositeGlyph> components = new List<OtfCompositeGlyph>();

            // Read composite glyph header.
            short xMin = PdfNumberReader.ReadShort(stream, buffer);
            short yMin = PdfNumberReader.ReadShort(stream, buffer);
            short xMax = PdfNumberReader.ReadShort(stream, buffer);
            short yMax = PdfNumberReader.ReadShort(stream, buffer);

            // Read the component glyphs.
            do
            {
                component = new OtfCompositeGlyph();
                components.Add(component);

                // The loop continues while the more-components bit 0x20 is set, so the last record
                // read decides when it stops.
                flags = PdfNumberReader.ReadUShort(stream, buffer);
                component.Flags = flags;
                component.GlyphIndex = PdfNumberReader.ReadUShort(stream, buffer);
                component.XScale = 1.0d;
                component.YScale = 1.0d;

                // Bit 0x01 selects 16-bit arguments; otherwise each argument is a signed byte, so
                // 0xFF becomes -1.
                if ((flags & 0x01) == 0x01)
                {
                    component.Argument1 = PdfNumberReader.ReadShort(stream, buffer);
                    component.Argument2 = PdfNumberReader.ReadShort(stream, buffer);
                }
                else
                {
                    component.Argument1 = (sbyte)PdfNumberReader.ReadByte(stream);
                    component.Argument2 = (sbyte)PdfNumberReader.ReadByte(stream);
                }

                // Obtain any components scaling values.
                if ((flags & 0x08) == 0x08)
                {
                    component.XScale = PdfNumberReader.ReadF2Dot14(stream, buffer);
                    component.YScale = component.XScale;
                }
                else if ((flags & 0x40) == 0x40)
                {
                    component.XScale = PdfNumberReader.ReadF2Dot14(stream, buffer);
                    component.YScale = PdfNumberReader.ReadF2Dot14(stream, buffer);
                }
                else if ((flags & 0x80) == 0x80 || flags == 0x110F)
                {
                    component.XScale = PdfNumberReader.ReadF2Dot14(stream, buffer);
                    component.Scale01 = PdfNumberReader.ReadF2Dot14(stream, buffer);
                    component.Scale10 = PdfNumberReader.ReadF2Dot14(stream, buffer);
                    component.YScale = PdfNumberReader.ReadF2Dot14(stream, buffer);
                }
            }
            while ((flags & 0x20) != 0);

            // Combine the components of the composite glyph.
            int componentIndex;
            for (int i = 0; i < components.Count; i++)
            {
                component = components[i];
                componentIndex = component.GlyphIndex;
                double scaleX = 1;
                double scale01 = 0;
                double scale10 = 0;
                double scaleY = 1;
                double offsetX = 0;
                double offsetY = 0;

                // Get offset values.
                if ((component.Flags & 0x02) == 0x02)
                {
                    offsetX = component.Argument1;
                    offsetY = component.Argument2;
                }

                if ((component.Flags & 0x08) == 0x08 ||
                    (component.Flags & 0x40) == 0x40)
                {
                    scaleX = component.XScale;
                    scaleY = component.YScale;
                }

                // The matrix case overrides the earlier choice and always uses the arguments as
                // the offset, even when bit 0x02 is clear.
                if ((component.Flags & 0x80) == 0x80 || component.Flags == 0x110F)
                {
                    scaleX = component.XScale;
                    scale01 = component.Scale01;
                    scale10 = component.Scale10;
                    scaleY = component.YScale;
                    offsetX = component.Argument1;
                    offsetY = component.Argument2;
                }

                // Example: flags 0x0A with XScale 0.5 and byte arguments 100 and 50 give a matrix
                // that scales both axes by 0.5 and moves by (100, 50).
                PdfMatrix componentTransform = new PdfMatrix(scaleX, scale01, scale10, scaleY, offsetX, offsetY);

                if (parentTransform != null)
                {
                    // Chains this component's matrix with the enclosing one, so nested components
                    // inherit the outer scaling and offset.
                    componentTransform.Multiply(parentTransform);
                }

                if (componentIndex >= 0 && componentIndex < offsets.Length)
                {
                    uint start = offsets[componentIndex];
                    uint end = offsets[componentIndex + 1];

                    // Same header-only test as UpdateForm: only glyphs with more than 10 bytes of
                    // data are drawn.
                    if (end > start + 10)
                    {
                        if ((ulong)start < (ulong)stream.Length)
                        {
                            stream.Seek(offsets[componentIndex], SeekOrigin.Begin);
                            short contourCount = PdfNumberReader.ReadShort(stream, buffer);
                            bool isSimple = contourCount > 0;
                            if (isSimple)
                            {
                                stream.Seek(-2, SeekOrigin.Current);
                                path.DisableForm();
                                // ReadSimpleGlyph seeks on its own, and the remaining components
                                // were already read, so moving the shared stream here does not
                                // disturb them.
                                ReadSimpleGlyph(stream, offsets, componentIndex, glyph, componentTransform, path);
                            }
                            else if (compositePath.Add(componentIndex))
                            {
                                ReadCompositeGlyph(stream, offsets, glyph, componentTransform, path);
                                compositePath.Remove(componentIndex);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Walks each contour and emits a move to its start, lines to on-curve points, quadratic
        /// segments across off-curve runs and cubic segments for control pairs of type 2. It
        /// returns false on a contour that starts with a type-2 point or on a malformed cubic,
        /// leaving whatever was already emitted on the path.
        /// </summary>
        private bool BuildContours(ushort[] endPoints, PdfPoint[] points, byte[] flags, ExtensibleGraphicPath path)
        {
            int pointIndex = 0;
            for (int contour = 0; contour < endPoints.Length; contour++) // foreach contour
            {
                bool closeContour = true;
                int lastPoint = endPoints[contour];
                double startX = points[pointIndex].X;
                double startY = points[pointIndex].Y;
                double endX = points[lastPoint].X;
                double endY = points[lastPoint].Y;
                double controlX = startX;
                double controlY = startY;
                // The low two bits give the point type: 1 is on-curve, 0 is a quadratic control
                // point and 2 is a cubic control point.
                byte pointType = (byte)(flags[pointIndex] & 0x3);

                if (pointType == 0x2)
                {
                    // Off point.
                    return false;
                }
                else if (pointType == 0)
                {
                    // Quad curve. First point is not an on point. Calculate a virtual on point.
                    if ((flags[lastPoint] & 0x3) == 0x1)
                    {
                        // Next point is on point.
                        startX = endX;
                        startY = endY;
                        // The last point becomes the start, so it is left out of the walk, and the
                        // contour closes back onto it.
                        lastPoint--;
                    }
                    else
                    {
                        // Next point is an off point. Calculate the midpoint as the on point.
                        startX = (startX + endX) / 2;
                        // Example: a first off-curve point at (0,0) and a last one at (100,0) give
                        // a virtual start at (50,0).
                        startY = (startY + endY) / 2;
                        // The start and end coincide at the midpoint, so the closing segment
                        // returns to it.
                        endX = startX;
                        endY = startY;
                    }

                    // Steps back one so the loop's pre-increment revisits the first off-curve
                    // point as a control point.
                    --pointIndex;
                }

                // Starts the contour; this is the same call PaneToken issues for its 'm' command.
                path.CheckStore(startX, startY);

                while (pointIndex < lastPoint)
                {
                    pointIndex++;
                    pointType = (byte)(flags[pointIndex] & 0x3);

                    // On point line.
                    if (pointType == 0x1)
                    {
                        path.ClearDevice(points[pointIndex].X, points[pointIndex].Y);
                    }
                    // Off point.
                    else
                    {
                        // Quad curve.
                        if (pointType == 0)
                        {
                            double nextX, nextY;
                            bool curveDone = false;
                            controlX = points[pointIndex].X;
                            controlY = points[pointIndex].Y;

                            while (pointIndex < lastPoint)
                            {
                                pointIndex++;
                                pointType = (byte)(flags[pointIndex] & 0x3);
                                nextX = points[pointIndex].X;
                                nextY = points[pointIndex].Y;

                                if (pointType == 0x1)
                                {
                                    // On point.
                                    path.SortRegistry(controlX, controlY, nextX, nextY);
                                    curveDone = true;
                                    break;
                                }
                                else if (pointType != 0x0)
                                {
                                    // something is wrong.
                                    return false;
                                }
                                else
                                {
                                    // An off point follows a virtual start point. Calculate the midpoint.
                                    double midX = (controlX + nextX) / 2;
                                    double midY = (controlY + nextY) / 2;
                                    // Two consecutive off-curve points imply an on-curve point at
                                    // their midpoint. Controls (0,0) and (10,20) give a curve
                                    // ending at (5,10), and the second control becomes the next
                                    // one.
                                    path.SortRegistry(controlX, controlY, midX, midY);
                                    controlX = nextX;
                                    controlY = nextY;
                                }
                            }

                            // The curve ended on an on-curve point, so the outer walk resumes from
                            // that point.
                            if (curveDone)
                            {
                                // A line was created.
                                continue;
                            }

                            // The points ran out while still off-curve, so the curve closes onto
                            // the start, and no closing line is added.
                            path.SortRegistry(controlX, controlY, startX, startY);
                            closeContour = false;
                            break;
                        }

                        // Cubic bezier.
                        if (pointIndex + 1 > lastPoint || (flags[pointIndex + 1] & 0x3) != 0x2)
                        {
                            // Either we run out of points or the next isn't bezier off point.
                            return false;
                        }

                        // Cubic bezier.
                        pointIndex += 2;
                        double control1X = points[pointIndex - 2].X;
                        double control1Y = points[pointIndex - 2].Y;
                        double control2X = points[pointIndex - 1].X;
                        double control2Y = points[pointIndex - 1].Y;

                        // If the second control is the contour's last point, the curve ends at the
                        // start point instead.
                        if (pointIndex <= lastPoint)
                        {
                            double targetX = points[pointIndex].X;
                            double targetY = points[pointIndex].Y;
                            path.DisposeDevice(control1X, control1Y, control2X, control2Y, targetX, targetY);
                        }
                        else
                        {
                            path.DisposeDevice(control1X, control1Y, control2X, control2Y, startX, startY);
                            closeContour = false;
                            break;
                        }
                    }
                }

                if (closeContour)
                {
                    path.ClearDevice(startX, startY);
                }

                // Resynchronises to the next contour's first point wherever the walk stopped,
                // including the case where lastPoint was decremented.
                pointIndex = endPoints[contour] + 1;
            }

            // Runs once, after all contours; returning true lets ReadSimpleGlyph add the path's
            // icon.
            path.SaveReference();
            path.CloneTeltanex();
            return true;
        }
    }
}
