/*
 * Turns a glyph's charstring bytecode into an outline path. NavigateMethod resolves the glyph
 * index through the EmulatorService, fetches the charstring and runs Interpret over it, then
 * applies the font matrix to the path and adds the result to a GlyphDefinition. Interpret is a
 * byte loop: decoded numbers are pushed onto a StubTable operand stack, and each operator byte
 * goes to one private handler. Drawing handlers emit relative moves, lines and curves on the
 * shared ExtensibleGraphicPath, while arithmetic handlers rewrite the stack. Subroutine calls and
 * accent composition re-enter Interpret with the same stack, stem count and path, bounded by
 * subrDepth and composingAccent, which like transientArray live on the instance and are shared by
 * every glyph it interprets.
 */
using System;

using MivaFen.Rendering.Core.Fonts;
using MivaFen.Rendering.Core;
using MivaFen.Graphics;

namespace MivaFen.Render.Xamarin.Mac
{
	internal class OutlineCollection
	{
		private byte[] workBuffer = new byte[32];

		/// <summary>
		/// Every lookup this class makes goes through the font program: index mapping, charstrings,
		/// local and global subroutines, font dictionaries and matrices.
		/// </summary>
		private EmulatorService fontProgram;

		/// <summary>
		/// Storage for the put and get operators, with 64 slots. Out-of-range indexes are ignored.
		/// Nothing here clears it, so values stored while drawing one glyph stay visible to later
		/// glyphs on the same instance.
		/// </summary>
		private double[] transientArray = new double[64];

		/// <summary>
		/// Upper bound on nested subroutine calls. A call made at depth 10 is skipped, so a cyclic
		/// or self-calling subroutine cannot recurse without end.
		/// </summary>
		private const int MaxSubrNesting = 10;

		/// <summary>
		/// Current subroutine nesting depth. It is raised before each subroutine body runs and
		/// lowered after it, including when that body throws.
		/// </summary>
		private int subrDepth;

		/// <summary>
		/// Set while EndChar draws the base and accent components, so an endchar inside either
		/// component cannot start a second composition.
		/// </summary>
		private bool composingAccent;

        internal OutlineCollection (EmulatorService fontProgram)
        {
			this.fontProgram = fontProgram;
        }

		/// <summary>
		/// Resolves the glyph, interprets its charstring into the path and returns a
		/// GlyphDefinition holding the transformed outline. An early exit or any failure returns a
		/// definition with nothing added.
		/// </summary>
		internal GlyphDefinition NavigateMethod(int glyphIndex, ExtensibleGraphicPath path)
		{
			GlyphDefinition glyph = new GlyphDefinition ();
			// When the mapping is present (rootManager set and lastLog non-null), nonzero indexes
			// are translated through it, and a translation of 0 means there is no glyph. Index 0
			// passes through unmapped. Without the mapping, an index at or above ExtractSymbol is
			// rejected.
			if (this.fontProgram.IncreaseTemplate.rootManager != ushort.MaxValue && this.fontProgram.BatchBuildMenu.lastLog != null)
			{
				if (glyphIndex != 0)
				{
					glyphIndex = this.fontProgram.BatchBuildMenu.RemoveTemplate((ushort)glyphIndex);
					if (glyphIndex == 0)
					{
						return glyph;
					}
				}
			}
			else if (glyphIndex >= this.fontProgram.ExtractSymbol)
			{
				return glyph;
			}

			byte[] charString = this.fontProgram.JoinNode(glyphIndex);
			if (charString != null)
			{
				// The font dict index chooses which local subroutine set CallSubr reads for this
				// glyph.
				int fontDictIndex = this.fontProgram.Publish(glyphIndex);
				// Counts hint stems seen so far. The mask operators need this count to know how
				// many mask bytes follow them.
				int stemCount = 0;
				StubTable stack = new StubTable ();
                path.SelectDialog();

				// Any exception from interpretation or transformation is swallowed. A malformed
				// charstring therefore yields a glyph with no outline rather than an error for the
				// caller.
				try
				{
					Interpret (charString, fontDictIndex, stack, ref stemCount, path);
					// The matrix starts as IncreaseTemplate.nextCancel. If the first ReduceBuilder
					// entry has its own matrix, addressEnabled decides its use: either it is
					// multiplied onto a new PdfMatrix built from the top matrix, or it replaces
					// the top matrix outright.
					PdfMatrix matrix = this.fontProgram.IncreaseTemplate.nextCancel;
					if (this.fontProgram.ReduceBuilder != null && this.fontProgram.ReduceBuilder.Count > 0)
					{
						PageList fontDict = this.fontProgram.ReduceBuilder[0];
						if (fontDict != null && fontDict.nextCancel != null)
						{
							if (this.fontProgram.IncreaseTemplate.addressEnabled)
							{
								matrix = new PdfMatrix (matrix);
								matrix.Multiply (fontDict.nextCancel);
							}
							else
							{
								matrix = fontDict.nextCancel;
							}
						}
					}

					PdfMatrix transform = new PdfMatrix (matrix);
					path.GenerateQueue (transform);
					glyph.QuoteMethod.Add (path.UpdatePage());
				}
				catch
				{
				}
			}

			return glyph;
		}

