/*
 * Interprets Type 2 (CFF) charstrings to build glyph outlines on an ExtensibleGraphicPath.
 * SortOutline resolves the glyph index, fetches the glyph's charstring from the SolutionDesigner
 * font and hands it to Execute. Execute decodes operand bytes onto a DirectoryDictionary stack and
 * sends each operator byte to a handler that either draws through the path or does stack
 * arithmetic. Subroutine calls and accented-character composition re-enter Execute through
 * ExecuteNested, sharing the same stack, stem count and path, and the nestingDepth field bounds
 * that recursion. After drawing, the path is transformed by the font matrix and its result is
 * stored in the returned glyph.
 */
using System;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace SeldaZo
{
	/// <summary>
	/// Values in transientArray stay from one SortOutline call to the next on the same instance,
	/// since only the constructor creates that array.
	/// </summary>
	internal class ActivatorContext
	{
		private byte[] buffer;

		private SolutionDesigner font;

		/// <summary>
		/// Scratch storage for put and get with 64 slots; both operators ignore any index outside
		/// 0..63.
		/// </summary>
		private double[] transientArray;

		// Type 2 subroutines nest at most ten deep, plus one level for an accent component.
		private const int MaxNestingDepth = 11;

		/// <summary>
		/// Number of Execute runs currently entered through ExecuteNested; it is decremented in a
		/// finally block, so an exception inside a subroutine still restores it.
		/// </summary>
		private int nestingDepth;

		internal ActivatorContext(SolutionDesigner font)
		{
			this.font = font;
			buffer = new byte[32];
			transientArray = new double[64];
		}

		/// <summary>
		/// Returns an empty GlyphDefinition when the index is rejected, the font has no charstring
		/// for it, or execution throws; otherwise CloneMenu gets the one entry produced from the
		/// transformed path.
		/// </summary>
		internal GlyphDefinition SortOutline(int glyphIndex, ExtensibleGraphicPath path)
		{
			GlyphDefinition glyph = new GlyphDefinition();
			// When nodePosition is not 65535 and valuesAvailable exists, a nonzero glyphIndex is
			// first mapped through FindView, and a mapping to 0 means no glyph; index 0 is passed
			// through unmapped. Otherwise the index is only checked against NavigateQueue as an
			// upper bound.
			if (font.CheckConnection.nodePosition != 65535 && font.EnableDatabase.valuesAvailable != null)
			{
				if (glyphIndex != 0)
				{
					glyphIndex = font.EnableDatabase.FindView((ushort)glyphIndex);
					if (glyphIndex == 0)
					{
						return glyph;
					}
				}
			}
			else if (glyphIndex >= font.NavigateQueue)
			{
				return glyph;
			}
			byte[] code = font.GeneratePane(glyphIndex);
			if (code != null)
			{
				// The font dict index selects which local subroutines CallSubr reads; stemCount
				// starts at zero so hint mask sizes reflect only this glyph's stems.
				int fontDictIndex = font.FormatStream(glyphIndex);
				int stemCount = 0;
				DirectoryDictionary stack = new DirectoryDictionary();
				path.UncheckStore();
				// Any exception during decoding or transforming is swallowed by the empty catch,
				// so the returned glyph simply lacks the outline.
				try
				{
					Execute(code, fontDictIndex, stack, ref stemCount, path);
					// The base matrix is the font's own. When the first PublishQueue entry carries
					// a matrix, that matrix is multiplied onto a new PdfMatrix built from the font
					// matrix if namesCache is true, and otherwise used in its place.
					PdfMatrix fontMatrix = font.CheckConnection.queryInstance;
					if (font.PublishQueue != null && font.PublishQueue.Count > 0)
					{
						MemoryToken memoryToken = font.PublishQueue[0];
						if (memoryToken != null && memoryToken.queryInstance != null)
						{
							if (font.CheckConnection.namesCache)
							{
								fontMatrix = new PdfMatrix(fontMatrix);
								fontMatrix.Multiply(memoryToken.queryInstance);
							}
							else
							{
								fontMatrix = memoryToken.queryInstance;
							}
						}
					}
					// RegisterQueue receives a new PdfMatrix built from fontMatrix, not the field
					// object of the font or of the queue entry.
					PdfMatrix matrix = new PdfMatrix(fontMatrix);
					path.RegisterQueue(matrix);
					glyph.CloneMenu.Add(path.InsertAction());
				}
				catch
				{
				}
			}
			return glyph;
		}

		/// <summary>
		/// Walks the charstring token by token. After an operand or operator that uses extra bytes,
		/// i is advanced past them so the next iteration lands on the next token. widthPending is
		/// local, so every run, nested ones included, starts ready to treat an extra leading value
		/// as the advance width.
		/// </summary>
		private void Execute(byte[] code, int fontDictIndex, DirectoryDictionary stack, ref int stemCount, ExtensibleGraphicPath path)
		{
			bool widthPending = true;
			for (int i = 0; i < code.Length; i++)
			{
				int op = code[i];
				double value;
				// Single-byte integers: value = byte - 139, so 32 gives -107, 139 gives 0 and 246
				// gives 107.
				if (op >= 32 && op <= 246)
				{
					value = op - 139;
					stack.EnableNetwork(value);
				}
				else if (op >= 247 && op <= 250)
				{
					// Two-byte positive form: 247 followed by 0 gives 108, and 250 followed by 255
					// gives 3*256+255+108 = 1131.
					int next = code[i + 1];
					value = (op - 247) * 256 + next + 108;
					stack.EnableNetwork(value);
					i++;
				}
				else if (op >= 251 && op <= 254)
				{
					// Negative mirror of the form above: 251 followed by 0 gives -108, and 254
					// followed by 255 gives -1131.
					int next = code[i + 1];
					value = -(op - 251) * 256 - next - 108;
					stack.EnableNetwork(value);
					i++;
				}
				else
				{
					switch (op)
					{
					case 255:
					{
						// 16.16 fixed-point number: the signed high word is the integer part and
						// the low word over 65536 is the fraction, so bytes 00 01 80 00 give 1 +
						// 32768/65536 = 1.5.
						short integerPart = (short)((code[i + 1] << 8) + code[i + 2]);
						int fraction = (code[i + 3] << 8) + code[i + 4];
						value = integerPart + fraction / 65536f;
						stack.EnableNetwork(value);
						i += 4;
						break;
					}
					case 28:
					{
						// Signed big-endian 16-bit integer, so the bytes FF FE give -2.
						short shortValue = (short)((code[i + 1] << 8) + code[i + 2]);
						value = shortValue;
						stack.EnableNetwork(value);
						i += 2;
						break;
					}
					case 1:
						HStem(stack, ref stemCount, ref widthPending);
						break;
					case 3:
						VStem(stack, ref stemCount, ref widthPending);
						break;
					case 4:
						VMoveTo(stack, path, ref widthPending);
						break;
					case 5:
						RLineTo(stack, path);
						break;
					case 6:
						HLineTo(stack, path);
						break;
					case 7:
						VLineTo(stack, path);
						break;
					case 8:
						RRCurveTo(stack, path);
						break;
					case 10:
						CallSubr(fontDictIndex, stack, ref stemCount, path);
						break;
					case 12:
						// The second byte picks the escaped operation, and the i++ below runs
						// whether or not that byte is recognised, so unknown escapes are skipped
						// as two bytes.
						switch (code[i + 1])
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
							Sub(stack);
							break;
						case 12:
							Div(stack);
							break;
						case 14:
							Neg(stack);
							break;
						case 15:
							Eq(stack);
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
							Mul(stack);
							break;
						case 26:
							Sqrt(stack);
							break;
						case 27:
							Dup(stack);
							break;
						case 28:
							Exch(stack);
							break;
						case 29:
							Index(stack);
							break;
						case 30:
							Roll(stack);
							break;
						case 34:
							HFlex(stack, path);
							break;
						case 35:
							Flex(stack, path);
							break;
						case 36:
							HFlex1(stack, path);
							break;
						case 37:
							Flex1(stack, path);
							break;
						}
						i++;
						break;
					case 14:
						EndChar(fontDictIndex, stack, ref stemCount, path);
						break;
					case 18:
						HStem(stack, ref stemCount, ref widthPending);
						break;
					case 19:
						// Mask operators return how many mask bytes follow them; adding that to i
						// keeps the loop from reading mask data as operands.
						i += HintMask(stack, ref stemCount, ref widthPending);
						break;
					case 20:
						i += CounterMask(stack, ref stemCount, ref widthPending);
						break;
					case 21:
						RMoveTo(stack, path, ref widthPending);
						break;
					case 22:
						HMoveTo(stack, path, ref widthPending);
						break;
					case 23:
						VStem(stack, ref stemCount, ref widthPending);
						break;
					case 24:
						RCurveLine(stack, path);
						break;
					case 25:
						RLineCurve(stack, path);
						break;
					case 26:
						VVCurveTo(stack, path);
						break;
					case 27:
						HHCurveTo(stack, path);
						break;
					case 29:
						CallGlobalSubr(fontDictIndex, stack, ref stemCount, path);
						break;
					case 30:
						VHCurveTo(stack, path);
						break;
					case 31:
						HVCurveTo(stack, path);
						break;
					// Unlisted operator bytes do nothing, and their operands stay on the stack for
					// the next operator.
					default:
						break;
					}
				}
			}
		}

		/// <summary>
		/// An odd operand count on the first stem operator means one extra value, the advance
		/// width, which is taken with RegisterQueue and dropped; each remaining pair counts as one
		/// stem. Example: five operands give a width and two stems.
		/// </summary>
		private void HStem(DirectoryDictionary stack, ref int stemCount, ref bool widthPending)
		{
			if (widthPending && stack.FindView % 2 == 1)
			{
				stack.RegisterQueue();
				widthPending = false;
			}
			while (stack.FindView > 0)
			{
				stemCount++;
				stack.LoadDomain();
				stack.LoadDomain();
			}
		}

		/// <summary>
		/// Same width and stem-pair handling as HStem; HintMask and CounterMask also call this for
		/// operands left before them.
		/// </summary>
		private void VStem(DirectoryDictionary stack, ref int stemCount, ref bool widthPending)
		{
			if (widthPending && stack.FindView % 2 == 1)
			{
				stack.RegisterQueue();
				widthPending = false;
			}
			while (stack.FindView > 0)
			{
				stemCount++;
				stack.LoadDomain();
				stack.LoadDomain();
			}
		}

		/// <summary>
		/// Operands still on the stack are implicit vertical stems and are counted first. The mask
		/// has one bit per stem, rounded up to whole bytes: 9 stems give (9-1)/8+1 = 2 bytes, and 0
		/// stems give 0.
		/// </summary>
		private int HintMask(DirectoryDictionary stack, ref int stemCount, ref bool widthPending)
		{
			int maskBytes = 0;
			if (stack.FindView > 0)
			{
				VStem(stack, ref stemCount, ref widthPending);
			}
			if (stemCount > 0)
			{
				maskBytes = (stemCount - 1) / 8 + 1;
			}
			stack.ProcessBuilder();
			return maskBytes;
		}

		/// <summary>
		/// Same counting as HintMask; the returned byte count lets Execute skip the counter mask.
		/// </summary>
		private int CounterMask(DirectoryDictionary stack, ref int stemCount, ref bool widthPending)
		{
			int maskBytes = 0;
			if (stack.FindView > 0)
			{
				VStem(stack, ref stemCount, ref widthPending);
			}
			if (stemCount > 0)
			{
				maskBytes = (stemCount - 1) / 8 + 1;
			}
			stack.ProcessBuilder();
			return maskBytes;
		}

		/// <summary>
		/// rmoveto takes two values, so with the width still pending an odd count means the extra
		/// value is the width; the move offset is then dx, dy.
		/// </summary>
		private void RMoveTo(DirectoryDictionary stack, ExtensibleGraphicPath path, ref bool widthPending)
		{
			if (widthPending && stack.FindView % 2 == 1)
			{
				stack.RegisterQueue();
				widthPending = false;
			}
			double dx = stack.RegisterQueue();
			double dy = stack.RegisterQueue();
			path.TestContext(dx, dy);
			stack.ProcessBuilder();
		}

		/// <summary>
		/// hmoveto takes one value, so here the width is present when the count is even; for
		/// example, two operands give a width and dx.
		/// </summary>
		private void HMoveTo(DirectoryDictionary stack, ExtensibleGraphicPath path, ref bool widthPending)
		{
			if (widthPending && stack.FindView % 2 == 0)
			{
				stack.RegisterQueue();
				widthPending = false;
			}
			double dx = stack.RegisterQueue();
			path.TestContext(dx, 0.0);
			stack.ProcessBuilder();
		}

		/// <summary>
		/// Vertical counterpart of HMoveTo: an even count with the width still pending carries a
		/// width before dy.
		/// </summary>
		private void VMoveTo(DirectoryDictionary stack, ExtensibleGraphicPath path, ref bool widthPending)
		{
			if (widthPending && stack.FindView % 2 == 0)
			{
				stack.RegisterQueue();
				widthPending = false;
			}
			double dy = stack.RegisterQueue();
			path.TestContext(0.0, dy);
			stack.ProcessBuilder();
		}

		/// <summary>
		/// Each pair of values draws one relative line; a single leftover value is not drawn.
		/// </summary>
		private void RLineTo(DirectoryDictionary stack, ExtensibleGraphicPath path)
		{
			while (stack.FindView >= 2)
			{
				double dx = stack.RegisterQueue();
				double dy = stack.RegisterQueue();
				path.SortAction(dx, dy);
			}
			stack.ProcessBuilder();
		}

		/// <summary>
		/// Lines alternate horizontal and vertical, starting horizontal. With an odd count the
		/// first dx is drawn alone and the rest follow as dy, dx pairs, so 3 values draw
		/// horizontal, vertical, horizontal; an even count is read as dx, dy pairs.
		/// </summary>
		private void HLineTo(DirectoryDictionary stack, ExtensibleGraphicPath path)
		{
			if (stack.FindView % 2 == 1)
			{
				double dx = stack.RegisterQueue();
				path.SortAction(dx, 0.0);
				while (stack.FindView > 0)
				{
					double dy = stack.RegisterQueue();
					path.SortAction(0.0, dy);
					dx = stack.RegisterQueue();
					path.SortAction(dx, 0.0);
				}
			}
			else
			{
				while (stack.FindView > 0)
				{
					double dx = stack.RegisterQueue();
					path.SortAction(dx, 0.0);
					double dy = stack.RegisterQueue();
					path.SortAction(0.0, dy);
				}
			}
		}

		/// <summary>
		/// Mirror of HLineTo starting with a vertical segment: 3 values draw vertical, horizontal,
		/// vertical.
		/// </summary>
		private void VLineTo(DirectoryDictionary stack, ExtensibleGraphicPath path)
		{
			if (stack.FindView % 2 == 1)
			{
				double dy = stack.RegisterQueue();
				path.SortAction(0.0, dy);
				while (stack.FindView > 0)
				{
					double dx = stack.RegisterQueue();
					path.SortAction(dx, 0.0);
					dy = stack.RegisterQueue();
					path.SortAction(0.0, dy);
				}
			}
			else
			{
				while (stack.FindView > 0)
				{
					double dy = stack.RegisterQueue();
					path.SortAction(0.0, dy);
					double dx = stack.RegisterQueue();
					path.SortAction(dx, 0.0);
				}
			}
		}

		/// <summary>
		/// Each group of six values is one curve given as three successive relative offsets; fewer
		/// than six leftover values are not drawn.
		/// </summary>
		private void RRCurveTo(DirectoryDictionary stack, ExtensibleGraphicPath path)
		{
			while (stack.FindView >= 6)
			{
				double dxa = stack.RegisterQueue();
				double dya = stack.RegisterQueue();
				double dxb = stack.RegisterQueue();
				double dyb = stack.RegisterQueue();
				double dxc = stack.RegisterQueue();
				double dyc = stack.RegisterQueue();
				path.IncreaseFunction(dxa, dya, dxb, dyb, dxc, dyc);
			}
			stack.ProcessBuilder();
		}

		/// <summary>
		/// Values are drawn as six-value curves while at least eight remain, then the final pair
		/// draws a line; 8 values give one curve and a line, and 14 give two curves and a line.
		/// </summary>
		private void RCurveLine(DirectoryDictionary stack, ExtensibleGraphicPath path)
		{
			while (stack.FindView >= 8)
			{
				double dxa = stack.RegisterQueue();
				double dya = stack.RegisterQueue();
				double dxb = stack.RegisterQueue();
				double dyb = stack.RegisterQueue();
				double dxc = stack.RegisterQueue();
				double dyc = stack.RegisterQueue();
				path.IncreaseFunction(dxa, dya, dxb, dyb, dxc, dyc);
			}
			double dx = stack.RegisterQueue();
			double dy = stack.RegisterQueue();
			path.SortAction(dx, dy);
			stack.ProcessBuilder();
		}

		/// <summary>
		/// The reverse split: pairs are drawn as lines while at least eight values remain, and the
		/// last six make one curve, so 10 values give two lines and then a curve.
		/// </summary>
		private void RLineCurve(DirectoryDictionary stack, ExtensibleGraphicPath path)
		{
			while (stack.FindView >= 8)
			{
				double dx = stack.RegisterQueue();
				double dy = stack.RegisterQueue();
				path.SortAction(dx, dy);
			}
			double dxa = stack.RegisterQueue();
			double dya = stack.RegisterQueue();
			double dxb = stack.RegisterQueue();
			double dyb = stack.RegisterQueue();
			double dxc = stack.RegisterQueue();
			double dyc = stack.RegisterQueue();
			path.IncreaseFunction(dxa, dya, dxb, dyb, dxc, dyc);
			stack.ProcessBuilder();
		}

		/// <summary>
		/// Curves start and end vertical. An odd count carries a leading dx1 that applies only to
		/// the first curve, because it is reset to 0 afterwards; 5 values give one curve with first
		/// offset (dx1, dya) and last offset (0, dyc).
		/// </summary>
		private void VVCurveTo(DirectoryDictionary stack, ExtensibleGraphicPath path)
		{
			double dx1 = 0.0;
			if (stack.FindView % 2 == 1)
			{
				dx1 = stack.RegisterQueue();
			}
			while (stack.FindView >= 4)
			{
				double dya = stack.RegisterQueue();
				double dxb = stack.RegisterQueue();
				double dyb = stack.RegisterQueue();
				double dyc = stack.RegisterQueue();
				path.IncreaseFunction(dx1, dya, dxb, dyb, 0.0, dyc);
				dx1 = 0.0;
			}
			stack.ProcessBuilder();
		}

		/// <summary>
		/// Horizontal counterpart of VVCurveTo: curves start and end horizontal, and an odd count's
		/// leading dy1 bends only the first curve.
		/// </summary>
		private void HHCurveTo(DirectoryDictionary stack, ExtensibleGraphicPath path)
		{
			double dy1 = 0.0;
			if (stack.FindView % 2 == 1)
			{
				dy1 = stack.RegisterQueue();
			}
			while (stack.FindView >= 4)
			{
				double dxa = stack.RegisterQueue();
				double dxb = stack.RegisterQueue();
				double dyb = stack.RegisterQueue();
				double dxc = stack.RegisterQueue();
				path.IncreaseFunction(dxa, dy1, dxb, dyb, dxc, 0.0);
				dy1 = 0.0;
			}
			stack.ProcessBuilder();
		}

		/// <summary>
		/// Curves alternate between starting vertical and starting horizontal. Counts of 8k+4 or
		/// 8k+5 begin with a single vertical-start curve, and counts of 8k or 8k+1 go straight to
		/// pairs. A fifth value left at the end is taken with LoadDomain as the final curve's extra
		/// coordinate. Example: 13 values give one curve, then a pair whose last curve takes that
		/// fifth value. Counts that fit neither pattern draw nothing.
		/// </summary>
		private void VHCurveTo(DirectoryDictionary stack, ExtensibleGraphicPath path)
		{
			int count = stack.FindView;
			if ((count - 4) % 8 == 0 || (count - 4) % 8 == 1)
			{
				double last = 0.0;
				if (count == 5)
				{
					last = stack.LoadDomain();
				}
				path.IncreaseFunction(0.0, stack.RegisterQueue(), stack.RegisterQueue(), stack.RegisterQueue(), stack.RegisterQueue(), last);
				while (stack.FindView >= 8)
				{
					path.IncreaseFunction(stack.RegisterQueue(), 0.0, stack.RegisterQueue(), stack.RegisterQueue(), 0.0, stack.RegisterQueue());
					last = ((stack.FindView != 5) ? 0.0 : stack.LoadDomain());
					path.IncreaseFunction(0.0, stack.RegisterQueue(), stack.RegisterQueue(), stack.RegisterQueue(), stack.RegisterQueue(), last);
				}
			}
			else if (count % 8 == 0 || count % 8 == 1)
			{
				while (stack.FindView >= 8)
				{
					path.IncreaseFunction(0.0, stack.RegisterQueue(), stack.RegisterQueue(), stack.RegisterQueue(), stack.RegisterQueue(), 0.0);
					double last = ((stack.FindView != 5) ? 0.0 : stack.LoadDomain());
					path.IncreaseFunction(stack.RegisterQueue(), 0.0, stack.RegisterQueue(), stack.RegisterQueue(), last, stack.RegisterQueue());
				}
			}
			stack.ProcessBuilder();
		}

		/// <summary>
		/// Mirror of VHCurveTo in which the first curve starts horizontal, with the same count
		/// patterns; 5 values give one curve whose last offset is (last, dyc).
		/// </summary>
		private void HVCurveTo(DirectoryDictionary stack, ExtensibleGraphicPath path)
		{
			int count = stack.FindView;
			if ((count - 4) % 8 == 0 || (count - 4) % 8 == 1)
			{
				double last = 0.0;
				if (count == 5)
				{
					last = stack.LoadDomain();
				}
				path.IncreaseFunction(stack.RegisterQueue(), 0.0, stack.RegisterQueue(), stack.RegisterQueue(), last, stack.RegisterQueue());
				while (stack.FindView >= 8)
				{
					path.IncreaseFunction(0.0, stack.RegisterQueue(), stack.RegisterQueue(), stack.RegisterQueue(), stack.RegisterQueue(), 0.0);
					last = ((stack.FindView != 5) ? 0.0 : stack.LoadDomain());
					path.IncreaseFunction(stack.RegisterQueue(), 0.0, stack.RegisterQueue(), stack.RegisterQueue(), last, stack.RegisterQueue());
				}
			}
			else if (count % 8 == 0 || count % 8 == 1)
			{
				while (stack.FindView >= 8)
				{
					path.IncreaseFunction(stack.RegisterQueue(), 0.0, stack.RegisterQueue(), stack.RegisterQueue(), 0.0, stack.RegisterQueue());
					double last = ((stack.FindView != 5) ? 0.0 : stack.LoadDomain());
					path.IncreaseFunction(0.0, stack.RegisterQueue(), stack.RegisterQueue(), stack.RegisterQueue(), stack.RegisterQueue(), last);
				}
			}
			stack.ProcessBuilder();
		}

		/// <summary>
		/// Twelve values read in order as two six-value curves that together form the flex shape.
		/// </summary>
		private void Flex(DirectoryDictionary stack, ExtensibleGraphicPath path)
		{
			double dx1 = stack.RegisterQueue();
			double dy1 = stack.RegisterQueue();
			double dx2 = stack.RegisterQueue();
			double dy2 = stack.RegisterQueue();
			double dx3 = stack.RegisterQueue();
			double dy3 = stack.RegisterQueue();
			path.IncreaseFunction(dx1, dy1, dx2, dy2, dx3, dy3);
			dx1 = stack.RegisterQueue();
			dy1 = stack.RegisterQueue();
			dx2 = stack.RegisterQueue();
			dy2 = stack.RegisterQueue();
			dx3 = stack.RegisterQueue();
			dy3 = stack.RegisterQueue();
			path.IncreaseFunction(dx1, dy1, dx2, dy2, dx3, dy3);
			stack.ProcessBuilder();
		}

		/// <summary>
		/// Both ends stay horizontal: the second curve's middle offset uses -dy2, so the endpoint
		/// returns to the starting height.
		/// </summary>
		private void HFlex(DirectoryDictionary stack, ExtensibleGraphicPath path)
		{
			double dx1 = stack.RegisterQueue();
			double dx2 = stack.RegisterQueue();
			double dy2 = stack.RegisterQueue();
			double dx3 = stack.RegisterQueue();
			double dx4 = stack.RegisterQueue();
			double dx5 = stack.RegisterQueue();
			double dx6 = stack.RegisterQueue();
			path.IncreaseFunction(dx1, 0.0, dx2, dy2, dx3, 0.0);
			path.IncreaseFunction(dx4, 0.0, dx5, -dy2, dx6, 0.0);
			stack.ProcessBuilder();
		}

		/// <summary>
		/// Ten values give the first five offsets, and the eleventh is placed by the rule below.
		/// Example: if the five dx sum to 40 and the five dy to 10, dx6 is the eleventh value and
		/// dy6 is -10.
		/// </summary>
		private void Flex1(DirectoryDictionary stack, ExtensibleGraphicPath path)
		{
			double dx1 = stack.RegisterQueue();
			double dy1 = stack.RegisterQueue();
			double dx2 = stack.RegisterQueue();
			double dy2 = stack.RegisterQueue();
			double dx3 = stack.RegisterQueue();
			double dy3 = stack.RegisterQueue();
			double dx4 = stack.RegisterQueue();
			double dy4 = stack.RegisterQueue();
			double dx5 = stack.RegisterQueue();
			double dy5 = stack.RegisterQueue();
			double sumX = dx1 + dx2 + dx3 + dx4 + dx5;
			double sumY = dy1 + dy2 + dy3 + dy4 + dy5;
			double d6 = stack.RegisterQueue();
			double dx6 = 0.0;
			double dy6 = 0.0;
			// flex1's last value goes along whichever axis moved farther over the first five
			// points. The other coordinate of the final point brings it back to the start.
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
			path.IncreaseFunction(dx1, dy1, dx2, dy2, dx3, dy3);
			path.IncreaseFunction(dx4, dy4, dx5, dy5, dx6, dy6);
			stack.ProcessBuilder();
		}

		/// <summary>
		/// The final dy is -(dy1+dy2+dy5), so the last point lands at the starting y; dy1=5, dy2=3
		/// and dy5=-2 give a final dy of -6.
		/// </summary>
		private void HFlex1(DirectoryDictionary stack, ExtensibleGraphicPath path)
		{
			double dx1 = stack.RegisterQueue();
			double dy1 = stack.RegisterQueue();
			double dx2 = stack.RegisterQueue();
			double dy2 = stack.RegisterQueue();
			double dx3 = stack.RegisterQueue();
			double dx4 = stack.RegisterQueue();
			double dx5 = stack.RegisterQueue();
			double dy5 = stack.RegisterQueue();
			double dx6 = stack.RegisterQueue();
			path.IncreaseFunction(dx1, dy1, dx2, dy2, dx3, 0.0);
			path.IncreaseFunction(dx4, 0.0, dx5, dy5, dx6, -(dy1 + dy2 + dy5));
			stack.ProcessBuilder();
		}

		/// <summary>
		/// With at least four values, endchar draws an accented composite: the base glyph first,
		/// then PrintPage with the accent offset, then the accent. stemCount is reset in between so
		/// the accent's hint masks are sized from its own stems. If either charstring is missing,
		/// nothing extra is drawn.
		/// </summary>
		private void EndChar(int fontDictIndex, DirectoryDictionary stack, ref int stemCount, ExtensibleGraphicPath path)
		{
			ReadAccentComponents(stack, out var accentCode, out var baseCode, out var accentX, out var accentY);
			if (accentCode != null && baseCode != null)
			{
				ExecuteNested(baseCode, fontDictIndex, stack, ref stemCount, path);
				path.PrintPage(accentX, accentY);
				stemCount = 0;
				ExecuteNested(accentCode, fontDictIndex, stack, ref stemCount, path);
			}
		}

		/// <summary>
		/// Runs subroutine or component code on the same stack, stem count and path. Once
		/// MaxNestingDepth runs are active the call is skipped silently, which bounds recursion
		/// from self-calling subroutines or composites.
		/// </summary>
		private void ExecuteNested(byte[] code, int fontDictIndex, DirectoryDictionary stack, ref int stemCount, ExtensibleGraphicPath path)
		{
			if (nestingDepth >= MaxNestingDepth)
			{
				return;
			}
			nestingDepth++;
			try
			{
				Execute(code, fontDictIndex, stack, ref stemCount, path);
			}
			finally
			{
				nestingDepth--;
			}
		}

		/// <summary>
		/// Values beyond the last four are discarded first, and the remaining four are read as
		/// accent x, accent y, base char, accent char. Each code is mapped through EditConfig
		/// before its charstring is fetched; with fewer than four values both outputs stay null.
		/// </summary>
		private void ReadAccentComponents(DirectoryDictionary stack, out byte[] accentCode, out byte[] baseCode, out double accentX, out double accentY)
		{
			int accentChar = 0;
			int baseChar = 0;
			accentCode = (baseCode = null);
			accentX = (accentY = 0.0);
			if (stack.FindView >= 4)
			{
				while (stack.FindView >= 5)
				{
					stack.RegisterQueue();
				}
				accentX = stack.RegisterQueue();
				accentY = stack.RegisterQueue();
				baseChar = (int)stack.RegisterQueue();
				accentChar = (int)stack.RegisterQueue();
				accentChar = font.EditConfig(accentChar);
				accentCode = font.GeneratePane(accentChar);
				baseChar = font.EditConfig(baseChar);
				baseCode = font.GeneratePane(baseChar);
			}
		}

		private void CallSubr(int fontDictIndex, DirectoryDictionary stack, ref int stemCount, ExtensibleGraphicPath path)
		{
			// The subroutine number comes from LoadDomain and is passed to PublishIcon unchanged,
			// together with the current font dict; a null result means the call is skipped.
			int subrIndex = (int)stack.LoadDomain();
			byte[] subrCode = font.PublishIcon(fontDictIndex, subrIndex, doNotCheckEmbeddedChecksum: true);
			if (subrCode != null)
			{
				ExecuteNested(subrCode, fontDictIndex, stack, ref stemCount, path);
			}
		}

		private void CallGlobalSubr(int fontDictIndex, DirectoryDictionary stack, ref int stemCount, ExtensibleGraphicPath path)
		{
			// The lookup uses only the index, while fontDictIndex is still passed on so local
			// subroutine calls inside the called code resolve against the current font dict.
			int subrIndex = (int)stack.LoadDomain();
			byte[] subrCode = font.ShowClient(subrIndex, doNotCheckEmbeddedChecksum: true);
			if (subrCode != null)
			{
				ExecuteNested(subrCode, fontDictIndex, stack, ref stemCount, path);
			}
		}

		/// <summary>
		/// The logical operators treat any nonzero value as true and push 1 or 0.
		/// </summary>
		private void And(DirectoryDictionary stack)
		{
			double first = stack.LoadDomain();
			double second = stack.LoadDomain();
			if (second != 0.0 && first != 0.0)
			{
				stack.EnableNetwork(1.0);
			}
			else
			{
				stack.EnableNetwork(0.0);
			}
		}

		private void Or(DirectoryDictionary stack)
		{
			double first = stack.LoadDomain();
			double second = stack.LoadDomain();
			if (second != 0.0 || first != 0.0)
			{
				stack.EnableNetwork(1.0);
			}
			else
			{
				stack.EnableNetwork(0.0);
			}
		}

		private void Not(DirectoryDictionary stack)
		{
			double operand = stack.LoadDomain();
			if (operand != 0.0)
			{
				stack.EnableNetwork(0.0);
			}
			else
			{
				stack.EnableNetwork(1.0);
			}
		}

		/// <summary>
		/// Exact double comparison: pushes 1 when the two values are equal.
		/// </summary>
		private void Eq(DirectoryDictionary stack)
		{
			double first = stack.LoadDomain();
			double second = stack.LoadDomain();
			if (second == first)
			{
				stack.EnableNetwork(1.0);
			}
			else
			{
				stack.EnableNetwork(0.0);
			}
		}

		/// <summary>
		/// Reads four values and pushes s1 when v1 &lt;= v2, else s2; with s1=10, s2=20, v1=3 and
		/// v2=5 the result is 10.
		/// </summary>
		private void IfElse(DirectoryDictionary stack)
		{
			double v2 = stack.LoadDomain();
			double v1 = stack.LoadDomain();
			double s2 = stack.LoadDomain();
			double s1 = stack.LoadDomain();
			if (v1 <= v2)
			{
				stack.EnableNetwork(s1);
			}
			else
			{
				stack.EnableNetwork(s2);
			}
		}

		/// <summary>
		/// The first value taken is the index and the second is stored; an index outside the 64
		/// slots uses up both values and stores nothing.
		/// </summary>
		private void Put(DirectoryDictionary stack)
		{
			int index = (int)stack.LoadDomain();
			double value = stack.LoadDomain();
			if (index >= 0 && index < transientArray.Length)
			{
				transientArray[index] = value;
			}
		}

		/// <summary>
		/// An out-of-range index pushes nothing, leaving the stack one value shorter.
		/// </summary>
		private void Get(DirectoryDictionary stack)
		{
			int index = (int)stack.LoadDomain();
			if (index >= 0 && index < transientArray.Length)
			{
				stack.EnableNetwork(transientArray[index]);
			}
		}

		private void Abs(DirectoryDictionary stack)
		{
			double operand = stack.LoadDomain();
			stack.EnableNetwork(Math.Abs(operand));
		}

		private void Add(DirectoryDictionary stack)
		{
			double first = stack.LoadDomain();
			double second = stack.LoadDomain();
			stack.EnableNetwork(second + first);
		}

		/// <summary>
		/// The result is second - first, where first is the value LoadDomain returns first; Div
		/// uses the same order with the divisor taken first.
		/// </summary>
		private void Sub(DirectoryDictionary stack)
		{
			double first = stack.LoadDomain();
			double second = stack.LoadDomain();
			stack.EnableNetwork(second - first);
		}

		/// <summary>
		/// Division by zero pushes 0 instead of an infinity or NaN.
		/// </summary>
		private void Div(DirectoryDictionary stack)
		{
			double divisor = stack.LoadDomain();
			double dividend = stack.LoadDomain();
			if (divisor == 0.0)
			{
				stack.EnableNetwork(0.0);
				return;
			}
			double value = dividend / divisor;
			stack.EnableNetwork(value);
		}

		private void Neg(DirectoryDictionary stack)
		{
			double operand = stack.LoadDomain();
			stack.EnableNetwork(0.0 - operand);
		}

		/// <summary>
		/// A new Random is created on each call. The value is narrowed to float, and a 0 result
		/// becomes 1, so the pushed value lies in (0, 1].
		/// </summary>
		private void RandomValue(DirectoryDictionary stack)
		{
			Random random = new Random();
			double value = (float)random.NextDouble();
			if (value == 0.0)
			{
				value = 1.0;
			}
			stack.EnableNetwork(value);
		}

		private void Mul(DirectoryDictionary stack)
		{
			double first = stack.LoadDomain();
			double second = stack.LoadDomain();
			stack.EnableNetwork(second * first);
		}

		/// <summary>
		/// Negative operands are clamped to 0 so the result is never NaN; the root is narrowed to
		/// float before it is pushed.
		/// </summary>
		private void Sqrt(DirectoryDictionary stack)
		{
			double operand = stack.LoadDomain();
			if (operand < 0.0)
			{
				operand = 0.0;
			}
			stack.EnableNetwork((float)Math.Sqrt(operand));
		}

		private void Drop(DirectoryDictionary stack)
		{
			stack.LoadDomain();
		}

		private void Exch(DirectoryDictionary stack)
		{
			double first = stack.LoadDomain();
			double second = stack.LoadDomain();
			stack.EnableNetwork(first);
			stack.EnableNetwork(second);
		}

		/// <summary>
		/// Index 0 copies the element at FindView - 1 and 1 the one before it, and a negative or
		/// too-large index falls back to 0. With FindView 3 and index 1, stack[1] is pushed.
		/// </summary>
		private void Index(DirectoryDictionary stack)
		{
			int index = (int)stack.LoadDomain();
			if (index < 0 || index >= stack.FindView)
			{
				index = 0;
			}
			stack.EnableNetwork(stack[stack.FindView - index - 1]);
		}

		/// <summary>
		/// The shift is taken first and the count second; a count of 0 or less uses up both values
		/// and rotates nothing.
		/// </summary>
		private void Roll(DirectoryDictionary stack)
		{
			int shift = (int)stack.LoadDomain();
			int count = (int)stack.LoadDomain();
			if (count > 0)
			{
				stack.OpenAddin(count, shift);
			}
		}

		private void Dup(DirectoryDictionary stack)
		{
			stack.EnableNetwork(stack.TestAssembly());
		}
	}
}
