using System;
using System.Collections.Generic;
using System.Text;
using MivaFen.Graphics.Text;
using MivaFen.LogicalStructure;
using MivaFen.Wpf;

namespace MivaFen.Graphics.FormattedContent
{
	/// <summary>
	/// Represents a formatted paragraph.
	/// </summary>
	public class PdfFormattedParagraph
	{
		PdfFormattedBlockCollection blocks;
		PdfStringHorizontalAlign pdfHorizontalAlign;
		PdfFormattedParagraphLineSpacing lineSpacingMode;
		double lineSpacing;
		double spacingBefore;
		double spacingAfter;
		double firstLineIndent;
		double leftIndentation;
		double rightIndentation;
		bool forceLongWordsWrap;
		PdfFormattedBlock bullet;
		PdfStructureElement structureElement;

		PdfBrush backgroundColor;
		double backgroundBaselineOffset;

		PdfTextDirection textDirection;

		/// <summary>
		/// Initializes a new instance of the PdfFormattedParagraph class.
		/// </summary>
		public PdfFormattedParagraph()
		{
			blocks = new PdfFormattedBlockCollection();

			pdfHorizontalAlign = PdfStringHorizontalAlign.Left;
			lineSpacingMode = PdfFormattedParagraphLineSpacing.Single;
		}

		/// <summary>
		/// Initializes a new instance of the PdfFormattedParagraph class with the specified string.
		/// </summary>
		public PdfFormattedParagraph(string text)
			: this()
		{
			blocks.Add(new PdfFormattedTextBlock(text));
		}

		/// <summary>
		/// Initializes a new instance of the PdfFormattedParagraph class with the specified string and PdfFont object.
		/// </summary>
		public PdfFormattedParagraph(string text, PdfFont font)
			: this()
		{
			blocks.Add(new PdfFormattedTextBlock(text, font));
		}

		/// <summary>
		/// Initializes a new instance of the PdfFormattedParagraph class with the specified blocks.
		/// </summary>
		public PdfFormattedParagraph(params PdfFormattedBlock[] blocks)
			: this()
		{
			if (blocks == null)
				throw new ArgumentNullException("blocks");

			for (int i = 0; i < blocks.Length; i++)
			{
				if (blocks[i] != null)
					this.blocks.Add(blocks[i]);
			}
		}

		/// <summary>
		/// Initializes a new instance of the PdfFormattedParagraph class copying it from another PdfFormattedParagraph.
		/// </summary>
		public PdfFormattedParagraph(PdfFormattedParagraph source)
			: this()
		{
			if (source == null)
				throw new ArgumentNullException("source");

			pdfHorizontalAlign = source.pdfHorizontalAlign;
			lineSpacingMode = source.lineSpacingMode;
			lineSpacing = source.lineSpacing;
			spacingBefore = source.spacingBefore;
			spacingAfter = source.spacingAfter;
			firstLineIndent = source.firstLineIndent;
			leftIndentation = source.leftIndentation;
			rightIndentation = source.rightIndentation;
			forceLongWordsWrap = source.forceLongWordsWrap;
			bullet = source.bullet;
			backgroundColor = source.backgroundColor;
			backgroundBaselineOffset = source.backgroundBaselineOffset;
			textDirection = source.textDirection;

			for (int i = 0; i < source.Blocks.Count; i++)
			{
				if (source.Blocks[i] != null)
					blocks.Add(source.Blocks[i]);
			}
		}

		/// <summary>
		/// Gets PdfFormattedBlockCollection object that represents content formatted blocks.
		/// </summary>
		public PdfFormattedBlockCollection Blocks
		{
			get
			{
				return blocks; 
			}
		}

		/// <summary>
		/// Gets or sets PdfStringHorizontalAlign enumeration value that represents the alignment of paragraph blocks.
		/// The default value is PdfStringHorizontalAlign.Left.
		/// </summary>
		public PdfStringHorizontalAlign HorizontalAlign
		{
			get
			{
				return pdfHorizontalAlign;
			}

			set
			{
				pdfHorizontalAlign = value;
			}
		}

