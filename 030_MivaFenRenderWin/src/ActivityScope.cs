/*
 * Turns glyph outline data read from a stream into calls on an ExtensibleGraphicPath.
 * ReadCompositeGlyph reads all of a composite glyph's component records first. It then builds a
 * transform for each component and looks up the component's glyph through the offset table. Simple
 * components go to ReadSimpleGlyph, and nested composites go back into ReadCompositeGlyph.
 * ReadSimpleGlyph decodes contour ends, flags and delta-encoded coordinates, applies the matrix it
 * was given, and hands the points to BuildOutline, which walks each contour and emits one path
 * call per segment. A glyph's bytes run from its offset to the next offset, so an index is usable
 * only when the next entry exists.
 */
using System;
using System.IO;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Services;
using MivaFen.Core;
using MivaFen.Graphics.Fonts.Otf;
using System.Collections.Generic;
using MivaFen.Graphics;

namespace MivaFen.Render.Win
{
	internal class ActivityScope
	{
		private static class OpenTypeTableConstants
		{
			/// <summary>
			/// A glyph whose span (next offset minus its own) is at most this many bytes has no
			/// outline to read; for example, offsets 100 and 110 give 10, so that glyph is skipped.
			/// </summary>
			internal const uint GLYF_TABLE_ITEM_HEADER_SIZE = 10;
			/// <summary>
			/// Upper bound on a simple glyph's contour count; anything larger is rejected.
			/// </summary>
			internal const int MAX_EXPECTED_NUMBER_OF_CONTOURS = 128;

			internal const int X_SHORT_VEC_FLAG = 2;
			internal const int Y_SHORT_VEC_FLAG = 4;
			internal const int REPEAT_FLAG = 8;
			internal const int X_IS_SAME_FLAG = 16;
			internal const int Y_IS_SAME_FLAG = 32;
			/// <summary>
			/// Value 18 combines bits 2 and 16; both coordinate loops clear these bits after use,
			/// leaving the on-curve bit for BuildOutline's mask of 3.
			/// </summary>
			internal const int X_SAME_OR_POSITIVE_FLAG = 18;

			internal const int ARG_1_AND_2_ARE_WORDS_FLAG = 1;
			internal const int ARGS_ARE_XY_VALUES = 2;
			internal const int WE_HAVE_A_SCALE_FLAG = 8;
			internal const int MORE_COMPONENTS_FLAG = 32;
			internal const int WE_HAVE_AN_X_AND_Y_SCALE_FLAG = 64;
			internal const int WE_HAVE_A_TWO_BY_TWO_FLAG = 128;
			internal const int UNSCALED_OFFSET_COMPOSITE_GLYPH = 4367;

			/// <summary>
			/// The low two flag bits as BuildOutline reads them: 1 is on-curve, 0 is off-curve, and
			/// 2 or 3 go to its default branch, which expects a pair of control points.
			/// </summary>
			internal const int FLAG_MASK = 3;
			internal const int OFF_CURVE_POINT_FLAG = 0;
			internal const int ON_CURVE_POINT_FLAG = 1;
			internal const int NEXT_OFF_CURVE_POINT = 2;
		}

		/// <summary>
		/// Scratch buffer passed to every multi-byte PdfNumberReader read.
		/// </summary>
		private byte[] _tempBuffer;

		private DeploymentSite _logger;

		internal ActivityScope(DeploymentSite logger)
		{
			
			_logger = logger;
			_tempBuffer = new byte[32];
		}

