/*
 * Turns a glyph's byte-coded outline program, written in the Type 1 charstring style, into drawing
 * commands on an ExtensibleGraphicPath. ListRegistry fetches the program for a code from the
 * FunctionFactory, resets the per-glyph state and runs Execute, then scales the finished path by
 * 1/ExitPlugin and stores it in a new GlyphDefinition. Execute pushes decoded numbers onto an
 * operand stack and sends operator bytes to helpers that take their operands and call the path.
 * The helpers treat RegisterTemplate as taking the newest operand and ListRegistry as taking the
 * oldest. CallSubr and Seac re-enter Execute with the same stacks and path, so operands and the
 * current point carry across those calls. The flex fields are shared between the moveto helpers
 * and CallOtherSubr, so one glyph must finish before another starts on the same instance.
 */
namespace MivaFen.Render.Mono
{
	using System;
	using System.Collections.Generic;
	using MivaFen.Graphics;
	using MivaFen.Rendering.Core;
	using MivaFen.Rendering.Core.Fonts;

	internal class ConditionList
	{
		/// <summary>
		/// Holds the subroutine indices on the current call chain. CallSubr skips any index already
		/// present, which stops self-recursion, and ListRegistry clears the map for each glyph.
		/// </summary>
		private Dictionary<int, int> subroutineCalls;

		/// <summary>
		/// Tracks how deeply Seac calls are nested. From the eighth nested level on, Seac returns
		/// without drawing anything.
		/// </summary>
		private int seacDepth;

		private byte[] buffer;

		private FunctionFactory font;

		/// <summary>
		/// Shared storage for Put and Get. Indices outside 0 to 63 are ignored by both.
		/// </summary>
		private double[] transientArray;

		/// <summary>
		/// Set by other-subroutine 1 and cleared by other-subroutine 0. While it is true, the
		/// moveto helpers store their offsets in flexPoints instead of moving the path.
		/// </summary>
		private bool flexActive;

		/// <summary>
		/// Holds seven flex offsets. Slot 0 is the reference point, which other-subroutine 0 adds
		/// to slot 1.
		/// </summary>
		private PdfPoint[] flexPoints;

		/// <summary>
		/// Gives the slot that the next moveto fills while flex is active. Other-subroutine 2
		/// advances it, and other-subroutines 0 and 1 reset it to zero.
		/// </summary>
		private int flexIndex;

		internal ConditionList(FunctionFactory font)
		{
			this.font = font;
			this.buffer = new byte[32];
			this.transientArray = new double[64];
			this.flexPoints = new PdfPoint[7];
			this.subroutineCalls = new Dictionary<int, int>();
		}

		/// <summary>
		/// Codes of 256 or above, and codes for which FreeSymbol returns null, yield a
		/// GlyphDefinition with no path. Otherwise the program runs once and the scaled path is
		/// added to FreeRegistry.
		/// </summary>
		internal GlyphDefinition ListRegistry(int glyphCode, ExtensibleGraphicPath path)
		{
			GlyphDefinition glyph = new GlyphDefinition();
			if (glyphCode >= 256)
			{
				return glyph;
			}
			byte[] code;
			code = this.font.FreeSymbol(glyphCode);
			if (code != null)
			{
				// Clears everything a previous glyph may have left behind, such as unfinished flex
				// collection or stale subroutine marks, before this program runs.
				this.subroutineCalls.Clear();
				this.seacDepth = 0;
				this.flexActive = false;
				this.flexIndex = 0;
				path.ReduceClient();
				BuilderInvoker stack;
				// Uses two fresh stacks. The first holds operands, and the second carries values
				// from CallOtherSubr to later Pop operators.
				stack = new BuilderInvoker();
				BuilderInvoker otherStack;
				otherStack = new BuilderInvoker();
				this.Execute(code, 0, stack, otherStack, path, this.subroutineCalls);
				PdfMatrix scale;
				// Applies the scale only after the whole program has run, so base, accent and
				// subroutine parts are all scaled together. For example, with ExitPlugin 1000 an
				// offset of 500 units becomes 0.5.
				scale = new PdfMatrix(1d / this.font.ExitPlugin, 0, 0, 1d / this.font.ExitPlugin, 0, 0);
				path.ListRegistry(scale);
				glyph.FreeRegistry.Add(path.SearchComponent());
			}
			return glyph;
		}

