/*
 * Turns a glyph's Type 2 charstring into outline geometry. PrintBookmark resolves the glyph index
 * through extInfo, fetches the glyph's charstring bytes and hands them to the RebuildRegistry
 * interpreter. The interpreter decodes operands onto a ContextInvoker stack and sends each
 * operator to a handler that draws moves, lines and curves on the ExtensibleGraphicPath.
 * Subroutine calls and endchar accent composition re-enter the same interpreter through
 * CallSubroutine, sharing one stack, one stem count and one path, with a depth counter bounding
 * the nesting. After interpretation, a matrix is chosen and applied, and the finished outline is
 * added to the returned definition.
 */
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using System;

namespace MivaFen.Render.Xamarin.Mac
{
	/// <summary>
	/// saved_stack and subr_depth are instance fields, so every glyph converted through one
	/// instance shares them, and so do calls made on it at the same time.
	/// </summary>
	class PackageConverter
	{
		private byte[] subr_temp_buffer;
		private DatabaseLoader extInfo;
		/// <summary>
		/// Storage for the put and get escape operators. Its 64 slots are not cleared between
		/// glyphs, so values stored while drawing one glyph can still be read by a later one.
		/// </summary>
		private double[] saved_stack;
		/// <summary>
		/// Deepest allowed nesting of CallSubroutine. A call made at this depth returns without
		/// interpreting anything.
		/// </summary>
		private const int MaxSubrDepth = 10;
		/// <summary>
		/// Current nesting level. CallSubroutine raises and lowers it around a try/finally, so it
		/// returns to its earlier value even when interpretation throws.
		/// </summary>
		private int subr_depth;

		internal PackageConverter(DatabaseLoader info)
		{
			extInfo = info;
			subr_temp_buffer = new byte[32];
			saved_stack = new double[64];
		}

		/// <summary>
		/// Returns an empty definition with no outline when the index fails to resolve, when the
		/// charstring bytes are null, or when interpretation throws.
		/// </summary>
		internal GlyphDefinition PrintBookmark(int index, ExtensibleGraphicPath path)
		{
			GlyphDefinition definition = new GlyphDefinition();

			// When both conditions hold, a nonzero index is remapped through
			// ExtractView.RebuildRegistry, and a result of 0 ends the call early. Index 0 passes
			// through unmapped. Otherwise the index is only checked against EditMenu as an upper
			// bound.
			if ((extInfo.PrintStub.previousVariable != 0xffff) && (extInfo.ExtractView.saved_stack != null))
			{
				if (index != 0)
				{
					index = extInfo.ExtractView.RebuildRegistry((ushort)index);
					if (index == 0)
					{
						return definition;
					}
				}
			}
			else
			{
				if (index >= extInfo.EditMenu)
				{
					return definition;
				}
			}

			byte[] b = extInfo.GenerateDrive(index);

			if(b != null)
			{
				// Carried unchanged through every nested interpretation; callsubr passes it to
				// FormatSymbol together with the subroutine number.
				int calledsubr = extInfo.CleanAssistant(index);
				// Stem count for this glyph. It starts at 0 and grows with each hint pair;
				// hintmask and cntrmask use it to size their mask bytes.
				int glyph_count = 0;
				ContextInvoker stack = new ContextInvoker();

				path.LoadDevice();
				
				// A truncated charstring makes a buffer[i + n] read throw
				// IndexOutOfRangeException. The empty catch absorbs it, along with any other
				// exception, and the definition is returned without an outline.
				try
				{
					RebuildRegistry(b, calledsubr,stack, ref glyph_count, path);
					// Matrix choice: the default is PrintStub.address. If the first RebuildStore
					// entry has an address, a copy of the default is multiplied by it when
					// rootSession is set, so the shared default stays unchanged; when rootSession
					// is not set, the entry's matrix replaces the default.
					PdfMatrix matrix = extInfo.PrintStub.address;
					if (extInfo.RebuildStore != null)
					{
						if (extInfo.RebuildStore.Count > 0)
						{
							FormStream descendant = extInfo.RebuildStore[0];
							if ((descendant != null) && (descendant.address != null))
							{
								if (extInfo.PrintStub.rootSession)
								{
									matrix = new PdfMatrix(matrix);
									matrix.Multiply(descendant.address);
								}
								else
								{
									matrix = descendant.address;
								}
							}
						}
					}

					// DeleteProcess receives its own copy, so the matrix held by extInfo or
					// RebuildStore is not the instance handed to the path.
					PdfMatrix copyMatrix = new PdfMatrix(matrix);
					path.DeleteProcess(copyMatrix);
					definition.RegisterOutline.Add(path.AddDockingPane());
				}
				catch
				{
				}
			}

			return definition;
		}