		/// <summary>
		/// Decodes the simple glyph at glyfOffsets[glyphIndex], transforms its points by matrix
		/// when it is non-null and appends the outline to graphicsPath; on success the
		/// ConnectBookmark result is added to glyphDefinition.RebuildFunction, while every failed
		/// check returns without adding anything.
		/// </summary>
		private void ReadSimpleGlyph(Stream inputStream,
            uint[] glyfOffsets,
			int glyphIndex,
			GlyphDefinition glyphDefinition,
			PdfMatrix matrix,
			ExtensibleGraphicPath graphicsPath)
		{
			if (glyphIndex < 0 || glyphIndex + 1 >= glyfOffsets.Length) return;

			uint offset = glyfOffsets[glyphIndex];
			if (glyfOffsets[glyphIndex + 1] - offset <= OpenTypeTableConstants.GLYF_TABLE_ITEM_HEADER_SIZE) return;

			inputStream.Seek((long)glyfOffsets[glyphIndex], SeekOrigin.Begin);
			short contourCount = PdfNumberReader.ReadShort(inputStream, _tempBuffer);

			// Zero or negative counts belong to empty or composite glyphs; counts over 128 are
			// rejected.
			if (contourCount <= 0 || contourCount > OpenTypeTableConstants.MAX_EXPECTED_NUMBER_OF_CONTOURS) return;

			var xMin = PdfNumberReader.ReadShort(inputStream, _tempBuffer);
			var yMin = PdfNumberReader.ReadShort(inputStream, _tempBuffer);
			var xMax = PdfNumberReader.ReadShort(inputStream, _tempBuffer);
			var yMax = PdfNumberReader.ReadShort(inputStream, _tempBuffer);

			// Four extra points appended after the outline points; they stay default-constructed.
			var phantomPoints =
                new PdfPoint[]
                {
                    new PdfPoint(),
                    new PdfPoint(),
			        new PdfPoint(),
			        new PdfPoint()
                };

			int i = 0;

			ushort[] contourEnds = new ushort[contourCount];
			// Each entry is the index of a contour's last point, so [3, 7] means points 0-3 and
			// 4-7; ends out of order abort the glyph.
			for (i = 0; i < contourCount; i++) contourEnds[i] = PdfNumberReader.ReadUShort(inputStream, _tempBuffer);
			for (i = 1; i < contourCount; i++)
			{
				if (contourEnds[i] < contourEnds[i - 1]) return;
			}

			// Instruction bytes are skipped, not interpreted, which leaves the stream at the flag
			// array.
			int instructionCount = PdfNumberReader.ReadUShort(inputStream, _tempBuffer);

			long nextPos = inputStream.Seek(instructionCount, SeekOrigin.Current);

			// The last contour end gives the point count: ends [3, 7] give 8 points.
			int pointCount = contourEnds[contourEnds.Length - 1] + 1;

			// Every point needs at least one flag byte, so fewer remaining bytes than points means
			// the data is truncated.
			if (inputStream.Length - inputStream.Position < pointCount) return;

			PdfPoint[] points = new PdfPoint[pointCount + 4];
			byte[] flags = new byte[pointCount + 4];

			//Read flags data
			i = 0;
			{
				while (i < pointCount)
				{
					var curFlags = (byte)PdfNumberReader.ReadByte(inputStream);
					flags[i] = curFlags;
					points[i] = new PdfPoint();

					// A count byte follows a repeated flag: count 3 gives this point and the next
					// three the same flag; repeats that run past pointCount are consumed but not
					// stored.
					if ((flags[i] & OpenTypeTableConstants.REPEAT_FLAG) == OpenTypeTableConstants.REPEAT_FLAG)
					{
						var repeatCount = (byte)PdfNumberReader.ReadByte(inputStream);
						while (repeatCount > 0)
						{
							i++;
							if (i < pointCount)
							{
								flags[i] = curFlags;
								points[i] = new PdfPoint();
							}
							repeatCount--;
						}
					}
					i++;
				}
			}

			int outlinePointCount;
			int accumulatedValue;

			//Read X coords
			outlinePointCount = 0; accumulatedValue = 0;
			for (i = 0; i < pointCount; i++)
			{
				outlinePointCount = 0;
				// Short form reads one unsigned byte, positive when X_IS_SAME_FLAG is set and
				// negative otherwise; with neither bit a signed 16-bit delta is read; with the
				// same bit alone the delta is 0 and the point keeps the previous X.
				if ((flags[i] & OpenTypeTableConstants.X_SHORT_VEC_FLAG) != 0)
				{
					outlinePointCount = PdfNumberReader.ReadByte(inputStream);
					if ((flags[i] & OpenTypeTableConstants.X_IS_SAME_FLAG) == 0) outlinePointCount = -outlinePointCount;
				}
				else if ((flags[i] & OpenTypeTableConstants.X_IS_SAME_FLAG) == 0)
				{
					outlinePointCount = PdfNumberReader.ReadShort(inputStream, _tempBuffer);
				}

				// Coordinates are deltas from the previous point: deltas 10, -3, 0 give X values
				// 10, 7, 7.
				accumulatedValue += outlinePointCount;
				points[i].X = accumulatedValue;
				flags[i] = (byte)(flags[i] & (~OpenTypeTableConstants.X_SAME_OR_POSITIVE_FLAG));
			}

			//Read Y coords
			outlinePointCount = 0; accumulatedValue = 0;
			for (i = 0; i < pointCount; i++)
			{
				outlinePointCount = 0;
				// Same decoding with the Y bits; all Y deltas follow all X deltas in the stream,
				// so this loop must run second.
				if ((flags[i] & OpenTypeTableConstants.Y_SHORT_VEC_FLAG) != 0)
				{
					outlinePointCount = PdfNumberReader.ReadByte(inputStream);
					if ((flags[i] & OpenTypeTableConstants.Y_IS_SAME_FLAG) == 0) outlinePointCount = -outlinePointCount;
				}
				else if ((flags[i] & OpenTypeTableConstants.Y_IS_SAME_FLAG) == 0)
				{
					outlinePointCount = PdfNumberReader.ReadShort(inputStream, _tempBuffer);
				}

				accumulatedValue += outlinePointCount;
				points[i].Y = accumulatedValue;
				flags[i] = (byte)(flags[i] & (~OpenTypeTableConstants.X_SAME_OR_POSITIVE_FLAG));
			}

			// Phantom points go after the real points, so contour end indices still address only
			// the outline.
			Array.Copy(phantomPoints, 0, points, pointCount, 4);
			pointCount += 4;

			if (phantomPoints[0].X != 0)
			{
				double phAdv = phantomPoints[0].X;
				for (i = 0; i < pointCount; i++) points[i].X = points[i].X - phAdv;
			}

			if (matrix != null) matrix.TransformPoints(points);

			// Any exception while building is swallowed, and RebuildFunction gets no entry for
			// this glyph.
			try
			{
				if (BuildOutline(contourEnds, points, flags, graphicsPath))
				{
					glyphDefinition.RebuildFunction.Add(graphicsPath.ConnectBookmark());
				}
			}
			catch { }
        }

