using System;
using MivaFen.LogicalStructure;
using MivaFen.Wpf;

namespace MivaFen.Graphics.FormattedContent
{
	/// <summary>
	/// Represents a container for a PDF formatted content.
	/// </summary>
	public class PdfFormattedContent
	{
		private PdfFormattedParagraphCollection m_paragraphs;

		private PdfStructureElement m_structureElement;

		private PdfFormattedParagraphBasket m_lines;

		private double m_wrapWidth;

		private bool m_isSplitPart;

		/// <summary>
		/// Creates a new instance of the PdfFormattedContent class.
		/// </summary>
		public PdfFormattedContent()
		{
			m_paragraphs = new PdfFormattedParagraphCollection();
			// A negative wrap width marks the content as unwrapped, and the dimension getters
			// throw until wrapping sets it.
			m_wrapWidth = -1.0;
		}

		/// <summary>
		/// Initializes a new instance of the PdfFormattedContent class with specified plain text.
		/// </summary>
		/// <param name="text">A text to initialize PdfFormattedContent.</param>
		public PdfFormattedContent(string text)
			: this(text, null)
		{
		}

		/// <summary>
		/// Initializes a new instance of the PdfFormattedContent class with specified plain text and font.
		/// </summary>
		/// <param name="text">A text to initialize PdfFormattedContent.</param>
		/// <param name="font">A font to use for text blocks if they are not set.</param>
		public PdfFormattedContent(string text, PdfFont font)
			: this()
		{
			if (text == null)
			{
				throw new ArgumentNullException("text");
			}
			m_paragraphs.Add(new PdfFormattedParagraph(text));
			// The font goes only on the first block of the single paragraph just added, which the
			// cast assumes is a text block.
			if (font != null)
			{
				((PdfFormattedTextBlock)m_paragraphs[0].Blocks[0]).Font = font;
			}
		}

		/// <summary>
		/// Initializes a new instance of the PdfFormattedContent class with copies of the paragraphs of another PdfFormattedContent instance. 
		/// </summary>
		/// <param name="source">A PdfFormattedContent instance whose paragraphs are to be copied. </param>
		public PdfFormattedContent(PdfFormattedContent source)
		{
			m_paragraphs = new PdfFormattedParagraphCollection();
			for (int i = 0; i < source.m_paragraphs.Count; i++)
			{
				m_paragraphs.Add(new PdfFormattedParagraph(source.m_paragraphs[i]));
			}
			// A copy starts unwrapped. Only the paragraphs are copied; the structure element and
			// lines are not.
			m_wrapWidth = -1.0;
		}

		/// <summary>
		/// Gets the collection of formatted paragraphs.
		/// </summary>
		public PdfFormattedParagraphCollection Paragraphs
		{
			get
			{
				return m_paragraphs;
			}
		}

		/// <summary>
		/// Gets or sets structure element.
		/// </summary>
		public PdfStructureElement StructureElement
		{
			get
			{
				return m_structureElement;
			}
			set
			{
				m_structureElement = value;
			}
		}

		/// <summary>
		/// Gets formatted content width.
		/// </summary>
		public double Width
		{
			get
			{
				if (m_wrapWidth < 0.0)
				{
					throw new InvalidOperationException("Text must be wrapped before getting any dimensions.");
				}
				double num = 0.0;
				int num2 = 0;
				while (num2 < m_lines.Count)
				{
					double num3 = m_lines[num2].Paragraph.LeftIndentation;
					double num4 = m_lines[num2].Paragraph.RightIndentation;
					// A justified line counts as the full wrap width, and its indentations are not
					// added.
					if (m_lines[num2].Paragraph.HorizontalAlign == PdfStringHorizontalAlign.Justified)
					{
						num = Math.Max(m_wrapWidth, num);
					}
					else
					{
						// Other lines count as their own width plus both indentations, for example
						// 80 + 10 + 5 = 95.
						num = Math.Max(m_lines[num2].Width + num3 + num4, num);
					}
					num2++;
				}
				return num;
			}
		}

