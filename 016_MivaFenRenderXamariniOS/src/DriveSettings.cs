/*
 * Turns a glyph's compact font charstring into a drawn outline by running it as a stack-based
 * program of operators in the Type 2 charstring format. NavigateTemplate maps the glyph index,
 * fetches its bytes from the font, runs ExecuteCharString on them, then transforms the finished
 * path by the font matrix and adds it to a GlyphDefinition. ExecuteCharString decodes operands
 * onto a WindowEditor stack and sends each operator to a handler that reads its operands and adds
 * moves, lines or curves to the shared ExtensibleGraphicPath. Subroutine calls and
 * accented-character composition run nested charstrings over the same stack, stem count and path,
 * limited by the nestingDepth field. The stored-value operators share the 64-slot transientArray
 * for the life of the instance.
 */
using System;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Xamarin.iOS
{
	internal class DriveSettings
	{
		private byte[] buffer;

		private StreamLayout font;

		/// <summary>
		/// Backs the put and get operators; its 64 slots keep their values across glyphs, because
		/// the array is made once per instance.
		/// </summary>
		private double[] transientArray;

		/// <summary>
		/// Depth limit for nested runs; any call or accent part deeper than this is silently
		/// skipped, so a charstring that calls itself ends instead of recursing without bound.
		/// </summary>
		private const int MaxSubroutineNesting = 10;

		/// <summary>
		/// Counts how many nested runs are active; ExecuteNestedCharString raises and restores it,
		/// so it is back to zero once NavigateTemplate's call returns.
		/// </summary>
		private int nestingDepth;

		internal DriveSettings(StreamLayout font)
		{
			this.font = font;
			buffer = new byte[32];
			transientArray = new double[64];
		}

		/// <summary>
		/// Returns an empty GlyphDefinition when the index is rejected, has no charstring or throws
		/// during interpretation; otherwise it holds one path in EditConnection.
		/// </summary>
		internal GlyphDefinition NavigateTemplate(int glyphIndex, ExtensibleGraphicPath path)
		{
			GlyphDefinition result = new GlyphDefinition();
			// When both font fields are set, the incoming index is remapped through SplitStore and
			// a remapped 0 means no glyph; index 0 itself is kept without remapping. Otherwise the
			// raw index is only range-checked against DisableAddin.
			if (font.ListConnection.logCache != ushort.MaxValue && font.AddPage.lastNames != null)
			{
				if (glyphIndex != 0 && (glyphIndex = font.AddPage.SplitStore((ushort)glyphIndex)) == 0)
				{
					return result;
				}
			}
			else if (glyphIndex >= font.DisableAddin)
			{
				return result;
			}
			byte[] charString = font.CheckServer(glyphIndex);
			if (charString != null)
			{
				int fontDictIndex = font.DisconnectAssembly(glyphIndex);
				int stemCount = 0;
				WindowEditor stack = new WindowEditor();
				// The path is set up before interpretation so that the moves and curves from every
				// nested run go into one outline.
				path.AttachConfig();
				try
				{
					ExecuteCharString(charString, fontDictIndex, stack, ref stemCount, path);
					// The base matrix comes from ListConnection; if the first entry of ResolveView
					// has its own matrix, logHeader chooses between combining the two (copy, then
					// multiply) and using the entry's matrix alone. The copy keeps Multiply from
					// changing the font's shared matrix.
					PdfMatrix fontMatrix = font.ListConnection.valuesList;
					if ((object)font.ResolveView != null && font.ResolveView.Count > 0)
					{
						BitmapManager fontDict = font.ResolveView[0];
						if (fontDict != null && (object)fontDict.valuesList != null)
						{
							if (font.ListConnection.logHeader)
							{
								fontMatrix = new PdfMatrix(fontMatrix);
								fontMatrix.Multiply(fontDict.valuesList);
							}
							else
							{
								fontMatrix = fontDict.valuesList;
							}
						}
					}
					PdfMatrix transform = new PdfMatrix(fontMatrix);
					path.RebuildTextFile(transform);
					// Any exception from interpreting, transforming or closing the path skips this
					// Add, so the caller gets a result with no outline rather than an error.
					result.EditConnection.Add(path.ClosePane());
				}
				catch
				{
				}
			}
			return result;
		}

		/// <summary>
		/// Walks the bytes once, left to right; operand bytes push numbers and operator bytes
		/// consume them. widthPending starts true so the first stem or move operator can take an
		/// optional leading advance width. Operand bytes are read past i without a length check, so
		/// a truncated charstring throws and NavigateTemplate's catch takes over.
		/// </summary>
		private void ExecuteCharString(byte[] charString, int fontDictIndex, WindowEditor stack, ref int stemCount, ExtensibleGraphicPath path)
		{
			bool widthPending = true;
			int op = 0;
			double value = 0.0;
			for (int i = 0; i < charString.Length; i++)
			{
				op = charString[i];
				if (op >= 32 && op <= 246)
				{
					// One-byte operand: 32 maps to -107, 139 to 0, 246 to 107.
					value = op - 139;
					stack.ProcessDockingPane(value);
					continue;
				}
				if (op >= 247 && op <= 250)
				{
					int next = charString[i + 1];
					// Two-byte positive operand: 247 followed by 0 gives 108, 250 followed by 255
					// gives 3*256+255+108 = 1131.
					value = (op - 247) * 256 + next + 108;
					stack.ProcessDockingPane(value);
					i++;
					continue;
				}
				if (op >= 251 && op <= 254)
				{
					int next = charString[i + 1];
					// Two-byte negative operand, mirroring the positive one: 251 followed by 0
					// gives -108, 254 followed by 255 gives -1131.
					value = -(op - 251) * 256 - next - 108;
					stack.ProcessDockingPane(value);
					i++;
					continue;
				}
				switch (op)
				{
				// Unknown codes and the listed reserved ones are skipped without touching the
				// stack.
				default:
					continue;
				case 2:
					continue;
				case 9:
					continue;
				case 11:
					continue;
				case 13:
					continue;
				case 15:
					continue;
				case 16:
					continue;
				case 17:
					continue;
				case 255:
				{
					// 255 introduces a 16.16 fixed-point value: a signed 16-bit whole part and a
					// 16-bit fraction over 65536, so bytes 00 01 80 00 give 1.5.
					short integerPart = (short)((charString[i + 1] << 8) + charString[i + 2]);
					int fractionPart = (charString[i + 3] << 8) + charString[i + 4];
					value = (float)integerPart + (float)fractionPart / 65536f;
					stack.ProcessDockingPane(value);
					i += 4;
					continue;
				}
				case 28:
					// 28 introduces a signed 16-bit big-endian integer, so bytes FF FE give -2.
					value = (short)((charString[i + 1] << 8) + charString[i + 2]);
					stack.ProcessDockingPane(value);
					i += 2;
					continue;
				case 1:
					HStem(stack, ref stemCount, ref widthPending);
					continue;
				case 3:
					VStem(stack, ref stemCount, ref widthPending);
					continue;
				case 4:
					VMoveTo(stack, path, ref widthPending);
					continue;
				case 5:
					RLineTo(stack, path);
					continue;
				case 6:
					HLineTo(stack, path);
					continue;
				case 7:
					VLineTo(stack, path);
					continue;
				case 8:
					RRCurveTo(stack, path);
					continue;
				case 10:
					CallSubroutine(fontDictIndex, stack, ref stemCount, path);
					continue;
				case 12:
					// 12 is an escape: the following byte chooses the operator and is skipped by
					// the i++ after the switch; unknown second bytes do nothing.
					switch (charString[i + 1])
					{
					case 3:
						And(stack);
						break;
					case 4:
						Or(stack);
						break;
					case 5:
						Not(stack);
						break;
					case 9:
						Abs(stack);
						break;
					case 10:
						Add(stack);
						break;
					case 11:
						Sub(stack);
						break;
					case 12:
						Div(stack);
						break;
					case 14:
						Neg(stack);
						break;
					case 15:
						Eq(stack);
						break;
					case 18:
						Drop(stack);
						break;
					case 20:
						Put(stack);
						break;
					case 21:
						Get(stack);
						break;
					case 22:
						IfElse(stack);
						break;
					case 23:
						PushRandom(stack);
						break;
					case 24:
						Mul(stack);
						break;
					case 26:
						Sqrt(stack);
						break;
					case 27:
						Dup(stack);
						break;
					case 28:
						Exch(stack);
						break;
					case 29:
						Index(stack);
						break;
					case 30:
						Roll(stack);
						break;
					case 34:
						HFlex(stack, path);
						break;
					case 35:
						Flex(stack, path);
						break;
					case 36:
						HFlex1(stack, path);
						break;
					case 37:
						Flex1(stack, path);
						break;
					}
					i++;
					continue;
				case 14:
					EndChar(fontDictIndex, stack, ref stemCount, path);
					continue;
				case 18:
					HStem(stack, ref stemCount, ref widthPending);
					continue;
				case 19:
					// Hint and counter masks are followed by mask bytes in the charstring; the
					// handler returns how many, and adding them to i skips them.
					i += HintMask(stack, ref stemCount, ref widthPending);
					continue;
				case 20:
					i += CounterMask(stack, ref stemCount, ref widthPending);
					continue;
				case 21:
					RMoveTo(stack, path, ref widthPending);
					continue;
				case 22:
					HMoveTo(stack, path, ref widthPending);
					continue;
				case 23:
					VStem(stack, ref stemCount, ref widthPending);
					continue;
				case 24:
					RCurveLine(stack, path);
					continue;
				case 25:
					RLineCurve(stack, path);
					continue;
				case 26:
					VVCurveTo(stack, path);
					continue;
				case 27:
					HHCurveTo(stack, path);
					continue;
				case 29:
					CallGlobalSubroutine(fontDictIndex, stack, ref stemCount, path);
					continue;
				case 30:
					VHCurveTo(stack, path);
					continue;
				// 31 leaves the switch and falls through to the HVCurveTo call below; every other
				// operator case ends with continue, so only 31 reaches it.
				case 31:
					break;
				}
				HVCurveTo(stack, path);
			}
		}

		/// <summary>
		/// An odd number of operands while the width is still pending means the first one is the
		/// advance width, which is read and discarded. Each remaining pair is one stem; only the
		/// count is kept, which HintMask uses. For example, five operands give a width and two
		/// stems.
		/// </summary>
		private void HStem(WindowEditor stack, ref int stemCount, ref bool widthPending)
		{
			if (widthPending && stack.SplitStore % 2 == 1)
			{
				stack.RebuildTextFile();
				widthPending = false;
			}
			while (stack.SplitStore > 0)
			{
				stemCount++;
				stack.RebuildAddin();
				stack.RebuildAddin();
			}
		}

		private void VStem(WindowEditor stack, ref int stemCount, ref bool widthPending)
		{
			if (widthPending && stack.SplitStore % 2 == 1)
			{
				stack.RebuildTextFile();
				widthPending = false;
			}
			while (stack.SplitStore > 0)
			{
				stemCount++;
				stack.RebuildAddin();
				stack.RebuildAddin();
			}
		}

		/// <summary>
		/// Operands left on the stack before the mask are implicit vertical stems, so they are
		/// counted first. The mask takes one byte per eight stems, rounded up: 8 stems give 1 byte,
		/// 9 give 2, and no stems give 0 bytes.
		/// </summary>
		private int HintMask(WindowEditor stack, ref int stemCount, ref bool widthPending)
		{
			int result = 0;
			if (stack.SplitStore > 0)
			{
				VStem(stack, ref stemCount, ref widthPending);
			}
			if (stemCount > 0)
			{
				result = (stemCount - 1) / 8 + 1;
			}
			stack.RegisterAssembly();
			return result;
		}

		private int CounterMask(WindowEditor stack, ref int stemCount, ref bool widthPending)
		{
			int result = 0;
			if (stack.SplitStore > 0)
			{
				VStem(stack, ref stemCount, ref widthPending);
			}
			if (stemCount > 0)
			{
				result = (stemCount - 1) / 8 + 1;
			}
			stack.RegisterAssembly();
			return result;
		}

		private void RMoveTo(WindowEditor stack, ExtensibleGraphicPath path, ref bool widthPending)
		{
			// rmoveto takes two operands, so an odd count while the width is pending means an
			// extra leading width, which is discarded.
			if (widthPending && stack.SplitStore % 2 == 1)
			{
				stack.RebuildTextFile();
				widthPending = false;
			}
			double dx = stack.RebuildTextFile();
			double dy = stack.RebuildTextFile();
			path.CleanAssistant(dx, dy);
			stack.RegisterAssembly();
		}

		private void HMoveTo(WindowEditor stack, ExtensibleGraphicPath path, ref bool widthPending)
		{
			// hmoveto and vmoveto take one operand, so here the width test is for an even count,
			// unlike RMoveTo.
			if (widthPending && stack.SplitStore % 2 == 0)
			{
				stack.RebuildTextFile();
				widthPending = false;
			}
			double dx = stack.RebuildTextFile();
			path.CleanAssistant(dx, 0.0);
			stack.RegisterAssembly();
		}

		private void VMoveTo(WindowEditor stack, ExtensibleGraphicPath path, ref bool widthPending)
		{
			if (widthPending && stack.SplitStore % 2 == 0)
			{
				stack.RebuildTextFile();
				widthPending = false;
			}
			double dy = stack.RebuildTextFile();
			path.CleanAssistant(0.0, dy);
			stack.RegisterAssembly();
		}

		private void RLineTo(WindowEditor stack, ExtensibleGraphicPath path)
		{
			while (stack.SplitStore >= 2)
			{
				double dx = stack.RebuildTextFile();
				double dy = stack.RebuildTextFile();
				path.BatchBuildMenuItem(dx, dy);
			}
			stack.RegisterAssembly();
		}

		/// <summary>
		/// Draws lines that alternate horizontal and vertical. With an odd count the first line is
		/// horizontal and the loop continues vertical then horizontal; with an even count each pair
		/// is horizontal then vertical. For example, 3 operands give horizontal, vertical,
		/// horizontal.
		/// </summary>
		private void HLineTo(WindowEditor stack, ExtensibleGraphicPath path)
		{
			if (stack.SplitStore % 2 == 1)
			{
				double dx = stack.RebuildTextFile();
				path.BatchBuildMenuItem(dx, 0.0);
				while (stack.SplitStore > 0)
				{
					double dy = stack.RebuildTextFile();
					path.BatchBuildMenuItem(0.0, dy);
					dx = stack.RebuildTextFile();
					path.BatchBuildMenuItem(dx, 0.0);
				}
				return;
			}
			while (stack.SplitStore > 0)
			{
				double dx2 = stack.RebuildTextFile();
				path.BatchBuildMenuItem(dx2, 0.0);
				double dy2 = stack.RebuildTextFile();
				path.BatchBuildMenuItem(0.0, dy2);
			}
		}

		/// <summary>
		/// Same alternation as HLineTo, starting with a vertical line.
		/// </summary>
		private void VLineTo(WindowEditor stack, ExtensibleGraphicPath path)
		{
			if (stack.SplitStore % 2 == 1)
			{
				double dy = stack.RebuildTextFile();
				path.BatchBuildMenuItem(0.0, dy);
				while (stack.SplitStore > 0)
				{
					double dx = stack.RebuildTextFile();
					path.BatchBuildMenuItem(dx, 0.0);
					dy = stack.RebuildTextFile();
					path.BatchBuildMenuItem(0.0, dy);
				}
				return;
			}
			while (stack.SplitStore > 0)
			{
				double dy2 = stack.RebuildTextFile();
				path.BatchBuildMenuItem(0.0, dy2);
				double dx2 = stack.RebuildTextFile();
				path.BatchBuildMenuItem(dx2, 0.0);
			}
		}

		/// <summary>
		/// Each group of six operands is one cubic curve given by three relative points; a shorter
		/// remainder is not drawn.
		/// </summary>
		private void RRCurveTo(WindowEditor stack, ExtensibleGraphicPath path)
		{
			while (stack.SplitStore >= 6)
			{
				double dxa = stack.RebuildTextFile();
				double dya = stack.RebuildTextFile();
				double dxb = stack.RebuildTextFile();
				double dyb = stack.RebuildTextFile();
				double dxc = stack.RebuildTextFile();
				double dyc = stack.RebuildTextFile();
				path.EditIcon(dxa, dya, dxb, dyb, dxc, dyc);
			}
			stack.RegisterAssembly();
		}

		private void RCurveLine(WindowEditor stack, ExtensibleGraphicPath path)
		{
			// Curves are drawn while at least eight operands remain, so the last six plus two
			// always end up as a final curve and a closing line; for example, 8 operands give one
			// curve then one line.
			while (stack.SplitStore >= 8)
			{
				double dxa = stack.RebuildTextFile();
				double dya = stack.RebuildTextFile();
				double dxb = stack.RebuildTextFile();
				double dyb = stack.RebuildTextFile();
				double dxc = stack.RebuildTextFile();
				double dyc = stack.RebuildTextFile();
				path.EditIcon(dxa, dya, dxb, dyb, dxc, dyc);
			}
			double dxd = stack.RebuildTextFile();
			double dyd = stack.RebuildTextFile();
			path.BatchBuildMenuItem(dxd, dyd);
			stack.RegisterAssembly();
		}

		private void RLineCurve(WindowEditor stack, ExtensibleGraphicPath path)
		{
			// Lines are drawn while at least eight operands remain, leaving six for the closing
			// curve; for example, 10 operands give two lines then one curve.
			while (stack.SplitStore >= 8)
			{
				double dx = stack.RebuildTextFile();
				double dy = stack.RebuildTextFile();
				path.BatchBuildMenuItem(dx, dy);
			}
			double dxa = stack.RebuildTextFile();
			double dya = stack.RebuildTextFile();
			double dxb = stack.RebuildTextFile();
			double dyb = stack.RebuildTextFile();
			double dxc = stack.RebuildTextFile();
			double dyc = stack.RebuildTextFile();
			path.EditIcon(dxa, dya, dxb, dyb, dxc, dyc);
			stack.RegisterAssembly();
		}

		private void VVCurveTo(WindowEditor stack, ExtensibleGraphicPath path)
		{
			double dx1 = 0.0;
			// An odd count means an extra leading value, which sets the x offset of only the first
			// curve's first control point; later curves start straight vertically.
			if (stack.SplitStore % 2 == 1)
			{
				dx1 = stack.RebuildTextFile();
			}
			while (stack.SplitStore >= 4)
			{
				double dya = stack.RebuildTextFile();
				double dxb = stack.RebuildTextFile();
				double dyb = stack.RebuildTextFile();
				double dyc = stack.RebuildTextFile();
				path.EditIcon(dx1, dya, dxb, dyb, 0.0, dyc);
				dx1 = 0.0;
			}
			stack.RegisterAssembly();
		}

		private void HHCurveTo(WindowEditor stack, ExtensibleGraphicPath path)
		{
			double dy1 = 0.0;
			// Mirror of VVCurveTo: an odd leading value is the first curve's dy1, and every curve
			// ends flat horizontally.
			if (stack.SplitStore % 2 == 1)
			{
				dy1 = stack.RebuildTextFile();
			}
			while (stack.SplitStore >= 4)
			{
				double dxa = stack.RebuildTextFile();
				double dxb = stack.RebuildTextFile();
				double dyb = stack.RebuildTextFile();
				double dxc = stack.RebuildTextFile();
				path.EditIcon(dxa, dy1, dxb, dyb, dxc, 0.0);
				dy1 = 0.0;
			}
			stack.RegisterAssembly();
		}

		private void VHCurveTo(WindowEditor stack, ExtensibleGraphicPath path)
		{
			// Curves alternate between starting vertical and starting horizontal. A count of 4 or
			// 5 plus a multiple of 8 begins with one vertical-start curve; a multiple of 8, or one
			// more, begins with pairs. When one value is left over (count 5, or 5 remaining after
			// a curve), it is taken with RebuildAddin before the four in-order reads and becomes
			// the final curve's last delta. For example, 12 operands give a single curve then one
			// pair. Counts that fit neither pattern draw nothing.
			int count = stack.SplitStore;
			if ((count - 4) % 8 == 0 || (count - 4) % 8 == 1)
			{
				double lastDelta = 0.0;
				if (count == 5)
				{
					lastDelta = stack.RebuildAddin();
				}
				path.EditIcon(0.0, stack.RebuildTextFile(), stack.RebuildTextFile(), stack.RebuildTextFile(), stack.RebuildTextFile(), lastDelta);
				while (stack.SplitStore >= 8)
				{
					path.EditIcon(stack.RebuildTextFile(), 0.0, stack.RebuildTextFile(), stack.RebuildTextFile(), 0.0, stack.RebuildTextFile());
					lastDelta = ((stack.SplitStore == 5) ? stack.RebuildAddin() : 0.0);
					path.EditIcon(0.0, stack.RebuildTextFile(), stack.RebuildTextFile(), stack.RebuildTextFile(), stack.RebuildTextFile(), lastDelta);
				}
			}
			else if (count % 8 == 0 || count % 8 == 1)
			{
				while (stack.SplitStore >= 8)
				{
					path.EditIcon(0.0, stack.RebuildTextFile(), stack.RebuildTextFile(), stack.RebuildTextFile(), stack.RebuildTextFile(), 0.0);
					double lastDelta = (double)((stack.SplitStore == 5) ? stack.RebuildAddin() : 0.0);
					path.EditIcon(stack.RebuildTextFile(), 0.0, stack.RebuildTextFile(), stack.RebuildTextFile(), lastDelta, stack.RebuildTextFile());
				}
			}
			stack.RegisterAssembly();
		}

		/// <summary>
		/// Same structure as VHCurveTo, with the alternation starting horizontal instead of
		/// vertical.
		/// </summary>
		private void HVCurveTo(WindowEditor stack, ExtensibleGraphicPath path)
		{
			int count = stack.SplitStore;
			if ((count - 4) % 8 == 0 || (count - 4) % 8 == 1)
			{
				double lastDelta = 0.0;
				if (count == 5)
				{
					lastDelta = stack.RebuildAddin();
				}
				path.EditIcon(stack.RebuildTextFile(), 0.0, stack.RebuildTextFile(), stack.RebuildTextFile(), lastDelta, stack.RebuildTextFile());
				while (stack.SplitStore >= 8)
				{
					path.EditIcon(0.0, stack.RebuildTextFile(), stack.RebuildTextFile(), stack.RebuildTextFile(), stack.RebuildTextFile(), 0.0);
					lastDelta = ((stack.SplitStore == 5) ? stack.RebuildAddin() : 0.0);
					path.EditIcon(stack.RebuildTextFile(), 0.0, stack.RebuildTextFile(), stack.RebuildTextFile(), lastDelta, stack.RebuildTextFile());
				}
			}
			else if (count % 8 == 0 || count % 8 == 1)
			{
				while (stack.SplitStore >= 8)
				{
					path.EditIcon(stack.RebuildTextFile(), 0.0, stack.RebuildTextFile(), stack.RebuildTextFile(), 0.0, stack.RebuildTextFile());
					double lastDelta = (double)((stack.SplitStore == 5) ? stack.RebuildAddin() : 0.0);
					path.EditIcon(0.0, stack.RebuildTextFile(), stack.RebuildTextFile(), stack.RebuildTextFile(), stack.RebuildTextFile(), lastDelta);
				}
			}
			stack.RegisterAssembly();
		}

		/// <summary>
		/// Two curves from twelve operands, read in order; any further operand is not read here.
		/// </summary>
		private void Flex(WindowEditor stack, ExtensibleGraphicPath path)
		{
			double dxa = stack.RebuildTextFile();
			double dya = stack.RebuildTextFile();
			double dxb = stack.RebuildTextFile();
			double dyb = stack.RebuildTextFile();
			double dxc = stack.RebuildTextFile();
			double dyc = stack.RebuildTextFile();
			path.EditIcon(dxa, dya, dxb, dyb, dxc, dyc);
			dxa = stack.RebuildTextFile();
			dya = stack.RebuildTextFile();
			dxb = stack.RebuildTextFile();
			dyb = stack.RebuildTextFile();
			dxc = stack.RebuildTextFile();
			dyc = stack.RebuildTextFile();
			path.EditIcon(dxa, dya, dxb, dyb, dxc, dyc);
			stack.RegisterAssembly();
		}

		/// <summary>
		/// Both curves start and end level; the second curve's control-point dy is -dy2, so the
		/// flex returns to its starting height.
		/// </summary>
		private void HFlex(WindowEditor stack, ExtensibleGraphicPath path)
		{
			double dx1 = stack.RebuildTextFile();
			double dx2 = stack.RebuildTextFile();
			double dy2 = stack.RebuildTextFile();
			double dx3 = stack.RebuildTextFile();
			double dx4 = stack.RebuildTextFile();
			double dx5 = stack.RebuildTextFile();
			double dx6 = stack.RebuildTextFile();
			path.EditIcon(dx1, 0.0, dx2, dy2, dx3, 0.0);
			path.EditIcon(dx4, 0.0, dx5, -dy2, dx6, 0.0);
			stack.RegisterAssembly();
		}

		private void Flex1(WindowEditor stack, ExtensibleGraphicPath path)
		{
			double dx1 = stack.RebuildTextFile();
			double dy1 = stack.RebuildTextFile();
			double dx2 = stack.RebuildTextFile();
			double dy2 = stack.RebuildTextFile();
			double dx3 = stack.RebuildTextFile();
			double dy3 = stack.RebuildTextFile();
			double dx4 = stack.RebuildTextFile();
			double dy4 = stack.RebuildTextFile();
			double dx5 = stack.RebuildTextFile();
			double dy5 = stack.RebuildTextFile();
			double sumX = dx1 + dx2 + dx3 + dx4 + dx5;
			double sumY = dy1 + dy2 + dy3 + dy4 + dy5;
			double d6 = stack.RebuildTextFile();
			double dx6 = 0.0;
			double dy6 = 0.0;
			// The larger of the summed x and y travel decides what the last operand means. For
			// example, sumX 100 and sumY 10 make d6 the final dx while dy6 = -10, which brings the
			// end back to the starting y.
			if (Math.Abs(sumX) > Math.Abs(sumY))
			{
				dx6 = d6;
				dy6 = -sumY;
			}
			else
			{
				dx6 = -sumX;
				dy6 = d6;
			}
			path.EditIcon(dx1, dy1, dx2, dy2, dx3, dy3);
			path.EditIcon(dx4, dy4, dx5, dy5, dx6, dy6);
			stack.RegisterAssembly();
		}

		private void HFlex1(WindowEditor stack, ExtensibleGraphicPath path)
		{
			double dx1 = stack.RebuildTextFile();
			double dy1 = stack.RebuildTextFile();
			double dx2 = stack.RebuildTextFile();
			double dy2 = stack.RebuildTextFile();
			double dx3 = stack.RebuildTextFile();
			double dx4 = stack.RebuildTextFile();
			double dx5 = stack.RebuildTextFile();
			double dy5 = stack.RebuildTextFile();
			double dx6 = stack.RebuildTextFile();
			path.EditIcon(dx1, dy1, dx2, dy2, dx3, 0.0);
			// The last dy cancels dy1, dy2 and dy5, so the flex ends at the height it started
			// from.
			path.EditIcon(dx4, 0.0, dx5, dy5, dx6, -(dy1 + dy2 + dy5));
			stack.RegisterAssembly();
		}

		/// <summary>
		/// With at least four operands, endchar composes an accented glyph: the base charstring is
		/// drawn, the path is offset by the accent position through LoadNetwork, then the accent is
		/// drawn. The stem count is reset because the accent starts with its own hints. With fewer
		/// operands nothing is drawn and interpretation continues with the bytes after it.
		/// </summary>
		private void EndChar(int fontDictIndex, WindowEditor stack, ref int stemCount, ExtensibleGraphicPath path)
		{
			ReadAccentComponents(stack, out byte[] accentCharString, out byte[] baseCharString, out double accentX, out double accentY);
			if (accentCharString != null && baseCharString != null)
			{
				ExecuteNestedCharString(baseCharString, fontDictIndex, stack, ref stemCount, path);
				path.LoadNetwork(accentX, accentY);
				stemCount = 0;
				ExecuteNestedCharString(accentCharString, fontDictIndex, stack, ref stemCount, path);
			}
		}

		private void ExecuteNestedCharString(byte[] charString, int fontDictIndex, WindowEditor stack, ref int stemCount, ExtensibleGraphicPath path)
		{
			// Past the limit the charstring is dropped without drawing anything, and the caller
			// carries on with the next byte.
			if (nestingDepth >= MaxSubroutineNesting)
			{
				return;
			}
			nestingDepth++;
			try
			{
				ExecuteCharString(charString, fontDictIndex, stack, ref stemCount, path);
			}
			finally
			{
				// The finally block restores the depth even when the nested run throws, so the
				// counter stays balanced.
				nestingDepth--;
			}
		}

		private void ReadAccentComponents(WindowEditor stack, out byte[] accentCharString, out byte[] baseCharString, out double accentX, out double accentY)
		{
			int accentCode = 0;
			int baseCode = 0;
			accentCharString = (baseCharString = null);
			accentX = (accentY = 0.0);
			if (stack.SplitStore >= 4)
			{
				// Any operands beyond the last four, such as a width, are read and discarded so
				// the final four land in their fixed order: x, y, base code, accent code.
				while (stack.SplitStore >= 5)
				{
					stack.RebuildTextFile();
				}
				accentX = stack.RebuildTextFile();
				accentY = stack.RebuildTextFile();
				baseCode = (int)stack.RebuildTextFile();
				accentCode = (int)stack.RebuildTextFile();
				// Both codes go through font.EditVector before CheckServer fetches their
				// charstrings; if either lookup gives null, EndChar draws neither part.
				accentCode = font.EditVector(accentCode);
				accentCharString = font.CheckServer(accentCode);
				baseCode = font.EditVector(baseCode);
				baseCharString = font.CheckServer(baseCode);
			}
		}

		private void CallSubroutine(int fontDictIndex, WindowEditor stack, ref int stemCount, ExtensibleGraphicPath path)
		{
			// The index is taken from the stack with RebuildAddin and looked up in the local
			// subroutines of the glyph's font dict; a null result means the call does nothing. Per
			// the charstring format the stored index may carry a bias, but no bias is added here,
			// so any adjustment would have to happen inside PrintReference.
			int subroutineIndex = (int)stack.RebuildAddin();
			byte[] subroutine = font.PrintReference(fontDictIndex, subroutineIndex, readOnly: true);
			if (subroutine != null)
			{
				ExecuteNestedCharString(subroutine, fontDictIndex, stack, ref stemCount, path);
			}
		}

		private void CallGlobalSubroutine(int fontDictIndex, WindowEditor stack, ref int stemCount, ExtensibleGraphicPath path)
		{
			// Same as CallSubroutine, but the lookup is in the font's global subroutines, with no
			// font dict index.
			int subroutineIndex = (int)stack.RebuildAddin();
			byte[] subroutine = font.QuoteGroup(subroutineIndex, readOnly: true);
			if (subroutine != null)
			{
				ExecuteNestedCharString(subroutine, fontDictIndex, stack, ref stemCount, path);
			}
		}

		/// <summary>
		/// Boolean results are pushed as 1.0 or 0.0, and any nonzero operand counts as true.
		/// </summary>
		private void And(WindowEditor stack)
		{
			double first = stack.RebuildAddin();
			if (stack.RebuildAddin() != 0.0 && first != 0.0)
			{
				stack.ProcessDockingPane(1.0);
			}
			else
			{
				stack.ProcessDockingPane(0.0);
			}
		}

		private void Or(WindowEditor stack)
		{
			double first = stack.RebuildAddin();
			if (stack.RebuildAddin() != 0.0 || first != 0.0)
			{
				stack.ProcessDockingPane(1.0);
			}
			else
			{
				stack.ProcessDockingPane(0.0);
			}
		}

		private void Not(WindowEditor stack)
		{
			if (stack.RebuildAddin() != 0.0)
			{
				stack.ProcessDockingPane(0.0);
			}
			else
			{
				stack.ProcessDockingPane(1.0);
			}
		}

		private void Eq(WindowEditor stack)
		{
			double first = stack.RebuildAddin();
			if (stack.RebuildAddin() == first)
			{
				stack.ProcessDockingPane(1.0);
			}
			else
			{
				stack.ProcessDockingPane(0.0);
			}
		}

		private void IfElse(WindowEditor stack)
		{
			// Operands come off in reverse order: the second compared value first and the first
			// choice last. The first choice is pushed when value1 <= value2; for example, with
			// operands 10 20 3 4 the result is 10.
			double value2 = stack.RebuildAddin();
			double value1 = stack.RebuildAddin();
			double second = stack.RebuildAddin();
			double first = stack.RebuildAddin();
			if (value1 <= value2)
			{
				stack.ProcessDockingPane(first);
			}
			else
			{
				stack.ProcessDockingPane(second);
			}
		}

		private void Put(WindowEditor stack)
		{
			// An index outside 0..63 discards the value.
			int index = (int)stack.RebuildAddin();
			double value = stack.RebuildAddin();
			if (index >= 0 && index < transientArray.Length)
			{
				transientArray[index] = value;
			}
		}

		private void Get(WindowEditor stack)
		{
			int index = (int)stack.RebuildAddin();
			// An out-of-range index pushes nothing, so the stack ends up one entry shorter.
			if (index >= 0 && index < transientArray.Length)
			{
				stack.ProcessDockingPane(transientArray[index]);
			}
		}

		private void Abs(WindowEditor stack)
		{
			double value = stack.RebuildAddin();
			stack.ProcessDockingPane(Math.Abs(value));
		}

		private void Add(WindowEditor stack)
		{
			double second = stack.RebuildAddin();
			double first = stack.RebuildAddin();
			stack.ProcessDockingPane(first + second);
		}

		private void Sub(WindowEditor stack)
		{
			double second = stack.RebuildAddin();
			double first = stack.RebuildAddin();
			stack.ProcessDockingPane(first - second);
		}

		private void Div(WindowEditor stack)
		{
			double divisor = stack.RebuildAddin();
			double dividend = stack.RebuildAddin();
			// Division by zero pushes 0 instead of an infinity.
			if (divisor == 0.0)
			{
				stack.ProcessDockingPane(0.0);
			}
			else
			{
				stack.ProcessDockingPane(dividend / divisor);
			}
		}

		private void Neg(WindowEditor stack)
		{
			double value = stack.RebuildAddin();
			stack.ProcessDockingPane(-value);
		}

		private void PushRandom(WindowEditor stack)
		{
			// A new Random is made on each call; zero is replaced by 1, so the pushed value lies
			// in (0, 1].
			double value = (float)new Random().NextDouble();
			if (value == 0.0)
			{
				value = 1.0;
			}
			stack.ProcessDockingPane(value);
		}

		private void Mul(WindowEditor stack)
		{
			double second = stack.RebuildAddin();
			double first = stack.RebuildAddin();
			stack.ProcessDockingPane(first * second);
		}

		private void Sqrt(WindowEditor stack)
		{
			double value = stack.RebuildAddin();
			// A negative operand is clamped to 0 before the root is taken, so the result is never
			// NaN.
			if (value < 0.0)
			{
				value = 0.0;
			}
			stack.ProcessDockingPane((float)Math.Sqrt(value));
		}

		private void Drop(WindowEditor stack)
		{
			stack.RebuildAddin();
		}

		private void Exch(WindowEditor stack)
		{
			double second = stack.RebuildAddin();
			double first = stack.RebuildAddin();
			stack.ProcessDockingPane(second);
			stack.ProcessDockingPane(first);
		}

		private void Index(WindowEditor stack)
		{
			// An index counts down from the top entry, so 0 copies the top value; a negative or
			// too large index is treated as 0.
			int index = (int)stack.RebuildAddin();
			if (index < 0 || index >= stack.SplitStore)
			{
				index = 0;
			}
			stack.ProcessDockingPane(stack[stack.SplitStore - index - 1]);
		}

		private void Roll(WindowEditor stack)
		{
			// The shift comes off the stack before the count; a count of zero or less leaves the
			// stack as it was.
			int shift = (int)stack.RebuildAddin();
			int count = (int)stack.RebuildAddin();
			if (count > 0)
			{
				stack.BatchBuildMethod(count, shift);
			}
		}

		private void Dup(WindowEditor stack)
		{
			stack.ProcessDockingPane(stack.ShowQueue());
		}
	}
}
