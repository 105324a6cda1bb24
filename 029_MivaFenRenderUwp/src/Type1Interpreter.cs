/*
 * Turns Type 1 charstring bytes into a glyph outline. BuildGlyph resets the per-glyph state and
 * runs Execute over the glyph's bytes. It then scales the finished path by 1/UnitsPerEm and wraps
 * it in a GlyphDefinition. Execute decodes number tokens onto an operand stack and sends each
 * operator byte to a handler. Drawing handlers pop their operands, add relative moves, lines or
 * curves to the shared path, and mostly clear the stack, while hint handlers only take operands
 * off it. Subroutines and accented characters re-enter Execute with the same stacks and path; flex
 * points live in fields across othersubr calls, and psStack carries othersubr results back to the
 * pop operator.
 */
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using System;
using System.Collections.Generic;

namespace MivaFen.Render.Uwp
{
	// Interprets type 1 font charstrings into glyph outlines.
	class Type1Interpreter
	{
		/// <summary>
		/// Seven slots for the relative offsets collected between flex start and flex end;
		/// CallOtherSubr draws from them only when all seven are filled.
		/// </summary>
		private PdfPoint[] _flexPoints;
		/// <summary>
		/// Slot the next flex move writes into; only othersubr 2 advances it, and othersubr 0 and 1
		/// reset it to zero.
		/// </summary>
		private int _flexPointIndex = 0;
		private bool _inFlex = false;

		private Type1EmbeddedFont _font;

		/// <summary>
		/// Nesting level of seac calls, capped in Seac to stop accent glyphs that refer to each
		/// other from recursing without end.
		/// </summary>
		private int _accentDepth = 0;

		/// <summary>
		/// Subroutine indices currently running, used by CallSubr to skip a subroutine that would
		/// re-enter itself.
		/// </summary>
		private Dictionary<int, int> _activeSubrs;

		private byte[] _buffer;

		/// <summary>
		/// Sixty-four-slot store for Put and Get; indices outside 0..63 are ignored.
		/// </summary>
		private double[] _transientArray;

		internal Type1Interpreter(Type1EmbeddedFont font)
		{
			_font = font;

			_buffer = new byte[32];

			_transientArray = new double[64];

			_flexPoints = new PdfPoint[7];

			_activeSubrs = new Dictionary<int, int>();
		}

		internal GlyphDefinition BuildGlyph(int code, ExtensibleGraphicPath graphicPath)
		{
			GlyphDefinition outlineLine = new GlyphDefinition();

			// Codes of 256 and above return an empty definition without touching the path; a code
			// with no glyph data also returns it empty.
			if (code >= 256)
				return outlineLine;

			var type1Code = _font.GetGlyphData(code);
			if (type1Code != null)
			{
				// The fields carry state from the previous glyph, so they are reset before any
				// byte runs.
				_activeSubrs.Clear();
				_accentDepth = 0;
				_inFlex = false;
				_flexPointIndex = 0;
				// The caller owns and reuses this path, so earlier contents are cleared before new
				// segments are added.
				graphicPath.Clear();
				var cmdStack = new OperandStack();
				var psStack = new OperandStack();

				// Execution starts at depth 0; CallSubr adds one level per nested subroutine.
				Execute(type1Code, 0, cmdStack, psStack, graphicPath, _activeSubrs);
				// Charstring coordinates are in font units. Scaling by 1/UnitsPerEm maps them
				// to text space: with a value of 1000, a point at 500 units becomes 0.5.
				var matrix = new PdfMatrix(1d / _font.UnitsPerEm, 0, 0, 1d / _font.UnitsPerEm, 0, 0);
				graphicPath.Transform(matrix);
				// The path is scaled before conversion, so the stored outline is in text space
				// rather than font units.
				outlineLine.Paths.Add(graphicPath.ToGraphicPath());
			}
			return outlineLine;
		}

