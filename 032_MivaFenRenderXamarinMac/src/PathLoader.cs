/*
 * Decodes TrueType-style glyph outlines from a stream into a path. glyphOffsets gives each glyph's
 * start, and the next entry gives its end. PrintStore decodes a simple glyph's contours, Attach
 * reads a composite glyph's component records and sends each component back to PrintStore or
 * Attach, and UpdateOptions turns decoded points into path segments. All methods share one scratch
 * buffer for multi-byte reads.
 */
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Services;

namespace MivaFen.Render.Xamarin.Mac
{
	internal class PathLoader
	{
		/// <summary>
		/// Per-point flag bits of a simple glyph; bit 0 (on-curve) is read later as flags &amp; 3.
		/// </summary>
		const int XShortVector = 2;
		const int YShortVector = 4;
		const int Repeat = 8;
		const int XIsSameOrPositiveXShortVector = 16;
		const int YIsSameOrPositiveYShortVector = 32;

		/// <summary>
		/// Flag bits of a composite glyph component record.
		/// </summary>
		const int ArgsAreWords = 1;
		const int ArgsAreXYValues = 2;
		const int SingleComponentScale = 8;
		const int MoreComponents = 32;
		const int DifferentComponentXYScale = 64;
		const int ComponentXYScale2x2 = 128;

		#region variables

		private byte[] m_ReadBytes;
		private ControlQueue m_OpenTypeFont;

		#endregion

		#region private methods


		internal PathLoader(ControlQueue openTypeFont)
		{
			m_OpenTypeFont = openTypeFont;
			m_ReadBytes = new byte[8 + 8 + 8 + 8];
		}


