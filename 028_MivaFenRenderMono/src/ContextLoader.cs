/*
 * Interprets one glyph's Type 1 style charstring into a GraphicPath scaled down to glyph units.
 * ReduceAssistant fetches the glyph's bytes from the font program, resets the per-glyph state and
 * runs ExecuteCharString. ExecuteCharString decodes numbers onto an operand IconManager and sends
 * operator bytes to drawing, hint, subroutine and accent handlers. Subroutine calls and accent
 * composition re-enter ExecuteCharString with the same operand stack, path and guard dictionary,
 * so every operator draws into one shared path. The flex fields, and the second stack passed as
 * psStack, carry values from othersubroutine calls to later move and pop operators.
 */
using System;
using System.Collections.Generic;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
namespace MivaFen.Render.Mono
{
	internal class ContextLoader
	{
		/// <summary>
		/// Holds the subroutine numbers that are currently executing. The same dictionary is passed
		/// down as subroutinesInUse, so a number is present only while its call is running.
		/// </summary>
		private Dictionary<int, int> subroutineGuard;
		/// <summary>
		/// Nesting counter for the accent operator; StandardEncodingAccentedCharacter stops
		/// composing once it reaches 8.
		/// </summary>
		private int accentDepth;
		private byte[] workBuffer;
		/// <summary>
		/// Supplies the glyph, subroutine and accent byte programs, and the ExtractClient divisor
		/// used for scaling.
		/// </summary>
		private ConnectionStream fontProgram;
		/// <summary>
		/// Storage for Put and Get; indices outside 0..63 are ignored.
		/// </summary>
		private double[] transientArray;
		/// <summary>
		/// Set by othersubroutine 1. While it is set, the move operators record deltas in
		/// flexPoints instead of moving the path.
		/// </summary>
		private bool inFlex;
		/// <summary>
		/// Seven relative points of one flex: slot 0 is the reference point, and slots 1-6 are the
		/// control and end points of two curves.
		/// </summary>
		private PdfPoint[] flexPoints;
		/// <summary>
		/// Slot that the next flex move writes. Othersubroutine 2 advances it, and the curves are
		/// built only when it reaches 7.
		/// </summary>
		private int flexPointCount;
		internal ContextLoader(ConnectionStream program)
		{
			fontProgram = program;
			workBuffer = new byte[32];
			transientArray = new double[64];
			flexPoints = new PdfPoint[7];
			subroutineGuard = new Dictionary<int, int>();
		}

		/// <summary>
		/// Returns a GlyphDefinition that stays empty when charCode is 256 or more, or when the
		/// font has no program for that code.
		/// </summary>
		internal GlyphDefinition ReduceAssistant(int charCode)
		{
			GlyphDefinition glyph = new GlyphDefinition();
			if (charCode < 256)
			{
				byte[] charString = fontProgram.TestNode(charCode);
				if (charString != null)
				{
					// Per-glyph state is reset here, so guards, accent depth or a half-finished
					// flex left by an earlier glyph cannot leak into this one.
					subroutineGuard.Clear();
					accentDepth = 0;
					inFlex = false;
					flexPointCount = 0;
					// The path is seeded with a start item whose command is 1 and whose two
					// coordinates are 0, before any operator runs.
					GraphicPathItem startItem = new GraphicPathItem();
					startItem.ItemCommand = 1;
					startItem.Points = new double[2];
					GraphicPath path = new GraphicPath(startItem);
					// Numbers from the charstring go on operandStack, while postScriptStack
					// receives values that othersubroutines hand back and that the pop operator
					// reads.
					IconManager operandStack = new IconManager();
					IconManager postScriptStack = new IconManager();
					ExecuteCharString(charString, 0, operandStack, postScriptStack, path, subroutineGuard);
					// Scales by the reciprocal of ExtractClient: if it is 1000, a coordinate of
					// 500 becomes 0.5.
					PdfMatrix scaleMatrix = new PdfMatrix(1.0 / fontProgram.ExtractClient, 0.0, 0.0, 1.0 / fontProgram.ExtractClient, 0.0, 0.0);
					path.ReplaceMenu(scaleMatrix);
					glyph.FindDirectory.Add(path);
				}
			}
			return glyph;
		}