		/// <summary>
		/// Runs one charstring. widthPending starts true on every call, so each charstring,
		/// subroutine body and accent component lets its first stem or move operator take a leading
		/// width.
		/// </summary>
		private void Interpret(byte[] charString, int fontDictIndex, StubTable stack, ref int stemCount, ExtensibleGraphicPath path)
		{
			bool widthPending = true;
			int op = 0;
			double number = 0;

			for (int i = 0; i < charString.Length; i++)
			{
				op = charString [i];

				// Single-byte numbers are the byte minus 139: 32 gives -107, 139 gives 0 and 246
				// gives 107.
				if (op >= 32 && op <= 246)
				{
					number = op - 139;
					stack.UncheckEditor (number);
				}
				else if (op >= 247 && op <= 250)
				{
					int next = charString [i + 1];
					// Two-byte positive numbers range from 108 to 1131. For example, 247 then 0
					// gives 108, and 250 then 255 gives 3*256+255+108 = 1131. The i++ skips the
					// byte consumed here.
					number = ((op - 247) * 256) + next + 108;
					stack.UncheckEditor (number);
					i++;
				}
				else if (op >= 251 && op <= 254 )
				{
					int next = charString [i + 1];
					// Negative counterpart of the range above: 251 then 0 gives -108, and 254 then
					// 255 gives -1131.
					number = (-(op - 251) * 256) - next - 108;
					stack.UncheckEditor (number);
					i++;
				}
				else

				switch (op)
				{
					// This switch is the body of the preceding else, so only bytes 0 to 31 and 255
					// reach it. Operators 2, 9, 11, 13, 15, 16 and 17 are passed over without
					// touching the stack.
					case 2:
                        break;

					case 9:
						break;

					case 11:
						break;

					case 13:
						break;

					case 15:
						break;

					case 16:
						break;

					case 17:
						break;

					case 28:
						// Reads a signed 16-bit big-endian integer from the next two bytes, so
						// 0xFF 0x38 gives -200.
						number = (short)((charString [i + 1] << 8) + charString [i + 2]);
						stack.UncheckEditor (number);
						i += 2;
						break;

					case 255:
						// A 16.16 fixed value: a signed integer half, then an unsigned fraction
						// over 65536. For example, 00 01 80 00 gives 1 + 32768/65536 = 1.5. The
						// division is done in float.
						short integerPart = (short)((charString [i + 1] << 8) + charString [i + 2]);
						int fractionPart = ((charString [i + 3] << 8) + charString [i + 4]);
						number = integerPart + fractionPart / 65536f;
						stack.UncheckEditor (number);
						i += 4;
						break;

					case 1:
						HStem (stack, ref stemCount, ref widthPending);
						break;

					case 3:
						VStem (stack, ref stemCount, ref widthPending);
						break;

					case 4:
						VMoveTo (stack, path, ref widthPending);
						break;

					case 5:
						RLineTo (stack, path);
						break;

					case 6:
						HLineTo (stack, path);
						break;

					case 7:
						VLineTo (stack, path);
						break;

					case 8:
						RRCurveTo (stack, path);
						break;

					case 10:
						CallSubr (fontDictIndex, stack, ref stemCount, path);
						break;

					case 12:
						// Escape operator: the next byte selects the real operator, and the i++
						// after this switch consumes it. Unknown escape codes consume the byte and
						// do nothing.
						switch (charString [i + 1])
						{
							case 3:
								And (stack);
								break;

							case 4:
								Or (stack);
								break;

							case 5:
								Not (stack);
								break;

							case 9:
								Abs (stack);
								break;

							case 10:
								Add (stack);
								break;

							case 11:
								Sub (stack);
								break;

							case 12:
								Div (stack);
								break;

							case 14:
								Neg (stack);
								break;

							case 15:
								Eq (stack);
								break;

							case 18:
								Drop (stack);
								break;

							case 20:
								Put (stack);
								break;

							case 21:
								Get (stack);
								break;

							case 22:
								IfElse (stack);
								break;

							case 23:
								PushRandom (stack);
								break;

							case 24:
								Mul (stack);
								break;

							case 26:
								Sqrt (stack);
								break;

							case 27:
								Exch (stack);
								break;

							case 28:
								Dup (stack);
								break;

							case 29:
								Index (stack);
								break;

							case 30:
								Roll (stack);
								break;

							case 34:
								HFlex (stack, path);
								break;

							case 35:
								Flex (stack, path);
								break;

							case 36:
								HFlex1 (stack, path);
								break;

							case 37:
								Flex1 (stack, path);
								break;
						}
						i++;
						break;

					case 14:
						EndChar (fontDictIndex, stack, ref stemCount, path);
						break;

					case 18:
						HStem (stack, ref stemCount, ref widthPending);
						break;

					case 19:
						// Mask bytes follow the operator in the charstring. Adding their count to
						// i, plus the loop's own increment, lands on the next instruction.
						i += HintMask (stack, ref stemCount, ref widthPending);
						break;

					case 20:
						i += CntrMask (stack, ref stemCount, ref widthPending);
						break;

					case 21:
						RMoveTo (stack, path, ref widthPending);
						break;

					case 22:
						HMoveTo (stack, path, ref widthPending);
						break;

					case 23:
						VStem (stack, ref stemCount, ref widthPending);
						break;

					case 24:
						RCurveLine (stack, path);
						break;

					case 25:
						RLineCurve (stack, path);
						break;

					case 26:
						VVCurveTo (stack, path);
						break;

					case 27:
						HHCurveTo (stack, path);
						break;

					case 29:
						CallGSubr (fontDictIndex, stack, ref stemCount, path);
						break;

					case 30:
						VHCurveTo (stack, path);
						break;

					case 31:
						HVCurveTo (stack, path);
						break;
				}
			}
		}
				
