/*
 * Turns one glyph's charstring bytes into outline path calls. OpenXmlFile checks or remaps the
 * glyph index and fetches the bytes from the font. It runs Execute over them against a fresh
 * operand stack, applies the chosen font matrix, and stores the finished path in the returned
 * GlyphDefinition. Execute decodes operands and sends each operator byte to a helper: path helpers
 * consume operands and pass relative deltas to the path, arithmetic helpers pop and push on the
 * same stack, and subroutine and accent helpers call Execute again. The stem count is passed by
 * reference through every nested Execute call, while the subroutine depth, accent flag and
 * transient array are instance fields shared by all of them.
 */
using System;

namespace MivaFen.Render.Xamarin.Mac
{
	// A Type 2 charstring processor.
	// Type 2 charstrings are the charstrings of the Compact Font Format(CFF) fonts.
	// One of the important changes to Type 1 to Type 2 charstrings is that Type 2
	// operators are binary encoded.
	//
	// This class supports embedded CFF fonts inside PDF files. PDF files have some
	// special features, specified in the PDF32000 specification, that supports
	// charstrings specifically in PDF. The specification doesn't say much about Type
	// 2 fonts. Stem hints are skipped by this class.
	//
	// Some references:
	// CFF fonts
	// "The Type 2 Charstring Format(Adobe Technical Note #5177)" http://partners.adobe.com/public/developer/en/font/5177.Type2.pdf
	// PDF32000
	// Adobe "PDF 32000-1:2008 Document management - Portable document format - Part 1: PDF 1.7"
	// Adobe "Adobe Supplement to the ISO 32000" http://www.adobe.com/devnet/pdf/pdf_reference_archive.html
	internal class ResourceCollection
	{
		// Subroutine nesting limit of the Type 2 charstring format.
		const int MaxSubroutineNesting = 10;

		byte[] workBuffer;
		/// <summary>
		/// Source of the charstrings, subroutines, index mapping and matrices used below; set once
		/// by the constructor.
		/// </summary>
		ClientQueue font;
		/// <summary>
		/// Storage for the put and get operators. Its 64 slots belong to the instance, so stored
		/// values outlive a single glyph; a slot not yet written reads as 0 because new double
		/// arrays start zeroed.
		/// </summary>
		double[] transientArray;
		/// <summary>
		/// Number of local and global subroutine calls currently active, checked against
		/// MaxSubroutineNesting; EndChar saves it, zeroes it and restores it around accent
		/// composition.
		/// </summary>
		int subroutineDepth;
		/// <summary>
		/// True while EndChar runs the base and accent charstrings, so an endchar reached inside
		/// them does not start a second composition.
		/// </summary>
		bool composingAccent;

		internal ResourceCollection(ClientQueue font)
		{
			this.font = font;
			this.workBuffer = new byte[32];
			transientArray = new double[64];
		}

		/// <summary>
		/// Builds the outline for one glyph. The result is returned empty when the index is
		/// rejected, when no charstring is found, or when running it throws; otherwise exactly one
		/// path is added to InsertForm.
		/// </summary>
		internal Pdf.Rendering.Core.Fonts.GlyphDefinition OpenXmlFile(int glyphIndex, Pdf.Rendering.Core.ExtensibleGraphicPath path)
		{
			Pdf.Rendering.Core.Fonts.GlyphDefinition result = new Pdf.Rendering.Core.Fonts.GlyphDefinition();

			// When nextData is 65535, or when RebuildPage has no timerList, the index is only
			// range-checked against ViewDatabase; otherwise it is remapped through
			// RebuildPage.UpdateReference.
			if (this.font.SaveRegistry.nextData != 65535)
			{
				if (this.font.RebuildPage.timerList == null)
				{
					if ((glyphIndex < this.font.ViewDatabase) == false)
					{
						return result;
					}
				}
				else
				{
					// Index 0 skips both the mapping and the range check, while a nonzero index
					// that maps to 0 yields the empty result.
					if (glyphIndex != 0)
					{
						glyphIndex = this.font.RebuildPage.UpdateReference((ushort)glyphIndex);
						if (glyphIndex == 0)
						{
							return result;
						}
					}
				}
			}
			else
			{
				if ((glyphIndex < this.font.ViewDatabase) == false)
				{
					return result;
				}
			}

			byte[] buffer = this.font.OpenActivator(glyphIndex);

			if (buffer != null)
			{
				// The value returned here is what Execute receives as glyphIndex; across all
				// nested calls it is only ever used by QuoteDevice when a local subroutine is
				// fetched.
				int sid = this.font.PublishNetwork(glyphIndex);

				// Stem counter, starting at 0, that every nested Execute updates by reference so
				// hint mask lengths can be computed.
				int index = 0;
				PageStack st = new PageStack();

				path.ExtractReference();

				// A charstring that reads past its end, or any other failure while interpreting or
				// transforming, lands in the empty catch, so the caller gets a result with no
				// path.
				try
				{
					Execute(buffer, sid, st, ref index, path);

					// The registry's matrix is the default. If the first CheckBuilder entry has
					// its own matrix, fontHeader decides whether that matrix is multiplied onto a
					// new matrix built from the default or replaces the default outright.
					Pdf.Graphics.PdfMatrix cm = this.font.SaveRegistry.timerCount;

					if (this.font.CheckBuilder != null)
					{
						if (this.font.CheckBuilder.Count > 0)
						{
							TemplateProvider fr = this.font.CheckBuilder[0];

							if (fr != null && fr.timerCount != null)
							{
								if (this.font.SaveRegistry.fontHeader)
								{
									cm = new Pdf.Graphics.PdfMatrix(cm);
									cm.Multiply(fr.timerCount);
								}
								else
								{
									cm = fr.timerCount;
								}
							}
						}
					}

					// A new matrix is built from the chosen one, so ExtractDisk never receives the
					// registry's or the CheckBuilder entry's instance itself.
					Pdf.Graphics.PdfMatrix m = new Pdf.Graphics.PdfMatrix(cm);

					path.ExtractDisk(m);

					result.InsertForm.Add(path.LoadWindow());
				}
				catch
				{
				}
			}

			return result;
		}

