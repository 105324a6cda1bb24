/*
 * Interprets Type 2 charstrings into glyph outlines. CopyPackage resolves a glyph index, fetches
 * that glyph's charstring from the NodeEditor, and runs ExecuteCharString with a fresh CommandList
 * operand stack and the caller's path. It then applies the font matrix and stores the finished
 * outline. ExecuteCharString decodes operand bytes onto the stack and hands each operator byte to
 * a handler, which reads its arguments and adds moves, lines or curves to the path. Subroutine
 * calls and accented endchar re-enter ExecuteCharString through ExecuteNestedCharString, which
 * limits recursion with nestingDepth. The hint count is passed by reference through every level so
 * hintmask and cntrmask can skip the right number of mask bytes.
 */
using System;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Graphics;

namespace MivaFen.Render.Xamarin.iOS
{
	/// <summary>
	/// Encapsulates glyph outline interpreter functions and data.
	/// </summary>
	class DialogQueue
	{
		/// <summary>
		/// Type 2 charstrings nest subroutines at most 10 deep; one more level
		/// is allowed for the base and accent charstrings of an accented endchar.
		/// </summary>
		private const int MaxNestingDepth = 11;

		byte[] workBuffer;
		NodeEditor fontFile;
		/// <summary>
		/// Storage for the put and get operators, with 64 slots. Both operators ignore indexes
		/// outside 0 to 63. It belongs to the instance, so stored values carry over between glyphs
		/// interpreted by the same object.
		/// </summary>
		double[] transientArray;
		/// <summary>
		/// Number of nested charstrings currently running. Only ExecuteNestedCharString changes it,
		/// and its finally block keeps the count balanced when a nested run throws.
		/// </summary>
		int nestingDepth;

		/// <summary>
		/// Creates a new interpreter.
		/// </summary>
		/// <param name="fontFile">Font file supplies the glyph outline instructions.</param>
		internal DialogQueue(NodeEditor fontFile)
		{
			this.fontFile = fontFile;
			this.workBuffer = new byte[32];
			this.transientArray = new double[64];
		}

		/// <summary>
		/// Returns a GlyphDefinition that holds one outline taken from path on success. It stays
		/// empty when the index is rejected, the charstring is null or interpretation throws. The
		/// caller's path is reset with JoinVector and serves both as the drawing target and as the
		/// source of the stored outline.
		/// </summary>
		internal GlyphDefinition CopyPackage(int glyphIndex, ExtensibleGraphicPath path)
		{
			GlyphDefinition result = new GlyphDefinition();
			
			// When syncObjectCount is not UInt16.MaxValue and keywordsMap exists, a nonzero index
			// is translated through ProcessStore.DisconnectWindow, and a translated 0 gives the
			// empty result. Otherwise the index is only checked against RemoveComponent. Index 0
			// is never translated.
			if (
				this.fontFile.SortDockingPane.syncObjectCount != UInt16.MaxValue &&
				this.fontFile.ProcessStore.keywordsMap != null
			)
			{
				if (glyphIndex != 0)
				{
					glyphIndex = this.fontFile.ProcessStore.DisconnectWindow((ushort)glyphIndex);

					if (glyphIndex == 0)
					{
						return result;
					}
				}
			}
			else if (glyphIndex >= this.fontFile.RemoveComponent)
			{
				return result;
			}

			byte[] charString = this.fontFile.HideStub(glyphIndex);
			
			if (charString != null)
			{
				// The dictionary index is passed down so local subroutine calls read the
				// subroutines that belong to this glyph.
				int fontDictIndex = this.fontFile.FreeTextFile(glyphIndex);
				
				// Starts at zero for each glyph and is shared by reference with every nested
				// charstring, so mask lengths count every stem declared so far.
				int hintCount = 0;
			
				CommandList stack = new CommandList();
			
				path.JoinVector();
			
				// Any exception raised while interpreting, including the nesting-depth limit, is
				// caught below and leaves the result without an outline.
				try
				{
					ExecuteCharString(
						charString, 
						fontDictIndex,
						stack,
						ref hintCount,
						path
					);
				
					PdfMatrix fontMatrix = this.fontFile.SortDockingPane.filterHandle;

					// Only the first UncheckPage entry is consulted. When it has a matrix,
					// idCollection decides whether that matrix is multiplied into a new PdfMatrix
					// built from the top-level one, or replaces the top-level matrix outright.
					if (this.fontFile.UncheckPage != null && this.fontFile.UncheckPage.Count > 0)
					{
						StubDesigner fontDict = this.fontFile.UncheckPage[0];

						if (fontDict != null && fontDict.filterHandle != null)
						{
							if (this.fontFile.SortDockingPane.idCollection)
							{
								fontMatrix = new PdfMatrix(fontMatrix);
								fontMatrix.Multiply(fontDict.filterHandle);
							}
							else
							{
								fontMatrix = fontDict.filterHandle;
							}
						}
					}

					PdfMatrix matrix = new PdfMatrix(fontMatrix);
					
					path.OpenContext(matrix);
					
					result.TestLine.Add(path.InsertOutline());
				}
				catch (Exception)
				{
				}
			}

			return result;
		}

