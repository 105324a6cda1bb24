/*
 * Interprets compact-font Type 2 charstring programs into a glyph outline. EnableDrive resolves
 * the glyph index, fetches its byte program from the font, runs Execute over it, transforms the
 * path by the font matrix and adds the result to a GlyphDefinition. Execute decodes operand bytes
 * onto a FunctionSettings stack and dispatches operators, which take their operands and append
 * moves, lines and curves to one shared ExtensibleGraphicPath. Subroutine calls and accent
 * composition re-enter Execute with the same stack, stem count and path, bounded by the instance
 * fields subrDepth and composingAccent.
 */
using MivaFen;
using System;
using MivaFen.Rendering.Core;
using System.Windows;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Graphics;
namespace SeldaZo
{
	internal class VectorDesigner
	{
		private byte[] maskBytes;

		private AddinSet font;

		/// <summary>
		/// Scratch storage for the Put and Get operators; 64 slots, and indices outside 0..63 are
		/// ignored by both.
		/// </summary>
		private double[] transientArray;

		/// <summary>
		/// Cap on nested subroutine calls, counted across local and global calls together; a call
		/// beyond it is skipped after its index has already been popped.
		/// </summary>
		private const int MaxSubrNesting = 10;

		/// <summary>
		/// Current subroutine nesting level, raised and lowered around each nested Execute in
		/// CallSubr and CallGSubr.
		/// </summary>
		private int subrDepth;

		/// <summary>
		/// Set while EndChar runs a base and accent pair, so an end operator inside either program
		/// cannot start another composition.
		/// </summary>
		private bool composingAccent;

		internal VectorDesigner(AddinSet font)
		{
			this.font = font;
			this.maskBytes = new byte[32];
			this.transientArray = new double[64];
		}

		/// <summary>
		/// Returns an empty GlyphDefinition when the index does not resolve or the font has no
		/// program for it; otherwise the definition gets the one transformed path.
		/// </summary>
		internal GlyphDefinition EnableDrive(int glyphIndex, ExtensibleGraphicPath path)
		{
			GlyphDefinition glyphDefinition = new GlyphDefinition();
			// In this branch a nonzero index is remapped through OpenDisk before lookup, and index
			// 0 is used as is; a remap to 0 ends with an empty result.
			if (this.font.ListTreeNode.dataAvailable != 65535U && this.font.OpenDisk.lineCount != null)
			{
				if (glyphIndex != 0)
				{
					glyphIndex = this.font.OpenDisk.NavigateTextFile((ushort)glyphIndex);
					if (glyphIndex == 0)
					{
						return glyphDefinition;
					}
				}
			}
			else if (glyphIndex >= this.font.EditDeployment)
			{
				return glyphDefinition;
			}
			byte[] program = this.font.SortMenu(glyphIndex);
			if (program != null)
			{
				// fontIndex goes to every operator that can reach local subroutines, so subroutine
				// lookups use the same value as this glyph.
				int fontIndex = this.font.ReplacePage(glyphIndex);
				// stemCount and the stack are shared by this run and every nested subroutine or
				// accent run, so hint counts carry across calls.
				int stemCount = 0;
				FunctionSettings stack = new FunctionSettings();
				path.RemoveClient();
				try
				{
					// Any exception while running the program, such as reading past the end of a
					// truncated program, is caught below, and the definition is returned without a
					// path.
					this.Execute(program, fontIndex, stack, ref stemCount, path);
					// Starts from the top-level matrix; when OrderOptions[0] has its own matrix,
					// childUri chooses whether that matrix is multiplied onto a copy of the
					// top-level one or replaces it.
					PdfMatrix fontMatrix = this.font.ListTreeNode.nextContainer;
					if (this.font.OrderOptions != null && this.font.OrderOptions.Count > 0)
					{
						OptionsStream optionsStream = this.font.OrderOptions[0];
						if (optionsStream != null && optionsStream.nextContainer != null)
						{
							if (this.font.ListTreeNode.childUri)
							{
								// The copy keeps Multiply from changing the matrix object held by
								// ListTreeNode.
								fontMatrix = new PdfMatrix(fontMatrix);
								fontMatrix.Multiply(optionsStream.nextContainer);
							}
							else
							{
								fontMatrix = optionsStream.nextContainer;
							}
						}
					}
					// Another copy is passed to the path, so the font's own matrix objects are not
					// the one handed over.
					PdfMatrix transform = new PdfMatrix(fontMatrix);
					path.ExtractFunction(transform);
					glyphDefinition.ResolveXmlFile.Add(path.JoinPackage());
				}
				catch
				{
				}
			}
			return glyphDefinition;
		}

