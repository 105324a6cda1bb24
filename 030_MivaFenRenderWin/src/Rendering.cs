/*
 * Interprets glyph outline programs: byte strings of operands and operators laid out as Type 2
 * charstrings. It turns each one into path commands for a single glyph. OrderDockingPane resolves
 * the glyph index, fetches the byte string from the font object, prepares the path, runs Execute,
 * then applies a font matrix and adds the finished path to a GlyphDefinition. Execute decodes
 * numbers onto an operand stack and hands each operator to a helper, which consumes operands and
 * drives the path. Subroutine calls and accent composition re-enter Execute with the same stack,
 * stem count and path, and MemoryType keeps a nesting depth, an accent flag and a 64-slot scratch
 * array across calls.
 */
using System;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Graphics;

namespace MivaFen.Render.Win
{
	internal class MemoryType
	{
		/// <summary>
		/// Caps nesting of CallLocalSubroutine and CallGlobalSubroutine; a call made at depth 10
		/// still pops its index from the stack but runs nothing.
		/// </summary>
		private const int MaxSubroutineDepth = 10;
		private ActivatorType font;
		/// <summary>
		/// Scratch slots for Put and Get, allocated only in the constructor, so a value written
		/// while drawing one glyph can still be read by a later glyph drawn through this same
		/// instance.
		/// </summary>
		private double[] transientArray;
		private int subroutineDepth;
		/// <summary>
		/// True while EndCharacter is drawing a base and accent pair, so a composite request met
		/// inside either byte string is not expanded a second time.
		/// </summary>
		private bool composingAccent;

		internal MemoryType(ActivatorType font)
		{
			this.font = font;
			transientArray = new double[64];
		}

		/// <summary>
		/// Returns an empty GlyphDefinition when the index maps to 0, is out of range, or has no
		/// byte string; otherwise it returns one carrying the single path built by Execute.
		/// </summary>
		internal GlyphDefinition OrderDockingPane(int glyphIndex, ExtensibleGraphicPath path)
		{
			GlyphDefinition glyph = new GlyphDefinition();
			// When cancelList is not 65535 and a wrapperCount table exists, a nonzero index is
			// remapped through SelectSolution and a result of 0 means no glyph; otherwise the
			// index only has to be below SearchClient.
			if (font.ViewNetwork.cancelList != 65535u && font.QuoteCondition.wrapperCount != null)
			{
				if (glyphIndex != 0)
				{
					glyphIndex = font.QuoteCondition.SelectSolution((ushort)glyphIndex);
					if (glyphIndex == 0)
					{
						return glyph;
					}
				}
			}
			else if (glyphIndex >= font.SearchClient)
			{
				return glyph;
			}

			byte[] charString = font.PrintBuilder(glyphIndex);
			if (charString != null)
			{
				int fontIndex = font.GenerateDockingPane(glyphIndex);
				int stemCount = 0;
				// A fresh operand stack and stem count per glyph; both are passed down by
				// reference so subroutines and accent parts share them.
				ReferenceAttribute stack = new ReferenceAttribute();
				path.DisconnectFile();
				// Any exception, such as an operand read past the end of charString, is swallowed
				// here and the glyph comes back without the path added.
				try
				{
					Execute(charString, fontIndex, stack, ref stemCount, path);
					// Starts from the font-level matrix; a matrix on the first ReduceProject entry
					// either multiplies onto it (versionEnabled) or replaces it outright.
					PdfMatrix matrix = font.ViewNetwork.lockEnabled;
					if (font.ReduceProject != null && font.ReduceProject.Count > 0)
					{
						AssistantStack fontDictionary = font.ReduceProject[0];
						if (fontDictionary != null && (object)fontDictionary.lockEnabled != null)
						{
							if (font.ViewNetwork.versionEnabled)
							{
								// Multiplies a new PdfMatrix built from the font-level one,
								// leaving the instance held by ViewNetwork out of the product.
								matrix = new PdfMatrix(matrix);
								matrix.Multiply(fontDictionary.lockEnabled);
							}
							else
							{
								matrix = fontDictionary.lockEnabled;
							}
						}
					}
					path.SelectDisk(new PdfMatrix(matrix));
					glyph.ConnectActivity.Add(path.SortControl());
				}
				catch
				{
				}
			}
			return glyph;
		}