		private void ExecuteCharString(byte[] charString, int fontDictIndex, CommandList stack, ref int hintCount, ExtensibleGraphicPath path)
		{
			// The first stem or moveto operator may carry a leading advance width. This flag makes
			// only the first such operator in this call look for it.
			bool widthPending = true;
			int value = 0;
			double operand = 0;

			// Each pass reads one byte. Multi-byte operands, escapes and mask operators add their
			// extra bytes to position so the next pass lands on a fresh token.
			for (int position = 0; position < charString.Length; position++)
			{
				value = charString[position];

				// Single-byte integer equal to value minus 139: 32 gives -107, 139 gives 0 and 246
				// gives 107.
				if (value >= 32 && value <= 246)
				{
					operand = value - 139;

					stack.TestIcon(operand);
				}
				else if (value >= 247 && value <= 250)
				{
					int nextByte = charString[position + 1];

					// Two-byte positive integer (value-247)*256 + next + 108, covering 108 to
					// 1131. For example, 248 followed by 10 gives 256+10+108 = 374.
					operand = ((value - 247) * 256) + nextByte + 108;

					stack.TestIcon(operand);

					position += 1;
				}
				else if (value >= 251 && value <= 254)
				{
					int nextByte = charString[position + 1];

					// Negative mirror of the previous range: 251,0 gives -108 and 254,255 gives
					// -(768+255+108) = -1131.
					operand = -((value - 251) * 256) - nextByte - 108;

					stack.TestIcon(operand);

					position += 1;
				}
				else
				{
					switch (value)
					{
						// Reserved codes and return (11) need no action here, because a nested
						// charstring ends when its bytes run out.
						case 2:
						case 9:
						case 11:
						case 13:
						case 15:
						case 16:
						case 17:
							{
								continue;
							}
						case 255:
							{
								// A 16.16 fixed-point number in the next four bytes: a signed
								// integer part, then a fraction over 65536. Bytes 00 02 80 00 give
								// 2 + 32768/65536 = 2.5.
								short integerPart = (short)((charString[position + 1] << 8) + charString[position + 2]);
								int fractionPart = (charString[position + 3] << 8) + charString[position + 4];

								operand = integerPart + (fractionPart / 65536f);

								stack.TestIcon(operand);

								position += 4;

								continue;
							}
						case 28:
							{
								// A signed 16-bit integer in the next two bytes. FF FE gives -2
								// through the short cast.
								operand = (short)((charString[position + 1] << 8) + charString[position + 2]);

								stack.TestIcon(operand);

								position += 2;
								
								continue;
							}
						// hstem. hstemhm (18) uses the same handler, since the two differ only in
						// whether hint masks follow.
						case 1:
							{
								HorizontalStem(stack, ref hintCount, ref widthPending);
								
								continue;
							}
						case 3:
							{
								VerticalStem(stack, ref hintCount, ref widthPending);

								continue;
							}
						case 4:
							{
								VMoveTo(stack, path, ref widthPending);

								continue;
							}
						case 5:
							{
								RLineTo(stack, path);

								continue;
							}
						case 6:
							{
								HLineTo(stack, path);

								continue;
							}
						case 7:
							{
								VLineTo(stack, path);

								continue;
							}
						case 8:
							{
								RRCurveTo(stack, path);
								
								continue;
							}
						case 10:
							{
								CallLocalSubroutine(fontDictIndex, stack, ref hintCount, path);

								continue;
							}
						case 12:
							{
								// The escape operator's second byte selects a two-byte operator.
								// Codes not listed do nothing, but their byte is still skipped
								// below.
								switch (charString[position + 1])
								{
									case 3:
										{
											And(stack);
											break;
										}
									case 4:
										{
											Or(stack);
											break;
										}
									case 5:
										{
											Not(stack);
											break;
										}
									case 9:
										{
											Abs(stack);
											break;
										}
									case 10:
										{
											Add(stack);
											break;
										}
									case 11:
										{
											Sub(stack);
											break;
										}
									case 12:
										{
											Div(stack);
											break;
										}
									case 14:
										{
											Neg(stack);
											break;
										}
									case 15:
										{
											Eq(stack);
											break;
										}
									case 18:
										{
											Drop(stack);
											break;
										}
									case 20:
										{
											Put(stack);
											break;
										}
									case 21:
										{
											Get(stack);
											break;
										}
									case 22:
										{
											IfElse(stack);
											break;
										}
									case 23:
										{
											Random(stack);
											break;
										}
									case 24:
										{
											Mul(stack);
											break;
										}
									case 26:
										{
											Sqrt(stack);
											break;
										}
									case 27:
										{
											Dup(stack);
											break;
										}
									case 28:
										{
											Exch(stack);
											break;
										}
									case 29:
										{
											Index(stack);
											break;
										}
									case 30:
										{
											Roll(stack);
											break;
										}
									case 34:
										{
											HFlex(stack, path);
											break;
										}
									case 35:
										{
											Flex(stack, path);
											break;
										}
									case 36:
										{
											HFlex1(stack, path);
											break;
										}
									case 37:
										{
											Flex1(stack, path);
											break;
										}
								}
							
								// Steps past the escape's second byte so it is not decoded again
								// as an operand.
								position ++;
									
								continue;
							}
						case 14:
							{
								// The loop does not stop here and keeps reading any bytes that
								// follow endchar. Only an accented form draws anything.
								EndChar(fontDictIndex, stack, ref hintCount, path);

								continue;
							}
						case 18:
							{
								HorizontalStem(stack, ref hintCount, ref widthPending);

								continue;
							}
						case 19:
							{
								// The handler returns how many mask bytes follow the operator, and
								// the loop steps over them.
								position += HintMask(stack, ref hintCount, ref widthPending);

								continue;
							}
						case 20:
							{
								position += CounterMask(stack, ref hintCount, ref widthPending);

								continue;
							}
						case 21:
							{
								RMoveTo(stack, path, ref widthPending);

								continue;
							}
						case 22:
							{
								HMoveTo(stack, path, ref widthPending);

								continue;
							}
						case 23:
							{
								VerticalStem(stack, ref hintCount, ref widthPending);

								continue;
							}
						case 24:
							{
								RCurveLine(stack, path);

								continue;
							}
						case 25:
							{
								RLineCurve(stack, path);

								continue;
							}
						case 26:
							{
								VVCurveTo(stack, path);

								continue;
							}
						case 27:
							{
								HHCurveTo(stack, path);

								continue;
							}
						case 29:
							{
								CallGlobalSubroutine(fontDictIndex, stack, ref hintCount, path);

								continue;
							}
						case 30:
							{
								VHCurveTo(stack, path);

								continue;
							}
						case 31:
							{
								HVCurveTo(stack, path);

								continue;
							}
						default:
							{
								continue;
							}
						
					}
				}
			}
		}