		/// <summary>
		/// Interprets one charstring byte by byte: operand bytes are decoded and pushed, and every
		/// other byte selects an operator that works on the stack. Multi-byte operands and escape
		/// operators move i past their extra bytes. Operator codes missing from the switch are
		/// ignored without touching the stack.
		/// </summary>
		private void Execute(byte[] charString, int glyphIndex, PageStack stack, ref int hintCount, Pdf.Rendering.Core.ExtensibleGraphicPath path)
		{
			bool widthPending = true;
			int value = 0;
			double number = 0;

			for (int i = 0; i < charString.Length; i++)
			{
				value = charString[i];

				// Single-byte integer equal to the byte minus 139: byte 32 gives -107, 139 gives 0
				// and 246 gives 107.
				if (value >= 32 && value <= 246)
				{
					number = value - 139;
					stack.QuoteForm(number);
				}
				else if (value >= 247 && value <= 250)
				{
					int next = charString[i + 1];
					number = (value - 247) * 256 + next + 108;
					stack.QuoteForm(number);
					i++;
				}
				else if (value >= 251 && value <= 254)
				{
					int next = charString[i + 1];
					number = -(value - 251) * 256 - next - 108;
					stack.QuoteForm(number);
					i++;
				}
				else if (value == 255)
				{
					short integerPart = (short)((charString[i + 1] << 8) + charString[i + 2]);
					int fractionPart = (charString[i + 3] << 8) + charString[i + 4];
					number = integerPart + fractionPart / 65536f;
					stack.QuoteForm(number);
					i += 4;
				}
				else if (value == 28)
				{
					number = (short)((charString[i + 1] << 8) + charString[i + 2]);
					stack.QuoteForm(number);
					i += 2;
				}
				else
				{
					switch (value)
					{
						case 1:
							{
								ReadHorizontalStems(stack, ref hintCount, ref widthPending);
								break;
							}

						case 3:
							{
								ReadVerticalStems(stack, ref hintCount, ref widthPending);
								break;
							}

						case 4:
							{
								VerticalMoveTo(stack, path, ref widthPending);
								break;
							}

						case 5:
							{
								LineTo(stack, path);
								break;
							}

						case 6:
							{
								HorizontalLineTo(stack, path);
								break;
							}

						case 7:
							{
								VerticalLineTo(stack, path);
								break;
							}

						case 8:
							{
								CurveTo(stack, path);
								break;
							}

						case 10:
							{
								CallSubroutine(glyphIndex, stack, ref hintCount, path);
								break;
							}

						// Escape: the following byte chooses the operator, and the i++ after the
						// inner switch skips it whether or not it is recognized.
						case 12:
							{
								switch (charString[i + 1])
								{
									case 3:
										{
											And(stack);
											break;
										}

									case 4:
										{
											Or(stack);
											break;
										}

									case 5:
										{
											Not(stack);
											break;
										}

									case 9:
										{
											Abs(stack);
											break;
										}

									case 10:
										{
											Add(stack);
											break;
										}

									case 11:
										{
											Subtract(stack);
											break;
										}

									case 12:
										{
											Divide(stack);
											break;
										}

									case 14:
										{
											Negate(stack);
											break;
										}

									case 15:
										{
											Equal(stack);
											break;
										}

									case 18:
										{
											Drop(stack);
											break;
										}

									case 20:
										{
											Put(stack);
											break;
										}

									case 21:
										{
											Get(stack);
											break;
										}

									case 22:
										{
											IfElse(stack);
											break;
										}

									case 23:
										{
											RandomValue(stack);
											break;
										}

									case 24:
										{
											Multiply(stack);
											break;
										}

									case 26:
										{
											Sqrt(stack);
											break;
										}

									case 27:
										{
											Duplicate(stack);
											break;
										}

									case 28:
										{
											Exchange(stack);
											break;
										}

									case 29:
										{
											Index(stack);
											break;
										}

									case 30:
										{
											Roll(stack);
											break;
										}

									case 34:
										{
											HorizontalFlex(stack, path);
											break;
										}

									case 35:
										{
											Flex(stack, path);
											break;
										}

									case 36:
										{
											HorizontalFlex1(stack, path);
											break;
										}

									case 37:
										{
											Flex1(stack, path);
											break;
										}
								}

								i++;
								break;
							}

						case 14:
							{
								EndChar(glyphIndex, stack, ref hintCount, path);
								break;
							}

						case 18:
							{
								ReadHorizontalStems(stack, ref hintCount, ref widthPending);
								break;
							}

						// hintmask and cntrmask are followed by mask bytes whose length depends on
						// the stem count; the helper returns that length so i moves past them.
						case 19:
							{
								i += SkipHintMask(stack, ref hintCount, ref widthPending);
								break;
							}

						case 20:
							{
								i += SkipCounterMask(stack, ref hintCount, ref widthPending);
								break;
							}

						case 21:
							{
								MoveTo(stack, path, ref widthPending);
								break;
							}

						case 22:
							{
								HorizontalMoveTo(stack, path, ref widthPending);
								break;
							}

						case 23:
							{
								ReadVerticalStems(stack, ref hintCount, ref widthPending);
								break;
							}

						case 24:
							{
								CurveLine(stack, path);
								break;
							}

						case 25:
							{
								LineCurve(stack, path);
								break;
							}

						case 26:
							{
								VerticalVerticalCurveTo(stack, path);
								break;
							}

						case 27:
							{
								HorizontalHorizontalCurveTo(stack, path);
								break;
							}

						case 29:
							{
								CallGlobalSubroutine(glyphIndex, stack, ref hintCount, path);
								break;
							}

						case 30:
							{
								VerticalHorizontalCurveTo(stack, path);
								break;
							}

						case 31:
							{
								HorizontalVerticalCurveTo(stack, path);
								break;
							}
					}
				}
			}
		}