		/// <summary>
		/// Decodes one program byte by byte. Bytes 32 to 255 encode numbers, and bytes 0 to 31 are
		/// operators, with byte 12 acting as an escape prefix. The method returns early only when a
		/// 247–254 number lacks its second byte. In every other case it runs until the bytes are
		/// used up, so an end-of-character operator does not stop it.
		/// </summary>
		private void Execute(byte[] code, int depth, BuilderInvoker stack, BuilderInvoker otherStack, ExtensibleGraphicPath path, Dictionary<int, int> activeSubroutines)
		{
			bool moveFlag;
			moveFlag = true;
			int op;
			op = 0;
			double value;
			value = 0f;
			for (int i = 0; i < code.Length; i++)
			{
				op = code[i];
				if ((op >= 32) && (op <= 246))
				{
					// Decodes a one-byte number as the byte minus 139, which covers -107 to 107.
					// For example, 139 gives 0 and 200 gives 61.
					value = op - 139;
					stack.AllocateProcess(value);
				}
				else
				{
					if ((op >= 247) && (op <= 250))
					{
						if ((i + 1) < code.Length)
						{
							int next;
							next = code[i + 1];
							// Decodes a two-byte positive number in the range 108 to 1131. For
							// example, 247,0 gives 108 and 250,255 gives 3*256+255+108 = 1131.
							value = ((((op - 247) * 256) + next) + 108);
							stack.AllocateProcess(value);
							i++;
						}
						else
						{
							// When the second byte is missing, the operands are cleared and only
							// this program stops. A caller such as CallSubr or Seac carries on.
							stack.UnregisterView();
							return;
						}
					}
					else if ((op >= 251) && (op <= 254))
					{
						if ((i + 1) < code.Length)
						{
							int next;
							next = code[i + 1];
							// Mirrors the positive form to cover -108 to -1131. For example,
							// 252,10 gives -256-10-108 = -374.
							value = (-((op - 251) * 256) - next - 108);
							stack.AllocateProcess(value);
							i++;
						}
						else
						{
							stack.UnregisterView();
							return;
						}
					}
					else
					{
						// Operator bytes with empty case bodies consume only themselves and leave
						// the operand stack as it is.
						switch (op)
						{
						case 2:
							{
							}
							break;
						case 15:
							{
							}
							break;
						case 16:
							{
							}
							break;
						case 17:
							{
							}
							break;
						case 19:
							{
							}
							break;
						case 20:
							{
							}
							break;
						case 23:
							{
							}
							break;
						case 24:
							{
							}
							break;
						case 25:
							{
							}
							break;
						case 26:
							{
							}
							break;
						case 27:
							{
							}
							break;
						case 29:
							{
							}
							break;
						case 255:
							{
								if (i + 4 < code.Length)
								{
									// Reads the next four bytes as a big-endian 32-bit value using
									// int arithmetic, so a first byte of 128 or more gives a
									// negative number. For example, FF FF FF FE gives -2.
									value = (((code[i + 1] << 24) + (code[i + 2] << 16)) + (code[i + 3] << 8)) + code[i + 4];
								}
								else
								{
									// Because i is not advanced here, the remaining bytes are
									// decoded one by one as ordinary bytes.
									stack.UnregisterView();
									continue;
								}
								stack.AllocateProcess(value);
								i += 4;
								break;
							}
						case 28:
							{
								if ((i + 2) < code.Length)
								{
									// Casting to short makes the two bytes signed. For example, 01
									// 00 gives 256 and 80 00 gives -32768.
									value = (short)((code[i + 1] << 8) + code[i + 2]);
									stack.AllocateProcess(value);
									i += 2;
								}
								else
								{
									stack.UnregisterView();
									continue;
								}
								continue;
							}
						case 1:
							{
								this.HStem(stack);
								continue;
							}
						case 3:
							{
								this.VStem(stack);
								continue;
							}
						case 4:
							{
								this.VMoveTo(stack, path, ref moveFlag);
								continue;
							}
						case 5:
							{
								this.RLineTo(stack, path);
								continue;
							}
						case 6:
							{
								this.HLineTo(stack, path);
								continue;
							}
						case 7:
							{
								this.VLineTo(stack, path);
								continue;
							}
						case 8:
							{
								this.RRCurveTo(stack, path);
								continue;
							}
						case 9:
							{
								this.ClosePath(stack, path);
								continue;
							}
						case 10:
							{
								// The subroutine shares this stack and path, so whatever it leaves
								// on the stack stays there for the caller.
								this.CallSubr(depth, stack, otherStack, path, activeSubroutines);
								continue;
							}
						case 11:
							{
								// Return does nothing. A subroutine ends when Execute runs out of
								// its bytes.
								this.Return();
								continue;
							}
						case 12:
							{
								// The byte after the escape selects the operator and is always
								// skipped, even when no case matches it.
								if ((i + 1) < code.Length)
								{
									switch (code[i + 1])
									{
									case 1:
										{
											this.VStem3(stack);
											break;
										}
									case 2:
										{
											this.HStem3(stack);
											break;
										}
									case 6:
										{
											// Draws a base glyph and an accent from the current
											// operands; see Seac.
											this.Seac(stack, otherStack, path, activeSubroutines);
											break;
										}
									case 7:
										{
											this.Sbw(stack, path);
											break;
										}
									case 12:
										{
											this.Div(stack);
											break;
										}
									case 16:
										{
											this.CallOtherSubr(stack, otherStack, path);
											break;
										}
									case 17:
										{
											this.Pop(stack, otherStack);
											break;
										}
									case 33:
										{
											this.SetCurrentPoint(stack, path);
											break;
										}
									}
									i++;
								}
								else
								{
									stack.UnregisterView();
									continue;
								}
								continue;
							}
						case 13:
							{
								this.Hsbw(stack, path);
								continue;
							}
						case 14:
							{
								// Closes the subpath exactly as ClosePath does. Bytes after it are
								// still decoded.
								this.EndChar(stack, path);
								continue;
							}
						case 18:
							{
								// Treats byte 18 the same as byte 1.
								this.HStem(stack);
								continue;
							}
						case 21:
							{
								this.RMoveTo(stack, path, ref moveFlag);
								continue;
							}
						case 22:
							{
								this.HMoveTo(stack, path, ref moveFlag);
								continue;
							}
						case 30:
							{
								this.VHCurveTo(stack, path);
								continue;
							}
						case 31:
							{
								this.HVCurveTo(stack, path);
								continue;
							}
						}
						continue;
					}
				}
			}
		}

