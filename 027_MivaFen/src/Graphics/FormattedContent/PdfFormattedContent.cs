/*
 * Holds paragraphs and turns them into wrapped lines for a width, then measures those lines or
 * splits them by height. WrapIt builds one shared line collection by having each paragraph append
 * its lines, and caches the result by width. A wrappedWidth of -1 means unwrapped, and Width,
 * Height and ParagraphHeights throw until Wrap, SplitByBox or SetWrapping has run. SplitByBox
 * wraps, counts the lines that fit with FitLines, and moves them into a new content object,
 * keeping the rest here. Height, ParagraphHeights and FitLines use the same per-line spacing rule.
 */
using System;
using System.Linq;
using MivaFen.LogicalStructure;

namespace MivaFen.Graphics.FormattedContent
{
	/// <summary>
	/// Defines format content.
	/// </summary>
	public class PdfFormattedContent
	{
		#region Private fields
		PdfFormattedParagraphCollection paragraphs;
		
		PdfStructureElement structureElement;
		#endregion
		
		#region Constructors
		/// <summary>
		/// Initializes new instance of PdfFormattedContent.
		/// </summary>
		public PdfFormattedContent()
		{
			paragraphs = new PdfFormattedParagraphCollection();
			// -1 marks the content as unwrapped; the measuring getters check for a negative value.
			wrappedWidth = -1;
		}
		
		/// <summary>
		/// Initializes new instance of PdfFormattedContent with specified text.
		/// </summary>
		/// <param name="text"></param>
		public PdfFormattedContent(string text)
			: this(text, null)
		{
		}
		
		/// <summary>
		/// Initializes new instance of PdfFormattedContent with specified text and font.
		/// </summary>
		/// <param name="text"></param>
		/// <param name="font"></param>
		public PdfFormattedContent(string text, PdfFont font)
			: this()
		{
			if (text == null)
			{
				throw new ArgumentNullException("text");
			}
			
			this.paragraphs.Add(new PdfFormattedParagraph(text));
			
			// The font goes onto the first block of the single paragraph just added; a null font
			// leaves that block unchanged.
			if (font != null)
			{
				(this.paragraphs[0].Blocks[0] as PdfFormattedTextBlock).Font = font;
			}
		}

		/// <summary>
		/// Initializes new instance of PdfFormattedContent by copying specified source.
		/// </summary>
		/// <param name="source"></param>
		public PdfFormattedContent(PdfFormattedContent source)
		{
			this.paragraphs = new PdfFormattedParagraphCollection();
			
			// Each paragraph is copied through its copy constructor; the structure element is not
			// copied.
			for(int i = 0; i < source.paragraphs.Count;i++ )
			{
				this.paragraphs.Add(new PdfFormattedParagraph(source.paragraphs[i]));
			}
			
			// The copy starts unwrapped with no lines, so it must be wrapped before it is
			// measured.
			this.wrappedWidth = -1;
		}
		
		#endregion
		
		/// <summary>
		/// Paragraph collection.
		/// </summary>
		public PdfFormattedParagraphCollection Paragraphs 
		{
			get { return this.paragraphs; }
		}
		
		/// <summary>
		/// Structure element.
		/// </summary>
		public PdfStructureElement StructureElement 
		{
			get { return this.structureElement; }
			set { this.structureElement = value; }
		}
		
		/// <summary>
		/// Returns wrapped width.
		/// </summary>
		public double Width
		{

			get
			{
				if(wrappedWidth < 0)
				{
				throw new InvalidOperationException("Format must be wrapped first.");
			}
				
			double width = 0;
			double indent;
			double rightIndent;
			
			for(int i= 0; i < wrappedLines.Count; i++)
			{
				indent = wrappedLines[i].Paragraph.LeftIndentation;
				rightIndent =  wrappedLines[i].Paragraph.RightIndentation;
				
				// A justified line counts as the full wrapped width because it is stretched to
				// that width; other lines add both indents, so a 120-wide line with indents 10 and
				// 5 gives 135. With no lines the result is 0.
				if(wrappedLines[i].Paragraph.HorizontalAlign == PdfStringHorizontalAlign.Justified)
				{
					width = Math.Max(wrappedWidth, width);
				}
				else
				{
					width = Math.Max(wrappedLines[i].Width + indent + rightIndent, width);
				}
			}
				
				return width;
			}

		}
		
