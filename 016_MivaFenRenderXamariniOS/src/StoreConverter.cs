/*
 * Decodes TrueType glyph outlines from a stream into path calls. AttachServer reads a simple
 * glyph, rebuilds absolute point coordinates from its flags and deltas, and hands them to
 * DisposeDialog, which emits SplitLine, EditVector, RebuildSelection and OpenView calls per
 * contour. EnableToolbar reads composite component records and descends into each with a combined
 * matrix. The activePath offset array gives each glyph's start, with the next entry marking its
 * end. controlCount is scratch space shared by every number read.
 */
using System;
using System.IO;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Rendering.Core;
using MivaFen.Services;
using MivaFen.Core.IO;
using MivaFen.Actions;
using MivaFen.Core;
using MivaFen.Forms;
using MivaFen.Graphics.Fonts;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Graphics;
using MivaFen.Graphics.Text;
using MivaFen.Rendering.Core.Color;
using System.Collections.Generic;
using MivaFen.Rendering.Core.ImageDecoders;
using MivaFen.Rendering.Core.Transparency;

namespace MivaFen.Render.Xamarin.iOS
{
	class StoreConverter
	{
		byte[] controlCount;
		FormQueue fqueue;

		internal StoreConverter(FormQueue sessionCount)
		{
			fqueue = sessionCount;

			controlCount = new byte[32];
		}
			
