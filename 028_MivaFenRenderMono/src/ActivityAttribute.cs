/*
 * Renders one glyph of a Type 1 font by interpreting its charstring bytes into outline commands on
 * an ExtensibleGraphicPath. EnablePath fetches the glyph's bytes from the font, resets the
 * per-glyph state, runs Interpret, then scales the outline by 1 / OrderControl and stores it in a
 * GlyphDefinition. Interpret decodes numbers and hands operator bytes to small handlers, which
 * read their operands and draw moves, lines and curves. Subroutine calls and accented characters
 * re-enter Interpret with the same operand objects and path, so all their drawing lands in one
 * outline. The flex fields and accent depth are instance state shared by those nested calls, which
 * is why EnablePath resets them for every glyph.
 */
using System.Collections.Generic;
namespace MivaFen.Render.Mono
{
	internal class ActivityAttribute
	{
		/// <summary>
		/// Subroutine indexes currently on the call chain. CallSubroutine adds an index before
		/// running it and removes it afterwards, so a subroutine that reaches itself again,
		/// directly or through others, is skipped instead of recursing.
		/// </summary>
		private Dictionary<int, int> subroutinesInUse;
		/// <summary>
		/// Nesting level of accented-character composition; Seac stops composing once it reaches 8.
		/// </summary>
		private int accentDepth;
		private byte[] maskBuffer;
		private EditorCollection font;
		/// <summary>
		/// 64 slots written by Put and read by Get; indexes outside 0..63 are ignored by both.
		/// </summary>
		private double[] transientArray;
		/// <summary>
		/// Set by other-subroutine 1 and cleared by other-subroutine 0. While it is set, move
		/// operators record points into flexPoints instead of moving the path.
		/// </summary>
		private bool inFlex;
		/// <summary>
		/// The seven relative points of one flex sequence, which CallOtherSubroutine turns into two
		/// curves.
		/// </summary>
		private MivaFen.Graphics.PdfPoint[] flexPoints;
		/// <summary>
		/// Slot the next move writes into during a flex. Only other-subroutine 2 advances it, and
		/// the curves are drawn only when it is exactly 7.
		/// </summary>
		private int flexPointCount;
		internal ActivityAttribute(EditorCollection font)
		{
			this.font = font;
			maskBuffer = new byte[32];
			transientArray = new double[64];
			flexPoints = new MivaFen.Graphics.PdfPoint[7];
			this.subroutinesInUse = new Dictionary<int, int>();
		}

		/// <summary>
		/// Returns an empty GlyphDefinition for codes of 256 or more and for codes the font gives
		/// no bytes for; otherwise the decoded outline is added to its EditComponent.
		/// </summary>
		internal MivaFen.Rendering.Core.Fonts.GlyphDefinition EnablePath(int glyphCode, MivaFen.Rendering.Core.ExtensibleGraphicPath path)
		{
			MivaFen.Rendering.Core.Fonts.GlyphDefinition glyph = new MivaFen.Rendering.Core.Fonts.GlyphDefinition();
			if (glyphCode >= 256) {
				return glyph;
			}
			byte[] code = font.BuildPartition(glyphCode);
			if (code != null) {
				// Reset state left by the previous glyph, so an unfinished flex or accent does not
				// carry over into this one.
				this.subroutinesInUse.Clear();
				this.accentDepth = 0;
				inFlex = false;
				flexPointCount = 0;
				path.ExtractTemplate();
				// Two separate objects: one holds operands for operators, the other holds values
				// handed back by other-subroutine calls until PopResult fetches them.
				ConnectionDesigner operandStack = new ConnectionDesigner();
				ConnectionDesigner resultStack = new ConnectionDesigner();
				Interpret(code, 0, operandStack, resultStack, path, this.subroutinesInUse);
				// Charstring coordinates are in font units. Dividing by OrderControl, e.g. 1000,
				// turns a 500-unit coordinate into 0.5, with the same factor on both axes and no
				// offset.
				MivaFen.Graphics.PdfMatrix scale = new MivaFen.Graphics.PdfMatrix(1d / font.OrderControl, 0, 0, 1d / font.OrderControl, 0, 0);
				path.EnablePath(scale);
				glyph.EditComponent.Add(path.DisableStream());
			}
			return glyph;
		}

