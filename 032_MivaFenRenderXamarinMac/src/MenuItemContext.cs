/*
 * Interprets Type 2 (CFF) charstring bytecode for one glyph and replays its drawing operators onto
 * an ExtensibleGraphicPath. JoinPlugin resolves the glyph index and fetches the glyph's charstring
 * from the IconInfo font. It runs ExecuteCharString with a fresh operand stack, then transforms
 * the finished path by the font matrix and stores it in a GlyphDefinition. ExecuteCharString
 * decodes numbers and sends each operator to a helper that takes operands from the shared
 * IconProvider stack. Subroutine calls and accented endchar run ExecuteCharString again on the
 * same stack, stem count and path, with nestingDepth limiting how deep that goes.
 */
using System;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Xamarin.Mac
{
	internal class MenuItemContext
	{
		private byte[] buffer;

		private IconInfo font;

		/// <summary>
		/// Storage for the put/get operators, 64 slots; it is a field, so values written while
		/// drawing one glyph are still there for later glyphs drawn through the same context.
		/// </summary>
		private double[] transientArray;

		/// <summary>
		/// Limit on recursive ExecuteCharString runs started by callsubr, callgsubr and accented
		/// endchar; deeper calls are skipped rather than executed.
		/// </summary>
		private const int MaxNestingDepth = 10;

		/// <summary>
		/// Current recursion depth, shared by all three kinds of nested call and restored in
		/// finally blocks, so an exception inside a nested run does not leave it raised.
		/// </summary>
		private int nestingDepth;

		internal MenuItemContext(IconInfo font)
		{
			this.font = font;
			buffer = new byte[32];
			transientArray = new double[64];
		}

		/// <summary>
		/// Builds the outline for one glyph; every early exit returns a GlyphDefinition with
		/// nothing added to DetachQueue, so callers get an empty glyph instead of null.
		/// </summary>
		internal GlyphDefinition JoinPlugin(int glyphIndex, ExtensibleGraphicPath path)
		{
			GlyphDefinition glyphDefinition = new GlyphDefinition();
			// When AttachControl.childTimer is not 65535 and HideQueue.currentCategory is set, a
			// nonzero index is translated through HideQueue and a result of 0 means no glyph;
			// otherwise the index is only range-checked against font.IncreaseProcess.
			if (font.AttachControl.childTimer != 65535 && font.HideQueue.currentCategory != null)
			{
				if (glyphIndex != 0)
				{
					glyphIndex = font.HideQueue.PrintDockingPane((ushort)glyphIndex);
					if (glyphIndex == 0)
					{
						return glyphDefinition;
					}
				}
			}
			else if (glyphIndex >= font.IncreaseProcess)
			{
				return glyphDefinition;
			}
			byte[] charString = font.Show(glyphIndex);
			if (charString != null)
			{
				int fontDictIndex = font.EnableDeployment(glyphIndex);
				int stemCount = 0;
				IconProvider iconProvider = new IconProvider();
				// Called on the path before any operator runs, so the drawing calls in this glyph
				// follow it.
				path.PrintActivity();
				try
				{
					ExecuteCharString(charString, fontDictIndex, iconProvider, ref stemCount, path);
					// Starts from AttachControl.queryList; a first ToggleMenu entry with its own
					// matrix is either multiplied onto a copy (uriToken true) or used in place of
					// it.
					PdfMatrix pdfMatrix = font.AttachControl.queryList;
					if (font.ToggleMenu != null && font.ToggleMenu.Count > 0)
					{
						NetworkLoader loader = font.ToggleMenu[0];
						if (loader != null && loader.queryList != null)
						{
							if (font.AttachControl.uriToken)
							{
								pdfMatrix = new PdfMatrix(pdfMatrix);
								pdfMatrix.Multiply(loader.queryList);
							}
							else
							{
								pdfMatrix = loader.queryList;
							}
						}
					}
					// ProcessLine receives this fresh copy rather than the font's or loader's
					// matrix object.
					PdfMatrix pdfMatrix2 = new PdfMatrix(pdfMatrix);
					path.ProcessLine(pdfMatrix2);
					glyphDefinition.DetachQueue.Add(path.OpenStream());
				}
				catch
				{
				}
			}
			return glyphDefinition;
		}

		/// <summary>
		/// Walks the bytecode once, pushing decoded numbers and dispatching operators; each call,
		/// nested ones included, starts with its own widthPending set to true, while stemCount is
		/// passed by ref so hint counts carry through subroutines.
		/// </summary>
		private void ExecuteCharString(byte[] charString, int fontDictIndex, IconProvider stack, ref int stemCount, ExtensibleGraphicPath path)
		{
			bool widthPending = true;
			int op = 0;
			double value = 0.0;
			for (int i = 0; i < charString.Length; i++)
			{
				op = charString[i];
				if (op >= 32 && op <= 246)
				{
					// Bytes 32..246 encode -107..107 directly: 32 gives -107, 139 gives 0, 246
					// gives 107.
					value = op - 139;
					stack.ChangeNode(value);
				}
				else if (op >= 247 && op <= 250)
				{
					int next = charString[i + 1];
					// Two-byte positive form: bytes 247,0 give 108 and 250,255 give 3*256+255+108
					// = 1131.
					value = (op - 247) * 256 + next + 108;
					stack.ChangeNode(value);
					i++;
				}
				else if (op >= 251 && op <= 254)
				{
					int next = charString[i + 1];
					// Two-byte negative form, mirroring the positive one: 251,0 gives -108 and
					// 254,255 gives -1131.
					value = -(op - 251) * 256 - next - 108;
					stack.ChangeNode(value);
					i++;
				}
				else
				{
					switch (op)
					{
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
						// Escape operator: the following byte selects the operator, and the i++
						// after this switch consumes it even when the code is not listed, so
						// unknown escapes are skipped silently.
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
							Random(stack);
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
						// hintmask and cntrmask are followed by mask bytes; the returned count
						// advances i past them so they are not decoded as operands.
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
					case 28:
						// Operator 28 is a big-endian 16-bit signed integer; bytes 0xFF,0xFE
						// become the short -2.
						value = (short)((charString[i + 1] << 8) + charString[i + 2]);
						stack.ChangeNode(value);
						i += 2;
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
					case 255:
						// Operator 255 is 16.16 fixed point: integer part 1 with fraction 32768
						// gives 1 + 32768/65536 = 1.5.
						short integerPart = (short)((charString[i + 1] << 8) + charString[i + 2]);
						int fraction = (charString[i + 3] << 8) + charString[i + 4];
						value = integerPart + fraction / 65536f;
						stack.ChangeNode(value);
						i += 4;
						break;
					}
				}
			}
		}

		/// <summary>
		/// Stem operators take arguments in pairs, so an odd count while widthPending is set means
		/// a leading width, which is discarded once; each remaining pair adds one to stemCount.
		/// </summary>
		private void HStem(IconProvider stack, ref int stemCount, ref bool widthPending)
		{
			if (widthPending && stack.PrintDockingPane % 2 == 1)
			{
				stack.ProcessLine();
				widthPending = false;
			}
			while (stack.PrintDockingPane > 0)
			{
				stemCount++;
				stack.ConnectActivity();
				stack.ConnectActivity();
			}
		}

		private void VStem(IconProvider stack, ref int stemCount, ref bool widthPending)
		{
			if (widthPending && stack.PrintDockingPane % 2 == 1)
			{
				stack.ProcessLine();
				widthPending = false;
			}
			while (stack.PrintDockingPane > 0)
			{
				stemCount++;
				stack.ConnectActivity();
				stack.ConnectActivity();
			}
		}

		/// <summary>
		/// Operands still on the stack are implicit vstem hints and are counted first, because the
		/// mask length depends on the total stem count.
		/// </summary>
		private int HintMask(IconProvider stack, ref int stemCount, ref bool widthPending)
		{
			int maskBytes = 0;
			if (stack.PrintDockingPane > 0)
			{
				VStem(stack, ref stemCount, ref widthPending);
			}
			if (stemCount > 0)
			{
				// One mask bit per stem, rounded up to whole bytes: 8 stems need 1 byte, 9 stems
				// need (9-1)/8+1 = 2.
				maskBytes = (stemCount - 1) / 8 + 1;
			}
			stack.BuildActivity();
			return maskBytes;
		}

		private int CounterMask(IconProvider stack, ref int stemCount, ref bool widthPending)
		{
			int maskBytes = 0;
			if (stack.PrintDockingPane > 0)
			{
				VStem(stack, ref stemCount, ref widthPending);
			}
			if (stemCount > 0)
			{
				maskBytes = (stemCount - 1) / 8 + 1;
			}
			stack.BuildActivity();
			return maskBytes;
		}

		/// <summary>
		/// rmoveto normally takes two arguments, so an odd count while widthPending is set marks a
		/// leading width to drop.
		/// </summary>
		private void RMoveTo(IconProvider stack, ExtensibleGraphicPath path, ref bool widthPending)
		{
			if (widthPending && stack.PrintDockingPane % 2 == 1)
			{
				stack.ProcessLine();
				widthPending = false;
			}
			double dx = stack.ProcessLine();
			double dy = stack.ProcessLine();
			path.NavigateConnection(dx, dy);
			stack.BuildActivity();
		}

		private void HMoveTo(IconProvider stack, ExtensibleGraphicPath path, ref bool widthPending)
		{
			// hmoveto and vmoveto take one argument, so here an even count (not odd) marks the
			// extra width value.
			if (widthPending && stack.PrintDockingPane % 2 == 0)
			{
				stack.ProcessLine();
				widthPending = false;
			}
			double dx = stack.ProcessLine();
			path.NavigateConnection(dx, 0.0);
			stack.BuildActivity();
		}

		private void VMoveTo(IconProvider stack, ExtensibleGraphicPath path, ref bool widthPending)
		{
			if (widthPending && stack.PrintDockingPane % 2 == 0)
			{
				stack.ProcessLine();
				widthPending = false;
			}
			double dy = stack.ProcessLine();
			path.NavigateConnection(0.0, dy);
			stack.BuildActivity();
		}

		private void RLineTo(IconProvider stack, ExtensibleGraphicPath path)
		{
			while (stack.PrintDockingPane >= 2)
			{
				double dx = stack.ProcessLine();
				double dy = stack.ProcessLine();
				path.ProcessMenu(dx, dy);
			}
			stack.BuildActivity();
		}

		private void HLineTo(IconProvider stack, ExtensibleGraphicPath path)
		{
			// An odd count starts with a horizontal segment and then alternates
			// vertical/horizontal; an even count alternates from the start, also beginning
			// horizontal.
			if (stack.PrintDockingPane % 2 == 1)
			{
				double dx = stack.ProcessLine();
				path.ProcessMenu(dx, 0.0);
				while (stack.PrintDockingPane > 0)
				{
					double dy = stack.ProcessLine();
					path.ProcessMenu(0.0, dy);
					dx = stack.ProcessLine();
					path.ProcessMenu(dx, 0.0);
				}
				return;
			}
			while (stack.PrintDockingPane > 0)
			{
				double dx = stack.ProcessLine();
				path.ProcessMenu(dx, 0.0);
				double dy = stack.ProcessLine();
				path.ProcessMenu(0.0, dy);
			}
		}

		private void VLineTo(IconProvider stack, ExtensibleGraphicPath path)
		{
			// Same alternation as HLineTo with the axes swapped: the first segment is vertical.
			if (stack.PrintDockingPane % 2 == 1)
			{
				double dy = stack.ProcessLine();
				path.ProcessMenu(0.0, dy);
				while (stack.PrintDockingPane > 0)
				{
					double dx = stack.ProcessLine();
					path.ProcessMenu(dx, 0.0);
					dy = stack.ProcessLine();
					path.ProcessMenu(0.0, dy);
				}
				return;
			}
			while (stack.PrintDockingPane > 0)
			{
				double dy = stack.ProcessLine();
				path.ProcessMenu(0.0, dy);
				double dx = stack.ProcessLine();
				path.ProcessMenu(dx, 0.0);
			}
		}

		private void RRCurveTo(IconProvider stack, ExtensibleGraphicPath path)
		{
			// Each curve uses six relative values; leftovers fewer than six are dropped by the
			// clear below.
			while (stack.PrintDockingPane >= 6)
			{
				double dxa = stack.ProcessLine();
				double dya = stack.ProcessLine();
				double dxb = stack.ProcessLine();
				double dyb = stack.ProcessLine();
				double dxc = stack.ProcessLine();
				double dyc = stack.ProcessLine();
				path.LoadImage(dxa, dya, dxb, dyb, dxc, dyc);
			}
			stack.BuildActivity();
		}

		private void RCurveLine(IconProvider stack, ExtensibleGraphicPath path)
		{
			// Curves are drawn while at least eight values remain, so the final two always form a
			// line: eight arguments give one curve then one line.
			while (stack.PrintDockingPane >= 8)
			{
				double dxa = stack.ProcessLine();
				double dya = stack.ProcessLine();
				double dxb = stack.ProcessLine();
				double dyb = stack.ProcessLine();
				double dxc = stack.ProcessLine();
				double dyc = stack.ProcessLine();
				path.LoadImage(dxa, dya, dxb, dyb, dxc, dyc);
			}
			double dx = stack.ProcessLine();
			double dy = stack.ProcessLine();
			path.ProcessMenu(dx, dy);
			stack.BuildActivity();
		}

		private void RLineCurve(IconProvider stack, ExtensibleGraphicPath path)
		{
			// Lines are drawn while at least eight values remain, leaving six for the closing
			// curve: ten arguments give line, line, curve.
			while (stack.PrintDockingPane >= 8)
			{
				double dx = stack.ProcessLine();
				double dy = stack.ProcessLine();
				path.ProcessMenu(dx, dy);
			}
			double dxa = stack.ProcessLine();
			double dya = stack.ProcessLine();
			double dxb = stack.ProcessLine();
			double dyb = stack.ProcessLine();
			double dxc = stack.ProcessLine();
			double dyc = stack.ProcessLine();
			path.LoadImage(dxa, dya, dxb, dyb, dxc, dyc);
			stack.BuildActivity();
		}

		private void VVCurveTo(IconProvider stack, ExtensibleGraphicPath path)
		{
			double dx1 = 0.0;
			// An odd count carries an extra leading dx that applies only to the first curve and is
			// reset to 0 after it.
			if (stack.PrintDockingPane % 2 == 1)
			{
				dx1 = stack.ProcessLine();
			}
			while (stack.PrintDockingPane >= 4)
			{
				double dya = stack.ProcessLine();
				double dxb = stack.ProcessLine();
				double dyb = stack.ProcessLine();
				double dyc = stack.ProcessLine();
				path.LoadImage(dx1, dya, dxb, dyb, 0.0, dyc);
				dx1 = 0.0;
			}
			stack.BuildActivity();
		}

		private void HHCurveTo(IconProvider stack, ExtensibleGraphicPath path)
		{
			double dy1 = 0.0;
			// Mirror of VVCurveTo: an odd count adds a leading dy used by the first curve only.
			if (stack.PrintDockingPane % 2 == 1)
			{
				dy1 = stack.ProcessLine();
			}
			while (stack.PrintDockingPane >= 4)
			{
				double dxa = stack.ProcessLine();
				double dxb = stack.ProcessLine();
				double dyb = stack.ProcessLine();
				double dxc = stack.ProcessLine();
				path.LoadImage(dxa, dy1, dxb, dyb, dxc, 0.0);
				dy1 = 0.0;
			}
			stack.BuildActivity();
		}

		private void VHCurveTo(IconProvider stack, ExtensibleGraphicPath path)
		{
			// Curves alternate vertical-start and horizontal-start; count 4 or 5 plus multiples of
			// 8 begins with a single vertical-start curve, and 8 or 9 plus multiples of 8 begins
			// with a pair.
			int count = stack.PrintDockingPane;
			// Counts matching neither pattern draw nothing and the stack is just cleared.
			if ((count - 4) % 8 == 0 || (count - 4) % 8 == 1)
			{
				double last = 0.0;
				// With exactly five values the extra last value is taken from the top first and
				// becomes the final curve's trailing coordinate.
				if (count == 5)
				{
					last = stack.ConnectActivity();
				}
				// C# evaluates arguments left to right, so the four ProcessLine calls fill the
				// curve's parameters in operand order.
				path.LoadImage(0.0, stack.ProcessLine(), stack.ProcessLine(), stack.ProcessLine(), stack.ProcessLine(), last);
				while (stack.PrintDockingPane >= 8)
				{
					path.LoadImage(stack.ProcessLine(), 0.0, stack.ProcessLine(), stack.ProcessLine(), 0.0, stack.ProcessLine());
					// Only the final curve of the run can carry the extra fifth value, which is
					// why the check is on exactly five remaining.
					last = ((stack.PrintDockingPane != 5) ? 0.0 : stack.ConnectActivity());
					path.LoadImage(0.0, stack.ProcessLine(), stack.ProcessLine(), stack.ProcessLine(), stack.ProcessLine(), last);
				}
			}
			else if (count % 8 == 0 || count % 8 == 1)
			{
				while (stack.PrintDockingPane >= 8)
				{
					path.LoadImage(0.0, stack.ProcessLine(), stack.ProcessLine(), stack.ProcessLine(), stack.ProcessLine(), 0.0);
					double last = (stack.PrintDockingPane == 5) ? stack.ConnectActivity() : 0.0;
					path.LoadImage(stack.ProcessLine(), 0.0, stack.ProcessLine(), stack.ProcessLine(), last, stack.ProcessLine());
				}
			}
			stack.BuildActivity();
		}

		private void HVCurveTo(IconProvider stack, ExtensibleGraphicPath path)
		{
			// Same layout as VHCurveTo with the starting direction flipped: the single leading
			// curve, or the first of each pair, begins horizontally.
			int count = stack.PrintDockingPane;
			if ((count - 4) % 8 == 0 || (count - 4) % 8 == 1)
			{
				double last = 0.0;
				if (count == 5)
				{
					last = stack.ConnectActivity();
				}
				path.LoadImage(stack.ProcessLine(), 0.0, stack.ProcessLine(), stack.ProcessLine(), last, stack.ProcessLine());
				while (stack.PrintDockingPane >= 8)
				{
					path.LoadImage(0.0, stack.ProcessLine(), stack.ProcessLine(), stack.ProcessLine(), stack.ProcessLine(), 0.0);
					last = ((stack.PrintDockingPane != 5) ? 0.0 : stack.ConnectActivity());
					path.LoadImage(stack.ProcessLine(), 0.0, stack.ProcessLine(), stack.ProcessLine(), last, stack.ProcessLine());
				}
			}
			else if (count % 8 == 0 || count % 8 == 1)
			{
				while (stack.PrintDockingPane >= 8)
				{
					path.LoadImage(stack.ProcessLine(), 0.0, stack.ProcessLine(), stack.ProcessLine(), 0.0, stack.ProcessLine());
					double last = (stack.PrintDockingPane == 5) ? stack.ConnectActivity() : 0.0;
					path.LoadImage(0.0, stack.ProcessLine(), stack.ProcessLine(), stack.ProcessLine(), stack.ProcessLine(), last);
				}
			}
			stack.BuildActivity();
		}

		/// <summary>
		/// Two curves from twelve values, all relative, with no depth argument read.
		/// </summary>
		private void Flex(IconProvider stack, ExtensibleGraphicPath path)
		{
			double dx1 = stack.ProcessLine();
			double dy1 = stack.ProcessLine();
			double dx2 = stack.ProcessLine();
			double dy2 = stack.ProcessLine();
			double dx3 = stack.ProcessLine();
			double dy3 = stack.ProcessLine();
			path.LoadImage(dx1, dy1, dx2, dy2, dx3, dy3);
			dx1 = stack.ProcessLine();
			dy1 = stack.ProcessLine();
			dx2 = stack.ProcessLine();
			dy2 = stack.ProcessLine();
			dx3 = stack.ProcessLine();
			dy3 = stack.ProcessLine();
			path.LoadImage(dx1, dy1, dx2, dy2, dx3, dy3);
			stack.BuildActivity();
		}

		/// <summary>
		/// Both curves keep y at 0 except the middle control points, and the second uses -dy2, so
		/// the flex ends at the height it started.
		/// </summary>
		private void HFlex(IconProvider stack, ExtensibleGraphicPath path)
		{
			double dx1 = stack.ProcessLine();
			double dx2 = stack.ProcessLine();
			double dy2 = stack.ProcessLine();
			double dx3 = stack.ProcessLine();
			double dx4 = stack.ProcessLine();
			double dx5 = stack.ProcessLine();
			double dx6 = stack.ProcessLine();
			path.LoadImage(dx1, 0.0, dx2, dy2, dx3, 0.0);
			path.LoadImage(dx4, 0.0, dx5, 0.0 - dy2, dx6, 0.0);
			stack.BuildActivity();
		}

		private void Flex1(IconProvider stack, ExtensibleGraphicPath path)
		{
			double dx1 = stack.ProcessLine();
			double dy1 = stack.ProcessLine();
			double dx2 = stack.ProcessLine();
			double dy2 = stack.ProcessLine();
			double dx3 = stack.ProcessLine();
			double dy3 = stack.ProcessLine();
			double dx4 = stack.ProcessLine();
			double dy4 = stack.ProcessLine();
			double dx5 = stack.ProcessLine();
			double dy5 = stack.ProcessLine();
			// The sums decide which coordinate the last value sets: with dx totals 100 and dy
			// totals 10, d6 becomes dx6 and dy6 is -10, returning to the starting y.
			double v = dx1 + dx2 + dx3 + dx4 + dx5;
			double sumY = dy1 + dy2 + dy3 + dy4 + dy5;
			double d6 = stack.ProcessLine();
			double dx6 = 0.0 - v;
			double dy6 = 0.0 - sumY;
			if (Math.Abs(v) > Math.Abs(sumY))
			{
				dx6 = d6;
			}
			else
			{
				dy6 = d6;
			}
			path.LoadImage(dx1, dy1, dx2, dy2, dx3, dy3);
			path.LoadImage(dx4, dy4, dx5, dy5, dx6, dy6);
			stack.BuildActivity();
		}

		private void HFlex1(IconProvider stack, ExtensibleGraphicPath path)
		{
			double dx1 = stack.ProcessLine();
			double dy1 = stack.ProcessLine();
			double dx2 = stack.ProcessLine();
			double dy2 = stack.ProcessLine();
			double dx3 = stack.ProcessLine();
			double dx4 = stack.ProcessLine();
			double dx5 = stack.ProcessLine();
			double dy5 = stack.ProcessLine();
			double dx6 = stack.ProcessLine();
			path.LoadImage(dx1, dy1, dx2, dy2, dx3, 0.0);
			// The final dy cancels dy1+dy2+dy5, so the second curve ends at the starting height.
			path.LoadImage(dx4, 0.0, dx5, dy5, dx6, 0.0 - (dy1 + dy2 + dy5));
			stack.BuildActivity();
		}

		/// <summary>
		/// Accented endchar: draws the base glyph, shifts the path by (adx, ady), resets stemCount
		/// and draws the accent; if either charstring is missing it returns without drawing or
		/// clearing the stack.
		/// </summary>
		private void EndChar(int fontDictIndex, IconProvider stack, ref int stemCount, ExtensibleGraphicPath path)
		{
			byte[] accentCharString = null;
			byte[] baseCharString = null;
			double adx = 0.0;
			double ady = 0.0;
			ReadAccentedChar(stack, out accentCharString, out baseCharString, out adx, out ady);
			if (accentCharString == null || baseCharString == null)
			{
				return;
			}
			if (nestingDepth >= MaxNestingDepth)
			{
				return;
			}
			nestingDepth++;
			try
			{
				ExecuteCharString(baseCharString, fontDictIndex, stack, ref stemCount, path);
				path.EnableMemory(adx, ady);
				// The accent's hints are counted from zero, so its hintmask lengths do not include
				// the base glyph's stems.
				stemCount = 0;
				ExecuteCharString(accentCharString, fontDictIndex, stack, ref stemCount, path);
			}
			finally
			{
				nestingDepth--;
			}
		}

		private void ReadAccentedChar(IconProvider stack, out byte[] accentCharString, out byte[] baseCharString, out double adx, out double ady)
		{
			int accentChar = 0;
			int baseChar = 0;
			accentCharString = (baseCharString = null);
			adx = (ady = 0.0);
			// Needs the four accent arguments; with fewer, both outputs stay null and EndChar does
			// nothing.
			if (stack.PrintDockingPane >= 4)
			{
				// Anything before the last four values, such as a width, is thrown away.
				while (stack.PrintDockingPane >= 5)
				{
					stack.ProcessLine();
				}
				adx = stack.ProcessLine();
				ady = stack.ProcessLine();
				baseChar = (int)stack.ProcessLine();
				accentChar = (int)stack.ProcessLine();
				// Both codes pass through font.DeleteToolbar before font.Show looks up the
				// charstring.
				accentChar = font.DeleteToolbar(accentChar);
				accentCharString = font.Show(accentChar);
				baseChar = font.DeleteToolbar(baseChar);
				baseCharString = font.Show(baseChar);
			}
		}

		private void CallSubr(int fontDictIndex, IconProvider stack, ref int stemCount, ExtensibleGraphicPath path)
		{
			// The subroutine number is taken from the top of the stack; the call then shares the
			// stack, stem count and path with the caller.
			int subrIndex = (int)stack.ConnectActivity();
			byte[] subr = font.PublishStore(fontDictIndex, subrIndex, true);
			// A missing subroutine or reaching MaxNestingDepth skips the call; the index has
			// already been removed from the stack.
			if (subr != null && nestingDepth < MaxNestingDepth)
			{
				nestingDepth++;
				try
				{
					ExecuteCharString(subr, fontDictIndex, stack, ref stemCount, path);
				}
				finally
				{
					nestingDepth--;
				}
			}
		}

		private void CallGlobalSubr(int fontDictIndex, IconProvider stack, ref int stemCount, ExtensibleGraphicPath path)
		{
			int subrIndex = (int)stack.ConnectActivity();
			// Global subroutines are looked up without fontDictIndex, but the nested run still
			// receives it for any local calls it makes.
			byte[] subr = font.ResolvePackage(subrIndex, true);
			if (subr != null && nestingDepth < MaxNestingDepth)
			{
				nestingDepth++;
				try
				{
					ExecuteCharString(subr, fontDictIndex, stack, ref stemCount, path);
				}
				finally
				{
					nestingDepth--;
				}
			}
		}

		private void And(IconProvider stack)
		{
			double right = stack.ConnectActivity();
			double left = stack.ConnectActivity();
			// Logical operators treat any nonzero value as true and push 1.0 or 0.0.
			if (left != 0.0 && right != 0.0)
			{
				stack.ChangeNode(1.0);
			}
			else
			{
				stack.ChangeNode(0.0);
			}
		}

		private void Or(IconProvider stack)
		{
			double right = stack.ConnectActivity();
			double left = stack.ConnectActivity();
			if (left != 0.0 || right != 0.0)
			{
				stack.ChangeNode(1.0);
			}
			else
			{
				stack.ChangeNode(0.0);
			}
		}

		private void Not(IconProvider stack)
		{
			double operand = stack.ConnectActivity();
			if (operand != 0.0)
			{
				stack.ChangeNode(0.0);
			}
			else
			{
				stack.ChangeNode(1.0);
			}
		}

		private void Equal(IconProvider stack)
		{
			double right = stack.ConnectActivity();
			double left = stack.ConnectActivity();
			if (left == right)
			{
				stack.ChangeNode(1.0);
			}
			else
			{
				stack.ChangeNode(0.0);
			}
		}

		/// <summary>
		/// Picks s1 when v1 &lt;= v2, otherwise s2; all four operands are removed first.
		/// </summary>
		private void IfElse(IconProvider stack)
		{
			double v2 = stack.ConnectActivity();
			double v1 = stack.ConnectActivity();
			double s2 = stack.ConnectActivity();
			double s1 = stack.ConnectActivity();
			if (v1 <= v2)
			{
				stack.ChangeNode(s1);
			}
			else
			{
				stack.ChangeNode(s2);
			}
		}

		private void Put(IconProvider stack)
		{
			int index = (int)stack.ConnectActivity();
			double value = stack.ConnectActivity();
			// An index outside 0..63 removes both operands and stores nothing.
			if (index >= 0 && index < transientArray.Length)
			{
				transientArray[index] = value;
			}
		}

		private void Get(IconProvider stack)
		{
			int index = (int)stack.ConnectActivity();
			// An out-of-range index removes it and pushes nothing, leaving the stack one shorter.
			if (index >= 0 && index < transientArray.Length)
			{
				double value = transientArray[index];
				stack.ChangeNode(value);
			}
		}

		private void Abs(IconProvider stack)
		{
			double operand = stack.ConnectActivity();
			stack.ChangeNode(Math.Abs(operand));
		}

		private void Add(IconProvider stack)
		{
			double right = stack.ConnectActivity();
			double left = stack.ConnectActivity();
			stack.ChangeNode(left + right);
		}

		private void Subtract(IconProvider stack)
		{
			double right = stack.ConnectActivity();
			double left = stack.ConnectActivity();
			stack.ChangeNode(left - right);
		}

		private void Divide(IconProvider stack)
		{
			double right = stack.ConnectActivity();
			double left = stack.ConnectActivity();
			// Division by zero pushes 0 instead of infinity or NaN.
			if (right == 0.0)
			{
				stack.ChangeNode(0.0);
				return;
			}
			double quotient = left / right;
			stack.ChangeNode(quotient);
		}

		private void Negate(IconProvider stack)
		{
			double operand = stack.ConnectActivity();
			stack.ChangeNode(0.0 - operand);
		}

		private void Random(IconProvider stack)
		{
			// A new Random is created per call; the result lies in (0, 1] because an exact 0
			// becomes 1.
			double value = (float)new Random().NextDouble();
			if (value == 0.0)
			{
				value = 1.0;
			}
			stack.ChangeNode(value);
		}

		private void Multiply(IconProvider stack)
		{
			double right = stack.ConnectActivity();
			double left = stack.ConnectActivity();
			stack.ChangeNode(left * right);
		}

		private void Sqrt(IconProvider stack)
		{
			double operand = stack.ConnectActivity();
			// Negative operands are clamped to 0, so the result is never NaN.
			if (operand < 0.0)
			{
				operand = 0.0;
			}
			double v = Math.Sqrt(operand);
			stack.ChangeNode((float)v);
		}

		private void Drop(IconProvider stack)
		{
			stack.ConnectActivity();
		}

		private void Exchange(IconProvider stack)
		{
			double top = stack.ConnectActivity();
			double below = stack.ConnectActivity();
			// Pushing the former top first and the value below it second leaves the two in swapped
			// order.
			stack.ChangeNode(top);
			stack.ChangeNode(below);
		}

		private void Index(IconProvider stack)
		{
			int index = (int)stack.ConnectActivity();
			// Out-of-range indices fall back to 0, which copies the element at position count-1.
			if (index < 0 || index >= stack.PrintDockingPane)
			{
				index = 0;
			}
			stack.ChangeNode(stack[stack.PrintDockingPane - index - 1]);
		}

		private void Roll(IconProvider stack)
		{
			int shift = (int)stack.ConnectActivity();
			int count = (int)stack.ConnectActivity();
			// A count of zero or less removes both operands and leaves the stack otherwise
			// unchanged.
			if (count > 0)
			{
				stack.DisconnectPlugin(count, shift);
			}
		}

		private void Duplicate(IconProvider stack)
		{
			stack.ChangeNode(stack.PrintServer());
		}
	}
}
