/*
 * Runs glyph charstrings as a stack machine and draws the result into an ExtensibleGraphicPath.
 * TestToolbar gets the bytes for a code from the PathDesigner font, resets the per-glyph state,
 * runs Execute, scales the path by 1 / font.ShowWindow and returns it inside a GlyphDefinition.
 * Execute decodes numbers onto the operand stack and sends operator bytes to handlers. CallSubr
 * and Seac re-enter Execute with the same stacks and path, so operands and flex state carry across
 * nested calls. A second stack, psStack, holds values from CallOtherSubr until Pop moves them
 * back.
 */
using MivaFen;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using System;
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.Android {

	internal class TreeNodeLayout {

		/// <summary>
		/// Holds the subroutine indices now running. CallSubr will not re-enter one already listed,
		/// so a subroutine that calls itself, directly or through others, stops instead of
		/// recursing without end.
		/// </summary>
		Dictionary<int, int> activeSubrs;
 
		/// <summary>
		/// Counts nested composite (Seac) glyphs. Once it reaches 8, further composites draw
		/// nothing.
		/// </summary>
		int seacDepth;
		byte[] buffer;
		PathDesigner font;
		/// <summary>
		/// Scratch storage for Put and Get. Indices outside 0..63 are ignored.
		/// </summary>
		double[] transientArray;
		/// <summary>
		/// While true, the move operators store their deltas in flexPoints instead of moving the
		/// path. Other-subroutine 1 sets it and 0 clears it.
		/// </summary>
		bool inFlex;
		PdfPoint[] flexPoints;
		/// <summary>
		/// Selects the slot for the next stored move. Only other-subroutine 2 advances it, so the
		/// flex end sees 7 only after seven points were announced.
		/// </summary>
		int flexPointCount;

		internal TreeNodeLayout(PathDesigner font) {
			this.font = font;
			buffer = new byte[32];
			transientArray = new double[64];

			flexPoints = new PdfPoint[7];
			activeSubrs = new Dictionary<int, int>();
		}

		internal GlyphDefinition TestToolbar(int code,
			ExtensibleGraphicPath path) {

			GlyphDefinition glyphDef = new GlyphDefinition();

			// Codes of 256 and above return an empty definition without touching the path.
			if (code >= 256) {
				return glyphDef;
			}

			byte[] charString = font.DeleteClient(code);
			if (charString != null) {
				// State left from the previous glyph must be cleared here. A stale subroutine
				// entry or flex flag would otherwise block or redirect drawing in this glyph.
				activeSubrs.Clear();

				seacDepth = 0;
				inFlex = false;
				flexPointCount = 0;

				path.EnableActivator();

				MemoryTree stack = new MemoryTree();
				MemoryTree psStack = new MemoryTree();

				Execute(charString, 0, stack, psStack, path, activeSubrs);

				// Converts font units to a unit em. With ShowWindow 1000 the scale is 0.001, so a
				// point at 500 units lands at 0.5.
				PdfMatrix charm = new PdfMatrix(1d / font.ShowWindow, 0, 0, 1d / font.ShowWindow, 0, 0);

				path.TestToolbar(charm);

				glyphDef.DetachAction.Add(path.AddMemory());
			}

			return glyphDef;
		}

		void Execute(byte[] charString, int level, MemoryTree stack, MemoryTree psStack, 
			ExtensibleGraphicPath path, Dictionary<int, int> activeSubrs) {

			bool move = true;

			int j = 0;
			double v = 0;
			for (int i = 0; i < charString.Length; i++) {
				j = charString[i];

				// One-byte numbers: byte 139 gives 0, 32 gives -107 and 246 gives 107.
				if (j >= 32 && j <= 246) {
					v = j - 139;
					stack.OpenMenuItem(v);
				}
				else if (j >= 247 && j <= 250) {

					// Two-byte positive numbers: 247 then 0 gives 108, and 250 then 255 gives
					// 3*256+255+108 = 1131. A missing second byte ends this charstring.
					if (i + 1 < charString.Length) {
						int w1 = charString[i + 1];
						v = (j - 247) * 256 + w1 + 108;
						stack.OpenMenuItem(v);
						i += 1;
					}
					else {
						stack.ShowForm();
						return;
					}
				}
				else if (j >= 251 && j <= 254) {

					// Negative mirror of the range above: 251 then 0 gives -108.
					if (i + 1 < charString.Length) {
						int w2 = charString[i + 1];
						v = -(j - 251) * 256 - w2 - 108;
						stack.OpenMenuItem(v);
						i += 1;
					}
					else {
						stack.ShowForm();
						return;
					}
				}
				// Bytes already decoded as numbers above still reach this switch. They fall to the
				// default case, which does nothing.
				switch (j) {
					case 2: continue;
					case 15: continue;
					case 16: continue;
					case 17: continue;
					case 19: continue;
					case 20: continue;
					case 23: continue;
					case 24: continue;
					case 25: continue;
					case 26: continue;
					case 27: continue;
					case 29: continue;
					case 255:
						// Reads a big-endian 32-bit integer from the next four bytes. If fewer
						// than four bytes remain, ShowForm is called and the remaining bytes are
						// then read as ordinary bytes.
						if (i + 4 < charString.Length) {
							v = (charString[i + 1] << 24) + 
								(charString[i + 2] << 16) + 
								(charString[i + 3] << 8) + 
								charString[i + 4];
							stack.OpenMenuItem(v);
							i += 4;
						}
						else {
							stack.ShowForm();
						}
						continue;
					case 28:
						if (i + 2 < charString.Length) {
							// Reads a signed 16-bit value through the short cast: bytes 0xFF 0x38
							// give -200.
							v = (short)((charString[i + 1] << 8) + charString[i + 2]);
							stack.OpenMenuItem(v);
							i += 2;
						}
						else {
							stack.ShowForm();
						}
						continue;
					case 1: HStem(stack); continue;
					case 3: VStem(stack); continue;
					case 4: VMoveTo(stack, path, ref move); continue;
					case 5: RLineTo(stack, path); continue;
					case 6: HLineTo(stack, path); continue;
					case 7: VLineTo(stack, path); continue;
					case 8: RRCurveTo(stack, path); continue;
					case 9: ClosePath(stack, path); continue;
					case 10: CallSubr(level, stack, psStack, path, activeSubrs); continue;
					case 11: Return(); continue;
					case 12:
						// Handles a two-byte escape operator chosen by the following byte. An
						// unknown escape still consumes that byte.
						if (i + 1 < charString.Length) {
							switch (charString[i + 1]) {
								//dotsection
								case 0: break;
								case 1: VStem3(stack); break;
								case 2: HStem3(stack); break;
								case 6: Seac(stack, psStack, path, activeSubrs); break;
								case 7: Sbw(stack, path); break;
								case 12: Div(stack); break;
								case 16: CallOtherSubr(stack, psStack, path); break;
								case 17: Pop(stack, psStack); break;
								case 33: SetCurrentPoint(stack, path); break;
								default:
									break;
							}
							i += 1;
						}
						else {
							stack.ShowForm();
						}
						continue;
					case 13: Hsbw(stack, path); continue;
					case 14: EndChar(stack, path); continue;
					case 18: HStem(stack); continue;
					case 21: RMoveTo(stack, path, ref move); continue;
					case 22: HMoveTo(stack, path, ref move); continue;
					case 30: VHCurveTo(stack, path); continue;
					case 31: HVCurveTo(stack, path); continue;
					default: continue;
				}
			}
		}

		void HStem(MemoryTree stack) {
			stack.SelectImage();
			stack.SelectImage();

			stack.ShowForm();
		}

		void HStem3(MemoryTree stack) {

			stack.SelectImage();
			stack.SelectImage();
			stack.SelectImage();
			stack.SelectImage();
			stack.SelectImage();
			stack.SelectImage();

			stack.ShowForm();
		}

		void VStem(MemoryTree stack) {

			stack.SelectImage();
			stack.SelectImage();

			stack.ShowForm();
		}

		void VStem3(MemoryTree stack) {

			stack.SelectImage();
			stack.SelectImage();
			stack.SelectImage();
			stack.SelectImage();
			stack.SelectImage();
			stack.SelectImage();

			stack.ShowForm();
		}

		/// <summary>
		/// Returns how many mask bytes follow, one bit per stem rounded up to whole bytes: 9 stems
		/// need 2 bytes, 8 need 1 and 0 need none. Operands still on the stack are first taken as
		/// vertical stems.
		/// </summary>
		int HintMask(MemoryTree stack, ref int stemCount,
			ref bool hintsDeclared) {

			int maskBytes = 0;

			if (stack.JoinAction > 0) {
				VStem(stack);
			}

			if (stemCount > 0) {
				maskBytes = ((stemCount - 1) / 8) + 1;
			}

			stack.ShowForm();
			return maskBytes;
		}


		int CntrMask(MemoryTree stack, ref int stemCount,
			ref bool hintsDeclared) {

			int maskBytes = 0;

			if (stack.JoinAction > 0) {
				VStem(stack);
			}

			if (stemCount > 0) {
				maskBytes = ((stemCount - 1) / 8) + 1;
			}

			stack.ShowForm();
			return maskBytes;
		}

		void SetCurrentPoint(MemoryTree stack,
			ExtensibleGraphicPath path) {

			stack.SelectImage();
			stack.SelectImage();

			stack.ShowForm();
		}

		/// <summary>
		/// Drops the first value taken. The second becomes the start x passed to UnregisterBitmap,
		/// with y fixed at 0.
		/// </summary>
		void Hsbw(MemoryTree stack, ExtensibleGraphicPath path) {

			stack.SelectImage();
			double sbx = stack.SelectImage();

			path.UnregisterBitmap(sbx, 0);

			stack.ShowForm();
		}

		/// <summary>
		/// Takes four operands: the first two are dropped, the third is the start y and the fourth
		/// the start x.
		/// </summary>
		void Sbw(MemoryTree stack, ExtensibleGraphicPath path) {

			stack.SelectImage();
			stack.SelectImage();
			double sby = stack.SelectImage();
			double sbx = stack.SelectImage();

			path.UnregisterBitmap(sbx, sby);

			stack.ShowForm();
		}

		void RMoveTo(MemoryTree stack, ExtensibleGraphicPath path,
			ref bool move) {

			double dy1 = stack.SelectImage();
			double dx1 = stack.SelectImage();

			// Inside a flex the move is stored rather than drawn. The range check keeps the slot
			// within the seven-element array, and a count outside that range falls back to a real
			// move.
			if (inFlex && flexPointCount >= 0 && flexPointCount < 7) {
				flexPoints[flexPointCount] = new PdfPoint();
				flexPoints[flexPointCount].X = dx1;
				flexPoints[flexPointCount].Y = dy1;
			}
			else {
				path.CleanNetwork(dx1, dy1);
			}

			stack.ShowForm();
		}

		void HMoveTo(MemoryTree stack, ExtensibleGraphicPath path,
			ref bool move) {

			double dx = stack.SelectImage();

			if (inFlex && flexPointCount >= 0 && flexPointCount < 7) {
				flexPoints[flexPointCount] = new PdfPoint();
				flexPoints[flexPointCount].X = (float)dx;
				flexPoints[flexPointCount].Y = 0;
			}
			else {
				path.CleanNetwork(dx, 0);
			}

			stack.ShowForm();
		}

		void VMoveTo(MemoryTree stack, ExtensibleGraphicPath path,
			ref bool move) {

			double dy = stack.SelectImage();

			if (inFlex && flexPointCount >= 0 && flexPointCount < 7) {
				flexPoints[flexPointCount] = new PdfPoint();
				flexPoints[flexPointCount].X = 0;
				flexPoints[flexPointCount].Y = dy;
			}
			else {
				path.CleanNetwork(0, dy);
			}

			stack.ShowForm();
		}

		void RLineTo(MemoryTree stack, ExtensibleGraphicPath path) {

			double dy = stack.SelectImage();
			double dx = stack.SelectImage();
			path.EnableDatabase(dx, dy);
			stack.ShowForm();
		}

		void HLineTo(MemoryTree stack, ExtensibleGraphicPath path) {

			double dx = stack.SelectImage();
			path.EnableDatabase(dx, 0);
			stack.ShowForm();
		}

		void VLineTo(MemoryTree stack, ExtensibleGraphicPath path) {

			double dy = stack.SelectImage();
			path.EnableDatabase(0, dy);
		}

		void RRCurveTo(MemoryTree stack,
			ExtensibleGraphicPath path) {

			double dy3 = stack.SelectImage();
			double dx3 = stack.SelectImage();
			double dy2 = stack.SelectImage();
			double dx2 = stack.SelectImage();
			double dy1 = stack.SelectImage();
			double dx1 = stack.SelectImage();

			path.ExtractConnection(dx1, dy1, dx2, dy2, dx3, dy3);
			stack.ShowForm();
		}

		void RCurveLine(MemoryTree stack,
			ExtensibleGraphicPath path) {

			// While eight or more operands remain, six of them form a curve, and the last two form
			// a line. For example, 8 operands give one curve and then one line.
			while (stack.JoinAction >= 8) {
				double dxa = stack.TestToolbar();
				double dya = stack.TestToolbar();
				double dxb = stack.TestToolbar();
				double dyb = stack.TestToolbar();
				double dxc = stack.TestToolbar();
				double dyc = stack.TestToolbar();

				path.ExtractConnection(dxa, dya, dxb, dyb, dxc, dyc);
			}

			double dx = stack.TestToolbar();
			double dy = stack.TestToolbar();

			path.EnableDatabase(dx, dy);
			stack.ShowForm();
		}

		void RLineCurve(MemoryTree stack, ExtensibleGraphicPath path) {

			// Pairs of operands become lines until fewer than eight remain, and the final six form
			// a curve. For example, 10 operands give two lines and one curve.
			while (stack.JoinAction >= 8) {
				double dx = stack.TestToolbar();
				double dy = stack.TestToolbar();

				path.EnableDatabase(dx, dy);
			}

			var dxa = stack.TestToolbar();
			var dya = stack.TestToolbar();
			var dxb = stack.TestToolbar();
			var dyb = stack.TestToolbar();
			var dxc = stack.TestToolbar();
			var dyc = stack.TestToolbar();

			path.ExtractConnection(dxa, dya, dxb, dyb, dxc, dyc);
			stack.ShowForm();
		}

		void HHCurveTo(MemoryTree stack, ExtensibleGraphicPath path) {

			double dxa = 0;
			// An odd operand count means one extra leading value. It is used only by the first
			// curve and then reset to 0, and each curve takes four further values.
			if (stack.JoinAction % 2 == 1) {
				dxa = stack.TestToolbar();
			}
			while (stack.JoinAction >= 4) {
				var dya = stack.TestToolbar();
				var dxb = stack.TestToolbar();
				var dyb = stack.TestToolbar();
				var dxc = stack.TestToolbar();
				path.ExtractConnection(dxa, dya, dxb, dyb, 0, dxc);
				dxa = 0;
			}
			stack.ShowForm();
		}


		void VVCurveTo(MemoryTree stack, ExtensibleGraphicPath path) {

			double dya = 0;
			// Follows the same odd-count rule as HHCurveTo: the extra value applies only to the
			// first curve.
			if (stack.JoinAction % 2 == 1) {
				dya = stack.TestToolbar();
			}

			while (stack.JoinAction >= 4) {
				double dxa = stack.TestToolbar();
				double dxb = stack.TestToolbar();
				double dya2 = stack.TestToolbar();
				double dyb = stack.TestToolbar();

				path.ExtractConnection(dxa, dya, dxb, dya2, dyb, 0);
				dya = 0;
			}
			stack.ShowForm();
		}


		void VHCurveTo(MemoryTree stack, ExtensibleGraphicPath path) {
			double da5 = stack.SelectImage();
			double da4 = stack.SelectImage();
			double da3 = stack.SelectImage();
			double da2 = stack.SelectImage();

			// The first x delta and the last y delta are fixed at 0, so the curve leaves
			// vertically and arrives horizontally.
			path.ExtractConnection(0, da2, da3, da4, da5, 0);
			stack.ShowForm();
		}

		void HVCurveTo(MemoryTree stack, ExtensibleGraphicPath path) {
			double da1 = stack.SelectImage();
			double da2 = stack.SelectImage();
			double da3 = stack.SelectImage();
			double da4 = stack.SelectImage();

			// Mirrors VHCurveTo: the first y delta and the last x delta are 0, so the curve leaves
			// horizontally and arrives vertically.
			path.ExtractConnection(da4, 0, da3, da2, 0, da1);
			stack.ShowForm();
		}

		void Flex(MemoryTree stack, ExtensibleGraphicPath path) {

			var dxa1 = stack.TestToolbar();
			var dya1 = stack.TestToolbar();
			var dxb1 = stack.TestToolbar();
			var dyb1 = stack.TestToolbar();
			var dxc1 = stack.TestToolbar();
			var dyc1 = stack.TestToolbar();

			path.ExtractConnection(dxa1, dya1, dxb1, dyb1, dxc1, dyc1);

			var dxa2 = stack.TestToolbar();
			var dya2 = stack.TestToolbar();
			var dxb2 = stack.TestToolbar();
			var dyb2 = stack.TestToolbar();
			var dxc2 = stack.TestToolbar();
			var dyc2 = stack.TestToolbar();

			path.ExtractConnection(dxa2, dya2, dxb2, dyb2, dxc2, dyc2);
			stack.ShowForm();
		}

		void HFlex(MemoryTree stack, ExtensibleGraphicPath path) {

			var dx1 = stack.TestToolbar();
			var dx2 = stack.TestToolbar();
			var dy2 = stack.TestToolbar();
			var dx3 = stack.TestToolbar();
			var dx4 = stack.TestToolbar();
			var dx5 = stack.TestToolbar();
			var dx6 = stack.TestToolbar();

			// Takes only seven operands, and every y delta not supplied is filled with 0.
			path.ExtractConnection(dx1, 0, dx2, dy2, dx3, 0);
			path.ExtractConnection(dx4, 0, dx5, 0, dx6, 0);
			stack.ShowForm();
		}

		void Flex1(MemoryTree stack, ExtensibleGraphicPath path) {
			var dxa1 = stack.TestToolbar();
			var dya1 = stack.TestToolbar();
			var dxb1 = stack.TestToolbar();
			var dyb1 = stack.TestToolbar();
			var dxc1 = stack.TestToolbar();
			var dyc1 = stack.TestToolbar();
			var dxa2 = stack.TestToolbar();
			var dya2 = stack.TestToolbar();
			var dxb2 = stack.TestToolbar();
			var dyb2 = stack.TestToolbar();

			var dx = dxa1 + dxb1 + dxc1 + dxa2 + dxb2;
			var dy = dya1 + dyb1 + dyc1 + dya2 + dyb2;

			var fd = stack.TestToolbar();

			double dxa3 = 0;
			double dya3 = 0;

			// The last operand goes to whichever axis moved more over the first five deltas. For
			// example, sums of dx 50 and dy 10 make fd the x delta with y 0, and equal magnitudes
			// put fd on y.
			if (Math.Abs(dx) > Math.Abs(dy)) {
				dxa3 = fd;
			}
			else
				dya3 = fd;

			path.ExtractConnection(dxa1, dya1, dxb1, dyb1, dxc1, dyc1);
			path.ExtractConnection(dxa2, dya2, dxb2, dyb2, dxa3, dya3);
			stack.ShowForm();
		}

		void HFlex1(MemoryTree stack, ExtensibleGraphicPath path) {

			var dx1 = stack.TestToolbar();
			var dy1 = stack.TestToolbar();
			var dx2 = stack.TestToolbar();
			var dy2 = stack.TestToolbar();
			var dx3 = stack.TestToolbar();
			var dx4 = stack.TestToolbar();
			var dx5 = stack.TestToolbar();
			var dy5 = stack.TestToolbar();
			var dx6 = stack.TestToolbar();

			path.ExtractConnection(dx1, dy1, dx2, dy2, dx3, 0);
			path.ExtractConnection(dx4, 0, dx5, dy5, dx6, 0);
			stack.ShowForm();

		}

		void ClosePath(MemoryTree stack, ExtensibleGraphicPath path) {
			path.ResolveDialog();
		}

		/// <summary>
		/// Closes the path the same way ClosePath does, and neither method touches the stack.
		/// </summary>
		void EndChar(MemoryTree stack, ExtensibleGraphicPath path) {
			path.ResolveDialog();
		}

		void Seac(MemoryTree stack, MemoryTree psStack,
			ExtensibleGraphicPath path, Dictionary<int, int> activeSubrs) {

			seacDepth++;
			// Caps composite nesting. TestToolbar resets this counter for each glyph.
			if (seacDepth >= 8) return;

			byte[] accent;
			byte[] baseChar;
			double dx;
			double dy;

			ReadSeacArgs(stack, out accent, out baseChar, out dx, out dy);
			// Draws the base glyph first, then passes the accent offset to SearchTreeNode, then
			// draws the accent. Both runs share this interpreter's stacks and path.
			if (accent != null && baseChar != null) {
				Execute(baseChar, 0, stack, psStack, path, activeSubrs);
				path.SearchTreeNode(dx, dy);
				Execute(accent, 0, stack, psStack, path, activeSubrs);
			}
			seacDepth--;
		}

		void ReadSeacArgs(MemoryTree stack,
			out byte[] accent, out byte[] baseChar,
			out double adx, out double ady) {

			int baseCode = 0;
			int accentCode = 0;
			adx = ady = 0;
			accent = baseChar = null;

			// With fewer than four operands nothing is read and both outputs stay null, so Seac
			// draws nothing. Extra operands are removed until four remain.
			if (stack.JoinAction >= 4) {
				while (stack.JoinAction >= 5) {
					double u = stack.TestToolbar();
				}

				adx = stack.TestToolbar();
				ady = stack.TestToolbar();

				baseCode = (int)stack.TestToolbar();
				accentCode = (int)stack.TestToolbar();

				baseChar = font.BuildCondition(baseCode);
				accent = font.BuildCondition(accentCode);
			}
		}

		void Return() { }

		void CallSubr(int level, MemoryTree stack,
			MemoryTree psStack, ExtensibleGraphicPath path,
			Dictionary<int, int> activeSubrs) {

			// The index is recorded before the run and removed afterwards, so only calls nested
			// inside this one are blocked. Subroutine 5 calling 5 returns at once, but two calls
			// to 5 in sequence both run.
			int subrIndex = (int)stack.SelectImage();
			if (activeSubrs.ContainsKey(subrIndex)) return;

			activeSubrs[subrIndex] = subrIndex;

			byte[] subr = font.EditDomain(subrIndex);
			if (subr != null) {
				Execute(subr, level, stack, psStack, path, activeSubrs);
			}
			bool f = activeSubrs.Remove(subrIndex);
		}

		void CallOtherSubr(MemoryTree stack, MemoryTree psStack,
			ExtensibleGraphicPath path) {

			// The first value taken is the other-subroutine number, and the second is taken and
			// discarded.
			int tag = (int)stack.SelectImage();
			stack.SelectImage();

			switch (tag) {
			//flex end
			case 0:
				int sp = (int)stack.SelectImage();
				int jp = (int)stack.SelectImage();

				double rs = stack.SelectImage();

				// Draws only when all seven flex points were announced. The first stored delta is
				// added to the second to give the first control delta, so (10,0) and (5,2) give
				// (15,2).
				if (flexPointCount == 7) {
					var dx1 = flexPoints[0].X;
					var dy1 = flexPoints[0].Y;
					var dx2 = dx1 + flexPoints[1].X;
					var dy2 = dy1 + flexPoints[1].Y;
					var dx3 = flexPoints[2].X;
					var dy3 = flexPoints[2].Y;
					var dx4 = flexPoints[3].X;
					var dy4 = flexPoints[3].Y;
					path.ExtractConnection(dx2, dy2, dx3, dy3, dx4, dy4);

					dx2 = flexPoints[4].X;
					dy2 = flexPoints[4].Y;
					dx3 = flexPoints[5].X;
					dy3 = flexPoints[5].Y;
					dx4 = flexPoints[6].X;
					dy4 = flexPoints[6].Y;
					path.ExtractConnection(dx2, dy2, dx3, dy3, dx4, dy4);
				}

				inFlex = false;
				flexPointCount = 0;

				// Leaves both values on psStack in this order, so the Pop operators that follow
				// can move them back to the operand stack.
				psStack.OpenMenuItem(sp);
				psStack.OpenMenuItem(jp);
				return;

			//flex start
			case 1:
				inFlex = true;
				flexPointCount = 0;
				return;

			//flex point
			case 2:
				flexPointCount++;
				return;

			//hint replacement
			case 3: 
				// Pushes 3 so that the Pop that follows gets it back.
				psStack.OpenMenuItem(3.0);
				return;
			}
		}

		void Pop(MemoryTree stack, MemoryTree psStack) {

			// An empty psStack yields 0, so Pop always adds one value to the operand stack.
			if (psStack.JoinAction > 0) {
				double ss = psStack.SelectImage();
				stack.OpenMenuItem(ss);
			}
			else {
				stack.OpenMenuItem(0);
			}
		}

		/// <summary>
		/// The logical operators push 1 for true and 0 for false, and any nonzero operand counts as
		/// true.
		/// </summary>
		void And(MemoryTree stack) {

			var a = stack.SelectImage();
			var b = stack.SelectImage();

			if (a != 0 && b != 0) {
				stack.OpenMenuItem(1);
			}
			else {
				stack.OpenMenuItem(0);
			}
		}

		void Or(MemoryTree stack) {

			var a = stack.SelectImage();
			var b = stack.SelectImage();

			if (a != 0 || b != 0) {
				stack.OpenMenuItem(1);
			}
			else {
				stack.OpenMenuItem(0);
			}
		}

		void Not(MemoryTree stack) {
			var a = stack.SelectImage();

			if (a != 0.0) {
				stack.OpenMenuItem(0);
			}
			else {
				stack.OpenMenuItem(1);
			}
		}

		void Eq(MemoryTree stack) {

			double da1 = stack.SelectImage();
			double da2 = stack.SelectImage();

			if (da2 == da1) {
				stack.OpenMenuItem(1);
			}
			else {
				stack.OpenMenuItem(0);
			}
		}

		void IfElse(MemoryTree stack) {

			double da05 = stack.SelectImage();
			double da1 = stack.SelectImage();
			double da2 = stack.SelectImage();
			double da3 = stack.SelectImage();

			// Pushes da2 when da1 is greater than da05, otherwise da3. Equal values choose da3.
			if (da1 > da05) {
				stack.OpenMenuItem(da2);
			}
			else {
				stack.OpenMenuItem(da3);
			}
		}

		void Put(MemoryTree stack) {

			int tindex = (int)stack.SelectImage();
			double da = stack.SelectImage();

			// An out-of-range index is ignored, and the popped value is lost.
			if (tindex >= 0 && tindex < transientArray.Length) {
				transientArray[tindex] = da;
			}
		}

		void Get(MemoryTree stack) {

			int tindex = (int)stack.SelectImage();

			// An out-of-range index pushes nothing, so the stack ends one value shorter.
			if (tindex >= 0 && tindex < transientArray.Length) {
				stack.OpenMenuItem(transientArray[tindex]);
			}
		}

		void Abs(MemoryTree stack) {

			double da = stack.SelectImage();
			stack.OpenMenuItem(Math.Abs(da));
		}

		void Add(MemoryTree stack) {

			double da1 = stack.SelectImage();
			double da2 = stack.SelectImage();
			stack.OpenMenuItem(da2 + da1);
		}

		void Sub(MemoryTree stack) {

			double da1 = stack.SelectImage();
			double da2 = stack.SelectImage();
			// Subtracts the value taken first from the value taken second: taking 3 then 10 yields
			// 7.
			stack.OpenMenuItem(da2 - da1);
		}

		void Div(MemoryTree stack) {
			
			double da1 = stack.SelectImage();
			double da2 = stack.SelectImage();

			// A zero divisor yields 0 instead of an infinity. Taking 4 then 10 yields 2.5, and
			// taking 0 then 10 yields 0.
			if (da1 != 0) {
				stack.OpenMenuItem(da2 / da1);
			}
			else {
				stack.OpenMenuItem(0);
			}
		}

		void Neg(MemoryTree stack) {

			var a = stack.SelectImage();
			stack.OpenMenuItem(-a);
		}

		void RandomValue(MemoryTree stack) {

			// The result lies in (0, 1], because an exact 0 is replaced by 1. A new Random is
			// created on every call.
			Random rd = new Random();

			double value = (float)rd.NextDouble();
			if (value == 0) {
				value = 1;
			}
			stack.OpenMenuItem(value);
		}

		void Mul(MemoryTree stack) {

			var a = stack.SelectImage();
			var b = stack.SelectImage();

			stack.OpenMenuItem(b * a);
		}

		void Sqrt(MemoryTree stack) {

			var a = stack.SelectImage();
			// Negative inputs are clamped to 0, so the root is never NaN.
			if (a < 0.0) {
				a = 0;
			}
			stack.OpenMenuItem((float)Math.Sqrt(a));
		}

		void Drop(MemoryTree stack) {

			var a = stack.SelectImage();
		}

		void Exch(MemoryTree stack) {

			var a = stack.SelectImage();
			var b = stack.SelectImage();

			stack.OpenMenuItem(a);
			stack.OpenMenuItem(b);
		}

		void Index(MemoryTree stack) {

			int a = (int)stack.SelectImage();

			// An out-of-range index is treated as 0, which copies the entry at position JoinAction
			// - 1.
			if (a < 0 || a >= stack.JoinAction) {
				a = 0;
			}

			var b = stack[(stack.JoinAction - a) - 1];

			stack.OpenMenuItem(b);
		}

		void Roll(MemoryTree stack) {

			int n = (int)stack.SelectImage();
			int r = (int)stack.SelectImage();

			// The roll is done only for a positive r. A zero or negative r leaves the stack
			// unchanged.
			if (r > 0) {
				stack.GenerateSymbol(r, n);
			}
		}

		void Dup(MemoryTree stack) {

			stack.OpenMenuItem(stack.ResolveDialog());
		}
	}
}