		/// <summary>
		/// Walks the bytes once. Operand bytes push numbers, and operator bytes run their handler
		/// against the shared stack. first starts true in every call, so the optional leading width
		/// can be removed by the first stem or moveto operator that finds an extra operand.
		/// </summary>
		private void RebuildRegistry(byte[] buffer, int calledsubr,
			ContextInvoker stack, ref int hintmask_bytes, ExtensibleGraphicPath glyph_path)
		{
			bool first = true;
			int b0 = 0;
			double num = 0d;

			for (int i = 0; i < buffer.Length; i++)
			{
				b0 = buffer[i];
				// Single-byte operand: 32 gives -107, 139 gives 0 and 246 gives 107.
				if (b0 >= 32 && b0 <= 246)
				{
					num = b0 - 139;
					stack.RemoveEditor(num);
				}
				else if (b0 >= 247 && b0 <= 250)
				{
					// Two-byte positive operand: 247,0 gives 108, and 250,255 gives 3*256+255+108
					// = 1131. i++ skips the second byte.
					int b1 = buffer[i + 1];
					num = (b0 - 247) * 256 + b1 + 108;
					stack.RemoveEditor(num);
					i++;
				}
				else if (b0 >= 251 && b0 <= 254)
				{
					// Two-byte negative operand: 251,0 gives -108, and 254,255 gives -1131.
					int b1 = buffer[i + 1];
					num = -(b0 - 251) * 256 - b1 - 108;
					stack.RemoveEditor(num);
					i++;
				}
				else
				{
					// Operator bytes 2, 9, 11, 13, 15, 16 and 17 are ignored, as is any byte that
					// none of the default checks match, such as 0.
					switch (b0)
					{
						case 2:
							break;
						case 9:
							break;
						case 11:
							break;
						case 13:
							break;
						case 15:
							break;
						case 16:
							break;
						case 17:
							break;
						default:
							if (b0 == 255)
							{
								// 16.16 fixed-point operand: the signed high half plus the low
								// half over 65536. Bytes 00 01 80 00 give 1 + 32768/65536 = 1.5. i
								// += 4 skips the four data bytes.
								short high = (short)((buffer[i + 1] << 8) + buffer[i + 2]);
								int low = (buffer[i + 3] << 8) + buffer[i + 4];
								num = high + low / 65536.0f;
								stack.RemoveEditor(num);
								i = i + 4;
								break;
							}
							if (b0 == 28)
							{
								// Signed 16-bit operand: bytes 01 00 give 256, and FF FF give -1
								// through the short cast.
								num = (short)((buffer[i + 1] << 8) + (int)buffer[i + 2]);
								stack.RemoveEditor(num);
								i = i + 2;
								break;
							}
							if (b0 == 1) // h stem
							{
								// hstem and hstemhm share one handler, and vstem and vstemhm share
								// another. All of them only count stems and drop operands; no hint
								// geometry reaches the path.
								RemoveEditor(stack, ref hintmask_bytes, ref first);
								break;
							}
							if (b0 == 3) // v stem
							{
								ReplaceDockingPane(stack, ref hintmask_bytes, ref first);
								break;
							}
							if (b0 == 4) // vmoveto
							{
								EditDomain(stack, glyph_path, ref first);
								break;
							}
							if (b0 == 5) // rlineto
							{
								DeleteOptions(stack, glyph_path);
								break;
							}
							if (b0 == 6) // hlineto
							{
								LoadDevice(stack, glyph_path);
								break;
							}
							if (b0 == 7) // vlineto
							{
								OrderView(stack, glyph_path);
								break;
							}
							if (b0 == 8) // rrcurveto
							{
								DeleteFile(stack, glyph_path);
								break;
							}
							if (b0 == 10) // callsubr
							{
								// callsubr takes the subroutine number from the stack and runs
								// that subroutine on the same stack and path.
								AddDockingPane(calledsubr, stack, ref hintmask_bytes, glyph_path);
								break;
							}
							if (b0 == 12) // escape
							{
								// Two-byte escape operator. Whatever the second byte is, even an
								// unlisted one that does nothing, the i++ below skips it.
								int b1 = buffer[i + 1];
								switch (b1)
								{
									case 3: // and
										AddPackage(stack);
										break;
									case 4: // or
										SplitMemory(stack);
										break;
									case 5: // not
										EditIcon(stack);
										break;
									case 9: // abs
										AddActivity(stack);
										break;
									case 10: // add
										CloseQueue(stack);
										break;
									case 11: // sub
										RebuildXmlFile(stack);
										break;
									case 12: // div
										QuoteForm(stack);
										break;
									case 14: // neg
										ExtractIcon(stack);
										break;
									case 15: // eq
										GenerateBuilder(stack);
										break;
									case 18: // drop
										LoadVector(stack);
										break;
									case 20: // put
										CheckOutline(stack);
										break;
									case 21: // get
										UnregisterDirectory(stack);
										break;
									case 22: // ifelse
										TestProcess(stack);
										break;
									case 23: // random
										ClearOptions(stack);
										break;
									case 24: // mul
										IncreaseDomain(stack);
										break;
									case 26: // sqrt
										AddIcon(stack);
										break;
									case 27: // dup
										DeployStub(stack);
										break;
									case 28: // exch
										FormatPlugin(stack);
										break;
									case 29: // index
										AddDomain(stack);
										break;
									case 30: // roll
										LoadCondition(stack);
										break;
									case 34: // hflex
										PrintMemory(stack, glyph_path);
										break;
									case 35: // flex
										TestCondition(stack, glyph_path);
										break;
									case 36: // hflex1
										OpenDatabase(stack, glyph_path);
										break;
									case 37: // flex1 
										ReduceMemory(stack, glyph_path);
										break;
								}
								i++;
								break;
							}
							if (b0 == 14) // endchar
							{
								// endchar draws only when at least four operands remain; otherwise
								// it has no effect here.
								ToggleTreeNode(calledsubr, stack, ref hintmask_bytes, glyph_path);
								break;
							}
							if (b0 == 18) // hstemhm
							{
								RemoveEditor(stack, ref hintmask_bytes, ref first);
								break;
							}
							if (b0 == 19) // hintmask
							{
								// The mask bytes follow the operator. Adding their count to i
								// makes the loop's own increment land on the next operator.
								i += OrderBuilder(stack,
									ref hintmask_bytes,
									ref first);
								break;
							}
							if (b0 == 20) // cntrmask
							{
								i += DeleteProcess(stack,
									ref hintmask_bytes,
									ref first);
								break;
							}
							if (b0 == 21) // rmoveto
							{
								ToggleNode(stack, glyph_path, ref first);
								break;
							}
							if (b0 == 22) // hmoveto
							{
								QuoteBookmark(stack, glyph_path, ref first);
								break;
							}
							if (b0 == 23) // vstemhm
							{
								ReplaceDockingPane(stack,
									ref hintmask_bytes, ref first);
								break;
							}
							if (b0 == 24) // rcurveline
							{
								SortToolbar(stack, glyph_path);
								break;
							}
							if (b0 == 25) // rlinecurve
							{
								ListTemplate(stack, glyph_path);
								break;
							}
							if (b0 == 26) //vvcurveto
							{
								PublishVector(stack, glyph_path);
								break;
							}
							if (b0 == 27) // hhcurveto
							{
								ListTeltanex(stack, glyph_path);
								break;
							}
							if (b0 == 29) // callgsubr
							{
								ListVector(calledsubr, stack, ref hintmask_bytes, glyph_path);
								break;
							}
							if (b0 == 30) // vhcurveto
							{
								DisableMethod(stack, glyph_path);
								break;
							}
							if (b0 == 31) // hvcurveto
							{
								BatchBuildDatabase(stack, glyph_path);
								break;
							}
							break;
					}
				}
			}
		}