		/// <summary>
		/// Stems come in edge and width pairs, so an odd operand count means a leading width comes
		/// first. That width is read and dropped while widthPending. Each remaining pair adds one
		/// to hintCount. For example, 5 operands with widthPending: the width is dropped and two
		/// pairs raise hintCount by 2.
		/// </summary>
		private void HorizontalStem(CommandList stack, ref int hintCount, ref bool widthPending)
		{
			if (widthPending && (stack.DisconnectWindow % 2 == 1))
			{
				double width = stack.OpenContext();

				widthPending = false;
			}

			while (stack.DisconnectWindow > 0)
			{
				hintCount ++;

				double stemEdge = stack.ReplaceToolbar();

				double stemWidth = stack.ReplaceToolbar();
			}
		}

		/// <summary>
		/// Counts vertical stems the same way HorizontalStem counts horizontal ones. HintMask and
		/// CounterMask also use it for stems declared just before a mask.
		/// </summary>
		private void VerticalStem(CommandList stack, ref int hintCount, ref bool widthPending)
		{
			if (widthPending && (stack.DisconnectWindow % 2 == 1))
			{
				stack.OpenContext();
				
				widthPending = false;
			}

			while (stack.DisconnectWindow > 0)
			{
				hintCount ++;

				double stemEdge = stack.ReplaceToolbar();

				stack.ReplaceToolbar();
			}
		}

		/// <summary>
		/// Operands still on the stack before a mask are implicit vertical stems, so they are
		/// counted first. The mask has one bit per stem, rounded up to whole bytes: hintCount 9
		/// gives (8/8)+1 = 2 bytes, and 0 gives 0.
		/// </summary>
		private int HintMask(CommandList stack, ref int hintCount, ref bool widthPending)
		{
			int result = 0;

			if (stack.DisconnectWindow > 0)
			{
				VerticalStem(stack, ref hintCount, ref widthPending);
			}

			if (hintCount > 0)
			{
				result = ((hintCount - 1) / 8) + 1;
			}

			stack.RemoveDirectory();

			return result;
		}

		/// <summary>
		/// Uses the same counting and mask length as HintMask.
		/// </summary>
		private int CounterMask(CommandList stack, ref int hintCount, ref bool widthPending)
		{
			int result = 0;

			if (stack.DisconnectWindow > 0)
			{
				VerticalStem(stack, ref hintCount, ref widthPending);
			}

			if (hintCount > 0)
			{
				result = ((hintCount - 1) / 8) + 1;
			}

			stack.RemoveDirectory();

			return result;
		}

		/// <summary>
		/// rmoveto takes two deltas, so three operands mean a width precedes them. That width is
		/// checked only on the first width-bearing operator.
		/// </summary>
		private void RMoveTo(CommandList stack, ExtensibleGraphicPath path, ref bool widthPending)
		{
			if (widthPending && (stack.DisconnectWindow % 2 == 1))
			{
				double width = stack.OpenContext();
				
				widthPending = false;
			}

			double dx = stack.OpenContext();
			double dy = stack.OpenContext();

			path.SaveProcess(dx, dy);

			stack.RemoveDirectory();
		}

