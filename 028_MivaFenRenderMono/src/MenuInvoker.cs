/*
 * Interprets a byte program laid out like a Compact Font Format Type 2 charstring and turns it
 * into calls on an ExtensibleGraphicPath. ResolveAddin gets the bytes for a code below 256 from
 * the BookmarkSerializer and resets the per-glyph state. It then hands the bytes to
 * PublishMenuItem, which decodes numbers into one ViewTree and sends operator bytes to private
 * handlers. Most handlers take their values from that ViewTree, call path methods and then clear
 * it with PublishMenuItem. NavigatePackage and QuoteTeltanex re-enter PublishMenuItem with other
 * byte arrays, limited by glyphMap and the windowType depth counter. ConnectAssembly drives the
 * seven-point buffer that three move handlers can fill instead of drawing.
 */
using System;
using System.Collections.Generic;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Mono
{
	/// <summary>
	/// Its fields are shared by every handler call for one glyph and reset by ResolveAddin, so one
	/// instance interprets one glyph at a time.
	/// </summary>
	internal class MenuInvoker
	{
		/// <summary>
		/// Indices that NavigatePackage is currently expanding; if an index is already here, a
		/// nested request for it returns at once, which stops a byte array from re-entering itself.
		/// </summary>
		private Dictionary<int, int> glyphMap;
		/// <summary>
		/// Nesting depth of QuoteTeltanex, checked against a limit of 8 and set back to 0 by
		/// ResolveAddin for each glyph.
		/// </summary>
		private int windowType;
		private byte[] sessionToken;
		/// <summary>
		/// Source of every byte array: UncheckAssembly for the top-level glyph, AllocateRegistry
		/// for NavigatePackage and ExitPath for QuoteTeltanex; its CleanCommand also gives the
		/// scale divisor.
		/// </summary>
		private BookmarkSerializer colorDisposed;
		/// <summary>
		/// Sixty-four slots written by OpenDrive and read by OpenSelection, both of which ignore
		/// indices outside 0 to 63.
		/// </summary>
		private double[] optionsAvailable;
		/// <summary>
		/// When true, UncheckDrive, SelectPane and DeleteNetwork store their point in dataLength at
		/// glyphIndex instead of sending it to the path; ConnectAssembly sets it with selector 1
		/// and clears it with selector 0.
		/// </summary>
		private bool uriList;
		/// <summary>
		/// Seven recorded points, which ConnectAssembly selector 0 turns into two six-value
		/// ReplaceStream calls once glyphIndex equals 7.
		/// </summary>
		private PdfPoint[] dataLength;
		/// <summary>
		/// Slot for the next recorded point; only ConnectAssembly selector 2 advances it, and a
		/// value outside 0 to 6 makes the move handlers draw instead of record.
		/// </summary>
		private int glyphIndex;

		/// <summary>
		/// The dataLength size of 7 matches the glyphIndex &lt; 7 checks in the move handlers.
		/// </summary>
		internal MenuInvoker(BookmarkSerializer fontMap)
		{
			colorDisposed = fontMap;
			
			sessionToken = new byte[32];
			optionsAvailable = new double[64];
			dataLength = new PdfPoint[7];
			glyphMap = new Dictionary<int, int>();
		}
		
		/// <summary>
		/// Returns an empty GlyphDefinition when the code is 256 or more or UncheckAssembly yields
		/// null; negative codes are not rejected here and go on to UncheckAssembly. Otherwise it
		/// builds the outline in the path and adds the path's ReplaceContext result as the single
		/// entry.
		/// </summary>
		internal GlyphDefinition ResolveAddin(int fontMap, ExtensibleGraphicPath logToken)
		{
			GlyphDefinition cffFontInfo = new GlyphDefinition();

			if (fontMap >= 256)
				return cffFontInfo;
			
			byte[] charStringBytes = colorDisposed.UncheckAssembly(fontMap);
			if (charStringBytes != null)
			{
				// Reset per-glyph state so that a recording flag, a depth count or a slot index
				// left from the previous glyph cannot affect this one.
				glyphMap.Clear();

				glyphIndex = 0;
				uriList = false;
				windowType = 0;
				
				logToken.ResolveAssembly();
				// The first ViewTree receives decoded numbers; the second is filled only by
				// ConnectAssembly and read by ViewOutline.
				ViewTree charstring = new ViewTree();
				ViewTree charstring2 = new ViewTree();
	
				PublishMenuItem(charStringBytes, 0, charstring, charstring2, logToken, glyphMap);

				// Scales to one unit per CleanCommand: with CleanCommand 1000, a coordinate of 500
				// becomes 0.5. The divisor is converted to double first, so a zero CleanCommand
				// gives infinity rather than an exception.
				PdfMatrix fontMatrix1 = new PdfMatrix(1.0 / (double)colorDisposed.CleanCommand, 0.0, 0.0, 1.0 / (double)colorDisposed.CleanCommand, 0, 0);
				
				
				logToken.ResolveAddin(fontMatrix1);
				
				cffFontInfo.DisposeToolbox.Add(logToken.ReplaceContext());
			}

			return cffFontInfo;
		}


		/// <summary>
		/// Walks the bytes once, always from index 0. Bytes 32 to 254 and the prefixes 28 and 255
		/// produce numbers that go to BuildComponent on the first ViewTree. The other bytes below
		/// 32 select a handler or are skipped. The int parameter is only forwarded to
		/// NavigatePackage.
		/// </summary>
		private void PublishMenuItem(byte[] fontMap, int logToken, ViewTree sessionToken, ViewTree colorDisposed, ExtensibleGraphicPath optionsAvailable, Dictionary<int, int> uriList)
		{
			bool first = true;
			int v = 0;
			double dst;
			
			for (int i = 0; i < fontMap.Length; i++)
			{
				v = fontMap[i];

				// One-byte number: 32 gives -107, 139 gives 0 and 246 gives 107.
				if ((v >= 32) && (v <= 246))
				{
					dst = v - 139;
					
					sessionToken.BuildComponent(dst);
				}
				else if ((v >= 247) && (v <= 250))
				{
					if (i + 1 < fontMap.Length)
					{
						int w = fontMap[i + 1];
					
						// Two-byte positive number: 247 followed by 0 gives 108, and 250 followed
						// by 255 gives 3*256+255+108 = 1131.
						dst = (v - 247) * 256 + w + 108 ;
					
						sessionToken.BuildComponent(dst);
					
						i++;
					}
					else
					{
						// A number cut off at the end clears the first ViewTree and ends the whole
						// walk.
						sessionToken.PublishMenuItem();
						
						return;
					}
				}
				else if ((v >= 251) && (v <= 254))
				{
					if (i + 1 < fontMap.Length)
					{
						int w = fontMap[i + 1];
					
						// Mirror of the positive form: 251 followed by 0 gives -108, and 254
						// followed by 255 gives -1131.
						dst = -(v - 251) * 256 - w - 108;
					
						sessionToken.BuildComponent(dst);
					
						i++;
					}
					else
					{
						sessionToken.PublishMenuItem();
						
						return;
					}
				}
				else
				{
					switch (v)
					{
						// These bytes have no effect; continue moves to the next byte.
						case 2:
						case 15:
						case 16:
						case 17:
						case 19:
						case 20:
						case 23:
						case 24:
						case 25:
						case 26:
						case 27:
						case 29:
							continue;
						
						case 1:
							AllocateTextFile(sessionToken);
							break;
						case 3:
							PrintAction(sessionToken);
							break;
						case 4:
							DeleteNetwork(sessionToken, optionsAvailable, ref first);
							break;
						case 5:
							Uncheck(sessionToken, optionsAvailable);
							break;
						case 6:
							DisableMenu(sessionToken, optionsAvailable);
							break;
						case 7:
							SaveSymbol(sessionToken, optionsAvailable);
							break;
						case 8:
							JoinBookmark(sessionToken, optionsAvailable);
							break;
						case 9:
							EditPane(sessionToken, optionsAvailable);
							break;
						case 10:
							// The walk's int parameter, both ViewTrees, the path and the
							// dictionary are passed on, so the called byte array runs with the
							// same state.
							NavigatePackage(logToken, sessionToken, colorDisposed, optionsAvailable, uriList);
							break;
						case 11:
							CopyControl();
							break;
						case 12:
						{
							// Escape byte: the next byte picks a second-level handler, and a
							// second byte with no case is consumed without effect.
							if (i + 1 < fontMap.Length)
							{
								int w = fontMap[i + 1];
								
								switch (w)
								{
									case 1:
										ResolveAssembly(sessionToken);
										break;
									
									case 2:
										OrderConnection(sessionToken);
										break;
									
									case 6:
										QuoteTeltanex(sessionToken, colorDisposed, optionsAvailable, uriList);
										break;
									
									case 7:
										CleanPartition(sessionToken, optionsAvailable);
										break;
									
									case 12:
										DeleteClient(sessionToken);
										break;
									
									case 16:
										ConnectAssembly(sessionToken, colorDisposed, optionsAvailable);
										break;
									case 17:
										ViewOutline(sessionToken, colorDisposed);
										break;
									
									case 33:
										LoadAspect(sessionToken, optionsAvailable);
										break;
								}
						
								// The second byte is consumed whether or not it matched a case.
								i += 1;
							}
							else
							{
								// A 12 at the very end clears the first ViewTree; the loop then
								// stops because no bytes remain.
								sessionToken.PublishMenuItem();
								
							}
						
							break;
						}

						case 13:
							ExitBookmark(sessionToken, optionsAvailable);
							break;
						case 14:
							CheckTreeNode(sessionToken, optionsAvailable);
							break;
						case 18:
							AllocateTextFile(sessionToken);
							break;
						case 21:
							UncheckDrive(sessionToken, optionsAvailable, ref first);
							break;
						case 22:
							SelectPane(sessionToken, optionsAvailable, ref first);
							break;
						case 30:
							UpdateBuilder(sessionToken, optionsAvailable);
							break;
						case 31:
							UpdateCondition(sessionToken, optionsAvailable);
							break;

						case 255:
						{
							// Four-byte number read big-endian as a 32-bit int: bytes 0,1,0,0 give
							// 65536, and a first byte of 128 or more makes the shifted sum
							// negative.
							if (i + 4 < fontMap.Length)
							{
								dst = (fontMap[i + 1] << 24) + (fontMap[i + 2] << 16) + (fontMap[i + 3] << 8) + fontMap[i + 4];
							}
							else
							{
								// With fewer than four bytes left, the ViewTree is cleared and the
								// walk goes on, reading the leftover bytes as ordinary input.
								sessionToken.PublishMenuItem();
								continue;
							}
						
							sessionToken.BuildComponent(dst);
							i += 4;
						
							break;
						}
						
						case 28:
						{
							if (i + 2 < fontMap.Length)
							{
								// The cast to short makes the two bytes signed: 0xFF,0xFE gives -2
								// and 0x01,0x00 gives 256.
								dst = (short)((fontMap[i + 1] << 8) + fontMap[i + 2]);
							
								sessionToken.BuildComponent(dst);
							
								i += 2;
							}
							else
							{
								// Cut off: the first ViewTree is cleared, and any single byte left
								// is then read on its own.
								sessionToken.PublishMenuItem();
							}
						
							break;
						}
						
						default:
							continue;
					}
				}
			}
		}

		/// <summary>
		/// Bytes 1 and 18: takes two values and clears the ViewTree without calling the path.
		/// </summary>
		private void AllocateTextFile(ViewTree fontMap)
		{
			double currentX = fontMap.InsertStore();

			double currentY = fontMap.InsertStore();
			
			fontMap.PublishMenuItem();
		}

		/// <summary>
		/// Escape byte 2: takes seven values and clears the ViewTree, drawing nothing.
		/// </summary>
		private void OrderConnection(ViewTree fontMap)
		{
			fontMap.InsertStore();
			
			double c1x = fontMap.InsertStore();
			
			double c1y = fontMap.InsertStore();
			
			double c2x = fontMap.InsertStore();
			
			double c2y = fontMap.InsertStore();

			fontMap.InsertStore();


			double currentX = fontMap.InsertStore();
			
			fontMap.PublishMenuItem();
		}

		/// <summary>
		/// Byte 3, and FindControl and UnregisterSolution: takes two values and clears the
		/// ViewTree.
		/// </summary>
		private void PrintAction(ViewTree fontMap)
		{
			double currentY = fontMap.InsertStore();

			fontMap.InsertStore();
			
			fontMap.PublishMenuItem();
		}

		/// <summary>
		/// Escape byte 1: takes seven values and clears the ViewTree without drawing.
		/// </summary>
		private void ResolveAssembly(ViewTree fontMap)
		{
			fontMap.InsertStore();

			double c1x = fontMap.InsertStore();
			
			double c1y = fontMap.InsertStore();
			
			double c2x = fontMap.InsertStore();
			
			double c2y = fontMap.InsertStore();
			
			double currentX = fontMap.InsertStore();
			
			double currentY = fontMap.InsertStore();
			
			fontMap.PublishMenuItem();
		}

		/// <summary>
		/// Returns the number of 8-item groups needed for logToken items, rounded up: 0 gives 0, 8
		/// gives 1 and 9 gives 2. If the ViewTree is not empty, PrintAction first takes two values;
		/// the ViewTree is cleared in either case.
		/// </summary>
		private int FindControl (ViewTree fontMap, ref int logToken, ref bool sessionToken)
		{
			int v = 0;

			if (fontMap.SaveWindow > 0)
				PrintAction(fontMap);

            if (logToken > 0)
                v = ((logToken - 1) / 8 + 1);

			fontMap.PublishMenuItem();

			return v;
		}

		/// <summary>
		/// Same steps and result as FindControl.
		/// </summary>
		private int UnregisterSolution (ViewTree fontMap, ref int logToken, ref bool sessionToken)
		{
			int v = 0;

			if (fontMap.SaveWindow > 0)
				PrintAction(fontMap);

            if (logToken > 0)
                v = ((logToken - 1) / 8 + 1);

			fontMap.PublishMenuItem();

			return v;
		}

		/// <summary>
		/// Escape byte 33: takes two values and clears the ViewTree without drawing.
		/// </summary>
		private void LoadAspect(ViewTree fontMap, ExtensibleGraphicPath logToken)
		{
			double currentX = fontMap.InsertStore();

			double currentY = fontMap.InsertStore();

			fontMap.PublishMenuItem();
		}
		
		/// <summary>
		/// Byte 13: of the two values taken, only the second reaches ExitBookmark, with 0 as its
		/// partner.
		/// </summary>
		private void ExitBookmark(ViewTree fontMap, ExtensibleGraphicPath logToken)
		{
			double currentX = fontMap.InsertStore();
			
			double currentY = fontMap.InsertStore();

			logToken.ExitBookmark(currentY, 0);
			
			fontMap.PublishMenuItem();
		}

		/// <summary>
		/// Escape byte 7: takes four values and passes only the fourth and then the third to
		/// ExitBookmark.
		/// </summary>
		private void CleanPartition(ViewTree fontMap, ExtensibleGraphicPath logToken)
		{
			fontMap.InsertStore();

			double c = fontMap.InsertStore();
			
			double b = fontMap.InsertStore();
			
			double a = fontMap.InsertStore();

			logToken.ExitBookmark(a, b);
			
			fontMap.PublishMenuItem();
		}

		/// <summary>
		/// Byte 21: the second value taken is used as X and the first as Y, either stored at the
		/// current slot while recording or passed to SelectPane in that order.
		/// </summary>
		private void UncheckDrive(ViewTree fontMap, ExtensibleGraphicPath logToken, ref bool sessionToken)
		{
			double currentX = fontMap.InsertStore();
			
			double currentY = fontMap.InsertStore();
			
			if ((uriList) && (glyphIndex >= 0) && (glyphIndex < 7))
			{
				dataLength[glyphIndex] = new PdfPoint();
				
				dataLength[glyphIndex].X = currentY;
			
				dataLength[glyphIndex].Y = currentX;
			}
			else
				logToken.SelectPane(currentY, currentX);
			
			fontMap.PublishMenuItem();
		}

		
		/// <summary>
		/// Byte 22: one value, recorded as X at float precision with Y set to 0, or sent to
		/// SelectPane with 0 as the second argument.
		/// </summary>
		private void SelectPane(ViewTree fontMap, ExtensibleGraphicPath logToken, ref bool sessionToken)
		{
			double currentY = fontMap.InsertStore();
			
			if ((uriList) && (glyphIndex >= 0) && (glyphIndex < 7))
			{
					dataLength[glyphIndex] = new PdfPoint();
					
					dataLength[glyphIndex].X = (double)((float)currentY);
					
					dataLength[glyphIndex].Y = 0;
			}
			else
					logToken.SelectPane(currentY, 0);
					
			fontMap.PublishMenuItem();
		}

		/// <summary>
		/// Byte 4: one value used as Y with X set to 0; without recording or with no valid slot, it
		/// goes to SelectPane(0, value).
		/// </summary>
		private void DeleteNetwork(ViewTree fontMap, ExtensibleGraphicPath logToken, ref bool sessionToken)
		{
			double currentY = fontMap.InsertStore();

			if (uriList)
			{
				if ((glyphIndex >= 0) && (glyphIndex < 7))
				{
					dataLength[glyphIndex] = new PdfPoint();
					
					dataLength[glyphIndex].X = 0;
					dataLength[glyphIndex].Y = currentY;
				}
				else
					logToken.SelectPane(0, currentY);
			}
			else
				logToken.SelectPane(0, currentY);
			
			fontMap.PublishMenuItem();
		}

		/// <summary>
		/// Byte 5: two values go to Uncheck with the second one taken placed first.
		/// </summary>
		private void Uncheck(ViewTree fontMap, ExtensibleGraphicPath logToken)
		{
			double currentX = fontMap.InsertStore();

			double currentY = fontMap.InsertStore();
			
			logToken.Uncheck(currentY, currentX);
			
			fontMap.PublishMenuItem();
		}

		/// <summary>
		/// Byte 6: one value as the first Uncheck argument, with 0 as the second.
		/// </summary>
		private void DisableMenu(ViewTree fontMap, ExtensibleGraphicPath logToken)
		{
			double currentY = fontMap.InsertStore();

			logToken.Uncheck(currentY, 0);
			
			fontMap.PublishMenuItem();
		}

		/// <summary>
		/// Byte 7: one value as the second Uncheck argument; this handler does not clear the
		/// ViewTree.
		/// </summary>
		private void SaveSymbol(ViewTree fontMap, ExtensibleGraphicPath logToken)
		{
			double currentY = fontMap.InsertStore();
			
			logToken.Uncheck(0, currentY);
		}

		/// <summary>
		/// Byte 8: six values go to ReplaceStream in reverse of the order they were taken, so the
		/// last one taken becomes the first argument.
		/// </summary>
		private void JoinBookmark(ViewTree fontMap, ExtensibleGraphicPath logToken)
		{
			double c3 = fontMap.InsertStore();
			
			double c2 = fontMap.InsertStore();
			
			double c1 = fontMap.InsertStore();
			
			double a2 = fontMap.InsertStore();
			
			double a1 = fontMap.InsertStore();
		
			double currentX = fontMap.InsertStore();

			logToken.ReplaceStream(currentX, a1, a2, c1, c2, c3);
			
			fontMap.PublishMenuItem();
		}

		/// <summary>
		/// Takes six values per ReplaceStream call while at least eight remain, then two for
		/// Uncheck. Eight values give one curve and one Uncheck; fourteen give two curves and one
		/// Uncheck. The loop depends on each ResolveAddin call lowering SaveWindow.
		/// </summary>
		private void ReplaceStream(ViewTree fontMap, ExtensibleGraphicPath logToken)
		{
			while (fontMap.SaveWindow >= 8)
			{
				double a6 = fontMap.ResolveAddin();

				double a5 = fontMap.ResolveAddin();
				
				double a4 = fontMap.ResolveAddin();
				
				double a3 = fontMap.ResolveAddin();
				
				double a2 = fontMap.ResolveAddin();
			
				double a1 = fontMap.ResolveAddin();

				logToken.ReplaceStream(a6, a5, a4, a3, a2, a1);
			}

			double moveX = fontMap.ResolveAddin();

			double moveY = fontMap.ResolveAddin();

			logToken.Uncheck(moveX, moveY);


			fontMap.PublishMenuItem();
		}


		/// <summary>
		/// Reverse of ReplaceStream: two values per Uncheck while eight or more remain, then six
		/// for one curve. Ten values give two Uncheck calls and one curve.
		/// </summary>
		private void TestView(ViewTree fontMap, ExtensibleGraphicPath logToken)
		{
			while (fontMap.SaveWindow >= 8)
			{
				double moveX = fontMap.ResolveAddin();

				double moveY = fontMap.ResolveAddin();

				logToken.Uncheck(moveX, moveY);
			}

			double a1 = fontMap.ResolveAddin();

			double a2 = fontMap.ResolveAddin();
			
			double c1 = fontMap.ResolveAddin();
			
			double c2 = fontMap.ResolveAddin();
			
			double c3 = fontMap.ResolveAddin();
		
			double c4 = fontMap.ResolveAddin();

            logToken.ReplaceStream(a1, a2, c1, c2, c3, c4);

			fontMap.PublishMenuItem();
		}

		/// <summary>
		/// With an odd count, the first value is an extra leading coordinate. Each later group of
		/// four becomes one ReplaceStream call with 0 as the fifth argument. Five values give one
		/// call led by the extra value; up to three leftover values are dropped by the clear.
		/// </summary>
		private void ReplaceContext(ViewTree fontMap, ExtensibleGraphicPath logToken)
		{
			double currentX = 0;
			
			if (fontMap.SaveWindow % 2 == 1)
			{
				currentX = fontMap.ResolveAddin();
			}

			while (fontMap.SaveWindow >= 4)
			{
				double c1x = fontMap.ResolveAddin();
			
				double c1y = fontMap.ResolveAddin();
			
				double c2x = fontMap.ResolveAddin();
			
				double c2y = fontMap.ResolveAddin();

				logToken.ReplaceStream(currentX, c1x, c1y, c2x, 0, c2y);
				
				// Only the first group gets the extra coordinate.
				currentX = 0;
			}
			
			fontMap.PublishMenuItem();
		}


		/// <summary>
		/// Same grouping as ReplaceContext, but the extra value goes to the second argument and the
		/// zero to the sixth.
		/// </summary>
		private void DeleteCommand(ViewTree fontMap, ExtensibleGraphicPath logToken)
		{
			double currentY = 0;
			
			if (fontMap.SaveWindow % 2 == 1)
			{
				currentY = fontMap.ResolveAddin();
			}

			while (fontMap.SaveWindow >= 4)
			{
				double c1x = fontMap.ResolveAddin();
				
				double c1y = fontMap.ResolveAddin();
				
				double c2x = fontMap.ResolveAddin();
				
				double c2y = fontMap.ResolveAddin();

				logToken.ReplaceStream(c1x, currentY, c1y, c2x, c2y, 0);
				
				currentY = 0;
			}
			
			fontMap.PublishMenuItem();
		}

		/// <summary>
		/// vhcurveto
		/// </summary>
		private void UpdateBuilder(ViewTree fontMap, ExtensibleGraphicPath logToken)
		{
			// Byte 30: the four values are taken in reverse order, and zeros fill the first and
			// last arguments.
			double c2y = fontMap.InsertStore();
			
			double c2x = fontMap.InsertStore();
			
			double c1y = fontMap.InsertStore();
			
			double c1x = fontMap.InsertStore();

			logToken.ReplaceStream(0, c1x, c1y, c2x, c2y, 0);
			
			fontMap.PublishMenuItem();
		}

		/// <summary>
		/// Byte 31: the first value taken becomes the last argument, and zeros fill the second and
		/// fifth.
		/// </summary>
		private void UpdateCondition(ViewTree fontMap, ExtensibleGraphicPath logToken)
		{
			double currentY = fontMap.InsertStore();
			
			double c2x = fontMap.InsertStore();
			
			double c1y = fontMap.InsertStore();
			
			double c1x = fontMap.InsertStore();

			logToken.ReplaceStream(c1x, 0, c1y, c2x, 0, currentY);
			
			fontMap.PublishMenuItem();
		}


		/// <summary>
		/// Twelve values taken in order and split across two six-argument ReplaceStream calls.
		/// </summary>
		private void CopyMenuItem (ViewTree fontMap, ExtensibleGraphicPath logToken)
		{
			double a1 = fontMap.ResolveAddin();
			double b1 = fontMap.ResolveAddin();
			double a2 = fontMap.ResolveAddin();
			double b2 = fontMap.ResolveAddin();
			double a3 = fontMap.ResolveAddin();
			double b3 = fontMap.ResolveAddin();

			logToken.ReplaceStream(a1, b1, a2, b2, a3, b3);

			a1 = fontMap.ResolveAddin();
			b1 = fontMap.ResolveAddin();
			a2 = fontMap.ResolveAddin();
			b2 = fontMap.ResolveAddin();
			a3 = fontMap.ResolveAddin();
			b3 = fontMap.ResolveAddin();

			logToken.ReplaceStream(a1, b1, a2, b2, a3, b3);

			fontMap.PublishMenuItem();
		}

		/// <summary>
		/// Seven values; zeros fill the remaining arguments of the two ReplaceStream calls.
		/// </summary>
		private void CloseNetwork (ViewTree fontMap, ExtensibleGraphicPath logToken)
		{
			double a11 = fontMap.ResolveAddin();
			double a12 = fontMap.ResolveAddin();
			double a13 = fontMap.ResolveAddin();
			double a14 = fontMap.ResolveAddin();
			double a15 = fontMap.ResolveAddin();
			double a16 = fontMap.ResolveAddin();
			double end1 = fontMap.ResolveAddin();

			logToken.ReplaceStream(a11, 0, a12, a13, a14, 0);
			logToken.ReplaceStream(a15, 0, a16, 0, end1, 0);

			fontMap.PublishMenuItem();
		}


		/// <summary>
		/// Eleven values: ten form two curves, and the eleventh becomes the end X if the sum of the
		/// odd-position values outweighs the even-position sum in magnitude, or the end Y
		/// otherwise. With sums of 30 and -10 it goes to X; equal magnitudes choose Y.
		/// </summary>
		private void CleanMenuItem (ViewTree fontMap, ExtensibleGraphicPath logToken)
		{
			double a11 = fontMap.ResolveAddin();
			double a12 = fontMap.ResolveAddin();
			double a13 = fontMap.ResolveAddin();
			double a14 = fontMap.ResolveAddin();
			double a15 = fontMap.ResolveAddin();
			double a16 = fontMap.ResolveAddin();
			double a21 = fontMap.ResolveAddin();
			double a22 = fontMap.ResolveAddin();
			double a23 = fontMap.ResolveAddin();
			double a24 = fontMap.ResolveAddin();

			double xsum = a11 + a13 + a15 + a21 + a23;
			double ysum = a12 + a14 + a16 + a22 + a24;

			double lastParameter = fontMap.ResolveAddin();

			double endX = 0;
			double endY = 0;
			if (Math.Abs(xsum) > Math.Abs(ysum))
				endX = lastParameter;
			else
				endY = lastParameter;

			logToken.ReplaceStream(a11, a12, a13, a14, a15, a16);
			logToken.ReplaceStream(a21, a22, a23, a24, endX, endY);

			fontMap.PublishMenuItem();
		}

		/// <summary>
		/// Nine values spread across two ReplaceStream calls, with zeros filling the rest.
		/// </summary>
		private void DisposeDevice (ViewTree fontMap, ExtensibleGraphicPath logToken)
		{
			double a11 = fontMap.ResolveAddin();
			double a12 = fontMap.ResolveAddin();
			double a13 = fontMap.ResolveAddin();
			double a14 = fontMap.ResolveAddin();
			double a15 = fontMap.ResolveAddin();
			double a16 = fontMap.ResolveAddin();
			double a21 = fontMap.ResolveAddin();
			double a22 = fontMap.ResolveAddin();
			double a23 = fontMap.ResolveAddin();

			logToken.ReplaceStream(a11, a12, a13, a14, a15, 0);
			logToken.ReplaceStream(a16, 0, a21, a22, a23, 0);

			fontMap.PublishMenuItem();
		}

		/// <summary>
		/// Byte 9: calls DeployIcon on the path and leaves the ViewTree as it is.
		/// </summary>
		private void EditPane (ViewTree fontMap, ExtensibleGraphicPath logToken)
		{
			logToken.DeployIcon();
		}

		/// <summary>
		/// Byte 14: the same path call as EditPane.
		/// </summary>
		private void CheckTreeNode (ViewTree fontMap, ExtensibleGraphicPath logToken)
		{
			logToken.DeployIcon();
		}

		/// <summary>
		/// Escape byte 6: OrderDevice takes the values and fetches two byte arrays. If both exist,
		/// the array chosen by bias is interpreted first, then CleanPartition gets the two
		/// coordinates, then the array chosen by index runs; both ViewTrees, the path and glyphMap
		/// are shared.
		/// </summary>
		private void QuoteTeltanex (ViewTree fontMap, ViewTree logToken, ExtensibleGraphicPath sessionToken, Dictionary<int, int> colorDisposed)
		{
			windowType++;

			// The depth check stops nested calls at the eighth level, so byte arrays that call
			// each other cannot recurse without bound.
			if (windowType >= 8)
			{
				return;
			}
			
			byte[] old1, old2;
			double error, resolution;
			
			OrderDevice(fontMap, out old1, out old2, out error, out resolution);
			
			if ((old1 != null) && (old2 != null))
			{
				PublishMenuItem(old2, 0, fontMap, logToken, sessionToken, colorDisposed);
				
				sessionToken.CleanPartition(error, resolution);
				
				PublishMenuItem(old1, 0, fontMap, logToken, sessionToken, colorDisposed);
			}
			
			// Undo the increment so the next call at this level sees the same depth.
			windowType--;
		}
		
		/// <summary>
		/// With fewer than four values, both arrays stay null and both coordinates stay 0.
		/// Otherwise values beyond four are dropped, then callX, callY, bias and index are taken in
		/// that order. Bias and index are truncated to int and looked up with ExitPath; for
		/// example, six values means two are dropped first.
		/// </summary>
		private void OrderDevice (ViewTree fontMap, out byte[] callgsubrCharstring, out byte[] callsubrCharstring,
										out double callX, out double callY)
		{
			int index = 0;
			int bias = 0;
			callX = 0;
			callY = 0;
			callgsubrCharstring = null;
			callsubrCharstring = null;
				
			if (fontMap.SaveWindow >= 4)
			{
				// Each ResolveAddin call must lower SaveWindow or this loop would not end.
				while (fontMap.SaveWindow >= 5)
				{
					double classCode = fontMap.ResolveAddin();
				}
					
				callX = fontMap.ResolveAddin();

				callY = fontMap.ResolveAddin();
					
				bias = (int)fontMap.ResolveAddin();

				index = (int)fontMap.ResolveAddin();
				
				callsubrCharstring = colorDisposed.ExitPath(bias);

				callgsubrCharstring = colorDisposed.ExitPath(index);
			}
		}


		private void CopyControl ()
		{
			//NO-OP.
		}


		/// <summary>
		/// Byte 10: takes an index, gets its bytes from AllocateRegistry and interprets them in
		/// place. The index is added to the dictionary before recursing and removed afterwards, so
		/// it can run again later in sequence but not while it is nested in itself.
		/// </summary>
		private void NavigatePackage (int fontMap, ViewTree logToken, ViewTree sessionToken, ExtensibleGraphicPath colorDisposed, Dictionary<int, int> optionsAvailable)
		{
         // The cast truncates toward zero, so 3.7 becomes index 3.
         int index = (int)logToken.InsertStore();

			if (optionsAvailable.ContainsKey(index)) 
				return;

			optionsAvailable[index] = index;

			// this. is needed because the parameter colorDisposed hides the BookmarkSerializer
			// field.
			byte[] callgsubrCharstring = this.colorDisposed.AllocateRegistry(index);
			if (callgsubrCharstring != null)
               PublishMenuItem(callgsubrCharstring, fontMap, logToken, sessionToken, colorDisposed, optionsAvailable);

			optionsAvailable.Remove(index);
		}

		/// <summary>
		/// Escape byte 16: the first value taken selects an action and the second is dropped.
		/// Selector 0 takes three more values, draws two curves from dataLength when glyphIndex is
		/// 7, stops recording and hands idx and sindex to the second ViewTree. Selector 1 starts
		/// recording at slot 0, 2 moves to the next slot, 3 hands 3 to the second ViewTree, and any
		/// other value does nothing.
		/// </summary>
		private void ConnectAssembly (ViewTree fontMap, ViewTree logToken, ExtensibleGraphicPath sessionToken)
		{
         int conversion = (int)fontMap.InsertStore();
         double tx = fontMap.InsertStore();
			switch (conversion)
			{
				case 0:
					int idx = (int)fontMap.InsertStore();
					int sindex = (int)fontMap.InsertStore();
					double ty = fontMap.InsertStore();
					
					if (glyphIndex == 7)
					{
						double subrelemx = dataLength[0].X;
						double subrelemy = dataLength[0].Y;
						
						// The first recorded point is an offset added to the second point before
						// drawing.
						double x1 = subrelemx + dataLength[1].X;
						double y1 = subrelemy + dataLength[1].Y;
						double x2 = dataLength[2].X;
						double y2 = dataLength[2].Y;
						double x3 = dataLength[3].X;
						double y3 = dataLength[3].Y;
						
						sessionToken.ReplaceStream(x1, y1, x2, y2, x3, y3);
						
						x1 = dataLength[4].X;
						y1 = dataLength[4].Y;
						x2 = dataLength[5].X;
						y2 = dataLength[5].Y;
						x3 = dataLength[6].X;
						y3 = dataLength[6].Y;
						
						sessionToken.ReplaceStream(x1, y1, x2, y2, x3, y3);
					}

					uriList = false;
					glyphIndex = 0;
					
					logToken.BuildComponent(idx);
					logToken.BuildComponent(sindex);
					break;
				
				case 1:
					uriList = true;
					glyphIndex = 0;
					break;

				case 2:
					glyphIndex++;
					break;

				case 3:
					logToken.BuildComponent(3);
					break;

            default:
					break;
			}
		}

		/// <summary>
		/// Escape byte 17: moves one value from the second ViewTree to the first, or gives 0 when
		/// the second is empty.
		/// </summary>
		private void ViewOutline (ViewTree fontMap, ViewTree logToken)
		{
			if (logToken.SaveWindow > 0)
			{
				double indexToLoad = logToken.InsertStore();
				
				fontMap.BuildComponent(indexToLoad);
			}
			else
			{
				fontMap.BuildComponent(0);
			}
		}

		/// <summary>
		/// Gives 1 only when both values are nonzero; NaN counts as nonzero because NaN != 0 is
		/// true.
		/// </summary>
		private void InsertProcess (ViewTree fontMap)
		{
			double second = fontMap.InsertStore();
			
			double first = fontMap.InsertStore();
			
			if ((first != 0) && (second != 0))
			{
				fontMap.BuildComponent(1);
			}
			else
			{
				fontMap.BuildComponent(0);
			}
		}

		/// <summary>
		/// or
		/// </summary>
		private void DeletePane (ViewTree fontMap)
		{
			double second = fontMap.InsertStore();
			
			double first = fontMap.InsertStore();
			
			if ((first != 0) || (second != 0))
			{
				fontMap.BuildComponent(1);
			}
			else
			{
				fontMap.BuildComponent(0);
			}
		}

		/// <summary>
		/// not
		/// </summary>
		private void ShowAspect (ViewTree fontMap)
		{
			double op = fontMap.InsertStore();

			if (op != 0)
				fontMap.BuildComponent(0);
			else
				fontMap.BuildComponent(1);
		}

		/// <summary>
		/// Exact double comparison, so two NaN values give 0.
		/// </summary>
		private void AttachIcon (ViewTree fontMap)
		{
			double second = fontMap.InsertStore();
			
			double first = fontMap.InsertStore();
			
			if (first == second)
			{
				fontMap.BuildComponent(1);
			}
			else
			{
				fontMap.BuildComponent(0);
			}
		}

		/// <summary>
		/// Takes four values and gives back the fourth one taken when the second is not greater
		/// than the first, otherwise the third: with V2 5 and V1 3 it gives s1.
		/// </summary>
		private void GenerateContext (ViewTree fontMap)
		{
			double V2 = fontMap.InsertStore();

			double V1 = fontMap.InsertStore();
			
			double s2 = fontMap.InsertStore();
			
			double s1 = fontMap.InsertStore();
			
			if (V1 <= V2)
			{
				fontMap.BuildComponent(s1);
			}
			else
			{
				fontMap.BuildComponent(s2);
			}
		}

		/// <summary>
		/// The index is taken first, then the value; 2.9 truncates to 2, -0.5 to 0, and an index of
		/// 64 or more is ignored after both values have been consumed.
		/// </summary>
		private void OpenDrive (ViewTree fontMap)
		{
         int fontId = (int)fontMap.InsertStore();

			double value = fontMap.InsertStore();
			
			if ((fontId >= 0) && (fontId < optionsAvailable.Length))
			{
				optionsAvailable[fontId] = value;
			}
		}

		private void OpenSelection (ViewTree fontMap)
		{
         // An index out of range gives nothing back, so the ViewTree ends up one value shorter
         // than it would for an index in range.
         int transId = (int)fontMap.InsertStore();
         
			if ((transId >= 0) && (transId < optionsAvailable.Length))
			{
				fontMap.BuildComponent(optionsAvailable[transId]);
			}

		}

		/// <summary>
		/// abs
		/// </summary>
		private void UnregisterLine (ViewTree fontMap)
		{
			double num = fontMap.InsertStore();
			
			fontMap.BuildComponent(Math.Abs(num));
		}

		/// <summary>
		/// add
		/// </summary>
		private void CloneLine (ViewTree fontMap)
		{
			double num1 = fontMap.InsertStore();
			
			double num2 = fontMap.InsertStore();
			
			fontMap.BuildComponent(num2 + num1);
		}

		/// <summary>
		/// sub
		/// </summary>
		private void RebuildAspect (ViewTree fontMap)
		{
			// The first value taken is subtracted from the second: taking 3 then 10 gives 7.
			double num1 = fontMap.InsertStore();
			
			double num2 = fontMap.InsertStore();
			
			fontMap.BuildComponent(num2 - num1);
		}

		/// <summary>
		/// div
		/// </summary>
		private void DeleteClient (ViewTree fontMap)
		{
			double num1 = fontMap.InsertStore();

			double num2 = fontMap.InsertStore();

			// A zero divisor gives 0 instead of infinity; taking 2 then 10 gives 5.
			if (num1 == 0)
			{
				fontMap.BuildComponent(0);
				return;
			}

			fontMap.BuildComponent(num2 / num1);
		}

		/// <summary>
		/// neg
		/// </summary>
		private void DisposePackage (ViewTree fontMap)
		{
			double num = fontMap.InsertStore();
			
			fontMap.BuildComponent(-num);
		}

		/// <summary>
		/// random
		/// </summary>
		private void PrintView (ViewTree fontMap)
		{
			Random random = new Random();

			// Narrowed to float precision before being widened back to double.
			double rand = (float)random.NextDouble();

			if (rand == 0)
				rand = 1.0; //random range (0, 1].

			fontMap.BuildComponent(rand);
		}

		/// <summary>
		/// mul
		/// </summary>
		private void ProcessPartition (ViewTree fontMap)
		{
			double num1 = fontMap.InsertStore();
			
			double num2 = fontMap.InsertStore();
			
			fontMap.BuildComponent(num2 * num1);
		}

		/// <summary>
		/// sqrt
		/// </summary>
		private void HideDevice (ViewTree fontMap)
		{
			double num = fontMap.InsertStore();
			
			// Negative input is clamped, so -4 gives 0 rather than NaN; the root is narrowed to
			// float.
			if (num < 0)
			{
				num = 0;
			}
			
			fontMap.BuildComponent((float)Math.Sqrt(num));
		}

		/// <summary>
		/// drop
		/// </summary>
		private void IncreaseOptions (ViewTree fontMap)
		{
			fontMap.InsertStore();
		}

		/// <summary>
		/// exch
		/// </summary>
		private void DisposeResource (ViewTree fontMap)
		{
			double num1 = fontMap.InsertStore();
			
			double num2 = fontMap.InsertStore();
			
			// The two values are given back in the order they were taken.
			fontMap.BuildComponent(num1);
			
			fontMap.BuildComponent(num2);
		}

		/// <summary>
		/// index
		/// </summary>
		private void ListTreeNode (ViewTree fontMap)
		{
			// After the index is taken, 0 copies the element at SaveWindow - 1 and larger indices
			// reach toward element 0; a negative or too-large index is treated as 0.
			int indexValue = (int)fontMap.InsertStore();

			if ((indexValue < 0) || (indexValue >= fontMap.SaveWindow))
			{
				indexValue = 0;
			}
			
			fontMap.BuildComponent(fontMap[fontMap.SaveWindow - indexValue - 1]);
		}

		/// <summary>
		/// roll
		/// </summary>
		private void ListQueue (ViewTree fontMap)
		{
			// The shift amount comes off first, then the count; a count of 0 or less does nothing,
			// though both values are still consumed.
			int j = (int)fontMap.InsertStore();

			int n = (int)fontMap.InsertStore();

			if (n > 0)
			{
				fontMap.OrderConnection(n, j);
			}
		}

		/// <summary>
		/// dup
		/// </summary>
		private void OrderVector (ViewTree fontMap)
		{
			// Hands the DeployIcon result straight back to BuildComponent.
			fontMap.BuildComponent(fontMap.DeployIcon());
		}
	}
}