		/// <summary>
		/// On the first stem operator, an odd count means a leading width: the bottom value is
		/// removed and first is cleared. Each remaining pair adds one stem. Example: 5 operands
		/// remove the width and add 2 stems.
		/// </summary>
		private void RemoveEditor(ContextInvoker stack,ref int hintmask_bytes, ref bool first)
		{
			if (first && ((stack.RebuildRegistry % 2) == 1))
			{
				double num = stack.DeleteProcess();
				first = false;
			}

			while (stack.RebuildRegistry > 0)
			{
				hintmask_bytes = hintmask_bytes + 1;
				double a = stack.OrderBuilder();
				double b = stack.OrderBuilder();
			}
		}
		
		
		/// <summary>
		/// Same counting as the horizontal handler. A separate method is kept so that hintmask and
		/// cntrmask can count leftover operands as vertical stems.
		/// </summary>
		private void ReplaceDockingPane(ContextInvoker stack, ref int hintmask_bytes, ref bool first)
		{
			if (first && ((stack.RebuildRegistry % 2) == 1))
			{
				double num = stack.DeleteProcess();
				first = false;
			}

			while (stack.RebuildRegistry > 0)
			{
				hintmask_bytes = hintmask_bytes + 1;
				double a = stack.OrderBuilder();
				double b = stack.OrderBuilder();
			}
		}

		/// <summary>
		/// Operands still on the stack before hintmask are stem pairs, counted through
		/// ReplaceDockingPane first, so the mask size covers them too. The result is one mask byte
		/// per 8 stems, rounded up, or 0 when there are no stems.
		/// </summary>
		private int OrderBuilder(ContextInvoker stack, ref int hintmask_bytes, ref bool first)
		{
			int num = 0;
			if (stack.RebuildRegistry > 0)
			{
				ReplaceDockingPane(stack,
					ref hintmask_bytes, ref first);
			}

			if (hintmask_bytes > 0)
			{
				// Example: 9 stems give (9-1)/8+1 = 2 bytes, and 8 stems give 1 byte.
				num = (hintmask_bytes - 1) / 8 + 1;
			}

			stack.ToggleNode();
			return num;
		}

		/// <summary>
		/// Same computation as hintmask, applied to cntrmask's mask bytes.
		/// </summary>
		private int DeleteProcess(ContextInvoker stack, ref int hintmask_bytes, ref bool first)
		{
			int num = 0;
			if (stack.RebuildRegistry > 0)
			{
				ReplaceDockingPane(stack,
					ref hintmask_bytes, ref first);
			}

			if (hintmask_bytes > 0)
			{
				num = (hintmask_bytes - 1) / 8 + 1;
			}

			stack.ToggleNode();
			return num;
		}

		/// <summary>
		/// rmoveto normally takes two operands. When there is an odd count on the first operator,
		/// the bottom value is the width and is removed before dx and dy are read.
		/// </summary>
		private void ToggleNode(ContextInvoker stack, ExtensibleGraphicPath glyph_path, ref bool first)
		{
			if (first)
			{
				if ((stack.RebuildRegistry % 2) == 1)
				{
					double num = stack.DeleteProcess();
					first = false;
				}
			}

			double a = stack.DeleteProcess();
			double b = stack.DeleteProcess();

			glyph_path.DisableMethod(a, b);
			stack.ToggleNode();
		}