		/// <summary>
		/// Walks the bytes once. Bytes 32–255 and 28 encode numbers, other bytes are operators, and
		/// 12 takes a second byte. Nested subroutines and accent parts call back in with the same
		/// objects.
		/// </summary>
		private void Interpret(byte[] code, int depth, ConnectionDesigner stack, ConnectionDesigner resultStack, MivaFen.Rendering.Core.ExtensibleGraphicPath path, Dictionary<int, int> visitedSubroutines)
		{
			bool firstMove = true;
			int op = 0;
			double number = 0;
			for (int i = 0; i < code.Length; i++) {
				op = code[i];
				// Single-byte number: 139 encodes 0, 32 encodes -107 and 246 encodes 107.
				if (op >= 32 && op <= 246) {
					number = op - 139;
					stack.SearchTemplate(number);
				}
				else {
					// Two-byte positive number: 247 followed by 0 gives 108, and 250 followed by
					// 255 gives 3*256+255+108 = 1131.
					if (op >= 247 && op <= 250) {
						if (i + 1 < code.Length) {
							int next = code[i + 1];
							number = (op - 247) * 256 + next + 108;
							stack.SearchTemplate(number);
							i++;
							continue;
						}
						else {
							// A number cut off at the end of the bytes ends this Interpret call
							// after UpdateTreeNode.
							stack.UpdateTreeNode();
							return;
						}
					}
					else {
						// Two-byte negative number, mirroring the case above: 251,0 gives -108 and
						// 254,255 gives -1131.
						if (op >= 251 && op <= 254) {
							if (i + 1 < code.Length) {
								int next = code[i + 1];
								number = -(op - 251) * 256 - next - 108;
								stack.SearchTemplate(number);
								i++;
								continue;
							}
							else {
								stack.UpdateTreeNode();
								return;
							}
						}
						// Operator bytes listed here with a bare break are accepted and do
						// nothing, so their operands are left in place.
						switch (op) {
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
							// Four-byte signed big-endian integer. 00 01 00 00 gives 65536, and
							// because the first byte shifts into the sign bit, FF FF FF FE gives
							// -2.
							case 255:
								if (i + 4 < code.Length) {
									number = (code[i + 1] << 24) + (code[i + 2] << 16) + (code[i + 3] << 8) + code[i + 4];
								}
								else {
									// A truncated value calls UpdateTreeNode, but unlike the
									// two-byte forms the loop goes on and reads the remaining
									// bytes as operators.
									stack.UpdateTreeNode();
									break;
								}
								stack.SearchTemplate(number);
								i += 4;
								break;
							case 28:
								if (i + 2 < code.Length) {
									// Two bytes read as a signed 16-bit value: 01 00 gives 256 and
									// FF FE gives -2.
									number = (short)((code[i + 1] << 8) + code[i + 2]);
									stack.SearchTemplate(number);
									i += 2;
								}
								else
									stack.UpdateTreeNode();
								break;
							default:
								switch (op) {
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
									// Runs the subroutine inline. Its bytes end simply by running
									// out, which is why operator 11 needs no work.
									CallSubroutine(depth, stack, resultStack, path, visitedSubroutines);
									break;
								case 11:
									Return();
									break;
								case 12:
									// Escape operator: the following byte selects the operator,
									// and the i++ below skips it even when it matches no case.
									if (i + 1 < code.Length) {
										switch (code[i + 1]) {
											case 1:
												VStem3(stack);
												break;
											case 2:
												HStem3(stack);
												break;
											case 6:
												Seac(stack, resultStack, path, visitedSubroutines);
												break;
											case 7:
												Sbw(stack, path);
												break;
											case 12:
												Div(stack);
												break;
											case 16:
												CallOtherSubroutine(stack, resultStack, path);
												break;
											case 17:
												PopResult(stack, resultStack);
												break;
											case 33:
												SetCurrentPoint(stack, path);
												break;
											default:
												break;
										}
										i++;
									}
									else
										stack.UpdateTreeNode();
									break;
								case 13:
									Hsbw(stack, path);
									break;
								case 14:
									EndChar(stack, path);
									break;
								// Byte 18 is handled the same as byte 1.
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
								break;
						}
					}
				}
			}
		}

		/// <summary>
		/// Stem hints do not shape the outline, so the two operands are read and dropped before
		/// UpdateTreeNode.
		/// </summary>
		private void HStem(ConnectionDesigner stack)
		{
			double dy;
			double y;
			dy = stack.FindContext();
			y = stack.FindContext();
			stack.UpdateTreeNode();
		}

		/// <summary>
		/// Same as HStem, with the six operands of three stems.
		/// </summary>
		private void HStem3(ConnectionDesigner stack)
		{
			double dy2;
			double y2;
			double dy1;
			double y1;
			double dy0;
			double y0;
			dy2 = stack.FindContext();
			y2 = stack.FindContext();
			dy1 = stack.FindContext();
			y1 = stack.FindContext();
			dy0 = stack.FindContext();
			y0 = stack.FindContext();
			stack.UpdateTreeNode();
		}

		private void VStem(ConnectionDesigner stack)
		{
			double dx;
			double x;
			dx = stack.FindContext();
			x = stack.FindContext();
			stack.UpdateTreeNode();
		}

		private void VStem3(ConnectionDesigner stack)
		{
			double dx2;
			double x2;
			double dx1;
			double x1;
			double dx0;
			double x0;
			dx2 = stack.FindContext();
			x2 = stack.FindContext();
			dx1 = stack.FindContext();
			x1 = stack.FindContext();
			dx0 = stack.FindContext();
			x0 = stack.FindContext();
			stack.UpdateTreeNode();
		}

		/// <summary>
		/// Returns how many mask bytes cover hintCount hints at one bit per hint: 1 or 8 hints give
		/// 1 byte, 9 give 2, and 0 give 0. Any pending operands are first taken as a VStem.
		/// </summary>
		private int HintMask(ConnectionDesigner stack, ref int hintCount, ref bool firstMove)
		{
			int maskBytes = 0;
			if (stack.FormatActivity > 0) {
				VStem(stack);
			}
			if (hintCount > 0) {
				maskBytes = (hintCount - 1) / 8 + 1;
			}
			stack.UpdateTreeNode();
			return maskBytes;
		}

		/// <summary>
		/// Computes the mask size exactly as HintMask does.
		/// </summary>
		private int CounterMask(ConnectionDesigner stack, ref int hintCount, ref bool firstMove)
		{
			int maskBytes = 0;
			if (stack.FormatActivity > 0) {
				VStem(stack);
			}
			if (hintCount > 0) {
				maskBytes = (hintCount - 1) / 8 + 1;
			}
			stack.UpdateTreeNode();
			return maskBytes;
		}

		/// <summary>
		/// Reads y and x only to consume them; the path's current point is left unchanged.
		/// </summary>
		private void SetCurrentPoint(ConnectionDesigner stack, MivaFen.Rendering.Core.ExtensibleGraphicPath path)
		{
			double y;
			double x;
			y = stack.FindContext();
			x = stack.FindContext();
			stack.UpdateTreeNode();
		}

		/// <summary>
		/// The width is read only to reach the side bearing below it. The side bearing becomes the
		/// starting x, with y 0.
		/// </summary>
		private void Hsbw(ConnectionDesigner stack, MivaFen.Rendering.Core.ExtensibleGraphicPath path)
		{
			double sideBearing;
			double width;
			width = stack.FindContext();
			sideBearing = stack.FindContext();
			path.DisconnectDomain(sideBearing, 0);
			stack.UpdateTreeNode();
		}

		/// <summary>
		/// Like Hsbw on both axes: the side-bearing pair goes to DisconnectDomain and the width
		/// pair is dropped.
		/// </summary>
		private void Sbw(ConnectionDesigner stack, MivaFen.Rendering.Core.ExtensibleGraphicPath path)
		{
			double sideBearingY;
			double sideBearingX;
			double widthY;
			double widthX;
			widthY = stack.FindContext();
			widthX = stack.FindContext();
			sideBearingY = stack.FindContext();
			sideBearingX = stack.FindContext();
			path.DisconnectDomain(sideBearingX, sideBearingY);
			stack.UpdateTreeNode();
		}

		/// <summary>
		/// Within a flex, the relative point is stored in the current slot instead of moving the
		/// path. If the slot is outside 0..6, the move goes to the path as usual.
		/// </summary>
		private void RMoveTo(ConnectionDesigner stack, MivaFen.Rendering.Core.ExtensibleGraphicPath path, ref bool firstMove)
		{
			double dy;
			double dx;
			dy = stack.FindContext();
			dx = stack.FindContext();
			if (inFlex && (flexPointCount >= 0) && (flexPointCount < 7)) {
				flexPoints[flexPointCount] = new MivaFen.Graphics.PdfPoint();
				flexPoints[flexPointCount].X = dx;
				flexPoints[flexPointCount].Y = dy;
			}
			else
				path.OpenIcon(dx, dy);
			stack.UpdateTreeNode();
		}

		/// <summary>
		/// Horizontal move: behaves as RMoveTo with dy 0, including the flex recording.
		/// </summary>
		private void HMoveTo(ConnectionDesigner stack, MivaFen.Rendering.Core.ExtensibleGraphicPath path, ref bool firstMove)
		{
			double dx;
			dx = stack.FindContext();
			if (inFlex && (flexPointCount >= 0) && (flexPointCount < 7)) {
				flexPoints[flexPointCount] = new MivaFen.Graphics.PdfPoint();
				flexPoints[flexPointCount].X = (float)dx;
				flexPoints[flexPointCount].Y = 0;
			}
			else
				path.OpenIcon(dx, 0);
			stack.UpdateTreeNode();
		}

		/// <summary>
		/// Vertical move: behaves as RMoveTo with dx 0.
		/// </summary>
		private void VMoveTo(ConnectionDesigner stack, MivaFen.Rendering.Core.ExtensibleGraphicPath path, ref bool firstMove)
		{
			double dy;
			dy = stack.FindContext();
			if (inFlex && (flexPointCount >= 0) && (flexPointCount < 7)) {
				flexPoints[flexPointCount] = new MivaFen.Graphics.PdfPoint();
				flexPoints[flexPointCount].X = 0;
				flexPoints[flexPointCount].Y = dy;
			}
			else
				path.OpenIcon(0, dy);
			stack.UpdateTreeNode();
		}

		private void RLineTo(ConnectionDesigner stack, MivaFen.Rendering.Core.ExtensibleGraphicPath path)
		{
			double dy;
			double dx;
			dy = stack.FindContext();
			dx = stack.FindContext();
			path.EditXmlFile(dx, dy);
			stack.UpdateTreeNode();
		}

		private void HLineTo(ConnectionDesigner stack, MivaFen.Rendering.Core.ExtensibleGraphicPath path)
		{
			double dx;
			dx = stack.FindContext();
			path.EditXmlFile(dx, 0);
			stack.UpdateTreeNode();
		}

		private void VLineTo(ConnectionDesigner stack, MivaFen.Rendering.Core.ExtensibleGraphicPath path)
		{
			double dy;
			dy = stack.FindContext();
			path.EditXmlFile(0, dy);
		}

		/// <summary>
		/// The six values are read from last to first, dy3 down to dx1, and then passed to
		/// ConnectAddin in encoded order.
		/// </summary>
		private void RRCurveTo(ConnectionDesigner stack, MivaFen.Rendering.Core.ExtensibleGraphicPath path)
		{
			double dy3;
			double dx3;
			double dy2;
			double dx2;
			double dy1;
			double dx1;
			dy3 = stack.FindContext();
			dx3 = stack.FindContext();
			dy2 = stack.FindContext();
			dx2 = stack.FindContext();
			dy1 = stack.FindContext();
			dx1 = stack.FindContext();
			path.ConnectAddin(dx1, dy1, dx2, dy2, dx3, dy3);
			stack.UpdateTreeNode();
		}

		/// <summary>
		/// Draws a curve from six values taken from the front with EnablePath while 8 or more
		/// remain, then draws the last two values as a line. With 8 values that is one curve and
		/// one line.
		/// </summary>
		private void RCurveLine(ConnectionDesigner stack, MivaFen.Rendering.Core.ExtensibleGraphicPath path)
		{
			double dx;
			double dy;
			while (stack.FormatActivity >= 8) {
				double dx1;
				double dy1;
				double dx2;
				double dy2;
				double dx3;
				double dy3;
				dx1 = stack.EnablePath();
				dy1 = stack.EnablePath();
				dx2 = stack.EnablePath();
				dy2 = stack.EnablePath();
				dx3 = stack.EnablePath();
				dy3 = stack.EnablePath();
				path.ConnectAddin(dx1, dy1, dx2, dy2, dx3, dy3);
			}
			dx = stack.EnablePath();
			dy = stack.EnablePath();
			path.EditXmlFile(dx, dy);
			stack.UpdateTreeNode();
		}

		/// <summary>
		/// Mirror of RCurveLine: pairs become lines while 8 or more values remain, and the final
		/// six make one curve. With 10 values that is two lines and then one curve.
		/// </summary>
		private void RLineCurve(ConnectionDesigner stack, MivaFen.Rendering.Core.ExtensibleGraphicPath path)
		{
			double dx1;
			double dy1;
			double dx2;
			double dy2;
			double dx3;
			double dy3;
			while (stack.FormatActivity >= 8) {
				double dx;
				double dy;
				dx = stack.EnablePath();
				dy = stack.EnablePath();
				path.EditXmlFile(dx, dy);
			}
			dx1 = stack.EnablePath();
			dy1 = stack.EnablePath();
			dx2 = stack.EnablePath();
			dy2 = stack.EnablePath();
			dx3 = stack.EnablePath();
			dy3 = stack.EnablePath();
			path.ConnectAddin(dx1, dy1, dx2, dy2, dx3, dy3);
			stack.UpdateTreeNode();
		}

		/// <summary>
		/// An odd count means a leading dx for the first curve only; each group of four after it
		/// draws a curve whose end has no x offset. With 5 values, the first is dx1 and one curve
		/// follows.
		/// </summary>
		private void VVCurveTo(ConnectionDesigner stack, MivaFen.Rendering.Core.ExtensibleGraphicPath path)
		{
			double dx1 = 0;
			if ((stack.FormatActivity % 2) == 1) {
				dx1 = stack.EnablePath();
			}
			while (stack.FormatActivity >= 4) {
				double dy1;
				double dx2;
				double dy2;
				double dy3;
				dy1 = stack.EnablePath();
				dx2 = stack.EnablePath();
				dy2 = stack.EnablePath();
				dy3 = stack.EnablePath();
				path.ConnectAddin(dx1, dy1, dx2, dy2, 0, dy3);
				dx1 = 0;
			}
			stack.UpdateTreeNode();
		}

		/// <summary>
		/// Horizontal counterpart of VVCurveTo: an odd count supplies dy1 for the first curve, and
		/// every curve ends with a y offset of 0.
		/// </summary>
		private void HHCurveTo(ConnectionDesigner stack, MivaFen.Rendering.Core.ExtensibleGraphicPath path)
		{
			double dy1 = 0;
			if ((stack.FormatActivity % 2) == 1) {
				dy1 = stack.EnablePath();
			}
			while (stack.FormatActivity >= 4) {
				double dx1;
				double dx2;
				double dy2;
				double dx3;
				dx1 = stack.EnablePath();
				dx2 = stack.EnablePath();
				dy2 = stack.EnablePath();
				dx3 = stack.EnablePath();
				path.ConnectAddin(dx1, dy1, dx2, dy2, dx3, 0);
				dy1 = 0;
			}
			stack.UpdateTreeNode();
		}

		/// <summary>
		/// Curve that starts vertical and ends horizontal, so dx1 and dy3 are fixed at 0.
		/// </summary>
		private void VHCurveTo(ConnectionDesigner stack, MivaFen.Rendering.Core.ExtensibleGraphicPath path)
		{
			double dx3;
			double dy2;
			double dx2;
			double dy1;
			dx3 = stack.FindContext();
			dy2 = stack.FindContext();
			dx2 = stack.FindContext();
			dy1 = stack.FindContext();
			path.ConnectAddin(0, dy1, dx2, dy2, dx3, 0);
			stack.UpdateTreeNode();
		}

		/// <summary>
		/// Curve that starts horizontal and ends vertical, so dy1 and dx3 are fixed at 0.
		/// </summary>
		private void HVCurveTo(ConnectionDesigner stack, MivaFen.Rendering.Core.ExtensibleGraphicPath path)
		{
			double dy3;
			double dy2;
			double dx2;
			double dx1;
			dy3 = stack.FindContext();
			dy2 = stack.FindContext();
			dx2 = stack.FindContext();
			dx1 = stack.FindContext();
			path.ConnectAddin(dx1, 0, dx2, dy2, 0, dy3);
			stack.UpdateTreeNode();
		}

		/// <summary>
		/// Draws two curves from twelve values taken from the front in encoded order.
		/// </summary>
		private void Flex(ConnectionDesigner stack, MivaFen.Rendering.Core.ExtensibleGraphicPath path)
		{
			double dx1;
			double dy1;
			double dx2;
			double dy2;
			double dx3;
			double dy3;
			dx1 = stack.EnablePath();
			dy1 = stack.EnablePath();
			dx2 = stack.EnablePath();
			dy2 = stack.EnablePath();
			dx3 = stack.EnablePath();
			dy3 = stack.EnablePath();
			path.ConnectAddin(dx1, dy1, dx2, dy2, dx3, dy3);
			dx1 = stack.EnablePath();
			dy1 = stack.EnablePath();
			dx2 = stack.EnablePath();
			dy2 = stack.EnablePath();
			dx3 = stack.EnablePath();
			dy3 = stack.EnablePath();
			path.ConnectAddin(dx1, dy1, dx2, dy2, dx3, dy3);
			stack.UpdateTreeNode();
		}

		/// <summary>
		/// Seven values make two curves, and every y offset except dy2 is 0.
		/// </summary>
		private void HFlex(ConnectionDesigner stack, MivaFen.Rendering.Core.ExtensibleGraphicPath path)
		{
			double dx1;
			double dx2;
			double dy2;
			double dx3;
			double dx4;
			double dx5;
			double dx6;
			dx1 = stack.EnablePath();
			dx2 = stack.EnablePath();
			dy2 = stack.EnablePath();
			dx3 = stack.EnablePath();
			dx4 = stack.EnablePath();
			dx5 = stack.EnablePath();
			dx6 = stack.EnablePath();
			path.ConnectAddin(dx1, 0, dx2, dy2, dx3, 0);
			path.ConnectAddin(dx4, 0, dx5, 0, dx6, 0);
			stack.UpdateTreeNode();
		}

		/// <summary>
		/// Only one coordinate of the sixth point is given. It becomes x when the first five points
		/// move farther in x than in y, and y otherwise. For example, sums of 300 and -40 make the
		/// last value dx6, with dy6 0.
		/// </summary>
		private void Flex1(ConnectionDesigner stack, MivaFen.Rendering.Core.ExtensibleGraphicPath path)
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
			double sumY;
			double last;
			double dx6 = 0, dy6 = 0;
			double sumX;
			dx1 = stack.EnablePath();
			dy1 = stack.EnablePath();
			dx2 = stack.EnablePath();
			dy2 = stack.EnablePath();
			dx3 = stack.EnablePath();
			dy3 = stack.EnablePath();
			dx4 = stack.EnablePath();
			dy4 = stack.EnablePath();
			dx5 = stack.EnablePath();
			dy5 = stack.EnablePath();
			sumX = dx1 + dx2 + dx3 + dx4 + dx5;
			sumY = dy1 + dy2 + dy3 + dy4 + dy5;
			last = stack.EnablePath();
			if (System.Math.Abs(sumX) > System.Math.Abs(sumY)) {
				dx6 = last;
			}
			else {
				dy6 = last;
			}
			path.ConnectAddin(dx1, dy1, dx2, dy2, dx3, dy3);
			path.ConnectAddin(dx4, dy4, dx5, dy5, dx6, dy6);
			stack.UpdateTreeNode();
		}