		/// <summary>
		/// Walks the bytes once. Each byte either starts a number, which is pushed with EnableStub,
		/// or is an operator that consumes operands. depth is passed unchanged into subroutine
		/// calls.
		/// </summary>
		private void ExecuteCharString(byte[] charString, int depth, IconManager operands, IconManager psStack, GraphicPath path, Dictionary<int, int> subroutinesInUse)
		{
			bool startNewSubPath = true;
			int code = 0;
			double operand = 0.0;
			for (int i = 0; i < charString.Length; i++)
			{
				code = charString[i];
				// One-byte numbers are the code minus 139, so 32 gives -107, 139 gives 0 and 246
				// gives 107.
				if (code >= 32 && code <= 246)
				{
					operand = (code - 139);
					operands.EnableStub(operand);
					continue;
				}
				// Two-byte positive numbers are (code-247)*256 + next + 108, so bytes 247,0 give
				// 108 and bytes 250,255 give 1131.
				if (code >= 247 && code <= 250)
				{
					if (i + 1 < charString.Length)
					{
						int nextByte = charString[i + 1];
						operand = (code - 247) * 256 + nextByte + 108;
						operands.EnableStub(operand);
						i++;
						continue;
					}
					// A number cut off at the end clears the operands and stops the whole
					// charstring.
					operands.ReduceAssistant();
					break;
				}
				// Negative mirror of the previous range: bytes 251,0 give -108 and bytes 254,255
				// give -1131.
				if (code >= 251 && code <= 254)
				{
					if (i + 1 < charString.Length)
					{
						int nextByte = charString[i + 1];
						operand = -(code - 251) * 256 - nextByte - 108;
						operands.EnableStub(operand);
						i++;
						continue;
					}
					operands.ReduceAssistant();
					break;
				}
				// These operator codes are recognised and skipped without touching the operands.
				if (code == 2)
				{
					continue;
				}
				if (code == 15)
				{
					continue;
				}
				if (code == 16)
				{
					continue;
				}
				if (code == 17)
				{
					continue;
				}
				if (code == 19)
				{
					continue;
				}
				if (code == 20)
				{
					continue;
				}
				if (code == 23)
				{
					continue;
				}
				if (code == 24)
				{
					continue;
				}
				if (code == 25)
				{
					continue;
				}
				if (code == 26)
				{
					continue;
				}
				if (code == 27)
				{
					continue;
				}
				if (code == 29)
				{
					continue;
				}
				// The four following bytes form a big-endian 32-bit value. Because the arithmetic
				// is done in int, a set top bit makes the value negative: bytes FF FF FF FE give
				// -2.
				if (code == 255)
				{
					if (i + 4 < charString.Length)
					{
						operand = (charString[i + 1] << 24) + (charString[i + 2] << 16) + (charString[i + 3] << 8) + charString[i + 4];
					}
					else
					{
						// When fewer than four bytes remain, the operands are cleared and scanning
						// goes on with the next byte.
						operands.ReduceAssistant();
						continue;
					}
					operands.EnableStub(operand);
					i += 4;
					continue;
				}
				// Reads a signed 16-bit value: bytes 0x80,0x00 give -32768, and bytes 0x01,0x00
				// give 256.
				if (code == 28)
				{
					if (i + 2 < charString.Length)
					{
						operand = (short)((charString[i + 1] << 8) + charString[i + 2]);
						operands.EnableStub(operand);
						i += 2;
					}
					else
					{
						operands.ReduceAssistant();
					}
					continue;
				}
				// Codes 1 and 18 both go to HorizontalStem; the stem handlers only consume
				// operands and draw nothing.
				if (code == 1)
				{
					HorizontalStem(operands);
					continue;
				}
				if (code == 3)
				{
					VerticalStem(operands);
					continue;
				}
				if (code == 4)
				{
					VerticalMoveTo(operands, path, ref startNewSubPath);
					continue;
				}
				if (code == 5)
				{
					RelativeLineTo(operands, path);
					continue;
				}
				if (code == 6)
				{
					HorizontalLineTo(operands, path);
					continue;
				}
				if (code == 7)
				{
					VerticalLineTo(operands, path);
					continue;
				}
				if (code == 8)
				{
					RelativeCurveTo(operands, path);
					continue;
				}
				if (code == 9)
				{
					ClosePath(operands, path);
					continue;
				}
				if (code == 10)
				{
					// The subroutine shares this call's operands, psStack and path, so any values
					// it leaves on the stack are visible here afterwards.
					CallSubroutine(depth, operands, psStack, path, subroutinesInUse);
					continue;
				}
				if (code == 11)
				{
					ReturnFromSubroutine();
					continue;
				}
				// Escape code: the next byte picks the operator and is always consumed, and a
				// second byte not listed below is skipped silently.
				if (code == 12)
				{
					if (i + 1 < charString.Length)
					{
						switch (charString[i + 1])
						{
						case 1:
							VerticalStem3(operands);
							break;
						case 2:
							HorizontalStem3(operands);
							break;
						case 6:
							StandardEncodingAccentedCharacter(operands, psStack, path, subroutinesInUse);
							break;
						case 7:
							SidebearingWidth(operands, path);
							break;
						case 12:
							Divide(operands);
							break;
						case 16:
							CallOtherSubroutine(operands, psStack, path);
							break;
						case 17:
							PopFromPostScriptStack(operands, psStack);
							break;
						case 33:
							SetCurrentPoint(operands, path);
							break;
						}
						i++;
					}
					else
					{
						// When 12 is the final byte, the operands are cleared and the loop ends,
						// since no byte follows.
						operands.ReduceAssistant();
					}
					continue;
				}
				if (code == 13)
				{
					HorizontalSidebearingWidth(operands, path);
					continue;
				}
				if (code == 14)
				{
					EndChar(operands, path);
					continue;
				}
				if (code == 18)
				{
					HorizontalStem(operands);
					continue;
				}
				if (code == 21)
				{
					RelativeMoveTo(operands, path, ref startNewSubPath);
					continue;
				}
				if (code == 22)
				{
					HorizontalMoveTo(operands, path, ref startNewSubPath);
					continue;
				}
				if (code == 30)
				{
					VerticalHorizontalCurveTo(operands, path);
					continue;
				}
				if (code == 31)
				{
					HorizontalVerticalCurveTo(operands, path);
					continue;
				}
			}
		}