		/// <summary>
		/// Walks the program byte by byte; operand bytes push numbers, operator bytes consume them.
		/// Multi-byte encodings advance i past their extra bytes, and the mask operators return how
		/// many mask bytes to skip.
		/// </summary>
		private void Execute(byte[] program, int fontIndex, FunctionSettings stack, ref int stemCount, ExtensibleGraphicPath path)
		{
			// True until a stem or move operator has checked for a leading width operand; each
			// Execute call, including nested ones, starts with its own flag.
			bool widthPending = true;
			int op = 0;
			double value = 0.0;
			for (int i = 0; i < program.Length; i++)
			{
				op = program[i];
				if (op >= 32 && op <= 246)
				{
					// One-byte operand in the range -107..107: byte 139 gives 0, byte 32 gives
					// -107, byte 246 gives 107.
					value = op - 139;
					stack.UnregisterDrive(value);
				}
				else if (op >= 247 && op <= 250)
				{
					int next = program[i + 1];
					// Two-byte positive operand in 108..1131: bytes 247,0 give 108, and bytes
					// 250,255 give 3*256+255+108 = 1131.
					value = (op - 247) * 256 + next + 108;
					stack.UnregisterDrive(value);
					i++;
				}
				else if (op >= 251 && op <= 254)
				{
					int next = program[i + 1];
					// Two-byte negative operand in -1131..-108: bytes 251,0 give -108, and bytes
					// 254,255 give -1131.
					value = -(op - 251) * 256 - next - 108;
					stack.UnregisterDrive(value);
					i++;
				}
				else
				{
					switch (op)
					{
					// These operator codes have no effect here; a program or subroutine ends only
					// when its byte array is exhausted.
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
					case 255:
						// 16.16 fixed-point operand: a signed high half plus the low half over
						// 65536, so bytes 00 01 80 00 give 1 + 32768/65536 = 1.5.
						short integerPart = (short)((program[i + 1] << 8) + program[i + 2]);
						int fractionPart = (program[i + 3] << 8) + program[i + 4];
						value = integerPart + fractionPart / 65536f;
						stack.UnregisterDrive(value);
						i += 4;
						break;
					case 28:
						// Signed 16-bit operand: the cast to short makes bytes FF FE give -2
						// rather than 65534.
						value = (short)((program[i + 1] << 8) + program[i + 2]);
						stack.UnregisterDrive(value);
						i += 2;
						break;
					case 1:
						this.HStem(stack, ref stemCount, ref widthPending);
						break;
					case 3:
						this.VStem(stack, ref stemCount, ref widthPending);
						break;
					case 4:
						this.VMoveTo(stack, path, ref widthPending);
						break;
					case 5:
						this.RLineTo(stack, path);
						break;
					case 6:
						this.HLineTo(stack, path);
						break;
					case 7:
						this.VLineTo(stack, path);
						break;
					case 8:
						this.RRCurveTo(stack, path);
						break;
					case 10:
						this.CallSubr(fontIndex, stack, ref stemCount, path);
						break;
					case 12:
						// Escape operator: the following byte selects the operation, and an
						// unlisted code does nothing but is still skipped.
						switch (program[i + 1])
						{
						case 3:
							this.And(stack);
							break;
						case 4:
							this.Or(stack);
							break;
						case 5:
							this.Not(stack);
							break;
						case 9:
							this.Abs(stack);
							break;
						case 10:
							this.Add(stack);
							break;
						case 11:
							this.Sub(stack);
							break;
						case 12:
							this.Div(stack);
							break;
						case 14:
							this.Neg(stack);
							break;
						case 15:
							this.Eq(stack);
							break;
						case 18:
							this.Drop(stack);
							break;
						case 20:
							this.Put(stack);
							break;
						case 21:
							this.Get(stack);
							break;
						case 22:
							this.IfElse(stack);
							break;
						case 23:
							this.PushRandom(stack);
							break;
						case 24:
							this.Mul(stack);
							break;
						case 26:
							this.Sqrt(stack);
							break;
						case 27:
							this.Dup(stack);
							break;
						case 28:
							this.Exch(stack);
							break;
						case 29:
							this.Index(stack);
							break;
						case 30:
							this.Roll(stack);
							break;
						case 34:
							this.HFlex(stack, path);
							break;
						case 35:
							this.Flex(stack, path);
							break;
						case 36:
							this.HFlex1(stack, path);
							break;
						case 37:
							this.Flex1(stack, path);
							break;
						}
						// Skips the sub-operator byte read above.
						i++;
						break;
					case 14:
						this.EndChar(fontIndex, stack, ref stemCount, path);
						break;
					case 18:
						this.HStem(stack, ref stemCount, ref widthPending);
						break;
					case 19:
						// Adds the number of mask bytes to i; the loop's own increment then moves
						// past the operator byte as well.
						i += this.HintMask(stack, ref stemCount, ref widthPending);
						break;
					case 20:
						i += this.CntrMask(stack, ref stemCount, ref widthPending);
						break;
					case 21:
						this.RMoveTo(stack, path, ref widthPending);
						break;
					case 22:
						this.HMoveTo(stack, path, ref widthPending);
						break;
					case 23:
						this.VStem(stack, ref stemCount, ref widthPending);
						break;
					case 24:
						this.RCurveLine(stack, path);
						break;
					case 25:
						this.RLineCurve(stack, path);
						break;
					case 26:
						this.VVCurveTo(stack, path);
						break;
					case 27:
						this.HHCurveTo(stack, path);
						break;
					case 29:
						this.CallGSubr(fontIndex, stack, ref stemCount, path);
						break;
					case 30:
						this.VHCurveTo(stack, path);
						break;
					case 31:
						this.HVCurveTo(stack, path);
						break;
					}
				}
			}
		}