		/// <summary>
		/// hmoveto takes one delta, so an even count such as 2 means a width comes first.
		/// </summary>
		private void HMoveTo(CommandList stack, ExtensibleGraphicPath path, ref bool widthPending)
		{
			if (widthPending && (stack.DisconnectWindow % 2 == 0))
			{
				double width = stack.OpenContext();

				widthPending = false;
			}

			double dx = stack.OpenContext();

			path.SaveProcess(dx, 0);

			stack.RemoveDirectory();
		}

		/// <summary>
		/// Follows the same width rule as HMoveTo, with the single delta applied to y.
		/// </summary>
		private void VMoveTo(CommandList stack, ExtensibleGraphicPath path, ref bool widthPending)
		{
			if (widthPending && (stack.DisconnectWindow % 2 == 0))
			{
				stack.OpenContext();
				
				widthPending = false;
			}

			double dy = stack.OpenContext();

			path.SaveProcess(0, dy);

			stack.RemoveDirectory();
		}

		/// <summary>
		/// Draws one line for each dx,dy pair.
		/// </summary>
		private void RLineTo(CommandList stack, ExtensibleGraphicPath path)
		{
			while (stack.DisconnectWindow >= 2)
			{
				double dx = stack.OpenContext();
				double dy = stack.OpenContext();

				path.JoinLine(dx, dy);
			}

			stack.RemoveDirectory();
		}

		/// <summary>
		/// Lines alternate between horizontal and vertical, starting horizontal. With an odd count
		/// the first x delta is taken alone, then vertical-horizontal pairs follow. With an even
		/// count the pairs are horizontal-vertical. Either way, 3 operands give x, y, x.
		/// </summary>
		private void HLineTo(CommandList stack, ExtensibleGraphicPath path)
		{
			if (stack.DisconnectWindow % 2 == 1)
			{
				double dx = stack.OpenContext();

				path.JoinLine(dx, 0);

				while (stack.DisconnectWindow > 0)
				{
					double dy = stack.OpenContext();

					path.JoinLine(0, dy);

					dx = stack.OpenContext();

					path.JoinLine(dx, 0);
				}
			}
			else
			{
				while (stack.DisconnectWindow > 0)
				{
					double dx = stack.OpenContext();

					path.JoinLine(dx, 0);

					double dy = stack.OpenContext();

					path.JoinLine(0, dy);
				}
			}
		}

		/// <summary>
		/// Mirror of HLineTo that starts with a vertical line. For example, 3 operands give y, x,
		/// y.
		/// </summary>
		private void VLineTo(CommandList stack, ExtensibleGraphicPath path)
		{
			if (stack.DisconnectWindow % 2 == 1)
			{
				double dy = stack.OpenContext();

				path.JoinLine(0, dy);

				while (stack.DisconnectWindow > 0)
				{
					double dx = stack.OpenContext();

					path.JoinLine(dx, 0);

					dy = stack.OpenContext();

					path.JoinLine(0, dy);
				}
			}
			else
			{
				while (stack.DisconnectWindow > 0)
				{
					double dy = stack.OpenContext();

					path.JoinLine(0, dy);

					double dx = stack.OpenContext();

					path.JoinLine(dx, 0);
				}
			}
		}

		/// <summary>
		/// Each curve uses six deltas: the first control point, the second control point and the
		/// end point, each relative to the point before it. 12 operands draw two curves.
		/// </summary>
		private void RRCurveTo(CommandList stack, ExtensibleGraphicPath path)
		{
			while (stack.DisconnectWindow >= 6)
			{
				double dxa = stack.OpenContext();
				double dya = stack.OpenContext();
				double dxb = stack.OpenContext();
				double dyb = stack.OpenContext();
				double dxc = stack.OpenContext();
				double dyc = stack.OpenContext();

				path.RemoveTemplate(dxa, dya, dxb, dyb, dxc, dyc);
			}

			stack.RemoveDirectory();
		}

		/// <summary>
		/// Draws curves while at least eight operands remain, so the last two are kept for the
		/// closing line. 8 operands give one curve and then a line.
		/// </summary>
		private void RCurveLine(CommandList stack, ExtensibleGraphicPath path)
		{
			while (stack.DisconnectWindow >= 8)
			{
				double dxa = stack.OpenContext();
				double dya = stack.OpenContext();
				double dxb = stack.OpenContext();
				double dyb = stack.OpenContext();
				double dxc = stack.OpenContext();
				double dyc = stack.OpenContext();

				path.RemoveTemplate(dxa, dya, dxb, dyb, dxc, dyc);
			}
			
			double dx = stack.OpenContext();
			double dy = stack.OpenContext();
			
			path.JoinLine(dx, dy);
			
			stack.RemoveDirectory();
		}