		/// <summary>
		/// hmoveto takes one operand, so an even count on the first operator means a width is
		/// present. Example: 2 operands remove the width and move by (a, 0).
		/// </summary>
		private void QuoteBookmark(ContextInvoker stack, ExtensibleGraphicPath glyph_path, ref bool first)
		{
			if (first)
			{
				if ((stack.RebuildRegistry % 2) == 0)
				{
					double num = stack.DeleteProcess();
					first = false;
				}
			}

			double a = stack.DeleteProcess();

			glyph_path.DisableMethod(a, 0);
			stack.ToggleNode();
		}
		/// <summary>
		/// vmoveto mirrors hmoveto, moving by (0, a) after the same even-count width check.
		/// </summary>
		private void EditDomain(ContextInvoker stack, ExtensibleGraphicPath glyph_path, ref bool first)
		{
			if (first)
			{
				if ((stack.RebuildRegistry % 2) == 0)
				{
					double num = stack.DeleteProcess();
					first = false;
				}
			}

			double a = stack.DeleteProcess();

			glyph_path.DisableMethod(0, a);
			stack.ToggleNode();
		}

		/// <summary>
		/// Draws one line per pair. An odd operand left over is not read.
		/// </summary>
		private void DeleteOptions(ContextInvoker stack, ExtensibleGraphicPath glyph_path)
		{
			while (stack.RebuildRegistry >= 2)
			{
				double a = stack.DeleteProcess();
				double b = stack.DeleteProcess();
				glyph_path.TestCondition(a, b);
			}

			stack.ToggleNode();
		}

		/// <summary>
		/// Lines alternate between horizontal and vertical, starting horizontal. Example: 3
		/// operands draw (a,0), (0,b), (c,0). The odd branch draws the unpaired first value before
		/// looping, so each loop pass still consumes a pair.
		/// </summary>
		private void LoadDevice(ContextInvoker stack, ExtensibleGraphicPath glyph_path)
		{
			if ((stack.RebuildRegistry % 2) == 1)
			{
				double a = stack.DeleteProcess();
				glyph_path.TestCondition(a, 0);
				while (stack.RebuildRegistry > 0)
				{
					double b = stack.DeleteProcess();
					glyph_path.TestCondition(0, b);
					a = stack.DeleteProcess();
					glyph_path.TestCondition(a, 0);
				}
			}
			else
			{
				while (stack.RebuildRegistry > 0)
				{
					double a = stack.DeleteProcess();
					glyph_path.TestCondition(a, 0);
					double b = stack.DeleteProcess();
					glyph_path.TestCondition(0, b);
				}
			}
		}

		/// <summary>
		/// Same alternation as hlineto, but starting vertical. Example: 3 operands draw (0,a),
		/// (b,0), (0,c).
		/// </summary>
		private void OrderView(ContextInvoker stack, ExtensibleGraphicPath glyph_path)
		{
			if ((stack.RebuildRegistry % 2) == 1)
			{
				double a = stack.DeleteProcess();
				glyph_path.TestCondition(0, a);
				while (stack.RebuildRegistry > 0)
				{
					double b = stack.DeleteProcess();
					glyph_path.TestCondition(b, 0);
					a = stack.DeleteProcess();
					glyph_path.TestCondition(0, a);
				}
			}
			else
			{
				while (stack.RebuildRegistry > 0)
				{

					double a = stack.DeleteProcess();
					glyph_path.TestCondition(0, a);
					double b = stack.DeleteProcess();
					glyph_path.TestCondition(b, 0);
				}
			}
		}

		/// <summary>
		/// One curve per group of six values. Fewer than six leftover values are not drawn.
		/// </summary>
		private void DeleteFile(ContextInvoker stack, ExtensibleGraphicPath glyph_path)
		{
			while (stack.RebuildRegistry >= 6)
			{
				double a, b, c, d, e, f;

				a = stack.DeleteProcess();
				b = stack.DeleteProcess();
				c = stack.DeleteProcess();
				d = stack.DeleteProcess();
				e = stack.DeleteProcess();
				f = stack.DeleteProcess();

				glyph_path.ToggleTreeNode(a, b, c, d, e, f);
			}

			stack.ToggleNode();
		}
		/// <summary>
		/// Draws curves while at least 8 values remain, then one line from the last two. Example:
		/// 14 operands draw two curves and then a line.
		/// </summary>
		private void SortToolbar(ContextInvoker stack, ExtensibleGraphicPath glyph_path)
		{
			
			while (stack.RebuildRegistry >= 8)
			{
				double a, b, c, d, e, f;

				a = stack.DeleteProcess();
				b = stack.DeleteProcess();
				c = stack.DeleteProcess();
				d = stack.DeleteProcess();
				e = stack.DeleteProcess();
				f = stack.DeleteProcess();

				glyph_path.ToggleTreeNode(a, b, c, d, e, f);
			}

			double g, h;
			g = stack.DeleteProcess();
			h = stack.DeleteProcess();
			glyph_path.TestCondition(g, h);
			stack.ToggleNode();
		}
		/// <summary>
		/// Draws lines while at least 8 values remain, then one curve from the last six. Example:
		/// 10 operands draw two lines and then a curve.
		/// </summary>
		private void ListTemplate(ContextInvoker stack, ExtensibleGraphicPath glyph_path)
		{
			while (stack.RebuildRegistry >= 8)
			{
				double a, b;

				a = stack.DeleteProcess();
				b = stack.DeleteProcess();
				glyph_path.TestCondition(a, b);
			}

			double g, h, i, j, k, l;
			g = stack.DeleteProcess();
			h = stack.DeleteProcess();
			i = stack.DeleteProcess();
			j = stack.DeleteProcess();
			k = stack.DeleteProcess();
			l = stack.DeleteProcess();

			glyph_path.ToggleTreeNode(g, h, i, j, k, l);
			stack.ToggleNode();
		}
		/// <summary>
		/// An odd count means the bottom value is the first curve's dx. It is used only once, and
		/// the later curves start with dx 0. Example: 5 operands draw one curve (d, a, b, c, 0, e).
		/// </summary>
		private void PublishVector(ContextInvoker stack, ExtensibleGraphicPath glyph_path)
		{
			double d = 0;
			if ((stack.RebuildRegistry % 2) == 1)
			{
				d = stack.DeleteProcess();
			}

			while (stack.RebuildRegistry >= 4)
			{
				double a, b, c, e;

				a = stack.DeleteProcess();
				b = stack.DeleteProcess();
				c = stack.DeleteProcess();
				e = stack.DeleteProcess();

				glyph_path.ToggleTreeNode(d, a, b, c, 0, e);
				d = 0;
			}

			stack.ToggleNode();
		}