		/// <summary>
		/// Hint coordinates are not kept, only counted, because stemCount decides the hint mask
		/// length. An odd operand count while the width is pending means the first value is the
		/// width; for example, 5 operands give a width and 2 stems.
		/// </summary>
		private void HStem(FunctionSettings stack, ref int stemCount, ref bool widthPending)
		{
			if (widthPending && stack.NavigateTextFile % 2 == 1)
			{
				// The width is taken first and discarded, leaving the stem pairs.
				stack.ExtractFunction();
				widthPending = false;
			}
			// Loop ends only because each pass takes two values off the stack.
			while (stack.NavigateTextFile > 0)
			{
				stemCount = stemCount + 1;
				stack.ShowToolbox();
				stack.ShowToolbox();
			}
		}

		/// <summary>
		/// Same handling as HStem; both operators add to the same stemCount.
		/// </summary>
		private void VStem(FunctionSettings stack, ref int stemCount, ref bool widthPending)
		{
			if (widthPending && stack.NavigateTextFile % 2 == 1)
			{
				stack.ExtractFunction();
				widthPending = false;
			}
			while (stack.NavigateTextFile > 0)
			{
				stemCount = stemCount + 1;
				stack.ShowToolbox();
				stack.ShowToolbox();
			}
		}

		/// <summary>
		/// Operands left on the stack before a mask are treated as implicit vertical stems and
		/// counted first. The mask needs one bit per stem, rounded up to bytes: 9 stems give
		/// (9-1)/8+1 = 2 bytes, and zero stems give 0.
		/// </summary>
		private int HintMask(FunctionSettings stack, ref int stemCount, ref bool widthPending)
		{
			int result = 0;
			if (stack.NavigateTextFile > 0)
			{
				this.VStem(stack, ref stemCount, ref widthPending);
			}
			if (stemCount > 0)
			{
				result = (stemCount - 1) / 8 + 1;
			}
			stack.OpenCondition();
			return result;
		}

		/// <summary>
		/// Uses the same stem handling and byte count as HintMask; the returned count lets Execute
		/// skip the mask bytes.
		/// </summary>
		private int CntrMask(FunctionSettings stack, ref int stemCount, ref bool widthPending)
		{
			int result = 0;
			if (stack.NavigateTextFile > 0)
			{
				this.VStem(stack, ref stemCount, ref widthPending);
			}
			if (stemCount > 0)
			{
				result = (stemCount - 1) / 8 + 1;
			}
			stack.OpenCondition();
			return result;
		}

		/// <summary>
		/// Two operands normally, so an odd count (3) while the width is pending means the first
		/// value is the width.
		/// </summary>
		private void RMoveTo(FunctionSettings stack, ExtensibleGraphicPath path, ref bool widthPending)
		{
			if (widthPending && stack.NavigateTextFile % 2 == 1)
			{
				stack.ExtractFunction();
				widthPending = false;
			}
			double dx = stack.ExtractFunction();
			double dy = stack.ExtractFunction();
			// Relative move by (dx, dy).
			path.DeployCommand(dx, dy);
			stack.OpenCondition();
		}

		/// <summary>
		/// One operand normally, so an even count while the width is pending means a leading width.
		/// </summary>
		private void HMoveTo(FunctionSettings stack, ExtensibleGraphicPath path, ref bool widthPending)
		{
			if (widthPending && stack.NavigateTextFile % 2 == 0)
			{
				stack.ExtractFunction();
				widthPending = false;
			}
			double dx = stack.ExtractFunction();
			double y = 0.0;
			path.DeployCommand(dx, y);
			stack.OpenCondition();
		}

		/// <summary>
		/// Vertical counterpart of HMoveTo: an even count means a leading width, and the move has
		/// only a y offset.
		/// </summary>
		private void VMoveTo(FunctionSettings stack, ExtensibleGraphicPath path, ref bool widthPending)
		{
			if (widthPending && stack.NavigateTextFile % 2 == 0)
			{
				stack.ExtractFunction();
				widthPending = false;
			}
			double dy = stack.ExtractFunction();
			double x = 0.0;
			path.DeployCommand(x, dy);
			stack.OpenCondition();
		}

		/// <summary>
		/// Takes operands pairwise in program order; each pair is one relative line, so 6 operands
		/// draw 3 lines.
		/// </summary>
		private void RLineTo(FunctionSettings stack, ExtensibleGraphicPath path)
		{
			while (stack.NavigateTextFile >= 2)
			{
				double dx = stack.ExtractFunction();
				double dy = stack.ExtractFunction();
				path.NavigateFunction(dx, dy);
			}
			stack.OpenCondition();
		}

