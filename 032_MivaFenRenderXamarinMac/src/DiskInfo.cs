/*
 * Interprets Type 2 charstring bytes from a font into a glyph outline on an ExtensibleGraphicPath.
 * PrintStore picks the charstring for a glyph index and runs ExecuteCharString. That method
 * decodes operands onto a PageSet stack and sends each operator to a handler, which either draws
 * onto the path or does arithmetic on the stack. Subroutine calls and accented-character
 * composition run ExecuteCharString again on other byte arrays, sharing the same stack, stem count
 * and path. When the bytes are done, the font matrix is applied to the path and the outline is
 * added to the returned GlyphDefinition.
 */
using System;
using System.Linq;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Xamarin.Mac
{
	/// <summary>
	/// Keeps state between calls on the instance: the transient array, the subroutine depth and the
	/// accent flag. Concurrent PrintStore calls on one instance would therefore share them.
	/// </summary>
	internal class DiskInfo
	{
		private byte[] scratchBuffer;
		/// <summary>
		/// Supplies the charstrings, subroutines, code mapping and matrices used throughout the
		/// class.
		/// </summary>
		private ServerSet font;

		/// <summary>
		/// Storage for the put and get operators. PrintStore never clears it, so values stored
		/// while one glyph runs are still there for the next glyph.
		/// </summary>
		private double[] transientArray;

		/// <summary>
		/// ExecuteSubroutine allows a call only while the depth is below this value. Depths 0 to 9
		/// may enter, so ten nested levels run and the eleventh throws.
		/// </summary>
		private const int MaxSubroutineDepth = 10;
		private int subroutineDepth;
		/// <summary>
		/// Set only while EndChar runs the base and accent components, so that a component that is
		/// itself accented is rejected.
		/// </summary>
		private bool inAccentComponent;
		internal DiskInfo(ServerSet font)
		{
			this.font = font;
			this.scratchBuffer = new byte[32];
			this.transientArray = new double[64];
		}
		/// <summary>
		/// Returns an empty GlyphDefinition when the index cannot be mapped or has no charstring.
		/// Otherwise it returns a definition holding the one transformed outline built on the path
		/// that was passed in.
		/// </summary>
		internal GlyphDefinition PrintStore(int glyphIndex, ExtensibleGraphicPath path)
		{
			GlyphDefinition glyphDefinition = new GlyphDefinition();
			// When activeWindow differs from 65535u and a pathMap exists, the index goes through
			// PublishWindow.Attach. Otherwise it is checked against DeploySelection.
			if (this.font.DeployAssistant.activeWindow != 65535u && this.font.PublishWindow.pathMap != null)
			{
				// Glyph 0 is used as it is. Any other index that maps to 0 yields an empty
				// definition.
				if (glyphIndex != 0)
				{
					glyphIndex = this.font.PublishWindow.Attach((ushort)glyphIndex);
					if (glyphIndex == 0)
					{
						return glyphDefinition;
					}
				}
			}
			else if (glyphIndex >= this.font.DeploySelection)
			{
				return glyphDefinition;
			}
			byte[] charString = this.font.RemoveCommand(glyphIndex);
			if (charString != null)
			{
				// This value travels unchanged through every nested call and is only used to look
				// up local subroutines.
				int subroutineIndex = this.font.ExitAspect(glyphIndex);
				int stemCount = 0;
				PageSet stack = new PageSet();
				path.CheckServer();
				try
				{
					// Any exception from here on, such as one from reading past the end of the
					// bytes, from too deep nesting or from a nested accent, is swallowed by the
					// empty catch. The definition is then returned without an outline.
					this.ExecuteCharString(charString, subroutineIndex, stack, ref stemCount, path);
					PdfMatrix fontMatrix = this.font.DeployAssistant.messageDisposed;
					// The first SelectMemory entry can override the font matrix. With versionCache
					// set, it is multiplied onto a new PdfMatrix built from the font matrix;
					// without it, the entry's matrix replaces the font matrix outright.
					if (this.font.SelectMemory != null && this.font.SelectMemory.Count > 0)
					{
						ContextType contextType = this.font.SelectMemory[0];
						if (contextType != null && contextType.messageDisposed != null)
						{
							if (this.font.DeployAssistant.versionCache)
							{
								fontMatrix = new PdfMatrix(fontMatrix);
								fontMatrix.Multiply(contextType.messageDisposed);
							}
							else
							{
								fontMatrix = contextType.messageDisposed;
							}
						}
					}
					PdfMatrix pdfMatrix = new PdfMatrix(fontMatrix);
					path.ExtractStore(pdfMatrix);
					glyphDefinition.InsertToolbox.Add(path.EnablePath());
				}
				catch
				{
				}
			}
			return glyphDefinition;
		}

		/// <summary>
		/// Walks the bytes once, where every byte is either the start of an operand or an operator.
		/// readWidth is a local that starts as true, so every call, including a subroutine or
		/// accent component, begins ready to remove a leading width value.
		/// </summary>
		private void ExecuteCharString(byte[] charString, int subroutineIndex, PageSet stack, ref int stemCount, ExtensibleGraphicPath path)
		{
			bool readWidth = true;
			for (int i = 0; i < charString.Length; i++)
			{
				int opCode = charString[i];
				double value;
				// One-byte operand: 139 gives 0, 32 gives -107 and 246 gives 107.
				if (opCode >= 32 && opCode <= 246)
				{
					value = (double)(opCode - 139);
					stack.UpdateOptions(value);
				}
				else if (opCode >= 247 && opCode <= 250)
				{
					int nextByte = charString[i + 1];
					// Two-byte positive operand in the range 108 to 1131. For example, 247
					// followed by 0 gives 108, and 250 followed by 255 gives 3*256+255+108 = 1131.
					value = (double)((opCode - 247) * 256 + nextByte + 108);
					stack.UpdateOptions(value);
					i++;
				}
				else if (opCode >= 251 && opCode <= 254)
				{
					int nextByte = charString[i + 1];
					// Two-byte negative operand, mirroring the positive form. 251 followed by 0
					// gives -108.
					value = (double)(-(opCode - 251) * 256 - nextByte - 108);
					stack.UpdateOptions(value);
					i++;
				}
				else
				{
                    // Opcodes without a case, including 11, have no effect. A subroutine therefore
                    // ends only when its bytes run out.
                    switch (opCode)
                    {
                        case 1:
                            this.ReadHorizontalStems(stack, ref stemCount, ref readWidth);
                            break;
                        case 3:
                            this.ReadVerticalStems(stack, ref stemCount, ref readWidth);
                            break;
                        case 4:
                            this.VMoveTo(stack, path, ref readWidth);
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
                            this.CallSubroutine(subroutineIndex, stack, ref stemCount, path);
                            break;
                        case 12:
                            // Escaped two-byte operator. Second bytes without a case are skipped
                            // silently.
                            switch (charString[i + 1])
                            {
                                case 3:
                                    this.And(stack);
                                    break;
                                case 4:
                                    this.Or(stack);
                                    break;
                                case 5:
                                    this.Not(stack);
                                    break;
                                case 9:
                                    this.Abs(stack);
                                    break;
                                case 10:
                                    this.Add(stack);
                                    break;
                                case 11:
                                    this.Sub(stack);
                                    break;
                                case 12:
                                    this.Div(stack);
                                    break;
                                case 14:
                                    this.Neg(stack);
                                    break;
                                case 15:
                                    this.Eq(stack);
                                    break;
                                case 18:
                                    this.Drop(stack);
                                    break;
                                case 20:
                                    this.Put(stack);
                                    break;
                                case 21:
                                    this.Get(stack);
                                    break;
                                case 22:
                                    this.IfElse(stack);
                                    break;
                                case 23:
                                    this.PushRandom(stack);
                                    break;
                                case 24:
                                    this.Mul(stack);
                                    break;
                                case 26:
                                    this.Sqrt(stack);
                                    break;
                                case 27:
                                    this.Dup(stack);
                                    break;
                                case 28:
                                    this.Exch(stack);
                                    break;
                                case 29:
                                    this.Index(stack);
                                    break;
                                case 30:
                                    this.Roll(stack);
                                    break;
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
                            // Skips the second byte of the escaped operator whether or not it was
                            // handled.
                            i++;
                            break;
                        case 14:
                            this.EndChar(subroutineIndex, stack, ref stemCount, path);
                            break;
                        case 18:
                            this.ReadHorizontalStems(stack, ref stemCount, ref readWidth);
                            break;
                        case 19:
                            // The return value is the number of mask bytes, which are jumped over
                            // here and never interpreted.
                            i += this.HintMask(stack, ref stemCount, ref readWidth);
                            break;
                        case 20:
                            i += this.CounterMask(stack, ref stemCount, ref readWidth);
                            break;
                        case 21:
                            this.RMoveTo(stack, path, ref readWidth);
                            break;
                        case 22:
                            this.HMoveTo(stack, path, ref readWidth);
                            break;
                        case 23:
                            this.ReadVerticalStems(stack, ref stemCount, ref readWidth);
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
                        case 28:
                            // Signed 16-bit big-endian operand. For example, 0xFF 0xFE gives -2.
                            value = (double)((short)((int)charString[i + 1] << 8 | (int)charString[i + 2]));
                            stack.UpdateOptions(value);
                            i += 2;
                            break;
                        case 29:
                            this.CallGlobalSubroutine(subroutineIndex, stack, ref stemCount, path);
                            break;
                        case 30:
                            this.VHCurveTo(stack, path);
                            break;
                        case 31:
                            this.HVCurveTo(stack, path);
                            break;
                        case 255:
                            {
                                short integerPart = (short)((int)charString[i + 1] << 8 | (int)charString[i + 2]);
                                int fractionPart = (int)charString[i + 3] << 8 | (int)charString[i + 4];
                                // 16.16 fixed-point value. For example, 0x0001 followed by 0x8000
                                // gives 1 + 32768/65536 = 1.5. The fraction is divided in float
                                // precision.
                                value = (double)(integerPart + fractionPart / 65536f);
                                stack.UpdateOptions(value);
                                i += 4;
                                break;
                            }
                    }
				}
			}
		}
		/// <summary>
		/// Stems come in pairs, so an odd count means the first value is a width, which is removed.
		/// Each remaining pair adds one to stemCount and is then discarded, because hints are not
		/// used for drawing. readWidth is cleared only when a width is actually removed.
		/// </summary>
		private void ReadHorizontalStems(PageSet stack, ref int stemCount, ref bool readWidth)
		{
			if (readWidth && (stack.Attach % 2 == 1))
			{
				stack.ExtractStore();
				readWidth = false;
			}
			while (stack.Attach > 0)
			{
				stemCount++;
				stack.SplitAspect();
				stack.SplitAspect();
			}
		}
		/// <summary>
		/// Same as the horizontal case. Only the stem total matters for the later mask sizes.
		/// </summary>
		private void ReadVerticalStems(PageSet stack, ref int stemCount, ref bool readWidth)
		{
			if (readWidth && (stack.Attach % 2 == 1))
			{
				stack.ExtractStore();
				readWidth = false;
			}
			while (stack.Attach > 0)
			{
				stemCount++;
				stack.SplitAspect();
				stack.SplitAspect();
			}
		}
		/// <summary>
		/// Values still on the stack count as vertical stems before the mask size is worked out.
		/// </summary>
		private int HintMask(PageSet stack, ref int stemCount, ref bool readWidth)
		{
			int maskLength = 0;
			if (stack.Attach > 0)
			{
				this.ReadVerticalStems(stack, ref stemCount, ref readWidth);
			}
			if (stemCount > 0)
			{
				// One bit per stem, rounded up to whole bytes. For example, 9 stems give (9-1)/8+1
				// = 2 bytes and 8 stems give 1 byte.
				maskLength = (stemCount - 1) / 8 + 1;
			}
			stack.InsertPlugin();
			return maskLength;
		}
		private int CounterMask(PageSet stack, ref int stemCount, ref bool readWidth)
		{
			int maskLength = 0;
			if (stack.Attach > 0)
			{
				this.ReadVerticalStems(stack, ref stemCount, ref readWidth);
			}
			if (stemCount > 0)
			{
				maskLength = (stemCount - 1) / 8 + 1;
			}
			stack.InsertPlugin();
			return maskLength;
		}
		/// <summary>
		/// Normally takes two values, so a third value means a width comes first.
		/// </summary>
		private void RMoveTo(PageSet stack, ExtensibleGraphicPath path, ref bool readWidth)
		{
			if (readWidth)
			{
				if (stack.Attach % 2 == 1)
				{
					stack.ExtractStore();
					readWidth = false;
				}
			}
			double x = stack.ExtractStore();
			double y = stack.ExtractStore();
			path.UnregisterAction(x, y);
			stack.InsertPlugin();
		}
		/// <summary>
		/// Normally takes one value, so an even count means a width comes first. This also applies
		/// to VMoveTo.
		/// </summary>
		private void HMoveTo(PageSet stack, ExtensibleGraphicPath path, ref bool readWidth)
		{
			if (readWidth)
			{
				if (stack.Attach % 2 == 0)
				{
					stack.ExtractStore();
					readWidth = false;
				}
			}
			double x = stack.ExtractStore();
			path.UnregisterAction(x, 0.0);
			stack.InsertPlugin();
		}
		private void VMoveTo(PageSet stack, ExtensibleGraphicPath path, ref bool readWidth)
		{
			if (readWidth)
			{
				if (stack.Attach % 2 == 0)
				{
					stack.ExtractStore();
					readWidth = false;
				}
			}
			double y = stack.ExtractStore();
			path.UnregisterAction(0.0, y);
			stack.InsertPlugin();
		}
		/// <summary>
		/// Draws one line per pair of values. A lone leftover value is dropped by the clear.
		/// </summary>
		private void RLineTo(PageSet stack, ExtensibleGraphicPath path)
		{
			while (stack.Attach >= 2)
			{
				double x = stack.ExtractStore();
				double y = stack.ExtractStore();
				path.FormatImage(x, y);
			}
			stack.InsertPlugin();
		}
		/// <summary>
		/// Lines alternate horizontal and vertical, starting horizontal for both odd and even
		/// counts. For example, 10 20 30 draws h10, v20 and h30. Both branches use up the whole
		/// stack, so no clear is needed.
		/// </summary>
		private void HLineTo(PageSet stack, ExtensibleGraphicPath path)
		{
			if (stack.Attach % 2 == 1)
			{
				double x = stack.ExtractStore();
				path.FormatImage(x, 0.0);
				while (stack.Attach > 0)
				{
					double y = stack.ExtractStore();
					path.FormatImage(0.0, y);
					x = stack.ExtractStore();
					path.FormatImage(x, 0.0);
				}
				return;
			}
			while (stack.Attach > 0)
			{
				double x = stack.ExtractStore();
				path.FormatImage(x, 0.0);
				double y = stack.ExtractStore();
				path.FormatImage(0.0, y);
			}
		}
		/// <summary>
		/// Mirror of HLineTo, starting with a vertical line.
		/// </summary>
		private void VLineTo(PageSet stack, ExtensibleGraphicPath path)
		{
			if (stack.Attach % 2 == 1)
			{
				double y = stack.ExtractStore();
				path.FormatImage(0.0, y);
				while (stack.Attach > 0)
				{
					double x = stack.ExtractStore();
					path.FormatImage(x, 0.0);
					y = stack.ExtractStore();
					path.FormatImage(0.0, y);
				}
				return;
			}
			while (stack.Attach > 0)
			{
				double y = stack.ExtractStore();
				path.FormatImage(0.0, y);
				double x = stack.ExtractStore();
				path.FormatImage(x, 0.0);
			}
		}
		/// <summary>
		/// Six values per curve. Any remainder below six is dropped by the clear.
		/// </summary>
		private void RRCurveTo(PageSet stack, ExtensibleGraphicPath path)
		{
			while (stack.Attach >= 6)
			{
				double x1 = stack.ExtractStore();
				double y = stack.ExtractStore();
				double x2 = stack.ExtractStore();
				double y2 = stack.ExtractStore();
				double x3 = stack.ExtractStore();
				double y3 = stack.ExtractStore();
				path.OrderGroup(x1, y, x2, y2, x3, y3);
			}
			stack.InsertPlugin();
		}
		/// <summary>
		/// Curves are drawn only while at least eight values remain, which leaves the final two for
		/// the closing line. For example, 8 values give one curve and then a line.
		/// </summary>
		private void RCurveLine(PageSet stack, ExtensibleGraphicPath path)
		{
			while (stack.Attach >= 8)
			{
				double x = stack.ExtractStore();
				double y = stack.ExtractStore();
				double x2 = stack.ExtractStore();
				double y2 = stack.ExtractStore();
				double x3 = stack.ExtractStore();
				double y3 = stack.ExtractStore();
				path.OrderGroup(x, y, x2, y2, x3, y3);
			}
			double lineX = stack.ExtractStore();
			double lineY = stack.ExtractStore();
			path.FormatImage(lineX, lineY);
			stack.InsertPlugin();
		}
		/// <summary>
		/// Lines are drawn while at least eight values remain, which leaves six for the closing
		/// curve. For example, 10 values give two lines and then one curve.
		/// </summary>
		private void RLineCurve(PageSet stack, ExtensibleGraphicPath path)
		{
			while (stack.Attach >= 8)
			{
				double x = stack.ExtractStore();
				double y = stack.ExtractStore();
				path.FormatImage(x, y);
			}
			double x2 = stack.ExtractStore();
			double y2 = stack.ExtractStore();
			double x3 = stack.ExtractStore();
			double y3 = stack.ExtractStore();
			double x4 = stack.ExtractStore();
			double y4 = stack.ExtractStore();
			path.OrderGroup(x2, y2, x3, y3, x4, y4);
			stack.InsertPlugin();
		}
		/// <summary>
		/// An odd count means the first value is the horizontal offset of the first curve only.
		/// Each following group of four draws a curve whose end has no horizontal change.
		/// </summary>
		private void VVCurveTo(PageSet stack, ExtensibleGraphicPath path)
		{
			double firstDelta = 0.0;
			if (stack.Attach % 2 == 1)
			{
				firstDelta = stack.ExtractStore();
			}
			while (stack.Attach >= 4)
			{
				double x = stack.ExtractStore();
				double y = stack.ExtractStore();
				double x2 = stack.ExtractStore();
				double y2 = stack.ExtractStore();
				path.OrderGroup(firstDelta, x, y, x2, 0.0, y2);
				firstDelta = 0.0;
			}
			stack.InsertPlugin();
		}
		/// <summary>
		/// An odd count means the first value is the vertical offset of the first curve only. Each
		/// group of four draws a curve whose end has no vertical change.
		/// </summary>
		private void HHCurveTo(PageSet stack, ExtensibleGraphicPath path)
		{
			double firstDelta = 0.0;
			if (stack.Attach % 2 == 1)
			{
				firstDelta = stack.ExtractStore();
			}
			while (stack.Attach >= 4)
			{
				double x = stack.ExtractStore();
				double y = stack.ExtractStore();
				double x2 = stack.ExtractStore();
				double y2 = stack.ExtractStore();
				path.OrderGroup(x, firstDelta, y, x2, y2, 0.0);
				firstDelta = 0.0;
			}
			stack.InsertPlugin();
		}
		/// <summary>
		/// Curves alternate their start tangent between vertical and horizontal. Counts of 4, 5,
		/// 12, 13 and so on begin with a single vertical-start curve. Counts of 8, 9, 16, 17 and so
		/// on begin with a pair of curves. Any other count draws nothing and is cleared.
		/// </summary>
		private void VHCurveTo(PageSet stack, ExtensibleGraphicPath path)
		{
			int count = stack.Attach;
			if ((count - 4) % 8 == 0 || (count - 4) % 8 == 1)
			{
				double lastDelta = 0.0;
				// With exactly five values, the last value pushed becomes the final cross offset.
				// For example, 10 20 30 40 5 gives the curve (0,10), (20,30), (40,5).
				if (count == 5)
				{
					lastDelta = stack.SplitAspect();
				}
				double dy1 = stack.ExtractStore();
				double dx2 = stack.ExtractStore();
				double dy2 = stack.ExtractStore();
				double dx3 = stack.ExtractStore();
				path.OrderGroup(0.0, dy1, dx2, dy2, dx3, lastDelta);
				while (stack.Attach >= 8)
				{
					double dxa = stack.ExtractStore();
					double dxb = stack.ExtractStore();
					double dyb = stack.ExtractStore();
					double dyc = stack.ExtractStore();
					path.OrderGroup(dxa, 0.0, dxb, dyb, 0.0, dyc);
					// When exactly five values remain, the one extra value is the last curve's
					// final offset. It is taken before the four ordinary values are read.
					lastDelta = ((stack.Attach == 5) ? stack.SplitAspect() : 0.0);
					double dyd = stack.ExtractStore();
					double dxe = stack.ExtractStore();
					double dye = stack.ExtractStore();
					double dxf = stack.ExtractStore();
					path.OrderGroup(0.0, dyd, dxe, dye, dxf, lastDelta);
				}
			}
			else if (count % 8 == 0 || count % 8 == 1)
			{
				while (stack.Attach >= 8)
				{
					double dya = stack.ExtractStore();
					double dxb = stack.ExtractStore();
					double dyb = stack.ExtractStore();
					double dxc = stack.ExtractStore();
					path.OrderGroup(0.0, dya, dxb, dyb, dxc, 0.0);
					double lastDelta = ((stack.Attach == 5) ? stack.SplitAspect() : 0.0);
					double dxd = stack.ExtractStore();
					double dxe = stack.ExtractStore();
					double dye = stack.ExtractStore();
					double dyf = stack.ExtractStore();
					path.OrderGroup(dxd, 0.0, dxe, dye, lastDelta, dyf);
				}
			}
			stack.InsertPlugin();
		}
		/// <summary>
		/// Same count rules as VHCurveTo, but the first curve starts horizontal.
		/// </summary>
		private void HVCurveTo(PageSet stack, ExtensibleGraphicPath path)
		{
			int count = stack.Attach;
			if ((count - 4) % 8 == 0 || (count - 4) % 8 == 1)
			{
				double lastDelta = 0.0;
				if (count == 5)
				{
					lastDelta = stack.SplitAspect();
				}
				double dx1 = stack.ExtractStore();
				double dx2 = stack.ExtractStore();
				double dy2 = stack.ExtractStore();
				double dy3 = stack.ExtractStore();
				path.OrderGroup(dx1, 0.0, dx2, dy2, lastDelta, dy3);
				while (stack.Attach >= 8)
				{
					double dya = stack.ExtractStore();
					double dxb = stack.ExtractStore();
					double dyb = stack.ExtractStore();
					double dxc = stack.ExtractStore();
					path.OrderGroup(0.0, dya, dxb, dyb, dxc, 0.0);
					lastDelta = ((stack.Attach == 5) ? stack.SplitAspect() : 0.0);
					double dxd = stack.ExtractStore();
					double dxe = stack.ExtractStore();
					double dye = stack.ExtractStore();
					double dyf = stack.ExtractStore();
					path.OrderGroup(dxd, 0.0, dxe, dye, lastDelta, dyf);
				}
			}
			else if (count % 8 == 0 || count % 8 == 1)
			{
				while (stack.Attach >= 8)
				{
					double dxa = stack.ExtractStore();
					double dxb = stack.ExtractStore();
					double dyb = stack.ExtractStore();
					double dyc = stack.ExtractStore();
					path.OrderGroup(dxa, 0.0, dxb, dyb, 0.0, dyc);
					double lastDelta = ((stack.Attach == 5) ? stack.SplitAspect() : 0.0);
					double dyd = stack.ExtractStore();
					double dxe = stack.ExtractStore();
					double dye = stack.ExtractStore();
					double dxf = stack.ExtractStore();
					path.OrderGroup(0.0, dyd, dxe, dye, dxf, lastDelta);
				}
			}
			stack.InsertPlugin();
		}
		/// <summary>
		/// Reads twelve values for two curves. Anything else still on the stack is removed by the
		/// clear.
		/// </summary>
		private void Flex(PageSet stack, ExtensibleGraphicPath path)
		{
			double x = stack.ExtractStore();
			double y = stack.ExtractStore();
			double x2 = stack.ExtractStore();
			double y2 = stack.ExtractStore();
			double x3 = stack.ExtractStore();
			double y3 = stack.ExtractStore();
			path.OrderGroup(x, y, x2, y2, x3, y3);
			x = stack.ExtractStore();
			y = stack.ExtractStore();
			x2 = stack.ExtractStore();
			y2 = stack.ExtractStore();
			x3 = stack.ExtractStore();
			y3 = stack.ExtractStore();
			path.OrderGroup(x, y, x2, y2, x3, y3);
			stack.InsertPlugin();
		}
		/// <summary>
		/// Seven values make two curves that stay level at the start and end. Only the middle
		/// control points carry a y change: the first curve's rises by the third value and the
		/// second curve's takes it back.
		/// </summary>
		private void HFlex(PageSet stack, ExtensibleGraphicPath path)
		{
			double x = stack.ExtractStore();
			double x2 = stack.ExtractStore();
			double x3 = stack.ExtractStore();
			double x4 = stack.ExtractStore();
			double x5 = stack.ExtractStore();
			double x6 = stack.ExtractStore();
			double x7 = stack.ExtractStore();
			// For example, 10 20 5 30 40 50 60 give (10,0), (20,5), (30,0) and then (40,0),
			// (50,-5), (60,0).
			path.OrderGroup(x, 0.0, x2, x3, x4, 0.0);
			path.OrderGroup(x5, 0.0, x6, -x3, x7, 0.0);
			stack.InsertPlugin();
		}
		/// <summary>
		/// Takes eleven values. The last value is a single offset whose direction is chosen by
		/// comparing the summed x and y changes of the first five points.
		/// </summary>
		private void Flex1(PageSet stack, ExtensibleGraphicPath path)
		{
			double x = stack.ExtractStore();
			double x2 = stack.ExtractStore();
			double x3 = stack.ExtractStore();
			double x4 = stack.ExtractStore();
			double x5 = stack.ExtractStore();
			double x6 = stack.ExtractStore();
			double x7 = stack.ExtractStore();
			double x8 = stack.ExtractStore();
			double x9 = stack.ExtractStore();
			double x10 = stack.ExtractStore();
			double v = x + x3 + x5 + x7 + x9;
			double v2 = x2 + x4 + x6 + x8 + x10;
			double x11 = stack.ExtractStore();
			double x12 = 0.0;
			double x13 = 0.0;
			// For example, if the x sum is 100 and the y sum is 10, the last value becomes the x
			// offset and y stays 0. Ties go to y.
			if (Math.Abs(v) > Math.Abs(v2))
			{
				x12 = x11;
			}
			else
			{
				x13 = x11;
			}
			path.OrderGroup(x, x2, x3, x4, x5, x6);
			path.OrderGroup(x7, x8, x9, x10, x12, x13);
			stack.InsertPlugin();
		}
		/// <summary>
		/// Nine values. The first curve ends with no vertical change, and the second has no
		/// vertical change at its first control point or its end.
		/// </summary>
		private void HFlex1(PageSet stack, ExtensibleGraphicPath path)
		{
			double x = stack.ExtractStore();
			double x2 = stack.ExtractStore();
			double x3 = stack.ExtractStore();
			double x4 = stack.ExtractStore();
			double x5 = stack.ExtractStore();
			double x6 = stack.ExtractStore();
			double x7 = stack.ExtractStore();
			double x8 = stack.ExtractStore();
			double x9 = stack.ExtractStore();
			path.OrderGroup(x, x2, x3, x4, x5, 0.0);
			path.OrderGroup(x6, 0.0, x7, x8, x9, 0.0);
			stack.InsertPlugin();
		}
		/// <summary>
		/// Runs only when the stack holds an accented-character request. Otherwise it does nothing,
		/// and the loop in ExecuteCharString carries on with any bytes that remain.
		/// </summary>
		private void EndChar(int subroutineIndex, PageSet stack, ref int stemCount, ExtensibleGraphicPath path)
		{
			byte[] accentCharString;
			byte[] baseCharString;
			double offsetX;
			double offsetY;
			this.ReadAccentedCharacter(stack, out accentCharString, out baseCharString, out offsetX, out offsetY);
			if (accentCharString != null && baseCharString != null)
			{
				if (this.inAccentComponent)
				{
					throw new InvalidOperationException("Accent component charstrings cannot contain accented characters.");
				}
				// Each component starts at depth 0. The finally block restores both the depth and
				// the flag, even when a component throws.
				int savedDepth = this.subroutineDepth;
				this.subroutineDepth = 0;
				this.inAccentComponent = true;
				try
				{
					this.ExecuteCharString(baseCharString, subroutineIndex, stack, ref stemCount, path);
					// The offset is applied between the base and the accent, so only what the
					// accent draws is affected by it.
					path.QuoteFile(offsetX, offsetY);
					// The accent's hints are counted afresh, so its mask sizes do not include the
					// base's stems.
					stemCount = 0;
					this.ExecuteCharString(accentCharString, subroutineIndex, stack, ref stemCount, path);
				}
				finally
				{
					this.inAccentComponent = false;
					this.subroutineDepth = savedDepth;
				}
			}
		}
		/// <summary>
		/// Takes the last four values in the order offset x, offset y, base code, accent code. Any
		/// earlier values, such as a width, are discarded first. With fewer than four values, both
		/// charstrings stay null.
		/// </summary>
		private void ReadAccentedCharacter(PageSet stack, out byte[] accentCharString, out byte[] baseCharString, out double offsetX, out double offsetY)
		{
			int accentCode = 0;
			int baseCode = 0;
			accentCharString = (baseCharString = null);
			offsetX = (offsetY = 0.0);
			if (stack.Attach >= 4)
			{
				while (stack.Attach >= 5)
				{
					stack.ExtractStore();
				}
				offsetX = stack.ExtractStore();
				offsetY = stack.ExtractStore();
				baseCode = (int)stack.ExtractStore();
				accentCode = (int)stack.ExtractStore();
				// The codes are mapped through the font before their charstrings are fetched.
				// Either charstring can come back null, and then EndChar skips composition.
				accentCode = this.font.InsertNetwork(accentCode);
				accentCharString = this.font.RemoveCommand(accentCode);
				baseCode = this.font.InsertNetwork(baseCode);
				baseCharString = this.font.RemoveCommand(baseCode);
			}
		}
		/// <summary>
		/// The subroutine number is the most recent value on the stack. A lookup that returns null
		/// is skipped.
		/// </summary>
		private void CallSubroutine(int subroutineIndex, PageSet stack, ref int stemCount, ExtensibleGraphicPath path)
		{
			int index = (int)stack.SplitAspect();
			byte[] subroutine = this.font.NavigateStub(subroutineIndex, index, true);
			if (subroutine != null)
			{
				this.ExecuteSubroutine(subroutine, subroutineIndex, stack, ref stemCount, path);
			}
		}
		private void CallGlobalSubroutine(int subroutineIndex, PageSet stack, ref int stemCount, ExtensibleGraphicPath path)
		{
			int index = (int)stack.SplitAspect();
			byte[] subroutine = this.font.AttachStub(index, true);
			if (subroutine != null)
			{
				this.ExecuteSubroutine(subroutine, subroutineIndex, stack, ref stemCount, path);
			}
		}
		/// <summary>
		/// The depth is raised before the body runs and lowered in finally, so an exception never
		/// leaves the count too high.
		/// </summary>
		private void ExecuteSubroutine(byte[] subroutine, int subroutineIndex, PageSet stack, ref int stemCount, ExtensibleGraphicPath path)
		{
			if (this.subroutineDepth >= MaxSubroutineDepth)
			{
				throw new InvalidOperationException("Charstring subroutine nesting is too deep.");
			}
			this.subroutineDepth++;
			try
			{
				this.ExecuteCharString(subroutine, subroutineIndex, stack, ref stemCount, path);
			}
			finally
			{
				this.subroutineDepth--;
			}
		}
		/// <summary>
		/// Pushes 1 when both operands are nonzero and 0 otherwise. Or and Not follow the same 1 or
		/// 0 convention.
		/// </summary>
		private void And(PageSet stack)
		{
			double x = stack.SplitAspect();
			if (stack.SplitAspect() != 0.0 && x != 0.0)
			{
				stack.UpdateOptions(1.0);
				return;
			}
			stack.UpdateOptions(0.0);
		}
		private void Or(PageSet stack)
		{
			double x = stack.SplitAspect();
			if (stack.SplitAspect() != 0.0 || x != 0.0)
			{
				stack.UpdateOptions(1.0);
				return;
			}
			stack.UpdateOptions(0.0);
		}
		private void Not(PageSet stack)
		{
			if (stack.SplitAspect() != 0.0)
			{
				stack.UpdateOptions(0.0);
				return;
			}
			stack.UpdateOptions(1.0);
		}
		private void Eq(PageSet stack)
		{
			double y = stack.SplitAspect();
			if (stack.SplitAspect() == y)
			{
				stack.UpdateOptions(1.0);
				return;
			}
			stack.UpdateOptions(0.0);
		}
		/// <summary>
		/// Pops v2, v1, s2 and s1. If v1 &lt;= v2, it pushes s1, otherwise s2. For example, 7 8 1 2
		/// pushes 7.
		/// </summary>
		private void IfElse(PageSet stack)
		{
			double y = stack.SplitAspect();
			double x = stack.SplitAspect();
			double y2 = stack.SplitAspect();
			double x2 = stack.SplitAspect();
			if (x <= y)
			{
				stack.UpdateOptions(x2);
				return;
			}
			stack.UpdateOptions(y2);
		}
		/// <summary>
		/// An index outside the 64 slots stores nothing, but both values are still removed.
		/// </summary>
		private void Put(PageSet stack)
		{
			int index = (int)stack.SplitAspect();
			double x = stack.SplitAspect();
			if (index >= 0 && index < this.transientArray.Length)
			{
				this.transientArray[index] = x;
			}
		}
		/// <summary>
		/// An index outside the range pushes nothing, so the stack ends up one value shorter.
		/// </summary>
		private void Get(PageSet stack)
		{
			int index = (int)stack.SplitAspect();
			if (index >= 0 && index < this.transientArray.Length)
			{
				stack.UpdateOptions(this.transientArray[index]);
			}
		}
		private void Abs(PageSet stack)
		{
			double x = stack.SplitAspect();
			stack.UpdateOptions(Math.Abs(x));
		}
		private void Add(PageSet stack)
		{
			double x = stack.SplitAspect();
			double x2 = stack.SplitAspect();
			stack.UpdateOptions(x2 + x);
		}
		/// <summary>
		/// Subtracts the top value from the one below it. For example, 10 3 gives 7. Div uses the
		/// same order.
		/// </summary>
		private void Sub(PageSet stack)
		{
			double x = stack.SplitAspect();
			double x2 = stack.SplitAspect();
			stack.UpdateOptions(x2 - x);
		}
		private void Div(PageSet stack)
		{
			double x = stack.SplitAspect();
			double x2 = stack.SplitAspect();
			// A zero divisor pushes 0 instead of producing infinity or NaN.
			if (x == 0.0)
			{
				stack.UpdateOptions(0.0);
				return;
			}
			stack.UpdateOptions(x2 / x);
		}
		private void Neg(PageSet stack)
		{
			double x = stack.SplitAspect();
			stack.UpdateOptions(-x);
		}
		/// <summary>
		/// Rounded to float precision. Zero is replaced with 1, so the pushed value lies above 0
		/// and at most 1.
		/// </summary>
		private void PushRandom(PageSet stack)
		{
			double randomValue = (float)new Random().NextDouble();
			if (randomValue == 0.0)
			{
				randomValue = 1.0;
			}
			stack.UpdateOptions(randomValue);
		}
		private void Mul(PageSet stack)
		{
			double x = stack.SplitAspect();
			double x2 = stack.SplitAspect();
			stack.UpdateOptions(x2 * x);
		}
		/// <summary>
		/// A negative input is clamped to 0, and the root is rounded to float precision.
		/// </summary>
		private void Sqrt(PageSet stack)
		{
			double x = stack.SplitAspect();
			if (x < 0.0)
			{
				x = 0.0;
			}
			stack.UpdateOptions((float)Math.Sqrt(x));
		}
		private void Drop(PageSet stack)
		{
			stack.SplitAspect();
		}
		private void Exch(PageSet stack)
		{
			double x = stack.SplitAspect();
			double x2 = stack.SplitAspect();
			stack.UpdateOptions(x);
			stack.UpdateOptions(x2);
		}
		/// <summary>
		/// Copies the element that many places below the top. For example, with a, b, c on the
		/// stack, an index of 1 pushes b. An out-of-range index is treated as 0, which copies the
		/// top value.
		/// </summary>
		private void Index(PageSet stack)
		{
			int index = (int)stack.SplitAspect();
			if (index < 0 || index >= stack.Attach)
			{
				index = 0;
			}
			stack.UpdateOptions(stack[stack.Attach - index - 1]);
		}
		/// <summary>
		/// The shift is popped before the count. A count of zero or less leaves the stack as it is,
		/// apart from the two popped values.
		/// </summary>
		private void Roll(PageSet stack)
		{
			int shift = (int)stack.SplitAspect();
			int count = (int)stack.SplitAspect();
			if (count > 0)
			{
				stack.DetachContext(count, shift);
			}
		}
		private void Dup(PageSet stack)
		{
			stack.UpdateOptions(stack.SelectProcess());
		}
	}
}
