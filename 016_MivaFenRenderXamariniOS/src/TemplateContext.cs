/*
 * Interprets Type 2 charstring bytecode for one glyph at a time and turns its drawing operators
 * into calls on an ExtensibleGraphicPath. SplitPlugin resolves the glyph index and fetches the
 * charstring from the ToolboxDictionary. It then runs the byte loop in RebuildMethod, applies the
 * font matrix and stores the path's template in a GlyphDefinition. RebuildMethod pushes decoded
 * operands onto a MenuInfo stack and hands each operator to a handler that consumes them. The
 * subroutine and accent handlers re-enter RebuildMethod, bounded by a depth counter kept on the
 * instance. The stem-hint count is passed by reference through every level, so hintmask and
 * cntrmask can work out how many mask bytes to skip.
 */
using System;
using MivaFen;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Xamarin.iOS
{
	/// <summary>
	/// Holds the state that nested executions share: the recursion depth and the transient array
	/// both live on the instance, so two glyphs interpreted at once on one instance would share
	/// them.
	/// </summary>
	internal class TemplateContext
	{
		byte[] activeNames;
		/// <summary>
		/// Source of every lookup the interpreter makes: charstrings by index, local and global
		/// subroutines, the matrices and the index translation used in SplitPlugin.
		/// </summary>
		ToolboxDictionary colorHeader;
		/// <summary>
		/// Transient array for the put and get operators, 64 slots. It is allocated once in the
		/// constructor and kept across every glyph and nested call this instance runs.
		/// </summary>
		double[] versionSet;

		// Type 2 charstrings allow subroutine nesting of at most 10 levels.
		private const int MaxCallDepth = 10;
		/// <summary>
		/// Raised before each recursive RebuildMethod and restored in a finally block, so an
		/// exception thrown in a nested call cannot leave it raised.
		/// </summary>
		private int callDepth;

		/// <summary>
		/// The parameter named activeNames is the dictionary and is stored in colorHeader, while
		/// the activeNames field gets its own 32-byte buffer.
		/// </summary>
		internal TemplateContext(ToolboxDictionary activeNames)
		{
			colorHeader = activeNames;
			this.activeNames = new byte[32];
			versionSet = new double[64];
		}

		/// <summary>
		/// Returns a GlyphDefinition that holds one template only when the charstring is found and
		/// interprets without throwing; every other outcome returns it empty. The path argument
		/// receives all drawing calls.
		/// </summary>
		internal GlyphDefinition SplitPlugin(int activeNames, ExtensibleGraphicPath colorHeader)
		{
			GlyphDefinition glifDesc = new GlyphDefinition();

			// When RemoveComponent.namesCache is not ushort.MaxValue and FormatXmlFile.versionSet
			// exists, a nonzero index is translated through RebuildMethod, and a translated 0
			// means there is no glyph; index 0 passes through unchanged. Otherwise the raw index
			// is only checked against DisconnectResource.
			if (this.colorHeader.RemoveComponent.namesCache != ushort.MaxValue &&
			    this.colorHeader.FormatXmlFile.versionSet != null)
			{
				if (activeNames != 0)
				{
					activeNames = this.colorHeader.FormatXmlFile.RebuildMethod((ushort)activeNames);
					if (activeNames == 0)
						return glifDesc;
				}
			}
			else
			{
				if (activeNames >= this.colorHeader.DisconnectResource)
					return glifDesc;
			}

			// A null byte array returns the empty definition.
			byte[] charstringData = this.colorHeader.SearchResource(activeNames);

			if (charstringData != null)
			{
				// This value is passed down through RebuildMethod, at every depth, as the first
				// argument to ClonePath in callsubr and into endchar.
				int argsStackLength = this.colorHeader.ReduceNode(activeNames);
				int idCount = 0;
				// Each glyph gets a fresh stack and a hint count of zero, whereas the transient
				// array keeps values from earlier glyphs.
				MenuInfo argsStack = new MenuInfo();
				colorHeader.EditCommand();

				PdfMatrix matrix;

				// Any exception during interpretation or matrix setup is swallowed, and the
				// definition is returned without a template. This includes an index past the end
				// of the bytes when an operand is truncated.
				try
				{
					// All drawing happens here; the matrix is chosen only after the whole
					// charstring has run.
					RebuildMethod(charstringData, argsStackLength, argsStack, ref idCount, colorHeader);

					matrix = this.colorHeader.RemoveComponent.colorPosition;

					// If the first ActivityCollection has its own matrix, it refines the base when
					// previousContainer is true and replaces it otherwise.
					if (this.colorHeader.SortResource != null)
					{
						if (this.colorHeader.SortResource.Count > 0)
						{
							ActivityCollection dict = this.colorHeader.SortResource[0];

							if (dict != null && dict.colorPosition != null)
							{
								if (this.colorHeader.RemoveComponent.previousContainer == true)
								{
									// Multiply is called on a new PdfMatrix built from the base,
									// not on RemoveComponent.colorPosition itself.
									matrix = new PdfMatrix(matrix);
									matrix.Multiply(dict.colorPosition);
								}
								else
								{
									matrix = dict.colorPosition;
								}
							}
						}
					}

					// The path is handed its own PdfMatrix instance rather than one held by the
					// dictionary.
					PdfMatrix matrix2 = new PdfMatrix(matrix);

					colorHeader.LoadConfig(matrix2);

					glifDesc.UncheckBookmark.Add(colorHeader.GenerateTemplate());
				}
				catch
				{
				}
			}

			return glifDesc;
		}

		#region Execute
		/// <summary>
		/// Executes one charstring or subroutine, reading bytes left to right, pushing operands and
		/// dispatching operators. The int parameter is only forwarded to callsubr and endchar.
		/// idCount is shared by reference with callers, so stems declared in a subroutine count
		/// toward later hintmask sizes.
		/// </summary>
		private void RebuildMethod(byte[] activeNames, int colorHeader, MenuInfo versionSet, ref int idCount, ExtensibleGraphicPath previousKeywords)
		{
			// True until a stem or move operator has had the chance to take the leading width. It
			// is local, so each nested call starts with it true again.
			bool transparentFillSet = true;

			int b0 = 0;

			double number;

			for (int i = 0; i < activeNames.Length; i++)
			{
				b0 = activeNames[i];

				// One-byte integer mapping 32..246 to -107..107: 139 → 0, 32 → -107, 246 → 107.
				if (b0 >= 32 && b0 <= 246)
				{
					number = b0 - 139;

					versionSet.ChangeBitmap(number);
				}
				else if (b0 >= 247 && b0 <= 250)
				{
					int b1 = activeNames[i + 1];

					// Two-byte positive form covering 108..1131: 247,0 → 108 and 250,255 →
					// 3*256+255+108 = 1131.
					number = ((b0 - 247) * 256) + b1 + 108;
					versionSet.ChangeBitmap(number);

					// Skips b1; the loop's own i++ then moves to the next byte.
					i += 1;
				}
				else if (b0 >= 251 && b0 <= 254)
				{
					int b1 = activeNames[i + 1];

					// Negative mirror covering -108..-1131: 251,0 → -108 and 254,255 →
					// -(3*256)-255-108 = -1131.
					number = (-(b0 - 251) * 256) - b1 - 108;
					versionSet.ChangeBitmap(number);

					i += 1;
				}
				else
				{
					switch (b0)
					{
						// Reserved
						case 2:
						// These codes are ignored without touching the stack. Byte 11 is among
						// them, so a subroutine's execution ends only when its bytes run out.
						case 9:
						case 11:
						case 13:
						case 15:
						case 16:
						case 17:
							break;

						case 255:						  // 16.16 fixed
							// Big-endian 16.16 fixed: a signed integer part plus fraction/65536.
							// For example 00 01 80 00 → 1 + 32768/65536 = 1.5, and FF FF 80 00 →
							// -1 + 0.5 = -0.5.
							short shortValue = (short)((activeNames[i + 1] << 8) + activeNames[i + 2]);
							int fractionalPart = (activeNames[i + 3] << 8) + activeNames[i + 4];
							double floatingValue = shortValue + fractionalPart / 65536f;
							versionSet.ChangeBitmap(floatingValue);
							// Skips the four operand bytes consumed above.
							i += 4;
							break;

						case 28:						  // shortint
							// Big-endian signed 16-bit value, e.g. FF 38 → -200.
							short shortInt = (short)((activeNames[i + 1] << 8) + activeNames[i + 2]);
							versionSet.ChangeBitmap(shortInt);
							i += 2;
							break;

						// Path
						case 1:							  // hstem
							// hstem and hstemhm share this handler; the stem values are consumed
							// and only counted, never used.
							ChangeBitmap(versionSet, ref idCount, ref transparentFillSet);
							break;

						case 3:							  // vstem
							DetachVector(versionSet, ref idCount, ref transparentFillSet);
							break;

						case 4:							  // vmoveto
							// Every move operator gets the width flag because a move can be the
							// first operator to carry the width.
							BatchBuildToolbox(versionSet, previousKeywords, ref transparentFillSet);
							break;

						case 5:							  // rlineto
							ViewPath(versionSet, previousKeywords);
							break;

						case 6:							  // hlineto
							EditCommand(versionSet, previousKeywords);
							break;

						case 7:							  // vlineto
							DisposeXmlFile(versionSet, previousKeywords);
							break;

						case 8:							  // rrcurveto
							QuoteDirectory(versionSet, previousKeywords);
							break;

						case 10:						  // callsubr
							// callsubr forwards the ReduceNode value so nested lookups use the
							// same one.
							GenerateTemplate(colorHeader, versionSet, ref idCount, previousKeywords);
							break;

						case 12:						  // escape
							// The second byte selects the operator, and unlisted codes do nothing.
							// The i += 1 below skips that byte in every case.
							switch (activeNames[i + 1])
							{
								// Arithmetic
								case 3:					  // and
									SplitPage(versionSet);
									break;

								case 4:					  // or
									DisconnectBuilder(versionSet);
									break;

								case 5:					  // not
									EditServer(versionSet);
									break;

								case 9:					  // abs
									BuildTextFile(versionSet);
									break;

								case 10:				  // add
									IncreaseIcon(versionSet);
									break;

								case 11:				  // sub
									SelectReference(versionSet);
									break;

								case 12:				  // div
									NavigateMethod(versionSet);
									break;

								case 14:				  // neg
									RegisterLine(versionSet);
									break;

								case 15:				  // eq
									DisconnectPartition(versionSet);
									break;

								case 18:				  // drop
									HideDatabase(versionSet);
									break;

								// Memory
								case 20:				  // put
									LoadVector(versionSet);
									break;

								case 21:				  // get
									EnableReference(versionSet);
									break;

								// Conditional
								case 22:				  // ifelse
									FindProcess(versionSet);
									break;

								case 23:				  // random
									ToggleMethod(versionSet);
									break;

								case 24:				  // mul
									LoadDatabase(versionSet);
									break;

								case 26:				  // sqrt
									DisconnectAspect(versionSet);
									break;

								case 27:				  // dup
									ReduceDrive(versionSet);
									break;

								case 28:				  // exch
									HideRegistry(versionSet);
									break;

								case 29:				  // index
									ViewReference(versionSet);
									break;

								case 30:				  // roll
									SelectMemory(versionSet);
									break;

								// Flex
								case 34:				  // hflex
									SortBuilder(versionSet, previousKeywords);
									break;

								case 35:				  // flex
									ClearPath(versionSet, previousKeywords);
									break;

								case 36:				  // hflex1
									PublishQueue(versionSet, previousKeywords);
									break;

								case 37:				  // flex1
									SortWindow(versionSet, previousKeywords);
									break;
							}
							i += 1;
							break;

						case 14:						  // endchar
							// Acts only when at least four values are on the stack; otherwise it
							// does nothing, and the loop goes on with any remaining bytes.
							UncheckControl(colorHeader, versionSet, ref idCount, previousKeywords);
							break;

						case 18:						  // hstemhm
							ChangeBitmap(versionSet, ref idCount, ref transparentFillSet);
							break;

						case 19:						  // hintmask
							// Adding the mask length to i keeps the mask bytes that follow the
							// operator from being executed as operators; e.g. 9 hints → 2 bytes
							// skipped.
							i += CheckEmulator(versionSet, ref idCount, ref transparentFillSet);
							break;

						case 20:						  // cntrmask
							i += LoadConfig(versionSet, ref idCount, ref transparentFillSet);
							break;

						case 21:						  // rmoveto
							ProcessSymbol(versionSet, previousKeywords, ref transparentFillSet);
							break;

						case 22:						  // hmoveto
							ShowTeltanex(versionSet, previousKeywords, ref transparentFillSet);
							break;

						case 23:						  // vstemhm
							DetachVector(versionSet, ref idCount, ref transparentFillSet);
							break;

						case 24:						  // rcurveline
							ExitQueue(versionSet, previousKeywords);
							break;

						case 25:						  // rlinecurve
							InsertServer(versionSet, previousKeywords);
							break;

						case 26:						  // vvcurveto
							CloseContext(versionSet, previousKeywords);
							break;

						case 27:						  // hhcurveto
							UpdateView(versionSet, previousKeywords);
							break;

						case 29:						  // callgsubr
							UpdateDeployment(colorHeader, versionSet, ref idCount, previousKeywords);
							break;

						case 30:						  // vhcurveto
							ExitDockingPane(versionSet, previousKeywords);
							break;

						case 31:						  // hvcurveto
							ToggleAssembly(versionSet, previousKeywords);
							break;

						default:
							break;
					}
				}
			}
		}
		#endregion
		#region Commands
		/// <summary>
		/// Stems come in pairs, so an odd count means a leading width, taken only if no earlier
		/// operator took it. Each remaining pair adds one to the hint count, e.g. 5 values → width
		/// plus 2 hints.
		/// </summary>
		private void ChangeBitmap(MenuInfo activeNames, ref int colorHeader, ref bool versionSet)
		{
			if (versionSet && (activeNames.RebuildMethod % 2) == 1)
			{
				// The width is read only to remove it from the stack; its value is not kept.
				double width = activeNames.LoadConfig();

				versionSet = false;
			}

			while (activeNames.RebuildMethod > 0)
			{
				colorHeader++;

				double x = activeNames.CheckEmulator();
				double y = activeNames.CheckEmulator();
			}
		}

		/// <summary>
		/// Same as the horizontal handler. hintmask and cntrmask also call it for the vertical
		/// stems that may precede them.
		/// </summary>
		private void DetachVector(MenuInfo activeNames, ref int colorHeader, ref bool versionSet)
		{
			if (versionSet && (activeNames.RebuildMethod % 2) == 1)
			{
				double width = activeNames.LoadConfig();

				versionSet = false;
			}

			while (activeNames.RebuildMethod > 0)
			{
				colorHeader++;

				double y = activeNames.CheckEmulator();
				double x = activeNames.CheckEmulator();
			}
		}

		/// <summary>
		/// Values left before hintmask are vertical stems, so they are counted first. The mask has
		/// one bit per hint rounded up to whole bytes, ((n-1)/8)+1: 8 hints → 1 byte, 9 → 2, and 0
		/// hints → 0.
		/// </summary>
		private int CheckEmulator(MenuInfo activeNames, ref int colorHeader, ref bool versionSet)
		{
			int maskBytes = 0;

			if (activeNames.RebuildMethod > 0)
			{
				DetachVector(activeNames, ref colorHeader, ref versionSet);
			}

			if (colorHeader > 0)
			{
				maskBytes = ((colorHeader - 1) / 8) + 1;
			}

			activeNames.ProcessSymbol();

			return maskBytes;
		}

		/// <summary>
		/// Same effect as the hintmask handler: counts any leading vertical stems and returns the
		/// mask length in bytes.
		/// </summary>
		private int LoadConfig(MenuInfo activeNames, ref int colorHeader, ref bool versionSet)
		{
			int maskBytes = 0;

			if (activeNames.RebuildMethod > 0)
			{
				DetachVector(activeNames, ref colorHeader, ref versionSet);
			}

			if (colorHeader > 0)
			{
				maskBytes = ((colorHeader - 1) / 8) + 1;
			}

			activeNames.ProcessSymbol();

			return maskBytes;
		}

		/// <summary>
		/// rmoveto takes two deltas, so a count of three means the first value is the width.
		/// </summary>
		private void ProcessSymbol(MenuInfo activeNames, ExtensibleGraphicPath colorHeader, ref bool versionSet)
		{
			if (versionSet && (activeNames.RebuildMethod % 2) == 1)
			{
				double width = activeNames.LoadConfig();
				versionSet = false;
			}

			double dx = activeNames.LoadConfig();
			double dy = activeNames.LoadConfig();

			// ExitDockingPane on the path is the relative move that all three move operators use.
			colorHeader.ExitDockingPane(dx, dy);

			// Every path handler ends with ProcessSymbol, in line with Type 2 clearing the stack
			// after each operator.
			activeNames.ProcessSymbol();
		}

		/// <summary>
		/// hmoveto takes one delta, so the width is present when the count is even.
		/// </summary>
		private void ShowTeltanex(MenuInfo activeNames, ExtensibleGraphicPath colorHeader, ref bool versionSet)
		{
			if (versionSet && (activeNames.RebuildMethod % 2) == 0)
			{
				double width = activeNames.LoadConfig();
				versionSet = false;
			}

			double dx = activeNames.LoadConfig();

			colorHeader.ExitDockingPane(dx, 0);

			activeNames.ProcessSymbol();
		}

		private void BatchBuildToolbox(MenuInfo activeNames, ExtensibleGraphicPath colorHeader, ref bool versionSet)
		{
			if (versionSet && (activeNames.RebuildMethod % 2) == 0)
			{
				double width = activeNames.LoadConfig();
				versionSet = false;
			}

			double dy = activeNames.LoadConfig();

			colorHeader.ExitDockingPane(0, dy);

			activeNames.ProcessSymbol();
		}

		/// <summary>
		/// Draws one relative line per dx,dy pair while two values remain, e.g. 6 values → 3 lines.
		/// </summary>
		private void ViewPath(MenuInfo activeNames, ExtensibleGraphicPath colorHeader)
		{
			while (activeNames.RebuildMethod >= 2)
			{
				double dx = activeNames.LoadConfig();
				double dy = activeNames.LoadConfig();

				colorHeader.ClearPath(dx, dy);
			}

			activeNames.ProcessSymbol();
		}

		/// <summary>
		/// Lines alternate horizontal and vertical, starting horizontal. With an odd count the
		/// first dx is drawn alone and the rest go in dy,dx pairs; e.g. 3 values → h, v, h. An even
		/// count is consumed as dx,dy pairs.
		/// </summary>
		private void EditCommand(MenuInfo activeNames, ExtensibleGraphicPath colorHeader)
		{
			if (activeNames.RebuildMethod % 2 == 1)
			{
				double dx = activeNames.LoadConfig();

				colorHeader.ClearPath(dx, 0);

				while (activeNames.RebuildMethod > 0)
				{
					double dy = activeNames.LoadConfig();

					colorHeader.ClearPath(0, dy);

					dx = activeNames.LoadConfig();

					colorHeader.ClearPath(dx, 0);
				}
			}
			else
			{
				while (activeNames.RebuildMethod > 0)
				{
					double dx = activeNames.LoadConfig();

					colorHeader.ClearPath(dx, 0);

					double dy = activeNames.LoadConfig();

					colorHeader.ClearPath(0, dy);
				}
			}
		}

		/// <summary>
		/// Mirror of the hlineto handler, with the first line vertical.
		/// </summary>
		private void DisposeXmlFile(MenuInfo activeNames, ExtensibleGraphicPath colorHeader)
		{
			if (activeNames.RebuildMethod % 2 == 1)
			{
				double dy = activeNames.LoadConfig();

				colorHeader.ClearPath(0, dy);

				while (activeNames.RebuildMethod > 0)
				{
					double dx = activeNames.LoadConfig();

					colorHeader.ClearPath(dx, 0);

					dy = activeNames.LoadConfig();

					colorHeader.ClearPath(0, dy);
				}
			}
			else
			{
				while (activeNames.RebuildMethod > 0)
				{
					double dy = activeNames.LoadConfig();

					colorHeader.ClearPath(0, dy);

					double dx = activeNames.LoadConfig();

					colorHeader.ClearPath(dx, 0);
				}
			}
		}

		/// <summary>
		/// One curve per six values, each delta relative to the previous point; e.g. 12 values → 2
		/// curves.
		/// </summary>
		private void QuoteDirectory(MenuInfo activeNames, ExtensibleGraphicPath colorHeader)
		{
			while (activeNames.RebuildMethod >= 6)
			{
				double dx1 = activeNames.LoadConfig();
				double dy1 = activeNames.LoadConfig();
				double dx2 = activeNames.LoadConfig();
				double dy2 = activeNames.LoadConfig();
				double dx3 = activeNames.LoadConfig();
				double dy3 = activeNames.LoadConfig();

				colorHeader.UncheckControl(dx1, dy1, dx2,dy2, dx3, dy3);
			}

			activeNames.ProcessSymbol();
		}

		/// <summary>
		/// Draws curves while eight or more values remain, then uses the last two for a line; e.g.
		/// 8 values → one curve, then one line.
		/// </summary>
		private void ExitQueue(MenuInfo activeNames, ExtensibleGraphicPath colorHeader)
		{
			while (activeNames.RebuildMethod >= 8)
			{
				double dx1 = activeNames.LoadConfig();
				double dy1 = activeNames.LoadConfig();
				double dx2 = activeNames.LoadConfig();
				double dy2 = activeNames.LoadConfig();
				double dx3 = activeNames.LoadConfig();
				double dy3 = activeNames.LoadConfig();

				colorHeader.UncheckControl(dx1, dy1, dx2, dy2, dx3, dy3);
			}

			double dx = activeNames.LoadConfig();
			double dy = activeNames.LoadConfig();

			colorHeader.ClearPath(dx, dy);

			activeNames.ProcessSymbol();
		}

		/// <summary>
		/// Draws lines while eight or more values remain, leaving six for the closing curve; e.g.
		/// 10 values → two lines (10, then 8 left), then one curve.
		/// </summary>
		private void InsertServer(MenuInfo activeNames, ExtensibleGraphicPath colorHeader)
		{
			while (activeNames.RebuildMethod >= 8)
			{
				double dx = activeNames.LoadConfig();
				double dy = activeNames.LoadConfig();

				colorHeader.ClearPath(dx, dy);
			}

			double dx1 = activeNames.LoadConfig();
			double dy1 = activeNames.LoadConfig();
			double dx2 = activeNames.LoadConfig();
			double dy2 = activeNames.LoadConfig();
			double dx3 = activeNames.LoadConfig();
			double dy3 = activeNames.LoadConfig();

			colorHeader.UncheckControl(dx1, dy1, dx2, dy2, dx3, dy3);

			activeNames.ProcessSymbol();
		}

		/// <summary>
		/// Each group of four is dy1 dx2 dy2 dy3, so both end tangents are vertical. An odd count
		/// puts a dx1 first, and because dx is reset after the first curve, only that curve uses
		/// it.
		/// </summary>
		private void CloseContext(MenuInfo activeNames, ExtensibleGraphicPath colorHeader)
		{
			double dx = 0;

			if (activeNames.RebuildMethod % 2 == 1)
			{
				dx = activeNames.LoadConfig();
			}

			while (activeNames.RebuildMethod >= 4)
			{
				double dy1 = activeNames.LoadConfig();
				double dx2 = activeNames.LoadConfig();
				double dy2 = activeNames.LoadConfig();
				double dy3 = activeNames.LoadConfig();

				colorHeader.UncheckControl(dx, dy1, dx2, dy2, 0, dy3);

				dx = 0;
			}

			activeNames.ProcessSymbol();
		}

		/// <summary>
		/// Horizontal counterpart: groups of dx1 dx2 dy2 dx3, with an optional leading dy1 used by
		/// the first curve only.
		/// </summary>
		private void UpdateView(MenuInfo activeNames, ExtensibleGraphicPath colorHeader)
		{
			double dy = 0;

			if (activeNames.RebuildMethod % 2 == 1)
			{
				dy = activeNames.LoadConfig();
			}

			while (activeNames.RebuildMethod >= 4)
			{
				double dx1 = activeNames.LoadConfig();
				double dx2 = activeNames.LoadConfig();
				double dy2 = activeNames.LoadConfig();
				double dx3 = activeNames.LoadConfig();

				colorHeader.UncheckControl(dx1, dy, dx2, dy2, dx3, 0);

				dy = 0;
			}

			activeNames.ProcessSymbol();
		}

		/// <summary>
		/// Curves alternate direction, and the first one starts vertical. A count of 4+8n (plus
		/// one) draws a single curve and then pairs; a count of 8n (plus one) starts with pairs.
		/// The optional odd value goes into whichever delta the final curve would otherwise leave
		/// at zero. C#'s negative remainder sends counts 0 and 1 to the second branch, where the
		/// loop does not run; other counts draw nothing.
		/// </summary>
		private void ExitDockingPane(MenuInfo activeNames, ExtensibleGraphicPath colorHeader)
		{
			int argumentCount = activeNames.RebuildMethod;

			// With 5 values a b c d e: (5-4)%8 = 1, e is popped from the top, and the curve
			// becomes (0, a, b, c, d, e).
			if ((argumentCount - 4) % 8 == 0 || (argumentCount - 4) % 8 == 1)
			{
				double dy = 0;
				if (activeNames.RebuildMethod == 5)
				{
					dy = activeNames.CheckEmulator();
				}
				// C# evaluates arguments left to right, so the four LoadConfig calls take the
				// values in stack order.
				colorHeader.UncheckControl(0, activeNames.LoadConfig(), activeNames.LoadConfig(), activeNames.LoadConfig(), activeNames.LoadConfig(), dy);

				while (activeNames.RebuildMethod >= 8)
				{
					colorHeader.UncheckControl(activeNames.LoadConfig(), 0, activeNames.LoadConfig(), activeNames.LoadConfig(), 0, activeNames.LoadConfig());

					// With 13 values, four are used before the loop and four here, which leaves
					// exactly five; the top one becomes the extra value and the last four form the
					// final curve.
					dy = (activeNames.RebuildMethod == 5) ? activeNames.CheckEmulator() : 0;

					colorHeader.UncheckControl(0, activeNames.LoadConfig(), activeNames.LoadConfig(), activeNames.LoadConfig(), activeNames.LoadConfig(), dy);
				}
			}
			else if (argumentCount % 8 == 0 || argumentCount % 8 == 1)
			{
				while (activeNames.RebuildMethod >= 8)
				{
					colorHeader.UncheckControl(0, activeNames.LoadConfig(), activeNames.LoadConfig(), activeNames.LoadConfig(), activeNames.LoadConfig(), 0);

					double dy = (activeNames.RebuildMethod == 5) ? activeNames.CheckEmulator() : 0;

					colorHeader.UncheckControl(activeNames.LoadConfig(), 0, activeNames.LoadConfig(), activeNames.LoadConfig(), dy, activeNames.LoadConfig());
				}
			}

			activeNames.ProcessSymbol();
		}

		/// <summary>
		/// Same structure as the vhcurveto handler with the directions swapped: the first curve
		/// starts horizontal, and the optional value lands in the final curve's free delta.
		/// </summary>
		private void ToggleAssembly(MenuInfo activeNames, ExtensibleGraphicPath colorHeader)
		{
			int argumentCount = activeNames.RebuildMethod;

			if ((argumentCount - 4) % 8 == 0 || (argumentCount - 4) % 8 == 1)
			{
				double dy = 0;
				if (activeNames.RebuildMethod == 5)
				{
					dy = activeNames.CheckEmulator();
				}

				colorHeader.UncheckControl(activeNames.LoadConfig(), 0, activeNames.LoadConfig(), activeNames.LoadConfig(), dy, activeNames.LoadConfig());
				
				while (activeNames.RebuildMethod >= 8)
				{
					colorHeader.UncheckControl(0, activeNames.LoadConfig(), activeNames.LoadConfig(), activeNames.LoadConfig(), activeNames.LoadConfig(), 0);

					dy = (activeNames.RebuildMethod == 5) ? activeNames.CheckEmulator() : 0;

					colorHeader.UncheckControl(activeNames.LoadConfig(), 0, activeNames.LoadConfig(), activeNames.LoadConfig(), dy, activeNames.LoadConfig());
				}
			}
			else if (argumentCount % 8 == 0 || argumentCount % 8 == 1)
			{
				while (activeNames.RebuildMethod >= 8)
				{
					colorHeader.UncheckControl(activeNames.LoadConfig(), 0, activeNames.LoadConfig(), activeNames.LoadConfig(), 0, activeNames.LoadConfig());

					double dy = (activeNames.RebuildMethod == 5) ? activeNames.CheckEmulator() : 0;

					colorHeader.UncheckControl(0, activeNames.LoadConfig(), activeNames.LoadConfig(), activeNames.LoadConfig(), activeNames.LoadConfig(), dy);
				}
			}

			activeNames.ProcessSymbol();
		}

		/// <summary>
		/// Two curves from twelve values; a thirteenth value, if present, is never read and goes
		/// with the stack clear.
		/// </summary>
		private void ClearPath(MenuInfo activeNames,  ExtensibleGraphicPath colorHeader)
		{
			double dx1 = activeNames.LoadConfig();
			double dy1 = activeNames.LoadConfig();
			double dx2 = activeNames.LoadConfig();
			double dy2 = activeNames.LoadConfig();
			double dx3 = activeNames.LoadConfig();
			double dy3 = activeNames.LoadConfig();
			colorHeader.UncheckControl(dx1, dy1, dx2, dy2, dx3, dy3);

			dx1 = activeNames.LoadConfig();
			dy1 = activeNames.LoadConfig();
			dx2 = activeNames.LoadConfig();
			dy2 = activeNames.LoadConfig();
			dx3 = activeNames.LoadConfig();
			dy3 = activeNames.LoadConfig();
			colorHeader.UncheckControl(dx1, dy1, dx2, dy2, dx3, dy3);

			activeNames.ProcessSymbol();
		}

		/// <summary>
		/// Seven values give two curves that start and end at the same height, because the first
		/// rises by dy2 and the second falls by -dy2. The seventh value fills the second curve's
		/// last x delta.
		/// </summary>
		private void SortBuilder(MenuInfo activeNames,  ExtensibleGraphicPath colorHeader)
		{
			double dx1 = activeNames.LoadConfig();
			double dx2 = activeNames.LoadConfig();
			double dy2 = activeNames.LoadConfig();
			double dx3 = activeNames.LoadConfig();
			double dx4 = activeNames.LoadConfig();
			double dx5 = activeNames.LoadConfig();
			double dy5 = activeNames.LoadConfig();

			colorHeader.UncheckControl(dx1, 0, dx2, dy2, dx3, 0);
			colorHeader.UncheckControl(dx4, 0, dx5, -dy2, dy5, 0);

			activeNames.ProcessSymbol();
		}

		/// <summary>
		/// Five explicit delta pairs plus one value. The direction with the larger total
		/// displacement receives the value, and the other direction returns to the start; e.g. sums
		/// dx=100, dy=10 with value 20 give a final delta of (20, -10).
		/// </summary>
		private void SortWindow(MenuInfo activeNames, ExtensibleGraphicPath colorHeader)
		{
			double dx1 = activeNames.LoadConfig();
			double dy1 = activeNames.LoadConfig();

			double dx2 = activeNames.LoadConfig();
			double dy2 = activeNames.LoadConfig();

			double dx3 = activeNames.LoadConfig();
			double dy3 = activeNames.LoadConfig();

			double dx4 = activeNames.LoadConfig();
			double dy4 = activeNames.LoadConfig();

			double dx5 = activeNames.LoadConfig();
			double dy5 = activeNames.LoadConfig();

			double dx = (dx1 + dx2 + dx3 + dx4 + dx5);
			double dy = (dy1 + dy2 + dy3 + dy4 + dy5);
			double lastValue = activeNames.LoadConfig();
			double lastDx = 0;
			double lastDy = 0;

			if (Math.Abs(dx) > Math.Abs(dy))
			{
				lastDx = lastValue;
				lastDy = -dy;
			}
			else
			{
				lastDy = lastValue;
				lastDx = -dx;
			}
			colorHeader.UncheckControl(dx1, dy1, dx2, dy2, dx3, dy3);
			colorHeader.UncheckControl(dx4, dy4, dx5, dy5, lastDx, lastDy);

			activeNames.ProcessSymbol();
		}

		private void PublishQueue(MenuInfo activeNames, ExtensibleGraphicPath colorHeader)
		{
			double dx1 = activeNames.LoadConfig();
			double dy1 = activeNames.LoadConfig();
			double dx2 = activeNames.LoadConfig();
			double dy2 = activeNames.LoadConfig();
			double dx3 = activeNames.LoadConfig();
			double dx4 = activeNames.LoadConfig();
			double dx5 = activeNames.LoadConfig();
			double dy5 = activeNames.LoadConfig();
			double dx6 = activeNames.LoadConfig();

			colorHeader.UncheckControl(dx1, dy1, dx2, dy2, dx3, 0);
			// The final y delta cancels the rises so far: dy1=5, dy2=10, dy5=-3 gives -12, back at
			// the start height.
			colorHeader.UncheckControl(dx4, 0, dx5, dy5, dx6, -(dy1 + dy2 + dy5));

			activeNames.ProcessSymbol();
		}

		/// <summary>
		/// Accent form of endchar: draws the glyph coded by the third value, moves by (adx, ady)
		/// via CloseContext, then draws the glyph coded by the fourth value on the same path. Both
		/// charstrings must exist and the depth limit must not be reached; otherwise nothing is
		/// drawn.
		/// </summary>
		private void UncheckControl(int activeNames,MenuInfo colorHeader, ref int versionSet, ExtensibleGraphicPath idCount)
		{
			byte[] bias;
			byte[] globalBias;
			double argumentDX;
			double argumentDY;

			DetachDeployment(colorHeader, out bias, out globalBias, out argumentDX, out argumentDY);

			if (bias != null && globalBias != null && callDepth < MaxCallDepth)
			{
				callDepth++;
				try
				{
					RebuildMethod(globalBias, activeNames, colorHeader, ref versionSet, idCount);
					idCount.CloseContext(argumentDX, argumentDY);

					// The hint count restarts so the accent's hintmask lengths count only its own
					// stems.
					versionSet = 0;
					RebuildMethod(bias, activeNames, colorHeader, ref versionSet, idCount);
				}
				finally
				{
					callDepth--;
				}
			}
		}

		/// <summary>
		/// With fewer than four values it leaves both outputs null and the stack untouched.
		/// Otherwise it drops leading values until four remain, then reads adx, ady and two codes.
		/// Each code is translated through IncreaseActivator and fetched with SearchResource; the
		/// fourth value's bytes go to colorHeader.
		/// </summary>
		private void DetachDeployment(MenuInfo activeNames, out byte[] colorHeader, out byte[] globalColorHeader, out double argumentDX, out double argumentDY)
		{
			int subrIndex = 0;
			int globalSubrIndex = 0;

			colorHeader = globalColorHeader = null;
			argumentDX = argumentDY = 0.0;

			if (activeNames.RebuildMethod >= 4)
			{
				while (activeNames.RebuildMethod >= 5)
				{
					double numeric = activeNames.LoadConfig();
				}

				argumentDX = activeNames.LoadConfig();
				argumentDY = activeNames.LoadConfig();

				globalSubrIndex = (int)activeNames.LoadConfig();
				subrIndex = (int)activeNames.LoadConfig();

				subrIndex = this.colorHeader.IncreaseActivator(subrIndex);
				colorHeader = this.colorHeader.SearchResource(subrIndex);

				globalSubrIndex = this.colorHeader.IncreaseActivator(globalSubrIndex);
				globalColorHeader = this.colorHeader.SearchResource(globalSubrIndex);
			}
		}

		/// <summary>
		/// The subroutine number comes off the top of the stack and is resolved by ClonePath with
		/// the ReduceNode value. A null result or a depth of 10 skips the call silently, and
		/// execution continues after the operator.
		/// </summary>
		private void GenerateTemplate(int activeNames, MenuInfo colorHeader, ref int versionSet, ExtensibleGraphicPath idCount)
		{
			int subrNumber = (int)colorHeader.CheckEmulator();

			byte[] bias = this.colorHeader.ClonePath(activeNames, subrNumber, true);

			if (bias != null && callDepth < MaxCallDepth)
			{
				callDepth++;
				try
				{
					RebuildMethod(bias, activeNames, colorHeader, ref versionSet, idCount);
				}
				finally
				{
					callDepth--;
				}
			}
		}

		/// <summary>
		/// Global counterpart of callsubr: PublishPath resolves the number without the ReduceNode
		/// value.
		/// </summary>
		private void UpdateDeployment(int activeNames, MenuInfo colorHeader, ref int versionSet, ExtensibleGraphicPath idCount)
		{
			int subrNumber = (int)colorHeader.CheckEmulator();

			byte[] globalBias = this.colorHeader.PublishPath(subrNumber, true);

			if (globalBias != null && callDepth < MaxCallDepth)
			{
				callDepth++;
				try
				{
					RebuildMethod(globalBias, activeNames, colorHeader, ref versionSet, idCount);
				}
				finally
				{
					callDepth--;
				}
			}
		}
		#endregion

		#region Arithmetic
		/// <summary>
		/// Pushes 1 when both popped values are nonzero, otherwise 0.
		/// </summary>
		private void SplitPage(MenuInfo activeNames)
		{
			double num1 = activeNames.CheckEmulator();
			double num2 = activeNames.CheckEmulator();

			if (num1 != 0 && num2 != 0)
				activeNames.ChangeBitmap(1);
			else
				activeNames.ChangeBitmap(0);
		}

		/// <summary>
		/// Pushes 1 when either popped value is nonzero.
		/// </summary>
		private void DisconnectBuilder(MenuInfo activeNames)
		{
			double num2 = activeNames.CheckEmulator();
			double num1 = activeNames.CheckEmulator();

			if (num1 != 0 || num2 != 0)
				activeNames.ChangeBitmap(1);
			else
				activeNames.ChangeBitmap(0);
		}

		/// <summary>
		/// Pushes 1 for a zero operand and 0 for anything else.
		/// </summary>
		private void EditServer(MenuInfo activeNames)
		{
			double denominator = activeNames.CheckEmulator();

			if (denominator != 0)
				activeNames.ChangeBitmap(0);
			else
				activeNames.ChangeBitmap(1);
		}

		private void DisconnectPartition(MenuInfo activeNames)
		{
			double num1 = activeNames.CheckEmulator();
			double num2 = activeNames.CheckEmulator();

			if (num2 == num1)
				activeNames.ChangeBitmap(1);
			else
				activeNames.ChangeBitmap(0);
		}

		/// <summary>
		/// Pops come off in reverse push order. For 10 20 3 5: v1=5, v2=3, s1=20, s2=10, and since
		/// 3 &lt;= 5 it pushes 10; with 10 20 7 5 it pushes 20.
		/// </summary>
		private void FindProcess(MenuInfo activeNames)
		{
			double v1 = activeNames.CheckEmulator();
			double v2 = activeNames.CheckEmulator();
			double s1 = activeNames.CheckEmulator();
			double s2 = activeNames.CheckEmulator();

			if (v2 <= v1)
				activeNames.ChangeBitmap(s2);
			else
				activeNames.ChangeBitmap(s1);
		}

		/// <summary>
		/// The index is on top and the value below it; an index outside 0..63 drops both without
		/// storing.
		/// </summary>
		private void LoadVector(MenuInfo activeNames)
		{
			int memoryIndex = (int)activeNames.CheckEmulator();
			double casted = activeNames.CheckEmulator();

			if (memoryIndex >= 0 && memoryIndex < this.versionSet.Length)
			{
				this.versionSet[memoryIndex] = casted;
			}
		}

		/// <summary>
		/// An out-of-range index consumes the index and pushes nothing.
		/// </summary>
		private void EnableReference(MenuInfo activeNames)
		{
			int memoryIndex = (int)activeNames.CheckEmulator();

			if (memoryIndex >= 0 && memoryIndex < this.versionSet.Length)
			{
				activeNames.ChangeBitmap(versionSet[memoryIndex]);
			}
		}

		private void BuildTextFile(MenuInfo activeNames)
		{
			double num1 = activeNames.CheckEmulator();

			activeNames.ChangeBitmap(Math.Abs(num1));
		}

		/// <summary>
		/// Values come off the top first, so num2 is the later-pushed operand; the order matters
		/// for the non-commutative operators below.
		/// </summary>
		private void IncreaseIcon(MenuInfo activeNames)
		{
			double num2 = activeNames.CheckEmulator();
			double num1 = activeNames.CheckEmulator();

			activeNames.ChangeBitmap(num1 + num2);
		}

		/// <summary>
		/// 10 3 sub pops 3, then 10, and pushes 7.
		/// </summary>
		private void SelectReference(MenuInfo activeNames)
		{
			double num2 = activeNames.CheckEmulator();
			double num1 = activeNames.CheckEmulator();

			activeNames.ChangeBitmap(num1 - num2);
		}

		/// <summary>
		/// 12 4 div pushes 3; a zero divisor pushes 0 instead of an infinity or NaN.
		/// </summary>
		private void NavigateMethod(MenuInfo activeNames)
		{
			double denominator = activeNames.CheckEmulator();
			double casted = activeNames.CheckEmulator();

			if (denominator != 0)
			{
				activeNames.ChangeBitmap(casted / denominator);
			}
			else
			{
				activeNames.ChangeBitmap(0);
			}
		}

		private void RegisterLine(MenuInfo activeNames)
		{
			double value = activeNames.CheckEmulator();

			activeNames.ChangeBitmap(-value);
		}

		/// <summary>
		/// A new Random is created per call, and a draw of exactly zero becomes 1, so the pushed
		/// value is never 0.
		/// </summary>
		private void ToggleMethod(MenuInfo activeNames)
		{
			Random random = new Random();

			double rand = (float)random.NextDouble();

			if (rand == 0)
				rand = 1;

			activeNames.ChangeBitmap(rand);
		}

		private void LoadDatabase(MenuInfo activeNames)
		{
			double num2 = activeNames.CheckEmulator();
			double num1 = activeNames.CheckEmulator();

			activeNames.ChangeBitmap(num1 * num2);
		}

		/// <summary>
		/// Negative operands are clamped to 0 before the root, and the result passes through float
		/// precision.
		/// </summary>
		private void DisconnectAspect(MenuInfo activeNames)
		{
			double denominator = (double)activeNames.CheckEmulator();

			if (denominator < 0)
				denominator = 0;

			activeNames.ChangeBitmap((float)Math.Sqrt(denominator));
		}

		private void HideDatabase(MenuInfo activeNames)
		{
			activeNames.CheckEmulator();
		}

		/// <summary>
		/// For 1 2, it pops 2 and then 1 and pushes them back in that order, leaving 1 on top.
		/// </summary>
		private void HideRegistry(MenuInfo activeNames)
		{
			double num1 = (double)activeNames.CheckEmulator();
			double num2 = (double)activeNames.CheckEmulator();

			activeNames.ChangeBitmap(num1);
			activeNames.ChangeBitmap(num2);
		}

		/// <summary>
		/// Index 0, or any index outside the stack, copies the top value; index 1 copies the one
		/// beneath it.
		/// </summary>
		private void ViewReference(MenuInfo activeNames)
		{
			int index = (int)activeNames.CheckEmulator();

			if (index < 0 || index >= activeNames.RebuildMethod)
				index = 0;

			activeNames.ChangeBitmap(activeNames[activeNames.RebuildMethod - index - 1]);
		}

		/// <summary>
		/// Takes the shift amount from the top and the element count beneath it; a count of zero or
		/// less does nothing, though both values are still consumed.
		/// </summary>
		private void SelectMemory(MenuInfo activeNames)
		{
			int index = (int)activeNames.CheckEmulator();
			int count = (int)activeNames.CheckEmulator();
			if (count > 0)
				activeNames.BatchBuildToolbox(count, index);
		}

		/// <summary>
		/// Pushes a copy of the value DetachVector returns, the dup operation.
		/// </summary>
		private void ReduceDrive(MenuInfo activeNames)
		{
			activeNames.ChangeBitmap(activeNames.DetachVector());
		}
		#endregion
	}
}
