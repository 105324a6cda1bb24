using System;
using System.Linq;

using MivaFen;
using MivaFen.Graphics;
using MivaFen.Graphics.FormattedContent;
using MivaFen.Win;

namespace MivaFen.Graphics.FormattedContent
{
	/// <summary>
	/// Represents the formatted content of the PDF document that allows users to format text with font
	/// using rich text formatting options.
	/// </summary>
	public class PdfFormattedContent
	{
		/// <summary>
		/// Paragraphs are the source text. Sections are the wrapped lines built from them by
		/// WrapSections, and they are only valid for _lastMeasuredContainerWidth.
		/// </summary>
		PdfFormattedParagraphCollection _paragraphs;

		PdfFormattedContentSectionCollection _sections;
		/// <summary>
		/// A value of -1 means "not measured". Width, Height and ParagraphHeights throw until a
		/// wrap sets a real width.
		/// </summary>
		double _lastMeasuredContainerWidth;
		bool _isSplitContent;
		LogicalStructure.PdfStructureElement _structElement;
		
		/// <summary>
		/// Represents the formatted content of the PDF document that allows users to format text with font
		/// using rich text formatting options.
		/// </summary>
		public  PdfFormattedContent()
		{
			_paragraphs = new PdfFormattedParagraphCollection();
			// Starts unmeasured, so the first wrap always builds sections, whatever width it is
			// given.
			_lastMeasuredContainerWidth = -1;
		}

        
        /// <summary>
        /// Initializes a new instance of the MivaFen.Graphics.FormattedContent.PdfFormattedContent class.
        /// </summary>
        /// <param name="text">Text</param>
        public PdfFormattedContent(string text) : this(text, null)
        {
        }

	    /// <summary>
        /// Initializes a new instance of the MivaFen.Graphics.FormattedContent.PdfFormattedContent class.
        /// </summary>
        /// <param name="text">Text</param>
        /// <param name="font">Font</param>
	    public PdfFormattedContent(string text, PdfFont font) : this()
        {
            if (text == null)
                throw new ArgumentNullException("text");

            // Text that holds line breaks still becomes a single paragraph. The font, if given,
            // goes on that paragraph's first block.
            _paragraphs.Add(new PdfFormattedParagraph(text));

            if (font != null)
                ((PdfFormattedTextBlock)_paragraphs[0].Blocks[0]).Font = font;
        }

        /// <summary>
        /// Initializes a new instance of the MivaFen.Graphics.FormattedContent.PdfFormattedContent class that is a copy of the specified instance.
        /// </summary>
        /// <param name="source">Source instance to copy from.</param>
        public PdfFormattedContent(PdfFormattedContent source)
        {
            // Copies only the paragraphs. Sections, the structure element and the split flag are
            // not taken over, so the copy has to be wrapped again before it is measured.
            _paragraphs = new PdfFormattedParagraphCollection();

            for (int paragraphIndex = 0; paragraphIndex < source._paragraphs.Count; paragraphIndex++)
            {
                _paragraphs.Add(new PdfFormattedParagraph(source._paragraphs[paragraphIndex]));
            }

            _lastMeasuredContainerWidth = -1;
        }       

		/// <summary>
		/// Gets the collection of paragraphs.
		/// </summary>
		public PdfFormattedParagraphCollection Paragraphs
		{
			get
			{
				return _paragraphs;
			}
		}

		/// <summary>
		/// Gets or sets the structure element that represents logical structure information for PDF document that must be tagged.
		/// </summary>
		public LogicalStructure.PdfStructureElement StructureElement
		{ 
			set
			{
				_structElement = value;
			}
			get
			{
				return _structElement;
			}
		}		
		