		/// <summary>
		/// Nine values make two curves. Only dy1, dy2 and dy5 carry vertical movement; the other y
		/// offsets are 0.
		/// </summary>
		private void HFlex1(ConnectionDesigner stack, MivaFen.Rendering.Core.ExtensibleGraphicPath path)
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
			dx1 = stack.EnablePath();
			dy1 = stack.EnablePath();
			dx2 = stack.EnablePath();
			dy2 = stack.EnablePath();
			dx3 = stack.EnablePath();
			dx4 = stack.EnablePath();
			dx5 = stack.EnablePath();
			dy5 = stack.EnablePath();
			dx6 = stack.EnablePath();
			path.ConnectAddin(dx1, dy1, dx2, dy2, dx3, 0);
			path.ConnectAddin(dx4, 0, dx5, dy5, dx6, 0);
			stack.UpdateTreeNode();
		}

		private void ClosePath(ConnectionDesigner stack, MivaFen.Rendering.Core.ExtensibleGraphicPath path)
		{
			path.ClearBitmap();
		}

		/// <summary>
		/// Closes the outline in the same way as ClosePath. Bytes after it are still read by the
		/// Interpret loop.
		/// </summary>
		private void EndChar(ConnectionDesigner stack, MivaFen.Rendering.Core.ExtensibleGraphicPath path)
		{
			path.ClearBitmap();
		}

