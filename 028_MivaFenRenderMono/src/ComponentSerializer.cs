/*
 * Interprets a glyph's charstring bytes, in the Type 1 charstring byte encoding, into outline
 * commands on an ExtensibleGraphicPath. SearchBitmap fetches the bytes for a glyph code from the
 * font program, resets per-glyph state and runs ExecuteCharString. ExecuteCharString decodes
 * numbers onto an operand stack and sends operator bytes to handler methods, which take their
 * operands and issue move, line and curve calls on the path. Subroutine calls and seac composites
 * re-enter ExecuteCharString with the same stacks and path, and a second stack carries values from
 * CallOtherSubroutine back through PopPostScript. The finished path is scaled by the reciprocal of
 * the font program's RegisterDrive and stored in the returned GlyphDefinition.
 */
using System;
using System.Collections.Generic;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Mono
{
	/// <summary>
	/// An instance keeps state in fields across nested ExecuteCharString calls, so one SearchBitmap
	/// call must finish before the next one starts on the same instance.
	/// </summary>
	internal class ComponentSerializer
	{
		#region Fields

		/// <summary>
		/// Indexes of subroutines now running, with key and value equal. CallSubroutine skips an
		/// index already present, so a subroutine that reaches itself, directly or through others,
		/// is not entered again.
		/// </summary>
		private Dictionary<int, int> activeSubroutines;
		/// <summary>
		/// Nesting count of seac composites. Seac runs components only while the incremented count
		/// stays below 8, so at most seven levels nest.
		/// </summary>
		private int seacDepth = 0;
		private byte[] workBuffer = null;

		/// <summary>
		/// Source of glyph charstrings (JoinView, EditSymbol), of subroutine bodies (OrderNode) and
		/// of the RegisterDrive scale.
		/// </summary>
		private AddinStream fontProgram = null;

		/// <summary>
		/// Sixty-four slots written by Put and read by Get; indexes outside 0 to 63 are ignored.
		/// </summary>
		private double[] transientArray;

		/// <summary>
		/// Set by other-subroutine 1 and cleared by other-subroutine 0. While it is set, the move
		/// handlers record points in flexPoints instead of moving the path.
		/// </summary>
		private bool inFlex = false;

		/// <summary>
		/// Seven points collected between flex start and flex end. flexPointCount is the slot the
		/// next move writes, and only other-subroutine 2 advances it. The curves are drawn only
		/// when the count is exactly 7 at flex end.
		/// </summary>
		private PdfPoint[] flexPoints;
		private int flexPointCount = 0;

		#endregion

		#region Constructors

		internal ComponentSerializer(AddinStream fontProgram)
		{
			this.fontProgram = fontProgram;
			this.workBuffer = new byte[32];
			this.transientArray = new double[64];

			this.flexPoints = new PdfPoint[7];

			this.activeSubroutines = new Dictionary<int, int>();
		}

		#endregion

		#region Methods

		/// <summary>
		/// Codes of 256 and above, and codes for which JoinView returns null, give an empty
		/// GlyphDefinition with no path added.
		/// </summary>
		internal GlyphDefinition SearchBitmap(int glyphCode, ExtensibleGraphicPath path)
		{
			GlyphDefinition glyphDefinition = new GlyphDefinition();

			if (glyphCode >= 256)
			{
				return glyphDefinition;
			}

			byte[] content = this.fontProgram.JoinView(glyphCode);
			if (content != null)
			{
				// Per-glyph state is reset first, so subroutine guards, seac depth and an
				// unfinished flex from a previous glyph cannot carry into this one.
				this.activeSubroutines.Clear();
				this.seacDepth = 0;
				this.inFlex = false;
				this.flexPointCount = 0;
				path.EnableDirectory();
				// Fresh operand and other-subroutine stacks are made for each glyph. Every nested
				// subroutine and seac component run for this glyph shares both of them.
				AssemblyManager operandStack = new AssemblyManager();
				AssemblyManager postScriptStack = new AssemblyManager();
				ExecuteCharString(content, 0, operandStack, postScriptStack, path, this.activeSubroutines);
				// Both axes are scaled by the reciprocal of RegisterDrive. For example, a
				// RegisterDrive of 1000 maps a charstring coordinate of 500 to 0.5.
				PdfMatrix matrix = new PdfMatrix(1.0 / this.fontProgram.RegisterDrive, 0.0, 0.0, 1.0 / this.fontProgram.RegisterDrive, 0.0, 0.0);
				path.SearchBitmap(matrix);
				glyphDefinition.FindBuilder.Add(path.UpdateDirectory());
			}
			return glyphDefinition;
		}

		/// <summary>
		/// Walks the bytes once, left to right: 28 and the bytes from 32 to 255 start numbers, and
		/// the remaining bytes are operators. It returns at the end of the array, which is also how
		/// a subroutine finishes, since operator 11 does nothing. firstMove and level are handed on
		/// unchanged to the handlers and to nested calls.
		/// </summary>
		private void ExecuteCharString(byte[] charString, int level, AssemblyManager operands, AssemblyManager postScriptStack, ExtensibleGraphicPath path, Dictionary<int, int> activeSubroutines)
		{
			bool firstMove = true;
			int op = 0;
			double value = 0.0;
			for (int i = 0; i < charString.Length; i++)
			{
				op = charString[i];
				// One-byte numbers: the value is the byte minus 139, so 32 gives -107, 139 gives 0
				// and 246 gives 107.
				if (op >= 32 && op <= 246)
				{
					value = (double)(op - 139);
					operands.CheckTemplate(value);
				}
				else if (op >= 247 && op <= 250)
				{
					// When the array ends before the second byte of a two-byte number,
					// AllocateProject is called and decoding of this array stops.
					if (i + 1 >= charString.Length)
					{
						operands.AllocateProject();
						break;
					}
					int next = charString[i + 1];
					// Positive two-byte form: 247 followed by 0 gives 108, and 250 followed by 255
					// gives 3*256+255+108 = 1131.
					value = (double)((op - 247) * 256 + next + 108);
					operands.CheckTemplate(value);
					// i++ here skips the second byte, and the loop's own increment then moves past
					// the pair.
					i++;
					continue;
				}
				else if (op >= 251 && op <= 254)
				{
					if (i + 1 >= charString.Length)
					{
						operands.AllocateProject();
						break;
					}
					int next = charString[i + 1];
					// Negative mirror of the form above: 251 followed by 0 gives -108, and 254
					// followed by 255 gives -1131.
					value = (double)(-(op - 251) * 256 - next - 108);
					operands.CheckTemplate(value);
					i++;
					continue;
				}
				else
				{
					switch (op)
					{
						case 255:
							// With fewer than four bytes after 255, nothing is read and i is not
							// advanced, so the trailing bytes are then decoded as bytes of their
							// own.
							if (i + 4 >= charString.Length)
							{
								operands.AllocateProject();
								continue;
							}
							// Big-endian 32-bit value built from the four following bytes. The
							// shifts are done on int, so a first byte of 128 or more gives a
							// negative number.
							value = (double)((charString[i + 1] << 24) + (charString[i + 2] << 16) + (charString[i + 3] << 8) + charString[i + 4]);
							operands.CheckTemplate(value);
							i += 4;
							continue;
						case 28:
							if (i + 2 >= charString.Length)
							{
								operands.AllocateProject();
								continue;
							}
							// The two following bytes are read big-endian and cast to short so the
							// result is signed; 255 then 254 gives -2.
							value = (double)((short)((charString[i + 1] << 8) + charString[i + 2]));
							operands.CheckTemplate(value);
							i += 2;
							continue;
						case 1:
							{
								this.HStem(operands);
								continue;
							}
						// Operators 2, 19, 20, 23 to 27 and 29, and any byte with no case, are
						// skipped without touching the operands.
						case 2:
							{
								continue;
							}
						case 3:
							{
								this.VStem(operands);
								continue;
							}
						case 4:
							{
								this.VMoveTo(operands, path, ref firstMove);
								continue;
							}
						case 5:
							{
								this.RLineTo(operands, path);
								continue;
							}
						case 6:
							{
								this.HLineTo(operands, path);
								continue;
							}
						case 7:
							{
								this.VLineTo(operands, path);
								continue;
							}
						case 8:
							{
								this.RRCurveTo(operands, path);
								continue;
							}
						case 9:
							{
								this.ClosePath(operands, path);
								continue;
							}
						case 10:
							{
								this.CallSubroutine(level, operands, postScriptStack, path, activeSubroutines);
								continue;
							}
						case 11:
							{
								this.ReturnFromSubroutine();
								continue;
							}
						// Escape prefix: the following byte picks the operator, and i++ consumes
						// that byte whether or not the operator is handled here. A trailing 12
						// with no byte after it only calls AllocateProject.
						case 12:
							{
								if (i + 1 >= charString.Length)
								{
									operands.AllocateProject();
									continue;
								}
								int escapeOp = charString[i + 1];
								if (escapeOp == 1)
								{
									this.VStem3(operands);
								}
								else if (escapeOp == 2)
								{
									this.HStem3(operands);
								}
								else if (escapeOp == 6)
								{
									this.Seac(operands, postScriptStack, path, activeSubroutines);
								}
								else if (escapeOp == 7)
								{
									this.Sbw(operands, path);
								}
								else if (escapeOp == 12)
								{
									this.Div(operands);
								}
								else if (escapeOp == 16)
								{
									this.CallOtherSubroutine(operands, postScriptStack, path);
								}
								else if (escapeOp == 17)
								{
									this.PopPostScript(operands, postScriptStack);
								}
								else if (escapeOp == 33)
								{
									this.SetCurrentPoint(operands, path);
								}
								i++;
								continue;
							}
						case 13:
							{
								this.Hsbw(operands, path);
								continue;
							}
						case 14:
							{
								this.EndChar(operands, path);
								continue;
							}
						default:
							{
								switch (op)
								{
									// Operator 18 is handled the same way as operator 1.
									case 18:
										{
											this.HStem(operands);
											continue;
										}
									case 19:
										{
											continue;
										}
									case 20:
										{
											continue;
										}
									case 21:
										{
											this.RMoveTo(operands, path, ref firstMove);
											continue;
										}
									case 22:
										{
											this.HMoveTo(operands, path, ref firstMove);
											continue;
										}
									case 23:
									case 24:
									case 25:
									case 26:
									case 27:
										{
											continue;
										}
									case 29:
										{
											continue;
										}
									case 30:
										{
											this.VHCurveTo(operands, path);
											continue;
										}
									case 31:
										{
											this.HVCurveTo(operands, path);
											continue;
										}
									default:
										{
											continue;
										}
								}
							}
					}
				}
			}
		}

		/// <summary>
		/// Hints are not kept. The method takes two operands and calls AllocateProject, and the
		/// outline is left untouched.
		/// </summary>
		private void HStem(AssemblyManager operands)
		{
			operands.NavigateImage();
			double y = operands.NavigateImage();
			operands.AllocateProject();
		}

		/// <summary>
		/// Takes six operands and keeps none of them; the outline is unaffected.
		/// </summary>
		private void HStem3(AssemblyManager operands)
		{
			double coord = operands.NavigateImage();
			double coord2 = operands.NavigateImage();
			double coord3 = operands.NavigateImage();
			operands.NavigateImage();
			double coord4 = operands.NavigateImage();
			operands.NavigateImage();
			operands.AllocateProject();
		}

		/// <summary>
		/// Same as HStem: two operands are taken and nothing is recorded.
		/// </summary>
		private void VStem(AssemblyManager operands)
		{
			double dx = operands.NavigateImage();
			double x = operands.NavigateImage();
			operands.AllocateProject();
		}

		private void VStem3(AssemblyManager operands)
		{
			operands.NavigateImage();
			double coord = operands.NavigateImage();
			double coord2 = operands.NavigateImage();
			double coord3 = operands.NavigateImage();
			double coord4 = operands.NavigateImage();
			operands.NavigateImage();
			operands.AllocateProject();
		}

		/// <summary>
		/// Returns the number of mask bytes for stemCount stems, one byte per eight stems rounded
		/// up: 1 to 8 stems give 1, 9 give 2 and zero gives 0. Any operands present are first
		/// handed to VStem.
		/// </summary>
		private int HintMask(AssemblyManager operands, ref int stemCount, ref bool firstMove)
		{
			int result = 0;
			if (operands.DisposeDomain > 0)
			{
				this.VStem(operands);
			}
			if (stemCount > 0)
			{
				result = (stemCount - 1) / 8 + 1;
			}
			operands.AllocateProject();
			return result;
		}

		/// <summary>
		/// Computes the mask byte count the same way as HintMask.
		/// </summary>
		private int CounterMask(AssemblyManager operands, ref int stemCount, ref bool firstMove)
		{
			int result = 0;
			if (operands.DisposeDomain > 0)
			{
				this.VStem(operands);
			}
			if (stemCount > 0)
			{
				result = (stemCount - 1) / 8 + 1;
			}
			operands.AllocateProject();
			return result;
		}

		/// <summary>
		/// Takes two operands without moving the path's current point.
		/// </summary>
		private void SetCurrentPoint(AssemblyManager operands, ExtensibleGraphicPath path)
		{
			double y = operands.NavigateImage();
			operands.NavigateImage();
			operands.AllocateProject();
		}

		/// <summary>
		/// Two values are taken. The second one taken is passed to PrintFile as the x value, with a
		/// y of 0.
		/// </summary>
		private void Hsbw(AssemblyManager operands, ExtensibleGraphicPath path)
		{
			double dy = operands.NavigateImage();
			double dx = operands.NavigateImage();
			path.PrintFile(dx, 0.0);
			operands.AllocateProject();
		}

		/// <summary>
		/// Four values are taken. PrintFile receives the fourth and then the third value taken, and
		/// the first two are discarded.
		/// </summary>
		private void Sbw(AssemblyManager operands, ExtensibleGraphicPath path)
		{
			double sx = operands.NavigateImage();
			double sy = operands.NavigateImage();
			double dx = operands.NavigateImage();
			double dy = operands.NavigateImage();
			path.PrintFile(dy, dx);
			operands.AllocateProject();
		}

		/// <summary>
		/// During a flex the point is written to the slot at flexPointCount and the path does not
		/// move. That slot is overwritten by each move until other-subroutine 2 advances the count.
		/// Outside a flex, DeleteConfig gets the second value taken as x and the first as y.
		/// </summary>
		private void RMoveTo(AssemblyManager operands, ExtensibleGraphicPath path, ref bool firstMove)
		{
			double lastY = operands.NavigateImage();
			double x = operands.NavigateImage();
			if (this.inFlex && this.flexPointCount >= 0 && this.flexPointCount < 7)
			{
				this.flexPoints[flexPointCount] = new PdfPoint();
				this.flexPoints[flexPointCount].X = x;
				this.flexPoints[flexPointCount].Y = lastY;
			}
			else
			{
				path.DeleteConfig(x, lastY);
			}
			operands.AllocateProject();
		}

		private void HMoveTo(AssemblyManager operands, ExtensibleGraphicPath path, ref bool firstMove)
		{
			double dx = operands.NavigateImage();
			// The value passes through float before it is stored as a flex point, so it keeps only
			// single precision there. The non-flex branch passes the double.
			float rounded = (float)dx;
			if (this.inFlex && this.flexPointCount >= 0 && this.flexPointCount < 7)
			{
				this.flexPoints[flexPointCount] = new PdfPoint();
				this.flexPoints[flexPointCount].X = (double)rounded;
				this.flexPoints[this.flexPointCount].Y = 0.0;
			}
			else
			{
				path.DeleteConfig(dx, 0.0);
			}
			operands.AllocateProject();
		}

		/// <summary>
		/// The single value taken is a vertical offset: it becomes the flex point's Y or
		/// DeleteConfig's second argument, with x set to 0.
		/// </summary>
		private void VMoveTo(AssemblyManager operands, ExtensibleGraphicPath path, ref bool firstMove)
		{
			double x = operands.NavigateImage();
			if (this.inFlex && this.flexPointCount >= 0 && this.flexPointCount < 7)
			{
				this.flexPoints[flexPointCount] = new PdfPoint();
				this.flexPoints[flexPointCount].X = 0.0;
				this.flexPoints[flexPointCount].Y = x;
			}
			else
			{
				path.DeleteConfig(0.0, x);
			}
			operands.AllocateProject();
		}

		/// <summary>
		/// The first value taken is the y offset and the second is the x offset.
		/// </summary>
		private void RLineTo(AssemblyManager operands, ExtensibleGraphicPath path)
		{
			double dy = operands.NavigateImage();
			double dx = operands.NavigateImage();
			path.DisposeNetwork(dx, dy);
			operands.AllocateProject();
		}

		private void HLineTo(AssemblyManager operands, ExtensibleGraphicPath path)
		{
			double dx = operands.NavigateImage();
			path.DisposeNetwork(dx, 0.0);
			operands.AllocateProject();
		}

		/// <summary>
		/// The one value taken becomes the y offset of a line with an x offset of 0.
		/// </summary>
		private void VLineTo(AssemblyManager operands, ExtensibleGraphicPath path)
		{
			double dy = operands.NavigateImage();
			path.DisposeNetwork(0.0, dy);
		}

		/// <summary>
		/// The six values go to ProcessSymbol in the reverse of the order they were taken, so the
		/// last one taken comes first.
		/// </summary>
		private void RRCurveTo(AssemblyManager operands, ExtensibleGraphicPath path)
		{
			double x = operands.NavigateImage();
			double y = operands.NavigateImage();
			double x2 = operands.NavigateImage();
			double y2 = operands.NavigateImage();
			double x3 = operands.NavigateImage();
			double y3 = operands.NavigateImage();
			path.ProcessSymbol(y3, x3, y2, x2, y, x);
			operands.AllocateProject();
		}

		/// <summary>
		/// Issues a curve from six values while at least eight remain, then one line from the last
		/// two. The loop relies on SearchBitmap lowering DisposeDomain; if each call takes one
		/// value, 14 values give two curves and one line.
		/// </summary>
		private void RCurveLine(AssemblyManager operands, ExtensibleGraphicPath path)
		{
			while (operands.DisposeDomain >= 8)
			{
				double x = operands.SearchBitmap();
				double y = operands.SearchBitmap();
				double x2 = operands.SearchBitmap();
				double y2 = operands.SearchBitmap();
				double x3 = operands.SearchBitmap();
				double y3 = operands.SearchBitmap();
				path.ProcessSymbol(x, y, x2, y2, x3, y3);
			}
			double dx = operands.SearchBitmap();
			double dy = operands.SearchBitmap();
			path.DisposeNetwork(dx, dy);
			operands.AllocateProject();
		}

		/// <summary>
		/// Issues a line from two values while at least eight remain, which leaves six for the
		/// closing curve. If each SearchBitmap call takes one value, 12 values give three lines and
		/// then the curve.
		/// </summary>
		private void RLineCurve(AssemblyManager operands, ExtensibleGraphicPath path)
		{
			while (operands.DisposeDomain >= 8)
			{
				double dx = operands.SearchBitmap();
				double dy = operands.SearchBitmap();
				path.DisposeNetwork(dx, dy);
			}
			double x = operands.SearchBitmap();
			double y = operands.SearchBitmap();
			double x2 = operands.SearchBitmap();
			double y2 = operands.SearchBitmap();
			double x3 = operands.SearchBitmap();
			double y3 = operands.SearchBitmap();
			path.ProcessSymbol(x, y, x2, y2, x3, y3);
			operands.AllocateProject();
		}

		/// <summary>
		/// An odd count means there is a leading extra value, used only as the first curve's first
		/// argument. Each round then takes four values and sets the fifth argument to 0.
		/// </summary>
		private void VVCurveTo(AssemblyManager operands, ExtensibleGraphicPath path)
		{
			double dx1 = 0.0;
			if (operands.DisposeDomain % 2 == 1)
			{
				dx1 = operands.SearchBitmap();
			}
			while (operands.DisposeDomain >= 4)
			{
				double x = operands.SearchBitmap();
				double y = operands.SearchBitmap();
				double x2 = operands.SearchBitmap();
				double y2 = operands.SearchBitmap();
				path.ProcessSymbol(dx1, x, y, x2, 0.0, y2);
				// Cleared so that only the first curve gets the leading value.
				dx1 = 0.0;
			}
			operands.AllocateProject();
		}

		/// <summary>
		/// Mirror of VVCurveTo: an odd count supplies a leading value for the first curve's second
		/// argument, and each curve's last argument is 0.
		/// </summary>
		private void HHCurveTo(AssemblyManager operands, ExtensibleGraphicPath path)
		{
			double dy1 = 0.0;
			if (operands.DisposeDomain % 2 == 1)
			{
				dy1 = operands.SearchBitmap();
			}
			while (operands.DisposeDomain >= 4)
			{
				double x = operands.SearchBitmap();
				double y = operands.SearchBitmap();
				double x2 = operands.SearchBitmap();
				double y2 = operands.SearchBitmap();
				path.ProcessSymbol(x, dy1, y, x2, y2, 0.0);
				dy1 = 0.0;
			}
			operands.AllocateProject();
		}

		/// <summary>
		/// Four values make one curve, with zeros as the first and last arguments and the values in
		/// the reverse of the order taken.
		/// </summary>
		private void VHCurveTo(AssemblyManager operands, ExtensibleGraphicPath path)
		{
			double x = operands.NavigateImage();
			double x2 = operands.NavigateImage();
			double y = operands.NavigateImage();
			double y2 = operands.NavigateImage();
			path.ProcessSymbol(0.0, y2, y, x2, x, 0.0);
			operands.AllocateProject();
		}

		/// <summary>
		/// Four values make one curve, with zeros as the second and fifth arguments and the values
		/// again in the reverse of the order taken.
		/// </summary>
		private void HVCurveTo(AssemblyManager operands, ExtensibleGraphicPath path)
		{
			double x = operands.NavigateImage();
			double y = operands.NavigateImage();
			double y2 = operands.NavigateImage();
			double x2 = operands.NavigateImage();
			path.ProcessSymbol(x2, 0.0, y2, y, 0.0, x);
			operands.AllocateProject();
		}

		/// <summary>
		/// Twelve values, taken in order, become two consecutive curves of six values each.
		/// </summary>
		private void Flex(AssemblyManager operands, ExtensibleGraphicPath path)
		{
			double x = operands.SearchBitmap();
			double y = operands.SearchBitmap();
			double x2 = operands.SearchBitmap();
			double y2 = operands.SearchBitmap();
			double x3 = operands.SearchBitmap();
			double y3 = operands.SearchBitmap();
			path.ProcessSymbol(x, y, x2, y2, x3, y3);
			x = operands.SearchBitmap();
			y = operands.SearchBitmap();
			x2 = operands.SearchBitmap();
			y2 = operands.SearchBitmap();
			x3 = operands.SearchBitmap();
			y3 = operands.SearchBitmap();
			path.ProcessSymbol(x, y, x2, y2, x3, y3);
			operands.AllocateProject();
		}

		/// <summary>
		/// Seven values make two curves. The only value placed in a y position is the third one
		/// taken, as the first curve's fourth argument.
		/// </summary>
		private void HFlex(AssemblyManager operands, ExtensibleGraphicPath path)
		{
			double x = operands.SearchBitmap();
			double x2 = operands.SearchBitmap();
			double y = operands.SearchBitmap();
			double x3 = operands.SearchBitmap();
			double y2 = operands.SearchBitmap();
			double y3 = operands.SearchBitmap();
			double x4 = operands.SearchBitmap();
			path.ProcessSymbol(x, 0.0, x2, y, x3, 0.0);
			path.ProcessSymbol(y2, 0.0, y3, 0.0, x4, 0.0);
			operands.AllocateProject();
		}

		/// <summary>
		/// Eleven values: five pairs plus one final value. The final value becomes the last curve's
		/// x when the summed x offsets are larger in magnitude than the summed y offsets, and its y
		/// otherwise. For example, an x sum of 50 and a y sum of -10 give x = last and y = 0; equal
		/// magnitudes choose y.
		/// </summary>
		private void Flex1(AssemblyManager operands, ExtensibleGraphicPath path)
		{
			double dx1 = operands.SearchBitmap();
			double dy1 = operands.SearchBitmap();
			double dx2 = operands.SearchBitmap();
			double dy2 = operands.SearchBitmap();
			double dx3 = operands.SearchBitmap();
			double dy3 = operands.SearchBitmap();
			double dx4 = operands.SearchBitmap();
			double dy4 = operands.SearchBitmap();
			double dx5 = operands.SearchBitmap();
			double dy5 = operands.SearchBitmap();
			double value = dx1 + dx2 + dx3 + dx4 + dx5;
			double value2 = dy1 + dy2 + dy3 + dy4 + dy5;
			double last = operands.SearchBitmap();
			double x = 0.0;
			double y = 0.0;
			if (System.Math.Abs(value) > System.Math.Abs(value2))
			{
				x = last;
			}
			else
			{
				y = last;
			}
			path.ProcessSymbol(dx1, dy1, dx2, dy2, dx3, dy3);
			path.ProcessSymbol(dx4, dy4, dx5, dy5, x, y);
			operands.AllocateProject();
		}

		/// <summary>
		/// Nine values make two curves, with zeros filling the y arguments this form leaves out.
		/// </summary>
		private void HFlex1(AssemblyManager operands, ExtensibleGraphicPath path)
		{
			double dx1 = operands.SearchBitmap();
			double dy1 = operands.SearchBitmap();
			double dx2 = operands.SearchBitmap();
			double dy2 = operands.SearchBitmap();
			double dx3 = operands.SearchBitmap();
			double dx4 = operands.SearchBitmap();
			double dx5 = operands.SearchBitmap();
			double dy5 = operands.SearchBitmap();
			double dx6 = operands.SearchBitmap();
			path.ProcessSymbol(dx1, dy1, dx2, dy2, dx3, 0.0);
			path.ProcessSymbol(dx4, 0.0, dx5, dy5, dx6, 0.0);
			operands.AllocateProject();
		}

		/// <summary>
		/// ClosePath and EndChar both only call CloneView on the path; neither takes operands.
		/// </summary>
		private void ClosePath(AssemblyManager operands, ExtensibleGraphicPath path)
		{
			path.CloneView();
		}

		private void EndChar(AssemblyManager operands, ExtensibleGraphicPath path)
		{
			path.CloneView();
		}

		/// <summary>
		/// Draws a composite glyph. The base glyph runs first, then UpdateNetwork receives the
		/// accent offsets, then the accent glyph runs, all on the same path and stacks. Nothing is
		/// drawn unless both component charstrings are found.
		/// </summary>
		private void Seac(AssemblyManager operands, AssemblyManager postScriptStack, ExtensibleGraphicPath path, Dictionary<int, int> activeSubroutines)
		{
			this.seacDepth++;
			// seacDepth is reset only by SearchBitmap. A component that itself uses seac adds a
			// level, and when the count reaches 8 the request is ignored.
			if (this.seacDepth < 8)
			{
				byte[] accentGlyph;
				byte[] baseGlyph;
				double x;
				double y;
				this.ReadSeacComponents(operands, out accentGlyph, out baseGlyph, out x, out y);
				if (accentGlyph != null && baseGlyph != null)
				{
					this.ExecuteCharString(baseGlyph, 0, operands, postScriptStack, path, activeSubroutines);
					path.UpdateNetwork(x, y);
					this.ExecuteCharString(accentGlyph, 0, operands, postScriptStack, path, activeSubroutines);
				}
				this.seacDepth--;
			}
		}

		/// <summary>
		/// Needs at least four values; with fewer, both outputs stay null and the offsets stay 0.
		/// While five or more values remain, the extras are discarded. Then accent x, accent y,
		/// base code and accent code are taken in that order, and their charstrings are fetched
		/// through EditSymbol.
		/// </summary>
		private void ReadSeacComponents(AssemblyManager operands, out byte[] accentGlyph, out byte[] baseGlyph, out double accentX, out double accentY)
		{
			int accentCode = 0;
			int baseCode = 0;
			accentX = (accentY = 0.0);
			accentGlyph = (baseGlyph = null);
			if (operands.DisposeDomain >= 4)
			{
				while (operands.DisposeDomain >= 5)
				{
					double skipped = operands.SearchBitmap();
				}
				accentX = operands.SearchBitmap();
				accentY = operands.SearchBitmap();
				baseCode = (int)operands.SearchBitmap();
				accentCode = (int)operands.SearchBitmap();
				baseGlyph = this.fontProgram.EditSymbol(baseCode);
				accentGlyph = this.fontProgram.EditSymbol(accentCode);
			}
		}

		/// <summary>
		/// A subroutine ends when the nested ExecuteCharString call runs out of bytes, so this
		/// operator has nothing to do.
		/// </summary>
		private void ReturnFromSubroutine()
		{
		}

		/// <summary>
		/// The index comes from the operand stack. The shared activeSubroutines set holds it for as
		/// long as the nested run lasts, so a call chain that comes back to an active index skips
		/// it instead of recursing without end, while a later, separate call to the same index
		/// still runs. If OrderNode returns null, nothing runs.
		/// </summary>
		private void CallSubroutine(int level, AssemblyManager operands, AssemblyManager postScriptStack, ExtensibleGraphicPath path, Dictionary<int, int> activeSubroutines)
		{
			int subroutineIndex = (int)operands.NavigateImage();
			if (!activeSubroutines.ContainsKey(subroutineIndex))
			{
				activeSubroutines[subroutineIndex] = subroutineIndex;
				byte[] content = this.fontProgram.OrderNode(subroutineIndex);
				if (content != null)
				{
					this.ExecuteCharString(content, level, operands, postScriptStack, path, activeSubroutines);
				}
				activeSubroutines.Remove(subroutineIndex);
			}
		}

		/// <summary>
		/// The first value taken selects the case and the second is the argument count; after that,
		/// each case takes its own fixed number of further values. Numbers other than 0 to 3 take
		/// nothing more.
		/// </summary>
		private void CallOtherSubroutine(AssemblyManager operands, AssemblyManager postScriptStack, ExtensibleGraphicPath path)
		{
			int otherSubroutine = (int)operands.NavigateImage();
			double argumentCount = operands.NavigateImage();
			switch (otherSubroutine)
			{
				// Flex end: three more values are taken. The two recorded curves are drawn if all
				// seven points were collected, flex mode ends, and the two end coordinates are
				// placed on postScriptStack for PopPostScript to return.
				case 0:
					{
						int endY = (int)operands.NavigateImage();
						int endX = (int)operands.NavigateImage();
						double flexHeight = operands.NavigateImage();
						if (this.flexPointCount == 7)
						{
							double x = this.flexPoints[0].X;
							double y = this.flexPoints[0].Y;
							// The second point is added to the first to form the first curve's
							// opening control point; the other five points are used as stored.
							double x2 = x + this.flexPoints[1].X;
							double y2 = y + this.flexPoints[1].Y;
							double x3 = this.flexPoints[2].X;
							double y3 = this.flexPoints[2].Y;
							double x4 = this.flexPoints[3].X;
							double y4 = this.flexPoints[3].Y;
							path.ProcessSymbol(x2, y2, x3, y3, x4, y4);
							x2 = this.flexPoints[4].X;
							y2 = this.flexPoints[4].Y;
							x3 = this.flexPoints[5].X;
							y3 = this.flexPoints[5].Y;
							x4 = this.flexPoints[6].X;
							y4 = this.flexPoints[6].Y;
							path.ProcessSymbol(x2, y2, x3, y3, x4, y4);
						}
						this.inFlex = false;
						this.flexPointCount = 0;
						postScriptStack.CheckTemplate((double)endY);
						postScriptStack.CheckTemplate((double)endX);
						break;
					}
				// Flex start: clears the count so that the next move fills slot 0.
				case 1:
					this.inFlex = true;
					this.flexPointCount = 0;
					break;
				// Advances to the next flex slot; this is the only place where the count grows.
				case 2:
					this.flexPointCount++;
					break;
				// Pushes 3 for a following PopPostScript to read.
				case 3:
					postScriptStack.CheckTemplate(3.0);
					break;
			}
		}

		/// <summary>
		/// Moves one value from postScriptStack onto the operands, or pushes 0 when postScriptStack
		/// is empty.
		/// </summary>
		private void PopPostScript(AssemblyManager operands, AssemblyManager postScriptStack)
		{
			if (postScriptStack.DisposeDomain > 0)
			{
				double value = postScriptStack.NavigateImage();
				operands.CheckTemplate(value);
				return;
			}
			operands.CheckTemplate(0.0);
		}

		/// <summary>
		/// Any nonzero value counts as true, and the result pushed is 1.0 or 0.0.
		/// </summary>
		private void And(AssemblyManager operands)
		{
			double value1 = operands.NavigateImage();
			double value2 = operands.NavigateImage();
			if (value2 != 0.0 && value1 != 0.0)
			{
				operands.CheckTemplate(1.0);
				return;
			}
			operands.CheckTemplate(0.0);
		}

		private void Or(AssemblyManager operands)
		{
			double value1 = operands.NavigateImage();
			double value2 = operands.NavigateImage();
			if (value2 == 0.0 && value1 == 0.0)
			{
				operands.CheckTemplate(0.0);
				return;
			}
			operands.CheckTemplate(1.0);
		}

		/// <summary>
		/// 0 gives 1, and any nonzero value gives 0.
		/// </summary>
		private void Not(AssemblyManager operands)
		{
			double value = operands.NavigateImage();
			if (value == 0.0)
			{
				operands.CheckTemplate(1.0);
				return;
			}
			operands.CheckTemplate(0.0);
		}

		/// <summary>
		/// Exact double comparison: pushes 1.0 only when the two values match.
		/// </summary>
		private void Equal(AssemblyManager operands)
		{
			double value1 = operands.NavigateImage();
			double value2 = operands.NavigateImage();
			if (value2 != value1)
			{
				operands.CheckTemplate(0.0);
				return;
			}
			operands.CheckTemplate(1.0);
		}

		/// <summary>
		/// Takes four values. When the second value taken is greater than the first, the third is
		/// pushed, and otherwise the fourth. For example, v2 = 1, v1 = 2, s2 = 10 and s1 = 20
		/// pushes 10.
		/// </summary>
		private void IfElse(AssemblyManager operands)
		{
			double v2 = operands.NavigateImage();
			double v1 = operands.NavigateImage();
			double s2 = operands.NavigateImage();
			double s1 = operands.NavigateImage();
			if (v1 > v2)
			{
				operands.CheckTemplate(s2);
				return;
			}
			operands.CheckTemplate(s1);
		}

		/// <summary>
		/// The first value taken is the slot and the second is the value. A slot outside 0 to 63
		/// drops the value without notice.
		/// </summary>
		private void Put(AssemblyManager operands)
		{
			int index = (int)operands.NavigateImage();
			double value = operands.NavigateImage();
			if (index >= 0 && index < this.transientArray.Length)
			{
				this.transientArray[index] = value;
			}
		}

		/// <summary>
		/// A slot outside 0 to 63 pushes nothing.
		/// </summary>
		private void Get(AssemblyManager operands)
		{
			int index = (int)operands.NavigateImage();
			if (index >= 0 && index < this.transientArray.Length)
			{
				operands.CheckTemplate(this.transientArray[index]);
			}
		}

		private void Abs(AssemblyManager operands)
		{
			double value = operands.NavigateImage();
			operands.CheckTemplate(Math.Abs(value));
		}

		/// <summary>
		/// Pushes the sum of the two values taken.
		/// </summary>
		private void Add(AssemblyManager operands)
		{
			double value1 = operands.NavigateImage();
			double value2 = operands.NavigateImage();
			operands.CheckTemplate(value2 + value1);
		}

		/// <summary>
		/// The second value taken is the left operand: after taking 7 and then 3, Sub pushes 3 - 7
		/// = -4.
		/// </summary>
		private void Sub(AssemblyManager operands)
		{
			double value1 = operands.NavigateImage();
			double value2 = operands.NavigateImage();
			operands.CheckTemplate(value2 - value1);
		}

		/// <summary>
		/// The first value taken is the divisor, and a divisor of 0 pushes 0 instead of dividing.
		/// Taking 4 and then 10 pushes 2.5.
		/// </summary>
		private void Div(AssemblyManager operands)
		{
			double value1 = operands.NavigateImage();
			double value2 = operands.NavigateImage();
			if (value1 == 0.0)
			{
				operands.CheckTemplate(0.0);
				return;
			}
			operands.CheckTemplate(value2 / value1);
		}

		private void Neg(AssemblyManager operands)
		{
			double value = operands.NavigateImage();
			operands.CheckTemplate(-value);
		}

		/// <summary>
		/// A new Random is created on each call, and its value is narrowed to float. A value of 0
		/// is replaced by 1, so the pushed value lies in (0, 1].
		/// </summary>
		private void PushRandom(AssemblyManager operands)
		{
			double value = (double)((float)new Random().NextDouble());
			if (value == 0.0)
			{
				value = 1.0;
			}
			operands.CheckTemplate(value);
		}

		private void Mul(AssemblyManager operands)
		{
			double value1 = operands.NavigateImage();
			double value2 = operands.NavigateImage();
			operands.CheckTemplate(value2 * value1);
		}

		/// <summary>
		/// Negative inputs are clamped to 0 before the root is taken, and the result is narrowed to
		/// float.
		/// </summary>
		private void Sqrt(AssemblyManager operands)
		{
			double value = operands.NavigateImage();
			if (value < 0.0)
			{
				value = 0.0;
			}
			operands.CheckTemplate((float)System.Math.Sqrt(value));
		}

		private void Drop(AssemblyManager operands)
		{
			operands.NavigateImage();
		}

		/// <summary>
		/// Puts the two taken values back with value1 pushed first, so their order is reversed.
		/// </summary>
		private void Exchange(AssemblyManager operands)
		{
			double value1 = operands.NavigateImage();
			double value2 = operands.NavigateImage();
			operands.CheckTemplate(value1);
			operands.CheckTemplate(value2);
		}

		/// <summary>
		/// Copies an element counted from the end: with 5 values and an index of 2, operands[2] is
		/// pushed. An index below 0, or not less than DisposeDomain, becomes 0 and copies
		/// operands[DisposeDomain - 1].
		/// </summary>
		private void Index(AssemblyManager operands)
		{
			int index = (int)operands.NavigateImage();
			if (index < 0 || index >= operands.DisposeDomain)
			{
				index = 0;
			}
			operands.CheckTemplate(operands[operands.DisposeDomain - index - 1]);
		}

		/// <summary>
		/// Takes the shift, then the count, and passes both to ConnectDrive; a count of 0 or less
		/// does nothing.
		/// </summary>
		private void Roll(AssemblyManager operands)
		{
			int shift = (int)operands.NavigateImage();
			int count = (int)operands.NavigateImage();
			if (count > 0)
			{
				operands.ConnectDrive(count, shift);
			}
		}

		/// <summary>
		/// Pushes the value returned by CloneView onto the operand stack.
		/// </summary>
		private void Duplicate(AssemblyManager operands)
		{
			operands.CheckTemplate(operands.CloneView());
		}

		#endregion
	}
}