		/// <summary>
		/// Gets the width of the content.
		/// </summary>
		public double Width
		{
			get
			{				
				if (_lastMeasuredContainerWidth < 0)				
					throw new InvalidOperationException("Formatted content is not measured; use SplitByBox method.");

				double width = 0;
				
				for (int sectionIndex = 0; sectionIndex < _sections.Count; sectionIndex++)
				{
					double marginLeft = _sections[sectionIndex].Part.LeftIndentation;
					double marginRight = _sections[sectionIndex].Part.RightIndentation;

					// A justified line is stretched to the container, so it counts as the full
					// measured width rather than its own text width.
					if (_sections[sectionIndex].Part.HorizontalAlign == PdfStringHorizontalAlign.Justified)
					{
						width = Math.Max(_lastMeasuredContainerWidth, width);
					}
					else
					{
						// Other alignments count the line's own width plus both indents, for
						// example 80 + 10 + 5 = 95.
						width = Math.Max(_sections[sectionIndex].Width + marginLeft + marginRight, width);
					}										
				}
				
				return width;
			}
		}

		/// <summary>
		/// Gets the height of the content.
		/// </summary>
		public double Height
		{
			get
			{
				if (_lastMeasuredContainerWidth < 0)
					throw new InvalidOperationException("Formatted content is not measured; use SplitByBox method.");

				double height = 0;
								
				for (int sectionIndex = 0; sectionIndex < _sections.Count; sectionIndex++)
				{
					// SpacingBefore applies only where a paragraph really starts. Content that
					// continues a split paragraph gets none.
					if (_sections[sectionIndex].IsNewParagraph)
						height += _sections[sectionIndex].Part.SpacingBefore;

					// The first line of the content, or of a paragraph, always counts at its
					// natural height. Line spacing only affects the lines that follow.
					if ((sectionIndex == 0) || (_sections[sectionIndex].IsNewParagraph))
					{
						height += _sections[sectionIndex].Height;
					}
					else
					{
						switch (_sections[sectionIndex].Part.LineSpacingMode)
						{
							case PdfFormattedParagraphLineSpacing.Single:
								{
									height += _sections[sectionIndex].Height;
								}
								break;

							case PdfFormattedParagraphLineSpacing.Exact:
								{
									height += _sections[sectionIndex].Part.LineSpacing;
								}
								break;

							case PdfFormattedParagraphLineSpacing.Multiple:
								{
									// Multiple scales the natural height, for example a line 10
									// high with spacing 1.5 adds 15. Exact ignores the line height
									// and adds LineSpacing itself.
									height += (_sections[sectionIndex].Height * _sections[sectionIndex].Part.LineSpacing);
								}
								break;
						}
					}

					if (_sections[sectionIndex].IsParagraphEnd)
						height += _sections[sectionIndex].Part.SpacingAfter;
				}
				
				return height;
			}
		}		

		/// <summary>
		/// Gets the array of paragraphs height.
		/// </summary>
		public double[] ParagraphHeights
		{
			get
			{
				if (_lastMeasuredContainerWidth < 0)
					throw new InvalidOperationException("Formatted content is not measured; use SplitByBox method.");

				int sectionParagraphCount = 0;

				for (int countIndex = 0; countIndex < _sections.Count; countIndex++)
				{
					if ((_sections[countIndex].IsNewParagraph) || (countIndex == 0))
						sectionParagraphCount++;
				}

				double[] paragraphHeights = new double[Math.Max(_paragraphs.Count, sectionParagraphCount)];

				int currentIndex = -1;

				for (int sectionIndex = 0; sectionIndex < _sections.Count; sectionIndex++)
				{
					// Section 0 always opens a slot, even when it continues a paragraph from an
					// earlier split. That keeps index 0 valid for content that starts
					// mid-paragraph.
					if ((_sections[sectionIndex].IsNewParagraph) || (sectionIndex == 0))
					{
						currentIndex++;
						paragraphHeights[currentIndex] += _sections[sectionIndex].Part.SpacingBefore;
					}

					if ((_sections[sectionIndex].IsNewParagraph) || (sectionIndex == 0))
					{
						paragraphHeights[currentIndex] += _sections[sectionIndex].Height;
					}
					else
					{
						switch (_sections[sectionIndex].Part.LineSpacingMode)
						{
							case PdfFormattedParagraphLineSpacing.Single:
								{
									paragraphHeights[currentIndex] += _sections[sectionIndex].Height;
								}
								break;

							case PdfFormattedParagraphLineSpacing.Exact:
								{
									paragraphHeights[currentIndex] += _sections[sectionIndex].Part.LineSpacing;
								}
								break;

							case PdfFormattedParagraphLineSpacing.Multiple:
								{
									paragraphHeights[currentIndex] += (_sections[sectionIndex].Height * _sections[sectionIndex].Part.LineSpacing);
								}
								break;
						}
					}						

					if (_sections[sectionIndex].IsParagraphEnd)
						paragraphHeights[currentIndex] += _sections[sectionIndex].Part.SpacingAfter;
				}

				return paragraphHeights;
			}
		}		

