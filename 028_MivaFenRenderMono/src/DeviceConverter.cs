/*
 * Turns Type 2 charstrings into glyph outlines. ReduceQueue maps a glyph id, fetches its
 * charstring from typefont and runs it through RefreshLine1 into a GraphicPath, then applies the
 * font matrix and stores the path in a GlyphDefinition. RefreshLine1 walks the bytes and pushes
 * decoded numbers onto an IconManager operand stack. It sends each operator byte to a helper that
 * consumes operands and adds moves, lines or curves to the shared path. Subroutine calls and
 * seac-style endchar re-enter RefreshLine1 with the same stack, path and stem counter, bounded by
 * subrDepth and the inSeac flag. NodeType, at the end, is a plain holder of three values.
 */
using System;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Mono
{
	/// <summary>
	/// One instance keeps subrDepth, inSeac and subBuf across every glyph it converts, so all
	/// parses on that instance share this state.
	/// </summary>
	internal class DeviceConverter
	{
		byte[] data;
		FileStream typefont;

		/// <summary>
		/// Storage for the put and get operators, sized to 64 slots by the constructor; indices
		/// outside it are ignored by both operators.
		/// </summary>
		double[] subBuf = null;

		// nesting limit for subroutine calls (Type 2 charstring specification)
		private const int MaxSubrDepth = 10;
		/// <summary>
		/// Current nesting of callsubr and callgsubr. Each call raises it around the nested parse,
		/// and a finally block restores it, so an exception inside a subroutine still leaves it
		/// balanced.
		/// </summary>
		private int subrDepth = 0;
		/// <summary>
		/// True while the two component charstrings of a seac-style endchar are parsed, so an
		/// endchar inside them cannot start another composite.
		/// </summary>
		private bool inSeac = false;

		/// <summary>
		/// An empty GlyphDefinition comes back when the id is rejected or has no charstring. It is
		/// also empty when parsing or transforming throws, because the empty catch then skips
		/// adding the path.
		/// </summary>
		internal GlyphDefinition ReduceQueue(int glyphId)
		{
			// READ CHARSTRING AND PROCESS IT
			GlyphDefinition glyphDef = new GlyphDefinition();

			// When TestDirectory.activeName is not 65535 and PrintPage.childVariable exists, a
			// nonzero id is mapped through PrintPage.UnregisterProject, and a result of 0 ends
			// early; id 0 is left unmapped. Otherwise ids at or beyond DisposeActivity are
			// rejected.
			if (typefont.TestDirectory.activeName != 65535u && typefont.PrintPage.childVariable != null)
			{
				if (glyphId != 0)
				{
					glyphId = typefont.PrintPage.UnregisterProject((ushort)glyphId);
					if (glyphId == 0)
						return glyphDef;
				}
			}
			else if (glyphId >= typefont.DisposeActivity)
				return glyphDef;

			byte[] cs = typefont.TestNode(glyphId);
			if (cs != null)
			{
				// This value is not where parsing starts: RefreshLine1 scans cs from index 0 and
				// only forwards the offset to local subroutine lookups.
				int offset = typefont.ReplaceWindow(glyphId); // offset in the charstring table
				int width = 0;
				// The path is seeded with one item of command 1 and two zero coordinates before
				// any charstring operator runs.
				GraphicPath glyphPath = new GraphicPath(new GraphicPathItem() { ItemCommand = 1, Points = new double[2] });

				// One operand stack serves the whole glyph, including every subroutine and seac
				// component parsed for it.
				IconManager csStack = new IconManager();

				try
				{
					// width enters as 0, and the hint operators use it as a running count of stem
					// pairs, not as an advance width.
					RefreshLine1(cs, offset, csStack, ref width, glyphPath);


					// get glyph path transform
					PdfMatrix glyphTransform = this.typefont.TestDirectory.currentNames;

					// The first CloseContext entry can change the matrix. If
					// TestDirectory.dataCount is set, a new matrix built from the font matrix is
					// multiplied by the entry's matrix, so Multiply runs on the new instance and
					// not on the one held by TestDirectory; otherwise the entry's matrix replaces
					// it.
					if (typefont.CloseContext != null && typefont.CloseContext.Count > 0)
					{
						ControlTree cidGlyphDef = typefont.CloseContext[0];
						// Casting to object makes this a reference test that bypasses any
						// overloaded != on PdfMatrix.
						if (cidGlyphDef != null && (object)cidGlyphDef.currentNames != null)
						{
							if (typefont.TestDirectory.dataCount)
							{
								glyphTransform = new PdfMatrix(glyphTransform);
								glyphTransform.Multiply(cidGlyphDef.currentNames);
							}
							else
								glyphTransform = cidGlyphDef.currentNames;
						}
					}

					// ReplaceMenu receives a freshly constructed matrix rather than the instance
					// chosen above.
					PdfMatrix matrix = new PdfMatrix(glyphTransform);
					glyphPath.ReplaceMenu(matrix);

					glyphDef.FindDirectory.Add(glyphPath);
				}
				catch
				{
				}
			}
			return glyphDef;
		}

		/// <summary>
		/// Scans every byte of data from index 0 to the end. Operand bytes are decoded and pushed,
		/// operator bytes call helpers, and multi-byte encodings advance n past their extra bytes.
		/// Neither return nor endchar ends the loop.
		/// </summary>
		private void RefreshLine1(byte[] data, int offset, IconManager stack, ref int width, GraphicPath glyphPath)
		{
			// parseWidth stays true until the first stem or moveto operator decides whether an
			// advance width leads the stack. It is a local, so each subroutine and seac component
			// starts with it true again.
			bool parseWidth = true;

			int b0 = 0;
			double value = 0f;

			for (int n = 0; n < data.Length; n++)
			{
				b0 = data[n];

				// OPERAND
				if (b0 >= 32 && b0 <= 246)
				{
					// integers in range -107 to 107
					value = b0 - 139;
					stack.EnableStub(value);
				}
				else if (b0 >= 247 && b0 <= 250)
				{
					int b1 = data[n + 1];
					// Two-byte positive form: b0 247 with b1 0 gives 108, and b0 250 with b1 255
					// gives 3*256 + 255 + 108 = 1131.
					value = (b0 - 247) * 256 + b1 + 108;
					stack.EnableStub(value);
					n++;
				}
				else if (b0 >= 251 && b0 <= 254)
				{
					int b2 = data[n + 1];
					// Mirror of the positive form: b0 251 with b2 0 gives -108, and b0 254 with b2
					// 255 gives -1131.
					value = -(b0 - 251) * 256 - b2 - 108;
					stack.EnableStub(value);
					n++;
				}
				else
				{
					switch (b0)
					{
						case 28:
							// Bytes n+1 and n+2 form a big-endian value cast to short, so 0xFF
							// 0x38 gives -200 rather than 65336.
							value = (short)((data[n + 1] << 8) + data[n + 2]);
							stack.EnableStub(value);
							n += 2;
							break;

						case 255:
							// 32bit 16.16 fixed-point number
							short intPart = (short)((data[n + 1] << 8) + data[n + 2]);
							// The high word is the signed whole part and the low word the fraction
							// over 65536; bytes 00 01 80 00 give 1 + 32768/65536 = 1.5.
							int decPart = ((data[n + 3] << 8) + data[n + 4]);
							value = intPart + decPart / 65536.0f;
							stack.EnableStub(value);
							n += 4;
							break;

						// II. OPERATOR SECTION
						case 1: // hstem
							EnableStub(stack, ref width, ref parseWidth);
							break;

						case 3: // vstem
							DeleteGroup(stack, ref width, ref parseWidth);
							break;

						case 18: // hstemhm
							EnableStub(stack, ref width, ref parseWidth);
							break;

						case 23: // vstemhm
							DeleteGroup(stack, ref width, ref parseWidth);
							break;

						case 19: // hintmask
							// The mask bytes follow the operator inline, so the returned byte
							// count is added to n to skip them.
							n += BuildBitmap(stack, ref width, ref parseWidth);
							break;

						case 20: // cntrmask
							n += BuildAspect(stack, ref width, ref parseWidth);
							break;

						case 4: // vmoveto
							CloneResource(stack, glyphPath, ref parseWidth);
							break;

						case 5: // rlineto
							AttachComponent(stack, glyphPath);
							break;

						case 6: // hlineto
							HideDevice(stack, glyphPath);
							break;

						case 7: // vlineto
							DeploySymbol(stack, glyphPath);
							break;

						case 8: // rrcurveto
							DisableTextFile(stack, glyphPath);
							break;

						case 24: // rcurveline
							PrintSymbol(stack, glyphPath);
							break;

						case 25: // rlinecurve
							CheckStream(stack, glyphPath);
							break;

						case 26: // vvcurveto
							InsertBuilder(stack, glyphPath);
							break;

						case 27: // hhcurveto
							CloseDirectory(stack, glyphPath);
							break;

						case 30: // vhcurveto
							ClearEditor(stack, glyphPath);
							break;

						case 31: // hvcurveto
							BatchBuildPath(stack, glyphPath);
							break;

						case 21: // rmoveto
							ReduceAssistant(stack, glyphPath, ref parseWidth);
							break;

						case 22: // hmoveto
							EnableCommand(stack, glyphPath, ref parseWidth);
							break;

						case 10: // callsubr
							// Subroutines get the same stack, path and stem counter, so operands
							// pushed before the call and stems declared inside it carry over.
							SelectReference(offset, stack, ref width, glyphPath);
							break;

						case 29: // callgsubr
							IncreaseEmulator(offset, stack, ref width, glyphPath);
							break;

						case 11: // return
							// we are doing this recursively all-in-all...
							break;

						case 14: // endchar
							OpenXmlFile(offset, stack, ref width, glyphPath);
							break;

						case 12: // ESCAPED
							{
								// The escaped sub-operator sits in the next byte. The n++ below
								// skips it whatever its value, so sub-operators not listed here do
								// nothing.
								byte b = data[n + 1];
								switch (b)
								{
									#region --- escaped ---

									case 3: // and
										PublishToolbox(stack);
										break;

									case 4: // or
										AddIcon(stack);
										break;

									case 5: // not
										UnregisterBookmark(stack);
										break;

									case 9: // abs
										IncreaseComponent(stack);
										break;

									case 10: // add
										GenerateTreeNode(stack);
										break;

									case 11: // sub
										ToggleAddin(stack);
										break;

									case 12: // div
										CheckDomain(stack);
										break;

									case 14: // neg
										CloseTeltanex(stack);
										break;

									case 15: // eq
										InsertStub(stack);
										break;

									case 18: // drop
										GenerateTeltanex(stack);
										break;

									case 20: // put
										HideFile(stack);
										break;

									case 21: // get
										Search(stack);
										break;

									case 22: // ifelse
										PublishCommand(stack);
										break;

									case 23: // random
										JoinSolution(stack);
										break;

									case 24: // mul
										FormatStub(stack);
										break;

									case 26: // sqrt
										DisableImage(stack);
										break;

									case 27: // dup
										JoinTeltanex(stack);
										break;

									case 28: // exch
										ResolveActivity(stack);
										break;

									case 29: // index
										QuoteAssembly(stack);
										break;

									case 30: // roll
										ReplacePartition(stack);
										break;

									case 34: // hflex
										OpenPath(stack, glyphPath);
										break;

									case 35: // flex
										RegisterIcon(stack, glyphPath);
										break;

									case 36: // hflex1
										ReplaceMenu(stack, glyphPath);
										break;

									case 37: // flex1
										CheckPane(stack, glyphPath);
										break;

									#endregion --- escaped ---
								}

								n++;
							}
							break;
					}
				}
			}
		}

		/// <summary>
		/// By the Type 2 stem rule, an odd operand count means a leading advance width, which is
		/// dropped once through BuildAspect while parseWidth is still true. Each remaining pair
		/// then adds one to width, so with 7 operands the first is dropped and width grows by 3.
		/// </summary>
		void EnableStub(IconManager stack, ref int width, ref bool parseWidth)
		{
			// hstem, hstemhm
			if (parseWidth && (stack.UnregisterProject % 2) == 1)
			{
				stack.BuildAspect();
				parseWidth = false;
			}

			while (stack.UnregisterProject > 0)
			{
				width++;
				stack.BuildBitmap();
				stack.BuildBitmap();
			}
		}

		/// <summary>
		/// Vertical stems add to the same counter as horizontal ones, because the mask size depends
		/// on the total of both kinds.
		/// </summary>
		void DeleteGroup(IconManager stack, ref int width, ref bool parseWidth)
		{
			// vstem, vstemhm
			if (parseWidth && (stack.UnregisterProject % 2) == 1)
			{
				stack.BuildAspect();
				parseWidth = false;
			}

			while (stack.UnregisterProject > 0)
			{
				width++;
				stack.BuildBitmap();
				stack.BuildBitmap();
			}
		}

		/// <summary>
		/// Operands still on the stack before hintmask are taken as implicit vertical stems. The
		/// mask needs one bit per stem, rounded up to whole bytes: 9 stems give (9 - 1) / 8 + 1 = 2
		/// bytes, 8 stems give 1 byte and no stems give 0.
		/// </summary>
		int BuildBitmap(IconManager stack, ref int width, ref bool parseWidth)
		{
			// hintmask, returns the mask size in bytes
			int maskSize = 0;

			if (stack.UnregisterProject > 0)
				DeleteGroup(stack, ref width, ref parseWidth);

			if (width > 0)
				maskSize = (width - 1) / 8 + 1;

			stack.ReduceAssistant();
			return maskSize;
		}

		/// <summary>
		/// The counter mask is sized exactly like the hint mask, from the same stem total.
		/// </summary>
		int BuildAspect(IconManager stack, ref int width, ref bool parseWidth)
		{
			// cntrmask, returns the mask size in bytes
			int maskSize = 0;

			if (stack.UnregisterProject > 0)
				DeleteGroup(stack, ref width, ref parseWidth);

			if (width > 0)
				maskSize = (width - 1) / 8 + 1;

			stack.ReduceAssistant();
			return maskSize;
		}

		/// <summary>
		/// rmoveto takes two deltas, so three operands while parseWidth is true mean the first is
		/// the advance width.
		/// </summary>
		void ReduceAssistant(IconManager stack, GraphicPath path, ref bool parseWidth)
		{
			// rmoveto
			if (parseWidth && (stack.UnregisterProject % 2) == 1)
			{
				stack.BuildAspect();
				parseWidth = false;
			}

			double dx1 = stack.BuildAspect();
			double dy1 = stack.BuildAspect();

			path.CloseDirectory(dx1, dy1);

			stack.ReduceAssistant();
		}

		/// <summary>
		/// hmoveto takes one delta, so an even count, such as two operands, means a leading width.
		/// With one operand, parseWidth stays true for a later operator.
		/// </summary>
		void EnableCommand(IconManager stack, GraphicPath path, ref bool parseWidth)
		{
			// hmoveto
			if (parseWidth)
			{
				if ((stack.UnregisterProject % 2) == 0)
				{
					stack.BuildAspect();
					parseWidth = false;
				}
			}

			double dx1 = stack.BuildAspect();

			path.CloseDirectory(dx1, 0f);

			stack.ReduceAssistant();
		}

		/// <summary>
		/// Same even-count width rule as hmoveto, with the single delta used as dy.
		/// </summary>
		void CloneResource(IconManager stack, GraphicPath path, ref bool parseWidth)
		{
			// vmoveto
			if (parseWidth)
			{
				if ((stack.UnregisterProject % 2) == 0)
				{
					stack.BuildAspect();
					parseWidth = false;
				}
			}

			double dy1 = stack.BuildAspect();

			path.CloseDirectory(0f, dy1);

			stack.ReduceAssistant();
		}

		/// <summary>
		/// Operands are consumed in pairs as relative line segments; a trailing odd operand is left
		/// until ReduceAssistant runs.
		/// </summary>
		void AttachComponent(IconManager stack, GraphicPath path)
		{
			// rlineto
			while (stack.UnregisterProject >= 2)
			{
				double x = stack.BuildAspect();
				double y = stack.BuildAspect();

				path.BatchBuildPath(x, y);
			}

			stack.ReduceAssistant();
		}

		/// <summary>
		/// Horizontal and vertical segments alternate. An odd count starts with a horizontal delta,
		/// so 3 operands give x, dy, x, while an even count gives x, dy pairs. Unlike most path
		/// handlers, this one returns without calling ReduceAssistant.
		/// </summary>
		void HideDevice(IconManager stack, GraphicPath path)
		{
			// hlineto
			if ((stack.UnregisterProject % 2) == 1)
			{
				// first and optional
				double x1 = stack.BuildAspect();
				path.BatchBuildPath(x1, 0f);
				while (stack.UnregisterProject > 0)
				{
					double dy = stack.BuildAspect();
					path.BatchBuildPath(0f, dy);
					x1 = stack.BuildAspect();
					path.BatchBuildPath(x1, 0f);
				}
				return;
			}

			while (stack.UnregisterProject > 0)
			{
				double x1 = stack.BuildAspect();
				path.BatchBuildPath(x1, 0f);
				double dy = stack.BuildAspect();
				path.BatchBuildPath(0f, dy);
			}
		}

		/// <summary>
		/// Mirror of hlineto starting vertically: an odd count gives dy first, then dx and dy
		/// alternate.
		/// </summary>
		void DeploySymbol(IconManager stack, GraphicPath path)
		{
			// vlineto
			if (stack.UnregisterProject % 2 == 1)
			{
				double dy1 = stack.BuildAspect();
				path.BatchBuildPath(0f, dy1);
				while (stack.UnregisterProject > 0)
				{
					double dx = stack.BuildAspect();
					path.BatchBuildPath(dx, 0f);
					dy1 = stack.BuildAspect();
					path.BatchBuildPath(0f, dy1);
				}
				return;
			}

			while (stack.UnregisterProject > 0)
			{
				double dy1 = stack.BuildAspect();
				path.BatchBuildPath(0f, dy1);
				double dx = stack.BuildAspect();
				path.BatchBuildPath(dx, 0f);
			}
		}

		/// <summary>
		/// Each group of six operands forms one relative curve; fewer than six left over are not
		/// drawn.
		/// </summary>
		void DisableTextFile(IconManager stack, GraphicPath path)
		{
			// rrcurveto
			while (stack.UnregisterProject >= 6)
			{
				double x = stack.BuildAspect();
				double y = stack.BuildAspect();

				double x1 = stack.BuildAspect();
				double y1 = stack.BuildAspect();

				double x2 = stack.BuildAspect();
				double y2 = stack.BuildAspect();

				path.OpenPath(x, y, x1, y1, x2, y2);
			}

			stack.ReduceAssistant();
		}

		/// <summary>
		/// Curves are drawn while at least eight operands remain, so the last two always form the
		/// closing line; 8 operands give one curve and one line.
		/// </summary>
		void PrintSymbol(IconManager stack, GraphicPath path)
		{
			// rcurveline
			while (stack.UnregisterProject >= 8)
			{
				double x = stack.BuildAspect();
				double y = stack.BuildAspect();

				double x1 = stack.BuildAspect();
				double y1 = stack.BuildAspect();

				double x2 = stack.BuildAspect();
				double y2 = stack.BuildAspect();

				path.OpenPath(x, y, x1, y1, x2, y2);
			}

			double dx = stack.BuildAspect();
			double dy = stack.BuildAspect();

			path.BatchBuildPath(dx, dy);

			stack.ReduceAssistant();
		}

		/// <summary>
		/// Lines are drawn while eight or more operands remain, so the last six always form the
		/// final curve; 10 operands give two lines and a curve.
		/// </summary>
		void CheckStream(IconManager stack, GraphicPath path)
		{
			// rlinecurve
			while (stack.UnregisterProject >= 8)
			{
				double dx1 = stack.BuildAspect();
				double dy1 = stack.BuildAspect();

				path.BatchBuildPath(dx1, dy1);
			}

			double x = stack.BuildAspect();
			double y = stack.BuildAspect();

			double x1 = stack.BuildAspect();
			double y1 = stack.BuildAspect();

			double x2 = stack.BuildAspect();
			double y2 = stack.BuildAspect();

			path.OpenPath(x, y, x1, y1, x2, y2);

			stack.ReduceAssistant();
		}

		/// <summary>
		/// An odd count puts a leading dx on the first curve only, shifting its first control
		/// point; each later group of four yields a curve whose end dx is 0.
		/// </summary>
		void InsertBuilder(IconManager stack, GraphicPath path)
		{
			// vvcurveto
			double dx1 = 0f;

			if ((stack.UnregisterProject % 2) == 1)
				dx1 = stack.BuildAspect();

			while (stack.UnregisterProject >= 4)
			{
				double x = stack.BuildAspect();
				double y = stack.BuildAspect();

				double x1 = stack.BuildAspect();
				double y1 = stack.BuildAspect();

				path.OpenPath(dx1, x, y, x1, 0f, y1);
				dx1 = 0f;
			}

			stack.ReduceAssistant();
		}

		/// <summary>
		/// Mirror of vvcurveto on the other axis: a leading odd operand becomes the first curve's
		/// start dy, and each group ends with dy 0.
		/// </summary>
		void CloseDirectory(IconManager stack, GraphicPath path)
		{
			// hhcurveto
			double x = 0f;

			if ((stack.UnregisterProject % 2) == 1)
				x = stack.BuildAspect();

			while (stack.UnregisterProject >= 4)
			{
				double x1 = stack.BuildAspect();
				double y1 = stack.BuildAspect();

				double x2 = stack.BuildAspect();
				double y2 = stack.BuildAspect();

				path.OpenPath(x1, x, y1, x2, y2, 0f);
				x = 0f;
			}

			stack.ReduceAssistant();
		}

		/// <summary>
		/// The count picks the pattern. Counts 4, 5, 12, 13 and so on start with a vertical
		/// tangent, and counts 8, 9, 16, 17 go straight to pairs. When exactly five operands
		/// remain, one is taken with BuildBitmap as the last curve's extra delta. For 13 operands,
		/// the first curve uses 4 and the loop's horizontal curve uses 4; then 5 remain, so dxf is
		/// taken for the last vertical curve.
		/// </summary>
		void ClearEditor(IconManager stack, GraphicPath path)
		{
			// vhcurveto
			int s = stack.UnregisterProject;
			if ((((s - 4) % 8) == 0) || (((s - 4) % 8) == 1))
			{
				// vertical then horizontal
				double dxf = 0d;
				if (s == 5)
				{
					dxf = stack.BuildBitmap();
				}
				path.OpenPath(0f, stack.BuildAspect(), stack.BuildAspect(), stack.BuildAspect(), stack.BuildAspect(), dxf);
				while (stack.UnregisterProject >= 8)
				{
					path.OpenPath(stack.BuildAspect(), 0f, stack.BuildAspect(), stack.BuildAspect(), 0f, stack.BuildAspect());
					dxf = ((stack.UnregisterProject == 5) ? stack.BuildBitmap() : 0);
					path.OpenPath(0f, stack.BuildAspect(), stack.BuildAspect(), stack.BuildAspect(), stack.BuildAspect(), dxf);
				}
			}
			else if (((s % 8) == 0) || ((s % 8) == 1))
			{
				// horizontal then vertical
				while (stack.UnregisterProject >= 8)
				{
					path.OpenPath(0f, stack.BuildAspect(), stack.BuildAspect(), stack.BuildAspect(), stack.BuildAspect(), 0f);
					double dxf = ((stack.UnregisterProject == 5) ? stack.BuildBitmap() : 0);
					path.OpenPath(stack.BuildAspect(), 0f, stack.BuildAspect(), stack.BuildAspect(), dxf, stack.BuildAspect());
				}
			}

			stack.ReduceAssistant();
		}

		/// <summary>
		/// Same count selection as vhcurveto with the tangents swapped. Counts 4+8k and 5+8k start
		/// horizontal, and 8k and 8k+1 alternate in pairs. The start count s == 5, or exactly five
		/// operands left in the loop, supplies the last curve's extra delta.
		/// </summary>
		void BatchBuildPath(IconManager stack, GraphicPath path)
		{
			// hvcurveto
			int s = stack.UnregisterProject;
			if ((((s - 4) % 8) == 0) || (((s - 4) % 8) == 1))
			{
				// horizontal then vertical
				double dxf = 0d;
				if (s == 5)
				{
					dxf = stack.BuildBitmap();
				}
				path.OpenPath(stack.BuildAspect(), 0f, stack.BuildAspect(), stack.BuildAspect(), dxf, stack.BuildAspect());
				while (stack.UnregisterProject >= 8)
				{
					path.OpenPath(0f, stack.BuildAspect(), stack.BuildAspect(), stack.BuildAspect(), stack.BuildAspect(), 0f);
					dxf = ((stack.UnregisterProject == 5) ? stack.BuildBitmap() : 0);
					path.OpenPath(stack.BuildAspect(), 0f, stack.BuildAspect(), stack.BuildAspect(), dxf, stack.BuildAspect());
				}
			}
			else if (((s % 8) == 0) || ((s % 8) == 1))
			{
				// vertical then horizontal
				while (stack.UnregisterProject >= 8)
				{
					path.OpenPath(stack.BuildAspect(), 0f, stack.BuildAspect(), stack.BuildAspect(), 0f, stack.BuildAspect());
					double dxf = ((stack.UnregisterProject == 5) ? stack.BuildBitmap() : 0);
					path.OpenPath(0f, stack.BuildAspect(), stack.BuildAspect(), stack.BuildAspect(), stack.BuildAspect(), dxf);
				}
			}

			stack.ReduceAssistant();
		}

		/// <summary>
		/// Twelve operands form two joined curves; a further operand, the flex depth in Type 2, is
		/// not used for drawing.
		/// </summary>
		void RegisterIcon(IconManager stack, GraphicPath path)
		{
			// flex
			double x1 = stack.BuildAspect();
			double y1 = stack.BuildAspect();
			double x2 = stack.BuildAspect();
			double y2 = stack.BuildAspect();
			double x3 = stack.BuildAspect();
			double y3 = stack.BuildAspect();

			path.OpenPath(x1, y1, x2, y2, x3, y3);

			x1 = stack.BuildAspect();
			y1 = stack.BuildAspect();
			x2 = stack.BuildAspect();
			y2 = stack.BuildAspect();
			x3 = stack.BuildAspect();
			y3 = stack.BuildAspect();

			path.OpenPath(x1, y1, x2, y2, x3, y3);

			stack.ReduceAssistant();
		}

		/// <summary>
		/// Seven operands; the second curve uses -dy2, so the path ends at its starting height: dy2
		/// = 20 rises 20 and then drops 20.
		/// </summary>
		void OpenPath(IconManager stack, GraphicPath path)
		{
			// hflex
			double dx1 = stack.BuildAspect();
			double dx2 = stack.BuildAspect();
			double dy2 = stack.BuildAspect();
			double dx3 = stack.BuildAspect();
			double dx4 = stack.BuildAspect();
			double dx5 = stack.BuildAspect();
			double dx6 = stack.BuildAspect();

			path.OpenPath(dx1, 0f, dx2, dy2, dx3, 0f);
			path.OpenPath(dx4, 0f, dx5, -dy2, dx6, 0f);

			stack.ReduceAssistant();
		}

		void CheckPane(IconManager stack, GraphicPath path)
		{
			// flex1
			double dx1 = stack.BuildAspect();
			double dy1 = stack.BuildAspect();
			double dx2 = stack.BuildAspect();
			double dy2 = stack.BuildAspect();
			double dx3 = stack.BuildAspect();
			double dy3 = stack.BuildAspect();
			double dx4 = stack.BuildAspect();
			double dy4 = stack.BuildAspect();
			double dx5 = stack.BuildAspect();
			double dy5 = stack.BuildAspect();
			// dx and dy are the fifth point's offsets from the start. The axis with the larger
			// magnitude takes d6, and the other axis returns to the start.
			double dx =	dx1 + dx2 + dx3 + dx4 + dx5;
			double dy = dy1 + dy2 + dy3 + dy4 + dy5;

			double d6 = stack.BuildAspect();

			double dx6 = 0;
			double dy6 = 0;
			// For example, dx = 50 and dy = 10 give dx6 = d6 and dy6 = -10. On a tie, the value goes
			// to dy6.
			if (System.Math.Abs(dx) > System.Math.Abs(dy))
			{
				dx6 = d6;
				dy6 = -dy;
			}
			else
			{
				dx6 = -dx;
				dy6 = d6;
			}

			path.OpenPath(dx1, dy1, dx2, dy2, dx3, dy3);
			path.OpenPath(dx4, dy4, dx5, dy5, dx6, dy6);
			stack.ReduceAssistant();
		}

		/// <summary>
		/// Nine operands; the final dy, -(dy1 + dy2 + dy5), brings the path back to its starting
		/// height: dy1 = 5, dy2 = 10, dy5 = -3 give -12.
		/// </summary>
		void ReplaceMenu(IconManager stack, GraphicPath path)
		{
			// hflex1
			double dx1 = stack.BuildAspect();
			double dy1 = stack.BuildAspect();
			double dx2 = stack.BuildAspect();
			double dy2 = stack.BuildAspect();
			double dx3 = stack.BuildAspect();
			double dx4 = stack.BuildAspect();
			double dx5 = stack.BuildAspect();
			double dy5 = stack.BuildAspect();
			double dx6 = stack.BuildAspect();

			path.OpenPath(dx1, dy1, dx2, dy2, dx3, 0);
			path.OpenPath(dx4, 0, dx5, dy5, dx6, -(dy1 + dy2 + dy5));
			stack.ReduceAssistant();
		}

		/// <summary>
		/// Runs only when ReplaceAdded finds both component charstrings and no composite is already
		/// in progress. The bcaCharstring part is parsed first, then path.InsertBuilder receives
		/// achar and bchar, the stem counter resets to 0 and acsCharstring is parsed into the same
		/// path. Otherwise endchar adds nothing.
		/// </summary>
		void OpenXmlFile(int offset, IconManager stack, ref int width, GraphicPath path)
		{
			// endchar
			// check for seac
			byte[] acsCharstring = null;
			byte[] bcaCharstring = null;

			double achar = 0f;
			double bchar = 0f;

			ReplaceAdded(stack, out acsCharstring, out bcaCharstring, out achar, out bchar);

			// now draw glyphs
			if (acsCharstring != null && bcaCharstring != null && !inSeac)
			{
				inSeac = true;
				try
				{
					RefreshLine1(bcaCharstring, offset, stack, ref width, path);
					path.InsertBuilder(achar, bchar);
					width = 0;
					RefreshLine1(acsCharstring, offset, stack, ref width, path);
				}
				finally
				{
					inSeac = false;
				}
			}
		}

		/// <summary>
		/// Four or more operands are read as the seac form. Leading extras are discarded until four
		/// remain, and BuildAspect then yields achar, bchar, bcacode and acscode in that order.
		/// Each code passes through typefont.ExitStore before typefont.TestNode fetches its
		/// charstring; fewer than four operands leave both outputs null.
		/// </summary>
		void ReplaceAdded(IconManager stack, out byte[] acsCharstring, out byte[] bcaCharstring, out double achar, out double bchar)
		{
			int acscode = 0;
			int bcacode = 0;

			acsCharstring = null;
			bcaCharstring = null;

			bchar = 0;
			achar = 0;

			// seac case
			if (stack.UnregisterProject >= 4)
			{
				// clear useless first argument
				while (stack.UnregisterProject >= 5)
				{
					double f = stack.BuildAspect();
				}
				// keep achar and bchar, their values are important
				achar = stack.BuildAspect();
				bchar = stack.BuildAspect();
				bcacode = (int)stack.BuildAspect();
				acscode = (int)stack.BuildAspect();

				// these code are adjusted
				acscode = typefont.ExitStore(acscode);
				acsCharstring = typefont.TestNode(acscode);

				bcacode = typefont.ExitStore(bcacode);
				bcaCharstring = typefont.TestNode(bcacode);
			}
		}

		/// <summary>
		/// The index is popped before the depth test, so at the limit the call is skipped but its
		/// operand is still consumed. Local subroutines come from RebuildDevice using the glyph's
		/// offset, and a null result skips the call.
		/// </summary>
		void SelectReference(int offset, IconManager stack, ref int width, GraphicPath path)
		{
			// callsubr
			int gsubr = (int)stack.BuildBitmap();
			if (subrDepth >= MaxSubrDepth)
				return;
			byte[] subrCharstring = this.typefont.RebuildDevice(offset, gsubr, true);
			if (subrCharstring != null)
			{
				subrDepth++;
				try
				{
					RefreshLine1(subrCharstring, offset, stack, ref width, path);
				}
				finally
				{
					subrDepth--;
				}
			}
		}

		/// <summary>
		/// Global subroutines come from QuoteBitmap, which takes no offset. subrDepth is shared
		/// with callsubr, so mixed nesting counts against the same limit of 10.
		/// </summary>
		void IncreaseEmulator(int offset, IconManager stack, ref int width, GraphicPath path)
		{
			// callgsubr
			int gsubr = (int)stack.BuildBitmap();
			if (subrDepth >= MaxSubrDepth)
				return;
			byte[] subrCharstring = this.typefont.QuoteBitmap(gsubr, true);
			if (subrCharstring != null)
			{
				subrDepth++;
				try
				{
					RefreshLine1(subrCharstring, offset, stack, ref width, path);
				}
				finally
				{
					subrDepth--;
				}
			}
		}

		/// <summary>
		/// The logical operators push 1 for true and 0 for false, and any nonzero operand counts as
		/// true.
		/// </summary>
		void PublishToolbox(IconManager stack)
		{
			// and
			double b = stack.BuildBitmap();
			double a = stack.BuildBitmap();
			if ((a != 0d) && (b != 0d))
				stack.EnableStub(1d);
			else
				stack.EnableStub(0d);
		}

		void AddIcon(IconManager stack)
		{
			// or
			double b = stack.BuildBitmap();
			double a = stack.BuildBitmap();
			if ((a != 0d) || (b != 0d))
				stack.EnableStub(1d);
			else
				stack.EnableStub(0d);
		}

		void UnregisterBookmark(IconManager stack)
		{
			// not
			if (stack.BuildBitmap() != 0)
				stack.EnableStub(0d);
			else
				stack.EnableStub(1d);
		}

		/// <summary>
		/// Pushes 1 only when the two popped values are exactly equal as doubles.
		/// </summary>
		void InsertStub(IconManager stack)
		{
			// eq
			double val1 = stack.BuildBitmap();
			double val2 = stack.BuildBitmap();

			if (val1 == val2)
				stack.EnableStub(1d);
			else
				stack.EnableStub(0d);
		}

		/// <summary>
		/// Pops v2, v1, s2 and s1 in that order and pushes s1 when v1 &lt;= v2, else s2. Operands 7
		/// 8 2 3 push 7, since 2 &lt;= 3.
		/// </summary>
		void PublishCommand(IconManager stack)
		{
			// ifelse
			double v2 = stack.BuildBitmap();
			double v1 = stack.BuildBitmap();
			double s2 = stack.BuildBitmap();
			double s1 = stack.BuildBitmap();

			if (v1 <= v2)
				stack.EnableStub(s1);
			else
				stack.EnableStub(s2);
		}

		/// <summary>
		/// The index is popped before the value. An index outside 0 to 63 drops both without
		/// storing anything.
		/// </summary>
		void HideFile(IconManager stack)
		{
			// put
			int i = (int)stack.BuildBitmap();
			double val = stack.BuildBitmap();

			if (i >= 0 && i < subBuf.Length)
				subBuf[i] = val;
		}

		/// <summary>
		/// An out-of-range index pushes nothing, so the stack ends one value shorter.
		/// </summary>
		void Search(IconManager stack)
		{
			// get
			int i = (int)stack.BuildBitmap();

			if (i >= 0 && i < subBuf.Length)
				stack.EnableStub(subBuf[i]);
		}

		void IncreaseComponent(IconManager stack)
		{
			// abs
			double val = stack.BuildBitmap();
			stack.EnableStub(System.Math.Abs(val));
		}

		void GenerateTreeNode(IconManager stack)
		{
			// add
			double a = stack.BuildBitmap();
			double b = stack.BuildBitmap();
			stack.EnableStub(b + a);
		}

		/// <summary>
		/// With 10 then 3 pushed, a is 3 and b is 10, so 7 is pushed.
		/// </summary>
		void ToggleAddin(IconManager stack)
		{
			// sub a by b
			double a = stack.BuildBitmap();
			double b = stack.BuildBitmap();
			stack.EnableStub(b - a);
		}

		/// <summary>
		/// Division by zero pushes 0 instead of an infinity; with 10 then 4 pushed, the result is
		/// 2.5.
		/// </summary>
		void CheckDomain(IconManager stack)
		{
			// div b by a
			double a = stack.BuildBitmap();
			double b = stack.BuildBitmap();
			if (a == 0)
			{
				stack.EnableStub(0);
				return;
			}
			stack.EnableStub(b / a);
		}

		void CloseTeltanex(IconManager stack)
		{
			// neg, negate a
			double a = stack.BuildBitmap();
			stack.EnableStub(-a);
		}

		/// <summary>
		/// A new Random is made on each call. NextDouble lies in [0, 1), and a 0 is replaced by 1,
		/// so the pushed value is in (0, 1].
		/// </summary>
		void JoinSolution(IconManager stack)
		{
			// random
			float value = (float)(new Random()).NextDouble();

			if (value == 0)
				value = 1;

			stack.EnableStub(value);
		}

		void FormatStub(IconManager stack)
		{
			// multiply
			double a = stack.BuildBitmap();
			double b = stack.BuildBitmap();
			stack.EnableStub(b * a);
		}

		/// <summary>
		/// Negative inputs are clamped to 0, and the root is narrowed to float before it is pushed.
		/// </summary>
		void DisableImage(IconManager stack)
		{
			// square root
			double val = stack.BuildBitmap();

			if (val < 0)
				val = 0;

			stack.EnableStub((float)System.Math.Sqrt(val));
		}

		void GenerateTeltanex(IconManager stack)
		{
			// drop
			stack.BuildBitmap();
		}

		/// <summary>
		/// The first popped value is pushed back first, so the two values trade places: 4 5 becomes
		/// 5 4.
		/// </summary>
		void ResolveActivity(IconManager stack)
		{
			// exch
			double val1 = stack.BuildBitmap();
			double val2 = stack.BuildBitmap();

			stack.EnableStub(val1);
			stack.EnableStub(val2);
		}

		/// <summary>
		/// Once idx is popped, it counts down from the top of the remaining values, and an
		/// out-of-range idx becomes 0, which copies the top. With 5 6 7 left and idx 1, stack[3 - 1
		/// - 1] = stack[1] = 6 is pushed.
		/// </summary>
		void QuoteAssembly(IconManager stack)
		{
			// index
			int idx = (int)stack.BuildBitmap();

			// clamp index
			if (idx < 0 || idx >= stack.UnregisterProject)
				idx = 0;

			stack.EnableStub((stack[stack.UnregisterProject - idx - 1]));
		}

		/// <summary>
		/// roll pops j, then n, and passes them to CloneResource as (n, j); nothing happens unless
		/// n is positive.
		/// </summary>
		void ReplacePartition(IconManager stack)
		{
			int j = (int)stack.BuildBitmap();
			int n = (int)stack.BuildBitmap();

			if (n > 0)
				stack.CloneResource(n, j);
		}

		/// <summary>
		/// No value is popped here; the result of DeleteGroup is pushed on top of the existing
		/// values.
		/// </summary>
		void JoinTeltanex(IconManager stack)
		{
			// dup
			stack.EnableStub((stack.DeleteGroup()));
		}

		/// <summary>
		/// Keeps the font reference and allocates the 64-slot put/get storage. subrDepth and inSeac
		/// start at 0 and false.
		/// </summary>
		internal DeviceConverter(FileStream typeface)
		{
			this.typefont = typeface;

			this.data = new byte[32];

			this.subBuf = new double[64];
		}
	}

	/// <summary>
	/// A plain holder: ReduceQueue, UnregisterProject and EnableStub read and write lastByte,
	/// buffer and data with no checks.
	/// </summary>
	internal class NodeType
	{
		long lastByte;
		private long buffer;
		private long[] data;
		public NodeType()
		{
		}
		internal long ReduceQueue
		{
			get
			{
				return lastByte;
			}
			set
			{
				lastByte = value;
			}
		}
		internal long UnregisterProject
		{
			get
			{
				return buffer;
			}
			set
			{
				buffer = value;
			}
		}
		internal long[] EnableStub
		{
			get
			{
				return data;
			}
			set
			{
				data = value;
			}
		}
	}
}