		void Execute(Byte[] byteCode, Int32 depth, OperandStack cmdStack, OperandStack psStack, ExtensibleGraphicPath graphicPath, Dictionary<int, int> subrs)
		{
			var inFlex = true;
			var idx = 0;
			var code = 0;
			while (idx < byteCode.Length)
			{
				code = byteCode[idx];
				//Number
				if (code >= 32 && code <= 246)
				{
					// Single-byte number: 139 decodes to 0, 32 to -107 and 246 to 107.
					var x = code - 139d;
					cmdStack.Push(x);
				}
				else
					if (code >= 247 && code <= 250)
				{
					// A two-byte number cut off at the end of the data clears the stack and stops
					// this Execute call.
					if (idx + 1 >= byteCode.Length)
					{
						cmdStack.Clear();
						return;
					}
					var w = byteCode[idx + 1];
					// Positive two-byte number: bytes 247, 0 give 108, and 250, 255 give
					// 3*256+255+108 = 1131.
					var w2 = ((code - 247) * 256) + w + 108d;
					cmdStack.Push(w2);
					idx += 1;
				}
				else
					if (code >= 251 && code <= 254)
				{
					if (idx + 1 >= byteCode.Length)
					{
						cmdStack.Clear();
						return;
					}
					var w = byteCode[idx + 1];
					// Negative two-byte number: bytes 251, 0 give -108, and 254, 255 give -1131.
					var w2 = (-(code - 251) * 256) - w - 108d;
					cmdStack.Push(w2);
					idx += 1;
				}
				else
					if (code == 255)
				{
					// With fewer than four bytes after 255, the stack is cleared but only this
					// byte is skipped, so the following bytes are read as tokens of their own.
					if (idx + 4 >= byteCode.Length)
					{
						cmdStack.Clear();
					}
					else
					{
						//32 bit
						var w2 = byteCode[idx + 1] << 24 | byteCode[idx + 2] << 16 | byteCode[idx + 3] << 8 | byteCode[idx + 4];
						cmdStack.Push(w2);
						idx += 4;
					}
				}
				else
					if (code == 28)
				{
					if (idx + 2 >= byteCode.Length)
					{
						cmdStack.Clear();
					}
					else
					{
						// The cast to short makes the value signed: 01 2C gives 300 and FF FF
						// gives -1.
						var value = (short)(byteCode[idx + 1] << 8 | byteCode[idx + 2]);
						cmdStack.Push(value);
						idx += 2;
					}
				}
				else
					switch (code)
					{
						// Reserved codes and the listed codes 15 to 29 do nothing and leave
						// operands on the stack for the next operator.
						case 2: // reserved
							break;
						case 1://hstem

							HStem(cmdStack);
							break;
						case 3://vstem
							VStem(cmdStack);
							break;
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
						case 4://vmoveto
							VMoveTo(cmdStack, graphicPath, ref inFlex);
							break;
						case 5://rlineto
							RLineTo(cmdStack, graphicPath);
							break;
						case 6://hlineto
							HLineTo(cmdStack, graphicPath);
							break;
						case 7://vlineto
							VLineTo(cmdStack, graphicPath);
							break;
						case 8://rrcurveto
							RRCurveTo(cmdStack, graphicPath);
							break;
						case 9://closepath						
							ClosePath(cmdStack, graphicPath);
							break;
						case 10://callsubr
							CallSubr(depth, cmdStack, psStack, graphicPath, subrs);
							break;
						case 11://return
							Return();
							break;
						case 12://ESCAPE
							// An escape byte at the very end clears the stack; the idx++ after the
							// switch then ends the loop.
							if (idx + 1 >= byteCode.Length)
							{
								cmdStack.Clear();
								break;
							}

							// Sub-commands not listed here have no effect and leave the stack as
							// it is.
							var subCommand = byteCode[idx + 1];
							if (subCommand == 1)//vstem3
								VStem3(cmdStack);
							else if (subCommand == 2)//hstem3
								HStem3(cmdStack);
							else if (subCommand == 6)//seac
								Seac(cmdStack, psStack, graphicPath, subrs);
							else if (subCommand == 7)//sbw
								Sbw(cmdStack, graphicPath);
							else if (subCommand == 12)//div
								Div(cmdStack);
							else if (subCommand == 16)//callothersubr
								CallOtherSubr(cmdStack, psStack, graphicPath);
							else if (subCommand == 17)//pop
								Pop(cmdStack, psStack);
							else if (subCommand == 33)//setcurrentpoint
								SetCurrentPoint(cmdStack, graphicPath);

							// Skips the sub-command byte so the loop does not decode it again as a
							// token.
							idx++;
							break;
						case 13:	//hsbw
							Hsbw(cmdStack, graphicPath);
							break;
						case 14:	//endchar
							EndChar(cmdStack, graphicPath);
							break;

						case 18:	//hstemhm
							HStem(cmdStack);
							break;
						case 21:	//rmoveto
							RMoveTo(cmdStack, graphicPath, ref inFlex);
							break;
						case 22:	//hmoveto
							HMoveTo(cmdStack, graphicPath, ref inFlex);
							break;
						case 30:	//vhcurveto
							VHCurveTo(cmdStack, graphicPath);
							break;
						case 31: //hvcurveto
							HVCurveTo(cmdStack, graphicPath);
							break;
					}
				idx++;
			}
		}
		void HStem(OperandStack cmdStack)
		{
			// Stem hints affect no drawing; the operands are only taken off the stack.
			var dy = cmdStack.Pop();
			var dx = cmdStack.Pop();

			cmdStack.Clear();
		}
		void HStem3(OperandStack cmdStack)
		{
			// Takes six operands off the stack and discards them, like the other hint handlers.
			var dy4 = cmdStack.Pop();
			var dx4 = cmdStack.Pop();
			var dy3 = cmdStack.Pop();
			cmdStack.Pop();
			var dy1 = cmdStack.Pop();
			var dx2 = cmdStack.Pop();
			cmdStack.Clear();
		}
		void VStem(OperandStack cmdStack)
		{
			var dx = cmdStack.Pop();
			var dy = cmdStack.Pop();
			cmdStack.Clear();
		}
		void VStem3(OperandStack cmdStack)
		{
			cmdStack.Pop();
			var hsbpoint = cmdStack.Pop();
			var bpoint = cmdStack.Pop();
			var wx = cmdStack.Pop();
			var sbx = cmdStack.Pop();
			cmdStack.Pop();
			cmdStack.Clear();
		}

