using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using MivaFen;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Services;

namespace MivaFen.Render.Win
{
	/// <summary>
	/// Builds glyph outlines from TrueType glyph data.
	/// </summary>
	class BuilderInvoker
	{
		private Byte[] outputInfo;

		private ProcessFactory scan;

        internal BuilderInvoker(ProcessFactory outputInfo)
		{
			scan = outputInfo;
			// This 32-byte scratch buffer is shared by every number read in this instance.
			this.outputInfo = new Byte[32];
		}

		/// <summary>
		/// Loads simple glyph definition.
		/// </summary>
		/// <param name="versionAvailable">Stream to read glyph header from.</param>
		/// <param name="generator">Glyph offsets table.</param>
		/// <param name="parentCaption">Index of the glyph to read.</param>
		/// <param name="handlerEnabled">Font face to load glyph to.</param>
		/// <param name="urlInitialized">Initial transformation matrix.</param>
		/// <param name="colorDisposed">The rendering buffer.</param>
		private void IncreaseXmlFile(Stream versionAvailable, UInt32[] generator, Int32 parentCaption,
			GlyphDefinition handlerEnabled, PdfMatrix urlInitialized, ExtensibleGraphicPath colorDisposed)
		{
			Byte[] zzSoTable1Val = outputInfo;

			if (parentCaption < 0 || parentCaption + 1 >= generator.Length)
            {
                return;
            }

            UInt32 glyfOffset = generator[parentCaption];

            // Glyph data of 10 bytes or less holds no more than the header, so it is treated as an
            // empty glyph and nothing is drawn.
            if (generator[parentCaption + 1] - glyfOffset <= 10) // No data.
            {
                return;
            }

			Int32 styleOverride = 0;
			Int32 cntVal = 0;

			Int64 zzSeekVal = versionAvailable.Seek(generator[parentCaption], SeekOrigin.Begin);

			// Read glyph header.
			Int16 glyphNCntrs = PdfNumberReader.ReadShort(versionAvailable, zzSoTable1Val);
			// Only 1 to 128 contours are loaded here. Zero means an empty glyph and a negative
			// count marks a composite glyph, so both are skipped.
			if (glyphNCntrs <= 0 || glyphNCntrs > 128)
			{
				return;
			}

			Int16 header1 = PdfNumberReader.ReadShort(versionAvailable, zzSoTable1Val);
			Int16 header2 = PdfNumberReader.ReadShort(versionAvailable, zzSoTable1Val);
			Int16 header3 = PdfNumberReader.ReadShort(versionAvailable, zzSoTable1Val);
			Int16 header4 = PdfNumberReader.ReadShort(versionAvailable, zzSoTable1Val);

			PdfPoint[] zzPdpTable1 = new PdfPoint[4] { new PdfPoint(), new PdfPoint(), new PdfPoint(), new PdfPoint() };
			Int32 i = 0;

			// Read contour end points.
            UInt16[] contourEndPts = new UInt16[(Int32)glyphNCntrs];
            for (i = 0; i < glyphNCntrs; i++)
            {
                contourEndPts[i] = PdfNumberReader.ReadUShort(versionAvailable, zzSoTable1Val);
            }

			// Skip instructions.
			UInt16 instructionLength = PdfNumberReader.ReadUShort(versionAvailable, zzSoTable1Val);
			zzSeekVal = versionAvailable.Seek(instructionLength, SeekOrigin.Current);

			// The point count is the last end point plus one. For example, end points {3, 7} give
			// 8 points.
			Int32 numCoordinates = contourEndPts[contourEndPts.Length - 1] + 1;

			for (i = 0; i < contourEndPts.Length; i++)
			{
				// An end point past the last one would index beyond the point arrays, so such a
				// glyph is rejected.
				if (contourEndPts[i] >= numCoordinates)
				{
					return;
				}
			}

			// Each point needs at least one flag byte, so too short a remainder cannot hold the
			// flags.
			if (versionAvailable.Length - versionAvailable.Position < numCoordinates)
			{
				return;
			}

			// Prepare arrays for points.
			PdfPoint[] points = new PdfPoint[numCoordinates + 4];
			// The four extra slots hold the phantom points appended after the outline points.
			Byte[] flags = new Byte[numCoordinates + 4];

			// Read flags.
			i = 0;
			while (i < numCoordinates) // Read flags.
			{
				Byte flag = (Byte)PdfNumberReader.ReadByte(versionAvailable);
				flags[i] = flag;
				points[i] = new PdfPoint();

				if ((flags[i] & 8) == 8) // repeat flag
				{
					// The next byte specifies the number of
					// additional times the set of flags is to be repeated.
					// So, the effective number of coordinates is: repeatCount+1.
					Byte repeatCount;

					// The repeat count copies the flag to that many following points. Copies
					// beyond the point count are read but dropped.
					for (repeatCount = (Byte)PdfNumberReader.ReadByte(versionAvailable); repeatCount > 0; repeatCount--)
					{
						i++;

						if (i < numCoordinates)
						{
							flags[i] = flag;
							points[i] = new PdfPoint();
						}
					}
				}
				i++;
			}

			Int32 xPos = 0;
			Int32 yPos = 0;

			// Read x coordinates.
			i = 0;
			while (i < numCoordinates)
			{
				xPos = 0;

				// With the short bit set, the x delta is one byte and bit 0x10 gives its sign.
				// Without it, bit 0x10 means the delta is 0, and otherwise a 16-bit signed delta
				// follows.
				if ((flags[i] & 0x02) != 0) // X_SHORT_VECTOR.
				{
					xPos = PdfNumberReader.ReadByte(versionAvailable);

					// If set, the short vector is positive. If not set, the short is negative.
					if ((flags[i] & 0x10) == 0)
					{
						xPos = -xPos;
					}
				}
				else if ((flags[i] & 0x10) == 0) // X_CHANGE_SAME. Current x coordinate is a signed 16-bit delta vector.
				{
					xPos = PdfNumberReader.ReadShort(versionAvailable, zzSoTable1Val);
				}

				// Coordinates are stored as deltas, so they are summed. For example, deltas 10 and
				// -3 give x = 10 and then x = 7.
				styleOverride = styleOverride + xPos;

				points[i].X = styleOverride;

				// The x bits 0x02 and 0x10 are cleared once used. The y bits 0x04 and 0x20 are
				// still needed by the next loop, and the low bits are later read as the outline
				// state.
				flags[i] = (Byte)(flags[i] & ~0x12);

				i++;
			}

			// Read y coordinates.
			i = 0;
			while (i < numCoordinates)
			{
				yPos = 0;

				if ((flags[i] & 0x04) != 0) // Y_SHORT_VECTOR.
				{
					yPos = PdfNumberReader.ReadByte(versionAvailable);

					// If set, the short vector is positive. If not set, the short is negative.
					if ((flags[i] & 0x20) == 0)
					{
						yPos = -yPos;
					}
				}
				else if ((flags[i] & 0x20) == 0) // Y_CHANGE_SAME. Current y coordinate is a signed 16-bit delta vector.
				{
					yPos = PdfNumberReader.ReadShort(versionAvailable, zzSoTable1Val);
				}

				cntVal = cntVal + yPos;

				points[i].Y = cntVal;

				// The same mask is applied again. Only bits 0x02 and 0x10 are cleared, so the low
				// two bits stay for the outline walk.
				flags[i] = (Byte)(flags[i] & ~0x12);

				i++;
			}

			// Copy phantom points.
			Array.Copy(zzPdpTable1, 0, points, numCoordinates, 4);
			numCoordinates += 4;

			// All points, including the phantom points, are shifted so that the first phantom
			// point sits at x = 0.
			if (zzPdpTable1[0].X != 0.0d)
			{
				Double xOffset = zzPdpTable1[0].X;
				for (i = 0; i < numCoordinates; i++)
				{
					points[i].X -= xOffset;
				}
			}

			// Transform points.
			if (urlInitialized != null)
			{
				urlInitialized.TransformPoints(points);
			}

			// Any exception while building the outline is swallowed, so the glyph is simply left
			// out of the face.
			try
			{
				if (GenerateTreeNode(contourEndPts, points, flags, colorDisposed))
				{
					handlerEnabled.DeployAspect.Add(colorDisposed.FormatConfig());
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Loads complex glyph definition.
		/// </summary>
		/// <param name="versionAvailable">Stream to read glyph header from.</param>
		/// <param name="generator">Glyph offsets table.</param>
		/// <param name="parentCaption">Font face to load glyph to.</param>
		/// <param name="handlerEnabled">Initial transformation matrix.</param>
		/// <param name="urlInitialized">The rendering buffer.</param>
		/// <param name="colorDisposed">Set of rendered complex glyphs. Prevents infinite recursion.</param>
		private void NavigateSelection(Stream versionAvailable, UInt32[] generator, GlyphDefinition parentCaption, PdfMatrix handlerEnabled,
			ExtensibleGraphicPath urlInitialized, HashSet<Int32> colorDisposed)
		{
			OtfCompositeGlyph readOffset = null;

			UInt16 compositeFlags = 0;
			List<OtfCompositeGlyph> innerText = new List<OtfCompositeGlyph>();

            // These four reads skip the bounding box. The stream must already sit right after the
            // contour count.
            PdfNumberReader.ReadShort(versionAvailable, outputInfo);
            PdfNumberReader.ReadShort(versionAvailable, outputInfo);
            PdfNumberReader.ReadShort(versionAvailable, outputInfo);
            PdfNumberReader.ReadShort(versionAvailable, outputInfo);
			do
			{
				readOffset = new OtfCompositeGlyph();
				innerText.Add(readOffset);

				compositeFlags = PdfNumberReader.ReadUShort(versionAvailable, outputInfo);

				readOffset.Flags = compositeFlags;
				readOffset.GlyphIndex = PdfNumberReader.ReadUShort(versionAvailable, outputInfo);

				readOffset.XScale = 1.0d;
				readOffset.YScale = 1.0d;

				if ((compositeFlags & 0x0001) == 0x0001) // ARG_1_AND_2_ARE_WORDS. // Args are words.
				{
					readOffset.Argument1 = PdfNumberReader.ReadShort(versionAvailable, outputInfo);
					readOffset.Argument2 = PdfNumberReader.ReadShort(versionAvailable, outputInfo);
				}
				else
				{
					readOffset.Argument1 = (SByte)PdfNumberReader.ReadByte(versionAvailable);
					readOffset.Argument2 = (SByte)PdfNumberReader.ReadByte(versionAvailable);
				}

				// Apply scaling.
				if ((compositeFlags & 0x0008) == 0x0008) // WE_HAVE_A_SCALE.
				{
					readOffset.XScale = PdfNumberReader.ReadF2Dot14(versionAvailable, outputInfo);
					readOffset.YScale = readOffset.XScale;
				}
				else if ((compositeFlags & 0x0040) == 0x0040) // WE_HAVE_AN_X_AND_Y_SCALE.
				{
					readOffset.XScale = PdfNumberReader.ReadF2Dot14(versionAvailable, outputInfo);
					readOffset.YScale = PdfNumberReader.ReadF2Dot14(versionAvailable, outputInfo);
				}
				else if ((compositeFlags & 0x0080) == 0x0080 || compositeFlags == 0x110F) // WE_HAVE_A_TWO_BY_TWO.
				{
					readOffset.XScale = PdfNumberReader.ReadF2Dot14(versionAvailable, outputInfo);
					readOffset.Scale01 = PdfNumberReader.ReadF2Dot14(versionAvailable, outputInfo);
					readOffset.Scale10 = PdfNumberReader.ReadF2Dot14(versionAvailable, outputInfo);
					readOffset.YScale = PdfNumberReader.ReadF2Dot14(versionAvailable, outputInfo);
				}
			}
			while ((compositeFlags & 0x0020) != 0);	// MORE_COMPONENTS. // More glyph is associated.

			// These values are reset for each component, so a component without scale or offset
			// flags uses the identity scale and a zero offset.
			Double xScale = 1.0d;
			Double yScale0Val = 0.0d;
			Double scale10Val = 0.0d;
			Double scale11Val = 1.0d;
			Double xOffset = 0.0d;
			Double yOffset = 0.0d;

			Int32 glyphIndex;

			for (Int32 i = 0; i < innerText.Count; i++)
			{
				readOffset = innerText[i];

				glyphIndex = readOffset.GlyphIndex;

				xScale = 1.0d;
				yScale0Val = 0.0d;
				scale10Val = 0.0d;
				scale11Val = 1.0d;
				xOffset = 0.0d;
				yOffset = 0.0d;

				// When the arguments are not x/y values, the offset stays zero.
				if ((readOffset.Flags & 0x0002) == 0x0002) // ARGS_ARE_XY_VALUES.
				{
					xOffset = readOffset.Argument1;
					yOffset = readOffset.Argument2;
				}

				if ((readOffset.Flags & 0x0008) == 0x0008 || (readOffset.Flags & 0x0040) == 0x0040) // WE_HAVE_A_SCALE | WE_HAVE_AN_X_AND_Y_SCALE.
				{
					xScale = readOffset.XScale;
					scale11Val = readOffset.YScale;
				}

				if ((readOffset.Flags & 0x0080) == 0x0080 || readOffset.Flags == 0x110F) // WE_HAVE_A_TWO_BY_TWO.
				{
					xOffset = readOffset.Argument1;
					yOffset = readOffset.Argument2;
					xScale = readOffset.XScale;
					yScale0Val = readOffset.Scale01;
					scale10Val = readOffset.Scale10;
					scale11Val = readOffset.YScale;
				}

				var xm = new PdfMatrix(xScale,
					yScale0Val,
					scale10Val,
					scale11Val,
					xOffset,
					yOffset);

				if (handlerEnabled != null)
				{
					// The component matrix is combined with the parent's matrix, so nested
					// components are placed relative to their parent.
					xm.Multiply(handlerEnabled);
				}

				if (glyphIndex >= 0 && glyphIndex + 1 < generator.Length)
				{
					// If glyph was already processed we must skip it to avoid infinite recursion.
					if (!colorDisposed.Contains(glyphIndex))
					{
						// The index is added before recursing and removed after. This blocks
						// cycles through the same glyph but still lets sibling components share a
						// glyph.
						var xzdddIsFAdded0 = colorDisposed.Add(glyphIndex);

						UInt32 glyfOffset = generator[glyphIndex];

						if (generator[glyphIndex + 1] > glyfOffset + 10)
						{
							if ((UInt64)glyfOffset < (UInt64)versionAvailable.Length)
							{
								var seek1 = versionAvailable.Seek(generator[glyphIndex], SeekOrigin.Begin);

								// Number of contours of glyph outline. If numContours is greater than or equal to 0, this is a single glyph;
								// If negative, this is a composite glyph.
								Int16 contourNumValue = PdfNumberReader.ReadShort(versionAvailable, outputInfo);

								// Only positive counts are loaded as simple glyphs. All other
								// counts go through the composite reader.
								if (contourNumValue > 0) // Simple glyph.
								{
									// Move back 2 bytes.
									var seek2 = versionAvailable.Seek(-2, SeekOrigin.Current);

									// The path is cleared for each component because the
									// simple-glyph loader adds each finished path to the face
									// separately.
									urlInitialized.ClearEditor();

									// Load simple glyph.
									IncreaseXmlFile(versionAvailable, generator, glyphIndex, parentCaption, xm, urlInitialized);
								}
								else // Complex glyph.
								{
									// The stream now sits after the contour count, which is where
									// the composite reader expects it.
									NavigateSelection(versionAvailable, generator, parentCaption, xm, urlInitialized, colorDisposed); // Recursive call.
								}
							}
						}

						var xzdddIsFRemoved1 = colorDisposed.Remove(glyphIndex);
					}
				}
			}
		}

		/// <summary>
		/// Builds tree from node markers.
		/// </summary>
		/// <param name="versionAvailable">Index of contour end markers.</param>
		/// <param name="generator">Glyph points.</param>
		/// <param name="parentCaption">Node markers.</param>
		/// <param name="handlerEnabled">The rendering buffer.</param>
		private Boolean GenerateTreeNode(UInt16[] versionAvailable, PdfPoint[] generator, Byte[] parentCaption, ExtensibleGraphicPath handlerEnabled)
		{
            Int32 i = 0;

			// Generate tree for each contour separately.
			// Start and End are markers of the start point and end point of each contour.
			for (Int32 j = 0; j < versionAvailable.Length; j++)
			{
				Boolean error = true;

				Int32 end = versionAvailable[j];

				// Here i is the first point of the current contour.
				Double x = generator[i].X;
				Double y = generator[i].Y;

				Double x2 = generator[end].X;
				Double y2 = generator[end].Y;
				Double x22 = x;
				Double y22 = y;

                Byte containToken = (Byte)(parentCaption[i] & (Byte)0x03); // ON_CURVE | OFF_CURVE.

                if (containToken == (Byte)OutlineState.Undefined)
				{
					return false;
				}

				// When the first point is off-curve and the last is on-curve, the walk starts at
				// the last point and that point is dropped from the end. Otherwise it starts at
				// the midpoint of the two, e.g. (0,0) and (10,4) give (5,2).
				if (containToken == (Byte)OutlineState.OutboundControl) // OffCurve.
				{
					Byte containToken2;

					containToken2 = (Byte)(parentCaption[end] & (Byte)0x03); // ON_CURVE | OFF_CURVE.

					if (containToken2 == (Byte)OutlineState.InboundControl) // OnCurve.
					{
						x = x2;
						y = y2;

						end = (Int32)(end - 1); // Check next.
					}
					else // OffCurve or Undefined.
					{
						// Middle.
						x = ((x + x2) / 2.0d);
						y = ((y + y2) / 2.0d);
						x2 = x;
						y2 = y;
					}

					// Stepping back one means the first increment of the walk revisits the
					// contour's first point.
					i -= 1; // Check previous.
				}

				// Located in somewhere middle point of the beginning and end.
				handlerEnabled.QuoteNode(x, y);

				while (i < end)
				{
					i += 1;

					containToken = (Byte)(parentCaption[i] & (Byte)0x03); // ON_CURVE | OFF_CURVE.

					if (containToken == (Byte)OutlineState.InboundControl) // OnCurve.
					{
						handlerEnabled.ShowDevice(generator[i].X, generator[i].Y);
						continue;
					}
					else if (containToken == (Byte)OutlineState.OutboundControl) // OffCurve.
					{
						Boolean handled = false;

						x22 = generator[i].X;
						y22 = generator[i].Y;

						// Connect control point to another control point.
						// Add middle (on) node and continue.
						while (i < end)
						{
							i += 1;

							containToken = (Byte)(parentCaption[i] & (Byte)0x03); // ON_CURVE | OFF_CURVE.

							// Get next control point.
							Double nextX = generator[i].X;
							Double nextY = generator[i].Y;

							if (containToken == (Byte)OutlineState.InboundControl) // OnCurve.
							{
								handlerEnabled.TogglePartition(x22, y22, nextX, nextY);
								handled = true;
								break;
							}
							else if (containToken != (Byte)OutlineState.OutboundControl)
							{
								return false;
							}

							// Halfway between points.
							Double cx = (x22 + nextX) / 2.0d;
							Double cy = (y22 + nextY) / 2.0d;

							handlerEnabled.TogglePartition(x22, y22, cx, cy);

							x22 = nextX;
							y22 = nextY;
						}

						if (handled)
						{
							continue;
						}

						// The contour ended on an off-curve point, so the curve closes back to the
						// start point.
						handlerEnabled.TogglePartition(x22, y22, x, y);

						error = false;
						break;
					}
					else
					{
						// No more nodes.
						// Close contour.

						if (i + 1 > end || (parentCaption[i + 1] & (Byte)0x03) != (Byte)OutlineState.Undefined)
						{
							return false;
						}

						// Middle.
						Double mx = generator[i].X;
						Double my = generator[i].Y;

						// Get control point.
						i += 2;

						Double cx = generator[i - 1].X;
						Double cy = generator[i - 1].Y;

						if (i <= end)
						{
							// Get next middle point.
							Double nx = generator[i].X;
							Double ny = generator[i].Y;

							handlerEnabled.DisconnectOutline(mx, my, cx, cy, nx, ny);
						}
						else
						{
							// A cubic segment that runs past the contour end closes back to the
							// start point.
							handlerEnabled.DisconnectOutline(mx, my, cx, cy, x, y);
							error = false;
							break;
						}
					}
				}

				// A contour not closed by a curve is closed with a line back to its start.
				if (error)
				{
					handlerEnabled.ShowDevice(x, y);
				}

				// The next contour starts right after this contour's end point, whatever the walk
				// did to i.
				i = (Int32)versionAvailable[j] + 1;
			}

			handlerEnabled.OrderStub();
            handlerEnabled.BuildTextFile();

			return true;
        }
    }
}