		/// <summary>
		/// Takes two operands and clears the stack. No hint is applied to the path.
		/// </summary>
		private void HStem(BuilderInvoker stack)
		{
			double dy;
			dy = stack.RegisterTemplate();
			double y;
			y = stack.RegisterTemplate();
			stack.UnregisterView();
		}

		/// <summary>
		/// Takes six operands and clears the stack. Only the effect on the stack matters here.
		/// </summary>
		private void HStem3(BuilderInvoker stack)
		{
			double last;
			last = stack.RegisterTemplate();
			stack.RegisterTemplate();
			stack.RegisterTemplate();
			stack.RegisterTemplate();
			stack.RegisterTemplate();
			double first;
			first = stack.RegisterTemplate();
			stack.UnregisterView();
		}

		/// <summary>
		/// Takes two operands and clears the stack. It is also used by HintMask and CntrMask to
		/// absorb pending stems.
		/// </summary>
		private void VStem(BuilderInvoker stack)
		{
			double dx;
			dx = stack.RegisterTemplate();
			double x;
			x = stack.RegisterTemplate();
			stack.UnregisterView();
		}

		/// <summary>
		/// Takes the six operands of a three-stem hint and clears the stack.
		/// </summary>
		private void VStem3(BuilderInvoker stack)
		{
			double dx2;
			dx2 = stack.RegisterTemplate();
			double x2;
			x2 = stack.RegisterTemplate();
			stack.RegisterTemplate();
			double x1;
			x1 = stack.RegisterTemplate();
			double dx0;
			dx0 = stack.RegisterTemplate();
			double x0;
			x0 = stack.RegisterTemplate();
			stack.UnregisterView();
		}

		/// <summary>
		/// Returns the mask length in bytes as hintCount divided by 8, rounded up. For example, 8
		/// hints give (7/8)+1 = 1 and 9 hints give 2, while zero hints give 0. Pending operands are
		/// first taken as a vertical stem. hintCount and hintsDefined are left unchanged.
		/// </summary>
		private int HintMask(BuilderInvoker stack, ref int hintCount, ref bool hintsDefined)
		{
			int maskBytes;
			maskBytes = 0;
			if (stack.BuildView > 0)
			{
				this.VStem(stack);
			}

			if (hintCount > 0)
			{
				maskBytes = ((hintCount - 1) / 8) + 1;
			}

			stack.UnregisterView();
			return maskBytes;
		}

		/// <summary>
		/// Uses the same length rule as HintMask. For example, 17 counters give (16/8)+1 = 3 bytes.
		/// </summary>
		private int CntrMask(BuilderInvoker stack, ref int hintCount, ref bool hintsDefined)
		{
			int maskBytes;
			maskBytes = 0;
			if (stack.BuildView > 0)
			{
				this.VStem(stack);
			}

			if (hintCount > 0)
			{
				maskBytes = ((hintCount - 1) / 8) + 1;
			}

			stack.UnregisterView();
			return maskBytes;
		}

		/// <summary>
		/// Removes two operands and clears the stack. The path's current point is not changed.
		/// </summary>
		private void SetCurrentPoint(BuilderInvoker stack, ExtensibleGraphicPath path)
		{
			stack.RegisterTemplate();
			double x;
			x = stack.RegisterTemplate();
			stack.UnregisterView();
		}

		/// <summary>
		/// The width is read only to remove it. The side bearing becomes the starting point given
		/// to DeployControl, with y at zero.
		/// </summary>
		private void Hsbw(BuilderInvoker stack, ExtensibleGraphicPath path)
		{
			double width;
			width = stack.RegisterTemplate();
			double sideBearingX;
			sideBearingX = stack.RegisterTemplate();
			path.DeployControl(sideBearingX, 0f);
			stack.UnregisterView();
		}

		/// <summary>
		/// The first two values taken are the width pair, which is discarded. The side bearing pair
		/// goes to DeployControl.
		/// </summary>
		private void Sbw(BuilderInvoker stack, ExtensibleGraphicPath path)
		{
			stack.RegisterTemplate();
			stack.RegisterTemplate();
			double sideBearingY;
			sideBearingY = stack.RegisterTemplate();
			double sideBearingX;
			sideBearingX = stack.RegisterTemplate();
			path.DeployControl(sideBearingX, sideBearingY);
			stack.UnregisterView();
		}

		/// <summary>
		/// While flex is active and flexIndex is between 0 and 6, the offsets are stored in that
		/// slot and the path is left alone. The index itself is advanced only by other-subroutine
		/// 2.
		/// </summary>
		private void RMoveTo(BuilderInvoker stack, ExtensibleGraphicPath path, ref bool moveFlag)
		{
			double dy;
			dy = stack.RegisterTemplate();
			double dx;
			dx = stack.RegisterTemplate();
			if (this.flexActive && (this.flexIndex >= 0) && (this.flexIndex < 7))
			{
				this.flexPoints[this.flexIndex] = new PdfPoint();
				this.flexPoints[this.flexIndex].X = dx;
				this.flexPoints[this.flexIndex].Y = dy;
			}
			else
			{
				path.GenerateXmlFile(dx, dy);
			}

			stack.UnregisterView();
		}