		/// <summary>
		/// Returns wrapped height.
		/// </summary>
		public double Height
		{
			get
			{
				if(wrappedWidth < 0)
				{
				throw new InvalidOperationException("Format must be wrapped first.");
			}
				
			double height = 0;
				
			for(int i= 0; i < wrappedLines.Count; i++)
			{
				if(wrappedLines[i].StartParagraph)
				{
					height += wrappedLines[i].Paragraph.SpacingBefore;
				}
				
				// The first line overall and the first line of each paragraph add their own
				// height; later lines follow the paragraph's mode, for example Multiple with
				// LineSpacing 1.5 on a 12-high line adds 18, while Exact adds LineSpacing whatever
				// the line height.
				if(i == 0 || wrappedLines[i].StartParagraph)
				{
					height += wrappedLines[i].Height;
				}
				else
				{
					switch(wrappedLines[i].Paragraph.LineSpacingMode)
					{
						case PdfFormattedParagraphLineSpacing.Single:
							height += wrappedLines[i].Height;
							break;
						
						case PdfFormattedParagraphLineSpacing.Exact:
							height += wrappedLines[i].Paragraph.LineSpacing;
							break;
							
						case PdfFormattedParagraphLineSpacing.Multiple:
							height += wrappedLines[i].Height * wrappedLines[i].Paragraph.LineSpacing;
							break;
							
						default:
							break;
					}
				}
				
				if(wrappedLines[i].EndParagraph)
				{
					height += wrappedLines[i].Paragraph.SpacingAfter;
				}
			}
				
				return height;
			}
		}
		
		/// <summary>
		/// Returns wrapped paragraph heights.
		/// </summary>
		public double[] ParagraphHeights
		{
			get
			{
				if(wrappedWidth < 0)
				{
				throw new InvalidOperationException("Format must be wrapped first.");
			}
				
			// A piece returned by SplitByBox has lines but no paragraphs, so slots are also
			// counted from the lines.
			int lineSlotCount = 0;
			for(int i = 0; i < wrappedLines.Count; i++)
			{
				if(wrappedLines[i].StartParagraph || i == 0) { lineSlotCount++; }
			}
				
			// Entries stay 0 for paragraphs that produced no lines, so the array can be longer
			// than the number of filled slots.
			double[] heights = new double[Math.Max(paragraphs.Count, lineSlotCount)];
				
			int paragraphIndex = -1;
				
			for(int i= 0; i < wrappedLines.Count; i++)
			{
				// The first line opens slot 0 even when it continues a paragraph, and it adds that
				// paragraph's SpacingBefore as well.
				if(wrappedLines[i].StartParagraph || i == 0)
				{
					paragraphIndex ++;
					heights[paragraphIndex] += wrappedLines[i].Paragraph.SpacingBefore;
				}
				
				if(wrappedLines[i].StartParagraph || i == 0)
				{
					heights[paragraphIndex] += wrappedLines[i].Height;
				}
				else
				{
					switch(wrappedLines[i].Paragraph.LineSpacingMode)
					{
						case PdfFormattedParagraphLineSpacing.Single:
							heights[paragraphIndex] += wrappedLines[i].Height;
							break;
						
						case PdfFormattedParagraphLineSpacing.Exact:
							heights[paragraphIndex] += wrappedLines[i].Paragraph.LineSpacing;
							break;
							
						case PdfFormattedParagraphLineSpacing.Multiple:
							heights[paragraphIndex] += wrappedLines[i].Height * wrappedLines[i].Paragraph.LineSpacing;
							break;
							
						default:
							break;
					}
				}
				
				if(wrappedLines[i].EndParagraph)
				{
					heights[paragraphIndex] += wrappedLines[i].Paragraph.SpacingAfter;
				}
			}
				
				return heights;
			}
		}
		
		#region Content fitting
		/// <summary>
		/// Wraps the format.
		/// </summary>
		/// <param name="width">Width of the content box.</param>
		public void Wrap(double width)
		{
			// The same width returns without rewrapping, so after editing paragraphs call
			// ClearWordWrapState first or the old lines stay.
			if(wrappedWidth == width)
			{
				return;
			}
			
			wrappedLines = WrapIt(width);
		}
		#endregion

		/// <summary>
		/// Gets current wrapped width.
		/// </summary>
		internal double WrappedWidth
		{
			get { return wrappedWidth; }
		}

		/// <summary>
		/// Gets value indicating whether format was wrapped by splitting.
		/// </summary>
		internal bool Wrapped
		{
			get { return wrapped; }
		}

		/// <summary>
		/// Splits content by box with specified height.
		/// </summary>
		/// <param name="width"></param>
		/// <param name="height"></param>
		/// <returns>Returns formatted content, which doesn't fit in the box.</returns>
		public PdfFormattedContent SplitByBox(double width, double height)
		{
			return SplitByBox(width, height, false);
		}

