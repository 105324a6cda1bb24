/*
 * Interprets Type 1 charstring bytes for one character code and draws the resulting outline on an
 * ExtensibleGraphicPath, which is then scaled and returned inside a GlyphDefinition.
 * SearchDeployment resets the per-glyph state, creates fresh operand and other stacks and hands
 * them to Execute. Execute decodes numbers from the bytes and dispatches each operator byte to a
 * handler that reads its operands, calls path methods and clears the stack. Subroutine calls and
 * seac composition re-enter Execute with the same stacks, path and set of active subroutine
 * indexes, so values carry across nested calls. Flex is handled by CallOtherSubroutine together
 * with the move handlers: while flexActive is set, moves go into flexPoints instead of the path.
 */
using System;
using System.Collections.Generic;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Xamarin.Mac
{
	internal class AssemblyLayout
	{
		/// <summary>
		/// Indexes of subroutines that are currently executing. CallSubroutine adds an index before
		/// running it and removes it afterwards, so a subroutine reached again while still running
		/// is skipped instead of recursing forever. Cleared for each glyph.
		/// </summary>
		private Dictionary<int, int> subroutinesInUse;

		/// <summary>
		/// Seac nesting count; once it reaches 8, further seac operators return at once. Reset to 0
		/// for each glyph.
		/// </summary>
		private int seacDepth;

		private byte[] buffer;

		/// <summary>
		/// Supplies the main charstrings (DisconnectWindow), the seac component charstrings
		/// (LoadContext) and the subroutines (ClearOptions), and provides the IncreaseAction
		/// divisor for the final scale.
		/// </summary>
		private PartitionAttribute font;

		/// <summary>
		/// Sixty-four slots written by Put and read by Get; indexes outside 0..63 are ignored.
		/// Unlike the flex fields, it is not reset between glyphs.
		/// </summary>
		private double[] transientArray;

		private bool flexActive;

		/// <summary>
		/// Seven slots for relative moves captured while flex is active. Move handlers write a slot
		/// only when flexPointIndex is 0..6, and the curves are drawn only once the index has
		/// reached 7.
		/// </summary>
		private PdfPoint[] flexPoints;

		/// <summary>
		/// Advanced only by othersubr 2, and reset to 0 by othersubr 0 and 1 and at the start of
		/// each glyph.
		/// </summary>
		private int flexPointIndex;

		internal AssemblyLayout(PartitionAttribute font)
		{
			this.font = font;
			buffer = new byte[32];
			transientArray = new double[64];
			flexPoints = new PdfPoint[7];
			subroutinesInUse = new Dictionary<int, int>();
		}

		/// <summary>
		/// Builds the outline for one code: the code is looked up, executed onto path, scaled down
		/// by IncreaseAction, and the vector from path is attached to the returned definition.
		/// </summary>
		internal GlyphDefinition SearchDeployment(int code, ExtensibleGraphicPath path)
		{
			GlyphDefinition glyphDefinition = new GlyphDefinition();
			// Codes of 256 and above get an empty GlyphDefinition without touching the font or the
			// path.
			if (code >= 256)
			{
				return glyphDefinition;
			}
			byte[] charString = font.DisconnectWindow(code);
			// If the font has no charstring for the code, an empty definition is also returned and
			// the path is left as it was.
			if (charString != null)
			{
				// This per-glyph state must be reset before Execute runs; otherwise a
				// half-finished flex or a stale subroutine index from the previous glyph would
				// change this glyph's outline.
				subroutinesInUse.Clear();
				seacDepth = 0;
				flexActive = false;
				flexPointIndex = 0;
				path.PublishIcon();
				// New stacks for each glyph, so operands left over from one glyph never reach the
				// next.
				ToolboxEventArgs operandStack = new ToolboxEventArgs();
				ToolboxEventArgs otherStack = new ToolboxEventArgs();
				Execute(charString, 0, operandStack, otherStack, path, subroutinesInUse);
				// Both axes are divided by IncreaseAction; for example, with a value of 1000, a
				// point at (500, 250) becomes (0.5, 0.25).
				PdfMatrix matrix = new PdfMatrix(1.0 / font.IncreaseAction, 0.0, 0.0, 1.0 / font.IncreaseAction, 0.0, 0.0);
				path.SearchDeployment(matrix);
				glyphDefinition.AttachToolbar.Add(path.AllocateVector());
			}
			return glyphDefinition;
		}

		/// <summary>
		/// Runs one byte array from start to end. Each number goes onto stack through
		/// DeleteNetwork, and each operator byte calls a handler. Nested calls share the stacks and
		/// path, and a subroutine returns simply when its bytes run out.
		/// </summary>
		private void Execute(byte[] charString, int depth, ToolboxEventArgs stack, ToolboxEventArgs otherStack, ExtensibleGraphicPath path, Dictionary<int, int> activeSubroutines)
		{
			bool firstMove = true;
			int op = 0;
			double value = 0.0;
			for (int i = 0; i < charString.Length; i++)
			{
				op = charString[i];
				// Single-byte numbers: the byte minus 139, so 32 gives -107, 139 gives 0 and 246
				// gives 107.
				if (op >= 32 && op <= 246)
				{
					value = op - 139;
					stack.DeleteNetwork(value);
					continue;
				}
				if (op >= 247 && op <= 250)
				{
					// Two-byte positive numbers: byte 247 followed by 0 gives 108, and byte 250
					// followed by 255 gives 3*256+255+108 = 1131. If the second byte is missing,
					// the stack is cleared and decoding stops.
					if (i + 1 < charString.Length)
					{
						int next = charString[i + 1];
						value = (op - 247) * 256 + next + 108;
						stack.DeleteNetwork(value);
						i++;
						continue;
					}
					stack.ClonePackage();
					break;
				}
				// Two-byte negative numbers, mirroring the positive range: byte 251 followed by 0
				// gives -108, and byte 254 followed by 255 gives -1131.
				if (op >= 251 && op <= 254)
				{
					if (i + 1 < charString.Length)
					{
						int next = charString[i + 1];
						value = -(op - 251) * 256 - next - 108;
						stack.DeleteNetwork(value);
						i++;
						continue;
					}
					stack.ClonePackage();
					break;
				}
				switch (op)
				{
				default:
					// Byte 255 takes the next four bytes as a big-endian integer, so 00 00 01 00
					// gives 256. The arithmetic is done in int, so a first byte of 128 or more
					// yields a negative value. With fewer than four bytes left, the stack is
					// cleared and the loop carries on with the next byte.
					if (op == 255)
					{
						if (i + 4 < charString.Length)
						{
							value = (charString[i + 1] << 24) + (charString[i + 2] << 16) + (charString[i + 3] << 8) + charString[i + 4];
						}
						else
						{
							stack.ClonePackage();
							break;
						}
						stack.DeleteNetwork(value);
						i += 4;
					}
					break;
				// Byte 28 takes two bytes as a signed 16-bit value through the short cast, so FF
				// FE gives -2.
				case 28:
					if (i + 2 < charString.Length)
					{
						value = (short)((charString[i + 1] << 8) + charString[i + 2]);
						stack.DeleteNetwork(value);
						i += 2;
					}
					else
					{
						stack.ClonePackage();
					}
					break;
				// These operator bytes are accepted and ignored, leaving the stack as it is.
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
					break;
				case 1:
					HStem(stack);
					break;
				case 3:
					VStem(stack);
					break;
				case 4:
					VMoveTo(stack, path, ref firstMove);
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
				case 9:
					ClosePath(stack, path);
					break;
				case 10:
					CallSubroutine(depth, stack, otherStack, path, activeSubroutines);
					break;
				case 11:
					Return();
					break;
				case 12:
					// Escape operator: the following byte selects the sub-operator. Unknown
					// sub-operators do nothing, but both bytes are still consumed. A trailing 12
					// with no second byte only clears the stack.
					if (i + 1 < charString.Length)
					{
						switch (charString[i + 1])
						{
						case 1:
							VStem3(stack);
							break;
						case 2:
							HStem3(stack);
							break;
						case 6:
							Seac(stack, otherStack, path, activeSubroutines);
							break;
						case 7:
							Sbw(stack, path);
							break;
						case 12:
							Div(stack);
							break;
						case 16:
							CallOtherSubroutine(stack, otherStack, path);
							break;
						case 17:
							Pop(stack, otherStack);
							break;
						case 33:
							SetCurrentPoint(stack, path);
							break;
						}
						i++;
					}
					else
					{
						stack.ClonePackage();
					}
					break;
				case 13:
					Hsbw(stack, path);
					break;
				case 14:
					EndChar(stack, path);
					break;
				case 18:
					HStem(stack);
					break;
				case 21:
					RMoveTo(stack, path, ref firstMove);
					break;
				case 22:
					HMoveTo(stack, path, ref firstMove);
					break;
				case 30:
					VHCurveTo(stack, path);
					break;
				case 31:
					HVCurveTo(stack, path);
					break;
				}
			}
		}

		/// <summary>
		/// Reads two operands, clears the stack and leaves the path unchanged; the other stem
		/// handlers follow the same pattern with their own operand counts.
		/// </summary>
		private void HStem(ToolboxEventArgs stack)
		{
			double height = stack.InsertNetwork();
			stack.InsertNetwork();
			stack.ClonePackage();
		}

		/// <summary>
		/// Reads six values and discards them, then clears the stack.
		/// </summary>
		private void HStem3(ToolboxEventArgs stack)
		{
			stack.InsertNetwork();
			double stem1 = stack.InsertNetwork();
			double stem2 = stack.InsertNetwork();
			stack.InsertNetwork();
			double stem3 = stack.InsertNetwork();
			double stem4 = stack.InsertNetwork();
			stack.ClonePackage();
		}

		private void VStem(ToolboxEventArgs stack)
		{
			stack.InsertNetwork();
			double x = stack.InsertNetwork();
			stack.ClonePackage();
		}

		private void VStem3(ToolboxEventArgs stack)
		{
			stack.InsertNetwork();
			double stem1 = stack.InsertNetwork();
			double stem2 = stack.InsertNetwork();
			double stem3 = stack.InsertNetwork();
			double stem4 = stack.InsertNetwork();
			double stem5 = stack.InsertNetwork();
			stack.ClonePackage();
		}

		/// <summary>
		/// Returns the number of bytes needed to hold one bit per hint, (hintCount - 1) / 8 + 1: 8
		/// hints give 1 byte, 9 give 2 and 0 give 0. Any values still on the stack are first handed
		/// to VStem.
		/// </summary>
		private int HintMask(ToolboxEventArgs stack, ref int hintCount, ref bool firstMove)
		{
			int result = 0;
			if (stack.FreePane > 0)
			{
				VStem(stack);
			}
			if (hintCount > 0)
			{
				result = (hintCount - 1) / 8 + 1;
			}
			stack.ClonePackage();
			return result;
		}

		/// <summary>
		/// Uses the same byte count and stack handling as HintMask.
		/// </summary>
		private int CounterMask(ToolboxEventArgs stack, ref int hintCount, ref bool firstMove)
		{
			int result = 0;
			if (stack.FreePane > 0)
			{
				VStem(stack);
			}
			if (hintCount > 0)
			{
				result = (hintCount - 1) / 8 + 1;
			}
			stack.ClonePackage();
			return result;
		}

		/// <summary>
		/// Reads x and y and discards them; the path's current point is not changed.
		/// </summary>
		private void SetCurrentPoint(ToolboxEventArgs stack, ExtensibleGraphicPath path)
		{
			double y = stack.InsertNetwork();
			double x = stack.InsertNetwork();
			stack.ClonePackage();
		}

		/// <summary>
		/// Reads the width and then the x side bearing, and passes (sideBearingX, 0) to
		/// OrderServer. The width is not used for the outline.
		/// </summary>
		private void Hsbw(ToolboxEventArgs stack, ExtensibleGraphicPath path)
		{
			double width = stack.InsertNetwork();
			double sideBearingX = stack.InsertNetwork();
			path.OrderServer(sideBearingX, 0.0);
			stack.ClonePackage();
		}

		/// <summary>
		/// Same as Hsbw but with four operands, so the side bearing can carry a y component as
		/// well.
		/// </summary>
		private void Sbw(ToolboxEventArgs stack, ExtensibleGraphicPath path)
		{
			double widthY = stack.InsertNetwork();
			double widthX = stack.InsertNetwork();
			double sideBearingY = stack.InsertNetwork();
			double sideBearingX = stack.InsertNetwork();
			path.OrderServer(sideBearingX, sideBearingY);
			stack.ClonePackage();
		}

		/// <summary>
		/// During flex, the move is written into the current slot instead of being drawn. The slot
		/// index is not advanced here, so a second move before othersubr 2 overwrites the first.
		/// </summary>
		private void RMoveTo(ToolboxEventArgs stack, ExtensibleGraphicPath path, ref bool firstMove)
		{
			double dy = stack.InsertNetwork();
			double dx = stack.InsertNetwork();
			if (flexActive && flexPointIndex >= 0 && flexPointIndex < flexPoints.Length)
			{
				flexPoints[flexPointIndex] = new PdfPoint();
				flexPoints[flexPointIndex].X = dx;
				flexPoints[flexPointIndex].Y = dy;
			}
			else
			{
				path.ChangeDrive(dx, dy);
			}
			stack.ClonePackage();
		}

		/// <summary>
		/// A horizontal move; during flex the stored dx is rounded to float precision.
		/// </summary>
		private void HMoveTo(ToolboxEventArgs stack, ExtensibleGraphicPath path, ref bool firstMove)
		{
			double dx = stack.InsertNetwork();
			if (flexActive && flexPointIndex >= 0 && flexPointIndex < flexPoints.Length)
			{
				flexPoints[flexPointIndex] = new PdfPoint();
				flexPoints[flexPointIndex].X = (float)dx;
				flexPoints[flexPointIndex].Y = 0.0;
			}
			else
			{
				path.ChangeDrive(dx, 0.0);
			}
			stack.ClonePackage();
		}

		private void VMoveTo(ToolboxEventArgs stack, ExtensibleGraphicPath path, ref bool firstMove)
		{
			double dy = stack.InsertNetwork();
			if (flexActive && flexPointIndex >= 0 && flexPointIndex < flexPoints.Length)
			{
				flexPoints[flexPointIndex] = new PdfPoint();
				flexPoints[flexPointIndex].X = 0.0;
				flexPoints[flexPointIndex].Y = dy;
			}
			else
			{
				path.ChangeDrive(0.0, dy);
			}
			stack.ClonePackage();
		}

		/// <summary>
		/// dy is read before dx, the reverse of their order in the charstring, and the relative
		/// line goes to ChangeMenu.
		/// </summary>
		private void RLineTo(ToolboxEventArgs stack, ExtensibleGraphicPath path)
		{
			double dy = stack.InsertNetwork();
			double dx = stack.InsertNetwork();
			path.ChangeMenu(dx, dy);
			stack.ClonePackage();
		}

		private void HLineTo(ToolboxEventArgs stack, ExtensibleGraphicPath path)
		{
			double dx = stack.InsertNetwork();
			path.ChangeMenu(dx, 0.0);
			stack.ClonePackage();
		}

		private void VLineTo(ToolboxEventArgs stack, ExtensibleGraphicPath path)
		{
			double dy = stack.InsertNetwork();
			path.ChangeMenu(0.0, dy);
		}

		/// <summary>
		/// Six values are read in reverse and passed to OrderSymbol as three relative point offsets
		/// of a cubic curve.
		/// </summary>
		private void RRCurveTo(ToolboxEventArgs stack, ExtensibleGraphicPath path)
		{
			double dy3 = stack.InsertNetwork();
			double dx3 = stack.InsertNetwork();
			double dy2 = stack.InsertNetwork();
			double dx2 = stack.InsertNetwork();
			double dy1 = stack.InsertNetwork();
			double dx1 = stack.InsertNetwork();
			path.OrderSymbol(dx1, dy1, dx2, dy2, dx3, dy3);
			stack.ClonePackage();
		}

		/// <summary>
		/// While 8 or more values remain, six are taken with SearchDeployment for a curve; the
		/// final two form a line. With 14 values: curve (8 left), curve (2 left), then a line.
		/// </summary>
		private void RCurveLine(ToolboxEventArgs stack, ExtensibleGraphicPath path)
		{
			while (stack.FreePane >= 8)
			{
				double dx1 = stack.SearchDeployment();
				double dy1 = stack.SearchDeployment();
				double dx2 = stack.SearchDeployment();
				double dy2 = stack.SearchDeployment();
				double dx3 = stack.SearchDeployment();
				double dy3 = stack.SearchDeployment();
				path.OrderSymbol(dx1, dy1, dx2, dy2, dx3, dy3);
			}
			double dx = stack.SearchDeployment();
			double dy = stack.SearchDeployment();
			path.ChangeMenu(dx, dy);
			stack.ClonePackage();
		}

		/// <summary>
		/// While 8 or more values remain, pairs become lines, and the final six form a curve. With
		/// 10 values: line (8 left), line (6 left), then the curve.
		/// </summary>
		private void RLineCurve(ToolboxEventArgs stack, ExtensibleGraphicPath path)
		{
			while (stack.FreePane >= 8)
			{
				double dx = stack.SearchDeployment();
				double dy = stack.SearchDeployment();
				path.ChangeMenu(dx, dy);
			}
			double dx1 = stack.SearchDeployment();
			double dy1 = stack.SearchDeployment();
			double dx2 = stack.SearchDeployment();
			double dy2 = stack.SearchDeployment();
			double dx3 = stack.SearchDeployment();
			double dy3 = stack.SearchDeployment();
			path.OrderSymbol(dx1, dy1, dx2, dy2, dx3, dy3);
			stack.ClonePackage();
		}

		/// <summary>
		/// An odd count means the first value is dx1 for the first curve only. Each curve then
		/// takes four values and ends vertically (dx3 = 0). With 5 values: dx1 and then one curve.
		/// </summary>
		private void VVCurveTo(ToolboxEventArgs stack, ExtensibleGraphicPath path)
		{
			double dx1 = 0.0;
			if (stack.FreePane % 2 == 1)
			{
				dx1 = stack.SearchDeployment();
			}
			while (stack.FreePane >= 4)
			{
				double dy1 = stack.SearchDeployment();
				double dx2 = stack.SearchDeployment();
				double dy2 = stack.SearchDeployment();
				double dy3 = stack.SearchDeployment();
				path.OrderSymbol(dx1, dy1, dx2, dy2, 0.0, dy3);
				dx1 = 0.0;
			}
			stack.ClonePackage();
		}

		/// <summary>
		/// Mirror of VVCurveTo: an optional leading dy1, then four values per curve, each ending
		/// horizontally (dy3 = 0).
		/// </summary>
		private void HHCurveTo(ToolboxEventArgs stack, ExtensibleGraphicPath path)
		{
			double dy1 = 0.0;
			if (stack.FreePane % 2 == 1)
			{
				dy1 = stack.SearchDeployment();
			}
			while (stack.FreePane >= 4)
			{
				double dx1 = stack.SearchDeployment();
				double dx2 = stack.SearchDeployment();
				double dy2 = stack.SearchDeployment();
				double dx3 = stack.SearchDeployment();
				path.OrderSymbol(dx1, dy1, dx2, dy2, dx3, 0.0);
				dy1 = 0.0;
			}
			stack.ClonePackage();
		}

		/// <summary>
		/// The curve starts vertically (dx1 = 0) and ends horizontally (dy3 = 0), so only four
		/// operands are read.
		/// </summary>
		private void VHCurveTo(ToolboxEventArgs stack, ExtensibleGraphicPath path)
		{
			double dx3 = stack.InsertNetwork();
			double dy2 = stack.InsertNetwork();
			double dx2 = stack.InsertNetwork();
			double dy1 = stack.InsertNetwork();
			path.OrderSymbol(0.0, dy1, dx2, dy2, dx3, 0.0);
			stack.ClonePackage();
		}

		/// <summary>
		/// The curve starts horizontally and ends vertically, using four operands.
		/// </summary>
		private void HVCurveTo(ToolboxEventArgs stack, ExtensibleGraphicPath path)
		{
			double dy3 = stack.InsertNetwork();
			double dy2 = stack.InsertNetwork();
			double dx2 = stack.InsertNetwork();
			double dx1 = stack.InsertNetwork();
			path.OrderSymbol(dx1, 0.0, dx2, dy2, 0.0, dy3);
			stack.ClonePackage();
		}

		/// <summary>
		/// Takes twelve values in order and draws two consecutive six-value curves.
		/// </summary>
		private void Flex(ToolboxEventArgs stack, ExtensibleGraphicPath path)
		{
			double dx1 = stack.SearchDeployment();
			double dy1 = stack.SearchDeployment();
			double dx2 = stack.SearchDeployment();
			double dy2 = stack.SearchDeployment();
			double dx3 = stack.SearchDeployment();
			double dy3 = stack.SearchDeployment();
			path.OrderSymbol(dx1, dy1, dx2, dy2, dx3, dy3);
			dx1 = stack.SearchDeployment();
			dy1 = stack.SearchDeployment();
			dx2 = stack.SearchDeployment();
			dy2 = stack.SearchDeployment();
			dx3 = stack.SearchDeployment();
			dy3 = stack.SearchDeployment();
			path.OrderSymbol(dx1, dy1, dx2, dy2, dx3, dy3);
			stack.ClonePackage();
		}

		/// <summary>
		/// Takes seven values. The first curve rises by dy2 and the second stays level, with every
		/// y offset zero.
		/// </summary>
		private void HFlex(ToolboxEventArgs stack, ExtensibleGraphicPath path)
		{
			double dx1 = stack.SearchDeployment();
			double dx2 = stack.SearchDeployment();
			double dy2 = stack.SearchDeployment();
			double dx3 = stack.SearchDeployment();
			double dx4 = stack.SearchDeployment();
			double dx5 = stack.SearchDeployment();
			double dx6 = stack.SearchDeployment();
			path.OrderSymbol(dx1, 0.0, dx2, dy2, dx3, 0.0);
			path.OrderSymbol(dx4, 0.0, dx5, 0.0, dx6, 0.0);
			stack.ClonePackage();
		}

		/// <summary>
		/// Takes eleven values. The last one goes to dx6 when the summed x travel is larger in
		/// magnitude, and otherwise to dy6. With sums of 100 and 20 it becomes dx6; a tie goes to
		/// dy6.
		/// </summary>
		private void Flex1(ToolboxEventArgs stack, ExtensibleGraphicPath path)
		{
			double dx1 = stack.SearchDeployment();
			double dy1 = stack.SearchDeployment();
			double dx2 = stack.SearchDeployment();
			double dy2 = stack.SearchDeployment();
			double dx3 = stack.SearchDeployment();
			double dy3 = stack.SearchDeployment();
			double dx4 = stack.SearchDeployment();
			double dy4 = stack.SearchDeployment();
			double dx5 = stack.SearchDeployment();
			double dy5 = stack.SearchDeployment();
			double sumX = dx1 + dx2 + dx3 + dx4 + dx5;
			double sumY = dy1 + dy2 + dy3 + dy4 + dy5;
			double last = stack.SearchDeployment();
			double dx6 = 0.0;
			double dy6 = 0.0;
			if (Math.Abs(sumX) > Math.Abs(sumY))
			{
				dx6 = last;
			}
			else
			{
				dy6 = last;
			}
			path.OrderSymbol(dx1, dy1, dx2, dy2, dx3, dy3);
			path.OrderSymbol(dx4, dy4, dx5, dy5, dx6, dy6);
			stack.ClonePackage();
		}

		/// <summary>
		/// Takes nine values. Only dy1, dy2 and dy5 carry vertical movement; the end of each curve
		/// is level.
		/// </summary>
		private void HFlex1(ToolboxEventArgs stack, ExtensibleGraphicPath path)
		{
			double dx1 = stack.SearchDeployment();
			double dy1 = stack.SearchDeployment();
			double dx2 = stack.SearchDeployment();
			double dy2 = stack.SearchDeployment();
			double dx3 = stack.SearchDeployment();
			double dx4 = stack.SearchDeployment();
			double dx5 = stack.SearchDeployment();
			double dy5 = stack.SearchDeployment();
			double dx6 = stack.SearchDeployment();
			path.OrderSymbol(dx1, dy1, dx2, dy2, dx3, 0.0);
			path.OrderSymbol(dx4, 0.0, dx5, dy5, dx6, 0.0);
			stack.ClonePackage();
		}

		/// <summary>
		/// Closing the subpath and ending the character both just call ToggleBuilder; the stack is
		/// not touched.
		/// </summary>
		private void ClosePath(ToolboxEventArgs stack, ExtensibleGraphicPath path)
		{
			path.ToggleBuilder();
		}

		private void EndChar(ToolboxEventArgs stack, ExtensibleGraphicPath path)
		{
			path.ToggleBuilder();
		}

		/// <summary>
		/// Draws the base character, calls ResolveConnection with the accent offset, then draws the
		/// accent, all with the same stacks and path. At a nesting count of 8 it returns before
		/// reading any operands.
		/// </summary>
		private void Seac(ToolboxEventArgs stack, ToolboxEventArgs otherStack, ExtensibleGraphicPath path, Dictionary<int, int> activeSubroutines)
		{
			seacDepth++;
			if (seacDepth >= 8)
			{
				return;
			}
			byte[] accentCharString; byte[] baseCharString; double accentX; double accentY;
			ReadSeacArguments(stack, out accentCharString, out baseCharString, out accentX, out accentY);
			if (accentCharString != null && baseCharString != null)
			{
				Execute(baseCharString, 0, stack, otherStack, path, activeSubroutines);
				path.ResolveConnection(accentX, accentY);
				Execute(accentCharString, 0, stack, otherStack, path, activeSubroutines);
			}
			seacDepth--;
		}

		/// <summary>
		/// Needs at least four values; otherwise both charstrings stay null and Seac draws nothing.
		/// Extra leading values are taken and dropped until four remain, and then accentX, accentY,
		/// baseCode and accentCode are taken in that order.
		/// </summary>
		private void ReadSeacArguments(ToolboxEventArgs stack, out byte[] accentCharString, out byte[] baseCharString, out double accentX, out double accentY)
		{
			int accentCode = 0;
			int baseCode = 0;
			accentX = (accentY = 0.0);
			accentCharString = (baseCharString = null);
			if (stack.FreePane >= 4)
			{
				while (stack.FreePane >= 5)
				{
					double skipped = stack.SearchDeployment();
				}
				accentX = stack.SearchDeployment();
				accentY = stack.SearchDeployment();
				baseCode = (int)stack.SearchDeployment();
				accentCode = (int)stack.SearchDeployment();
				baseCharString = font.LoadContext(baseCode);
				accentCharString = font.LoadContext(accentCode);
			}
		}

		private void Return()
		{
		}

		/// <summary>
		/// The subroutine index is read from the stack. Unknown indexes, for which ClearOptions
		/// returns null, and indexes already running are skipped without running anything.
		/// </summary>
		private void CallSubroutine(int depth, ToolboxEventArgs stack, ToolboxEventArgs otherStack, ExtensibleGraphicPath path, Dictionary<int, int> activeSubroutines)
		{
			int index = (int)stack.InsertNetwork();
			if (!activeSubroutines.ContainsKey(index))
			{
				activeSubroutines[index] = index;
				byte[] subroutine = font.ClearOptions(index);
				if (subroutine != null)
				{
					Execute(subroutine, depth, stack, otherStack, path, activeSubroutines);
				}
				activeSubroutines.Remove(index);
			}
		}

		/// <summary>
		/// Reads the othersubr index and the argument count; the count itself is not used. Indexes
		/// other than 0 to 3 consume just those two values.
		/// </summary>
		private void CallOtherSubroutine(ToolboxEventArgs stack, ToolboxEventArgs otherStack, ExtensibleGraphicPath path)
		{
			int index = (int)stack.InsertNetwork();
			double argumentCount = stack.InsertNetwork();
			switch (index)
			{
			// Ends flex. Reads endY, endX and the flex height, and draws the two stored curves
			// only if exactly seven points were gathered. The first curve's first control point is
			// the sum of slots 0 and 1, while the other slots are used as stored.
			case 0:
			{
				int endY = (int)stack.InsertNetwork();
				int endX = (int)stack.InsertNetwork();
				double flexHeight = stack.InsertNetwork();
				if (flexPointIndex == 7)
				{
					double x = flexPoints[0].X;
					double y = flexPoints[0].Y;
					double x1 = x + flexPoints[1].X;
					double y1 = y + flexPoints[1].Y;
					double x2 = flexPoints[2].X;
					double y2 = flexPoints[2].Y;
					double x3 = flexPoints[3].X;
					double y3 = flexPoints[3].Y;
					path.OrderSymbol(x1, y1, x2, y2, x3, y3);
					x1 = flexPoints[4].X;
					y1 = flexPoints[4].Y;
					x2 = flexPoints[5].X;
					y2 = flexPoints[5].Y;
					x3 = flexPoints[6].X;
					y3 = flexPoints[6].Y;
					path.OrderSymbol(x1, y1, x2, y2, x3, y3);
				}
				flexActive = false;
				flexPointIndex = 0;
				// endY and endX go onto otherStack so that the Pop operators that follow can move
				// them back onto the operand stack.
				otherStack.DeleteNetwork(endY);
				otherStack.DeleteNetwork(endX);
				break;
			}
			// Starts flex collection from slot 0; from now on the move handlers store their points
			// instead of drawing.
			case 1:
				flexActive = true;
				flexPointIndex = 0;
				break;
			case 2:
				flexPointIndex++;
				break;
			// Puts 3.0 on otherStack, for a following Pop to read.
			case 3:
				otherStack.DeleteNetwork(3.0);
				break;
			}
		}

		/// <summary>
		/// Moves one value from otherStack to the operand stack; if otherStack is empty, 0.0 is
		/// pushed instead, so the operand count still grows by one.
		/// </summary>
		private void Pop(ToolboxEventArgs stack, ToolboxEventArgs otherStack)
		{
			if (otherStack.FreePane > 0)
			{
				double value = otherStack.InsertNetwork();
				stack.DeleteNetwork(value);
			}
			else
			{
				stack.DeleteNetwork(0.0);
			}
		}

		/// <summary>
		/// The logic operators encode truth as 1.0 and false as 0.0, treating any nonzero operand
		/// as true.
		/// </summary>
		private void And(ToolboxEventArgs stack)
		{
			double value = stack.InsertNetwork();
			double value2 = stack.InsertNetwork();
			if (value != 0.0 && value2 != 0.0)
			{
				stack.DeleteNetwork(1.0);
			}
			else
			{
				stack.DeleteNetwork(0.0);
			}
		}

		private void Or(ToolboxEventArgs stack)
		{
			double value = stack.InsertNetwork();
			double value2 = stack.InsertNetwork();
			if (value != 0.0 || value2 != 0.0)
			{
				stack.DeleteNetwork(1.0);
			}
			else
			{
				stack.DeleteNetwork(0.0);
			}
		}

		private void Not(ToolboxEventArgs stack)
		{
			double value = stack.InsertNetwork();
			if (value != 0.0)
			{
				stack.DeleteNetwork(0.0);
			}
			else
			{
				stack.DeleteNetwork(1.0);
			}
		}

		private void Eq(ToolboxEventArgs stack)
		{
			double value = stack.InsertNetwork();
			double value2 = stack.InsertNetwork();
			if (value2 == value)
			{
				stack.DeleteNetwork(1.0);
			}
			else
			{
				stack.DeleteNetwork(0.0);
			}
		}

		/// <summary>
		/// Reads four values; the value read third wins when the second-read value is at most the
		/// first-read value. With reads 2, 1, 7, 5 it pushes 5, since 1 &lt;= 2.
		/// </summary>
		private void IfElse(ToolboxEventArgs stack)
		{
			double value2 = stack.InsertNetwork();
			double value1 = stack.InsertNetwork();
			double second = stack.InsertNetwork();
			double first = stack.InsertNetwork();
			if (value1 <= value2)
			{
				stack.DeleteNetwork(first);
			}
			else
			{
				stack.DeleteNetwork(second);
			}
		}

		private void Put(ToolboxEventArgs stack)
		{
			int index = (int)stack.InsertNetwork();
			double value = stack.InsertNetwork();
			if (index >= 0 && index < transientArray.Length)
			{
				transientArray[index] = value;
			}
		}

		/// <summary>
		/// For an out-of-range index nothing is pushed, so the stack ends up one value shorter.
		/// </summary>
		private void Get(ToolboxEventArgs stack)
		{
			int index = (int)stack.InsertNetwork();
			if (index >= 0 && index < transientArray.Length)
			{
				stack.DeleteNetwork(transientArray[index]);
			}
		}

		private void Abs(ToolboxEventArgs stack)
		{
			double value = stack.InsertNetwork();
			stack.DeleteNetwork(Math.Abs(value));
		}

		private void Add(ToolboxEventArgs stack)
		{
			double value = stack.InsertNetwork();
			double value2 = stack.InsertNetwork();
			stack.DeleteNetwork(value2 + value);
		}

		/// <summary>
		/// The value read first is subtracted from the one read second; reading 3 then 10 pushes 7.
		/// </summary>
		private void Sub(ToolboxEventArgs stack)
		{
			double value = stack.InsertNetwork();
			double value2 = stack.InsertNetwork();
			stack.DeleteNetwork(value2 - value);
		}

		/// <summary>
		/// A zero divisor pushes 0.0 instead of infinity; reading 2 then 10 pushes 5.
		/// </summary>
		private void Div(ToolboxEventArgs stack)
		{
			double divisor = stack.InsertNetwork();
			double dividend = stack.InsertNetwork();
			if (divisor != 0.0)
			{
				stack.DeleteNetwork(dividend / divisor);
			}
			else
			{
				stack.DeleteNetwork(0.0);
			}
		}

		private void Neg(ToolboxEventArgs stack)
		{
			double value = stack.InsertNetwork();
			stack.DeleteNetwork(-value);
		}

		/// <summary>
		/// The result is rounded to float precision, and zero is replaced by 1.0, so the pushed
		/// value is never zero.
		/// </summary>
		private void PushRandom(ToolboxEventArgs stack)
		{
			double value = (float)new Random().NextDouble();
			if (value == 0.0)
			{
				value = 1.0;
			}
			stack.DeleteNetwork(value);
		}

		private void Mul(ToolboxEventArgs stack)
		{
			double value = stack.InsertNetwork();
			double value2 = stack.InsertNetwork();
			stack.DeleteNetwork(value2 * value);
		}

		/// <summary>
		/// Negative inputs are clamped to 0 first, so the result is never NaN.
		/// </summary>
		private void Sqrt(ToolboxEventArgs stack)
		{
			double value = stack.InsertNetwork();
			if (value < 0.0)
			{
				value = 0.0;
			}
			stack.DeleteNetwork((float)Math.Sqrt(value));
		}

		private void Drop(ToolboxEventArgs stack)
		{
			double value = stack.InsertNetwork();
		}

		/// <summary>
		/// Two values are read and then pushed back in the order they were read, which swaps their
		/// positions.
		/// </summary>
		private void Exch(ToolboxEventArgs stack)
		{
			double value = stack.InsertNetwork();
			double value2 = stack.InsertNetwork();
			stack.DeleteNetwork(value);
			stack.DeleteNetwork(value2);
		}

		/// <summary>
		/// An index that is negative or at least the stack size is replaced by 0. The copy then
		/// comes from position FreePane - index - 1, so with 3 values and index 1 it copies
		/// position 1.
		/// </summary>
		private void Index(ToolboxEventArgs stack)
		{
			int index = (int)stack.InsertNetwork();
			if (index < 0 || index >= stack.FreePane)
			{
				index = 0;
			}
			stack.DeleteNetwork(stack[stack.FreePane - index - 1]);
		}

		/// <summary>
		/// A count of zero or less is ignored; otherwise count and shift are passed to
		/// DisposeMenuItem.
		/// </summary>
		private void Roll(ToolboxEventArgs stack)
		{
			int shift = (int)stack.InsertNetwork();
			int count = (int)stack.InsertNetwork();
			if (count > 0)
			{
				stack.DisposeMenuItem(count, shift);
			}
		}

		private void Dup(ToolboxEventArgs stack)
		{
			stack.DeleteNetwork(stack.ToggleBuilder());
		}
	}
}
