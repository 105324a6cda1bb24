/*
 * Turns one glyph's Type 2 charstring into an outline path. DisconnectProject maps the glyph index
 * and fetches the charstring from the RegistryDesigner. It runs ExecuteCharString on a fresh
 * ProcessProvider operand stack, then applies the font matrix and stores the finished path in a
 * GlyphDefinition. ExecuteCharString decodes numbers onto the stack and hands each operator to a
 * helper that pops its operands and drives the ExtensibleGraphicPath. Subroutine calls and
 * accented characters re-enter ExecuteCharString with the same stack, stem count and path, bounded
 * by subrDepth and inAccentedCharacter.
 */
using System;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Graphics;

namespace MivaFen.Render.Uwp
{
	internal class DialogDesigner
	{
		private byte[] workBuffer;
		private RegistryDesigner font;
		/// <summary>
		/// Scratch storage for the Put and Get operators; its 64 slots persist across glyphs
		/// decoded by the same instance.
		/// </summary>
		private double[] transientArray;
		private const int MaxSubrDepth = 10;
		/// <summary>
		/// Nesting level shared by CallSubr and CallGSubr; calls past MaxSubrDepth are skipped
		/// rather than run.
		/// </summary>
		private int subrDepth;
		/// <summary>
		/// Set while EndChar is drawing a base-plus-accent pair, so an endchar inside those
		/// charstrings cannot start another composition.
		/// </summary>
		private bool inAccentedCharacter;
		internal DialogDesigner(RegistryDesigner font)
		{
			this.font = font;
			workBuffer = new byte[32];
			transientArray = new double[64];
		}
		/// <summary>
		/// Returns an empty GlyphDefinition whenever the index cannot be mapped, no charstring
		/// exists or decoding throws; otherwise the glyph holds one transformed path.
		/// </summary>
		internal GlyphDefinition DisconnectProject(int glyphIndex, ExtensibleGraphicPath path)
		{
			GlyphDefinition glyph = new GlyphDefinition();
			// When both conditions hold, a non-zero index is remapped through
			// OrderMenuItem.SaveIcon, and a result of 0 ends with an empty glyph; index 0 passes
			// through unmapped. Otherwise the index is only range-checked against TestWindow.
			if (font.TestConnection.nodeList != 65535u && font.OrderMenuItem.manager != null)
			{
				if (glyphIndex != 0)
				{
					glyphIndex = font.OrderMenuItem.SaveIcon((ushort)glyphIndex);
					if (glyphIndex == 0)
					{
						return glyph;
					}
				}
			}
			else if (glyphIndex >= font.TestWindow)
			{
				return glyph;
			}
			byte[] charString = font.UnregisterSolution(glyphIndex);
			if (charString != null)
			{
				int fontDictIndex = font.OrderServer(glyphIndex);
				int stemCount = 0;
				ProcessProvider stack = new ProcessProvider();
				// Prepares the caller's path before decoding, since every helper appends to it.
				path.SplitTemplate();
				// Any exception during decoding or transforming is swallowed, so a bad charstring
				// yields a glyph without its path rather than failing the caller.
				try
				{
					ExecuteCharString(charString, fontDictIndex, stack, ref stemCount, path);
					// The base matrix comes from TestConnection; the first SortPlugin entry, when
					// it has its own matrix, is either combined with it (messageCount true) or
					// replaces it outright.
					PdfMatrix matrix = font.TestConnection.captionLength;
					if (font.SortPlugin != null)
					{
						if (font.SortPlugin.Count > 0)
						{
							BitmapSettings settings = font.SortPlugin[0];
							if (settings != null)
							{
								if (settings.captionLength != null)
								{
									if (font.TestConnection.messageCount)
									{
										// Multiply is applied to a new PdfMatrix built from
										// matrix, not to the one read from TestConnection.
										matrix = new PdfMatrix(matrix);
										matrix.Multiply(settings.captionLength);
									}
									else
									{
										matrix = settings.captionLength;
									}
								}
							}
						}
					}
					// The chosen matrix goes to the path via JoinToolbox, and the result of
					// ConnectAspect is what the glyph keeps.
					PdfMatrix fillTransform = new PdfMatrix(matrix);
					path.JoinToolbox(fillTransform);
					glyph.LoadDrive.Add(path.ConnectAspect());
				}
				catch
				{
				}
			}
			return glyph;
		}
		/// <summary>
		/// Walks the bytes once; each operand is pushed with DeleteNetwork and each operator
		/// consumes what is on the stack. Multi-byte encodings advance i past their extra bytes so
		/// the loop's i++ lands on the next token.
		/// </summary>
		private void ExecuteCharString(byte[] charString, int fontDictIndex, ProcessProvider stack, ref int stemCount, ExtensibleGraphicPath path)
		{
			// Stays true until the first stem, mask or move operator decides whether a leading
			// width value is present and discards it.
			bool expectWidth = true;
			int op = 0;
			double value = 0.0;
			for (int i = 0; i < charString.Length; i++)
			{
				op = charString[i];
				if (op >= 32 && op <= 246)
				{
					// One-byte integers: byte 139 gives 0, 32 gives -107 and 246 gives 107.
					value = op - 139;
					stack.DeleteNetwork(value);
					continue;
				}
				if (op >= 247 && op <= 250)
				{
					int nextByte = charString[i + 1];
					// Two-byte positive integers: op 247 with next byte 0 gives 108; op 250 with
					// next byte 255 gives 3*256+255+108 = 1131.
					value = (op - 247) * 256 + nextByte + 108;
					stack.DeleteNetwork(value);
					i++;
					continue;
				}
				if (op >= 251 && op <= 254)
				{
					int nextByte = charString[i + 1];
					// Mirror of the positive form: op 251 with 0 gives -108; op 254 with 255 gives
					// -1131.
					value = -(op - 251) * 256 - nextByte - 108;
					stack.DeleteNetwork(value);
					i++;
					continue;
				}
				switch (op)
				{
				// These operators are ignored without touching the stack.
				case 2:
				case 9:
				case 11:
				case 13:
				case 15:
				case 16:
				case 17:
					continue;
				case 255:
				{
					// 16.16 fixed point: bytes 00 01 80 00 give 1 + 32768/65536 = 1.5. The short
					// cast makes FF FE read as -2. The fraction is divided in float precision.
					short integerPart = (short)((charString[i + 1] << 8) + charString[i + 2]);
					int fractionPart = (charString[i + 3] << 8) + charString[i + 4];
					value = integerPart + fractionPart / 65536f;
					stack.DeleteNetwork(value);
					i += 4;
					continue;
				}
				case 28:
					// Signed 16-bit integer: bytes 01 00 give 256, FF FF give -1.
					value = (short)((charString[i + 1] << 8) + charString[i + 2]);
					stack.DeleteNetwork(value);
					i += 2;
					continue;
				case 1:
					HStem(stack, ref stemCount, ref expectWidth);
					continue;
				case 3:
					VStem(stack, ref stemCount, ref expectWidth);
					continue;
				case 4:
					VMoveTo(stack, path, ref expectWidth);
					continue;
				case 5:
					RLineTo(stack, path);
					continue;
				case 6:
					HLineTo(stack, path);
					continue;
				case 7:
					VLineTo(stack, path);
					continue;
				case 8:
					RRCurveTo(stack, path);
					continue;
				case 10:
					CallSubr(fontDictIndex, stack, ref stemCount, path);
					continue;
				case 12:
					// Two-byte escape operator: the following byte picks the operation, unknown
					// values do nothing, and the i++ below skips that byte.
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
						PushRandom(stack);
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
					continue;
				case 14:
					EndChar(fontDictIndex, stack, ref stemCount, path);
					continue;
				case 18:
					HStem(stack, ref stemCount, ref expectWidth);
					continue;
				case 19:
					// The returned mask length is added to i so the mask bytes are not read as
					// tokens.
					i += HintMask(stack, ref stemCount, ref expectWidth);
					continue;
				case 20:
					i += CounterMask(stack, ref stemCount, ref expectWidth);
					continue;
				case 21:
					RMoveTo(stack, path, ref expectWidth);
					continue;
				case 22:
					HMoveTo(stack, path, ref expectWidth);
					continue;
				case 23:
					VStem(stack, ref stemCount, ref expectWidth);
					continue;
				case 24:
					RCurveLine(stack, path);
					continue;
				case 25:
					RLineCurve(stack, path);
					continue;
				case 26:
					VVCurveTo(stack, path);
					continue;
				case 27:
					HHCurveTo(stack, path);
					continue;
				case 29:
					CallGSubr(fontDictIndex, stack, ref stemCount, path);
					continue;
				case 30:
					VHCurveTo(stack, path);
					continue;
				case 31:
					// Leaves the switch instead of continuing, which is the only path to the
					// HVCurveTo call after it.
					break;
				default:
					continue;
				}
				HVCurveTo(stack, path);
			}
		}
		private void HStem(ProcessProvider stack, ref int stemCount, ref bool expectWidth)
		{
			// An odd operand count here means a width precedes the stem pairs; it is dropped with
			// JoinToolbox. Each remaining pair is removed with two FreeQueue calls and counts as
			// one stem.
			if (expectWidth && stack.SaveIcon % 2 == 1)
			{
				stack.JoinToolbox();
				expectWidth = false;
			}
			while (stack.SaveIcon > 0)
			{
				stemCount++;
				stack.FreeQueue();
				stack.FreeQueue();
			}
		}
		private void VStem(ProcessProvider stack, ref int stemCount, ref bool expectWidth)
		{
			if (expectWidth && stack.SaveIcon % 2 == 1)
			{
				stack.JoinToolbox();
				expectWidth = false;
			}
			while (stack.SaveIcon > 0)
			{
				stemCount++;
				stack.FreeQueue();
				stack.FreeQueue();
			}
		}
		/// <summary>
		/// Leftover operands are counted as vertical stems first. The mask length is one byte per 8
		/// stems rounded up: 8 stems give (7/8)+1 = 1 byte, 9 stems give 2, and 0 stems give 0.
		/// </summary>
		private int HintMask(ProcessProvider stack, ref int stemCount, ref bool expectWidth)
		{
			int maskLength = 0;
			if (stack.SaveIcon > 0)
			{
				VStem(stack, ref stemCount, ref expectWidth);
			}
			if (stemCount > 0)
			{
				maskLength = (stemCount - 1) / 8 + 1;
			}
			stack.CopyImage();
			return maskLength;
		}
		private int CounterMask(ProcessProvider stack, ref int stemCount, ref bool expectWidth)
		{
			int maskLength = 0;
			if (stack.SaveIcon > 0)
			{
				VStem(stack, ref stemCount, ref expectWidth);
			}
			if (stemCount > 0)
			{
				maskLength = (stemCount - 1) / 8 + 1;
			}
			stack.CopyImage();
			return maskLength;
		}
		private void RMoveTo(ProcessProvider stack, ExtensibleGraphicPath path, ref bool expectWidth)
		{
			// Two operands are expected, so an odd count means a width leads and is dropped. dx
			// and dy then go to UpdateFile and the stack is emptied with CopyImage.
			if (expectWidth)
			{
				if (stack.SaveIcon % 2 == 1)
				{
					stack.JoinToolbox();
					expectWidth = false;
				}
			}
			double dx = stack.JoinToolbox();
			double dy = stack.JoinToolbox();
			path.UpdateFile(dx, dy);
			stack.CopyImage();
		}
		private void HMoveTo(ProcessProvider stack, ExtensibleGraphicPath path, ref bool expectWidth)
		{
			// HMoveTo and VMoveTo take one operand, so the width test is for an even count, the
			// reverse of RMoveTo.
			if (expectWidth && stack.SaveIcon % 2 == 0)
			{
				stack.JoinToolbox();
				expectWidth = false;
			}
			double dx = stack.JoinToolbox();
			path.UpdateFile(dx, 0.0);
			stack.CopyImage();
		}
		private void VMoveTo(ProcessProvider stack, ExtensibleGraphicPath path, ref bool expectWidth)
		{
			if (expectWidth && stack.SaveIcon % 2 == 0)
			{
				stack.JoinToolbox();
				expectWidth = false;
			}
			double dy = stack.JoinToolbox();
			path.UpdateFile(0.0, dy);
			stack.CopyImage();
		}
		private void RLineTo(ProcessProvider stack, ExtensibleGraphicPath path)
		{
			// Each pair becomes one line delta in pop order. With an odd count, the last value is
			// left for CopyImage to drop.
			while (stack.SaveIcon >= 2)
			{
				double dx = stack.JoinToolbox();
				double dy = stack.JoinToolbox();
				path.DisposeClient(dx, dy);
			}
			stack.CopyImage();
		}
		private void HLineTo(ProcessProvider stack, ExtensibleGraphicPath path)
		{
			// Odd count: a horizontal segment first, then vertical/horizontal pairs. For 10 20 30
			// the deltas are (10,0), (0,20), (30,0). An even count alternates horizontal then
			// vertical from the start.
			if (stack.SaveIcon % 2 == 1)
			{
				double dx = stack.JoinToolbox();
				path.DisposeClient(dx, 0.0);
				while (stack.SaveIcon > 0)
				{
					double dy = stack.JoinToolbox();
					path.DisposeClient(0.0, dy);
					dx = stack.JoinToolbox();
					path.DisposeClient(dx, 0.0);
				}
			}
			while (stack.SaveIcon > 0)
			{
				double dx = stack.JoinToolbox();
				path.DisposeClient(dx, 0.0);
				double dy = stack.JoinToolbox();
				path.DisposeClient(0.0, dy);
			}
		}
		private void VLineTo(ProcessProvider stack, ExtensibleGraphicPath path)
		{
			// Same alternation as HLineTo with the axes swapped, starting vertical.
			if (stack.SaveIcon % 2 == 1)
			{
				double dy = stack.JoinToolbox();
				path.DisposeClient(0.0, dy);
				while (stack.SaveIcon > 0)
				{
					double dx = stack.JoinToolbox();
					path.DisposeClient(dx, 0.0);
					dy = stack.JoinToolbox();
					path.DisposeClient(0.0, dy);
				}
			}
			while (stack.SaveIcon > 0)
			{
				double dy = stack.JoinToolbox();
				path.DisposeClient(0.0, dy);
				double dx = stack.JoinToolbox();
				path.DisposeClient(dx, 0.0);
			}
		}
		private void RRCurveTo(ProcessProvider stack, ExtensibleGraphicPath path)
		{
			// Six operands per curve: two control-point deltas and the end delta, passed to
			// ChangeView in pop order.
			while (stack.SaveIcon >= 6)
			{
				double dxa = stack.JoinToolbox();
				double dya = stack.JoinToolbox();
				double dxb = stack.JoinToolbox();
				double dyb = stack.JoinToolbox();
				double dxc = stack.JoinToolbox();
				double dyc = stack.JoinToolbox();
				path.ChangeView(dxa, dya, dxb, dyb, dxc, dyc);
			}
			stack.CopyImage();
		}
		private void RCurveLine(ProcessProvider stack, ExtensibleGraphicPath path)
		{
			// Curves are taken while at least 8 operands remain, so the final 2 form one closing
			// line. For 8 operands that is one curve and then one line.
			while (stack.SaveIcon >= 8)
			{
				double dxa = stack.JoinToolbox();
				double dya = stack.JoinToolbox();
				double dxb = stack.JoinToolbox();
				double dyb = stack.JoinToolbox();
				double dxc = stack.JoinToolbox();
				double dyc = stack.JoinToolbox();
				path.ChangeView(dxa, dya, dxb, dyb, dxc, dyc);
			}
			double dx = stack.JoinToolbox();
			double dy = stack.JoinToolbox();
			path.DisposeClient(dx, dy);
			stack.CopyImage();
		}
		private void RLineCurve(ProcessProvider stack, ExtensibleGraphicPath path)
		{
			// Lines are taken while at least 8 remain, leaving exactly 6 for the closing curve.
			// For 10 operands that is two lines and then the curve.
			while (stack.SaveIcon >= 8)
			{
				double dx = stack.JoinToolbox();
				double dy = stack.JoinToolbox();
				path.DisposeClient(dx, dy);
			}
			double dxa = stack.JoinToolbox();
			double dya = stack.JoinToolbox();
			double dxb = stack.JoinToolbox();
			double dyb = stack.JoinToolbox();
			double dxc = stack.JoinToolbox();
			double dyc = stack.JoinToolbox();
			path.ChangeView(dxa, dya, dxb, dyb, dxc, dyc);
			stack.CopyImage();
		}
		private void VVCurveTo(ProcessProvider stack, ExtensibleGraphicPath path)
		{
			double firstDx = 0.0;
			// An odd count carries an extra dx for the first curve only. Each curve then takes 4
			// values with zero x movement at its start and end, so 5 operands give one curve
			// starting with that dx.
			if (stack.SaveIcon % 2 == 1)
			{
				firstDx = stack.JoinToolbox();
			}
			while (stack.SaveIcon >= 4)
			{
				double dya = stack.JoinToolbox();
				double dxb = stack.JoinToolbox();
				double dyb = stack.JoinToolbox();
				double dyc = stack.JoinToolbox();
				path.ChangeView(firstDx, dya, dxb, dyb, 0.0, dyc);
				firstDx = 0.0;
			}
			stack.CopyImage();
		}
		private void HHCurveTo(ProcessProvider stack, ExtensibleGraphicPath path)
		{
			double firstDy = 0.0;
			if (stack.SaveIcon % 2 == 1)
			{
				firstDy = stack.JoinToolbox();
			}
			while (stack.SaveIcon >= 4)
			{
				double dxa = stack.JoinToolbox();
				double dxb = stack.JoinToolbox();
				double dyb = stack.JoinToolbox();
				double dxc = stack.JoinToolbox();
				path.ChangeView(dxa, firstDy, dxb, dyb, dxc, 0.0);
				firstDy = 0.0;
			}
			stack.CopyImage();
		}
		private void VHCurveTo(ProcessProvider stack, ExtensibleGraphicPath path)
		{
			// Handles both alternations. Counts of 4 or 5 modulo 8 begin with a vertical-start
			// curve; counts of 0 or 1 modulo 8 begin with pairs of vertical-start and
			// horizontal-start curves. A single trailing value is removed with FreeQueue before
			// the curve it ends is read and becomes that curve's final delta. C# evaluates
			// arguments left to right, so JoinToolbox values arrive in parameter order.
			int count = stack.SaveIcon;
			if ((count - 4) % 8 == 0 || (count - 4) % 8 == 1)
			{
				double lastDelta = 0.0;
				if (count == 5)
				{
					lastDelta = stack.FreeQueue();
				}
				path.ChangeView(0.0, stack.JoinToolbox(), stack.JoinToolbox(), stack.JoinToolbox(), stack.JoinToolbox(), lastDelta);
				while (stack.SaveIcon >= 8)
				{
					path.ChangeView(stack.JoinToolbox(), 0.0, stack.JoinToolbox(), stack.JoinToolbox(), 0.0, stack.JoinToolbox());
					// After four values are consumed, a count of exactly 5 means one curve plus
					// the trailing delta is left.
					lastDelta = ((stack.SaveIcon == 5) ? stack.FreeQueue() : 0.0);
					path.ChangeView(0.0, stack.JoinToolbox(), stack.JoinToolbox(), stack.JoinToolbox(), stack.JoinToolbox(), lastDelta);
				}
			}
			else if (count % 8 == 0 || count % 8 == 1)
			{
				while (stack.SaveIcon >= 8)
				{
					path.ChangeView(0.0, stack.JoinToolbox(), stack.JoinToolbox(), stack.JoinToolbox(), stack.JoinToolbox(), 0.0);
					double finalDx = (stack.SaveIcon == 5) ? stack.FreeQueue() : 0.0;
					path.ChangeView(stack.JoinToolbox(), 0.0, stack.JoinToolbox(), stack.JoinToolbox(), finalDx, stack.JoinToolbox());
				}
			}
			stack.CopyImage();
		}
		private void HVCurveTo(ProcessProvider stack, ExtensibleGraphicPath path)
		{
			// Mirror of VHCurveTo: the first curve starts horizontal and ends vertical, and the
			// curves alternate from there.
			int count = stack.SaveIcon;
			if ((count - 4) % 8 == 0 || (count - 4) % 8 == 1)
			{
				double lastDelta = 0.0;
				if (count == 5)
				{
					lastDelta = stack.FreeQueue();
				}
				path.ChangeView(stack.JoinToolbox(), 0.0, stack.JoinToolbox(), stack.JoinToolbox(), lastDelta, stack.JoinToolbox());
				while (stack.SaveIcon >= 8)
				{
					path.ChangeView(0.0, stack.JoinToolbox(), stack.JoinToolbox(), stack.JoinToolbox(), stack.JoinToolbox(), 0.0);
					lastDelta = ((stack.SaveIcon == 5) ? stack.FreeQueue() : 0.0);
					path.ChangeView(stack.JoinToolbox(), 0.0, stack.JoinToolbox(), stack.JoinToolbox(), lastDelta, stack.JoinToolbox());
				}
			}
			else if (count % 8 == 0 || count % 8 == 1)
			{
				while (stack.SaveIcon >= 8)
				{
					path.ChangeView(stack.JoinToolbox(), 0.0, stack.JoinToolbox(), stack.JoinToolbox(), 0.0, stack.JoinToolbox());
					double finalDy = (stack.SaveIcon == 5) ? stack.FreeQueue() : 0.0;
					path.ChangeView(0.0, stack.JoinToolbox(), stack.JoinToolbox(), stack.JoinToolbox(), stack.JoinToolbox(), finalDy);
				}
			}
			stack.CopyImage();
		}
		private void Flex(ProcessProvider stack, ExtensibleGraphicPath path)
		{
			// Two consecutive curves from 12 operands; any depth operand left over is removed by
			// CopyImage without being read.
			double dx1 = stack.JoinToolbox();
			double dy1 = stack.JoinToolbox();
			double dx2 = stack.JoinToolbox();
			double dy2 = stack.JoinToolbox();
			double dx3 = stack.JoinToolbox();
			double dy3 = stack.JoinToolbox();
			path.ChangeView(dx1, dy1, dx2, dy2, dx3, dy3);
			double dx4 = stack.JoinToolbox();
			double dy4 = stack.JoinToolbox();
			double dx5 = stack.JoinToolbox();
			double dy5 = stack.JoinToolbox();
			double dx6 = stack.JoinToolbox();
			double dy6 = stack.JoinToolbox();
			path.ChangeView(dx4, dy4, dx5, dy5, dx6, dy6);
			stack.CopyImage();
		}
		private void HFlex(ProcessProvider stack, ExtensibleGraphicPath path)
		{
			// Seven operands; both curves stay flat at start and end, and the second uses -dy2 so
			// the path returns to its starting height.
			double dx1 = stack.JoinToolbox();
			double dx2 = stack.JoinToolbox();
			double dy2 = stack.JoinToolbox();
			double dx3 = stack.JoinToolbox();
			double dx4 = stack.JoinToolbox();
			double dx5 = stack.JoinToolbox();
			double dx6 = stack.JoinToolbox();
			path.ChangeView(dx1, 0.0, dx2, dy2, dx3, 0.0);
			path.ChangeView(dx4, 0.0, dx5, -dy2, dx6, 0.0);
			stack.CopyImage();
		}
		private void Flex1(ProcessProvider stack, ExtensibleGraphicPath path)
		{
			double dx1 = stack.JoinToolbox();
			double dy1 = stack.JoinToolbox();
			double dx2 = stack.JoinToolbox();
			double dy2 = stack.JoinToolbox();
			double dx3 = stack.JoinToolbox();
			double dy3 = stack.JoinToolbox();
			double dx4 = stack.JoinToolbox();
			double dy4 = stack.JoinToolbox();
			double dx5 = stack.JoinToolbox();
			double dy5 = stack.JoinToolbox();
			// The summed deltas of the first five points pick the axis for the last one. For sums
			// dx=100, dy=10 the last value becomes dx6 and dy6 = -10.
			double sumDx = dx1 + dx2 + dx3 + dx4 + dx5;
			double sumDy = dy1 + dy2 + dy3 + dy4 + dy5;
			double lastDelta = stack.JoinToolbox();
			double dx6 = 0.0;
			double dy6 = 0.0;
			// The final point moves along the axis with the larger total travel; the other
			// coordinate returns to the start.
			if (System.Math.Abs(sumDx) > System.Math.Abs(sumDy))
			{
				dx6 = lastDelta;
				dy6 = -sumDy;
			}
			else
			{
				dx6 = -sumDx;
				dy6 = lastDelta;
			}
			path.ChangeView(dx1, dy1, dx2, dy2, dx3, dy3);
			path.ChangeView(dx4, dy4, dx5, dy5, dx6, dy6);
			stack.CopyImage();
		}
		private void HFlex1(ProcessProvider stack, ExtensibleGraphicPath path)
		{
			// Nine operands. The second curve's closing dy is -(dy1+dy2+dy5), cancelling the
			// vertical travel of both curves.
			double dx1 = stack.JoinToolbox();
			double dy1 = stack.JoinToolbox();
			double dx2 = stack.JoinToolbox();
			double dy2 = stack.JoinToolbox();
			double dx3 = stack.JoinToolbox();
			double dx4 = stack.JoinToolbox();
			double dx5 = stack.JoinToolbox();
			double dy5 = stack.JoinToolbox();
			double dx6 = stack.JoinToolbox();
			path.ChangeView(dx1, dy1, dx2, dy2, dx3, 0.0);
			path.ChangeView(dx4, 0.0, dx5, dy5, dx6, -(dy1 + dy2 + dy5));
			stack.CopyImage();
		}
		private void EndChar(int fontDictIndex, ProcessProvider stack, ref int stemCount, ExtensibleGraphicPath path)
		{
			// Composes an accented glyph when at least four operands remain: the base charstring
			// is drawn, SearchPlugin receives the accent offset, and the accent is drawn with
			// stemCount reset. Otherwise nothing is drawn.
			byte[] accentCharString;
			byte[] baseCharString;
			double accentDx;
			double accentDy;
			ReadAccentedCharacter(stack, out accentCharString, out baseCharString, out accentDx, out accentDy);
			if (accentCharString != null && baseCharString != null && !inAccentedCharacter)
			{
				inAccentedCharacter = true;
				try
				{
					ExecuteCharString(baseCharString, fontDictIndex, stack, ref stemCount, path);
					path.SearchPlugin(accentDx, accentDy);
					stemCount = 0;
					ExecuteCharString(accentCharString, fontDictIndex, stack, ref stemCount, path);
				}
				finally
				{
					inAccentedCharacter = false;
				}
			}
		}
		private void ReadAccentedCharacter(ProcessProvider stack, out byte[] accentCharString, out byte[] baseCharString, out double accentDx, out double accentDy)
		{
			int accentCode = 0;
			int baseCode = 0;
			accentCharString = (baseCharString = null);
			accentDx = (accentDy = 0.0);
			if (stack.SaveIcon >= 4)
			{
				// Anything beyond the last four operands, such as a width, is discarded. The
				// remaining values are read in the order accent dx, accent dy, base code, accent
				// code.
				while (stack.SaveIcon >= 5)
				{
					stack.JoinToolbox();
				}
				accentDx = stack.JoinToolbox();
				accentDy = stack.JoinToolbox();
				baseCode = (int)stack.JoinToolbox();
				accentCode = (int)stack.JoinToolbox();
				// Both codes go through FindVector before lookup; a missing charstring leaves that
				// output null, and EndChar then skips composition.
				accentCode = font.FindVector(accentCode);
				accentCharString = font.UnregisterSolution(accentCode);
				baseCode = font.FindVector(baseCode);
				baseCharString = font.UnregisterSolution(baseCode);
			}
		}
		private void CallSubr(int fontDictIndex, ProcessProvider stack, ref int stemCount, ExtensibleGraphicPath path)
		{
			// The subroutine number is taken with FreeQueue and resolved through SaveComponent for
			// the current font dict. A null result or a depth of MaxSubrDepth skips the call, and
			// the finally restores the depth even when decoding throws.
			int subrIndex = (int)stack.FreeQueue();
			byte[] subr = font.SaveComponent(fontDictIndex, subrIndex, true);
			if (subr != null && subrDepth < MaxSubrDepth)
			{
				subrDepth++;
				try
				{
					ExecuteCharString(subr, fontDictIndex, stack, ref stemCount, path);
				}
				finally
				{
					subrDepth--;
				}
			}
		}
		private void CallGSubr(int fontDictIndex, ProcessProvider stack, ref int stemCount, ExtensibleGraphicPath path)
		{
			// Same as CallSubr but resolves through TestPartition without the font dict index; the
			// depth counter is shared, so mixed nesting counts toward one limit.
			int subrIndex = (int)stack.FreeQueue();
			byte[] subr = font.TestPartition(subrIndex, true);
			if (subr != null && subrDepth < MaxSubrDepth)
			{
				subrDepth++;
				try
				{
					ExecuteCharString(subr, fontDictIndex, stack, ref stemCount, path);
				}
				finally
				{
					subrDepth--;
				}
			}
		}
		private void And(ProcessProvider stack)
		{
			// Logical operators push 1.0 for true and 0.0 for false, treating any non-zero operand
			// as true.
			double second = stack.FreeQueue();
			if (stack.FreeQueue() != 0.0 && second != 0.0)
			{
				stack.DeleteNetwork(1.0);
			}
			else
			{
				stack.DeleteNetwork(0.0);
			}
		}
		private void Or(ProcessProvider stack)
		{
			double second = stack.FreeQueue();
			if (stack.FreeQueue() != 0.0 || second != 0.0)
			{
				stack.DeleteNetwork(1.0);
			}
			else
			{
				stack.DeleteNetwork(0.0);
			}
		}
		private void Not(ProcessProvider stack)
		{
			if (stack.FreeQueue() != 0.0)
			{
				stack.DeleteNetwork(0.0);
			}
			else
			{
				stack.DeleteNetwork(1.0);
			}
		}
		private void Eq(ProcessProvider stack)
		{
			double second = stack.FreeQueue();
			if (stack.FreeQueue() == second)
			{
				stack.DeleteNetwork(1.0);
			}
			else
			{
				stack.DeleteNetwork(0.0);
			}
		}
		private void IfElse(ProcessProvider stack)
		{
			// Pops four values and keeps s1 when v1 <= v2, otherwise s2; for operands 5 7 1 2 it
			// pushes 5.
			double v2 = stack.FreeQueue();
			double v1 = stack.FreeQueue();
			double s2 = stack.FreeQueue();
			double s1 = stack.FreeQueue();
			if (v1 <= v2)
			{
				stack.DeleteNetwork(s1);
			}
			else
			{
				stack.DeleteNetwork(s2);
			}
		}
		private void Put(ProcessProvider stack)
		{
			int index = (int)stack.FreeQueue();
			double value = stack.FreeQueue();
			// The value is popped even when the index is outside 0..63; it is then discarded.
			if (index >= 0 && index < transientArray.Length)
			{
				transientArray[index] = value;
			}
		}
		private void Get(ProcessProvider stack)
		{
			int index = (int)stack.FreeQueue();
			// An out-of-range index pushes nothing, so the stack ends one value shorter.
			if (index >= 0 && index < transientArray.Length)
			{
				stack.DeleteNetwork(transientArray[index]);
			}
		}
		private void Abs(ProcessProvider stack)
		{
			double value = stack.FreeQueue();
			stack.DeleteNetwork(System.Math.Abs(value));
		}
		private void Add(ProcessProvider stack)
		{
			double second = stack.FreeQueue();
			double first = stack.FreeQueue();
			stack.DeleteNetwork(first + second);
		}
		private void Sub(ProcessProvider stack)
		{
			double second = stack.FreeQueue();
			double first = stack.FreeQueue();
			stack.DeleteNetwork(first - second);
		}
		private void Div(ProcessProvider stack)
		{
			double second = stack.FreeQueue();
			double first = stack.FreeQueue();
			// A zero divisor yields 0 instead of infinity or NaN.
			if (second == 0.0)
			{
				stack.DeleteNetwork(0.0);
			}
			else
			{
				stack.DeleteNetwork(first / second);
			}
		}
		private void Neg(ProcessProvider stack)
		{
			double value = stack.FreeQueue();
			stack.DeleteNetwork(-value);
		}
		private void PushRandom(ProcessProvider stack)
		{
			// Passes through float, and a zero draw becomes 1.0, so the pushed value is above 0
			// and at most 1.
			double value = (float)new Random().NextDouble();
			if (value == 0.0)
			{
				value = 1.0;
			}
			stack.DeleteNetwork(value);
		}
		private void Mul(ProcessProvider stack)
		{
			double second = stack.FreeQueue();
			double first = stack.FreeQueue();
			stack.DeleteNetwork(first * second);
		}
		private void Sqrt(ProcessProvider stack)
		{
			double value = stack.FreeQueue();
			// Negative inputs are clamped to 0 before the root, and the result is narrowed to
			// float.
			if (value < 0.0)
			{
				value = 0.0;
			}
			stack.DeleteNetwork((float)System.Math.Sqrt(value));
		}
		private void Drop(ProcessProvider stack)
		{
			stack.FreeQueue();
		}
		private void Exch(ProcessProvider stack)
		{
			double top = stack.FreeQueue();
			double below = stack.FreeQueue();
			stack.DeleteNetwork(top);
			stack.DeleteNetwork(below);
		}
		private void Index(ProcessProvider stack)
		{
			int index = (int)stack.FreeQueue();
			// An index outside the stack falls back to 0, which duplicates the top. Index 0 reads
			// position SaveIcon-1, index 1 the one below it.
			if (index < 0 || index >= stack.SaveIcon)
			{
				index = 0;
			}
			stack.DeleteNetwork(stack[stack.SaveIcon - index - 1]);
		}
		private void Roll(ProcessProvider stack)
		{
			int shift = (int)stack.FreeQueue();
			int count = (int)stack.FreeQueue();
			// Both operands are consumed even when count is 0 or negative, in which case no
			// elements move.
			if (count > 0)
			{
				stack.ExtractSelection(count, shift);
			}
		}
		private void Dup(ProcessProvider stack)
		{
			stack.DeleteNetwork(stack.NavigateEditor());
		}
	}
}
