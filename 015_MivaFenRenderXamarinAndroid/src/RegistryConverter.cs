/*
 * Turns a byte-coded glyph program into path operations. Operands are decoded and queued on a
 * MethodStream, and operator bytes drive moves, lines, curves and closes on an
 * ExtensibleGraphicPath. CloneLine resets the per-glyph state, runs Interpret on the glyph's
 * bytes, then scales the path by 1/DeleteTemplate and adds the result to a GlyphDefinition.
 * Interpret recurses through CallSubroutine and AccentedCharacter, and every nested program shares
 * one operand stack, one auxiliary stack and the path. The flex fields are switched on and off by
 * CallOtherSubroutine and filled by the move handlers, so those calls must come in that order
 * within a glyph.
 */
using System;
using System.Collections.Generic;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Xamarin.Android
{
	internal class RegistryConverter
	{
		/// <summary>
		/// Set of subroutine numbers that are being interpreted right now, with key and value both
		/// equal to the number; CallSubroutine adds an entry before it descends and removes it
		/// afterwards.
		/// </summary>
		private Dictionary<int, int> activeSubroutines;
		/// <summary>
		/// Nesting counter for AccentedCharacter, reset to zero for each glyph in CloneLine.
		/// </summary>
		private int accentDepth;
		private byte[] buffer;
		private OptionsDesigner font;
		private double[] transientArray;
		/// <summary>
		/// While true, the move handlers record their deltas into flexPoints instead of moving the
		/// path; CallOtherSubroutine sets it with other-subroutine 1 and clears it with 0.
		/// </summary>
		private bool flexInProgress;
		/// <summary>
		/// Seven slots of deltas gathered during a flex; slot 0 acts as a reference point that is
		/// added to slot 1 when the curves are built.
		/// </summary>
		private PdfPoint[] flexPoints;
		/// <summary>
		/// Slot index for the next recorded flex delta. Only other-subroutine 2 advances it, so
		/// consecutive moves without that call overwrite the same slot.
		/// </summary>
		private int flexPointCount;

		/// <summary>
		/// Holds only the font reference; all per-glyph state is reset in CloneLine, so one
		/// instance can convert glyphs one after another.
		/// </summary>
		internal RegistryConverter(OptionsDesigner font)
		{
			this.font = font;
			buffer = new byte[32];
			transientArray = new double[64];
			flexPoints = new PdfPoint[7];
			activeSubroutines = new Dictionary<int, int>();
		}

		/// <summary>
		/// Builds one glyph outline into the caller's path and wraps it in a GlyphDefinition. An
		/// empty definition comes back for codes 256 and above, or when the font returns no bytes
		/// for the code.
		/// </summary>
		internal GlyphDefinition CloneLine(int glyphCode, ExtensibleGraphicPath path)
		{
			GlyphDefinition glyph = new GlyphDefinition();

			if (glyphCode >= 256)
			{
				return glyph;
			}

			byte[] charString = font.ClosePlugin(glyphCode);

			if (charString != null)
			{
				// Clearing the per-glyph state keeps a previous glyph's active subroutines, accent
				// nesting or unfinished flex from carrying into this one.
				activeSubroutines.Clear();
				accentDepth = 0;
				
				flexInProgress = false;
				flexPointCount = 0;

				path.TestDisk();

				// Fresh stacks for each glyph, so operands left over from an earlier glyph never
				// reach this program.
				MethodStream operandStack = new MethodStream();
				MethodStream otherSubroutineStack = new MethodStream();

				Interpret(charString, 0, operandStack, otherSubroutineStack, path, activeSubroutines);

				// The same factor is applied on both axes: with a DeleteTemplate of 1000 the
				// factor is 0.001, so a coordinate of 500 becomes 0.5.
				PdfMatrix scale = new PdfMatrix(1d / font.DeleteTemplate, 0, 0, 1d / font.DeleteTemplate, 0, 0);

				path.CloneLine(scale);

				glyph.SelectSymbol.Add(path.LoadPackage());
			}
			
			return glyph;
		}

		/// <summary>
		/// Walks the bytes once, decoding operands onto the stack and dispatching operators; the
		/// layout matches the Type 1 charstring encoding. Nested calls reuse the same stack,
		/// otherStack, path and subroutine set, so values pushed by a caller are visible to a
		/// subroutine, and the other way round.
		/// </summary>
		private void Interpret(byte[] charString, int startIndex, MethodStream stack, MethodStream otherStack, ExtensibleGraphicPath path, Dictionary<int, int> subroutines)
		{
			bool firstMove = true;
			int code = 0;
			double number = 0;

			for (int i = 0; i < charString.Length; ++i)
			{
				code = charString[i];

				// Single-byte operand with value code − 139: byte 32 gives −107, 139 gives 0 and
				// 246 gives 107.
				if (code >= 32 && code <= 246)
				{
					number = code - 139;
					stack.ViewQueue(number);
				}
				else if (code >= 247 && code <= 250)
				{
					// Two-byte positive operand, (code − 247) × 256 + next + 108: bytes 247 0 give
					// 108, and 250 255 give 3 × 256 + 255 + 108 = 1131.
					if (i + 1 < charString.Length)
					{
						int next = charString[i + 1];
						number = (code - 247) * 256 + next + 108;
						stack.ViewQueue(number);
						i += 1;
					}
					else
					{
						// A truncated operand calls ReduceSymbol on the stack and stops decoding
						// this program.
						stack.ReduceSymbol();
						break;
					}
				}
				else if (code >= 251 && code <= 254)
				{
					// Two-byte negative operand that mirrors the previous range: bytes 251 0 give
					// −108, and 254 255 give −1131.
					if (i + 1 < charString.Length)
					{
						int next = charString[i + 1];
						number = -(code - 251) * 256 - next - 108;
						stack.ViewQueue(number);
						i += 1;
					}
					else
					{
						stack.ReduceSymbol();
						break;
					}
				}
				else
				{
					switch (code)
					{
						// These operator codes are accepted and ignored; any byte that matches no
						// case is likewise skipped without touching either stack.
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
							// The four bytes after 255 form a big-endian 32-bit value. The shifts
							// are done in int, so a first byte of 0x80 or higher yields a negative
							// number; for example FF FF FF FF gives −1.
							if (i + 4 < charString.Length)
							{
								number = (charString[i + 1] << 24) + (charString[i + 2] << 16) + (charString[i + 3] << 8) + charString[i + 4];
							}
							else
							{
								// With fewer than four bytes left, the operand is not pushed and
								// ReduceSymbol is called on the stack.
								stack.ReduceSymbol();
								break;
							}

							stack.ViewQueue(number);
							// Skips the four operand bytes; the loop's own increment moves past
							// the 255 itself.
							i += 4;
							break;
						case 28:
							if (i + 2 < charString.Length)
							{
								// The two bytes are read as a signed 16-bit value through the
								// short cast, so FF FE gives −2 rather than 65534.
								number = (short)((charString[i + 1] << 8) + charString[i + 2]);
								stack.ViewQueue(number);
								i += 2;
							}
							else
							{
								stack.ReduceSymbol();
							}
							break;
						case 1:
							// Codes 1 and 18 both go to the horizontal hint handler.
							HorizontalStem(stack);
							break;
						case 3:
							VerticalStem(stack);
							break;
						case 4:
							VerticalMoveTo(stack, path, ref firstMove);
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
						case 9:
							ClosePath(stack, path);
							break;
						case 10:
							// The subroutine number is the top operand; CallSubroutine handles the
							// guard against re-entry.
							CallSubroutine(startIndex, stack, otherStack, path, subroutines);
							break;
						case 11:
							ReturnFromSubroutine();
							break;
						case 12:
							// Escape byte: the next byte picks a second-level operator. Unknown
							// second bytes are ignored, and i is advanced past the second byte in
							// every case.
							if (i + 1 < charString.Length)
							{
								switch (charString[i + 1])
								{
									case 1:
										VerticalStem3(stack);
										break;
									case 2:
										HorizontalStem3(stack);
										break;
									case 6:
										// Accent composition takes its operands from the current
										// stack and interprets two more programs into the same
										// path.
										AccentedCharacter(stack, otherStack, path, subroutines);
										break;
									case 7:
										SideBearingWidth(stack, path);
										break;
									case 12:
										Divide(stack);
										break;
									case 16:
										// Other-subroutine calls leave their results on
										// otherStack, and a later 12 17 moves one of them back to
										// the operand stack.
										CallOtherSubroutine(stack, otherStack, path);
										break;
									case 17:
										PopOtherResult(stack, otherStack);
										break;
									case 33:
										SetCurrentPoint(stack, path);
										break;
								}

								i += 1;
							}
							else
							{
								stack.ReduceSymbol();
							}
							break;
						case 13:
							// Sets the starting offset from the side bearing before anything is
							// drawn.
							HorizontalSideBearingWidth(stack, path);
							break;
						case 14:
							EndCharacter(stack, path);
							break;
						case 18:
							HorizontalStem(stack);
							break;
						case 21:
							RelativeMoveTo(stack, path, ref firstMove);
							break;
						case 22:
							HorizontalMoveTo(stack, path, ref firstMove);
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
		/// Hints do not change the outline here: the two operands are read and ReduceSymbol is
		/// called, as after most operators in this class.
		/// </summary>
		private void HorizontalStem(MethodStream stack)
		{
			double height = stack.ToggleView();
			double position = stack.ToggleView();

			stack.ReduceSymbol();
		}

		/// <summary>
		/// Three-stem form of the hint; its six operands are read in reverse pairs and, like the
		/// single-stem form, leave the path untouched.
		/// </summary>
		private void HorizontalStem3(MethodStream stack)
		{
			double height3 = stack.ToggleView();
			double position3 = stack.ToggleView();
			double height2 = stack.ToggleView();
			double position2 = stack.ToggleView();
			double height1 = stack.ToggleView();
			double position1 = stack.ToggleView();

			stack.ReduceSymbol();

		}

		private void VerticalStem(MethodStream stack)
		{
			double width = stack.ToggleView();
			double position = stack.ToggleView();

			stack.ReduceSymbol();

		}
		
		private void VerticalStem3(MethodStream stack)
		{
			double width3 = stack.ToggleView();
			double position3 = stack.ToggleView();
			double width2 = stack.ToggleView();
			double position2 = stack.ToggleView();
			double width1 = stack.ToggleView();
			double position1 = stack.ToggleView();

			stack.ReduceSymbol();
		}

		private int HintMask(MethodStream stack, ref int hintCount, ref bool hasHints)
		{
			int maskSize = 0;

			if (stack.IncreaseControl > 0)
			{
				// if stack isn't empty, morph it into a hintmask
				VerticalStem(stack);
			}

			if (hintCount > 0)
			{
				maskSize = ((hintCount - 1) / 8) + 1; // size of mask in bytes
			}

			stack.ReduceSymbol();
			return maskSize;
		}

		private int CounterMask(MethodStream stack, ref int hintCount, ref bool hasHints)
		{
			int maskSize = 0;

			if (stack.IncreaseControl > 0)
			{
				// if stack isn't empty, morph it into a hintmask
				VerticalStem(stack);
			}

			if (hintCount > 0)
			{
				maskSize = ((hintCount - 1) / 8) + 1; // size of mask in bytes
			}

			stack.ReduceSymbol();
			return maskSize;
		}

		/// <summary>
		/// The point is read off the stack but not applied to the path.
		/// </summary>
		private void SetCurrentPoint(MethodStream stack, ExtensibleGraphicPath path)
		{
			double y = stack.ToggleView();
			double x = stack.ToggleView();

			stack.ReduceSymbol();
		}

		/// <summary>
		/// Operands are read last-first, so width comes off before the side bearing. Only the side
		/// bearing reaches the path, as an x offset with y fixed at 0.
		/// </summary>
		private void HorizontalSideBearingWidth(MethodStream stack, ExtensibleGraphicPath path)
		{
			double width = stack.ToggleView();
			double sideBearing = stack.ToggleView();

			path.ToggleDisk(sideBearing, 0);

			stack.ReduceSymbol();
		}

		/// <summary>
		/// Four-operand form of the same step: both side-bearing coordinates go to the path, and
		/// the widths are read only to consume them.
		/// </summary>
		private void SideBearingWidth(MethodStream stack, ExtensibleGraphicPath path)
		{
			double widthY = stack.ToggleView();
			double widthX = stack.ToggleView();
			double sideBearingY = stack.ToggleView();
			double sideBearingX = stack.ToggleView();

			path.ToggleDisk(sideBearingX, sideBearingY);

			stack.ReduceSymbol();
		}

		/// <summary>
		/// During a flex the delta is stored in the current slot instead of moving the path; the
		/// bounds check keeps an index outside 0–6 from writing past the seven slots. Otherwise
		/// NavigateClient receives the delta.
		/// </summary>
		private void RelativeMoveTo(MethodStream stack, ExtensibleGraphicPath path, ref bool firstMove)
		{
			double dy = stack.ToggleView();
			double dx = stack.ToggleView();

			if (flexInProgress && flexPointCount >= 0 && flexPointCount < 7)
			{
				flexPoints[flexPointCount] = new PdfPoint();
				flexPoints[flexPointCount].X = dx;
				flexPoints[flexPointCount].Y = dy;
			}
			else
			{
				path.NavigateClient(dx, dy);
			}

			stack.ReduceSymbol();
		}

		/// <summary>
		/// Horizontal-only move: y is 0 both when a flex slot is recorded and when the path moves.
		/// </summary>
		private void HorizontalMoveTo(MethodStream stack, ExtensibleGraphicPath path, ref bool firstMove)
		{
			double dx = stack.ToggleView();

			if (flexInProgress && flexPointCount >= 0 && flexPointCount < 7)
			{
				flexPoints[flexPointCount] = new PdfPoint();
				flexPoints[flexPointCount].X = (float)dx;
				flexPoints[flexPointCount].Y = 0;
			}
			else
			{
				path.NavigateClient(dx, 0);
			}

			stack.ReduceSymbol();
		}

		/// <summary>
		/// Vertical-only move that mirrors HorizontalMoveTo, with x fixed at 0.
		/// </summary>
		private void VerticalMoveTo(MethodStream stack, ExtensibleGraphicPath path, ref bool firstMove)
		{
			double dy = stack.ToggleView();

			if (flexInProgress && flexPointCount >= 0 && flexPointCount < 7)
			{
				flexPoints[flexPointCount] = new PdfPoint();
				flexPoints[flexPointCount].X = 0;
				flexPoints[flexPointCount].Y = dy;
			}
			else
			{
				path.NavigateClient(0, dy);
			}
					
			stack.ReduceSymbol();
		}

		/// <summary>
		/// dy is taken before dx, matching the last-first order used throughout.
		/// </summary>
		private void RelativeLineTo(MethodStream stack, ExtensibleGraphicPath path)
		{
			double dy = stack.ToggleView();
			double dx = stack.ToggleView();

			path.OpenContext(dx, dy);

			stack.ReduceSymbol();
		}

		/// <summary>
		/// Line with a y delta of 0.
		/// </summary>
		private void HorizontalLineTo(MethodStream stack, ExtensibleGraphicPath path)
		{
			double dx = stack.ToggleView();

			path.OpenContext(dx, 0);

			stack.ReduceSymbol();
		}

		/// <summary>
		/// Line with an x delta of 0.
		/// </summary>
		private void VerticalLineTo(MethodStream stack, ExtensibleGraphicPath path)
		{
			double dy = stack.ToggleView();

			path.OpenContext(0, dy);
		}

		/// <summary>
		/// Curve from three delta pairs, read last-first, so the values reach ChangeDomain in the
		/// order dx1 dy1 dx2 dy2 dx3 dy3 in which they appear in the bytes.
		/// </summary>
		private void RelativeCurveTo(MethodStream stack, ExtensibleGraphicPath path)
		{
			double dy3 = stack.ToggleView();
			double dx3 = stack.ToggleView();
			double dy2 = stack.ToggleView();
			double dx2 = stack.ToggleView();
			double dy1 = stack.ToggleView();
			double dx1 = stack.ToggleView();

			path.ChangeDomain(dx1, dy1, dx2, dy2, dx3, dy3);
			stack.ReduceSymbol();
		}

		private void CurveThenLine(MethodStream stack, ExtensibleGraphicPath path)
		{
			while (stack.IncreaseControl >= 8)
			{
				double dx1 = stack.CloneLine();
				double dy1 = stack.CloneLine();
				double dx2 = stack.CloneLine();
				double dy2 = stack.CloneLine();
				double dx3 = stack.CloneLine();
				double dy3 = stack.CloneLine();

				path.ChangeDomain(dx1, dy1, dx2, dy2, dx3, dy3);
			}

			double dx = stack.CloneLine();
			double dy = stack.CloneLine();

			path.OpenContext(dx, dy);

			stack.ReduceSymbol();
		}

		private void LineThenCurve(MethodStream stack, ExtensibleGraphicPath path)
		{
			while (stack.IncreaseControl >= 8)
			{
				double dx = stack.CloneLine();
				double dy = stack.CloneLine();

				path.OpenContext(dx, dy);
			}

			double dx1 = stack.CloneLine();
			double dy1 = stack.CloneLine();
			double dx2 = stack.CloneLine();
			double dy2 = stack.CloneLine();
			double dx3 = stack.CloneLine();
			double dy3 = stack.CloneLine();

			path.ChangeDomain(dx1, dy1, dx2, dy2, dx3, dy3);

			stack.ReduceSymbol();
		}

		private void VerticalVerticalCurveTo(MethodStream stack, ExtensibleGraphicPath path)
		{
			double dx1 = 0;

			if (stack.IncreaseControl % 2 == 1)
			{
				dx1 = stack.CloneLine();
			}

			while (stack.IncreaseControl >= 4)
			{
				double dy1 = stack.CloneLine();
				double dx2 = stack.CloneLine();
				double dy2 = stack.CloneLine();
				double dy3 = stack.CloneLine();

				path.ChangeDomain(dx1, dy1, dx2, dy2, 0, dy3);
				dx1 = 0;
			}

			stack.ReduceSymbol();
		}

		private void HorizontalHorizontalCurveTo(MethodStream stack, ExtensibleGraphicPath path)
		{
			double dy1 = 0;

			if (stack.IncreaseControl % 2 == 1)
			{
				dy1 = stack.CloneLine();
			}

			while (stack.IncreaseControl >= 4)
			{
				double dx1 = stack.CloneLine();
				double dx2 = stack.CloneLine();
				double dy2 = stack.CloneLine();
				double dx3 = stack.CloneLine();

				path.ChangeDomain(dx1, dy1, dx2, dy2, dx3, 0);
				dy1 = 0;
			}

			stack.ReduceSymbol();
		}

		/// <summary>
		/// Code 30: the first control delta is vertical and the end delta horizontal, so zeros fill
		/// dx1 and dy3. Operands 10 20 30 40 give ChangeDomain(0, 10, 20, 30, 40, 0).
		/// </summary>
		private void VerticalHorizontalCurveTo(MethodStream stack, ExtensibleGraphicPath path)
		{
			double dx3 = stack.ToggleView();
			double dy2 = stack.ToggleView();
			double dx2 = stack.ToggleView();
			double dy1 = stack.ToggleView();

			path.ChangeDomain(0, dy1, dx2, dy2, dx3, 0);
			stack.ReduceSymbol();
		}

		/// <summary>
		/// Code 31: the first delta is horizontal and the end delta vertical. Operands 10 20 30 40
		/// give ChangeDomain(10, 0, 20, 30, 0, 40).
		/// </summary>
		private void HorizontalVerticalCurveTo(MethodStream stack, ExtensibleGraphicPath path)
		{
			double dy3 = stack.ToggleView();
			double dy2 = stack.ToggleView();
			double dx2 = stack.ToggleView();
			double dx1 = stack.ToggleView();

			path.ChangeDomain(dx1, 0, dx2, dy2, 0, dy3);

			stack.ReduceSymbol();
		}

		private void Flex(MethodStream stack, ExtensibleGraphicPath path)
		{
			double dx1 = stack.CloneLine();
			double dy1 = stack.CloneLine();
			double dx2 = stack.CloneLine();
			double dy2 = stack.CloneLine();
			double dx3 = stack.CloneLine();
			double dy3 = stack.CloneLine();

			path.ChangeDomain(dx1, dy1, dx2, dy2, dx3, dy3);

			dx1 = stack.CloneLine();
			dy1 = stack.CloneLine();
			dx2 = stack.CloneLine();
			dy2 = stack.CloneLine();
			dx3 = stack.CloneLine();
			dy3 = stack.CloneLine();

			path.ChangeDomain(dx1, dy1, dx2, dy2, dx3, dy3);

			stack.ReduceSymbol();
		}

		private void HorizontalFlex(MethodStream stack, ExtensibleGraphicPath path)
		{
			double dx1 = stack.CloneLine();
			double dx2 = stack.CloneLine();
			double dy2 = stack.CloneLine();
			double dx3 = stack.CloneLine();
			double dx4 = stack.CloneLine();
			double dx5 = stack.CloneLine();
			double dx6 = stack.CloneLine();

			path.ChangeDomain(dx1, 0, dx2, dy2, dx3, 0);
			path.ChangeDomain(dx4, 0, dx5, 0, dx6, 0);

			stack.ReduceSymbol();
		}

		private void Flex1(MethodStream stack, ExtensibleGraphicPath path)
		{
			double dx1 = stack.CloneLine();
			double dy1 = stack.CloneLine();
			double dx2 = stack.CloneLine();
			double dy2 = stack.CloneLine();
			double dx3 = stack.CloneLine();
			double dy3 = stack.CloneLine();
			double dx4 = stack.CloneLine();
			double dy4 = stack.CloneLine();
			double dx5 = stack.CloneLine();
			double dy5 = stack.CloneLine();
			
			double sumX = dx1 + dx2 + dx3 + dx4 + dx5;
			double sumY = dy1 + dy2 + dy3 + dy4 + dy5;
			double last = stack.CloneLine();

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

			path.ChangeDomain(dx1, dy1, dx2, dy2, dx3, dy3);
			path.ChangeDomain(dx4, dy4, dx5, dy5, dx6, dy6);
			stack.ReduceSymbol();
		}

		private void HorizontalFlex1(MethodStream stack, ExtensibleGraphicPath path)
		{
			double dx1 = stack.CloneLine();
			double dy1 = stack.CloneLine();
			double dx2 = stack.CloneLine();
			double dy2 = stack.CloneLine();
			double dx3 = stack.CloneLine();
			double dx4 = stack.CloneLine();
			double dx5 = stack.CloneLine();
			double dy5 = stack.CloneLine();
			double dx6 = stack.CloneLine();

			path.ChangeDomain(dx1, dy1, dx2, dy2, dx3, 0);
			path.ChangeDomain(dx4, 0, dx5, dy5, dx6, 0);

			stack.ReduceSymbol();
		}

		/// <summary>
		/// Closes the current subpath and leaves the stack as it is.
		/// </summary>
		private void ClosePath(MethodStream stack, ExtensibleGraphicPath path)
		{
			path.ConnectStub();
		}

		/// <summary>
		/// Makes the same path call as ClosePath.
		/// </summary>
		private void EndCharacter(MethodStream stack, ExtensibleGraphicPath path)
		{
			path.ConnectStub();
		}
		
		/// <summary>
		/// Draws a base glyph and then an accent glyph into the same path, shifting by the accent
		/// offset between them. Once the counter reaches 8 the call returns without drawing, which
		/// bounds programs whose accents lead to further accents.
		/// </summary>
		private void AccentedCharacter(MethodStream stack, MethodStream otherStack, ExtensibleGraphicPath path, Dictionary<int, int> subroutines)
		{
			accentDepth += 1;
			
			if (accentDepth >= 8)
			{
				return;
			}

			byte[] accentCharString, baseCharString;
			double accentX, accentY;

			ReadAccentComponents(stack, out accentCharString, out baseCharString, out accentX, out accentY);

			if (accentCharString != null && baseCharString != null)
			{
				// Draw the base character, then the accent at its offset.
				Interpret(baseCharString, 0, stack, otherStack, path, subroutines);
				path.SelectNode(accentX, accentY);
				Interpret(accentCharString, 0, stack, otherStack, path, subroutines);
			}
			
			accentDepth -= 1;
		}

		/// <summary>
		/// With fewer than four operands both outputs stay null and nothing is drawn. Otherwise
		/// extra values are removed one at a time until four remain; those are taken, in this
		/// order, as accent x, accent y, base code and accent code, and both codes are looked up
		/// through DisposeBookmark.
		/// </summary>
		private void ReadAccentComponents(MethodStream stack, out byte[] accentCharString, out byte[] baseCharString, out double accentX, out double accentY)
		{
			int accentCode = 0;
			int baseCode = 0;
			accentX = accentY = 0;
			accentCharString = baseCharString = null;
			
			if (stack.IncreaseControl >= 4)
			{
				while (stack.IncreaseControl >= 5)
				{
					stack.CloneLine();
				}

				accentX = stack.CloneLine();
				accentY = stack.CloneLine();
				baseCode = (int)stack.CloneLine();
				accentCode = (int)stack.CloneLine();

				baseCharString = font.DisposeBookmark(baseCode);
				accentCharString = font.DisposeBookmark(accentCode);
			}
		}

		/// <summary>
		/// A subroutine program ends when Interpret runs out of its bytes, so this operator needs
		/// no action.
		/// </summary>
		private void ReturnFromSubroutine()
		{
		}

		/// <summary>
		/// A number already in the active set is skipped: if 5 calls 7 and 7 calls 5, the inner
		/// call to 5 returns at once. The entry is removed afterwards, so later calls to the same
		/// number in sequence still run, and the body uses the shared stack and path, passing
		/// operands both ways.
		/// </summary>
		private void CallSubroutine(int startIndex, MethodStream stack, MethodStream otherStack, ExtensibleGraphicPath path, Dictionary<int, int> subroutines)
		{
			int subroutine = (int)stack.ToggleView();

			if (subroutines.ContainsKey(subroutine))
			{
				return;
			}

			subroutines[subroutine] = subroutine;

			byte[] charString = font.ProcessAction(subroutine);

			if (charString != null)
			{
				Interpret(charString, startIndex, stack, otherStack, path, subroutines);
			}

			subroutines.Remove(subroutine);
		}
		
		/// <summary>
		/// The other-subroutine number is read first and the argument count second. The count is
		/// discarded, and each case reads the fixed operands it needs.
		/// </summary>
		private void CallOtherSubroutine(MethodStream stack, MethodStream otherStack, ExtensibleGraphicPath path)
		{
			int otherSubroutine = (int)stack.ToggleView();
			stack.ToggleView();

			switch (otherSubroutine)
			{
				// Ends a flex: reads end y, end x and the flex height. When all seven slots were
				// counted it draws two curves from them; it then clears the flex state and pushes
				// the end point onto otherStack for two later 12 17 reads.
				case 0:
					int endY = (int)stack.ToggleView();
					int endX = (int)stack.ToggleView();
					double flexHeight = stack.ToggleView();

					if (flexPointCount == 7)
					{
						double referenceX = flexPoints[0].X;
						double referenceY = flexPoints[0].Y;

						// Only the first curve's opening delta is offset by the reference in slot
						// 0; the other slots are passed as recorded.
						double x1 = referenceX + flexPoints[1].X;
						double y1 = referenceY + flexPoints[1].Y;
						double x2 = flexPoints[2].X;
						double y2 = flexPoints[2].Y;
						double x3 = flexPoints[3].X;
						double y3 = flexPoints[3].Y;

						path.ChangeDomain(x1, y1, x2, y2, x3, y3);

						x1 = flexPoints[4].X;
						y1 = flexPoints[4].Y;

						x2 = flexPoints[5].X;
						y2 = flexPoints[5].Y;
						x3 = flexPoints[6].X;
						y3 = flexPoints[6].Y;

						path.ChangeDomain(x1, y1, x2, y2, x3, y3);
					}

					flexInProgress = false;
					flexPointCount = 0;
					otherStack.ViewQueue(endY);
					otherStack.ViewQueue(endX);
					break;
				case 1:
					// Starts a flex, so the moves that follow are recorded rather than drawn.
					flexInProgress = true;
					flexPointCount = 0;
					break;
				case 2:
					// Advances to the next slot, so only moves separated by this call fill
					// distinct slots.
					flexPointCount += 1;
					break;
				case 3:
					// Pushes 3 for a following 12 17 to return.
					otherStack.ViewQueue(3);
					break;
			}
		}

		/// <summary>
		/// Moves one value from otherStack to the operand stack; when otherStack is empty it pushes
		/// 0, so the program always gets an operand.
		/// </summary>
		private void PopOtherResult(MethodStream stack, MethodStream otherStack)
		{
			if (otherStack.IncreaseControl > 0)
			{
				double value = otherStack.ToggleView();
				stack.ViewQueue(value);
			}
			else
			{
				stack.ViewQueue(0);
			}
		}

		private void And(MethodStream stack)
		{
			double second = stack.ToggleView();
			double first = stack.ToggleView();

			if (first != 0 && second != 0)
			{
				stack.ViewQueue(1);
			}
			else
			{
				stack.ViewQueue(0);
			}
		}

		private void Or(MethodStream stack)
		{
			double second = stack.ToggleView();
			double first = stack.ToggleView();

			if (first != 0 || second != 0)
			{
				stack.ViewQueue(1);
			}
			else
			{
				stack.ViewQueue(0);
			}
		}

		private void Not(MethodStream stack)
		{
			double value = stack.ToggleView();
			stack.ViewQueue(value != 0 ? 0 : 1);
		}

		private void Equal(MethodStream stack)
		{
			double second = stack.ToggleView();
			double first = stack.ToggleView();

			stack.ViewQueue(first == second ? 1 : 0);
		}

		private void IfElse(MethodStream stack)
		{
			double value2 = stack.ToggleView();
			double value1 = stack.ToggleView();
			double result2 = stack.ToggleView();
			double result1 = stack.ToggleView();
			
			stack.ViewQueue(value1 <= value2 ? result1 : result2);
		}

		private void Put(MethodStream stack)
		{
			int index = (int)stack.ToggleView();
			double value = stack.ToggleView();

			if (index >= 0 && index < transientArray.Length)
			{
				transientArray[index] = value;
			}
		}

		private void Get(MethodStream stack)
		{
			int index = (int)stack.ToggleView();

			if (index >= 0 && index < transientArray.Length)
			{
				stack.ViewQueue(transientArray[index]);
			}
		}

		private void Absolute(MethodStream stack)
		{
			double value = stack.ToggleView();
			stack.ViewQueue(Math.Abs(value));
		}

		private void Add(MethodStream stack)
		{
			double second = stack.ToggleView();
			double first = stack.ToggleView();
			stack.ViewQueue(first + second);
		}

		private void Subtract(MethodStream stack)
		{
			double second = stack.ToggleView();
			double first = stack.ToggleView();
			stack.ViewQueue(first - second);
		}

		/// <summary>
		/// Reached through 12 12. The divisor is taken first, so operands 10 2 give 5, and a zero
		/// divisor gives 0 instead of an infinite value.
		/// </summary>
		private void Divide(MethodStream stack)
		{
			double divisor = stack.ToggleView();
			double dividend = stack.ToggleView();

			if (divisor == 0)
			{
				stack.ViewQueue(0);
			}
			else
			{
				stack.ViewQueue(dividend / divisor);
			}
		}

		private void Negate(MethodStream stack)
		{
			double value = stack.ToggleView();
			stack.ViewQueue(-value);
		}

		private void RandomValue(MethodStream stack)
		{
			Random random = new Random();
			double value = (float)random.NextDouble();

			if (value == 0)
			{
				value = 1;
			}
			
			stack.ViewQueue(value);
		}

		private void Multiply(MethodStream stack)
		{
			double second = stack.ToggleView();
			double first = stack.ToggleView();
			stack.ViewQueue(first * second);
		}

		private void SquareRoot(MethodStream stack)
		{
			double value = stack.ToggleView();

			if (value < 0)
			{
				value = 0;
			}

			stack.ViewQueue((float)Math.Sqrt(value));
		}

		private void Drop(MethodStream stack)
		{
			double value = stack.ToggleView();
		}

		private void Exchange(MethodStream stack)
		{
			double second = stack.ToggleView();
			double first = stack.ToggleView();
			stack.ViewQueue(second);
			stack.ViewQueue(first);
		}

		private void Index(MethodStream stack)
		{
			int index = (int)stack.ToggleView();

			if (index < 0 || index >= stack.IncreaseControl)
			{
				index = 0;
			}

			stack.ViewQueue(stack[stack.IncreaseControl - index - 1]);
		}

		private void Roll(MethodStream stack)
		{
			int shift = (int)stack.ToggleView();
			int count = (int)stack.ToggleView();

			if (count > 0)
			{
				stack.SplitDomain(count, shift);
			}
		}

		private void Duplicate(MethodStream stack)
		{
			stack.ViewQueue(stack.ConnectStub());
		}
	}
}