		void AttachServer(System.IO.Stream sessionCount, uint[] activePath, int filterInitialized, GlyphDefinition parentQuery, PdfMatrix optionsCollection, ExtensibleGraphicPath parentFilter)
		{
			// A glyph's extent is the gap to the next offset, so both the index and its successor
			// must exist. An extent of 10 bytes or fewer is a header with no outline and is
			// skipped.
			if(filterInitialized < 0 || filterInitialized + 1 >= activePath.Length) return;

			uint offset = activePath[filterInitialized];

			if(activePath[filterInitialized + 1] - offset <= 10) return;

            sessionCount.Seek(activePath[filterInitialized], SeekOrigin.Begin);

			short glyf = PdfNumberReader.ReadShort(sessionCount, this.controlCount);

			// Zero, negative and above-128 contour counts stop here; composites are read by
			// EnableToolbar instead.
			if(glyf <= 0 || glyf > 128)
			{
				//Invalid glyph
				return;
			}

			PdfNumberReader.ReadShort(sessionCount, this.controlCount);

			short xMin = PdfNumberReader.ReadShort(sessionCount, this.controlCount);
			short yMin = PdfNumberReader.ReadShort(sessionCount, this.controlCount);

			//skip Y max
			PdfNumberReader.ReadShort(sessionCount, this.controlCount);

			PdfPoint[] bbox = new PdfPoint[] 
			{
				new PdfPoint(), new PdfPoint(),
				new PdfPoint(), new PdfPoint()
			};

			int i;

			ushort[] endPoint = new ushort[glyf];

			for (i = 0; i < glyf; i++)
			{
				endPoint[i] = PdfNumberReader.ReadUShort(sessionCount, this.controlCount);
			}

			//skip instructions
			int bytecodeInstructions = PdfNumberReader.ReadUShort(sessionCount, this.controlCount);
			sessionCount.Seek(bytecodeInstructions, SeekOrigin.Current);

			// The point count is the last end index plus one: end points 3 and 9 mean ten points
			// in two contours.
			int k = endPoint[endPoint.Length - 1] + 1;

			// Every point needs at least one flag byte, so fewer remaining bytes than points means
			// a truncated glyph.
			if ((sessionCount.Length - sessionCount.Position) < k)
			{
				//Invalid glyph1.
				return;
			}

			PdfPoint[] coordinateList = new PdfPoint[k + 4];
			byte[] flagList = new byte[k + 4];

			for (i = 0; i < k; i++)
			{
				byte flag = (byte)PdfNumberReader.ReadByte(sessionCount);
				flagList[i] = flag;

				coordinateList[i] = new PdfPoint();

				// When the repeat bit (8) is set, the next byte copies this flag onto that many
				// following points and moves i past them. Copies beyond the point count are
				// dropped, and flag 0x09 with a count of 2 fills three entries.
				if ((flagList[i] & (8)) == 8)
				{
					byte repeat;
					for (repeat = (byte)(PdfNumberReader.ReadByte(sessionCount)) ; repeat > 0; repeat--)
					{
						i++;
						if(i < k)
						{
							flagList[i] = flag;
							coordinateList[i] = new PdfPoint();
						}
					}
				}
			}

			int x = 0;
			int y = 0;

			for (i = 0; i < k; i++)
			{
				// X values are deltas. Bit 2 means one unsigned byte, which is positive only when
				// bit 16 is set. Bit 2 clear with bit 16 set means no change; otherwise a signed
				// short is read. The running sum y makes the values absolute, so deltas 10 and -3
				// place points at 10 and 7.
				x = 0;
				if ((flagList[i] & 2) != 0)
				{
					x = PdfNumberReader.ReadByte(sessionCount);
					if ((flagList[i] & 16) == 0)
					{ 
						x = -x;
					}
				}
				else if ((flagList[i] & 16) == 0)
				{
					x = PdfNumberReader.ReadShort(sessionCount, this.controlCount);
				}

				y = y + x;

				coordinateList[i].X = y;
				// Clearing bits 2 and 16 leaves only the on-curve bit among the low two bits that
				// DisposeDialog tests. The Y pass that follows uses bits 4 and 32 in the same way,
				// with its sum restarting at zero.
				flagList[i] = (byte)(flagList[i] & (~2 & ~16));
			}

			x = 0;
			y = 0;

			for (i = 0; i < k; i++)
			{
				x = 0;
				if ((flagList[i] & 4) != 0)
				{
					x = PdfNumberReader.ReadByte(sessionCount);
					if ((flagList[i] & 32) == 0)
					{
						x = -x;
					}
				}
				else if ((flagList[i] & 32) == 0)
				{
					x = PdfNumberReader.ReadShort(sessionCount, this.controlCount);
				}

				y = y + x;

				coordinateList[i].Y = y;
				flagList[i] = (byte)(flagList[i] & (~2 & ~16));
			}

			Array.Copy(bbox, 0, coordinateList, k, 4);
			k += 4;

			if(bbox[0].X != 0)
			{
				double x_offset = bbox[0].X;

				for (i = 0; i < k; i++)
				{
					coordinateList[i].X = coordinateList[i].X - x_offset;
				}
			}

			if(optionsCollection != null)
				optionsCollection.TransformPoints(coordinateList);

			try
			{
				// Only a fully built outline is added to parentQuery. Exceptions raised while
				// building it are swallowed, and nothing is added.
				if(DisposeDialog(endPoint, coordinateList, flagList, parentFilter))
				{
					parentQuery.SplitClient.Add(parentFilter.DisableTreeNode());
				}
			}
			catch
			{
				//ignore glyph exception
			}
		}