		/// <summary>
		/// Takes two values and clears the stack; the stem hint is not applied to the outline.
		/// </summary>
		private void HorizontalStem(IconManager operands)
		{
			operands.BuildBitmap();
			operands.BuildBitmap();
			operands.ReduceAssistant();
		}

		/// <summary>
		/// Takes six values (three stems) and discards them.
		/// </summary>
		private void HorizontalStem3(IconManager operands)
		{
			operands.BuildBitmap();
			operands.BuildBitmap();
			operands.BuildBitmap();
			operands.BuildBitmap();
			operands.BuildBitmap();
			operands.BuildBitmap();
			operands.ReduceAssistant();
		}

		private void VerticalStem(IconManager operands)
		{
			operands.BuildBitmap();
			operands.BuildBitmap();
			operands.ReduceAssistant();
		}
		private void VerticalStem3(IconManager operands)
		{
			operands.BuildBitmap();
			operands.BuildBitmap();
			operands.BuildBitmap();
			operands.BuildBitmap();
			operands.BuildBitmap();
			operands.BuildBitmap();
			operands.ReduceAssistant();
		}

		/// <summary>
		/// Any pending values are first consumed as a vertical stem pair. The result is the number
		/// of mask bytes needed for stemCount stems: 0 stems give 0, 8 give 1 and 9 give 2.
		/// </summary>
		private int HintMask(IconManager operands, ref int stemCount, ref bool hintFlag)
		{
			int result = 0;
			if (operands.UnregisterProject > 0)
			{
				VerticalStem(operands);
			}
			if (stemCount > 0)
			{
				result = (stemCount - 1) / 8 + 1;
			}
			operands.ReduceAssistant();
			return result;
		}
		/// <summary>
		/// Uses the same mask-length rule as HintMask.
		/// </summary>
		private int CounterMask(IconManager operands, ref int stemCount, ref bool hintFlag)
		{
			int result = 0;
			if (operands.UnregisterProject > 0)
			{
				VerticalStem(operands);
			}
			if (stemCount > 0)
			{
				result = (stemCount - 1) / 8 + 1;
			}
			operands.ReduceAssistant();
			return result;
		}

		/// <summary>
		/// Both coordinates are taken and dropped, and the path is not moved.
		/// </summary>
		private void SetCurrentPoint(IconManager operands, GraphicPath path)
		{
			operands.BuildBitmap();
			operands.BuildBitmap();
			operands.ReduceAssistant();
		}

		/// <summary>
		/// The first value taken is dropped and the second becomes x, so CheckStream receives (x,
		/// 0).
		/// </summary>
		private void HorizontalSidebearingWidth(IconManager operands, GraphicPath path)
		{
			operands.BuildBitmap();
			double x = operands.BuildBitmap();
			path.CheckStream(x, 0.0);
			operands.ReduceAssistant();
		}

		/// <summary>
		/// Takes four values: the first two are dropped, the third is y and the fourth is x, and
		/// they are passed on as (x, y).
		/// </summary>
		private void SidebearingWidth(IconManager operands, GraphicPath path)
		{
			operands.BuildBitmap();
			operands.BuildBitmap();
			double y = operands.BuildBitmap();
			double x = operands.BuildBitmap();
			path.CheckStream(x, y);
			operands.ReduceAssistant();
		}

