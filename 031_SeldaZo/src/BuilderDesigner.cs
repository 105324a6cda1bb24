/*
 * Turns a glyph's charstring bytes into outline calls on an ExtensibleGraphicPath. LoadView
 * fetches the bytes for a code below 256 from the SolutionDesigner and resets the per-glyph state:
 * the active subroutine set, the seac depth and the flex fields. It then runs ExecuteCharString,
 * scales the path by 1/ClearImage and stores the result in a GlyphDefinition. ExecuteCharString
 * decodes operand bytes onto an ActivityDesigner stack and sends operator bytes to handlers, which
 * read that stack, draw on the path and mostly clear the stack afterwards. CallSubr and Seac
 * re-enter ExecuteCharString with the same stack and path, and flex points are gathered by moveto
 * calls made between CallOtherSubr 1 and CallOtherSubr 0.
 */
using System;
using System.Collections.Generic;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace SeldaZo
{
	/// <summary>
	/// Defines character code to character glyph descriptor statement interpretator.
	/// Character code to character glyph descriptor statement determines the shape of a glyph.
	/// </summary>
	internal class BuilderDesigner
	{
		/// <summary>
		/// Subroutine indices now running; CallSubr skips an index already present, so a subroutine
		/// reached again from inside itself stops instead of recursing without end. Key and value
		/// are the same index.
		/// </summary>
		private Dictionary<int, int> _activeSubrs;

		/// <summary>
		/// Nesting count of Seac calls for the current glyph; Seac returns without drawing once it
		/// reaches 8.
		/// </summary>
		private int _seacDepth;

		private byte[] _buffer;

		/// <summary>
		/// Source of the glyph charstrings, the subroutines and the ClearImage divisor that
		/// LoadView scales by.
		/// </summary>
		private SolutionDesigner _font;

		/// <summary>
		/// Storage written by Put and read by Get; indices outside 0 to 63 are ignored. LoadView
		/// does not reset it, so values survive from one glyph to the next.
		/// </summary>
		private double[] _transientArray;

		/// <summary>
		/// Set by CallOtherSubr 1 and cleared by CallOtherSubr 0; while it is set, the moveto
		/// handlers store their offsets in _flexPoints instead of moving the path.
		/// </summary>
		private bool _inFlex;

		/// <summary>
		/// Slot 0 holds the reference offset, and slots 1 to 6 supply the control and end points of
		/// the two curves built by CallOtherSubr 0.
		/// </summary>
		private MivaFen.Graphics.PdfPoint[] _flexPoints;

		/// <summary>
		/// Slot the next flex moveto writes to. CallOtherSubr 2 advances it, and the flex curves
		/// are drawn only if it equals 7 when CallOtherSubr 0 runs, meaning seven movetos each
		/// followed by a 2.
		/// </summary>
		private int _flexIndex;

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="font">Subroutines pool.</param>
		internal BuilderDesigner(SolutionDesigner font)
		{
			_font = font;
			_buffer = new byte[32];
			_transientArray = new double[64];
			// Seven slots, matching the bound of 7 checked by the moveto handlers and by
			// CallOtherSubr.
			_flexPoints = new Graphics.PdfPoint[7];

			_activeSubrs = new Dictionary<int, int>();
		}

		/// <summary>
		/// Loads the glyphs.
		/// </summary>
		internal GlyphDefinition LoadView(int code, ExtensibleGraphicPath path)
		{
			GlyphDefinition glyph = new GlyphDefinition();
			// Codes of 256 and above give an empty GlyphDefinition and leave the path untouched; a
			// null charstring below does the same.
			if (code >= 256)
			{
				return glyph;
			}

			byte[] charString = _font.PrintGroup(code);


			if (charString != null)
			{
				// Reset per glyph so that an open flex sequence, a seac depth or an active
				// subroutine left by the previous glyph cannot carry over.
				_activeSubrs.Clear();
				_seacDepth = 0;
				_inFlex = false;
				_flexIndex = 0;

				// Runs before any drawing call on the path for this glyph.
				path.UnregisterProcess();

				// Operand stack, and the separate stack that CallOtherSubr fills and PopOtherSubr
				// drains; every nested subroutine and seac run for this glyph shares both.
				ActivityDesigner stack = new ActivityDesigner();
				ActivityDesigner otherSubrResults = new ActivityDesigner();

				ExecuteCharString(charString, 0, stack, otherSubrResults, path, _activeSubrs);

				// Charstring units are divided by ClearImage on both axes; for example, with
				// ClearImage 1000 an x of 500 becomes 0.5.
				Graphics.PdfMatrix matrix = new Graphics.PdfMatrix(1d / _font.ClearImage, 0, 0, 1d / _font.ClearImage, 0, 0);
				path.LoadView(matrix);

				glyph.RebuildConfig.Add(path.DisconnectProcess());
			}

			return glyph;
		}

		/// <summary>
		/// Walks the bytes once from left to right. Bytes 32 to 255 are operands pushed onto stack,
		/// and lower bytes are operators. level is only handed on to CallSubr. A multi-byte operand
		/// cut off by the end of the bytes clears the stack; in the 247 to 254 forms it also ends
		/// this run at once.
		/// </summary>
		private void ExecuteCharString(byte[] charString, int level, ActivityDesigner stack, ActivityDesigner otherSubrResults, ExtensibleGraphicPath path, Dictionary<int, int> activeSubrs)
		{
			bool isFirst = true;
			int value = 0;
			double number = 0;

			for (int i = 0; i < charString.Length; i++)
			{
				value = charString[i];

				// Single-byte operand, value minus 139: 32 gives -107, 139 gives 0 and 246 gives
				// 107.
				if (value >= 32 && value <= 246)
				{
					number = value - 139;
					stack.OrderAssistant(number);
				}
				else if (value >= 247 && value <= 250)
				{
					// Two-byte positive form (v-247)*256 + next + 108: bytes 247,0 give 108 and
					// 250,255 give 3*256+255+108 = 1131.
					if (i + 1 < charString.Length)
					{
						int next = charString[i + 1];
						number = (value - 247) * 256 + next + 108;
						stack.OrderAssistant(number);
						i++;
					}
					else
					{
						stack.FormatResource();
						return;
					}
				}
				else if (value >= 251 && value <= 254)
				{
					// Mirror of the positive form: bytes 251,0 give -108 and 254,255 give -1131.
					if (i + 1 < charString.Length)
					{
						int next = charString[i + 1];
						number = -(value - 251) * 256 - next - 108;
						stack.OrderAssistant(number);
						i++;
					}
					else
					{
						stack.FormatResource();
						return;
					}
				}
				else
				{
					switch (value)
					{
						// These operator bytes are skipped; they neither read nor clear the stack,
						// so their operands stay for the next operator.
						case 2:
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
							{
								break;
							}
						// Big-endian 32-bit integer in the next four bytes; bytes 0,0,1,0 give
						// 256. Because the shift is done in int, a first byte of 128 or more
						// yields a negative value.
						case 255:
							{
								if (i + 4 < charString.Length)
								{
									number = (charString[i + 1] << 24) + (charString[i + 2] << 16) + (charString[i + 3] << 8) + charString[i + 4];
								}
								else
								{
									stack.FormatResource();
									break;
								}

								stack.OrderAssistant(number);
								i += 4;
								break;
							}
						// Big-endian 16-bit value cast to short, so bytes 255,255 give -1 and 1,0
						// give 256.
						case 28:
							{
								if (i + 2 < charString.Length)
								{
									number = (short)((charString[i + 1] << 8) + charString[i + 2]);
									stack.OrderAssistant(number);
									i += 2;
								}
								else
								{
									stack.FormatResource();
								}

								break;
							}

						case 1:
							HStem(stack);
							break;
						case 3:
							VStem(stack);
							break;
						case 4:
							VMoveTo(stack, path, ref isFirst);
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
							// The subroutine index is popped inside CallSubr.
							CallSubr(level, stack, otherSubrResults, path, activeSubrs);
							break;
						case 11:
							Return();
							break;
						// Escape byte: the next byte selects a second operator set. An unlisted
						// second byte changes nothing on the stack, but the pair is consumed
						// either way.
						case 12:
							if (i + 1 < charString.Length)
							{
								switch (charString[i + 1])
								{
									case 1:
										VStem3(stack);
										break;
									case 2:
										HStem3(stack);
										break;
									case 6:
										Seac(stack, otherSubrResults, path, activeSubrs);
										break;
									case 7:
										Sbw(stack, path);
										break;
									case 12:
										Div(stack);
										break;
									case 16:
										CallOtherSubr(stack, otherSubrResults, path);
										break;
									case 17:
										PopOtherSubr(stack, otherSubrResults);
										break;
									case 33:
										SetCurrentPoint(stack, path);
										break;
								}

								i++;
							}
							else
							{
								stack.FormatResource();
							}

							break;

						case 13:
							Hsbw(stack, path);
							break;
						case 14:
							EndChar(stack, path);
							break;
						// Byte 18 goes to the same handler as byte 1.
						case 18:
							HStem(stack);
							break;
						case 21:
							RMoveTo(stack, path, ref isFirst);
							break;
						case 22:
							HMoveTo(stack, path, ref isFirst);
							break;
						case 30:
							VHCurveTo(stack, path);
							break;
						case 31:
							HVCurveTo(stack, path);
							break;
						default:
							break;
					}
				}
			}
		}

		/// <summary>
		/// The stem values are popped and the stack is cleared; no stem position reaches the path,
		/// so hints do not change the outline.
		/// </summary>
		private void HStem(ActivityDesigner stack)
		{
			double dy = stack.AllocateContext();
			double y = stack.AllocateContext();
			stack.FormatResource();
		}

		/// <summary>
		/// Takes six values and clears the stack without drawing.
		/// </summary>
		private void HStem3(ActivityDesigner stack)
		{
			double dy3 = stack.AllocateContext();
			double y3 = stack.AllocateContext();
			double dy2 = stack.AllocateContext();
			double y2 = stack.AllocateContext();
			double dy1 = stack.AllocateContext();
			double y1 = stack.AllocateContext();
			stack.FormatResource();
		}

		private void VStem(ActivityDesigner stack)
		{
			double dx = stack.AllocateContext();
			double x = stack.AllocateContext();
			stack.FormatResource();
		}

		private void VStem3(ActivityDesigner stack)
		{
			double dx3 = stack.AllocateContext();
			double x3 = stack.AllocateContext();
			stack.AllocateContext();
			stack.AllocateContext();
			double dx1 = stack.AllocateContext();
			double x1 = stack.AllocateContext();
			stack.FormatResource();
		}

		/// <summary>
		/// Any operands left over are taken by VStem, which clears the stack. The result is one
		/// mask byte per 8 stems, rounded up: 9 stems give 2 bytes and 0 stems give 0.
		/// </summary>
		private int HintMask(ActivityDesigner stack, ref int stemCount, ref bool isFirst)
		{
			int maskBytes = 0;

			if (stack.DeleteConnection > 0)
			{
				VStem(stack);
			}

			if (stemCount > 0)
			{
				maskBytes = ((stemCount - 1) / 8) + 1;
			}

			stack.FormatResource();
			return maskBytes;
		}

		/// <summary>
		/// Same count as HintMask: 16 stems give 2 bytes and 17 give 3.
		/// </summary>
		private int CntrMask(ActivityDesigner stack, ref int stemCount, ref bool isFirst)
		{
			int maskBytes = 0;

			if (stack.DeleteConnection > 0)
			{
				VStem(stack);
			}

			if (stemCount > 0)
			{
				maskBytes = ((stemCount - 1) / 8) + 1;
			}

			stack.FormatResource();
			return maskBytes;
		}

		/// <summary>
		/// Consumes y and x and clears the stack; the path is not moved.
		/// </summary>
		private void SetCurrentPoint(ActivityDesigner stack, ExtensibleGraphicPath path)
		{
			double y = stack.AllocateContext();
			double x = stack.AllocateContext();
			stack.FormatResource();
		}

		/// <summary>
		/// Of the two operands, only sbx reaches the path, passed to PublishFunction with a y of 0;
		/// wx is discarded.
		/// </summary>
		private void Hsbw(ActivityDesigner stack, ExtensibleGraphicPath path)
		{
			double wx = stack.AllocateContext();
			double sbx = stack.AllocateContext();
			path.PublishFunction(sbx, 0);
			stack.FormatResource();
		}

		/// <summary>
		/// Four operands: the two read first are dropped, and the next two are passed as x and y to
		/// PublishFunction.
		/// </summary>
		private void Sbw(ActivityDesigner stack, ExtensibleGraphicPath path)
		{
			stack.AllocateContext();
			stack.AllocateContext();
			double sby = stack.AllocateContext();
			double sbx = stack.AllocateContext();
			path.PublishFunction(sbx, sby);
			stack.FormatResource();
		}

		/// <summary>
		/// Inside flex, while _flexIndex is 0 to 6, the offset is stored in that slot instead of
		/// moving the path. Outside flex, or once the index leaves that range, DetachDomain moves
		/// by dx, dy. isFirst is not read.
		/// </summary>
		private void RMoveTo(ActivityDesigner stack, ExtensibleGraphicPath path, ref bool isFirst)
		{
			double dy = stack.AllocateContext();
			double dx = stack.AllocateContext();
			if (_inFlex == true)
			{
				if (_flexIndex >= 0 && _flexIndex < 7)
				{
					_flexPoints[_flexIndex] = new Graphics.PdfPoint();
					_flexPoints[_flexIndex].X = dx;
					_flexPoints[_flexIndex].Y = dy;
				}
				else
				{
					path.DetachDomain(dx, dy);
				}
			}
			else
			{
				path.DetachDomain(dx, dy);
			}
			stack.FormatResource();
		}

		/// <summary>
		/// Horizontal-only form of RMoveTo: the stored or applied y offset is 0.
		/// </summary>
		private void HMoveTo(ActivityDesigner stack, ExtensibleGraphicPath path, ref bool isFirst)
		{
			double dx = stack.AllocateContext();
			if (_inFlex == true && _flexIndex >= 0)
			{
				if (_flexIndex < 7)
				{
					_flexPoints[_flexIndex] = new Graphics.PdfPoint();
					_flexPoints[_flexIndex].X = (float)dx;
					_flexPoints[_flexIndex].Y = 0;
				}
				else
				{
					path.DetachDomain(dx, 0);
				}
			}
			else
			{
				path.DetachDomain(dx, 0);
			}
			stack.FormatResource();
		}

		/// <summary>
		/// Vertical-only form of RMoveTo: the stored or applied x offset is 0.
		/// </summary>
		private void VMoveTo(ActivityDesigner stack, ExtensibleGraphicPath path, ref bool isFirst)
		{
			double dy = stack.AllocateContext();
			if (_inFlex == true)
			{
				if (_flexIndex >= 0 && _flexIndex < 7)
				{
					_flexPoints[_flexIndex] = new Graphics.PdfPoint();
					_flexPoints[_flexIndex].X = 0;
					_flexPoints[_flexIndex].Y = dy;
				}
				else
				{
					path.DetachDomain(0, dy);
				}
			}
			else
			{
				path.DetachDomain(0, dy);
			}
			stack.FormatResource();
		}

		/// <summary>
		/// Relative line through ConnectPartition, then the stack is cleared.
		/// </summary>
		private void RLineTo(ActivityDesigner stack, ExtensibleGraphicPath path)
		{
			double dy = stack.AllocateContext();
			double dx = stack.AllocateContext();
			path.ConnectPartition(dx, dy);
			stack.FormatResource();
		}

		private void HLineTo(ActivityDesigner stack, ExtensibleGraphicPath path)
		{
			double dx = stack.AllocateContext();
			path.ConnectPartition(dx, 0);
			stack.FormatResource();
		}

		private void VLineTo(ActivityDesigner stack, ExtensibleGraphicPath path)
		{
			double dy = stack.AllocateContext();
			path.ConnectPartition(0, dy);
		}

		/// <summary>
		/// Six operands are popped from dy3 back to dx1 and passed to FreeBitmap as one relative
		/// curve in first-to-last order.
		/// </summary>
		private void RRCurveTo(ActivityDesigner stack, ExtensibleGraphicPath path)
		{
			double dy3 = stack.AllocateContext();
			double dx3 = stack.AllocateContext();
			double dy2 = stack.AllocateContext();
			double dx2 = stack.AllocateContext();
			double dy1 = stack.AllocateContext();
			double dx1 = stack.AllocateContext();
			path.FreeBitmap(dx1, dy1, dx2, dy2, dx3, dy3);
			stack.FormatResource();
		}

		/// <summary>
		/// Operands are taken with LoadView in the order dx1, dy1 and so on. While 8 or more
		/// remain, six of them form a curve, and the last two form a line. With 14 operands the
		/// loop runs at 14 and at 8, giving two curves and then the line.
		/// </summary>
		private void RCurveLine(ActivityDesigner stack, ExtensibleGraphicPath path)
		{
			while (stack.DeleteConnection >= 8)
			{
				double dx1 = stack.LoadView();
				double dy1 = stack.LoadView();
				double dx2 = stack.LoadView();
				double dy2 = stack.LoadView();
				double dx3 = stack.LoadView();
				double dy3 = stack.LoadView();
				path.FreeBitmap(dx1, dy1, dx2, dy2, dx3, dy3);
			}

			double dx = stack.LoadView();
			double dy = stack.LoadView();
			path.ConnectPartition(dx, dy);
			stack.FormatResource();
		}

		/// <summary>
		/// While 8 or more operands remain, pairs become lines, and the last six form the curve.
		/// With 10 operands, counts 10 and 8 each yield a line, leaving 6 for the curve.
		/// </summary>
		private void RLineCurve(ActivityDesigner stack, ExtensibleGraphicPath path)
		{
			while (stack.DeleteConnection >= 8)
			{
				double dx = stack.LoadView();
				double dy = stack.LoadView();
				path.ConnectPartition(dx, dy);
			}

			double dx1 = stack.LoadView();
			double dy1 = stack.LoadView();
			double dx2 = stack.LoadView();
			double dy2 = stack.LoadView();
			double dx3 = stack.LoadView();
			double dy3 = stack.LoadView();
			path.FreeBitmap(dx1, dy1, dx2, dy2, dx3, dy3);
			stack.FormatResource();
		}

		/// <summary>
		/// An odd count supplies a leading dx1 for the first curve only. Each group of four then
		/// draws a curve whose end has no x offset. With 9 operands this gives dx1 and two curves.
		/// </summary>
		private void VVCurveTo(ActivityDesigner stack, ExtensibleGraphicPath path)
		{
			double dx1 = 0;
			if (stack.DeleteConnection % 2 == 1)
			{
				dx1 = stack.LoadView();
			}
			while (stack.DeleteConnection >= 4)
			{
				double dya = stack.LoadView();
				double dxb = stack.LoadView();
				double dyb = stack.LoadView();
				double dyc = stack.LoadView();
				path.FreeBitmap(dx1, dya, dxb, dyb, 0, dyc);
				dx1 = 0;
			}
			stack.FormatResource();
		}

		/// <summary>
		/// Mirror of VVCurveTo: an odd count gives dy1 to the first curve, and each curve ends with
		/// no y offset. With 5 operands this is dy1 and one curve.
		/// </summary>
		private void HHCurveTo(ActivityDesigner stack, ExtensibleGraphicPath path)
		{
			double dy1 = 0;
			if (stack.DeleteConnection % 2 == 1)
			{
				dy1 = stack.LoadView();
			}
			while (stack.DeleteConnection >= 4)
			{
				double dxa = stack.LoadView();
				double dxb = stack.LoadView();
				double dyb = stack.LoadView();
				double dxc = stack.LoadView();
				path.FreeBitmap(dxa, dy1, dxb, dyb, dxc, 0);
				dy1 = 0;
			}
			stack.FormatResource();
		}

		/// <summary>
		/// Four operands give one curve whose first control offset has no x part and whose end has
		/// no y part.
		/// </summary>
		private void VHCurveTo(ActivityDesigner stack, ExtensibleGraphicPath path)
		{
			double dx3 = stack.AllocateContext();
			double dy2 = stack.AllocateContext();
			double dx2 = stack.AllocateContext();
			double dy1 = stack.AllocateContext();
			path.FreeBitmap(0, dy1, dx2, dy2, dx3, 0);
			stack.FormatResource();
		}

		/// <summary>
		/// Four operands give one curve whose first control offset has no y part and whose end has
		/// no x part.
		/// </summary>
		private void HVCurveTo(ActivityDesigner stack, ExtensibleGraphicPath path)
		{
			double dy3 = stack.AllocateContext();
			double dy2 = stack.AllocateContext();
			double dx2 = stack.AllocateContext();
			double dx1 = stack.AllocateContext();
			path.FreeBitmap(dx1, 0, dx2, dy2, 0, dy3);
			stack.FormatResource();
		}

		/// <summary>
		/// Twelve operands, read in order, draw two curves back to back.
		/// </summary>
		private void Flex(ActivityDesigner stack, ExtensibleGraphicPath path)
		{
			double dx1 = stack.LoadView();
			double dy1 = stack.LoadView();
			double dx2 = stack.LoadView();
			double dy2 = stack.LoadView();
			double dx3 = stack.LoadView();
			double dy3 = stack.LoadView();
			path.FreeBitmap(dx1, dy1, dx2, dy2, dx3, dy3);
			dx1 = stack.LoadView();
			dy1 = stack.LoadView();
			dx2 = stack.LoadView();
			dy2 = stack.LoadView();
			dx3 = stack.LoadView();
			dy3 = stack.LoadView();
			path.FreeBitmap(dx1, dy1, dx2, dy2, dx3, dy3);
			stack.FormatResource();
		}

		/// <summary>
		/// Seven operands: only dy2 moves in y, so the two curves together change y by exactly dy2.
		/// </summary>
		private void HFlex(ActivityDesigner stack, ExtensibleGraphicPath path)
		{
			double dx1 = stack.LoadView();
			double dx2 = stack.LoadView();
			double dy2 = stack.LoadView();
			double dx3 = stack.LoadView();
			double dx4 = stack.LoadView();
			double dx5 = stack.LoadView();
			double dx6 = stack.LoadView();
			path.FreeBitmap(dx1, 0, dx2, dy2, dx3, 0);
			path.FreeBitmap(dx4, 0, dx5, 0, dx6, 0);
			stack.FormatResource();
		}

		/// <summary>
		/// The last operand, d6, becomes the x offset if the summed x offsets of the first five
		/// points are larger in magnitude than the summed y offsets, and the y offset otherwise.
		/// Sums of 40 and -10 make it x; a tie makes it y.
		/// </summary>
		private void Flex1(ActivityDesigner stack, ExtensibleGraphicPath path)
		{

			double dx1 = stack.LoadView();
			double dy1 = stack.LoadView();
			double dx2 = stack.LoadView();
			double dy2 = stack.LoadView();
			double dx3 = stack.LoadView();
			double dy3 = stack.LoadView();
			double dx4 = stack.LoadView();
			double dy4 = stack.LoadView();
			double dx5 = stack.LoadView();
			double dy5 = stack.LoadView();
			double sumX = dx1 + dx2 + dx3 + dx4 + dx5;
			double sumY = dy1 + dy2 + dy3 + dy4 + dy5;
			double d6 = stack.LoadView();
			double dx6 = 0;
			double dy6 = 0;
			if (System.Math.Abs(sumX) > System.Math.Abs(sumY))
			{
				dx6 = d6;
			}
			else
			{
				dy6 = d6;
			}
			path.FreeBitmap(dx1, dy1, dx2, dy2, dx3, dy3);
			path.FreeBitmap(dx4, dy4, dx5, dy5, dx6, dy6);
			stack.FormatResource();
		}

		/// <summary>
		/// Nine operands: the first curve ends with no y offset, and the second starts and ends
		/// with none.
		/// </summary>
		private void HFlex1(ActivityDesigner stack, ExtensibleGraphicPath path)
		{

			double dx1 = stack.LoadView();
			double dy1 = stack.LoadView();
			double dx2 = stack.LoadView();
			double dy2 = stack.LoadView();
			double dx3 = stack.LoadView();
			double dx4 = stack.LoadView();
			double dx5 = stack.LoadView();
			double dy5 = stack.LoadView();
			double dx6 = stack.LoadView();
			path.FreeBitmap(dx1, dy1, dx2, dy2, dx3, 0);
			path.FreeBitmap(dx4, 0, dx5, dy5, dx6, 0);
			stack.FormatResource();
		}

		private void ClosePath(ActivityDesigner stack, ExtensibleGraphicPath path)
		{
			path.PrintResource();
		}

		/// <summary>
		/// Makes the same path call as ClosePath and leaves the stack as it is.
		/// </summary>
		private void EndChar(ActivityDesigner stack, ExtensibleGraphicPath path)
		{
			path.PrintResource();
		}

		/// <summary>
		/// Draws the base glyph, passes the accent offset to OpenStore, then draws the accent, all
		/// on the same path and stack. Once _seacDepth reaches 8 it returns before reading any
		/// arguments.
		/// </summary>
		private void Seac(ActivityDesigner stack, ActivityDesigner otherSubrResults, ExtensibleGraphicPath path, Dictionary<int, int> activeSubrs)
		{
			_seacDepth++;
			if (_seacDepth >= 8)
			{
				return;
			}

			byte[] accent, baseChar;
			double adx, ady;

			ReadSeacArguments(stack, out accent, out baseChar, out adx, out ady);

			if (accent != null && baseChar != null)
			{
				ExecuteCharString(baseChar, 0, stack, otherSubrResults, path, activeSubrs);
				path.OpenStore(adx, ady);
				ExecuteCharString(accent, 0, stack, otherSubrResults, path, activeSubrs);
			}

			_seacDepth--;
		}

		/// <summary>
		/// Needs at least four operands. Any extra ones are taken off with LoadView and discarded,
		/// then adx, ady, the base code and the accent code are read in that order. With fewer than
		/// four, both charstrings stay null and Seac draws nothing.
		/// </summary>
		private void ReadSeacArguments(ActivityDesigner stack, out byte[] accent, out byte[] baseChar, out double adx, out double ady)
		{
			int accentCode = 0;
			int baseCode = 0;

			adx = ady = 0;
			accent = baseChar = null;

			if (stack.DeleteConnection >= 4)
			{
				while (stack.DeleteConnection >= 5)
				{
					double skipped = stack.LoadView();
				}

				adx = stack.LoadView();
				ady = stack.LoadView();
				baseCode = (int)stack.LoadView();
				accentCode = (int)stack.LoadView();
				baseChar = _font.UncheckXmlFile(baseCode);
				accent = _font.UncheckXmlFile(accentCode);
			}
		}

		private void Return()
		{
		}

		/// <summary>
		/// The index is marked active only while its nested run lasts and removed afterwards. The
		/// same subroutine can therefore run again later, but not from inside itself. A null
		/// subroutine is skipped, and its index is still consumed.
		/// </summary>
		private void CallSubr(int level, ActivityDesigner stack, ActivityDesigner otherSubrResults, ExtensibleGraphicPath path, Dictionary<int, int> activeSubrs)
		{
			int subrIndex = (int)stack.AllocateContext();

			if (activeSubrs.ContainsKey(subrIndex))
			{
				return;
			}

			activeSubrs[subrIndex] = subrIndex;

			byte[] subr = _font.ClearGroup(subrIndex);

			if (subr != null)
			{
				ExecuteCharString(subr, level, stack, otherSubrResults, path, activeSubrs);
			}

			activeSubrs.Remove(subrIndex);
		}

		/// <summary>
		/// Pops the subroutine number, then an argument count that the cases below do not read.
		/// Number 0 ends flex, 1 starts it, 2 advances the slot and 3 pushes 3; any other number
		/// consumes just these two values.
		/// </summary>
		private void CallOtherSubr(ActivityDesigner stack, ActivityDesigner otherSubrResults, ExtensibleGraphicPath path)
		{
			int otherSubr = (int)stack.AllocateContext();

			double argCount = stack.AllocateContext();

			switch (otherSubr)
			{
				case 0:

					// Pops the end y, then the end x, then the flex height.
					int endY = (int)stack.AllocateContext();
					int endX = (int)stack.AllocateContext();
					double flexHeight = stack.AllocateContext();

					// Curves are drawn only if all seven slots were filled. Slot 0 is added to
					// slot 1 to form the first control offset: a reference of (10,0) and a slot 1
					// of (5,2) give (15,2).
					if (_flexIndex == 7)
					{
						double referenceX = _flexPoints[0].X;
						double referenceY = _flexPoints[0].Y;
						double dx1 = referenceX + _flexPoints[1].X;
						double dy1 = referenceY + _flexPoints[1].Y;
						double dx2 = _flexPoints[2].X;
						double dy2 = _flexPoints[2].Y;
						double dx3 = _flexPoints[3].X;
						double dy3 = _flexPoints[3].Y;
						path.FreeBitmap(dx1, dy1, dx2, dy2, dx3, dy3);
						dx1 = _flexPoints[4].X;
						dy1 = _flexPoints[4].Y;
						dx2 = _flexPoints[5].X;
						dy2 = _flexPoints[5].Y;
						dx3 = _flexPoints[6].X;
						dy3 = _flexPoints[6].Y;
						path.FreeBitmap(dx1, dy1, dx2, dy2, dx3, dy3);
					}

					_inFlex = false;
					_flexIndex = 0;
					// endY is pushed before endX onto otherSubrResults, for later PopOtherSubr
					// calls to move onto the main stack.
					otherSubrResults.OrderAssistant(endY);
					otherSubrResults.OrderAssistant(endX);

					break;
				case 1:

					_inFlex = true;
					_flexIndex = 0;

					break;
				case 2:

					_flexIndex = _flexIndex + 1;

					break;
				case 3:

					otherSubrResults.OrderAssistant(3);

					break;
			}
		}

		/// <summary>
		/// Moves one value from otherSubrResults to the main stack, or pushes 0 when it is empty,
		/// so each call always adds exactly one value.
		/// </summary>
		private void PopOtherSubr(ActivityDesigner stack, ActivityDesigner otherSubrResults)
		{
			if (otherSubrResults.DeleteConnection > 0)
			{
				double result = otherSubrResults.AllocateContext();
				stack.OrderAssistant(result);
			}
			else
			{
				stack.OrderAssistant(0);
			}
		}

		/// <summary>
		/// Pushes 1 only if both popped values are nonzero, and 0 otherwise.
		/// </summary>
		private void And(ActivityDesigner stack)
		{
			double first = stack.AllocateContext();
			double second = stack.AllocateContext();

			if (first == 0 || second == 0)
			{
				stack.OrderAssistant(0);
			}
			else
			{
				stack.OrderAssistant(1);
			}
		}

		/// <summary>
		/// Pushes 0 only if both popped values are zero.
		/// </summary>
		private void Or(ActivityDesigner stack)
		{
			double first = stack.AllocateContext();
			double second = stack.AllocateContext();

			if (first == 0 && second == 0)
			{
				stack.OrderAssistant(0);
			}
			else
			{
				stack.OrderAssistant(1);
			}
		}

		private void Not(ActivityDesigner stack)
		{
			double value = stack.AllocateContext();

			if (value != 0)
			{
				stack.OrderAssistant(0);
			}
			else
			{
				stack.OrderAssistant(1);
			}
		}

		private void Eq(ActivityDesigner stack)
		{
			double first = stack.AllocateContext();
			double second = stack.AllocateContext();

			if (second == first)
			{
				stack.OrderAssistant(1);
			}
			else
			{
				stack.OrderAssistant(0);
			}
		}

		/// <summary>
		/// Pops four values and pushes s1 if v1 &lt;= v2, otherwise s2. With s1 5, s2 9, v1 2 and
		/// v2 3, it leaves 5.
		/// </summary>
		private void IfElse(ActivityDesigner stack)
		{
			double v2 = stack.AllocateContext();
			double v1 = stack.AllocateContext();
			double s2 = stack.AllocateContext();
			double s1 = stack.AllocateContext();

			if (v1 <= v2)
			{
				stack.OrderAssistant(s1);
			}
			else
			{
				stack.OrderAssistant(s2);
			}
		}

		/// <summary>
		/// The index is popped before the value; an index outside the array drops the value.
		/// </summary>
		private void Put(ActivityDesigner stack)
		{
			int index = (int)stack.AllocateContext();
			double value = stack.AllocateContext();

			if (index >= 0 && index < _transientArray.Length)
			{
				_transientArray[index] = value;
			}
		}

		/// <summary>
		/// An index out of range pushes nothing, so the stack ends one value shorter.
		/// </summary>
		private void Get(ActivityDesigner stack)
		{
			int index = (int)stack.AllocateContext();

			if (index >= 0 && index < _transientArray.Length)
			{
				stack.OrderAssistant(_transientArray[index]);
			}
		}

		private void Abs(ActivityDesigner stack)
		{
			double value = stack.AllocateContext();
			stack.OrderAssistant(System.Math.Abs(value));
		}

		private void Add(ActivityDesigner stack)
		{
			double first = stack.AllocateContext();
			double second = stack.AllocateContext();
			stack.OrderAssistant(second + first);
		}

		/// <summary>
		/// Subtracts the value popped first from the value popped second.
		/// </summary>
		private void Sub(ActivityDesigner stack)
		{
			double first = stack.AllocateContext();
			double second = stack.AllocateContext();
			stack.OrderAssistant(second - first);
		}

		/// <summary>
		/// A zero divisor pushes 0 rather than an infinity.
		/// </summary>
		private void Div(ActivityDesigner stack)
		{
			double divisor = stack.AllocateContext();
			double dividend = stack.AllocateContext();

			if (divisor == 0)
			{
				stack.OrderAssistant(0);
			}
			else
			{
				stack.OrderAssistant(dividend / divisor);
			}
		}

		private void Neg(ActivityDesigner stack)
		{
			double value = stack.AllocateContext();
			stack.OrderAssistant(-value);
		}

		/// <summary>
		/// NextDouble is below 1, but the float narrowing can round up to 1, and a 0 is replaced by
		/// 1, so the result lies in (0, 1].
		/// </summary>
		private void RandomNumber(ActivityDesigner stack)
		{
			double value = (float)new Random().NextDouble();
			if (value == 0)
			{
				value = 1;
			}

			stack.OrderAssistant(value);
		}

		private void Mul(ActivityDesigner stack)
		{
			double first = stack.AllocateContext();
			double second = stack.AllocateContext();
			stack.OrderAssistant(second * first);
		}

		/// <summary>
		/// Negative inputs are treated as 0, so the result is never NaN.
		/// </summary>
		private void Sqrt(ActivityDesigner stack)
		{
			double value = stack.AllocateContext();

			if (value < 0)
			{
				value = 0;
			}

			stack.OrderAssistant((float)System.Math.Sqrt(value));
		}

		private void Drop(ActivityDesigner stack)
		{
			double value = stack.AllocateContext();
		}

		/// <summary>
		/// Pushing first back before second swaps the order of the two values.
		/// </summary>
		private void Exch(ActivityDesigner stack)
		{
			double first = stack.AllocateContext();
			double second = stack.AllocateContext();
			stack.OrderAssistant(first);
			stack.OrderAssistant(second);
		}

		/// <summary>
		/// An index that is negative, or not less than the count left after the pop, falls back to
		/// 0. The value read is stack[count - index - 1], so index 0 reads the last position and
		/// index 1 the one before it.
		/// </summary>
		private void Index(ActivityDesigner stack)
		{
			int index = (int)stack.AllocateContext();

			if (index < 0 || index >= stack.DeleteConnection)
			{
				index = 0;
			}

			stack.OrderAssistant(stack[stack.DeleteConnection - index - 1]);
		}

		/// <summary>
		/// Pops the shift, then the count; a count of 0 or less leaves the stack unchanged.
		/// </summary>
		private void Roll(ActivityDesigner stack)
		{
			int shift = (int)stack.AllocateContext();
			int count = (int)stack.AllocateContext();

			if (count > 0)
			{
				stack.ChangeActivity(count, shift);
			}
		}

		private void Dup(ActivityDesigner stack)
		{
			stack.OrderAssistant(stack.PrintResource());
		}
	}
}
