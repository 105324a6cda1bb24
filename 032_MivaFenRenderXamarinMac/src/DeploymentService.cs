/*
 * Interprets the byte-coded outline program of one glyph and draws it into an
 * ExtensibleGraphicPath. GenerateQueue fetches the program through the ClientSettings, resets the
 * per-glyph state and hands the bytes to ExecuteCharString. ExecuteCharString decodes numbers onto
 * an operand StubTable and dispatches operator bytes to small handlers, which read those numbers
 * and issue move, line, curve and close calls on the path. Subroutine calls and accented
 * composites re-enter ExecuteCharString with the same stacks and path, guarded by subrsInProgress
 * and seacDepth. The move handlers and CallOtherSubr share the flex state, and a second StubTable
 * carries values from CallOtherSubr to Pop; afterwards the path is scaled by the font matrix and
 * stored in the returned glyph.
 */
using System;
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.Mac
{
	internal class DeploymentService
	{
		/// <summary>
		/// Subroutine indices currently on the call chain; only the keys matter (each is stored as
		/// its own value), and CallSubr removes an entry once that subroutine's bytes have been
		/// run.
		/// </summary>
		Dictionary<int, int> subrsInProgress;

		/// <summary>
		/// Nesting count of composite (Seac) calls for the current glyph, reset to zero by
		/// GenerateQueue before each run.
		/// </summary>
		int seacDepth;
		byte[] workBuffer;
		ClientSettings font;
		double[] storage;
		/// <summary>
		/// Set by other-subroutine 1 and cleared by other-subroutine 0; while set, the move
		/// handlers record their deltas in flexPoints instead of moving the path.
		/// </summary>
		bool inFlex;
		/// <summary>
		/// Seven slots filled by the move handlers during flex; CallOtherSubr case 0 turns them
		/// into two curves.
		/// </summary>
		MivaFen.Graphics.PdfPoint[] flexPoints;
		/// <summary>
		/// Slot the next flex move writes to; only other-subroutine 2 advances it, so two moves
		/// without that call in between write the same slot.
		/// </summary>
		int flexPointCount;

		internal DeploymentService(ClientSettings fontSettings)
		{
			font = fontSettings;
			workBuffer = new byte[32];
			storage = new double[64];
			flexPoints = new MivaFen.Graphics.PdfPoint[7];
			this.subrsInProgress = new Dictionary<int, int>();
		}

		/// <summary>
		/// Returns an empty GlyphDefinition for indices of 256 or more or when JoinNode yields no
		/// bytes; otherwise runs the program and adds the finished path to QuoteMethod.
		/// </summary>
		internal MivaFen.Rendering.Core.Fonts.GlyphDefinition GenerateQueue(int glyphIndex, MivaFen.Rendering.Core.ExtensibleGraphicPath path)
		{
			MivaFen.Rendering.Core.Fonts.GlyphDefinition glyph = new MivaFen.Rendering.Core.Fonts.GlyphDefinition();

			if(glyphIndex >= 256)
			{
				return glyph;
			}

			byte[] charString = font.JoinNode(glyphIndex);

			if(charString != null)
			{
				// This state lives in fields shared across calls, so it is reset per glyph;
				// leftover flex or subroutine entries from an earlier glyph would otherwise
				// swallow moves or block subroutine calls.
				this.subrsInProgress.Clear();
				this.seacDepth = 0;
				inFlex = false;
				flexPointCount = 0;
				path.SelectDialog();
				// Two separate stacks: one holds operands for the charstring operators, the other
				// is how CallOtherSubr hands values back through Pop.
				StubTable operandStack = new StubTable();
				StubTable postScriptStack = new StubTable();
				ExecuteCharString(charString, 0, operandStack, postScriptStack, path, this.subrsInProgress);
				// Scales both axes by 1/PublishMenu with no translation; for example with
				// PublishMenu 1000, a coordinate of 500 becomes 0.5.
				MivaFen.Graphics.PdfMatrix fontMatrix = new MivaFen.Graphics.PdfMatrix(1.0 / font.PublishMenu, 0, 0, 1.0 / font.PublishMenu, 0, 0);
				path.GenerateQueue(fontMatrix);
				glyph.QuoteMethod.Add(path.UpdatePage());
			}

			return glyph;
		}

		/// <summary>
		/// Reads every byte of charString in order; a subroutine or composite part ends only when
		/// its bytes run out. level is passed on unchanged to CallSubr, and isFirstMove is local,
		/// so each nested call gets its own copy.
		/// </summary>
		void ExecuteCharString(byte[] charString, int level, StubTable operandStack, StubTable postScriptStack, MivaFen.Rendering.Core.ExtensibleGraphicPath path, Dictionary<int, int> subrsInProgress)
		{
			bool isFirstMove = true;
			int op = 0;
			double value = 0;

			for(int i = 0; i < charString.Length; i++)
			{
				op = charString[i];

				// Single-byte numbers: the value is the byte minus 139, so 32 gives -107, 139
				// gives 0 and 246 gives 107.
				if(op >= 32 && op <= 246)
				{
					value = op - 139;
					operandStack.UncheckEditor(value);
				}
				else if(op >= 247 && op <= 250)
				{
					// Two-byte positive numbers: 247 followed by 0 gives 108, and 250 followed by
					// 255 gives 3*256+255+108 = 1131.
					if(i + 1 < charString.Length)
					{
						int nextByte = charString[i + 1];
						value = ((op - 247) * 256) + nextByte + 108;
						operandStack.UncheckEditor(value);
						i++;
					}
					else
					{
						// A number whose second byte is missing calls ClearDeployment and abandons
						// the rest of this program.
						operandStack.ClearDeployment();
						return;
					}

				}
				else if(op >= 251 && op <= 254)
				{
					// Mirror of the range above with negative results: 251,0 gives -108 and
					// 254,255 gives -1131.
					if(i + 1 < charString.Length)
					{
						int nextByte = charString[i + 1];
						value = (-(op - 251) * 256) - nextByte - 108;
						operandStack.UncheckEditor(value);
						i++;
					}
					else
					{
						operandStack.ClearDeployment();
						return;
					}

				}
				else
				{
					switch(op)
					{
						// Reserved codes are skipped; numbers already pushed stay on the operand
						// stack for the next operator.
						case 2: // reserved
						case 15: // Reserved operator
						case 16: // Reserved operator
						case 17: // Reserved operator
						case 19: // Reserved operator
						case 20: // Reserved operator
						case 23: // Reserved operator
						case 24: // Reserved operator
						case 25: // Reserved operator
						case 26: // Reserved operator
						case 27: // Reserved operator
						case 29: // Reserved operator
							break;

						// The four following bytes are combined big-endian, so 0,0,1,0 gives 256.
						case 255:
							if(i + 4 < charString.Length)
							{
								value = (charString[i + 1] << 24) +
									   (charString[i + 2] << 16) +
									   (charString[i + 3] << 8) +
									   charString[i + 4];
							}
							else
							{
								operandStack.ClearDeployment();
								continue;
							}
							operandStack.UncheckEditor(value);
							i += 4;
							break;

						// The two following bytes form a signed 16-bit value through the short
						// cast, so 0xFF,0x38 gives -200 rather than 65336.
						case 28:
							if(i + 2 < charString.Length)
							{
								value = (short)((charString[i + 1] << 8) + charString[i + 2]);
								operandStack.UncheckEditor(value);
								i += 2;
							}
							else
							{
								operandStack.ClearDeployment();
							}
							break;

						case 1:
							HStem(operandStack);
							break;

						case 3:
							VStem(operandStack);
							break;

						case 4:
							VMoveTo(operandStack, path, ref isFirstMove);
							break;

						case 5:
							RLineTo(operandStack, path);
							break;

						case 6:
							HLineTo(operandStack, path);
							break;

						case 7:
							VLineTo(operandStack, path);
							break;

						case 8:
							RRCurveTo(operandStack, path);
							break;

						case 9:
							ClosePath(operandStack, path);
							break;

						case 10: // callsubroutine
							CallSubr(level, operandStack, postScriptStack, path, subrsInProgress);
							break;

						// Has no effect; a subroutine ends when ExecuteCharString reaches the end
						// of its bytes.
						case 11:
							Return();
							break;

						// Escape: the next byte selects the operator, and the i++ below skips it
						// whether or not a case matches, so an unknown sub-operator still consumes
						// both bytes.
						case 12:
							if(i + 1 < charString.Length)
							{
								int subOp = charString[i + 1];

								switch(subOp)
								{
									case 1:
										VStem3(operandStack);
										break;

									case 2:
										HStem3(operandStack);
										break;

									case 6:
										Seac(operandStack, postScriptStack, path, subrsInProgress);
										break;

									case 7:
										Sbw(operandStack, path);
										break;

									case 12:
										Div(operandStack);
										break;

									case 16: //callothersubr
										CallOtherSubr(operandStack, postScriptStack, path);
										break;

									case 17: //pop
										Pop(operandStack, postScriptStack);
										break;

									case 33:	//setcurrentpoint
										SetCurrentPoint(operandStack, path);
										break;

								}

								i++;
							}
							else
							{
								operandStack.ClearDeployment();
							}
							break;

						case 13: //hsbw
							Hsbw(operandStack, path);
							break;

						// EndChar and ClosePath both call ChangeServer; neither leaves the loop,
						// so any bytes after them are still read.
						case 14: //endchar
							EndChar(operandStack, path);
							break;

						// Code 18 is handled the same as code 1.
						case 18:
							HStem(operandStack);
							break;

						case 21:
							RMoveTo(operandStack, path, ref isFirstMove);
							break;

						case 22: //hmoveto
							HMoveTo(operandStack, path, ref isFirstMove);
							break;

						case 30: //vhcurveto
							VHCurveTo(operandStack, path);
							break;

						case 31: //hvcurveto
							HVCurveTo(operandStack, path);
							break;
					}
				}
			}
		}

		/// <summary>
		/// Stem hints are read only to take their operands; nothing is added to the path.
		/// </summary>
		void HStem(StubTable stack)
		{
			double y = stack.OpenDrive();
			double dy = stack.OpenDrive();
			stack.ClearDeployment();
		}

		/// <summary>
		/// Six values for three stems, read and dropped like HStem.
		/// </summary>
		void HStem3(StubTable stack)
		{
			double y0 = stack.OpenDrive();
			double dy0 = stack.OpenDrive();
			double y1 = stack.OpenDrive();
			double dy1 = stack.OpenDrive();
			double y2 = stack.OpenDrive();
			double dy2 = stack.OpenDrive();
			stack.ClearDeployment();
		}

		void VStem(StubTable stack)
		{
			double x = stack.OpenDrive();
			double dx = stack.OpenDrive();
			stack.ClearDeployment();
		}

		void VStem3(StubTable stack)
		{
			double x0 = stack.OpenDrive();
			double dx0 = stack.OpenDrive();
			double x1 = stack.OpenDrive();
			double dx1 = stack.OpenDrive();
			double x2 = stack.OpenDrive();
			double dx2 = stack.OpenDrive();
			stack.ClearDeployment();
		}

		int HintMask(StubTable stack, ref int stemCount, ref bool stemsDeclared)
		{
			int maskBytes = 0;

			if(stack.RemoveTemplate > 0)
			{
				VStem(stack);
			}

			if(stemCount > 0)
			{
				maskBytes = (((stemCount - 1) / 8) + 1);
			}

			stack.ClearDeployment();

			return maskBytes;
		}

		int CntrMask(StubTable stack, ref int stemCount, ref bool stemsDeclared)
		{
			int maskBytes = 0;

			if(stack.RemoveTemplate > 0)
			{
				VStem(stack);
			}

			if(stemCount > 0)
			{
				maskBytes = (((stemCount - 1) / 8) + 1);
			}

			stack.ClearDeployment();

			return maskBytes;
		}

		void SetCurrentPoint(StubTable stack, MivaFen.Rendering.Core.ExtensibleGraphicPath path)
		{
			double y = stack.OpenDrive();
			double x = stack.OpenDrive();
			stack.ClearDeployment();
		}

		/// <summary>
		/// The first value read is the width and the second the x side bearing; only the side
		/// bearing reaches FindMenuItem, with y 0.
		/// </summary>
		void Hsbw(StubTable stack, MivaFen.Rendering.Core.ExtensibleGraphicPath path)
		{
			double width = stack.OpenDrive();
			double sideBearingX = stack.OpenDrive();
			path.FindMenuItem(sideBearingX, 0.0);
			stack.ClearDeployment();
		}

		/// <summary>
		/// Four values are read as widthY, widthX, sideBearingY, sideBearingX; FindMenuItem gets
		/// both side-bearing components.
		/// </summary>
		void Sbw(StubTable stack, MivaFen.Rendering.Core.ExtensibleGraphicPath path)
		{
			double widthY = stack.OpenDrive();
			double widthX = stack.OpenDrive();
			double sideBearingY = stack.OpenDrive();
			double sideBearingX = stack.OpenDrive();
			path.FindMenuItem(sideBearingX, sideBearingY);
			stack.ClearDeployment();
		}

		/// <summary>
		/// The first value read is dy and the second dx. During flex, with flexPointCount in 0..6,
		/// the pair goes to flexPoints instead of AttachPath; the bounds check keeps a count of 7
		/// or more from indexing past the array.
		/// </summary>
		void RMoveTo(StubTable stack, MivaFen.Rendering.Core.ExtensibleGraphicPath path, ref bool isFirstMove)
		{
			double dy = stack.OpenDrive();
			double dx = stack.OpenDrive();

			if(inFlex && flexPointCount >= 0 && flexPointCount < 7)
			{
				flexPoints[flexPointCount] = new MivaFen.Graphics.PdfPoint();
				flexPoints[flexPointCount].X = dx;
				flexPoints[flexPointCount].Y = dy;
			}
			else
			{
				path.AttachPath(dx, dy);
			}

			stack.ClearDeployment();
		}

		/// <summary>
		/// Same flex handling as RMoveTo with a Y of 0; the float cast narrows dx before it is
		/// stored.
		/// </summary>
		void HMoveTo(StubTable stack, MivaFen.Rendering.Core.ExtensibleGraphicPath path, ref bool isFirstMove)
		{
			double dx = stack.OpenDrive();

			if(inFlex && flexPointCount >= 0 && flexPointCount < 7)
			{
				flexPoints[flexPointCount] = new MivaFen.Graphics.PdfPoint();
				flexPoints[flexPointCount].X = (float)dx;
				flexPoints[flexPointCount].Y = 0.0;
			}
			else
			{
				path.AttachPath(dx, 0.0);
			}

			stack.ClearDeployment();
		}

		/// <summary>
		/// Same flex handling as RMoveTo with an X of 0.
		/// </summary>
		void VMoveTo(StubTable stack, MivaFen.Rendering.Core.ExtensibleGraphicPath path, ref bool isFirstMove)
		{
			double dy = stack.OpenDrive();

			if(inFlex && flexPointCount >= 0 && flexPointCount < 7)
			{
				flexPoints[flexPointCount] = new MivaFen.Graphics.PdfPoint();
				flexPoints[flexPointCount].X = 0.0;
				flexPoints[flexPointCount].Y = dy;
			}
			else
			{
				path.AttachPath(0.0, dy);
			}

			stack.ClearDeployment();
		}

		/// <summary>
		/// Values are read as dy then dx and passed to PublishAspect as dx, dy.
		/// </summary>
		void RLineTo(StubTable stack, MivaFen.Rendering.Core.ExtensibleGraphicPath path)
		{
			double dy = stack.OpenDrive();
			double dx = stack.OpenDrive();
			path.PublishAspect(dx, dy);
			stack.ClearDeployment();
		}

		/// <summary>
		/// Horizontal line: the y component passed to PublishAspect is 0.
		/// </summary>
		void HLineTo(StubTable stack, MivaFen.Rendering.Core.ExtensibleGraphicPath path)
		{
			double dx = stack.OpenDrive();
			path.PublishAspect(dx, 0.0);
			stack.ClearDeployment();
		}

		/// <summary>
		/// Vertical line: the x component passed to PublishAspect is 0.
		/// </summary>
		void VLineTo(StubTable stack, MivaFen.Rendering.Core.ExtensibleGraphicPath path)
		{
			double dy = stack.OpenDrive();
			path.PublishAspect(0.0, dy);
		}

		/// <summary>
		/// Six values are assigned dy3 first and dx1 last, then passed to TestEditor in the order
		/// dx1 through dy3.
		/// </summary>
		void RRCurveTo(StubTable stack, MivaFen.Rendering.Core.ExtensibleGraphicPath path)
		{
			double dy3 = stack.OpenDrive();
			double dx3 = stack.OpenDrive();
			double dy2 = stack.OpenDrive();
			double dx2 = stack.OpenDrive();
			double dy1 = stack.OpenDrive();
			double dx1 = stack.OpenDrive();
			path.TestEditor(dx1, dy1, dx2, dy2, dx3, dy3);
			stack.ClearDeployment();
		}

		void RCurveLine(StubTable stack, MivaFen.Rendering.Core.ExtensibleGraphicPath path)
		{
			while(stack.RemoveTemplate >= 8)
			{
				double dx1 = stack.GenerateQueue();
				double dy1 = stack.GenerateQueue();
				double dx2 = stack.GenerateQueue();
				double dy2 = stack.GenerateQueue();
				double dx3 = stack.GenerateQueue();
				double dy3 = stack.GenerateQueue();
				path.TestEditor(dx1, dy1, dx2, dy2, dx3, dy3);
			}

			double dx = stack.GenerateQueue();
			double dy = stack.GenerateQueue();
			path.PublishAspect(dx, dy);
			stack.ClearDeployment();
		}

		void RLineCurve(StubTable stack, MivaFen.Rendering.Core.ExtensibleGraphicPath path)
		{
			while(stack.RemoveTemplate >= 8)
			{
				double dx = stack.GenerateQueue();
				double dy = stack.GenerateQueue();
				path.PublishAspect(dx, dy);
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

		void VVCurveTo(StubTable stack, MivaFen.Rendering.Core.ExtensibleGraphicPath path)
		{
			double dx1 = 0.0;

			if(stack.RemoveTemplate % 2 == 1)
			{
				dx1 = stack.GenerateQueue();
			}

			while(stack.RemoveTemplate >= 4)
			{
				double dya = stack.GenerateQueue();
				double dxb = stack.GenerateQueue();
				double dyb = stack.GenerateQueue();
				double dyc = stack.GenerateQueue();
				double dxc = 0.0;
				path.TestEditor(dx1, dya, dxb, dyb, dxc, dyc);
				dx1 = 0.0;
			}

			stack.ClearDeployment();
		}

		void HHCurveTo(StubTable stack, MivaFen.Rendering.Core.ExtensibleGraphicPath path)
		{
			double dy1 = 0.0;

			if(stack.RemoveTemplate % 2 == 1)
			{
				dy1 = stack.GenerateQueue();
			}

			while(stack.RemoveTemplate >= 4)
			{
				double dxa = stack.GenerateQueue();
				double dxb = stack.GenerateQueue();
				double dyb = stack.GenerateQueue();
				double dxc = stack.GenerateQueue();
				double dyc = 0.0;
				path.TestEditor(dxa, dy1, dxb, dyb, dxc, dyc);
				dy1 = 0.0;
			}

			stack.ClearDeployment();
		}

		/// <summary>
		/// Four values, the first read into dx3 and the last into dy1; the first control offset has
		/// x 0 and the end offset has y 0.
		/// </summary>
		void VHCurveTo(StubTable stack, MivaFen.Rendering.Core.ExtensibleGraphicPath path)
		{
			double dx3 = stack.OpenDrive();
			double dy2 = stack.OpenDrive();
			double dx2 = stack.OpenDrive();
			double dy1 = stack.OpenDrive();
			path.TestEditor(0.0, dy1, dx2, dy2, dx3, 0.0);
			stack.ClearDeployment();
		}

		/// <summary>
		/// The first value read is dy3 and the last dx1; the first control offset is (dx1, 0) and
		/// the end offset is (0, dy3).
		/// </summary>
		void HVCurveTo(StubTable stack, MivaFen.Rendering.Core.ExtensibleGraphicPath path)
		{
			double dy3 = stack.OpenDrive();
			double dy2 = stack.OpenDrive();
			double dx2 = stack.OpenDrive();
			double dx1 = stack.OpenDrive();
			path.TestEditor(dx1, 0.0, dx2, dy2, 0.0, dy3);
			stack.ClearDeployment();
		}

		void Flex(StubTable stack, MivaFen.Rendering.Core.ExtensibleGraphicPath path)
		{
			double a = stack.GenerateQueue();
			double b = stack.GenerateQueue();
			double c = stack.GenerateQueue();
			double d = stack.GenerateQueue();
			double e = stack.GenerateQueue();
			double f = stack.GenerateQueue();
			path.TestEditor(a, b, c, d, e, f);
			a = stack.GenerateQueue();
			b = stack.GenerateQueue();
			c = stack.GenerateQueue();
			d = stack.GenerateQueue();
			e = stack.GenerateQueue();
			f = stack.GenerateQueue();
			path.TestEditor(a, b, c, d, e, f);
			stack.ClearDeployment();
		}

		void HFlex(StubTable stack, MivaFen.Rendering.Core.ExtensibleGraphicPath path)
		{
			double a = stack.GenerateQueue();
			double b = stack.GenerateQueue();
			double c = stack.GenerateQueue();
			double d = stack.GenerateQueue();
			double e = stack.GenerateQueue();
			double f = stack.GenerateQueue();
			double g = stack.GenerateQueue();
			path.TestEditor(a, 0.0, b, c, d, 0.0);
			path.TestEditor(e, 0.0, f, 0.0, g, 0.0);
			stack.ClearDeployment();
		}

		void Flex1(StubTable stack, MivaFen.Rendering.Core.ExtensibleGraphicPath path)
		{
			double a = stack.GenerateQueue();
			double b = stack.GenerateQueue();
			double c = stack.GenerateQueue();
			double d = stack.GenerateQueue();
			double e = stack.GenerateQueue();
			double f = stack.GenerateQueue();
			double g = stack.GenerateQueue();
			double h = stack.GenerateQueue();
			double i = stack.GenerateQueue();
			double j = stack.GenerateQueue();
			double x = a + c + e + g + i;
			double y = b + d + f + h + j;
			double k = stack.GenerateQueue();
			double l = 0.0;
			double m = 0.0;

			if(System.Math.Abs(x) > System.Math.Abs(y))
			{
				l = k;
			}
			else
			{
				m = k;
			}

			path.TestEditor(a, b, c, d, e, f);
			path.TestEditor(g, h, i, j, l, m);
			stack.ClearDeployment();
		}

		void HFlex1(StubTable stack, MivaFen.Rendering.Core.ExtensibleGraphicPath path)
		{
			double a = stack.GenerateQueue();
			double b = stack.GenerateQueue();
			double c = stack.GenerateQueue();
			double d = stack.GenerateQueue();
			double e = stack.GenerateQueue();
			double f = stack.GenerateQueue();
			double g = stack.GenerateQueue();
			double h = stack.GenerateQueue();
			double i = stack.GenerateQueue();
			path.TestEditor(a, b, c, d, e, 0.0);
			path.TestEditor(f, 0.0, g, h, i, 0.0);
			stack.ClearDeployment();
		}

		void ClosePath(StubTable stack, MivaFen.Rendering.Core.ExtensibleGraphicPath path)
		{
			path.ChangeServer();
		}

		void EndChar(StubTable stack, MivaFen.Rendering.Core.ExtensibleGraphicPath path)
		{
			path.ChangeServer();
		}

		/// <summary>
		/// Draws a composite glyph: the base program runs first, Enable then receives accentX and
		/// accentY, and the accent program runs second, all on the same path, stacks and subroutine
		/// set. Calls nested 8 deep or more draw nothing.
		/// </summary>
		void Seac(StubTable operandStack, StubTable postScriptStack, MivaFen.Rendering.Core.ExtensibleGraphicPath path, Dictionary<int, int> subrsInProgress)
		{
			this.seacDepth++;

			if(this.seacDepth >= 8)
			{
				return;
			}

			byte[] accentCharString, baseCharString;
			double accentX, accentY;
			ReadSeacArguments(operandStack, out accentCharString, out baseCharString, out accentX, out accentY);

			// If either code has no program, neither part is drawn.
			if(accentCharString != null && baseCharString != null)
			{
				ExecuteCharString(baseCharString, 0, operandStack, postScriptStack, path, subrsInProgress);
				path.Enable(accentX, accentY);
				ExecuteCharString(accentCharString, 0, operandStack, postScriptStack, path, subrsInProgress);
			}

			this.seacDepth--;
		}

		/// <summary>
		/// Needs at least four operands, otherwise the outputs stay null and 0. Extra values are
		/// read and dropped until four remain, and those four are taken as accentX, accentY, base
		/// code and accent code. The codes are looked up through CleanToolbar, whereas
		/// GenerateQueue uses JoinNode.
		/// </summary>
		void ReadSeacArguments(StubTable stack, out byte[] accentCharString, out byte[] baseCharString, out double accentX, out double accentY)
		{
			int accentChar = 0, baseChar = 0;
			accentX = accentY = 0.0;
			accentCharString = baseCharString = null;

			if(stack.RemoveTemplate >= 4)
			{
				while(stack.RemoveTemplate >= 5)
				{
					double k = stack.GenerateQueue();
				}

				accentX = stack.GenerateQueue();
				accentY = stack.GenerateQueue();
				// The int cast truncates toward zero, so 65.9 selects code 65.
				baseChar = (int)stack.GenerateQueue();
				accentChar = (int)stack.GenerateQueue();
				baseCharString = font.CleanToolbar(baseChar);
				accentCharString = font.CleanToolbar(accentChar);
			}
		}

		void Return()
		{

		}

		/// <summary>
		/// An index already on the call chain is skipped, so a subroutine that reaches itself,
		/// directly or through others, cannot recurse without end; subroutine 5 calling 5 returns
		/// at the inner call. Removing the entry afterwards lets the same subroutine run again
		/// later in sequence. The index is taken from the operand stack even when the call is
		/// skipped.
		/// </summary>
		void CallSubr(int level, StubTable operandStack, StubTable postScriptStack, MivaFen.Rendering.Core.ExtensibleGraphicPath path, Dictionary<int, int> subrsInProgress)
		{
			int subrIndex = (int)operandStack.OpenDrive();

			if(subrsInProgress.ContainsKey(subrIndex))
			{
				return;
			}

			subrsInProgress[subrIndex] = subrIndex;

			// When EnableBookmark returns null, no code runs for this index, but the entry is
			// still removed below.
			byte[] subr = font.EnableBookmark(subrIndex);

			if(subr != null)
			{
				ExecuteCharString(subr, level, operandStack, postScriptStack, path, subrsInProgress);
			}

			subrsInProgress.Remove(subrIndex);
		}

		/// <summary>
		/// The first value read selects the other-subroutine and the second is the argument count.
		/// Index 1 starts flex at slot 0, index 2 moves to the next slot, index 0 ends flex, and
		/// index 3 pushes 3 onto postScriptStack; other indices do nothing further.
		/// </summary>
		void CallOtherSubr(StubTable operandStack, StubTable postScriptStack, MivaFen.Rendering.Core.ExtensibleGraphicPath path)
		{
			int otherSubr = (int)operandStack.OpenDrive();
			double argCount = operandStack.OpenDrive();

			switch(otherSubr)
			{
				case 0:
					int endY = (int)operandStack.OpenDrive();
					int endX = (int)operandStack.OpenDrive();
					double flexHeight = operandStack.OpenDrive();

					// Curves are drawn only when exactly seven slots were filled. The first
					// control offset adds slots 0 and 1, slots 2 and 3 complete the first curve,
					// and slots 4 to 6 form the second. With fewer slots, flex still ends and
					// nothing is drawn.
					if(flexPointCount == 7)
					{
						double x = flexPoints[0].X + flexPoints[1].X;
						double y = flexPoints[0].Y + flexPoints[1].Y;
						path.TestEditor(x, y, flexPoints[2].X, flexPoints[2].Y, flexPoints[3].X, flexPoints[3].Y);
						x = flexPoints[4].X;
						y = flexPoints[4].Y;
						path.TestEditor(x, y, flexPoints[5].X, flexPoints[5].Y, flexPoints[6].X, flexPoints[6].Y);
					}

					inFlex = false;
					flexPointCount = 0;
					// endY and endX are pushed so that later Pop calls can move them back onto the
					// operand stack.
					postScriptStack.UncheckEditor(endY);
					postScriptStack.UncheckEditor(endX);
					break;

				case 1:
					inFlex = true;
					flexPointCount = 0;
					break;

				case 2:
					flexPointCount++;
					break;

				case 3:
					postScriptStack.UncheckEditor(3.0);
					break;
			}
		}

		/// <summary>
		/// Moves one value from postScriptStack to the operand stack, or pushes 0 when
		/// postScriptStack is empty, so each Pop adds exactly one operand.
		/// </summary>
		void Pop(StubTable operandStack, StubTable postScriptStack)
		{
			if(postScriptStack.RemoveTemplate > 0)
			{
				double a = postScriptStack.OpenDrive();
				operandStack.UncheckEditor(a);
			}
			else
			{
				operandStack.UncheckEditor(0.0);
			}
		}

		void And(StubTable stack)
		{
			double a = stack.OpenDrive();

			if(stack.OpenDrive() != 0.0 && a != 0.0)
			{
				stack.UncheckEditor(1.0);
			}
			else
			{
				stack.UncheckEditor(0.0);
			}
		}

		void Or(StubTable stack)
		{
			double a = stack.OpenDrive();

			if(stack.OpenDrive() != 0.0 || a != 0.0)
			{
				stack.UncheckEditor(1.0);
			}
			else
			{
				stack.UncheckEditor(0.0);
			}
		}

		void Not(StubTable stack)
		{
			if(stack.OpenDrive() != 0.0)
			{
				stack.UncheckEditor(0.0);
			}
			else
			{
				stack.UncheckEditor(1.0);
			}
		}

		void Eq(StubTable stack)
		{
			double a = stack.OpenDrive();

			if(stack.OpenDrive() == a)
			{
				stack.UncheckEditor(1.0);
			}
			else
			{
				stack.UncheckEditor(0.0);
			}
		}

		void IfElse(StubTable stack)
		{
			double a = stack.OpenDrive();
			double b = stack.OpenDrive();
			double c = stack.OpenDrive();
			double d = stack.OpenDrive();

			if(b <= a)
			{
				stack.UncheckEditor(d);
			}
			else
			{
				stack.UncheckEditor(c);
			}
		}

		void Put(StubTable stack)
		{
			int index = (int)stack.OpenDrive();
			double value = stack.OpenDrive();

			if(index >= 0 && index < storage.Length)
			{
				storage[index] = value;
			}
		}

		void Get(StubTable stack)
		{
			int index = (int)stack.OpenDrive();

			if(index >= 0 && index < storage.Length)
			{
				stack.UncheckEditor(storage[index]);
			}
		}

		void Abs(StubTable stack)
		{
			double a = stack.OpenDrive();
			stack.UncheckEditor(System.Math.Abs(a));
		}

		void Add(StubTable stack)
		{
			double a = stack.OpenDrive();
			double b = stack.OpenDrive();
			stack.UncheckEditor(b + a);
		}

		void Sub(StubTable stack)
		{
			double a = stack.OpenDrive();
			double b = stack.OpenDrive();
			stack.UncheckEditor(b - a);
		}

		/// <summary>
		/// The first value read is the divisor: reads of 4 then 10 push 2.5. A zero divisor pushes
		/// 0 instead of dividing.
		/// </summary>
		void Div(StubTable stack)
		{
			double a = stack.OpenDrive();
			double b = stack.OpenDrive();

			if(a == 0.0)
			{
				stack.UncheckEditor(0.0);
			}
			else
			{
				stack.UncheckEditor(b / a);
			}
		}

		void Neg(StubTable stack)
		{
			double a = stack.OpenDrive();
			stack.UncheckEditor(-a);
		}

		void Random(StubTable stack)
		{
			double a = (float)new System.Random().NextDouble();

			if(a == 0.0)
			{
				a = 1.0;
			}

			stack.UncheckEditor(a);
		}

		void Mul(StubTable stack)
		{
			double a = stack.OpenDrive();
			double b = stack.OpenDrive();
			stack.UncheckEditor(b * a);
		}

		void Sqrt(StubTable stack)
		{
			double a = stack.OpenDrive();

			if(a < 0.0)
			{
				a = 0.0;
			}

			stack.UncheckEditor((float)System.Math.Sqrt(a));
		}

		void Drop(StubTable stack)
		{
			double a = stack.OpenDrive();
		}

		void Exch(StubTable stack)
		{
			double a = stack.OpenDrive();
			double b = stack.OpenDrive();
			stack.UncheckEditor(a);
			stack.UncheckEditor(b);
		}

		void Index(StubTable stack)
		{
			int index = (int)stack.OpenDrive();

			if(index < 0 || index >= stack.RemoveTemplate)
			{
				index = 0;
			}

			stack.UncheckEditor(stack[(int)stack.RemoveTemplate - index - 1]);
		}

		void Roll(StubTable stack)
		{
			int shift = (int)stack.OpenDrive();
			int count = (int)stack.OpenDrive();

			if(count > 0)
			{
				stack.UnregisterWindow(count, shift);
			}
		}

		void Dup(StubTable stack)
		{
			stack.UncheckEditor(stack.ChangeServer());
		}
	}
}
