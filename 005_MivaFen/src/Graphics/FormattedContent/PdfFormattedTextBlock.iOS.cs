/*
 * Models one run of formatted text that can be measured, split at a width, cut into words, merged
 * with neighbouring runs, reordered for right-to-left text and written to a content stream. It
 * works in one of two modes. While TextBlocks is null, the run works from its own text and font.
 * Once laid-out runs are assigned, those runs drive width, trimming, reordering and writing.
 * Superscript and subscript child blocks add to the width, and every split moves them onto one
 * piece so they are counted once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using MivaFen.Graphics;
using MivaFen.Graphics.Text;
using MivaFen.Tagged;
using MivaFen.Xamarin.iOS;

namespace MivaFen.Graphics.FormattedContent
{
	/// <summary>
	/// Represents formatted text.
	/// </summary>
	public class PdfFormattedTextBlock : PdfFormattedBlock
	{
		/// <summary>
		/// Vertical offset stored and read only through BaselineOffset; no code in this class
		/// applies it.
		/// </summary>
		private double baselineOffset;
		/// <summary>
		/// Laid-out runs set through TextBlocks; null means the block is measured and written from
		/// text and font alone.
		/// </summary>
		private List<TextFileQueue> textBlocks;
		protected string text;
		private PdfFont font;
		private PdfBrush textBrush;
		private PdfBrush backgroundBrush;
		private double backgroundBaselineOffset;
		/// <summary>
		/// Child blocks attached after this block's text; their widths feed Width, and
		/// SplitIntoWords moves them onto the last word.
		/// </summary>
		private List<PdfFormattedTextBlock> superscript;
		private List<PdfFormattedTextBlock> subscript;

		/// <summary>
		/// Creates and initializes a new instance of the MivaFen.Graphics.FormattedContent.PdfFormattedTextBlock class.
		/// </summary>
		public PdfFormattedTextBlock()
			: this(string.Empty)
		{
		}

		/// <summary>
		/// Creates and initializes a new instance of the MivaFen.Graphics.FormattedContent.PdfFormattedTextBlock class.
		/// </summary>
		/// <param name="text">The string to be stored in a PdfFormattedTextBlock.</param>
		public PdfFormattedTextBlock(string text)
		{
			// Null becomes empty so that Length, Substring and Trim calls on text never meet null.
			this.text = text ?? string.Empty;
			this.font = new PdfStandardFont(PdfStandardFontFace.Helvetica, 10);
			this.textBrush = new PdfBrush(PdfRgbColor.Black);
			this.superscript = new List<PdfFormattedTextBlock>();
			this.subscript = new List<PdfFormattedTextBlock>();
		}

		/// <summary>
		/// Creates and initializes a new instance of the MivaFen.Graphics.FormattedContent.PdfFormattedTextBlock class.
		/// </summary>
		/// <param name="text">The string to be stored in a PdfFormattedTextBlock.</param>
		/// <param name="font">The font to be used for the text.</param>
		public PdfFormattedTextBlock(string text, PdfFont font)
		{
			this.text = text ?? string.Empty;
			// Unlike the Font setter, this accepts a null font; Ascent, Descent and Width then
			// give 0 for the text and WriteContent writes nothing.
			this.font = font;
			this.textBrush = new PdfBrush(PdfRgbColor.Black);
			this.superscript = new List<PdfFormattedTextBlock>();
			this.subscript = new List<PdfFormattedTextBlock>();
		}

		/// <summary>
		/// Font, brushes, action and structure element are shared references. The script lists are
		/// new lists holding the same child blocks, so clearing a copy's lists leaves the source's
		/// lists intact. The runs and baselineOffset are not copied, so a copy starts in plain-text
		/// mode.
		/// </summary>
		internal PdfFormattedTextBlock(PdfFormattedTextBlock copy)
		{
			this.text = copy.Text;
			this.font = copy.Font;
			this.textBrush = copy.TextColor;
			this.backgroundBrush = copy.BackgroundColor;
			this.backgroundBaselineOffset = copy.backgroundBaselineOffset;
			this.action = copy.Action;
			this.StructureElement = copy.StructureElement;
			this.superscript = new List<PdfFormattedTextBlock>();
			this.superscript.AddRange(copy.Superscript);
			this.subscript = new List<PdfFormattedTextBlock>();
			this.subscript.AddRange(copy.Subscript);
		}

		internal override double Descent
		{
			get
			{
				if (font == null)
				{
					return 0;
				}

				return font.Descent;
			}
		}

		internal override double Ascent
		{
			get
			{
				if (font == null)
				{
					return 0;
				}

				return font.Ascent;
			}
		}

		/// <summary>
		/// Invisible runs are skipped, and only the wider script set counts: text 40, superscripts
		/// 6 + 4 = 10 and subscript 8 give 40 + max(10, 8) = 50.
		/// </summary>
		internal override double Width
		{
			get
			{
				double value = 0;

				if (textBlocks == null)
				{
					if (font != null && text != null)
					{
						value = font.ComputeTextWidth(text);
					}
				}
				else
				{
					for (int i = 0; i < textBlocks.Count; i++)
					{
						if (textBlocks[i].Compose != PdfObjectTable.invisibleNodes)
						{
							value += textBlocks[i].ComputeWidth(true);
						}
					}
				}

				value += Math.Max(SuperscriptWidth, SubscriptWidth);

				return value;
			}
		}

		internal double SuperscriptWidth
		{
			get
			{
				double value = 0;

				for (int i = 0; i < superscript.Count; i++)
				{
					value += superscript[i].Width;
				}

				return value;
			}
		}

		/// <summary>
		/// Ascent minus 0.65 times the tallest superscript ascent: Ascent 8 and child ascent 6 give
		/// 8 − 3.9 = 4.1; with no superscripts the result equals Ascent.
		/// </summary>
		internal double SuperscriptOffset
		{
			get
			{
				double value = 0;
				int i = 0;

				while (i < superscript.Count)
				{
					value = Math.Max(superscript[i].Ascent, value);
					i++;
				}

				return Ascent - 0.65 * value;
			}
		}

		internal double SubscriptWidth
		{
			get
			{
				double value = 0;
				int i = 0;

				while (i < subscript.Count)
				{
					value += subscript[i].Width;
					i++;
				}

				return value;
			}
		}

		/// <summary>
		/// Depends only on the children: the tallest subscript ascent 6 gives −1.8, and no
		/// subscripts gives 0.
		/// </summary>
		internal double SubscriptOffset
		{
			get
			{
				double value = 0;
				int i = 0;

				while (i < subscript.Count)
				{
					value = Math.Max(subscript[i].Ascent, value);
					i++;
				}

				return -0.3 * value;
			}
		}

		internal override double BaselineOffset
		{
			get
			{
				return baselineOffset;
			}

			set
			{
				baselineOffset = value;
			}
		}

		/// <summary>
		/// True as soon as the text holds a space anywhere, so "a b" counts as whitespace; empty
		/// text gives false.
		/// </summary>
		internal override bool IsWhitespace
		{
			get
			{
				for (int i = 0; i < text.Length; i++)
				{
					if (text[i] == ' ')
					{
						return true;
					}
				}

				return false;
			}
		}

		internal List<TextFileQueue> TextBlocks
		{
			get
			{
				return textBlocks;
			}

			set
			{
				textBlocks = value;
			}
		}

		/// <summary>
		/// Gets or sets the text.
		/// </summary>
		public string Text
		{
			get
			{
				return text;
			}

			set
			{
				text = value ?? string.Empty;
			}
		}

		/// <summary>
		/// Gets or sets the font.
		/// </summary>
		public PdfFont Font
		{
			get
			{
				return font;
			}

			set
			{
				if (value == null)
				{
					// Null is rejected here, though the two-argument constructor allows it.
					throw new ArgumentNullException(SelectionResolver.NavigateProcess(89831));
				}

				font = value;
			}
		}

		/// <summary>
		/// Gets or sets the text color.
		/// </summary>
		public PdfBrush TextColor
		{
			get
			{
				return textBrush;
			}

			set
			{
				textBrush = value;
			}
		}

		/// <summary>
		/// Gets or sets the background color.
		/// </summary>
		public PdfBrush BackgroundColor
		{
			get
			{
				return backgroundBrush;
			}

			set
			{
				backgroundBrush = value;
			}
		}

		/// <summary>
		/// Gets or sets the background baseline offset.
		/// </summary>
		public double BackgroundBaselineOffset
		{
			get
			{
				return backgroundBaselineOffset;
			}

			set
			{
				backgroundBaselineOffset = value;
			}
		}

		/// <summary>
		/// Gets the superscript.
		/// </summary>
		public List<PdfFormattedTextBlock> Superscript
		{
			get
			{
				return superscript;
			}
		}

		/// <summary>
		/// Gets the subscript.
		/// </summary>
		public List<PdfFormattedTextBlock> Subscript
		{
			get
			{
				return subscript;
			}
		}

		/// <summary>
		/// Returns a System.String that represents the current MivaFen.Graphics.FormattedContent.PdfFormattedTextBlock.
		/// </summary>
		/// <returns>A System.String that represents the current MivaFen.Graphics.FormattedContent.PdfFormattedTextBlock.</returns>
		public override string ToString()
		{
			return text;
		}

		/// <summary>
		/// Script lists are cleared so they are not repeated on every piece cut from one block;
		/// Substring throws if start or length falls outside the text.
		/// </summary>
		internal virtual PdfFormattedTextBlock CreateSubBlock(int start, int length)
		{
			PdfFormattedTextBlock textBlock = new PdfFormattedTextBlock(this)
			{
				Text = this.Text.Substring(start, length)
			};

			textBlock.Superscript.Clear();
			textBlock.Subscript.Clear();

			return textBlock;
		}

		/// <summary>
		/// Adds character widths one at a time and cuts before the first character that would pass
		/// maxWidth. With widths of 5 and maxWidth 12 on "abcd", the offset grows 5, 10, then 15
		/// &gt; 12, so the index is 2. The result is "ab" without scripts and "cd" keeping them. If
		/// every character fits, the result is just this block. With runs present or no font,
		/// {null, this} is returned. A first character wider than maxWidth gives an empty first
		/// piece.
		/// </summary>
		internal virtual PdfFormattedTextBlock[] SplitAtWidth(double maxWidth)
		{
			PdfFormattedTextBlock[] results = null;
			double offset = 0;

			if (textBlocks == null)
			{
				if (font != null && text != null)
				{
					int index = 0;

					for (; index < text.Length; index++)
					{
						double charWidth = font.ComputeTextWidth(text[index].ToString());

						if (offset + charWidth > maxWidth)
						{
							break;
						}

						offset += charWidth;
					}

					if (index < text.Length)
					{
						PdfFormattedTextBlock textBlock1 = new PdfFormattedTextBlock(this);
						textBlock1.Text = this.Text.Substring(0, index);
						textBlock1.Superscript.Clear();
						textBlock1.Subscript.Clear();

						PdfFormattedTextBlock textBlock2 = new PdfFormattedTextBlock(this);
						textBlock2.Text = this.Text.Substring(index);

						results = new PdfFormattedTextBlock[2] { textBlock1, textBlock2 };
					}
					else
					{
						results = new PdfFormattedTextBlock[1] { this };
					}
				}
			}

			if (results == null)
			{
				results = new PdfFormattedTextBlock[2] { null, this };
			}

			return results;
		}

		/// <summary>
		/// Only the first run is trimmed alongside the text.
		/// </summary>
		internal void TrimStart(char[] trimChars)
		{
			text = text.TrimStart(trimChars);

			if (textBlocks != null)
			{
				if (textBlocks.Count > 0)
				{
					textBlocks[0].TrimStart(trimChars);
				}
			}
		}

		/// <summary>
		/// After trimming the text, runs are dropped from the end while the last one reports
		/// IsWhitespace.
		/// </summary>
		internal void TrimEnd(char[] trimChars)
		{
			text = text.TrimEnd(trimChars);

			if (textBlocks != null)
			{
				if (textBlocks.Count > 0)
				{
					while (textBlocks.Count > 0)
					{
						if (!textBlocks[textBlocks.Count - 1].IsWhitespace)
						{
							break;
						}

						textBlocks.RemoveAt(textBlocks.Count - 1);
					}
				}
			}
		}

		/// <summary>
		/// Acts only for right-to-left with runs present. It rebuilds text, not the runs list, by
		/// walking the runs backwards. Right-to-left runs are appended in that reversed order.
		/// Within a group of other runs, each earlier run is inserted before the group's first
		/// entry, so the group keeps its forward order. Runs A, B (left-to-right) and C
		/// (right-to-left) give C, then B, then A inserted before B: text "CAB".
		/// </summary>
		internal void ReorderText(PdfTextDirection direction)
		{
			if (textBlocks != null)
			{
				if (direction == PdfTextDirection.RightToLeft)
				{
					List<string> segments = new List<string>();
					TextFileQueue last = null;
					int lastRightToLeft = -1;

					for (int i = textBlocks.Count - 1; i >= 0; i--)
					{
						if (textBlocks[i].TextDirection == PdfTextDirection.RightToLeft)
						{
							segments.Add(textBlocks[i].Text);
						}
						else
						{
							if (last == null || last.TextDirection == PdfTextDirection.RightToLeft)
							{
								segments.Add(textBlocks[i].Text);
								lastRightToLeft = segments.Count - 1;
							}
							else
							{
								segments.Insert(lastRightToLeft, textBlocks[i].Text);
							}
						}

						last = textBlocks[i];
					}

					StringBuilder sb = new StringBuilder();

					for (int i = 0; i < segments.Count; i++)
					{
						sb.Append(segments[i]);
					}

					text = sb.ToString();
				}
			}
		}

		/// <summary>
		/// Each word runs from start through its separator: following spaces are included, plus a
		/// newline if one ends them. For "ab  cd", the separator at 2 skips to 'c' at 4, steps back
		/// to 3 and gives "ab  ". The search then finds nothing, so the rest gives "cd", and
		/// setting index to start ends the loop. Empty pieces, such as after a trailing space, are
		/// dropped.
		/// </summary>
		internal List<PdfFormattedTextBlock> SplitIntoWords(PdfTextDirection direction)
		{
			List<PdfFormattedTextBlock> segments = new List<PdfFormattedTextBlock>();
			PdfFormattedTextBlock previous = null;
			int start = 0;
			int index = -1;

			// The text is normalized with two replacements before the search, and the words are
			// cut from a script-free copy carrying the normalized text.
			string formattedText = text.Replace(SelectionResolver.NavigateProcess(75000), "");
			formattedText = formattedText.Replace(SelectionResolver.NavigateProcess(25676), SelectionResolver.NavigateProcess(18973));

			PdfFormattedTextBlock original = CreateSubBlock(0, this.Text.Length);
			original.Text = formattedText;

			char[] separator = new char[] { ' ', '\n' };

			while (start != index)
			{
				index = formattedText.IndexOfAny(separator, start);

				if (index == -1)
				{
					previous = original.CreateSubBlock(start, formattedText.Length - start);
					index = start;
				}
				else
				{
					while (index < formattedText.Length && (formattedText[index] == ' '))
					{
						index++;
					}

					if (index >= formattedText.Length || formattedText[index] != '\n')
					{
						index--;
					}

					previous = original.CreateSubBlock(start, index - start + 1);
					start = index + 1;
				}

				if (previous.Text.Length > 0)
				{
					segments.Add(previous);
				}
			}

			// All scripts go onto the final word so they follow the whole text.
			if (segments.Count > 0)
			{
				for (int i = 0; i < this.superscript.Count; i++)
				{
					segments[segments.Count - 1].Superscript.Add(this.superscript[i]);
				}

				for (int i = 0; i < this.subscript.Count; i++)
				{
					segments[segments.Count - 1].Subscript.Add(this.subscript[i]);
				}
			}

			return segments;
		}

		/// <summary>
		/// Font, brushes and action are compared by reference. Merging also needs no scripts on
		/// this block and no superscripts on the other block. A link never merges, even if
		/// everything else matches.
		/// </summary>
		internal override bool CanCombine(PdfFormattedBlock other)
		{
			bool merge = false;

			PdfFormattedTextBlock textBlock = other as PdfFormattedTextBlock;

			if (textBlock != null)
			{
				merge = font == textBlock.Font
					&& textBrush == textBlock.TextColor
					&& backgroundBrush == textBlock.BackgroundColor
					&& action == textBlock.Action
					&& superscript.Count == 0
					&& subscript.Count == 0
					&& textBlock.superscript.Count == 0;
			}

			if (other is PdfLink)
			{
				merge = false;
			}

			return merge;
		}

		/// <summary>
		/// Runs are appended only when both blocks have them; a block without runs stays in
		/// plain-text mode with the joined text.
		/// </summary>
		internal override void Combine(PdfFormattedBlock other)
		{
			PdfFormattedTextBlock textBlock = other as PdfFormattedTextBlock;

			if (textBlock != null)
			{
				if (textBlocks != null)
				{
					if (textBlock.TextBlocks != null)
					{
						textBlocks.AddRange(textBlock.TextBlocks);
					}
				}

				text += textBlock.Text;

				superscript.AddRange(textBlock.superscript);
				subscript.AddRange(textBlock.subscript);
			}
		}

		/// <summary>
		/// Returns true when laid-out runs were written, and false when the text was encoded
		/// directly or, with no font, nothing was written.
		/// </summary>
		internal override bool WriteContent(System.IO.Stream stream, byte[] fontContent, byte[] destination, double justifyWidth)
		{
			// With runs, justification spreads leftover width over the whitespace runs.
			// justifyWidth 100, visible width 88 and 3 whitespace runs give a spacing of 4 after
			// each. justifyWidth then drops to 0 so the runs are not justified again. With no
			// whitespace runs, the original value is passed to every run instead.
			if (textBlocks != null)
			{
				double spacing = 0;
				int index = 0;
				int last = textBlocks.Count - 1;

				if (justifyWidth > 0)
				{
					int whitespaceCount = 0;
					double width = 0;

					for (int i = index; i <= last; i++)
					{
						if (textBlocks[i].Compose != PdfObjectTable.invisibleNodes)
						{
							if (textBlocks[i].IsWhitespace)
							{
								whitespaceCount++;
							}

							width += textBlocks[i].ComputeWidth(true);
						}
					}

					if (whitespaceCount > 0)
					{
						spacing = (justifyWidth - width) / whitespaceCount;
						justifyWidth = 0;
					}
				}

				for (int i = index; i <= last; i++)
				{
					if (textBlocks[i].Compose != PdfObjectTable.invisibleNodes)
					{
						// When a run's UpdateEntry returns false, the position still advances by
						// that run's width so later runs do not overlap it.
						if (!textBlocks[i].UpdateEntry(stream, fontContent, destination, justifyWidth))
						{
							FileManager.DeviceSetInline(stream, textBlocks[i].ComputeWidth(true), 0);
						}

						if (textBlocks[i].IsWhitespace && spacing > 0)
						{
							FileManager.DeviceSetInline(stream, spacing, 0);
						}
					}
				}

				return true;
			}

			if (font == null)
			{
				return false;
			}

			byte[] content;

			// Without runs, the whole text is encoded in the font's own encoding, using the
			// justified form when a positive width is given.
			if (justifyWidth > 0)
			{
				content = font.EncodeJustifiedText(text, justifyWidth, font.Encoding);
			}
			else
			{
				content = font.EncodeText(text, font.Encoding);
			}

			FileManager.WriteBytes(stream, content);

			return false;
		}
	}
}
