/*
 * Turns TrueType glyf-format glyph records into path commands for a ConfigCollection owner.
 * JoinPlugin reads a simple glyph's contour end points, flags and delta-coded coordinates,
 * transforms the points, and hands them to ChangeNode, which emits line, quadratic and cubic calls
 * per contour. PrintDockingPane reads a composite glyph's component records, builds a matrix for
 * each, and descends into simple or composite components. A set of visited indices stops a glyph
 * from including itself. Every multi-byte PdfNumberReader call is given the same 32-byte buffer.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Services;
namespace MivaFen.Render.Xamarin.Mac
{
	internal partial class ReferenceService
	{
		/// <summary>
		/// Scratch buffer passed to every multi-byte PdfNumberReader call, allocated once per
		/// service.
		/// </summary>
		private byte[] 									addressInstance										= null;
	
		private ConfigCollection 						queryHeader											= null;
		
		
		internal ReferenceService (ConfigCollection owner)
		{
			this.queryHeader 										= owner;
			this.addressInstance													= new byte[32];
		}

		/// <summary>
		/// glyphOffsets has one more entry than there are glyphs, so entry i+1 minus entry i is the
		/// length of record i. Returns without adding anything when the index is out of range, the
		/// record is 10 bytes or shorter, the contour count is not between 1 and 128, or fewer
		/// bytes remain than there are points.
		/// </summary>
		private void JoinPlugin (
			Stream															stream,
			UInt32[]														glyphOffsets,
			int																glyphIndex,
			GlyphDefinition													glyphDefinition,
			PdfMatrix														matrix,
			ExtensibleGraphicPath											path)
		{
			if (glyphIndex < 0 || glyphIndex >= glyphOffsets.Length - 1)
			{
				return;
			}
			
			UInt32 offset															= glyphOffsets[glyphIndex];	
		
			UInt32 length															= glyphOffsets[glyphIndex + 1] - offset;
		
			if (length <= 10)
			{
				return;
			}
		
			// Seeks from the stream's start, so offsets must be absolute positions in the stream.
			long actualOffset														= stream.Seek (glyphOffsets[glyphIndex], SeekOrigin.Begin);
		
			short totalCurves 														= PdfNumberReader.ReadShort (stream, this.addressInstance);
		
			if (totalCurves <=0 || totalCurves > 128)
			{
				return;
			}
		
			// These four 16-bit reads after the contour count step past the header's bounding box.
			PdfNumberReader.ReadShort (stream, this.addressInstance);

			short 																	yMin													= PdfNumberReader.ReadShort (stream, this.addressInstance);
			short 																	xMax													= PdfNumberReader.ReadShort (stream, this.addressInstance);
			
			PdfNumberReader.ReadShort (stream, this.addressInstance);
			
			PdfPoint[] 																phantomPoints											= new PdfPoint[]{new PdfPoint (), new PdfPoint (), new PdfPoint (), new PdfPoint ()};
			
			int 																	index 													= 0;
			
			
			ushort[] 																endPoints 												= new ushort[totalCurves];
			
			for (index = 0; index < totalCurves; index++)
			{
				endPoints [index]													= PdfNumberReader.ReadUShort (stream, this.addressInstance);
			}
			
			int 																	insSize													= PdfNumberReader.ReadUShort (stream, this.addressInstance);
			
			long actualOffset2														= stream.Seek (insSize, SeekOrigin.Current);
			
			// Point count is the last contour's end index plus one; for example, end points 3 and
			// 9 mean 10 points in two contours.
			int 																	totalPoints 											= endPoints[endPoints.Length - 1] + 1;
			
			if (stream.Length - stream.Position < totalPoints)
			{
				return;
			}
			
			// Four extra slots hold the phantom points appended after the outline points.
			PdfPoint[] 																points													= new PdfPoint[totalPoints + 4];	
			byte[] 																	flags													= new byte[totalPoints + 4];
			
			for (index = 0; index < totalPoints; index++)
			{
				byte 																flag													= (byte) PdfNumberReader.ReadByte (stream);
				
				flags [index]														= flag;
				
				points[index]														= new PdfPoint ();
				
				// Flag bit 8 means the next byte is a repeat count, and the same flag is copied to
				// that many following points; flag 0x09 with count 2 fills three points. Copies
				// past the point count are skipped, but the index still advances.
				if ((flags [index] & 8) == 8)
				{
					byte 															count													= (byte) PdfNumberReader.ReadByte (stream);

					
					while (count > 0)
					{
						index														+=1;
						
						if (index < totalPoints)
						{
							flags [index]											= flag;
							
							points[index]											= new PdfPoint ();
						}
						
						count--;
					}
				}
			}
			
			int x								= 0;
			int 																	position												= 0;
			
			// X values are deltas added to a running position. With bit 2 set, one unsigned byte
			// is read and is positive only when bit 16 is set. With bit 2 clear, bit 16 set means
			// a delta of 0, and bit 16 clear means a signed 16-bit delta follows. For example,
			// deltas 100, -20 and 0 give x values 100, 80, 80.
			for (index = 0; index < totalPoints; index++)
			{
				x																= 0;
				
				if ((flags [index] & 2) != 0)
				{
					x															= (int) PdfNumberReader.ReadByte (stream);
					
					if ((flags [index] & 16) == 0)
					{
						x														= -x;
					}
				}
				else
				{
					if ((flags [index] & 16) == 0)
					{
						x														= (int) PdfNumberReader.ReadShort (stream, this.addressInstance);
					}
				}
				
				position														+= x;
				
				points[index].X													= (double) position;
				
				// Masking with ~0x12 removes the 0x02 and 0x10 bits, so of the two low bits
				// ChangeNode tests, only 0x01 can remain.
				flags [index]													= (byte) (flags[index] & ~0x12);
			}
			
			x								= 0;
			position						= 0;
			
			// Y uses the same scheme with bits 4 and 32, and a running position that starts again
			// at 0.
			for (index = 0; index < totalPoints; index++)
			{
				x																= 0;
				
				if ((flags [index] & 4) != 0)
				{
					x															= (int) PdfNumberReader.ReadByte (stream);
					
					if ((flags [index] & 32) == 0)
					{
						x														= -x;
					}
				}
				else
				{
					if ((flags [index] & 32) == 0)
					{
						x														= (int) PdfNumberReader.ReadShort (stream, this.addressInstance);
					}
				}
				
				position														+= x;
				
				points[index].Y													= (double) position;
				
				flags [index]													= (byte) (flags[index] & ~0x12);
			}
			
			// Phantom points go after the outline points; when the first one has a non-zero X,
			// every point, phantoms included, is shifted left by that amount.
			Array.Copy (phantomPoints, 0, points, totalPoints, 4);
			
			totalPoints															+= 4;
			
			if (phantomPoints[0].X != 0.0)
			{
				double xOffset													= phantomPoints[0].X;
				
				for (index = 0; index < totalPoints; index++)
				{
					points[index].X												-= xOffset;
				}
			}

			// The matrix transforms all points before contours are built; with a null matrix,
			// points stay in the units read.
			if (matrix != null)
			{
				matrix.TransformPoints (points);
			}
			
			// Any exception while building contours is caught and the glyph gets no entry; nothing
			// is added either when ChangeNode returns false.
			try
			{
				if (this.ChangeNode (endPoints, points, flags, path))
				{
					glyphDefinition.DetachQueue.Add (path.OpenStream ());
				}
			}
			catch
			{
			}
		}
		
		
		/// <summary>
		/// The stream must sit just after a composite's contour count, since the first four reads
		/// step past the bounding box. Component records are read while flag bit 32 is set. Each
		/// has a flag word, a glyph index and two arguments, 16-bit when bit 1 is set and signed
		/// bytes otherwise. Then comes an optional scale: one value for bit 8, separate x and y for
		/// bit 64, or a 2x2 matrix for bit 128 or flags of exactly 4367.
		/// </summary>
		private void PrintDockingPane (
			Stream															stream,
			UInt32[]														glyphOffsets,
			GlyphDefinition													glyphDefinition,
			PdfMatrix														matrix,
			ExtensibleGraphicPath											path,
			HashSet<int>													visitedGlyphs)
		{
			OtfCompositeGlyph 												currentGlyph											= null;
			
			ushort 															flags													= 0;
			
			List<OtfCompositeGlyph> 										components												= new List<OtfCompositeGlyph>();
			
			PdfNumberReader.ReadShort (stream, this.addressInstance);

			
			PdfNumberReader.ReadShort (stream, this.addressInstance);
			PdfNumberReader.ReadShort (stream, this.addressInstance);
			PdfNumberReader.ReadShort (stream, this.addressInstance);
			
			do
			{
				currentGlyph													= new OtfCompositeGlyph ();
				
				components.Add (currentGlyph);
				
				flags															= PdfNumberReader.ReadUShort (stream, this.addressInstance);

				currentGlyph.Flags												= flags;

				currentGlyph.GlyphIndex											= PdfNumberReader.ReadUShort (stream, this.addressInstance);

				currentGlyph.XScale												= 1.0;
				
				currentGlyph.YScale												= 1.0;
				
				if ((flags & 1) == 1)
				{
					currentGlyph.Argument1										= PdfNumberReader.ReadShort (stream, this.addressInstance);
					
					currentGlyph.Argument2										= PdfNumberReader.ReadShort (stream, this.addressInstance);
				}
				else
				{
					// The sbyte cast makes 0xFF give -1.
					currentGlyph.Argument1										= (sbyte) PdfNumberReader.ReadByte (stream);
					
					currentGlyph.Argument2										= (sbyte) PdfNumberReader.ReadByte (stream);
				}
				
				if ((flags & 8) == 8)
				{
					currentGlyph.XScale											= PdfNumberReader.ReadF2Dot14 (stream, this.addressInstance);
					
					currentGlyph.YScale											= currentGlyph.XScale;
				}
				else if ((flags & 64) == 64)
				{
					currentGlyph.XScale											= PdfNumberReader.ReadF2Dot14 (stream, this.addressInstance);
					
					currentGlyph.YScale											= PdfNumberReader.ReadF2Dot14 (stream, this.addressInstance);
				}
				else if ((flags & 128) == 128 || flags == 4367)
				{
					currentGlyph.XScale											= PdfNumberReader.ReadF2Dot14 (stream, this.addressInstance);
					
					currentGlyph.Scale01										= PdfNumberReader.ReadF2Dot14 (stream, this.addressInstance);
					
					currentGlyph.Scale10										= PdfNumberReader.ReadF2Dot14 (stream, this.addressInstance);
				
					currentGlyph.YScale											= PdfNumberReader.ReadF2Dot14 (stream, this.addressInstance);
				}
			}
			while ((flags & 32) != 0);
			
			double																xScale											= 1.0f;
			double 																xScale01										= 0.0f;
			double																xScale10										= 0.0f;
			double																yScale											= 1.0f;
			
			double 																xOffset											= 0.0f;
			double 																yOffset											= 0.0f;

			int																	index 											= 0;
			int 																glyphIndex										= 0;
			
			// Each component gets the matrix (xScale, xScale01, xScale10, yScale, xOffset,
			// yOffset). Arguments become offsets when bit 2 is set or the 2x2 form is used. For
			// example, bits 2 and 8 with arguments 50, 0 and scale 0.5 give (0.5, 0, 0, 0.5, 50,
			// 0).
			for (index = 0; index < components.Count; index++)
			{
				currentGlyph													= components[index];
				
				xScale															= 1.0f;
				xScale01														= 0.0f;
				xScale10														= 0.0f;
				yScale															= 1.0f;
				xOffset															= 0.0f;
				yOffset															= 0.0f;
	
				glyphIndex														= currentGlyph.GlyphIndex;
				
				if ((currentGlyph.Flags & 2) == 2)
				{
					xOffset														= currentGlyph.Argument1;
					yOffset														= currentGlyph.Argument2;
				}
				
				if ((currentGlyph.Flags & 8) == 8 || (currentGlyph.Flags & 64) == 64)
				{
					xScale														= currentGlyph.XScale;
					yScale														= currentGlyph.YScale;
				}
				
				if ((currentGlyph.Flags & 128) == 128 || currentGlyph.Flags == 4367)
				{
					xOffset														= currentGlyph.Argument1;
					yOffset														= currentGlyph.Argument2;
					
					xScale														= currentGlyph.XScale;
					xScale01													= currentGlyph.Scale01;
					xScale10													= currentGlyph.Scale10;
					yScale														= currentGlyph.YScale;
				}
				
				PdfMatrix															outputMatrix									= new PdfMatrix (xScale, xScale01, xScale10, yScale, xOffset, yOffset);
			
				// The parent's matrix is folded into each component's, so nested components carry
				// the outer transform.
				if (matrix != null)
				{
					outputMatrix.Multiply (matrix);
				}
				
				if (glyphIndex >= 0 && glyphIndex < glyphOffsets.Length - 1)
				{
					// The set holds the indices on the current nesting chain: an index is added
					// before descending and removed after. A glyph that refers back to itself is
					// therefore skipped, while one component used twice side by side is still
					// drawn.
					if (!visitedGlyphs.Contains (glyphIndex))
					{
						visitedGlyphs.Add (glyphIndex);
						
						UInt32										glyphOffset										= glyphOffsets[glyphIndex];

						// Skips components whose record is 10 bytes or shorter, or that start at
						// or past the stream's end.
						if (glyphOffsets[glyphIndex + 1] > glyphOffset + 10)
						{
							if (glyphOffset < stream.Length)
							{
								long actualOffset										= stream.Seek (glyphOffsets[glyphIndex], SeekOrigin.Begin);
							
								// A positive contour count marks a simple glyph, drawn through
								// JoinPlugin after PrintActivity. A zero or negative count is read
								// as another composite from the current position, just past the
								// count.
								if (PdfNumberReader.ReadShort (stream, this.addressInstance) > 0)
								{
									long actualOffset2									= stream.Seek (-2, SeekOrigin.Current);
									
									path.PrintActivity ();
									
									this.JoinPlugin (stream, glyphOffsets, glyphIndex, glyphDefinition, outputMatrix, path);
								}
								else
								{
									this.PrintDockingPane (stream, glyphOffsets, glyphDefinition, outputMatrix, path, visitedGlyphs);
								}
							}
						}
						
						bool											removed		= visitedGlyphs.Remove (glyphIndex);
					}
				}
			}
		}
		
		/// <summary>
		/// Builds contours from the low two flag bits of each point: 1 is an on-curve point reached
		/// with CloseResource, 0 is a quadratic control, and 2 is the first of a pair of cubic
		/// controls. Returns false part way when a contour starts with 2, or a cubic pair is cut
		/// short or its second flag is not 2. On success it ends with PrintServer and ToggleForm
		/// and returns true.
		/// </summary>
		private bool ChangeNode (
			UInt16[] 														endPoints,
			PdfPoint[] 														points,
			byte [] 														flags,
			ExtensibleGraphicPath											path)
		{	
			int 															index														= 0;
			int																limit														= 0;
			
			double 															ex															= 0.0f;
			double 															ey															= 0.0f;
			double 															toX															= 0.0f;
			double 															toY															= 0.0f;
			double 															px															= 0.0f;
			double 															py															= 0.0f;

			for (int contourIndex = 0; contourIndex < endPoints.Length; contourIndex++)
			{
				bool valid													= true;
				
				limit														= (endPoints[contourIndex] );
	
				ex															= points[index].X;
				ey															= points[index].Y;
				toX															= points[limit].X;
				toY															= points[limit].Y;

				px															= ex;
				py															= ey;
				byte flag													= (byte) (flags [index] & 0x03);
	
				if (flag == 0x02)
				{
					return false;
				}

				// For a contour that starts off-curve, the start becomes the last point if that
				// point is on-curve, and that point is then not visited again. Otherwise the start
				// is the midpoint of the first and last points, so (0,0) and (10,20) start at
				// (5,10). index steps back one so the loop treats the first point as a control.
				if (flag == 0x00)
				{
					if ((flags[limit] & 0x03) == 0x01)
					{
						ex											= toX;
						ey											= toY;
						
						limit										-=1;
					}
					else
					{
						ex											= (ex + toX)/2;
						ey											= (ey + toY)/2;
						
						toX											= ex;
						toY											= ey;
					}
					
					index											-=1;
				}
				
				
				path.EnableMemory (ex, ey);
				
				while (index < limit)
				{
					index++;

					flag											= (byte) (flags[index] & 0x03);

					if (flag == 0x01)
					{
						path.CloseResource (points[index].X, points[index].Y);
					}
					else if (flag == 0x00)
					{

						// Consecutive off-curve points imply an on-curve midpoint, and each pair
						// emits a quadratic to it; controls (0,0) and (10,0) give a curve ending
						// at (5,0). The run stops at the next on-curve point. If the contour runs
						// out first, the curve returns to the start point and the closing line is
						// skipped.
						bool quadEnded								= false;

						px											= points[index].X;
						py											= points[index].Y;
	
						while (index < limit)
						{
							index++;

							flag									= (byte) (flags[index] & 0x03);
	
							double nx								= points[index].X;
							double ny								= points[index].Y;
	
							if (flag == 0x01)
							{
								path.CheckDatabase (px, py, nx, ny);
								quadEnded								= true;
								break;
							}
							else if (flag != 0)
							{
								return false;
							}

							double ix								= (px + nx)/2;
							double iy								= (py + ny)/2;
	
							path.CheckDatabase (px, py, ix, iy);
	
							px										= nx;
							py										= ny;

						}
	
						if (quadEnded)
						{
							continue;
						}
	
						path.CheckDatabase (px, py, ex, ey);
						
						valid																				= false;
						
						break;
					}
					else
					{
						// A cubic needs two control points inside this contour, the second also
						// flagged 2.
						if (index + 1 > limit)
						{
							return false;
						}
						
						if ((flags[index + 1] & 0x03) != 0x02)
						{
							return false;
						}
						
						index += 2;
						
						double cpx										= points[index - 2].X;
						double cpy										= points[index - 2].Y;
						double npx										= points[index - 1].X;
						double npy										= points[index - 1].Y;
						
						// When the pair are the contour's last points, the curve ends at the start
						// point and the closing line is skipped.
						if (index <= limit)
						{
							double ex1									= points[index].X;
							double ey1									= points[index].Y;
							
							path.BuildConnection (cpx, cpy, npx, npy, ex1, ey1);
						}
						else
						{
							path.BuildConnection (cpx, cpy, npx, npy, ex, ey);
							
							valid																					= false;
							
							break;
						}
					}
				}
				
				
				// Closes each finished contour with a line back to its start.
				if (valid)
				{
					path.CloseResource (ex, ey);
				}
				
				// Moves past this contour's end point, even when the loop above stopped early.
				index															= endPoints[contourIndex] + 1;					
			}
			
			path.PrintServer ();
			path.ToggleForm ();
			
			return true;
		}
	}
}
