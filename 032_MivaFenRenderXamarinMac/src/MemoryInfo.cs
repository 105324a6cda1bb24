/*
 * Decodes a glyph's charstring bytes into move, line, curve and close calls on an
 * ExtensibleGraphicPath and returns the scaled outline inside a GlyphDefinition. UncheckPartition
 * resets the per-glyph state and then calls UnregisterView. UnregisterView walks the bytes, turns
 * each number encoding into an operand on one ResourceStream, and sends each operator byte to a
 * handler that reads those operands and draws on the path. Subroutine calls and the 12 6 composite
 * operator re-enter UnregisterView recursively with the same two stacks and path. Flex state
 * (nodeForm, encodingMap, keyList), the put/get array and the composite nesting counter are fields
 * shared by every handler, so one glyph's expansion must finish before the same instance starts
 * another.
 */
using System.Collections.Generic;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Xamarin.Mac
{
	/// <summary>
	/// Represents a font program type 2 charstrings interpreter.
	/// </summary>
	class MemoryInfo
	{
		/// <summary>
		/// Indexes of subroutines currently being expanded, handed down as localSubroutines;
		/// FreeSelection skips any index already present, so a subroutine that calls itself,
		/// directly or through others, is not re-entered. Cleared at the start of each glyph.
		/// </summary>
		Dictionary<int, int> nodeCollection;
		/// <summary>
		/// Nesting counter for the 12 6 composite operator; FindDockingPane raises it before
		/// expanding and stops once it reaches 8.
		/// </summary>
		int keywordList;

		/// <summary>
		/// Supplies the glyph charstrings, subroutine bytes, composite part programs and the
		/// PrintToolbox divisor used for scaling.
		/// </summary>
		Emulator context;
		byte[] databaseContext;
		/// <summary>
		/// 64-slot store written by CloneClient and read by ExitDialog; any index outside 0..63 is
		/// ignored by both.
		/// </summary>
		double[] dataList;
		/// <summary>
		/// Set by othersubr 1 and cleared by othersubr 0 in RegisterGroup; while it is true, the
		/// three moveto-style handlers record points in keyList instead of moving the path.
		/// </summary>
		bool nodeForm;
		/// <summary>
		/// Seven flex points gathered while nodeForm is set; RegisterGroup turns them into two
		/// curves only when the point counter reached exactly 7.
		/// </summary>
		PdfPoint[] keyList;
		/// <summary>
		/// Slot in keyList for the next flex point; reset to 0 by othersubr 1 and 0, and advanced
		/// by othersubr 2.
		/// </summary>
		int encodingMap;

		/// <summary>
		/// Initializes a new instance of the <see cref="MemoryInfo"/> class.
		/// </summary>
		internal MemoryInfo(Emulator context)
		{
			this.context = context;
			databaseContext = new byte[32];
			dataList = new double[64];
			keyList = new PdfPoint[7];
			nodeCollection = new Dictionary<int, int>();
		}

		/// <summary>
		/// Expands type 2 charstring program.
		/// </summary>
		internal GlyphDefinition UncheckPartition(int glyphCode, ExtensibleGraphicPath originalGlyphOutline)
		{
			// When the code is 256 or above, or no charstring is found, this empty GlyphDefinition
			// is returned as is, so callers get a definition with no outline rather than null.
			GlyphDefinition symbolDescription = new GlyphDefinition();

			if (glyphCode < 256)
			{
				// A null result means the glyph has no program, and nothing is drawn.
				byte[] keywordList = context.ReplaceXmlFile(glyphCode);

				if (keywordList != null)
				{
					// Per-glyph reset: the subroutine guard, composite depth and flex state must
					// start empty, or leftovers from an earlier glyph, such as a flex that was
					// never closed, would redirect this glyph's moves into keyList.
					nodeCollection.Clear();
					this.keywordList = 0;

					nodeForm = false;
					encodingMap = 0;

					originalGlyphOutline.ExitDomain();

					// Two separate stacks: the first holds charstring operands, and the second
					// carries values from othersubr calls (12 16) back to the pop operator (12
					// 17).
					ResourceStream fontProgramStack = new ResourceStream();
					ResourceStream fontProgramSubStack = new ResourceStream();

					UnregisterView(keywordList, 0, fontProgramStack, fontProgramSubStack, originalGlyphOutline, nodeCollection);

					// Both axes are divided by PrintToolbox; for example, with 1000 a point at
					// (500, 700) ends up at (0.5, 0.7).
					PdfMatrix charSpaceMatrix = new PdfMatrix(1d / context.PrintToolbox, 0d, 0d, 1d / context.PrintToolbox, 0d, 0d);
					originalGlyphOutline.UncheckPartition(charSpaceMatrix);

					symbolDescription.ReplaceView.Add(originalGlyphOutline.ExtractStore());
				}
			}

			return symbolDescription;
		}

		/// <summary>
		/// Interprets one byte program from start to end. reasonPosition is only forwarded to
		/// FreeSelection, and all nested programs share the same stacks, path and guard dictionary.
		/// </summary>
		void UnregisterView(byte[] buffer, int reasonPosition, ResourceStream fontProgramStack, ResourceStream fontProgramSubStack, ExtensibleGraphicPath originalGlyphOutline, Dictionary<int, int> localSubroutines)
		{
			bool firstLineMoveto = true;

			int b0 = 0;
			double number = 0;

			for (int c = 0; c < buffer.Length; c++)
			{
				b0 = buffer[c];

				// One-byte integers: values 32..246 map to b0 - 139, so 32 gives -107, 139 gives 0
				// and 246 gives 107.
				if (b0 >= 32 && b0 <= 246)
				{
					number = b0 - 139;
					fontProgramStack.QuoteDisk(number);
				}
				else if (b0 >= 247 && b0 <= 250)
				{
					// Two-byte positive form. If the second byte is missing, the stack is cleared
					// and this program ends.
					if (c + 1 < buffer.Length)
					{
						int b1 = buffer[c + 1];
						// Bytes 247,0 give 108, and 250,255 give 3*256 + 255 + 108 = 1131; c++
						// skips the consumed second byte.
						number = ((b0 - 247) * 256) + b1 + 108;
						fontProgramStack.QuoteDisk(number);
						c++;
						continue;
					}
					else
					{
						fontProgramStack.UnregisterView();
						return;
					}
				}
				else if (b0 >= 251 && b0 <= 254)
				{
					if (c + 1 < buffer.Length)
					{
						int b1 = buffer[c + 1];
						// This mirrors the positive form: 251,0 give -108 and 254,255 give -1131.
						number = -((b0 - 251) * 256) - b1 - 108;
						fontProgramStack.QuoteDisk(number);
						c++;
						continue;
					}
					else
					{
						fontProgramStack.UnregisterView();
						return;
					}
				}

				// Byte 0 is the only code with no case, so it falls out of the switch and is
				// ignored.
				switch (b0)
				{
					// These operator codes are consumed with no effect, and any operands before
					// them stay on the stack.
					case 2://not permitted keyword
						continue;

					case 15://not permitted keyword
						continue;
					case 16://not permitted keyword
						continue;
					case 17://not permitted keyword
						continue;
					case 19://not permitted keyword
						continue;
					case 20://not permitted keyword
						continue;
					case 23://not permitted keyword
						continue;
					case 24://not permitted keyword
						continue;
					case 25://not permitted keyword
						continue;
					case 26://not permitted keyword
						continue;
					case 27://not permitted keyword
						continue;
					case 29://not permitted keyword
						continue;

					case 255:

						// Four following bytes form a big-endian 32-bit integer whose int
						// arithmetic wraps, so 0xFF,0xFF,0xFF,0xFE gives -2. If fewer than four
						// bytes remain, the stack is cleared and decoding continues with the next
						// byte.
						if (c + 4 < buffer.Length)
						{
							number = (buffer[c + 1] << 24) + (buffer[c + 2] << 16) + (buffer[c + 3] << 8) + buffer[c + 4];
						}
						else
						{
							fontProgramStack.UnregisterView();
							continue;
						}

						fontProgramStack.QuoteDisk(number);
						c += 4;
						continue;

					case 28:

						if (c + 2 < buffer.Length)
						{
							// The short cast makes the two following bytes a signed 16-bit value:
							// 0x01,0x00 give 256 and 0xFF,0xFE give -2.
							number = (short)((buffer[c + 1] << 8) + buffer[c + 2]);
							fontProgramStack.QuoteDisk(number);
							c += 2;
						}
						else
						{
							fontProgramStack.UnregisterView();
						}

						continue;

					// Codes 1 and 18 share one handler.
					case 1:
						ConnectRegistry(fontProgramStack);
						continue;
					case 3:
						SelectComponent(fontProgramStack);
						continue;
					case 4:
						TestPath(fontProgramStack, originalGlyphOutline, ref firstLineMoveto);
						continue;
					case 5:
						EditStub(fontProgramStack, originalGlyphOutline);
						continue;
					case 6:
						LoadAssembly(fontProgramStack, originalGlyphOutline);
						continue;
					case 7:
						ClearDatabase(fontProgramStack, originalGlyphOutline);
						continue;
					case 8:
						ClonePage(fontProgramStack, originalGlyphOutline);
						continue;
					case 9:
						ChangeConfig(fontProgramStack, originalGlyphOutline);
						continue;
					case 10:
						// The current reasonPosition becomes the subroutine's own reasonPosition
						// argument.
						FreeSelection(reasonPosition, fontProgramStack, fontProgramSubStack, originalGlyphOutline, localSubroutines);
						continue;
					// Code 11 does nothing; a subroutine ends when its bytes run out and control
					// returns to FreeSelection.
					case 11:
						ViewPackage();
						continue;
					// Escape: the next byte selects a two-byte operator and is skipped by c++
					// whether or not it is recognised. A trailing 12 with nothing after it clears
					// the stack.
					case 12:

						if (c + 1 < buffer.Length)
						{
							switch (buffer[c + 1])
							{
								case 1:
									ExitDomain(fontProgramStack);
									break;
								case 2:
									BatchBuildTemplate(fontProgramStack);
									break;
								case 6:
									FindDockingPane(fontProgramStack, fontProgramSubStack, originalGlyphOutline, localSubroutines);
									break;
								case 7:
									CleanOptions(fontProgramStack, originalGlyphOutline);
									break;
								case 12:
									ChangeFunction(fontProgramStack);
									break;
								case 16:
									RegisterGroup(fontProgramStack, fontProgramSubStack, originalGlyphOutline);
									break;
								case 17:
									EditPath(fontProgramStack, fontProgramSubStack);
									break;
								case 33:
									OpenDisk(fontProgramStack, originalGlyphOutline);
									break;
							}

							c++;
						}
						else
						{
							fontProgramStack.UnregisterView();
						}

						continue;

					case 13:
						DisableNetwork(fontProgramStack, originalGlyphOutline);
						continue;
					case 14:
						AttachBuilder(fontProgramStack, originalGlyphOutline);
						continue;
					case 18:
						ConnectRegistry(fontProgramStack);
						continue;
					case 21:
						CleanEditor(fontProgramStack, originalGlyphOutline, ref firstLineMoveto);
						continue;
					case 22:
						FindVector(fontProgramStack, originalGlyphOutline, ref firstLineMoveto);
						continue;
					case 30:
						ProcessImage(fontProgramStack, originalGlyphOutline);
						continue;
					case 31:
						SortComponent(fontProgramStack, originalGlyphOutline);
						continue;
				}
			}
		}

		//1
		void ConnectRegistry(ResourceStream fontProgramStack)
		{
			// Both stem operands are read and dropped and the stack is cleared, so hints never
			// affect the outline.
			double dy = fontProgramStack.DeleteView();
			double dx = fontProgramStack.DeleteView();

			fontProgramStack.UnregisterView();
		}

		//12 2
		void BatchBuildTemplate(ResourceStream fontProgramStack)
		{
			// Six operands are consumed with no drawing, and then the stack is cleared.
			fontProgramStack.DeleteView();
			fontProgramStack.DeleteView();

			double dy8 = fontProgramStack.DeleteView();
			double dx8 = fontProgramStack.DeleteView();

			fontProgramStack.DeleteView();
			double dy7 = fontProgramStack.DeleteView();

			fontProgramStack.UnregisterView();
		}

		//3
		void SelectComponent(ResourceStream fontProgramStack)
		{
			// Two operands are read and discarded before the stack is cleared.
			double dx3 = fontProgramStack.DeleteView();
			double dx2 = fontProgramStack.DeleteView();

			fontProgramStack.UnregisterView();
		}

		//12 1
		void ExitDomain(ResourceStream fontProgramStack)
		{
			// Six operands are consumed and none reaches the path.
			double dx6 = fontProgramStack.DeleteView();
			double dy6 = fontProgramStack.DeleteView();
			double dx5 = fontProgramStack.DeleteView();
			double dy5 = fontProgramStack.DeleteView();
			double dx4 = fontProgramStack.DeleteView();
			double dy4 = fontProgramStack.DeleteView();

			fontProgramStack.UnregisterView();
		}

		int PublishBookmark(ResourceStream fontProgramStack, ref int reasonPosition, ref bool firstLineMoveto)
		{
			// Returns how many bytes a mask of reasonPosition bits needs, rounding up: 8 gives 1,
			// 9 gives 2 and 0 gives 0. Pending operands first go to SelectComponent, and the stack
			// is cleared either way.
			int numberOfHints = 0;

			if (fontProgramStack.ToggleServer > 0)
			{
				SelectComponent(fontProgramStack);
			}

			if (reasonPosition > 0)
			{
				numberOfHints = ((reasonPosition - 1) / 8) + 1;
			}

			fontProgramStack.UnregisterView();

			return numberOfHints;
		}

		int ViewTreeNode(ResourceStream fontProgramStack, ref int reasonPosition, ref bool firstLineMoveto)
		{
			// This does the same work as PublishBookmark: pending operands go to SelectComponent,
			// the byte count is rounded up, and the stack is cleared.
			int numberOfHints = 0;

			if (fontProgramStack.ToggleServer > 0)
			{
				SelectComponent(fontProgramStack);
			}

			if (reasonPosition > 0)
			{
				numberOfHints = ((reasonPosition - 1) / 8) + 1;
			}

			fontProgramStack.UnregisterView();

			return numberOfHints;
		}

		//12 33
		void OpenDisk(ResourceStream fontProgramStack, ExtensibleGraphicPath reasonPosition)
		{
			// Reads two operands and clears the stack without moving the path.
			double dx = fontProgramStack.DeleteView();
			double dy = fontProgramStack.DeleteView();

			fontProgramStack.UnregisterView();
		}

		//13
		void DisableNetwork(ResourceStream fontProgramStack, ExtensibleGraphicPath reasonPosition)
		{
			// The value read second becomes the x argument of the path's DisableNetwork call, with
			// y fixed at 0; the first value read is discarded.
			double dy = fontProgramStack.DeleteView();
			double dx = fontProgramStack.DeleteView();
			reasonPosition.DisableNetwork(dx, 0);

			fontProgramStack.UnregisterView();
		}

		//12 7
		void CleanOptions(ResourceStream fontProgramStack, ExtensibleGraphicPath reasonPosition)
		{
			// The first operand read is discarded; the fourth and third read are passed to the
			// path, in that order.
			fontProgramStack.DeleteView();
			double dy5 = fontProgramStack.DeleteView();
			double dx3 = fontProgramStack.DeleteView();
			double dy4 = fontProgramStack.DeleteView();
			reasonPosition.DisableNetwork(dy4, dx3);

			fontProgramStack.UnregisterView();
		}

		//21
		void CleanEditor(ResourceStream fontProgramStack, ExtensibleGraphicPath reasonPosition, ref bool firstLineMoveto)
		{
			// Outside flex, the offsets go straight to the path's FindVector. Inside flex, a slot
			// index of 0..6 stores them in keyList instead, and any other index falls back to a
			// real move.
			double dy = fontProgramStack.DeleteView();
			double dx = fontProgramStack.DeleteView();

			if (nodeForm == false)
			{
				reasonPosition.FindVector(dx, dy);
			}
			else
			{
				if (encodingMap < 0 || encodingMap >= 7)
				{
					reasonPosition.FindVector(dx, dy);
				}
				else
				{
					keyList[encodingMap] = new PdfPoint();
					keyList[encodingMap].X = dx;
					keyList[encodingMap].Y = dy;
				}
			}

			fontProgramStack.UnregisterView();
		}

		//22
		void FindVector(ResourceStream fontProgramStack, ExtensibleGraphicPath reasonPosition, ref bool firstLineMoveto)
		{
			// Same rule as CleanEditor, with y fixed at 0.
			double dx = fontProgramStack.DeleteView();

			if (nodeForm == false)
			{
				reasonPosition.FindVector(dx, 0);
			}
			else
			{
				if (encodingMap < 0 || encodingMap >= 7)
				{
					reasonPosition.FindVector(dx, 0);
				}
				else
				{
					keyList[encodingMap] = new PdfPoint();
					// The x value is stored through a float cast.
					keyList[encodingMap].X = (float)dx;
					keyList[encodingMap].Y = 0;
				}
			}

			fontProgramStack.UnregisterView();
		}

		//4
		void TestPath(ResourceStream fontProgramStack, ExtensibleGraphicPath reasonPosition, ref bool firstLineMoveto)
		{
			// Same rule as CleanEditor, with x fixed at 0.
			double dy = fontProgramStack.DeleteView();

			if (nodeForm == false)
			{
				reasonPosition.FindVector(0, dy);
			}
			else
			{
				if (encodingMap < 0 || encodingMap >= 7)
				{
					reasonPosition.FindVector(0, dy);
				}
				else
				{
					keyList[encodingMap] = new PdfPoint();
					keyList[encodingMap].X = 0;
					keyList[encodingMap].Y = dy;
				}
			}

			fontProgramStack.UnregisterView();
		}

		//5
		void EditStub(ResourceStream fontProgramStack, ExtensibleGraphicPath reasonPosition)
		{
			// The value read second is passed to EditStub first.
			double dx = fontProgramStack.DeleteView();
			double dy = fontProgramStack.DeleteView();
			reasonPosition.EditStub(dy, dx);

			fontProgramStack.UnregisterView();
		}

		//6
		void LoadAssembly(ResourceStream fontProgramStack, ExtensibleGraphicPath reasonPosition)
		{
			// One operand gives a line whose y argument is 0.
			double dx = fontProgramStack.DeleteView();
			reasonPosition.EditStub(dx, 0);

			fontProgramStack.UnregisterView();
		}

		//7
		void ClearDatabase(ResourceStream fontProgramStack, ExtensibleGraphicPath reasonPosition)
		{
			// Passes 0 and the operand; unlike its neighbours, this handler leaves the rest of the
			// stack in place.
			double dy = fontProgramStack.DeleteView();
			reasonPosition.EditStub(0, dy);
		}

		//8
		void ClonePage(ResourceStream fontProgramStack, ExtensibleGraphicPath reasonPosition)
		{
			// Six operands are passed to SplitOptions in the reverse of the order they were read.
			double dx3 = fontProgramStack.DeleteView();
			double dy3 = fontProgramStack.DeleteView();
			double dx2 = fontProgramStack.DeleteView();
			double dy2 = fontProgramStack.DeleteView();
			double dx1 = fontProgramStack.DeleteView();
			double dy1 = fontProgramStack.DeleteView();

			reasonPosition.SplitOptions(dy1, dx1, dy2, dx2, dy3, dx3);

			fontProgramStack.UnregisterView();
		}

		void SplitOptions(ResourceStream fontProgramStack, ExtensibleGraphicPath reasonPosition)
		{
			// Uses six operands per curve while at least eight remain, then two more for a closing
			// EditStub; for example, 14 values give two curves and one line.
			while (fontProgramStack.ToggleServer >= 8)
			{
				double dy3 = fontProgramStack.UncheckPartition();
				double dy2 = fontProgramStack.UncheckPartition();
				double dx2 = fontProgramStack.UncheckPartition();
				double dx1 = fontProgramStack.UncheckPartition();
				double dy1 = fontProgramStack.UncheckPartition();
				double dx = fontProgramStack.UncheckPartition();

				reasonPosition.SplitOptions(dy3, dy2, dx2, dx1, dy1, dx);
			}

			double y = fontProgramStack.UncheckPartition();
			double x = fontProgramStack.UncheckPartition();
			reasonPosition.EditStub(y, x);

			fontProgramStack.UnregisterView();
		}

		void UpdateContext(ResourceStream fontProgramStack, ExtensibleGraphicPath reasonPosition)
		{
			// Uses one pair per EditStub while at least eight remain, then six for one curve; for
			// example, 8 values give one line and then a curve.
			while (fontProgramStack.ToggleServer >= 8)
			{
				double x = fontProgramStack.UncheckPartition();
				double y = fontProgramStack.UncheckPartition();
				reasonPosition.EditStub(x, y);
			}

			double dx1 = fontProgramStack.UncheckPartition();
			double dy1 = fontProgramStack.UncheckPartition();
			double dx2 = fontProgramStack.UncheckPartition();
			double dy2 = fontProgramStack.UncheckPartition();
			double dx3 = fontProgramStack.UncheckPartition();
			double dy3 = fontProgramStack.UncheckPartition();

			reasonPosition.SplitOptions(dx1, dy1, dx2, dy2, dx3, dy3);
			fontProgramStack.UnregisterView();
		}

		void ExtractStore(ResourceStream fontProgramStack, ExtensibleGraphicPath reasonPosition)
		{
			double dx = 0;

			// An odd count means a leading extra value that applies only to the first curve,
			// because dx is zeroed after use; for example, 9 values give one extra value and two
			// curves of four.
			if ((fontProgramStack.ToggleServer % 2) == 1)
			{
				dx = fontProgramStack.UncheckPartition();
			}

			while (fontProgramStack.ToggleServer >= 4)
			{
				double dy1 = fontProgramStack.UncheckPartition();
				double dx2 = fontProgramStack.UncheckPartition();
				double dy2 = fontProgramStack.UncheckPartition();
				double dy3 = fontProgramStack.UncheckPartition();

				reasonPosition.SplitOptions(dx, dy1, dx2, dy2, 0, dy3);
				dx = 0;
			}

			fontProgramStack.UnregisterView();
		}

		void SearchMenu(ResourceStream fontProgramStack, ExtensibleGraphicPath reasonPosition)
		{
			double dy = 0;

			// Same odd-count rule as ExtractStore, with the extra value placed in the first
			// curve's second slot.
			if ((fontProgramStack.ToggleServer % 2) == 1)
			{
				dy = fontProgramStack.UncheckPartition();
			}

			while (fontProgramStack.ToggleServer >= 4)
			{
				double dx1 = fontProgramStack.UncheckPartition();
				double dy1 = fontProgramStack.UncheckPartition();
				double dx2 = fontProgramStack.UncheckPartition();
				double dy2 = fontProgramStack.UncheckPartition();

				reasonPosition.SplitOptions(dx1, dy, dy1, dx2, dy2, 0);
				dy = 0;
			}

			fontProgramStack.UnregisterView();
		}

		//30
		void ProcessImage(ResourceStream fontProgramStack, ExtensibleGraphicPath reasonPosition)
		{
			// Four operands fill a curve whose first and last arguments are 0.
			double dy = fontProgramStack.DeleteView();
			double dx1 = fontProgramStack.DeleteView();
			double dy1 = fontProgramStack.DeleteView();
			double dx = fontProgramStack.DeleteView();

			reasonPosition.SplitOptions(0, dx, dy1, dx1, dy, 0);

			fontProgramStack.UnregisterView();
		}

		//31
		void SortComponent(ResourceStream fontProgramStack, ExtensibleGraphicPath reasonPosition)
		{
			// Four operands fill a curve whose second and fifth arguments are 0.
			double dy = fontProgramStack.DeleteView();
			double dx2 = fontProgramStack.DeleteView();
			double dy1 = fontProgramStack.DeleteView();
			double dx = fontProgramStack.DeleteView();

			reasonPosition.SplitOptions(dx, 0, dy1, dx2, 0, dy);

			fontProgramStack.UnregisterView();
		}

		void LoadFunction(ResourceStream fontProgramStack, ExtensibleGraphicPath reasonPosition)
		{
			// Twelve operands are read in groups of six, giving two full curves.
			double dx1 = fontProgramStack.UncheckPartition();
			double dy1 = fontProgramStack.UncheckPartition();
			double dx2 = fontProgramStack.UncheckPartition();
			double dy2 = fontProgramStack.UncheckPartition();
			double dx3 = fontProgramStack.UncheckPartition();
			double dy3 = fontProgramStack.UncheckPartition();
			reasonPosition.SplitOptions(dx1, dy1, dx2, dy2, dx3, dy3);

			dx1 = fontProgramStack.UncheckPartition();
			dy1 = fontProgramStack.UncheckPartition();
			dx2 = fontProgramStack.UncheckPartition();
			dy2 = fontProgramStack.UncheckPartition();
			dx3 = fontProgramStack.UncheckPartition();
			dy3 = fontProgramStack.UncheckPartition();
			reasonPosition.SplitOptions(dx1, dy1, dx2, dy2, dx3, dy3);

			fontProgramStack.UnregisterView();
		}

		void AttachDevice(ResourceStream fontProgramStack, ExtensibleGraphicPath reasonPosition)
		{
			// Seven operands feed two curves, and every remaining argument position is 0.
			double dx1 = fontProgramStack.UncheckPartition();
			double dy1 = fontProgramStack.UncheckPartition();
			double dx2 = fontProgramStack.UncheckPartition();
			double dy2 = fontProgramStack.UncheckPartition();
			double dy3 = fontProgramStack.UncheckPartition();
			reasonPosition.SplitOptions(dx1, 0, dy1, dx2, dy2, 0);

			double dx3 = fontProgramStack.UncheckPartition();
			double dy4 = fontProgramStack.UncheckPartition();
			reasonPosition.SplitOptions(dy3, 0, dx3, 0, dy4, 0);

			fontProgramStack.UnregisterView();
		}

		void CloseDevice(ResourceStream fontProgramStack, ExtensibleGraphicPath reasonPosition)
		{
			double dx1 = fontProgramStack.UncheckPartition();
			double dy1 = fontProgramStack.UncheckPartition();
			double dx2 = fontProgramStack.UncheckPartition();
			double dy2 = fontProgramStack.UncheckPartition();
			double dx3 = fontProgramStack.UncheckPartition();
			double dy3 = fontProgramStack.UncheckPartition();
			double dx4 = fontProgramStack.UncheckPartition();
			double dy4 = fontProgramStack.UncheckPartition();
			double dx5 = fontProgramStack.UncheckPartition();
			double dy5 = fontProgramStack.UncheckPartition();

			// The larger absolute sum decides which axis gets the last operand: a dx sum of 10 and
			// a dy sum of -3 put it in dx6, and a tie puts it in dy6.
			double vector = dx1 + dx2 + dx3 + dx4 + dx5;
			double matrix = dy1 + dy2 + dy3 + dy4 + dy5;

			double last = fontProgramStack.UncheckPartition();
			double dx6 = 0;
			double dy6 = 0;

			if (System.Math.Abs(vector) > System.Math.Abs(matrix))
			{
				dx6 = last;
			}
			else
			{
				dy6 = last;
			}

			reasonPosition.SplitOptions(dx1, dy1, dx2, dy2, dx3, dy3);
			reasonPosition.SplitOptions(dx4, dy4, dx5, dy5, dx6, dy6);

			fontProgramStack.UnregisterView();
		}

		void SplitPath(ResourceStream fontProgramStack, ExtensibleGraphicPath reasonPosition)
		{
			// Nine operands feed two curves, with zeros in the remaining positions.
			double dx1 = fontProgramStack.UncheckPartition();
			double dy1 = fontProgramStack.UncheckPartition();
			double dx2 = fontProgramStack.UncheckPartition();
			double dy2 = fontProgramStack.UncheckPartition();
			double dy3 = fontProgramStack.UncheckPartition();

			double dx3 = fontProgramStack.UncheckPartition();
			double dx4 = fontProgramStack.UncheckPartition();
			double dy4 = fontProgramStack.UncheckPartition();
			double dy5 = fontProgramStack.UncheckPartition();

			reasonPosition.SplitOptions(dx1, dy1, dx2, dy2, dy3, 0);
			reasonPosition.SplitOptions(dx3, 0, dx4, dy4, dy5, 0);

			fontProgramStack.UnregisterView();
		}

		//9
		void ChangeConfig(ResourceStream fontProgramStack, ExtensibleGraphicPath reasonPosition)
		{
			// Closes the path; operands are left untouched.
			reasonPosition.ShowDisk();
		}

		//14
		void AttachBuilder(ResourceStream fontProgramStack, ExtensibleGraphicPath reasonPosition)
		{
			// Ends the glyph by closing the path, the same as code 9.
			reasonPosition.ShowDisk();
		}

		//12 6
		void FindDockingPane(ResourceStream fontProgramStack, ResourceStream buffer, ExtensibleGraphicPath reasonPosition, Dictionary<int, int> localSubroutines)
		{
			// The counter is raised first; at 8 the method returns without lowering it, so once
			// that depth is reached, later composites in this glyph are skipped until the next
			// per-glyph reset.
			keywordList++;

			if (keywordList >= 8)
			{
				return;
			}

			byte[] subroutineBytes;
			byte[] entriesBytes;
			double offsetX;
			double offsetY;

			// With fewer than four operands, both byte arrays stay null and nothing is drawn.
			UncheckAssistant(fontProgramStack, out subroutineBytes, out entriesBytes, out offsetY, out offsetX);

			if (subroutineBytes != null && entriesBytes != null)
			{
				// The entries program runs first, then the path is shifted through
				// CleanOptions(offsetY, offsetX), then the subroutine program runs; all three
				// steps share the same stacks.
				UnregisterView(entriesBytes, 0, fontProgramStack, buffer, reasonPosition, localSubroutines);
				reasonPosition.CleanOptions(offsetY, offsetX);
				UnregisterView(subroutineBytes, 0, fontProgramStack, buffer, reasonPosition, localSubroutines);
			}

			keywordList--;
		}

		void UncheckAssistant(ResourceStream fontProgramStack, out byte[] f12SubrByteString, out byte[] f12EntriesByteString, out double f12OffsetY, out double f12OffsetX)
		{
			int f12SubrOffset = 0;
			int f12EntryByteStringOffset = 0;

			f12OffsetX = f12OffsetY = 0;
			f12SubrByteString = f12EntriesByteString = null;

			// Operands beyond four are dropped through UncheckPartition, leaving exactly four to
			// read.
			if (fontProgramStack.ToggleServer >= 4)
			{
				while (fontProgramStack.ToggleServer >= 5)
				{
					fontProgramStack.UncheckPartition();
				}

				f12OffsetY = fontProgramStack.UncheckPartition();
				f12OffsetX = fontProgramStack.UncheckPartition();
				// Both offsets are truncated to int and resolved to byte programs through
				// EnableBookmark.
				f12EntryByteStringOffset = (int)fontProgramStack.UncheckPartition();
				f12SubrOffset = (int)fontProgramStack.UncheckPartition();
				f12EntriesByteString = context.EnableBookmark(f12EntryByteStringOffset);
				f12SubrByteString = context.EnableBookmark(f12SubrOffset);
			}
		}

		//11
		void ViewPackage()
		{
		}

		//10
		void FreeSelection(int subStackDepthLimit, ResourceStream fontProgramStack, ResourceStream fontProgramSubStack, ExtensibleGraphicPath reasonPosition, Dictionary<int, int> localSubroutines)
		{
			// The index is truncated to int. An index already in the guard is skipped, which stops
			// a subroutine from re-entering itself.
			int index = (int)fontProgramStack.DeleteView();

			if (localSubroutines.ContainsKey(index))
			{
				return;
			}

			localSubroutines[index] = index;

			// A null result from JoinComponent skips the call, but the index is still removed
			// afterwards.
			byte[] localSubroutineBuffer = context.JoinComponent(index);

			if (localSubroutineBuffer != null)
			{
				UnregisterView(localSubroutineBuffer, subStackDepthLimit, fontProgramStack, fontProgramSubStack, reasonPosition, localSubroutines);
			}

			// Removing the index lets the same subroutine be called again later, one call after
			// another.
			localSubroutines.Remove(index);
		}

		//12 16
		void RegisterGroup(ResourceStream fontProgramStack, ResourceStream fontProgramSubStack, ExtensibleGraphicPath reasonPosition)
		{
			// The othersubr number and the argument count are read first; the count is discarded.
			int hintMaskCode = (int)fontProgramStack.DeleteView();
			fontProgramStack.DeleteView();

			switch (hintMaskCode)
			{
				case 0:

					// Flex end: three more operands are read, and the first two are pushed to the
					// substack for the pop operators that follow.
					int value1 = (int)fontProgramStack.DeleteView();
					int value2 = (int)fontProgramStack.DeleteView();
					fontProgramStack.DeleteView();

					#region when called from subr curve

					double x1;
					double y1;
					double x2;
					double y2;
					double x3;
					double y3;
					double x4;
					double y4;
					double x5;
					double y5;
					double x6;
					double y6;
					double x7;
					double y7;

					// Curves are drawn only when exactly seven points were gathered. keyList[0] is
					// the reference point, and only the second point is offset by it.
					if (encodingMap == 7)
					{
						x1 = keyList[0].X;
						y1 = keyList[0].Y;
						x2 = x1 + keyList[1].X;
						y2 = y1 + keyList[1].Y;
						x3 = keyList[2].X;
						y3 = keyList[2].Y;
						x4 = keyList[3].X;
						y4 = keyList[3].Y;
						x5 = keyList[4].X;
						y5 = keyList[4].Y;
						x6 = keyList[5].X;
						y6 = keyList[5].Y;
						x7 = keyList[6].X;
						y7 = keyList[6].Y;

						reasonPosition.SplitOptions(x2, y2, x3, y3, x4, y4);
						reasonPosition.SplitOptions(x5, y5, x6, y6, x7, y7);
					}

					#endregion

					// Flex state is reset whether or not curves were drawn.
					nodeForm = false;
					encodingMap = 0;

					fontProgramSubStack.QuoteDisk(value1);
					fontProgramSubStack.QuoteDisk(value2);

					break;

				case 1:

					// Flex start: points from the following moves go into keyList, starting at
					// slot 0.
					nodeForm = true;
					encodingMap = 0;

					break;

				case 2:

					// Each othersubr 2 advances to the next keyList slot.
					encodingMap++;

					break;

				case 3:

					// Othersubr 3 puts 3 on the substack for the following pop.
					fontProgramSubStack.QuoteDisk(3);

					break;
			}
		}

		//12 17
		void EditPath(ResourceStream fontProgramStack, ResourceStream fontProgramSubStack)
		{
			// Pop moves one value from the substack to the operand stack, or pushes 0 when the
			// substack is empty.
			if (fontProgramSubStack.ToggleServer > 0)
			{
				double number = fontProgramSubStack.DeleteView();
				fontProgramStack.QuoteDisk(number);
			}
			else
			{
				fontProgramStack.QuoteDisk(0);
			}
		}

		void LoadStub(ResourceStream fontProgramStack)
		{
			double d2 = fontProgramStack.DeleteView();

			// Logical and: pushes 1 only when both operands are non-zero.
			if (fontProgramStack.DeleteView() != 0 && d2 != 0)
			{
				fontProgramStack.QuoteDisk(1);
			}
			else
			{
				fontProgramStack.QuoteDisk(0);
			}
		}

		void CloseEditor(ResourceStream fontProgramStack)
		{
			double d2 = fontProgramStack.DeleteView();

			// Logical or: pushes 1 when either operand is non-zero.
			if (fontProgramStack.DeleteView() != 0 || d2 != 0)
			{
				fontProgramStack.QuoteDisk(1);
			}
			else
			{
				fontProgramStack.QuoteDisk(0);
			}
		}

		void BuildDialog(ResourceStream fontProgramStack)
		{
			// Logical not: 0 becomes 1 and any other value becomes 0.
			if (fontProgramStack.DeleteView() != 0)
			{
				fontProgramStack.QuoteDisk(0);
			}
			else
			{
				fontProgramStack.QuoteDisk(1);
			}
		}

		void RebuildFunction(ResourceStream fontProgramStack)
		{
			double d2 = fontProgramStack.DeleteView();

			// Exact double comparison; pushes 1 on equality and 0 otherwise.
			if (fontProgramStack.DeleteView() == d2)
			{
				fontProgramStack.QuoteDisk(1);
			}
			else
			{
				fontProgramStack.QuoteDisk(0);
			}
		}

		void FreeNetwork(ResourceStream fontProgramStack)
		{
			double v2 = fontProgramStack.DeleteView();
			double v1 = fontProgramStack.DeleteView();
			double d2 = fontProgramStack.DeleteView();
			double d1 = fontProgramStack.DeleteView();

			// Pushes d1 when v1 <= v2 and d2 otherwise; for example, d1 = 5, d2 = 9, v1 = 2, v2 =
			// 3 gives 5.
			if (v1 <= v2)
			{
				fontProgramStack.QuoteDisk(d1);
			}
			else
			{
				fontProgramStack.QuoteDisk(d2);
			}
		}

		void CloneClient(ResourceStream fontProgramStack)
		{
			int i = (int)fontProgramStack.DeleteView();
			double v = fontProgramStack.DeleteView();

			// An index outside 0..63 still consumes both operands but stores nothing.
			if (i >= 0)
			{
				if (i < dataList.Length)
				{
					dataList[i] = v;
				}
			}
		}

		void ExitDialog(ResourceStream fontProgramStack)
		{
			int i = (int)fontProgramStack.DeleteView();

			// An index outside 0..63 consumes the operand and pushes nothing.
			if (i >= 0 && i < dataList.Length)
			{
				fontProgramStack.QuoteDisk(dataList[i]);
			}
		}

		void CopyFunction(ResourceStream fontProgramStack)
		{
			double n = fontProgramStack.DeleteView();
			fontProgramStack.QuoteDisk(System.Math.Abs(n));
		}

		void PrintImage(ResourceStream fontProgramStack)
		{
			double n1 = fontProgramStack.DeleteView();
			double n2 = fontProgramStack.DeleteView();
			fontProgramStack.QuoteDisk(n2 + n1);
		}

		void ReduceNetwork(ResourceStream fontProgramStack)
		{
			double number1 = fontProgramStack.DeleteView();
			double number2 = fontProgramStack.DeleteView();
			// The second value read minus the first: reads of 3 then 10 push 7.
			fontProgramStack.QuoteDisk(number2 - number1);
		}

		//12 12
		void ChangeFunction(ResourceStream fontProgramStack)
		{
			double n1 = fontProgramStack.DeleteView();
			double n2 = fontProgramStack.DeleteView();

			// Division by zero pushes 0 instead of infinity.
			if (n1 == 0)
			{
				fontProgramStack.QuoteDisk(0);
			}
			else
			{
				fontProgramStack.QuoteDisk(n2 / n1);
			}
		}

		void IncreasePane(ResourceStream fontProgramStack)
		{
			double n1 = fontProgramStack.DeleteView();
			fontProgramStack.QuoteDisk(-n1);
		}

		void ResolveAssistant(ResourceStream fontProgramStack)
		{
			// A new Random is created on each call. The float cast can round up to 1, and a result
			// of 0 is replaced with 1, so the pushed value lies in (0, 1].
			double n = (float)(new System.Random()).NextDouble();

			if (n == 0)
			{
				n = 1;
			}

			fontProgramStack.QuoteDisk(n);
		}

		void DeployNetwork(ResourceStream fontProgramStack)
		{
			double n1 = fontProgramStack.DeleteView();
			double n2 = fontProgramStack.DeleteView();
			fontProgramStack.QuoteDisk(n2 * n1);
		}

		void AddControl(ResourceStream fontProgramStack)
		{
			double n = fontProgramStack.DeleteView();

			// Negative inputs are clamped to 0, so -4 yields 0; the root is rounded through float.
			if (n < 0)
			{
				n = 0;
			}

			fontProgramStack.QuoteDisk((float)System.Math.Sqrt(n));
		}

		void OrderForm(ResourceStream fontProgramStack)
		{
			// Discards one operand.
			double n = fontProgramStack.DeleteView();
		}

		void DeployReference(ResourceStream fontProgramStack)
		{
			// Both operands are pushed back in the order they were read.
			double n1 = fontProgramStack.DeleteView();
			double n2 = fontProgramStack.DeleteView();
			fontProgramStack.QuoteDisk(n1);
			fontProgramStack.QuoteDisk(n2);
		}

		void SaveClient(ResourceStream fontProgramStack)
		{
			int i = (int)fontProgramStack.DeleteView();

			//always refer to element 0 if index is out of range
			if (i < 0 || i >= fontProgramStack.ToggleServer)
			{
				i = 0;
			}

			// Index 0 copies the last element; with a count of 5 and i = 2, the element at
			// position 2 is copied.
			fontProgramStack.QuoteDisk(fontProgramStack[fontProgramStack.ToggleServer - i - 1]);
		}

		void UncheckSolution(ResourceStream fontProgramStack)
		{
			int i = (int)fontProgramStack.DeleteView();
			int j = (int)fontProgramStack.DeleteView();

			// i is read before j, and only a positive j reaches BatchBuildTemplate(j, i).
			if (j > 0)
			{
				fontProgramStack.BatchBuildTemplate(j, i);
			}
		}

		void InsertClient(ResourceStream fontProgramStack)
		{
			// Pushes the value returned by ShowDisk.
			fontProgramStack.QuoteDisk(fontProgramStack.ShowDisk());
		}
	}
}
