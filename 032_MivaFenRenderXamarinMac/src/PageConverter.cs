/*
 * Turns a glyph's Type 2 charstring into an outline on an ExtensibleGraphicPath. ProcessTeltanex
 * resolves the glyph's charstring bytes and a font dictionary index from the font, and runs
 * ExecuteCharString on them. It then picks the glyph matrix, passes it to the path, and adds the
 * path's outline to the returned GlyphDefinition. ExecuteCharString decodes operands onto a
 * ViewEventArgs stack and sends each operator to a handler, which reads its arguments and draws on
 * the path. Subroutine calls and accented-character endchar re-enter ExecuteCharString with the
 * same stack, stem count and path, using the subrNesting and inAccentComponent fields.
 */
using System;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Xamarin.Mac
{
	// Interprets Type 2 charstrings and converts them into glyph outlines.
	internal class PageConverter
	{
		// Nesting limit for local and global subroutine calls defined by the Type 2 charstring format.
		private const int MaxSubrNesting = 10;

	 	private byte[] buffer;
		/// <summary>
		/// Depth of the subroutine calls in progress. It is raised before each local or global
		/// subroutine runs and lowered in a finally block, and calls at MaxSubrNesting are skipped.
		/// </summary>
		private int subrNesting;
		/// <summary>
		/// Set while EndChar runs the base and accent charstrings, so an endchar inside them does
		/// not start another accented composition.
		/// </summary>
		private bool inAccentComponent;
		private ConfigList font;
		/// <summary>
		/// Transient array for the put and get operators. It has 64 slots, and as a field it keeps
		/// its values from one charstring or glyph to the next on the same converter.
		/// </summary>
		private double[] transientArray;
		
		internal PageConverter(ConfigList font) {
			this.font = font;
			this.buffer = new byte[32];
			this.transientArray = new double[64];
		}

		/// <summary>
		/// Returns an empty GlyphDefinition when the glyph can't be resolved, has no charstring
		/// bytes, or interpretation throws. Otherwise it returns one holding the path's outline
		/// after the matrix is applied.
		/// </summary>
		internal GlyphDefinition ProcessTeltanex(int item, ExtensibleGraphicPath ex) {
			GlyphDefinition result = new GlyphDefinition();

			// With both of these set, a nonzero item is remapped through NavigateActivity before
			// lookup. Without them, item is only checked against TestTextFile.
			if (
				font.SortLine.generatorCache != (ushort)65535
				&& font.NavigateActivity.activeWrapper != null
			) {
				if (item != 0) {
					// A remapped result of 0 ends the lookup with an empty result, while an item
					// of 0 is looked up as it is.
					item = font.NavigateActivity.RemoveLine((ushort)item);
					
					if (item == 0) {
						return result;
					}
				}
			}
			else if (item >= font.TestTextFile) {
				// Any item at or past TestTextFile gives an empty result.
				return result;
			}

			byte[] b = font.ToggleCommand(item);

			if (b != null) {
				// This value is passed along as the font dictionary index for every local
				// subroutine lookup in this glyph.
				int num = font.BuildAspect(item);

				int listWidth = 0;

				ViewEventArgs args = new ViewEventArgs();
				
				ex.RebuildDatabase();

				// Any exception from interpretation or the matrix step lands in the empty catch,
				// so the result is returned without the outline added.
				try {
					// render glyphs
					ExecuteCharString(b, num, args, ref listWidth, ex);

					// apply glyph transformation matrix
					PdfMatrix m = font.SortLine.lastSession;

					// The matrix starts as SortLine.lastSession. When the first QuoteOptions entry
					// has its own lastSession, that matrix is either multiplied onto a new
					// PdfMatrix built from the font's matrix (when currentCancel is set) or used
					// instead of it.
					if (!ReferenceEquals(font.QuoteOptions, null)) {
						if (font.QuoteOptions.Count > 0) {
							PackageList program = font.QuoteOptions[0];

							if (
								program != null
								&& !ReferenceEquals(program.lastSession, null)
							) {
								if (font.SortLine.currentCancel) {
									// Multiply is applied to a new PdfMatrix built from m, not to
									// the SortLine matrix object itself.
									m = new PdfMatrix(m);
									
									m.Multiply(program.lastSession);
								}
								else {
									m = program.lastSession;
								}
							}
						}
					}

					PdfMatrix currentMatrix = new PdfMatrix(m);

					ex.UnregisterOptions(currentMatrix);

					result.HideMenu.Add(ex.RemoveCondition());
				}
				catch {
				}
			}

			return result;
		}

		/// <summary>
		/// Walks the bytes once, pushing operands and calling one handler per operator byte.
		/// Escape, shortint, 16.16 fixed and mask operators advance i past their extra bytes. Bytes
		/// this switch doesn't list fall through without effect.
		/// </summary>
		private void ExecuteCharString(byte[] code, int fontDictIndex, ViewEventArgs stack, ref int stemCount, ExtensibleGraphicPath path) {
			// Local to each call, so a subroutine body or accent component starts with first set
			// again. The first stem or move operator clears it when it finds the leading width
			// argument.
			bool first = true;
			int op = 0;
			double value = 0;

			for (int i = 0; i < code.Length; i++) {
				op = code[i];

				// A single byte encodes op - 139, so byte 139 pushes 0 and byte 32 pushes -107.
				if (op >= 32 && op <= 246) {
					value = op - 139;
					stack.UnregisterLine(value);
				}
				else if (op >= 247 && op <= 250) {
					// Two-byte positive form: byte 247 followed by 0 pushes 108, and byte 250
					// followed by 255 pushes 3*256+255+108 = 1131.
					int next = code[i + 1];
					value = (op - 247) * 256 + next + 108;
					stack.UnregisterLine(value);
					i++;
				}
				else if (op >= 251 && op <= 254) {
					int next = code[i + 1];
					// Two-byte negative form that mirrors the positive one, so byte 251 followed
					// by 0 pushes -108.
					value = -(op - 251) * 256 - next - 108;
					stack.UnregisterLine(value);
					i++;
				}
				else {
					switch (op) {
						case 1:
						case 18:
							HandleHorizontalStems(stack, ref stemCount, ref first);
							break;
						case 3:
						case 23:
							HandleVerticalStems(stack, ref stemCount, ref first);
							break;
						case 4:
							VMoveTo(stack, path, ref first);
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
						case 10:
							CallSubroutine(fontDictIndex, stack, ref stemCount, path);
							break;
						case 12:
							// Escape operator 12: the second byte picks the operator, and the i++
							// after the switch skips that byte even when it matches no case.
							switch (code[i + 1]) {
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
									RandomValue(stack);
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
							break;
						case 14:
							EndChar(fontDictIndex, stack, ref stemCount, path);
							break;
						case 19:
							// The hintmask handler returns how many mask bytes follow, and adding
							// it here steps over them so they are not read as operands.
							i += HandleHintMask(stack, ref stemCount, ref first);
							break;
						case 20:
							i += HandleCounterMask(stack, ref stemCount, ref first);
							break;
						case 21:
							RMoveTo(stack, path, ref first);
							break;
						case 22:
							HMoveTo(stack, path, ref first);
							break;
						case 24:
							RCurveLine(stack, path);
							break;
						case 25:
							RLineCurve(stack, path);
							break;
						case 26:
							VVCurveTo(stack, path);
							break;
						case 27:
							HHCurveTo(stack, path);
							break;
						case 28:
							// The cast to short makes the two bytes signed, so bytes 255 and 254
							// push -2, not 65534.
							value = (short)((code[i + 1] << 8) + code[i + 2]);
							stack.UnregisterLine(value);
							i += 2;
							break;
						case 29:
							CallGlobalSubroutine(fontDictIndex, stack, ref stemCount, path);
							break;
						case 30:
							VHCurveTo(stack, path);
							break;
						case 31:
							HVCurveTo(stack, path);
							break;
						case 255: {
							// 16.16 fixed number: a signed 16-bit integer part plus the unsigned
							// fraction over 65536. For example, bytes 0, 1, 128, 0 give 1 +
							// 32768/65536 = 1.5.
							short integerPart = (short)((code[i + 1] << 8) + code[i + 2]);
							int fraction = (code[i + 3] << 8) + code[i + 4];
							value = integerPart + fraction / 65536f;
							stack.UnregisterLine(value);
							i += 4;
							break;
						}
					}
				}
			}
		}

		/// <summary>
		/// Stem hints come in pairs, so an odd count on the first stem or move operator means a
		/// width argument sits in front. It is read through UnregisterOptions and discarded. Each
		/// remaining pair adds one to stemCount, which is all the hints are kept for.
		/// </summary>
		private void HandleHorizontalStems(ViewEventArgs stack, ref int stemCount, ref bool first) {
			if (first && stack.RemoveLine % 2 == 1) {
				stack.UnregisterOptions();
				first = false;
			}

			while (stack.RemoveLine > 0) {
				stemCount = stemCount + 1;
				stack.IncreasePartition();
				stack.IncreasePartition();
			}
		}

		/// <summary>
		/// Works like the horizontal case, and also serves hintmask and cntrmask when they carry
		/// implicit vertical stems. The width, position and size values are read but not stored.
		/// </summary>
		private void HandleVerticalStems(ViewEventArgs stack, ref int stemCount, ref bool first) {
			if (first && stack.RemoveLine % 2 == 1) {
				double width = stack.UnregisterOptions();
				first = false;
			}

			while (stack.RemoveLine > 0) {
				stemCount = stemCount + 1;
				double position = stack.IncreasePartition();
				double size = stack.IncreasePartition();
			}
		}

		/// <summary>
		/// Any operands still on the stack count as vertical stems first. The mask then takes one
		/// byte per 8 stems, rounded up: 9 stems give (9-1)/8+1 = 2 bytes, and 0 stems give 0.
		/// </summary>
		private int HandleHintMask(ViewEventArgs stack, ref int stemCount, ref bool first) {
			int maskBytes = 0;

			if (stack.RemoveLine > 0) {
				HandleVerticalStems(stack, ref stemCount, ref first);
			}

			if (stemCount > 0) {
				maskBytes = (stemCount - 1) / 8 + 1;
			}

			stack.RemoveActivity();
			return maskBytes;
		}

		/// <summary>
		/// Counts stems and mask bytes exactly as the hintmask handler does, so the caller can skip
		/// the counter mask bytes.
		/// </summary>
		private int HandleCounterMask(ViewEventArgs stack, ref int stemCount, ref bool first) {
			int maskBytes = 0;

			if (stack.RemoveLine > 0) {
				HandleVerticalStems(stack, ref stemCount, ref first);
			}

			if (stemCount > 0) {
				maskBytes = (stemCount - 1) / 8 + 1;
			}

			stack.RemoveActivity();
			return maskBytes;
		}

		/// <summary>
		/// rmoveto takes two arguments, so a third (odd count) before the first stem or move
		/// operator is the width and is discarded before dx and dy are read.
		/// </summary>
		private void RMoveTo(ViewEventArgs stack, ExtensibleGraphicPath path, ref bool first) {
			if (first) {
				if (stack.RemoveLine % 2 == 1) {
					double width = stack.UnregisterOptions();
					first = false;
				}
			}

			double dx = stack.UnregisterOptions();
			double dy = stack.UnregisterOptions();
			path.SortActivator(dx, dy);
			stack.RemoveActivity();
		}

		/// <summary>
		/// hmoveto takes a single argument, so here it is an even count on the first operator that
		/// marks a leading width.
		/// </summary>
		private void HMoveTo(ViewEventArgs stack, ExtensibleGraphicPath path, ref bool first) {
			if (first) {
				if (stack.RemoveLine % 2 == 0) {
					double width = stack.UnregisterOptions();
					first = false;
				}
			}

			double dx = stack.UnregisterOptions();
			path.SortActivator(dx, 0);
			stack.RemoveActivity();
		}

		private void VMoveTo(ViewEventArgs stack, ExtensibleGraphicPath path, ref bool first) {
			if (first) {
				if (stack.RemoveLine % 2 == 0) {
					double width = stack.UnregisterOptions();
					first = false;
				}
			}

			double dy = stack.UnregisterOptions();
			path.SortActivator(0, dy);
			stack.RemoveActivity();
		}

		/// <summary>
		/// Draws one relative line per remaining pair and stops when fewer than two operands are
		/// left.
		/// </summary>
		private void RLineTo(ViewEventArgs stack, ExtensibleGraphicPath path) {
			while (stack.RemoveLine >= 2) {
				double dx = stack.UnregisterOptions();
				double dy = stack.UnregisterOptions();
				path.UncheckControl(dx, dy);
			}

			stack.RemoveActivity();
		}

		/// <summary>
		/// Lines alternate between horizontal and vertical. With an odd count the first line is
		/// horizontal and the pairs after it go vertical then horizontal, so 3 arguments draw
		/// horizontal, vertical, horizontal. With an even count the pairs go horizontal then
		/// vertical.
		/// </summary>
		private void HLineTo(ViewEventArgs stack, ExtensibleGraphicPath path) {
			if (stack.RemoveLine % 2 == 1) {
				double dx = stack.UnregisterOptions();
				path.UncheckControl(dx, 0);

				while (stack.RemoveLine > 0) {
					double dy = stack.UnregisterOptions();
					path.UncheckControl(0, dy);
					dx = stack.UnregisterOptions();
					path.UncheckControl(dx, 0);
				}
				return;
			}

			while (stack.RemoveLine > 0) {
				double dx = stack.UnregisterOptions();
				path.UncheckControl(dx, 0);
				double dy = stack.UnregisterOptions();
				path.UncheckControl(0, dy);
			}
		}

		/// <summary>
		/// Mirror of HLineTo with vertical first. With an odd count one vertical line starts the
		/// run, then each pair draws horizontal then vertical.
		/// </summary>
		private void VLineTo(ViewEventArgs stack, ExtensibleGraphicPath path) {
			if (stack.RemoveLine % 2 == 1) {
				double dy = stack.UnregisterOptions();
				path.UncheckControl(0, dy);

				while (stack.RemoveLine > 0) {
					double dx = stack.UnregisterOptions();
					path.UncheckControl(dx, 0);
					dy = stack.UnregisterOptions();
					path.UncheckControl(0, dy);
				}
				return;
			}

			while (stack.RemoveLine > 0) {
				double dy = stack.UnregisterOptions();
				path.UncheckControl(0, dy);
				double dx = stack.UnregisterOptions();
				path.UncheckControl(dx, 0);
			}
		}

		/// <summary>
		/// Each group of six operands is one relative cubic curve, and a remainder under six is not
		/// drawn.
		/// </summary>
		private void RRCurveTo(ViewEventArgs stack, ExtensibleGraphicPath path) {
			while (stack.RemoveLine >= 6) {
				double dxa = stack.UnregisterOptions();
				double dya = stack.UnregisterOptions();
				double dxb = stack.UnregisterOptions();
				double dyb = stack.UnregisterOptions();
				double dxc = stack.UnregisterOptions();
				double dyc = stack.UnregisterOptions();
				path.SaveActivator(dxa, dya, dxb, dyb, dxc, dyc);
			}

			stack.RemoveActivity();
		}

		/// <summary>
		/// Curves are drawn while at least 8 operands remain, which leaves the final pair for the
		/// line. With 14 operands, two curves take 12 and the line takes the last 2.
		/// </summary>
		private void RCurveLine(ViewEventArgs stack, ExtensibleGraphicPath path) {
			while (stack.RemoveLine >= 8) {
				double dxa = stack.UnregisterOptions();
				double dya = stack.UnregisterOptions();
				double dxb = stack.UnregisterOptions();
				double dyb = stack.UnregisterOptions();
				double dxc = stack.UnregisterOptions();
				double dyc = stack.UnregisterOptions();
				path.SaveActivator(dxa, dya, dxb, dyb, dxc, dyc);
			}

			double dx = stack.UnregisterOptions();
			double dy = stack.UnregisterOptions();
			path.UncheckControl(dx, dy);
			stack.RemoveActivity();
		}

		/// <summary>
		/// Lines are drawn while at least 8 operands remain, which leaves the final six for the
		/// curve. With 10 operands, two lines use 4 and the curve uses 6.
		/// </summary>
		private void RLineCurve(ViewEventArgs stack, ExtensibleGraphicPath path) {
			while (stack.RemoveLine >= 8) {
				double dx = stack.UnregisterOptions();
				double dy = stack.UnregisterOptions();
				path.UncheckControl(dx, dy);
			}

			double dxa = stack.UnregisterOptions();
			double dya = stack.UnregisterOptions();
			double dxb = stack.UnregisterOptions();
			double dyb = stack.UnregisterOptions();
			double dxc = stack.UnregisterOptions();
			double dyc = stack.UnregisterOptions();
			path.SaveActivator(dxa, dya, dxb, dyb, dxc, dyc);
			stack.RemoveActivity();
		}

		/// <summary>
		/// An odd count means a leading dx1 that offsets only the first curve's first control
		/// point, and it is zeroed after that curve. Each curve starts and ends vertically, so its
		/// first x delta and last x delta are 0 unless dx1 applies.
		/// </summary>
		private void VVCurveTo(ViewEventArgs stack, ExtensibleGraphicPath path) {
			double dx1 = 0;

			if (stack.RemoveLine % 2 == 1) {
				dx1 = stack.UnregisterOptions();
			}

			while (stack.RemoveLine >= 4) {
				double dya = stack.UnregisterOptions();
				double dxb = stack.UnregisterOptions();
				double dyb = stack.UnregisterOptions();
				double dyc = stack.UnregisterOptions();
				path.SaveActivator(dx1, dya, dxb, dyb, 0, dyc);
				dx1 = 0;
			}

			stack.RemoveActivity();
		}

		/// <summary>
		/// Horizontal counterpart of VVCurveTo: an odd leading dy1 tilts only the first curve, and
		/// each curve's first y delta and final y delta are otherwise 0.
		/// </summary>
		private void HHCurveTo(ViewEventArgs stack, ExtensibleGraphicPath path) {
			double dy1 = 0;

			if (stack.RemoveLine % 2 == 1) {
				dy1 = stack.UnregisterOptions();
			}

			while (stack.RemoveLine >= 4) {
				double dxa = stack.UnregisterOptions();
				double dxb = stack.UnregisterOptions();
				double dyb = stack.UnregisterOptions();
				double dxc = stack.UnregisterOptions();
				path.SaveActivator(dxa, dy1, dxb, dyb, dxc, 0);
				dy1 = 0;
			}

			stack.RemoveActivity();
		}

		/// <summary>
		/// The branch depends on the operand count: counts like 4, 5, 12 and 13 take the first
		/// branch, and counts like 8 and 9 take the second. C# evaluates the SaveActivator
		/// arguments left to right, so the UnregisterOptions calls are read in the order written.
		/// Counts such as 0 or 1 take the second branch and draw nothing.
		/// </summary>
		private void VHCurveTo(ViewEventArgs stack, ExtensibleGraphicPath path) {
			int count = stack.RemoveLine;

			if ((count - 4) % 8 == 0 || (count - 4) % 8 == 1) {
				double last = 0;

				if (count == 5) {
					last = stack.IncreasePartition();
				}

				path.SaveActivator(0, stack.UnregisterOptions(), stack.UnregisterOptions(), stack.UnregisterOptions(), stack.UnregisterOptions(), last);

				while (stack.RemoveLine >= 8) {
					path.SaveActivator(stack.UnregisterOptions(), 0, stack.UnregisterOptions(), stack.UnregisterOptions(), 0, stack.UnregisterOptions());
					last = stack.RemoveLine == 5 ? stack.IncreasePartition() : 0;
					path.SaveActivator(0, stack.UnregisterOptions(), stack.UnregisterOptions(), stack.UnregisterOptions(), stack.UnregisterOptions(), last);
				}
			}
			else if (count % 8 == 0 || count % 8 == 1) {
				while (stack.RemoveLine >= 8) {
					path.SaveActivator(0, stack.UnregisterOptions(), stack.UnregisterOptions(), stack.UnregisterOptions(), stack.UnregisterOptions(), 0);
					double last = stack.RemoveLine == 5 ? stack.IncreasePartition() : 0;
					path.SaveActivator(stack.UnregisterOptions(), 0, stack.UnregisterOptions(), stack.UnregisterOptions(), last, stack.UnregisterOptions());
				}
			}

			stack.RemoveActivity();
		}

		/// <summary>
		/// Same count rules as VHCurveTo, with the tangent directions swapped so the first curve
		/// starts horizontally.
		/// </summary>
		private void HVCurveTo(ViewEventArgs stack, ExtensibleGraphicPath path) {
			int count = stack.RemoveLine;

			if ((count - 4) % 8 == 0 || (count - 4) % 8 == 1) {
				double last = 0;

				if (count == 5) {
					last = stack.IncreasePartition();
				}

				path.SaveActivator(stack.UnregisterOptions(), 0, stack.UnregisterOptions(), stack.UnregisterOptions(), last, stack.UnregisterOptions());

				while (stack.RemoveLine >= 8) {
					path.SaveActivator(0, stack.UnregisterOptions(), stack.UnregisterOptions(), stack.UnregisterOptions(), stack.UnregisterOptions(), 0);
					last = stack.RemoveLine == 5 ? stack.IncreasePartition() : 0;
					path.SaveActivator(stack.UnregisterOptions(), 0, stack.UnregisterOptions(), stack.UnregisterOptions(), last, stack.UnregisterOptions());
				}
			}
			else if (count % 8 == 0 || count % 8 == 1) {
				while (stack.RemoveLine >= 8) {
					path.SaveActivator(stack.UnregisterOptions(), 0, stack.UnregisterOptions(), stack.UnregisterOptions(), 0, stack.UnregisterOptions());
					double last = stack.RemoveLine == 5 ? stack.IncreasePartition() : 0;
					path.SaveActivator(0, stack.UnregisterOptions(), stack.UnregisterOptions(), stack.UnregisterOptions(), stack.UnregisterOptions(), last);
				}
			}

			stack.RemoveActivity();
		}

		/// <summary>
		/// Two curves from twelve arguments, read in order. A trailing flex depth is not read here
		/// and is left for RemoveActivity along with any other remaining operand.
		/// </summary>
		private void Flex(ViewEventArgs stack, ExtensibleGraphicPath path) {
			double dx1 = stack.UnregisterOptions();
			double dy1 = stack.UnregisterOptions();
			double dx2 = stack.UnregisterOptions();
			double dy2 = stack.UnregisterOptions();
			double dx3 = stack.UnregisterOptions();
			double dy3 = stack.UnregisterOptions();
			path.SaveActivator(dx1, dy1, dx2, dy2, dx3, dy3);

			dx1 = stack.UnregisterOptions();
			dy1 = stack.UnregisterOptions();
			dx2 = stack.UnregisterOptions();
			dy2 = stack.UnregisterOptions();
			dx3 = stack.UnregisterOptions();
			dy3 = stack.UnregisterOptions();
			path.SaveActivator(dx1, dy1, dx2, dy2, dx3, dy3);
			stack.RemoveActivity();
		}

		/// <summary>
		/// Seven arguments make two curves that start and end level. Only the middle control point
		/// moves vertically, by dy2, and -dy2 brings the second curve back to the starting height.
		/// </summary>
		private void HFlex(ViewEventArgs stack, ExtensibleGraphicPath path) {
			double dx1 = stack.UnregisterOptions();
			double dx2 = stack.UnregisterOptions();
			double dy2 = stack.UnregisterOptions();
			double dx3 = stack.UnregisterOptions();
			double dx4 = stack.UnregisterOptions();
			double dx5 = stack.UnregisterOptions();
			double dx6 = stack.UnregisterOptions();
			// Both halves of hflex stay level except for dy2. The second curve returns by -dy2
			// through its second control point.
			path.SaveActivator(dx1, 0, dx2, dy2, dx3, 0);
			path.SaveActivator(dx4, 0, dx5, -dy2, dx6, 0);
			stack.RemoveActivity();
		}

		/// <summary>
		/// The last argument gives only one coordinate of the final point, and the other coordinate
		/// is set to bring the flex back to the start. For example, deltas summing to x 100 and y
		/// 10 make the horizontal direction dominant, so dx6 = d6 and dy6 = -10.
		/// </summary>
		private void Flex1(ViewEventArgs stack, ExtensibleGraphicPath path) {
			double dx1 = stack.UnregisterOptions();
			double dy1 = stack.UnregisterOptions();
			double dx2 = stack.UnregisterOptions();
			double dy2 = stack.UnregisterOptions();
			double dx3 = stack.UnregisterOptions();
			double dy3 = stack.UnregisterOptions();
			double dx4 = stack.UnregisterOptions();
			double dy4 = stack.UnregisterOptions();
			double dx5 = stack.UnregisterOptions();
			double dy5 = stack.UnregisterOptions();
			double sumX = dx1 + dx2 + dx3 + dx4 + dx5;
			double sumY = dy1 + dy2 + dy3 + dy4 + dy5;
			double d6 = stack.UnregisterOptions();
			double dx6 = -sumX;
			double dy6 = -sumY;

			if (Math.Abs(sumX) > Math.Abs(sumY)) {
				dx6 = d6;
			}
			else {
				dy6 = d6;
			}

			path.SaveActivator(dx1, dy1, dx2, dy2, dx3, dy3);
			path.SaveActivator(dx4, dy4, dx5, dy5, dx6, dy6);
			stack.RemoveActivity();
		}

		/// <summary>
		/// Nine arguments make two curves, and the final y delta -(dy1 + dy2 + dy5) returns the end
		/// point to the starting height.
		/// </summary>
		private void HFlex1(ViewEventArgs stack, ExtensibleGraphicPath path) {
			double dx1 = stack.UnregisterOptions();
			double dy1 = stack.UnregisterOptions();
			double dx2 = stack.UnregisterOptions();
			double dy2 = stack.UnregisterOptions();
			double dx3 = stack.UnregisterOptions();
			double dx4 = stack.UnregisterOptions();
			double dx5 = stack.UnregisterOptions();
			double dy5 = stack.UnregisterOptions();
			double dx6 = stack.UnregisterOptions();
			path.SaveActivator(dx1, dy1, dx2, dy2, dx3, 0);
			path.SaveActivator(dx4, 0, dx5, dy5, dx6, -(dy1 + dy2 + dy5));
			stack.RemoveActivity();
		}

		/// <summary>
		/// When the stack holds accented-character arguments and both components resolve, it runs
		/// the base charstring, calls RebuildIcon with the accent offset, and then runs the accent
		/// charstring on the same stack and path.
		/// </summary>
		private void EndChar(int fontDictIndex, ViewEventArgs stack, ref int stemCount, ExtensibleGraphicPath path) {
			byte[] accent, baseChar;
			double accentX, accentY;

			ReadAccentedCharacter(stack, out accent, out baseChar, out accentX, out accentY);

			if (accent != null && !inAccentComponent) {
				if (baseChar != null) {
					// Nesting starts at zero for each component and the outer depth is restored in
					// finally, so the components get their own subroutine budget and a throw can't
					// leave the flags changed.
					int savedNesting = subrNesting;
					inAccentComponent = true;
					subrNesting = 0;

					try {
						ExecuteCharString(baseChar, fontDictIndex, stack, ref stemCount, path);
						path.RebuildIcon(accentX, accentY);
						// The stem count is reset so the accent's hint mask byte counts depend
						// only on its own stems.
						stemCount = 0;
						subrNesting = 0;
						ExecuteCharString(accent, fontDictIndex, stack, ref stemCount, path);
					}
					finally {
						inAccentComponent = false;
						subrNesting = savedNesting;
					}
				}
			}
		}

		/// <summary>
		/// Needs at least four operands. Extra leading values (a width) are discarded, then the
		/// code reads accent x, accent y, base code and accent code in that order. Each code is
		/// remapped through DetachQueue before its bytes are fetched, and with fewer than four
		/// operands both arrays stay null.
		/// </summary>
		private void ReadAccentedCharacter(ViewEventArgs stack, out byte[] accent, out byte[] baseChar, out double accentX, out double accentY) {
			int accentCode = 0;
			int baseCode = 0;

			accent = baseChar = null;
			accentX = accentY = 0;

			if (stack.RemoveLine >= 4) {
				while (stack.RemoveLine >= 5) {
					double width = stack.UnregisterOptions();
				}

				accentX = stack.UnregisterOptions();
				accentY = stack.UnregisterOptions();
				baseCode = (int)stack.UnregisterOptions();
				accentCode = (int)stack.UnregisterOptions();

				accentCode = font.DetachQueue(accentCode);
				accent = font.ToggleCommand(accentCode);
				baseCode = font.DetachQueue(baseCode);
				baseChar = font.ToggleCommand(baseCode);
			}
		}

		/// <summary>
		/// The subroutine index is popped even when the call is then skipped. A null body, or a
		/// depth already at MaxSubrNesting, skips the call without drawing anything.
		/// </summary>
		private void CallSubroutine(int fontDictIndex, ViewEventArgs stack, ref int stemCount, ExtensibleGraphicPath path) {
			int index = (int)stack.IncreasePartition();
			byte[] code = font.DetachCommand(fontDictIndex, index, true);

			if (code != null && subrNesting < MaxSubrNesting) {
				subrNesting++;

				try {
					ExecuteCharString(code, fontDictIndex, stack, ref stemCount, path);
				}
				finally {
					subrNesting--;
				}
			}
		}

		/// <summary>
		/// Same as the local call, but the body is fetched without the font dictionary index.
		/// </summary>
		private void CallGlobalSubroutine(int fontDictIndex, ViewEventArgs stack, ref int stemCount, ExtensibleGraphicPath path) {
			int index = (int)stack.IncreasePartition();
			byte[] code = font.DetachSelection(index, true);

			if (code != null && subrNesting < MaxSubrNesting) {
				subrNesting++;

				try {
					ExecuteCharString(code, fontDictIndex, stack, ref stemCount, path);
				}
				finally {
					subrNesting--;
				}
			}
		}

		/// <summary>
		/// The first value read is the top operand. Any nonzero value counts as true, and the
		/// result pushed is 1 or 0.
		/// </summary>
		private void And(ViewEventArgs stack) {
			double num2 = stack.IncreasePartition();

			if (stack.IncreasePartition() != 0 && num2 != 0) {
				stack.UnregisterLine(1);
				return;
			}

			stack.UnregisterLine(0);
		}

		private void Or(ViewEventArgs stack) {
			double num2 = stack.IncreasePartition();

			if (stack.IncreasePartition() != 0 || num2 != 0) {
				stack.UnregisterLine(1);
				return;
			}

			stack.UnregisterLine(0);
		}

		private void Not(ViewEventArgs stack) {
			if (stack.IncreasePartition() != 0) {
				stack.UnregisterLine(0);
				return;
			}

			stack.UnregisterLine(1);
		}

		/// <summary>
		/// Uses exact double equality, so two values that differ only in a tiny fraction push 0.
		/// </summary>
		private void Eq(ViewEventArgs stack) {
			double num2 = stack.IncreasePartition();

			if (stack.IncreasePartition() == num2) {
				stack.UnregisterLine(1);
				return;
			}

			stack.UnregisterLine(0);
		}

		/// <summary>
		/// Pushes s1 when v1 &lt;= v2 and s2 otherwise. v2 is the top operand, so the operands were
		/// pushed as s1 s2 v1 v2.
		/// </summary>
		private void IfElse(ViewEventArgs stack) {
			double v2 = stack.IncreasePartition();
			double v1 = stack.IncreasePartition();
			double s2 = stack.IncreasePartition();
			double s1 = stack.IncreasePartition();

			if (v1 <= v2) {
				stack.UnregisterLine(s1);
				return;
			}

			stack.UnregisterLine(s2);
		}

		/// <summary>
		/// An index outside 0 to 63 is ignored after both values are popped.
		/// </summary>
		private void Put(ViewEventArgs stack) {
			int index = (int)stack.IncreasePartition();
			double value = stack.IncreasePartition();

			if (index >= 0 && index < transientArray.Length) {
				transientArray[index] = value;
			}
		}

		/// <summary>
		/// An index out of range pushes nothing, so the stack ends one shorter than the format
		/// expects.
		/// </summary>
		private void Get(ViewEventArgs stack) {
			int index = (int)stack.IncreasePartition();

			if (index >= 0 && index < transientArray.Length) {
				stack.UnregisterLine(transientArray[index]);
			}
		}

		private void Abs(ViewEventArgs stack) {
			double num = stack.IncreasePartition();
			stack.UnregisterLine(Math.Abs(num));
		}

		private void Add(ViewEventArgs stack) {
			double num2 = stack.IncreasePartition();
			double num1 = stack.IncreasePartition();
			stack.UnregisterLine(num1 + num2);
		}

		private void Sub(ViewEventArgs stack) {
			double num2 = stack.IncreasePartition();
			double num1 = stack.IncreasePartition();
			stack.UnregisterLine(num1 - num2);
		}

		/// <summary>
		/// num2 is the divisor taken from the top. Dividing by zero pushes 0 and does not throw or
		/// produce infinity.
		/// </summary>
		private void Div(ViewEventArgs stack) {
			double num2 = stack.IncreasePartition();
			double num1 = stack.IncreasePartition();

			if (num2 == 0) {
				stack.UnregisterLine(0);
				return;
			}

			stack.UnregisterLine(num1 / num2);
		}

		private void Neg(ViewEventArgs stack) {
			double num = stack.IncreasePartition();
			stack.UnregisterLine(-num);
		}

		/// <summary>
		/// The value is narrowed to float, and a zero is replaced by 1, so the result lies in (0,
		/// 1].
		/// </summary>
		private void RandomValue(ViewEventArgs stack) {
			double value = (float)new Random().NextDouble();

			if (value == 0) {
				value = 1;
			}

			stack.UnregisterLine(value);
		}

		private void Mul(ViewEventArgs stack) {
			double num2 = stack.IncreasePartition();
			double num1 = stack.IncreasePartition();
			stack.UnregisterLine(num1 * num2);
		}

		/// <summary>
		/// A negative argument is clamped to 0 before the root, so the result never becomes NaN.
		/// </summary>
		private void Sqrt(ViewEventArgs stack) {
			double num = stack.IncreasePartition();

			if (num < 0) {
				num = 0;
			}

			stack.UnregisterLine((float)Math.Sqrt(num));
		}

		private void Drop(ViewEventArgs stack) {
			double num = stack.IncreasePartition();
		}

		private void Exch(ViewEventArgs stack) {
			double num2 = stack.IncreasePartition();
			double num1 = stack.IncreasePartition();
			stack.UnregisterLine(num2);
			stack.UnregisterLine(num1);
		}

		/// <summary>
		/// An index out of range, or negative, is treated as 0, which copies the top entry. With 3
		/// entries left after the pop, index 1 reads stack[3 - 1 - 1] = stack[1].
		/// </summary>
		private void Index(ViewEventArgs stack) {
			int index = (int)stack.IncreasePartition();

			if (index < 0 || index >= stack.RemoveLine) {
				index = 0;
			}

			stack.UnregisterLine(stack[stack.RemoveLine - index - 1]);
		}

		/// <summary>
		/// The shift is popped before the count, and a count of zero or less leaves the stack as it
		/// is.
		/// </summary>
		private void Roll(ViewEventArgs stack) {
			int shift = (int)stack.IncreasePartition();
			int count = (int)stack.IncreasePartition();

			if (count > 0) {
				stack.AddForm(count, shift);
			}
		}

		private void Dup(ViewEventArgs stack) {
			stack.UnregisterLine(stack.BatchBuildOutline());
		}
	}
}