		int HintMask(OperandStack cmdStack, ref Int32 subrsCount, ref bool inFlex)
		{
			// The returned size is the number of mask bytes, one bit per item, rounded up: a count
			// of 9 gives (8/8)+1 = 2, 8 gives 1, and 0 gives 0.
			int size = 0;
			if (cmdStack.Count > 0)
				VStem(cmdStack);

			if (subrsCount > 0)
				size = (subrsCount - 1) / 8 + 1;

			cmdStack.Clear();
			return size;
		}
		int CntrMask(OperandStack cmdStack, ref Int32 subrsCount, ref bool inFlex)
		{
			int size = 0;

			if (cmdStack.Count > 0)
				VStem(cmdStack);

			if (subrsCount > 0)
				size = (subrsCount - 1) / 8 + 1;

			cmdStack.Clear();
			return size;
		}
		void SetCurrentPoint(OperandStack cmdStack, ExtensibleGraphicPath graphicPath)
		{
			// The two operands are discarded; the path's current point stays as it is.
			var m = cmdStack.Pop();
			var n = cmdStack.Pop();
			cmdStack.Clear();
		}
		void Hsbw(OperandStack cmdStack, ExtensibleGraphicPath graphicPath)
		{
			var sbx = cmdStack.Pop();
			// The operand just below the top becomes the horizontal move offset, with zero
			// vertical offset.
			var wx = cmdStack.Pop();

			graphicPath.SetMoveOffset(wx, 0);
			cmdStack.Clear();
		}