		private void Execute(byte[] charString, int fontIndex, ReferenceAttribute stack, ref int stemCount, ExtensibleGraphicPath path)
		{
			// The first stem or move operator may carry one extra leading operand; each of those
			// helpers spots it by the parity of the stack count and discards it.
			bool widthPending = true;
			for (int i = 0; i < charString.Length; i++)
			{
				int op = charString[i];
				// One-byte operand: the value is the byte minus 139, so 32 gives -107, 139 gives 0
				// and 246 gives 107.
				if (op >= 32 && op <= 246)
				{
					stack.DisconnectMemory(op - 139);
				}
				else if (op >= 247 && op <= 250)
				{
					// Two-byte positive operand in 108..1131: byte 247 followed by 0 gives 108,
					// byte 250 followed by 255 gives 3*256+255+108 = 1131.
					int next = charString[i + 1];
					stack.DisconnectMemory((op - 247) * 256 + next + 108);
					i++;
				}
				else if (op >= 251 && op <= 254)
				{
					// Mirror of the previous case for negatives: byte 251 followed by 0 gives
					// -108, byte 254 followed by 255 gives -1131.
					int next = charString[i + 1];
					stack.DisconnectMemory(-(op - 251) * 256 - next - 108);
					i++;
				}
				else
				{
					switch (op)
					{
						case 255:
							// Four bytes form a signed 16.16 fixed-point value, e.g. 00 01 80 00
							// gives 1 + 32768/65536 = 1.5.
							short integerPart = (short)((charString[i + 1] << 8) + charString[i + 2]);
							int fractionPart = (charString[i + 3] << 8) + charString[i + 4];
							stack.DisconnectMemory(integerPart + fractionPart / 65536f);
							i += 4;
							break;
						case 28:
							// Two bytes form a signed 16-bit integer, so FF FE pushes -2.
							stack.DisconnectMemory((short)((charString[i + 1] << 8) + charString[i + 2]));
							i += 2;
							break;
						case 1:
						case 18:
							HorizontalStems(stack, ref stemCount, ref widthPending);
							break;
						case 3:
						case 23:
							VerticalStems(stack, ref stemCount, ref widthPending);
							break;
						case 4:
							VerticalMoveTo(stack, path, ref widthPending);
							break;
						case 5:
							RelativeLineTo(stack, path);
							break;
						case 6:
							HorizontalLineTo(stack, path);
							break;
						case 7:
							VerticalLineTo(stack, path);
							break;
						case 8:
							RelativeCurveTo(stack, path);
							break;
						case 10:
							// Local and global subroutines run on this same stack, so operands
							// they leave behind are consumed by the caller's later operators.
							CallLocalSubroutine(fontIndex, stack, ref stemCount, path);
							break;
						case 12:
							// Two-byte operator: the byte after 12 picks the operation, and any
							// value not listed here is ignored.
							switch (charString[i + 1])
							{
								case 3:
									And(stack);
									break;
								case 4:
									Or(stack);
									break;
								case 5:
									Not(stack);
									break;
								case 9:
									Abs(stack);
									break;
								case 10:
									Add(stack);
									break;
								case 11:
									Subtract(stack);
									break;
								case 12:
									Divide(stack);
									break;
								case 14:
									Negate(stack);
									break;
								case 15:
									Equal(stack);
									break;
								case 18:
									Drop(stack);
									break;
								case 20:
									Put(stack);
									break;
								case 21:
									Get(stack);
									break;
								case 22:
									IfElse(stack);
									break;
								case 23:
									RandomValue(stack);
									break;
								case 24:
									Multiply(stack);
									break;
								case 26:
									Sqrt(stack);
									break;
								case 27:
									Duplicate(stack);
									break;
								case 28:
									Exchange(stack);
									break;
								case 29:
									Index(stack);
									break;
								case 30:
									Roll(stack);
									break;
								case 34:
									HorizontalFlex(stack, path);
									break;
								case 35:
									Flex(stack, path);
									break;
								case 36:
									HorizontalFlex1(stack, path);
									break;
								case 37:
									Flex1(stack, path);
									break;
							}
							// Skips the second operator byte so the loop resumes after the pair.
							i++;
							break;
						case 14:
							// Composes an accented glyph if the stack holds its four operands; the
							// loop then carries on with any remaining bytes, and codes absent from
							// this switch, return among them, do nothing, so a subroutine ends
							// when its bytes run out.
							EndCharacter(fontIndex, stack, ref stemCount, path);
							break;
						case 19:
							// The mask bytes that follow the operator are not interpreted;
							// advancing i by their count keeps decoding aligned.
							i += HintMask(stack, ref stemCount, ref widthPending);
							break;
						case 20:
							i += CounterMask(stack, ref stemCount, ref widthPending);
							break;
						case 21:
							RelativeMoveTo(stack, path, ref widthPending);
							break;
						case 22:
							HorizontalMoveTo(stack, path, ref widthPending);
							break;
						case 24:
							CurveLine(stack, path);
							break;
						case 25:
							LineCurve(stack, path);
							break;
						case 26:
							VerticalVerticalCurveTo(stack, path);
							break;
						case 27:
							HorizontalHorizontalCurveTo(stack, path);
							break;
						case 29:
							CallGlobalSubroutine(fontIndex, stack, ref stemCount, path);
							break;
						case 30:
							VerticalHorizontalCurveTo(stack, path);
							break;
						case 31:
							HorizontalVerticalCurveTo(stack, path);
							break;
					}
				}
			}
		}