		/// <summary>
		/// Stems are only counted; the edge values are consumed but not stored. If the width is
		/// still pending and the operand count is odd, the extra leading operand is removed first.
		/// For example, five operands lose one and then count two stems.
		/// </summary>
		private void HStem(StubTable stack, ref int stemCount, ref bool widthPending)
		{
			if (widthPending && stack.RemoveTemplate % 2 == 1)
			{
				stack.GenerateQueue();
				widthPending = false;
			}
			
			for( ; stack.RemoveTemplate > 0; ) 
			{
				stemCount++;
				stack.OpenDrive();
				double edge = stack.OpenDrive();
			}
		}
		
		/// <summary>
		/// Counts vertical stems the same way; both vstem and the implicit stems before a mask end
		/// up here.
		/// </summary>
		private void VStem(StubTable stack, ref int stemCount, ref bool widthPending)
		{
			if (widthPending && stack.RemoveTemplate % 2 == 1)
			{
				stack.GenerateQueue();
				widthPending = false;
			}

			for( ; stack.RemoveTemplate > 0; ) 
			{
				stemCount++;
				double edge = stack.OpenDrive();
				double width = stack.OpenDrive();
			}
		}
		
		/// <summary>
		/// Operands still on the stack are implicit vertical stems and are counted first. The mask
		/// uses one byte per eight stems, rounded up: 0 stems give 0 bytes, 8 give 1 and 9 give 2.
		/// </summary>
		private int HintMask(StubTable stack, ref int stemCount, ref bool widthPending)
		{
			int maskLength = 0;
			if (stack.RemoveTemplate > 0)
			{
				VStem (stack, ref stemCount, ref widthPending);
			}

			if (stemCount > 0)
			{
				maskLength = (stemCount - 1) / 8 + 1;
			}

			stack.ClearDeployment();
			return maskLength;
		}
		
		/// <summary>
		/// Sizes counter masks with the same stem-based calculation as HintMask.
		/// </summary>
		private int CntrMask(StubTable stack, ref int stemCount, ref bool widthPending)
		{
			int maskLength = 0;
			if (stack.RemoveTemplate > 0)
			{
				VStem (stack, ref stemCount, ref widthPending);
			}

			if (stemCount > 0)
			{
				maskLength = (stemCount - 1) / 8 + 1;
			}

			stack.ClearDeployment();
			return maskLength;
		}
		
		/// <summary>
		/// Two operands make the move, so an odd count while the width is pending means the first
		/// operand is the width.
		/// </summary>
		private void RMoveTo(StubTable stack, ExtensibleGraphicPath path, ref bool widthPending)
		{
			if (widthPending && stack.RemoveTemplate % 2 == 1)
			{
				stack.GenerateQueue();
				widthPending = false;
			}
			
			double dx = stack.GenerateQueue();
			double dy = stack.GenerateQueue();

			path.AttachPath(dx, dy);
			stack.ClearDeployment();
		}
		
		private void HMoveTo(StubTable stack, ExtensibleGraphicPath path, ref bool widthPending)
		{
			if (widthPending && stack.RemoveTemplate % 2 == 0)
			{
				double width = stack.GenerateQueue();
				widthPending = false;
			}
			
			double dx = stack.GenerateQueue();
			path.AttachPath(dx, 0);
			stack.ClearDeployment();
		}
		
		private void VMoveTo(StubTable stack, ExtensibleGraphicPath path, ref bool widthPending)
		{
			if (widthPending && stack.RemoveTemplate % 2 == 0)
			{
				stack.GenerateQueue();
				widthPending = false;
			}
			
			double dy = stack.GenerateQueue();
			path.AttachPath(0, dy);
			stack.ClearDeployment();
		}
		