		/// <summary>
		/// Works like RMoveTo with a zero y offset. The stored x is narrowed to float.
		/// </summary>
		private void HMoveTo(BuilderInvoker stack, ExtensibleGraphicPath path, ref bool moveFlag)
		{
			double dx;
			dx = stack.RegisterTemplate();
			if (this.flexActive && (this.flexIndex >= 0) && (this.flexIndex < 7))
			{
				this.flexPoints[this.flexIndex] = new PdfPoint();
				this.flexPoints[this.flexIndex].X = (float)dx;
				this.flexPoints[this.flexIndex].Y = 0f;
			}
			else
			{
				path.GenerateXmlFile(dx, 0f);
			}

			stack.UnregisterView();
		}

		/// <summary>
		/// Works like RMoveTo with a zero x offset.
		/// </summary>
		private void VMoveTo(BuilderInvoker stack, ExtensibleGraphicPath path, ref bool moveFlag)
		{
			double dy;
			dy = stack.RegisterTemplate();
			if (this.flexActive && (this.flexIndex >= 0) && (this.flexIndex < 7))
			{
				this.flexPoints[this.flexIndex] = new PdfPoint();
				this.flexPoints[this.flexIndex].X = 0f;
				this.flexPoints[this.flexIndex].Y = dy;
			}
			else
			{
				path.GenerateXmlFile(0f, dy);
			}

			stack.UnregisterView();
		}

		/// <summary>
		/// Adds a relative line. dy is taken before dx.
		/// </summary>
		private void RLineTo(BuilderInvoker stack, ExtensibleGraphicPath path)
		{
			double dy;
			dy = stack.RegisterTemplate();
			double dx;
			dx = stack.RegisterTemplate();
			path.JoinToolbox(dx, dy);
			stack.UnregisterView();
		}

		private void HLineTo(BuilderInvoker stack, ExtensibleGraphicPath path)
		{
			double dx;
			dx = stack.RegisterTemplate();
			path.JoinToolbox(dx, 0f);
			stack.UnregisterView();
		}

		private void VLineTo(BuilderInvoker stack, ExtensibleGraphicPath path)
		{
			double dy;
			dy = stack.RegisterTemplate();
			path.JoinToolbox(0f, dy);
		}

		/// <summary>
		/// Takes six operands, dy3 first. They are passed to SelectStub as relative offsets in the
		/// order dx1 to dy3.
		/// </summary>
		private void RRCurveTo(BuilderInvoker stack, ExtensibleGraphicPath path)
		{
			double dy3;
			dy3 = stack.RegisterTemplate();
			double dx3;
			dx3 = stack.RegisterTemplate();
			double dy2;
			dy2 = stack.RegisterTemplate();
			double dx2;
			dx2 = stack.RegisterTemplate();
			double dy1;
			dy1 = stack.RegisterTemplate();
			double dx1;
			dx1 = stack.RegisterTemplate();
			path.SelectStub(dx1, dy1, dx2, dy2, dx3, dy3);
			stack.UnregisterView();
		}

		/// <summary>
		/// Takes operands oldest first. While at least eight remain, it takes six for a curve, then
		/// draws a line from the last two. For example, 14 operands give two curves (14, 8, 2) and
		/// then one line.
		/// </summary>
		private void RCurveLine(BuilderInvoker stack, ExtensibleGraphicPath path)
		{
			double dx1;
			double dy1;
			double dx2;
			double dy2;
			double dx3;
			double dy3;
			while (stack.BuildView >= 8)
			{
				dx1 = stack.ListRegistry();
				dy1 = stack.ListRegistry();
				dx2 = stack.ListRegistry();
				dy2 = stack.ListRegistry();
				dx3 = stack.ListRegistry();
				dy3 = stack.ListRegistry();
				path.SelectStub(dx1, dy1, dx2, dy2, dx3, dy3);
			}

			dx1 = stack.ListRegistry();
			dy1 = stack.ListRegistry();
			path.JoinToolbox(dx1, dy1);
			stack.UnregisterView();
		}

		/// <summary>
		/// While at least eight operands remain, it takes two for a line, and the final six form a
		/// curve. For example, 10 operands give two lines (10, 8, 6) and then one curve.
		/// </summary>
		private void RLineCurve(BuilderInvoker stack, ExtensibleGraphicPath path)
		{
			double dx1;
			double dy1;
			double dx2;
			double dy2;
			double dx3;
			double dy3;
			while (stack.BuildView >= 8)
			{
				dx1 = stack.ListRegistry();
				dy1 = stack.ListRegistry();
				path.JoinToolbox(dx1, dy1);
			}

			dx1 = stack.ListRegistry();
			dy1 = stack.ListRegistry();
			dx2 = stack.ListRegistry();
			dy2 = stack.ListRegistry();
			dx3 = stack.ListRegistry();
			dy3 = stack.ListRegistry();
			path.SelectStub(dx1, dy1, dx2, dy2, dx3, dy3);
			stack.UnregisterView();
		}