		#region Internals		

		internal PdfFormattedContentSectionCollection Sections
		{
			get
			{
				return _sections;
			}
		}

		internal double LastMeasuredContainerWidth
		{
			get
			{
				return _lastMeasuredContainerWidth;
			}
		}

		internal bool IsSplitContent
		{
			get
			{
				return _isSplitContent;
			}
		}
		
		#endregion

		#region Methods

		/// <summary>
		/// Returns a new PdfFormattedContent instance which contains the part of this formatted content that
		/// fits in the given bounding box; the rest stays in this instance.
		/// </summary>
		/// <param name="width">The width of the container.</param>
		/// <param name="height">The height of the container.</param>
		/// <returns></returns>
		public PdfFormattedContent SplitByBox(double width, double height)
		{
			// Leaves the paragraphs untouched, so only the sections reflect what remains.
			return SplitByBox(width, height, false);
		}

		/// <summary>
		/// Returns a new PdfFormattedContent instance which contains the part of this formatted content that
		/// fits in the given bounding box; the rest stays in this instance.
		/// </summary>
		/// <param name="width">The width of the container.</param>
		/// <param name="height">The height of the container.</param>
		/// <param name="updateParagraphs">Indicates whether the paragraphs of this content should be updated
		/// to hold only the remaining content. By default is false (faster); say true only if the remaining
		/// paragraphs are needed for further manipulation.</param>
		/// <returns></returns>
		public PdfFormattedContent SplitByBox(double width, double height, bool updateParagraphs)
		{			
            // Reuses the cached sections when the width is unchanged. After an earlier split they
            // hold only the lines that were left, so each call continues where the last one
            // stopped.
            _sections = WrapSections(width);
			if (_sections.Count == 0)
			{
				// Null means there is nothing left to place. A non-null result can still hold zero
				// sections when even the first line is taller than the box.
				return null;
			}			
			
			PdfFormattedContentSectionCollection currentSections = new PdfFormattedContentSectionCollection();
			
			int sectionsCount = GetFittingSectionCount(height);
			
			for (int sectionIndex = 0; sectionIndex < sectionsCount; sectionIndex++)
			{
				// Moves lines off the front one at a time, so this instance keeps exactly the
				// lines that did not fit.
				currentSections.Add(_sections[0]);
				_sections.RemoveAt(0);				
			}

			if (updateParagraphs)
			{
				UpdateParagraphs();
			}
			
			// The returned content gets sections but no paragraphs. It is meant to be drawn as
			// measured, and its ToString gives an empty string.
			PdfFormattedContent currentContent = new PdfFormattedContent();
			
			currentContent.SetSections(currentSections, width);
			currentContent._isSplitContent = true;
			
			return currentContent;
		}

		/// <summary>
		/// Wraps the text to a maximum of width pixels. 
		/// </summary>
		/// <param name="width">The width to wrap.</param>
		public void Wrap(double width)
		{
			// Skips rewrapping at the same width, so any remaining split state survives.
			if (_lastMeasuredContainerWidth == width)
			{
				return;
			}

			_sections = WrapSections(width);

		}