		/// <summary>
		/// Only counts stems, one per operand pair, discarding the values; e.g. five operands with
		/// widthPending drop one as the extra leading operand and add 2 to stemCount.
		/// </summary>
		private void HorizontalStems(ReferenceAttribute stack, ref int stemCount, ref bool widthPending)
		{
			if (widthPending && stack.SelectSolution % 2 == 1)
			{
				stack.SelectDisk();
				widthPending = false;
			}
			while (stack.SelectSolution > 0)
			{
				stemCount = stemCount + 1;
				stack.FindTemplate();
				stack.FindTemplate();
			}
		}

		/// <summary>
		/// Also reached from HintMask and CounterMask, where operands left on the stack before the
		/// mask count as further stems.
		/// </summary>
		private void VerticalStems(ReferenceAttribute stack, ref int stemCount, ref bool widthPending)
		{
			if (widthPending && stack.SelectSolution % 2 == 1)
			{
				stack.SelectDisk();
				widthPending = false;
			}
			while (stack.SelectSolution > 0)
			{
				stemCount = stemCount + 1;
				stack.FindTemplate();
				stack.FindTemplate();
			}
		}

		/// <summary>
		/// Returns one mask byte per eight stems, rounded up: 9 stems give (9 - 1) / 8 + 1 = 2
		/// bytes, and 0 stems give none.
		/// </summary>
		private int HintMask(ReferenceAttribute stack, ref int stemCount, ref bool widthPending)
		{
			int maskBytes = 0;
			if (stack.SelectSolution > 0)
			{
				VerticalStems(stack, ref stemCount, ref widthPending);
			}
			if (stemCount > 0)
			{
				maskBytes = (stemCount - 1) / 8 + 1;
			}
			stack.FindComponent();
			return maskBytes;
		}

		/// <summary>
		/// Same stem counting and byte sizing as HintMask; the mask contents are skipped the same
		/// way by Execute.
		/// </summary>
		private int CounterMask(ReferenceAttribute stack, ref int stemCount, ref bool widthPending)
		{
			int maskBytes = 0;
			if (stack.SelectSolution > 0)
			{
				VerticalStems(stack, ref stemCount, ref widthPending);
			}
			if (stemCount > 0)
			{
				maskBytes = (stemCount - 1) / 8 + 1;
			}
			stack.FindComponent();
			return maskBytes;
		}

		private void RelativeMoveTo(ReferenceAttribute stack, ExtensibleGraphicPath path, ref bool widthPending)
		{
			// A move normally takes two operands, so an odd count means an extra leading operand
			// is present and is discarded first.
			if (widthPending && stack.SelectSolution % 2 == 1)
			{
				stack.SelectDisk();
				widthPending = false;
			}
			double dx = stack.SelectDisk();
			double dy = stack.SelectDisk();
			path.DisposeSymbol(dx, dy);
			stack.FindComponent();
		}

		private void HorizontalMoveTo(ReferenceAttribute stack, ExtensibleGraphicPath path, ref bool widthPending)
		{
			// A one-operand move, so here an even count signals the extra leading operand.
			if (widthPending && stack.SelectSolution % 2 == 0)
			{
				stack.SelectDisk();
				widthPending = false;
			}
			double dx = stack.SelectDisk();
			path.DisposeSymbol(dx, 0d);
			stack.FindComponent();
		}

		private void VerticalMoveTo(ReferenceAttribute stack, ExtensibleGraphicPath path, ref bool widthPending)
		{
			// Like HorizontalMoveTo but along y: an even count means a leading extra operand is
			// dropped before dy is read.
			if (widthPending && stack.SelectSolution % 2 == 0)
			{
				stack.SelectDisk();
				widthPending = false;
			}
			double dy = stack.SelectDisk();
			path.DisposeSymbol(0d, dy);
			stack.FindComponent();
		}

		private void RelativeLineTo(ReferenceAttribute stack, ExtensibleGraphicPath path)
		{
			// Consumes operands in pairs, each a relative line; a lone leftover operand is
			// discarded by FindComponent.
			while (stack.SelectSolution >= 2)
			{
				double dx = stack.SelectDisk();
				double dy = stack.SelectDisk();
				path.FindSolution(dx, dy);
			}
			stack.FindComponent();
		}