		/// <summary>
		/// Mirror of vvcurveto with x and y swapped: an odd leading value becomes the first curve's
		/// dy, and each curve ends with dy 0.
		/// </summary>
		private void ListTeltanex(ContextInvoker stack, ExtensibleGraphicPath glyph_path)
		{
			double d = 0;
			if ((stack.RebuildRegistry % 2) == 1)
			{
				d = stack.DeleteProcess();
			}

			while (stack.RebuildRegistry >= 4)
			{
				double a, b, c, e;

				a = stack.DeleteProcess();
				b = stack.DeleteProcess();
				c = stack.DeleteProcess();
				e = stack.DeleteProcess();

				glyph_path.ToggleTreeNode(a, d, b, c, e, 0);
				d = 0;
			}

			stack.ToggleNode();
		}

		/// <summary>
		/// vhcurveto curves alternate between starting vertical and starting horizontal. When
		/// exactly 5 values remain before the last curve, OrderBuilder takes the fifth, and it
		/// becomes that curve's free final offset.
		/// </summary>
		private void DisableMethod(ContextInvoker stack, ExtensibleGraphicPath glyph_path)
		{
			int count = stack.RebuildRegistry;
			// Counts 4, 5, 12, 13 and so on begin with a single vertical-start curve, followed by
			// horizontal/vertical pairs. Example: 5 operands draw one curve (0, a, b, c, d, f),
			// where f is the value OrderBuilder takes.
			if (((count - 4) % 8) == 0 || ((count - 4) % 8) == 1)
			{
				double f = 0;
				if (count == 5)
				{
					f = stack.OrderBuilder();
				}

				double a, b, c, d, e;
				a = stack.DeleteProcess();
				b = stack.DeleteProcess();
				c = stack.DeleteProcess();
				d = stack.DeleteProcess();

				glyph_path.ToggleTreeNode(0, a, b, c, d, f);
				while (stack.RebuildRegistry >= 8)
				{
					a = stack.DeleteProcess();
					c = stack.DeleteProcess();
					d = stack.DeleteProcess();
					e = stack.DeleteProcess();

					glyph_path.ToggleTreeNode(a, 0, c, d, 0, e);
					f = stack.RebuildRegistry == 5 ? stack.OrderBuilder() : 0;
					a = stack.DeleteProcess();
					b = stack.DeleteProcess();
					c = stack.DeleteProcess();
					d = stack.DeleteProcess();

					glyph_path.ToggleTreeNode(0, a, b, c, d, f);
				}
			}
			else
			{
				// Counts 8, 9, 16 and so on consist only of pairs, each pair starting vertical.
				// Any other count draws nothing.
				if (count % 8 == 0 || count % 8 == 1)
				{
					double a, b, c, d, e, f;
					while (stack.RebuildRegistry >= 8)
					{
						a = stack.DeleteProcess();
						b = stack.DeleteProcess();
						c = stack.DeleteProcess();
						d = stack.DeleteProcess();

						glyph_path.ToggleTreeNode(0, a, b, c, d, 0);
						f = stack.RebuildRegistry == 5 ? stack.OrderBuilder() : 0;
						a = stack.DeleteProcess();
						c = stack.DeleteProcess();
						d = stack.DeleteProcess();
						e = stack.DeleteProcess();

						glyph_path.ToggleTreeNode(a, 0, c, d, f, e);
					}
				}
			}
			stack.ToggleNode();
		}