		/// <summary>
		/// Values are taken dy first, then dx. During a flex with a free slot the delta is stored
		/// in flexPoints and never reaches the path; flexPointCount is left for othersubroutine 2
		/// to advance.
		/// </summary>
		private void RelativeMoveTo(IconManager operands, GraphicPath path, ref bool newSubPath)
		{
			double dy = operands.BuildBitmap();
			double dx = operands.BuildBitmap();
			if (inFlex && flexPointCount >= 0 && flexPointCount < 7)
			{
				flexPoints[flexPointCount] = new PdfPoint();
				flexPoints[flexPointCount].X = dx;
				flexPoints[flexPointCount].Y = dy;
			}
			else
			{
				path.CloseDirectory(dx, dy);
			}
			operands.ReduceAssistant();
		}
		/// <summary>
		/// Follows the same flex rule as RelativeMoveTo with dy fixed at 0; dx passes through float
		/// before it is stored.
		/// </summary>
		private void HorizontalMoveTo(IconManager operands, GraphicPath path, ref bool newSubPath)
		{
			double dx = operands.BuildBitmap();
			if (inFlex && flexPointCount >= 0 && flexPointCount < 7)
			{
				flexPoints[flexPointCount] = new PdfPoint();
				flexPoints[flexPointCount].X = (float)dx;
				flexPoints[flexPointCount].Y = 0.0;
			}
			else
			{
				path.CloseDirectory(dx, 0.0);
			}
			operands.ReduceAssistant();
		}
		/// <summary>
		/// Vertical counterpart of HorizontalMoveTo, with dx fixed at 0.
		/// </summary>
		private void VerticalMoveTo(IconManager operands, GraphicPath path, ref bool newSubPath)
		{
			double dy = operands.BuildBitmap();
			if (inFlex && flexPointCount >= 0 && flexPointCount < 7)
			{
				flexPoints[flexPointCount] = new PdfPoint();
				flexPoints[flexPointCount].X = 0.0;
				flexPoints[flexPointCount].Y = dy;
			}
			else
			{
				path.CloseDirectory(0.0, dy);
			}
			operands.ReduceAssistant();
		}

		/// <summary>
		/// The deltas are relative to the current point; BatchBuildPath receives dx before dy.
		/// </summary>
		private void RelativeLineTo(IconManager operands, GraphicPath path)
		{
			double dy = operands.BuildBitmap();
			double dx = operands.BuildBitmap();
			path.BatchBuildPath(dx, dy);
			operands.ReduceAssistant();
		}

		private void HorizontalLineTo(IconManager operands, GraphicPath path)
		{
			double dx = operands.BuildBitmap();
			path.BatchBuildPath(dx, 0.0);
			operands.ReduceAssistant();
		}

		private void VerticalLineTo(IconManager operands, GraphicPath path)
		{
			double dy = operands.BuildBitmap();
			path.BatchBuildPath(0.0, dy);
		}

		/// <summary>
		/// The six values are taken in reverse, so the first value taken is dy3 and the last is
		/// dx1.
		/// </summary>
		private void RelativeCurveTo(IconManager operands, GraphicPath path)
		{
			double dy3 = operands.BuildBitmap();
			double dx3 = operands.BuildBitmap();
			double dy2 = operands.BuildBitmap();
			double dx2 = operands.BuildBitmap();
			double dy1 = operands.BuildBitmap();
			double dx1 = operands.BuildBitmap();
			path.OpenPath(dx1, dy1, dx2, dy2, dx3, dy3);
			operands.ReduceAssistant();
		}

		/// <summary>
		/// While eight or more values remain, six are taken for each curve, and the last two make a
		/// closing line. With 14 values this gives two curves and then a line.
		/// </summary>
		private void CurveLine(IconManager operands, GraphicPath path)
		{
			while (operands.UnregisterProject >= 8)
			{
				double x = operands.BuildAspect();
				double y = operands.BuildAspect();
				double x2 = operands.BuildAspect();
				double y2 = operands.BuildAspect();
				double x3 = operands.BuildAspect();
				double y3 = operands.BuildAspect();
				path.OpenPath(x, y, x2, y2, x3, y3);
			}
		
			double x4 = operands.BuildAspect();
			double y4 = operands.BuildAspect();
			path.BatchBuildPath(x4, y4);
			operands.ReduceAssistant();
		}