		/// <summary>
		/// Clear word wrap status for formatted content
		/// * invalidate wrap caches
		/// </summary>
		public void ClearWordWrapState()
		{
			// Forces the next wrap to rebuild the sections from the paragraphs, which brings back
			// content taken off by earlier splits when the paragraphs were not updated.
			_lastMeasuredContainerWidth = -1;

			if (_sections != null)
				_sections.Clear();
		}

		internal void SetSections(PdfFormattedContentSectionCollection sections, double width)
		{
			_sections = sections;
			_lastMeasuredContainerWidth = width;
		}
        
		/// <summary>
		/// Brings the paragraphs in line with the remaining sections. Paragraphs that were fully
		/// consumed are dropped. A paragraph that was cut part-way is replaced by a new one built
		/// from its remaining lines.
		/// </summary>
		private void UpdateParagraphs()
		{
			if (_sections.Count == 0)
			{
				_paragraphs.Clear();

				return;
			}

			while (_paragraphs.Count > 0)
			{
				// Compares by reference. A paragraph stays only if a remaining section still
				// points at it.
				if (_paragraphs[0] != _sections[0].Part)
				{
					_paragraphs.RemoveAt(0);
				}
				else
				{
					break;
				}
			}
			
			if (_sections[0].IsNewParagraph)
				return;
			
			PdfFormattedParagraph newParagraph = new PdfFormattedParagraph();	
		
			PdfFormattedParagraph originalParagraph = _sections[0].Part;

			int sectionIndex = 0;
			
			while (sectionIndex < _sections.Count)
			{
				if (_sections[sectionIndex].Part != originalParagraph)
				{
					break;
				}
				
				// Re-points the sections to the new paragraph, so later reference checks match the
				// paragraph list.
				_sections[sectionIndex].Part = newParagraph;
				
				PdfFormattedBlockCollection blocks = _sections[sectionIndex].GetBlocks();
				
				for (int blockIndex = 0; blockIndex < blocks.Count; blockIndex++)
				{
				    newParagraph.Blocks.Add(blocks[blockIndex]);

				    var textBlock = blocks[blockIndex] as PdfFormattedTextBlock;
				    
				    if (textBlock != null)
					{						
                        textBlock.SetTextDirection(originalParagraph.TextDirection);

					    if (!textBlock.Text.EndsWith("\n"))
					    {
					        if (!textBlock.Text.EndsWith(ObjectStateFlags._stopRead.ToString()))
					            textBlock.Text = textBlock.Text + ObjectStateFlags._stopRead.ToString();

					        if (blockIndex == blocks.Count - 1)
					        {
					            if (_sections[sectionIndex].HasLineBreak)
					            {
					                // Keeps an explicit line break of the old layout, so the
					                // rebuilt paragraph wraps the same way.
					                textBlock.Text = textBlock.Text + "\n";
					            }
					        }
					    }
					}						
				}
				
				sectionIndex++;
			}

			// The continuation is not a paragraph start, so first-line indent, bullet and spacing
			// before are cleared. Spacing after still belongs to its real end.
			newParagraph.FirstLineIndent = 0;
			newParagraph.Bullet = null;
			newParagraph.SpacingBefore = 0;
			newParagraph.LineSpacing = originalParagraph.LineSpacing;
			newParagraph.LineSpacingMode = originalParagraph.LineSpacingMode;
			newParagraph.SpacingAfter = originalParagraph.SpacingAfter;			
			newParagraph.LeftIndentation = originalParagraph.LeftIndentation;
			newParagraph.RightIndentation = originalParagraph.RightIndentation;
			newParagraph.HorizontalAlign = originalParagraph.HorizontalAlign;
			newParagraph.StructureElement = originalParagraph.StructureElement;
			newParagraph.TextDirection = originalParagraph.TextDirection;
			if (originalParagraph.Bullet != null)
				newParagraph.LeftIndentation = newParagraph.LeftIndentation + originalParagraph.Bullet.Width;
            if (_paragraphs.Count > 0)
			    _paragraphs.RemoveAt(0);

            _paragraphs.Insert(0, newParagraph);
		}

