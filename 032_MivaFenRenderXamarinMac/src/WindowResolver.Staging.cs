/*
 * Builds path templates from TrueType glyph outlines read from a font stream and attaches them to
 * a glyph definition. UpdateDomain decodes a simple glyph at a loca offset (contour end points,
 * run-length flags and delta-coded coordinates), transforms its points and passes them to
 * UpdateSymbol, which walks each contour and makes one path call per segment on an
 * ExtensibleGraphicPath. ProcessControl decodes a composite glyph's component records and builds a
 * matrix for each component, combined with the parent matrix. It then sends each component to
 * UpdateDomain, or back to itself for nested composites. Every numeric read shares one scratch
 * buffer, and activeComposites holds the composite indices being expanded on the current call
 * chain.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Services;
namespace MivaFen.Render.Xamarin.Mac
{
	internal class WindowResolver 
	{
		#region Fields
		/// <summary>
		/// Scratch buffer of 32 bytes passed to every PdfNumberReader read, so all calls on one
		/// instance share it.
		/// </summary>
		private byte[] nodePosition;
		private ActionDesigner childLog;
		/// <summary>
		/// Glyph indices of composites currently being expanded by ProcessControl; an index is
		/// added before recursing and removed afterwards, which stops a composite that refers back
		/// to itself from recursing forever.
		/// </summary>
		private HashSet<int> activeComposites = new HashSet<int>();
		#endregion

		#region Constructors
		internal WindowResolver(ActionDesigner nodePosition) 
		{
			childLog = nodePosition;

			this.nodePosition = new byte[32];
		}
		#endregion

		#region Methods
		/// <summary>
		/// Parses the simple glyph at loca entry childMessage; childLog holds offsets where entry
		/// n+1 marks the end of glyph n. It returns silently on any out-of-range input, and adds a
		/// template to versionDisposed only when the outline builds.
		/// </summary>
		private void UpdateDomain(Stream nodePosition, uint[] childLog, int childMessage, GlyphDefinition versionDisposed, PdfMatrix urlCount, ExtensibleGraphicPath currentSyncObject)
        {
            // The index must leave room for the following entry, since the glyph length is taken
            // from the next offset.
            if (childMessage < 0 || childMessage >= childLog.Length - 1)
            {
                return;
            }

            uint glyphOffset = childLog[childMessage];

            // A glyph of 10 bytes or less holds at most the contour count and bounding box, so
            // there is no outline to draw.
            if (childLog[childMessage + 1] - glyphOffset <= 10)
            {
                return;
            }

            long startOffset = nodePosition.Seek((long)childLog[childMessage], SeekOrigin.Begin);
            short numberOfContours = PdfNumberReader.ReadShort(nodePosition, this.nodePosition);
            // Only 1 to 128 contours are accepted here; zero or negative counts are composites or
            // empty glyphs and are not parsed by this method.
            if (numberOfContours > 128 || numberOfContours <= 0)
            {
                return;
            }

            // The bounding box is read only to advance the stream past it.
            short xMin = PdfNumberReader.ReadShort(nodePosition, this.nodePosition);
            short yMin = PdfNumberReader.ReadShort(nodePosition, this.nodePosition);
            short xMax = PdfNumberReader.ReadShort(nodePosition, this.nodePosition);
            short yMax = PdfNumberReader.ReadShort(nodePosition, this.nodePosition);

            PdfPoint[] pdfPoints2 = new PdfPoint[4]
            {
                new PdfPoint(),
                new PdfPoint(),
                new PdfPoint(),
                new PdfPoint()
            };
            int i = 0;
            int num = 0;
            // End point index of each contour, later used by UpdateSymbol to split the points into
            // contours.
            ushort[] array = new ushort[(int)numberOfContours];
            for (i = 0; i < numberOfContours; i++)
            {
                array[i] = PdfNumberReader.ReadUShort(nodePosition, this.nodePosition);
            }

            // Length of the instruction bytes, skipped with a relative seek on the next line.
            int num2 = PdfNumberReader.ReadUShort(nodePosition, this.nodePosition);

            // offset instructions
            long offset = nodePosition.Seek((long)num2, SeekOrigin.Current);
            // The point count is the last contour's end index plus one; for example end points {3,
            // 9} give 10 points.
            num = array[array.Length - 1] + 1;
            // The remaining stream must hold at least one flag byte per point before the flags are
            // read.
            if (nodePosition.Length - nodePosition.Position < num)
            {
                return;
            }

            // Four extra slots are kept after the real points for the points appended after the
            // coordinates are decoded.
            PdfPoint[] points = new PdfPoint[num + 4];
            byte[] array3 = new byte[num + 4];
            for (i = 0; i < num; i++)
            {
                byte b = (byte)PdfNumberReader.ReadByte(nodePosition);
                array3[i] = b;
                points[i] = new PdfPoint();
                // Flag bit 8 means the next byte is a repeat count. With flag 0x09 and count 3,
                // four points share the flag, and i stops on the last copy so the outer loop's
                // increment moves past it. Copies beyond the point count are dropped.
                if ((array3[i] & 8) == 8)
                {
                    for (byte b2 = (byte)PdfNumberReader.ReadByte(nodePosition); b2 > 0; b2--)
                    {
                        i++;
                        if (i < num)
                        {
                            array3[i] = b;
                            points[i] = new PdfPoint();
                        }
                    }
                }
            }

            int num3 = 0;
            int num4 = 0;
            // X coordinates are deltas. Bit 2 means a one-byte value, positive only when bit 0x10
            // is set. Without bit 2, bit 0x10 means the delta is zero, otherwise a signed 16-bit
            // delta follows. For example byte 5 without 0x10 gives -5 added to the running X.
            for (i = 0; i < num; i++)
            {
                num3 = 0;
                if ((array3[i] & 2) != 0)
                {
                    num3 = PdfNumberReader.ReadByte(nodePosition);
                    if ((array3[i] & 0x10) == 0)
                    {
                        num3 = -num3;
                    }
                }
                else if ((array3[i] & 0x10) == 0)
                {
                    num3 = PdfNumberReader.ReadShort(nodePosition, this.nodePosition);
                }

                num4 += num3;
                points[i].X = num4;
                // Masking with -19 clears bits 2 and 0x10, so later tests of flag & 3 see only the
                // low bit from the file.
                array3[i] = (byte)(array3[i] & -19);
            }

            num3 = 0;
            num4 = 0;
            // Y coordinates follow all X values and decode the same way, using bit 4 for a
            // one-byte value and bit 0x20 for sign or repeat.
            for (i = 0; i < num; i++)
            {
                num3 = 0;
                if ((array3[i] & 4) != 0)
                {
                    num3 = PdfNumberReader.ReadByte(nodePosition);
                    if ((array3[i] & 0x20) == 0)
                    {
                        num3 = -num3;
                    }
                }
                else if ((array3[i] & 0x20) == 0)
                {
                    num3 = PdfNumberReader.ReadShort(nodePosition, this.nodePosition);
                }

                num4 += num3;
                points[i].Y = num4;
                array3[i] = (byte)(array3[i] & -19);
            }

            // The four extra points go after the real ones; UpdateSymbol never reaches them
            // because contours end at the last end point index.
            Array.Copy(pdfPoints2, 0, points, num, 4);
            num += 4;

            // When the first appended point has a nonzero X, every point is shifted left by that
            // X.
            if (pdfPoints2[0].X != 0.0)
            {
                double num5 = pdfPoints2[0].X;
                for (i = 0; i < num; i++)
                {
                    points[i].X = points[i].X - num5;
                }
            }

            // The matrix is applied to the points before building the outline, so component
            // offsets and scales from ProcessControl end up in the coordinates.
            if (urlCount != null)
            {
                urlCount.TransformPoints(points);
            }

            // Any exception while building the outline is swallowed, so this glyph adds nothing
            // and the caller keeps going.
            try
            {
                bool flag = UpdateSymbol(array, points, array3, currentSyncObject);

                if (flag)
                {
                    // A template is added only when UpdateSymbol returns true, that is, when every
                    // contour was walked without reaching a rejected flag value.
                    versionDisposed.ListControl.Add(currentSyncObject.BuildTemplate());
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Decodes a composite glyph. The stream must sit just after the glyph's contour count,
        /// because the bounding box is read first. Each component is then drawn through
        /// versionDisposed combined with its own matrix into the same path urlCount.
        /// </summary>
        private void ProcessControl(Stream nodePosition, uint[] childLog, GlyphDefinition childMessage, PdfMatrix versionDisposed, ExtensibleGraphicPath urlCount)
        {
            OtfCompositeGlyph otfCompositeGlyph = null;
            ushort num = 0;
            List<OtfCompositeGlyph> list = new List<OtfCompositeGlyph>();
            // get the bounding box
            short xMin = PdfNumberReader.ReadShort(nodePosition, this.nodePosition);
            short yMin = PdfNumberReader.ReadShort(nodePosition, this.nodePosition);
            short xMax = PdfNumberReader.ReadShort(nodePosition, this.nodePosition);
            short yMax = PdfNumberReader.ReadShort(nodePosition, this.nodePosition);

            do
            {
                otfCompositeGlyph = new OtfCompositeGlyph();
                list.Add(otfCompositeGlyph);
                // Component flags: bit 1 selects two 16-bit arguments instead of two signed bytes.
                // Bit 8 gives one F2Dot14 scale, 0x40 gives separate X and Y scales, and 0x80
                // gives a full 2x2 matrix. Bit 0x20 means another component record follows.
                num = (otfCompositeGlyph.Flags = PdfNumberReader.ReadUShort(nodePosition, this.nodePosition));
                otfCompositeGlyph.GlyphIndex = PdfNumberReader.ReadUShort(nodePosition, this.nodePosition);
                otfCompositeGlyph.XScale = 1.0;
                otfCompositeGlyph.YScale = 1.0;
                if ((num & 1) == 1)
                {
                    otfCompositeGlyph.Argument1 = PdfNumberReader.ReadShort(nodePosition, this.nodePosition);
                    otfCompositeGlyph.Argument2 = PdfNumberReader.ReadShort(nodePosition, this.nodePosition);
                }
                else
                {
                    otfCompositeGlyph.Argument1 = (sbyte)PdfNumberReader.ReadByte(nodePosition);
                    otfCompositeGlyph.Argument2 = (sbyte)PdfNumberReader.ReadByte(nodePosition);
                }
                if ((num & 8) == 8)
                {
                    otfCompositeGlyph.XScale = PdfNumberReader.ReadF2Dot14(nodePosition, this.nodePosition);
                    otfCompositeGlyph.YScale = otfCompositeGlyph.XScale;
                }
                else if ((num & 0x40) == 64)
                {
                    otfCompositeGlyph.XScale = PdfNumberReader.ReadF2Dot14(nodePosition, this.nodePosition);
                    otfCompositeGlyph.YScale = PdfNumberReader.ReadF2Dot14(nodePosition, this.nodePosition);
                }
                else if ((num & 0x80) == 128 || num == 4367)
                {
                    otfCompositeGlyph.XScale = PdfNumberReader.ReadF2Dot14(nodePosition, this.nodePosition);
                    otfCompositeGlyph.Scale01 = PdfNumberReader.ReadF2Dot14(nodePosition, this.nodePosition);
                    otfCompositeGlyph.Scale10 = PdfNumberReader.ReadF2Dot14(nodePosition, this.nodePosition);
                    otfCompositeGlyph.YScale = PdfNumberReader.ReadF2Dot14(nodePosition, this.nodePosition);
                }
            }
            while ((num & 0x20) != 0);
            // transform points
            double num2 = 1.0;
            double xy = 0.0;
            double yx = 0.0;
            double num3 = 1.0;
            double num4 = 0.0;
            double num5 = 0.0;
            int num6;
            for (int i = 0; i < list.Count; i++)
            {
                OtfCompositeGlyph otfCompositeGlyph2 = list[i];
                otfCompositeGlyph = otfCompositeGlyph2;
                num6 = otfCompositeGlyph.GlyphIndex;
                // Every value is reset for each component, so one component's scale or offset does
                // not carry into the next.
                num2 = 1.0;
                xy = 0.0;
                yx = 0.0;
                num3 = 1.0;
                num4 = 0.0;
                num5 = 0.0;
                // Bit 2 makes the arguments an X/Y offset; without it the translation stays zero.
                if ((otfCompositeGlyph.Flags & 2) == 2)
                {
                    num4 = otfCompositeGlyph.Argument1;
                    num5 = otfCompositeGlyph.Argument2;
                }

                if ((otfCompositeGlyph.Flags & 8) == 8 || (otfCompositeGlyph.Flags & 0x40) == 64)
                {
                    num2 = otfCompositeGlyph.XScale;
                    num3 = otfCompositeGlyph.YScale;
                }

                // In the 2x2 case the arguments are used as the translation whether or not bit 2
                // is set. For example flags 0x8A with arguments 100 and -20 give offsets (100,
                // -20) alongside the four scale values.
                if ((otfCompositeGlyph.Flags & 0x80) == 128 || otfCompositeGlyph.Flags == 4367)
                {
                    num4 = otfCompositeGlyph.Argument1;
                    num5 = otfCompositeGlyph.Argument2;
                    num2 = otfCompositeGlyph.XScale;
                    xy = otfCompositeGlyph.Scale01;
                    yx = otfCompositeGlyph.Scale10;
                    num3 = otfCompositeGlyph.YScale;
                }

                // The six values go to the matrix in the order X scale, the two cross terms, Y
                // scale, X offset, Y offset; with only flag 0x0A, arguments 100 and -20 and scale
                // 0.5, that is (0.5, 0, 0, 0.5, 100, -20).
                PdfMatrix pdfMatrix = new PdfMatrix(num2, xy, yx, num3, num4, num5);
                if (versionDisposed != null)
                {
                    // Combining with the parent matrix means components nested several levels deep
                    // carry every outer transform.
                    pdfMatrix.Multiply(versionDisposed);
                }

                // The component's glyph is skipped unless its index has a next loca entry, its
                // length exceeds 10 bytes, and its start lies inside the stream.
                if (num6 >= 0 && num6 + 1 < childLog.Length)
                {
                    uint num7 = childLog[num6];
                    if (childLog[num6 + 1] > num7 + 10)
                    {
                        if (num7 < (ulong)nodePosition.Length)
                        {
                            long num8 = nodePosition.Seek((long)childLog[num6], SeekOrigin.Begin);
                            short num9 = PdfNumberReader.ReadShort(nodePosition, this.nodePosition);
                            // A positive contour count marks a simple glyph. The stream is moved
                            // back over the two bytes, and RegisterToolbar is called on the shared
                            // path before UpdateDomain parses the component.
                            if (num9 > 0)
                            {
                                nodePosition.Seek(-2L, SeekOrigin.Current);
                                urlCount.RegisterToolbar();
                                UpdateDomain(nodePosition, childLog, num6, childMessage, pdfMatrix, urlCount);
                            }
                            else
                            {
                                // A zero or negative count means another composite. Add returns
                                // false for an index already on the call chain, so a cycle like A
                                // to B to A stops at the second A.
                                if (activeComposites.Add(num6))
                                {
                                    try
                                    {
                                        ProcessControl(nodePosition, childLog, childMessage, pdfMatrix, urlCount);
                                    }
                                    finally
                                    {
                                        // Removing the index in finally lets the same composite
                                        // appear again under sibling components, even if the
                                        // nested call throws.
                                        activeComposites.Remove(num6);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Walks the points contour by contour, using nodePosition as end indices and the low two
        /// flag bits as the point type, where 1 is a point on the outline. It returns false on a
        /// type it cannot place and true after every contour is emitted.
        /// </summary>
        private bool UpdateSymbol(ushort[] nodePosition, PdfPoint[] childLog, byte[] childMessage, ExtensibleGraphicPath versionDisposed)
        {
            double versionIcon;
            double instanceId;
            double eventLogs;
            double version;
            double mimeTypeTrimmed;
            double policyUtils;
            int i = 0;
            int num;
            byte capabilities;
            bool flag;
            for (int j = 0; j < nodePosition.Length; j++)
            {
                flag = true;
                // i is the first index of the current contour and num its last; the starting point
                // and the last point are both saved before the walk.
                num = nodePosition[j];
                versionIcon = childLog[i].X;
                instanceId = childLog[i].Y;
                eventLogs = childLog[num].X;
                version = childLog[num].Y;
                mimeTypeTrimmed = versionIcon;
                policyUtils = instanceId;
                capabilities = (byte)(childMessage[i] & 3);
                // A contour whose first point has type 2 stops the whole outline with false.
                if (capabilities == 2)
                {
                    return false;
                }

                // When the first point is a control point, the contour starts at the last point if
                // that point has type 1, and num drops so that point is not visited twice.
                // Otherwise it starts midway between the first and last points. i is moved back
                // one so the loop revisits the first point.
                if (capabilities == 0)
                {
                    if ((childMessage[num] & 3) == 1)
                    {
                        versionIcon = eventLogs;
                        instanceId = version;
                        num--;
                    }
                    else
                    {
                        versionIcon = (versionIcon + eventLogs) / 2.0;
                        instanceId = (instanceId + version) / 2.0;
                        eventLogs = versionIcon;
                        version = instanceId;
                    }

                    i--;
                }

                // RemoveOutline receives each contour's starting point before any segment.
                versionDisposed.RemoveOutline(versionIcon, instanceId);
                while (i < num)
                {
                    i++;
                    capabilities = (byte)(childMessage[i] & 3);
                    if (capabilities == 1)
                    {
                        // A type 1 point is passed alone to CleanToolbox.
                        versionDisposed.CleanToolbox(childLog[i].X, childLog[i].Y);
                        continue;
                    }

                    bool flag2;
                    double num2;
                    double num3;
                    double num4;
                    double num5;
                    double num6;
                    double num7;
                    // Consecutive control points are joined through their midpoints. With controls
                    // C1, C2 and then on-curve P, FindPath gets (C1, midpoint of C1 and C2) and
                    // then (C2, P). If the contour ends first, the last control is joined back to
                    // the starting point and the closing call is skipped.
                    if (capabilities == 0)
                    {
                        flag2 = false;
                        mimeTypeTrimmed = childLog[i].X;
                        policyUtils = childLog[i].Y;
                        while (i < num)
                        {
                            i++;
                            capabilities = (byte)(childMessage[i] & 3);
                            num2 = childLog[i].X;
                            num3 = childLog[i].Y;
                            if (capabilities == 1)
                            {
                                versionDisposed.FindPath(mimeTypeTrimmed, policyUtils, num2, num3);
                                flag2 = true;
                                break;
                            }

                            if (capabilities != 0)
                            {
                                return false;
                            }

                            num4 = (mimeTypeTrimmed + num2) / 2.0;
                            num5 = (policyUtils + num3) / 2.0;
                            versionDisposed.FindPath(mimeTypeTrimmed, policyUtils, num4, num5);
                            mimeTypeTrimmed = num2;
                            policyUtils = num3;
                        }

                        if (flag2)
                        {
                            continue;
                        }

                        versionDisposed.FindPath(mimeTypeTrimmed, policyUtils, versionIcon, instanceId);
                        flag = false;
                        break;
                    }

                    // Any other type needs a type 2 point right after it; the pair and the next
                    // point go to ListIcon, with the starting point standing in when the pair ends
                    // the contour.
                    if (i + 1 > num || (childMessage[i + 1] & 3) != 2)
                    {
                        return false;
                    }

                    i += 2;
                    double num8 = childLog[i - 2].X;
                    double num9 = childLog[i - 2].Y;
                    double num10 = childLog[i - 1].X;
                    double num11 = childLog[i - 1].Y;
                    if (i <= num)
                    {
                        num6 = childLog[i].X;
                        num7 = childLog[i].Y;
                        versionDisposed.ListIcon(num8, num9, num10, num11, num6, num7);
                        continue;
                    }

                    versionDisposed.ListIcon(num8, num9, num10, num11, versionIcon, instanceId);
                    flag = false;
                    break;
                }

                // flag is still true unless the last segment already returned to the start, and
                // then CleanToolbox gets the starting point to close the contour.
                if (flag)
                {
                    versionDisposed.CleanToolbox(versionIcon, instanceId);
                }

                // The next contour begins right after this one's end index, whatever num was
                // changed to above.
                i = nodePosition[j] + 1;
            }

            // After all contours, DisconnectForm and RegisterActivator are called on the path in
            // that order before success is reported.
            versionDisposed.DisconnectForm();
            versionDisposed.RegisterActivator();
            return true;
        }
        #endregion
	}
}