		/// <summary>
		/// Stems come in pairs, so an odd count while the width is still pending means the first
		/// operand is the width, which is removed and dropped. The remaining pairs are popped and
		/// discarded, each adding one to hintCount. With 5 operands, for example, the width is
		/// dropped and two stems are counted.
		/// </summary>
		private void ReadHorizontalStems(PageStack source, ref int hintCount, ref bool widthPending)
		{
			if (widthPending)
			{
				if (source.UpdateReference % 2 == 1)
				{
					double dx = source.ExtractDisk();
					widthPending = false;
				}
			}

			while (source.UpdateReference > 0)
			{
				hintCount = hintCount + 1;

				double dx = source.FreeAssistant();
				double dy = source.FreeAssistant();
			}
		}

		/// <summary>
		/// Follows the same width and pair rule as ReadHorizontalStems. Both vertical stem
		/// operators and the implicit stems before a mask end up here.
		/// </summary>
		private void ReadVerticalStems(PageStack source, ref int hintCount, ref bool widthPending)
		{
			if (widthPending)
			{
				if (source.UpdateReference % 2 == 1)
				{
					double dy = source.ExtractDisk();
					widthPending = false;
				}
			}

			while (source.UpdateReference > 0)
			{
				hintCount = hintCount + 1;

				double dx = source.FreeAssistant();
				double dy = source.FreeAssistant();
			}
		}

		/// <summary>
		/// Operands left on the stack before a mask are implicit vertical stems and are counted
		/// first. The mask holds one bit per stem, rounded up to whole bytes: 9 stems give (8/8)+1
		/// = 2 bytes, 8 give 1, and none give 0.
		/// </summary>
		private int SkipHintMask(PageStack source, ref int hintCount, ref bool widthPending)
		{
			int result = 0;

			if (source.UpdateReference > 0)
			{
				ReadVerticalStems(source, ref hintCount, ref widthPending);
			}

			if (hintCount > 0)
			{
				result = ((hintCount - 1) / 8) + 1;
			}

			source.BuildLine();

			return result;
		}

		/// <summary>
		/// Uses the same stem counting and byte length as SkipHintMask, then clears the stack.
		/// </summary>
		private int SkipCounterMask(PageStack source, ref int hintCount, ref bool widthPending)
		{
			int result = 0;

			if (source.UpdateReference > 0)
			{
				ReadVerticalStems(source, ref hintCount, ref widthPending);
			}

			if (hintCount > 0)
			{
				result = ((hintCount - 1) / 8) + 1;
			}

			source.BuildLine();

			return result;
		}

		/// <summary>
		/// rmoveto takes dx dy, so three operands while the width is pending mean the first is the
		/// width. The deltas are passed to the path as they are, because charstring coordinates are
		/// relative to the current point.
		/// </summary>
		private void MoveTo(PageStack source, Pdf.Rendering.Core.ExtensibleGraphicPath path, ref bool widthPending)
		{
			if (widthPending)
			{
				if (source.UpdateReference % 2 == 1)
				{
					double width = source.ExtractDisk();

					widthPending = false;
				}
			}

			double x = source.ExtractDisk();
			double y = source.ExtractDisk();

			path.RemoveQueue(x, y);

			source.BuildLine();
		}