		/// <summary>
		/// Gets total texts height.
		/// </summary>
		public double Height
		{
			get
			{
				if (m_wrapWidth < 0.0)
				{
					throw new InvalidOperationException("Text must be wrapped before getting any dimensions.");
				}
				double num = 0.0;
				int num2 = 0;
				while (num2 < m_lines.Count)
				{
					if (m_lines[num2].IsFirstLine)
					{
						num += m_lines[num2].Paragraph.SpacingBefore;
					}
					// The first line of the content or of a paragraph adds its natural height, and
					// spacing modes apply only between lines inside a paragraph. In Multiple mode,
					// a 12-high line with spacing 1.5 adds 18.
					if (num2 == 0 || m_lines[num2].IsFirstLine)
					{
						num += m_lines[num2].Height;
					}
					else
					{
						switch (m_lines[num2].Paragraph.LineSpacingMode)
						{
						case PdfFormattedParagraphLineSpacing.Single:
							num += m_lines[num2].Height;
							break;
						case PdfFormattedParagraphLineSpacing.Exact:
							num += m_lines[num2].Paragraph.LineSpacing;
							break;
						case PdfFormattedParagraphLineSpacing.Multiple:
							num += m_lines[num2].Height * m_lines[num2].Paragraph.LineSpacing;
							break;
						}
					}
					if (m_lines[num2].IsLastLine)
					{
						num += m_lines[num2].Paragraph.SpacingAfter;
					}
					num2++;
				}
				return num;
			}
		}

		/// <summary>
		/// Gets the heights of formatted paragraphs in the content.
		/// </summary>
		public double[] ParagraphHeights
		{
			get
			{
				if (m_wrapWidth < 0.0)
				{
					throw new InvalidOperationException("Text must be wrapped before getting any dimensions.");
				}
				double[] array = new double[m_paragraphs.Count];
				// Starts at -1 so the first line always opens slot 0. Each first line of a
				// paragraph then moves to the next slot.
				int num = -1;
				int num2 = 0;
				while (num2 < m_lines.Count)
				{
					if (m_lines[num2].IsFirstLine || num2 == 0)
					{
						num++;
						array[num] += m_lines[num2].Paragraph.SpacingBefore;
					}
					if (m_lines[num2].IsFirstLine || num2 == 0)
					{
						array[num] += m_lines[num2].Height;
					}
					else
					{
						switch (m_lines[num2].Paragraph.LineSpacingMode)
						{
						case PdfFormattedParagraphLineSpacing.Single:
							array[num] += m_lines[num2].Height;
							break;
						case PdfFormattedParagraphLineSpacing.Exact:
							array[num] += m_lines[num2].Paragraph.LineSpacing;
							break;
						case PdfFormattedParagraphLineSpacing.Multiple:
							array[num] += m_lines[num2].Height * m_lines[num2].Paragraph.LineSpacing;
							break;
						}
					}
					if (m_lines[num2].IsLastLine)
					{
						array[num] += m_lines[num2].Paragraph.SpacingAfter;
					}
					num2++;
				}
				return array;
			}
		}

		internal PdfFormattedParagraphBasket Lines
		{
			get
			{
				return m_lines;
			}
		}

		internal double WrapWidth
		{
			get
			{
				return m_wrapWidth;
			}
		}

		internal bool IsSplitPart
		{
			get
			{
				return m_isSplitPart;
			}
		}

		/// <summary>
		/// Splits a formatted content into two at specified width and height.
		/// </summary>
		/// <param name="width">A required text width in graphic units.</param>
		/// <param name="height">A required text height in graphic units.</param>
		/// <returns>PdfFormattedContent object that contains the text that fits into the bounding rectangle.</returns>
		public PdfFormattedContent SplitByBox(double width, double height)
		{
			return SplitByBox(width, height, updateParagraphs: false);
		}

		/// <summary>
		/// Splits a formatted content into two at specified width and height.
		/// </summary>
		/// <param name="width">A required text width in graphic units.</param>
		/// <param name="height">A required text height in graphic units.</param>
		/// <param name="updateParagraphs">Whether the paragraphs of this content are updated to hold only the remaining text.</param>
		/// <returns>PdfFormattedContent object that contains the text that fits into the bounding rectangle or null if there is no text.</returns>
		public PdfFormattedContent SplitByBox(double width, double height, bool updateParagraphs)
		{
			// Wraps to the box width, reusing the cached lines when the width is unchanged.
			m_lines = BuildLines(width);
			if (m_lines.Count == 0)
			{
				return null;
			}
			PdfFormattedParagraphBasket pdfFormattedParagraphBasket = new PdfFormattedParagraphBasket();
			// Counts whole lines from the top that fit in the height, stopping at the first line
			// that does not.
			int num = GetFittingLineCount(height);
			for (int i = 0; i < num; i++)
			{
				// Moves the fitting lines off the front, so this content keeps only the remainder.
				pdfFormattedParagraphBasket.Add(m_lines[0]);
				m_lines.RemoveAt(0);
			}
			if (updateParagraphs)
			{
				// Optionally rewrites the paragraphs so that a later rewrap starts from the
				// remaining text.
				UpdateParagraphs();
			}
			PdfFormattedContent pdfFormattedContent = new PdfFormattedContent();
			pdfFormattedContent.SetLines(pdfFormattedParagraphBasket, width);
			// Marks the returned piece as a split part. Its lines are already set, so it is never
			// rewrapped from paragraphs.
			pdfFormattedContent.m_isSplitPart = true;
			return pdfFormattedContent;
		}