		private void HorizontalLineTo(ReferenceAttribute stack, ExtensibleGraphicPath path)
		{
			// Lines alternate horizontal and vertical, starting horizontal; with operands 10 20 30
			// (odd count) the path gets (10,0), (0,20), (30,0).
			if (stack.SelectSolution % 2 == 1)
			{
				double dx = stack.SelectDisk();
				path.FindSolution(dx, 0d);
				while (stack.SelectSolution > 0)
				{
					double dy = stack.SelectDisk();
					path.FindSolution(0d, dy);
					dx = stack.SelectDisk();
					path.FindSolution(dx, 0d);
				}
			}
			else
			{
				while (stack.SelectSolution > 0)
				{
					double dx = stack.SelectDisk();
					path.FindSolution(dx, 0d);
					double dy = stack.SelectDisk();
					path.FindSolution(0d, dy);
				}
			}
		}

		private void VerticalLineTo(ReferenceAttribute stack, ExtensibleGraphicPath path)
		{
			// Mirror of HorizontalLineTo starting vertical: operands 10 20 30 give (0,10), (20,0),
			// (0,30).
			if (stack.SelectSolution % 2 == 1)
			{
				double dy = stack.SelectDisk();
				path.FindSolution(0d, dy);
				while (stack.SelectSolution > 0)
				{
					double dx = stack.SelectDisk();
					path.FindSolution(dx, 0d);
					dy = stack.SelectDisk();
					path.FindSolution(0d, dy);
				}
			}
			else
			{
				while (stack.SelectSolution > 0)
				{
					double dy = stack.SelectDisk();
					path.FindSolution(0d, dy);
					double dx = stack.SelectDisk();
					path.FindSolution(dx, 0d);
				}
			}
		}

		private void RelativeCurveTo(ReferenceAttribute stack, ExtensibleGraphicPath path)
		{
			// Each group of six operands is one relative cubic curve; fewer than six leftovers are
			// discarded.
			while (stack.SelectSolution >= 6)
			{
				double dxa = stack.SelectDisk();
				double dya = stack.SelectDisk();
				double dxb = stack.SelectDisk();
				double dyb = stack.SelectDisk();
				double dxc = stack.SelectDisk();
				double dyc = stack.SelectDisk();
				path.SortSolution(dxa, dya, dxb, dyb, dxc, dyc);
			}
			stack.FindComponent();
		}

		private void CurveLine(ReferenceAttribute stack, ExtensibleGraphicPath path)
		{
			// Curves are taken while at least eight operands remain, leaving the final two for a
			// line: eight operands give one curve then one line.
			while (stack.SelectSolution >= 8)
			{
				double dxa = stack.SelectDisk();
				double dya = stack.SelectDisk();
				double dxb = stack.SelectDisk();
				double dyb = stack.SelectDisk();
				double dxc = stack.SelectDisk();
				double dyc = stack.SelectDisk();
				path.SortSolution(dxa, dya, dxb, dyb, dxc, dyc);
			}
			double dx = stack.SelectDisk();
			double dy = stack.SelectDisk();
			path.FindSolution(dx, dy);
			stack.FindComponent();
		}

		private void LineCurve(ReferenceAttribute stack, ExtensibleGraphicPath path)
		{
			// Lines are taken while at least eight operands remain, leaving six for the closing
			// curve: ten operands give two lines then one curve.
			while (stack.SelectSolution >= 8)
			{
				double dx = stack.SelectDisk();
				double dy = stack.SelectDisk();
				path.FindSolution(dx, dy);
			}
			double dxa = stack.SelectDisk();
			double dya = stack.SelectDisk();
			double dxb = stack.SelectDisk();
			double dyb = stack.SelectDisk();
			double dxc = stack.SelectDisk();
			double dyc = stack.SelectDisk();
			path.SortSolution(dxa, dya, dxb, dyb, dxc, dyc);
			stack.FindComponent();
		}

		private void VerticalVerticalCurveTo(ReferenceAttribute stack, ExtensibleGraphicPath path)
		{
			double dx1 = 0d;
			// An odd count means the first operand is an x offset for the first curve only; e.g.
			// five operands give one curve with dx1 from the first and the next four as dya, dxb,
			// dyb, dyc.
			if (stack.SelectSolution % 2 == 1)
			{
				dx1 = stack.SelectDisk();
			}
			while (stack.SelectSolution >= 4)
			{
				double dya = stack.SelectDisk();
				double dxb = stack.SelectDisk();
				double dyb = stack.SelectDisk();
				double dyc = stack.SelectDisk();
				path.SortSolution(dx1, dya, dxb, dyb, 0d, dyc);
				dx1 = 0d;
			}
			stack.FindComponent();
		}