		void Sbw(OperandStack cmdStack, ExtensibleGraphicPath graphicPath)
		{
			var achar = cmdStack.Pop();
			var bchar = cmdStack.Pop();
			var asb = cmdStack.Pop();
			var adx = cmdStack.Pop();

			// The fourth operand from the top sets the x offset and the third sets the y offset;
			// the top two are discarded.
			graphicPath.SetMoveOffset(adx, asb);
			cmdStack.Clear();
		}
		void RMoveTo(OperandStack cmdStack, ExtensibleGraphicPath graphicPath, ref bool inFlex)
		{
			var dy = cmdStack.Pop();
			var dx = cmdStack.Pop();
			// Between flex start and flex end the offset is stored in the current slot instead of
			// moving. Moves made in the same slot overwrite each other, because only othersubr 2
			// advances the index. From slot 7 on, moves are drawn normally.
			if (_inFlex && _flexPointIndex >= 0)
			{
				if (_flexPointIndex < 7)
				{
					_flexPoints[_flexPointIndex] = new PdfPoint();
					_flexPoints[_flexPointIndex].X = dx;
					_flexPoints[_flexPointIndex].Y = dy;
				}
				else
					graphicPath.RelativeMoveTo(dx, dy);
			}
			else
			{
				graphicPath.RelativeMoveTo(dx, dy);
			}
			cmdStack.Clear();
		}
		void HMoveTo(OperandStack cmdStack, ExtensibleGraphicPath graphicPath, ref bool inFlex)
		{
			var dx = cmdStack.Pop();
			if (_inFlex && _flexPointIndex >= 0)
			{
				if (_flexPointIndex < 7)
				{
					_flexPoints[_flexPointIndex] = new PdfPoint();
					_flexPoints[_flexPointIndex].X = (float)dx;
					_flexPoints[_flexPointIndex].Y = 0;
				}
				else
					graphicPath.RelativeMoveTo(dx, 0);
			}
			else
			{
				graphicPath.RelativeMoveTo(dx, 0);
			}

			cmdStack.Clear();
		}
		void VMoveTo(OperandStack cmdStack, ExtensibleGraphicPath graphicPath, ref bool inFlex)
		{
			var dy = cmdStack.Pop();
			if (_inFlex && _flexPointIndex >= 0)
			{
				if (_flexPointIndex < 7)
				{
					_flexPoints[_flexPointIndex] = new PdfPoint();
					_flexPoints[_flexPointIndex].X = 0;
					_flexPoints[_flexPointIndex].Y = dy;
				}
				else
					graphicPath.RelativeMoveTo(0, dy);
			}
			else
			{
				graphicPath.RelativeMoveTo(0, dy);
			}
			cmdStack.Clear();
		}
		void RLineTo(OperandStack cmdStack, ExtensibleGraphicPath graphicPath)
		{
			var dy = cmdStack.Pop();
			var dx = cmdStack.Pop();

			graphicPath.RelativeLineTo(dx, dy);
			cmdStack.Clear();
		}
		void HLineTo(OperandStack cmdStack, ExtensibleGraphicPath graphicPath)
		{
			// Each of these line handlers draws a single segment from its top operands, with zero
			// for the other axis.
			var dx = cmdStack.Pop();
			graphicPath.RelativeLineTo(dx, 0);
			cmdStack.Clear();
		}
		void VLineTo(OperandStack cmdStack, ExtensibleGraphicPath graphicPath)
		{
			var dy = cmdStack.Pop();
			graphicPath.RelativeLineTo(0, dy);
		}