        /// <summary>
        /// Expects the stream just past a composite glyph's contour count. processedGlyphs holds
        /// the glyph indices on the current recursion chain.
        /// </summary>
        private void ReadCompositeGlyph(Stream inputStream,
            uint[] glyfOffsets,
			GlyphDefinition glyphDefinition,
            PdfMatrix matrix,
			ExtensibleGraphicPath graphicsPath,
            HashSet<int> processedGlyphs)
		{

			OtfCompositeGlyph compositeGlyph = null;
			ushort flags = 0;
			List<OtfCompositeGlyph> parts = new List<OtfCompositeGlyph>();

			var xMin = PdfNumberReader.ReadShort(inputStream, _tempBuffer);
			var yMin = PdfNumberReader.ReadShort(inputStream, _tempBuffer);
			var xMax = PdfNumberReader.ReadShort(inputStream, _tempBuffer);
			var yMax = PdfNumberReader.ReadShort(inputStream, _tempBuffer);

			// Records are read until one lacks MORE_COMPONENTS_FLAG (32); each record's argument
			// and scale sizes depend on its own flags.
			do
			{
				compositeGlyph = new OtfCompositeGlyph();
				parts.Add(compositeGlyph);

				flags = PdfNumberReader.ReadUShort(inputStream, _tempBuffer);
				compositeGlyph.Flags = flags;
				compositeGlyph.GlyphIndex = PdfNumberReader.ReadUShort(inputStream, _tempBuffer);
				compositeGlyph.XScale = 1;
				compositeGlyph.YScale = 1;

				// Flag 1 selects two signed 16-bit arguments, otherwise two signed bytes are read.
				if ((flags & OpenTypeTableConstants.ARG_1_AND_2_ARE_WORDS_FLAG) == OpenTypeTableConstants.ARG_1_AND_2_ARE_WORDS_FLAG)
				{
					compositeGlyph.Argument1 = PdfNumberReader.ReadShort(inputStream, _tempBuffer);
					compositeGlyph.Argument2 = PdfNumberReader.ReadShort(inputStream, _tempBuffer);
				}
				else
				{
					compositeGlyph.Argument1 = (sbyte)PdfNumberReader.ReadByte(inputStream);
					compositeGlyph.Argument2 = (sbyte)PdfNumberReader.ReadByte(inputStream);
				}

				// The scale forms are checked in this order and only one is read: flag 8 gives one
				// F2Dot14 for both axes, flag 64 gives separate X and Y, and flag 128 (or flags
				// equal to UNSCALED_OFFSET_COMPOSITE_GLYPH) gives four values in the order XScale,
				// Scale01, Scale10, YScale.
				if ((flags & OpenTypeTableConstants.WE_HAVE_A_SCALE_FLAG) == OpenTypeTableConstants.WE_HAVE_A_SCALE_FLAG)
				{
					compositeGlyph.XScale = PdfNumberReader.ReadF2Dot14(inputStream, _tempBuffer);
					compositeGlyph.YScale = compositeGlyph.XScale;
				}
				else if ((flags & OpenTypeTableConstants.WE_HAVE_AN_X_AND_Y_SCALE_FLAG) == OpenTypeTableConstants.WE_HAVE_AN_X_AND_Y_SCALE_FLAG)
				{
					compositeGlyph.XScale = PdfNumberReader.ReadF2Dot14(inputStream, _tempBuffer);
					compositeGlyph.YScale = PdfNumberReader.ReadF2Dot14(inputStream, _tempBuffer);
				}
				else if ((flags & OpenTypeTableConstants.WE_HAVE_A_TWO_BY_TWO_FLAG) == OpenTypeTableConstants.WE_HAVE_A_TWO_BY_TWO_FLAG || flags == OpenTypeTableConstants.UNSCALED_OFFSET_COMPOSITE_GLYPH)
				{
					compositeGlyph.XScale = PdfNumberReader.ReadF2Dot14(inputStream, _tempBuffer);
					compositeGlyph.Scale01 = PdfNumberReader.ReadF2Dot14(inputStream, _tempBuffer);
					compositeGlyph.Scale10 = PdfNumberReader.ReadF2Dot14(inputStream, _tempBuffer);
					compositeGlyph.YScale = PdfNumberReader.ReadF2Dot14(inputStream, _tempBuffer);
				}

			}
			while ((flags & OpenTypeTableConstants.MORE_COMPONENTS_FLAG) != 0);

			// These values are reset for each component: a component without its own scale or
			// offset uses the identity transform.
			double a = 1; double b = 0;
			double c = 0; double d = 1;
			double e = 0; double f = 0;

            OtfCompositeGlyph part;
            for (int i = 0; i < parts.Count; i++)
			{
				var temp = parts[i]; part = temp;
				int glyphIdx = part.GlyphIndex;
				a = 1; b = 0;
				c = 0; d = 1;
				e = 0; f = 0;

				// The arguments become the translation only when ARGS_ARE_XY_VALUES is set;
				// otherwise e and f stay 0.
				if ((part.Flags & OpenTypeTableConstants.ARGS_ARE_XY_VALUES) == OpenTypeTableConstants.ARGS_ARE_XY_VALUES)
				{
					e = part.Argument1;
					f = part.Argument2;
				}

				if ((part.Flags & OpenTypeTableConstants.WE_HAVE_A_SCALE_FLAG) == OpenTypeTableConstants.WE_HAVE_A_SCALE_FLAG ||
					(part.Flags & OpenTypeTableConstants.WE_HAVE_AN_X_AND_Y_SCALE_FLAG) == OpenTypeTableConstants.WE_HAVE_AN_X_AND_Y_SCALE_FLAG)
				{
					a = part.XScale;
					d = part.YScale;
				}

				// The 2x2 form overrides the values above and takes the arguments as offsets even
				// without flag 2.
				if ((part.Flags & OpenTypeTableConstants.WE_HAVE_A_TWO_BY_TWO_FLAG) == OpenTypeTableConstants.WE_HAVE_A_TWO_BY_TWO_FLAG ||
					part.Flags == OpenTypeTableConstants.UNSCALED_OFFSET_COMPOSITE_GLYPH)
				{
					e = part.Argument1;
					f = part.Argument2;
					a = part.XScale;
					b = part.Scale01;
					c = part.Scale10;
					d = part.YScale;
				}

				var compositeMatrix = new PdfMatrix(a, b, c, d, e, f);
				// Combining with the matrix passed in lets the transforms of nested composites
				// accumulate.
				if (matrix != null) compositeMatrix.Multiply(matrix);

				if (glyphIdx >= 0 && glyphIdx + 1 < glyfOffsets.Length)
				{
					// The index is added before descending and removed afterwards. Only a glyph
					// already on the current chain is skipped, so a component that refers back to
					// an ancestor stops there. The same glyph used by two sibling components is
					// drawn twice.
					bool processed = processedGlyphs.Contains(glyphIdx);
					if (!processed)
					{
						processedGlyphs.Add(glyphIdx);
						var offset = glyfOffsets[glyphIdx];
						// A component whose span is at most the header size, or whose offset lies
						// past the stream end, draws nothing.
						if (glyfOffsets[glyphIdx + 1] > offset + OpenTypeTableConstants.GLYF_TABLE_ITEM_HEADER_SIZE)
						{
							if ((ulong)offset < (ulong)inputStream.Length)
							{
								inputStream.Seek((long)glyfOffsets[glyphIdx], SeekOrigin.Begin);
								short numberOfContours = PdfNumberReader.ReadShort(inputStream, _tempBuffer);
								// A positive contour count marks a simple glyph. Zero or negative
								// goes to the composite reader, which needs the stream right after
								// this count.
								if (numberOfContours > 0)
								{
									inputStream.Seek(-2, SeekOrigin.Current);
									graphicsPath.ClearDirectory();
									ReadSimpleGlyph(inputStream, glyfOffsets, glyphIdx, glyphDefinition, compositeMatrix, graphicsPath);
								}
								else
								{
									ReadCompositeGlyph(inputStream, glyfOffsets, glyphDefinition, compositeMatrix, graphicsPath, processedGlyphs);
								}
							}
						}
						processedGlyphs.Remove(glyphIdx);
					}
				}

			}
        }