		/// <summary>
		/// Lines alternate horizontal and vertical. An odd count starts and ends horizontal (3
		/// operands: dx, dy, dx); an even count gives horizontal-vertical pairs. The stack is
		/// cleared only by being emptied here.
		/// </summary>
		private void HLineTo(FunctionSettings stack, ExtensibleGraphicPath path)
		{
			double dx;
			double dy;
			if (stack.NavigateTextFile % 2 == 1)
			{
				dx = stack.ExtractFunction();
				path.NavigateFunction(dx, 0.0);
				while (stack.NavigateTextFile > 0)
				{
					dy = stack.ExtractFunction();
					path.NavigateFunction(0.0, dy);
					dx = stack.ExtractFunction();
					path.NavigateFunction(dx, 0.0);
				}
				return;
			}
			while (stack.NavigateTextFile > 0)
			{
				double firstDx = stack.ExtractFunction();
				path.NavigateFunction(firstDx, 0.0);
				double secondDy = stack.ExtractFunction();
				path.NavigateFunction(0.0, secondDy);
			}
		}

		/// <summary>
		/// Mirror of HLineTo that starts with a vertical line, so 3 operands give vertical,
		/// horizontal, vertical.
		/// </summary>
		private void VLineTo(FunctionSettings stack, ExtensibleGraphicPath path)
		{
			double dy;
			double dx;
			if (stack.NavigateTextFile % 2 == 1)
			{
				dy = stack.ExtractFunction();
				path.NavigateFunction(0.0, dy);
				while (stack.NavigateTextFile > 0)
				{
					dx = stack.ExtractFunction();
					path.NavigateFunction(dx, 0.0);
					dy = stack.ExtractFunction();
					path.NavigateFunction(0.0, dy);
				}
				return;
			}
			while (stack.NavigateTextFile > 0)
			{
				double firstDy = stack.ExtractFunction();
				path.NavigateFunction(0.0, firstDy);
				double secondDx = stack.ExtractFunction();
				path.NavigateFunction(secondDx, 0.0);
			}
		}

		/// <summary>
		/// Each curve takes six operands in program order: first control offset, second control
		/// offset, end point offset.
		/// </summary>
		private void RRCurveTo(FunctionSettings stack, ExtensibleGraphicPath path)
		{
			while (stack.NavigateTextFile >= 6)
			{
				double dxa = stack.ExtractFunction();
				double dya = stack.ExtractFunction();
				double dxb = stack.ExtractFunction();
				double dyb = stack.ExtractFunction();
				double dxc = stack.ExtractFunction();
				double dyc = stack.ExtractFunction();
				path.SelectToolbar(dxa, dya, dxb, dyb, dxc, dyc);
			}
			stack.OpenCondition();
		}

		/// <summary>
		/// All but the last two operands draw curves; 14 operands draw two curves (leaving 8, then
		/// 2) and then one line.
		/// </summary>
		private void RCurveLine(FunctionSettings stack, ExtensibleGraphicPath path)
		{
			while (stack.NavigateTextFile >= 8)
			{
				double dxa = stack.ExtractFunction();
				double dya = stack.ExtractFunction();
				double dxb = stack.ExtractFunction();
				double dyb = stack.ExtractFunction();
				double dxc = stack.ExtractFunction();
				double dyc = stack.ExtractFunction();
				path.SelectToolbar(dxa, dya, dxb, dyb, dxc, dyc);
			}
			double dx = stack.ExtractFunction();
			double dy = stack.ExtractFunction();
			path.NavigateFunction(dx, dy);
			stack.OpenCondition();
		}

		/// <summary>
		/// All but the last six operands draw lines; 10 operands draw a line (leaving 8), another
		/// line (leaving 6) and then one curve.
		/// </summary>
		private void RLineCurve(FunctionSettings stack, ExtensibleGraphicPath path)
		{
			double dxa;
			double dya;
			double dxb;
			double dyb;
			double dxc;
			double dyc;
			while (stack.NavigateTextFile >= 8)
			{
				double dx = stack.ExtractFunction();
				double dy = stack.ExtractFunction();
				path.NavigateFunction(dx, dy);
			}
			dxa = stack.ExtractFunction();
			dya = stack.ExtractFunction();
			dxb = stack.ExtractFunction();
			dyb = stack.ExtractFunction();
			dxc = stack.ExtractFunction();
			dyc = stack.ExtractFunction();
			path.SelectToolbar(dxa, dya, dxb, dyb, dxc, dyc);
			stack.OpenCondition();
		}

		/// <summary>
		/// Curves whose first control offset and end point are vertical, four operands each. An odd
		/// count puts an extra leading dx on the first curve only; 5 operands give one curve with
		/// that dx.
		/// </summary>
		private void VVCurveTo(FunctionSettings stack, ExtensibleGraphicPath path)
		{
			double dx1 = 0.0;
			if (stack.NavigateTextFile % 2 == 1)
			{
				dx1 = stack.ExtractFunction();
			}
			while (stack.NavigateTextFile >= 4)
			{
				double dya = stack.ExtractFunction();
				double dxb = stack.ExtractFunction();
				double dyb = stack.ExtractFunction();
				double dyc = stack.ExtractFunction();
				path.SelectToolbar(dx1, dya, dxb, dyb, 0.0, dyc);
				dx1 = 0.0;
			}
			stack.OpenCondition();
		}