		/// <summary>
		/// Draws lines in dx,dy pairs while at least two operands remain. A single leftover operand
		/// is discarded by the clear.
		/// </summary>
		private void RLineTo(StubTable stack, ExtensibleGraphicPath path)
		{
			for(; stack.RemoveTemplate >= 2;) 
			{
				double dx = stack.GenerateQueue();
				double dy = stack.GenerateQueue();

				path.PublishAspect(dx, dy);
			}

			stack.ClearDeployment();
		}
		
		/// <summary>
		/// Draws alternating lines. With an odd count the first line is horizontal, then vertical
		/// and horizontal pairs follow: a b c draws (a,0), (0,b), (c,0). With an even count,
		/// horizontal-then-vertical pairs are drawn.
		/// </summary>
		private void HLineTo(StubTable stack, ExtensibleGraphicPath path)
		{
			if (stack.RemoveTemplate % 2 == 1)
			{
				double dx = stack.GenerateQueue();
				double dy = 0;
				path.PublishAspect(dx, dy);
				for(; stack.RemoveTemplate > 0;)
				{
					double nextDy = stack.GenerateQueue();
					double nextDx = 0;
					path.PublishAspect(nextDx, nextDy);
					dx = stack.GenerateQueue();
					dy = 0;
					path.PublishAspect(dx, dy);
				}
			}
			else
			{
				for(; stack.RemoveTemplate > 0;)
				{
					double dx = stack.GenerateQueue();
					double dy = 0;
					path.PublishAspect(dx, dy);
					var nextDy = stack.GenerateQueue();
					double nextDx = 0;
					path.PublishAspect(nextDx, nextDy);
				}
			}
		}
		
		/// <summary>
		/// Mirrors HLineTo but starts with a vertical line.
		/// </summary>
		private void VLineTo(StubTable stack, ExtensibleGraphicPath path)
		{
			if (stack.RemoveTemplate % 2 == 1)
			{
				double dy = stack.GenerateQueue();
				double dx = 0;
				path.PublishAspect(dx, dy);
				for(; stack.RemoveTemplate > 0;)
				{
					double nextDx = stack.GenerateQueue();
					double nextDy = 0;
					path.PublishAspect(nextDx, nextDy);
					dy = stack.GenerateQueue();
					dx = 0;
					path.PublishAspect(dx, dy);
				}
			}
			else
			{
				for(; stack.RemoveTemplate > 0;)
				{
					double dy = stack.GenerateQueue();
					double dx = 0;
					path.PublishAspect(dx, dy);
					var nextDx = stack.GenerateQueue();
					double nextDy = 0;
					path.PublishAspect(nextDx, nextDy);
				}
			}
		}
		
		/// <summary>
		/// Each curve takes six operands: two control-point offsets and the end-point offset, each
		/// relative to the previous point.
		/// </summary>
		private void RRCurveTo(StubTable stack, ExtensibleGraphicPath path)
		{
			for(; stack.RemoveTemplate >= 6;)
			{
				double dx1 = stack.GenerateQueue();
				double dy1 = stack.GenerateQueue();
				double dx2 = stack.GenerateQueue();
				double dy2 = stack.GenerateQueue();
				double dx3 = stack.GenerateQueue();
				double dy3 = stack.GenerateQueue();
				path.TestEditor(dx1, dy1, dx2, dy2, dx3, dy3);
			}

			stack.ClearDeployment();
		}
		
		/// <summary>
		/// Draws curves while eight or more operands remain, which leaves the final two for the
		/// closing line. For example, 14 operands give two curves, then one line.
		/// </summary>
		private void RCurveLine(StubTable stack, ExtensibleGraphicPath path)
		{
			for(; stack.RemoveTemplate >= 8;)
			{
				double dx1 = stack.GenerateQueue();
				double dy1 = stack.GenerateQueue();
				double dx2 = stack.GenerateQueue();
				double dy2 = stack.GenerateQueue();
				double dx3 = stack.GenerateQueue();
				double dy3 = stack.GenerateQueue();
				path.TestEditor(dx1, dy1, dx2, dy2, dx3, dy3);
			}

			double lineDx = stack.GenerateQueue();
			double lineDy = stack.GenerateQueue();
			path.PublishAspect(lineDx, lineDy);
			stack.ClearDeployment();
		}
		
		/// <summary>
		/// Draws lines while eight or more operands remain, which leaves six for the final curve.
		/// For example, 10 operands give two lines, then one curve.
		/// </summary>
		private void RLineCurve(StubTable stack, ExtensibleGraphicPath path)
		{
			for(; stack.RemoveTemplate >= 8;)
			{
				double lineDx = stack.GenerateQueue();
				double lineDy = stack.GenerateQueue();
				path.PublishAspect(lineDx, lineDy);
			}

			double dx1 = stack.GenerateQueue();
			double dy1 = stack.GenerateQueue();
			double dx2 = stack.GenerateQueue();
			double dy2 = stack.GenerateQueue();
			double dx3 = stack.GenerateQueue();
			double dy3 = stack.GenerateQueue();
			path.TestEditor(dx1, dy1, dx2, dy2, dx3, dy3);
			stack.ClearDeployment();
		}
		