        /// <summary>
        /// Emits every contour to path and returns true. It returns false at the first point
        /// pattern it can't handle, and then AttachStream and AttachBuilder are not called. i walks
        /// the points and j is the current contour's last index.
        /// </summary>
        private bool BuildOutline(
			ushort[] contourEnds,
			PdfPoint[] points,
			byte[] flags,
			ExtensibleGraphicPath path)
		{
		    {
		        int i = 0;
		        int j = 0;
                bool connect = true;

				for (int contour = 0; contour < contourEnds.Length; contour++)
				{
				    connect = true;
					j = contourEnds[contour];

					double x0 = points[i].X;
					double y0 = points[i].Y;
					double x1 = points[j].X;
					double y1 = points[j].Y;

					byte f = (byte)(flags[i] & OpenTypeTableConstants.FLAG_MASK);
					if (f == OpenTypeTableConstants.NEXT_OFF_CURVE_POINT)
						return false;

					// An off-curve first point can't start the contour. If the last point is
					// on-curve the contour starts there, and j-- drops that point from the walk;
					// otherwise it starts at the midpoint of the first and last points. i-- makes
					// the loop's first step revisit the first point.
					if (f == OpenTypeTableConstants.OFF_CURVE_POINT_FLAG)
					{
						if ((flags[j] & OpenTypeTableConstants.FLAG_MASK) == OpenTypeTableConstants.ON_CURVE_POINT_FLAG)
						{
							x0 = x1;
							y0 = y1;
							j--;
						}
						else
						{
							x0 = (points[i].X + points[j].X) / 2;
							y0 = (points[i].Y + points[j].Y) / 2;
							x1 = x0;
							y1 = y0;
						}
						
						i--;
					}

					double firstX = x0; double firstY = y0;

					path.QuoteMethod(x0, y0);

					while (i < j)
					{
						i++;
						f = (byte)(flags[i] & OpenTypeTableConstants.FLAG_MASK);

						switch (f)
						{
							case OpenTypeTableConstants.ON_CURVE_POINT_FLAG:

								path.RemoveXmlFile(points[i].X, points[i].Y);

								break;
							// In a run of off-curve points each pair implies an on-curve midpoint:
							// off (0,0), off (10,0), on (10,10) gives SaveIcon(0,0,5,0) and then
							// SaveIcon(10,0,10,10).
							case OpenTypeTableConstants.OFF_CURVE_POINT_FLAG:

								bool cl = false;
								x0 = points[i].X;
								y0 = points[i].Y;

								while (i < j)
								{
									i++;
									f = (byte)(flags[i] & OpenTypeTableConstants.FLAG_MASK);

									double conX = points[i].X;
									double conY = points[i].Y;

									if (f == OpenTypeTableConstants.ON_CURVE_POINT_FLAG)
									{
										path.SaveIcon(x0, y0, conX, conY);
										cl = true;
										break;
									}
									else if (f != OpenTypeTableConstants.OFF_CURVE_POINT_FLAG)
									{
										return false;
									}

									double mX = (x0 + conX) / 2;
									double mY = (y0 + conY) / 2;

									path.SaveIcon(x0, y0, mX, mY);

									x0 = conX;
									y0 = conY;
								};

								// A run that reaches the contour end without an on-curve point
								// finishes at the start point, and the closing RemoveXmlFile call
								// is skipped.
								if (cl) continue;

								path.SaveIcon(x0, y0, firstX, firstY);

								connect = false;								
								
								break;
							default:

								// The next point must also have masked flag 2. The two points are
								// passed as NavigateComponent's first two points, and the point
								// after them is the end, or the start point when the contour runs
								// out.
								if ((i + 1 > j) || (flags[i + 1] & OpenTypeTableConstants.FLAG_MASK) != OpenTypeTableConstants.NEXT_OFF_CURVE_POINT)
									return false;

								i = i + 2;

								double cX0 = points[i - 2].X;
								double cY0 = points[i - 2].Y;
								double cX = points[i - 1].X;
								double cY = points[i - 1].Y;

								if (i <= j)
								{
									double conX = points[i].X;
									double conY = points[i].Y;

									path.NavigateComponent(cX0, cY0, cX, cY, conX, conY);
								}
								else
								{
									path.NavigateComponent(cX0, cY0, cX, cY, firstX, firstY);
									connect = false;
								}

								break;
						}

					};

					if (connect)
						path.RemoveXmlFile(firstX, firstY);

					// Reset from the stored end rather than from i, because j-- and i-- above
					// shift the indices.
					i = contourEnds[contour] + 1;
				}
			}
			path.AttachStream();
			path.AttachBuilder();

			return true;
		}		
	}	
}