		/// <summary>
		/// Mirror of vhcurveto: the single leading curve starts horizontal, and each pair runs
		/// horizontal then vertical.
		/// </summary>
		private void BatchBuildDatabase(ContextInvoker stack, ExtensibleGraphicPath glyph_path)
		{
			int count = stack.RebuildRegistry;
			if (((count - 4) % 8) == 0 || ((count - 4) % 8) == 1)
			{
				double f = 0;
				if (count == 5)
				{
					f = stack.OrderBuilder();
				}

				double a, b, c, d, e;
				a = stack.DeleteProcess();
				c = stack.DeleteProcess();
				d = stack.DeleteProcess();
				e = stack.DeleteProcess();

				glyph_path.ToggleTreeNode(a, 0, c, d, f, e);
				while (stack.RebuildRegistry >= 8)
				{
					a = stack.DeleteProcess();
					b = stack.DeleteProcess();
					c = stack.DeleteProcess();
					d = stack.DeleteProcess();

					glyph_path.ToggleTreeNode(0, a, b, c, d, 0);
					f = stack.RebuildRegistry == 5 ? stack.OrderBuilder() : 0;
					a = stack.DeleteProcess();
					c = stack.DeleteProcess();
					d = stack.DeleteProcess();
					e = stack.DeleteProcess();

					glyph_path.ToggleTreeNode(a, 0, c, d, f, e);
				}
			}
			else
			{
				if (count % 8 == 0 || count % 8 == 1)
				{
					double a, b, c, d, e, f;
					while (stack.RebuildRegistry >= 8)
					{
						a = stack.DeleteProcess();
						c = stack.DeleteProcess();
						d = stack.DeleteProcess();
						e = stack.DeleteProcess();

						glyph_path.ToggleTreeNode(a, 0, c, d, 0, e);
						f = stack.RebuildRegistry == 5 ? stack.OrderBuilder() : 0;
						a = stack.DeleteProcess();
						b = stack.DeleteProcess();
						c = stack.DeleteProcess();
						d = stack.DeleteProcess();

						glyph_path.ToggleTreeNode(0, a, b, c, d, f);
					}
				}
			}

			stack.ToggleNode();
		}

		/// <summary>
		/// flex: two curves from twelve operands. A thirteenth value, if present, is not read.
		/// </summary>
		private void TestCondition(ContextInvoker stack, ExtensibleGraphicPath glyph_path)
		{
			double a, b, c, d, e, f;
			a = stack.DeleteProcess();
			b = stack.DeleteProcess();
			c = stack.DeleteProcess();
			d = stack.DeleteProcess();
			e = stack.DeleteProcess();
			f = stack.DeleteProcess();

			glyph_path.ToggleTreeNode(a, b, c, d, e, f);

			a = stack.DeleteProcess();
			b = stack.DeleteProcess();
			c = stack.DeleteProcess();
			d = stack.DeleteProcess();
			e = stack.DeleteProcess();
			f = stack.DeleteProcess();

			glyph_path.ToggleTreeNode(a, b, c, d, e, f);

			stack.ToggleNode();

		}

		/// <summary>
		/// hflex: seven operands make two curves with no vertical motion except the middle joint.
		/// The second curve uses -c, so it returns to the starting height. Example: c = 20 rises 20
		/// and then falls 20.
		/// </summary>
		private void PrintMemory(ContextInvoker stack, ExtensibleGraphicPath glyph_path)
		{
			double a, b, c, d, e, f, g;
			a = stack.DeleteProcess();
			b = stack.DeleteProcess();
			c = stack.DeleteProcess();
			d = stack.DeleteProcess();
			e = stack.DeleteProcess();
			f = stack.DeleteProcess();
			g = stack.DeleteProcess();

			glyph_path.ToggleTreeNode(a, 0, b, c, d, 0);
			glyph_path.ToggleTreeNode(e, 0, f, -c, g, 0);

			stack.ToggleNode();

		}

		/// <summary>
		/// flex1: the dx and dy values of the first five points are summed. The last operand goes
		/// to x if |x| &gt; |y|, otherwise to y, and the other coordinate is 0. Example: x = 30, y
		/// = 5 gives (k, 0).
		/// </summary>
		private void ReduceMemory(ContextInvoker stack, ExtensibleGraphicPath glyph_path)
		{
			double a, b, c, d, e, f, g, h, i, j;
			a = stack.DeleteProcess();
			b = stack.DeleteProcess();
			c = stack.DeleteProcess();
			d = stack.DeleteProcess();
			e = stack.DeleteProcess();
			f = stack.DeleteProcess();
			g = stack.DeleteProcess();
			h = stack.DeleteProcess();
			i = stack.DeleteProcess();
			j = stack.DeleteProcess();
			double x = (a + c + e + g + i);
			double y = (b + d + f + h + j);
			double k = stack.DeleteProcess();
			double k1 = 0;
			double k2 = 0;
			if (Math.Abs(x) > Math.Abs(y))
			{
				k1 = k;
			}
			else
			{
				k2 = k;
			}

			glyph_path.ToggleTreeNode(a, b, c, d, e, f);
			glyph_path.ToggleTreeNode(g, h, i, j, k1, k2);

			stack.ToggleNode();

		}

		/// <summary>
		/// hflex1: nine operands. The first curve ends with dy 0, and the second curve has zero
		/// vertical start and end offsets.
		/// </summary>
		private void OpenDatabase(ContextInvoker stack, ExtensibleGraphicPath glyph_path)
		{
			double a, b, c, d, e, f, g, h, i;
			a = stack.DeleteProcess();
			b = stack.DeleteProcess();
			c = stack.DeleteProcess();
			d = stack.DeleteProcess();
			e = stack.DeleteProcess();
			f = stack.DeleteProcess();
			g = stack.DeleteProcess();
			h = stack.DeleteProcess();
			i = stack.DeleteProcess();

			glyph_path.ToggleTreeNode(a, b, c, d, e, 0);
			glyph_path.ToggleTreeNode(f, 0, g, h, i, 0);
			stack.ToggleNode();

		}

