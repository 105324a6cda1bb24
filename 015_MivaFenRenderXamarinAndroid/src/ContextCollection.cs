/*
 * Turns a glyph's charstring, in the Type 2 byte encoding, into an outline path: Disconnect
 * resolves the glyph index, fetches its bytes from fontData and runs ExecuteCharString.
 * ExecuteCharString decodes numbers onto a DriveDesigner operand stack and sends each operator
 * byte to a handler. Path handlers take their operands off that stack and add moves, lines and
 * curves to one GraphicPath; the subroutine and accent handlers feed nested byte arrays back into
 * ExecuteCharString. The glyph's stack, stem counter and path pass through every nested call,
 * while callDepth and the transient array are instance fields kept across calls and glyphs. When
 * interpretation ends, Disconnect moves the path through the font matrix and adds it to the
 * returned glyph.
 */
using System;
using MivaFen.Rendering.Core;
using MivaFen.Functions;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Graphics;

namespace MivaFen.Render.Xamarin.Android
{
	/// <summary>
	/// Interprets font charstrings and builds glyph outlines.
	/// </summary>
	internal class ContextCollection
	{
		#region Fields

		// subroutines nest at most 10 deep, plus one level for the parts of an accented character
		private const int MaxCallDepth = 11;

		/// <summary>
		/// Current nesting of ExecuteCharString through CallSubr, CallGSubr and EndChar. Each of
		/// those raises it before recursing and lowers it in a finally block, so an exception
		/// cannot leave it raised for the next glyph.
		/// </summary>
		private int callDepth;
		private byte[] workBuffer;
		/// <summary>
		/// Source of charstrings, subroutines, glyph-index mapping and font matrices for every
		/// lookup below.
		/// </summary>
		private ComponentInfo fontData;
		/// <summary>
		/// Slots used by OpPut and OpGet. They are not cleared between glyphs, so a value stored
		/// while one glyph is drawn can still be read while another is drawn.
		/// </summary>
		private double[] transientArray;

		#endregion

		#region Constructors

		/// <summary>
		/// Class constructor
		/// </summary>
		/// <param name="fontData">Font data.</param>
		internal ContextCollection(ComponentInfo fontData)
			: base()
		{
			this.fontData = fontData;
			this.workBuffer = new byte[32];
			// The 64-entry length is the only bound that OpPut and OpGet check indices against.
			this.transientArray = new double[64]; //temporary storage
		} //constructor

		#endregion

		#region Methods


		/// <summary>
		/// Gets glyph definition by code.
		/// </summary>
		/// <param name="glyphIndex">Glyph code.</param>
		/// <returns>Returns glyph definition, empty when the glyph has no outline.</returns>
		internal GlyphDefinition Disconnect(int glyphIndex)
		{
			GlyphDefinition glyph = new GlyphDefinition();

			// Remapping happens only when childLock is not 0xFFFF and managerLength is present.
			// Otherwise the index is just checked against AllocateAddin. Index 0 is never
			// remapped.
			if (fontData.SortConfig.childLock != 0xFFFF &&
					fontData.RegisterMenuItem.managerLength != null)
			{
				if (glyphIndex != 0)
				{
					glyphIndex = this.fontData.RegisterMenuItem.ProcessAssistant((ushort)glyphIndex);

					// A mapped result of 0 is treated as "no glyph", so the empty definition is
					// returned without running any charstring.
					if (glyphIndex == 0)
					{
						return glyph;
					}
				}
			}
			else if (glyphIndex >= this.fontData.AllocateAddin)
			{
				return glyph;
			}

			// A null charstring also gives an empty glyph, since the block below is skipped.
			byte[] charString = this.fontData.EnableDockingPane(glyphIndex);

			if (charString != null)
			{
				int fontDictIndex = this.fontData.ExtractDirectory(glyphIndex);

				int stemCount = 0;
				// The path begins with one item whose command is 1 and whose two points are zero,
				// so drawing starts at the origin (0,0).
				GraphicPathItem startItem = new GraphicPathItem();
				startItem.ItemCommand = 1;
				startItem.Points = new double[2];
				GraphicPath path = new GraphicPath(startItem);

				// One stack and one stem counter serve the whole glyph, including any subroutines
				// and accent parts that ExecuteCharString reaches.
				DriveDesigner stack = new DriveDesigner();

				try
				{
					// Any exception thrown while interpreting or transforming reaches the empty
					// catch below. In that case the path is never added, and the glyph comes back
					// without an outline. A charstring that ends in the middle of a multi-byte
					// operand takes this route.
					this.ExecuteCharString(charString, fontDictIndex, stack, ref stemCount, path);

					PdfMatrix fontMatrix = this.fontData.SortConfig.rootName;

					//the font matrix can affect contour rendering
					if (this.fontData.SortCommand != null)
					{
						if (this.fontData.SortCommand.Count > 0)
						{
							DockingPaneInfo fontDict = this.fontData.SortCommand[0];

							if (fontDict != null && fontDict.rootName != null)
							{
								// With lockHandle set, the top-level matrix is copied and then
								// multiplied by the first font dict's matrix, so the shared
								// SortConfig matrix is never modified. Without it, the dict matrix
								// simply replaces the top-level one.
								if (this.fontData.SortConfig.lockHandle)
								{
									PdfMatrix combinedMatrix = new PdfMatrix(fontMatrix);
									combinedMatrix.Multiply(fontDict.rootName);
									fontMatrix = combinedMatrix;
								}
								else
								{
									fontMatrix = fontDict.rootName;
								}
							}
						}
					}

					// A copy of fontMatrix is handed to DetachForm, so neither the font's matrix
					// nor the dict's matrix object is passed in directly.
					PdfMatrix transform = new PdfMatrix(fontMatrix);
					path.DetachForm(transform);
					glyph.CopyPackage.Add(path);
				}
				catch
				{
				}

			}


			return glyph;

		} //method