		/// <summary>
		/// Wraps formatted text into lines according to specified bounding box width.
		/// </summary>
		/// <param name="width">A required line width in graphic units.</param>
		public void Wrap(double width)
		{
			// Rewraps only when the width differs from the cached wrap width.
			if (m_wrapWidth != width)
			{
				m_lines = BuildLines(width);
			}
		}

		/// <summary>
		/// Clears a wrapped text information.
		/// </summary>
		public void ClearWordWrapState()
		{
			// Resetting to -1 forces the next Wrap or split to rebuild the lines.
			m_wrapWidth = -1.0;
			if (m_lines != null)
			{
				m_lines.Clear();
			}
		}

		internal void SetLines(PdfFormattedParagraphBasket lines, double width)
		{
			m_lines = lines;
			m_wrapWidth = width;
		}

		private void UpdateParagraphs()
		{
			// When no lines remain, all text was consumed, so every paragraph goes.
			if (m_lines.Count == 0)
			{
				m_paragraphs.Clear();
				return;
			}
			// Drops paragraphs that were fully consumed, up to the one owning the first remaining
			// line.
			while (m_paragraphs.Count > 0 && m_paragraphs[0] != m_lines[0].Paragraph)
			{
				m_paragraphs.RemoveAt(0);
			}
			// If the remainder starts at a paragraph boundary, that paragraph is kept unchanged.
			if (m_lines[0].IsFirstLine)
			{
				return;
			}
			// Otherwise the partly consumed paragraph is replaced by a new one that holds only the
			// blocks of its remaining lines.
			PdfFormattedParagraph pdfFormattedParagraph = new PdfFormattedParagraph();
			PdfFormattedParagraph paragraph = m_lines[0].Paragraph;
			for (int i = 0; i < m_lines.Count; i++)
			{
				if (m_lines[i].Paragraph != paragraph)
				{
					break;
				}
				// Lines are moved onto the new paragraph, so the cached lines stay consistent with
				// m_paragraphs.
				m_lines[i].Paragraph = pdfFormattedParagraph;
				PdfFormattedBlockCollection pdfFormattedBlockCollection = m_lines[i].GetBlocks();
				for (int j = 0; j < pdfFormattedBlockCollection.Count; j++)
				{
					pdfFormattedParagraph.Blocks.Add(pdfFormattedBlockCollection[j]);
					PdfFormattedTextBlock pdfFormattedTextBlock = pdfFormattedBlockCollection[j] as PdfFormattedTextBlock;
					if (pdfFormattedTextBlock == null)
					{
						continue;
					}
					pdfFormattedTextBlock.SetTextDirection(paragraph.TextDirection);
					// Each block gets a trailing \r, and the last block of a line that ended in a
					// break also gets \n. Blocks already ending in \n are left alone.
					if (pdfFormattedTextBlock.Text.EndsWith("\n"))
					{
						continue;
					}
					if (!pdfFormattedTextBlock.Text.EndsWith("\r"))
					{
						pdfFormattedTextBlock.Text += "\r";
					}
					if (j == pdfFormattedBlockCollection.Count - 1 && m_lines[i].EndsWithLineBreak)
					{
						pdfFormattedTextBlock.Text += "\n";
					}
				}
			}
			// A continuation starts mid-paragraph, so it gets no first-line indent, bullet or
			// spacing before. The other settings are copied.
			pdfFormattedParagraph.FirstLineIndent = 0.0;
			pdfFormattedParagraph.Bullet = null;
			pdfFormattedParagraph.SpacingBefore = 0.0;
			pdfFormattedParagraph.LineSpacing = paragraph.LineSpacing;
			pdfFormattedParagraph.LineSpacingMode = paragraph.LineSpacingMode;
			pdfFormattedParagraph.SpacingAfter = paragraph.SpacingAfter;
			pdfFormattedParagraph.LeftIndentation = paragraph.LeftIndentation;
			pdfFormattedParagraph.RightIndentation = paragraph.RightIndentation;
			pdfFormattedParagraph.HorizontalAlign = paragraph.HorizontalAlign;
			pdfFormattedParagraph.StructureElement = paragraph.StructureElement;
			pdfFormattedParagraph.TextDirection = paragraph.TextDirection;
			if (paragraph.Bullet != null)
			{
				// The bullet width is added to the left indentation so the continued text lines up
				// where it was under the bullet.
				pdfFormattedParagraph.LeftIndentation += paragraph.Bullet.Width;
			}
			if (m_paragraphs.Count > 0)
			{
				m_paragraphs.RemoveAt(0);
			}
			// The new paragraph takes the place of the partly consumed one at the front.
			m_paragraphs.Insert(0, pdfFormattedParagraph);
		}