		/// <summary>
		/// With an odd operand count, the first value becomes dx1 for the first curve only. Each
		/// group of four then draws a curve that ends vertically. For example, 5 operands give one
		/// curve with that dx1.
		/// </summary>
		private void VVCurveTo(BuilderInvoker stack, ExtensibleGraphicPath path)
		{
			double dx1;
			dx1 = 0;
			if ((stack.BuildView % 2) == 1)
			{
				dx1 = stack.ListRegistry();
			}

			while (stack.BuildView >= 4)
			{
				double dy1;
				dy1 = stack.ListRegistry();
				double dx2;
				dx2 = stack.ListRegistry();
				double dy2;
				dy2 = stack.ListRegistry();
				double dy3;
				dy3 = stack.ListRegistry();
				path.SelectStub(dx1, dy1, dx2, dy2, 0, dy3);
				dx1 = 0;
			}

			stack.UnregisterView();
		}

		/// <summary>
		/// Mirrors VVCurveTo. An odd leading value is dy1 for the first curve, and each group of
		/// four draws a curve that ends horizontally.
		/// </summary>
		private void HHCurveTo(BuilderInvoker stack, ExtensibleGraphicPath path)
		{
			double dy1;
			dy1 = 0;
			if ((stack.BuildView % 2) == 1)
			{
				dy1 = stack.ListRegistry();
			}

			while (stack.BuildView >= 4)
			{
				double dx1;
				dx1 = stack.ListRegistry();
				double dx2;
				dx2 = stack.ListRegistry();
				double dy2;
				dy2 = stack.ListRegistry();
				double dx3;
				dx3 = stack.ListRegistry();
				path.SelectStub(dx1, dy1, dx2, dy2, dx3, 0);
				dy1 = 0;
			}

			stack.UnregisterView();
		}

		/// <summary>
		/// Takes four operands and draws a curve that starts vertically and ends horizontally.
		/// </summary>
		private void VHCurveTo(BuilderInvoker stack, ExtensibleGraphicPath path)
		{
			double dx3;
			double dy2;
			double dx2;
			double dy1;
			dx3 = stack.RegisterTemplate();
			dy2 = stack.RegisterTemplate();
			dx2 = stack.RegisterTemplate();
			dy1 = stack.RegisterTemplate();
			path.SelectStub(0, dy1, dx2, dy2, dx3, 0);
			stack.UnregisterView();
		}

		/// <summary>
		/// Takes four operands and draws a curve that starts horizontally and ends vertically.
		/// </summary>
		private void HVCurveTo(BuilderInvoker stack, ExtensibleGraphicPath path)
		{
			double dy3;
			double dy2;
			double dx2;
			double dx1;
			dy3 = stack.RegisterTemplate();
			dy2 = stack.RegisterTemplate();
			dx2 = stack.RegisterTemplate();
			dx1 = stack.RegisterTemplate();
			path.SelectStub(dx1, 0, dx2, dy2, 0, dy3);
			stack.UnregisterView();
		}

		/// <summary>
		/// Takes twelve operands, oldest first, as two consecutive curves, then clears the stack.
		/// </summary>
		private void Flex(BuilderInvoker stack, ExtensibleGraphicPath path)
		{
			double dx1;
			double dy1;
			double dx2;
			double dy2;
			double dx3;
			double dy3;
			dx1 = stack.ListRegistry();
			dy1 = stack.ListRegistry();
			dx2 = stack.ListRegistry();
			dy2 = stack.ListRegistry();
			dx3 = stack.ListRegistry();
			dy3 = stack.ListRegistry();
			path.SelectStub(dx1, dy1, dx2, dy2, dx3, dy3);
			dx1 = stack.ListRegistry();
			dy1 = stack.ListRegistry();
			dx2 = stack.ListRegistry();
			dy2 = stack.ListRegistry();
			dx3 = stack.ListRegistry();
			dy3 = stack.ListRegistry();
			path.SelectStub(dx1, dy1, dx2, dy2, dx3, dy3);
			stack.UnregisterView();
		}

		/// <summary>
		/// Takes seven operands for two curves. Every y offset is zero except dy2 in the first
		/// curve.
		/// </summary>
		private void HFlex(BuilderInvoker stack, ExtensibleGraphicPath path)
		{
			double dx1;
			double dx2;
			double dy2;
			double dx3;
			double dx4;
			double dx5;
			double dx6;
			dx1 = stack.ListRegistry();
			dx2 = stack.ListRegistry();
			dy2 = stack.ListRegistry();
			dx3 = stack.ListRegistry();
			dx4 = stack.ListRegistry();
			dx5 = stack.ListRegistry();
			dx6 = stack.ListRegistry();
			path.SelectStub(dx1, 0f, dx2, dy2, dx3, 0f);
			path.SelectStub(dx4, 0f, dx5, 0f, dx6, 0f);
			stack.UnregisterView();
		}