		/// <summary>
		/// Draws lines while eight or more operands remain, leaving six for the final curve. 10
		/// operands give two lines and then one curve.
		/// </summary>
		private void RLineCurve(CommandList stack, ExtensibleGraphicPath path)
		{
			while (stack.DisconnectWindow >= 8)
			{
				double lineDx = stack.OpenContext();
				double lineDy = stack.OpenContext();

				path.JoinLine(lineDx, lineDy);
			}

			double dxa = stack.OpenContext();
			double dya = stack.OpenContext();
			double dxb = stack.OpenContext();
			double dyb = stack.OpenContext();
			double dxc = stack.OpenContext();
			double dyc = stack.OpenContext();

			path.RemoveTemplate(dxa, dya, dxb, dyb, dxc, dyc);

			stack.RemoveDirectory();
		}

		/// <summary>
		/// Curves that start and end vertically. An odd count carries a leading dx for the first
		/// curve only, which is why dx1 is reset to 0 after use. 9 operands give dx1 and then two
		/// curves of four values.
		/// </summary>
		private void VVCurveTo(CommandList stack, ExtensibleGraphicPath path)
		{
			double dx1 = 0;

			if (stack.DisconnectWindow % 2 == 1)
			{
				dx1 = stack.OpenContext();
			}

			while (stack.DisconnectWindow >= 4)
			{
				double dya = stack.OpenContext();
				double dxb = stack.OpenContext();
				double dyb = stack.OpenContext();
				double dyc = stack.OpenContext();

				path.RemoveTemplate(dx1, dya, dxb, dyb, 0, dyc);

				dx1 = 0;
			}

			stack.RemoveDirectory();
		}

		/// <summary>
		/// Mirror of VVCurveTo for curves that start and end horizontally. The optional leading dy
		/// applies only to the first curve.
		/// </summary>
		private void HHCurveTo(CommandList stack, ExtensibleGraphicPath path)
		{
			double dy1 = 0;

			if (stack.DisconnectWindow % 2 == 1)
			{
				dy1 = stack.OpenContext();
			}

			while (stack.DisconnectWindow >= 4)
			{
				double dxa = stack.OpenContext();
				double dxb = stack.OpenContext();
				double dyb = stack.OpenContext();
				double dxc = stack.OpenContext();

				path.RemoveTemplate(dxa, dy1, dxb, dyb, dxc, 0);

				dy1 = 0;
			}

			stack.RemoveDirectory();
		}

		/// <summary>
		/// Curves alternate between a vertical and a horizontal start. With 5 operands, lastDelta
		/// is read through ReplaceToolbar before the other four, and those four form one
		/// vertical-start curve that ends with that extra x delta.
		/// </summary>
		private void VHCurveTo(CommandList stack, ExtensibleGraphicPath path)
		{
			int argumentCount = stack.DisconnectWindow;

			// (count - 4) % 8 being 0 or 1 selects counts of 4, 5, 12, 13 and so on, which begin
			// with one single curve before the pairs.
			if ((argumentCount - 4) % 8 == 0 || (argumentCount - 4) % 8 == 1)
			{
				double lastDelta = 0;

				if (argumentCount == 5)
				{
					lastDelta = stack.ReplaceToolbar();
				}

				path.RemoveTemplate(0, stack.OpenContext(), stack.OpenContext(), stack.OpenContext(), stack.OpenContext(), lastDelta);

				while (stack.DisconnectWindow >= 8)
				{
					path.RemoveTemplate(stack.OpenContext(), 0, stack.OpenContext(), stack.OpenContext(), 0, stack.OpenContext());

					lastDelta = (stack.DisconnectWindow == 5) ? stack.ReplaceToolbar() : 0;

					path.RemoveTemplate(0, stack.OpenContext(), stack.OpenContext(), stack.OpenContext(), stack.OpenContext(), lastDelta);
				}
			}
			else
			{
				// Counts of 8k or 8k+1 are consumed as curve pairs, vertical-start then
				// horizontal-start. Counts fitting neither pattern draw nothing.
				while ((argumentCount % 8 == 0 || argumentCount % 8 == 1) && stack.DisconnectWindow >= 8)
				{
					path.RemoveTemplate(0, stack.OpenContext(), stack.OpenContext(), stack.OpenContext(), stack.OpenContext(), 0);

					double lastDelta = (stack.DisconnectWindow == 5) ? stack.ReplaceToolbar() : 0;

					path.RemoveTemplate(stack.OpenContext(), 0, stack.OpenContext(), stack.OpenContext(), lastDelta, stack.OpenContext());
				}
			}

			stack.RemoveDirectory();
		}