		/// <summary>
		/// Expects the stream to sit just past a composite glyph's contour count. parentFilter
		/// holds the glyph indices on the current descent chain, marked before descending and
		/// unmarked after. A component that refers back to an ancestor is therefore skipped, while
		/// siblings may repeat a glyph.
		/// </summary>
		void EnableToolbar(System.IO.Stream sessionCount, uint[] activePath, GlyphDefinition filterInitialized, PdfMatrix parentQuery, ExtensibleGraphicPath optionsCollection, HashSet<int> parentFilter)
		{
			OtfCompositeGlyph glyph = null;
			ushort savedFlags = 0;
			List<OtfCompositeGlyph> compositeGlyphs = new List<OtfCompositeGlyph> ();

			PdfNumberReader.ReadShort(sessionCount, this.controlCount);

			short xMin = PdfNumberReader.ReadShort(sessionCount, this.controlCount);
			short yMin = PdfNumberReader.ReadShort(sessionCount, this.controlCount);

			short maxX = PdfNumberReader.ReadShort(sessionCount, this.controlCount);


			//read component
			do
			{
				glyph = new OtfCompositeGlyph ();
				compositeGlyphs.Add (glyph);

				ushort flags = PdfNumberReader.ReadUShort(sessionCount, this.controlCount);

				savedFlags = flags;
		
				glyph.Flags = savedFlags;
				glyph.GlyphIndex = PdfNumberReader.ReadUShort(sessionCount, this.controlCount);

				//Set default x/y scale
				glyph.XScale = 1;
				glyph.YScale = 1;

				//ARGS_ARE_WORDS
				if((savedFlags & 0x0001) == 0x0001)
				{
					glyph.Argument1 = PdfNumberReader.ReadShort(sessionCount, this.controlCount);
					glyph.Argument2 = PdfNumberReader.ReadShort(sessionCount, this.controlCount);
				}
				else
				{
					glyph.Argument1 = (sbyte)PdfNumberReader.ReadByte(sessionCount);
					glyph.Argument2 = (sbyte)PdfNumberReader.ReadByte(sessionCount);
				}

				//WE_HAVE_A_SCALE
				if((savedFlags & 0x0008) == 0x0008)
				{
					glyph.XScale = PdfNumberReader.ReadF2Dot14(sessionCount, this.controlCount);
					glyph.YScale = glyph.XScale;
				}
				//We have an X / Y scale...
				else if ((savedFlags & 0x0040) == 0x0040)
				{
					glyph.XScale = PdfNumberReader.ReadF2Dot14(sessionCount, this.controlCount);
					glyph.YScale = PdfNumberReader.ReadF2Dot14(sessionCount, this.controlCount);
				}
				//We have a two by two
				else if ((savedFlags & 0x0080) == 0x0080 || savedFlags == 0x110F)
				{
					glyph.XScale = PdfNumberReader.ReadF2Dot14(sessionCount, this.controlCount);
					glyph.Scale01 = PdfNumberReader.ReadF2Dot14(sessionCount, this.controlCount);
					glyph.Scale10 = PdfNumberReader.ReadF2Dot14(sessionCount, this.controlCount);
					glyph.YScale = PdfNumberReader.ReadF2Dot14(sessionCount, this.controlCount);
				}

				//1 MORE_COMPONENTS
			} while((savedFlags & (0x0020)) != 0 && sessionCount.Position < sessionCount.Length);

			double scaleX = 1;
			double scale01 = 0;
			double scale10 = 0;
			double scaleY = 1;
			double transX = 0;
			double transY = 0;

			int glyphIndex;

			//Draw component...
			for(int j = 0; j < compositeGlyphs.Count; j++)
			{
				OtfCompositeGlyph comGlyph = compositeGlyphs[j];
				glyph = comGlyph;
				glyphIndex = glyph.GlyphIndex;

				scaleX = 1;
				scale01 = 0;
				scale10 = 0;
				scaleY = 1;
				transX = 0;
				transY = 0;

				// Arguments become a translation only when flag 0x0002 is set. The two-by-two
				// branch below takes them as a translation regardless.
				if((glyph.Flags & 0x0002) == 0x0002)
				{
					transX = glyph.Argument1;
					transY = glyph.Argument2;
				}

				//Calculate X/Y scale...
				if((glyph.Flags & (0x0008)) == 0x0008 || (glyph.Flags & (0x0040)) == 0x0040)
				{
					scaleX = glyph.XScale;
					scaleY = glyph.YScale;
				}

				//SCALE01, SCALE10
				if((glyph.Flags & 0x0080) == 0x0080 || glyph.Flags  == 0x110F)
				{
					transX = glyph.Argument1;
					transY = glyph.Argument2;

					scaleX = glyph.XScale;
					scale01 = glyph.Scale01;
					scale10 = glyph.Scale10;
					scaleY = glyph.YScale;
				}

                PdfMatrix matrix = new PdfMatrix(scaleX, scale01, scale10, scaleY, transX, transY);

				// Multiplying by the parent matrix chains transforms, so nested components get
				// every ancestor's offset and scale.
				if(parentQuery != null)
				{
					matrix.Multiply(parentQuery);
				}

				// Requires the index and its successor in the offset array, at least 11 bytes of
				// glyph data, and a start inside the stream.
				if(glyphIndex >= 0 && glyphIndex + 1 < activePath.Length)
				{
					if(!parentFilter.Contains(glyphIndex))
					{
						parentFilter.Add(glyphIndex);

						//Get location of glyph
						uint offset = activePath[glyphIndex];

						if(activePath[glyphIndex + 1] > offset + 10)
						{
							if((long)offset < sessionCount.Length)
							{
                                sessionCount.Seek(activePath[glyphIndex], SeekOrigin.Begin);

								short glyf = PdfNumberReader.ReadShort(sessionCount, this.controlCount);

								if(glyf > 0)
								{
									//Is this a composite glyph?
									//Rewind back over the header...
                                    sessionCount.Seek(-2, SeekOrigin.Current);
                                    // Each simple component becomes its own outline: ReduceMenu
                                    // starts a fresh path before AttachServer adds the result.
                                    optionsCollection.ReduceMenu();

									AttachServer(sessionCount, activePath, glyphIndex, filterInitialized, matrix, optionsCollection);
								}
								else
								{
									// A contour count of zero or less is treated as another
									// composite and read recursively with the combined matrix.
									EnableToolbar(sessionCount, activePath, filterInitialized, matrix, optionsCollection, parentFilter);
								}
							}
						}

						parentFilter.Remove(glyphIndex);
					}
				}
			}
		}