		/// <summary>
		/// Gets or sets PdfFormattedParagraphLineSpacing enumeration value that represents the line space mode.
		/// The default value is PdfFormattedParagraphLineSpacing.Single.
		/// </summary>
		public PdfFormattedParagraphLineSpacing LineSpacingMode
		{
			get
			{
				return lineSpacingMode;
			}

			set
			{
				lineSpacingMode = value;
			}
		}

		/// <summary>
		/// Gets or sets a double value that represents the line space.
		/// </summary>
		public double LineSpacing
		{
			get
			{
				return lineSpacing;
			}

			set
			{
				lineSpacing = value;
			}
		}

		/// <summary>
		/// Gets or sets a double value that represents the space before paragraph.
		/// The default value is 0.0.
		/// </summary>
		public double SpacingBefore
		{
			get
			{
				return spacingBefore;
			}

			set
			{
				spacingBefore = value;
			}
		}

		/// <summary>
		/// Gets or sets a double value that represents the space after paragraph.
		/// The default value is 0.0.
		/// </summary>
		public double SpacingAfter
		{
			get
			{
				return spacingAfter;
			}

			set
			{
				spacingAfter = value;
			}
		}

		/// <summary>
		/// Gets or sets a double value that represents the first line indent.
		/// </summary>
		public double FirstLineIndent
		{
			get
			{
				return firstLineIndent;
			}

			set
			{
				firstLineIndent = value;
			}
		}

		/// <summary>
		/// Gets or sets a double value that represents the left indentation.
		/// </summary>
		public double LeftIndentation
		{
			get
			{
				return leftIndentation;
			}

			set
			{
				leftIndentation = value;
			}
		}

		/// <summary>
		/// Gets or sets a double value that represents the right indentation.
		/// </summary>
		public double RightIndentation
		{
			get
			{
				return rightIndentation;
			}

			set
			{
				rightIndentation = value;
			}
		}

		/// <summary>
		/// Gets or sets the value that indicates if paragraph should force wrapping long words.
		/// </summary>
		public bool ForceLongWordsWrap
		{
			get
			{
				return forceLongWordsWrap;
			}

			set
			{
				forceLongWordsWrap = value;
			}
		}

		/// <summary>
		/// Gets or sets PdfFormattedBlock that represents bullet of paragraph block.
		/// </summary>
		public PdfFormattedBlock Bullet
		{
			get
			{
				return bullet;
			}

			set
			{
				if (bullet != null)
					bullet.ToggleQueue = false;

				bullet = value;

				if (bullet != null)
					bullet.ToggleQueue = true;
			}
		}

		/// <summary>
		/// Gets or sets PdfStructureElement that represents document structure element.
		/// </summary>
		public PdfStructureElement StructureElement
		{
			get
			{
				return structureElement;
			}

			set
			{
				structureElement = value;
			}
		}

		/// <summary>
		/// Gets or sets PdfBrush that represents background color of the formatted paragraph.
		/// </summary>
		public PdfBrush BackgroundColor
		{
			get
			{
				return backgroundColor;
			}

			set
			{
				backgroundColor = value;
			}
		}

		/// <summary>
		/// Gets or sets a double value that represents the distance, in text space units, of formatted paragraph background baseline offset.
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
		/// Gets or sets a PdfTextDirection value that determines direction of texts of the formatted paragraph.
		/// </summary>
		public PdfTextDirection TextDirection
		{
			get
			{
				return textDirection;
			}

			set
			{
				textDirection = value;
			}
		}

		/// <summary>
		/// True when at least one text block's text, in its font, needs the direction-aware layout
		/// path.
		/// </summary>
		internal bool OpenDevice
		{
			get
			{
				for (int i = 0; i < blocks.Count; i++)
				{
					PdfFormattedTextBlock textBlock = blocks[i] as PdfFormattedTextBlock;

					if (textBlock != null)
					{
						if (TextFileToken.CopyDevice(textBlock.Text, textBlock.Font))
						{
							return true;
						}
					}
				}

				return false;
			}
		}

		/// <summary>
		/// Returns a string that represents the current object.
		/// </summary>
		/// <returns>A string that represents the current object.</returns>
		public override string ToString()
		{
			StringBuilder stringBuilder = new StringBuilder();

			for (int i = 0; i < blocks.Count; i++)
			{
				stringBuilder.Append(blocks[i].ToString());
			}

			return stringBuilder.ToString();
		}