		/// <summary>
		/// Mirror of VHCurveTo, where the first curve starts horizontally.
		/// </summary>
		private void HVCurveTo(CommandList stack, ExtensibleGraphicPath path)
		{
			int argumentCount = stack.DisconnectWindow;

			if ((argumentCount - 4) % 8 == 0 || (argumentCount - 4) % 8 == 1)
			{
				double lastDelta = 0;

				if (argumentCount == 5)
				{
					lastDelta = stack.ReplaceToolbar();
				}

				path.RemoveTemplate(stack.OpenContext(), 0, stack.OpenContext(), stack.OpenContext(), lastDelta, stack.OpenContext());

				while (stack.DisconnectWindow >= 8)
				{
					path.RemoveTemplate(0, stack.OpenContext(), stack.OpenContext(), stack.OpenContext(), stack.OpenContext(), 0);

					lastDelta = (stack.DisconnectWindow == 5) ? stack.ReplaceToolbar() : 0;

					path.RemoveTemplate(stack.OpenContext(), 0, stack.OpenContext(), stack.OpenContext(), lastDelta, stack.OpenContext());
				}
			}
			else
			{
				while ((argumentCount % 8 == 0 || argumentCount % 8 == 1) && stack.DisconnectWindow >= 8)
				{
					path.RemoveTemplate(stack.OpenContext(), 0, stack.OpenContext(), stack.OpenContext(), 0, stack.OpenContext());

					double lastDelta = (stack.DisconnectWindow == 5) ? stack.ReplaceToolbar() : 0;

					path.RemoveTemplate(0, stack.OpenContext(), stack.OpenContext(), stack.OpenContext(), stack.OpenContext(), lastDelta);
				}
			}

			stack.RemoveDirectory();
		}

		/// <summary>
		/// Two curves built from twelve deltas. The flex depth that can follow them in the standard
		/// is not read.
		/// </summary>
		private void Flex(CommandList stack, ExtensibleGraphicPath path)
		{
			double dxa = stack.OpenContext();
			double dya = stack.OpenContext();
			double dxb = stack.OpenContext();
			double dyb = stack.OpenContext();
			double dxc = stack.OpenContext();
			double dyc = stack.OpenContext();
			
			path.RemoveTemplate(dxa, dya, dxb, dyb, dxc, dyc);
			
			dxa = stack.OpenContext();
			dya = stack.OpenContext();
			dxb = stack.OpenContext();
			dyb = stack.OpenContext();
			dxc = stack.OpenContext();
			dyc = stack.OpenContext();
			
			path.RemoveTemplate(dxa, dya, dxb, dyb, dxc, dyc);
			
			stack.RemoveDirectory();
		}

		/// <summary>
		/// Seven values. Both curves end at the same height they start from, and the second curve's
		/// middle control point uses -dy2 to cancel the rise. For example, dy2 = 20 gives -20.
		/// </summary>
		private void HFlex(CommandList stack, ExtensibleGraphicPath path)
		{
			double dx1 = stack.OpenContext();
			double dx2 = stack.OpenContext();
			double dy2 = stack.OpenContext();
			double dx3 = stack.OpenContext();
			double dx4 = stack.OpenContext();
			double dx5 = stack.OpenContext();
			double dx6 = stack.OpenContext();

			path.RemoveTemplate(dx1, 0, dx2, dy2, dx3, 0);
			path.RemoveTemplate(dx4, 0, dx5, -dy2, dx6, 0);
			
			stack.RemoveDirectory();
		}

		private void Flex1(CommandList stack, ExtensibleGraphicPath path)
		{
			double dx1 = stack.OpenContext();
			double dy1 = stack.OpenContext();
			double dx2 = stack.OpenContext();
			double dy2 = stack.OpenContext();
			double dx3 = stack.OpenContext();
			double dy3 = stack.OpenContext();
			double dx4 = stack.OpenContext();
			double dy4 = stack.OpenContext();
			double dx5 = stack.OpenContext();
			double dy5 = stack.OpenContext();

			double x = dx1 + dx2 + dx3 + dx4 + dx5;
			double y = dy1 + dy2 + dy3 + dy4 + dy5;

			double lastDelta = stack.OpenContext();

			double dx6 = -x;
			double dy6 = -y;

			// The last endpoint delta lies on the axis where the five summed deltas moved further;
			// the other axis returns to the start. For example, sums x=100 and y=10 put it on x,
			// with a y delta of -10.
			if (Math.Abs(x) > Math.Abs(y))
			{
				dx6 = lastDelta;
			}
			else
			{
				dy6 = lastDelta;
			}

			path.RemoveTemplate(dx1, dy1, dx2, dy2, dx3, dy3);
			path.RemoveTemplate(dx4, dy4, dx5, dy5, dx6, dy6);
			
			stack.RemoveDirectory();
		}

		/// <summary>
		/// Nine values. The final dy is -(dy1+dy2+dy5) so the flex returns to its starting height:
		/// dy1=5, dy2=10, dy5=-3 give -12.
		/// </summary>
		private void HFlex1(CommandList stack, ExtensibleGraphicPath path)
		{
			double dx1 = stack.OpenContext();
			double dy1 = stack.OpenContext();
			double dx2 = stack.OpenContext();
			double dy2 = stack.OpenContext();
			double dx3 = stack.OpenContext();
			double dx4 = stack.OpenContext();
			double dx5 = stack.OpenContext();
			double dy5 = stack.OpenContext();
			double dx6 = stack.OpenContext();

			path.RemoveTemplate(dx1, dy1, dx2, dy2, dx3, 0);
			path.RemoveTemplate(dx4, 0, dx5, dy5, dx6, -(dy1 + dy2 + dy5));
			stack.RemoveDirectory();
		}

