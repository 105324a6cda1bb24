/*
 * Turns one glyph of an outline font into graphic paths. It reads the glyph's record from the
 * font's glyph data table and uses an offsets array from another table to find where each glyph
 * starts and ends. EnablePartition checks the glyph's byte range, builds a scaling matrix, and
 * sends simple glyphs to DetachCondition and composite glyphs to BuildCommand. BuildCommand parses
 * component records and calls back into either reader with a combined matrix. DetachCondition
 * decodes flags and delta-coded coordinates, and ResolveProject walks each contour to send path
 * commands into the shared ExtensibleGraphicPath. The byte buffer and the compositeGlyphs set are
 * instance state reused by all the nested calls of one EnablePartition run.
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
	/// Represents OTF font render engine.
	/// </summary>
	internal class ConnectionList
	{
		/// <summary>
		/// Scratch space of 32 bytes handed to every PdfNumberReader call that reads multi-byte
		/// numbers.
		/// </summary>
		private byte[] buffer;
		/// <summary>
		/// Source of the font tables and of HideRegistry, which divides the coordinates in the
		/// matrix built by EnablePartition.
		/// </summary>
		private OutlineType font;
		/// <summary>
		/// Indices of composite glyphs currently being expanded; BuildCommand skips any component
		/// already in this set, so a composite that refers back to itself or an ancestor is not
		/// expanded again.
		/// </summary>
		private HashSet<int> compositeGlyphs = new HashSet<int>();

		/// <summary>
		/// Initializes a new instance of the <see cref="ConnectionList"/> class.
		/// </summary>
		/// <param name="otfFont">Otf font.</param>
		internal ConnectionList(OutlineType otfFont)
		{
			this.font = otfFont;
			this.buffer = new byte[32];
		}

		/// <summary>
		/// Builds the outline of the specified glyph.
		/// </summary>
		/// <returns>
		/// The glyph definition.
		/// </returns>
		/// <param name='glyphIndex'>
		/// Glyph index.
		/// </param>
		/// <param name='customWidth'>
		/// Custom width.
		/// </param>
		/// <param name='width'>
		/// Width.
		/// </param>
		/// <param name='path'>
		/// Path.
		/// </param>
		internal GlyphDefinition EnablePartition(int glyphIndex, bool customWidth, double width, ExtensibleGraphicPath path)
		{
			GlyphDefinition glyphDefinition = new GlyphDefinition();

			// Any exception is swallowed, so the caller gets whatever paths were added to
			// glyphDefinition before the failure, or an empty definition.
			try
			{
				OtfFont otfFont = this.font.ListActivity;
				OtfLocaTable locaTable = otfFont.GetFontTable(0x6C6F6361) as OtfLocaTable;

				// Entries i and i + 1 bound the bytes of glyph i inside the glyph data fetched
				// below.
				uint[] offsets = locaTable.Offsets;
				OtfGlyfTable glyfTable = this.font.ListActivity.GetFontTable(0x676C7966) as OtfGlyfTable;
				byte[] glyfData = glyfTable.TableData;

				MemoryStream stream = new MemoryStream(glyfData);

				if (glyphIndex >= 0)
				{
					if (offsets != null)
					{
						if (glyphIndex < offsets.Length - 1)
						{
							uint glyphStart = offsets[glyphIndex];
							uint glyphEnd = offsets[glyphIndex + 1];

							// A glyph of ten bytes or fewer is treated as empty and yields a
							// definition with no paths.
							if (glyphEnd - glyphStart > 10)
							{
								if (glyphStart < stream.Length)
								{
									stream.Seek((long)offsets[glyphIndex], System.IO.SeekOrigin.Begin);
									// A positive count sends the glyph to the simple reader; zero
									// or negative is handled as a composite.
									short contourCount = PdfNumberReader.ReadShort(stream, this.buffer);

									double m11 = 1 / (double)this.font.HideRegistry;
									double m12 = 0;
									double m21 = 0;
									double m22 = 1;
									// Both diagonal terms become 1 / HideRegistry; with
									// HideRegistry 1000, a coordinate of 500 maps to 0.5.
									PdfMatrix matrix = new PdfMatrix(m11, m12, m21, m22 / (double)this.font.HideRegistry, 0, 0);

									// With no custom width and a positive target width, the
									// glyph's width from the horizontal metrics table is fitted to
									// it: narrower glyphs are shifted right, wider ones squeezed.
									// With HideRegistry 1000 and width 600, a glyph width of 500
									// gives TX = 0.1, and 750 gives M11 = 0.001 * 600 / 750 =
									// 0.0008.
									if (customWidth == false && width > 0)
									{
										OtfFont widthFont = this.font.ListActivity;
										OtfHmtxTable hmtxTable = widthFont.HmtxTable;

										if (hmtxTable != null)
										{
											if (glyphIndex < hmtxTable.Widths.Length)
											{
												int glyphWidth = hmtxTable.Widths[glyphIndex];

												if (glyphWidth > 0)
												{
													if (glyphWidth < width)
													{
														matrix.TX = (width - glyphWidth) / this.font.HideRegistry;
													}
													else
													{
														matrix.M11 = (matrix.M11 * width) / glyphWidth;
													}
												}
											}
										}
									}

									if (contourCount > 0)
									{
										stream.Seek(-2, System.IO.SeekOrigin.Current);
										// PrintToolbar is called on the shared path before each
										// simple glyph is read into it.
										path.PrintToolbar();
										this.DetachCondition(stream, offsets, glyphIndex, glyphDefinition, null, path);
									}
									else
									{
										// The guard starts with only this glyph, so a component
										// pointing back to it is skipped; the stream is left just
										// past the contour count, where BuildCommand expects the
										// bounding box.
										this.compositeGlyphs.Clear();
										this.compositeGlyphs.Add(glyphIndex);

										try
										{
											this.BuildCommand(stream, offsets, glyphDefinition, null, path);
										}
										finally
										{
											this.compositeGlyphs.Clear();
										}
									}

									// The scale and width matrix is applied after all contours are
									// built, to every collected path, including those already
									// transformed by a component matrix.
									for (int i = 0; i < glyphDefinition.GenerateWindow.Count; i++)
									{
										GraphicPath graphicPath = glyphDefinition.GenerateWindow[i];
										graphicPath.AttachNetwork(matrix);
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

		/// <summary>
		/// Reads the outline of a simple glyph.
		/// </summary>
		/// <param name='stream'>
		/// Stream.
		/// </param>
		/// <param name='indexToLoca'>
		/// Index to loca.
		/// </param>
		/// <param name='glyphIndex'>
		/// Glyph index.
		/// </param>
		/// <param name='glyphDefinition'>
		/// Glyph definition.
		/// </param>
		/// <param name='matrix'>
		/// Matrix.
		/// </param>
		/// <param name='otfPath'>
		/// Otf path.
		/// </param>
		private void DetachCondition(Stream stream, uint[] indexToLoca, int glyphIndex, GlyphDefinition glyphDefinition, PdfMatrix matrix, ExtensibleGraphicPath otfPath)
		{
			// Returns without output on an index out of range, a record of ten bytes or fewer, or
			// a contour count outside 1 to 128.
			if (glyphIndex < 0 || glyphIndex >= indexToLoca.Length)
			{
				return;
			}

			uint glyphStart = indexToLoca[glyphIndex];
			uint glyphEnd = indexToLoca[glyphIndex + 1];

			if (glyphEnd - glyphStart <= 10)
			{
				return;
			}

			// Seek to the pertinent locations in the file
			stream.Seek(indexToLoca[glyphIndex], SeekOrigin.Begin);
			// Get the total number of contours
			short contourCount = PdfNumberReader.ReadShort(stream, this.buffer);

			if (contourCount <= 0 || contourCount > 128)
			{
				return;
			}

			// Skip the bounding box
			short xMin = PdfNumberReader.ReadShort(stream, this.buffer);
			short yMin = PdfNumberReader.ReadShort(stream, this.buffer);
			short xMax = PdfNumberReader.ReadShort(stream, this.buffer);
			short yMax = PdfNumberReader.ReadShort(stream, this.buffer);
			PdfPoint[] extraPoints = new PdfPoint[] { new PdfPoint(), new PdfPoint(), new PdfPoint(), new PdfPoint() };

			int i = 0;
			// Each entry is the index of a contour's last point, so the final entry plus one is
			// the point count; end points 3 and 9 give ten points in two contours.
			ushort[] endPoints = new ushort[contourCount];

			// Get the contour endpoints
			for (i = 0; i < contourCount; i++)
			{
				endPoints[i] = PdfNumberReader.ReadUShort(stream, this.buffer);
			}

			// Get the instruction length
			int instructionLength = PdfNumberReader.ReadUShort(stream, this.buffer);

			// Skip instructions
			stream.Seek(instructionLength, System.IO.SeekOrigin.Current);

			// Get the total number of points
			int pointCount = endPoints[endPoints.Length - 1] + 1;

			// Each point needs at least one flag byte, so fewer remaining bytes than points stops
			// the read.
			if (stream.Length - stream.Position < pointCount)
			{
				// not enough data.
				return;
			}

			PdfPoint[] points = new PdfPoint[pointCount + 4];
			byte[] flags = new byte[pointCount + 4];

			i = 0;

			// A flag with bit 0x08 is followed by a repeat count byte, and that flag is copied to
			// the next count points; a count of 3 fills four entries. Repeats past pointCount are
			// consumed but not stored.
			while (i < pointCount)
			{
				byte flag = (byte)PdfNumberReader.ReadByte(stream);
				flags[i] = flag;
				points[i] = new PdfPoint();

				if ((flags[i] & 0x08) == 0x08)
				{
					byte repeatCount = (byte)PdfNumberReader.ReadByte(stream);
					while (repeatCount > 0)
					{
						i++;

						if (i < pointCount)
						{
							flags[i] = flag;
							points[i] = new PdfPoint();
						}

						repeatCount -= 1;
					}
				}
				i++;
			}

			int delta = 0;
			int position = 0;

			// Coordinates are deltas from the previous point. Bit 0x02 means one unsigned byte,
			// negated when 0x10 is clear. Without 0x02, a set 0x10 means a delta of 0, and a clear
			// 0x10 means a signed short. Deltas 10, -3 and 5 give X values 10, 7 and 12.
			for (i = 0; i < pointCount; i++)
			{
				delta = 0;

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
					delta = PdfNumberReader.ReadShort(stream, this.buffer);
				}

				position += delta;
				points[i].X = position;
				// Clearing bits 0x02 and 0x10 leaves bit 0x01 as the only low bit, so
				// ResolveProject reads each point type as 0 or 1.
				flags[i] = (byte)(flags[i] & ~0x12);
			}

			delta = 0;
			position = 0;

			// Y data follows all X data and is decoded the same way with bits 0x04 and 0x20.
			for (i = 0; i < pointCount; i++)
			{
				delta = 0;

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
					delta = PdfNumberReader.ReadShort(stream, this.buffer);
				}

				position += delta;
				points[i].Y = position;
				flags[i] = (byte)(flags[i] & ~0x12);
			}
			// append the extra points
			Array.Copy(extraPoints, 0, points, pointCount, 4);
			pointCount = pointCount + 4;

			// translate to left sidebearing
			if (extraPoints[0].X != 0)
			{
				double x = extraPoints[0].X;
				i = 0;

				while (i < pointCount)
				{
					points[i].X = points[i].X - x;
					i = i + 1;
				}
			}

			// Components get their component matrix here, before path building; a top-level simple
			// glyph passes null and is scaled later by EnablePartition.
			if (matrix != null)
			{
				matrix.TransformPoints(points);
			}

			try
			{
				// On success, the path's DisconnectOptions result becomes one GenerateWindow
				// entry; a false result or an exception adds nothing.
				if (this.ResolveProject(endPoints, points, flags, otfPath) == true)
				{
					glyphDefinition.GenerateWindow.Add(otfPath.DisconnectOptions());
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Reads the outline of a composite glyph.
		/// </summary>
		/// <param name='stream'>
		/// Stream.
		/// </param>
		/// <param name='indexToLoca'>
		/// Index to loca.
		/// </param>
		/// <param name='glyphDefinition'>
		/// Glyph definition.
		/// </param>
		/// <param name='matrix'>
		/// Matrix.
		/// </param>
		/// <param name='otfPath'>
		/// Otf path.
		/// </param>
		private void BuildCommand(Stream stream, uint[] indexToLoca, GlyphDefinition glyphDefinition, PdfMatrix matrix, ExtensibleGraphicPath otfPath)
		{
			// Expects the stream just past the contour count. All component records are read
			// before any component is loaded, because loading one seeks the shared stream
			// elsewhere.
			OtfCompositeGlyph component = null;
			ushort componentFlags = 0;

			List<OtfCompositeGlyph> components = new List<OtfCompositeGlyph>();

			// Skip the bounding box.
			short xMin = PdfNumberReader.ReadShort(stream, this.buffer);
			short yMin = PdfNumberReader.ReadShort(stream, this.buffer);
			short xMax = PdfNumberReader.ReadShort(stream, this.buffer);
			short yMax = PdfNumberReader.ReadShort(stream, this.buffer);

			do
			{
				component = new OtfCompositeGlyph();
				components.Add(component);
				componentFlags = PdfNumberReader.ReadUShort(stream, this.buffer);
				component.Flags = componentFlags;
				component.GlyphIndex = PdfNumberReader.ReadUShort(stream, this.buffer);
				component.XScale = 1.0;
				component.YScale = 1.0;

				// Bit 0x0001 selects two signed shorts for the arguments, otherwise two signed
				// bytes.
				if ((componentFlags & 0x0001) == 0x0001)
				{
					component.Argument1 = PdfNumberReader.ReadShort(stream, this.buffer);
					component.Argument2 = PdfNumberReader.ReadShort(stream, this.buffer);
				}
				else
				{
					component.Argument1 = (sbyte)PdfNumberReader.ReadByte(stream);
					component.Argument2 = (sbyte)PdfNumberReader.ReadByte(stream);
				}

				// Only one scale form is read, tested in this order, as F2Dot14 values; without
				// one, both scales stay 1.0.
				if ((componentFlags & 0x0008) == 0x0008)	// WE_HAVE_A_SCALE            (1 << 3)
				{
					component.XScale = PdfNumberReader.ReadF2Dot14(stream, this.buffer);
					component.YScale = component.XScale;
				}
				else if ((componentFlags & 0x0040) == 0x0040)	// WE_HAVE_AN_X_AND_Y_SCALE   (1 << 6)
				{
					component.XScale = PdfNumberReader.ReadF2Dot14(stream, this.buffer);
					component.YScale = PdfNumberReader.ReadF2Dot14(stream, this.buffer);
				}
				else if ((componentFlags & 0x0080) == 0x0080 || componentFlags == 4367)	// WE_HAVE_A_TWO_BY_TWO       (1 << 7)
				{
					component.XScale = PdfNumberReader.ReadF2Dot14(stream, this.buffer);
					component.Scale01 = PdfNumberReader.ReadF2Dot14(stream, this.buffer);
					component.Scale10 = PdfNumberReader.ReadF2Dot14(stream, this.buffer);
					component.YScale = PdfNumberReader.ReadF2Dot14(stream, this.buffer);
				}
			} while ((componentFlags & 0x0020) != 0); // MORE_COMPONENTS

			double m11 = 1.0;
			double m12 = 0.0;
			double m21 = 0.0;
			double m22 = 1.0;
			double dx = 0.0;
			double dy = 0.0;
			int componentGlyphIndex;

			for (int index = 0; index < components.Count; index++)
			{
				component = components[index];
				// Resetting per component keeps one component's scale or offset from carrying into
				// the next.
				m11 = 1.0; m12 = 0.0; m21 = 0.0; m22 = 1.0; dx = 0.0; dy = 0.0;

				componentGlyphIndex = component.GlyphIndex;
				// With bit 0x02 the arguments become x and y offsets; without it they are unused,
				// except in the two-by-two case, which always takes them as offsets.
				if ((component.Flags & 0x02) == 0x02)
				{
					dx = component.Argument1;
					dy = component.Argument2;
				}

				if ((component.Flags & 0x08) == 0x08 || (component.Flags & 0x0040) == 0x0040)
				{
					m11 = component.XScale;
					m22 = component.YScale;
				}

				if ((component.Flags & 0x0080) == 0x0080 || component.Flags == 4367)
				{
					dx = component.Argument1;
					dy = component.Argument2;

					m11 = component.XScale;
					m12 = component.Scale01;
					m21 = component.Scale10;
					m22 = component.YScale;
				}

				// Example: scale 0.5 with offsets 100 and 0 gives the matrix (0.5, 0, 0, 0.5, 100,
				// 0).
				PdfMatrix componentMatrix = new PdfMatrix(m11, m12, m21, m22, dx, dy);

				if (matrix != null)
				{
					// A nested composite combines the parent's matrix into this one, so deeper
					// components carry every enclosing transform.
					componentMatrix.Multiply(matrix);
				}

				if (componentGlyphIndex >= 0)
				{
					if (componentGlyphIndex < indexToLoca.Length)
					{
						uint glyphStart = indexToLoca[componentGlyphIndex];
						uint glyphEnd = indexToLoca[componentGlyphIndex + 1];

						if (glyphEnd > glyphStart + 10)
						{
							if (glyphStart < stream.Length)
							{
								stream.Seek(indexToLoca[componentGlyphIndex], SeekOrigin.Begin);

								short contourCount = PdfNumberReader.ReadShort(stream, this.buffer);

								if (contourCount > 0)
								{
									stream.Seek(-2, SeekOrigin.Current);
									otfPath.PrintToolbar();
									this.DetachCondition(stream, indexToLoca, componentGlyphIndex, glyphDefinition, componentMatrix, otfPath);
								}
								else if (this.compositeGlyphs.Add(componentGlyphIndex))
								{
									// Add returns false for an index already being expanded, which
									// stops cycles; Remove in finally lets the same glyph still
									// appear as a later sibling.
									try
									{
										this.BuildCommand(stream, indexToLoca, glyphDefinition, componentMatrix, otfPath);
									}
									finally
									{
										this.compositeGlyphs.Remove(componentGlyphIndex);
									}
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Resolves the path.
		/// </summary>
		/// <param name='endPoints'>
		/// End points.
		/// </param>
		/// <param name='points'>
		/// Points.
		/// </param>
		/// <param name='flags'>
		/// Flags.
		/// </param>
		/// <param name='otfPath'>
		/// OTF path to save path to.
		/// </param>
		/// <returns>
		/// True if the path was built, false otherwise.
		/// </returns>
		private bool ResolveProject(ushort[] endPoints, PdfPoint[] points, byte[] flags, ExtensibleGraphicPath otfPath)
		{
			// Sends SelectFunction the contour start, SearchDrive each type 1 point, and
			// ChangeSelection a control point with the point ending its segment. A type 2 pair
			// goes to GenerateDeployment with the following point. Returns false on a malformed
			// contour, leaving earlier contours already written to otfPath.
			double startX, startY, endX, endY, controlX, controlY;
			int pointIndex = 0;
			{
				for (int contour = 0; contour < endPoints.Length; contour++)
				{
					bool closeContour = true;

					int pointEnd = endPoints[contour];

					startX = points[pointIndex].X;
					startY = points[pointIndex].Y;
					endX = points[pointEnd].X;
					endY = points[pointEnd].Y;

					controlX = startX; controlY = startY;

					byte pointType = (byte)(flags[pointIndex] & 3);

					if (pointType == 2)
					{
						return false;
					}

					// reorder for correct path
					if (pointType == 0)
					{
						// When the first point is a control, the start becomes the last point if
						// that is type 1, and pointEnd shrinks so it is not visited twice.
						// Otherwise the start is the midpoint of the first and last points: (0,0)
						// and (10,20) give (5,10). pointIndex steps back so the loop revisits the
						// first point as a control.
						if ((flags[pointEnd] & 3) == 1)
						{
							startX = endX;
							startY = endY;
							pointEnd--;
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

					otfPath.SelectFunction(startX, startY);

					while (pointIndex < pointEnd)
					{
						pointIndex++;

						pointType = (byte)(flags[pointIndex] & 3);

						if (pointType == 1)
						{
							otfPath.SearchDrive(points[pointIndex].X, points[pointIndex].Y);
						}
						else
						{
							if (pointType == 0)
							{
								// Consecutive type 0 points get an implied midpoint: controls
								// (0,0) then (10,10) emit a segment ending at (5,5) and make
								// (10,10) the next control.
								bool reachedOnCurve = false;

								controlX = points[pointIndex].X;
								controlY = points[pointIndex].Y;

								while (pointIndex < pointEnd)
								{
									pointIndex++;

									pointType = (byte)(flags[pointIndex] & 3);

									double nextX = points[pointIndex].X;
									double nextY = points[pointIndex].Y;

									if (pointType == 1)
									{
										otfPath.ChangeSelection(controlX, controlY, nextX, nextY);

										reachedOnCurve = true;
										break;
									}
									else if (pointType == 0)
									{
										// interpolate
										double middleX = (controlX + nextX) / 2;
										double middleY = (controlY + nextY) / 2;

										otfPath.ChangeSelection(controlX, controlY, middleX, middleY);

										controlX = nextX;
										controlY = nextY;
									}
									else
									{
										return false;
									}
								}

								// The contour ended inside a run of controls, so the last segment
								// already ends at the start and the closing SearchDrive is
								// skipped.
								if (reachedOnCurve == false)
								{
									otfPath.ChangeSelection(controlX, controlY, startX, startY);

									closeContour = false;
									break;
								}
							}
							else
							{
								// Another point type needs a following type 2 point; the two
								// become controls, and the target is the point after them or, if
								// none is left, the contour start.
								if (pointIndex + 1 > pointEnd || (flags[pointIndex + 1] & 3) != 2)
								{
									return false;
								}

								pointIndex = pointIndex + 2;

								double control1X = points[pointIndex - 2].X;
								double control1Y = points[pointIndex - 2].Y;

								double control2X = points[pointIndex - 1].X;
								double control2Y = points[pointIndex - 1].Y;

								if (pointIndex <= pointEnd)
								{
									double targetX = points[pointIndex].X;
									double targetY = points[pointIndex].Y;

									otfPath.GenerateDeployment(control1X, control1Y, control2X, control2Y, targetX, targetY);
								}
								else
								{
									otfPath.GenerateDeployment(control1X, control1Y, control2X, control2Y, startX, startY);

									closeContour = false;
									break;
								}
							}
						}
					}

					if (closeContour == true)
					{
						otfPath.SearchDrive(startX, startY);
					}

					// Reset from endPoints because pointEnd may have been decremented or the walk
					// cut short; the next contour must begin on its own first point.
					pointIndex = endPoints[contour] + 1;
				}
			}

			// Both calls happen once, after all contours.
			otfPath.RebuildForm();
			otfPath.GenerateSolution();

			return true;
		}
	}
}