		/// <summary>
		/// hmoveto has a single operand, so an even count (two) means the first value is a width,
		/// whatever its variable is called. The move has no vertical part.
		/// </summary>
		private void HorizontalMoveTo(PageStack source, Pdf.Rendering.Core.ExtensibleGraphicPath path, ref bool widthPending)
		{
			if (widthPending)
			{
				if (source.UpdateReference % 2 == 0)
				{
					double y = source.ExtractDisk();

					widthPending = false;
				}
			}

			double x = source.ExtractDisk();

			path.RemoveQueue(x, 0);

			source.BuildLine();
		}

		/// <summary>
		/// Same width rule as HorizontalMoveTo, but the single operand is a vertical delta.
		/// </summary>
		private void VerticalMoveTo(PageStack source, Pdf.Rendering.Core.ExtensibleGraphicPath path, ref bool widthPending)
		{
			if (widthPending)
			{
				if (source.UpdateReference % 2 == 0)
				{
					double x = source.ExtractDisk();

					widthPending = false;
				}
			}

			double y = source.ExtractDisk();

			path.RemoveQueue(0, y);

			source.BuildLine();
		}

		/// <summary>
		/// Each dx dy pair adds one line; a leftover odd value is dropped when the stack is
		/// cleared.
		/// </summary>
		private void LineTo(PageStack source, Pdf.Rendering.Core.ExtensibleGraphicPath path)
		{
			while (source.UpdateReference >= 2)
			{
				double x1 = source.ExtractDisk();
				double y1 = source.ExtractDisk();

				path.DisableMethod(x1, y1);
			}

			source.BuildLine();
		}

		/// <summary>
		/// Lines alternate horizontal and vertical. An odd count starts with a lone dx followed by
		/// dy,dx pairs, while an even count is dx,dy pairs. For example, 10 20 30 draws horizontal
		/// 10, vertical 20 and horizontal 30. Both branches consume every operand, so no clear
		/// follows.
		/// </summary>
		private void HorizontalLineTo(PageStack source, Pdf.Rendering.Core.ExtensibleGraphicPath path)
		{
			if (source.UpdateReference % 2 == 1)
			{
				double y1;
				double x1 = source.ExtractDisk();
				path.DisableMethod(x1, 0);

				while (source.UpdateReference > 0)
				{
					y1 = source.ExtractDisk();
					path.DisableMethod(0, y1);

					x1 = source.ExtractDisk();
					path.DisableMethod(x1, 0);
				}
			}
			else
			{
				while (source.UpdateReference > 0)
				{
					double x1 = source.ExtractDisk();
					path.DisableMethod(x1, 0);

					double y1 = source.ExtractDisk();
					path.DisableMethod(0, y1);
				}
			}
		}

		/// <summary>
		/// Like HorizontalLineTo, but the first value is a vertical delta and the values alternate
		/// from there.
		/// </summary>
		private void VerticalLineTo(PageStack source, Pdf.Rendering.Core.ExtensibleGraphicPath path)
		{
			if (source.UpdateReference % 2 == 1)
			{
				double y1;
				double x1 = source.ExtractDisk();
				path.DisableMethod(0, x1);

				while (source.UpdateReference > 0)
				{
					y1 = source.ExtractDisk();
					path.DisableMethod(y1, 0);

					x1 = source.ExtractDisk();
					path.DisableMethod(0, x1);
				}
			}
			else
			{
				while (source.UpdateReference > 0)
				{
					double x1 = source.ExtractDisk();
					path.DisableMethod(0, x1);

					double y1 = source.ExtractDisk();
					path.DisableMethod(y1, 0);
				}
			}
		}

		/// <summary>
		/// Each curve takes six operands: two control-point deltas and the end delta. Fewer than
		/// six left over are cleared.
		/// </summary>
		private void CurveTo(PageStack source, Pdf.Rendering.Core.ExtensibleGraphicPath path)
		{
			while (source.UpdateReference >= 6)
			{
				double x1 = source.ExtractDisk();
				double y1 = source.ExtractDisk();
				double x2 = source.ExtractDisk();
				double y2 = source.ExtractDisk();
				double x3 = source.ExtractDisk();
				double y3 = source.ExtractDisk();

				path.QuoteGroup(x1, y1, x2, y2, x3, y3);
			}

			source.BuildLine();
		}

		/// <summary>
		/// Curves are drawn while at least eight operands remain, which leaves the last two for a
		/// final line. For example, 14 operands give two curves (14, 8, 2) and then the line.
		/// </summary>
		private void CurveLine(PageStack source, Pdf.Rendering.Core.ExtensibleGraphicPath path)
		{
			while (source.UpdateReference >= 8)
			{
				double x1 = source.ExtractDisk();
				double y1 = source.ExtractDisk();
				double x2 = source.ExtractDisk();
				double y2 = source.ExtractDisk();
				double x3 = source.ExtractDisk();
				double y3 = source.ExtractDisk();

				path.QuoteGroup(x1, y1, x2, y2, x3, y3);
			}

			double x4 = source.ExtractDisk();
			double y4 = source.ExtractDisk();

			path.DisableMethod(x4, y4);

			source.BuildLine();
		}