		/// <summary>
		/// Draws the base character, shifts by the offset with OpenXmlFile, then draws the accent.
		/// Both parts run through Interpret with the same objects and subroutine set.
		/// </summary>
		private void Seac(ConnectionDesigner stack, ConnectionDesigner resultStack, MivaFen.Rendering.Core.ExtensibleGraphicPath path, Dictionary<int, int> visitedSubroutines)
		{
			byte[] accentCode;
			byte[] baseCode;
			double offsetX;
			double offsetY;
			accentDepth++;
			// Caps nested composition: the eighth nested call returns without drawing.
			if (accentDepth >= 8) {
				return;
			}
			ReadAccentArguments(stack, out accentCode, out baseCode, out offsetX, out offsetY);
			if ((accentCode != null) && (baseCode != null)) {
				Interpret(baseCode, 0, stack, resultStack, path, visitedSubroutines);
				path.OpenXmlFile(offsetX, offsetY);
				Interpret(accentCode, 0, stack, resultStack, path, visitedSubroutines);
			}
			accentDepth--;
		}

		/// <summary>
		/// Leaves both codes null when fewer than four values are available, and Seac then draws
		/// nothing.
		/// </summary>
		private void ReadAccentArguments(ConnectionDesigner stack, out byte[] accentCode, out byte[] baseCode, out double offsetX, out double offsetY)
		{
			int accentChar = 0;
			int baseChar = 0;
			offsetX = offsetY = 0;
			accentCode = baseCode = null;
			if (stack.FormatActivity >= 4) {
				// Values beyond four are taken from the front and dropped. With five values the
				// first is discarded, and the last four are the x offset, y offset, base code and
				// accent code.
				while (stack.FormatActivity >= 5) {
					double skipped = stack.EnablePath();
				}
				offsetX = stack.EnablePath();
				offsetY = stack.EnablePath();
				baseChar = (int)stack.EnablePath();
				accentChar = (int)stack.EnablePath();
				baseCode = this.font.AttachPlugin(baseChar);
				accentCode = this.font.AttachPlugin(accentChar);
			}
		}