		/// <summary>
		/// Executes character string.
		/// </summary>
		private void ExecuteCharString(byte[] charString, int fontDictIndex, DriveDesigner stack, ref int stemCount, GraphicPath path)
		{
			// Only the first stack-clearing operator may carry a leading width operand. Each hint
			// and move handler checks this flag and clears it once a width has been read.
			bool firstStackClearing = true; //first stack-clearing operator
			int value = 0;
			double operand = 0.0;


			// Operand bytes advance i past their extra bytes inside the loop, and the for
			// statement adds the final 1. For example, 28 at position i moves on to i+3.
			for (int i = 0; i < charString.Length; i++)
			{
				value = charString[i];

				// Decode the charstring operand
				if (value >= 32 && value <= 246)
				{
					// Single-byte numbers cover -107..107. Byte 139 gives 0, 32 gives -107 and 246
					// gives 107.
					operand = value - 139;
					stack.ResolveTextFile(operand);
				}
				else if (value >= 247 && value <= 250)
				{
					int nextByte = charString[i + 1];
					// Two-byte positive form with range 108..1131. For example, 247,0 gives 108,
					// and 250,255 gives 3*256+255+108 = 1131.
					operand = (value - 247) * 256 + nextByte + 108;
					stack.ResolveTextFile(operand);
					i++;
				}
				else if (value >= 251 && value <= 254)
				{
					int nextByte = charString[i + 1];
					// Mirror of the form above with range -108..-1131. For example, 251,0 gives
					// -108.
					operand = -(value - 251) * 256 - nextByte - 108;
					stack.ResolveTextFile(operand);
					i++;
				}
				else
				{
					switch (value)
					{
						case 2: //reserved
							break;
						case 9: //reserved
							break;
						case 11: //reserved
							break;
						case 13: //reserved
							break;
						case 15: //reserved
							break;
						case 16: //reserved
							break;
						case 17: //reserved
							break;
						case 255:
							// 16.16 fixed-point number. The high word is read as signed and the
							// low word is added as a fraction. For example, bytes 00 01 80 00 give
							// 1 + 32768/65536 = 1.5.
							int integerPart = (short)((charString[i + 1] << 8) + charString[i + 2]);

							int fractionPart = (charString[i + 3] << 8) + charString[i + 4];
							operand = integerPart + fractionPart / ((float)65536);

							stack.ResolveTextFile(operand);
							i += 4;
							break;
						case 28:
							// Signed 16-bit integer. For example, bytes FF FE give -2.
							operand = (short)((charString[i + 1] << 8) + charString[i + 2]);
							stack.ResolveTextFile(operand);
							i += 2;
							break;
						case 1:
							this.HStem(stack, ref stemCount, ref firstStackClearing);
							break;

						case 3:
							this.VStem(stack, ref stemCount, ref firstStackClearing);
							break;

						case 4:
							this.VMoveTo(stack, path, ref firstStackClearing);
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
							this.CallSubr(fontDictIndex, stack, ref stemCount, path);
							break;
						case 12:
							// Two-byte escape operator. The second byte picks the handler, and
							// unlisted second bytes do nothing. The i++ after the switch skips
							// that second byte in every case.
							switch (charString[i + 1])
							{
								case 3:
									this.OpAnd(stack);
									break;
								case 4:
									this.OpOr(stack);
									break;
								case 5:
									this.OpNot(stack);
									break;
								case 9:
									this.OpAbs(stack);
									break;
								case 10:
									this.OpAdd(stack);
									break;
								case 11:
									this.OpSub(stack);
									break;
								case 12:
									this.OpDiv(stack);
									break;
								case 14:
									this.OpNeg(stack);
									break;
								case 15:
									this.OpEq(stack);
									break;
								case 18:
									this.OpDrop(stack);
									break;
								case 20:
									this.OpPut(stack);
									break;
								case 21:
									this.OpGet(stack);
									break;
								case 22:
									this.OpIfElse(stack);
									break;
								case 23:
									this.OpRandom(stack);
									break;
								case 24:
									this.OpMul(stack);
									break;
								case 26:
									this.OpSqrt(stack);
									break;
								case 27:
									this.OpDup(stack);
									break;
								case 28:
									this.OpExch(stack);
									break;
								case 29:
									this.OpIndex(stack);
									break;
								case 30:
									this.OpRoll(stack);
									break;
								//Flex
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
							i++;
							break;
						case 14:
							// The loop is not stopped here, so any bytes after this operator are
							// still interpreted.
							this.EndChar(fontDictIndex, stack, ref stemCount, path);
							break;

						case 18:
							this.HStem(stack, ref stemCount, ref firstStackClearing);
							break;

						case 19:
							// HintMask returns how many mask bytes follow the operator. Adding
							// that count to i makes the loop resume after the mask instead of
							// decoding the mask bytes as numbers.
							i += this.HintMask(stack, ref stemCount, ref firstStackClearing);
							break;

						case 20:
							i += this.CounterMask(stack, ref stemCount, ref firstStackClearing);
							break;

						case 21:
							this.RMoveTo(stack, path, ref firstStackClearing);
							break;
						case 22:
							this.HMoveTo(stack, path, ref firstStackClearing);
							break;
						case 23:
							this.VStem(stack, ref stemCount, ref firstStackClearing);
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
							this.CallGSubr(fontDictIndex, stack, ref stemCount, path);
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
		} //method

		/// <summary>
		/// Horizontal stem hints, which carry no geometry here. Only stemCount matters, because
		/// HintMask and CounterMask use it to size their masks. An odd operand count on the first
		/// stack-clearing operator means a leading width, which is taken off and discarded.
		/// </summary>
		private void HStem(DriveDesigner stack, ref int stemCount, ref bool firstStackClearing)
		{
			if (firstStackClearing && ((stack.ProcessAssistant % 2) == 1))
			{
				double width = stack.SortRegistry();
				firstStackClearing = false;
			}

			// Each edge/size pair is one stem. For example, 4 operands add 2 stems, and 5 operands
			// on the first clearing operator add 2 stems after the width is removed.
			while (stack.ProcessAssistant > 0)
			{
				stemCount += 1;
				double edge = stack.HideContext();
				double size = stack.HideContext();
			}
		} //method

		/// <summary>
		/// Same counting as HStem, used for vertical stems. HintMask and CounterMask also use it
		/// for operands left over before the mask.
		/// </summary>
		private void VStem(DriveDesigner stack, ref int stemCount, ref bool firstStackClearing)
		{
			if (firstStackClearing && ((stack.ProcessAssistant % 2) == 1))
			{
				double width = stack.SortRegistry();
				firstStackClearing = false;
			}

			while (stack.ProcessAssistant > 0)
			{
				stemCount += 1;
				double edge = stack.HideContext();
				double size = stack.HideContext();
			}
		}

		/// <summary>
		/// Operands still on the stack are implied vertical stems, so they are counted before the
		/// mask size is worked out. This matters because the mask length depends on the total stem
		/// count.
		/// </summary>
		private int HintMask(DriveDesigner stack, ref int stemCount, ref bool firstStackClearing)
		{
			int maskBytes = 0;

			if (stack.ProcessAssistant > 0)
			{
				this.VStem(stack, ref stemCount, ref firstStackClearing);
			}

			if (stemCount > 0)
			{
				// One mask bit per stem, rounded up to whole bytes. For example, 8 stems need
				// 7/8+1 = 1 byte, 9 stems need 2 bytes, and 0 stems need no bytes.
				maskBytes = (stemCount - 1) / 8 + 1;
			}

			stack.JoinControl(); //clear stack

			return maskBytes;
		}

		/// <summary>
		/// Uses the same stem counting and mask sizing as HintMask. The returned byte count is
		/// likewise added to the read position by the caller.
		/// </summary>
		private int CounterMask(DriveDesigner stack, ref int stemCount, ref bool firstStackClearing)
		{
			int maskBytes = 0;

			if (stack.ProcessAssistant > 0)
			{
				this.VStem(stack, ref stemCount, ref firstStackClearing);
			}

			if (stemCount > 0)
			{
				maskBytes = (stemCount - 1) / 8 + 1;
			}

			stack.JoinControl(); //clear stack

			return maskBytes;
		}

		private void RMoveTo(DriveDesigner stack, GraphicPath path, ref bool firstStackClearing)
		{
			// rmoveto takes two operands, so an odd count before the first clearing operator means
			// one extra leading width operand.
			if (firstStackClearing)
			{
				if ((stack.ProcessAssistant % 2) == 1)
				{
					double width = stack.SortRegistry();
					firstStackClearing = false;
				}
			}

			double dx = stack.SortRegistry();
			double dy = stack.SortRegistry();

			path.OrderProcess(dx, dy);

			stack.JoinControl();
		}
		private void HMoveTo(DriveDesigner stack, GraphicPath path, ref bool firstStackClearing)
		{
			if (firstStackClearing)
			{
				// hmoveto and vmoveto take one operand, so here an even count signals the width.
				if ((stack.ProcessAssistant % 2) == 0)
				{
					double width = stack.SortRegistry();
					firstStackClearing = false;
				}
			}

			double dx = stack.SortRegistry();

			path.OrderProcess(dx, 0);

			stack.JoinControl();
		}

		private void VMoveTo(DriveDesigner stack, GraphicPath path, ref bool firstStackClearing)
		{
			if (firstStackClearing)
			{
				if ((stack.ProcessAssistant % 2) == 0)
				{
					double width = stack.SortRegistry();
					firstStackClearing = false;
				}
			}

			double dy = stack.SortRegistry();


			path.OrderProcess(0, dy);

			stack.JoinControl();
		}

		private void RLineTo(DriveDesigner stack, GraphicPath path)
		{
			// Operands are used in pairs, each pair giving one relative line. A single leftover
			// operand is removed by JoinControl.
			double dx = 0;
			double dy = 0;
			while (stack.ProcessAssistant >= 2)
			{
				dx = stack.SortRegistry();
				dy = stack.SortRegistry();

				path.SelectStream(dx, dy);
			}
			stack.JoinControl();
		}

		private void HLineTo(DriveDesigner stack, GraphicPath path)
		{
			double dx;
			double dy;
			// With an odd count the lines start horizontal and then alternate. For example, a b c
			// gives horizontal a, vertical b, horizontal c. With an even count they start
			// horizontal and go in pairs. Unlike most handlers, this method does not call
			// JoinControl.
			if ((stack.ProcessAssistant % 2) == 1)
			{
				dx = stack.SortRegistry();

				path.SelectStream(dx, 0);

				while (stack.ProcessAssistant > 0)
				{
					dy = stack.SortRegistry();

					path.SelectStream(0, dy);

					dx = stack.SortRegistry();

					path.SelectStream(dx, 0);
				}
			}
			else
			{
				while (stack.ProcessAssistant > 0)
				{
					dx = stack.SortRegistry();

					path.SelectStream(dx, 0);
					dy = stack.SortRegistry();

					path.SelectStream(0, dy);
				}
			}
		}

		private void VLineTo(DriveDesigner stack, GraphicPath path)
		{
			double dx;
			double dy;
			// Vertical counterpart of HLineTo. With an odd count the first line is vertical, and
			// the lines then alternate.
			if ((stack.ProcessAssistant % 2) == 1)
			{
				dy = stack.SortRegistry();

				path.SelectStream(0, dy);

				while (stack.ProcessAssistant > 0)
				{
					dx = stack.SortRegistry();

					path.SelectStream(dx, 0);

					dy = stack.SortRegistry();

					path.SelectStream(0, dy);
				}
			}
			else
			{
				while (stack.ProcessAssistant > 0)
				{
					dy = stack.SortRegistry();

					path.SelectStream(0, dy);
					dx = stack.SortRegistry();

					path.SelectStream(dx, 0);
				}
			}
		}
		private void RRCurveTo(DriveDesigner stack, GraphicPath path)
		{
			double dxa, dya, dxb, dyb, dxc, dyc;

			// Each curve uses six deltas: first control point, second control point and end point,
			// each relative to the one before.
			while (stack.ProcessAssistant >= 6)
			{
				dxa = stack.SortRegistry();
				dya = stack.SortRegistry();
				dxb = stack.SortRegistry();
				dyb = stack.SortRegistry();
				dxc = stack.SortRegistry();
				dyc = stack.SortRegistry();

				path.CopyRegistry(dxa, dya, dxb, dyb, dxc, dyc);
			}
			stack.JoinControl();
		}
		private void RCurveLine(DriveDesigner stack, GraphicPath path)
		{
			double dxa, dya, dxb, dyb, dxc, dyc;
			double dx;
			double dy;

			// Curves are drawn while at least 8 operands remain, which leaves the last two for the
			// closing line. For example, 14 operands give two curves and then one line.
			while (stack.ProcessAssistant >= 8)
			{
				dxa = stack.SortRegistry();
				dya = stack.SortRegistry();
				dxb = stack.SortRegistry();
				dyb = stack.SortRegistry();
				dxc = stack.SortRegistry();
				dyc = stack.SortRegistry();

				path.CopyRegistry(dxa, dya, dxb, dyb, dxc, dyc);
			}

			dx = stack.SortRegistry();
			dy = stack.SortRegistry();

			path.SelectStream(dx, dy);

			stack.JoinControl();
		}

		private void RLineCurve(DriveDesigner stack, GraphicPath path)
		{
			double dxa, dya, dxb, dyb, dxc, dyc;
			double dx;
			double dy;

			// Lines are drawn while 8 or more operands remain, which leaves exactly six for the
			// closing curve. For example, 10 operands give two lines and then the curve.
			while (stack.ProcessAssistant >= 8)
			{
				dx = stack.SortRegistry();
				dy = stack.SortRegistry();

				path.SelectStream(dx, dy);
			}

			dxa = stack.SortRegistry();
			dya = stack.SortRegistry();
			dxb = stack.SortRegistry();
			dyb = stack.SortRegistry();
			dxc = stack.SortRegistry();
			dyc = stack.SortRegistry();

			path.CopyRegistry(dxa, dya, dxb, dyb, dxc, dyc);

			stack.JoinControl();
		}

		private void VVCurveTo(DriveDesigner stack, GraphicPath path)
		{
			double dx1 = 0;
			double dya;
			double dxb;
			double dyb;
			double dyc;


			// An odd count gives a leading dx for the first curve only. Each later curve starts
			// straight vertical, because dx1 is reset to 0 after use.
			if ((stack.ProcessAssistant % 2) == 1)
			{
				dx1 = stack.SortRegistry();
			}

			while (stack.ProcessAssistant >= 4)
			{
				dya = stack.SortRegistry();
				dxb = stack.SortRegistry();
				dyb = stack.SortRegistry();
				dyc = stack.SortRegistry();

				path.CopyRegistry(dx1, dya, dxb, dyb, 0, dyc);
				dx1 = 0;
			}
			stack.JoinControl();
		}

		private void HHCurveTo(DriveDesigner stack, GraphicPath path)
		{
			double dy1 = 0;
			double dxa;
			double dxb;
			double dyb;
			double dxc;


			// Horizontal counterpart of VVCurveTo. An odd count supplies a dy for the first curve
			// only, and every curve ends flat.
			if ((stack.ProcessAssistant % 2) == 1)
			{
				dy1 = stack.SortRegistry();
			}

			while (stack.ProcessAssistant >= 4)
			{
				dxa = stack.SortRegistry();
				dxb = stack.SortRegistry();
				dyb = stack.SortRegistry();
				dxc = stack.SortRegistry();
				path.CopyRegistry(dxa, dy1, dxb, dyb, dxc, 0);
				dy1 = 0;
			}
			stack.JoinControl();
		}

		private void VHCurveTo(DriveDesigner stack, GraphicPath path)
		{
			int count = stack.ProcessAssistant;

			// Counts of 4+8k or 5+8k start with a curve that leaves vertically, and then
			// alternate. Counts below 4 give a negative remainder here, so they never match this
			// branch. A count that fits neither branch draws nothing, and the stack is just
			// cleared.
			if ((count - 4) % 8 == 0 || (count - 4) % 8 == 1)
			{
				double lastDelta = 0;

				if (count == 5)
				{
					// When exactly 5 operands remain, the extra one is the final delta across the
					// end tangent. It is taken with HideContext before the four regular operands
					// are read.
					lastDelta = stack.HideContext();
				}

				// C# evaluates call arguments left to right, so the four SortRegistry calls fill
				// dya, dxb, dyb and dyc in operand order. Every multi-read call below depends on
				// this.
				path.CopyRegistry(0, stack.SortRegistry(), stack.SortRegistry(), stack.SortRegistry(), stack.SortRegistry(), lastDelta);


				while (stack.ProcessAssistant >= 8)
				{
					path.CopyRegistry(stack.SortRegistry(), 0, stack.SortRegistry(), stack.SortRegistry(), 0, stack.SortRegistry());
					// For 13 operands, the first curve uses 4, then the loop uses 4 more. The 5
					// that remain set lastDelta, and the final curve uses the last 4.
					lastDelta = (stack.ProcessAssistant == 5) ? stack.HideContext() : 0;

					path.CopyRegistry(0, stack.SortRegistry(), stack.SortRegistry(), stack.SortRegistry(), stack.SortRegistry(), lastDelta);
				}
			}
			else if (count % 8 == 0 || count % 8 == 1)
			{
				while (stack.ProcessAssistant >= 8)
				{
					path.CopyRegistry(0, stack.SortRegistry(), stack.SortRegistry(), stack.SortRegistry(), stack.SortRegistry(), 0);
					double lastDelta = (stack.ProcessAssistant == 5) ? stack.HideContext() : 0;

					path.CopyRegistry(stack.SortRegistry(), 0, stack.SortRegistry(), stack.SortRegistry(), lastDelta, stack.SortRegistry());
				}
			}
			stack.JoinControl();
		}

		/// <summary>
		/// Mirror of VHCurveTo. Each pair here starts with a curve that leaves horizontally, and
		/// the optional final operand becomes the ending dy or dx.
		/// </summary>
		private void HVCurveTo(DriveDesigner stack, GraphicPath path)
		{
			int count = stack.ProcessAssistant;

			if ((count - 4) % 8 == 0 || (count - 4) % 8 == 1)
			{
				double lastDelta = 0;
				if (count == 5)
				{
					lastDelta = stack.HideContext();
				}

				path.CopyRegistry(stack.SortRegistry(), 0, stack.SortRegistry(), stack.SortRegistry(), lastDelta, stack.SortRegistry());

				while (stack.ProcessAssistant >= 8)
				{
					path.CopyRegistry(0, stack.SortRegistry(), stack.SortRegistry(), stack.SortRegistry(), stack.SortRegistry(), 0);

					lastDelta = (stack.ProcessAssistant == 5) ? stack.HideContext() : 0;

					path.CopyRegistry(stack.SortRegistry(), 0, stack.SortRegistry(), stack.SortRegistry(), lastDelta, stack.SortRegistry());
				}
			}
			else if (count % 8 == 0 || count % 8 == 1)
			{
				while (stack.ProcessAssistant >= 8)
				{
					path.CopyRegistry(stack.SortRegistry(), 0, stack.SortRegistry(), stack.SortRegistry(), 0, stack.SortRegistry());

					double lastDelta = (stack.ProcessAssistant == 5) ? stack.HideContext() : 0;

					path.CopyRegistry(0, stack.SortRegistry(), stack.SortRegistry(), stack.SortRegistry(), stack.SortRegistry(), lastDelta);
				}
			}
			stack.JoinControl();
		}

		/// <summary>
		/// Draws two consecutive six-delta curves from the first 12 operands. Any further operand,
		/// such as the depth value, is discarded by JoinControl.
		/// </summary>
		private void Flex(DriveDesigner stack, GraphicPath path)
		{
			double h, g, f, e, d, c;

			c = stack.SortRegistry();
			d = stack.SortRegistry();
			e = stack.SortRegistry();
			f = stack.SortRegistry();
			g = stack.SortRegistry();
			h = stack.SortRegistry();

			path.CopyRegistry(c, d, e, f, g, h);

			c = stack.SortRegistry();
			d = stack.SortRegistry();
			e = stack.SortRegistry();
			f = stack.SortRegistry();
			g = stack.SortRegistry();
			h = stack.SortRegistry();

			path.CopyRegistry(c, d, e, f, g, h);

			stack.JoinControl();
		}
		/// <summary>
		/// Takes seven operands. The first curve rises by dy2, and the second drops by -dy2, so the
		/// flex ends at the height where it started.
		/// </summary>
		private void HFlex(DriveDesigner stack, GraphicPath path)
		{
			double dx1;
			double dx2;
			double dy2;
			double dx3;
			double dx4;
			double dx5;
			double dx6;

			dx1 = stack.SortRegistry();
			dx2 = stack.SortRegistry();
			dy2 = stack.SortRegistry();
			dx3 = stack.SortRegistry();
			dx4 = stack.SortRegistry();
			dx5 = stack.SortRegistry();
			dx6 = stack.SortRegistry();

			path.CopyRegistry(dx1, 0, dx2, dy2, dx3, 0);
			path.CopyRegistry(dx4, 0, dx5, -dy2, dx6, 0);

			stack.JoinControl();
		}

		private void Flex1(DriveDesigner stack, GraphicPath path)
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

			dx1 = stack.SortRegistry();
			dy1 = stack.SortRegistry();

			dx2 = stack.SortRegistry();
			dy2 = stack.SortRegistry();

			dx3 = stack.SortRegistry();
			dy3 = stack.SortRegistry();

			dx4 = stack.SortRegistry();
			dy4 = stack.SortRegistry();

			dx5 = stack.SortRegistry();
			dy5 = stack.SortRegistry();

			// The sum of the first five deltas decides the axis of the last point. The single d6
			// is applied along the dominant axis, and the other coordinate returns to the start.
			double dx = dx1 + dx2 + dx3 + dx4 + dx5;
			double dy = dy1 + dy2 + dy3 + dy4 + dy5;

			double d6 = stack.SortRegistry();

			double dx6 = 0.0;
			double dy6 = 0.0;

			// For example, if the summed deltas are dx=50 and dy=10, x dominates. The last point
			// then moves d6 in x and -10 in y, returning to the starting height.
			if (Math.Abs(dx) > Math.Abs(dy))
			{
				dx6 = d6;
				dy6 = -dy;
			}
			else
			{
				dx6 = -dx;
				dy6 = d6;
			}

			path.CopyRegistry(dx1, dy1, dx2, dy2, dx3, dy3);
			path.CopyRegistry(dx4, dy4, dx5, dy5, dx6, dy6);

			stack.JoinControl();
		}

		private void HFlex1(DriveDesigner stack, GraphicPath path)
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

			dx1 = stack.SortRegistry();
			dy1 = stack.SortRegistry();

			dx2 = stack.SortRegistry();
			dy2 = stack.SortRegistry();

			dx3 = stack.SortRegistry();
			dx4 = stack.SortRegistry();

			dx5 = stack.SortRegistry();
			dy5 = stack.SortRegistry();

			dx6 = stack.SortRegistry();

			// In hflex1, the outer points stay on the baseline of the start, so the y deltas for
			// points 3 and 4 are 0 and point 6 returns to the starting height.
			path.CopyRegistry(dx1, dy1, dx2, dy2, dx3, 0);
			path.CopyRegistry(dx4, 0, dx5, dy5, dx6, -(dy1 + dy2 + dy5));

			stack.JoinControl();
		}

		/// <summary>
		/// An endchar with accent operands builds a composite. The base charstring is drawn first,
		/// then the offset is applied through FreeActivator, then the accent is drawn. Both runs
		/// share the current stack and path, and both are counted as one extra level of depth.
		/// Without 4 operands, or with either charstring missing, nothing is drawn.
		/// </summary>
		private void EndChar(int fontDictIndex, DriveDesigner stack, ref int stemCount, GraphicPath path)
		{
			byte[] accentCharString;
			byte[] baseCharString;
			double accentX;
			double accentY;

			this.GetAccentCharStrings(stack, out accentCharString, out baseCharString,
							 out accentX, out accentY);

			if (accentCharString != null && baseCharString != null && this.callDepth < MaxCallDepth)
			{
				this.callDepth++;
				try
				{
					stemCount = 0; // the base character starts without stems
					this.ExecuteCharString(baseCharString, fontDictIndex, stack, ref stemCount, path);
					path.FreeActivator(accentX, accentY);
					stemCount = 0; // the accent character starts without stems
					this.ExecuteCharString(accentCharString, fontDictIndex, stack, ref stemCount, path);
				}
				finally
				{
					this.callDepth--;
				}
			}
		} //method

		private void GetAccentCharStrings(DriveDesigner stack, out byte[] accentCharString, out byte[] baseCharString,
							out double accentX, out double accentY)
		{
			int accentCode = 0;
			int baseCode = 0;
			accentCharString = baseCharString = null;
			accentX = accentY = 0;
			// Fewer than 4 operands leaves both charstrings null, so EndChar draws nothing extra.
			if (stack.ProcessAssistant >= 4)
			{
				// Any operands beyond four are taken from the front and discarded, such as a
				// leading width. The last four are then read as x offset, y offset, base code and
				// accent code.
				while (stack.ProcessAssistant >= 5)
				{
					double width = stack.SortRegistry();
				}
				accentX = stack.SortRegistry();
				accentY = stack.SortRegistry();

				baseCode = (int)stack.SortRegistry();
				accentCode = (int)stack.SortRegistry();

				// Both codes are mapped through OpenComponent before their charstrings are
				// fetched, and a null from either lookup cancels the composite.
				accentCode = this.fontData.OpenComponent(accentCode);
				accentCharString = this.fontData.EnableDockingPane(accentCode);

				baseCode = this.fontData.OpenComponent(baseCode);
				baseCharString = this.fontData.EnableDockingPane(baseCode);
			}
		}
		/***************************************************************/
		// local subroutine call (callsubr)
		private void CallSubr(int fontDictIndex, DriveDesigner stack, ref int stemCount, GraphicPath path)
		{
			// The subroutine number is consumed even when the call is then skipped because of
			// depth or a missing charstring.
			int subr = (int)stack.HideContext();
			// Get the local subr CString
			byte[] localSubrsCString = this.fontData.NavigateProject(fontDictIndex, subr, true);
			// Once MaxCallDepth is reached, further calls are silently ignored. This bounds
			// recursion from subroutines that call themselves.
			if (localSubrsCString != null && this.callDepth < MaxCallDepth)
			{
				this.callDepth++;
				try
				{
					this.ExecuteCharString(localSubrsCString, fontDictIndex, stack, ref stemCount, path);
				}
				finally
				{
					this.callDepth--;
				}
			}
		}

		/***************************************************************/
		// global subroutine call (callgsubr)
		private void CallGSubr(int fontDictIndex, DriveDesigner stack, ref int stemCount, GraphicPath path)
		{
			// Same depth rule and skipping behaviour as CallSubr, but the charstring is looked up
			// without the font dict index.
			int gsubr = (int)stack.HideContext();
			// Get the global subr CString
			byte[] globalSubrsCString = this.fontData.GenerateXmlFile(gsubr, true);
			if (globalSubrsCString != null && this.callDepth < MaxCallDepth)
			{
				this.callDepth++;
				try
				{
					this.ExecuteCharString(globalSubrsCString, fontDictIndex, stack, ref stemCount, path);
				}
				finally
				{
					this.callDepth--;
				}
			}
		}

		/***************************************************************/

		private void OpAnd(DriveDesigner stack)
		{
			double m2 = stack.HideContext();
			double m1 = stack.HideContext();
			// Any non-zero value counts as true, and the result is always pushed as 1 or 0.
			if ((m1 != 0) && (m2 != 0))
			{
				stack.ResolveTextFile(1);
			}
			else
			{
				stack.ResolveTextFile(0);
			}
		}

		private void OpOr(DriveDesigner stack)
		{
			double m2 = stack.HideContext();
			double m1 = stack.HideContext();
			if ((m1 != 0) || (m2 != 0))
			{
				stack.ResolveTextFile(1);
			}
			else
			{

				stack.ResolveTextFile(0);
			}
		}

		private void OpNot(DriveDesigner stack)
		{
			double b = stack.HideContext();
			if (b == 0)
			{
				stack.ResolveTextFile(1);
			}
			else
			{
				stack.ResolveTextFile(0);
			}
		}

		private void OpEq(DriveDesigner stack)
		{
			double m2 = stack.HideContext();
			double m1 = stack.HideContext();
			if (m1 == m2)
			{
				stack.ResolveTextFile(1);
			}
			else
			{
				stack.ResolveTextFile(0);
			}
		}

		private void OpIfElse(DriveDesigner stack)
		{
			double v2 = stack.HideContext();
			double v1 = stack.HideContext();
			double s2 = stack.HideContext();
			double s1 = stack.HideContext();
			// For example, with s1=10, s2=20, v1=3 and v2=5, 3<=5 holds, so 10 is pushed back.
			if (v1 <= v2)
			{
				stack.ResolveTextFile(s1);
			}
			else
			{
				stack.ResolveTextFile(s2);
			}
		}

		private void OpPut(DriveDesigner stack)
		{
			// The index is popped before the value. An index outside 0..63 takes both operands and
			// stores nothing.
			int v = (int)stack.HideContext();
			double s = stack.HideContext();
			int maxStorage = transientArray.Length;
			if ((v >= 0) && (v < maxStorage))
			{
				transientArray[v] = s;
			}
		}

		private void OpGet(DriveDesigner stack)
		{
			int v = (int)stack.HideContext();
			// An index outside the array pushes nothing, so the stack shrinks by one operand.
			if (v >= 0)
			{
				int maxStorage = transientArray.Length;
				if (v < maxStorage)
				{
					stack.ResolveTextFile(transientArray[v]);
				}
			}
		}

		private void OpAbs(DriveDesigner stack)
		{
			double m1 = stack.HideContext();
			stack.ResolveTextFile(Math.Abs(m1));
		}

		private void OpAdd(DriveDesigner stack)
		{
			double m2 = stack.HideContext();
			double m1 = stack.HideContext();
			stack.ResolveTextFile(m1 + m2);
		}

		private void OpSub(DriveDesigner stack)
		{
			double m2 = stack.HideContext();
			double m1 = stack.HideContext();
			stack.ResolveTextFile(m1 - m2);
		}

		private void OpDiv(DriveDesigner stack)
		{
			double divisor = stack.HideContext();
			double dividend = stack.HideContext();
			// Division by zero pushes 0 instead of producing infinity or NaN.
			if (divisor == 0)
			{
				stack.ResolveTextFile(0);
			}
			else
			{
				stack.ResolveTextFile(dividend / divisor);
			}
		}

		private void OpNeg(DriveDesigner stack)
		{
			double v = stack.HideContext();
			stack.ResolveTextFile(-v);
		}

		private void OpRandom(DriveDesigner stack)
		{
			// A new Random is created on each call. The result is narrowed to float, and 0 is
			// replaced by 1, so the pushed value lies in (0,1].
			Random random = new Random();
			double value = (float)random.NextDouble();
			if (value == 0.0)
			{
				value = 1.0;
			}
			stack.ResolveTextFile(value);
		}

		private void OpMul(DriveDesigner stack)
		{
			double m2 = stack.HideContext();
			double m1 = stack.HideContext();
			stack.ResolveTextFile(m1 * m2);
		}

		private void OpSqrt(DriveDesigner stack)
		{
			double v = stack.HideContext();
			// Negative input is clamped to 0 before the root, so the pushed value is never NaN.
			if (v < 0)
			{
				v = 0;
			}
			stack.ResolveTextFile(((float)Math.Sqrt(v)));
		}

		private void OpDrop(DriveDesigner stack)
		{
			double v = stack.HideContext();
		}

		private void OpExch(DriveDesigner stack)
		{
			double m2 = stack.HideContext();
			double m1 = stack.HideContext();
			stack.ResolveTextFile(m2);
			stack.ResolveTextFile(m1);
		}

		private void OpIndex(DriveDesigner stack)
		{
			int num = (int)stack.HideContext();
			// num is read after its own operand has been removed. An out-of-range num falls back
			// to 0, which reads stack[count-1]. For example, with 5 operands left and num 2,
			// stack[2] is pushed.
			if ((num < 0) || (num >= stack.ProcessAssistant))
			{
				num = 0;
			}
			stack.ResolveTextFile(stack[((stack.ProcessAssistant - num) - 1)]);
		}

		private void OpRoll(DriveDesigner stack)
		{
			int shift = (int)stack.HideContext();
			int count = (int)stack.HideContext();

			// A count of zero or less leaves the stack as it is, with both operands already
			// consumed.
			if (count > 0)
			{
				stack.InsertToolbox(count, shift);
			}
		}

		private void OpDup(DriveDesigner stack)
		{
			// Pushes the value returned by FormatFile, with no count check here.
			stack.ResolveTextFile(stack.FormatFile());
		}
		#endregion

	} //class
} //namespace