		/// <summary>
		/// Eleven operands are taken. The last goes to dx6 when the summed x offset of the first
		/// five points is larger in magnitude than the summed y, and to dy6 otherwise, ties
		/// included. For example, sums of 30 and -10 make it dx6.
		/// </summary>
		private void Flex1(BuilderInvoker stack, ExtensibleGraphicPath path)
		{
			double dx1;
			double dy1;
			double dx2;
			double dy2;
			double dx3;
			double dy3;
			double dx4;
			double dy4;
			double dx5;
			double dy5;
			dx1 = stack.ListRegistry();
			dy1 = stack.ListRegistry();
			dx2 = stack.ListRegistry();
			dy2 = stack.ListRegistry();
			dx3 = stack.ListRegistry();
			dy3 = stack.ListRegistry();
			dx4 = stack.ListRegistry();
			dy4 = stack.ListRegistry();
			dx5 = stack.ListRegistry();
			dy5 = stack.ListRegistry();
			double sumX;
			sumX = dx1 + dx2 + dx3 + dx4 + dx5;
			double sumY;
			sumY = dy1 + dy2 + dy3 + dy4 + dy5;
			double last;
			last = stack.ListRegistry();
			double dx6;
			dx6 = 0f;
			double dy6;
			dy6 = 0f;
			if (Math.Abs(sumX) > Math.Abs(sumY))
			{
				dx6 = last;
			}
			else
			{
				dy6 = last;
			}

			path.SelectStub(dx1, dy1, dx2, dy2, dx3, dy3);
			path.SelectStub(dx4, dy4, dx5, dy5, dx6, dy6);
			stack.UnregisterView();
		}

		/// <summary>
		/// Takes nine operands for two curves. The first curve's end and the second curve's first
		/// control point have zero y offsets.
		/// </summary>
		private void HFlex1(BuilderInvoker stack, ExtensibleGraphicPath path)
		{
			double dx1;
			double dy1;
			double dx2;
			double dy2;
			double dx3;
			double dx4;
			double dx5;
			double dy5;
			double dx6;
			dx1 = stack.ListRegistry();
			dy1 = stack.ListRegistry();
			dx2 = stack.ListRegistry();
			dy2 = stack.ListRegistry();
			dx3 = stack.ListRegistry();
			dx4 = stack.ListRegistry();
			dx5 = stack.ListRegistry();
			dy5 = stack.ListRegistry();
			dx6 = stack.ListRegistry();
			path.SelectStub(dx1, dy1, dx2, dy2, dx3, 0f);
			path.SelectStub(dx4, 0f, dx5, dy5, dx6, 0f);
			stack.UnregisterView();
		}

		/// <summary>
		/// Leaves the operand stack untouched.
		/// </summary>
		private void ClosePath(BuilderInvoker stack, ExtensibleGraphicPath path)
		{
			path.CopyNetwork();
		}

		private void EndChar(BuilderInvoker stack, ExtensibleGraphicPath path)
		{
			path.CopyNetwork();
		}

		/// <summary>
		/// Draws the base program, moves by the accent offset with SelectNode, then draws the
		/// accent on the same path and stacks. Nothing is drawn unless both programs are found.
		/// Both parts share the caller's active-subroutine map.
		/// </summary>
		private void Seac(BuilderInvoker stack, BuilderInvoker otherStack, ExtensibleGraphicPath path, Dictionary<int, int> activeSubroutines)
		{
			this.seacDepth++;
			if (this.seacDepth >= 8)
			{
				return;
			}

			byte[] accentCode;
			byte[] baseCode;
			double accentX;
			double accentY;
			this.ReadSeacArguments(stack, out accentCode, out baseCode, out accentX, out accentY);
			if (accentCode != null)
			{
				if (baseCode != null)
				{
					this.Execute(baseCode, 0, stack, otherStack, path, activeSubroutines);
					path.SelectNode(accentX, accentY);
					this.Execute(accentCode, 0, stack, otherStack, path, activeSubroutines);
				}
			}

			this.seacDepth--;
		}

		/// <summary>
		/// For example, operands 20 300 150 65 193 set accentX to -20+300 = 280 and accentY to 150,
		/// with base 65 and accent 193. With fewer than four operands, both programs stay null.
		/// </summary>
		private void ReadSeacArguments(BuilderInvoker stack, out byte[] accentCode, out byte[] baseCode, out double accentX, out double accentY)
		{
			int accentChar;
			accentChar = 0;
			int baseChar;
			baseChar = 0;
			accentX = accentY = 0;
			accentCode = baseCode = null;
			// Needs at least four operands; with more, the extra bottom values are dropped so the
			// last four are accentX, accentY, base and accent codes, preceded by the accent side
			// bearing when present, which is subtracted from accentX.
			if (stack.BuildView >= 4)
			{
				while (stack.BuildView >= 6)
				{
					double skipped;
					skipped = stack.ListRegistry();
				}

				if (stack.BuildView == 5)
				{
					accentX = -stack.ListRegistry();
				}

				accentX += stack.ListRegistry();
				accentY = stack.ListRegistry();
				baseChar = (int)stack.ListRegistry();
				accentChar = (int)stack.ListRegistry();
				// The operand values are truncated to int before lookup, and this path uses
				// ExtractEmulator rather than FreeSymbol.
				baseCode = this.font.ExtractEmulator(baseChar);
				accentCode = this.font.ExtractEmulator(accentChar);
			}
		}

		private void Return()
		{
		}