		/// <summary>
		/// Splits content by box with specified height.
		/// </summary>
		/// <param name="width"></param>
		/// <param name="height"></param>
		/// <param name="updateParagraphs"></param>
		/// <returns></returns>
		public PdfFormattedContent SplitByBox(double width, double height, bool updateParagraphs)
		{
			// WrapIt reuses the cached lines when the width matches, so after an earlier split at
			// this width the remaining lines are what gets split again.
			this.wrappedLines = WrapIt(width);
			
			if(wrappedLines.Count == 0)
			{
				return null;
			}
			
			PdfFormattedLineCollection newLines = new PdfFormattedLineCollection();
			
			int i = FitLines(height);
			for(int j = 0; j < i; j ++)
			{
				// FitLines counts from the front, so the first i lines move from the head into
				// newLines. If even the first line is too tall, i is 0 and the returned content
				// has no lines.
				newLines.Add(wrappedLines[0]);
				wrappedLines.RemoveAt(0);
			}
			
			if(updateParagraphs)
			{
				// This rebuilds paragraphs so that they describe only the lines left here.
				UpdateParagraphs();
			}
		
		PdfFormattedContent newContent = new PdfFormattedContent();
			// The returned content gets lines but no paragraphs, and the width is set so its
			// getters work; wrapped marks it as a split result.
			newContent.SetWrapping(newLines, width);
			newContent.wrapped = true;
			return newContent;
		}
		
		#region Private methods
		void UpdateParagraphs()
		{
			// No lines remain, so every paragraph was moved out.
			if(wrappedLines.Count == 0)
			{
				paragraphs.Clear();
				
				return;
			}
			
			// Drops leading paragraphs that were fully moved out, stopping at the one that owns
			// the first remaining line; this relies on paragraphs being in the same order as their
			// lines.
			while(paragraphs.Count > 0)
			{
				if(paragraphs[0] != wrappedLines[0].Paragraph)
				{
					paragraphs.RemoveAt(0);
				}
				else
				{
					break;
				}
			}
			
			if(wrappedLines[0].StartParagraph)
			{
				// no need to update paragraphs
				return;
			}
			
			// The remainder starts partway through a paragraph, so a new paragraph is built from
			// the blocks of that paragraph's remaining lines.
			PdfFormattedParagraph paragraph = new PdfFormattedParagraph();
			
			PdfFormattedParagraph oldParagraph = wrappedLines[0].Paragraph;
			
			for(int i = 0; i < wrappedLines.Count; i++)
			{
				// Stops at the first line that belongs to a later paragraph.
				if(wrappedLines[i].Paragraph != oldParagraph)
				{
					break;
				}
				
				// switch to new paragraph with old parameters
				wrappedLines[i].Paragraph = paragraph;
				
				PdfFormattedBlockCollection blocks = wrappedLines[i].GetBlocks();
				
				for(int j =0; j < blocks.Count; j++)
				{
					paragraph.Blocks.Add(blocks[j]);
					
					PdfFormattedTextBlock textBlock = blocks[j] as PdfFormattedTextBlock;
					
					if(textBlock != null)
					{
						// make all fitted blocks natural writing direction
						textBlock.SetTextDirection(oldParagraph.TextDirection);
						
							// if not terminated, then make terminaion blank
						if(!textBlock.Text.EndsWith(Environment.NewLine))
						{
							
							// Appending a space keeps words from adjacent lines apart when their
							// blocks are joined into one paragraph.
							if(!textBlock.Text.EndsWith(" "))
							{
							textBlock.Text = textBlock.Text + " ";
						}
						
							// Only the last block of the paragraph's final line gets the newline.
							if(j == blocks.Count - 1)
							{
								// when needed, then terminate it with new line char
								if(wrappedLines[i].EndParagraph)
								{
									textBlock.Text = textBlock.Text + Environment.NewLine;
								}
							}
						}
					}
				}
			}
			
			// The new paragraph continues text that is already under way, so first-line indent,
			// bullet and spacing before are reset; the other layout values carry over.
			paragraph.FirstLineIndent = 0;
			paragraph.Bullet = null;
			
			paragraph.SpacingBefore = 0;
			paragraph.LineSpacing = oldParagraph.LineSpacing;
			paragraph.LineSpacingMode = oldParagraph.LineSpacingMode;			
			paragraph.SpacingAfter = oldParagraph.SpacingAfter;
			
			paragraph.LeftIndentation = oldParagraph.LeftIndentation;
			paragraph.RightIndentation = oldParagraph.RightIndentation;
			
			paragraph.HorizontalAlign = oldParagraph.HorizontalAlign;
			
			paragraph.StructureElement = oldParagraph.StructureElement;
			
			paragraph.TextDirection = oldParagraph.TextDirection;
			
			if(oldParagraph.Bullet != null)
			{
				// The bullet is dropped, so its width goes into the left indent instead: an indent
				// of 20 with a 15-wide bullet becomes 35.
				paragraph.LeftIndentation += oldParagraph.Bullet.Width;
			}
			
			if(paragraphs.Count > 0)
			{
				// remove first paragraph because we already have paragraph
				paragraphs.RemoveAt(0);
			}
			
			// insert paragraph
			paragraphs.Insert(0, paragraph);
		}
		#endregion
		