		/// <summary>
		/// Pairs of values become lines while eight or more values remain, then six make a curve,
		/// so 10 values give two lines and one curve.
		/// </summary>
		private void LineCurve(IconManager operands, GraphicPath path)
		{
			while (operands.UnregisterProject >= 8)
			{
				double x = operands.BuildAspect();
				double y = operands.BuildAspect();
				path.BatchBuildPath(x, y);
			}
		
			double dx1 = operands.BuildAspect();
			double dy1 = operands.BuildAspect();
			double dx2 = operands.BuildAspect();
			double dy2 = operands.BuildAspect();
			double dx3 = operands.BuildAspect();
			double dy3 = operands.BuildAspect();
			path.OpenPath(dx1, dy1, dx2, dy2, dx3, dy3);
			operands.ReduceAssistant();
		}

		/// <summary>
		/// An odd count means there is one leading extra value, which is used only in the first
		/// curve and then reset to 0. Each group of four makes one curve, so 5 values give one
		/// curve that uses the extra value.
		/// </summary>
		private void VerticalVerticalCurveTo(IconManager operands, GraphicPath path)
		{
			double y = 0.0;
			if (operands.UnregisterProject % 2 == 1)
			{
				y = operands.BuildAspect();
			}
			while (operands.UnregisterProject >= 4)
			{
				double x = operands.BuildAspect();
				double x2 = operands.BuildAspect();
				double x3 = operands.BuildAspect();
				double x4 = operands.BuildAspect();
				path.OpenPath(y, x, x2, x3, 0.0, x4);
				y = 0.0;
			}
			operands.ReduceAssistant();
		}

		/// <summary>
		/// Follows the same odd-count rule as VerticalVerticalCurveTo, but the extra value goes
		/// into the second argument of the first curve.
		/// </summary>
		private void HorizontalHorizontalCurveTo(IconManager operands, GraphicPath path)
		{
			double dy1 = 0.0;
			if (operands.UnregisterProject % 2 == 1)
			{
				dy1 = operands.BuildAspect();
			}
			while (operands.UnregisterProject >= 4)
			{
				double x = operands.BuildAspect();
				double y = operands.BuildAspect();
				double x2 = operands.BuildAspect();
				double x3 = operands.BuildAspect();
				path.OpenPath(x, dy1, y, x2, x3, 0.0);
				dy1 = 0.0;
			}
			operands.ReduceAssistant();
		}

		/// <summary>
		/// The last value taken becomes the first vertical delta and the first value taken becomes
		/// the final horizontal delta, so the curve leaves vertically and arrives horizontally.
		/// </summary>
		private void VerticalHorizontalCurveTo(IconManager operands, GraphicPath path)
		{
			double y = operands.BuildBitmap();
			double y2 = operands.BuildBitmap();
			double x = operands.BuildBitmap();
			double y3 = operands.BuildBitmap();
			path.OpenPath(0.0, y3, x, y2, y, 0.0);
			operands.ReduceAssistant();
		}

		/// <summary>
		/// Mirror of VerticalHorizontalCurveTo: the curve leaves horizontally and arrives
		/// vertically.
		/// </summary>
		private void HorizontalVerticalCurveTo(IconManager operands, GraphicPath path)
		{
			double dy3 = operands.BuildBitmap();
			double x = operands.BuildBitmap();
			double y = operands.BuildBitmap();
			double x2 = operands.BuildBitmap();
			path.OpenPath(x2, 0.0, y, x, 0.0, dy3);
			operands.ReduceAssistant();
		}

		/// <summary>
		/// Takes twelve values in order with BuildAspect, six per curve, and draws them as two
		/// consecutive curves.
		/// </summary>
		private void Flex(IconManager operands, GraphicPath path)
		{
			double x = operands.BuildAspect();
			double x2 = operands.BuildAspect();
			double x3 = operands.BuildAspect();
			double y = operands.BuildAspect();
			double x4 = operands.BuildAspect();
			double y2 = operands.BuildAspect();
			path.OpenPath(x, x2, x3, y, x4, y2);
			x = operands.BuildAspect();
			x2 = operands.BuildAspect();
			x3 = operands.BuildAspect();
			y = operands.BuildAspect();
			x4 = operands.BuildAspect();
			y2 = operands.BuildAspect();
			path.OpenPath(x, x2, x3, y, x4, y2);
			operands.ReduceAssistant();
		}

		/// <summary>
		/// Seven values make two curves whose end deltas have a y of 0.
		/// </summary>
		private void HorizontalFlex(IconManager operands, GraphicPath path)
		{
			double dx1 = operands.BuildAspect();
			double x = operands.BuildAspect();
			double y = operands.BuildAspect();
			double x2 = operands.BuildAspect();
			double dx4 = operands.BuildAspect();
			double x3 = operands.BuildAspect();
			double y2 = operands.BuildAspect();
			path.OpenPath(dx1, 0.0, x, y, x2, 0.0);
			path.OpenPath(dx4, 0.0, x3, 0.0, y2, 0.0);
			operands.ReduceAssistant();
		}