		/// <summary>
		/// Horizontal counterpart of VVCurveTo: an odd count puts a leading dy on the first curve
		/// only, and each curve ends with dy 0.
		/// </summary>
		private void HHCurveTo(FunctionSettings stack, ExtensibleGraphicPath path)
		{
			double dy1 = 0.0;
			if (stack.NavigateTextFile % 2 == 1)
			{
				dy1 = stack.ExtractFunction();
			}
			while (stack.NavigateTextFile >= 4)
			{
				double dxa = stack.ExtractFunction();
				double dxb = stack.ExtractFunction();
				double dyb = stack.ExtractFunction();
				double dxc = stack.ExtractFunction();
				path.SelectToolbar(dxa, dy1, dxb, dyb, dxc, 0.0);
				dy1 = 0.0;
			}
			stack.OpenCondition();
		}

		/// <summary>
		/// Curves alternate between starting vertical and starting horizontal. Counts of 4+8k or
		/// 5+8k start with one vertical-start curve; counts of 8k or 8k+1 go straight to
		/// vertical/horizontal pairs. A count matching neither leaves the stack to be cleared
		/// unused.
		/// </summary>
		private void VHCurveTo(FunctionSettings stack, ExtensibleGraphicPath path)
		{
			int count = stack.NavigateTextFile;
			if ((count - 4) % 8 == 0 || (count - 4) % 8 == 1)
			{
				double last = 0.0;
				// With exactly five operands the fifth is popped first as the final end
				// coordinate, before the other four are read in program order.
				if (count == 5)
				{
					last = stack.ShowToolbox();
				}
				path.SelectToolbar(0.0, stack.ExtractFunction(), stack.ExtractFunction(), stack.ExtractFunction(), stack.ExtractFunction(), last);
				while (stack.NavigateTextFile >= 8)
				{
					path.SelectToolbar(stack.ExtractFunction(), 0.0, stack.ExtractFunction(), stack.ExtractFunction(), 0.0, stack.ExtractFunction());
					// When exactly five values remain, the last is the trailing extra coordinate
					// of the pair's second curve. For 13 operands: 4 are read first, 9 remain, 4
					// more go to the next curve, and then the five-value case applies.
					last = ((stack.NavigateTextFile != 5) ? 0.0 : stack.ShowToolbox());
					path.SelectToolbar(0.0, stack.ExtractFunction(), stack.ExtractFunction(), stack.ExtractFunction(), stack.ExtractFunction(), last);
				}
			}
			else if (count % 8 == 0 || count % 8 == 1)
			{
				while (stack.NavigateTextFile >= 8)
				{
					path.SelectToolbar(0.0, stack.ExtractFunction(), stack.ExtractFunction(), stack.ExtractFunction(), stack.ExtractFunction(), 0.0);
					// For 9 operands: the first curve uses 4, leaving 5, so the top value becomes
					// the extra coordinate of the second curve.
					double last = (stack.NavigateTextFile != 5) ? 0.0 : stack.ShowToolbox();
					path.SelectToolbar(stack.ExtractFunction(), 0.0, stack.ExtractFunction(), stack.ExtractFunction(), last, stack.ExtractFunction());
				}
			}
			stack.OpenCondition();
		}

		/// <summary>
		/// Same operand layout as VHCurveTo but starting with a horizontal-start curve, so the
		/// roles of the fixed zeros and the trailing extra value swap.
		/// </summary>
		private void HVCurveTo(FunctionSettings stack, ExtensibleGraphicPath path)
		{
			int count = stack.NavigateTextFile;
			if ((count - 4) % 8 == 0 || (count - 4) % 8 == 1)
			{
				double last = 0.0;
				if (count == 5)
				{
					last = stack.ShowToolbox();
				}
				path.SelectToolbar(stack.ExtractFunction(), 0.0, stack.ExtractFunction(), stack.ExtractFunction(), last, stack.ExtractFunction());
				while (stack.NavigateTextFile >= 8)
				{
					path.SelectToolbar(0.0, stack.ExtractFunction(), stack.ExtractFunction(), stack.ExtractFunction(), stack.ExtractFunction(), 0.0);
					last = ((stack.NavigateTextFile != 5) ? 0.0 : stack.ShowToolbox());
					path.SelectToolbar(stack.ExtractFunction(), 0.0, stack.ExtractFunction(), stack.ExtractFunction(), last, stack.ExtractFunction());
				}
			}
			else if (count % 8 == 0 || count % 8 == 1)
			{
				while (stack.NavigateTextFile >= 8)
				{
					path.SelectToolbar(stack.ExtractFunction(), 0.0, stack.ExtractFunction(), stack.ExtractFunction(), 0.0, stack.ExtractFunction());
					double last = (stack.NavigateTextFile != 5) ? 0.0 : stack.ShowToolbox();
					path.SelectToolbar(0.0, stack.ExtractFunction(), stack.ExtractFunction(), stack.ExtractFunction(), stack.ExtractFunction(), last);
				}
			}
			stack.OpenCondition();
		}

