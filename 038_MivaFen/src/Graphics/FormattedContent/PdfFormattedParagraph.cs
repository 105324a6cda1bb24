using MivaFen.Graphics.Text;
using System;
using System.Collections.Generic;
using System.Text;
using MivaFen.LogicalStructure;
using MivaFen.Xamarin.Mac;

namespace MivaFen.Graphics.FormattedContent
{
	/// <summary>
	/// A class that represents a paragraph with formatted content.
	/// </summary>
	public class PdfFormattedParagraph
	{
		PdfFormattedBlockCollection formattedBlocks;

		PdfStringHorizontalAlign horizontalAlign;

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

		MivaFen.Graphics.Text.PdfTextDirection textDirection;

		/// <summary>
		/// Initializes a new instance of the <see cref="PdfFormattedParagraph"/> class.
		/// </summary>
		public PdfFormattedParagraph()
		{
			formattedBlocks = new PdfFormattedBlockCollection();
			horizontalAlign = PdfStringHorizontalAlign.Left;
			lineSpacingMode = PdfFormattedParagraphLineSpacing.Single;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="PdfFormattedParagraph"/> class with the specified text.
		/// </summary>
		public PdfFormattedParagraph(string text)
			: this()
		{
			formattedBlocks.Add(new PdfFormattedTextBlock(text));
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="PdfFormattedParagraph"/> class with the specified text and font.
		/// </summary>
		public PdfFormattedParagraph(string text, PdfFont font):this()
		{
			formattedBlocks.Add(new PdfFormattedTextBlock(text, font));
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="PdfFormattedParagraph"/> class with the formatted blocks collection.
		/// </summary>
		public PdfFormattedParagraph(params PdfFormattedBlock[] blocks)
			: this()
		{
			if (blocks == null)
				throw new ArgumentNullException("blocks");

			for (int i = 0; i < blocks.Length; i++)
				if (blocks[i] != null)
					formattedBlocks.Add(blocks[i]);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="PdfFormattedParagraph"/> class by using specified block.
		/// </summary>
		public PdfFormattedParagraph(PdfFormattedParagraph source)
			: this()
		{
			if (source == null)
				throw new ArgumentNullException("source");

			this.horizontalAlign = source.horizontalAlign;
			this.lineSpacingMode = source.lineSpacingMode;
			this.lineSpacing = source.lineSpacing;
			this.spacingBefore = source.spacingBefore;
			this.spacingAfter = source.spacingAfter;
			this.firstLineIndent = source.firstLineIndent;
			this.leftIndentation = source.leftIndentation;
			this.rightIndentation = source.rightIndentation;
			this.forceLongWordsWrap = source.forceLongWordsWrap;
			// The bullet and the blocks are shared with the source rather than copied; structure
			// element, background and text direction are not taken over.
			this.bullet = source.bullet;

			for (int i = 0; i < source.Blocks.Count; i++)
				if(source.Blocks[i] != null)
					formattedBlocks.Add(source.Blocks[i]);
		}

		/// <summary>
		/// Gets the collection of formatted blocks.
		/// </summary>
		public PdfFormattedBlockCollection Blocks
		{
			get { return formattedBlocks; }
		}

		/// <summary>
		/// Gets or sets the horizontal alignment of formatted paragraph.
		/// </summary>
		public PdfStringHorizontalAlign HorizontalAlign
		{
			get { return horizontalAlign; }
			set { this.horizontalAlign = value; }
		}

		/// <summary>
		/// Gets or sets line spacing mode of formatted paragraph.
		/// </summary>
		public PdfFormattedParagraphLineSpacing LineSpacingMode
		{
			get { return lineSpacingMode; }
			set { lineSpacingMode = value; }
		}

		/// <summary>
		/// Get or sets line spacing. This property is used only when <see cref="LineSpacingMode"/> property is set to <see cref="PdfFormattedParagraphLineSpacing.Fixed"/>.
		/// </summary>
		public double LineSpacing
		{
			get { return lineSpacing; }
			set { lineSpacing = value;}
		}
		/// <summary>
		/// Gets or sets spacing before paragraph.
		/// </summary>
		public double SpacingBefore
		{
			get { return spacingBefore; }
			set { spacingBefore = value; }
		}
		/// <summary>
		/// Gets or sets spacing after paragraph.
		/// </summary>
		public double SpacingAfter
		{
			get { return spacingAfter; }
			set { spacingAfter = value; }
		}
		/// <summary>
		/// Gets or sets the positive width (in points) of indentation applied to the first line of formatted paragraph.
		/// </summary>
		public double FirstLineIndent
		{
			get { return firstLineIndent; }
			set { firstLineIndent = value; }
		}
		/// <summary>
		/// Gets or sets the positive width (in points) of indentation of the formatted paragraph on the left side.
		/// </summary>
		public double LeftIndentation
		{
			get { return leftIndentation; }
			set { leftIndentation = value; }
		}
		/// <summary>
		/// Gets or sets the positive width (in points) of indentation of the formatted paragraph on the right side.
		/// </summary>
		public double RightIndentation
		{
			get { return rightIndentation; }
			set { rightIndentation = value; }
		}
		/// <summary>
		/// Gets or sets whether longs words of paragraph should break when it go further page margin.
		/// </summary>
		/// <remarks>
		/// The <b>false</b> value of this property means that the word could run on to other page.
		/// In other case, word in the very end of line going to the new line without breaks.
		/// </remarks>
		public bool ForceLongWordsWrap
		{
			get { return forceLongWordsWrap; }
			set { forceLongWordsWrap = value; }
		}
		/// <summary>
		/// Gets or sets a formatted block that will be drawn before first line. Usualy it is a bullet.
		/// </summary>
		/// <remarks>
		///	When bullet is assigned, it’s owned by current paragraph and anytime bullet is changed, current owner will dispose previous bullet.
		///	It make sense to clone bullet before assigning it to another block.
		///	This approach allows developer to totally forget about the object lifecycle. 
		/// </remarks>
		/// <example>
		/// This example shows how to set bullet to formatted paragraph.
		/// <code>
		/// // Create formatted block that represent bullet
		/// PdfFormattedTextBlock bullet = new PdfFormattedTextBlock();
		/// bullet.Text = "1. ";
		/// // Assign prepared formatted block
		/// paragraph.Bullet = bullet;
		/// </code>
		/// </example>
		public PdfFormattedBlock Bullet
		{
			get { return bullet; }
			set
			{
				// The flag is cleared on the incoming block before assignment and set only once it
				// is held as the bullet; when the same block is assigned again it still ends up
				// flagged.
				if (value != null)
					value.CloseResource = false;

				this.bullet = value;

				if (bullet != null)
					bullet.CloseResource = true;
			}
		}
		/// <summary>
		/// Gets or sets the structure element.
		/// </summary>
		public PdfStructureElement StructureElement
		{
			get { return structureElement; }
			set { structureElement = value; }
		}
		/// <summary>
		/// Gets or sets the background color. This property will be applied to entire paragraph.
		/// </summary>
		/// <remarks>
		/// Anytime the text block is drawn on the PDF page the text block bounds are filled with the <see cref="BackgroundColor"/> brush.
		/// If this property is set to null, no background is drawn.
		/// </remarks>
		public PdfBrush BackgroundColor
		{
			get { return backgroundColor; }
			set { backgroundColor = value;}
		}
		/// <summary>
		/// Gets or sets the baseline offset for each line, which is used only when <see cref="BackgroundColor"/> property is not null.
		/// </summary>
		public double BackgroundBaselineOffset
		{
			get { return backgroundBaselineOffset; }
			set { backgroundBaselineOffset = value; }
		}
		/// <summary>
		/// Gets or sets the text direction mandatory for proper display and composition of languages that read in right-to-left direction.
		/// </summary>
		public PdfTextDirection TextDirection
		{
			get
			{
				return textDirection;
			}
			set { textDirection = value; }
		}

		internal bool ToggleForm
		{
			get
			{
				for (int i = 0; i < formattedBlocks.Count; i++)
				{
					PdfFormattedTextBlock block = formattedBlocks[i] as PdfFormattedTextBlock;
					if (block != null)
						if (ViewContext.NavigateConnection(block.Text, block.Font))
							return true;
				}
				return false;
			}
		}

		/// <summary>
		/// Returns the <see cref="System.String"/> that represents the current <see cref="PdfFormattedParagraph"/>.
		/// </summary>
		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			for (int i =  0; i< formattedBlocks.Count; i++)
				sb.Append( formattedBlocks[i].ToString());

			return sb.ToString();
		}

		/// <summary>
		/// Breaks the paragraph into lines that fit layoutWidth and appends them to lines, then
		/// sets each block's final width within its line.
		/// </summary>
		internal void AllocateResource(double layoutWidth, NetworkLayout lines)
		{
			ContextQueue line = new ContextQueue();
			List<DatabaseDictionary> blocks = null;

			// When any text block needs glyph-level handling, lines are built from single glyphs
			// and the line type follows the text direction; otherwise blocks are grouped by words.
			if (ToggleForm)
			{
				if (textDirection == MivaFen.Graphics.Text.PdfTextDirection.LeftToRight)
					line = new ImageFactory();
				else
					line = new DomainTree();

				blocks = BatchBuildTemplate();
			}
			else
				blocks = AllocateReference();

			double lineY = layoutWidth;

			double lineWidth = lineY;
			bool firstLine = true;

			DatabaseDictionary groupBlock = null;

			PdfStringLayoutOptions stringFormat = new PdfStringLayoutOptions();
			lines.Add(line);

			line.NavigateConnection = this;
			line.EnableMemory = true;
			// Usable width is the layout width minus both indentations; the bullet's width is
			// taken off as well because it sits on the first line.
			lineY = layoutWidth - leftIndentation - rightIndentation;

			if (bullet != null)
			{
				lineY -= bullet.PrintActivity;
				line.DisconnectCommand(bullet);
			}
			lineWidth = lineY;

			// A positive first-line indent narrows only the first line; a negative one is applied
			// to the following lines instead (a hanging indent).
			if (firstLineIndent >= 0)
			{
				lineWidth -= firstLineIndent;
			}

			line.ProcessMenu = lineWidth;

			firstLine = true;
			stringFormat.HorizontalAlign = this.horizontalAlign ;

			// With no groups the paragraph still yields one line, using the first block or a
			// single space, so empty paragraphs keep their height.
			if (blocks.Count == 0)
			{
				// The cast assumes the first block is a text block and throws otherwise.
				PdfFormattedTextBlock block = formattedBlocks.Count > 0 ? (PdfFormattedTextBlock)formattedBlocks[0] : new PdfFormattedTextBlock(" ");
				line.DisconnectCommand(block);
				line.BatchBuildTemplate = true;
				return;
			}

			bool columnEndsRight = false;

			for (int i = 0; i < blocks.Count; i++)
			{
				groupBlock = blocks[i];

				// Start a new line when the group does not fit, unless it is the first group or a
				// lone space or tab, which may overhang; a group ending in a tab always forces a
				// break after it.
				if (((groupBlock.PrintActivity > lineWidth) && (i > 0 && groupBlock.RegisterCondition != " ") && (groupBlock.RegisterCondition != "\t"))
                    || columnEndsRight)
				{
					line = line.ListDatabase();
					lines.Add(line);
					line.NavigateConnection = this;

					// Every line after the first gets the full width, reduced by a negative
					// first-line indent.
					lineWidth = lineY;

					if (firstLineIndent < 0)
					{
						lineWidth += firstLineIndent;
					}

					line.ProcessMenu = lineWidth;
				}

				// Only a group that alone overflows a fresh, still-empty line is split; otherwise
				// it stays whole and may overflow.
				if (groupBlock.PrintActivity > lineWidth && (line.ProcessMenu == lineWidth))
				{
					if (forceLongWordsWrap)
					{
						// The pieces replace the group in place, in order, so the loop goes on
						// with the first piece and picks up the rest next.
						blocks.RemoveAt(i);
						DatabaseDictionary[] wordBlocks = groupBlock.NavigateConnection(lineWidth);
						for (int j = wordBlocks.Length - 1; j >= 0; j--)
							blocks.Insert(i, wordBlocks[j]);

						groupBlock = wordBlocks[0];
					}
				}

				PdfFormattedTextBlock firstBlock = groupBlock.ToggleXmlFile[0];
				PdfFormattedTextBlock lastBlock = groupBlock.ToggleXmlFile[groupBlock.ToggleXmlFile.Count - 1];

				columnEndsRight = lastBlock.Text.EndsWith("\t");
				// Trailing whitespace is trimmed from the paragraph's last group and leading
				// whitespace from its first, so neither affects width or alignment.
				if (i == (blocks.Count - 1))
					lastBlock.CheckAssistant(new char[] {'\r', '\n', ' ', '\t' });

				if (firstLine)
					firstBlock.OpenStream(new char[] { '\r', '\n', ' ', '\t' });

				lineWidth -= groupBlock.PrintActivity;

				firstLine = false;

				line.NavigateConnection = this;

				for (int j = 0; j < groupBlock.ToggleXmlFile.Count; j++)
					line.DisconnectCommand(groupBlock.ToggleXmlFile[j]);

				line.AllocateReference = columnEndsRight;
			}

			// Marks the final line of the paragraph.
			line.BatchBuildTemplate = true;
			PdfFormattedBlockCollection lineBlocks = null;
			// Second pass: each finished line is trimmed and gets the flag computed from it and
			// the layout width, then its blocks get widths.
			for (int i = 0; i < lines.Count; i++)
			{
				lines[i].ReduceMenu();
				lines[i].DisconnectPlugin();

				lines[i].CloseResource = ContextQueue.BuildConnection(lines[i], layoutWidth);

				lineWidth = lines[i].ProcessMenu;

				lineBlocks = lines[i].PrintActivity;
				// Any space left after fixed-width blocks is shared among the other blocks in
				// proportion to their own widths. Example: 100 left, blocks of 20 and 30 get 40
				// and 60.
				if (lineBlocks.Count > 0)
				{
					((PdfFormattedTextBlock)lineBlocks[lineBlocks.Count - 1]).CheckAssistant(new char[] {'\r', '\n', ' ', '\t' });

					bool[] isTextBlock = new bool[lineBlocks.Count];
					double absoluteWidth = 0;

					// don't take bullet into account
					int startIndex = 0;
					// The bullet keeps its own width and is left out of the sharing.
					if (lines[i].EnableMemory)
					{
						if (lines[i].NavigateConnection.Bullet != null)
						{
							startIndex = 1;
							lines[i].PrintActivity[0].TestStub = lines[i].PrintActivity[0].PrintActivity;
						}
					}

					for (int j = startIndex; j < lineBlocks.Count; j++)
					{
						isTextBlock[j] = lineBlocks[j].ToggleForm;

						if (!isTextBlock[j])
							lineWidth -= lineBlocks[j].PrintActivity;
						else
							absoluteWidth += lineBlocks[j].PrintActivity;
					}

					for (int j = startIndex; j < lineBlocks.Count; j++)
					{
						if (isTextBlock[j])
						{
							// If absoluteWidth is zero this divides by zero and yields NaN or
							// infinity.
							lineBlocks[j].TestStub = lineWidth * (lineBlocks[j].PrintActivity / absoluteWidth);
						}
						else
							lineBlocks[j].TestStub = lineBlocks[j].PrintActivity;
					}
				}
			}
		}

		/// <summary>
		/// Builds word groups: a block whose text does not begin with a space or tab joins the
		/// previous group when that group does not end in one, so words split across formatting
		/// blocks wrap as a unit.
		/// </summary>
		internal List<DatabaseDictionary> AllocateReference()
		{
			// node created
			List<DatabaseDictionary> nodes = new List<DatabaseDictionary>();

			for (int i = 0; i < formattedBlocks.Count; i++)
			{
				// Every block is cast to a text block; any other block type causes a null
				// reference here.
				List<PdfFormattedTextBlock> charBlocks = (formattedBlocks[i] as PdfFormattedTextBlock).ListSelection(textDirection);

				if (charBlocks.Count > 0)
				{
					int j = 0;
					if (nodes.Count > 0)
					{
						string lastCharBlockText = nodes[nodes.Count - 1].ToggleXmlFile[nodes[nodes.Count - 1].ToggleXmlFile.Count - 1].Text;
						if(!(lastCharBlockText.EndsWith(" ") || lastCharBlockText.EndsWith("\t")))
						{
							string currCharBlockText = charBlocks[0].Text;
							bool isSpaceOrTab = currCharBlockText.StartsWith(" ") || currCharBlockText.StartsWith("\t") || currCharBlockText.StartsWith("	");

							if (!isSpaceOrTab)
							{
								nodes[nodes.Count - 1].ToggleXmlFile.Add(charBlocks[0]);
								j++;
							}
						}
					}

					for (; j < charBlocks.Count; j++)
					{
						// new node created
						DatabaseDictionary group = new DatabaseDictionary();
						nodes.Add(group);
						group.ToggleXmlFile.Add(charBlocks[j]);
					}
				}
			}

			return nodes;
		}

		/// <summary>
		/// True when any block has an action set.
		/// </summary>
		internal bool EnableMemory
		{
			get
			{
				for (int i = 0; i < formattedBlocks.Count; i++)
					if(formattedBlocks[i].Action != null)
						return true;

				return false;
			}
		}

		internal List<DatabaseDictionary> BatchBuildTemplate()
		{
			BuildGlyphs();
			return this.GroupGlyphs();
		}

		/// <summary>
		/// Turns each text block, and the bullet, into glyphs for the paragraph's direction.
		/// </summary>
		private void BuildGlyphs()
		{
			PdfFormattedTextBlock block;
			for (int i = 0; i < formattedBlocks.Count; i++)
			{
				block = formattedBlocks[i] as PdfFormattedTextBlock;
				if (block != null)
				{
					ViewContext x = ViewContext.BatchBuildTemplate(block.Text, block.Font, textDirection);
					block.CheckDatabase = x.ConnectActivity();

					// For right-to-left text the glyph list is reversed, then each run of glyphs
					// whose value is zero is reversed again so that run keeps its own
					// left-to-right order. Example: A B 1 2 becomes 2 1 B A, then 1 2 B A if 1 and
					// 2 form such a run.
					if (x is StoreEditor && textDirection == MivaFen.Graphics.Text.PdfTextDirection.RightToLeft)
					{
						List<ViewContext> glyphs = block.CheckDatabase;
						glyphs.Reverse();
						for (int j = 0; j < glyphs.Count; j++)
						{
							if (glyphs[j].AllocateResource == 0)
							{
								int regularIndex = j + 1;
								while (regularIndex < glyphs.Count && glyphs[regularIndex].AllocateResource == 0)
									regularIndex++;

								int count = regularIndex - j;
								if (count > 1)
									glyphs.Reverse(j, count);

								// Skips past the run just handled.
								j = j + count - 1;
							}
						}
					}
				}
			}

			// bullet
			block = bullet as PdfFormattedTextBlock;
			if (block != null)
			{
				ViewContext x = ViewContext.BatchBuildTemplate(block.Text, block.Font, textDirection);
				block.CheckDatabase = x.ConnectActivity();

				if (x is StoreEditor && textDirection == MivaFen.Graphics.Text.PdfTextDirection.RightToLeft)
				{
					List<ViewContext> glyphs = block.CheckDatabase;
					glyphs.Reverse();
					for (int j = 0; j < glyphs.Count; j++)
					{
						if (glyphs[j].AllocateResource == 0)
						{
							int regularIndex = j + 1;
							while (regularIndex < glyphs.Count && glyphs[regularIndex].AllocateResource == 0)
								regularIndex++;

							int count = regularIndex - j;
							if (count > 1)
								glyphs.Reverse(j, count);

							j = j + count - 1;
						}
					}
				}
			}
		}
		
		private List<ViewContext> CollectGlyphs()
		{
			List<ViewContext> charBlocks = new List<ViewContext>();

			for (int i = 0; i < formattedBlocks.Count; i++)
			{
				PdfFormattedTextBlock block = formattedBlocks[i] as PdfFormattedTextBlock;
				if (block != null)
					charBlocks.AddRange(block.CheckDatabase);
			}

			return charBlocks;
		}

		/// <summary>
		/// Makes one group per glyph, each a copy of its source block holding that single glyph, so
		/// lines can break between any two glyphs.
		/// </summary>
		private List<DatabaseDictionary> GroupGlyphs()
		{
			List<DatabaseDictionary> nodes = new List<DatabaseDictionary>();

			for (int i = 0; i < formattedBlocks.Count; i++)
			{
				PdfFormattedTextBlock block = formattedBlocks[i] as PdfFormattedTextBlock;
				if (block != null)
				{
					List<ViewContext> glyphs = block.CheckDatabase;

					for (int j = 0; j < glyphs.Count; j++)
					{
						// new formatted text block will be created
						PdfFormattedTextBlock cblock = new PdfFormattedTextBlock(block);
						cblock.Text = glyphs[j].AllocateReference;

						// set glyph
						cblock.CheckDatabase = new List<ViewContext>();
						cblock.CheckDatabase.Add(glyphs[j]);

						// new node created
						DatabaseDictionary group = new DatabaseDictionary();
						group.ToggleXmlFile.Add(cblock);
						nodes.Add(group);
					}
				}
			}

			return nodes;
		}
	}

	/// <summary>
	/// A collection of <see cref="PdfFormattedParagraph"/> objects.
	/// </summary>
	public class PdfFormattedParagraphCollection : System.Collections.ObjectModel.Collection<PdfFormattedParagraph>
	{
		internal PdfFormattedParagraphCollection()
		{
		}

		/// <summary>
		/// Add formatted content to collection.
		/// </summary>
		public PdfFormattedParagraph Add(string content)
		{
			if (content == null)
				throw new ArgumentNullException("content");

			PdfFormattedParagraph paragraph = new PdfFormattedParagraph(content);
			base.Add(paragraph);

			return paragraph;
		}

		/// <summary>
		/// Add formatted content to collection.
		/// </summary>
		public PdfFormattedParagraph Add(params PdfFormattedBlock[] blocks)
		{
			if (blocks == null)
				throw new ArgumentNullException("blocks");

			PdfFormattedParagraph paragraph = new PdfFormattedParagraph(blocks);
			base.Add(paragraph);

			return paragraph;
		}
	}
}