		/// <summary>
		/// The direction of the final value depends on the summed deltas. If the x total is 100 and
		/// the y total is 10, the last value becomes the end x delta and the end y delta is 0.
		/// </summary>
		private void Flex1(IconManager operands, GraphicPath path)
		{
			double dx1 = operands.BuildAspect();
			double dy1 = operands.BuildAspect();
			double dx2 = operands.BuildAspect();
			double dy2 = operands.BuildAspect();
			double dx3 = operands.BuildAspect();
			double dy3 = operands.BuildAspect();
			double dx4 = operands.BuildAspect();
			double dy4 = operands.BuildAspect();
			double dx5 = operands.BuildAspect();
			double dy5 = operands.BuildAspect();
			double sumX = dx1 + dx2 + dx3 + dx4 + dx5;
			double sumY = dy1 + dy2 + dy3 + dy4 + dy5;
			double last = operands.BuildAspect();
			double x = 0.0;
			double y = 0.0;
			if (Math.Abs(sumX) > Math.Abs(sumY))
			{
				x = last;
			}
			else
			{
				y = last;
			}
			path.OpenPath(dx1, dy1, dx2, dy2, dx3, dy3);
			path.OpenPath(dx4, dy4, dx5, dy5, x, y);
			operands.ReduceAssistant();
		}

		/// <summary>
		/// Takes nine values. The first curve ends with a y delta of 0, and the second curve starts
		/// and ends with a y delta of 0, so both end points stay on the starting horizontal line.
		/// </summary>
		private void HorizontalFlex1(IconManager operands, GraphicPath path)
		{
			double dx1 = operands.BuildAspect();
			double dy1 = operands.BuildAspect();
			double dx2 = operands.BuildAspect();
			double dy2 = operands.BuildAspect();
			double dx3 = operands.BuildAspect();
			double dx4 = operands.BuildAspect();
			double dx5 = operands.BuildAspect();
			double dy5 = operands.BuildAspect();
			double dx6 = operands.BuildAspect();
			path.OpenPath(dx1, dy1, dx2, dy2, dx3, 0.0);
			path.OpenPath(dx4, 0.0, dx5, dy5, dx6, 0.0);
			operands.ReduceAssistant();
		}

		private void ClosePath(IconManager operands, GraphicPath path)
		{
			path.DisableTextFile();
		}

		private void EndChar(IconManager operands, GraphicPath path)
		{
			path.DisableTextFile();
		}
		/// <summary>
		/// Draws the base glyph, shifts with InsertBuilder, then draws the accent, all into the
		/// same path and operand stack. Once accentDepth reaches 8 nothing is drawn, which bounds
		/// chains of accents that name accented glyphs.
		/// </summary>
		private void StandardEncodingAccentedCharacter(IconManager operands, IconManager psStack, GraphicPath path, Dictionary<int, int> subroutinesInUse)
		{
			accentDepth++;
			if (accentDepth >= 8)
			{
				return;
			}
			byte[] accentCharString;
			byte[] baseCharString;
			double accentX;
			double accentY;
			ReadAccentComponents(operands, out accentCharString, out baseCharString, out accentX, out accentY);
			if (accentCharString != null && baseCharString != null)
			{
				// Both parts run at depth 0 and share the subroutine guard.
				ExecuteCharString(baseCharString, 0, operands, psStack, path, subroutinesInUse);
				path.InsertBuilder(accentX, accentY);
				ExecuteCharString(accentCharString, 0, operands, psStack, path, subroutinesInUse);
			}
			accentDepth--;
		}
		/// <summary>
		/// Needs at least four values. Extra values are removed with BuildAspect until exactly four
		/// remain, and then x, y, base code and accent code are taken in that order. With fewer
		/// than four values both programs stay null and the caller draws nothing. The codes are
		/// looked up with EnableDatabase, not TestNode.
		/// </summary>
		private void ReadAccentComponents(IconManager operands, out byte[] accentCharString, out byte[] baseCharString, out double accentX, out double accentY)
		{
			int baseCode = 0;
			int accentCode = 0;
			accentY = (accentX = 0.0);
			accentCharString = (baseCharString = null);
			if (operands.UnregisterProject >= 4)
			{
				while (operands.UnregisterProject >= 5)
				{
					operands.BuildAspect();
				}
				accentX = operands.BuildAspect();
				accentY = operands.BuildAspect();
				baseCode = (int)operands.BuildAspect();
				accentCode = (int)operands.BuildAspect();
				baseCharString = fontProgram.EnableDatabase(baseCode);
				accentCharString = fontProgram.EnableDatabase(accentCode);
			}
		}