		/// <summary>
		/// An odd leading operand is dx1 of the first curve only, and it is zeroed afterwards. Each
		/// curve then takes four operands, and its end point has no horizontal offset.
		/// </summary>
		private void VVCurveTo(StubTable stack, ExtensibleGraphicPath path)
		{
			double dx1 = 0;

			if (stack.RemoveTemplate % 2 == 1)
			{
				dx1 = stack.GenerateQueue();
			}
			
			for(; stack.RemoveTemplate >= 4;)
			{
				double dy1 = stack.GenerateQueue();
				double dx2 = stack.GenerateQueue();
				double dy2 = stack.GenerateQueue();
				double dy3 = stack.GenerateQueue();
				path.TestEditor(dx1, dy1, dx2, dy2, 0, dy3);
				dx1 = 0;
			}

			stack.ClearDeployment();
		}
		
		/// <summary>
		/// An odd leading operand is dy1 of the first curve only. Each curve takes four operands,
		/// and its end point has no vertical offset.
		/// </summary>
		private void HHCurveTo(StubTable stack, ExtensibleGraphicPath path)
		{
			double dy1 = 0;

			if (stack.RemoveTemplate % 2 == 1)
			{
				dy1 = stack.GenerateQueue();
			}
			
			for(; stack.RemoveTemplate >= 4;)
			{
				double dx1 = stack.GenerateQueue();
				double dx2 = stack.GenerateQueue();
				double dy2 = stack.GenerateQueue();
				double dx3 = stack.GenerateQueue();
				path.TestEditor(dx1, dy1, dx2, dy2, dx3, 0);
				dy1 = 0;
			}

			stack.ClearDeployment();
		}
		
		/// <summary>
		/// Curves alternate between vertical-start and horizontal-start. When count minus 4 leaves
		/// 0 or 1 modulo 8, a single vertical-start curve leads and pairs follow. When count leaves
		/// 0 or 1 modulo 8, only pairs are drawn. Any other count draws nothing and just clears the
		/// stack.
		/// </summary>
		private void VHCurveTo(StubTable stack, ExtensibleGraphicPath path)
		{
			int count = stack.RemoveTemplate;
			
			if ((count-4) % 8 == 0 || (count-4) % 8 == 1)
			{
				double last = 0;
				// With exactly five operands, the extra one is popped with OpenDrive before the
				// four curve operands are read. It becomes the leading curve's final offset.
				if (count == 5)
				{
					last = stack.OpenDrive();
				}
				
				path.TestEditor(0, stack.GenerateQueue(), stack.GenerateQueue(), stack.GenerateQueue(), stack.GenerateQueue(), last);
				while (stack.RemoveTemplate >= 8)
				{
					path.TestEditor(stack.GenerateQueue(), 0, stack.GenerateQueue(), stack.GenerateQueue(), 0, stack.GenerateQueue());
					// If exactly five operands remain after a pair's first curve, the extra one
					// belongs to the second curve. For example, with 13 operands, 4 go to the
					// leading curve and 4 to the next. The 5 that remain then supply a final
					// offset.
					last = (stack.RemoveTemplate == 5) ? stack.OpenDrive() : 0;
					path.TestEditor(0, stack.GenerateQueue(), stack.GenerateQueue(), stack.GenerateQueue(), stack.GenerateQueue(), last);
				}
			}
			else
			{
				if ((count % 8 == 0) || (count % 8 == 1))
				{
					while (stack.RemoveTemplate >= 8)
					{
						path.TestEditor(0, stack.GenerateQueue(), stack.GenerateQueue(), stack.GenerateQueue(), stack.GenerateQueue(), 0);
						double last = (stack.RemoveTemplate == 5) ? stack.OpenDrive() : 0;
						path.TestEditor(stack.GenerateQueue(), 0, stack.GenerateQueue(), stack.GenerateQueue(), last, stack.GenerateQueue());
					}
				}
			}

			stack.ClearDeployment();
		}
		
		/// <summary>
		/// Same structure as VHCurveTo, with the starting directions swapped.
		/// </summary>
		private void HVCurveTo(StubTable stack, ExtensibleGraphicPath path)
		{
			int count = stack.RemoveTemplate;
			
			if ((count-4) % 8 == 0 || (count-4) % 8 == 1)
			{
				double last = 0;
				if (count == 5)
				{
					last = stack.OpenDrive();
				}
				
				path.TestEditor(stack.GenerateQueue(), 0, stack.GenerateQueue(), stack.GenerateQueue(), last, stack.GenerateQueue());
				while (stack.RemoveTemplate >= 8)
				{
					path.TestEditor(0, stack.GenerateQueue(), stack.GenerateQueue(), stack.GenerateQueue(), stack.GenerateQueue(), 0);
					last = (stack.RemoveTemplate == 5) ? stack.OpenDrive() : 0;
					path.TestEditor(stack.GenerateQueue(), 0, stack.GenerateQueue(), stack.GenerateQueue(), last, stack.GenerateQueue());
				}
			}
			else
			{
				if ((count % 8 == 0) || (count % 8 == 1))
				{
					while (stack.RemoveTemplate >= 8)
					{
						path.TestEditor(stack.GenerateQueue(), 0, stack.GenerateQueue(), stack.GenerateQueue(), 0, stack.GenerateQueue());
						double last = (stack.RemoveTemplate == 5) ? stack.OpenDrive() : 0;
						path.TestEditor(0, stack.GenerateQueue(), stack.GenerateQueue(), stack.GenerateQueue(), stack.GenerateQueue(), last);
					}
				}
			}

			stack.ClearDeployment();
		}
		