		/// <summary>
		/// The index is removed even when the call is skipped. A subroutine already on the chain is
		/// skipped, and one that BuildForm does not return is ignored. The mark is removed
		/// afterwards, so the same index can be called again later in sequence.
		/// </summary>
		private void CallSubr(int depth, BuilderInvoker stack, BuilderInvoker otherStack, ExtensibleGraphicPath path, Dictionary<int, int> activeSubroutines)
		{
			int index;
			index = (int)stack.RegisterTemplate();
			if (activeSubroutines.ContainsKey(index))
			{
				return;
			}

			// Only the key matters; the stored value is never read.
			activeSubroutines[index] = index;
			byte[] subroutine;
			subroutine = this.font.BuildForm(index);
			if (subroutine != null)
			{
				this.Execute(subroutine, depth, stack, otherStack, path, activeSubroutines);
			}

			bool removed;
			removed = activeSubroutines.Remove(index);
		}

		/// <summary>
		/// Takes the other-subroutine number and one more operand, which is discarded. Number 0
		/// ends flex, 1 starts it, 2 moves to the next flex slot and 3 leaves a value for Pop. Any
		/// other number does nothing further.
		/// </summary>
		private void CallOtherSubr(BuilderInvoker stack, BuilderInvoker otherStack, ExtensibleGraphicPath path)
		{
			int otherSubr;
			otherSubr = (int)stack.RegisterTemplate();
			stack.RegisterTemplate();
			switch (otherSubr)
			{
			case 0:
				{
					int y;
					y = (int)stack.RegisterTemplate();
					int x;
					x = (int)stack.RegisterTemplate();
					double flexHeight;
					flexHeight = stack.RegisterTemplate();
					// Curves are drawn only once all seven points are collected. The reference
					// offset is added to point 1, and points 2 to 6 are used as stored. For
					// example, a reference of (10,0) and point 1 of (5,2) give a first control
					// offset of (15,2).
					if (this.flexIndex == 7)
					{
						double refX;
						refX = this.flexPoints[0].X;
						double refY;
						refY = this.flexPoints[0].Y;
						double x1;
						x1 = refX + this.flexPoints[1].X;
						double y1;
						y1 = refY + this.flexPoints[1].Y;
						double x2;
						x2 = this.flexPoints[2].X;
						double y2;
						y2 = this.flexPoints[2].Y;
						double x3;
						x3 = this.flexPoints[3].X;
						double y3;
						y3 = this.flexPoints[3].Y;
						path.SelectStub(x1, y1, x2, y2, x3, y3);
						x1 = this.flexPoints[4].X;
						y1 = this.flexPoints[4].Y;
						x2 = this.flexPoints[5].X;
						y2 = this.flexPoints[5].Y;
						x3 = this.flexPoints[6].X;
						y3 = this.flexPoints[6].Y;
						path.SelectStub(x1, y1, x2, y2, x3, y3);
					}

					this.flexActive = false;
					this.flexIndex = 0;
					// Pushes y and then x so that the following Pop operators can move them back
					// onto the main stack.
					otherStack.AllocateProcess(y);
					otherStack.AllocateProcess(x);
					break;
				}

			case 1:
				{
					this.flexActive = true;
					this.flexIndex = 0;
					break;
				}

			case 2:
				{
					// After the seventh point this reaches 7. The moveto helpers then fail their
					// bounds check and move the path directly again.
					this.flexIndex++;
					break;
				}

			case 3:
				{
					otherStack.AllocateProcess(3);
					break;
				}

			default:
				{
					break;
				}
			}
		}

		/// <summary>
		/// Moves one value from otherStack to the main stack, or pushes 0 when otherStack is empty.
		/// </summary>
		private void Pop(BuilderInvoker stack, BuilderInvoker otherStack)
		{
			if (otherStack.BuildView > 0)
			{
				double value;
				value = otherStack.RegisterTemplate();
				stack.AllocateProcess(value);
			}
			else
			{
				stack.AllocateProcess(0);
			}
		}

		/// <summary>
		/// Treats any nonzero value as true and pushes 1 or 0.
		/// </summary>
		private void And(BuilderInvoker stack)
		{
			double first;
			first = stack.RegisterTemplate();
			if ((stack.RegisterTemplate() != 0f) && (first != 0f))
			{
				stack.AllocateProcess(1);
			}
			else
			{
				stack.AllocateProcess(0f);
			}
		}

		private void Or(BuilderInvoker stack)
		{
			double first;
			first = stack.RegisterTemplate();
			if ((stack.RegisterTemplate() != 0f) || (first != 0f))
			{
				stack.AllocateProcess(1);
			}
			else
			{
				stack.AllocateProcess(0f);
			}
		}

		/// <summary>
		/// Pushes 1 for a zero operand and 0 for anything else.
		/// </summary>
		private void Not(BuilderInvoker stack)
		{
			if (stack.RegisterTemplate() != 0f)
			{
				stack.AllocateProcess(0f);
			}
			else
			{
				stack.AllocateProcess(1);
			}
		}

		/// <summary>
		/// Pushes 1 when the two operands are exactly equal and 0 otherwise.
		/// </summary>
		private void Eq(BuilderInvoker stack)
		{
			double first;
			first = stack.RegisterTemplate();
			if (stack.RegisterTemplate() == first)
			{
				stack.AllocateProcess(1);
			}
			else
			{
				stack.AllocateProcess(0f);
			}
		}