		/// <summary>
		/// Walks each contour, reading bit 1 of a flag as on-curve, and emits path calls into
		/// parentQuery. A false return marks an invalid flag pattern, and in that case the
		/// finishing calls at the end are skipped.
		/// </summary>
		bool DisposeDialog(ushort[] sessionCount, PdfPoint[] activePath, byte[] filterInitialized, ExtensibleGraphicPath parentQuery)
		{
			double x0, y0;
			double x1, y1;
			double xc, yc;
			double x2, y2;

			int contourEndGlyphIndexLastIndex = 0;

			for (int i = 0; i < sessionCount.Length; i++)
			{
				bool valid = true;

				int contourEndGlyphIndexLast = sessionCount[i];

				//Load the first point
				x0 = activePath[contourEndGlyphIndexLastIndex].X;
				y0 = activePath[contourEndGlyphIndexLastIndex].Y;

				x1 = activePath[contourEndGlyphIndexLast].X;
				y1 = activePath[contourEndGlyphIndexLast].Y;

				xc = x0;
				yc = y0;

				//Do we have an off-curve point?
				byte flags = (byte)(filterInitialized[contourEndGlyphIndexLastIndex] & 0x3);
				// The first point decides where the contour starts. An on-curve first point starts
				// there. An off-curve first point starts at the last point if that one is
				// on-curve, lowering the end so it isn't drawn twice, and otherwise at the
				// midpoint of the two: (0,10) and (10,0) give (5,5).
				if(flags == 2)
				{
					return false;
				}
				else if(flags == 0)
				{
					//The first point is off curve...Midpoint implicit...
					//Check whether the final point is on the curve..
					if((filterInitialized[contourEndGlyphIndexLast] & 0x3) == 1)
					{
						//The last point is on the curve, so we will start here..
						x0 = x1;
						y0 = y1;

						//We have already visited it, so move back...
						contourEndGlyphIndexLast--;
					}
					else
					{
						//Both first and last are off curve, so just compute the mid point
						x0 = (x0 + x1)/2.0;
						y0 = (y0 + y1)/2.0;

						//Record the start as being on the curve...No need to revisit the last point i.e. dont decrement it
						x1 = x0;
						y1 = y0;
					}

					//Start at the first off curve point...
					contourEndGlyphIndexLastIndex--;
				}

				//Start the curve at this point..
				parentQuery.SplitLine(x0, y0);

				// If first point off-curve, record the implicit on-curve middle point
				while(contourEndGlyphIndexLastIndex < contourEndGlyphIndexLast)
				{
					contourEndGlyphIndexLastIndex++;

					flags = (byte)(filterInitialized[contourEndGlyphIndexLastIndex] & 0x3);

					if(flags == 1)
					{
						parentQuery.EditVector(activePath[contourEndGlyphIndexLastIndex].X, 
											   activePath[contourEndGlyphIndexLastIndex].Y);
					}
					else if(flags == 0)
					{
						// An off-curve run adds a RebuildSelection that ends at the implied
						// midpoint for each further off-curve point. The first on-curve point ends
						// the run. For example, on (0,0), off (10,10), off (20,10), on (30,0)
						// gives (10,10,15,10) then (20,10,30,0).
						xc = activePath[contourEndGlyphIndexLastIndex].X;
						yc = activePath[contourEndGlyphIndexLastIndex].Y;

						bool exitLoop;
						for(exitLoop = false; contourEndGlyphIndexLastIndex < contourEndGlyphIndexLast;)
						{
							contourEndGlyphIndexLastIndex++;

							x2 = activePath[contourEndGlyphIndexLastIndex].X;
							y2 = activePath[contourEndGlyphIndexLastIndex].Y;

							flags = (byte)(filterInitialized[contourEndGlyphIndexLastIndex] & 0x3);

							if(flags == 1)
							{
								parentQuery.RebuildSelection(xc, yc, x2, y2);
								exitLoop = true;

								break;
							}
							else if(flags != 0)
							{
								//Invalid font...
								return false;
							}
							else
							{
								//Two off-curve control points in a row means interpolate an on-curve 
								//midpoint...

								double mx = (xc + x2)/2.0; 
								double my = (yc + y2)/2.0;

								parentQuery.RebuildSelection (xc, yc, mx, my);

								xc = x2; 
								yc = y2;
							}
						}

						// A contour that ends while still off-curve closes with a segment back to
						// its start, and the final EditVector is skipped.
						if(!exitLoop)
						{
							parentQuery.RebuildSelection(xc, yc, x0, y0);
							valid = false;

							break;
						}
					}
					//The only remaining possibility is that we have two consecutive on-curve points - a line...
					else 
					{
						// This branch needs the next point to carry flag value 2. It then draws
						// OpenView from the current point through the next one to the point after
						// that, or back to the start once the contour runs out.
						if(contourEndGlyphIndexLastIndex + 1 > contourEndGlyphIndexLast || (filterInitialized[contourEndGlyphIndexLastIndex + 1] & 0x3) != 2)
						{
							//Invalid font...
							return false;
						}

						contourEndGlyphIndexLastIndex += 2;

						double startX = activePath[contourEndGlyphIndexLastIndex - 2].X;
						double startY = activePath[contourEndGlyphIndexLastIndex - 2].Y;

						double cx = activePath[contourEndGlyphIndexLastIndex - 1].X;
						double cy = activePath[contourEndGlyphIndexLastIndex - 1].Y;

						if(contourEndGlyphIndexLastIndex <= contourEndGlyphIndexLast)
						{
							double ex = activePath[contourEndGlyphIndexLastIndex].X;
							double ey = activePath[contourEndGlyphIndexLastIndex].Y;

							parentQuery.OpenView(startX, startY, cx, cy,  ex, ey);
						}
						else
						{
							//Last one...just connect with the starting point..
							parentQuery.OpenView(startX, startY, cx, cy, x0, y0);
							valid = false;

							break;
						}
					}
				}

				//Close the curve..
				if(valid)
					parentQuery.EditVector(x0, y0);

				contourEndGlyphIndexLastIndex = sessionCount[i] + 1;
			}

			// These finishing calls run once, after all contours, and only when no contour was
			// rejected.
			parentQuery.BatchBuildAction();
			parentQuery.NavigateAction();

			return true;
		}
	}
}