		void RRCurveTo(OperandStack cmdStack, ExtensibleGraphicPath graphicPath)
		{
			//dx1 dy1 dx2 dy2 dx3 dy3 rrcurveto
			//to make a curve
			var dy3 = cmdStack.Pop();
			// Operands are popped in reverse, so the first one pushed, dx1, comes off last.
			var dx3 = cmdStack.Pop();
			var dy2 = cmdStack.Pop();
			var dx2 = cmdStack.Pop();
			var dy1 = cmdStack.Pop();
			var dx1 = cmdStack.Pop();
			graphicPath.RelativeCurveTo(dx1, dy1, dx2, dy2, dx3, dy3);

			cmdStack.Clear();
		}
		void RCurveLine(OperandStack cmdStack, ExtensibleGraphicPath graphicPath)
		{
			// Takes six operands per curve while eight or more remain, leaving the last two for
			// the closing line; 14 operands give two curves and a line.
			while (cmdStack.Count >= 8)
			{
				var dxa = cmdStack.Dequeue();
				var dya = cmdStack.Dequeue();
				var dxb = cmdStack.Dequeue();
				var dyb = cmdStack.Dequeue();
				var dxc = cmdStack.Dequeue();
				var dyc = cmdStack.Dequeue();
				graphicPath.RelativeCurveTo(dxa, dya, dxb, dyb, dxc, dyc);
			}

			var dxs = cmdStack.Dequeue();
			var dys = cmdStack.Dequeue();
			graphicPath.RelativeLineTo(dxs, dys);
			cmdStack.Clear();
		}
		void RLineCurve(OperandStack cmdStack, ExtensibleGraphicPath graphicPath)
		{
			// Takes two operands per line while eight or more remain; 10 operands give two lines
			// and then one curve from the last six.
			while (cmdStack.Count >= 8)
			{
				var dxa = cmdStack.Dequeue();
				var dya = cmdStack.Dequeue();
				graphicPath.RelativeLineTo(dxa, dya);
			}

			var dx1 = cmdStack.Dequeue();
			var dy1 = cmdStack.Dequeue();

			var dx2 = cmdStack.Dequeue();
			var dy2 = cmdStack.Dequeue();

			var dx3 = cmdStack.Dequeue();
			var dy3 = cmdStack.Dequeue();

			graphicPath.RelativeCurveTo(dx1, dy1, dx2, dy2, dx3, dy3);
			cmdStack.Clear();
		}
		void VVCurveTo(OperandStack cmdStack, ExtensibleGraphicPath graphicPath)
		{
			var startbyhorizontal = 0d;

			// An odd count means one extra leading value, which becomes the first curve's x
			// offset; later curves start with zero. Each curve ends with no x change.
			if (cmdStack.Count % 2 == 1)
				startbyhorizontal = cmdStack.Dequeue();

			while (cmdStack.Count >= 4)
			{
				var dya = cmdStack.Dequeue();
				var dxb = cmdStack.Dequeue();
				var dyb = cmdStack.Dequeue();
				var dyc = cmdStack.Dequeue();

				graphicPath.RelativeCurveTo(startbyhorizontal, dya, dxb, dyb, 0, dyc);

				startbyhorizontal = 0;
			}
			cmdStack.Clear();
		}
		void HHCurveTo(OperandStack cmdStack, ExtensibleGraphicPath graphicPath)
		{
			var startbyhorizontal = 0d;

			// An odd count gives a leading value that becomes the first curve's first y offset;
			// every curve here ends with zero y change.
			if (cmdStack.Count % 2 == 1)
				startbyhorizontal = cmdStack.Dequeue();

			while (cmdStack.Count >= 4)
			{
				var dya = cmdStack.Dequeue();
				var dxa = cmdStack.Dequeue();
				var dyb = cmdStack.Dequeue();
				var dxb = cmdStack.Dequeue();

				graphicPath.RelativeCurveTo(dya, startbyhorizontal, dxa, dyb, dxb, 0);

				startbyhorizontal = 0;
			}

			cmdStack.Clear();
		}
		void VHCurveTo(OperandStack cmdStack, ExtensibleGraphicPath graphicPath)
		{
			var dy1 = cmdStack.Pop();
			var dx1 = cmdStack.Pop();
			var dx2 = cmdStack.Pop();
			var dy2 = cmdStack.Pop();

			// Both curve handlers take exactly four operands and fill the remaining two offsets
			// with zero.
			graphicPath.RelativeCurveTo(0, dy2, dx2, dx1, dy1, 0);
			cmdStack.Clear();
		}
		void HVCurveTo(OperandStack cmdStack, ExtensibleGraphicPath graphicPath)
		{
			var dy3 = cmdStack.Pop();
			var dy2 = cmdStack.Pop();
			var dx2 = cmdStack.Pop();
			var dx1 = cmdStack.Pop();

			graphicPath.RelativeCurveTo(dx1, 0, dx2, dy2, 0, dy3);
			cmdStack.Clear();
		}
		void Flex(OperandStack cmdStack, ExtensibleGraphicPath graphicPath)
		{
			//to make a curve

			var a = cmdStack.Dequeue();
			var b = cmdStack.Dequeue();
			var c = cmdStack.Dequeue();
			var d = cmdStack.Dequeue();
			var e = cmdStack.Dequeue();
			var f = cmdStack.Dequeue();

			graphicPath.RelativeCurveTo(a, b, c, d, e, f);

			//second curve of the flex
			a = cmdStack.Dequeue();
			b = cmdStack.Dequeue();
			c = cmdStack.Dequeue();
			d = cmdStack.Dequeue();
			e = cmdStack.Dequeue();
			f = cmdStack.Dequeue();

			graphicPath.RelativeCurveTo(a, b, c, d, e, f);
			cmdStack.Clear();
		}
		void HFlex(OperandStack cmdStack, ExtensibleGraphicPath graphicPath)
		{
			var dx1 = cmdStack.Dequeue();
			var dx2 = cmdStack.Dequeue();
			var dy2 = cmdStack.Dequeue();
			var dx3 = cmdStack.Dequeue();
			var dx4 = cmdStack.Dequeue();
			var dx5 = cmdStack.Dequeue();
			var dx6 = cmdStack.Dequeue();
			graphicPath.RelativeCurveTo(dx1, 0, dx2, dy2, dx3, 0);
			// The second curve uses -dy2, so the pair ends at the vertical position it started
			// from.
			graphicPath.RelativeCurveTo(dx4, 0, dx5, -dy2, dx6, 0);
			cmdStack.Clear();
		}
		void Flex1(OperandStack cmdStack, ExtensibleGraphicPath graphicPath)
		{
			var m = new double[10];
			for (int i = 0; i <= 9; i++) m[i] = cmdStack.Dequeue();
			double gvy = 0, gvx = 0;
			double w = 0, loc = 0;
			var wid = cmdStack.Dequeue();

			//get Relative Up/Low Location
			w = m[0] + m[2] + m[4] + m[6] + m[8];
			loc = m[1] + m[3] + m[5] + m[7] + m[9];
			gvx = -w;
			gvy = -loc;
			if (Math.Abs(w) > Math.Abs(loc))
				gvx = wid;
			else
				gvy = wid;

			graphicPath.RelativeCurveTo(m[0], m[1], m[2], m[3], m[4], m[5]);
			graphicPath.RelativeCurveTo(m[6], m[7], m[8], m[9], gvx, gvy);
			cmdStack.Clear();
		}
		void HFlex1(OperandStack cmdStack, ExtensibleGraphicPath graphicPath)
		{
			var Dxa = cmdStack.Dequeue();
			var Dya = cmdStack.Dequeue();
			var Dxb = cmdStack.Dequeue();
			var Dyb = cmdStack.Dequeue();
			var Dxc = cmdStack.Dequeue();
			var Dyc = cmdStack.Dequeue();
			var Dxc1 = cmdStack.Dequeue();
			var Dyc1 = cmdStack.Dequeue();
			var DabsX = cmdStack.Dequeue();
			graphicPath.RelativeCurveTo(Dxa, Dya, Dxb, Dyb, Dxc, 0);
			// The final y offset cancels the vertical offsets of the earlier points, so the pair
			// ends at the starting height.
			graphicPath.RelativeCurveTo(Dyc, 0, Dxc1, Dyc1, DabsX, -(Dya + Dyb + Dyc1));

			cmdStack.Clear();
		}
		void ClosePath(OperandStack cmdStack, ExtensibleGraphicPath graphicPath)
		{
			// Only closes the current subpath; operands are left on the stack.
			graphicPath.ClosePath();
		}
		void EndChar(OperandStack cmdStack, ExtensibleGraphicPath graphicPath)
		{
			graphicPath.ClosePath();
		}
		void Seac(OperandStack cmdStack, OperandStack psStack, ExtensibleGraphicPath graphicPath, Dictionary<int, int> subrs)
		{
			_accentDepth++;

			// At eight nested levels the accent is not drawn.
			if (_accentDepth >= 8)
				return;

			byte[] subrOtherCode = null;
			byte[] subrsCode = null;

			double othersubrs = 0;
			double subrsIndex = 0;

			ReadSeacArguments(cmdStack, out subrOtherCode, out subrsCode, out othersubrs, out subrsIndex);

			// Both glyphs need data; if either is missing, nothing is drawn for the pair.
			if (subrOtherCode != null && subrsCode != null)
			{
				// The base glyph is drawn first, then the move offset is set and the accent drawn.
				// Both run at depth 0, so subroutine depth starts again for each.
				Execute(subrsCode, 0, cmdStack, psStack, graphicPath, subrs);
				graphicPath.SetMoveOffset(othersubrs, subrsIndex);
				Execute(subrOtherCode, 0, cmdStack, psStack, graphicPath, subrs);
			}

			_accentDepth--;
		}
		void ReadSeacArguments(OperandStack cmdStack, out byte[] subrsOtherCode, out byte[] subrsCode, out double othersubrsIndex, out double subrsIndex)
		{
			int subrIndex = 0;
			int otherSubrIndex = 0;
			othersubrsIndex = subrsIndex = 0;
			subrsOtherCode = subrsCode = null;

			// The last four operands are the accent offset and the two codes; of the earlier values
			// only the one just below them, the accent side bearing, is kept.
			if (cmdStack.Count >= 4)
			{
				double accentSideBearing = 0;
				while (cmdStack.Count >= 5)
					accentSideBearing = cmdStack.Dequeue();

				// The accent's x offset is measured from the accent side bearing: with a side
				// bearing of 20 and an offset of 300, the x offset is 280.
				othersubrsIndex = cmdStack.Dequeue() - accentSideBearing;
				subrsIndex = cmdStack.Dequeue();
				subrIndex = (int)cmdStack.Dequeue();
				otherSubrIndex = (int)cmdStack.Dequeue();
				subrsCode = _font.GetStandardGlyphData(subrIndex);
				subrsOtherCode = _font.GetStandardGlyphData(otherSubrIndex);
			}
		}
		/// <summary>
		/// Does nothing; a subroutine ends when Execute runs out of its bytes.
		/// </summary>
		void Return()
		{
		}
		void CallSubr(Int32 depth, OperandStack cmdStack, OperandStack psStack, ExtensibleGraphicPath graphicPath, Dictionary<int, int> subrs)
		{
			// The subroutine index is the top operand and is removed before the call.
			var subrIndex = (Int32)cmdStack.Pop();
			// A subroutine that is already active, or a call at depth 10 or more, is skipped, so
			// recursion cannot grow without end.
			if (subrs.ContainsKey(subrIndex) || depth >= 10)
				return;
			subrs[subrIndex] = subrIndex;
			var subrCode = _font.GetSubr(subrIndex);
			if (subrCode != null)
			{
				Execute(subrCode, depth + 1, cmdStack, psStack, graphicPath, subrs);
			}

			// Removed after the call, so the same subroutine can run again later from a later call
			// that is not nested inside it.
			var _ = subrs.Remove(subrIndex);
		}
		void CallOtherSubr(OperandStack cmdStack, OperandStack psStack, ExtensibleGraphicPath graphicPath)
		{
			var othersubrNumber = (int)cmdStack.Pop();
			// The top operand selects the othersubr and the next one is its argument count.
			var numArgsPopped = cmdStack.Pop();
			switch (othersubrNumber)
			{
				case 0: //flex end
					var arg2 = (int)cmdStack.Pop();
					var arg1 = (int)cmdStack.Pop();
					var numArgsPushedBy = cmdStack.Pop();
					// The flex is drawn only when exactly seven points were gathered; otherwise
					// the stored points are dropped.
					if (_flexPointIndex == 7)
					{
						var X = _flexPoints[0].X;
						var Y = _flexPoints[0].Y;
						// Slot 0 holds the reference move, which was never drawn, so it is added
						// to slot 1's offset. For example, (10,0) and (5,2) give a first control
						// offset of (15,2).
						var dx1 = X + _flexPoints[1].X;
						var dy1 = Y + _flexPoints[1].Y;
						var dx2 = _flexPoints[2].X;
						var dy2 = _flexPoints[2].Y;
						var dx3 = _flexPoints[3].X;
						var dy3 = _flexPoints[3].Y;
						graphicPath.RelativeCurveTo(dx1, dy1, dx2, dy2, dx3, dy3);
						dx1 = _flexPoints[4].X;
						dy1 = _flexPoints[4].Y;
						dx2 = _flexPoints[5].X;
						dy2 = _flexPoints[5].Y;
						dx3 = _flexPoints[6].X;
						dy3 = _flexPoints[6].Y;
						graphicPath.RelativeCurveTo(dx1, dy1, dx2, dy2, dx3, dy3);
					}
					_inFlex = false;
					_flexPointIndex = 0;

					// Pushed in this order so the first following pop returns arg1 and the second
					// returns arg2.
					psStack.Push(arg2);
					psStack.Push(arg1);
					break;
				case 1: //flex start
					_inFlex = true;
					_flexPointIndex = 0;
					break;
				case 2: //flex point
					_flexPointIndex++;
					break;
				case 3: //hint replacement
					// A following pop returns 3 to the charstring.
					psStack.Push(3);
					break;
			}
		}
		void Pop(OperandStack cmdStack, OperandStack psStack)
		{
			// With no othersubr result waiting, pop yields 0.
			if (psStack.Count > 0)
			{
				var num = psStack.Pop();
				cmdStack.Push(num);
			}
			else
			{
				cmdStack.Push(0);
			}
		}
		void And(OperandStack cmdStack)
		{
			var arg2 = cmdStack.Pop();
			var arg1 = cmdStack.Pop();

			// Any nonzero operand counts as true; the logic handlers push 1 for true and 0 for
			// false.
			if ((arg1 != 0) && (arg2 != 0))
			{
				cmdStack.Push(1);
				return;
			}
			else
			{
				cmdStack.Push(0);
			}
		}
		void Or(OperandStack cmdStack)
		{
			var arg2 = cmdStack.Pop();
			var arg1 = cmdStack.Pop();

			if ((arg2 != 0) || (arg1 != 0))
				cmdStack.Push(1);
			else
				cmdStack.Push(0);
		}
		void Not(OperandStack cmdStack)
		{
			var arg1 = cmdStack.Pop();
			if (arg1 != 0)
				cmdStack.Push(0);
			else
				cmdStack.Push(1);
		}
		void Eq(OperandStack cmdStack)
		{
			var arg2 = cmdStack.Pop();
			var arg1 = cmdStack.Pop();
			if (arg1 == arg2)
				cmdStack.Push(1);
			else
				cmdStack.Push(0);
		}
		void IfElse(OperandStack cmdStack)
		{
			var arg2 = cmdStack.Pop();
			var arg1 = cmdStack.Pop();
			var arg4 = cmdStack.Pop();
			var arg3 = cmdStack.Pop();
			// The top two operands are compared; when the lower of them is not greater than the
			// top one, the deepest of the four is pushed, otherwise the third from the top.
			if (arg1 <= arg2)
			{
				cmdStack.Push(arg3);
				return;
			}

			cmdStack.Push(arg4);
		}
		void Put(OperandStack cmdStack)
		{
			var index = (int)cmdStack.Pop();
			var num = cmdStack.Pop();
			// Indices outside 0..63 are ignored; Get then pushes nothing at all.
			if (index >= 0)
			{
				if (index < _transientArray.Length)
				{
					_transientArray[index] = num;
				}
			}
		}
		void Get(OperandStack cmdStack)
		{
			var index = (int)cmdStack.Pop();
			if (index >= 0)
			{
				if (index < _transientArray.Length)
				{
					cmdStack.Push(_transientArray[index]);
				}
			}
		}
		void Abs(OperandStack cmdStack)
		{
			var num = cmdStack.Pop();
			cmdStack.Push(Math.Abs(num));
		}
		void Add(OperandStack cmdStack)
		{
			var num1 = cmdStack.Pop();
			var num2 = cmdStack.Pop();
			cmdStack.Push(num2 + num1);
		}
		void Sub(OperandStack cmdStack)
		{
			var num1 = cmdStack.Pop();
			var num2 = cmdStack.Pop();
			cmdStack.Push(num2 - num1);
		}
		void Div(OperandStack cmdStack)
		{
			var num1 = cmdStack.Pop();
			var num2 = cmdStack.Pop();
			// A zero divisor pushes 0 instead of dividing.
			if (num1 == 0)
				cmdStack.Push(0);
			else
				cmdStack.Push(num2 / num1);
		}
		void Neg(OperandStack cmdStack)
		{
			var num = cmdStack.Pop();
			cmdStack.Push(-num);
		}