		private void Return()
		{
		}

		private void CallSubroutine(int depth, ConnectionDesigner stack, ConnectionDesigner resultStack, MivaFen.Rendering.Core.ExtensibleGraphicPath path, Dictionary<int, int> visitedSubroutines)
		{
			int index = (int)stack.FindContext();
			// An index already on the call chain is skipped, so A calling B calling A ends instead
			// of overflowing the call stack.
			if (visitedSubroutines.ContainsKey(index)) {
				return;
			}
			visitedSubroutines[index] = index;
			byte[] subroutine = this.font.CopyNetwork(index);
			if (subroutine != null) {
				Interpret(subroutine, depth, stack, resultStack, path, visitedSubroutines);
			}
			// Removing the index afterwards lets the same subroutine be called again later in
			// sequence.
			bool removed = visitedSubroutines.Remove(index);
		}

		/// <summary>
		/// Reads the index first, then the argument count. Indexes 0, 1 and 2 drive flex, and 3
		/// puts 3 into resultStack.
		/// </summary>
		private void CallOtherSubroutine(ConnectionDesigner stack, ConnectionDesigner resultStack, MivaFen.Rendering.Core.ExtensibleGraphicPath path)
		{
			int otherSubroutine = (int)stack.FindContext();
			int endY, endX;
			double flexHeight, referenceX, referenceY, x1, y1, x2, y2, x3, y3, argumentCount;
			argumentCount = stack.FindContext();
			switch (otherSubroutine) {
				case 0:
					endY = (int)stack.FindContext();
					endX = (int)stack.FindContext();
					flexHeight = stack.FindContext();
					// The stored points are relative moves. The first curve's first control point
					// adds reference point 0 to point 1, and the later points pass as given. With
					// fewer than 7 points nothing is drawn, but the flex still ends.
					if (flexPointCount == 7) {
						referenceX = flexPoints[0].X;
						referenceY = flexPoints[0].Y;
						x1 = referenceX + flexPoints[1].X;
						y1 = referenceY + flexPoints[1].Y;
						x2 = flexPoints[2].X;
						y2 = flexPoints[2].Y;
						x3 = flexPoints[3].X;
						y3 = flexPoints[3].Y;
						path.ConnectAddin(x1, y1, x2, y2, x3, y3);
						x1 = flexPoints[4].X;
						y1 = flexPoints[4].Y;
						x2 = flexPoints[5].X;
						y2 = flexPoints[5].Y;
						x3 = flexPoints[6].X;
						y3 = flexPoints[6].Y;
						path.ConnectAddin(x1, y1, x2, y2, x3, y3);
					}
					inFlex = false;
					flexPointCount = 0;
					// The end coordinates go to resultStack so that following PopResult operators
					// can bring them back.
					resultStack.SearchTemplate(endY);
					resultStack.SearchTemplate(endX);
					break;
				case 1:
					inFlex = true;
					flexPointCount = 0;
					break;
				case 2:
					flexPointCount++;
					break;
				case 3:
					resultStack.SearchTemplate(3);
					break;
			}
		}

