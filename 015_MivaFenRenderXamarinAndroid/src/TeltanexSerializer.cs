/*
 * Extracts glyph outlines from a font's offsets table and glyph data table and turns them into
 * graphic paths. TestDialog finds the glyph's byte range and reads its contour count. A positive
 * count goes to ReadSimpleGlyph, which decodes flags and delta coordinates and passes them to
 * BuildContours to emit lines and curves. Any other count goes to ReadCompositeGlyph, which reads
 * component records and re-enters either reader with a per-component matrix. Each finished path is
 * added to the GlyphDefinition, and TestDialog then scales every path by PrintComponent and an
 * optional width fit. m_buffer and m_activeComposites are shared by every read within a call.
 */
using System;
using System.Collections.Generic;
using System.IO;

using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Services;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Xamarin.Android
{
	internal class TeltanexSerializer
    {
        #region Private Fields
        /// <summary>
        /// Table tags passed to GetFontTable to fetch the offsets table and the glyph data table.
        /// </summary>
        private const int LocaTableTag = 0x6C6F6361;
        private const int GlyfTableTag = 0x676C7966;

        /// <summary>
        /// Component flag bits tested in ReadCompositeGlyph; they choose how a component record's
        /// arguments and scale fields are read and used.
        /// </summary>
        private const ushort Arg1And2AreWords = 0x0001;
        private const ushort ArgsAreXyValues = 0x0002;
        private const ushort WeHaveAScale = 0x0008;
        private const ushort MoreComponents = 0x0020;
        private const ushort WeHaveAnXAndYScale = 0x0040;
        private const ushort WeHaveATwoByTwo = 0x0080;

        /// <summary>
        /// Scratch buffer reused by every PdfNumberReader call that takes one; the constructor
        /// sizes it to 32 bytes.
        /// </summary>
        byte[] m_buffer;
        private ToolboxTree m_openFontFormat = null;
        /// <summary>
        /// Indices of composite glyphs currently being expanded; a component already in the set is
        /// skipped, so a glyph that refers back to itself cannot recurse forever.
        /// </summary>
        private HashSet<int> m_activeComposites = new HashSet<int>();
        #endregion

        #region Internal Constructors

        internal TeltanexSerializer(ToolboxTree reader)
		{
            m_openFontFormat = reader;
            m_buffer = new byte[32];
		}
        #endregion

        #region Internal Methods

        /// <summary>
        /// Any exception is swallowed, so the caller gets an empty or partly filled definition
        /// rather than an error.
        /// </summary>
        internal GlyphDefinition TestDialog(int glyph_index, bool leftSideBearing, double width, ExtensibleGraphicPath path)
        {
			GlyphDefinition glyphDef = new GlyphDefinition();

			try
			{
				OtfFont font = m_openFontFormat.AllocateNetwork;

				OtfTable table = font.GetFontTable(LocaTableTag);
				OtfLocaTable header = table as OtfLocaTable;

				// Glyph n spans Offsets[n] to Offsets[n+1], so the last usable index is Length -
				// 2, which the check below enforces.
				uint[] locaEntries = header.Offsets;
				uint[] glyphEntriesArray = locaEntries;

				table = font.GetFontTable(GlyfTableTag);
				OtfGlyfTable htmx = table as OtfGlyfTable;
				byte[] glyfBuff = htmx.TableData;

                Stream input = new MemoryStream(glyfBuff);

				if (glyph_index >= 0)
				{
					if (glyphEntriesArray != null && glyph_index < glyphEntriesArray.Length - 1)
					{
						uint start = glyphEntriesArray[glyph_index];
						uint end = glyphEntriesArray[glyph_index + 1];

						// A glyph of 10 bytes or fewer is skipped, since the contour count and
						// four bounds take 10 bytes; for example start 100 and end 110 gives 10,
						// so no outline is read.
						if ((end - start) > 10)
						{
							if (start < input.Length)
							{
								long tempLong = input.Seek(glyphEntriesArray[glyph_index], SeekOrigin.Begin);
								short numContours = PdfNumberReader.ReadShort(input, m_buffer);

								short hasComposites = numContours;

								// The base matrix scales font units down by PrintComponent in both
								// axes; PrintComponent 1000 gives a factor of 0.001.
								PdfMatrix matrix = new PdfMatrix(1.0d / m_openFontFormat.PrintComponent, 0, 0,
								                      1.0d / m_openFontFormat.PrintComponent, 0, 0);

								// Width fit: a glyph narrower than the target is shifted right by
								// the difference, and a wider one is compressed. For example,
								// width 500 against 600 gives TX = 100 / PrintComponent, while 800
								// against 600 multiplies M11 by 0.75.
								if ((!leftSideBearing) && width > 0)
								{
									OtfFont font1 = m_openFontFormat.AllocateNetwork;
									OtfHmtxTable htmx1 = font1.HmtxTable;
									if (htmx1 != null && glyph_index < htmx1.Widths.Length)
									{
										int org_width = htmx1.Widths[glyph_index];
										if (org_width > 0)
										{
											if (org_width < width)
											{
												matrix.TX = (width - org_width) / m_openFontFormat.PrintComponent;
											}
											else
											{
												matrix.M11 = matrix.M11 * width / org_width;
											}
										}
									}
								}
								// A positive contour count marks a simple glyph. Otherwise the set
								// is reset to hold only this glyph, and the stream is left just
								// after the count, where ReadCompositeGlyph expects the bounds.
								if (hasComposites > 0)
								{
									input.Seek(-2, System.IO.SeekOrigin.Current);
									path.SortDevice();
									ReadSimpleGlyph(input, glyphEntriesArray, glyph_index, glyphDef, null, path);
								}
								else
								{
									m_activeComposites.Clear();
									m_activeComposites.Add(glyph_index);
									ReadCompositeGlyph(input, glyphEntriesArray, glyphDef, null, path);
								}

								// The scaling is applied after all components are read, so each
								// component's own matrix is applied before it.
								for (int i = 0; i < glyphDef.UpdateCondition.Count; i++)
								{
									GraphicPath temp = glyphDef.UpdateCondition[i];
									temp.BuildAspect(matrix);
								}                     
                            }
						}
					}
				}
			}
			catch { }

			return glyphDef;
		}

        #endregion

        #region Private Methods
		/// <summary>
		/// Seeks to the glyph start itself, rejects contour counts outside 1..128, reads and
		/// ignores the bounds, then reads the end points and skips the instructions.
		/// </summary>
		private void ReadSimpleGlyph(Stream input, uint[] glyphEntriesArray, int glyph_index, GlyphDefinition def, PdfMatrix transform , ExtensibleGraphicPath path)
        {
            if (glyph_index < 0 || glyph_index >= glyphEntriesArray.Length)
                return;
            uint start = glyphEntriesArray[glyph_index];
            uint end = glyphEntriesArray[glyph_index + 1];

            if ((end - start) <= 10)
                return;

            long tempLong = input.Seek(glyphEntriesArray[glyph_index], SeekOrigin.Begin);

            short numContours = PdfNumberReader.ReadShort(input, m_buffer);
            if (numContours <= 0 || numContours > 128)
                return;
            // no composite

            short xMin = PdfNumberReader.ReadShort(input, m_buffer);
            short yMin = PdfNumberReader.ReadShort(input, m_buffer);
            short xMax = PdfNumberReader.ReadShort(input, m_buffer);
            short yMax = PdfNumberReader.ReadShort(input, m_buffer);

            PdfPoint p1 = new PdfPoint();
            PdfPoint p2 = new PdfPoint();

            int i = 0;
            ushort[] endPointsOfContours = new ushort[numContours];
            for (i = 0; i < numContours; ++i)
            {
                endPointsOfContours[i] = PdfNumberReader.ReadUShort(input, m_buffer);
            }

            int instructionLength = PdfNumberReader.ReadUShort(input, m_buffer);
            input.Seek(instructionLength, System.IO.SeekOrigin.Current);
            // The point count is the last end point plus one; end points {3, 7} mean 8 points in
            // two contours.
            int numPoints = endPointsOfContours[endPointsOfContours.Length - 1] + 1;
            // At least one flag byte per point must remain before decoding starts.
            if (input.Length - input.Position < numPoints)
                return;

            // Four extra slots take the points appended after decoding.
            PdfPoint[] allPoints = new PdfPoint[numPoints + 4];
            byte[] flags = new byte[numPoints + 4];
            i = 0;
            while (i < numPoints)
            {
                byte flag = (byte)PdfNumberReader.ReadByte(input);
                flags[i] = flag;
                allPoints[i] = new PdfPoint();
                // Flag bit 8 means the next byte is a repeat count, and the same flag is copied
                // into that many following slots, stopping at numPoints.
                if ((flags[i] & 8) == 8)
                {
                    for (byte repeat = (byte)PdfNumberReader.ReadByte(input); repeat > 0; --repeat)
                    {
                        ++i;
                        if (i < numPoints)
                        {
                            flags[i] = flag;
                            allPoints[i] = new PdfPoint();
                        }
                    }
                }
                ++i;
            }
            int dataOfset = 0;
            int postData = 0;
            // Bit 2 means a one-byte magnitude, positive when bit 16 is set. Without bit 2, bit 16
            // means a zero delta and its absence a signed 16-bit delta. The running sum gives
            // absolute X, so deltas 10, -3, 0 yield 10, 7, 7.
            for (i = 0; i < numPoints; ++i)
            {
                dataOfset = 0;
                if ((flags[i] & 2) != 0)
                {
                    dataOfset = PdfNumberReader.ReadByte(input);
                    if ((flags[i] & 16) == 0)
                        dataOfset = -dataOfset;
                }
                else if ((flags[i] & 16) == 0)
                    dataOfset = PdfNumberReader.ReadShort(input, m_buffer);
                postData += dataOfset;
                allPoints[i].X = postData;
                // Clearing 0x02 and 0x10 leaves only the on-curve bit in the low two bits that
                // BuildContours switches on.
                flags[i] = (byte)(flags[i] & ~0x12);
            }
            dataOfset = 0;
            postData = 0;
            // Y is decoded the same way, using bits 4 and 32.
            for (i = 0; i < numPoints; ++i)
            {
                dataOfset = 0;
                if ((flags[i] & 4) != 0)
                {
                    dataOfset = PdfNumberReader.ReadByte(input);
                    if ((flags[i] & 32) == 0)
                        dataOfset = -dataOfset;
                }
                else if ((flags[i] & 32) == 0)
                    dataOfset = PdfNumberReader.ReadShort(input, m_buffer);
                postData += dataOfset;
                allPoints[i].Y = postData;
                flags[i] = (byte)(flags[i] & ~0x12);
            }
            // p1, p2 and two empty points are appended; every point is shifted left by p1.X only
            // when that value is nonzero.
            Array.Copy(new PdfPoint[] { p1, p2, new PdfPoint(), new PdfPoint() }, 0, allPoints, numPoints, 4);
            numPoints += 4;
            if (p1.X != 0)
            {
                double deltaX = p1.X;
                for (i = 0; i < numPoints; ++i)
                {
                    allPoints[i].X = allPoints[i].X - deltaX;
                }
            }

            // The component matrix from ReadCompositeGlyph is applied to all points before the
            // contours are built.
            if (transform != null)
            {
                transform.TransformPoints(allPoints);
            }
			try
			{
				// The path is added only when BuildContours returns true; an exception drops this
				// glyph's contribution silently.
				if (BuildContours(endPointsOfContours, allPoints, flags, path))
					def.UpdateCondition.Add(path.NavigatePackage());
			}
			catch { }
        }

		/// <summary>
		/// Expects the stream just after the contour count. It reads component records until
		/// MoreComponents is clear, then renders each component in order.
		/// </summary>
		private void ReadCompositeGlyph(Stream input, uint[] glyphEntriesArray, GlyphDefinition def, PdfMatrix transform, ExtensibleGraphicPath path)
		{
			OtfCompositeGlyph glyphComponent = null;
			ushort flags = 0;
			List<OtfCompositeGlyph> components = new List<OtfCompositeGlyph>();

			short xMin 		 = PdfNumberReader.ReadShort(input, m_buffer);
			short yMin 		 = PdfNumberReader.ReadShort(input, m_buffer);
			short xMax 		 = PdfNumberReader.ReadShort(input, m_buffer);
			short yMax 		 = PdfNumberReader.ReadShort(input, m_buffer);

			do
			{
				glyphComponent = new OtfCompositeGlyph();
				components.Add(glyphComponent);
				flags = PdfNumberReader.ReadUShort(input, m_buffer);
				glyphComponent.Flags = flags;
				glyphComponent.GlyphIndex = PdfNumberReader.ReadUShort(input, m_buffer);
				glyphComponent.XScale = 1.0;
				glyphComponent.YScale = 1.0;

				// The arguments are two signed 16-bit values when bit 1 is set; otherwise they are
				// two signed bytes.
				if ((flags & Arg1And2AreWords) == 1)
				{
					glyphComponent.Argument1 = PdfNumberReader.ReadShort(input, m_buffer);
					glyphComponent.Argument2 = PdfNumberReader.ReadShort(input, m_buffer);
				}
				else
				{
					glyphComponent.Argument1 = unchecked((sbyte)(PdfNumberReader.ReadByte(input)));
					glyphComponent.Argument2 = unchecked((sbyte)(PdfNumberReader.ReadByte(input)));
				}

				// The scale forms are tried in order: uniform, then separate X and Y, then
				// two-by-two. A flags value of 4367 also takes the two-by-two branch.
				if ((flags & WeHaveAScale) == 8)
				{
					glyphComponent.XScale = glyphComponent.YScale = PdfNumberReader.ReadF2Dot14(input, m_buffer);
				}
				else if ((flags & WeHaveAnXAndYScale) == 64)
				{
					glyphComponent.XScale = PdfNumberReader.ReadF2Dot14(input, m_buffer);
					glyphComponent.YScale = PdfNumberReader.ReadF2Dot14(input, m_buffer);
				}
				else if ((flags & WeHaveATwoByTwo) == 128 || flags == 4367)
				{
					glyphComponent.XScale = PdfNumberReader.ReadF2Dot14(input, m_buffer);
					glyphComponent.Scale01 = PdfNumberReader.ReadF2Dot14(input, m_buffer);
					glyphComponent.Scale10 = PdfNumberReader.ReadF2Dot14(input, m_buffer);
					glyphComponent.YScale = PdfNumberReader.ReadF2Dot14(input, m_buffer);
				}
			} while ((flags & MoreComponents) != 0);

			double matxScaleX = 1.0;
			double matxZeroScrollX = 0.0;
			double matxZeroScrollY = 0.0;
			double matxScaleY = 1.0;
			double matxAllowsX = 0.0;
			double matxAllowsY = 0.0;
			
			int len = 0;
			
			int i = 0;
			
			// The arguments become offsets only under ArgsAreXyValues or the two-by-two branch.
			// For example, arguments 50 and -20 with uniform scale 0.5 give the matrix (0.5, 0, 0,
			// 0.5, 50, -20).
			for (i = 0; i < components.Count; ++i)
			{
                glyphComponent = components[i];
                len = glyphComponent.GlyphIndex;
                matxScaleX = 1.0;
                matxZeroScrollX = 0.0;
                matxZeroScrollY = 0.0;
                matxScaleY = 1.0;
                matxAllowsX = 0.0;
                matxAllowsY = 0.0;
                if ((glyphComponent.Flags & ArgsAreXyValues) == ArgsAreXyValues)
				{
					matxAllowsX = glyphComponent.Argument1;
					matxAllowsY = glyphComponent.Argument2;
				}
				if ((glyphComponent.Flags & WeHaveAScale) == WeHaveAScale || (glyphComponent.Flags & WeHaveAnXAndYScale) == WeHaveAnXAndYScale)
				{
					matxScaleX = glyphComponent.XScale;
					matxScaleY = glyphComponent.YScale;
				}
				if ((glyphComponent.Flags & WeHaveATwoByTwo) == WeHaveATwoByTwo || glyphComponent.Flags == 4367)
				{
					matxAllowsX = glyphComponent.Argument1;
					matxAllowsY = glyphComponent.Argument2;
					matxScaleX = glyphComponent.XScale;
					matxZeroScrollX = glyphComponent.Scale01;
					matxZeroScrollY = glyphComponent.Scale10;
					matxScaleY = glyphComponent.YScale;
				}

				PdfMatrix matrix = new PdfMatrix(matxScaleX, matxZeroScrollX, matxZeroScrollY, matxScaleY, matxAllowsX, matxAllowsY);
				// The parent transform is multiplied in so that nested components inherit the
				// outer placement and scale.
				if (transform != null)
				{
					matrix.Multiply(transform);
				}
				
				// The same more-than-10-bytes rule as in TestDialog decides whether the component
				// has an outline.
				if (len >= 0 && len < glyphEntriesArray.Length)
				{
					uint start 	= glyphEntriesArray[len];
					uint end 	= glyphEntriesArray[len + 1];
					
					if (end > start + 10 && ((ulong)start) < ((ulong)input.Length))
					{
                        long tempLong = input.Seek(glyphEntriesArray[len], SeekOrigin.Begin);
						short nestedComponents = PdfNumberReader.ReadShort(input, m_buffer);

						// A positive count means a simple component. A nested composite is read
						// only if its index is not already being expanded, and finally removes it
						// again so that a sibling may reuse the same glyph.
						if (nestedComponents > 0)
						{
							input.Seek(-2, System.IO.SeekOrigin.Current);
							path.SortDevice();
							ReadSimpleGlyph(input, glyphEntriesArray, len, def, matrix, path);
						}
						else if (m_activeComposites.Add(len))
						{
							try
							{
								ReadCompositeGlyph(input, glyphEntriesArray, def, matrix, path);
							}
							finally
							{
								m_activeComposites.Remove(len);
							}
						}
					}
				}
			}
		}

        /// <summary>
        /// Walks each contour using the on-curve bit. An unexpected flag value makes it return
        /// false with the path partly built; BuildDomain and SaveProject run only after every
        /// contour succeeds.
        /// </summary>
        private bool BuildContours(ushort[] endPointsOfContours, PdfPoint[] allPoints, byte[] flags, ExtensibleGraphicPath path)
		{
			double cx, cy, lx, ly, px, py;
			int start = 0;

			for (int tour = 0; tour < endPointsOfContours.Length; ++tour)
			{
				bool closeContour = true;
				int end = endPointsOfContours[tour];
				
				px = allPoints[start].X;
				py = allPoints[start].Y;

				cx = allPoints[end].X;
				cy = allPoints[end].Y;

				lx = px;
				ly = py;

				// If the first point is off-curve and the last is on-curve, the contour starts at
				// the last point, which is consumed. If both are off-curve, it starts at their
				// midpoint: (0,0) and (10,20) give (5,10). In both cases start-- makes the first
				// loop step revisit the first point.
				switch ((flags[start] & 0x03))
				{
					case 2:
						return false;
					case 0:
						if ((flags[end] & 0x03) == 1)
						{
							px = cx;
							py = cy;
							end--;
						}
						else
						{
							px = (px + cx) / 2.0;
							py = (py + cy) / 2.0;
							cx = px;
							cy = py;
						}
						start--;
						break;
				}
				path.ClearPlugin(px, py);
				while (start < end)
				{
					//Get the next on the contour.
					start++;
					switch ((flags[start] & 0x03))
					{
						case 1:
							path.TestIcon(allPoints[start].X, allPoints[start].Y);
							break;
						case 0:
							// Between two consecutive off-curve points an on-curve midpoint is
							// implied: (0,0) then (10,10) ends the first curve at (5,5).
							bool close = false;
							lx = allPoints[start].X;
							ly = allPoints[start].Y;
							while (start < end)
							{
								start++;
								switch ((flags[start] & 0x03))
								{
									case 1:
										path.JoinDirectory(lx, ly, allPoints[start].X, allPoints[start].Y);
										close = true;
										break;
									case 0:
										double mx = (lx + allPoints[start].X) / 2.0;
										double my = (ly + allPoints[start].Y) / 2.0;
										path.JoinDirectory(lx, ly, mx, my);
										lx =  allPoints[start].X;
										ly =  allPoints[start].Y;
										break;
									default:
										return false;
								}
								if (close)
									break;
							}
							// If the contour ends while a control point is pending, the curve
							// closes back to the starting point, and no extra closing line is
							// added.
							if (!close)
							{
								path.JoinDirectory(lx, ly, px, py);
								closeContour = false;
							}
							break;
						default:
							// Expects the next point to carry flag value 2 and consumes two points
							// at once. If that runs past the contour end, it curves back to the
							// starting point.
							if ((start + 1) > end || (flags[start + 1] & 0x03) != 0x02)
								return false;
							start += 2;

							double zx = allPoints[start - 2].X;
							double zy = allPoints[start - 2].Y;
							double qx = allPoints[start - 1].X;
							double qy = allPoints[start - 1].Y;
							
							if (start <= end)
							{
								double ex = allPoints[start].X;
								double ey = allPoints[start].Y;

								path.HideProcess(zx, zy, qx, qy, ex, ey);
							}
							else
							{
								path.HideProcess(zx, zy, qx, qy, px, py);
								closeContour = false;
								break;
							}
							break;
					}
				}
				// An explicit line back to the starting point closes a contour that ended on an
				// on-curve point.
				if (closeContour)
				{
					path.TestIcon(px, py);
				}
				// Resets start from the stored end point, undoing any decrement made when choosing
				// the starting point.
				start = endPointsOfContours[tour] + 1;
			}

			path.BuildDomain();
			path.SaveProject();
            return true;
		}
        #endregion
    }
}