		void PrintStore(System.IO.Stream stream, uint[] glyphOffsets, int glyphId, GlyphDefinition glyphDefinition, PdfMatrix matrix, ExtensibleGraphicPath path)
		{

			// The entry at glyphId + 1 is needed to find where this glyph ends.
			if (glyphId < 0 || glyphId + 1 >= glyphOffsets.Length)
			{
				return;
			}


			uint glyphStart = glyphOffsets[glyphId]; //start of glyph in glyph file


			// A contour count plus a bounding box already take 10 bytes, so a glyph of 10 bytes or
			// fewer has no points. For example, offsets 100 and 110 give 10 and are skipped.
			if (glyphOffsets[glyphId + 1] - glyphStart <= 10) //smaller that 10 bytes must be empty, for contours is need 10 bytes
			{
				return;
			}

			long position = stream.Seek(glyphOffsets[glyphId], System.IO.SeekOrigin.Begin);


			// Only a positive count of 128 or fewer is decoded here; other counts add nothing.
			short numberOfContours = PdfNumberReader.ReadShort(stream, m_ReadBytes);

			if (numberOfContours > 0)
			{
				if (numberOfContours <= 128)
				{


					PdfPoint[] boundingPoints = new PdfPoint[]
					{
						new PdfPoint(), new PdfPoint(), new PdfPoint(), new PdfPoint()
					}; //points as rectangle


					int i = 0;


					//bounding box is skipped
					PdfNumberReader.ReadShort(stream, m_ReadBytes); //xmin 
					PdfNumberReader.ReadShort(stream, m_ReadBytes); //ymin
					PdfNumberReader.ReadShort(stream, m_ReadBytes); //xmax

					PdfNumberReader.ReadShort(stream, m_ReadBytes); //ymax


					//end point index of each contour
					ushort[] endPoints = new ushort[numberOfContours];

					// End indices must not decrease; otherwise the glyph adds no outline.
					for (i = 0; i < numberOfContours; i++)
					{
						endPoints[i] = PdfNumberReader.ReadUShort(stream, m_ReadBytes);

						if (i > 0 && endPoints[i] < endPoints[i - 1])
						{
							return; //glyph is invalid
						}
					}


					//skip instructions
					int instructionLength = PdfNumberReader.ReadUShort(stream, m_ReadBytes);


					// Hinting instructions are skipped with a relative seek.
					stream.Seek(instructionLength, System.IO.SeekOrigin.Current);


					//count of points 
					int pointCount = endPoints[endPoints.Length - 1] + 1; //last index + 1



					//if we don't have enough bytes in stream

					if (stream.Length - stream.Position < pointCount)
					{
						// Each point needs at least one flag byte, so fewer remaining bytes than
						// points means a truncated glyph.
						return; //glyph is invalid
					}




					// The four extra slots receive the appended points after decoding;
					// UpdateOptions never reads past the last contour end.
					PdfPoint[] points = new PdfPoint[pointCount + 4]; //indexed from 0



					byte[] flags = new byte[pointCount + 4];  //indexed from 0, flag for each point

					for (i = 0; i < pointCount; i++)
					{
						byte flag1 = (byte)PdfNumberReader.ReadByte(stream);
						flags[i] = flag1;

						points[i] = new PdfPoint();


						// A repeat count copies the flag to the following points. For example, a
						// count of 3 fills points i to i+3, and the outer i++ then moves past
						// them. Repeats past pointCount are ignored.
						if ((flags[i] & Repeat) == Repeat)
						{
							byte repeatCount = (byte)PdfNumberReader.ReadByte(stream);

							while (repeatCount > 0)
							{
								i++;

								if (i < pointCount)
								{
									flags[i] = flag1;
									points[i] = new PdfPoint();
								}

								repeatCount--;
							}
						}
					}


					int delta = 0; //point value, each point value is relative to previous point (first point to start point 0)
					int absolute = 0; //absolute point

					// X deltas: with XShortVector set, read one unsigned byte and treat it as
					// positive only if bit 16 is set. With neither bit set, read a signed short.
					// With only bit 16 set, the delta is 0 and the X value repeats. Deltas 10 and
					// -3 give X values 10 and 7.
					for (i = 0; i < pointCount; i++)
					{
						delta = 0;

						if ((flags[i] & XShortVector) != 0) //is x coordinate byte value
						{
							delta = PdfNumberReader.ReadByte(stream);

							if ((flags[i] & XIsSameOrPositiveXShortVector) == 0) //sign
							{
								delta = delta * -1;
							}
						}
						else if ((flags[i] & XIsSameOrPositiveXShortVector) == 0) //x coordinate is short value
						{
							delta = PdfNumberReader.ReadShort(stream, m_ReadBytes);
						}

						absolute += delta;

						points[i].X = absolute;
						// Clearing bit 2 leaves flags & 3 equal to the on-curve bit alone, which
						// is the point type UpdateOptions reads.
						flags[i] = (byte)(flags[i] & ~(XShortVector | XIsSameOrPositiveXShortVector)); //remove flags
					}

					delta = 0;
					absolute = 0; //absolute point

					// Y values are decoded the same way, using bits 4 and 32, with their own
					// running sum starting from 0.
					for (i = 0; i < pointCount; i++)
					{
						delta = 0;

						if ((flags[i] & YShortVector) != 0) //is y coordinate byte value
						{
							delta = PdfNumberReader.ReadByte(stream);

							if ((flags[i] & YIsSameOrPositiveYShortVector) == 0) //sign
							{
								delta = delta * -1;
							}
						}
						else if ((flags[i] & YIsSameOrPositiveYShortVector) == 0) //y coordinate is short value
						{
							delta = PdfNumberReader.ReadShort(stream, m_ReadBytes);
						}

						absolute += delta;

						points[i].Y = absolute;
						flags[i] = (byte)(flags[i] & ~(XShortVector | XIsSameOrPositiveXShortVector)); //remove flags
					}


					System.Array.Copy(boundingPoints, 0, points, pointCount, 4);
					// Counting the appended points means the matrix below moves them along with
					// the glyph's own points.
					pointCount += 4;

					if (boundingPoints[0].X != 0)
					{
						double offsetX = boundingPoints[0].X;

						for (i = 0; i < pointCount; i++)
						{
							points[i].X = points[i].X - offsetX;
						}
					}


					if (matrix != null)
					{
						// The caller's matrix, such as a composite component's transform, is
						// applied before the points reach the path.
						matrix.TransformPoints(points);
					}

					//load on curve and off curve points to path
					try
					{
						// The outline is added only if every contour is well formed. Any exception
						// is swallowed, so the glyph then simply lacks this outline.
						if (UpdateOptions(endPoints, points, flags, path))
						{

							//add path outline to glyph
							glyphDefinition.InsertToolbox.Add(path.EnablePath());
						}

					}
					catch { };

				}

			}

		}