		/// <summary>
		/// Lays the paragraph out into line builders. startX is the full available width. Every
		/// builder made here is added to builders, and the first line is marked with ToggleAspect.
		/// </summary>
		internal void OpenToolbar(double startX, BitmapEditor builders)
		{
			EmulatorSite builder = new EmulatorSite();
			List<AssemblyOptions> listOfDecals = null;
			// Text that needs direction handling is split into direction runs, and the builder
			// type is chosen by paragraph direction. Otherwise each split block starts its own
			// candidate line.
			if (OpenDevice)
			{
				if (this.textDirection == PdfTextDirection.LeftToRight)
				{
					builder = new BitmapStack();
				}
				else
				{
					builder = new RegistryScope();
				}

				listOfDecals = this.HideDialog();
			}
			else
			{
				listOfDecals = this.SaveQueue();
			}
			double width = startX;
			double actualLineWidth = width;
			bool firstLine = true;
			AssemblyOptions prevLine = null;

			builders.Add(builder);
			builder.CopyDevice = this;
			builder.ToggleAspect = true;

			// Example: width 500, left indent 20, right indent 30, bullet 15 gives 435 for the
			// text, then 435 - firstLineIndent for the first line.
			width -= this.leftIndentation + this.rightIndentation;

			if (this.bullet != null)
			{
				width -= this.bullet.EditToolbar;
				builder.ReplaceFile(this.bullet);
			}

			actualLineWidth = width;

			// A positive firstLineIndent narrows the first line. A negative one (a hanging indent)
			// instead widens the later lines.
			if (this.firstLineIndent >= 0)
			{
				actualLineWidth -= this.firstLineIndent;
			}

			builder.CloneDevice = actualLineWidth;

			firstLine = true;

			// With no pieces the paragraph still makes one line holding the first block, or an
			// empty text block. The cast assumes blocks[0] is a text block.
			if (listOfDecals.Count == 0)
			{
				PdfFormattedTextBlock textBlock = (this.blocks.Count > 0) ? (PdfFormattedTextBlock)this.blocks[0] : new PdfFormattedTextBlock("");

				builder.ReplaceFile(textBlock);
				builder.HideDialog = true;

				return;
			}

			bool pNewLine = false;

			for (int i = 0; i < listOfDecals.Count; i++)
			{
				prevLine = listOfDecals[i];

				// A new line starts when the piece doesn't fit, unless it is the first piece,
				// blank, or only a line break, or when the previous piece ended with "\r\n".
				if ((prevLine.EditToolbar > actualLineWidth && i > 0 && prevLine.UncheckDirectory != "" && prevLine.UncheckDirectory != "\r\n") || pNewLine)
				{
					builder = builder.GenerateMenuItem();
					builders.Add(builder);
					builder.CopyDevice = this;
					actualLineWidth = width;
					if (this.firstLineIndent < 0)
					{
						actualLineWidth += this.firstLineIndent;
					}

					builder.CloneDevice = actualLineWidth;
				}

				if (prevLine.EditToolbar > actualLineWidth)
				{
					// A piece wider than a whole line is only split while the current line is
					// still empty, and only when ForceLongWordsWrap is set. Otherwise it stays
					// whole and runs past the width.
					if (builder.CloneDevice == actualLineWidth && this.ForceLongWordsWrap)
					{
						listOfDecals.RemoveAt(i);

						AssemblyOptions[] newLines = prevLine.CopyDevice(actualLineWidth);

						// The split pieces go back in reverse so they land at i in their original
						// order, and the loop goes on with the first piece.
						for (int j = newLines.Length - 1; j >= 0; j--)
						{
							listOfDecals.Insert(i, newLines[j]);
						}

						prevLine = newLines[0];
					}
				}

				PdfFormattedTextBlock firstBlock = prevLine.SelectStore[0];

				PdfFormattedTextBlock lastBlock = prevLine.SelectStore[prevLine.SelectStore.Count - 1];

				pNewLine = lastBlock.Text.EndsWith("\r\n");

				// Trailing whitespace is trimmed off the paragraph's last piece, and leading
				// whitespace off its first.
				if (i == listOfDecals.Count - 1)
				{
					lastBlock.ResolveSolution(new char[] { '\r', '\n', ' ', '\t' });
				}

				if (firstLine)
				{
					firstBlock.ReduceDisk(new char[] { '\r', '\n', ' ', '\t' });
				}

				actualLineWidth -= prevLine.EditToolbar;

				firstLine = false;

				builder.CopyDevice = this;

				for (int j = 0; j < prevLine.SelectStore.Count; j++)
				{
					builder.ReplaceFile(prevLine.SelectStore[j]);
				}

				builder.SaveQueue = pNewLine;
			}

			builder.HideDialog = true;

			PdfFormattedBlockCollection existingItems = null;

			for (int i = 0; i < builders.Count; i++)
			{
				builders[i].EnableContext();

				builders[i].ShowDockingPane();

				// Each line's leftover width is spread over the blocks that allow it, in
				// proportion to their own width. Example: leftover 100 after fixed blocks,
				// stretchable widths 30 and 10 give 75 and 25.
				builders[i].ToggleQueue = EmulatorSite.BuildPartition(builders[i], startX);

				actualLineWidth = builders[i].CloneDevice;

				existingItems = builders[i].EditToolbar;

				if (existingItems.Count > 0)
				{
					((PdfFormattedTextBlock)existingItems[existingItems.Count - 1]).ResolveSolution(new char[] { '\r', '\n', ' ', '\t' });

					bool[] progress = new bool[existingItems.Count];

					//equalize blocks width
					double complete = 0;

					int firstIndex = 0;

					if (builders[i].ToggleAspect)
					{
						// On the first line the bullet keeps its natural width and is left out of
						// the sharing.
						if (builders[i].CopyDevice.Bullet != null)
						{
							firstIndex = 1;

							builders[i].EditToolbar[0].DeletePath = builders[i].EditToolbar[0].EditToolbar;
						}
					}

					for (int j = firstIndex; j < existingItems.Count; j++)
					{
						progress[j] = existingItems[j].OpenDevice;

						if (!progress[j])
						{
							actualLineWidth -= existingItems[j].EditToolbar;
						}
						else
						{
							complete += existingItems[j].EditToolbar;
						}
					}

					for (int j = firstIndex; j < existingItems.Count; j++)
					{
						if (progress[j])
						{
							// If no block stretches, this branch never runs. If the stretchable
							// blocks add up to 0 wide, the division gives NaN or infinity.
							existingItems[j].DeletePath = actualLineWidth * (existingItems[j].EditToolbar / complete);
						}
						else
						{
							existingItems[j].DeletePath = existingItems[j].EditToolbar;
						}
					}
				}
			}
		}

