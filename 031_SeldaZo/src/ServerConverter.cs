/*
 * Turns one glyph's Type 2 charstring into outline geometry. CopyAddin resolves the glyph index,
 * fetches the charstring from the font and passes it to ExecuteCharString. ExecuteCharString walks
 * the bytes, pushes decoded numbers onto a DriveEventArgs operand stack and sends each operator to
 * a helper that consumes operands and adds moves, lines or curves to the shared
 * ExtensibleGraphicPath. Subroutine calls and accent composition re-enter ExecuteCharString with
 * the same stack, stem count and path, so operands and hint counts carry across nested runs.
 * Afterwards a font matrix is applied and the path is added to the returned GlyphDefinition.
 */
using System;
using MivaFen;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace SeldaZo
{
	internal class ServerConverter
	{
		private byte[] buffer;

		/// <summary>
		/// Source of charstrings, subroutines, code mapping, dictionaries and matrices for every
		/// glyph this instance decodes.
		/// </summary>
		private ActionDesigner font;

		/// <summary>
		/// Slots for the put and get operators. Nothing here clears them, so values written while
		/// one glyph runs stay visible to later glyphs decoded by the same instance.
		/// </summary>
		private double[] transientArray;

		/// <summary>
		/// Nesting limit for subroutine calls. A call reached at depth 10 is skipped, so a
		/// self-calling subroutine ends instead of recursing without bound.
		/// </summary>
		private const int MaxSubroutineDepth = 10;

		/// <summary>
		/// Current call nesting. It is raised around each nested run and restored in a finally
		/// block, so it stays balanced even when a nested run throws.
		/// </summary>
		private int subroutineDepth;

		/// <summary>
		/// True while EndChar is running a base and an accent charstring, so an accent inside that
		/// composition cannot start another one.
		/// </summary>
		private bool composingAccent;

		internal ServerConverter(ActionDesigner font)
		{
			this.font = font;
			this.buffer = new byte[32];
			this.transientArray = new double[64];
		}

		/// <summary>
		/// Returns a glyph holding one path, or an empty GlyphDefinition when the index is
		/// rejected, the font has no charstring for it, or interpretation throws, because the catch
		/// below discards the exception.
		/// </summary>
		internal GlyphDefinition CopyAddin(int glyphIndex, ExtensibleGraphicPath path)
		{
			GlyphDefinition glyph = new GlyphDefinition();
			// When activeCaption is not 65535 and pathHeader is set, a nonzero index is remapped
			// through ViewMenu.ProcessSelection, and a result of 0 gives an empty glyph; index 0
			// passes through unchanged. Otherwise any index at or above HideDrive is rejected.
			if (this.font.SaveIcon.activeCaption != 65535u && this.font.ViewMenu.pathHeader != null)
			{
				if (glyphIndex != 0)
				{
					glyphIndex = this.font.ViewMenu.ProcessSelection((ushort)glyphIndex);
					if (glyphIndex == 0)
					{
						return glyph;
					}
				}
			}
			else if (glyphIndex >= this.font.HideDrive)
			{
				return glyph;
			}
			byte[] charString = this.font.DetachStore(glyphIndex);
			if (charString != null)
			{
				// Chooses which local subroutines CallSubroutine reads for this glyph.
				int fontDictIndex = this.font.DisconnectSolution(glyphIndex);
				int stemCount = 0;
				DriveEventArgs stack = new DriveEventArgs();
				// Called on the path before any operator writes to it.
				path.RegisterMemory();
				try
				{
					this.ExecuteCharString(charString, fontDictIndex, stack, ref stemCount, path);
					// With no font dictionaries, or a first dictionary without a matrix, the
					// font's own currentNames is used. When valuesDisposed is set, the dictionary
					// matrix is multiplied onto it; otherwise the dictionary matrix replaces it.
					PdfMatrix matrix = this.font.SaveIcon.currentNames;
					if (this.font.ReduceServer != null && this.font.ReduceServer.Count > 0)
					{
						PackageSerializer fontDict = this.font.ReduceServer[0];
						if (fontDict != null && !object.ReferenceEquals(fontDict.currentNames, null))
						{
							if (this.font.SaveIcon.valuesDisposed)
							{
								// Multiply acts on a new PdfMatrix built from the font matrix
								// rather than on the font's own currentNames object.
								matrix = new PdfMatrix(matrix);
								matrix.Multiply(fontDict.currentNames);
							}
							else
							{
								matrix = fontDict.currentNames;
							}
						}
					}
					PdfMatrix transform = new PdfMatrix(matrix);
					path.BatchBuildPage(transform);
					glyph.SearchEditor.Add(path.ViewAspect());
				}
				catch
				{
				}
			}
			return glyph;
		}

		/// <summary>
		/// Reads bytes left to right with i as the cursor. Number encodings and escape operators
		/// move i past their extra bytes, and the mask helpers return how many inline bytes to
		/// skip. widthPending is local, so each nested run (subroutine, base or accent) starts with
		/// the width still expected.
		/// </summary>
		private void ExecuteCharString(byte[] charString, int fontDictIndex, DriveEventArgs stack, ref int stemCount, ExtensibleGraphicPath path)
		{
			bool widthPending = true;
			int operatorCode = 0;
			double value = 0.0;
			int i = 0;
			while (i < charString.Length)
			{
				operatorCode = charString[i];
				// One-byte integers are the byte minus 139: byte 32 gives -107, 139 gives 0 and
				// 246 gives 107.
				if (operatorCode >= 32 && operatorCode <= 246)
				{
					value = operatorCode - 139;
					stack.ShowCondition(value);
				}
				else
				{
					// Positive two-byte integers are (b0-247)*256+b1+108: bytes 247,0 give 108 and
					// 250,255 give 3*256+255+108 = 1131.
					if (operatorCode >= 247 && operatorCode <= 250)
					{
						int nextByte = charString[i + 1];
						value = (operatorCode - 247) * 256 + nextByte + 108;
						stack.ShowCondition(value);
						i++;
					}
					else
					{
						// Mirror of the positive form: bytes 251,0 give -108 and 254,255 give
						// -1131.
						if (operatorCode >= 251 && operatorCode <= 254)
						{
							int nextByte = charString[i + 1];
							value = -(operatorCode - 251) * 256 - nextByte - 108;
							stack.ShowCondition(value);
							i++;
						}
						else
						{
							switch (operatorCode)
							{
							case 1:
								this.HStem(stack, ref stemCount, ref widthPending);
								break;
							case 3:
								this.VStem(stack, ref stemCount, ref widthPending);
								break;
							case 4:
								this.VMoveTo(stack, path, ref widthPending);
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
								this.CallSubroutine(fontDictIndex, stack, ref stemCount, path);
								break;
							// Escape operator. The next byte selects an arithmetic, stack or flex
							// operator; unlisted codes do nothing, but the i++ below still skips
							// that byte.
							case 12:
							{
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
									this.Subtract(stack);
									break;
								case 12:
									this.Divide(stack);
									break;
								case 14:
									this.Negate(stack);
									break;
								case 15:
									this.Equal(stack);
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
									this.RandomValue(stack);
									break;
								case 24:
									this.Multiply(stack);
									break;
								case 26:
									this.Sqrt(stack);
									break;
								case 27:
									this.Duplicate(stack);
									break;
								case 28:
									this.Exchange(stack);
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
								i++;
								break;
							}
							case 14:
								this.EndChar(fontDictIndex, stack, ref stemCount, path);
								break;
							case 18:
								this.HStem(stack, ref stemCount, ref widthPending);
								break;
							case 19:
								// The returned mask length is added to i, so the mask bytes that
								// follow the operator are not read as operators.
								i += this.HintMask(stack, ref stemCount, ref widthPending);
								break;
							case 20:
								i += this.CounterMask(stack, ref stemCount, ref widthPending);
								break;
							case 21:
								this.RMoveTo(stack, path, ref widthPending);
								break;
							case 22:
								this.HMoveTo(stack, path, ref widthPending);
								break;
							case 23:
								this.VStem(stack, ref stemCount, ref widthPending);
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
								// Big-endian 16-bit signed integer from the next two bytes. The
								// short cast makes bytes 255,255 give -1, and bytes 1,0 give 256.
								value = (short)((charString[i + 1] << 8) + charString[i + 2]);
								stack.ShowCondition(value);
								i += 2;
								break;
							case 29:
								this.CallGlobalSubroutine(fontDictIndex, stack, ref stemCount, path);
								break;
							case 30:
								this.VHCurveTo(stack, path);
								break;
							case 31:
								this.HVCurveTo(stack, path);
								break;
							case 255:
							{
								// 16.16 fixed point: a signed high half plus the low half divided
								// by 65536. Bytes 0,1,128,0 give 1 + 32768/65536 = 1.5.
								short integerPart = (short)((charString[i + 1] << 8) + charString[i + 2]);
								int fractionPart = (charString[i + 3] << 8) + charString[i + 4];
								value = integerPart + fractionPart / 65536f;
								stack.ShowCondition(value);
								i += 4;
								break;
							}
							}
						}
					}
				}
				// Steps past the current byte on every path, after any extra bytes were already
				// skipped above.
				i++;
			}
		}

		/// <summary>
		/// Stem operands come in pairs, so an odd count while the width is still pending means one
		/// extra leading value, which is removed as the width. Each remaining pair is popped and
		/// counted, because only the total count is needed to size hint masks.
		/// </summary>
		private void HStem(DriveEventArgs stack, ref int stemCount, ref bool widthPending)
		{
			if (widthPending && stack.ProcessSelection % 2 == 1)
			{
				stack.BatchBuildPage();
				widthPending = false;
			}
			while (stack.ProcessSelection > 0)
			{
				stemCount++;
				stack.PublishComponent();
				stack.PublishComponent();
			}
		}

		/// <summary>
		/// Same handling as HStem. Horizontal and vertical stems add to one shared count, since the
		/// mask length depends on the total.
		/// </summary>
		private void VStem(DriveEventArgs stack, ref int stemCount, ref bool widthPending)
		{
			if (widthPending && stack.ProcessSelection % 2 == 1)
			{
				stack.BatchBuildPage();
				widthPending = false;
			}
			while (stack.ProcessSelection > 0)
			{
				stemCount++;
				stack.PublishComponent();
				stack.PublishComponent();
			}
		}

		/// <summary>
		/// Leftover operands here are implicit vertical stems and are counted before sizing. The
		/// mask has one bit per stem, rounded up to bytes: 9 stems give (9-1)/8+1 = 2 bytes, and
		/// zero stems give 0. The stack is then emptied through SelectControl.
		/// </summary>
		private int HintMask(DriveEventArgs stack, ref int stemCount, ref bool widthPending)
		{
			int maskBytes = 0;
			if (stack.ProcessSelection > 0)
			{
				this.VStem(stack, ref stemCount, ref widthPending);
			}
			if (stemCount > 0)
			{
				maskBytes = (stemCount - 1) / 8 + 1;
			}
			stack.SelectControl();
			return maskBytes;
		}

		/// <summary>
		/// Sized and skipped exactly like HintMask; the counter mask bytes themselves are never
		/// read.
		/// </summary>
		private int CounterMask(DriveEventArgs stack, ref int stemCount, ref bool widthPending)
		{
			int maskBytes = 0;
			if (stack.ProcessSelection > 0)
			{
				this.VStem(stack, ref stemCount, ref widthPending);
			}
			if (stemCount > 0)
			{
				maskBytes = (stemCount - 1) / 8 + 1;
			}
			stack.SelectControl();
			return maskBytes;
		}

		/// <summary>
		/// rmoveto takes two operands, so a count of three while the width is pending means a
		/// leading width. Operands left after the move are discarded by SelectControl.
		/// </summary>
		private void RMoveTo(DriveEventArgs stack, ExtensibleGraphicPath path, ref bool widthPending)
		{
			if (widthPending)
			{
				if (stack.ProcessSelection % 2 == 1)
				{
					stack.BatchBuildPage();
					widthPending = false;
				}
			}
			double dx = stack.BatchBuildPage();
			double dy = stack.BatchBuildPage();
			path.CleanBuilder(dx, dy);
			stack.SelectControl();
		}

		/// <summary>
		/// hmoveto takes one operand, so an even count while the width is pending means a leading
		/// width. For operands 50, 20, the extra value is dropped and the move uses the remaining
		/// one.
		/// </summary>
		private void HMoveTo(DriveEventArgs stack, ExtensibleGraphicPath path, ref bool widthPending)
		{
			if (widthPending)
			{
				if (stack.ProcessSelection % 2 == 0)
				{
					stack.BatchBuildPage();
					widthPending = false;
				}
			}
			double dx = stack.BatchBuildPage();
			path.CleanBuilder(dx, 0.0);
			stack.SelectControl();
		}

		/// <summary>
		/// Same as HMoveTo, but the single operand moves vertically.
		/// </summary>
		private void VMoveTo(DriveEventArgs stack, ExtensibleGraphicPath path, ref bool widthPending)
		{
			if (widthPending)
			{
				if (stack.ProcessSelection % 2 == 0)
				{
					stack.BatchBuildPage();
					widthPending = false;
				}
			}
			double dy = stack.BatchBuildPage();
			path.CleanBuilder(0.0, dy);
			stack.SelectControl();
		}

		/// <summary>
		/// Each dx,dy pair draws one relative line until fewer than two operands remain.
		/// </summary>
		private void RLineTo(DriveEventArgs stack, ExtensibleGraphicPath path)
		{
			while (stack.ProcessSelection >= 2)
			{
				double dx = stack.BatchBuildPage();
				double dy = stack.BatchBuildPage();
				path.FindPage(dx, dy);
			}
			stack.SelectControl();
		}

		/// <summary>
		/// Segments alternate, starting horizontal. With an odd count, one leading dx is drawn and
		/// then dy,dx pairs follow; with an even count, dx,dy pairs are drawn. Operands 10 20 30
		/// draw right 10, up 20, then right 30.
		/// </summary>
		private void HLineTo(DriveEventArgs stack, ExtensibleGraphicPath path)
		{
			if (stack.ProcessSelection % 2 == 1)
			{
				double dx = stack.BatchBuildPage();
				path.FindPage(dx, 0.0);
				while (stack.ProcessSelection > 0)
				{
					double dy = stack.BatchBuildPage();
					path.FindPage(0.0, dy);
					dx = stack.BatchBuildPage();
					path.FindPage(dx, 0.0);
				}
			}
			while (stack.ProcessSelection > 0)
			{
				double dx = stack.BatchBuildPage();
				path.FindPage(dx, 0.0);
				double dy = stack.BatchBuildPage();
				path.FindPage(0.0, dy);
			}
		}

		/// <summary>
		/// Mirror of HLineTo that starts with a vertical segment.
		/// </summary>
		private void VLineTo(DriveEventArgs stack, ExtensibleGraphicPath path)
		{
			if (stack.ProcessSelection % 2 == 1)
			{
				double dy = stack.BatchBuildPage();
				path.FindPage(0.0, dy);
				while (stack.ProcessSelection > 0)
				{
					double dx = stack.BatchBuildPage();
					path.FindPage(dx, 0.0);
					dy = stack.BatchBuildPage();
					path.FindPage(0.0, dy);
				}
			}
			while (stack.ProcessSelection > 0)
			{
				double dy = stack.BatchBuildPage();
				path.FindPage(0.0, dy);
				double dx = stack.BatchBuildPage();
				path.FindPage(dx, 0.0);
			}
		}

		/// <summary>
		/// Every six operands draw one relative cubic. A remainder shorter than six is discarded by
		/// SelectControl.
		/// </summary>
		private void RRCurveTo(DriveEventArgs stack, ExtensibleGraphicPath path)
		{
			while (stack.ProcessSelection >= 6)
			{
				double dx1 = stack.BatchBuildPage();
				double dy1 = stack.BatchBuildPage();
				double dx2 = stack.BatchBuildPage();
				double dy2 = stack.BatchBuildPage();
				double dx3 = stack.BatchBuildPage();
				double dy3 = stack.BatchBuildPage();
				path.PrintDrive(dx1, dy1, dx2, dy2, dx3, dy3);
			}
			stack.SelectControl();
		}

		/// <summary>
		/// Draws curves while at least eight operands remain, which leaves the final line's dx,dy.
		/// Eight operands give one curve followed by one line.
		/// </summary>
		private void RCurveLine(DriveEventArgs stack, ExtensibleGraphicPath path)
		{
			while (stack.ProcessSelection >= 8)
			{
				double dx1 = stack.BatchBuildPage();
				double dy1 = stack.BatchBuildPage();
				double dx2 = stack.BatchBuildPage();
				double dy2 = stack.BatchBuildPage();
				double dx3 = stack.BatchBuildPage();
				double dy3 = stack.BatchBuildPage();
				path.PrintDrive(dx1, dy1, dx2, dy2, dx3, dy3);
			}
			double dx = stack.BatchBuildPage();
			double dy = stack.BatchBuildPage();
			path.FindPage(dx, dy);
			stack.SelectControl();
		}

		/// <summary>
		/// Draws lines while eight or more operands remain, which leaves six for the closing curve.
		/// Ten operands give two lines and then one curve.
		/// </summary>
		private void RLineCurve(DriveEventArgs stack, ExtensibleGraphicPath path)
		{
			while (stack.ProcessSelection >= 8)
			{
				double dx = stack.BatchBuildPage();
				double dy = stack.BatchBuildPage();
				path.FindPage(dx, dy);
			}
			double dx1 = stack.BatchBuildPage();
			double dy1 = stack.BatchBuildPage();
			double dx2 = stack.BatchBuildPage();
			double dy2 = stack.BatchBuildPage();
			double dx3 = stack.BatchBuildPage();
			double dy3 = stack.BatchBuildPage();
			path.PrintDrive(dx1, dy1, dx2, dy2, dx3, dy3);
			stack.SelectControl();
		}

		/// <summary>
		/// An odd count supplies a leading dx1, used for the first curve only. Each group of four
		/// is dy1 dx2 dy2 dy3 with the last x change at 0. Five operands give one curve that starts
		/// with that dx1.
		/// </summary>
		private void VVCurveTo(DriveEventArgs stack, ExtensibleGraphicPath path)
		{
			double dx1 = 0.0;
			if (stack.ProcessSelection % 2 == 1)
			{
				dx1 = stack.BatchBuildPage();
			}
			while (stack.ProcessSelection >= 4)
			{
				double dy1 = stack.BatchBuildPage();
				double dx2 = stack.BatchBuildPage();
				double dy2 = stack.BatchBuildPage();
				double dy3 = stack.BatchBuildPage();
				path.PrintDrive(dx1, dy1, dx2, dy2, 0.0, dy3);
				dx1 = 0.0;
			}
			stack.SelectControl();
		}

		/// <summary>
		/// Mirror of VVCurveTo: the odd leading value is dy1, and each curve ends with a y change
		/// of 0.
		/// </summary>
		private void HHCurveTo(DriveEventArgs stack, ExtensibleGraphicPath path)
		{
			double dy1 = 0.0;
			if (stack.ProcessSelection % 2 == 1)
			{
				dy1 = stack.BatchBuildPage();
			}
			while (stack.ProcessSelection >= 4)
			{
				double dx1 = stack.BatchBuildPage();
				double dx2 = stack.BatchBuildPage();
				double dy2 = stack.BatchBuildPage();
				double dx3 = stack.BatchBuildPage();
				path.PrintDrive(dx1, dy1, dx2, dy2, dx3, 0.0);
				dy1 = 0.0;
			}
			stack.SelectControl();
		}

		/// <summary>
		/// Curves alternate between starting vertical and starting horizontal. Counts of 8n+4 or
		/// 8n+5 begin with a single vertical-start curve; counts of 8n or 8n+1 go straight to
		/// pairs; any other count draws nothing. A lone fifth operand becomes the last curve's
		/// final offset. With 5 operands, lastDelta is taken first and the other four form one
		/// curve ending at that y offset.
		/// </summary>
		private void VHCurveTo(DriveEventArgs stack, ExtensibleGraphicPath path)
		{
			int count = stack.ProcessSelection;
			if ((count - 4) % 8 == 0 || (count - 4) % 8 == 1)
			{
				double lastDelta = 0.0;
				if (count == 5)
				{
					lastDelta = stack.PublishComponent();
				}
				path.PrintDrive(0.0, stack.BatchBuildPage(), stack.BatchBuildPage(), stack.BatchBuildPage(), stack.BatchBuildPage(), lastDelta);
				while (stack.ProcessSelection >= 8)
				{
					path.PrintDrive(stack.BatchBuildPage(), 0.0, stack.BatchBuildPage(), stack.BatchBuildPage(), 0.0, stack.BatchBuildPage());
					lastDelta = ((stack.ProcessSelection == 5) ? stack.PublishComponent() : 0.0);
					path.PrintDrive(0.0, stack.BatchBuildPage(), stack.BatchBuildPage(), stack.BatchBuildPage(), stack.BatchBuildPage(), lastDelta);
				}
			}
			else
			{
				if (count % 8 == 0 || count % 8 == 1)
				{
					while (stack.ProcessSelection >= 8)
					{
						path.PrintDrive(0.0, stack.BatchBuildPage(), stack.BatchBuildPage(), stack.BatchBuildPage(), stack.BatchBuildPage(), 0.0);
						double lastDelta = ((stack.ProcessSelection == 5) ? stack.PublishComponent() : 0.0);
						path.PrintDrive(stack.BatchBuildPage(), 0.0, stack.BatchBuildPage(), stack.BatchBuildPage(), lastDelta, stack.BatchBuildPage());
					}
				}
			}
			stack.SelectControl();
		}

		/// <summary>
		/// Mirror of VHCurveTo: the first curve starts horizontally, and the extra operand becomes
		/// the final dx offset.
		/// </summary>
		private void HVCurveTo(DriveEventArgs stack, ExtensibleGraphicPath path)
		{
			int count = stack.ProcessSelection;
			if ((count - 4) % 8 == 0 || (count - 4) % 8 == 1)
			{
				double lastDelta = 0.0;
				if (count == 5)
				{
					lastDelta = stack.PublishComponent();
				}
				path.PrintDrive(stack.BatchBuildPage(), 0.0, stack.BatchBuildPage(), stack.BatchBuildPage(), lastDelta, stack.BatchBuildPage());
				while (stack.ProcessSelection >= 8)
				{
					path.PrintDrive(0.0, stack.BatchBuildPage(), stack.BatchBuildPage(), stack.BatchBuildPage(), stack.BatchBuildPage(), 0.0);
					lastDelta = ((stack.ProcessSelection == 5) ? stack.PublishComponent() : 0.0);
					path.PrintDrive(stack.BatchBuildPage(), 0.0, stack.BatchBuildPage(), stack.BatchBuildPage(), lastDelta, stack.BatchBuildPage());
				}
			}
			else
			{
				if (count % 8 == 0 || count % 8 == 1)
				{
					while (stack.ProcessSelection >= 8)
					{
						path.PrintDrive(stack.BatchBuildPage(), 0.0, stack.BatchBuildPage(), stack.BatchBuildPage(), 0.0, stack.BatchBuildPage());
						double lastDelta = ((stack.ProcessSelection == 5) ? stack.PublishComponent() : 0.0);
						path.PrintDrive(0.0, stack.BatchBuildPage(), stack.BatchBuildPage(), stack.BatchBuildPage(), stack.BatchBuildPage(), lastDelta);
					}
				}
			}
			stack.SelectControl();
		}

		/// <summary>
		/// Two full six-operand curves. Any operand after the twelfth is discarded by
		/// SelectControl.
		/// </summary>
		private void Flex(DriveEventArgs stack, ExtensibleGraphicPath path)
		{
			double dx1 = stack.BatchBuildPage();
			double dy1 = stack.BatchBuildPage();
			double dx2 = stack.BatchBuildPage();
			double dy2 = stack.BatchBuildPage();
			double dx3 = stack.BatchBuildPage();
			double dy3 = stack.BatchBuildPage();
			path.PrintDrive(dx1, dy1, dx2, dy2, dx3, dy3);
			dx1 = stack.BatchBuildPage();
			dy1 = stack.BatchBuildPage();
			dx2 = stack.BatchBuildPage();
			dy2 = stack.BatchBuildPage();
			dx3 = stack.BatchBuildPage();
			dy3 = stack.BatchBuildPage();
			path.PrintDrive(dx1, dy1, dx2, dy2, dx3, dy3);
			stack.SelectControl();
		}

		/// <summary>
		/// Seven operands. Both curves start and end with no y change, and the second curve uses
		/// -dy2 so the path returns to its starting height; dy2 = 5 gives -5 in the second curve.
		/// </summary>
		private void HFlex(DriveEventArgs stack, ExtensibleGraphicPath path)
		{
			double dx1 = stack.BatchBuildPage();
			double dx2 = stack.BatchBuildPage();
			double dy2 = stack.BatchBuildPage();
			double dx3 = stack.BatchBuildPage();
			double dx4 = stack.BatchBuildPage();
			double dx5 = stack.BatchBuildPage();
			double dx6 = stack.BatchBuildPage();
			path.PrintDrive(dx1, 0.0, dx2, dy2, dx3, 0.0);
			path.PrintDrive(dx4, 0.0, dx5, -dy2, dx6, 0.0);
			stack.SelectControl();
		}

		/// <summary>
		/// The first five points are given in full, and the last operand is a single delta. If the
		/// total x movement outweighs y, it becomes the final dx and dy6 cancels the y total;
		/// otherwise it becomes the final dy and dx6 cancels the x total. Sums of 10 and 3 give dx6
		/// = last and dy6 = -3.
		/// </summary>
		private void Flex1(DriveEventArgs stack, ExtensibleGraphicPath path)
		{
			double dx1 = stack.BatchBuildPage();
			double dy1 = stack.BatchBuildPage();
			double dx2 = stack.BatchBuildPage();
			double dy2 = stack.BatchBuildPage();
			double dx3 = stack.BatchBuildPage();
			double dy3 = stack.BatchBuildPage();
			double dx4 = stack.BatchBuildPage();
			double dy4 = stack.BatchBuildPage();
			double dx5 = stack.BatchBuildPage();
			double dy5 = stack.BatchBuildPage();
			double sumX = dx1 + dx2 + dx3 + dx4 + dx5;
			double sumY = dy1 + dy2 + dy3 + dy4 + dy5;
			double lastDelta = stack.BatchBuildPage();
			double dx6 = -sumX;
			double dy6 = -sumY;
			if (Math.Abs(sumX) > Math.Abs(sumY))
			{
				dx6 = lastDelta;
			}
			else
			{
				dy6 = lastDelta;
			}
			path.PrintDrive(dx1, dy1, dx2, dy2, dx3, dy3);
			path.PrintDrive(dx4, dy4, dx5, dy5, dx6, dy6);
			stack.SelectControl();
		}

		/// <summary>
		/// The final dy is -(dy1+dy2+dy5), so the end returns to the starting height. Values 2, 3
		/// and -1 give -4.
		/// </summary>
		private void HFlex1(DriveEventArgs stack, ExtensibleGraphicPath path)
		{
			double dx1 = stack.BatchBuildPage();
			double dy1 = stack.BatchBuildPage();
			double dx2 = stack.BatchBuildPage();
			double dy2 = stack.BatchBuildPage();
			double dx3 = stack.BatchBuildPage();
			double dx4 = stack.BatchBuildPage();
			double dx5 = stack.BatchBuildPage();
			double dy5 = stack.BatchBuildPage();
			double dx6 = stack.BatchBuildPage();
			path.PrintDrive(dx1, dy1, dx2, dy2, dx3, 0.0);
			path.PrintDrive(dx4, 0.0, dx5, dy5, dx6, -(dy1 + dy2 + dy5));
			stack.SelectControl();
		}

		/// <summary>
		/// Acts only when at least four operands describe an accent composition and both
		/// charstrings exist; otherwise nothing is drawn. The base runs first, then CleanContext
		/// receives the accent offset, stemCount resets so the accent's hints are counted fresh,
		/// and the accent runs into the same path. Depth resets to 0 to give each part the full
		/// call budget, and the finally block restores both fields.
		/// </summary>
		private void EndChar(int fontDictIndex, DriveEventArgs stack, ref int stemCount, ExtensibleGraphicPath path)
		{
			byte[] accentCharString;
			byte[] baseCharString;
			double accentX;
			double accentY;
			this.ReadAccentedCharacter(stack, out accentCharString, out baseCharString, out accentX, out accentY);
			if (accentCharString != null && baseCharString != null && !this.composingAccent)
			{
				int savedDepth = this.subroutineDepth;
				this.composingAccent = true;
				this.subroutineDepth = 0;
				try
				{
					this.ExecuteCharString(baseCharString, fontDictIndex, stack, ref stemCount, path);
					path.CleanContext(accentX, accentY);
					stemCount = 0;
					this.ExecuteCharString(accentCharString, fontDictIndex, stack, ref stemCount, path);
				}
				finally
				{
					this.composingAccent = false;
					this.subroutineDepth = savedDepth;
				}
			}
		}

		/// <summary>
		/// Leading operands beyond four are dropped. The last four are read as x offset, y offset,
		/// base code and accent code. Each code is mapped through ListQueue before DetachStore
		/// fetches its charstring. With fewer than four operands, all outputs stay null or zero.
		/// </summary>
		private void ReadAccentedCharacter(DriveEventArgs stack, out byte[] accentCharString, out byte[] baseCharString, out double accentX, out double accentY)
		{
			int accentCode = 0;
			int baseCode = 0;
			accentCharString = (baseCharString = null);
			accentX = (accentY = 0.0);
			if (stack.ProcessSelection >= 4)
			{
				while (stack.ProcessSelection >= 5)
				{
					stack.BatchBuildPage();
				}
				accentX = stack.BatchBuildPage();
				accentY = stack.BatchBuildPage();
				baseCode = (int)stack.BatchBuildPage();
				accentCode = (int)stack.BatchBuildPage();
				accentCode = this.font.ListQueue(accentCode);
				accentCharString = this.font.DetachStore(accentCode);
				baseCode = this.font.ListQueue(baseCode);
				baseCharString = this.font.DetachStore(baseCode);
			}
		}

		/// <summary>
		/// The index is popped even when the call is skipped, which happens when there is no
		/// charstring or the depth has reached the limit.
		/// </summary>
		private void CallSubroutine(int fontDictIndex, DriveEventArgs stack, ref int stemCount, ExtensibleGraphicPath path)
		{
			int subroutineIndex = (int)stack.PublishComponent();
			byte[] subroutine = this.font.ViewDatabase(fontDictIndex, subroutineIndex, true);
			if (subroutine != null && this.subroutineDepth < MaxSubroutineDepth)
			{
				this.subroutineDepth++;
				try
				{
					this.ExecuteCharString(subroutine, fontDictIndex, stack, ref stemCount, path);
				}
				finally
				{
					this.subroutineDepth--;
				}
			}
		}

		/// <summary>
		/// Looks up the subroutine through ViewForm without a dictionary, but still passes
		/// fontDictIndex so local calls nested inside use the glyph's dictionary.
		/// </summary>
		private void CallGlobalSubroutine(int fontDictIndex, DriveEventArgs stack, ref int stemCount, ExtensibleGraphicPath path)
		{
			int subroutineIndex = (int)stack.PublishComponent();
			byte[] subroutine = this.font.ViewForm(subroutineIndex, true);
			if (subroutine != null && this.subroutineDepth < MaxSubroutineDepth)
			{
				this.subroutineDepth++;
				try
				{
					this.ExecuteCharString(subroutine, fontDictIndex, stack, ref stemCount, path);
				}
				finally
				{
					this.subroutineDepth--;
				}
			}
		}

		/// <summary>
		/// Any nonzero value counts as true; the result pushed is 1 or 0.
		/// </summary>
		private void And(DriveEventArgs stack)
		{
			double first = stack.PublishComponent();
			double second = stack.PublishComponent();
			if (second != 0.0 && first != 0.0)
			{
				stack.ShowCondition(1.0);
			}
			else
			{
				stack.ShowCondition(0.0);
			}
		}

		private void Or(DriveEventArgs stack)
		{
			double first = stack.PublishComponent();
			double second = stack.PublishComponent();
			if (second != 0.0 || first != 0.0)
			{
				stack.ShowCondition(1.0);
			}
			else
			{
				stack.ShowCondition(0.0);
			}
		}

		private void Not(DriveEventArgs stack)
		{
			if (stack.PublishComponent() != 0.0)
			{
				stack.ShowCondition(0.0);
			}
			else
			{
				stack.ShowCondition(1.0);
			}
		}

		/// <summary>
		/// Compares exact doubles, so 0.1+0.2 and 0.3 are unequal.
		/// </summary>
		private void Equal(DriveEventArgs stack)
		{
			double first = stack.PublishComponent();
			double second = stack.PublishComponent();
			if (second == first)
			{
				stack.ShowCondition(1.0);
			}
			else
			{
				stack.ShowCondition(0.0);
			}
		}

		/// <summary>
		/// For s1 s2 v1 v2 pushed in that order, pushes s1 when v1 &lt;= v2, otherwise s2. Operands
		/// 7 9 3 4 push 7.
		/// </summary>
		private void IfElse(DriveEventArgs stack)
		{
			double value2 = stack.PublishComponent();
			double value1 = stack.PublishComponent();
			double result2 = stack.PublishComponent();
			double result1 = stack.PublishComponent();
			if (value1 <= value2)
			{
				stack.ShowCondition(result1);
			}
			else
			{
				stack.ShowCondition(result2);
			}
		}

		/// <summary>
		/// The top operand is the index and the one below is the value. An out-of-range index drops
		/// both without storing anything.
		/// </summary>
		private void Put(DriveEventArgs stack)
		{
			int index = (int)stack.PublishComponent();
			double value = stack.PublishComponent();
			if (index >= 0 && index < this.transientArray.Length)
			{
				this.transientArray[index] = value;
			}
		}

		/// <summary>
		/// An out-of-range index pushes nothing, so the stack shrinks by one.
		/// </summary>
		private void Get(DriveEventArgs stack)
		{
			int index = (int)stack.PublishComponent();
			if (index >= 0 && index < this.transientArray.Length)
			{
				stack.ShowCondition(this.transientArray[index]);
			}
		}

		private void Abs(DriveEventArgs stack)
		{
			double value = stack.PublishComponent();
			stack.ShowCondition(Math.Abs(value));
		}

		private void Add(DriveEventArgs stack)
		{
			double first = stack.PublishComponent();
			double second = stack.PublishComponent();
			stack.ShowCondition(second + first);
		}

		/// <summary>
		/// For a b pushed in that order, pushes a - b.
		/// </summary>
		private void Subtract(DriveEventArgs stack)
		{
			double first = stack.PublishComponent();
			double second = stack.PublishComponent();
			stack.ShowCondition(second - first);
		}

		/// <summary>
		/// Division by zero pushes 0 instead of infinity.
		/// </summary>
		private void Divide(DriveEventArgs stack)
		{
			double divisor = stack.PublishComponent();
			double dividend = stack.PublishComponent();
			if (divisor == 0.0)
			{
				stack.ShowCondition(0.0);
			}
			else
			{
				stack.ShowCondition(dividend / divisor);
			}
		}

		private void Negate(DriveEventArgs stack)
		{
			double value = stack.PublishComponent();
			stack.ShowCondition(-value);
		}

		/// <summary>
		/// Pushes a value in (0,1]: NextDouble gives [0,1), the result is rounded to float and 0
		/// becomes 1. A new Random is created on each call.
		/// </summary>
		private void RandomValue(DriveEventArgs stack)
		{
			double value = (float)new Random().NextDouble();
			if (value == 0.0)
			{
				value = 1.0;
			}
			stack.ShowCondition(value);
		}

		private void Multiply(DriveEventArgs stack)
		{
			double first = stack.PublishComponent();
			double second = stack.PublishComponent();
			stack.ShowCondition(second * first);
		}

		/// <summary>
		/// Negative input is clamped to 0, and the root is rounded to float precision.
		/// </summary>
		private void Sqrt(DriveEventArgs stack)
		{
			double value = stack.PublishComponent();
			if (value < 0.0)
			{
				value = 0.0;
			}
			stack.ShowCondition((float)Math.Sqrt(value));
		}

		private void Drop(DriveEventArgs stack)
		{
			stack.PublishComponent();
		}

		/// <summary>
		/// For a b pushed in that order, the result is b a.
		/// </summary>
		private void Exchange(DriveEventArgs stack)
		{
			double first = stack.PublishComponent();
			double second = stack.PublishComponent();
			stack.ShowCondition(first);
			stack.ShowCondition(second);
		}

		/// <summary>
		/// Index 0 copies the top value and 1 copies the one below it; a negative or too-large
		/// index acts as 0.
		/// </summary>
		private void Index(DriveEventArgs stack)
		{
			int index = (int)stack.PublishComponent();
			if (index < 0 || index >= stack.ProcessSelection)
			{
				index = 0;
			}
			stack.ShowCondition(stack[stack.ProcessSelection - index - 1]);
		}

		/// <summary>
		/// The shift is the top operand and the count is below it. A count of zero or less rolls
		/// nothing, though both operands are still consumed.
		/// </summary>
		private void Roll(DriveEventArgs stack)
		{
			int shift = (int)stack.PublishComponent();
			int count = (int)stack.PublishComponent();
			if (count > 0)
			{
				stack.DeployOutline(count, shift);
			}
		}

		/// <summary>
		/// Pushes the value from ProcessAssistant, so the stack grows by one.
		/// </summary>
		private void Duplicate(DriveEventArgs stack)
		{
			stack.ShowCondition(stack.ProcessAssistant());
		}
	}
}