		/// <summary>
		/// Expects the stream just past a composite glyph's contour count. loadingGlyphs holds the
		/// ids of glyphs currently being expanded higher up the call chain.
		/// </summary>
		void Attach(System.IO.Stream stream, uint[] glyphOffsets,
			   GlyphDefinition glyphDefinition, PdfMatrix matrix, ExtensibleGraphicPath path, System.Collections.Generic.HashSet<int> loadingGlyphs)
		{
			OtfCompositeGlyph glyph = null;
			System.UInt16 flags = 0;
			System.Collections.Generic.List<OtfCompositeGlyph> OnCurvelist = new System.Collections.Generic.List<OtfCompositeGlyph>();


			// The bounding box is read to move the stream to the first component record.
			short xMin = PdfNumberReader.ReadShort(stream, m_ReadBytes);
			short yMin = PdfNumberReader.ReadShort(stream, m_ReadBytes);
			short xMax = PdfNumberReader.ReadShort(stream, m_ReadBytes);
			short yMax = PdfNumberReader.ReadShort(stream, m_ReadBytes);

			//load composite glyphs
			do
			{
				glyph = new OtfCompositeGlyph();
				OnCurvelist.Add(glyph);

				flags = PdfNumberReader.ReadUShort(stream, m_ReadBytes);

				glyph.Flags = flags;
				glyph.GlyphIndex = PdfNumberReader.ReadUShort(stream, m_ReadBytes);

				glyph.XScale = 1;
				glyph.YScale = 1;

				// Arguments are signed 16-bit values or signed bytes; for example, byte 250
				// becomes -6 through the sbyte cast.
				if ((flags & ArgsAreWords) == ArgsAreWords)
				{
					glyph.Argument1 = PdfNumberReader.ReadShort(stream, m_ReadBytes);
					glyph.Argument2 = PdfNumberReader.ReadShort(stream, m_ReadBytes);
				}
				else
				{
					glyph.Argument1 = (sbyte)PdfNumberReader.ReadByte(stream);
					glyph.Argument2 = (sbyte)PdfNumberReader.ReadByte(stream);
				}

				// Only one scale form is read per record, checked in this order. Values are 2.14
				// fixed point, so 0x4000 reads as 1.0.
				if ((flags & SingleComponentScale) == SingleComponentScale)
				{
					glyph.XScale = PdfNumberReader.ReadF2Dot14(stream, m_ReadBytes);
					glyph.YScale = glyph.XScale;
				}
				else if ((flags & DifferentComponentXYScale) == DifferentComponentXYScale)
				{
					glyph.XScale = PdfNumberReader.ReadF2Dot14(stream, m_ReadBytes);
					glyph.YScale = PdfNumberReader.ReadF2Dot14(stream, m_ReadBytes);
				}
				else if ((flags & ComponentXYScale2x2) == ComponentXYScale2x2 ||
						   flags == 4367)
				{
					glyph.XScale = PdfNumberReader.ReadF2Dot14(stream, m_ReadBytes);
					glyph.Scale01 = PdfNumberReader.ReadF2Dot14(stream, m_ReadBytes);
					glyph.Scale10 = PdfNumberReader.ReadF2Dot14(stream, m_ReadBytes);
					glyph.YScale = PdfNumberReader.ReadF2Dot14(stream, m_ReadBytes);
				}


				//read as long as more component are avalable

			} while ((flags & MoreComponents) != 0);

			//transformation matrix

			double a = 1;
			double b = 0;
			double c = 0;
			double d = 1;

			double tx = 0;
			double ty = 0;

			//load all glyphes
			for (int i = 0; i < OnCurvelist.Count; i++)
			{
				glyph = OnCurvelist[i];
				// Reset for each component so one component's transform does not carry into the
				// next.
				a = 1; b = 0; c = 0; d = 1;
				tx = 0; ty = 0;
				//get glyph index
				int glyphID = glyph.GlyphIndex;

				// Arguments are used as a translation only when ArgsAreXYValues is set; otherwise
				// the translation stays 0 unless the 2x2 branch sets it.
				if ((glyph.Flags & ArgsAreXYValues) == ArgsAreXYValues)
				{
					tx = glyph.Argument1;
					ty = glyph.Argument2;
				}

				if ((glyph.Flags & SingleComponentScale) == SingleComponentScale ||
				   (glyph.Flags & DifferentComponentXYScale) == DifferentComponentXYScale)
				{
					a = glyph.XScale;
					d = glyph.YScale;
				}

				if ((glyph.Flags & ComponentXYScale2x2) == ComponentXYScale2x2 ||
				   glyph.Flags == 4367)
				{
					tx = glyph.Argument1;
					ty = glyph.Argument2;

					a = glyph.XScale;
					b = glyph.Scale01;
					c = glyph.Scale10;
					d = glyph.YScale;
				}

				//transform matrix
				PdfMatrix tm = new PdfMatrix(a, b, c, d, tx, ty);

				// Combining with the parent matrix lets transforms build up through nested
				// composites.
				if (matrix != null)
				{
					tm.Multiply(matrix);
				}


				//load glyph
				if (glyphID >= 0 && glyphID + 1 < glyphOffsets.Length)
				{
					// An id is added before its component is loaded and removed afterwards, so
					// only its own ancestors are blocked. If A uses B twice, B draws twice; if B
					// refers back to A, that reference is skipped.
					if (loadingGlyphs.Contains(glyphID) == false)
					{
						bool added = loadingGlyphs.Add(glyphID);

						//get glyph outline start position
						uint start = glyphOffsets[glyphID];



						//check if glyph has outliness
						if (glyphOffsets[glyphID + 1] > start + 10)
						{
							if (start < stream.Length)
							{

								long position = stream.Seek(glyphOffsets[glyphID], System.IO.SeekOrigin.Begin);


								//if simple outline go back
								short numberOfContours2 = PdfNumberReader.ReadShort(stream, m_ReadBytes);


								// A positive count means a simple glyph, decoded with the combined
								// matrix; otherwise Attach recurses with the stream just past the
								// count, as it expects.
								if (numberOfContours2 > 0)
								{
									long seek = stream.Seek(-2, System.IO.SeekOrigin.Current);
									path.CheckServer();
									PrintStore(stream, glyphOffsets, glyphID, glyphDefinition, tm, path);
								}
								else
								{
									Attach(stream, glyphOffsets, glyphDefinition, tm, path, loadingGlyphs);
								}
							}
						}

						bool removed = loadingGlyphs.Remove(glyphID);
					}
				}
			}
		}


