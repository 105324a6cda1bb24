/*
 * Reads TrueType glyph outlines from a font stream and turns them into path commands on an
 * ExtensibleGraphicPath. CheckToolbox walks a composite glyph's component records, builds each
 * component's matrix combined with the parent's, and sends each component either to RegisterAspect
 * (simple glyph) or back into itself (nested composite). RegisterAspect decodes contour end
 * points, flags and delta-coded coordinates, transforms the points and hands them to
 * UncheckAssistant, which emits each contour as line, quadratic and cubic segments. The uint array
 * holds glyph start offsets, so glyph i spans entries i and i+1, and every multi-byte read passes
 * the same 32-byte scratch buffer.
 */
using System;
using System.IO;
using System.Collections.Generic;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Services;

namespace MivaFen.Render.Mono
{
	internal class ConnectionConverter
	{
		/// <summary>
		/// Scratch buffer handed to every PdfNumberReader call that reads more than one byte.
		/// </summary>
		private byte[] parentUserData;
		private TeltanexStack urlEnabled;

		internal ConnectionConverter(TeltanexStack parentUserData)
		{
			urlEnabled = parentUserData;

			this.parentUserData = new byte[32];
		}


		/// <summary>
		/// Decodes one simple glyph at the given offset-table index, applies the optional matrix
		/// and, if contour conversion succeeds, adds the built path to the glyph definition's
		/// PrintGroup.
		/// </summary>
		private void RegisterAspect(Stream parentUserData, uint[] urlEnabled, int categoryHeader, GlyphDefinition propStoreHeader, PdfMatrix childSyncObject, ExtensibleGraphicPath pathMap)
		{
			if (categoryHeader < 0 || categoryHeader >= urlEnabled.Length)
				return;

			uint propStore = urlEnabled[categoryHeader];

			// A glyph of 10 bytes or fewer holds only its header, so there is no outline to read;
			// equal neighbouring offsets mark an empty glyph.
			if ((urlEnabled[categoryHeader + 1] - propStore) <= 10)
				return;

			parentUserData.Seek(urlEnabled[categoryHeader], SeekOrigin.Begin);
			short contourCount = MivaFen.Services.PdfNumberReader.ReadShort(parentUserData, this.parentUserData);
			// Zero or negative counts are not simple glyphs; composite glyphs are handled by
			// CheckToolbox.
			if (contourCount <= 0 || contourCount > 128)
				return;

			// The four header shorts after the contour count are read only to advance the stream.
			short xMin = MivaFen.Services.PdfNumberReader.ReadShort(parentUserData, this.parentUserData);
			short cmapTable = MivaFen.Services.PdfNumberReader.ReadShort(parentUserData, this.parentUserData);
			short ttFont = MivaFen.Services.PdfNumberReader.ReadShort(parentUserData, this.parentUserData);
			short connectionEnabled = MivaFen.Services.PdfNumberReader.ReadShort(parentUserData, this.parentUserData);

			// Four extra points appended after the outline points; they take part in the offset
			// and matrix steps but are not referenced by any contour.
			PdfPoint[] metricsHeader = new PdfPoint[]
		                               {
		                                	new PdfPoint(),
		                                	new PdfPoint(),
		                                	new PdfPoint(),
		                                	new PdfPoint()
		                               };
			int pointIndex = 0;

			ushort[] ttcIndex = new ushort[contourCount];
			pointIndex = 0;
			while (pointIndex < contourCount)
			{
				ttcIndex[pointIndex] = MivaFen.Services.PdfNumberReader.ReadUShort(parentUserData, this.parentUserData);
				pointIndex++;
			}

			// Instruction bytes come between the end points and the flags and are skipped unread.
			int instructionLength = MivaFen.Services.PdfNumberReader.ReadUShort(parentUserData, this.parentUserData);

			long userData = parentUserData.Seek(instructionLength, SeekOrigin.Current);
			
			// Contour end points are zero-based indices, so end points [3, 7] give 8 points.
			int numPoints = ttcIndex[ttcIndex.Length - 1] + 1;

			// Each point needs at least one flag byte, so fewer bytes than points cannot hold the
			// outline.
			if (parentUserData.Length - parentUserData.Position < numPoints)
				return;

			PdfPoint[] fileHeader = new PdfPoint[numPoints + 4];
			byte[] fileHeaderReadByte = new byte[numPoints + 4];

			pointIndex = 0;
			while (pointIndex < numPoints)
			{
				
				byte fileHeaderAddString = (byte)MivaFen.Services.PdfNumberReader.ReadByte(parentUserData);

				fileHeaderReadByte[pointIndex] = fileHeaderAddString;

				fileHeader[pointIndex] = new PdfPoint();

				// Bit 3 means the next byte is a repeat count: flag 0x09 followed by 3 gives this
				// point and the next three points flag 0x09.
				if ((fileHeaderReadByte[pointIndex] & 8) == 8)
				{
					byte fileHeaderString = (byte)MivaFen.Services.PdfNumberReader.ReadByte(parentUserData);

					while (fileHeaderString > 0)
					{
						pointIndex++;
						// The bound check stops a large repeat count from writing past the arrays;
						// pointIndex still advances, ending the loop.
						if (pointIndex < numPoints)
						{
							fileHeaderReadByte[pointIndex] = fileHeaderAddString;
							fileHeader[pointIndex] = new PdfPoint();
						}

						fileHeaderString--;
					}
				}                
				pointIndex++;
			}

			int delta = 0;
			int coordinate = 0;
			pointIndex = 0;
			while (pointIndex < numPoints)
			{
				delta = 0;
				// Bit 1 means a one-byte magnitude whose sign comes from bit 4 (clear is
				// negative); without bit 1, bit 4 set means the coordinate repeats and clear means
				// a signed short follows. With flag 0x02 and byte 5, delta is -5.
				if ((fileHeaderReadByte[pointIndex] & 2) != 0)
				{
					delta = MivaFen.Services.PdfNumberReader.ReadByte(parentUserData);

					if ((fileHeaderReadByte[pointIndex] & 16) == 0)
						delta = -delta;
				} 
				else if ((fileHeaderReadByte[pointIndex] & 16) == 0)
				{
					delta = MivaFen.Services.PdfNumberReader.ReadShort(parentUserData, this.parentUserData);
				}

				coordinate = coordinate + delta;

				fileHeader[pointIndex].X = coordinate;
				// Clearing bits 1 and 4 leaves only the on-curve bit among the low two bits that
				// UncheckAssistant tests.
				fileHeaderReadByte[pointIndex] = (byte)(fileHeaderReadByte[pointIndex] & (~(2 | 16)));

				pointIndex++;
			}

			delta = 0;
			coordinate = 0;
			pointIndex = 0;
			while (pointIndex < numPoints)
			{
				delta = 0;
				// Same scheme as X, using bit 2 for the short form and bit 5 for sign or repeat.
				if ((fileHeaderReadByte[pointIndex] & 4) != 0)
				{
					delta = MivaFen.Services.PdfNumberReader.ReadByte(parentUserData);

					if ((fileHeaderReadByte[pointIndex] & 32) == 0)
						delta = -delta;
				}
				else if ((fileHeaderReadByte[pointIndex] & 32) == 0)
				{
					delta = MivaFen.Services.PdfNumberReader.ReadShort(parentUserData, this.parentUserData);
				}

				coordinate = coordinate + delta;
				fileHeader[pointIndex].Y = coordinate;
				fileHeaderReadByte[pointIndex] = (byte)(fileHeaderReadByte[pointIndex] & (~(2 | 16)));

				pointIndex++;
			}

			Array.Copy(metricsHeader, 0, fileHeader, numPoints, 4);

			numPoints += 4;

			// A non-zero X on the first appended point shifts every point, appended ones included,
			// left by that amount.
			if (metricsHeader[0].X != 0)
			{
				double offsetX = metricsHeader[0].X;

				pointIndex = 0;
				while (pointIndex < numPoints)
				{
					fileHeader[pointIndex].X -= offsetX;

					pointIndex++;
				}
			}

			if (childSyncObject != null)
			{
				childSyncObject.TransformPoints(fileHeader);
			}

			// Any exception while converting contours or building the path leaves this glyph
			// without the outline instead of stopping the caller.
			try
			{
				if (this.UncheckAssistant(ttcIndex, fileHeader, fileHeaderReadByte, pathMap))
					propStoreHeader.PrintGroup.Add(pathMap.BuildCondition());
			}
			catch
			{
			}
		}