		private void ReturnFromSubroutine()
		{
		}

		/// <summary>
		/// The number is taken even when the call is refused. A number already in subroutinesInUse
		/// is skipped, so a subroutine that reaches itself, directly or through others, runs only
		/// once. It is removed afterwards so that a later, separate call still works.
		/// </summary>
		private void CallSubroutine(int depth, IconManager operands, IconManager psStack, GraphicPath path, Dictionary<int, int> subroutinesInUse)
		{
			int subroutine = (int)operands.BuildBitmap();
			if (subroutinesInUse.ContainsKey(subroutine))
			{
				return;
			}
			subroutinesInUse[subroutine] = subroutine;
			// A missing subroutine draws nothing, but its number is still removed from the guard
			// below.
			byte[] subroutineCode = fontProgram.NavigateToolbox(subroutine);
			if (subroutineCode != null)
			{
				ExecuteCharString(subroutineCode, depth, operands, psStack, path, subroutinesInUse);
			}
			subroutinesInUse.Remove(subroutine);
		}
		/// <summary>
		/// Takes the othersubroutine number and then drops one more value. Numbers other than 0-3
		/// consume only these two values.
		/// </summary>
		private void CallOtherSubroutine(IconManager operands, IconManager psStack, GraphicPath path)
		{
			int otherSubroutine = (int)operands.BuildBitmap();
			operands.BuildBitmap();
			switch (otherSubroutine)
			{
			// Ends a flex: with all seven points collected, it builds two curves. Slot 0 was never
			// applied to the path, so it is folded into the first control point, and the later
			// slots are relative to the previous point. The end coordinates are then pushed onto
			// psStack for later pops.
			case 0:
				{
					int endY = (int)operands.BuildBitmap();
					int endX = (int)operands.BuildBitmap();
					// The third value taken here is dropped.
					operands.BuildBitmap();
					if (flexPointCount == 7)
					{
						double x = flexPoints[0].X;
						double y = flexPoints[0].Y;
						double x2 = x + flexPoints[1].X;
						double y2 = y + flexPoints[1].Y;
						double x3 = flexPoints[2].X;
						double y3 = flexPoints[2].Y;
						double x4 = flexPoints[3].X;
						double y4 = flexPoints[3].Y;
						path.OpenPath(x2, y2, x3, y3, x4, y4);
						x2 = flexPoints[4].X;
						y2 = flexPoints[4].Y;
						x3 = flexPoints[5].X;
						y3 = flexPoints[5].Y;
						x4 = flexPoints[6].X;
						y4 = flexPoints[6].Y;
						path.OpenPath(x2, y2, x3, y3, x4, y4);
					}
					// Flex state is reset even when fewer than seven points arrived, in which case
					// no curve was drawn.
					inFlex = false;
					flexPointCount = 0;
					psStack.EnableStub(endY);
					psStack.EnableStub(endX);
					break;
				}
			// Starts collecting flex points at slot 0.
			case 1:
				inFlex = true;
				flexPointCount = 0;
				break;
			case 2:
				flexPointCount++;
				break;
			// Pushes 3 so that the next pop returns 3 to the operand stack.
			case 3:
				psStack.EnableStub(3.0);
				break;
			}
		}

		/// <summary>
		/// Moves one value from psStack to the operands. An empty psStack yields 0, so the operand
		/// stack still grows by one.
		/// </summary>
		private void PopFromPostScriptStack(IconManager operands, IconManager psStack)
		{
			if (psStack.UnregisterProject > 0)
			{
				double value = psStack.BuildBitmap();
				operands.EnableStub(value);
			}
			else
			{
				operands.EnableStub(0.0);
			}
		}

		/// <summary>
		/// The logic and comparison operators push 1.0 for true and 0.0 for false, and any non-zero
		/// value counts as true.
		/// </summary>
		private void And(IconManager operands)
		{
			double first = operands.BuildBitmap();
			if (operands.BuildBitmap() != 0.0 && first != 0.0)
			{
				operands.EnableStub(1.0);
			}
			else
			{
				operands.EnableStub(0.0);
			}
		}

		private void Or(IconManager operands)
		{
			double first = operands.BuildBitmap();
			if (operands.BuildBitmap() != 0.0 || first != 0.0)
			{
				operands.EnableStub(1.0);
			}
			else
			{
				operands.EnableStub(0.0);
			}
		}
		private void Not(IconManager operands)
		{
			if (operands.BuildBitmap() != 0.0)
			{
				operands.EnableStub(0.0);
			}
			else
			{
				operands.EnableStub(1.0);
			}
		}