		/// <summary>
		/// Two consecutive curves from twelve operands; any further operand is left for the stack
		/// clear at the end.
		/// </summary>
		private void Flex(FunctionSettings stack, ExtensibleGraphicPath path)
		{
			double dxa = stack.ExtractFunction();
			double dya = stack.ExtractFunction();
			double dxb = stack.ExtractFunction();
			double dyb = stack.ExtractFunction();
			double dxc = stack.ExtractFunction();
			double dyc = stack.ExtractFunction();
			path.SelectToolbar(dxa, dya, dxb, dyb, dxc, dyc);
			dxa = stack.ExtractFunction();
			dya = stack.ExtractFunction();
			dxb = stack.ExtractFunction();
			dyb = stack.ExtractFunction();
			dxc = stack.ExtractFunction();
			dyc = stack.ExtractFunction();
			path.SelectToolbar(dxa, dya, dxb, dyb, dxc, dyc);
			stack.OpenCondition();
		}

		/// <summary>
		/// Seven operands. The first curve rises by dy2 and the second applies -dy2, so the end is
		/// back at the starting y.
		/// </summary>
		private void HFlex(FunctionSettings stack, ExtensibleGraphicPath path)
		{
			double dx1 = stack.ExtractFunction();
			double dx2 = stack.ExtractFunction();
			double dy2 = stack.ExtractFunction();
			double dx3 = stack.ExtractFunction();
			double dx4 = stack.ExtractFunction();
			double dx5 = stack.ExtractFunction();
			double dx6 = stack.ExtractFunction();
			path.SelectToolbar(dx1, 0.0, dx2, dy2, dx3, 0.0);
			path.SelectToolbar(dx4, 0.0, dx5, -dy2, dx6, 0.0);
			stack.OpenCondition();
		}

		/// <summary>
		/// Eleven operands: five offset pairs and one final value.
		/// </summary>
		private void Flex1(FunctionSettings stack, ExtensibleGraphicPath path)
		{
			double dx1 = stack.ExtractFunction();
			double dy1 = stack.ExtractFunction();
			double dx2 = stack.ExtractFunction();
			double dy2 = stack.ExtractFunction();
			double dx3 = stack.ExtractFunction();
			double dy3 = stack.ExtractFunction();
			double dx4 = stack.ExtractFunction();
			double dy4 = stack.ExtractFunction();
			double dx5 = stack.ExtractFunction();
			double dy5 = stack.ExtractFunction();
			// The larger total displacement decides which axis the last value applies to; the
			// other end coordinate returns to its starting position.
			double sumX = dx1 + dx2 + dx3 + dx4 + dx5;
			double sumY = dy1 + dy2 + dy3 + dy4 + dy5;
			double last = stack.ExtractFunction();
			double dx6 = 0.0;
			double dy6 = 0.0;
			// For example, sumX = 100 and sumY = 10: the final value becomes dx6 and dy6 = -10, so
			// the curve ends at the starting y.
			if (Math.Abs(sumX) > Math.Abs(sumY))
			{
				dx6 = last;
				dy6 = -sumY;
			}
			else
			{
				dx6 = -sumX;
				dy6 = last;
			}
			path.SelectToolbar(dx1, dy1, dx2, dy2, dx3, dy3);
			path.SelectToolbar(dx4, dy4, dx5, dy5, dx6, dy6);
			stack.OpenCondition();
		}

		/// <summary>
		/// Nine operands. The last y offset is minus the sum of the other vertical offsets, so the
		/// pair ends at the starting y.
		/// </summary>
		private void HFlex1(FunctionSettings stack, ExtensibleGraphicPath path)
		{
			double dx1 = stack.ExtractFunction();
			double dy1 = stack.ExtractFunction();
			double dx2 = stack.ExtractFunction();
			double dy2 = stack.ExtractFunction();
			double dx3 = stack.ExtractFunction();
			double dx4 = stack.ExtractFunction();
			double dx5 = stack.ExtractFunction();
			double dy5 = stack.ExtractFunction();
			double dx6 = stack.ExtractFunction();
			path.SelectToolbar(dx1, dy1, dx2, dy2, dx3, 0.0);
			path.SelectToolbar(dx4, 0.0, dx5, dy5, dx6, -(dy1 + dy2 + dy5));
			stack.OpenCondition();
		}

		/// <summary>
		/// Draws the base glyph and then the accent into the same path, with DisposeServer called
		/// in between using the accent offsets. stemCount is reset so the accent's masks are sized
		/// from its own stems. With fewer than four operands, or a program that cannot be found,
		/// nothing happens.
		/// </summary>
		private void EndChar(int fontIndex, FunctionSettings stack, ref int stemCount, ExtensibleGraphicPath path)
		{
			this.ReadAccentedCharacter(stack, out byte[] accentProgram, out byte[] baseProgram, out double accentX, out double accentY);
			if (accentProgram != null && baseProgram != null && !this.composingAccent)
			{
				int savedDepth = this.subrDepth;
				this.composingAccent = true;
				// Each nested program gets a full subroutine budget, and the caller's depth is
				// restored afterwards even if an exception escapes.
				this.subrDepth = 0;
				try
				{
					this.Execute(baseProgram, fontIndex, stack, ref stemCount, path);
					path.DisposeServer(accentX, accentY);
					stemCount = 0;
					this.Execute(accentProgram, fontIndex, stack, ref stemCount, path);
				}
				finally
				{
					this.composingAccent = false;
					this.subrDepth = savedDepth;
				}
			}
		}