		/// <summary>
		/// Reads composite component records from the current stream position, which must be just
		/// past the glyph's contour count, and renders each component through the offset table.
		/// </summary>
		private void CheckToolbox(Stream parentUserData, uint[] urlEnabled, GlyphDefinition categoryHeader, PdfMatrix propStoreHeader, ExtensibleGraphicPath childSyncObject, HashSet<int> pathMap)
		{
			OtfCompositeGlyph item = null;
			ushort flags = 0;

			List<OtfCompositeGlyph> glyfDir = new List<OtfCompositeGlyph>();

			// The four header shorts after the contour count are read only to advance the stream.
			MivaFen.Services.PdfNumberReader.ReadShort(parentUserData, this.parentUserData);
			short format0 = MivaFen.Services.PdfNumberReader.ReadShort(parentUserData, this.parentUserData);

			MivaFen.Services.PdfNumberReader.ReadShort(parentUserData, this.parentUserData);
			short platformID = MivaFen.Services.PdfNumberReader.ReadShort(parentUserData, this.parentUserData);


			do
			{
				item = new OtfCompositeGlyph();

				glyfDir.Add(item);

				flags = MivaFen.Services.PdfNumberReader.ReadUShort(parentUserData, this.parentUserData);

				item.Flags = flags;
				item.GlyphIndex = MivaFen.Services.PdfNumberReader.ReadUShort(parentUserData, this.parentUserData);

				item.XScale = 1;
				item.YScale = 1;

				// Flag 0x01 selects 16-bit arguments; otherwise they are signed bytes.
				if ((flags & 0x01) == 0x01)
				{
					item.Argument1 = MivaFen.Services.PdfNumberReader.ReadShort(parentUserData, this.parentUserData);
					item.Argument2 = MivaFen.Services.PdfNumberReader.ReadShort(parentUserData, this.parentUserData);
				}
				else
				{
					item.Argument1 = (sbyte)MivaFen.Services.PdfNumberReader.ReadByte(parentUserData);
					item.Argument2 = (sbyte)MivaFen.Services.PdfNumberReader.ReadByte(parentUserData);
				}

				// Scale forms are exclusive: 0x08 one uniform F2Dot14 scale, 0x40 separate X and Y
				// scales, 0x80 (or flags exactly 0x110F) a full 2x2 matrix.
				if ((flags & 0x08) == 0x08)
				{
					item.XScale = MivaFen.Services.PdfNumberReader.ReadF2Dot14(parentUserData, this.parentUserData);
					item.YScale = item.XScale;
				}
				else if ((flags & 0x40) == 0x40)
				{
					item.XScale = MivaFen.Services.PdfNumberReader.ReadF2Dot14(parentUserData, this.parentUserData);
					item.YScale = MivaFen.Services.PdfNumberReader.ReadF2Dot14(parentUserData, this.parentUserData);
				}
				else if ((flags & 0x80) == 0x80 || flags == 0x110F)
				{
					item.XScale = MivaFen.Services.PdfNumberReader.ReadF2Dot14(parentUserData, this.parentUserData);
					item.Scale01 = MivaFen.Services.PdfNumberReader.ReadF2Dot14(parentUserData, this.parentUserData);
					item.Scale10 = MivaFen.Services.PdfNumberReader.ReadF2Dot14(parentUserData, this.parentUserData);
					item.YScale = MivaFen.Services.PdfNumberReader.ReadF2Dot14(parentUserData, this.parentUserData);
				}
			}
			while ((flags & 0x0020) != 0);

			double xScale = 1;
			double scale01 = 0;
			double scale10 = 0;
			double yScale = 1;
			double xOffset = 0;
			double yOffset = 0;

			int glyphIndex;

			for (int i = 0; i < glyfDir.Count; i++)
			{
				item = glyfDir[i];
				xScale = 1; scale01 = 0; scale10 = 0; yScale = 1; xOffset = 0; yOffset = 0;
            
				glyphIndex = item.GlyphIndex;

				// Only with flag 0x02 are the arguments used as X and Y offsets; otherwise the
				// offsets stay zero.
				if ((item.Flags & 0x02) == 0x02)
				{
					xOffset = item.Argument1;
					yOffset = item.Argument2;
				}

				if ((item.Flags & 0x08) == 0x08 || (item.Flags & 0x40) == 0x40)
				{
					xScale = item.XScale;
					yScale = item.YScale;
				}

				// The 2x2 form takes both offsets from the arguments whatever flag 0x02 says.
				if ((item.Flags & 0x80) == 0x80 || item.Flags == 0x110F)
				{
					xOffset = item.Argument1;
					yOffset = item.Argument2;
					xScale = item.XScale;
					scale01 = item.Scale01;
					scale10 = item.Scale10;
					yScale = item.YScale;
				}

				PdfMatrix matrix = new PdfMatrix(xScale, scale01, scale10, yScale, xOffset, yOffset);

				// Combining with the parent matrix makes nested components inherit every transform
				// above them.
				if (propStoreHeader != null)
				{
					matrix.Multiply(propStoreHeader);
				}

				if (glyphIndex < 0 || glyphIndex >= urlEnabled.Length)
					continue;

				// pathMap holds the glyphs on the current recursion chain; a component that refers
				// back to one of them is skipped, which stops cycles.
				if (pathMap.Contains(glyphIndex))
					continue;

				bool added = pathMap.Add(glyphIndex);

				uint curConnctionOffset = urlEnabled[glyphIndex];

				// Requires more than a bare header and a start offset inside the stream before
				// seeking.
				if (urlEnabled[glyphIndex + 1] > curConnctionOffset + 10 && curConnctionOffset < parentUserData.Length)
				{
					long userData = parentUserData.Seek(urlEnabled[glyphIndex], SeekOrigin.Begin);
					if (MivaFen.Services.PdfNumberReader.ReadShort(parentUserData, this.parentUserData) > 0)
					{
						// Steps back over the contour count just read, leaving the stream at the
						// glyph start.
						long userData1 = parentUserData.Seek(-2, SeekOrigin.Current);

						childSyncObject.BatchBuildClient();

						this.RegisterAspect(parentUserData, urlEnabled, glyphIndex, categoryHeader, matrix, childSyncObject);
					}
					else
					{
						// Non-positive contour count means a nested composite; the stream is
						// already past its contour count, as this method expects.
						CheckToolbox(parentUserData, urlEnabled, categoryHeader, matrix, childSyncObject, pathMap);
					}
				}

				// Removing after the call lets the same glyph appear again in a sibling component.
				bool removed = pathMap.Remove(glyphIndex);
			}


		}