		private void HorizontalHorizontalCurveTo(ReferenceAttribute stack, ExtensibleGraphicPath path)
		{
			double dy1 = 0d;
			// Horizontal counterpart: an odd count supplies a y offset used only by the first
			// curve, the rest going four per curve.
			if (stack.SelectSolution % 2 == 1)
			{
				dy1 = stack.SelectDisk();
			}
			while (stack.SelectSolution >= 4)
			{
				double dxa = stack.SelectDisk();
				double dxb = stack.SelectDisk();
				double dyb = stack.SelectDisk();
				double dxc = stack.SelectDisk();
				path.SortSolution(dxa, dy1, dxb, dyb, dxc, 0d);
				dy1 = 0d;
			}
			stack.FindComponent();
		}

		private void VerticalHorizontalCurveTo(ReferenceAttribute stack, ExtensibleGraphicPath path)
		{
			int count = stack.SelectSolution;
			// Counts of 4 or 5 modulo 8 start with a vertical tangent; counts of 0 or 1 modulo 8
			// start horizontal. E.g. 12 operands give vertical, horizontal, vertical curves of
			// four each.
			if ((count - 4) % 8 == 0 || (count - 4) % 8 == 1)
			{
				double last = 0d;
				if (count == 5)
				{
					last = stack.FindTemplate();
				}
				// C# evaluates the arguments left to right, so the SelectDisk calls read the
				// operands in stack order.
				path.SortSolution(0d, stack.SelectDisk(), stack.SelectDisk(), stack.SelectDisk(), stack.SelectDisk(), last);
				while (stack.SelectSolution >= 8)
				{
					path.SortSolution(stack.SelectDisk(), 0d, stack.SelectDisk(), stack.SelectDisk(), 0d, stack.SelectDisk());
					// When exactly five operands remain, the surplus one is popped first and
					// becomes the last curve's final offset on the other axis.
					last = stack.SelectSolution == 5 ? stack.FindTemplate() : 0d;
					path.SortSolution(0d, stack.SelectDisk(), stack.SelectDisk(), stack.SelectDisk(), stack.SelectDisk(), last);
				}
			}
			else if (count % 8 == 0 || count % 8 == 1)
			{
				// E.g. 9 operands: one curve of four, then five remain, so the top one is popped
				// as the extra offset before the last four are read.
				while (stack.SelectSolution >= 8)
				{
					path.SortSolution(0d, stack.SelectDisk(), stack.SelectDisk(), stack.SelectDisk(), stack.SelectDisk(), 0d);
					double last = stack.SelectSolution == 5 ? stack.FindTemplate() : 0d;
					path.SortSolution(stack.SelectDisk(), 0d, stack.SelectDisk(), stack.SelectDisk(), last, stack.SelectDisk());
				}
			}
			stack.FindComponent();
		}

		private void HorizontalVerticalCurveTo(ReferenceAttribute stack, ExtensibleGraphicPath path)
		{
			int count = stack.SelectSolution;
			// Same layout as VerticalHorizontalCurveTo with the axes swapped, so the first curve
			// starts horizontal when the count is 4 or 5 modulo 8.
			if ((count - 4) % 8 == 0 || (count - 4) % 8 == 1)
			{
				double last = 0d;
				if (count == 5)
				{
					last = stack.FindTemplate();
				}
				path.SortSolution(stack.SelectDisk(), 0d, stack.SelectDisk(), stack.SelectDisk(), last, stack.SelectDisk());
				while (stack.SelectSolution >= 8)
				{
					path.SortSolution(0d, stack.SelectDisk(), stack.SelectDisk(), stack.SelectDisk(), stack.SelectDisk(), 0d);
					last = stack.SelectSolution == 5 ? stack.FindTemplate() : 0d;
					path.SortSolution(stack.SelectDisk(), 0d, stack.SelectDisk(), stack.SelectDisk(), last, stack.SelectDisk());
				}
			}
			else if (count % 8 == 0 || count % 8 == 1)
			{
				while (stack.SelectSolution >= 8)
				{
					path.SortSolution(stack.SelectDisk(), 0d, stack.SelectDisk(), stack.SelectDisk(), 0d, stack.SelectDisk());
					double last = stack.SelectSolution == 5 ? stack.FindTemplate() : 0d;
					path.SortSolution(0d, stack.SelectDisk(), stack.SelectDisk(), stack.SelectDisk(), stack.SelectDisk(), last);
				}
			}
			stack.FindComponent();
		}