		internal PdfFormattedContentSectionCollection WrapSections(double width)
		{
			// A width of zero reuses the last measured width. Without one it falls back to the
			// fixed width 999999.
			if (width == 0)
			{
				if (_lastMeasuredContainerWidth > 0)
				{
					width = _lastMeasuredContainerWidth;
				}
				else
				{
					width = 999999;
				}
			}			
			
			if (_lastMeasuredContainerWidth == width)
			{
				return _sections;
			}
			
			_lastMeasuredContainerWidth = width;
			
			// Sections are rebuilt in paragraph order, and each paragraph appends its lines to the
			// shared collection.
			_sections = new PdfFormattedContentSectionCollection();

		    for (int i = 0; i < _paragraphs.Count; i++)
		    {
                _paragraphs[i].SplitIntoSections(width, _sections);
		    }		    
		    
			return _sections;
		}
		
		internal int GetFittingSectionCount(double height)
		{
			double currentHeight;
			
			return GetFittingSectionCount(height, out currentHeight);			
		}

		/// <summary>
		/// Counts how many leading sections fit in the given height, using the same spacing rules
		/// as Height. currentHeight is the used height without the trailing SpacingAfter.
		/// </summary>
		internal int GetFittingSectionCount(double height, out double currentHeight)
		{
			int sectionsCount = 0;
			
			currentHeight = 0;
			
			double currentSectionHeight = 0;
			double totalSectionHeight = 0;
			
			for (int sectionIndex = 0; sectionIndex < _sections.Count; sectionIndex++)
			{
				currentSectionHeight = 0;
				
				if (_sections[sectionIndex].IsNewParagraph)
					currentSectionHeight += _sections[sectionIndex].Part.SpacingBefore;

				if ((sectionIndex == 0) || (_sections[sectionIndex].IsNewParagraph))
				{
					currentSectionHeight += _sections[sectionIndex].Height;
				}
				else
				{
					switch (_sections[sectionIndex].Part.LineSpacingMode)
					{
						case PdfFormattedParagraphLineSpacing.Single:
							{
								currentSectionHeight += _sections[sectionIndex].Height;
							}
							break;

						case PdfFormattedParagraphLineSpacing.Exact:
							{
								currentSectionHeight += _sections[sectionIndex].Part.LineSpacing;
							}
							break;

						case PdfFormattedParagraphLineSpacing.Multiple:
							{
								currentSectionHeight += (_sections[sectionIndex].Height * _sections[sectionIndex].Part.LineSpacing);
							}
							break;
					}
				}				

				// Only the line itself must fit. The SpacingAfter of an accepted paragraph end is
				// added afterwards, so it never rejects that line but does count against the next
				// one. For example, with a box of 30, a line of 20 plus 5 after leaves room for a
				// following line of up to 5.
				if ((totalSectionHeight + currentSectionHeight) <= height)
				{
					currentHeight = totalSectionHeight + currentSectionHeight;
					
					sectionsCount++;
					
					if (_sections[sectionIndex].IsParagraphEnd)
						currentSectionHeight = currentSectionHeight + _sections[sectionIndex].Part.SpacingAfter;
					
					totalSectionHeight = totalSectionHeight + currentSectionHeight;
				}
				else
				{
					// Stops at the first line that does not fit, so lines are never skipped to
					// fill the gap.
					break;
				}
			}
			
			return sectionsCount;
		}

		/// <summary>
		/// Converts the main content of the object to a string where the paragraphs are separated by line breaks.
		/// </summary>
		/// <returns>The text of the content.</returns>
		public override string ToString()
		{
		    string result = "";
			
			for (int paragraphIndex = 0; paragraphIndex < _paragraphs.Count; paragraphIndex++)
			{				
				// Paragraphs are joined with a single "\n", and none is added after the last one.
				if (paragraphIndex > 0)
					result += "\n";
				
				result = result + _paragraphs[paragraphIndex].ToString();
			}
			
			return result;
		}
		#endregion
	}
}