		void RandomValue(OperandStack cmdStack)
		{
			var num = (float)new Random().NextDouble();
			// Zero is replaced by 1, so the pushed value is never zero.
			if (num == 0)
				num = 1;
			cmdStack.Push(num);
		}
		void Mul(OperandStack cmdStack)
		{
			var num1 = cmdStack.Pop();
			var num2 = cmdStack.Pop();
			cmdStack.Push(num1 * num2);
		}
		void Sqrt(OperandStack cmdStack)
		{
			var num = cmdStack.Pop();
			// Negative inputs are clamped to 0 before the root is taken.
			if (num < 0)
				num = 0;
			cmdStack.Push((float)Math.Sqrt(num));
		}
		void Drop(OperandStack cmdStack)
		{
			var num = cmdStack.Pop();
		}
		void Exch(OperandStack cmdStack)
		{
			var num1 = cmdStack.Pop();
			var num2 = cmdStack.Pop();
			cmdStack.Push(num1);
			cmdStack.Push(num2);
		}
		void Index(OperandStack cmdStack)
		{
			var index = (int)cmdStack.Pop();
			// An index outside the stack falls back to 0, which copies the element at Count-1.
			if (index < 0 || index >= cmdStack.Count)
				index = 0;
			cmdStack.Push(cmdStack[cmdStack.Count - index - 1]);
		}
		void Roll(OperandStack cmdStack)
		{
			var index1 = (int)cmdStack.Pop();
			var index2 = (int)cmdStack.Pop();
			// The top operand is passed as the second argument of Roll and the one below it as the
			// first; a first argument of zero or less rolls nothing.
			if (index2 > 0)
				cmdStack.Roll(index2, index1);
		}
		void Dup(OperandStack cmdStack)
		{
			cmdStack.Push(cmdStack.Peek());
		}
	}
}