		/// <summary>
		/// Draws a composite only when ReadAccentedCharacter finds both charstrings. The base is
		/// drawn first, SearchActivity applies the accent offset, and hintCount is reset so the
		/// accent's mask lengths count only its own stems.
		/// </summary>
		private void EndChar(int fontDictIndex, CommandList stack, ref int hintCount, ExtensibleGraphicPath path)
		{
			byte[] accentCharString;
			byte[] baseCharString;
			double accentDx;
			double accentDy;

			ReadAccentedCharacter(stack, out accentCharString, out baseCharString, out accentDx, out accentDy);

			if (accentCharString != null && baseCharString != null)
			{
				ExecuteNestedCharString(baseCharString, fontDictIndex, stack, ref hintCount, path);
				path.SearchActivity(accentDx, accentDy);
				hintCount = 0;
				ExecuteNestedCharString(accentCharString, fontDictIndex, stack, ref hintCount, path);
			}
		}

		/// <summary>
		/// The single entry point for every re-entry. With nestingDepth already at 11 it throws,
		/// and CopyPackage's catch turns that into an empty glyph.
		/// </summary>
		private void ExecuteNestedCharString(byte[] charString, int fontDictIndex, CommandList stack, ref int hintCount, ExtensibleGraphicPath path)
		{
			if (this.nestingDepth >= MaxNestingDepth)
			{
				throw new InvalidOperationException("Charstring nesting exceeds the allowed depth.");
			}

			this.nestingDepth++;

			try
			{
				ExecuteCharString(charString, fontDictIndex, stack, ref hintCount, path);
			}
			finally
			{
				this.nestingDepth--;
			}
		}

		/// <summary>
		/// Operands beyond the last four, such as a leading width, are read and dropped first. The
		/// remaining four are the accent's x and y offsets and the base and accent codes. Each code
		/// is passed through fontFile.OrderStub before HideStub fetches its charstring. With fewer
		/// than four operands, both outputs stay null and both offsets stay zero.
		/// </summary>
		private void ReadAccentedCharacter(CommandList stack, out byte[] accentCharString, out byte[] baseCharString, out double accentDx, out double accentDy)
		{
			int accentCode = 0;
			int baseCode = 0;

			accentCharString = baseCharString = null;
			accentDx = accentDy = 0;

			if (stack.DisconnectWindow >= 4)
			{
				while (stack.DisconnectWindow >= 5)
				{
					double width = stack.OpenContext();
				}

				accentDx = stack.OpenContext();
				accentDy = stack.OpenContext();
				baseCode = (int)stack.OpenContext();
				accentCode = (int)stack.OpenContext();
				accentCode = fontFile.OrderStub(accentCode);
				accentCharString = fontFile.HideStub(accentCode);
				baseCode = fontFile.OrderStub(baseCode);
				baseCharString = fontFile.HideStub(baseCode);
			}
		}

		private void CallLocalSubroutine(int fontDictIndex, CommandList stack, ref int hintCount, ExtensibleGraphicPath path)
		{
			// The subroutine number is the operand read by ReplaceToolbar. fontDictIndex selects
			// which dictionary's subroutines DisableBookmark reads. A null result skips the call.
			int subroutineIndex = (int)stack.ReplaceToolbar();
			byte[] charString = this.fontFile.DisableBookmark(fontDictIndex, subroutineIndex, true);

			if (charString != null)
			{
				ExecuteNestedCharString(charString, fontDictIndex, stack, ref hintCount, path);
			}
		}

		private void CallGlobalSubroutine(int fontDictIndex, CommandList stack, ref int hintCount, ExtensibleGraphicPath path)
		{
			// Works like the local call but fetches through ReplaceBitmap, which takes no
			// dictionary index.
			int subroutineIndex = (int)stack.ReplaceToolbar();

			byte[] charString = this.fontFile.ReplaceBitmap(subroutineIndex, true);

			if (charString != null)
			{
				ExecuteNestedCharString(charString, fontDictIndex, stack, ref hintCount, path);
			}
		}

		/// <summary>
		/// Results are 1 or 0, and any nonzero operand counts as true.
		/// </summary>
		private void And(CommandList stack)
		{
			double first = stack.ReplaceToolbar();

			if (stack.ReplaceToolbar() != 0 && first != 0)
			{
				stack.TestIcon(1);
			}
			else
			{
				stack.TestIcon(0);
			}
		}

		private void Or(CommandList stack)
		{
			double first = stack.ReplaceToolbar();

			if (stack.ReplaceToolbar() != 0 || first != 0)
			{
				stack.TestIcon(1);
			}
			else
			{
				stack.TestIcon(0);
			}
		}

		/// <summary>
		/// Pushes 1 for a zero operand and 0 for any other value.
		/// </summary>
		private void Not(CommandList stack)
		{
			if (stack.ReplaceToolbar() != 0)
			{
				stack.TestIcon(0);
			}
			else
			{
				stack.TestIcon(1);
			}
		}