		/// <summary>
		/// Reads the four trailing operands in order accent x, accent y, base code, accent code,
		/// after discarding any extra leading values such as a width. Both codes pass through
		/// ReduceResource before their programs are fetched.
		/// </summary>
		private void ReadAccentedCharacter(FunctionSettings stack, out byte[] accentProgram, out byte[] baseProgram, out double accentX, out double accentY)
		{
			int accentCode = 0;
			int baseCode = 0;
			accentProgram = (baseProgram = null);
			accentX = (accentY = 0.0);
			if (stack.NavigateTextFile >= 4)
			{
				while (stack.NavigateTextFile >= 5)
				{
					stack.ExtractFunction();
				}
				accentX = stack.ExtractFunction();
				accentY = stack.ExtractFunction();
				baseCode = (int)stack.ExtractFunction();
				accentCode = (int)stack.ExtractFunction();
				accentCode = this.font.ReduceResource(accentCode);
				accentProgram = this.font.SortMenu(accentCode);
				baseCode = this.font.ReduceResource(baseCode);
				baseProgram = this.font.SortMenu(baseCode);
			}
		}

		/// <summary>
		/// The subroutine index is the most recently pushed value, taken off before the lookup; the
		/// nested run keeps using the same stack, so results the subroutine pushes remain for the
		/// caller.
		/// </summary>
		private void CallSubr(int fontIndex, FunctionSettings stack, ref int stemCount, ExtensibleGraphicPath path)
		{
			int subrIndex = (int)stack.ShowToolbox();
			byte[] subr = this.font.ListEmulator(fontIndex, subrIndex, true);
			if (subr != null && this.subrDepth < MaxSubrNesting)
			{
				this.subrDepth++;
				try
				{
					this.Execute(subr, fontIndex, stack, ref stemCount, path);
				}
				finally
				{
					this.subrDepth--;
				}
			}
		}

		/// <summary>
		/// Same as CallSubr but fetches from ResolveRegistry, which does not take the font index;
		/// the depth limit is shared with local calls.
		/// </summary>
		private void CallGSubr(int fontIndex, FunctionSettings stack, ref int stemCount, ExtensibleGraphicPath path)
		{
			int subrIndex = (int)stack.ShowToolbox();
			byte[] subr = this.font.ResolveRegistry(subrIndex, true);
			if (subr != null && this.subrDepth < MaxSubrNesting)
			{
				this.subrDepth++;
				try
				{
					this.Execute(subr, fontIndex, stack, ref stemCount, path);
				}
				finally
				{
					this.subrDepth--;
				}
			}
		}

		/// <summary>
		/// Pushes 1 when both popped values are nonzero, otherwise 0.
		/// </summary>
		private void And(FunctionSettings stack)
		{
			double first = stack.ShowToolbox();
			double second = stack.ShowToolbox();
			if (second != 0.0 && first != 0.0)
			{
				stack.UnregisterDrive(1.0);
			}
			else
			{
				stack.UnregisterDrive(0.0);
			}
		}

		private void Or(FunctionSettings stack)
		{
			double first = stack.ShowToolbox();
			double second = stack.ShowToolbox();
			if (second != 0.0 || first != 0.0)
			{
				stack.UnregisterDrive(1.0);
			}
			else
			{
				stack.UnregisterDrive(0.0);
			}
		}

		private void Not(FunctionSettings stack)
		{
			double value = stack.ShowToolbox();
			if (value == 0.0)
			{
				stack.UnregisterDrive(1.0);
			}
			else
			{
				stack.UnregisterDrive(0.0);
			}
		}

		/// <summary>
		/// Exact floating-point comparison; pushes 1 or 0.
		/// </summary>
		private void Eq(FunctionSettings stack)
		{
			double first = stack.ShowToolbox();
			double second = stack.ShowToolbox();
			if (second == first)
			{
				stack.UnregisterDrive(1.0);
			}
			else
			{
				stack.UnregisterDrive(0.0);
			}
		}

		/// <summary>
		/// With s1 s2 v1 v2 pushed in that order, the result is s2 when v1 &gt; v2 and s1
		/// otherwise; for example, 5 7 3 1 leaves 7.
		/// </summary>
		private void IfElse(FunctionSettings stack)
		{
			double v2 = stack.ShowToolbox();
			double v1 = stack.ShowToolbox();
			double s2 = stack.ShowToolbox();
			double s1 = stack.ShowToolbox();
			if (v1 > v2)
			{
				stack.UnregisterDrive(s2);
			}
			else
			{
				stack.UnregisterDrive(s1);
			}
		}