		/// <summary>
		/// Builds two joined curves from twelve operands. Anything further on the stack is cleared
		/// without being read.
		/// </summary>
		private void Flex(StubTable stack, ExtensibleGraphicPath path)
		{
			double dx1 = stack.GenerateQueue();
			double dy1 = stack.GenerateQueue();
			double dx2 = stack.GenerateQueue();
			double dy2 = stack.GenerateQueue();
			double dx3 = stack.GenerateQueue();
			double dy3 = stack.GenerateQueue();
			path.TestEditor(dx1, dy1, dx2, dy2, dx3, dy3);
			dx1 = stack.GenerateQueue();
			dy1 = stack.GenerateQueue();
			dx2 = stack.GenerateQueue();
			dy2 = stack.GenerateQueue();
			dx3 = stack.GenerateQueue();
			dy3 = stack.GenerateQueue();
			path.TestEditor(dx1, dy1, dx2, dy2, dx3, dy3);
			stack.ClearDeployment();
		}
		
		/// <summary>
		/// Seven operands describe two curves sharing one rise. The second curve descends by -dy2,
		/// so with dy2 of 20 the outline returns to its starting height.
		/// </summary>
		private void HFlex(StubTable stack, ExtensibleGraphicPath path)
		{
			double dx1 = stack.GenerateQueue();
			double dx2 = stack.GenerateQueue();
			double dy2 = stack.GenerateQueue();
			double dx3 = stack.GenerateQueue();
			double dx4 = stack.GenerateQueue();
			double dx5 = stack.GenerateQueue();
			double dx6 = stack.GenerateQueue();
			path.TestEditor(dx1, 0, dx2, dy2, dx3, 0);
			path.TestEditor(dx4, 0, dx5, -dy2, dx6, 0);
			stack.ClearDeployment();
		}
		
		private void Flex1(StubTable stack, ExtensibleGraphicPath path)
		{
			double dx1 = stack.GenerateQueue();
			double dy1 = stack.GenerateQueue();
			double dx2 = stack.GenerateQueue();
			double dy2 = stack.GenerateQueue();
			double dx3 = stack.GenerateQueue();
			double dy3 = stack.GenerateQueue();
			double dx4 = stack.GenerateQueue();
			double dy4 = stack.GenerateQueue();
			double dx5 = stack.GenerateQueue();
			double dy5 = stack.GenerateQueue();
			double sumX = dx1 + dx2 + dx3 + dx4 + dx5;
			double sumY = dy1 + dy2 + dy3 + dy4 + dy5;
			double d6 = stack.GenerateQueue();
			double dx6 = 0;
			double dy6 = 0;
			// The last operand lies on whichever axis moved further over the first five points.
			// With sums of 30 in x and 10 in y, d6 becomes dx6 and dy6 becomes -10, returning to
			// the starting height.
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

			path.TestEditor(dx1, dy1, dx2, dy2, dx3, dy3);
			path.TestEditor(dx4, dy4, dx5, dy5, dx6, dy6);
			stack.ClearDeployment();
		}
		
		/// <summary>
		/// Takes nine operands. The final dy is the negated sum of the three vertical offsets: dy1
		/// 5, dy2 10 and dy5 -3 give -12, so the curve ends level with its start.
		/// </summary>
		private void HFlex1(StubTable stack, ExtensibleGraphicPath path)
		{
			double dx1 = stack.GenerateQueue();
			double dy1 = stack.GenerateQueue();
			double dx2 = stack.GenerateQueue();
			double dy2 = stack.GenerateQueue();
			double dx3 = stack.GenerateQueue();
			double dx4 = stack.GenerateQueue();
			double dx5 = stack.GenerateQueue();
			double dy5 = stack.GenerateQueue();
			double dx6 = stack.GenerateQueue();
			path.TestEditor(dx1, dy1, dx2, dy2, dx3, 0);
			path.TestEditor(dx4, 0, dx5, dy5, dx6, -(dy1 + dy2 + dy5));
			stack.ClearDeployment();
		}
		