		private void Equal(IconManager operands)
		{
			double first = operands.BuildBitmap();
			if (operands.BuildBitmap() == first)
			{
				operands.EnableStub(1.0);
			}
			else
			{
				operands.EnableStub(0.0);
			}
		}

		/// <summary>
		/// Takes four values. If the second value taken is less than or equal to the first, it
		/// pushes the fourth value taken; otherwise it pushes the third.
		/// </summary>
		private void IfElse(IconManager operands)
		{
			double value2 = operands.BuildBitmap();
			double value1 = operands.BuildBitmap();
			double second = operands.BuildBitmap();
			double first = operands.BuildBitmap();
			if (value1 <= value2)
			{
				operands.EnableStub(first);
			}
			else
			{
				operands.EnableStub(second);
			}
		}

		/// <summary>
		/// The index is taken before the value, and an index outside 0..63 drops the value.
		/// </summary>
		private void Put(IconManager operands)
		{
			int index = (int)operands.BuildBitmap();
			double value = operands.BuildBitmap();
			if (index >= 0 && index < transientArray.Length)
			{
				transientArray[index] = value;
			}
		}

		/// <summary>
		/// An index outside the array pushes nothing, so the stack ends one value shorter.
		/// </summary>
		private void Get(IconManager operands)
		{
			int index = (int)operands.BuildBitmap();
			if (index >= 0 && index < transientArray.Length)
			{
				operands.EnableStub(transientArray[index]);
			}
		}

		private void Abs(IconManager operands)
		{
			double value = operands.BuildBitmap();
			operands.EnableStub(Math.Abs(value));
		}

		private void Add(IconManager operands)
		{
			double second = operands.BuildBitmap();
			double first = operands.BuildBitmap();
			operands.EnableStub(first + second);
		}
		private void Subtract(IconManager operands)
		{
			double second = operands.BuildBitmap();
			double first = operands.BuildBitmap();
			operands.EnableStub(first - second);
		}

		/// <summary>
		/// Division by zero pushes 0 rather than an infinity. Otherwise the second value taken is
		/// divided by the first, so taking 2 and then 7 pushes 3.5.
		/// </summary>
		private void Divide(IconManager operands)
		{
			double divisor = operands.BuildBitmap();
			double dividend = operands.BuildBitmap();
			if (divisor == 0.0)
			{
				operands.EnableStub(0.0);
			}
			else
			{
				operands.EnableStub(dividend / divisor);
			}
		}
		private void Negate(IconManager operands)
		{
			double value = operands.BuildBitmap();
			operands.EnableStub(-value);
		}

		/// <summary>
		/// Creates a fresh Random on each call; a zero draw becomes 1, so results lie in (0, 1].
		/// </summary>
		private void RandomValue(IconManager operands)
		{
			float f = (float)new Random().NextDouble();
			if (f == 0f)
			{
				f = 1f;
			}
			double value = f;
			operands.EnableStub(value);
		}

		private void Multiply(IconManager operands)
		{
			double second = operands.BuildBitmap();
			double first = operands.BuildBitmap();
			operands.EnableStub(first * second);
		}

		/// <summary>
		/// Negative inputs are clamped to 0, and the root passes through float before it is pushed.
		/// </summary>
		private void SquareRoot(IconManager operands)
		{
			double value = operands.BuildBitmap();
			if (value < 0.0)
			{
				value = 0.0;
			}
			operands.EnableStub((float)Math.Sqrt(value));
		}

		private void Drop(IconManager operands)
		{
			operands.BuildBitmap();
		}

		private void Exchange(IconManager operands)
		{
			double top = operands.BuildBitmap();
			double below = operands.BuildBitmap();
			operands.EnableStub(top);
			operands.EnableStub(below);
		}
		/// <summary>
		/// An index outside the current depth falls back to 0. The value is read at position Count
		/// - index - 1, so index 0 reads the last slot.
		/// </summary>
		private void Index(IconManager operands)
		{
			int index = (int)operands.BuildBitmap();
			if (index < 0 || index >= operands.UnregisterProject)
			{
				index = 0;
			}
			double value = operands[operands.UnregisterProject - index - 1];
			operands.EnableStub(value);
		}
		/// <summary>
		/// count is taken after shift, and both values are consumed even when a count of zero or
		/// less rolls nothing.
		/// </summary>
		private void Roll(IconManager operands)
		{
			int shift = (int)operands.BuildBitmap();
			int count = (int)operands.BuildBitmap();
			if (count > 0)
			{
				operands.CloneResource(count, shift);
			}
		}

		private void Duplicate(IconManager operands)
		{
			operands.EnableStub(operands.DeleteGroup());
		}
	}
}