		/// <summary>
		/// The index is on top and the value beneath it; both are popped even when the index is out
		/// of range and nothing is stored.
		/// </summary>
		private void Put(FunctionSettings stack)
		{
			int index = (int)stack.ShowToolbox();
			double value = stack.ShowToolbox();
			if (index >= 0 && index < this.transientArray.Length)
			{
				this.transientArray[index] = value;
			}
		}

		/// <summary>
		/// An out-of-range index pushes nothing, so the stack shrinks by one.
		/// </summary>
		private void Get(FunctionSettings stack)
		{
			int index = (int)stack.ShowToolbox();
			if (index >= 0 && index < this.transientArray.Length)
			{
				double value = this.transientArray[index];
				stack.UnregisterDrive(value);
			}
		}

		private void Abs(FunctionSettings stack)
		{
			double value = stack.ShowToolbox();
			stack.UnregisterDrive(Math.Abs(value));
		}

		private void Add(FunctionSettings stack)
		{
			double first = stack.ShowToolbox();
			double second = stack.ShowToolbox();
			stack.UnregisterDrive(second + first);
		}

		/// <summary>
		/// Subtracts the top value from the one below: pushing 10 then 3 leaves 7.
		/// </summary>
		private void Sub(FunctionSettings stack)
		{
			double first = stack.ShowToolbox();
			double second = stack.ShowToolbox();
			stack.UnregisterDrive(second - first);
		}

		/// <summary>
		/// A zero divisor pushes 0 instead of dividing; otherwise the lower value is divided by the
		/// top one.
		/// </summary>
		private void Div(FunctionSettings stack)
		{
			double first = stack.ShowToolbox();
			double second = stack.ShowToolbox();
			if (first == 0.0)
			{
				stack.UnregisterDrive(0.0);
			}
			else
			{
				stack.UnregisterDrive(second / first);
			}
		}

		private void Neg(FunctionSettings stack)
		{
			double value = stack.ShowToolbox();
			stack.UnregisterDrive(-value);
		}

		/// <summary>
		/// The float cast can round the value, and 0 is replaced by 1, so the pushed value is
		/// greater than 0 and at most 1.
		/// </summary>
		private void PushRandom(FunctionSettings stack)
		{
			double value = (float)new Random().NextDouble();
			if (value == 0.0)
			{
				value = 1.0;
			}
			stack.UnregisterDrive(value);
		}

		private void Mul(FunctionSettings stack)
		{
			double first = stack.ShowToolbox();
			double second = stack.ShowToolbox();
			stack.UnregisterDrive(second * first);
		}

		/// <summary>
		/// Negative inputs are clamped to 0 before taking the root, and the result is rounded to
		/// float precision.
		/// </summary>
		private void Sqrt(FunctionSettings stack)
		{
			double value = stack.ShowToolbox();
			if (value < 0.0)
			{
				value = 0.0;
			}
			stack.UnregisterDrive((float)Math.Sqrt(value));
		}

		private void Drop(FunctionSettings stack)
		{
			stack.ShowToolbox();
		}

		/// <summary>
		/// Pushing the old top first and then the value below it swaps the two.
		/// </summary>
		private void Exch(FunctionSettings stack)
		{
			double first = stack.ShowToolbox();
			double second = stack.ShowToolbox();
			stack.UnregisterDrive(first);
			stack.UnregisterDrive(second);
		}

		/// <summary>
		/// Index 0 copies the top value and 1 the value beneath it; a negative or too large index
		/// is treated as 0.
		/// </summary>
		private void Index(FunctionSettings stack)
		{
			int index = (int)stack.ShowToolbox();
			if (index < 0 || index >= stack.NavigateTextFile)
			{
				index = 0;
			}
			double value = stack[stack.NavigateTextFile - index - 1];
			stack.UnregisterDrive(value);
		}

		/// <summary>
		/// Pops the shift amount and then the element count, and passes both to ExtractPane; a
		/// count of zero or less does nothing.
		/// </summary>
		private void Roll(FunctionSettings stack)
		{
			int shift = (int)stack.ShowToolbox();
			int count = (int)stack.ShowToolbox();
			if (count > 0)
			{
				stack.ExtractPane(count, shift);
			}
		}

		/// <summary>
		/// Pushes a second copy of the value FindXmlFile returns.
		/// </summary>
		private void Dup(FunctionSettings stack)
		{
			double value = stack.FindXmlFile();
			stack.UnregisterDrive(value);
		}
	}
	/// <summary>
	/// Holds numeric fields, arrays and counters with no logic; the constructor sets nothing, so
	/// arrays start null and numbers start at zero.
	/// </summary>
	internal class DeviceStream
	{
		internal double[] nextValues;

		internal double[] messageSet;

		internal double[] lineCount;
		internal double[] optionsToken;

		internal double nameInstance;

		internal int windowInstance;

		internal int parentName;

		internal int windowCache;

		internal int nextId;

		internal double[] lastValues;

		internal double[] handlerSet;

		internal double fontPosition;

		internal double nextContainer;
		internal int childUri;

		internal int handlerMap;

		internal double captionHeader;

		internal int timerInitialized;
		internal uint variableCount;
		internal int outputEnabled;
		internal int versionEnabled;

		internal DeviceStream()
		{
		}
	}
}
