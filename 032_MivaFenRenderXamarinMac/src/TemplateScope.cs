/*
 * Turns a glyph's charstring bytes, fetched from the CommandService, into outlines on an
 * ExtensibleGraphicPath, and wraps the scaled result in a GlyphDefinition. NavigateGroup resets
 * the per-glyph state, creates an argument stream and a command stream, and passes them to
 * ExecuteCharString. ExecuteCharString decodes number bytes into the argument stream and sends
 * operator bytes to helpers, which read their operands back and draw on the path. Subroutine calls
 * and accent composition re-enter ExecuteCharString with the same streams and path, so operands
 * left by one program stay visible to the next. Flex state lives in fields: between the start and
 * end other-subroutine calls, moves are captured into _flexPoints and then emitted as two curves.
 */
using System;
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.Mac
{
	/// <summary>
	/// Fields hold interpreter state that NavigateGroup resets at the start of each glyph, so calls
	/// on one instance must not overlap.
	/// </summary>
	internal class TemplateScope
	{
		/// <summary>
		/// Subroutine indices being executed right now. CallSubroutine adds an index before running
		/// it, removes it afterwards, and skips any call to an index already present.
		/// </summary>
		private Dictionary<int, int> _activeSubroutines;
		/// <summary>
		/// Nesting count for Seac, reset for each glyph; Seac stops running components once the
		/// count reaches 8.
		/// </summary>
		private int _seacDepth = 0;
		private byte[] _maskBuffer;
		private CommandService _font;
		/// <summary>
		/// Sixty-four slots written by Put and read by Get. NavigateGroup does not clear them, so
		/// values stored while decoding one glyph remain for the next glyph on this instance.
		/// </summary>
		private double[] _transientArray;

		/// <summary>
		/// Set by other-subroutine 1 and cleared by other-subroutine 0. While it is set, the move
		/// operators record points instead of moving the path.
		/// </summary>
		private bool _inFlex;
		/// <summary>
		/// Seven relative points collected during flex; the end call turns them into two curves
		/// only when all seven slots were filled.
		/// </summary>
		private MivaFen.Graphics.PdfPoint[] _flexPoints;
		/// <summary>
		/// Slot for the next captured move, advanced by other-subroutine 2. Moves that arrive once
		/// it reaches 7 go to the path instead of the array.
		/// </summary>
		private int _flexPointIndex = 0;

		/// <summary>
		/// The fixed buffer sizes set the bounds used elsewhere: 64 for Put and Get indices, 7 for
		/// flex captures.
		/// </summary>
		internal TemplateScope(CommandService font)
		{
			_font = font;
			_maskBuffer = new byte[32];
			_transientArray = new double[64];
			_flexPoints = new MivaFen.Graphics.PdfPoint[7];
			_activeSubroutines = new Dictionary<int, int>();
		}

		/// <summary>
		/// Builds the outline for one character code. A key of 256 or more, or a key for which
		/// DisposeFile returns null, gives a GlyphDefinition with nothing added to ClearVector.
		/// Otherwise the outline is drawn in font units and then scaled by 1/AttachCondition on
		/// both axes; with AttachCondition 1000, a point at (500, 250) becomes (0.5, 0.25).
		/// </summary>
		internal MivaFen.Rendering.Core.Fonts.GlyphDefinition NavigateGroup(int key, MivaFen.Rendering.Core.ExtensibleGraphicPath path)
		{
			MivaFen.Rendering.Core.Fonts.GlyphDefinition glyph = new MivaFen.Rendering.Core.Fonts.GlyphDefinition();

			if (key >= 256)
			{
				return glyph;
			}

			byte[] charStrings = _font.DisposeFile(key);

			if (charStrings != null)
			{
				// Clears what the previous glyph left behind, including a flex or seac that
				// stopped part-way, before the new program runs.
				_activeSubroutines.Clear();
				_seacDepth = 0;
				_inFlex = false;
				_flexPointIndex = 0;

				path.PrintXmlFile();

				// New streams for each glyph, so operands and command-stream values never carry
				// over between glyphs.
				StreamHelper argumentsStream = new StreamHelper();
				StreamHelper commandStream = new StreamHelper();

				ExecuteCharString(charStrings, 0, argumentsStream, commandStream, path, _activeSubroutines);

				// The scale is applied after the whole program, subroutines and accent components
				// included, has drawn, so every segment is scaled exactly once.
				MivaFen.Graphics.PdfMatrix matrix = new MivaFen.Graphics.PdfMatrix(1d / _font.AttachCondition, 0, 0, 1d / _font.AttachCondition, 0, 0);

				path.NavigateGroup(matrix);

				// This Add runs whenever bytes were found, so a program that draws nothing still
				// adds one entry.
				glyph.ClearVector.Add(path.SavePane());
			}

			return glyph;
		}

		/// <summary>
		/// Interprets one byte program from start to end. Byte 28 and bytes 32 through 255 encode
		/// numbers that go into argumentsStream; the other bytes are operators. Return and endchar
		/// do not stop the loop: a program ends only when its bytes run out, or when a two-byte
		/// number in the 247 to 254 range is cut off by the end of the array. nominalWidthX is only
		/// passed on to nested subroutine calls.
		/// </summary>
		private void ExecuteCharString(byte[] charStrings, int nominalWidthX, StreamHelper argumentsStream, StreamHelper commandStream, MivaFen.Rendering.Core.ExtensibleGraphicPath path, Dictionary<int, int> subrs)
		{
			bool first = true;
			int b0 = 0;
			double value = 0;

			for (int index = 0; index < charStrings.Length; index++)
			{
				b0 = charStrings[index];

				// One-byte integer in -107..107: 139 maps to 0, 32 to -107 and 246 to 107.
				if (b0 >= 32 && b0 <= 246)
				{
					value = b0 - 139;
					argumentsStream.OrderMenuItem(value);
				}
				else if (b0 >= 247 && b0 <= 250)
				{
					// Positive two-byte integer in 108..1131: 247 0 gives 108, and 250 255 gives
					// 3*256+255+108 = 1131.
					if ((index + 1) < charStrings.Length)
					{
						int b1 = charStrings[index + 1];
						value = (b0 - 247) * 256 + b1 + 108;
						argumentsStream.OrderMenuItem(value);

						index++;
					}
					else
					{
						// A cut-off number here stops the whole program, not just this operand.
						argumentsStream.FindPane();

						break;
					}
				}
				else if (b0 >= 251 && b0 <= 254)
				{
					if ((index + 1) < charStrings.Length)
					{
						int b1 = charStrings[index + 1];
						// Negative mirror of the range above: 251 0 gives -108, and 254 255 gives
						// -1131.
						value = -(b0 - 251) * 256 - b1 - 108;
						argumentsStream.OrderMenuItem(value);

						index++;
					}
					else
					{
						argumentsStream.FindPane();

						break;
					}
				}

				else if (b0 == 2 || b0 == 15 || b0 == 16 || b0 == 17
					|| b0 == 19 || b0 == 20
					|| b0 == 23 || b0 == 24 || b0 == 25 || b0 == 26 || b0 == 27
					|| b0 == 29)
				{
					// These operator bytes are consumed alone and do nothing, so any operand
					// values before them stay in argumentsStream for the next operator.
					continue;
				}
				else if (b0 == 255)
				{
					// Four-byte big-endian signed integer. The int shifts let a set top bit make
					// the value negative, so FF FF FF FF gives -1 and 00 00 01 00 gives 256.
					if ((index + 4) < charStrings.Length)
					{
						value = (charStrings[index + 1] << 24) + (charStrings[index + 2] << 16) + (charStrings[index + 3] << 8) + charStrings[index + 4];
					}
					else
					{
						// Unlike the two-byte cases, a cut-off value here does not stop the loop;
						// decoding resumes at the next byte and reads the leftover bytes as new
						// opcodes.
						argumentsStream.FindPane();

						continue;
					}

					argumentsStream.OrderMenuItem(value);

					index += 4;
				}
				else if (b0 == 28)
				{
					if ((index + 2) < charStrings.Length)
					{
						// Two-byte signed integer through the Int16 cast: 0x01 0x00 gives 256, and
						// 0xFF 0xFE gives -2.
						value = (Int16)((charStrings[index + 1] << 8) + charStrings[index + 2]);

						argumentsStream.OrderMenuItem(value);

						index += 2;
					}
					else
					{
						argumentsStream.FindPane();

						continue;
					}
				}
				else
				{
					switch (b0)
					{
						case 1: // hstem
							HorizontalStem(argumentsStream);
							break;
						case 3: // vstem
							VerticalStem(argumentsStream);
							break;
						case 4: // vmoveto
							VerticalMoveTo(argumentsStream, path, ref first);
							break;
						case 5: // rlineto
							RelativeLineTo(argumentsStream, path);
							break;
						case 6: // hlineto
							HorizontalLineTo(argumentsStream, path);
							break;
						case 7: // vlineto
							VerticalLineTo(argumentsStream, path);
							break;
						case 8: // rrcurveto
							RelativeCurveTo(argumentsStream, path);
							break;
						case 9: // closepath
							ClosePath(argumentsStream, path);
							break;
						case 10: // callsubr
							CallSubroutine(nominalWidthX, argumentsStream, commandStream, path, subrs);
							break;
						case 11: // return
							Return();
							break;
						// Escape: the next byte picks the operator and is always consumed, even
						// when it matches no case.
						case 12:
							if ((index + 1) < charStrings.Length)
							{
								int b1 = charStrings[index + 1];

								switch (b1)
								{
									case 1: // vstem3
										VerticalStem3(argumentsStream);
										break;
									case 2: // hstem3
										HorizontalStem3(argumentsStream);
										break;
									case 6: // seac
										Seac(argumentsStream, commandStream, path, subrs);
										break;
									case 7: // sbw
										SideBearingWidth(argumentsStream, path);
										break;
									case 12: // div
										Divide(argumentsStream);
										break;
									case 16: // callothersubr
										CallOtherSubroutine(argumentsStream, commandStream, path);
										break;
									case 17: // pop
										Pop(argumentsStream, commandStream);
										break;
									case 33: // setcurrentpoint
										SetCurrentPoint(argumentsStream, path);
										break;
								}

								index++;
							}
							else
							{
								// Escape as the final byte: FindPane is called, and the loop then
								// ends because no bytes remain.
								argumentsStream.FindPane();
							}

							break;
						case 13: // hsbw
							HorizontalSideBearingWidth(argumentsStream, path);
							break;
						case 14: // endchar
							EndChar(argumentsStream, path);
							break;
						case 18: // hstemhm
							HorizontalStem(argumentsStream);
							break;
						case 21: // rmoveto
							RelativeMoveTo(argumentsStream, path, ref first);
							break;
						case 22: // hmoveto
							HorizontalMoveTo(argumentsStream, path, ref first);
							break;
						case 30: // vhcurveto
							VerticalHorizontalCurveTo(argumentsStream, path);
							break;
						case 31: // hvcurveto
							HorizontalVerticalCurveTo(argumentsStream, path);
							break;
						// Only byte 0 reaches this branch, because every other byte below 32 is
						// handled above; it is ignored.
						default:
							break;
					}
				}
			}
		}

		#region Private

		/// <summary>
		/// Hints are not applied to the outline: the two stem operands are read and discarded.
		/// </summary>
		private void HorizontalStem(StreamHelper argumentsStream)
		{
			argumentsStream.CheckVector();
			_ = argumentsStream.CheckVector();
			argumentsStream.FindPane();
		}

		/// <summary>
		/// Same as HorizontalStem, but for the six operands of the three-stem form; nothing reaches
		/// the path.
		/// </summary>
		private void HorizontalStem3(StreamHelper argumentsStream)
		{
			_ = argumentsStream.CheckVector();
			_ = argumentsStream.CheckVector();
			_ = argumentsStream.CheckVector();
			_ = argumentsStream.CheckVector();
			_ = argumentsStream.CheckVector();
			argumentsStream.CheckVector();
			argumentsStream.FindPane();
		}

		private void VerticalStem(StreamHelper argumentsStream)
		{
			_ = argumentsStream.CheckVector();
			_ = argumentsStream.CheckVector();
			argumentsStream.FindPane();
		}

		private void VerticalStem3(StreamHelper argumentsStream)
		{
			_ = argumentsStream.CheckVector();
			_ = argumentsStream.CheckVector();
			_ = argumentsStream.CheckVector();
			argumentsStream.CheckVector();
			argumentsStream.CheckVector();
			argumentsStream.CheckVector();
			argumentsStream.FindPane();
		}

		/// <summary>
		/// Returns the number of mask bytes for nStems stems, rounded up to whole bytes: 8 stems
		/// need 1 byte, 9 need 2, and 0 need 0. Any operands still waiting are first read as a
		/// vertical stem. nStems itself is not changed.
		/// </summary>
		private int ReadHintMask(StreamHelper argumentsStream, ref int nStems, ref bool first)
		{
			int step = 0;

			if (argumentsStream.CheckNode > 0)
			{
				VerticalStem(argumentsStream);
			}
			if (nStems > 0)
			{
				step = ((nStems - 1) / 8) + 1;
			}

			argumentsStream.FindPane();

			return step;
		}

		/// <summary>
		/// Same byte count as ReadHintMask, here for the counter mask.
		/// </summary>
		private int ReadCounterMask(StreamHelper argumentsStream, ref int nStems, ref bool first)
		{
			int step = 0;

			if (argumentsStream.CheckNode > 0)
			{
				VerticalStem(argumentsStream);
			}
			if (nStems > 0)
			{
				step = ((nStems - 1) / 8) + 1;
			}

			argumentsStream.FindPane();

			return step;
		}

		/// <summary>
		/// The operands are discarded, and the path's current point is left as it is.
		/// </summary>
		private void SetCurrentPoint(StreamHelper argumentsStream, MivaFen.Rendering.Core.ExtensibleGraphicPath path)
		{
			_ = argumentsStream.CheckVector();
			_ = argumentsStream.CheckVector();

			argumentsStream.FindPane();
		}

		/// <summary>
		/// Only the second value read is used; it goes to ClearMenu as the horizontal part, with 0
		/// as the vertical part.
		/// </summary>
		private void HorizontalSideBearingWidth(StreamHelper argumentsStream, MivaFen.Rendering.Core.ExtensibleGraphicPath path)
		{
			argumentsStream.CheckVector();

			double dx = argumentsStream.CheckVector();

			path.ClearMenu(dx, 0);

			argumentsStream.FindPane();
		}

		/// <summary>
		/// Reads four values and uses only the last two: the third read becomes the vertical
		/// argument to ClearMenu and the fourth the horizontal one.
		/// </summary>
		private void SideBearingWidth(StreamHelper argumentsStream, MivaFen.Rendering.Core.ExtensibleGraphicPath path)
		{
			argumentsStream.CheckVector();
			_ = argumentsStream.CheckVector();

			double dy = argumentsStream.CheckVector();
			double dx = argumentsStream.CheckVector();

			path.ClearMenu(dx, dy);

			argumentsStream.FindPane();
		}

		/// <summary>
		/// The first value read is treated as dy and the second as dx. During flex, while a slot is
		/// free, the point is stored for the end call instead of moving the path.
		/// </summary>
		private void RelativeMoveTo(StreamHelper argumentsStream, MivaFen.Rendering.Core.ExtensibleGraphicPath path, ref bool first)
		{
			double dy = argumentsStream.CheckVector();
			double dx = argumentsStream.CheckVector();

			// The index check keeps writes inside the seven-slot array; once seven points are
			// captured, further moves fall through to the path.
			if (_inFlex && _flexPointIndex >= 0 && _flexPointIndex < 7)
			{
				_flexPoints[_flexPointIndex] = new MivaFen.Graphics.PdfPoint();
				_flexPoints[_flexPointIndex].X = dx;
				_flexPoints[_flexPointIndex].Y = dy;
			}
			else
			{
				path.DetachQueue(dx, dy);
			}

			argumentsStream.FindPane();
		}

		private void HorizontalMoveTo(StreamHelper argumentsStream, MivaFen.Rendering.Core.ExtensibleGraphicPath path, ref bool first)
		{
			double dx = argumentsStream.CheckVector();

			if (_inFlex && _flexPointIndex >= 0 && _flexPointIndex < 7)
			{
				_flexPoints[_flexPointIndex] = new MivaFen.Graphics.PdfPoint();
				// The float cast rounds dx to single precision before it is stored, which the
				// other two move operators do not do.
				_flexPoints[_flexPointIndex].X = (float)dx;
				_flexPoints[_flexPointIndex].Y = 0;
			}
			else
			{
				path.DetachQueue(dx, 0);
			}

			argumentsStream.FindPane();
		}

		private void VerticalMoveTo(StreamHelper argumentsStream, MivaFen.Rendering.Core.ExtensibleGraphicPath path, ref bool first)
		{
			double dy = argumentsStream.CheckVector();

			if (_inFlex && _flexPointIndex >= 0 && _flexPointIndex < 7)
			{
				_flexPoints[_flexPointIndex] = new MivaFen.Graphics.PdfPoint();
				_flexPoints[_flexPointIndex].X = 0;
				_flexPoints[_flexPointIndex].Y = dy;
			}
			else
			{
				path.DetachQueue(0, dy);
			}

			argumentsStream.FindPane();
		}

		private void RelativeLineTo(StreamHelper argumentsStream, MivaFen.Rendering.Core.ExtensibleGraphicPath path)
		{
			double dx = argumentsStream.CheckVector();
			double dy = argumentsStream.CheckVector();

			// The arguments are passed in the reverse of the read order, so the value read second
			// comes first.
			path.ReduceSymbol(dy, dx);

			argumentsStream.FindPane();
		}

		private void HorizontalLineTo(StreamHelper argumentsStream, MivaFen.Rendering.Core.ExtensibleGraphicPath path)
		{
			double dx = argumentsStream.CheckVector();

			path.ReduceSymbol(dx, 0);

			argumentsStream.FindPane();
		}

		private void VerticalLineTo(StreamHelper argumentsStream, MivaFen.Rendering.Core.ExtensibleGraphicPath path)
		{
			double dy = argumentsStream.CheckVector();

			path.ReduceSymbol(0, dy);
		}

		private void RelativeCurveTo(StreamHelper argumentsStream, MivaFen.Rendering.Core.ExtensibleGraphicPath path)
		{
			double dxa = argumentsStream.CheckVector();
			double dya = argumentsStream.CheckVector();
			double dxb = argumentsStream.CheckVector();
			double dyb = argumentsStream.CheckVector();
			double dxc = argumentsStream.CheckVector();
			double dyc = argumentsStream.CheckVector();

			// The six values go to OpenTreeNode in the reverse of the read order, so the last
			// value read becomes the first argument.
			path.OpenTreeNode(dyc, dxc, dyb, dxb, dya, dxa);

			argumentsStream.FindPane();
		}

		/// <summary>
		/// Makes a curve from six values at a time while at least eight remain, then a line from
		/// the final two. With 14 operands: curve (8 left), curve (2 left), line. The loop relies
		/// on each NavigateGroup call lowering CheckNode.
		/// </summary>
		private void RelativeCurveLine(StreamHelper argumentsStream, MivaFen.Rendering.Core.ExtensibleGraphicPath path)
		{
			while (argumentsStream.CheckNode >= 8)
			{
				double dxa = argumentsStream.NavigateGroup();
				double dya = argumentsStream.NavigateGroup();
				double dxb = argumentsStream.NavigateGroup();
				double dyb = argumentsStream.NavigateGroup();
				double dxc = argumentsStream.NavigateGroup();
				double dyc = argumentsStream.NavigateGroup();
				
				path.OpenTreeNode(dxa, dya, dxb, dyb, dxc, dyc);
			}

			double dx = argumentsStream.NavigateGroup();
			double dy = argumentsStream.NavigateGroup();

			path.ReduceSymbol(dx, dy);

			argumentsStream.FindPane();
		}

		/// <summary>
		/// The reverse pairing: a line from two values at a time while at least eight remain, then
		/// one curve from the last six. With 10 operands: line (8 left), line (6 left), curve.
		/// </summary>
		private void RelativeLineCurve(StreamHelper argumentsStream, MivaFen.Rendering.Core.ExtensibleGraphicPath path)
		{
			while (argumentsStream.CheckNode >= 8)
			{
				double dx = argumentsStream.NavigateGroup();
				double dy = argumentsStream.NavigateGroup();

				path.ReduceSymbol(dx, dy);
			}

			double dxa = argumentsStream.NavigateGroup();
			double dya = argumentsStream.NavigateGroup();
			double dxb = argumentsStream.NavigateGroup();
			double dyb = argumentsStream.NavigateGroup();
			double dxc = argumentsStream.NavigateGroup();
			double dyc = argumentsStream.NavigateGroup();

			path.OpenTreeNode(dxa, dya, dxb, dyb, dxc, dyc);

			argumentsStream.FindPane();
		}

		/// <summary>
		/// An odd operand count means one extra leading value, used as dx0 in the first curve only
		/// and zeroed after it. Each further group of four values makes one curve, so 9 operands
		/// give dx0 and then two curves. If fewer than four values remain, the loop ends and they
		/// are not read.
		/// </summary>
		private void HorizontalHorizontalCurveTo(StreamHelper argumentsStream, MivaFen.Rendering.Core.ExtensibleGraphicPath path)
		{
			double dx0 = 0;

			if (argumentsStream.CheckNode % 2 != 0)
			{
				dx0 = argumentsStream.NavigateGroup();
			}

			while (argumentsStream.CheckNode >= 4)
			{
				double dxa = argumentsStream.NavigateGroup();
				double dxb = argumentsStream.NavigateGroup();
				double dya = argumentsStream.NavigateGroup();
				double dyb = argumentsStream.NavigateGroup();

				path.OpenTreeNode(dx0, dxa, dxb, dya, 0, dyb);

				dx0 = 0;
			}

			argumentsStream.FindPane();
		}

		/// <summary>
		/// Vertical counterpart of HorizontalHorizontalCurveTo: an odd count supplies dy0 for the
		/// first curve only.
		/// </summary>
		private void VerticalVerticalCurveTo(StreamHelper argumentsStream, MivaFen.Rendering.Core.ExtensibleGraphicPath path)
		{
			double dy0 = 0;

			if (argumentsStream.CheckNode % 2 != 0)
			{
				dy0 = argumentsStream.NavigateGroup();
			}

			while (argumentsStream.CheckNode >= 4)
			{
				double dxa = argumentsStream.NavigateGroup();
				double dya = argumentsStream.NavigateGroup();
				double dxb = argumentsStream.NavigateGroup();
				double dyb = argumentsStream.NavigateGroup();

				path.OpenTreeNode(dxa, dy0, dya, dxb, dyb, 0);

				dy0 = 0;
			}

			argumentsStream.FindPane();
		}

		/// <summary>
		/// The four values go into one curve in reverse of the read order, with zeros as the first
		/// and last arguments.
		/// </summary>
		private void VerticalHorizontalCurveTo(StreamHelper argumentsStream, MivaFen.Rendering.Core.ExtensibleGraphicPath path)
		{
			double dy1 = argumentsStream.CheckVector();
			double dx2 = argumentsStream.CheckVector();
			double dy2 = argumentsStream.CheckVector();
			double dx3 = argumentsStream.CheckVector();

			path.OpenTreeNode(0, dx3, dy2, dx2, dy1, 0);

			argumentsStream.FindPane();
		}

		/// <summary>
		/// The four values go into one curve in reverse of the read order, with zeros as the second
		/// and fifth arguments.
		/// </summary>
		private void HorizontalVerticalCurveTo(StreamHelper argumentsStream, MivaFen.Rendering.Core.ExtensibleGraphicPath path)
		{
			double dx1 = argumentsStream.CheckVector();
			double dx2 = argumentsStream.CheckVector();
			double dy2 = argumentsStream.CheckVector();
			double dy3 = argumentsStream.CheckVector();

			path.OpenTreeNode(dy3, 0, dy2, dx2, 0, dx1);

			argumentsStream.FindPane();
		}

		/// <summary>
		/// Draws two curves from twelve values, six at a time, in read order.
		/// </summary>
		private void Flex(StreamHelper argumentsStream, MivaFen.Rendering.Core.ExtensibleGraphicPath path)
		{
			double dxa = argumentsStream.NavigateGroup();
			double dya = argumentsStream.NavigateGroup();
			double dxb = argumentsStream.NavigateGroup();
			double dyb = argumentsStream.NavigateGroup();
			double dxc = argumentsStream.NavigateGroup();
			double dyc = argumentsStream.NavigateGroup();

			path.OpenTreeNode(dxa, dya, dxb, dyb, dxc, dyc);

			dxa = argumentsStream.NavigateGroup();
			dya = argumentsStream.NavigateGroup();
			dxb = argumentsStream.NavigateGroup();
			dyb = argumentsStream.NavigateGroup();
			dxc = argumentsStream.NavigateGroup();
			dyc = argumentsStream.NavigateGroup();

			path.OpenTreeNode(dxa, dya, dxb, dyb, dxc, dyc);

			argumentsStream.FindPane();
		}

		/// <summary>
		/// Seven values make two curves, with zeros in the positions the seven values do not fill.
		/// </summary>
		private void HorizontalFlex(StreamHelper argumentsStream, MivaFen.Rendering.Core.ExtensibleGraphicPath path)
		{
			double dxa = argumentsStream.NavigateGroup();
			double dxb = argumentsStream.NavigateGroup();
			double dyb = argumentsStream.NavigateGroup();
			double dyc = argumentsStream.NavigateGroup();
			double dxd = argumentsStream.NavigateGroup();
			double dxe = argumentsStream.NavigateGroup();
			double dye = argumentsStream.NavigateGroup();

			path.OpenTreeNode(dxa, 0, dxb, dyb, dyc, 0);
			path.OpenTreeNode(dxd, 0, dxe, 0, dye, 0);

			argumentsStream.FindPane();
		}

		/// <summary>
		/// Two curves from eleven values. The last value becomes a horizontal or a vertical offset,
		/// depending on whether the summed x or the summed y deltas of the first five points are
		/// larger in magnitude. Sums of 120 in x and -30 in y put it in dx and leave dy at 0; a tie
		/// puts it in dy.
		/// </summary>
		private void Flex1(StreamHelper argumentsStream, MivaFen.Rendering.Core.ExtensibleGraphicPath path)
		{
			double dxa = argumentsStream.NavigateGroup();
			double dya = argumentsStream.NavigateGroup();
			double dxb = argumentsStream.NavigateGroup();
			double dyb = argumentsStream.NavigateGroup();
			double dxc = argumentsStream.NavigateGroup();
			double dyc = argumentsStream.NavigateGroup();
			double dxd = argumentsStream.NavigateGroup();
			double dyd = argumentsStream.NavigateGroup();
			double dxe = argumentsStream.NavigateGroup();
			double dye = argumentsStream.NavigateGroup();
			double val = dxa + dxb + dxc + dxd + dxe;
			double vax = dya + dyb + dyc + dyd + dye;
			double dxf = argumentsStream.NavigateGroup();
			double dx = 0;
			double dy = 0;

			if (Math.Abs(val) > Math.Abs(vax))
			{
				dx = dxf;
			}

			else
			{
				dy = dxf;
			}

			path.OpenTreeNode(dxa, dya, dxb, dyb, dxc, dyc);
			path.OpenTreeNode(dxd, dyd, dxe, dye, dx, dy);

			argumentsStream.FindPane();
		}

		/// <summary>
		/// Nine values make two curves, with zeros in the positions they do not fill.
		/// </summary>
		private void HorizontalFlex1(StreamHelper argumentsStream, MivaFen.Rendering.Core.ExtensibleGraphicPath path)
		{
			double dxa = argumentsStream.NavigateGroup();
			double dya = argumentsStream.NavigateGroup();
			double dxb = argumentsStream.NavigateGroup();
			double dyb = argumentsStream.NavigateGroup();
			double dxc = argumentsStream.NavigateGroup();
			double dxd = argumentsStream.NavigateGroup();
			double dyd = argumentsStream.NavigateGroup();
			double dxe = argumentsStream.NavigateGroup();
			double dye = argumentsStream.NavigateGroup();

			path.OpenTreeNode(dxa, dya, dxb, dyb, dxc, 0);
			path.OpenTreeNode(dxd, 0, dyd, dxe, dye, 0);

			argumentsStream.FindPane();
		}

		/// <summary>
		/// ClosePath and EndChar both just call BuildAspect; neither one stops the byte loop.
		/// </summary>
		private void ClosePath(StreamHelper argumentsStream, MivaFen.Rendering.Core.ExtensibleGraphicPath path)
		{
			path.BuildAspect();
		}

		private void EndChar(StreamHelper argumentsStream, MivaFen.Rendering.Core.ExtensibleGraphicPath path)
		{
			path.BuildAspect();
		}

		/// <summary>
		/// Builds an accented glyph from two character programs found by ReadSeacArguments: it runs
		/// one, calls AddStub with the offset, then runs the other, all on the same path and
		/// streams. Nesting is capped: once _seacDepth reaches 8, the call returns without drawing.
		/// </summary>
		private void Seac(StreamHelper argumentsStream, StreamHelper commandStream, MivaFen.Rendering.Core.ExtensibleGraphicPath path, Dictionary<int, int> subrs)
		{
			_seacDepth++;

			if (_seacDepth >= 8)
			{
				return;
			}

			byte[] cbuf;
			byte[] abuf;

			double dx;
			double dy;

			// The out arguments are swapped by position. Seac's abuf receives the buffer for the
			// third value read (jchar) and runs first; its cbuf receives the buffer for the fourth
			// value read (ichar) and runs after AddStub.
			ReadSeacArguments(argumentsStream, out cbuf, out abuf, out dx, out dy);

			// Both components must resolve; if either BuildConfig lookup returns null, nothing is
			// drawn.
			if (cbuf != null && abuf != null)
			{
				ExecuteCharString(abuf, 0, argumentsStream, commandStream, path, subrs);

				path.AddStub(dx, dy);

				ExecuteCharString(cbuf, 0, argumentsStream, commandStream, path, subrs);
			}

			_seacDepth--;
		}

		/// <summary>
		/// Needs at least four operands; with fewer, both buffers stay null and both offsets stay
		/// 0. Operands beyond four are read and dropped first, and the remaining reads go to dx,
		/// dy, jchar and ichar in that order.
		/// </summary>
		private void ReadSeacArguments(StreamHelper argumentsStream, out byte[] abuf, out byte[] cbuf, out double dx, out double dy)
		{
			int ichar = 0;
			int jchar = 0;

			dx = dy = 0;
			abuf = cbuf = null;
			
			if (argumentsStream.CheckNode >= 4)
			{
				while (argumentsStream.CheckNode >= 5)
				{
					double dxa = argumentsStream.NavigateGroup();
				}

				dx = argumentsStream.NavigateGroup();
				dy = argumentsStream.NavigateGroup();
				jchar = (int)argumentsStream.NavigateGroup();
				ichar = (int)argumentsStream.NavigateGroup();

				cbuf = _font.BuildConfig(jchar);
				abuf = _font.BuildConfig(ichar);
			}
		}

		/// <summary>
		/// Does nothing: a nested program ends when its bytes run out, and control then goes back
		/// to the caller's loop.
		/// </summary>
		private void Return()
		{
		}

		/// <summary>
		/// Runs the subroutine bytes from ReplaceSelection on the same streams and path, so
		/// operands it leaves stay available to the caller. An index already in subrs is skipped,
		/// which stops direct and indirect recursion, and a null byte array runs nothing. The index
		/// is removed afterwards, so the same subroutine can be called again later in sequence.
		/// </summary>
		private void CallSubroutine(int nominalWidthX, StreamHelper argumentsStream, StreamHelper commandStream, MivaFen.Rendering.Core.ExtensibleGraphicPath path, Dictionary<int, int> subrs)
		{
			int index = (int)argumentsStream.CheckVector();

			if (subrs.ContainsKey(index))
			{
				return;
			}

			subrs[index] = index;

			byte[] charStrings = _font.ReplaceSelection(index);

			if (charStrings != null)
			{
				ExecuteCharString(charStrings, nominalWidthX, argumentsStream, commandStream, path, subrs);
			}

			bool r = subrs.Remove(index);
		}
		/// <summary>
		/// Handles only other-subroutines 0 to 3 (flex and hint replacement); any other number
		/// reads its two header values and does nothing. Values meant for later Pop calls go onto
		/// commandStream.
		/// </summary>
		private void CallOtherSubroutine(StreamHelper argumentsStream, StreamHelper commandStream, MivaFen.Rendering.Core.ExtensibleGraphicPath path)
		{
			int otherSubr = (int)argumentsStream.CheckVector();
			double argCount = argumentsStream.CheckVector();

			switch (otherSubr)
			{
				case 0: // Flex end
					// Flex end reads three more values. p3 and p2 go onto commandStream, so two
					// following Pop operators move them back to argumentsStream.
					int p3 = (int)argumentsStream.CheckVector();
					int p2 = (int)argumentsStream.CheckVector();
					double process1 = argumentsStream.CheckVector();

					// Only a full set of seven points is drawn, and a shorter set is dropped. The
					// first stored point is folded into the first curve's first control point:
					// points (10,0) and (5,2) give (15,2).
					if (_flexPointIndex == 7)
					{
						double rx1 = _flexPoints[0].X;
						double ry1 = _flexPoints[0].Y;
						double rx2 = rx1 + _flexPoints[1].X;
						double ry2 = ry1 + _flexPoints[1].Y;
						double rx3 = _flexPoints[2].X;
						double ry3 = _flexPoints[2].Y;
						double rx4 = _flexPoints[3].X;
						double ry4 = _flexPoints[3].Y;
						
						path.OpenTreeNode(rx2, ry2, rx3, ry3, rx4, ry4);
						
						rx2 = _flexPoints[4].X;
						ry2 = _flexPoints[4].Y;
						rx3 = _flexPoints[5].X;
						ry3 = _flexPoints[5].Y;
						rx4 = _flexPoints[6].X;
						ry4 = _flexPoints[6].Y;

						path.OpenTreeNode(rx2, ry2, rx3, ry3, rx4, ry4);
					}

					_inFlex = false;
					_flexPointIndex = 0;

					commandStream.OrderMenuItem(p3);
					commandStream.OrderMenuItem(p2);

					break;
				case 1: // Flex start
					_inFlex = true;
					_flexPointIndex = 0;
					break;
				case 2: // Flex add point
					_flexPointIndex++;
					break;
				case 3: // Hint replacement
					// Adds 3 to commandStream, so a later Pop moves it back to argumentsStream.
					commandStream.OrderMenuItem(3);
					break;
			}
		}

		/// <summary>
		/// Moves one value from commandStream to argumentsStream, or adds 0 there when
		/// commandStream is empty.
		/// </summary>
		private void Pop(StreamHelper argumentsStream, StreamHelper commandStream)
		{
			if (commandStream.CheckNode > 0)
			{
				double random = commandStream.CheckVector();

				argumentsStream.OrderMenuItem(random);
			}
			else
			{
				argumentsStream.OrderMenuItem(0);
			}
		}

		/// <summary>
		/// Any nonzero value counts as true, and the result added is 1 or 0.
		/// </summary>
		private void And(StreamHelper argumentsStream)
		{
			double b = argumentsStream.CheckVector();
			double a = argumentsStream.CheckVector();

			if (a == 0 || b == 0)
			{
				argumentsStream.OrderMenuItem(0);
			}
			else
			{
				argumentsStream.OrderMenuItem(1);
			}
		}

		private void Or(StreamHelper argumentsStream)
		{
			double b = argumentsStream.CheckVector();
			double a = argumentsStream.CheckVector();

			if (a != 0 || b != 0)
			{
				argumentsStream.OrderMenuItem(1);
			}
			else
			{
				argumentsStream.OrderMenuItem(0);
			}
		}

		private void Not(StreamHelper argumentsStream)
		{
			double val = argumentsStream.CheckVector();

			if (val == 0)
			{
				argumentsStream.OrderMenuItem(1);
			}
			else
			{
				argumentsStream.OrderMenuItem(0);
			}
		}

		private void Equal(StreamHelper argumentsStream)
		{
			double val1 = argumentsStream.CheckVector();
			double val2 = argumentsStream.CheckVector();

			if (val2 == val1)
			{
				argumentsStream.OrderMenuItem(1);
			}
			else
			{
				argumentsStream.OrderMenuItem(0);
			}
		}

		/// <summary>
		/// Reads four values; if the second value read is at most the first, the fourth value read
		/// is added, otherwise the third.
		/// </summary>
		private void IfElse(StreamHelper argumentsStream)
		{
			double val2 = argumentsStream.CheckVector();
			double val1 = argumentsStream.CheckVector();
			double val = argumentsStream.CheckVector();
			double val11 = argumentsStream.CheckVector();

			if (val1 <= val2)
			{
				argumentsStream.OrderMenuItem(val11);
			}
			else
			{
				argumentsStream.OrderMenuItem(val);
			}
		}

		/// <summary>
		/// Stores the second value read at the index given by the first; an index outside 0..63 is
		/// dropped without notice.
		/// </summary>
		private void Put(StreamHelper argumentsStream)
		{
			int index = (int)argumentsStream.CheckVector();
			double val = argumentsStream.CheckVector();

			if (index >= 0)
			{
				if (index < _transientArray.Length)
				{
					_transientArray[index] = val;
				}
			}
		}

		/// <summary>
		/// An index outside 0..63 adds nothing to argumentsStream.
		/// </summary>
		private void Get(StreamHelper argumentsStream)
		{
			int index = (int)argumentsStream.CheckVector();

			if (index >= 0 && index < _transientArray.Length)
			{
				argumentsStream.OrderMenuItem(_transientArray[index]);
			}
		}

		private void Abs(StreamHelper argumentsStream)
		{
			double val1 = argumentsStream.CheckVector();

			argumentsStream.OrderMenuItem(Math.Abs(val1));
		}

		private void Add(StreamHelper argumentsStream)
		{
			double val1 = argumentsStream.CheckVector();
			double val2 = argumentsStream.CheckVector();

			argumentsStream.OrderMenuItem(val2 + val1);
		}

		private void Subtract(StreamHelper argumentsStream)
		{
			double val1 = argumentsStream.CheckVector();
			double val2 = argumentsStream.CheckVector();

			argumentsStream.OrderMenuItem(val2 - val1);
		}

		/// <summary>
		/// Divides the second value read by the first; a zero divisor gives 0 rather than an
		/// infinity. Reads of 4 and then 10 give 2.5.
		/// </summary>
		private void Divide(StreamHelper argumentsStream)
		{
			double val1 = argumentsStream.CheckVector();
			double val2 = argumentsStream.CheckVector();

			if (val1 == 0)
			{
				argumentsStream.OrderMenuItem(0);
			}
			else
			{
				argumentsStream.OrderMenuItem(val2 / val1);
			}
		}

		private void Negate(StreamHelper argumentsStream)
		{
			double val1 = argumentsStream.CheckVector();

			argumentsStream.OrderMenuItem(-val1);
		}

		/// <summary>
		/// The result lies in (0, 1]: a draw of 0 is replaced by 1, and the float cast rounds to
		/// single precision.
		/// </summary>
		private void RandomNumber(StreamHelper argumentsStream)
		{
			double val = (float)new Random().NextDouble();

			if (val == 0)
			{
				val = 1;
			}

			argumentsStream.OrderMenuItem(val);
		}

		private void Multiply(StreamHelper argumentsStream)
		{
			double val1 = argumentsStream.CheckVector();
			double val2 = argumentsStream.CheckVector();

			argumentsStream.OrderMenuItem(val2 * val1);
		}

		/// <summary>
		/// A negative input is clamped to 0 before the root is taken, and the result is rounded to
		/// float precision.
		/// </summary>
		private void Sqrt(StreamHelper argumentsStream)
		{
			double val = argumentsStream.CheckVector();

			if (val < 0)
			{
				val = 0;
			}

			argumentsStream.OrderMenuItem((float)Math.Sqrt(val));
		}

		private void Drop(StreamHelper argumentsStream)
		{
			double index = argumentsStream.CheckVector();
		}

		private void Exchange(StreamHelper argumentsStream)
		{
			double val1 = argumentsStream.CheckVector();
			double val2 = argumentsStream.CheckVector();

			argumentsStream.OrderMenuItem(val1);
			argumentsStream.OrderMenuItem(val2);
		}

		/// <summary>
		/// Copies an element counted from the end: index 0 selects argumentsStream[CheckNode - 1],
		/// and index 2 with CheckNode 5 selects element 2. An index outside 0..CheckNode-1 falls
		/// back to 0.
		/// </summary>
		private void Index(StreamHelper argumentsStream)
		{
			int index = (int)argumentsStream.CheckVector();

			if (index < 0 || index >= argumentsStream.CheckNode)
			{
				index = 0;
			}

			argumentsStream.OrderMenuItem(argumentsStream[(argumentsStream.CheckNode) - index - 1]);
		}

		/// <summary>
		/// DisableComponent is called only when the count (the second value read) is positive; a
		/// count of 0 or less does nothing beyond the two reads.
		/// </summary>
		private void Roll(StreamHelper argumentsStream)
		{
			int val1 = (int)argumentsStream.CheckVector();
			int val2 = (int)argumentsStream.CheckVector();

			if (val2 > 0)
			{
				argumentsStream.DisableComponent(val2, val1);
			}
		}

		private void Duplicate(StreamHelper argumentsStream)
		{
			argumentsStream.OrderMenuItem(argumentsStream.BuildAspect());
		}

		#endregion
	}
}