		bool wrapped;
		
		#region Internals
		/// <summary>
		/// Clears the word wrap state.
		/// </summary>
		public void ClearWordWrapState()
		{
			// -1 forces the next Wrap or WrapIt to rebuild the lines, and it makes the getters
			// throw until that happens.
			wrappedWidth = -1;
			
			if(wrappedLines != null)
			{
				wrappedLines.Clear();
			}
		}
		
		PdfFormattedLineCollection wrappedLines;
		
		double wrappedWidth;
		
		internal void SetWrapping(PdfFormattedLineCollection lines, double width)
		{
			// The lines are taken as given and are not checked against this content's paragraphs;
			// SplitByBox uses this for the piece it returns.
			this.wrappedLines = lines;
			this.wrappedWidth = width;
		}
		
		internal PdfFormattedLineCollection WrappedLines
		{
			get { return wrappedLines; }
		}

		internal PdfFormattedLineCollection WrapIt(double width)
		{
			// A width of 0 means reuse the last wrapped width, or 999999 when the content has
			// never been wrapped.
			if(width == 0)
			{
				if(wrappedWidth > 0)
				{
					width = wrappedWidth;
				}
				else
				{
					width = 999999;
				}
			}
			
			if(wrappedWidth == width)
			{
				return wrappedLines;
			}
			
			wrappedWidth = width;
			wrappedLines = new PdfFormattedLineCollection();
			
			for(int i = 0; i < paragraphs.Count; i++)
			{
				// Every paragraph appends into the same collection, so lines keep paragraph order.
				paragraphs[i].Wrap(width, wrappedLines);
			}
			
			return wrappedLines;
		}

		internal int FitLines(double height)
		{
			double totalheight = 0;
			return FitLines(height, out totalheight);
		}

		internal int FitLines(double height, out double totalHeight)
		{
			// Sums line heights by the same rules as Height and stops at the first line that would
			// overflow. For example, with height 30 and 12-high single-spaced lines and no
			// paragraph spacing, lines give 12 and 24, and the third would reach 36, so 2 is
			// returned.
			totalHeight = 0;
			int totalLines = 0;
			
			double lineHeight = 0;
			double currentHeight = 0;
			for(int i = 0; i < wrappedLines.Count; i++)
			{
				lineHeight = 0;
				
				if(wrappedLines[i].StartParagraph)
				{
					lineHeight += wrappedLines[i].Paragraph.SpacingBefore;
				}
				
				if(i == 0 || wrappedLines[i].StartParagraph)
				{
					lineHeight += wrappedLines[i].Height;
				}
				else
				{
					switch(wrappedLines[i].Paragraph.LineSpacingMode)
					{
						case PdfFormattedParagraphLineSpacing.Single:
							lineHeight += wrappedLines[i].Height;
							break;
						
						case PdfFormattedParagraphLineSpacing.Exact:
							lineHeight += wrappedLines[i].Paragraph.LineSpacing;
							break;
							
						case PdfFormattedParagraphLineSpacing.Multiple:
							lineHeight += wrappedLines[i].Height * wrappedLines[i].Paragraph.LineSpacing;
							break;
					}
				}
				
				// fit on the page
				if(currentHeight + lineHeight > height)
				{	
					break;
				}
				
				// update current height
				totalHeight = currentHeight + lineHeight;
				// totalHeight is set before SpacingAfter is added, so a fitted line's spacing
				// after is not counted in it and does not have to fit, but it does push later
				// lines down.
				totalLines++;
				
				if(wrappedLines[i].EndParagraph)
				{
					lineHeight += wrappedLines[i].Paragraph.SpacingAfter;
				}
				
				currentHeight = currentHeight + lineHeight;
			}
			
			return totalLines;
		}
		#endregion
		
		/// <summary>
		/// Returns string representation of the content.
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			string text = "";
			
			for(int i= 0; i < paragraphs.Count;i++)
			{
				if(i > 0)
				{
					// Paragraphs are joined with newlines, with none at the end; no paragraphs
					// gives an empty string.
					text += Environment.NewLine;
				}
				
				text += paragraphs[i].ToString();
			}
			
			return text;
		}
	}
}