		private void Flex(ReferenceAttribute stack, ExtensibleGraphicPath path)
		{
			// Twelve operands make two curves; a further operand, if present, is discarded by the
			// final FindComponent.
			double dx1 = stack.SelectDisk();
			double dy1 = stack.SelectDisk();
			double dx2 = stack.SelectDisk();
			double dy2 = stack.SelectDisk();
			double dx3 = stack.SelectDisk();
			double dy3 = stack.SelectDisk();
			path.SortSolution(dx1, dy1, dx2, dy2, dx3, dy3);
			dx1 = stack.SelectDisk();
			dy1 = stack.SelectDisk();
			dx2 = stack.SelectDisk();
			dy2 = stack.SelectDisk();
			dx3 = stack.SelectDisk();
			dy3 = stack.SelectDisk();
			path.SortSolution(dx1, dy1, dx2, dy2, dx3, dy3);
			stack.FindComponent();
		}

		private void HorizontalFlex(ReferenceAttribute stack, ExtensibleGraphicPath path)
		{
			// Seven operands: the first curve rises by dy2 and the second descends by -dy2, so the
			// flex ends at the height it started.
			double dx1 = stack.SelectDisk();
			double dx2 = stack.SelectDisk();
			double dy2 = stack.SelectDisk();
			double dx3 = stack.SelectDisk();
			double dx4 = stack.SelectDisk();
			double dx5 = stack.SelectDisk();
			double dx6 = stack.SelectDisk();
			path.SortSolution(dx1, 0d, dx2, dy2, dx3, 0d);
			path.SortSolution(dx4, 0d, dx5, -dy2, dx6, 0d);
			stack.FindComponent();
		}

		private void Flex1(ReferenceAttribute stack, ExtensibleGraphicPath path)
		{
			double dx1 = stack.SelectDisk();
			double dy1 = stack.SelectDisk();
			double dx2 = stack.SelectDisk();
			double dy2 = stack.SelectDisk();
			double dx3 = stack.SelectDisk();
			double dy3 = stack.SelectDisk();
			double dx4 = stack.SelectDisk();
			double dy4 = stack.SelectDisk();
			double dx5 = stack.SelectDisk();
			double dy5 = stack.SelectDisk();
			double sumX = dx1 + dx2 + dx3 + dx4 + dx5;
			double sumY = dy1 + dy2 + dy3 + dy4 + dy5;
			double d6 = stack.SelectDisk();
			double dx6 = 0d;
			double dy6 = 0d;
			// The last point moves along whichever axis the first five deltas travelled farther;
			// the other axis returns to the start height, e.g. sums (40, 3) give dx6 = d6 and dy6
			// = -3.
			if (Math.Abs(sumX) > Math.Abs(sumY))
			{
				dx6 = d6;
				dy6 = -sumY;
			}
			else
			{
				dx6 = -sumX;
				dy6 = d6;
			}
			path.SortSolution(dx1, dy1, dx2, dy2, dx3, dy3);
			path.SortSolution(dx4, dy4, dx5, dy5, dx6, dy6);
			stack.FindComponent();
		}

		private void HorizontalFlex1(ReferenceAttribute stack, ExtensibleGraphicPath path)
		{
			// Nine operands; the second curve's final dy of -(dy1 + dy2 + dy5) returns the flex to
			// its starting height.
			double dx1 = stack.SelectDisk();
			double dy1 = stack.SelectDisk();
			double dx2 = stack.SelectDisk();
			double dy2 = stack.SelectDisk();
			double dx3 = stack.SelectDisk();
			double dx4 = stack.SelectDisk();
			double dx5 = stack.SelectDisk();
			double dy5 = stack.SelectDisk();
			double dx6 = stack.SelectDisk();
			path.SortSolution(dx1, dy1, dx2, dy2, dx3, 0d);
			path.SortSolution(dx4, 0d, dx5, dy5, dx6, -(dy1 + dy2 + dy5));
			stack.FindComponent();
		}

		private void EndCharacter(int fontIndex, ReferenceAttribute stack, ref int stemCount, ExtensibleGraphicPath path)
		{
			byte[] accentCharString, baseCharString;
			double accentX, accentY;
			// Needs at least four operands; otherwise both byte strings stay null and nothing
			// further is drawn.
			ReadAccentedCharacter(stack, out accentCharString, out baseCharString, out accentX, out accentY);
			if (accentCharString != null && baseCharString != null && !composingAccent)
			{
				composingAccent = true;
				try
				{
					// The stem count is reset before each part so mask sizes inside the base and
					// the accent are computed from their own stems.
					stemCount = 0;
					Execute(baseCharString, fontIndex, stack, ref stemCount, path);
					// The accent offset is passed to ChangePlugin between the two parts, so only
					// the accent's commands follow it.
					path.ChangePlugin(accentX, accentY);
					stemCount = 0;
					Execute(accentCharString, fontIndex, stack, ref stemCount, path);
				}
				finally
				{
					composingAccent = false;
				}
			}
		}