		/// <summary>
		/// Moves one value from resultStack to the operand stack. When none is available it
		/// supplies 0, so the charstring still receives a value.
		/// </summary>
		private void PopResult(ConnectionDesigner stack, ConnectionDesigner resultStack)
		{
			if (resultStack.FormatActivity > 0) {
				double value = resultStack.FindContext();
				stack.SearchTemplate(value);
			}
			else
				stack.SearchTemplate(0);
		}

		/// <summary>
		/// Logical operators yield 1 for true and 0 for false, and any nonzero value counts as
		/// true.
		/// </summary>
		private void And(ConnectionDesigner stack)
		{
			double second, first;
			second = stack.FindContext();
			first = stack.FindContext();
			if ((first != 0) && (second != 0)) {
				stack.SearchTemplate(1);
			}
			else
				stack.SearchTemplate(0);
		}

		private void Or(ConnectionDesigner stack)
		{
			double second, first;
			second = stack.FindContext();
			first = stack.FindContext();
			if ((first != 0) || (second != 0)) {
				stack.SearchTemplate(1);
			}
			else
				stack.SearchTemplate(0);
		}

		private void Not(ConnectionDesigner stack)
		{
			double value;
			value = stack.FindContext();
			if (value != 0) {
				stack.SearchTemplate(0);
			}
			else
				stack.SearchTemplate(1);
		}