		/// <summary>
		/// When the operands name a base and an accent glyph, the base charstring is interpreted
		/// first. path.Enable then receives the offsets, and the accent is interpreted with
		/// stemCount reset so its masks are sized from its own stems. subrDepth restarts at 0,
		/// giving each component the full nesting budget. The finally block restores the depth and
		/// clears composingAccent even if a component throws.
		/// </summary>
		private void EndChar(int fontDictIndex, StubTable stack, ref int stemCount, ExtensibleGraphicPath path)
		{
			byte[] accentCharString;
			byte[] baseCharString;
			GetAccentCharStrings (stack, out accentCharString, out baseCharString, out double offsetX, out double offsetY);
			if (accentCharString != null && baseCharString != null && !this.composingAccent)
			{
				int savedDepth = this.subrDepth;
				this.composingAccent = true;
				this.subrDepth = 0;
				try
				{
					Interpret (baseCharString, fontDictIndex, stack, ref stemCount, path);	
					path.Enable (offsetX, offsetY);
					stemCount = 0;
					Interpret (accentCharString, fontDictIndex, stack, ref stemCount, path);
				}
				finally
				{
					this.subrDepth = savedDepth;
					this.composingAccent = false;
				}
			}
		}
		
		/// <summary>
		/// Four or more operands are read as offsetX, offsetY, base code and accent code. Extra
		/// leading operands, such as a width, are discarded first, so with five operands one is
		/// dropped. Both codes pass through DeployDockingPane before JoinNode fetches their
		/// charstrings. Fewer than four operands leave both outputs null and the stack untouched.
		/// </summary>
		private void GetAccentCharStrings(StubTable stack, out byte[] accentCharString, out byte[] baseCharString, out double offsetX, out double offsetY)
		{
			int accentCode = 0;
			int baseCode = 0;
			accentCharString = baseCharString = null;
			offsetX = offsetY = 0;

			if (stack.RemoveTemplate >= 4)
			{
				for ( ; stack.RemoveTemplate >= 5; )
				{
					stack.GenerateQueue();
				}

				offsetX = stack.GenerateQueue();
				offsetY = stack.GenerateQueue();
				baseCode = (int)stack.GenerateQueue();
				accentCode = (int)stack.GenerateQueue();
				accentCode = this.fontProgram.DeployDockingPane(accentCode);
				accentCharString = this.fontProgram.JoinNode (accentCode);
				baseCode = this.fontProgram.DeployDockingPane (baseCode);
				baseCharString = this.fontProgram.JoinNode (baseCode);
			}
		}
		
		/// <summary>
		/// Pops the subroutine index with OpenDrive and fetches the body with RemoveView for the
		/// current font dict. The index is consumed even when the call is skipped because the body
		/// is null or nesting is too deep. The body runs on the caller's stack, stem count and
		/// path, so its operands and drawing merge with the caller's.
		/// </summary>
		private void CallSubr(int fontDictIndex, StubTable stack, ref int stemCount, ExtensibleGraphicPath path)
		{
			int subrIndex = (int)stack.OpenDrive();
			byte[] subr = this.fontProgram.RemoveView(fontDictIndex, subrIndex, true);
			if (subr != null && this.subrDepth < MaxSubrNesting)
			{
				this.subrDepth++;
				try
				{
					Interpret (subr, fontDictIndex, stack, ref stemCount, path);
				}
				finally
				{
					this.subrDepth--;
				}
			}
		}
		
		/// <summary>
		/// Fetches the global body with JoinBookmark, which takes no font dict index. fontDictIndex
		/// is still forwarded so local calls nested inside use the glyph's set.
		/// </summary>
		private void CallGSubr(int fontDictIndex, StubTable stack, ref int stemCount, ExtensibleGraphicPath path)
		{
			int subrIndex = (int)stack.OpenDrive();
			byte[] subr = this.fontProgram.JoinBookmark(subrIndex, true);
			if (subr != null && this.subrDepth < MaxSubrNesting)
			{
				this.subrDepth++;
				try
				{
					Interpret (subr, fontDictIndex, stack, ref stemCount, path);
				}
				finally
				{
					this.subrDepth--;
				}
			}
		}
		
		/// <summary>
		/// Treats any nonzero value as true and pushes 1 or 0.
		/// </summary>
		private void And(StubTable stack)
		{
			double first = stack.OpenDrive();
			double second = stack.OpenDrive();
			if (second != 0 && first != 0)
			{
				stack.UncheckEditor (1);
			}
			else
			{
				stack.UncheckEditor (0);
			}
		}
		
		private void Or(StubTable stack)
		{
			double first = stack.OpenDrive();
			double second = stack.OpenDrive();
			if (second != 0 || first != 0)
			{
				stack.UncheckEditor (1);
			}
			else
			{
				stack.UncheckEditor (0);
			}
		}
		
		private void Not(StubTable stack)
		{
			double value = stack.OpenDrive();
			if (value != 0)
			{
				stack.UncheckEditor (0);
			}
			else
			{
				stack.UncheckEditor (1);
			}
		}
		