		private void ReadAccentedCharacter(ReferenceAttribute stack, out byte[] accentCharString, out byte[] baseCharString, out double accentX, out double accentY)
		{
			accentCharString = baseCharString = null;
			accentX = accentY = 0d;
			if (stack.SelectSolution >= 4)
			{
				// Operands beyond the last four are taken from the front, leaving offset x, offset
				// y, base code and accent code in that order.
				while (stack.SelectSolution >= 5)
				{
					stack.SelectDisk();
				}
				accentX = stack.SelectDisk();
				accentY = stack.SelectDisk();
				int baseCode = (int)stack.SelectDisk();
				int accentCode = (int)stack.SelectDisk();
				// Each code passes through ExitEditor before PrintBuilder fetches its byte string;
				// a null result for either part cancels the composition.
				accentCode = font.ExitEditor(accentCode);
				accentCharString = font.PrintBuilder(accentCode);
				baseCode = font.ExitEditor(baseCode);
				baseCharString = font.PrintBuilder(baseCode);
			}
		}

		private void CallLocalSubroutine(int fontIndex, ReferenceAttribute stack, ref int stemCount, ExtensibleGraphicPath path)
		{
			// The index is popped from the top before the depth check, so it is consumed even when
			// the call is skipped.
			int subroutineIndex = (int)stack.FindTemplate();
			byte[] subroutine = font.SplitXmlFile(fontIndex, subroutineIndex, true);
			if (subroutine != null && subroutineDepth < MaxSubroutineDepth)
			{
				// The depth is restored in finally, so an exception inside the subroutine still
				// leaves the counter balanced.
				subroutineDepth++;
				try
				{
					Execute(subroutine, fontIndex, stack, ref stemCount, path);
				}
				finally
				{
					subroutineDepth--;
				}
			}
		}

		private void CallGlobalSubroutine(int fontIndex, ReferenceAttribute stack, ref int stemCount, ExtensibleGraphicPath path)
		{
			int subroutineIndex = (int)stack.FindTemplate();
			// Global subroutines are looked up without fontIndex; depth and stack handling match
			// CallLocalSubroutine.
			byte[] subroutine = font.CheckToolbox(subroutineIndex, true);
			if (subroutine != null && subroutineDepth < MaxSubroutineDepth)
			{
				subroutineDepth++;
				try
				{
					Execute(subroutine, fontIndex, stack, ref stemCount, path);
				}
				finally
				{
					subroutineDepth--;
				}
			}
		}

		private void And(ReferenceAttribute stack)
		{
			// Any nonzero value counts as true; the result is pushed as 1 or 0.
			double second = stack.FindTemplate();
			if (stack.FindTemplate() != 0d && second != 0d)
			{
				stack.DisconnectMemory(1d);
				return;
			}
			stack.DisconnectMemory(0d);
		}

		private void Or(ReferenceAttribute stack)
		{
			double second = stack.FindTemplate();
			if (stack.FindTemplate() != 0d || second != 0d)
			{
				stack.DisconnectMemory(1d);
				return;
			}
			stack.DisconnectMemory(0d);
		}

		private void Not(ReferenceAttribute stack)
		{
			if (stack.FindTemplate() != 0d)
			{
				stack.DisconnectMemory(0d);
				return;
			}
			stack.DisconnectMemory(1d);
		}

		private void Equal(ReferenceAttribute stack)
		{
			double second = stack.FindTemplate();
			// Exact double comparison, so 0.1 + 0.2 does not equal 0.3.
			if (stack.FindTemplate() == second)
			{
				stack.DisconnectMemory(1d);
				return;
			}
			stack.DisconnectMemory(0d);
		}

		private void IfElse(ReferenceAttribute stack)
		{
			// Pops four values; the one pushed first is kept when the third-pushed is at most the
			// fourth-pushed, otherwise the second-pushed is kept.
			double value2 = stack.FindTemplate();
			double value1 = stack.FindTemplate();
			double second = stack.FindTemplate();
			double first = stack.FindTemplate();
			if (value1 <= value2)
			{
				stack.DisconnectMemory(first);
				return;
			}
			stack.DisconnectMemory(second);
		}