		/// <summary>
		/// Lines are drawn while eight or more operands remain, which leaves six for one closing
		/// curve. For example, 10 operands give two lines (10, 8, 6) and then the curve.
		/// </summary>
		private void LineCurve(PageStack source, Pdf.Rendering.Core.ExtensibleGraphicPath path)
		{
			while (source.UpdateReference >= 8)
			{
				double x1 = source.ExtractDisk();
				double y1 = source.ExtractDisk();

				path.DisableMethod(x1, y1);
			}

			double x2 = source.ExtractDisk();
			double y2 = source.ExtractDisk();
			double x3 = source.ExtractDisk();
			double y3 = source.ExtractDisk();
			double x4 = source.ExtractDisk();
			double y4 = source.ExtractDisk();

			path.QuoteGroup(x2, y2, x3, y3, x4, y4);

			source.BuildLine();
		}

		/// <summary>
		/// Each group dya dxb dyb dyc draws a curve that starts and ends vertically. An odd count
		/// puts an extra dx in front, which only the first curve uses before it is reset to 0.
		/// </summary>
		private void VerticalVerticalCurveTo(PageStack source, Pdf.Rendering.Core.ExtensibleGraphicPath path)
		{
			double x1 = 0;

			if (source.UpdateReference % 2 == 1)
			{
				x1 = source.ExtractDisk();
			}

			while (source.UpdateReference >= 4)
			{
				double y1 = source.ExtractDisk();
				double x2 = source.ExtractDisk();
				double y2 = source.ExtractDisk();
				double y3 = source.ExtractDisk();

				path.QuoteGroup(x1, y1, x2, y2, 0, y3);

				x1 = 0;
			}

			source.BuildLine();
		}

		/// <summary>
		/// Each group dxa dxb dyb dxc draws a curve that starts and ends horizontally. With an odd
		/// count the first operand is the first curve's starting dy; it is held in x1, passed as
		/// the second coordinate and then reset to 0.
		/// </summary>
		private void HorizontalHorizontalCurveTo(PageStack source, Pdf.Rendering.Core.ExtensibleGraphicPath path)
		{
			double x1 = 0;

			if (source.UpdateReference % 2 == 1)
			{
				x1 = source.ExtractDisk();
			}

			while (source.UpdateReference >= 4)
			{
				double y1 = source.ExtractDisk();
				double x2 = source.ExtractDisk();
				double y2 = source.ExtractDisk();
				double x3 = source.ExtractDisk();

				path.QuoteGroup(y1, x1, x2, y2, x3, 0);

				x1 = 0;
			}

			source.BuildLine();
		}

		/// <summary>
		/// Curves alternate between starting vertically and horizontally, beginning vertically.
		/// With 4+8n or 5+8n operands one curve comes first and pairs follow; with 8n or 8n+1 there
		/// are only pairs. An odd trailing value is popped off the top just before the last curve
		/// and becomes its final cross delta. For example, 13 operands go 13, 9, 5, then pop, then
		/// the last curve. Counts of 0 and 1 give a negative first remainder in C# and reach the
		/// second branch, whose loop draws nothing; counts such as 6 match neither branch and are
		/// cleared.
		/// </summary>
		private void VerticalHorizontalCurveTo(PageStack source, Pdf.Rendering.Core.ExtensibleGraphicPath path)
		{
			int tmp = source.UpdateReference;

			if ((tmp - 4) % 8 == 0 || (tmp - 4) % 8 == 1)
			{
				double x0 = 0;

				if (tmp == 5)
				{
					x0 = source.FreeAssistant();
				}

				path.QuoteGroup(0, source.ExtractDisk(), source.ExtractDisk(), source.ExtractDisk(), source.ExtractDisk(), x0);

				while (source.UpdateReference >= 8)
				{
					path.QuoteGroup(source.ExtractDisk(), 0, source.ExtractDisk(), source.ExtractDisk(), 0, source.ExtractDisk());

					x0 = source.UpdateReference == 5 ? source.FreeAssistant() : 0;

					path.QuoteGroup(0, source.ExtractDisk(), source.ExtractDisk(), source.ExtractDisk(), source.ExtractDisk(), x0);
				}
			}
			else if (tmp % 8 == 0 || tmp % 8 == 1)
			{
				while (source.UpdateReference >= 8)
				{
					path.QuoteGroup(0, source.ExtractDisk(), source.ExtractDisk(), source.ExtractDisk(), source.ExtractDisk(), 0);

					double x0 = source.UpdateReference == 5 ? source.FreeAssistant() : 0;

					path.QuoteGroup(source.ExtractDisk(), 0, source.ExtractDisk(), source.ExtractDisk(), x0, source.ExtractDisk());
				}
			}

			source.BuildLine();
		}