		/// <summary>
		/// Accent composition: draws the glyph from the third operand, passes the first two
		/// operands to glyph_path.PublishVector, resets the stem count, and then draws the glyph
		/// from the fourth operand. Both glyphs are drawn only when both lookups return bytes.
		/// </summary>
		private void ToggleTreeNode(int count, ContextInvoker stack, ref int hintmask_bytes, ExtensibleGraphicPath glyph_path)
		{
			byte[] buffer1, buffer2;
			double width, nominalWidth;
			SplitToolbar(stack, out buffer1, out buffer2, out width, out nominalWidth);

			if (buffer1 != null && buffer2 != null)
			{
				CallSubroutine(buffer2, count, stack,
					ref hintmask_bytes, glyph_path);
				glyph_path.PublishVector(width, nominalWidth);
				hintmask_bytes = 0;
				CallSubroutine(buffer1, count, stack,
					ref hintmask_bytes, glyph_path);
			}
		}

		/// <summary>
		/// Values below the last four are removed from the bottom first, so the four read
		/// afterwards are the topmost ones. Both glyph ids are mapped through DisconnectRegistry
		/// before their bytes are fetched. With fewer than four operands, every output stays null
		/// or 0.
		/// </summary>
		private void SplitToolbar(ContextInvoker stack, out byte[] calleeBuffer,out byte[] callerBuffer, out double nominalWidth, out double width)
		{
			int callerGlyphId = 0;
			int calleeGlyphId = 0;

			callerBuffer = calleeBuffer = null;
			nominalWidth = width = 0;
			if (stack.RebuildRegistry >= 4)
			{
				while (stack.RebuildRegistry >= 5)
				{
					double c = stack.DeleteProcess();
				}

				nominalWidth = stack.DeleteProcess();
				width = stack.DeleteProcess();
				callerGlyphId = (int)stack.DeleteProcess();
				calleeGlyphId = (int)stack.DeleteProcess();

				callerGlyphId = extInfo.DisconnectRegistry(callerGlyphId);
				callerBuffer = extInfo.GenerateDrive(callerGlyphId);

				calleeGlyphId = extInfo.DisconnectRegistry(calleeGlyphId);
				calleeBuffer = extInfo.GenerateDrive(calleeGlyphId);
			}

		}

		/// <summary>
		/// Guards recursion from subroutines that call themselves or each other. At depth 10 the
		/// call is skipped silently, and drawing continues in the caller.
		/// </summary>
		private void CallSubroutine(byte[] buffer, int calledsubr, ContextInvoker stack, ref int hintmask_bytes, ExtensibleGraphicPath glyph_path)
		{
			if (subr_depth >= MaxSubrDepth)
			{
				return;
			}

			subr_depth++;
			try
			{
				RebuildRegistry(buffer, calledsubr, stack,
					ref hintmask_bytes, glyph_path);
			}
			finally
			{
				subr_depth--;
			}
		}

		/// <summary>
		/// The subroutine number comes off the stack through OrderBuilder. A null lookup skips the
		/// call.
		/// </summary>
		private void AddDockingPane(int count, ContextInvoker stack, ref int hintmask_bytes, ExtensibleGraphicPath glyph_path)
		{
			int index = (int)stack.OrderBuilder();
			byte[] subrBuffer = extInfo.FormatSymbol(count, index, true);
			if (subrBuffer != null)
			{
				CallSubroutine(subrBuffer, count, stack,
					ref hintmask_bytes, glyph_path);
			}
		}

		/// <summary>
		/// Same as callsubr, but it looks up the number with AllocatePlugin, and calledsubr is not
		/// passed to the lookup.
		/// </summary>
		private void ListVector(int count, ContextInvoker stack, ref int hintmask_bytes, ExtensibleGraphicPath glyph_path)
		{
			int index = (int)stack.OrderBuilder();
			byte[] gsubrBuffer = extInfo.AllocatePlugin(index, true);
			if (gsubrBuffer != null)
			{
				CallSubroutine(gsubrBuffer, count, stack,
					ref hintmask_bytes, glyph_path);
			}
		}

		/// <summary>
		/// Pushes 1 only when both values are nonzero, otherwise 0. Both values are taken first.
		/// </summary>
		private void AddPackage(ContextInvoker stack)
		{
			double num1 = stack.OrderBuilder();
			if ((stack.OrderBuilder() != 0d) && (num1 != 0d))
			{
				stack.RemoveEditor(1);
			}
			else
			{
				stack.RemoveEditor(0);
			}
		}

		/// <summary>
		/// Pushes 1 when either value is nonzero, otherwise 0.
		/// </summary>
		private void SplitMemory(ContextInvoker stack)
		{
			double num1 = stack.OrderBuilder();
			if ((stack.OrderBuilder() != 0) || (num1 != 0))
			{
				stack.RemoveEditor(1);
			}
			else
			{
				stack.RemoveEditor(0);
			}
		}

		/// <summary>
		/// Pushes 1 for a zero value and 0 for anything else.
		/// </summary>
		private void EditIcon(ContextInvoker stack)
		{
			if (stack.OrderBuilder() != 0)
			{
				stack.RemoveEditor(0);
			}
			else
			{
				stack.RemoveEditor(1);
			}

		}
		/// <summary>
		/// Compares the two doubles exactly, so 0.1+0.2 and 0.3 count as unequal.
		/// </summary>
		private void GenerateBuilder(ContextInvoker stack)
		{
			double num1 = stack.OrderBuilder();
			if (stack.OrderBuilder() == num1)
			{
				stack.RemoveEditor(1);
			}
			else
			{
				stack.RemoveEditor(0);
			}
		}