		/// <summary>
		/// Takes four operands s1 s2 v1 v2 and pushes s1 when v1 &lt;= v2, or s2 otherwise. For
		/// example, 5 7 3 4 pushes 5.
		/// </summary>
		private void IfElse(BuilderInvoker stack)
		{
			double v2;
			double v1;
			double s2;
			double s1;
			v2 = stack.RegisterTemplate();
			v1 = stack.RegisterTemplate();
			s2 = stack.RegisterTemplate();
			s1 = stack.RegisterTemplate();
			if (v1 <= v2)
			{
				stack.AllocateProcess(s1);
			}
			else
			{
				stack.AllocateProcess(s2);
			}
		}

		/// <summary>
		/// The index is on top and the value below it. Out-of-range indices drop both without
		/// storing anything.
		/// </summary>
		private void Put(BuilderInvoker stack)
		{
			int index;
			index = (int)stack.RegisterTemplate();
			double value;
			value = stack.RegisterTemplate();
			if (index >= 0)
			{
				if (index < this.transientArray.Length)
				{
					this.transientArray[index] = value;
				}
			}
		}

		/// <summary>
		/// An out-of-range index pushes nothing, so the stack shrinks by one.
		/// </summary>
		private void Get(BuilderInvoker stack)
		{
			int index;
			index = (int)stack.RegisterTemplate();
			if (index >= 0)
			{
				if (index < this.transientArray.Length)
				{
					stack.AllocateProcess(this.transientArray[index]);
				}
			}
		}

		private void Abs(BuilderInvoker stack)
		{
			double value;
			value = stack.RegisterTemplate();
			stack.AllocateProcess(Math.Abs(value));
		}

		private void Add(BuilderInvoker stack)
		{
			double second;
			second = stack.RegisterTemplate();
			double first;
			first = stack.RegisterTemplate();
			stack.AllocateProcess(first + second);
		}

		/// <summary>
		/// Subtracts the top value from the one below it. For example, 10 3 gives 7.
		/// </summary>
		private void Sub(BuilderInvoker stack)
		{
			double second;
			second = stack.RegisterTemplate();
			double first;
			first = stack.RegisterTemplate();
			stack.AllocateProcess(first - second);
		}

		/// <summary>
		/// The divisor is on top. A zero divisor pushes 0 instead of dividing. For example, 7 2
		/// gives 3.5.
		/// </summary>
		private void Div(BuilderInvoker stack)
		{
			double divisor;
			divisor = stack.RegisterTemplate();
			double dividend;
			dividend = stack.RegisterTemplate();
			if (divisor == 0f)
			{
				stack.AllocateProcess(0f);
				return;
			}

			stack.AllocateProcess(dividend / divisor);
		}

		private void Neg(BuilderInvoker stack)
		{
			double value;
			value = stack.RegisterTemplate();
			stack.AllocateProcess(-value);
		}

		/// <summary>
		/// Creates a new Random on each call. The result is narrowed to float and lies in (0,1],
		/// because 0 is replaced by 1.
		/// </summary>
		private void RandomValue(BuilderInvoker stack)
		{
			double value;
			value = (float)new Random().NextDouble();
			if (value == 0f)
			{
				value = 1;
			}

			stack.AllocateProcess(value);
		}

		private void Mul(BuilderInvoker stack)
		{
			double second;
			double first;
			second = stack.RegisterTemplate();
			first = stack.RegisterTemplate();
			stack.AllocateProcess(first * second);
		}

		/// <summary>
		/// Negative inputs are clamped to zero, so the result is never NaN, and it is narrowed to
		/// float.
		/// </summary>
		private void Sqrt(BuilderInvoker stack)
		{
			double value;
			value = stack.RegisterTemplate();
			if (value < 0f)
			{
				value = 0f;
			}

			stack.AllocateProcess((float)Math.Sqrt(value));
		}

		private void Drop(BuilderInvoker stack)
		{
			double value;
			value = stack.RegisterTemplate();
		}

		private void Exch(BuilderInvoker stack)
		{
			double top;
			double below;
			top = stack.RegisterTemplate();
			below = stack.RegisterTemplate();
			stack.AllocateProcess(top);
			stack.AllocateProcess(below);
		}

		/// <summary>
		/// The index is removed first and then counted from the new top, with 0 meaning the top
		/// itself. Out-of-range values fall back to 0. For example, a b c 1 becomes a b c b.
		/// </summary>
		private void Index(BuilderInvoker stack)
		{
			int index;
			index = (int)stack.RegisterTemplate();
			if ((index < 0) || (index >= stack.BuildView))
			{
				index = 0;
			}

			stack.AllocateProcess(stack[stack.BuildView - index - 1]);
		}

		/// <summary>
		/// The count lies below the shift. Nothing is rolled when the count is zero or negative,
		/// though both values are still removed.
		/// </summary>
		private void Roll(BuilderInvoker stack)
		{
			int shift;
			shift = (int)stack.RegisterTemplate();
			int count;
			count = (int)stack.RegisterTemplate();
			if (count > 0)
			{
				stack.HideNode(count, shift);
			}
		}

		private void Dup(BuilderInvoker stack)
		{
			stack.AllocateProcess(stack.CopyNetwork());
		}
	}
}