		/// <summary>
		/// Mirror of VerticalHorizontalCurveTo with the axes swapped, so the first curve starts
		/// horizontally; it uses the same count forms and trailing-value rule.
		/// </summary>
		private void HorizontalVerticalCurveTo(PageStack source, Pdf.Rendering.Core.ExtensibleGraphicPath path)
		{
			int tmp = source.UpdateReference;

			if ((tmp - 4) % 8 == 0 || (tmp - 4) % 8 == 1)
			{
				double x0 = 0;

				if (tmp == 5)
				{
					x0 = source.FreeAssistant();
				}

				path.QuoteGroup(source.ExtractDisk(), 0, source.ExtractDisk(), source.ExtractDisk(), x0, source.ExtractDisk());

				while (source.UpdateReference >= 8)
				{
					path.QuoteGroup(0, source.ExtractDisk(), source.ExtractDisk(), source.ExtractDisk(), source.ExtractDisk(), 0);

					x0 = source.UpdateReference == 5 ? source.FreeAssistant() : 0;

					path.QuoteGroup(source.ExtractDisk(), 0, source.ExtractDisk(), source.ExtractDisk(), x0, source.ExtractDisk());
				}
			}
			else if (tmp % 8 == 0 || tmp % 8 == 1)
			{
				while (source.UpdateReference >= 8)
				{
					path.QuoteGroup(source.ExtractDisk(), 0, source.ExtractDisk(), source.ExtractDisk(), 0, source.ExtractDisk());

					double x0 = source.UpdateReference == 5 ? source.FreeAssistant() : 0;

					path.QuoteGroup(0, source.ExtractDisk(), source.ExtractDisk(), source.ExtractDisk(), source.ExtractDisk(), x0);
				}
			}

			source.BuildLine();
		}

		/// <summary>
		/// Draws two curves from 12 deltas; the 13th operand, the flex depth, is not used and goes
		/// with the stack clear.
		/// </summary>
		private void Flex(PageStack source, Pdf.Rendering.Core.ExtensibleGraphicPath path)
		{
			double x1 = source.ExtractDisk();
			double y1 = source.ExtractDisk();
			double x2 = source.ExtractDisk();
			double y2 = source.ExtractDisk();
			double x3 = source.ExtractDisk();
			double y3 = source.ExtractDisk();

			path.QuoteGroup(x1, y1, x2, y2, x3, y3);

			x1 = source.ExtractDisk();
			y1 = source.ExtractDisk();
			x2 = source.ExtractDisk();
			y2 = source.ExtractDisk();
			x3 = source.ExtractDisk();
			y3 = source.ExtractDisk();

			path.QuoteGroup(x1, y1, x2, y2, x3, y3);

			source.BuildLine();
		}

		/// <summary>
		/// Takes seven operands, dx1 dx2 dy2 dx3 dx4 dx5 dx6; the value read into y5 is dx6. The
		/// first curve rises by dy2 and the second applies -dy2, so the pair ends at its starting
		/// height.
		/// </summary>
		private void HorizontalFlex(PageStack source, Pdf.Rendering.Core.ExtensibleGraphicPath path)
		{
			double x1 = source.ExtractDisk();
			double x2 = source.ExtractDisk();
			double y2 = source.ExtractDisk();
			double x3 = source.ExtractDisk();
			double x4 = source.ExtractDisk();
			double x5 = source.ExtractDisk();
			double y5 = source.ExtractDisk();

			path.QuoteGroup(x1, 0, x2, y2, x3, 0);
			path.QuoteGroup(x4, 0, x5, -y2, y5, 0);

			source.BuildLine();
		}

		/// <summary>
		/// Five delta pairs plus one value d6. Whichever of the summed dx and dy is larger in
		/// magnitude takes d6 as its final delta, and the other axis gets the negated sum so it
		/// returns to its start; ties give d6 to y. For example, sums of 100 and 10 make the final
		/// delta (d6, -10).
		/// </summary>
		private void Flex1(PageStack source, Pdf.Rendering.Core.ExtensibleGraphicPath path)
		{
			double x1 = source.ExtractDisk();
			double y1 = source.ExtractDisk();
			double x2 = source.ExtractDisk();
			double y2 = source.ExtractDisk();
			double x3 = source.ExtractDisk();
			double y3 = source.ExtractDisk();
			double x4 = source.ExtractDisk();
			double y4 = source.ExtractDisk();
			double x5 = source.ExtractDisk();
			double y5 = source.ExtractDisk();

			double sum1 = x1 + x2 + x3 + x4 + x5;
			double sum2 = y1 + y2 + y3 + y4 + y5;

			double fd = source.ExtractDisk();

			double fdx = 0;
			double fdy = 0;

			if (Math.Abs(sum1) > Math.Abs(sum2))
			{
				fdx = fd;
				fdy = -sum2;
			}
			else
			{
				fdx = -sum1;
				fdy = fd;
			}

			path.QuoteGroup(x1, y1, x2, y2, x3, y3);
			path.QuoteGroup(x4, y4, x5, y5, fdx, fdy);

			source.BuildLine();
		}

		/// <summary>
		/// Takes nine operands. The final dy is -(dy1+dy2+dy5), so the second curve ends at the
		/// starting height: dy1 5, dy2 3 and dy5 -2 give -6.
		/// </summary>
		private void HorizontalFlex1(PageStack source, Pdf.Rendering.Core.ExtensibleGraphicPath path)
		{
			double x1 = source.ExtractDisk();
			double y1 = source.ExtractDisk();
			double x2 = source.ExtractDisk();
			double y2 = source.ExtractDisk();
			double x3 = source.ExtractDisk();
			double x4 = source.ExtractDisk();
			double x5 = source.ExtractDisk();
			double y5 = source.ExtractDisk();
			double x6 = source.ExtractDisk();

			path.QuoteGroup(x1, y1, x2, y2, x3, 0);
			path.QuoteGroup(x4, 0, x5, y5, x6, -(y1 + y2 + y5));

			source.BuildLine();
		}

