/*
 * Turns a font's compact charstring byte programs into glyph outlines. BuildGlyph resolves the
 * requested index, through the charset when the font is CID-keyed, and fetches that glyph's
 * program. It runs Interpret over the program with a fresh operand stack and stem count,
 * transforms the finished path by the top dict matrix (combined with the chosen font dict's matrix
 * when one exists) and adds it to the returned glyph. Interpret decodes operand bytes onto the
 * stack and hands each operator byte to a handler that consumes operands and adds relative moves,
 * lines and curves to the shared path. Subroutine and accent calls re-enter Interpret with the
 * same path, stack and stem count, bounded by subrDepth, and transientArray keeps its values
 * across glyphs built by the same instance.
 */
using System;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Uwp
{
	internal class Type2Interpreter
	{
		private byte[] buffer;

		/// <summary>
		/// Source of the charset, per-glyph programs, local and global subroutines, font dicts and
		/// matrices used throughout.
		/// </summary>
		private CffFontProgram fontData;

		/// <summary>
		/// Scratch storage for Put and Get; it is never cleared, so values written while building
		/// one glyph are still visible to later glyphs.
		/// </summary>
		private double[] transientArray;

		/// <summary>
		/// Nesting limit shared by subroutine calls and accent composition; once the depth reaches
		/// 10, further calls are skipped without error.
		/// </summary>
		private const int MaxSubrDepth = 10;

		/// <summary>
		/// Raised before each nested Interpret and lowered in a finally block, so an exception
		/// inside a nested call still leaves the count balanced.
		/// </summary>
		private int subrDepth;

		internal Type2Interpreter(CffFontProgram fontData)
		{
			this.fontData = fontData;
			buffer = new byte[32];
			transientArray = new double[64];
		}

		/// <summary>
		/// The path argument is cleared and reused as the working outline. A glyph with no paths
		/// comes back when a CID maps to 0, the index is out of range, no program exists, or
		/// interpretation fails.
		/// </summary>
		internal GlyphDefinition BuildGlyph(int glyphIndex, ExtensibleGraphicPath path)
		{
			GlyphDefinition glyph = new GlyphDefinition();
			// CID-keyed case: a nonzero index is treated as a CID and mapped through the charset,
			// and only this branch skips the GlyphCount bounds check; index 0 is used unmapped.
			if (fontData.TopDict.cidCount != ushort.MaxValue && fontData.Charset.ids != null)
			{
				if (glyphIndex != 0)
				{
					// The ushort cast keeps only the low 16 bits, so 65537 is looked up as CID 1.
					glyphIndex = fontData.Charset.GetGlyphOfCid((ushort)glyphIndex);
					if (glyphIndex == 0)
					{
						return glyph;
					}
				}
			}
			else if (glyphIndex >= fontData.GlyphCount)
			{
				return glyph;
			}
			byte[] charString = fontData.GetCharString(glyphIndex);
			if (charString != null)
			{
				int fontDictIndex = fontData.GetFontDictIndex(glyphIndex);
				int stemCount = 0;
				OperandStack stack = new OperandStack();
				path.Clear();
				// The empty catch swallows any exception from interpreting or transforming, so a
				// failing glyph still yields a glyph object, just without paths.
				try
				{
					Interpret(charString, fontDictIndex, stack, ref stemCount, path);
					PdfMatrix matrix = fontData.TopDict.fontMatrix;
					PdfMatrix transformMatrix;
					if (fontData.FontDicts != null && fontData.FontDicts.Count > 0)
					{
						// Math.Min clamps the dict index, so index 5 with three font dicts uses
						// dict 2.
						CffFontDict fontDict = fontData.FontDicts[Math.Min(fontDictIndex, fontData.FontDicts.Count - 1)];
						if (fontDict != null && fontDict.fontMatrix != null)
						{
							// A copy of the top matrix is multiplied, so the top dict's own matrix
							// object is left unchanged for later glyphs; without a top matrix the
							// font dict's matrix is used directly.
							if (fontData.TopDict.hasFontMatrix)
							{
								matrix = new PdfMatrix(matrix);
								matrix.Multiply(fontDict.fontMatrix);
							}
							else
							{
								matrix = fontDict.fontMatrix;
							}
						}
					}
					transformMatrix = new PdfMatrix(matrix);
					path.Transform(transformMatrix);
					glyph.Paths.Add(path.ToGraphicPath());
				}
				catch
				{
				}
			}
			return glyph;
		}

		private void Interpret(byte[] code, int fontDictIndex, OperandStack stack, ref int stemCount, ExtensibleGraphicPath path)
		{
			// Local to each Interpret call, so every subroutine or accent program starts with the
			// width still counted as pending.
			bool widthPending = true;
			int op = 0;
			double value = 0.0;
			for (int i = 0; i < code.Length; i++)
			{
				op = code[i];
				// One-byte operands: 139 gives 0, 32 gives -107 and 246 gives 107.
				if (op >= 32 && op <= 246)
				{
					value = op - 139;
					stack.Push(value);
					continue;
				}
				// Two-byte positive operands: bytes 247,0 give 108 and 250,255 give 3*256+255+108
				// = 1131.
				if (op >= 247 && op <= 250)
				{
					int next = code[i + 1];
					value = (op - 247) * 256 + next + 108;
					stack.Push(value);
					i++;
					continue;
				}
				// Two-byte negative operands, mirroring the previous range: 251,0 give -108 and
				// 254,255 give -1131.
				if (op >= 251 && op <= 254)
				{
					int next = code[i + 1];
					value = -(op - 251) * 256 - next - 108;
					stack.Push(value);
					i++;
					continue;
				}
				switch (op)
				{
				case 28:
				{
					// Big-endian signed 16-bit operand: bytes 0xFF,0xFE give -2.
					short shortValue = (short)((code[i + 1] << 8) + code[i + 2]);
					value = shortValue;
					stack.Push(value);
					i += 2;
					break;
				}
				case 255:
				{
					// 16.16 fixed-point operand: bytes 0x00,0x01,0x80,0x00 give 1 + 32768/65536 =
					// 1.5; the fraction passes through float precision.
					short integralPart = (short)((code[i + 1] << 8) + code[i + 2]);
					int fraction = (code[i + 3] << 8) + code[i + 4];
					float fractionalPart = fraction / 65536f;
					value = integralPart + fractionalPart;
					stack.Push(value);
					i += 4;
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
				{
					// The escape byte selects a second-level operator; unrecognised escapes do
					// nothing, but the escape byte is still skipped.
					int escape = code[i + 1];
					switch (escape)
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
					break;
				}
				case 14:
					Seac(fontDictIndex, stack, ref stemCount, path);
					break;
				case 18:
					HStem(stack, ref stemCount, ref widthPending);
					break;
				case 19:
					// The mask bytes that follow the operator are skipped by the count HintMask
					// returns.
					i += HintMask(stack, ref stemCount, ref widthPending);
					break;
				case 20:
					i += CntrMask(stack, ref stemCount, ref widthPending);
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
					CallGSubr(fontDictIndex, stack, ref stemCount, path);
					break;
				case 30:
					VHCurveTo(stack, path);
					break;
				case 31:
					HVCurveTo(stack, path);
					break;
				// These and any other unlisted bytes are ignored, and their operands stay on the
				// stack for the next operator.
				case 2:
				case 9:
				case 11:
				case 13:
				case 15:
				case 16:
				case 17:
				default:
					break;
				}
			}
		}

		/// <summary>
		/// With an odd operand count while the width is pending, the operand Dequeue returns first
		/// is taken as the width and discarded. The remaining values are popped in pairs only to
		/// count stems, which later fixes the mask length; for example, five operands give one
		/// width and two stems.
		/// </summary>
		private void HStem(OperandStack stack, ref int stemCount, ref bool widthPending)
		{
			if (widthPending && stack.Count % 2 == 1)
			{
				double width = stack.Dequeue();
				widthPending = false;
			}
			while (stack.Count > 0)
			{
				stemCount++;
				double value = stack.Pop();
				value = stack.Pop();
			}
		}

		private void VStem(OperandStack stack, ref int stemCount, ref bool widthPending)
		{
			if (widthPending && stack.Count % 2 == 1)
			{
				double width = stack.Dequeue();
				widthPending = false;
			}
			while (stack.Count > 0)
			{
				stemCount++;
				double value = stack.Pop();
				value = stack.Pop();
			}
		}

		/// <summary>
		/// Operands still on the stack are counted as vertical stems first. The mask length is
		/// ceil(stemCount / 8) bytes, so 9 stems give 2 bytes and 0 stems give 0.
		/// </summary>
		private int HintMask(OperandStack stack, ref int stemCount, ref bool widthPending)
		{
			int result = 0;
			if (stack.Count > 0)
			{
				VStem(stack, ref stemCount, ref widthPending);
			}
			if (stemCount > 0)
			{
				result = (stemCount - 1) / 8 + 1;
			}
			stack.Clear();
			return result;
		}

		/// <summary>
		/// Counted and sized exactly like HintMask, so the caller skips the same number of mask
		/// bytes.
		/// </summary>
		private int CntrMask(OperandStack stack, ref int stemCount, ref bool widthPending)
		{
			int result = 0;
			if (stack.Count > 0)
			{
				VStem(stack, ref stemCount, ref widthPending);
			}
			if (stemCount > 0)
			{
				result = (stemCount - 1) / 8 + 1;
			}
			stack.Clear();
			return result;
		}

		private void RMoveTo(OperandStack stack, ExtensibleGraphicPath path, ref bool widthPending)
		{
			// A width is present when three operands arrive, which makes the count odd; HMoveTo
			// and VMoveTo expect one fewer coordinate, so for them an even count means a width is
			// present.
			if (widthPending && stack.Count % 2 == 1)
			{
				double width = stack.Dequeue();
				widthPending = false;
			}
			double dx = stack.Dequeue();
			double dy = stack.Dequeue();
			path.RelativeMoveTo(dx, dy);
			stack.Clear();
		}

		private void HMoveTo(OperandStack stack, ExtensibleGraphicPath path, ref bool widthPending)
		{
			if (widthPending && stack.Count % 2 == 0)
			{
				double width = stack.Dequeue();
				widthPending = false;
			}
			double dx = stack.Dequeue();
			path.RelativeMoveTo(dx, 0.0);
			stack.Clear();
		}

		private void VMoveTo(OperandStack stack, ExtensibleGraphicPath path, ref bool widthPending)
		{
			if (widthPending && stack.Count % 2 == 0)
			{
				double width = stack.Dequeue();
				widthPending = false;
			}
			double dy = stack.Dequeue();
			path.RelativeMoveTo(0.0, dy);
			stack.Clear();
		}

		/// <summary>
		/// Operands are consumed as dx,dy pairs, and a leftover odd operand is dropped by Clear.
		/// </summary>
		private void RLineTo(OperandStack stack, ExtensibleGraphicPath path)
		{
			while (stack.Count >= 2)
			{
				double x = stack.Dequeue();
				double y = stack.Dequeue();
				path.RelativeLineTo(x, y);
			}
			stack.Clear();
		}

		/// <summary>
		/// An odd count starts with a horizontal segment and then alternates. If Dequeue yields 10,
		/// 20, 30, the segments are (10,0), (0,20), (30,0); an even count such as 10, 20 gives
		/// (10,0), (0,20).
		/// </summary>
		private void HLineTo(OperandStack stack, ExtensibleGraphicPath path)
		{
			if (stack.Count % 2 == 1)
			{
				double x = stack.Dequeue();
				path.RelativeLineTo(x, 0.0);
				while (stack.Count > 0)
				{
					double y = stack.Dequeue();
					path.RelativeLineTo(0.0, y);
					x = stack.Dequeue();
					path.RelativeLineTo(x, 0.0);
				}
			}
			else
			{
				while (stack.Count > 0)
				{
					double x2 = stack.Dequeue();
					path.RelativeLineTo(x2, 0.0);
					double y2 = stack.Dequeue();
					path.RelativeLineTo(0.0, y2);
				}
			}
		}

		/// <summary>
		/// Mirror of HLineTo: an odd count begins with a vertical segment, an even count with
		/// vertical then horizontal pairs.
		/// </summary>
		private void VLineTo(OperandStack stack, ExtensibleGraphicPath path)
		{
			if (stack.Count % 2 == 1)
			{
				double y = stack.Dequeue();
				path.RelativeLineTo(0.0, y);
				double x;
				while (stack.Count > 0)
				{
					x = stack.Dequeue();
					path.RelativeLineTo(x, 0.0);
					y = stack.Dequeue();
					path.RelativeLineTo(0.0, y);
				}
				return;
			}
			while (stack.Count > 0)
			{
				double y2 = stack.Dequeue();
				path.RelativeLineTo(0.0, y2);
				double x2 = stack.Dequeue();
				path.RelativeLineTo(x2, 0.0);
			}
		}

		private void RRCurveTo(OperandStack stack, ExtensibleGraphicPath path)
		{
			while (stack.Count >= 6)
			{
				double dx1 = stack.Dequeue();
				double dy1 = stack.Dequeue();
				double dx2 = stack.Dequeue();
				double dy2 = stack.Dequeue();
				double dx3 = stack.Dequeue();
				double dy3 = stack.Dequeue();
				path.RelativeCurveTo(dx1, dy1, dx2, dy2, dx3, dy3);
			}
			stack.Clear();
		}

		/// <summary>
		/// Six-operand curves are taken while at least eight operands remain, and the final two
		/// form a line, so eight operands give one curve and then one line.
		/// </summary>
		private void RCurveLine(OperandStack stack, ExtensibleGraphicPath path)
		{
			while (stack.Count >= 8)
			{
				double dx1 = stack.Dequeue();
				double dy1 = stack.Dequeue();
				double dx2 = stack.Dequeue();
				double dy2 = stack.Dequeue();
				double dx3 = stack.Dequeue();
				double dy3 = stack.Dequeue();
				path.RelativeCurveTo(dx1, dy1, dx2, dy2, dx3, dy3);
			}
			double dxLine = stack.Dequeue();
			double dyLine = stack.Dequeue();
			path.RelativeLineTo(dxLine, dyLine);
			stack.Clear();
		}

		/// <summary>
		/// Lines are taken while eight or more operands remain, and the last six form a curve, so
		/// ten operands give two lines and a curve.
		/// </summary>
		private void RLineCurve(OperandStack stack, ExtensibleGraphicPath path)
		{
			while (stack.Count >= 8)
			{
				double x = stack.Dequeue();
				double y = stack.Dequeue();
				path.RelativeLineTo(x, y);
			}
			double dx1 = stack.Dequeue();
			double dy1 = stack.Dequeue();
			double dx2 = stack.Dequeue();
			double dy2 = stack.Dequeue();
			double dx3 = stack.Dequeue();
			double dy3 = stack.Dequeue();
			path.RelativeCurveTo(dx1, dy1, dx2, dy2, dx3, dy3);
			stack.Clear();
		}

		/// <summary>
		/// An odd leading operand is the first curve's starting dx only; each curve ends with dx 0.
		/// If Dequeue yields 5, 10, 20, 30, 40, the curve is (5,10,20,30,0,40).
		/// </summary>
		private void VVCurveTo(OperandStack stack, ExtensibleGraphicPath path)
		{
			double dx1 = 0.0;
			if (stack.Count % 2 == 1)
			{
				dx1 = stack.Dequeue();
			}
			while (stack.Count >= 4)
			{
				double dy1 = stack.Dequeue();
				double dx2 = stack.Dequeue();
				double dy2 = stack.Dequeue();
				double dy3 = stack.Dequeue();
				path.RelativeCurveTo(dx1, dy1, dx2, dy2, 0.0, dy3);
				dx1 = 0.0;
			}
			stack.Clear();
		}

		/// <summary>
		/// Mirror of VVCurveTo: an odd leading operand is the first curve's dy1, and each curve
		/// ends with dy 0.
		/// </summary>
		private void HHCurveTo(OperandStack stack, ExtensibleGraphicPath path)
		{
			double dy1 = 0.0;
			if (stack.Count % 2 == 1)
			{
				dy1 = stack.Dequeue();
			}
			while (stack.Count >= 4)
			{
				double x = stack.Dequeue();
				double dx2 = stack.Dequeue();
				double dy2 = stack.Dequeue();
				double dx3 = stack.Dequeue();
				path.RelativeCurveTo(x, dy1, dx2, dy2, dx3, 0.0);
				dy1 = 0.0;
			}
			stack.Clear();
		}

		/// <summary>
		/// A count of 4 or 5 modulo 8 starts with a vertical tangent, and a count of 8 or 9 modulo
		/// 8 starts with alternating pairs. An extra fifth operand is popped as the final curve's
		/// off-axis end offset. For 13 operands, the first curve takes four, the pair's first curve
		/// takes four more, and with five left the last is popped before the closing curve.
		/// </summary>
		private void VHCurveTo(OperandStack stack, ExtensibleGraphicPath path)
		{
			int count = stack.Count;
			if ((count - 4) % 8 == 0 || (count - 4) % 8 == 1)
			{
				double last = 0.0;
				if (count == 5)
				{
					last = stack.Pop();
				}
				path.RelativeCurveTo(0.0, stack.Dequeue(), stack.Dequeue(), stack.Dequeue(), stack.Dequeue(), last);
				while (stack.Count >= 8)
				{
					path.RelativeCurveTo(stack.Dequeue(), 0.0, stack.Dequeue(), stack.Dequeue(), 0.0, stack.Dequeue());
					last = ((stack.Count == 5) ? stack.Pop() : 0.0);
					path.RelativeCurveTo(0.0, stack.Dequeue(), stack.Dequeue(), stack.Dequeue(), stack.Dequeue(), last);
				}
			}
			else if (count % 8 == 0 || count % 8 == 1)
			{
				while (stack.Count >= 8)
				{
					path.RelativeCurveTo(0.0, stack.Dequeue(), stack.Dequeue(), stack.Dequeue(), stack.Dequeue(), 0.0);
					double last = ((stack.Count == 5) ? stack.Pop() : 0.0);
					path.RelativeCurveTo(stack.Dequeue(), 0.0, stack.Dequeue(), stack.Dequeue(), last, stack.Dequeue());
				}
			}
			stack.Clear();
		}

		/// <summary>
		/// Same count rules as VHCurveTo with horizontal and vertical roles swapped, so the first
		/// curve starts with a horizontal tangent.
		/// </summary>
		private void HVCurveTo(OperandStack stack, ExtensibleGraphicPath path)
		{
			int count = stack.Count;
			if ((count - 4) % 8 == 0 || (count - 4) % 8 == 1)
			{
				double last = 0.0;
				if (count == 5)
				{
					last = stack.Pop();
				}
				path.RelativeCurveTo(stack.Dequeue(), 0.0, stack.Dequeue(), stack.Dequeue(), last, stack.Dequeue());
				while (stack.Count >= 8)
				{
					path.RelativeCurveTo(0.0, stack.Dequeue(), stack.Dequeue(), stack.Dequeue(), stack.Dequeue(), 0.0);
					last = ((stack.Count == 5) ? stack.Pop() : 0.0);
					path.RelativeCurveTo(stack.Dequeue(), 0.0, stack.Dequeue(), stack.Dequeue(), last, stack.Dequeue());
				}
			}
			else if (count % 8 == 0 || count % 8 == 1)
			{
				while (stack.Count >= 8)
				{
					path.RelativeCurveTo(stack.Dequeue(), 0.0, stack.Dequeue(), stack.Dequeue(), 0.0, stack.Dequeue());
					double last = ((stack.Count == 5) ? stack.Pop() : 0.0);
					path.RelativeCurveTo(0.0, stack.Dequeue(), stack.Dequeue(), stack.Dequeue(), stack.Dequeue(), last);
				}
			}
			stack.Clear();
		}

		/// <summary>
		/// Twelve operands form two consecutive curves; any further operand is discarded by Clear.
		/// </summary>
		private void Flex(OperandStack stack, ExtensibleGraphicPath path)
		{
			double x = stack.Dequeue();
			double y = stack.Dequeue();
			double x2 = stack.Dequeue();
			double y2 = stack.Dequeue();
			double x3 = stack.Dequeue();
			double y3 = stack.Dequeue();
			path.RelativeCurveTo(x, y, x2, y2, x3, y3);
			x = stack.Dequeue();
			y = stack.Dequeue();
			x2 = stack.Dequeue();
			y2 = stack.Dequeue();
			x3 = stack.Dequeue();
			y3 = stack.Dequeue();
			path.RelativeCurveTo(x, y, x2, y2, x3, y3);
			stack.Clear();
		}

		/// <summary>
		/// Seven operands; the second curve uses -y2 so the pair ends at the starting height.
		/// </summary>
		private void HFlex(OperandStack stack, ExtensibleGraphicPath path)
		{
			double x = stack.Dequeue();
			double x2 = stack.Dequeue();
			double y2 = stack.Dequeue();
			double x3 = stack.Dequeue();
			double x4 = stack.Dequeue();
			double x5 = stack.Dequeue();
			double x6 = stack.Dequeue();
			path.RelativeCurveTo(x, 0.0, x2, y2, x3, 0.0);
			path.RelativeCurveTo(x4, 0.0, x5, -y2, x6, 0.0);
			stack.Clear();
		}

		private void Flex1(OperandStack stack, ExtensibleGraphicPath path)
		{
			double x = stack.Dequeue();
			double y = stack.Dequeue();
			double x2 = stack.Dequeue();
			double y2 = stack.Dequeue();
			double x3 = stack.Dequeue();
			double y3 = stack.Dequeue();
			double x4 = stack.Dequeue();
			double y4 = stack.Dequeue();
			double x5 = stack.Dequeue();
			double y5 = stack.Dequeue();
			double sumX = x + x2 + x3 + x4 + x5;
			double sumY = y + y2 + y3 + y4 + y5;
			// The final operand is either dx6 or dy6. If the five summed dx exceed the summed dy
			// in magnitude, it becomes dx6 and dy6 = -sumY. For example, sums (100, 10) give x6 =
			// last and y6 = -10, returning to the start height.
			double last = stack.Dequeue();
			double x6 = -sumX;
			double y6 = -sumY;
			if (Math.Abs(sumX) > Math.Abs(sumY))
			{
				x6 = last;
			}
			else
			{
				y6 = last;
			}
			path.RelativeCurveTo(x, y, x2, y2, x3, y3);
			path.RelativeCurveTo(x4, y4, x5, y5, x6, y6);
			stack.Clear();
		}

		private void HFlex1(OperandStack stack, ExtensibleGraphicPath path)
		{
			double x = stack.Dequeue();
			double y = stack.Dequeue();
			double x2 = stack.Dequeue();
			double y2 = stack.Dequeue();
			double x3 = stack.Dequeue();
			double x4 = stack.Dequeue();
			double x5 = stack.Dequeue();
			double y5 = stack.Dequeue();
			double x6 = stack.Dequeue();
			path.RelativeCurveTo(x, y, x2, y2, x3, 0.0);
			// The closing dy is the negated sum of the earlier dy values, so the second curve ends
			// on the starting y.
			path.RelativeCurveTo(x4, 0.0, x5, y5, x6, -(y + y2 + y5));
			stack.Clear();
		}

		/// <summary>
		/// Draws the base program, then makes an absolute MoveTo to the offset and draws the accent
		/// program into the same path. The stem count is reset before each program, and the
		/// composition counts as one nesting level.
		/// </summary>
		private void Seac(int fontDictIndex, OperandStack stack, ref int stemCount, ExtensibleGraphicPath path)
		{
			ReadSeacArguments(stack, out var accentCode, out var baseCode, out var offsetX, out var offsetY);
			if (accentCode == null || baseCode == null || subrDepth >= MaxSubrDepth)
			{
				return;
			}
			subrDepth++;
			try
			{
				stemCount = 0;
				Interpret(baseCode, fontDictIndex, stack, ref stemCount, path);
				path.MoveTo(offsetX, offsetY);
				stemCount = 0;
				Interpret(accentCode, fontDictIndex, stack, ref stemCount, path);
			}
			finally
			{
				subrDepth--;
			}
		}

		/// <summary>
		/// With fewer than four operands both programs stay null and Seac draws nothing. Extra
		/// operands, such as a width, are dequeued until four remain. The two character codes are
		/// mapped through the standard encoding to glyph indices before their programs are fetched.
		/// </summary>
		private void ReadSeacArguments(OperandStack stack, out byte[] accentCode, out byte[] baseCode, out double offsetX, out double offsetY)
		{
			int accentChar = 0;
			int baseChar = 0;
			accentCode = (baseCode = null);
			offsetX = (offsetY = 0.0);
			if (stack.Count >= 4)
			{
				while (stack.Count >= 5)
				{
					double width = stack.Dequeue();
				}
				offsetX = stack.Dequeue();
				offsetY = stack.Dequeue();
				baseChar = (int)stack.Dequeue();
				accentChar = (int)stack.Dequeue();
				accentChar = fontData.GetStandardEncodingGlyph(accentChar);
				accentCode = fontData.GetCharString(accentChar);
				baseChar = fontData.GetStandardEncodingGlyph(baseChar);
				baseCode = fontData.GetCharString(baseChar);
			}
		}

		/// <summary>
		/// The subroutine index is popped, and it stays consumed even when no subroutine is found
		/// or the depth limit stops the call.
		/// </summary>
		private void CallSubr(int fontDictIndex, OperandStack stack, ref int stemCount, ExtensibleGraphicPath path)
		{
			int subrIndex = (int)stack.Pop();
			byte[] subr = fontData.GetLocalSubr(fontDictIndex, subrIndex, true);
			if (subr != null && subrDepth < MaxSubrDepth)
			{
				subrDepth++;
				try
				{
					Interpret(subr, fontDictIndex, stack, ref stemCount, path);
				}
				finally
				{
					subrDepth--;
				}
			}
		}

		private void CallGSubr(int fontDictIndex, OperandStack stack, ref int stemCount, ExtensibleGraphicPath path)
		{
			int subrIndex = (int)stack.Pop();
			byte[] subr = fontData.GetGlobalSubr(subrIndex, true);
			if (subr != null && subrDepth < MaxSubrDepth)
			{
				subrDepth++;
				try
				{
					Interpret(subr, fontDictIndex, stack, ref stemCount, path);
				}
				finally
				{
					subrDepth--;
				}
			}
		}

		/// <summary>
		/// Zero counts as false and any other value as true; the result is pushed as 1 or 0.
		/// </summary>
		private void And(OperandStack stack)
		{
			double first = stack.Pop();
			double second = stack.Pop();
			if (first == 0.0 || second == 0.0)
			{
				stack.Push(0.0);
			}
			else
			{
				stack.Push(1.0);
			}
		}

		private void Or(OperandStack stack)
		{
			double first = stack.Pop();
			double second = stack.Pop();
			if (first == 0.0 && second == 0.0)
			{
				stack.Push(0.0);
			}
			else
			{
				stack.Push(1.0);
			}
		}

		private void Not(OperandStack stack)
		{
			double value = stack.Pop();
			if (value == 0.0)
			{
				stack.Push(1.0);
			}
			else
			{
				stack.Push(0.0);
			}
		}

		/// <summary>
		/// Exact double comparison, so values differing only in their fixed-point rounding compare
		/// unequal.
		/// </summary>
		private void Eq(OperandStack stack)
		{
			double first = stack.Pop();
			double second = stack.Pop();
			if (second == first)
			{
				stack.Push(1.0);
			}
			else
			{
				stack.Push(0.0);
			}
		}

		/// <summary>
		/// Of the four popped values, the fourth is pushed when the second popped is at most the
		/// first popped; otherwise the third is pushed.
		/// </summary>
		private void IfElse(OperandStack stack)
		{
			double first = stack.Pop();
			double second = stack.Pop();
			double value = stack.Pop();
			double value2 = stack.Pop();
			if (second <= first)
			{
				stack.Push(value2);
			}
			else
			{
				stack.Push(value);
			}
		}

		/// <summary>
		/// With an out-of-range index both operands are still consumed but nothing is stored.
		/// </summary>
		private void Put(OperandStack stack)
		{
			int index = (int)stack.Pop();
			double value = stack.Pop();
			if (index >= 0 && index < transientArray.Length)
			{
				transientArray[index] = value;
			}
		}

		/// <summary>
		/// With an out-of-range index the index is consumed and nothing is pushed.
		/// </summary>
		private void Get(OperandStack stack)
		{
			int index = (int)stack.Pop();
			if (index >= 0 && index < transientArray.Length)
			{
				stack.Push(transientArray[index]);
			}
		}

		private void Abs(OperandStack stack)
		{
			double value = stack.Pop();
			stack.Push(Math.Abs(value));
		}

		private void Add(OperandStack stack)
		{
			double first = stack.Pop();
			double second = stack.Pop();
			stack.Push(second + first);
		}

		private void Sub(OperandStack stack)
		{
			double first = stack.Pop();
			double second = stack.Pop();
			stack.Push(second - first);
		}

		/// <summary>
		/// Dividing by zero pushes 0, so 5 divided by 0 yields 0.
		/// </summary>
		private void Div(OperandStack stack)
		{
			double first = stack.Pop();
			double second = stack.Pop();
			if (first == 0.0)
			{
				stack.Push(0.0);
			}
			else
			{
				stack.Push(second / first);
			}
		}

		private void Neg(OperandStack stack)
		{
			double value = stack.Pop();
			stack.Push(-value);
		}

		/// <summary>
		/// A new Random is created on each call, and a zero result becomes 1, so the pushed value
		/// lies in (0, 1].
		/// </summary>
		private void PushRandom(OperandStack stack)
		{
			double value = (float)new Random().NextDouble();
			if (value == 0.0)
			{
				value = 1.0;
			}
			stack.Push(value);
		}

		private void Mul(OperandStack stack)
		{
			double first = stack.Pop();
			double second = stack.Pop();
			stack.Push(second * first);
		}

		/// <summary>
		/// Negative inputs are clamped to 0, giving a root of 0; the result is narrowed to float.
		/// </summary>
		private void Sqrt(OperandStack stack)
		{
			double value = stack.Pop();
			if (value < 0.0)
			{
				value = 0.0;
			}
			stack.Push((float)Math.Sqrt(value));
		}

		private void Drop(OperandStack stack)
		{
			double value = stack.Pop();
		}

		private void Exch(OperandStack stack)
		{
			double first = stack.Pop();
			double second = stack.Pop();
			stack.Push(first);
			stack.Push(second);
		}

		/// <summary>
		/// An index outside the stack is treated as 0, and the element copied sits at position
		/// Count-1-index, so 0 selects the last position.
		/// </summary>
		private void Index(OperandStack stack)
		{
			int index = (int)stack.Pop();
			if (index < 0 || index >= stack.Count)
			{
				index = 0;
			}
			stack.Push(stack[stack.Count - index - 1]);
		}

		/// <summary>
		/// When count is zero or negative both operands are consumed and nothing is rolled.
		/// </summary>
		private void Roll(OperandStack stack)
		{
			int shift = (int)stack.Pop();
			int count = (int)stack.Pop();
			if (count > 0)
			{
				stack.Roll(count, shift);
			}
		}

		private void Dup(OperandStack stack)
		{
			stack.Push(stack.Peek());
		}
	}
}