		/// <summary>
		/// Converts each contour into path calls; returns false on a point type it cannot place,
		/// and true after finishing the path.
		/// </summary>
		private bool UncheckAssistant(ushort[] parentUserData, PdfPoint[] urlEnabled, byte[] categoryHeader, ExtensibleGraphicPath propStoreHeader)
		{
			double prevAnchorX, prevAnchorY, curFlaggedX, curFlaggedY, lastPointX, lastPointY;

			int pointIndex = 0;
            
			for (int i = 0; i < parentUserData.Length; i++)
			{
				bool closeContour = true;

				int contourEnd = parentUserData[i];
				
				prevAnchorX = urlEnabled[pointIndex].X;
				prevAnchorY = urlEnabled[pointIndex].Y;
				curFlaggedX = urlEnabled[contourEnd].X;
				curFlaggedY = urlEnabled[contourEnd].Y;

				lastPointX = prevAnchorX;
				lastPointY = prevAnchorY;

				// Low two flag bits: 1 is an on-curve anchor, 0 a quadratic control point, and
				// other values start a cubic pair.
				byte pointType = (byte)(categoryHeader[pointIndex] & 3);

				if (pointType == 2)
					return false;

				// A contour starting off-curve begins at its last point if that is on-curve,
				// dropping it from the loop, or else at the midpoint: first (0,0) and last (10,20)
				// both off-curve give a start of (5,10).
				if (pointType == 0)
				{
					if ((categoryHeader[contourEnd] & 3) == 1)
					{
						prevAnchorX = curFlaggedX;
						prevAnchorY = curFlaggedY;
						contourEnd--;
					}
					else
					{
						prevAnchorX = (prevAnchorX + curFlaggedX) / 2;
						prevAnchorY = (prevAnchorY + curFlaggedY) / 2;
						curFlaggedX = prevAnchorX;
						curFlaggedY = prevAnchorY;
					}

					// Stepping back makes the loop's pre-increment revisit the first point as a
					// control point.
					pointIndex--;
				}

				propStoreHeader.UncheckImage(prevAnchorX, prevAnchorY);
				
				while (pointIndex < contourEnd)
				{
					pointIndex++;

					pointType = (byte)(categoryHeader[pointIndex] & 3);

					if (pointType == 1)
					{
						propStoreHeader.ReduceMethod(urlEnabled[pointIndex].X, urlEnabled[pointIndex].Y);

						continue;
					}
               
					if (pointType == 0)
					{
						bool flag = false;

						lastPointX = urlEnabled[pointIndex].X;
						lastPointY = urlEnabled[pointIndex].Y;

						// Consecutive control points imply an on-curve midpoint: controls (0,0)
						// and (10,0) give a curve ending at (5,0), and (10,0) becomes the next
						// control.
						while (pointIndex < contourEnd)
						{
							pointIndex++;

							pointType = (byte)(categoryHeader[pointIndex] & 3);

							double curLeadX = urlEnabled[pointIndex].X;
							double curLeadY = urlEnabled[pointIndex].Y;

							if (pointType == 1)
							{
								propStoreHeader.SearchPartition(lastPointX, lastPointY, curLeadX, curLeadY);
                                
								flag = true;
	                            
								break;
							}
							else if (pointType == 0)
							{
								double midX = (lastPointX + curLeadX) / 2;
								double midY = (lastPointY + curLeadY) / 2;

								propStoreHeader.SearchPartition(lastPointX, lastPointY, midX, midY);
							   
								lastPointX = curLeadX;
								lastPointY = curLeadY;
							}
							else
							{
								return false;
							}
						}

						if (flag)
							continue;

						// Running out of points while on a control point closes the contour with a
						// curve back to the start, so no closing line is drawn.
						propStoreHeader.SearchPartition(lastPointX, lastPointY, prevAnchorX, prevAnchorY);

						closeContour = false;

						break;
					}

					// A cubic needs two control points, the second of type 2, before the next
					// anchor.
					if (pointIndex + 1 > contourEnd || (categoryHeader[pointIndex + 1] & 3) != 2)
						return false;

					pointIndex += 2;

					double lastPointX2 = urlEnabled[pointIndex - 2].X;
					double lastPointY2 = urlEnabled[pointIndex - 2].Y;

					double curLeadX2 = urlEnabled[pointIndex - 1].X;
					double curLeadY2 = urlEnabled[pointIndex - 1].Y;

					if (pointIndex <= contourEnd)
					{
						double anchorX = urlEnabled[pointIndex].X;
						double anchorY = urlEnabled[pointIndex].Y;

						propStoreHeader.SelectMemory(lastPointX2, lastPointY2, curLeadX2, curLeadY2, anchorX, anchorY);
					}
					else
					{
						// When the cubic's end lies past the contour, it ends at the start anchor,
						// which closes the contour.
						propStoreHeader.SelectMemory(lastPointX2, lastPointY2, curLeadX2, curLeadY2, prevAnchorX, prevAnchorY);

						closeContour = false;

						break;
					}

				}

				if (closeContour)
					propStoreHeader.ReduceMethod(prevAnchorX, prevAnchorY);

				// Resetting from the stored end point restores the position even after contourEnd
				// was decremented above.
				pointIndex = parentUserData[i] + 1;
			}

			propStoreHeader.ViewImage();
			propStoreHeader.RebuildDeployment();

			return true;
		}
	}
}