		/// <summary>
		/// Splits each block by the paragraph direction into pieces, one line candidate per piece.
		/// Every block must be a text block, or the cast gives null.
		/// </summary>
		internal List<AssemblyOptions> SaveQueue()
		{
			List<AssemblyOptions> lines = new List<AssemblyOptions>();

			for (int i = 0; i < this.blocks.Count; i++)
			{
				List<PdfFormattedTextBlock> splittedTextBlocks = (this.blocks[i] as PdfFormattedTextBlock).SelectFunction(this.textDirection);
				if (splittedTextBlocks.Count > 0)
				{
					int firstTextBlockIndex = 0;

					if (lines.Count > 0)
					{
						string lastString = lines[lines.Count - 1].SelectStore[lines[lines.Count - 1].SelectStore.Count - 1].Text;

						bool lastIsSpace = lastString.EndsWith(" ") || lastString.EndsWith("\t");

						string firstString = splittedTextBlocks[0].Text;

						bool firstIsSpace = firstString.StartsWith(" ") || firstString.StartsWith("\t") || firstString.StartsWith("\r\n");

						// Two pieces with no space or line break between them are kept on one
						// candidate, so a word made of several blocks is never split across lines.
						if (!lastIsSpace && !firstIsSpace)
						{
							lines[lines.Count - 1].SelectStore.Add(splittedTextBlocks[0]);

							firstTextBlockIndex++;
						}
					}

					for (int j = firstTextBlockIndex; j < splittedTextBlocks.Count; j++)
					{
						AssemblyOptions line = new AssemblyOptions();

						lines.Add(line);

						line.SelectStore.Add(splittedTextBlocks[j]);
					}
				}
			}

			return lines;
		}