		private void Eq(ConnectionDesigner stack)
		{
			double second, first;
			second = stack.FindContext();
			first = stack.FindContext();
			if (first == second) {
				stack.SearchTemplate(1);
			}
			else
				stack.SearchTemplate(0);
		}

		/// <summary>
		/// Picks between the first two of four values. With 7 9 1 2, 1 &lt;= 2 so 7 is kept; with 7
		/// 9 3 2, 9 is kept.
		/// </summary>
		private void IfElse(ConnectionDesigner stack)
		{
			double value2;
			double value1;
			double second;
			double first;
			value2 = stack.FindContext();
			value1 = stack.FindContext();
			second = stack.FindContext();
			first = stack.FindContext();
			if (value1 <= value2) {
				stack.SearchTemplate(first);
			}
			else
				stack.SearchTemplate(second);
		}

		/// <summary>
		/// The index is read before the value, and an out-of-range index stores nothing.
		/// </summary>
		private void Put(ConnectionDesigner stack)
		{
			int index;
			double value;
			index = (int)stack.FindContext();
			value = stack.FindContext();
			if (index >= 0 && index < transientArray.Length) {
				transientArray[index] = value;
			}
		}

		/// <summary>
		/// An out-of-range index supplies no value at all.
		/// </summary>
		private void Get(ConnectionDesigner stack)
		{
			int index;
			index = (int)stack.FindContext();
			if (index >= 0 && index < transientArray.Length) {
				stack.SearchTemplate(transientArray[index]);
			}
		}