		private void Put(ReferenceAttribute stack)
		{
			int index = (int)stack.FindTemplate();
			double value = stack.FindTemplate();
			// Indices outside 0..63 store nothing, though both operands are already popped.
			if (index >= 0 && index < transientArray.Length)
			{
				transientArray[index] = value;
			}
		}

		private void Get(ReferenceAttribute stack)
		{
			int index = (int)stack.FindTemplate();
			// An out-of-range index pushes nothing, leaving the stack one entry shorter.
			if (index >= 0 && index < transientArray.Length)
			{
				stack.DisconnectMemory(transientArray[index]);
			}
		}

		private void Abs(ReferenceAttribute stack)
		{
			double value = stack.FindTemplate();
			stack.DisconnectMemory(Math.Abs(value));
		}

		private void Add(ReferenceAttribute stack)
		{
			double second = stack.FindTemplate();
			double first = stack.FindTemplate();
			stack.DisconnectMemory(first + second);
		}

		private void Subtract(ReferenceAttribute stack)
		{
			double second = stack.FindTemplate();
			double first = stack.FindTemplate();
			stack.DisconnectMemory(first - second);
		}

		private void Divide(ReferenceAttribute stack)
		{
			double divisor = stack.FindTemplate();
			double dividend = stack.FindTemplate();
			// Division by zero pushes 0 instead of an infinity or NaN.
			if (divisor == 0d)
			{
				stack.DisconnectMemory(0d);
				return;
			}
			stack.DisconnectMemory(dividend / divisor);
		}

		private void Negate(ReferenceAttribute stack)
		{
			double value = stack.FindTemplate();
			stack.DisconnectMemory(-value);
		}

		private void RandomValue(ReferenceAttribute stack)
		{
			// Yields a value in (0, 1], rounded to float precision, with 0 mapped to 1; a new
			// Random is created per call.
			double value = (float)new Random().NextDouble();
			if (value == 0d)
			{
				value = 1d;
			}
			stack.DisconnectMemory(value);
		}

		private void Multiply(ReferenceAttribute stack)
		{
			double second = stack.FindTemplate();
			double first = stack.FindTemplate();
			stack.DisconnectMemory(first * second);
		}

		private void Sqrt(ReferenceAttribute stack)
		{
			double value = stack.FindTemplate();
			// Negative inputs clamp to 0, and the root is rounded to float precision before it is
			// pushed.
			if (value < 0d)
			{
				value = 0d;
			}
			stack.DisconnectMemory((float)Math.Sqrt(value));
		}

		private void Drop(ReferenceAttribute stack)
		{
			stack.FindTemplate();
		}

		private void Exchange(ReferenceAttribute stack)
		{
			double second = stack.FindTemplate();
			double first = stack.FindTemplate();
			stack.DisconnectMemory(second);
			stack.DisconnectMemory(first);
		}

		private void Index(ReferenceAttribute stack)
		{
			int index = (int)stack.FindTemplate();
			// An index below 0 or not below the remaining count is treated as 0, which copies the
			// top entry; with three entries and index 1 the entry read is at position 3 - 1 - 1 =
			// 1.
			if (index < 0 || index >= stack.SelectSolution)
			{
				index = 0;
			}
			stack.DisconnectMemory(stack[stack.SelectSolution - index - 1]);
		}

		private void Roll(ReferenceAttribute stack)
		{
			int shift = (int)stack.FindTemplate();
			int count = (int)stack.FindTemplate();
			// A count of zero or less leaves the stack untouched, though both operands are already
			// gone.
			if (count > 0)
			{
				stack.BatchBuildDatabase(count, shift);
			}
		}

		private void Duplicate(ReferenceAttribute stack)
		{
			stack.DisconnectMemory(stack.GenerateToolbar());
		}
	}

	/// <summary>
	/// Holds only fields set and read elsewhere; the empty constructor leaves them at their default
	/// values of zero and null.
	/// </summary>
	internal class ComponentSerializer
	{
		internal double[] lastFont;
		internal double[] lastPath;
		internal double[] wrapperCount;
		internal double[] propStoreHeader;
		internal double handlerHandle;
		internal int wrapperMap;
		internal int rootUrl;
		internal int urlHandle;
		internal int previousNode;
		internal double[] handlerInstance;
		internal double[] nameHandle;
		internal double pathSet;
		internal double lockEnabled;
		internal int versionEnabled;
		internal int userDataCollection;
		internal double lastManager;
		internal int sessionPosition;
		internal uint fontInitialized;
		internal int currentReason;
		internal int lineHandle;

		internal ComponentSerializer()
		{
		}
	}
}