		/// <summary>
		/// Takes four values. If the second value taken is not greater than the first, it pushes
		/// the fourth; otherwise it pushes the third.
		/// </summary>
		private void TestProcess(ContextInvoker stack)
		{
			double s1 = stack.OrderBuilder();
			double v2 = stack.OrderBuilder();
			double v1 = stack.OrderBuilder();
			double s2 = stack.OrderBuilder();

			if (v2 <= s1)
			{
				stack.RemoveEditor(s2);
			}
			else
			{
				stack.RemoveEditor(v1);
			}
		}

		/// <summary>
		/// Stores the second value taken at the slot named by the first. An index outside 0..63
		/// discards the value.
		/// </summary>
		private void CheckOutline(ContextInvoker stack)
		{
			int index = (int)stack.OrderBuilder();
			double val = stack.OrderBuilder();
			if (index >= 0 && index < this.saved_stack.Length)
			{
				this.saved_stack[index] = val;
			}
		}

		/// <summary>
		/// An index outside 0..63 pushes nothing, so the stack shrinks by one.
		/// </summary>
		private void UnregisterDirectory(ContextInvoker stack)
		{
			int index = (int)stack.OrderBuilder();
			if (index >= 0 && index < this.saved_stack.Length)
			{
				stack.RemoveEditor(this.saved_stack[index]);
			}
		}
		private void AddActivity(ContextInvoker stack)
		{
			double num1 = stack.OrderBuilder();
			stack.RemoveEditor(Math.Abs(num1));
		}
		private void CloseQueue(ContextInvoker stack)
		{
			double num1 = stack.OrderBuilder();
			double num2 = stack.OrderBuilder();
			stack.RemoveEditor(num2 + num1);
		}

		/// <summary>
		/// Subtracts the first value taken from the second. Example: taking 3 and then 10 pushes 7.
		/// </summary>
		private void RebuildXmlFile(ContextInvoker stack)
		{
			double num1 = stack.OrderBuilder();
			double num2 = stack.OrderBuilder();
			stack.RemoveEditor(num2 - num1);
		}

		/// <summary>
		/// A zero divisor pushes 0 instead of dividing. Example: taking 4 and then 10 pushes 2.5.
		/// </summary>
		private void QuoteForm(ContextInvoker stack)
		{
			double num1 = stack.OrderBuilder();
			double num2 = stack.OrderBuilder();
			if (num1 == 0)
			{
				stack.RemoveEditor(0);
			}
			else
			{
				stack.RemoveEditor(num2 / num1);
			}
		}

		private void ExtractIcon(ContextInvoker stack)
		{
			double num1 = stack.OrderBuilder();
			stack.RemoveEditor(-num1);
		}

		/// <summary>
		/// The result lies in (0, 1], because an exact 0 becomes 1. The float cast limits its
		/// precision.
		/// </summary>
		private void ClearOptions(ContextInvoker stack)
		{
			Random rand = new Random();
			double num = (float)rand.NextDouble();
			if (num == 0)
			{
				num = 1;
			}
			stack.RemoveEditor(num);
		}

		private void IncreaseDomain(ContextInvoker stack)
		{
			double num1 = stack.OrderBuilder();
			double num2 = stack.OrderBuilder();
			stack.RemoveEditor(num2 * num1);
		}

		/// <summary>
		/// Negative inputs are clamped to 0 before taking the root, so -4 pushes 0.
		/// </summary>
		private void AddIcon(ContextInvoker stack)
		{
			double num = stack.OrderBuilder();
			if (num < 0)
			{
				num = 0;
			}

			stack.RemoveEditor((float)System.Math.Sqrt(num));
		}
		
		/// <summary>
		/// Takes one value and discards it.
		/// </summary>
		private void LoadVector(ContextInvoker stack)
		{
			double num = stack.OrderBuilder();
		}

		/// <summary>
		/// Pushes back in the order taken, so the top two values trade places.
		/// </summary>
		private void FormatPlugin(ContextInvoker stack)
		{
			double num1 = stack.OrderBuilder();
			double num2 = stack.OrderBuilder();
			stack.RemoveEditor(num1);
			stack.RemoveEditor(num2);
		}

		/// <summary>
		/// Index 0 copies the top value and index 1 the value below it. A negative or too-large
		/// index falls back to 0.
		/// </summary>
		private void AddDomain(ContextInvoker stack)
		{
			int index = (int)stack.OrderBuilder();
			if (index < 0 || index >= stack.RebuildRegistry)
			{
				index = 0;
			}

			stack.RemoveEditor(stack[stack.RebuildRegistry - index - 1]);
		}

		/// <summary>
		/// The first value taken is the shift, and the second is the count. A count of zero or less
		/// does nothing.
		/// </summary>
		private void LoadCondition(ContextInvoker stack)
		{
			int j = (int)stack.OrderBuilder();
			int n = (int)stack.OrderBuilder();
			if (n > 0)
			{
				stack.EditDomain(n, j);
			}
		}

		private void DeployStub(ContextInvoker stack)
		{
			stack.RemoveEditor(stack.ReplaceDockingPane());
		}
	}
}