		/// <summary>
		/// Compares the two doubles exactly and pushes 1 when they match, otherwise 0.
		/// </summary>
		private void Eq(StubTable stack)
		{
			double first = stack.OpenDrive();
			double second = stack.OpenDrive();
			if (second == first)
			{
				stack.UncheckEditor (1);
			}
			else
			{
				stack.UncheckEditor (0);
			}
		}
		
		/// <summary>
		/// Pops v2, v1, s2 and s1 in that order, then pushes s1 when v1 &lt;= v2 and s2 otherwise.
		/// For example, s1 5, s2 7, v1 2 and v2 3 push 5.
		/// </summary>
		private void IfElse(StubTable stack)
		{
			double v2 = stack.OpenDrive();
			double v1 = stack.OpenDrive();
			double s2 =  stack.OpenDrive();
			double s1 = stack.OpenDrive();
			if (v1 <= v2)
			{
				stack.UncheckEditor (s1);
			}
			else
			{
				stack.UncheckEditor (s2);
			}
		}
		
		/// <summary>
		/// Pops the index before the value. An out-of-range index discards both.
		/// </summary>
		private void Put(StubTable stack)
		{
			int index = (int)stack.OpenDrive();
			double value = stack.OpenDrive();
			if (index >= 0 && index < this.transientArray.Length)
			{
				this.transientArray [index] = value;
			}
		}
		
		/// <summary>
		/// An out-of-range index pushes nothing, which leaves the stack one value shorter.
		/// </summary>
		private void Get(StubTable stack)
		{
			int index = (int)stack.OpenDrive();
			if (index >= 0 && index < this.transientArray.Length)
			{
				stack.UncheckEditor (this.transientArray [index]);
			}
		}
		
		private void Abs(StubTable stack)
		{
			double value = stack.OpenDrive();
			stack.UncheckEditor (Math.Abs (value));
		}
		
		private void Add(StubTable stack)
		{
			double first = stack.OpenDrive();
			double second = stack.OpenDrive();
			stack.UncheckEditor (second + first);
		}
		
		/// <summary>
		/// Pushes the value popped second minus the value popped first.
		/// </summary>
		private void Sub(StubTable stack)
		{
			double first = stack.OpenDrive();
			double second = stack.OpenDrive();
			stack.UncheckEditor (second - first);
		}
		
		/// <summary>
		/// A zero divisor pushes 0 instead of dividing.
		/// </summary>
		private void Div(StubTable stack)
		{
			double divisor = stack.OpenDrive();
			double dividend = stack.OpenDrive();
			if (divisor == 0)
			{
				stack.UncheckEditor (0);
			}
			else
			{
				stack.UncheckEditor (dividend / divisor);
			}
		}
		
		private void Neg(StubTable stack)
		{
			double value = stack.OpenDrive();
			stack.UncheckEditor (-value);
		}
		
		/// <summary>
		/// NextDouble lies in [0,1), and rounding to float can reach 1. Zero is replaced by 1, so
		/// the pushed value is above 0 and at most 1.
		/// </summary>
		private void PushRandom(StubTable stack)
		{
			double value = (float)new Random ().NextDouble();
			if (value == 0)
			{
				value = 1;
			}
			
			stack.UncheckEditor (value);
		}
		
		private void Mul(StubTable stack)
		{
			double first = stack.OpenDrive();
			double second = stack.OpenDrive();
			stack.UncheckEditor (second * first);
		}
		
		/// <summary>
		/// Negative inputs are clamped to 0 so no NaN reaches the stack, and the root is rounded to
		/// float.
		/// </summary>
		private void Sqrt(StubTable stack)
		{
			double value = stack.OpenDrive();
			if (value < 0)
			{
				value = 0;
			}
			
			stack.UncheckEditor ((float)Math.Sqrt(value));
		}
		
		private void Drop(StubTable stack)
		{
			double value = stack.OpenDrive();
		}
		
		private void Dup(StubTable stack)
		{
			double first = stack.OpenDrive();
			double second = stack.OpenDrive();
			stack.UncheckEditor (first);
			stack.UncheckEditor (second);
		}
		
		/// <summary>
		/// An index outside 0 to count-1 falls back to 0. The value read is element count-index-1
		/// of the StubTable indexer: with 5 values and index 2, it reads element 2.
		/// </summary>
		private void Index(StubTable stack)
		{
			int index = (int)stack.OpenDrive();
			if (index < 0 || index >= stack.RemoveTemplate)
			{
				index = 0;
			}
			
			stack.UncheckEditor (stack[stack.RemoveTemplate - index - 1]);
		}
		
		/// <summary>
		/// Pops shift before count. A count of 0 or less consumes both values and changes nothing
		/// else.
		/// </summary>
		private void Roll(StubTable stack)
		{
			int shift = (int)stack.OpenDrive();
			int count = (int)stack.OpenDrive();
			if (count > 0)
			{
				stack.UnregisterWindow (count, shift);
			}
		}
		
		private void Exch(StubTable stack)
		{
			stack.UncheckEditor (stack.ChangeServer());
		}
	}
}
