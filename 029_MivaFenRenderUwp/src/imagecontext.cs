/*
 * Parses TrueType-style glyph outlines from a stream into an ExtensibleGraphicPath, using an
 * offset table indexed by glyph number. UncheckProcess decodes a simple glyph's contour ends,
 * flags and delta coordinates, transforms the points and hands them to PrintXmlFile, which walks
 * each contour and emits path segments. ReduceComponent reads a composite glyph's component list
 * and builds one matrix per component, combined with the parent matrix. It then dispatches each
 * component to UncheckProcess or, recursively, to itself, while activeComponents lets a cycle of
 * references be skipped.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Services;

namespace MivaFen.Render.Uwp
{
	internal class ImageContext
	{
		/// <summary>
		/// Fixed 32-byte buffer passed to every PdfNumberReader call that takes one.
		/// </summary>
		byte[] dataHeader;
		AddinHelper wrapperSet;
		/// <summary>
		/// Glyph indices of composites currently being expanded; each is added before recursing and
		/// removed in a finally block.
		/// </summary>
		HashSet<int> activeComponents = new HashSet<int>();

		internal ImageContext(AddinHelper dataHeader)
		{
			wrapperSet = dataHeader;
			this.dataHeader = new byte[32];
		}

		/// <summary>
		/// Glyph n spans stream offsets wrapperSet[n] to wrapperSet[n+1], and variableHandle is the
		/// glyph index. On success the finished path is added to firstLine.UncheckTeltanex; a
		/// rejected glyph returns with nothing added.
		/// </summary>
		void UncheckProcess(Stream dataHeader, uint[] wrapperSet, int variableHandle, GlyphDefinition firstLine, PdfMatrix keywordsHeader, ExtensibleGraphicPath filterSet)
		{
			PdfPoint[] pdfPointG;
			byte[] flags;
			uint num2;
			int numberOfContours;
			int i;
			int j;
			// Offsets n and n+1 must both exist, and a glyph of 10 bytes or fewer (offsets 100 and
			// 110, for example) is treated as having no outline.
			if ((variableHandle < 0) || ((variableHandle + 1) >= wrapperSet.Length))
			{
				return;
			}
			uint num = wrapperSet[variableHandle];
			num2 = wrapperSet[variableHandle + 1];
			if ((num2 - num) <= 10)
			{
				return;
			}
			long pos = dataHeader.Seek((long)wrapperSet[variableHandle], SeekOrigin.Begin);
			// Contour count; only 1 through 128 contours are accepted, and the four shorts after
			// it are read and discarded.
			short num7 = PdfNumberReader.ReadShort(dataHeader, this.dataHeader);
			if ((num7 <= 0) || (num7 > 0x80))
			{
				return;
			}
			PdfNumberReader.ReadShort(dataHeader, this.dataHeader);
			PdfNumberReader.ReadShort(dataHeader, this.dataHeader);
			PdfNumberReader.ReadShort(dataHeader, this.dataHeader);
			PdfNumberReader.ReadShort(dataHeader, this.dataHeader);
			// Four extra points are appended after the outline points, so the point and flag
			// arrays are sized count plus four.
			PdfPoint[] pdfPointArray = new PdfPoint[] { new PdfPoint(), new PdfPoint(), new PdfPoint(), new PdfPoint() };
			ushort[] contourEndPoint = new ushort[num7];
			i = 0;
			while (i < num7)
			{
				contourEndPoint[i] = PdfNumberReader.ReadUShort(dataHeader, this.dataHeader);
				// End-point indices must not decrease; a decreasing pair aborts the glyph.
				if ((i > 0) && (contourEndPoint[i] < contourEndPoint[i - 1]))
				{
					return;
				}
				i++;
			}
			int length = PdfNumberReader.ReadUShort(dataHeader, this.dataHeader);
            // Skips the instruction bytes whose length was just read.
            dataHeader.Seek(length, SeekOrigin.Current);
			// Despite its name, this is the point count: last end index plus one, so end points 3
			// and 7 give 8 points.
			numberOfContours = contourEndPoint[contourEndPoint.Length - 1] + 1;
			// Each point needs at least one flag byte, so a stream with fewer bytes left than
			// points is rejected early.
			if ((dataHeader.Length - dataHeader.Position) < numberOfContours)
			{
				return;
			}
			pdfPointG = new PdfPoint[numberOfContours + 4];
			flags = new byte[numberOfContours + 4];
			i = 0;
			while (i < numberOfContours)
			{
				byte flags_ = (byte)PdfNumberReader.ReadByte(dataHeader);
				flags[i] = flags_;
				pdfPointG[i] = new PdfPoint();
				// Bit 8 means a repeat-count byte follows, and the same flag is copied to that
				// many following points, stopping at the array end. The outer i++ then moves past
				// the last copy.
				if ((flags[i] & 8) == 8)
				{
					j = (byte)PdfNumberReader.ReadByte(dataHeader);
					while (j > 0)
					{
						i++;
						if (i < numberOfContours)
						{
							flags[i] = flags_;
							pdfPointG[i] = new PdfPoint();
						}
						j--;
					}
				}
				i++;
			}
			int num6 = 0;
			int num5 = 0;
			for (i = 0; i < numberOfContours; i++)
			{
				num6 = 0;
				// With bit 2 set, a one-byte magnitude follows, negated unless bit 0x10 is set.
				// Without bit 2, bit 0x10 means a zero delta; otherwise a signed short follows.
				// Deltas accumulate, so deltas 10 and -3 give X values 10 and 7.
				if ((flags[i] & 2) != 0)
				{
					num6 = PdfNumberReader.ReadByte(dataHeader);
					if ((flags[i] & 0x10) == 0)
					{
						num6 = -num6;
					}
				}
				else if ((flags[i] & 0x10) == 0)
				{
					num6 = PdfNumberReader.ReadShort(dataHeader, this.dataHeader);
				}
				num5 += num6;
				pdfPointG[i].X = num5;
				// The mask -19 is ~0x12, clearing bits 0x02 and 0x10, so the low two bits
				// PrintXmlFile tests keep only bit 0.
				flags[i] = (byte)(flags[i] & -19);
			}
			num6 = 0;
			num5 = 0;
			for (i = 0; i < numberOfContours; i++)
			{
				num6 = 0;
				// Same scheme as for X, using bit 4 for a one-byte delta and bit 0x20 for sign or
				// zero.
				if ((flags[i] & 4) != 0)
				{
					num6 = PdfNumberReader.ReadByte(dataHeader);
					if ((flags[i] & 0x20) == 0)
					{
						num6 = -num6;
					}
				}
				else if ((flags[i] & 0x20) == 0)
				{
					num6 = PdfNumberReader.ReadShort(dataHeader, this.dataHeader);
				}
				num5 += num6;
				pdfPointG[i].Y = num5;
				flags[i] = (byte)(flags[i] & -19);
			}
			Array.Copy(pdfPointArray, 0, pdfPointG, numberOfContours, 4);
			numberOfContours += 4;
			// When the first extra point has a nonzero X, every point is shifted left by that
			// amount.
			if (pdfPointArray[0].X != 0.0)
			{
				double num3 = pdfPointArray[0].X;
				for (i = 0; i < numberOfContours; i++)
				{
					pdfPointG[i].X = pdfPointG[i].X - num3;
				}
			}
			if (keywordsHeader != null)
			{
				keywordsHeader.TransformPoints(pdfPointG);
			}
			// Any exception while building the outline is swallowed, so the glyph adds nothing.
			try
			{
				if (PrintXmlFile(contourEndPoint, pdfPointG, flags, filterSet))
				{
					firstLine.UncheckTeltanex.Add(filterSet.ReduceMethod());
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Expects the stream positioned just after the composite glyph's contour count; firstLine
		/// is the parent matrix, or null at the top level.
		/// </summary>
		void ReduceComponent(Stream dataHeader, uint[] wrapperSet, GlyphDefinition variableHandle, PdfMatrix firstLine, ExtensibleGraphicPath keywordsHeader)
		{
			OtfCompositeGlyph otfComponentGlyph = null;
			ushort num = 0;
			List<OtfCompositeGlyph> list = new List<OtfCompositeGlyph>();
			PdfNumberReader.ReadShort(dataHeader, this.dataHeader);
			PdfNumberReader.ReadShort(dataHeader, this.dataHeader);
			PdfNumberReader.ReadShort(dataHeader, this.dataHeader);
			PdfNumberReader.ReadShort(dataHeader, this.dataHeader);
			// Each record holds flags and a component glyph index. Reading continues while bit
			// 0x20 is set, so at least one component is always read.
			do
			{
				otfComponentGlyph = new OtfCompositeGlyph();
				list.Add(otfComponentGlyph);
				ushort num7 = PdfNumberReader.ReadUShort(dataHeader, this.dataHeader);
				num = num7;
				otfComponentGlyph.Flags = num;
				otfComponentGlyph.GlyphIndex = PdfNumberReader.ReadUShort(dataHeader, this.dataHeader);
				otfComponentGlyph.XScale = 1.0;
				otfComponentGlyph.YScale = 1.0;
				// Bit 1 selects two signed shorts as arguments; otherwise two signed bytes are
				// read.
				if ((num & 1) == 1)
				{
					OtfCompositeGlyph glyph3 = otfComponentGlyph;
					short num14 = PdfNumberReader.ReadShort(dataHeader, this.dataHeader);
					glyph3.Argument1 = num14;
					otfComponentGlyph.Argument2 = PdfNumberReader.ReadShort(dataHeader, this.dataHeader);
				}
				else
				{
					otfComponentGlyph.Argument1 = (sbyte)PdfNumberReader.ReadByte(dataHeader);
					otfComponentGlyph.Argument2 = (sbyte)PdfNumberReader.ReadByte(dataHeader);
				}
				// Bit 8 reads one F2Dot14 scale for both axes, bit 0x40 separate X and Y scales,
				// and bit 0x80 (or flags exactly 0x110F) a full 2x2 matrix. Otherwise both scales
				// stay 1.
				if ((num & 8) == 8)
				{
					OtfCompositeGlyph glyph2 = otfComponentGlyph;
					double num13 = PdfNumberReader.ReadF2Dot14(dataHeader, this.dataHeader);
					glyph2.XScale = num13;
					otfComponentGlyph.YScale = otfComponentGlyph.XScale;
				}
				else if ((num & 0x40) == 0x40)
				{
					OtfCompositeGlyph glyph4 = otfComponentGlyph;
					double num12 = PdfNumberReader.ReadF2Dot14(dataHeader, this.dataHeader);
					glyph4.XScale = num12;
					OtfCompositeGlyph glyph5 = otfComponentGlyph;
					double num11 = PdfNumberReader.ReadF2Dot14(dataHeader, this.dataHeader);
					glyph5.YScale = num11;
				}
				else if (((num & 0x80) == 0x80) || (num == 0x110F))
				{
					OtfCompositeGlyph glyph = otfComponentGlyph;
					double num10 = PdfNumberReader.ReadF2Dot14(dataHeader, this.dataHeader);
					glyph.XScale = num10;
					OtfCompositeGlyph glyph7 = otfComponentGlyph;
					double num9 = PdfNumberReader.ReadF2Dot14(dataHeader, this.dataHeader);
					glyph7.Scale01 = num9;
					OtfCompositeGlyph glyph8 = otfComponentGlyph;
					double num8 = PdfNumberReader.ReadF2Dot14(dataHeader, this.dataHeader);
					glyph8.Scale10 = num8;
					otfComponentGlyph.YScale = PdfNumberReader.ReadF2Dot14(dataHeader, this.dataHeader);
				}
			}
			while ((num & 0x20) != 0);
			// These values are reset for each component.
			double xScale = 1.0;
			double scale01 = 0.0;
			double scale10 = 0.0;
			double yScale = 1.0;
			double dx = 0.0;
			double dy = 0.0;
			int count = list.Count;
			for (int i = 0; i < count; i++)
			{
				OtfCompositeGlyph glyph9 = list[i];
				otfComponentGlyph = glyph9;
				int index = otfComponentGlyph.GlyphIndex;
				xScale = 1.0; scale01 = 0.0; scale10 = 0.0; yScale = 1.0; dx = 0.0; dy = 0.0;
				// Arguments become the offset only when bit 2 is set; otherwise dx and dy stay
				// zero.
				if ((otfComponentGlyph.Flags & 2) == 2)
				{
					dx = otfComponentGlyph.Argument1;
					dy = otfComponentGlyph.Argument2;
				}
				if (((otfComponentGlyph.Flags & 8) == 8) || ((otfComponentGlyph.Flags & 0x40) == 0x40))
				{
					xScale = otfComponentGlyph.XScale;
					yScale = otfComponentGlyph.YScale;
				}
				// The 2x2 case takes the arguments as offsets whether or not bit 2 is set.
				if (((otfComponentGlyph.Flags & 0x80) == 0x80) || (otfComponentGlyph.Flags == 0x110F))
				{
					dx = otfComponentGlyph.Argument1;
					dy = otfComponentGlyph.Argument2;
					xScale = otfComponentGlyph.XScale;
					scale01 = otfComponentGlyph.Scale01;
					scale10 = otfComponentGlyph.Scale10;
					yScale = otfComponentGlyph.YScale;
				}
				// Example: bits 2 and 8 with arguments 5 and -3 and scale 0.5 give matrix (0.5, 0,
				// 0, 0.5, 5, -3).
				PdfMatrix matrix = new PdfMatrix(xScale, scale01, scale10, yScale, dx, dy);
				if (firstLine != null)
				{
					// Multiplying by the parent matrix makes nested composites accumulate their
					// transforms.
					matrix.Multiply(firstLine);
				}
				if ((index >= 0) && ((index + 1) < wrapperSet.Length))
				{
					uint structure = wrapperSet[index];
					uint num2 = wrapperSet[index + 1];
					// Same range rules as UncheckProcess, plus the start offset must lie inside
					// the stream.
					if (num2 > (structure + 10))
					{
						ulong num15 = structure;
						long length = dataHeader.Length;
						if ((long)num15 < length)
						{
							long pos = dataHeader.Seek(wrapperSet[index], SeekOrigin.Begin);
							// A positive contour count marks a simple glyph, and SplitWindow runs
							// on the shared path before it is decoded. Otherwise the component is
							// expanded recursively only if its index was not already in
							// activeComponents, so a composite referring back to one still in
							// progress is skipped.
							if (PdfNumberReader.ReadShort(dataHeader, this.dataHeader) > 0)
							{
								long num4 = dataHeader.Seek(-2L, SeekOrigin.Current);
								keywordsHeader.SplitWindow();
								UncheckProcess(dataHeader, wrapperSet, index, variableHandle, matrix, keywordsHeader);
							}
							else if (activeComponents.Add(index))
							{
								try
								{
									ReduceComponent(dataHeader, wrapperSet, variableHandle, matrix, keywordsHeader);
								}
								finally
								{
									activeComponents.Remove(index);
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// dataHeader holds contour end indices, wrapperSet the points, and variableHandle the
		/// flags, of which only the low two bits are tested (1 on-curve, 0 off-curve). Returns
		/// false on any other pattern, possibly after some segments were already emitted.
		/// </summary>
		bool PrintXmlFile(ushort[] dataHeader, PdfPoint[] wrapperSet, byte[] variableHandle, ExtensibleGraphicPath firstLine)
		{
			double num4;
			double num5;
			double num6;
			double num7;
			double num8;
			double num9;
			int index = 0;
			for (int i = 0; i < dataHeader.Length; i++)
			{
				bool closePath = true;
				int endIndex = dataHeader[i];
				num4 = wrapperSet[index].X;
				num5 = wrapperSet[index].Y;
				num6 = wrapperSet[endIndex].X;
				num7 = wrapperSet[endIndex].Y;
				num8 = num4;
				num9 = num5;
				// A contour starting off-curve begins at its last point if that point is on-curve,
				// and that point is then left out of the walk. Otherwise it begins at the midpoint
				// of the first and last points, so (0,0) and (10,20) start at (5,10). Either way
				// index steps back so the walk revisits the first point.
				switch ((variableHandle[index] & 3))
				{
					case 2:
						{
							return false;
						}
					case 0:
						{
							if ((variableHandle[endIndex] & 3) == 1)
							{
								num4 = num6;
								num5 = num7;
								endIndex--;
							}
							else
							{
								num4 = (num4 + num6) / 2.0;
								num5 = (num5 + num7) / 2.0;
								num6 = num4;
								num7 = num5;
							}
							index--;
							break;
						}
				}
				firstLine.FindActivator(num4, num5);
				while (index < endIndex)
				{
					index++;
					byte flags = (byte)(variableHandle[index] & 3);
					if (flags == 1)
					{
						firstLine.PublishTeltanex(wrapperSet[index].X, wrapperSet[index].Y);
					}
					else if (flags == 0)
					{
						// A run of off-curve points emits SortMemory with each point and the
						// midpoint to the next; an on-curve point ends the run with
						// SortMemory(control, that point). Off-curve (0,0) then (10,20) gives
						// SortMemory(0,0,5,10).
						bool drawn = false;
						num8 = wrapperSet[index].X;
						num9 = wrapperSet[index].Y;
						while (index < endIndex)
						{
							index++;
							flags = (byte)(variableHandle[index] & 3);
							double num2 = wrapperSet[index].X;
							double num3 = wrapperSet[index].Y;
							if (flags == 1)
							{
								firstLine.SortMemory(num8, num9, num2, num3);
								drawn = true;
								break;
							}
							if (flags != 0)
							{
								return false;
							}
							double midX = (num8 + num2) / 2.0;
							double midY = (num9 + num3) / 2.0;
							firstLine.SortMemory(num8, num9, midX, midY);
							num8 = num2;
							num9 = num3;
						}
						// A run that reaches the contour end curves back to the start point, so
						// the closing PublishTeltanex is skipped.
						if (!drawn)
						{
							firstLine.SortMemory(num8, num9, num4, num5);
							closePath = false;
							break;
						}
					}
					else
					{
						// Any other flag value needs the next point's low bits to be 2. Three
						// points then go to ExtractNetwork, with the start point as the third when
						// the contour runs out.
						if (((index + 1) > endIndex) || ((variableHandle[index + 1] & 3) != 2))
						{
							return false;
						}
						index += 2;
						double num10 = wrapperSet[index - 2].X;
						double num11 = wrapperSet[index - 2].Y;
						double num12 = wrapperSet[index - 1].X;
						double num13 = wrapperSet[index - 1].Y;
						if (index <= endIndex)
						{
							double num14 = wrapperSet[index].X;
							double num15 = wrapperSet[index].Y;
							firstLine.ExtractNetwork(num10, num11, num12, num13, num14, num15);
						}
						else
						{
							firstLine.ExtractNetwork(num10, num11, num12, num13, num4, num5);
							closePath = false;
							break;
						}
					}
				}
				if (closePath)
				{
					firstLine.PublishTeltanex(num4, num5);
				}
				// Uses the stored end index rather than endIndex, which may have been reduced
				// above.
				index = dataHeader[i] + 1;
			}
			firstLine.UncheckSelection();
			firstLine.HideTreeNode();
			return true;
		}
	}
}