		internal PdfFormattedParagraphBasket BuildLines(double width)
		{
			// A zero width means reuse the previous wrap width, or 999999 when the content is
			// unwrapped, which effectively disables wrapping.
			if (width == 0.0)
			{
				if (m_wrapWidth > 0.0)
				{
					width = m_wrapWidth;
				}
				else
				{
					width = 999999.0;
				}
			}
			// With an unchanged width, the cached lines are returned, so paragraph edits made
			// after wrapping are not picked up until ClearWordWrapState.
			if (m_wrapWidth == width)
			{
				return m_lines;
			}
			m_wrapWidth = width;
			m_lines = new PdfFormattedParagraphBasket();
			// Paragraphs append their lines into one shared basket in document order.
			for (int i = 0; i < m_paragraphs.Count; i++)
			{
				m_paragraphs[i].WrapLines(width, m_lines);
			}
			return m_lines;
		}

		internal int GetFittingLineCount(double height)
		{
			double fittedHeight = 0.0;
			return GetFittingLineCount(height, out fittedHeight);
		}

		/// <summary>
		/// Heights follow the same rules as Height. fittedHeight excludes the spacing after the
		/// last fitting line.
		/// </summary>
		internal int GetFittingLineCount(double height, out double fittedHeight)
		{
			int num = 0;
			fittedHeight = 0.0;
			double num2 = 0.0;
			double num3 = 0.0;
			for (int i = 0; i < m_lines.Count; i++)
			{
				num2 = 0.0;
				if (m_lines[i].IsFirstLine)
				{
					num2 += m_lines[i].Paragraph.SpacingBefore;
				}
				if (i == 0 || m_lines[i].IsFirstLine)
				{
					num2 += m_lines[i].Height;
				}
				else
				{
					switch (m_lines[i].Paragraph.LineSpacingMode)
					{
					case PdfFormattedParagraphLineSpacing.Single:
						num2 += m_lines[i].Height;
						break;
					case PdfFormattedParagraphLineSpacing.Exact:
						num2 += m_lines[i].Paragraph.LineSpacing;
						break;
					case PdfFormattedParagraphLineSpacing.Multiple:
						num2 += m_lines[i].Height * m_lines[i].Paragraph.LineSpacing;
						break;
					}
				}
				// A line fits only if its whole height fits, and spacing after is added only after
				// this check. With a height of 30 and single-spaced 12-high lines, two lines fit
				// (24) and the third would need 36.
				if (num3 + num2 <= height)
				{
					fittedHeight = num3 + num2;
					num++;
					if (m_lines[i].IsLastLine)
					{
						num2 += m_lines[i].Paragraph.SpacingAfter;
					}
					num3 += num2;
					continue;
				}
				// Stops at the first line that does not fit, so no later, shorter line is taken
				// out of order.
				break;
			}
			return num;
		}

		/// <summary>
		/// Returns string that represents current object.
		/// </summary>
		/// <returns>A string that represents current object.</returns>
		public override string ToString()
		{
			string text = "";
			int num = 0;
			while (num < m_paragraphs.Count)
			{
				if (num > 0)
				{
					text += "";
				}
				text += m_paragraphs[num].ToString();
				num++;
			}
			return text;
		}
	}
}