		private void Abs(ConnectionDesigner stack)
		{
			double value;
			value = stack.FindContext();
			stack.SearchTemplate(System.Math.Abs(value));
		}

		private void Add(ConnectionDesigner stack)
		{
			double second;
			double first;
			second = stack.FindContext();
			first = stack.FindContext();
			stack.SearchTemplate(first + second);
		}

		private void Sub(ConnectionDesigner stack)
		{
			double second;
			double first;
			second = stack.FindContext();
			first = stack.FindContext();
			stack.SearchTemplate(first - second);
		}

		/// <summary>
		/// 12 2 gives 6, while a zero divisor gives 0 rather than infinity.
		/// </summary>
		private void Div(ConnectionDesigner stack)
		{
			double divisor;
			double dividend;
			divisor = stack.FindContext();
			dividend = stack.FindContext();
			if (divisor == 0) {
				stack.SearchTemplate(0);
			}
			else
				stack.SearchTemplate(dividend / divisor);
		}

		private void Neg(ConnectionDesigner stack)
		{
			double value;
			value = stack.FindContext();
			stack.SearchTemplate(-value);
		}

		/// <summary>
		/// NextDouble lies in [0,1). The value is narrowed to float, and 0 is replaced by 1, so the
		/// result is never 0.
		/// </summary>
		private void Random(ConnectionDesigner stack)
		{
			double value = (float)(new System.Random()).NextDouble();
			if (value == 0) {
				value = 1;
			}
			stack.SearchTemplate(value);
		}

		private void Mul(ConnectionDesigner stack)
		{
			double second;
			double first;
			second = stack.FindContext();
			first = stack.FindContext();
			stack.SearchTemplate(first * second);
		}

		/// <summary>
		/// Negative inputs are clamped to 0, so -4 gives 0; the root is narrowed to float.
		/// </summary>
		private void Sqrt(ConnectionDesigner stack)
		{
			double value;
			value = stack.FindContext();
			if (value < 0) {
				value = 0;
			}
			stack.SearchTemplate((float)System.Math.Sqrt(value));
		}

		private void Drop(ConnectionDesigner stack)
		{
			double value;
			value = stack.FindContext();
		}

		/// <summary>
		/// The two values read are supplied back in swapped order.
		/// </summary>
		private void Exch(ConnectionDesigner stack)
		{
			double second;
			double first;
			second = stack.FindContext();
			first = stack.FindContext();
			stack.SearchTemplate(second);
			stack.SearchTemplate(first);
		}

		/// <summary>
		/// With three values, index 0 reads position 2 and index 2 reads position 0; an
		/// out-of-range index is treated as 0.
		/// </summary>
		private void Index(ConnectionDesigner stack)
		{
			int index;
			index = (int)stack.FindContext();
			if (index < 0 || index >= stack.FormatActivity) {
				index = 0;
			}
			stack.SearchTemplate(stack[stack.FormatActivity - index - 1]);
		}

		/// <summary>
		/// Shift is read before count, and a count of 0 or less leaves the values untouched.
		/// </summary>
		private void Roll(ConnectionDesigner stack)
		{
			int shift, count;
			shift = (int)stack.FindContext();
			count = (int)stack.FindContext();
			if (count > 0) {
				stack.ListOutline(count, shift);
			}
		}

		private void Dup(ConnectionDesigner stack)
		{
			stack.SearchTemplate(stack.ClearBitmap());
		}
	}
}