		/// <summary>
		/// An endchar with four operands, plus an optional width, builds an accented glyph. The
		/// base charstring runs first, LoadMenu gets the accent offset, and then the accent runs on
		/// the same path and stack. hintCount is reset before the accent so its masks are sized
		/// from its own stems. Depth is zeroed so each part gets the full nesting budget, and the
		/// finally restores both fields even when an exception escapes.
		/// </summary>
		private void EndChar(int glyphIndex, PageStack stack, ref int hintCount, Pdf.Rendering.Core.ExtensibleGraphicPath path)
		{
			byte[] accent;
			byte[] baseChar;
			double offsetX;
			double offsetY;

			ReadAccentedCharacter(stack, out accent, out baseChar, out offsetX, out offsetY);

			if (accent != null && baseChar != null && !composingAccent)
			{
				int savedDepth = subroutineDepth;
				composingAccent = true;
				subroutineDepth = 0;

				try
				{
					Execute(baseChar, glyphIndex, stack, ref hintCount, path);
					path.LoadMenu(offsetX, offsetY);
					hintCount = 0;
					Execute(accent, glyphIndex, stack, ref hintCount, path);
				}
				finally
				{
					composingAccent = false;
					subroutineDepth = savedDepth;
				}
			}
		}

		/// <summary>
		/// Operands beyond four, such as a leading width, are discarded from the front, leaving adx
		/// ady bchar achar. Both codes pass through BatchBuildServer before OpenActivator fetches
		/// their charstrings; if either comes back null, EndChar draws nothing.
		/// </summary>
		private void ReadAccentedCharacter(PageStack source, out byte[] accent, out byte[] baseChar, out double offsetX, out double offsetY)
		{
			int accentCode = 0;
			int baseCode = 0;
			accent = baseChar = null;
			offsetX = offsetY = 0;

			if (source.UpdateReference >= 4)
			{
				while (source.UpdateReference >= 5)
				{
					double dummy = source.ExtractDisk();
				}

				offsetX = source.ExtractDisk();
				offsetY = source.ExtractDisk();

				baseCode = (int)source.ExtractDisk();
				accentCode = (int)source.ExtractDisk();

				accentCode = this.font.BatchBuildServer(accentCode);
				accent = this.font.OpenActivator(accentCode);

				baseCode = this.font.BatchBuildServer(baseCode);
				baseChar = this.font.OpenActivator(baseCode);
			}
		}

		/// <summary>
		/// The index is popped off the top and given, with the value Execute received, to
		/// QuoteDevice. The body runs on the same stack and path, so its operands and segments
		/// merge with the caller's. When ten levels are already active or no bytes come back, only
		/// the pop happens; the finally keeps the depth balanced if the body throws.
		/// </summary>
		private void CallSubroutine(int glyphIndex, PageStack stack, ref int hintCount, Pdf.Rendering.Core.ExtensibleGraphicPath path)
		{
			int subrIndex = (int)stack.FreeAssistant();
			byte[] bytes = this.font.QuoteDevice(glyphIndex, subrIndex, true);

			if (bytes != null && subroutineDepth < MaxSubroutineNesting)
			{
				subroutineDepth++;

				try
				{
					Execute(bytes, glyphIndex, stack, ref hintCount, path);
				}
				finally
				{
					subroutineDepth--;
				}
			}
		}

		/// <summary>
		/// Follows the same nesting rule as CallSubroutine and shares one depth counter with it,
		/// but the bytes come from DisablePage, which takes only the index.
		/// </summary>
		private void CallGlobalSubroutine(int glyphIndex, PageStack stack, ref int hintCount, Pdf.Rendering.Core.ExtensibleGraphicPath path)
		{
			int subrIndex = (int)stack.FreeAssistant();
			byte[] bytes = this.font.DisablePage(subrIndex, true);

			if (bytes != null && subroutineDepth < MaxSubroutineNesting)
			{
				subroutineDepth++;

				try
				{
					Execute(bytes, glyphIndex, stack, ref hintCount, path);
				}
				finally
				{
					subroutineDepth--;
				}
			}
		}

		/// <summary>
		/// The logical operators treat any nonzero value as true and push 1 or 0 in place of their
		/// operands.
		/// </summary>
		private void And(PageStack source)
		{
			double x1 = source.FreeAssistant();

			if (source.FreeAssistant() != 0 && x1 != 0)
			{
				source.QuoteForm(1.0);
			}
			else
			{
				source.QuoteForm(0.0);
			}
		}

		private void Or(PageStack source)
		{
			double x1 = source.FreeAssistant();

			if (source.FreeAssistant() != 0 || x1 != 0)
			{
				source.QuoteForm(1.0);
			}
			else
			{
				source.QuoteForm(0.0);
			}
		}

		private void Not(PageStack source)
		{
			if (source.FreeAssistant() != 0)
			{
				source.QuoteForm(0);
			}
			else
			{
				source.QuoteForm(1);
			}
		}