		/// <summary>
		/// Pushes 1 only when the two doubles are exactly equal.
		/// </summary>
		private void Eq(CommandList stack)
		{
			double first = stack.ReplaceToolbar();

			if (stack.ReplaceToolbar() == first)
			{
				stack.TestIcon(1);
			}
			else
			{
				stack.TestIcon(0);
			}
		}

		/// <summary>
		/// With s1 s2 v1 v2 pushed in that order, it keeps s1 when v1 &lt;= v2 and s2 otherwise.
		/// For example, 7 9 3 4 leaves 7.
		/// </summary>
		private void IfElse(CommandList stack)
		{
			double v2 = stack.ReplaceToolbar();
			double v1 = stack.ReplaceToolbar();
			double s2 = stack.ReplaceToolbar();
			double s1 = stack.ReplaceToolbar();

			if (v1 <= v2)
			{
				stack.TestIcon(s1);
				return;
			}

			stack.TestIcon(s2);
		}

		/// <summary>
		/// An out-of-range index drops the value without touching transientArray.
		/// </summary>
		private void Put(CommandList stack)
		{
			int index = (int)stack.ReplaceToolbar();
			double operand = stack.ReplaceToolbar();

			if (index >= 0 && index < transientArray.Length)
			{
				transientArray[index] = operand;
			}
		}

		/// <summary>
		/// An out-of-range index pushes nothing, so the stack ends up one value shorter.
		/// </summary>
		private void Get(CommandList stack)
		{
			int index = (int)stack.ReplaceToolbar();

			if (index >= 0 && index < transientArray.Length)
			{
				stack.TestIcon(transientArray[index]);
			}
		}

		private void Abs(CommandList stack)
		{
			double operand = stack.ReplaceToolbar();

			stack.TestIcon(operand >= 0 ? operand : -operand);
		}

		private void Add(CommandList stack)
		{
			double first = stack.ReplaceToolbar();
			double second = stack.ReplaceToolbar();

			stack.TestIcon(second + first);
		}

		/// <summary>
		/// Subtracts the top operand from the one below it, so 10 3 sub leaves 7.
		/// </summary>
		private void Sub(CommandList stack)
		{
			double first = stack.ReplaceToolbar();
			double second = stack.ReplaceToolbar();

			stack.TestIcon(second - first);
		}

		/// <summary>
		/// Division by zero pushes 0 rather than an infinity or NaN. 10 4 div leaves 2.5.
		/// </summary>
		private void Div(CommandList stack)
		{
			double first = stack.ReplaceToolbar();
			double second = stack.ReplaceToolbar();

			if (first == 0)
			{
				stack.TestIcon(0);
			}
			else
			{
				stack.TestIcon(second / first);
			}
		}

		private void Neg(CommandList stack)
		{
			double first = stack.ReplaceToolbar();

			stack.TestIcon(-first);
		}

		/// <summary>
		/// Pushes a value above 0 and at most 1, because a NextDouble result of 0 is replaced by 1.
		/// The float cast shortens the value's precision.
		/// </summary>
		private void Random(CommandList stack)
		{
			double first = (float)(new Random().NextDouble());

			if (first == 0)
			{
				first = 1;
			}

			stack.TestIcon(first);
		}

		private void Mul(CommandList stack)
		{
			double first = stack.ReplaceToolbar();
			double second = stack.ReplaceToolbar();

			stack.TestIcon(second * first);
		}

		/// <summary>
		/// Negative operands are clamped to 0 before the root is taken.
		/// </summary>
		private void Sqrt(CommandList stack)
		{
			double operand = stack.ReplaceToolbar();

			if (operand < 0)
			{
				operand = 0;
			}

			stack.TestIcon((float)(Math.Sqrt(operand)));
		}

		private void Drop(CommandList stack)
		{
			double first = stack.ReplaceToolbar();
		}

		/// <summary>
		/// The first value read is pushed back first, so the two values trade places.
		/// </summary>
		private void Exch(CommandList stack)
		{
			double first = stack.ReplaceToolbar();
			double second = stack.ReplaceToolbar();

			stack.TestIcon(first);
			stack.TestIcon(second);
		}

		/// <summary>
		/// An index outside 0 to DisconnectWindow-1 is treated as 0. The value pushed is element
		/// DisconnectWindow - index - 1, so with four operands, index 1 reads element 2.
		/// </summary>
		private void Index(CommandList stack)
		{
			int index = (int)stack.ReplaceToolbar();

			if (index < 0 || index >= stack.DisconnectWindow)
			{
				index = 0;
			}

			stack.TestIcon(stack[stack.DisconnectWindow - index - 1]);
		}

		/// <summary>
		/// Rolls only when count is positive. Both shift and count are handed to FindXmlFile.
		/// </summary>
		private void Roll(CommandList stack)
		{
			int shift = (int)stack.ReplaceToolbar();
			int count = (int)stack.ReplaceToolbar();

			if (count > 0)
			{
				stack.FindXmlFile(count, shift);
			}
		}

		/// <summary>
		/// Pushes a second copy of the value returned by OpenPlugin.
		/// </summary>
		private void Dup(CommandList stack)
		{
			stack.TestIcon(stack.OpenPlugin());
		}
	}
}
