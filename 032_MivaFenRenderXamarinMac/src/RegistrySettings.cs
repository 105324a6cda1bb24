/*
 * Turns TrueType glyf records into outlines on an ExtensibleGraphicPath for the AddinDictionary it
 * was built with. IncreaseDevice decodes a simple glyph's contours, flags and delta-coded
 * coordinates, applies an optional matrix, and hands the points to OrderMenuItem. CheckNode reads
 * a compound glyph's component records and recurses into each component with its own matrix
 * combined with the parent's. In both, the glyf array holds byte offsets: entry i is where glyph i
 * starts and entry i+1 is where it ends. A successful outline is saved into the GlyphDefinition.
 * One 32-byte scratch buffer is reused by every multi-byte read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using MivaFen.Graphics;
using MivaFen.Services;
using MivaFen.Rendering.Core;
using System.Security;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core.Fonts;
using CoreGraphics;
using AppKit;

using CoreText;

namespace MivaFen.Render.Xamarin.Mac
{
    /// <summary>
    /// Loads font glyphs.
    /// </summary>
    internal partial class RegistrySettings
    {
        private byte[] _referenceTable;
        private AddinDictionary _font;
        /// <summary>
        /// Construct new glyph loader;
        /// </summary>
        /// <param name="font">Font whose glyphs are loaded.</param>
        internal RegistrySettings(AddinDictionary font)
        {
            _font = font;
            _referenceTable = new byte[32];
        }

        #region Simple glyph

        /// <summary>
        /// Reads and loads simple glyph shape.
        /// </summary>
        /// <param name="data">True type font file.</param>
        private void IncreaseDevice(Stream data, uint[] glyf, int glyphIndex, GlyphDefinition definition, PdfMatrix transform,
                                                        ExtensibleGraphicPath path)
        {
            // Glyph i spans glyf[i] to glyf[i+1], so both entries must exist; a negative or last
            // index returns without output.
            if (glyphIndex < 0 || glyphIndex + 1 >= glyf.Length)
                return;

            // A record of 10 bytes or fewer holds at most the contour count and the four
            // bounding-box shorts read below, so it is treated as having no outline. For example,
            // offsets 200 and 210 give 10 and the glyph is skipped.
            uint glyphStart = glyf[glyphIndex];

            // if we have no glyph description return.
            if (glyf[glyphIndex + 1] - glyphStart <= 10)
                return;

            // The seek is absolute, so the stream position on entry does not matter.
            long pos = data.Seek(glyf[glyphIndex], SeekOrigin.Begin);

            // read number of contours.
            short numberOfContours = PdfNumberReader.ReadShort(data, this._referenceTable);

            // Only 1 to 128 contours are accepted; a zero or negative count, which compound glyphs
            // carry, is not read here.
            if (numberOfContours <= 0 || numberOfContours > 128)
                return;

            // The four bounding-box shorts are consumed only to reach the contour end list.
            short xMin = PdfNumberReader.ReadShort(data, this._referenceTable);
            short yMin = PdfNumberReader.ReadShort(data, this._referenceTable);
            // Ingore xMax and yMax
            PdfNumberReader.ReadShort(data, this._referenceTable);
            PdfNumberReader.ReadShort(data, this._referenceTable);

            PdfPoint[] phantomPoints = new PdfPoint[]{
                                                                                    new PdfPoint(),
                                                                                    new PdfPoint(),
                                                                                    new PdfPoint(),
                                                                                    new PdfPoint()
                                                                                };

            int i = 0;
            // Each entry is the index of a contour's last point. With ends 3 and 7, contour one
            // uses points 0 to 3 and contour two uses points 4 to 7.
            ushort[] contours = new ushort[numberOfContours];

            for (i = 0; i < numberOfContours; i++)
            {
                contours[i] = PdfNumberReader.ReadUShort(data, this._referenceTable);

                // contour end points must not go backwards.
                if (i > 0 && contours[i] < contours[i - 1])
                    return;
            }

            // read length of glyph instructions.
            int instructionsLength = PdfNumberReader.ReadUShort(data, this._referenceTable);

            // skip instructions.. we dont need it.... we will not load from instructions... it will
            // be simple naive load based on annotations.
            long pos2 = data.Seek(instructionsLength, SeekOrigin.Current);

            // The point count comes from the last end index, e.g. ends 3 and 7 give 8 points. The
            // stream-length check is a quick bound applied before arrays of that size are
            // allocated.
            int numPoints = contours[contours.Length - 1] + 1;
            if (data.Length - data.Position < numPoints)
                return;

            // read all points to points array.
            PdfPoint[] points = new PdfPoint[numPoints + 4];

            // Both arrays get four spare slots for the extra points copied in after the
            // coordinates.
            byte[] flags = new byte[numPoints + 4];
            // Read flags
            for (i = 0; i < numPoints; ++i)
            {
                byte flag = (byte)PdfNumberReader.ReadByte(data);
                flags[i] = flag;
                points[i] = new PdfPoint();
                // A repeat flag is followed by a count byte, and the same flag applies to that
                // many following points; e.g. a count of 3 fills slots i+1 to i+3. Slots at or
                // past numPoints are skipped, so an overlong count cannot write outside the
                // arrays.
                if ((flags[i] & (byte)OtfSimpleFlags.Repeat) == (byte)OtfSimpleFlags.Repeat)
                {
                    byte repeatCount = (byte)PdfNumberReader.ReadByte(data);
                    for (; 0 < repeatCount; repeatCount--)
                    {
                        ++i;

                        if (i < numPoints)
                        {
                            flags[i] = flag;
                            points[i] = new PdfPoint();
                        }
                    }
                }
            }

            // Read points x-coordinates
            int x = 0;
            int xValue = 0;

            // Coordinates are deltas from the previous point, starting at zero. With a
            // short-vector flag, the delta is one unsigned byte whose sign comes from the
            // same-or-positive bit, and a clear bit means negative. Without it, a set
            // same-or-positive bit means a zero delta and a clear one means a signed 16-bit delta.
            // E.g. deltas 100 then -20 give x values 100 and 80.
            for (i = 0; i < numPoints; ++i)
            {
                x = 0;
                if ((flags[i] & (byte)OtfSimpleFlags.XShortVector) > 0)
                {
                    x = PdfNumberReader.ReadByte(data);

                    if ((flags[i] & (byte)OtfSimpleFlags.XSameOrPositive) <= 0)
                        x = -x;
                }
                else if ((flags[i] & (byte)OtfSimpleFlags.XSameOrPositive) <= 0)
                {
                    x = PdfNumberReader.ReadShort(data, this._referenceTable);
                }

                xValue += x;

                points[i].X = xValue;

                // The X encoding bits are cleared once consumed, so later masking of the flags
                // sees only the remaining bits.
                flags[i] = (byte)(flags[i] & ~((byte)OtfSimpleFlags.XShortVector | (byte)OtfSimpleFlags.XSameOrPositive));
            }

            int y = 0;
            int yValue = 0;

            // Read points y-coordinates
            for (i = 0; i < numPoints; ++i)
            {
                // Y values use the same delta scheme, driven by the Y flag bits.
                y = 0;
                if ((flags[i] & (byte)OtfSimpleFlags.YShortVector) > 0)
                {
                    y = PdfNumberReader.ReadByte(data);

                    if ((flags[i] & (byte)OtfSimpleFlags.YSameOrPositive) <= 0)
                        y = -y;
                }
                else if ((flags[i] & (byte)OtfSimpleFlags.YSameOrPositive) <= 0)
                {
                    y = PdfNumberReader.ReadShort(data, this._referenceTable);
                }

                yValue += y;

                points[i].Y = yValue;

                flags[i] = (byte)(flags[i] & ~((byte)OtfSimpleFlags.XShortVector | (byte)OtfSimpleFlags.XSameOrPositive));
            }

            // add phantom points.
            Array.Copy(phantomPoints, 0, points, numPoints, 4);
            // The count now includes the four appended points, so the shift and transform below
            // cover them too.
            numPoints += 4;

            // adjust with lsb.
            if (phantomPoints[0].X != 0)
            {
                double shiftX = phantomPoints[0].X;

                for (i = 0; i < numPoints; i++)
                {
                    points[i].X -= shiftX;
                }
            }

            // apply transform...
            if (transform != null)
            {
                // The matrix changes every point in place, including the appended ones, before
                // contours are built.
                transform.TransformPoints(points);
            }

            // A false result adds nothing to the definition, and any exception is caught and
            // dropped, so a malformed glyph yields no outline instead of an error.
            try
            {
                // load it to outline
                if (OrderMenuItem(contours, points, flags, path))
                    definition.ClearVector.Add(path.SavePane());
            }
            catch
            {

            }
        }
        #endregion

        #region compound

        /// <summary>
        /// Reads and loads compound glyph shape.
        /// </summary>
        /// <param name="data">True type font file.</param>
        private void CheckNode(Stream data, uint[] glyf, GlyphDefinition definition, PdfMatrix transform,
                                                ExtensibleGraphicPath path, HashSet<int> loaded)
        {
            // Expects the stream just after the contour count, where the caller that read it
            // leaves it. All component records are read before any is loaded, because loading a
            // component seeks the stream elsewhere.
            OtfCompositeGlyph glyph = null;
            ushort flags = 0;

            List<OtfCompositeGlyph> glyphs = new List<OtfCompositeGlyph>();

            // Consumes the four bounding-box shorts; their values are not used.
            short xMin = PdfNumberReader.ReadShort(data, this._referenceTable);
            short yMin = PdfNumberReader.ReadShort(data, this._referenceTable);
            // ignore xMax and yMax
            PdfNumberReader.ReadShort(data, this._referenceTable);
            PdfNumberReader.ReadShort(data, this._referenceTable);

            // Each record holds flags, a glyph id, two arguments (read as words or as signed bytes
            // depending on Arg1AndArg2AreWords) and an optional scale. The loop stops after the
            // first record whose flags lack MoreComponents.
            do
            {
                glyph = new OtfCompositeGlyph();

                glyphs.Add(glyph);

                // compound flags.
                flags = PdfNumberReader.ReadUShort(data, this._referenceTable);
                glyph.Flags = flags;
                glyph.GlyphIndex = PdfNumberReader.ReadUShort(data, this._referenceTable);

                // Scales default to 1, so a component without a scale record keeps its size.
                glyph.XScale = 1;
                glyph.YScale = 1;

                // Arguments are words.
                if ((flags & (ushort)OtfCompositeFlags.Arg1AndArg2AreWords) == (ushort)OtfCompositeFlags.Arg1AndArg2AreWords)
                {
                    glyph.Argument1 = PdfNumberReader.ReadShort(data, this._referenceTable);
                    glyph.Argument2 = PdfNumberReader.ReadShort(data, this._referenceTable);
                }
                else
                {
                    glyph.Argument1 = (sbyte)PdfNumberReader.ReadByte(data);
                    glyph.Argument2 = (sbyte)PdfNumberReader.ReadByte(data);
                }

                // Scale values are F2Dot14 fixed point and come as one uniform value, separate X
                // and Y values, or a full 2×2 matrix. They are checked in that order, so only the
                // first matching kind is read.
                if ((flags & (ushort)OtfCompositeFlags.WeHaveAScale) ==
                                                 (ushort)OtfCompositeFlags.WeHaveAScale)
                {
                    // apply uniform scale.
                    glyph.XScale = glyph.YScale = PdfNumberReader.ReadF2Dot14(data, this._referenceTable);
                }
                else if ((flags & (ushort)OtfCompositeFlags.WeHaveXAndYScale) ==
                                                (ushort)OtfCompositeFlags.WeHaveXAndYScale)
                {
                    // apply X and Y scale.
                    glyph.XScale = PdfNumberReader.ReadF2Dot14(data, this._referenceTable);
                    glyph.YScale = PdfNumberReader.ReadF2Dot14(data, this._referenceTable);

                }
                else if ((flags & (ushort)OtfCompositeFlags.WeHaveTwoByTwo) ==
                                                (ushort)OtfCompositeFlags.WeHaveTwoByTwo
                                                || flags == 0x110F)
                {
                    // X scale
                    glyph.XScale = PdfNumberReader.ReadF2Dot14(data, this._referenceTable);
                    // Second transformation
                    glyph.Scale01 = PdfNumberReader.ReadF2Dot14(data, this._referenceTable);
                    glyph.Scale10 = PdfNumberReader.ReadF2Dot14(data, this._referenceTable);
                    glyph.YScale = PdfNumberReader.ReadF2Dot14(data, this._referenceTable);
                }
            } while ((flags & (ushort)OtfCompositeFlags.MoreComponents) != 0);

            // load glyph outline one by one...
            double a = 1, b = 0, c = 0, d = 1;
            double e = 0, f = 0;
            int parentGlyphID;
            for (int i = 0; i < glyphs.Count; i++)
            {
                glyph = glyphs[i];
                // The matrix is reset for each component, so values from a previous component
                // never carry over.
                a = 1; b = 0; c = 0; d = 1;
                e = 0; f = 0;

                parentGlyphID = glyph.GlyphIndex;

                // arguments are x and y offsets.
                if ((glyph.Flags & 2) == 2)
                {
                    // Flag bit value 2 makes the two arguments the translation; e.g. arguments 100
                    // and -50 shift the component by (100, -50).
                    e = glyph.Argument1;
                    f = glyph.Argument2;
                }

                if ((glyph.Flags & (ushort)OtfCompositeFlags.WeHaveAScale) ==
                                                 (ushort)OtfCompositeFlags.WeHaveAScale ||
                    (glyph.Flags & (ushort)OtfCompositeFlags.WeHaveXAndYScale) ==
                                                (ushort)OtfCompositeFlags.WeHaveXAndYScale)
                {
                    a = glyph.XScale;
                    d = glyph.YScale;
                }


                if ((glyph.Flags & (ushort)OtfCompositeFlags.WeHaveTwoByTwo) ==
                                                (ushort)OtfCompositeFlags.WeHaveTwoByTwo ||
                                                glyph.Flags == 0x110F)
                {
                    // A 2×2 record sets the whole matrix and always takes the arguments as the
                    // offset, whatever bit value 2 says.
                    e = glyph.Argument1;
                    f = glyph.Argument2;
                    a = glyph.XScale;
                    b = glyph.Scale01;
                    c = glyph.Scale10;
                    d = glyph.YScale;
                }

                // calculate matrix...
                PdfMatrix newTransform = new PdfMatrix(a, b, c, d, e, f);

                // if we have parent transform... multiply it.
                if (transform != null)
                    newTransform.Multiply(transform);

                // if glyph index is out of range... skip it.
                if (parentGlyphID < 0 || parentGlyphID + 1 >= glyf.Length)
                    continue;

                // if we have already loaded...
                if (loaded.Contains(parentGlyphID))
                    continue;

                // loaded holds the ids on the current expansion chain. An id already on it is
                // skipped, which stops a component that refers back to an ancestor from recursing
                // forever. The id is removed after loading, so the same glyph can still be used
                // again by a sibling, e.g. two copies of one accent are both drawn.
                loaded.Add(parentGlyphID);

                // Same 10-byte minimum as for simple glyphs; in addition, the start offset must
                // lie inside the stream.
                uint glyphStart = glyf[parentGlyphID];
                // load only if we have glyph description.
                if (glyf[parentGlyphID + 1] > glyphStart + 10 && glyphStart < data.Length)
                {
                    long parentPos = data.Seek(glyf[parentGlyphID], SeekOrigin.Begin);

                    // read number of contours.
                    short numberOfContours2 = PdfNumberReader.ReadShort(data, this._referenceTable);

                    // A positive count means a simple glyph. Otherwise the stream is left just
                    // after the count, which is where the recursive compound read expects it.
                    if (numberOfContours2 > 0)
                    {
                        // Steps back over the count just read; IncreaseDevice seeks to the glyph
                        // start itself anyway.
                        long pos = data.Seek(-2, SeekOrigin.Current);
                        // if we become simple glyph transfrom here.
                        path.PrintXmlFile();
                        this.IncreaseDevice(data, glyf, parentGlyphID, definition, newTransform, path);
                    }
                    else
                    {
                        this.CheckNode(data, glyf, definition, newTransform, path, loaded);
                    }
                }

                loaded.Remove(parentGlyphID);
            }
        }
        #endregion

        /// <summary>
        /// Loads glyph, based on provided end points and annotations.
        /// </summary>
        /// <param name="ends">End points.</param>
        /// <param name="points">points.</param>
        /// <param name="flags">flags.</param>
        /// <param name="path">Path the outline is written to.</param>
        private bool OrderMenuItem(ushort[] ends, PdfPoint[] points, byte[] flags, ExtensibleGraphicPath path)
        {
            // Walks each contour from its first point to ends[k] and sends a start point, straight
            // segments and curve segments to the path. The low two flag bits pick the case: 1 is
            // an on-curve point, 0 is an off-curve control, and in the inner loop 2 or 3 starts a
            // two-control run handled in the default branch. It returns false as soon as a contour
            // breaks these rules, leaving the path partly built.
            double x0, y0;
            double x1, y1;
            double x2, y2;
            double cx, cy;
            double mx, my;
            int firstPoint = 0, lastPoint;

            bool finished;
            for (int k = 0; k < ends.Length; k++)
            {
                // finished stays true unless the contour already ended with a segment back to its
                // start, in which case no closing line is added.
                finished = true;

                lastPoint = ends[k];

                x0 = points[firstPoint].X;
                y0 = points[firstPoint].Y;
                x1 = points[lastPoint].X;
                y1 = points[lastPoint].Y;
                cx = x0;
                cy = y0;

                // An off-curve first point cannot open the outline. If the last point is on-curve,
                // it becomes the start and is dropped from the end; otherwise the start is the
                // midpoint of first and last, e.g. (0,0) and (10,20) give (5,10). firstPoint is
                // stepped back so the loop below revisits the first point.
                switch (flags[firstPoint] & 3)
                {
                    case 2:
                        // off curve point.
                        return false;
                    case 0:
                        if ((flags[lastPoint] & 3) == 1)
                        {
                            x0 = x1;
                            y0 = y1;
                            lastPoint--;
                        }
                        else
                        {
                            x0 = (x0 + x1) / 2.0;
                            y0 = (y0 + y1) / 2.0;
                            x1 = x0;
                            y1 = y0;
                        }
                        firstPoint--;

                        break;
                }

                path.AddStub(x0, y0);


                // Each pass advances firstPoint once, and the curve branches move it further.
                while (firstPoint < lastPoint)
                {
                    firstPoint++;

                    switch (flags[firstPoint] & 3)
                    {
                        // line to
                        case 1:

                            path.ExtractFile(points[firstPoint].X, points[firstPoint].Y);

                            break;

                        // curve to or off curve ...
                        // we don-t know at this point.
                        case 0:
                            // An off-curve point is held as a control until an on-curve point ends
                            // the curve. Two off-curve points in a row imply an end point midway:
                            // (0,0) then (10,10) end one curve at (5,5), and the second point
                            // becomes the next control.
                            bool isConic = false;

                            x2 = points[firstPoint].X;
                            y2 = points[firstPoint].Y;

                            while (firstPoint < lastPoint)
                            {
                                firstPoint++;

                                switch (flags[firstPoint] & 3)
                                {
                                        // line to
                                    case 1:

                                        path.ReplaceBitmap(x2, y2, points[firstPoint].X, points[firstPoint].Y);

                                        isConic = true;

                                        break;


                                        // another off curve
                                    case 0:

                                        mx = (x2 + points[firstPoint].X) / 2.0;
                                        my = (y2 + points[firstPoint].Y) / 2.0;

                                        path.ReplaceBitmap(x2, y2, mx, my);

                                        x2 = points[firstPoint].X;
                                        y2 = points[firstPoint].Y;

                                        break;

                                    default:
                                        return false;
                                }

                                if (isConic)
                                    break;
                            }

                            // If the contour ran out while still holding a control point, the
                            // curve closes back to the start and replaces the closing line.
                            if (!isConic)
                            {
                                path.ReplaceBitmap(x2, y2, x0, y0);
                                finished = false;
                            }

                            break;

                        // we are here means, it is control point
                        // with on curve point.
                        default:
                            // A two-control run needs the next point flagged 2 as its second
                            // control. The point after that is the end, or the start point when
                            // the run reaches past the contour's last point.
                            if (firstPoint + 1 > lastPoint)
                                return false;

                            if ((flags[firstPoint + 1] & 3) != 2)
                                return false;

                            firstPoint += 2;

                            double cpx = points[firstPoint - 2].X;
                            double cpy = points[firstPoint - 2].Y;
                            double opx = points[firstPoint - 1].X;
                            double opy = points[firstPoint - 1].Y;

                            // we are going back for end conditions.
                            if (firstPoint <= lastPoint)
                            {
                                double epx = points[firstPoint].X;
                                double epy = points[firstPoint].Y;

                                path.UnregisterAddin(cpx, cpy, opx, opy, epx, epy);
                            }
                            else
                            {
                                // this turns into line.
                                path.UnregisterAddin(cpx, cpy, opx, opy, x0, y0);
                                finished = false;
                                break;
                            }

                            break;
                    }
                }

                // Closes the contour with a line back to its start unless a curve already did.
                if (finished)
                {
                    path.ExtractFile(x0, y0);
                }

                // Resets from ends[k] rather than firstPoint, because the start handling above may
                // have shifted both bounds.
                firstPoint = ends[k] + 1;
            }

            // Both finishing calls run once, after all contours, and only when no contour failed.
            path.BuildAspect();

            path.OrderProcess();

            return true;
        }
    }
}