		/// <summary>
		/// Compares the two popped values exactly as doubles.
		/// </summary>
		private void Equal(PageStack source)
		{
			double a = source.FreeAssistant();

			if (source.FreeAssistant() == a)
			{
				source.QuoteForm(1);
			}
			else
			{
				source.QuoteForm(0);
			}
		}

		/// <summary>
		/// The operands are s1 s2 v1 v2 with v2 on top, so the local v1 holds the charstring's v2.
		/// s1, popped last, is pushed when the charstring's v1 &lt;= v2, and s2 otherwise; for
		/// example, 7 9 3 5 pushes 7.
		/// </summary>
		private void IfElse(PageStack source)
		{
			double v1 = source.FreeAssistant();
			double v2 = source.FreeAssistant();
			double v3 = source.FreeAssistant();
			double v4 = source.FreeAssistant();

			if (v2 <= v1)
			{
				source.QuoteForm(v4);
			}
			else
			{
				source.QuoteForm(v3);
			}
		}

		/// <summary>
		/// The index is on top with the value beneath it. An index outside 0..63 drops both without
		/// storing anything.
		/// </summary>
		private void Put(PageStack source)
		{
			int key = (int)source.FreeAssistant();
			double value = source.FreeAssistant();

			if (key >= 0 && key < transientArray.Length)
			{
				transientArray[key] = value;
			}
		}

		/// <summary>
		/// An index outside 0..63 pushes nothing, so the stack shrinks by one instead of keeping
		/// its size.
		/// </summary>
		private void Get(PageStack source)
		{
			int key = (int)source.FreeAssistant();

			if (key >= 0 && key < transientArray.Length)
			{
				source.QuoteForm(transientArray[key]);
			}
		}

		private void Abs(PageStack source)
		{
			double a = source.FreeAssistant();

			source.QuoteForm(Math.Abs(a));
		}

		private void Add(PageStack source)
		{
			double a = source.FreeAssistant();
			double b = source.FreeAssistant();

			source.QuoteForm(b + a);
		}

		/// <summary>
		/// a is the top value, so 10 3 sub pushes 10 - 3 = 7; Divide uses the same order.
		/// </summary>
		private void Subtract(PageStack source)
		{
			double a = source.FreeAssistant();
			double b = source.FreeAssistant();

			source.QuoteForm(b - a);
		}

		/// <summary>
		/// A zero divisor pushes 0 instead of an infinity or NaN; 10 4 div pushes 2.5.
		/// </summary>
		private void Divide(PageStack source)
		{
			double a = source.FreeAssistant();
			double b = source.FreeAssistant();

			if (a == 0)
			{
				source.QuoteForm(0);
			}
			else
			{
				source.QuoteForm(b / a);
			}
		}

		private void Negate(PageStack source)
		{
			double a = source.FreeAssistant();

			source.QuoteForm(-a);
		}

		/// <summary>
		/// Pushes a value in (0, 1]: a NextDouble result of 0 is replaced by 1.
		/// </summary>
		private void RandomValue(PageStack source)
		{
			double a = (float)(new Random().NextDouble());

			if (a == 0)
			{
				a = 1;
			}

			source.QuoteForm(a);
		}

		private void Multiply(PageStack source)
		{
			double a = source.FreeAssistant();
			double b = source.FreeAssistant();

			source.QuoteForm(b * a);
		}

		/// <summary>
		/// A negative operand is clamped, so it pushes 0 rather than NaN.
		/// </summary>
		private void Sqrt(PageStack source)
		{
			double a = source.FreeAssistant();

			if (a < 0)
			{
				a = 0;
			}

			source.QuoteForm((float)Math.Sqrt(a));
		}

		private void Drop(PageStack source)
		{
			double a = source.FreeAssistant();
		}

		/// <summary>
		/// Pops the top value and the one beneath it, then pushes them back in reverse order so
		/// they swap places.
		/// </summary>
		private void Exchange(PageStack source)
		{
			double a = source.FreeAssistant();
			double b = source.FreeAssistant();

			source.QuoteForm(a);
			source.QuoteForm(b);
		}

		/// <summary>
		/// After i itself is popped, copies the value i places below the top; an i below 0 or
		/// beyond the remaining count falls back to 0, which duplicates the top. For example, 5 6 7
		/// 1 index leaves a count of 3 and pushes slot 3-1-1 = 1, which holds 6.
		/// </summary>
		private void Index(PageStack source)
		{
			int a = (int)source.FreeAssistant();

			if (a < 0 || a >= source.UpdateReference)
			{
				a = 0;
			}

			source.QuoteForm(source[source.UpdateReference - a - 1]);
		}

		/// <summary>
		/// The top value is the shift and the one beneath it the element count, so n holds the
		/// shift and j the count, and SelectPage receives the count first. A count of 0 or less
		/// pops both values and changes nothing else.
		/// </summary>
		private void Roll(PageStack source)
		{
			int n = (int)source.FreeAssistant();
			int j = (int)source.FreeAssistant();

			if (j > 0)
			{
				source.SelectPage(j, n);
			}
		}

		private void Duplicate(PageStack source)
		{
			source.QuoteForm(source.CleanAspect());
		}
	}
}