		internal bool ToggleAspect
		{
			get
			{
				for (int i = 0; i < this.blocks.Count; i++)
				{
					if (this.blocks[i].Action != null)
						return true;
				}

				return false;
			}
		}

		internal List<AssemblyOptions> HideDialog()
		{
			SplitTextRuns();

			return BuildRunLines();
		}

		private void SplitTextRuns()
		{
			for (int i = 0; i < this.blocks.Count; i++)
			{
				PdfFormattedTextBlock textBlock = this.blocks[i] as PdfFormattedTextBlock;

				if (textBlock != null)
				{
					TextFileToken scriptAndStyle = TextFileToken.HideDialog(textBlock.Text, textBlock.Font, this.textDirection);

					textBlock.ToggleSelection = scriptAndStyle.CheckBuilder();

					// For right-to-left paragraphs the runs are reversed as a whole, then each
					// group of adjacent left-to-right runs is reversed back, so those groups keep
					// their reading order.
					if (scriptAndStyle is StoreDesigner && this.textDirection == PdfTextDirection.RightToLeft)
					{
						List<TextFileToken> scriptAndStyles = textBlock.ToggleSelection;

						scriptAndStyles.Reverse();

						for (int j = 0; j < scriptAndStyles.Count; j++)
						{
							if (scriptAndStyles[j].OpenToolbar == PdfTextDirection.LeftToRight)
							{
								int stop = j + 1;

								while (stop < scriptAndStyles.Count && scriptAndStyles[stop].OpenToolbar == PdfTextDirection.LeftToRight)
								{
									stop++;
								}
								int count = stop - j;

								if (count > 1)
								{
									scriptAndStyles.Reverse(j, count);
								}

								// Skips past the group just handled, so it is not reversed a
								// second time.
								j = j + count - 1;
							}
						}
					}
				}
			}

			// The bullet gets the same run splitting so that a right-to-left bullet lines up with
			// the text.
			PdfFormattedTextBlock textBlock2 = this.bullet as PdfFormattedTextBlock;

			if (textBlock2 != null)
			{
				TextFileToken scriptAndStyle = TextFileToken.HideDialog(textBlock2.Text, textBlock2.Font, this.textDirection);

				textBlock2.ToggleSelection = scriptAndStyle.CheckBuilder();

				if (scriptAndStyle is StoreDesigner && this.textDirection == PdfTextDirection.RightToLeft)
				{
					List<TextFileToken> scriptAndStyles = textBlock2.ToggleSelection;

					scriptAndStyles.Reverse();

					for (int j = 0; j < scriptAndStyles.Count; j++)
					{
						if (scriptAndStyles[j].OpenToolbar == PdfTextDirection.LeftToRight)
						{
							int stop = j + 1;

							while (stop < scriptAndStyles.Count && scriptAndStyles[stop].OpenToolbar == PdfTextDirection.LeftToRight)
							{
								stop++;
							}
							int count = stop - j;

							if (count > 1)
							{
								scriptAndStyles.Reverse(j, count);
							}

							j = j + count - 1;
						}
					}
				}
			}
		}

		/// <summary>
		/// Makes one line candidate per direction run. Each candidate is a copy of its block with
		/// only that run's text and a single run.
		/// </summary>
		List<AssemblyOptions> BuildRunLines()
		{
			List<AssemblyOptions> lines = new List<AssemblyOptions>();

			for (int i = 0; i < this.blocks.Count; i++)
			{
				PdfFormattedTextBlock textBlock = this.blocks[i] as PdfFormattedTextBlock;

				if (textBlock != null)
				{
					List<TextFileToken> scriptAndStyles = textBlock.ToggleSelection;
					for (int j = 0; j < scriptAndStyles.Count; j++)
					{
						PdfFormattedTextBlock block = new PdfFormattedTextBlock(textBlock);

						block.Text = scriptAndStyles[j].SaveQueue;
						block.ToggleSelection = new List<TextFileToken>();
						block.ToggleSelection.Add(scriptAndStyles[j]);

						AssemblyOptions line = new AssemblyOptions();
						line.SelectStore.Add(block);

						lines.Add(line);
					}
				}
			}

			return lines;
		}
	}
}