		/// <summary>
		/// The low two flag bits set each point's type: 1 for on-curve, 0 for a quadratic control,
		/// 2 for a cubic control. QuoteFile starts a contour, HideServer adds a line, TestEditor
		/// takes a control point and an end point, and UpdatePane takes two controls and an end
		/// point. Returns false on a malformed contour, and the path is left unfinished.
		/// </summary>
		bool UpdateOptions(ushort[] endPoints, PdfPoint[] points, byte[] flags, ExtensibleGraphicPath path)
		{
			double x1, y1, xc, yc, cx, cy, px, py;



			int index = 0;

			for (int i = 0; i < endPoints.Length; i++)
			{
				bool close = true;

				int last = endPoints[i];

				x1 = points[index].X;
				y1 = points[index].Y;
				xc = points[last].X;
				yc = points[last].Y;

				cx = x1;
				cy = y1;

				byte type = (byte)(flags[index] & 0x3);

				if (type == 2) //first point is cubic
				{
					return false;      //error, abort drawing
				}

				// A contour that starts off-curve starts at the last point if that point is
				// on-curve, dropping it from the loop. Otherwise it starts at the midpoint of the
				// first and last points. For example, (0,0) and (10,0) give (5,0). index-- makes
				// the loop handle the first point as a control.
				if (type == 0) //first point is quad
				{
					if ((flags[last] & 0x3) == 1) //last point is On_Curve
					{
						x1 = xc;
						y1 = yc;
						last--;
					}
					else                    //last point is NOT On_Curve
					{


						x1 = (x1 + xc) / 2;
						y1 = (y1 + yc) / 2;

						xc = x1;
						yc = y1;
					}
					index--;
				}

				path.QuoteFile(x1, y1);

				while (index < last)
				{
					index++;

					type = (byte)(flags[index] & 0x3);

					if (type == 1) //point is on curve
					{
						path.HideServer(points[index].X, points[index].Y);
					}
					else
					{
						if (type == 0)                                   //point is quad
						{
							// Between two consecutive quadratic controls an on-curve point is
							// implied at their midpoint. For example, controls (0,10) and (10,10)
							// give a segment ending at (5,10).
							bool on = false;
							cx = points[index].X;
							cy = points[index].Y;
							while (index < last)
							{

								index++;

								type = (byte)(flags[index] & 0x3);

								px = points[index].X;
								py = points[index].Y;

								if (type == 1)
								{
									path.TestEditor(cx, cy, px, py);
									on = true;
									break;
								}
								else if (type != 0)
								{
									return false; //error,  abort drawing
								}

								double cx1 = (cx + px) / 2;
								double cy1 = (cy + py) / 2;

								path.TestEditor(cx, cy, cx1, cy1);
								cx = px;
								cy = py;

							}

							// A run of controls that reaches the contour's end curves back to the
							// start point, so no closing line is added.
							if (!on)
							{
								path.TestEditor(cx, cy, x1, y1);
								close = false;
								break;
							}

						}
						else
						{
							// A cubic segment needs two consecutive type 2 points. If its end
							// point would fall past the contour, the start point is used as that
							// end.
							if (index + 1 > last || (flags[index + 1] & 0x3) != 2)				//don't send last + 1 because is checked in while
							{

								return false;		//error, abort drawing
							}

							index += 2;
							double cx1 = points[index - 2].X;
							double cy1 = points[index - 2].Y;

							double x2 = points[index - 1].X;
							double y2 = points[index - 1].Y;

							if (index <= last)
							{
								double x3 = points[index].X;
								double y3 = points[index].Y;

								path.UpdatePane(cx1, cy1, x2, y2, x3, y3);
							}
							else
							{
								path.UpdatePane(cx1, cy1, x2, y2, x1, y1);
								close = false;
								break;
							}
						}
					}
				}

				// Closes with a line back to the start only when the last segment did not already
				// end there.
				if (close)
				{
					path.HideServer(x1, y1);
				}

				// index is reset from the end points because the first-point handling can shift
				// both index and last.
				index = endPoints[i] + 1;              //+1 - directly to next contour

			}

			path.SelectProcess();
			path.UncheckAddin(); //seal outline

			return true;
		}

	}
	#endregion

}
