using System;
using System.Collections.Generic;
using MivaFen.Graphics;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Mac
{
	/// <summary>
	/// Provide methods for converting CharString into ExtensibleGraphicPath.
	/// </summary>
	internal class BookmarkFactory
	{
		/// <summary>
		/// Subroutine numbers currently on the call chain. A number is added before its subroutine
		/// runs and removed after, so a subroutine that calls itself, directly or through others,
		/// is skipped instead of recursing without end.
		/// </summary>
		private Dictionary<int, int> subrCallCache;
		/// <summary>
		/// Nesting level of seac calls; ProcessSeac draws nothing once it reaches 8.
		/// </summary>
		private int callDepth;
		private byte[] operandBuffer;
		private ConditionAttribute fontProgram;
		/// <summary>
		/// Storage for put and get; indexes outside 0..63 are ignored by both.
		/// </summary>
		private double[] transientValues;
		private bool flexActive;
		/// <summary>
		/// Seven points collected between the flex start and flex end calls. They become two curves
		/// only when exactly seven were stored.
		/// </summary>
		private PdfPoint[] flexPoints;
		private int flexPointIndex;

		/// <summary>
		/// Initializes a new instance of the BookmarkFactory class.
		/// </summary>
		/// <param name="fontProgram">The font program providing charstrings and subroutines.</param>
		internal BookmarkFactory(ConditionAttribute fontProgram)
		{
			this.fontProgram = fontProgram;
			// Sized once per instance; one instance's state is shared by every call, so it must
			// not convert two glyphs at the same time.
			operandBuffer = new byte[32];
			transientValues = new double[64];
			flexPoints = new PdfPoint[7];
			subrCallCache = new Dictionary<int, int>();
		}

		/// <summary>
		/// Convert charstring into ExtensibleGraphicPath.
		/// </summary>
		/// <param name="glyphIndex">The index of the charstring to convert.</param>
		/// <param name="path">The path receiving the conversion result.</param>
		/// <returns>The glyph definition containing conversion result.</returns>
		internal GlyphDefinition AddFunction(int glyphIndex, ExtensibleGraphicPath path)
		{
			// Returned empty when the index is out of range or there is no charstring, so callers
			// always get a definition and never null.
			GlyphDefinition function = new GlyphDefinition();

			// Only codes 0..255 are converted; higher indexes give an empty definition without
			// touching the path.
			if (glyphIndex >= 256)
			{
				return function;
			}

			byte[] bitmap = fontProgram.CopyBitmap(glyphIndex);

			if (bitmap != null)
			{
				// Per-glyph state is reset here because the fields outlive a single conversion. A
				// flex left open by a previous glyph would otherwise swallow this glyph's moves.
				subrCallCache.Clear();
				path.DisposeAspect();
				callDepth = 0;

				flexActive = false;
				flexPointIndex = 0;

				// Fresh stacks for each glyph. The same two stacks are then shared by every
				// subroutine and seac part of this glyph, so values left by one part are seen by
				// the next.
				PluginCollection argumentsStack = new PluginCollection();
				PluginCollection transientArray = new PluginCollection();

				ParseCharString(bitmap, 0, argumentsStack, transientArray, path, subrCallCache);

				// Coordinates are divided by ClearPane after drawing. With ClearPane 1000, a point
				// at 500 becomes 0.5.
				PdfMatrix matrix = new PdfMatrix(1.0 / fontProgram.ClearPane, 0, 0, 1.0 / fontProgram.ClearPane, 0, 0);
				path.AddFunction(matrix);

				// The path is cloned because the same path object is cleared and reused for the
				// next glyph.
				function.CleanContext.Add(path.CloneRegistry());
			}

			return function;
		}

		/// <summary>
		/// Convert CharString data to ExtensibleGraphicPath.
		/// </summary>
		/// <param name="charString">Array of bytes containing CharString to convert.</param>
		/// <param name="position">CharString reader position passed on to called subroutines.</param>
		/// <param name="argumentsStack">Sets arguments stack to use inside charstring conversion process.</param>
		/// <param name="transientArray">Sets the stack of values returned by other subroutines.</param>
		/// <param name="path">The reference to ExtensibleGraphicPath.</param>
		/// <param name="callerCache">Sets callers cache.</param>
		private void ParseCharString(byte[] charString, int position, PluginCollection argumentsStack, PluginCollection transientArray, ExtensibleGraphicPath path, Dictionary<int, int> callerCache)
		{
			// Handed to the moveto handlers by reference; none of the shown handlers reads or
			// changes it.
			bool nominalWidthParsed = true;

			int v = 0;
			double x = 0;

			for (int i = 0; i < charString.Length; ++i)
			{
				v = charString[i];

				// One-byte number. Bytes 32..246 map to -107..107; for example 139 gives 0 and 246
				// gives 107.
				if (v >= 32 && v <= 246)
				{
					x = v - 139;
					argumentsStack.AddConnection(x);
				}
				else if (v >= 247 && v <= 250)
				{
					// Two-byte positive number. 247 followed by 0 gives 108; 250 followed by 255
					// gives 3*256+255+108 = 1131.
					if (i + 1 < charString.Length)
					{
						int w = charString[i + 1];

						x = (v - 247) * 256 + w + 108;
						argumentsStack.AddConnection(x);
						i++;
					}
					else
					{
						// A truncated number clears the stack and ends this charstring, so nothing
						// after it is drawn.
						argumentsStack.GenerateDisk();

						break;
					}
				}
				else if (v >= 251 && v <= 254)
				{
					// Two-byte negative number, the mirror of the range above: 251 followed by 0
					// gives -108, and 254 followed by 255 gives -1131.
					if (i + 1 < charString.Length)
					{
						int w = charString[i + 1];

						x = -(v - 251) * 256 - w - 108;
						argumentsStack.AddConnection(x);
						i++;
					}
					else
					{
						argumentsStack.GenerateDisk();

						break;
					}
				}
				else
				{
					switch (v)
					{
						// Operators listed here are accepted and ignored. Their operands stay on
						// the stack until the next operator that clears it.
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
							break;

						case 255:

							// Four-byte big-endian signed integer. Bytes FF FF FF FE give -2. When
							// fewer than four bytes remain, the stack is cleared and decoding goes
							// on with the next byte.
							if (i + 4 < charString.Length)
							{
								x = (charString[i + 1] << 24) + (charString[i + 2] << 16) + (charString[i + 3] << 8) + charString[i + 4];
							}
							else
							{
								argumentsStack.GenerateDisk();
								break;
							}

							argumentsStack.AddConnection(x);
							i += 4;

							break;

						case 28:

							if (i + 2 < charString.Length)
							{
								// Two-byte big-endian value read as signed 16 bits through the
								// short cast. Bytes FF FE give -2, and 7F FF gives 32767.
								x = (short)((charString[i + 1] << 8) + charString[i + 2]);
								argumentsStack.AddConnection(x);
								i += 2;
							}
							else
							{
								argumentsStack.GenerateDisk();
							}

							break;

						case 1:
							ProcessHStem(argumentsStack);
							break;

						case 3:
							ProcessVStem(argumentsStack);
							break;

						case 4:
							ProcessVMoveTo(argumentsStack, path, ref nominalWidthParsed);
							break;

						case 5:
							ProcessRLineTo(argumentsStack, path);
							break;

						case 6:
							ProcessHLineTo(argumentsStack, path);
							break;

						case 7:
							ProcessVLineTo(argumentsStack, path);
							break;

						case 8:
							ProcessRRCurveTo(argumentsStack, path);
							break;

						case 9:
							ProcessClosePath(argumentsStack, path);
							break;

						case 10:
							// The subroutine runs on the same stacks and path, so its drawing
							// continues from this charstring's current point.
							ProcessCallSubr(position, argumentsStack, transientArray, path, callerCache);
							break;

						case 11:
							ProcessReturn();
							break;

						case 12:
							// Escape byte. The byte after 12 selects the operator and is always
							// consumed, including unknown selectors, which are skipped.
							if (i + 1 < charString.Length)
							{
								switch (charString[i + 1])
								{
									case 1:
										ProcessVStem3(argumentsStack);
										break;
									case 2:
										ProcessHStem3(argumentsStack);
										break;
									case 6:
										ProcessSeac(argumentsStack, transientArray, path, callerCache);
										break;
									case 7:
										ProcessSbw(argumentsStack, path);
										break;
									case 12:
										ProcessDiv(argumentsStack);
										break;
									case 16:
										ProcessCallOtherSubr(argumentsStack, transientArray, path);
										break;
									case 17:
										ProcessPop(argumentsStack, transientArray);
										break;
									case 33:
										ProcessSetCurrentPoint(argumentsStack, path);
										break;
								}

								i++;
							}
							else
							{
								// A trailing 12 with no selector byte clears the stack.
								argumentsStack.GenerateDisk();
							}

							break;

						case 13:
							ProcessHsbw(argumentsStack, path);
							break;

						case 14:
							ProcessEndChar(argumentsStack, path);
							break;

						case 18:
							ProcessHStem(argumentsStack);
							break;

						case 21:
							ProcessRMoveTo(argumentsStack, path, ref nominalWidthParsed);
							break;

						case 22:
							ProcessHMoveTo(argumentsStack, path, ref nominalWidthParsed);
							break;

						case 30:
							ProcessVHCurveTo(argumentsStack, path);
							break;

						case 31:
							ProcessHVCurveTo(argumentsStack, path);
							break;

						default:
							break;
					}
				}
			}
		}

		/// <summary>
		/// Processes hstem operator.
		/// </summary>
		/// <param name="argumentsStack">The arguments stack.</param>
		private void ProcessHStem(PluginCollection argumentsStack)
		{
			double dy1 = argumentsStack.EditEditor();

			double dx = argumentsStack.EditEditor();

			argumentsStack.GenerateDisk();
		}

		/// <summary>
		/// Processes hstem3 operator.
		/// </summary>
		/// <param name="argumentsStack">The stack containing arguments to process operator.</param>
		private void ProcessHStem3(PluginCollection argumentsStack)
		{
			double dya = argumentsStack.EditEditor();

			double dxb = argumentsStack.EditEditor();

			double dyb = argumentsStack.EditEditor();

			double dxc = argumentsStack.EditEditor();

			double dyc = argumentsStack.EditEditor();

			double dxd = argumentsStack.EditEditor();

			argumentsStack.GenerateDisk();
		}

		/// <summary>
		/// Processes vstem operator.
		/// </summary>
		/// <param name="argumentsStack">The stack containing arguments to process operator.</param>
		private void ProcessVStem(PluginCollection argumentsStack)
		{
			double dy = argumentsStack.EditEditor();

			double dx = argumentsStack.EditEditor();

			argumentsStack.GenerateDisk();
		}

		/// <summary>
		/// Processes vstem3 operator.
		/// </summary>
		/// <param name="argumentsStack">The stack containing arguments to process operator.</param>
		private void ProcessVStem3(PluginCollection argumentsStack)
		{
			argumentsStack.EditEditor();

			double dya = argumentsStack.EditEditor();

			argumentsStack.EditEditor();

			double dyb = argumentsStack.EditEditor();

			argumentsStack.EditEditor();

			double dyc = argumentsStack.EditEditor();

			argumentsStack.GenerateDisk();
		}

		/// <summary>
		/// Processes counter mask operands and clears the arguments stack.
		/// </summary>
		/// <returns>The number of mask bytes.</returns>
		private int ProcessCounterMask(PluginCollection argumentsStack, ref int stemCount, ref bool nominalWidthParsed)
		{
			int blendCount = 0;

			if (argumentsStack.ListTreeNode > 0)
			{
				ProcessVStem(argumentsStack);
			}

			if (stemCount > 0)
			{
				// One mask byte for every eight stems, rounded up. 8 stems need 1 byte, 9 need 2,
				// and 0 stems need none.
				blendCount = (stemCount - 1) / 8 + 1;
			}

			argumentsStack.GenerateDisk();

			return blendCount;
		}

		/// <summary>
		/// This method used to parse mask operands for hstem, vstem, hstemh, vstemh operators.
		/// </summary>
		/// <returns>The number of additional bytes.</returns>
		private int ProcessHintMask(PluginCollection argumentsStack, ref int stemCount, ref bool nominalWidthParsed)
		{
			int count = 0;

			// has more than strictly needed operands.
			if (argumentsStack.ListTreeNode > 0)
			{
				ProcessVStem(argumentsStack);
			}

			if (stemCount > 0)
			{
				count = (stemCount - 1) / 8 + 1;
			}

			argumentsStack.GenerateDisk();

			return count;
		}

		/// <summary>
		/// Processes setcurrentpoint operator.
		/// </summary>
		/// <param name="argumentsStack">The stack containing arguments to process operator.</param>
		private void ProcessSetCurrentPoint(PluginCollection argumentsStack, ExtensibleGraphicPath path)
		{
			double dy = argumentsStack.EditEditor();

			double dx = argumentsStack.EditEditor();

			argumentsStack.GenerateDisk();
		}

		/// <summary>
		/// Processes hsbw operator.
		/// </summary>
		/// <param name="argumentsStack">The stack containing arguments to process operator.</param>
		private void ProcessHsbw(PluginCollection argumentsStack, ExtensibleGraphicPath path)
		{
			double wx = argumentsStack.EditEditor();

			double sbx = argumentsStack.EditEditor();

			// The side bearing becomes the starting point, so every later relative move is
			// measured from it.
			path.ExitDirectory(sbx, 0);

			argumentsStack.GenerateDisk();
		}

		/// <summary>
		/// Processes sbw operator.
		/// </summary>
		/// <param name="argumentsStack">The stack containing arguments to process operator.</param>
		private void ProcessSbw(PluginCollection argumentsStack, ExtensibleGraphicPath path)
		{
			argumentsStack.EditEditor();

			double wx = argumentsStack.EditEditor();

			double sby = argumentsStack.EditEditor();

			double sbx = argumentsStack.EditEditor();

			// sbw sets both side bearing coordinates as the start point. The first value taken and
			// the width are not used.
			path.ExitDirectory(sbx, sby);

			argumentsStack.GenerateDisk();
		}

		/// <summary>
		/// Processes rmoveto operator.
		/// </summary>
		/// <param name="argumentsStack">The stack containing arguments to process operator.</param>
		private void ProcessRMoveTo(PluginCollection argumentsStack, ExtensibleGraphicPath path, ref bool nominalWidthParsed)
		{
			double dy = argumentsStack.EditEditor();

			double dx = argumentsStack.EditEditor();

			// While a flex is being collected, moves are recorded as flex points instead of being
			// drawn. Indexes outside 0..6 fall through to a real move.
			if (flexActive && flexPointIndex >= 0 && flexPointIndex < 7)
			{
				flexPoints[flexPointIndex] = new PdfPoint();

				flexPoints[flexPointIndex].X = dx;
				flexPoints[flexPointIndex].Y = dy;
			}
			else
			{
				path.ShowAddin(dx, dy);
			}

			argumentsStack.GenerateDisk();
		}

		/// <summary>
		/// Processes hmoveto operator.
		/// </summary>
		/// <param name="argumentsStack">The stack containing arguments to process operator.</param>
		private void ProcessHMoveTo(PluginCollection argumentsStack, ExtensibleGraphicPath path, ref bool nominalWidthParsed)
		{
			double dx = argumentsStack.EditEditor();

			if (flexActive && flexPointIndex >= 0 && flexPointIndex < 7)
			{
				flexPoints[flexPointIndex] = new PdfPoint();

				flexPoints[flexPointIndex].X = (float)dx;
				flexPoints[flexPointIndex].Y = 0;
			}
			else
			{
				path.ShowAddin(dx, 0);
			}

			argumentsStack.GenerateDisk();
		}

		/// <summary>
		/// Processes vmoveto operator.
		/// </summary>
		/// <param name="argumentsStack">The stack containing arguments to process operator.</param>
		private void ProcessVMoveTo(PluginCollection argumentsStack, ExtensibleGraphicPath path, ref bool nominalWidthParsed)
		{
			double dy = argumentsStack.EditEditor();

			if (flexActive && flexPointIndex >= 0 && flexPointIndex < 7)
			{
				flexPoints[flexPointIndex] = new PdfPoint();

				flexPoints[flexPointIndex].X = 0;
				flexPoints[flexPointIndex].Y = dy;
			}
			else
			{
				path.ShowAddin(0, dy);
			}

			argumentsStack.GenerateDisk();
		}

		/// <summary>
		/// Processes rlineto operator.
		/// </summary>
		/// <param name="argumentsStack">The stack containing arguments to process operator.</param>
		private void ProcessRLineTo(PluginCollection argumentsStack, ExtensibleGraphicPath path)
		{
			double dy = argumentsStack.EditEditor();

			double dx = argumentsStack.EditEditor();

			path.RebuildClient(dx, dy);

			argumentsStack.GenerateDisk();
		}

		/// <summary>
		/// Processes hlineto operator.
		/// </summary>
		/// <param name="argumentsStack">The stack containing arguments to process operator.</param>
		private void ProcessHLineTo(PluginCollection argumentsStack, ExtensibleGraphicPath path)
		{
			double dx = argumentsStack.EditEditor();

			path.RebuildClient(dx, 0);

			argumentsStack.GenerateDisk();
		}

		/// <summary>
		/// Processes vlineto operator.
		/// </summary>
		/// <param name="argumentsStack">The stack containing arguments to process operator.</param>
		private void ProcessVLineTo(PluginCollection argumentsStack, ExtensibleGraphicPath path)
		{
			// Unlike the other line operators, this one leaves the arguments stack uncleared.
			double dy = argumentsStack.EditEditor();
			path.RebuildClient(0, dy);
		}

		/// <summary>
		/// Processes rrcurveto operator.
		/// </summary>
		/// <param name="argumentsStack">The stack containing arguments to process operator.</param>
		private void ProcessRRCurveTo(PluginCollection argumentsStack, ExtensibleGraphicPath path)
		{
			double dy3 = argumentsStack.EditEditor();

			double dx3 = argumentsStack.EditEditor();

			double dy2 = argumentsStack.EditEditor();

			double dx2 = argumentsStack.EditEditor();

			double dy1 = argumentsStack.EditEditor();

			double dx1 = argumentsStack.EditEditor();

			path.IncreaseTreeNode(dx1, dy1, dx2, dy2, dx3, dy3);

			argumentsStack.GenerateDisk();
		}

		/// <summary>
		/// Processes rcurveline operator.
		/// </summary>
		/// <param name="argumentsStack">The stack containing arguments to process operator.</param>
		private void ProcessRCurveLine(PluginCollection argumentsStack, ExtensibleGraphicPath path)
		{
			// Each pass takes six values for one curve. The remaining two are the closing line.
			while (argumentsStack.ListTreeNode >= 8)
			{
				double dxa = argumentsStack.AddFunction();
				double dya = argumentsStack.AddFunction();

				double dxb = argumentsStack.AddFunction();
				double dyb = argumentsStack.AddFunction();

				double dxc = argumentsStack.AddFunction();
				double dyc = argumentsStack.AddFunction();

				path.IncreaseTreeNode(dxa, dya, dxb, dyb, dxc, dyc);
			}

			double dx = argumentsStack.AddFunction();
			double dy = argumentsStack.AddFunction();

			path.RebuildClient(dx, dy);

			argumentsStack.GenerateDisk();
		}

		/// <summary>
		/// Processes rlinecurve operator.
		/// </summary>
		/// <param name="argumentsStack">The stack containing arguments to process operator.</param>
		private void ProcessRLineCurve(PluginCollection argumentsStack, ExtensibleGraphicPath path)
		{
			// Each pass takes two values for one line. The final six are the closing curve.
			while (argumentsStack.ListTreeNode >= 8)
			{
				double dx = argumentsStack.AddFunction();
				double dy = argumentsStack.AddFunction();

				path.RebuildClient(dx, dy);
			}

			double dxa = argumentsStack.AddFunction();
			double dya = argumentsStack.AddFunction();

			double dxb = argumentsStack.AddFunction();
			double dyb = argumentsStack.AddFunction();

			double dxc = argumentsStack.AddFunction();
			double dyc = argumentsStack.AddFunction();

			path.IncreaseTreeNode(dxa, dya, dxb, dyb, dxc, dyc);

			argumentsStack.GenerateDisk();
		}

		/// <summary>
		/// Processes vvcurveto operator.
		/// </summary>
		/// <param name="argumentsStack">The stack containing arguments to process operator.</param>
		private void ProcessVVCurveTo(PluginCollection argumentsStack, ExtensibleGraphicPath path)
		{
			double dx = 0;

			// An odd count means a leading dx that applies only to the first curve. It is reset to
			// 0 after use.
			if (argumentsStack.ListTreeNode % 2 == 1)
			{
				dx = argumentsStack.AddFunction();
			}

			while (argumentsStack.ListTreeNode >= 4)
			{
				double dya = argumentsStack.AddFunction();

				double dxb = argumentsStack.AddFunction();
				double dyb = argumentsStack.AddFunction();

				double dyc = argumentsStack.AddFunction();

				path.IncreaseTreeNode(dx, dya, dxb, dyb, 0, dyc);

				dx = 0;
			}

			argumentsStack.GenerateDisk();
		}

		/// <summary>
		/// Processes hhcurveto operator.
		/// </summary>
		/// <param name="argumentsStack">The stack containing arguments to process operator.</param>
		private void ProcessHHCurveTo(PluginCollection argumentsStack, ExtensibleGraphicPath path)
		{
			double dy = 0;

			// An odd count means a leading dy that applies only to the first curve. It is reset to
			// 0 after use.
			if (argumentsStack.ListTreeNode % 2 == 1)
			{
				dy = argumentsStack.AddFunction();
			}

			while (argumentsStack.ListTreeNode >= 4)
			{
				double dxa = argumentsStack.AddFunction();

				double dxb = argumentsStack.AddFunction();
				double dyb = argumentsStack.AddFunction();

				double dxc = argumentsStack.AddFunction();

				path.IncreaseTreeNode(dxa, dy, dxb, dyb, dxc, 0);

				dy = 0;
			}

			argumentsStack.GenerateDisk();
		}

		/// <summary>
		/// Processes vhcurveto operator.
		/// </summary>
		/// <param name="argumentsStack">The stack containing arguments to process operator.</param>
		private void ProcessVHCurveTo(PluginCollection argumentsStack, ExtensibleGraphicPath path)
		{
			double dy3 = argumentsStack.EditEditor();

			double dy2 = argumentsStack.EditEditor();

			double dx2 = argumentsStack.EditEditor();

			double dx1 = argumentsStack.EditEditor();

			path.IncreaseTreeNode(0, dx1, dx2, dy2, dy3, 0);

			argumentsStack.GenerateDisk();
		}

		/// <summary>
		/// Processes hvcurveto operator.
		/// </summary>
		/// <param name="argumentsStack">The stack containing arguments to process operator.</param>
		private void ProcessHVCurveTo(PluginCollection argumentsStack, ExtensibleGraphicPath path)
		{
			double dxd = argumentsStack.EditEditor();

			double dyd = argumentsStack.EditEditor();

			double dx = argumentsStack.EditEditor();

			double dy = argumentsStack.EditEditor();

			path.IncreaseTreeNode(dy, 0, dx, dyd, 0, dxd);

			argumentsStack.GenerateDisk();
		}

		/// <summary>
		/// Processes flex operator.
		/// </summary>
		/// <param name="argumentsStack">The stack containing arguments to process operator.</param>
		private void ProcessFlex(PluginCollection argumentsStack, ExtensibleGraphicPath path)
		{
			double dx2 = argumentsStack.AddFunction();

			double dy2 = argumentsStack.AddFunction();

			double dx3 = argumentsStack.AddFunction();

			double dy3 = argumentsStack.AddFunction();

			double dx4 = argumentsStack.AddFunction();
			double dy4 = argumentsStack.AddFunction();

			path.IncreaseTreeNode(dx2, dy2, dx3, dy3, dx4, dy4);

			dx2 = argumentsStack.AddFunction();

			dy2 = argumentsStack.AddFunction();

			dx3 = argumentsStack.AddFunction();

			dy3 = argumentsStack.AddFunction();

			dx4 = argumentsStack.AddFunction();
			dy4 = argumentsStack.AddFunction();

			path.IncreaseTreeNode(dx2, dy2, dx3, dy3, dx4, dy4);

			argumentsStack.GenerateDisk();
		}

		/// <summary>
		/// Processes hflex operator.
		/// </summary>
		/// <param name="argumentsStack">The stack containing arguments to process operator.</param>
		private void ProcessHFlex(PluginCollection argumentsStack, ExtensibleGraphicPath path)
		{
			double dx1 = argumentsStack.AddFunction();

			double dx2 = argumentsStack.AddFunction();

			double dy2 = argumentsStack.AddFunction();

			double dx3 = argumentsStack.AddFunction();

			double dx4 = argumentsStack.AddFunction();

			double dx5 = argumentsStack.AddFunction();

			double dx6 = argumentsStack.AddFunction();

			path.IncreaseTreeNode(dx1, 0, dx2, dy2, dx3, 0);

			path.IncreaseTreeNode(dx4, 0, dx5, 0, dx6, 0);

			argumentsStack.GenerateDisk();
		}

		/// <summary>
		/// Processes flex1 operator.
		/// </summary>
		/// <param name="argumentsStack">The stack containing arguments to process operator.</param>
		private void ProcessFlex1(PluginCollection argumentsStack, ExtensibleGraphicPath path)
		{
			double dx2 = argumentsStack.AddFunction();

			double dy2 = argumentsStack.AddFunction();

			double dx3 = argumentsStack.AddFunction();

			double dy3 = argumentsStack.AddFunction();

			double dx4 = argumentsStack.AddFunction();

			double dy4 = argumentsStack.AddFunction();

			double dx5 = argumentsStack.AddFunction();

			double dy5 = argumentsStack.AddFunction();

			double dx6 = argumentsStack.AddFunction();

			double dy6 = argumentsStack.AddFunction();

			double sum0X = dx2 + dx3 + dx4 + dx5 + dx6;
			double sum0Y = dy2 + dy3 + dy4 + dy5 + dy6;

			double d61 = argumentsStack.AddFunction();
			double d62 = 0;
			double d63 = 0;

			// The last value becomes the final x offset when the horizontal extent of the five
			// offsets is larger, otherwise the final y offset. With sums (300, 20), a last value
			// of 50 becomes (50, 0).
			if (Math.Abs(sum0X) > Math.Abs(sum0Y))
			{
				d62 = d61;
			}
			else
			{
				d63 = d61;
			}

			path.IncreaseTreeNode(dx2, dy2, dx3, dy3, dx4, dy4);

			path.IncreaseTreeNode(dx5, dy5, dx6, dy6, d62, d63);

			argumentsStack.GenerateDisk();
		}

		/// <summary>
		/// Processes hflex1 operator.
		/// </summary>
		/// <param name="argumentsStack">The stack containing arguments to process operator.</param>
		private void ProcessHFlex1(PluginCollection argumentsStack, ExtensibleGraphicPath path)
		{
			double dx1 = argumentsStack.AddFunction();

			double dy1 = argumentsStack.AddFunction();

			double dx2 = argumentsStack.AddFunction();

			double dy2 = argumentsStack.AddFunction();

			double dx3 = argumentsStack.AddFunction();

			double dx4 = argumentsStack.AddFunction();

			double dx5 = argumentsStack.AddFunction();

			double dy5 = argumentsStack.AddFunction();

			double dx6 = argumentsStack.AddFunction();

			path.IncreaseTreeNode(dx1, dy1, dx2, dy2, dx3, 0);

			path.IncreaseTreeNode(dx4, 0, dx5, dy5, dx6, 0);

			argumentsStack.GenerateDisk();
		}

		/// <summary>
		/// Processes closepath operator.
		/// </summary>
		/// <param name="argumentsStack">Stack containing arguments to operator processing.</param>
		private void ProcessClosePath(PluginCollection argumentsStack, ExtensibleGraphicPath path)
		{
			path.CleanEditor();
		}

		/// <summary>
		/// Processes endchar operator.
		/// </summary>
		/// <param name="argumentsStack">The stack containing arguments to process operator.</param>
		private void ProcessEndChar(PluginCollection argumentsStack, ExtensibleGraphicPath path)
		{
			path.CleanEditor();
		}

		/// <summary>
		/// Processes seac operator.
		/// </summary>
		private void ProcessSeac(PluginCollection argumentsStack, PluginCollection transientArray, ExtensibleGraphicPath path, Dictionary<int, int> callerCache)
		{
			// The depth limit stops accented characters whose parts are themselves accented from
			// nesting without end.
			callDepth++;

			if (callDepth >= 8)
			{
				return;
			}

			byte[] subr1 = null;
			byte[] subr2 = null;

			double value1 = 0;
			double value2 = 0;

			ReadSeacArguments(argumentsStack, out subr1, out subr2, out value1, out value2);

			// Both parts must be found, or nothing is drawn. The base is drawn first, then the
			// path is offset, then the accent is drawn.
			if (subr1 != null && subr2 != null)
			{
				ParseCharString(subr2, 0, argumentsStack, transientArray, path, callerCache);

				path.DisableFile(value1, value2);

				ParseCharString(subr1, 0, argumentsStack, transientArray, path, callerCache);
			}

			callDepth--;
		}

		/// <summary>
		/// Reads the arguments of the seac operator.
		/// </summary>
		/// <param name="argumentsStack">Stack containing arguments to operator processing.</param>
		/// <param name="accentCharString">The accent charstring.</param>
		/// <param name="baseCharString">The base charstring.</param>
		/// <param name="offsetX">The horizontal offset of the accent.</param>
		/// <param name="offsetY">The vertical offset of the accent.</param>
		private void ReadSeacArguments(PluginCollection argumentsStack, out byte[] accentCharString, out byte[] baseCharString, out double offsetX, out double offsetY)
		{
			int bitmapIndex = 0;
			int bitmapCount = 0;

			offsetX = offsetY = 0;

			accentCharString = baseCharString = null;

			if (argumentsStack.ListTreeNode >= 4)
			{
				// Only the last four values count; anything beyond them is discarded. With fewer
				// than four, both outputs stay null.
				while (argumentsStack.ListTreeNode >= 5)
				{
					double dummy = argumentsStack.AddFunction();
				}

				offsetX = argumentsStack.AddFunction();

				offsetY = argumentsStack.AddFunction();

				bitmapIndex = (int)argumentsStack.AddFunction();

				bitmapCount = (int)argumentsStack.AddFunction();

				// The third value read picks the base and the fourth picks the accent, matching
				// the out parameter names.
				baseCharString = fontProgram.DisconnectGroup(bitmapIndex);

				accentCharString = fontProgram.DisconnectGroup(bitmapCount);
			}
		}

		/// <summary>
		/// Processes return operator.
		/// </summary>
		private void ProcessReturn()
		{
			// stops execution of charstring which is called by callsubr.
			// if charstring that returns data is not called by callsubr
			// it has no sense.
		}

		/// <summary>
		/// Processes callsubr operator.
		/// </summary>
		private void ProcessCallSubr(int position, PluginCollection argumentsStack, PluginCollection transientArray, ExtensibleGraphicPath path, Dictionary<int, int> callerCache)
		{
			int subrNumber = (int)argumentsStack.EditEditor();

			// A subroutine already running on this chain is skipped, which stops direct or
			// indirect recursion.
			if (callerCache.ContainsKey(subrNumber))
			{
				return;
			}

			callerCache[subrNumber] = subrNumber;

			byte[] bitmap = fontProgram.IncreaseToolbox(subrNumber);

			if (bitmap != null)
			{
				ParseCharString(bitmap, position, argumentsStack, transientArray, path, callerCache);
			}

			// Removed after the call so the same subroutine can run again later in sequence; only
			// nesting is blocked.
			bool dummy = callerCache.Remove(subrNumber);
		}

		/// <summary>
		/// Processes callothersubr operator.
		/// </summary>
		/// <param name="argumentsStack">Stack containing arguments to operator processing.</param>
		private void ProcessCallOtherSubr(PluginCollection argumentsStack, PluginCollection transientArray, ExtensibleGraphicPath path)
		{
			int othersIndex = (int)argumentsStack.EditEditor();

			double parameterCount = argumentsStack.EditEditor();

			switch (othersIndex)
			{
				// flex ends
				case 0:
					{
						int return1 = (int)argumentsStack.EditEditor();
						int return2 = (int)argumentsStack.EditEditor();

						double dummy = argumentsStack.EditEditor();

						// The first two flex points add up to the first curve's first offset, so 7
						// stored points give exactly two curves. With any other count, no curve is
						// drawn, but flex mode still ends.
						if (flexPointIndex == 7)
						{
							double dx1 = flexPoints[0].X;
							double dy1 = flexPoints[0].Y;

							double dx2 = dx1 + flexPoints[1].X;
							double dy2 = dy1 + flexPoints[1].Y;

							double dx3 = flexPoints[2].X;
							double dy3 = flexPoints[2].Y;

							double dx4 = flexPoints[3].X;
							double dy4 = flexPoints[3].Y;

							path.IncreaseTreeNode(dx2, dy2, dx3, dy3, dx4, dy4);

							dx2 = flexPoints[4].X;
							dy2 = flexPoints[4].Y;

							dx3 = flexPoints[5].X;
							dy3 = flexPoints[5].Y;

							dx4 = flexPoints[6].X;
							dy4 = flexPoints[6].Y;

							path.IncreaseTreeNode(dx2, dy2, dx3, dy3, dx4, dy4);
						}

						flexActive = false;
						flexPointIndex = 0;

						// These two values are pushed for the following pop operators to pick up.
						transientArray.AddConnection(return1);
						transientArray.AddConnection(return2);

						break;
					}

				// flex begins
				case 1:
					{
						// From here until flex ends, moveto operators store points instead of
						// moving the pen.
						flexActive = true;
						flexPointIndex = 0;

						break;
					}

				// flex hint collect
				case 2:

					// Moves to the next slot, so the next moveto fills a new flex point.
					flexPointIndex++;

					break;

				case 3:
					{
						transientArray.AddConnection(3d);
						break;
					}
			}
		}

		/// <summary>
		/// Processes pop operator.
		/// </summary>
		/// <param name="argumentsStack">Stack containing arguments to operator processing.</param>
		/// <param name="transientArray">Array elements for operations.</param>
		private void ProcessPop(PluginCollection argumentsStack, PluginCollection transientArray)
		{
			// Popping from an empty transient array pushes 0, so the following code still finds a
			// value.
			if (transientArray.ListTreeNode > 0)
			{
				double v = transientArray.EditEditor();

				argumentsStack.AddConnection(v);
			}
			else
			{
				argumentsStack.AddConnection(0);
			}
		}

		/// <summary>
		/// Processes and operator.
		/// </summary>
		/// <param name="argumentsStack">Stack containing arguments to operator processing.</param>
		private void ProcessAnd(PluginCollection argumentsStack)
		{
			double value1 = argumentsStack.EditEditor();
			double value2 = argumentsStack.EditEditor();

			if (value1 == 0 || value2 == 0)
			{
				argumentsStack.AddConnection(0);
			}
			else
			{
				argumentsStack.AddConnection(1);
			}
		}

		/// <summary>
		/// Processes or operator.
		/// </summary>
		/// <param name="argumentsStack">Stack containing arguments to operator processing.</param>
		private void ProcessOr(PluginCollection argumentsStack)
		{
			double value1 = argumentsStack.EditEditor();
			double value2 = argumentsStack.EditEditor();

			if (value1 != 0 || value2 != 0)
			{
				argumentsStack.AddConnection(1);
			}
			else
			{
				argumentsStack.AddConnection(0);
			}
		}

		/// <summary>
		/// Processes not operator.
		/// </summary>
		/// <param name="argumentsStack">Stack containing arguments to operator processing.</param>
		private void ProcessNot(PluginCollection argumentsStack)
		{
			double value = argumentsStack.EditEditor();

			if (value == 0)
			{
				argumentsStack.AddConnection(1);
			}
			else
			{
				argumentsStack.AddConnection(0);
			}
		}

		/// <summary>
		/// Processes eq operator.
		/// </summary>
		/// <param name="argumentsStack">Stack containing arguments to operator processing.</param>
		private void ProcessEq(PluginCollection argumentsStack)
		{
			double v1 = argumentsStack.EditEditor();
			double v2 = argumentsStack.EditEditor();

			if (v2 == v1)
			{
				argumentsStack.AddConnection(1);
			}
			else
			{
				argumentsStack.AddConnection(0);
			}
		}

		/// <summary>
		/// Processes ifelse operator.
		/// </summary>
		/// <param name="argumentsStack">Stack containing arguments to operator processing.</param>
		private void ProcessIfElse(PluginCollection argumentsStack)
		{
			double v1 = argumentsStack.EditEditor();
			double v2 = argumentsStack.EditEditor();
			double v3 = argumentsStack.EditEditor();
			double v4 = argumentsStack.EditEditor();

			// Pushes v4 when v2 <= v1, otherwise v3. For inputs 5, 3, 2, 9 in reading order, 3 <=
			// 5, so 9 is pushed.
			if (v2 <= v1)
			{
				argumentsStack.AddConnection(v4);
			}
			else
			{
				argumentsStack.AddConnection(v3);
			}
		}

		/// <summary>
		/// Processes put operator.
		/// </summary>
		/// <param name="argumentsStack">Stack containing arguments to operator processing.</param>
		private void ProcessPut(PluginCollection argumentsStack)
		{
			int index = (int)argumentsStack.EditEditor();
			double value = argumentsStack.EditEditor();
			if (index >= 0 && index < transientValues.Length)
			{
				transientValues[index] = value;
			}
		}

		/// <summary>
		/// Processes get operator.
		/// </summary>
		/// <param name="argumentsStack">Stack containing arguments to operator processing.</param>
		private void ProcessGet(PluginCollection argumentsStack)
		{
			int index = (int)argumentsStack.EditEditor();
			// For an index outside 0..63, nothing is pushed, so the stack ends up one value
			// shorter.
			if (index >= 0 && index < transientValues.Length)
			{
				argumentsStack.AddConnection(transientValues[index]);
			}
		}

		/// <summary>
		/// Processes abs operator.
		/// </summary>
		/// <param name="argumentsStack">Stack containing arguments to operator processing.</param>
		private void ProcessAbs(PluginCollection argumentsStack)
		{
			double v = argumentsStack.EditEditor();
			argumentsStack.AddConnection(Math.Abs(v));
		}

		/// <summary>
		/// Processes add operator.
		/// </summary>
		/// <param name="argumentsStack">Stack containing arguments to operator processing.</param>
		private void ProcessAdd(PluginCollection argumentsStack)
		{
			double value1 = argumentsStack.EditEditor();
			double value2 = argumentsStack.EditEditor();

			argumentsStack.AddConnection(value2 + value1);
		}

		/// <summary>
		/// Processes sub operator.
		/// </summary>
		/// <param name="argumentsStack">Stack containing arguments to operator processing.</param>
		private void ProcessSub(PluginCollection argumentsStack)
		{
			double value1 = argumentsStack.EditEditor();
			double value2 = argumentsStack.EditEditor();

			argumentsStack.AddConnection(value2 - value1);
		}

		/// <summary>
		/// Processes div operator.
		/// </summary>
		/// <param name="argumentsStack">Stack containing arguments to operator processing.</param>
		private void ProcessDiv(PluginCollection argumentsStack)
		{
			double v1 = argumentsStack.EditEditor();
			double v2 = argumentsStack.EditEditor();

			// Dividing by zero pushes 0 instead of infinity.
			if (v1 == 0)
			{
				argumentsStack.AddConnection(0);
			}
			else
			{
				argumentsStack.AddConnection(v2 / v1);
			}
		}

		/// <summary>
		/// Processes neg operator.
		/// </summary>
		/// <param name="argumentsStack">Stack containing arguments to operator processing.</param>
		private void ProcessNeg(PluginCollection argumentsStack)
		{
			double v = argumentsStack.EditEditor();
			argumentsStack.AddConnection(-v);
		}

		/// <summary>
		/// Processes random operator.
		/// </summary>
		/// <param name="argumentsStack">Stack containing arguments to operator processing.</param>
		private void ProcessRandom(PluginCollection argumentsStack)
		{
			double result = (float)new Random().NextDouble();

			// A zero result is replaced by 1, so the pushed value always lies in (0, 1].
			if (result == 0)
			{
				result = 1;
			}
			argumentsStack.AddConnection(result);
		}

		/// <summary>
		/// Processes mul operator.
		/// </summary>
		/// <param name="argumentsStack">Stack containing arguments to operator processing.</param>
		private void ProcessMul(PluginCollection argumentsStack)
		{
			double value1 = argumentsStack.EditEditor();
			double value2 = argumentsStack.EditEditor();

			argumentsStack.AddConnection(value2 * value1);
		}

		/// <summary>
		/// Processes sqrt operator.
		/// </summary>
		/// <param name="argumentsStack">Stack containing arguments to operator processing.</param>
		private void ProcessSqrt(PluginCollection argumentsStack)
		{
			double value = argumentsStack.EditEditor();

			// Negative input is clamped to 0, so the result is never NaN.
			if (value < 0)
			{
				value = 0;
			}

			argumentsStack.AddConnection((float)Math.Sqrt(value));
		}

		/// <summary>
		/// Processes drop operator.
		/// </summary>
		/// <param name="argumentsStack">Stack containing arguments to operator processing.</param>
		private void ProcessDrop(PluginCollection argumentsStack)
		{
			double value = argumentsStack.EditEditor();
		}

		/// <summary>
		/// Processes exch operator.
		/// </summary>
		/// <param name="argumentsStack">Stack containing arguments to operator processing.</param>
		private void ProcessExch(PluginCollection argumentsStack)
		{
			double value1 = argumentsStack.EditEditor();
			double value2 = argumentsStack.EditEditor();
			argumentsStack.AddConnection(value1);
			argumentsStack.AddConnection(value2);
		}

		/// <summary>
		/// Processes index operator.
		/// </summary>
		/// <param name="argumentsStack">Stack containing arguments to operator processing.</param>
		private void ProcessIndex(PluginCollection argumentsStack)
		{
			int index = (int)argumentsStack.EditEditor();

			// An index out of range is treated as 0, which copies the top value.
			if (index < 0 || index >= argumentsStack.ListTreeNode)
			{
				index = 0;
			}

			argumentsStack.AddConnection(argumentsStack[argumentsStack.ListTreeNode - index - 1]);
		}

		/// <summary>
		/// Processes roll operator.
		/// </summary>
		/// <param name="argumentsStack">Stack containing arguments to operator processing.</param>
		private void ProcessRoll(PluginCollection argumentsStack)
		{
			int value1 = (int)argumentsStack.EditEditor();
			int value2 = (int)argumentsStack.EditEditor();

			// A count of zero or less leaves the stack as it is.
			if (value2 > 0)
			{
				argumentsStack.SearchAspect(value2, value1);
			}
		}

		/// <summary>
		/// Processes dup operator.
		/// </summary>
		/// <param name="argumentsStack">Stack containing arguments to operator processing.</param>
		private void ProcessDup(PluginCollection argumentsStack)
		{
			argumentsStack.AddConnection(argumentsStack.CleanEditor());
		}
	}
}
