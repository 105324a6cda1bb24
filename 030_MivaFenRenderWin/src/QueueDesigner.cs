/*
 * Interprets Type 1 font charstrings into outlines on an ExtensibleGraphicPath. ConnectToolbox
 * fetches a glyph's charstring from the DiskQueue by code, resets the per-glyph state and runs
 * Interpret. It then scales the path by 1 / font.EnableFunction and adds the built result to a
 * GlyphDefinition. Interpret decodes operand bytes into a ViewSet and sends operator bytes to
 * small handlers, which take their operands from it and feed moves, lines and curves to the path.
 * Subroutine calls and seac composites re-enter Interpret with the same stacks, path and call set,
 * so operands and drawing state carry across them. Flex mode, its seven recorded points, the seac
 * depth and the active-subroutine set are fields shared by all of these calls.
 */
using System;
using System.Collections.Generic;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Win
{
	/// <summary>
	/// One instance serves one font, and every glyph reuses its fields, so calls on the same
	/// instance must not overlap.
	/// </summary>
	internal class QueueDesigner
	{
		private DiskQueue font;
		private byte[] byteBuffer;
		/// <summary>
		/// Storage for Put and Get. Both ignore indices outside 0..63, and nothing clears the array
		/// between glyphs.
		/// </summary>
		private double[] transientArray;
		private bool inFlex;
		/// <summary>
		/// Moves made while inFlex is set are stored here, one slot per othersubr 2 step. Othersubr
		/// 0 turns them into two curves only when the index has reached exactly 7.
		/// </summary>
		private PdfPoint[] flexPoints;
		private int flexPointIndex;
		/// <summary>
		/// Subroutine numbers currently running, each keyed and valued by its own number. CallSubr
		/// will not re-enter a number that is present, so a subroutine cannot call itself directly
		/// or through others.
		/// </summary>
		private Dictionary<int, int> activeSubroutines;
		/// <summary>
		/// Nesting count of seac composites; Seac stops descending once this reaches 8.
		/// </summary>
		private int seacDepth;
		internal QueueDesigner(DiskQueue font)
		{
			this.font = font;
			byteBuffer = new byte[32];
			transientArray = new double[64];
			flexPoints = new PdfPoint[7];
			activeSubroutines = new Dictionary<int, int>();
		}
		/// <summary>
		/// Builds the outline for one glyph code. Codes of 256 and above, and codes for which
		/// HideXmlFile returns null, give back a GlyphDefinition with nothing added. The caller's
		/// path object is filled in place.
		/// </summary>
		internal GlyphDefinition ConnectToolbox(int glyphCode, ExtensibleGraphicPath path)
		{
			GlyphDefinition glyph = new GlyphDefinition();
			if (glyphCode >= 256)
			{
				return glyph;
			}
			byte[] charString = font.HideXmlFile(glyphCode);
			if (charString != null)
			{
				// Per-glyph state is cleared before each run, so a subroutine set, seac depth or
				// flex mode left over from an earlier glyph cannot leak into this one.
				activeSubroutines.Clear();
				seacDepth = 0;
				inFlex = false;
				flexPointIndex = 0;
				path.ProcessTeltanex();

				// Both stacks are new for each glyph, and the same two are passed to every nested
				// Interpret call for subrs and seac parts.
				ViewSet operandStack = new ViewSet();
				ViewSet otherSubrStack = new ViewSet();
				Interpret(charString, 0, operandStack, otherSubrStack, path, activeSubroutines);
				// The matrix scales both axes by 1 / font.EnableFunction with no translation; with
				// a value of 1000 the factor is 0.001.
				PdfMatrix scale = new PdfMatrix(1d / font.EnableFunction, 0, 0, 1d / font.EnableFunction, 0, 0);
				path.ConnectToolbox(scale);
				glyph.HideConnection.Add(path.BatchBuildAction());
			}
			return glyph;
		}
		/// <summary>
		/// Walks the bytes once, left to right. Operand bytes are decoded and handed to
		/// stack.RemoveFunction, and operator bytes call a handler. Operands left behind by one
		/// body are visible to the next, because subrs and seac parts share these arguments.
		/// </summary>
		private void Interpret(byte[] code, int depth, ViewSet stack, ViewSet otherSubrStack, ExtensibleGraphicPath path, Dictionary<int, int> callStack)
		{
			bool firstMove = true;
			int op = 0;
			double value = 0;
			for (int i = 0; i < code.Length; i++)
			{
				op = code[i];
				// Single-byte operand: byte v gives v - 139, so 32 gives -107, 139 gives 0 and 246
				// gives 107.
				if (op >= 32 && op <= 246)
				{
					value = op - 139;
					stack.RemoveFunction(value);
					continue;
				}
				// Two-byte positive operand: (v - 247) * 256 + w + 108, so the pair 247,0 gives
				// 108 and 250,255 gives 1131.
				if (op >= 247 && op <= 250)
				{
					if (i + 1 < code.Length)
					{
						int next = code[i + 1];
						value = ((op - 247) * 256) + next + 108;
						stack.RemoveFunction(value);
						i++;
						continue;
					}
					// If the second byte is missing, the stack goes to DisconnectControl and the
					// rest of this charstring is abandoned.
					stack.DisconnectControl();
					return;
				}
				// Two-byte negative operand: -(v - 251) * 256 - w - 108, so 251,0 gives -108 and
				// 254,255 gives -1131.
				if (op >= 251 && op <= 254)
				{
					if (i + 1 < code.Length)
					{
						int next = code[i + 1];
						value = -((op - 251) * 256) - next - 108;
						stack.RemoveFunction(value);
						i++;
						continue;
					}
					stack.DisconnectControl();
					return;
				}
				switch (op)
				{
					// These operator bytes are accepted with no effect; break leaves the switch
					// and the loop moves on to the next byte.
					case 2:
						break;
					case 15:
						break;
					case 16:
						break;
					case 17:
						break;
					case 19:
						break;
					case 20:
						break;
					case 23:
						break;
					case 24:
						break;
					case 25:
						break;
					case 26:
						break;
					case 27:
						break;
					case 29:
						break;
					case 255:
						// Four-byte operand, read big-endian as a 32-bit int. Bytes 00 00 01 F4
						// give 500, and FF FF FF FF give -1 because the top byte lands in the sign
						// bit.
						if (i + 4 < code.Length)
						{
							value = (code[i + 1] << 24) + (code[i + 2] << 16) + (code[i + 3] << 8) + code[i + 4];
						}
						else
						{
							// Unlike the two-byte forms, a truncated four-byte operand does not
							// end the charstring; the remaining bytes are then read one by one as
							// ordinary bytes.
							stack.DisconnectControl();
							continue;
						}
						stack.RemoveFunction(value);
						i += 4;
						continue;
					case 28:
						// Two bytes are read as a signed 16-bit value, so 01 00 gives 256 and 80
						// 00 gives -32768.
						if (i + 2 < code.Length)
						{
							value = (short)((code[i + 1] << 8) + code[i + 2]);
							stack.RemoveFunction(value);
							i += 2;
						}
						else
						{
							stack.DisconnectControl();
						}
						break;
					case 1:
						HStem(stack);
						continue;
					case 3:
						VStem(stack);
						continue;
					case 4:
						VMoveTo(stack, path, ref firstMove);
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
					case 9:
						ClosePath(stack, path);
						continue;
					case 10:
						CallSubr(depth, stack, otherSubrStack, path, callStack);
						continue;
					case 11:
						// Return does nothing. A subroutine body ends when Interpret runs off the
						// end of its byte array, and control then goes back to CallSubr.
						Return();
						continue;
					case 12:
						// Escape: the next byte selects a second operator. That byte is consumed
						// even when no case matches, so an unknown escape is skipped as a pair.
						if (i + 1 < code.Length)
						{
							switch (code[i + 1])
							{
								case 1:
									VStem3(stack);
									break;
								case 2:
									HStem3(stack);
									break;
								case 6:
									Seac(stack, otherSubrStack, path, callStack);
									break;
								case 7:
									Sbw(stack, path);
									break;
								case 12:
									Div(stack);
									break;
								case 16:
									CallOtherSubr(stack, otherSubrStack, path);
									break;
								case 17:
									Pop(stack, otherSubrStack);
									break;
								case 33:
									SetCurrentPoint(stack, path);
									break;
							}
							i++;
						}
						else
						{
							stack.DisconnectControl();
						}
						break;
					case 13:
						Hsbw(stack, path);
						continue;
					case 14:
						EndChar(stack, path);
						continue;
					case 18:
						HStem(stack);
						continue;
					case 21:
						RMoveTo(stack, path, ref firstMove);
						continue;
					case 22:
						HMoveTo(stack, path, ref firstMove);
						continue;
					case 30:
						VHCurveTo(stack, path);
						continue;
					case 31:
						HVCurveTo(stack, path);
						continue;
					// Any other byte is ignored.
					default:
						continue;
				}
			}
		}
		/// <summary>
		/// Stem hints are read and dropped, so they never change the outline; DisconnectControl
		/// follows as it does after most operators.
		/// </summary>
		private void HStem(ViewSet stack)
		{
			double dy = stack.ExtractOutline();
			double y = stack.ExtractOutline();
			stack.DisconnectControl();
		}
		/// <summary>
		/// Takes six operands, none of which affect the path, then calls DisconnectControl.
		/// </summary>
		private void HStem3(ViewSet stack)
		{
			stack.ExtractOutline();
			double y2 = stack.ExtractOutline();
			double dy1 = stack.ExtractOutline();
			stack.ExtractOutline();
			double dy0 = stack.ExtractOutline();
			double y0 = stack.ExtractOutline();
			stack.DisconnectControl();
		}
		private void VStem(ViewSet stack)
		{
			double dx = stack.ExtractOutline();
			double x = stack.ExtractOutline();
			stack.DisconnectControl();
		}
		private void VStem3(ViewSet stack)
		{
			double dx2 = stack.ExtractOutline();
			stack.ExtractOutline();
			stack.ExtractOutline();
			double x1 = stack.ExtractOutline();
			double dx0 = stack.ExtractOutline();
			double x0 = stack.ExtractOutline();
			stack.DisconnectControl();
		}
		/// <summary>
		/// Returns the number of mask bytes for hintCount hints, one per 8 rounded up: 8 hints give
		/// 1, 9 give 2 and 0 give 0. Any operands still on the stack are first taken as a vertical
		/// stem pair.
		/// </summary>
		private int HintMask(ViewSet stack, ref int hintCount, ref bool firstMove)
		{
			int maskBytes = 0;
			if (stack.GeneratePane > 0)
			{
				VStem(stack);
			}
			if (hintCount > 0)
			{
				maskBytes = ((hintCount - 1) / 8) + 1;
			}
			stack.DisconnectControl();
			return maskBytes;
		}
		/// <summary>
		/// Same count as HintMask; for example, 17 hints give ((17 - 1) / 8) + 1 = 3.
		/// </summary>
		private int CounterMask(ViewSet stack, ref int hintCount, ref bool firstMove)
		{
			int maskBytes = 0;
			if (stack.GeneratePane > 0)
			{
				VStem(stack);
			}
			if (hintCount > 0)
			{
				maskBytes = ((hintCount - 1) / 8) + 1;
			}
			stack.DisconnectControl();
			return maskBytes;
		}
		/// <summary>
		/// Reads x and y but leaves the path untouched.
		/// </summary>
		private void SetCurrentPoint(ViewSet stack, ExtensibleGraphicPath path)
		{
			double y = stack.ExtractOutline();
			double x = stack.ExtractOutline();
			stack.DisconnectControl();
		}
		/// <summary>
		/// Only the side bearing reaches the path, as an x offset with y 0; the width is read only
		/// to get past it.
		/// </summary>
		private void Hsbw(ViewSet stack, ExtensibleGraphicPath path)
		{
			double width = stack.ExtractOutline();
			double sideBearing = stack.ExtractOutline();
			path.PrintToolbar(sideBearing, 0);
			stack.DisconnectControl();
		}
		/// <summary>
		/// Two-axis form of Hsbw: of its four operands, only the two side bearings go to
		/// PrintToolbar.
		/// </summary>
		private void Sbw(ViewSet stack, ExtensibleGraphicPath path)
		{
			double widthY = stack.ExtractOutline();
			double widthX = stack.ExtractOutline();
			double sideBearingY = stack.ExtractOutline();
			double sideBearingX = stack.ExtractOutline();
			path.PrintToolbar(sideBearingX, sideBearingY);
			stack.DisconnectControl();
		}
		/// <summary>
		/// While inFlex is set, the relative move is stored in flexPoints at flexPointIndex instead
		/// of being drawn. Outside flex, or with the index outside 0..6, DisconnectIcon receives dx
		/// and dy.
		/// </summary>
		private void RMoveTo(ViewSet stack, ExtensibleGraphicPath path, ref bool firstMove)
		{
			double dy = stack.ExtractOutline();
			double dx = stack.ExtractOutline();
			if (inFlex && flexPointIndex >= 0 && flexPointIndex < 7)
			{
				flexPoints[flexPointIndex] = new PdfPoint
				{
					X = dx,
					Y = dy
				};
			}
			else
			{
				path.DisconnectIcon(dx, dy);
			}
			stack.DisconnectControl();
		}
		/// <summary>
		/// Horizontal form of RMoveTo: y is 0 both in the flex slot and in the DisconnectIcon call.
		/// </summary>
		private void HMoveTo(ViewSet stack, ExtensibleGraphicPath path, ref bool firstMove)
		{
			double dx = stack.ExtractOutline();
			if (inFlex && flexPointIndex >= 0 && flexPointIndex < 7)
			{
				flexPoints[flexPointIndex] = new PdfPoint
				{
					X = (float)dx,
					Y = 0
				};
			}
			else
			{
				path.DisconnectIcon(dx, 0);
			}
			stack.DisconnectControl();
		}
		/// <summary>
		/// Vertical form of RMoveTo: x is 0 in both branches.
		/// </summary>
		private void VMoveTo(ViewSet stack, ExtensibleGraphicPath path, ref bool firstMove)
		{
			double dy = stack.ExtractOutline();
			if (inFlex && flexPointIndex >= 0 && flexPointIndex < 7)
			{
				flexPoints[flexPointIndex] = new PdfPoint
				{
					X = 0,
					Y = dy
				};
			}
			else
			{
				path.DisconnectIcon(0, dy);
			}
			stack.DisconnectControl();
		}
		/// <summary>
		/// The code reads dy before dx, the reverse of the argument order, and passes them to
		/// AttachForm as (dx, dy).
		/// </summary>
		private void RLineTo(ViewSet stack, ExtensibleGraphicPath path)
		{
			double dy = stack.ExtractOutline();
			double dx = stack.ExtractOutline();
			path.AttachForm(dx, dy);
			stack.DisconnectControl();
		}
		private void HLineTo(ViewSet stack, ExtensibleGraphicPath path)
		{
			double dx = stack.ExtractOutline();
			path.AttachForm(dx, 0);
			stack.DisconnectControl();
		}
		private void VLineTo(ViewSet stack, ExtensibleGraphicPath path)
		{
			double dy = stack.ExtractOutline();
			path.AttachForm(0, dy);
		}
		/// <summary>
		/// Six operands are read with dy3 first and dx1 last, then passed to OrderConnection in
		/// dx1..dy3 order.
		/// </summary>
		private void RRCurveTo(ViewSet stack, ExtensibleGraphicPath path)
		{
			double dy3 = stack.ExtractOutline();
			double dx3 = stack.ExtractOutline();
			double dy2 = stack.ExtractOutline();
			double dx2 = stack.ExtractOutline();
			double dy1 = stack.ExtractOutline();
			double dx1 = stack.ExtractOutline();
			path.OrderConnection(dx1, dy1, dx2, dy2, dx3, dy3);
			stack.DisconnectControl();
		}
		/// <summary>
		/// Reads values in argument order with ConnectToolbox rather than ExtractOutline. Each pass
		/// makes a curve from six values while GeneratePane is at least 8, and the last two make a
		/// line. With 14 values that gives two curves and one line.
		/// </summary>
		private void RCurveLine(ViewSet stack, ExtensibleGraphicPath path)
		{
			while (stack.GeneratePane >= 8)
			{
				double dx1 = stack.ConnectToolbox();
				double dy1 = stack.ConnectToolbox();
				double dx2 = stack.ConnectToolbox();
				double dy2 = stack.ConnectToolbox();
				double dx3 = stack.ConnectToolbox();
				double dy3 = stack.ConnectToolbox();
				path.OrderConnection(dx1, dy1, dx2, dy2, dx3, dy3);
			}
			double dx = stack.ConnectToolbox();
			double dy = stack.ConnectToolbox();
			path.AttachForm(dx, dy);
			stack.DisconnectControl();
		}
		/// <summary>
		/// Lines take two values at a time while GeneratePane is at least 8, and the final six make
		/// the closing curve. With 10 values that gives two lines and one curve.
		/// </summary>
		private void RLineCurve(ViewSet stack, ExtensibleGraphicPath path)
		{
			while (stack.GeneratePane >= 8)
			{
				double dx = stack.ConnectToolbox();
				double dy = stack.ConnectToolbox();
				path.AttachForm(dx, dy);
			}
			double dx1 = stack.ConnectToolbox();
			double dy1 = stack.ConnectToolbox();
			double dx2 = stack.ConnectToolbox();
			double dy2 = stack.ConnectToolbox();
			double dx3 = stack.ConnectToolbox();
			double dy3 = stack.ConnectToolbox();
			path.OrderConnection(dx1, dy1, dx2, dy2, dx3, dy3);
			stack.DisconnectControl();
		}
		/// <summary>
		/// An odd count supplies a leading dx1, used for the first curve only; each later group of
		/// four makes a curve with dx1 reset to 0 and dx3 always 0. Five values give dx1 plus one
		/// curve.
		/// </summary>
		private void VVCurveTo(ViewSet stack, ExtensibleGraphicPath path)
		{
			double dx1 = 0;
			if (stack.GeneratePane % 2 == 1)
			{
				dx1 = stack.ConnectToolbox();
			}
			while (stack.GeneratePane >= 4)
			{
				double dy1 = stack.ConnectToolbox();
				double dx2 = stack.ConnectToolbox();
				double dy2 = stack.ConnectToolbox();
				double dy3 = stack.ConnectToolbox();
				path.OrderConnection(dx1, dy1, dx2, dy2, 0, dy3);
				dx1 = 0;
			}
			stack.DisconnectControl();
		}
		/// <summary>
		/// Mirror of VVCurveTo: an odd leading value becomes dy1 for the first curve, and every
		/// curve ends with dy3 of 0.
		/// </summary>
		private void HHCurveTo(ViewSet stack, ExtensibleGraphicPath path)
		{
			double dy1 = 0;
			if (stack.GeneratePane % 2 == 1)
			{
				dy1 = stack.ConnectToolbox();
			}
			while (stack.GeneratePane >= 4)
			{
				double dx1 = stack.ConnectToolbox();
				double dx2 = stack.ConnectToolbox();
				double dy2 = stack.ConnectToolbox();
				double dx3 = stack.ConnectToolbox();
				path.OrderConnection(dx1, dy1, dx2, dy2, dx3, 0);
				dy1 = 0;
			}
			stack.DisconnectControl();
		}
		/// <summary>
		/// The curve leaves vertically and arrives horizontally, with dx1 = 0 and dy3 = 0. Operands
		/// are read from dx3 back to dy1.
		/// </summary>
		private void VHCurveTo(ViewSet stack, ExtensibleGraphicPath path)
		{
			double dx3 = stack.ExtractOutline();
			double dy2 = stack.ExtractOutline();
			double dx2 = stack.ExtractOutline();
			double dy1 = stack.ExtractOutline();
			path.OrderConnection(0, dy1, dx2, dy2, dx3, 0);
			stack.DisconnectControl();
		}
		/// <summary>
		/// Opposite of VHCurveTo: the curve starts with dy1 = 0 and ends with dx3 = 0.
		/// </summary>
		private void HVCurveTo(ViewSet stack, ExtensibleGraphicPath path)
		{
			double dy3 = stack.ExtractOutline();
			double dy2 = stack.ExtractOutline();
			double dx2 = stack.ExtractOutline();
			double dx1 = stack.ExtractOutline();
			path.OrderConnection(dx1, 0, dx2, dy2, 0, dy3);
			stack.DisconnectControl();
		}
		/// <summary>
		/// Twelve values, taken in argument order, make two consecutive curves.
		/// </summary>
		private void Flex(ViewSet stack, ExtensibleGraphicPath path)
		{
			double dx1 = stack.ConnectToolbox();
			double dy1 = stack.ConnectToolbox();
			double dx2 = stack.ConnectToolbox();
			double dy2 = stack.ConnectToolbox();
			double dx3 = stack.ConnectToolbox();
			double dy3 = stack.ConnectToolbox();
			path.OrderConnection(dx1, dy1, dx2, dy2, dx3, dy3);
			dx1 = stack.ConnectToolbox();
			dy1 = stack.ConnectToolbox();
			dx2 = stack.ConnectToolbox();
			dy2 = stack.ConnectToolbox();
			dx3 = stack.ConnectToolbox();
			dy3 = stack.ConnectToolbox();
			path.OrderConnection(dx1, dy1, dx2, dy2, dx3, dy3);
			stack.DisconnectControl();
		}
		/// <summary>
		/// Seven values: only the first curve's middle point has a vertical component, and every
		/// other y is 0.
		/// </summary>
		private void HFlex(ViewSet stack, ExtensibleGraphicPath path)
		{
			double dx1 = stack.ConnectToolbox();
			double dx2 = stack.ConnectToolbox();
			double dy2 = stack.ConnectToolbox();
			double dx3 = stack.ConnectToolbox();
			double dx4 = stack.ConnectToolbox();
			double dx5 = stack.ConnectToolbox();
			double dx6 = stack.ConnectToolbox();
			path.OrderConnection(dx1, 0, dx2, dy2, dx3, 0);
			path.OrderConnection(dx4, 0, dx5, 0, dx6, 0);
			stack.DisconnectControl();
		}
		/// <summary>
		/// The eleventh value becomes dx6 when the five x deltas sum to more in magnitude than the
		/// five y deltas, and dy6 otherwise. With sums of 50 and 10 it is dx6; with 10 and 50, or
		/// with a tie, it is dy6.
		/// </summary>
		private void Flex1(ViewSet stack, ExtensibleGraphicPath path)
		{
			double dx1 = stack.ConnectToolbox();
			double dy1 = stack.ConnectToolbox();
			double dx2 = stack.ConnectToolbox();
			double dy2 = stack.ConnectToolbox();
			double dx3 = stack.ConnectToolbox();
			double dy3 = stack.ConnectToolbox();
			double dx4 = stack.ConnectToolbox();
			double dy4 = stack.ConnectToolbox();
			double dx5 = stack.ConnectToolbox();
			double dy5 = stack.ConnectToolbox();
			double sumX = dx1 + (double)dx2 + dx3 + dx4 + dx5;
			double sumY = dy1 + (double)dy2 + dy3 + dy4 + dy5;
			double last = stack.ConnectToolbox();
			double dx6 = 0;
			double dy6 = 0;
			if (Math.Abs(sumX) > Math.Abs(sumY))
			{
				dx6 = last;
			}
			else
			{
				dy6 = last;
			}
			path.OrderConnection(dx1, dy1, dx2, dy2, dx3, dy3);
			path.OrderConnection(dx4, dy4, dx5, dy5, dx6, dy6);
			stack.DisconnectControl();
		}
		/// <summary>
		/// Nine values: dy1, dy2 and dy5 are given, and both curves end with a y offset of 0.
		/// </summary>
		private void HFlex1(ViewSet stack, ExtensibleGraphicPath path)
		{
			double dx1 = stack.ConnectToolbox();
			double dy1 = stack.ConnectToolbox();
			double dx2 = stack.ConnectToolbox();
			double dy2 = stack.ConnectToolbox();
			double dx3 = stack.ConnectToolbox();
			double dx4 = stack.ConnectToolbox();
			double dx5 = stack.ConnectToolbox();
			double dy5 = stack.ConnectToolbox();
			double dx6 = stack.ConnectToolbox();
			path.OrderConnection(dx1, dy1, dx2, dy2, dx3, 0);
			path.OrderConnection(dx4, 0, dx5, dy5, dx6, 0);
			stack.DisconnectControl();
		}
		/// <summary>
		/// ClosePath and EndChar both come down to path.FindFunction. EndChar does not stop
		/// Interpret, which keeps reading any bytes that follow.
		/// </summary>
		private void ClosePath(ViewSet stack, ExtensibleGraphicPath path)
		{
			path.FindFunction();
		}
		private void EndChar(ViewSet stack, ExtensibleGraphicPath path)
		{
			path.FindFunction();
		}
		/// <summary>
		/// Draws a composite: the base charstring, then DisposeAddin with the offsets, then the
		/// accent charstring, all on the same stacks and path. Nothing is drawn when either part
		/// cannot be fetched, and nesting stops once seacDepth reaches 8.
		/// </summary>
		private void Seac(ViewSet stack, ViewSet otherSubrStack, ExtensibleGraphicPath path, Dictionary<int, int> callStack)
		{
			seacDepth++;
			if (seacDepth >= 8)
			{
				return;
			}
			ReadSeacArguments(stack, out byte[] accent, out byte[] baseChar, out double offsetX, out double offsetY);
			if (accent != null && baseChar != null)
			{
				Interpret(baseChar, 0, stack, otherSubrStack, path, callStack);
				path.DisposeAddin(offsetX, offsetY);
				Interpret(accent, 0, stack, otherSubrStack, path, callStack);
			}
			seacDepth--;
		}
		/// <summary>
		/// With fewer than four values, both arrays stay null and both offsets stay 0. Extra values
		/// are consumed until four remain, so with five values the first is dropped. The remaining
		/// four are read as offset x, offset y, base code and accent code.
		/// </summary>
		private void ReadSeacArguments(ViewSet stack, out byte[] accent, out byte[] baseChar, out double offsetX, out double offsetY)
		{
			int accentCode = 0;
			int baseCode = 0;
			accent = (baseChar = null);
			offsetX = (offsetY = 0);
			if (stack.GeneratePane < 4)
			{
				return;
			}
			while (stack.GeneratePane >= 5)
			{
				stack.ConnectToolbox();
			}
			offsetX = stack.ConnectToolbox();
			offsetY = stack.ConnectToolbox();
			baseCode = (int)stack.ConnectToolbox();
			accentCode = (int)stack.ConnectToolbox();
			// The int casts truncate the codes before HideSelection, so 65.9 becomes 65.
			baseChar = font.HideSelection(baseCode);
			accent = font.HideSelection(accentCode);
		}
		private void Return()
		{
		}
		/// <summary>
		/// The subroutine number is taken from the stack, and a number already in callStack is
		/// skipped. The entry is removed once the body finishes, so the same subr can be called
		/// again later in sequence.
		/// </summary>
		private void CallSubr(int depth, ViewSet stack, ViewSet otherSubrStack, ExtensibleGraphicPath path, Dictionary<int, int> callStack)
		{
			int subrIndex = (int)stack.ExtractOutline();
			if (callStack.ContainsKey(subrIndex))
			{
				return;
			}
			callStack[subrIndex] = subrIndex;
			byte[] subr = font.AttachXmlFile(subrIndex);
			if (subr != null)
			{
				Interpret(subr, depth, stack, otherSubrStack, path, callStack);
			}
			bool removed = callStack.Remove(subrIndex);
		}
		/// <summary>
		/// Reads the othersubr number, then the argument count, which is only read to get past it.
		/// Numbers other than 0 to 3 do nothing beyond these two reads.
		/// </summary>
		private void CallOtherSubr(ViewSet stack, ViewSet otherSubrStack, ExtensibleGraphicPath path)
		{
			int subrNumber = (int)stack.ExtractOutline();
			double argCount = stack.ExtractOutline();
			switch (subrNumber)
			{
                default:
					break;
				case 0:
					{
						int first = (int)stack.ExtractOutline();
						int second = (int)stack.ExtractOutline();
						double flexHeight = stack.ExtractOutline();
					// Two curves are drawn only when flexPointIndex is exactly 7. The first
					// curve's first control point is the sum of points 0 and 1; every other point
					// is used as stored.
					if (flexPointIndex == 7)
					{
							double startX = flexPoints[0].X;
							double startY = flexPoints[0].Y;
							double x1 = startX + flexPoints[1].X;
							double y1 = startY + flexPoints[1].Y;
							double x2 = flexPoints[2].X;
							double y2 = flexPoints[2].Y;
							double x3 = flexPoints[3].X;
							double y3 = flexPoints[3].Y;
							path.OrderConnection(x1, y1, x2, y2, x3, y3);
							x1 = flexPoints[4].X;
							y1 = flexPoints[4].Y;
							x2 = flexPoints[5].X;
							y2 = flexPoints[5].Y;
							x3 = flexPoints[6].X;
							y3 = flexPoints[6].Y;
							path.OrderConnection(x1, y1, x2, y2, x3, y3);
					}
							// Flex mode ends here whether or not curves were drawn.
							inFlex = (false);
							flexPointIndex = (0);
					// first and second go to otherSubrStack, where later Pop calls move them back
					// to the main stack.
					otherSubrStack.RemoveFunction(first);
					otherSubrStack.RemoveFunction(second);
					break;
					}
				// Starts flex: the move operators that follow record into flexPoints, beginning at
				// slot 0.
				case 1:
							inFlex = (true);
							flexPointIndex = (0);
					break;
				case 2:
							// Advances to the next flexPoints slot; the move handlers ignore slots
							// past 6.
							flexPointIndex++;
					break;
				case 3:
					// Hands the constant 3 to otherSubrStack for a later Pop.
					otherSubrStack.RemoveFunction(3);
					break;
			}
		}
		/// <summary>
		/// Moves one value from otherSubrStack to the main stack, or supplies 0 when otherSubrStack
		/// is empty.
		/// </summary>
		private void Pop(ViewSet stack, ViewSet otherSubrStack)
		{
			if (otherSubrStack.GeneratePane > 0)
			{
				double value = otherSubrStack.ExtractOutline();
				stack.RemoveFunction(value);
			}
			else
			{
				stack.RemoveFunction(0);
			}
		}
		/// <summary>
		/// Nonzero counts as true, and the result is 1 or 0; for example, 2 and 0 give 0.
		/// </summary>
		private void And(ViewSet stack)
		{
			double second = stack.ExtractOutline();
			if (stack.ExtractOutline() != 0 && second != 0)
			{
				stack.RemoveFunction(1);
			}
			else
			{
				stack.RemoveFunction(0);
			}
		}
		private void Or(ViewSet stack)
		{
			double second = stack.ExtractOutline();
			if (stack.ExtractOutline() != 0 || second != 0)
			{
				stack.RemoveFunction(1);
			}
			else
			{
				stack.RemoveFunction(0);
			}
		}
		/// <summary>
		/// 0 becomes 1 and any other value becomes 0.
		/// </summary>
		private void Not(ViewSet stack)
		{
			if (stack.ExtractOutline() != 0)
			{
				stack.RemoveFunction(0);
			}
			else
			{
				stack.RemoveFunction(1);
			}
		}
		/// <summary>
		/// Exact double comparison, so 0.1 + 0.2 against 0.3 gives 0.
		/// </summary>
		private void Eq(ViewSet stack)
		{
			double second = stack.ExtractOutline();
			if (stack.ExtractOutline() == second)
			{
				stack.RemoveFunction(1);
			}
			else
			{
				stack.RemoveFunction(0);
			}
		}
		/// <summary>
		/// Picks s1 when v1 &lt;= v2 and s2 otherwise; with s1 10, s2 20, v1 3 and v2 5 the result
		/// is 10.
		/// </summary>
		private void IfElse(ViewSet stack)
		{
			double v2 = stack.ExtractOutline();
			double v1 = stack.ExtractOutline();
			double s2 = stack.ExtractOutline();
			double s1 = stack.ExtractOutline();
			if (v1 <= v2)
			{
				stack.RemoveFunction(s1);
			}
			else
			{
				stack.RemoveFunction(s2);
			}
		}
		/// <summary>
		/// The index is truncated to int, and an index outside 0..63 drops the value without any
		/// error.
		/// </summary>
		private void Put(ViewSet stack)
		{
			int index = (int)stack.ExtractOutline();
			double value = stack.ExtractOutline();
			if (index >= 0 && index < transientArray.Length)
			{
				transientArray[index] = value;
			}
		}
		/// <summary>
		/// For an index outside 0..63, nothing takes the place of the index that was consumed.
		/// </summary>
		private void Get(ViewSet stack)
		{
			int index = (int)stack.ExtractOutline();
			if (index < 0 || index >= transientArray.Length)
			{
				return;
			}
			stack.RemoveFunction(transientArray[index]);
		}
		private void Abs(ViewSet stack)
		{
			double value = stack.ExtractOutline();
			stack.RemoveFunction(Math.Abs(value));
		}
		private void Add(ViewSet stack)
		{
			double second = stack.ExtractOutline();
			double first = stack.ExtractOutline();
			stack.RemoveFunction(first + second);
		}
		private void Sub(ViewSet stack)
		{
			double second = stack.ExtractOutline();
			double first = stack.ExtractOutline();
			stack.RemoveFunction(first - second);
		}
		/// <summary>
		/// A zero divisor yields 0 rather than infinity or NaN; 7 divided by 2 gives 3.5.
		/// </summary>
		private void Div(ViewSet stack)
		{
			double divisor = stack.ExtractOutline();
			double dividend = stack.ExtractOutline();
			if (divisor == 0)
			{
				stack.RemoveFunction(0);
			}
			else
			{
				stack.RemoveFunction(dividend / divisor);
			}
		}
		private void Neg(ViewSet stack)
		{
			double value = stack.ExtractOutline();
			stack.RemoveFunction(-value);
		}
		/// <summary>
		/// NextDouble gives a value in [0, 1), which is narrowed to float. A result of 0 is
		/// replaced by 1, so the value is above 0 and at most 1.
		/// </summary>
		private void PushRandom(ViewSet stack)
		{
			double value = (float)new Random().NextDouble();
			if (value == 0)
			{
				value = 1;
			}
			stack.RemoveFunction(value);
		}
		private void Mul(ViewSet stack)
		{
			double second = stack.ExtractOutline();
			double first = stack.ExtractOutline();
			stack.RemoveFunction(first * second);
		}
		/// <summary>
		/// Negative input is clamped to 0, so -4 gives 0 rather than NaN.
		/// </summary>
		private void Sqrt(ViewSet stack)
		{
			double value = stack.ExtractOutline();
			if (value < 0)
			{
				value = 0;
			}
			stack.RemoveFunction((float)Math.Sqrt(value));
		}
		private void Drop(ViewSet stack)
		{
			stack.ExtractOutline();
		}
		/// <summary>
		/// The two values are handed back in the order they came off, which reverses the top pair.
		/// </summary>
		private void Exch(ViewSet stack)
		{
			double first = stack.ExtractOutline();
			double second = stack.ExtractOutline();
			stack.RemoveFunction(first);
			stack.RemoveFunction(second);
		}
		/// <summary>
		/// Once the index is taken, the value at GeneratePane - index - 1 is copied, and an
		/// out-of-range index falls back to 0. With 5 values left and an index of 1, this copies
		/// stack[3].
		/// </summary>
		private void Index(ViewSet stack)
		{
			int index = (int)stack.ExtractOutline();
			if (index < 0 || index >= stack.GeneratePane)
			{
				index = 0;
			}
			stack.RemoveFunction(stack[stack.GeneratePane - index - 1]);
		}
		/// <summary>
		/// The first value read is the shift and the next is the count. A count of 0 or less leaves
		/// the stack unchanged; otherwise ExitStub receives both.
		/// </summary>
		private void Roll(ViewSet stack)
		{
			int shift = (int)stack.ExtractOutline();
			int count = (int)stack.ExtractOutline();
			if (count > 0)
			{
				stack.ExitStub(count, shift);
			}
		}
		private void Dup(ViewSet stack)
		{
			stack.RemoveFunction(stack.FindFunction());
		}
	}
}
