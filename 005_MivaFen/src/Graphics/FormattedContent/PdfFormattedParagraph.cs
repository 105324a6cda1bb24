/*
 * Holds one paragraph's content blocks and layout settings, and breaks the paragraph into lines
 * for a given width. OrderForm is the entry point. It first splits the blocks into words
 * (AssistantAttribute lists). If PrintControl finds a text block that TextFileQueue.FreeAddin
 * accepts, the words come from ConnectDeployment, which shapes each block into runs and makes one
 * word per run. Otherwise ChangeResource builds them and joins pieces across block borders.
 * OrderForm then appends FunctionDesigner lines to the caller's DomainQueue, starting a new line
 * when a word no longer fits. Last, it sets each block's final width (ExitGroup), spreading
 * leftover space over blocks whose PrintControl is true. ShapeBlocks must run before
 * BuildShapedWords, because BuildShapedWords reads the ReduceOutline lists that ShapeBlocks
 * stores.
 */
using System;
using System.Collections.Generic;
using System.Text;

using MivaFen;
using MivaFen.LogicalStructure;
using MivaFen.Graphics;
using MivaFen.Graphics.Text;
using MivaFen.Xamarin.iOS;


namespace MivaFen.Graphics.FormattedContent
{
	public class PdfFormattedParagraph
	{
		/// <summary>
		/// Content blocks owned by this paragraph. The constructors never add null entries, but
		/// Blocks hands out the collection itself, so callers can edit it directly.
		/// </summary>
		private PdfFormattedBlockCollection blocks;

		private PdfStringHorizontalAlign horizontalAlign;

		private PdfFormattedParagraphLineSpacing lineSpacingMode;

		private double lineSpacing;

		private double spacingBefore;

		private double spacingAfter;

		/// <summary>
		/// A positive value shortens only the first line. A negative value leaves the first line at
		/// full width and shortens every later line instead (see OrderForm).
		/// </summary>
		private double firstLineIndent;

		private double leftIndentation;

		private double rightIndentation;

		private bool forceLongWordsWrap;

		/// <summary>
		/// Bullet block placed on the first line. In OrderForm its UpdateGroup width is subtracted
		/// from the available width of every line.
		/// </summary>
		private PdfFormattedBlock bullet;

		private PdfStructureElement structureElement;

		private PdfBrush backgroundColor;

		private double backgroundBaselineOffset;

		private PdfTextDirection textDirection;

		/// <summary>
		/// Defaults are left alignment and single line spacing. Indents and spacings start at zero,
		/// the bullet and brush at null, and TextDirection at its enum default.
		/// </summary>
		public PdfFormattedParagraph()
		{
			this.blocks = new PdfFormattedBlockCollection();
			this.horizontalAlign = PdfStringHorizontalAlign.Left;
			this.lineSpacingMode = PdfFormattedParagraphLineSpacing.Single;
		}

		public PdfFormattedParagraph(string text) : this()
		{
			this.blocks.Add(new PdfFormattedTextBlock(text));
		}

		public PdfFormattedParagraph(string text, PdfFont font) : this()
		{
			this.blocks.Add(new PdfFormattedTextBlock(text, font));
		}

		/// <summary>
		/// A null array throws, but null entries inside it are skipped. An empty array gives a
		/// paragraph with no blocks.
		/// </summary>
		public PdfFormattedParagraph(params PdfFormattedBlock[] blocks) : this()
		{
			if (blocks == null)
			{
				throw new ArgumentNullException(SelectionResolver.NavigateProcess(89803));
			}
			for (int i = 0; i < blocks.Length; i++)
			{
				bool flag = blocks[i] != null;
				if (flag)
				{
					this.blocks.Add(blocks[i]);
				}
			}
		}

		/// <summary>
		/// Block and bullet references are shared with source, not cloned. StructureElement,
		/// BackgroundColor, BackgroundBaselineOffset and TextDirection are not taken from source
		/// and keep their defaults.
		/// </summary>
		public PdfFormattedParagraph(PdfFormattedParagraph source) : this()
		{
			bool flag = source == null;
			if (flag)
			{
				throw new ArgumentNullException(SelectionResolver.NavigateProcess(77497));
			}
			this.horizontalAlign = source.horizontalAlign;
			this.lineSpacingMode = source.lineSpacingMode;
			this.lineSpacing = source.lineSpacing;
			this.spacingBefore = source.spacingBefore;
			this.spacingAfter = source.spacingAfter;
			this.firstLineIndent = source.firstLineIndent;
			this.leftIndentation = source.leftIndentation;
			this.rightIndentation = source.rightIndentation;
			this.forceLongWordsWrap = source.forceLongWordsWrap;
			this.bullet = source.bullet;
			for (int i = 0; i < source.Blocks.Count; i++)
			{
				bool flag2 = source.Blocks[i] != null;
				if (flag2)
				{
					this.blocks.Add(source.Blocks[i]);
				}
			}
		}

		public PdfFormattedBlockCollection Blocks
		{
			get
			{
				return this.blocks;
			}
		}

		public PdfStringHorizontalAlign HorizontalAlign
		{
			get
			{
				return this.horizontalAlign;
			}
			set
			{
				this.horizontalAlign = value;
			}
		}

		public PdfFormattedParagraphLineSpacing LineSpacingMode
		{
			get
			{
				return this.lineSpacingMode;
			}
			set
			{
				this.lineSpacingMode = value;
			}
		}

		public double LineSpacing
		{
			get
			{
				return this.lineSpacing;
			}
			set
			{
				this.lineSpacing = value;
			}
		}

		public double SpacingBefore
		{
			get
			{
				return this.spacingBefore;
			}
			set
			{
				this.spacingBefore = value;
			}
		}

		public double SpacingAfter
		{
			get
			{
				return this.spacingAfter;
			}
			set
			{
				this.spacingAfter = value;
			}
		}

		public double FirstLineIndent
		{
			get
			{
				return this.firstLineIndent;
			}
			set
			{
				this.firstLineIndent = value;
			}
		}

		public double LeftIndentation
		{
			get
			{
				return this.leftIndentation;
			}
			set
			{
				this.leftIndentation = value;
			}
		}

		public double RightIndentation
		{
			get
			{
				return this.rightIndentation;
			}
			set
			{
				this.rightIndentation = value;
			}
		}

		public bool ForceLongWordsWrap
		{
			get
			{
				return this.forceLongWordsWrap;
			}
			set
			{
				this.forceLongWordsWrap = value;
			}
		}

		public PdfFormattedBlock Bullet
		{
			get
			{
				return this.bullet;
			}
			set
			{
				// A non-null bullet ends up with InsertWindow set to true. Assigning null only
				// clears the field.
				bool flag = value != null;
				if (flag)
				{
					value.InsertWindow = false;
				}
				this.bullet = value;
				bool flag2 = this.bullet != null;
				if (flag2)
				{
					this.bullet.InsertWindow = true;
				}
			}
		}

		public PdfStructureElement StructureElement
		{
			get
			{
				return this.structureElement;
			}
			set
			{
				this.structureElement = value;
			}
		}

		public PdfBrush BackgroundColor
		{
			get
			{
				return this.backgroundColor;
			}
			set
			{
				this.backgroundColor = value;
			}
		}

		public double BackgroundBaselineOffset
		{
			get
			{
				return this.backgroundBaselineOffset;
			}
			set
			{
				this.backgroundBaselineOffset = value;
			}
		}

		public PdfTextDirection TextDirection
		{
			get
			{
				return this.textDirection;
			}
			set
			{
				this.textDirection = value;
			}
		}

		/// <summary>
		/// Stops at the first text block whose text and font TextFileQueue.FreeAddin accepts.
		/// Non-text blocks are ignored, and an empty paragraph gives false.
		/// </summary>
		internal bool PrintControl
		{
			get
			{
				for (int i = 0; i < this.blocks.Count; i++)
				{
					PdfFormattedTextBlock pdfFormattedTextBlock = this.blocks[i] as PdfFormattedTextBlock;
					bool flag = pdfFormattedTextBlock != null;
					if (flag)
					{
						bool flag2 = TextFileQueue.FreeAddin(pdfFormattedTextBlock.Text, pdfFormattedTextBlock.Font);
						if (flag2)
						{
							return true;
						}
					}
				}
				return false;
			}
		}

		/// <summary>
		/// Joins the blocks' own strings with no separator, so layout settings and the bullet do
		/// not appear.
		/// </summary>
		public override string ToString()
		{
			StringBuilder stringBuilder = new StringBuilder();
			for (int i = 0; i < this.blocks.Count; i++)
			{
				stringBuilder.Append(this.blocks[i].ToString());
			}
			return stringBuilder.ToString();
		}

		/// <summary>
		/// Lines are appended to lines, and every line in that queue gets its widths recomputed at
		/// the end. The width per line is width minus both indentations and the bullet, then
		/// adjusted by the first-line indent. Example: width 500, indents 20 and 10, and a bullet
		/// of 15 give 455. A first-line indent of 25 leaves 430 for line one and 455 after it. An
		/// indent of -25 leaves 455 for line one and 430 after it.
		/// </summary>
		internal void OrderForm(double width, DomainQueue lines)
		{
			FunctionDesigner functionDesigner = new FunctionDesigner();
			List<AssistantAttribute> list = null;
			bool printControl = this.PrintControl;
			// Shaped layout uses a TeltanexStream line for left-to-right text and a DiskDesigner
			// line for any other direction. Plain layout keeps the base FunctionDesigner.
			if (printControl)
			{
				bool flag = this.TextDirection == PdfTextDirection.LeftToRight;
				if (flag)
				{
					functionDesigner = new TeltanexStream();
				}
				else
				{
					functionDesigner = new DiskDesigner();
				}
				list = this.ConnectDeployment();
			}
			else
			{
				list = this.ChangeResource();
			}
			double num = width;
			double num2 = num;
			bool flag2 = true;
			AssistantAttribute assistantAttribute = null;
			PdfStringLayoutOptions pdfStringLayoutOptions = new PdfStringLayoutOptions();
			// The first line is queued before any word is placed. Its ChangeResource flag marks it
			// as the first line, and the width pass uses that flag to let the bullet block keep
			// its natural width.
			lines.Add(functionDesigner);
			functionDesigner.ConnectDeployment = this;
			functionDesigner.ChangeResource = true;
			num = width - this.leftIndentation - this.rightIndentation;
			bool flag3 = this.bullet != null;
			if (flag3)
			{
				num -= this.bullet.UpdateGroup;
				functionDesigner.DisableDrive(this.bullet);
			}
			num2 = num;
			bool flag4 = this.firstLineIndent >= 0.0;
			if (flag4)
			{
				num2 -= this.firstLineIndent;
			}
			functionDesigner.InsertWindow = num2;
			flag2 = true;
			pdfStringLayoutOptions.HorizontalAlign = this.horizontalAlign;
			// With no words, the line holds one text block: the first block (cast to a text block)
			// or a new block built from the resolved string. The line is marked final.
			bool flag5 = list.Count == 0;
			if (flag5)
			{
				PdfFormattedTextBlock pdfFormattedTextBlock = (this.blocks.Count > 0) ? ((PdfFormattedTextBlock)this.blocks[0]) : new PdfFormattedTextBlock(SelectionResolver.NavigateProcess(18973));
				functionDesigner.DisableDrive(pdfFormattedTextBlock);
				functionDesigner.FreeAddin = true;
			}
			else
			{
				bool flag6 = false;
				for (int i = 0; i < list.Count; i++)
				{
					assistantAttribute = list[i];
					// A word moves to a new line when it is wider than the space left, is not the
					// first word, and is neither of the two resolved marker strings. It also moves
					// when the previous word ended with the second marker (flag6).
					bool flag7 = assistantAttribute.UpdateGroup > num2 && i > 0 && assistantAttribute.EnableForm != SelectionResolver.NavigateProcess(18973) && assistantAttribute.EnableForm != SelectionResolver.NavigateProcess(25235);
					if (flag7 || flag6)
					{
						functionDesigner = functionDesigner.CloseMenuItem();
						lines.Add(functionDesigner);
						functionDesigner.ConnectDeployment = this;
						num2 = num;
						bool flag8 = this.firstLineIndent < 0.0;
						if (flag8)
						{
							num2 += this.firstLineIndent;
						}
						functionDesigner.InsertWindow = num2;
					}
					bool flag9 = assistantAttribute.UpdateGroup > num2;
					if (flag9)
					{
						// Equality with the line's starting width means nothing has been placed on
						// this line yet. With ForceLongWordsWrap set, the over-wide word is cut by
						// NavigateForm into pieces inserted in its place. The first piece is
						// placed now and the others are handled by later iterations, since list
						// grows.
						bool flag10 = functionDesigner.InsertWindow == num2 && this.forceLongWordsWrap;
						if (flag10)
						{
							list.RemoveAt(i);
							AssistantAttribute[] array = assistantAttribute.NavigateForm(num2);
							for (int j = array.Length - 1; j >= 0; j--)
							{
								list.Insert(i, array[j]);
							}
							assistantAttribute = array[0];
						}
					}
					PdfFormattedTextBlock next = assistantAttribute.AttachIcon[0];
					PdfFormattedTextBlock pdfFormattedTextBlock2 = assistantAttribute.AttachIcon[assistantAttribute.AttachIcon.Count - 1];
					// Remembered so that a word ending in this marker forces the next word onto a
					// new line.
					flag6 = pdfFormattedTextBlock2.Text.EndsWith(SelectionResolver.NavigateProcess(25235));
					// Only the last block of the paragraph's final word gets the CR, LF, space and
					// tab set passed to RemoveCommand.
					bool flag11 = i == list.Count - 1;
					if (flag11)
					{
						pdfFormattedTextBlock2.RemoveCommand(new char[]
						{
							'\r',
							'\n',
							' ',
							'\t'
						});
					}
					// flag2 is true only for the paragraph's first word, so only that word's first
					// block gets OpenPath with the whitespace set.
					bool flag12 = flag2;
					if (flag12)
					{
						next.OpenPath(new char[]
						{
							'\r',
							'\n',
							' ',
							'\t'
						});
					}
					// The remaining width shrinks by each placed word. It resets to the full line
					// width only when a new line starts.
					num2 -= assistantAttribute.UpdateGroup;
					flag2 = false;
					functionDesigner.ConnectDeployment = this;
					for (int k = 0; k < assistantAttribute.AttachIcon.Count; k++)
					{
						functionDesigner.DisableDrive(assistantAttribute.AttachIcon[k]);
					}
					functionDesigner.OrderForm = flag6;
				}
				functionDesigner.FreeAddin = true;
				PdfFormattedBlockCollection list2 = null;
				// For each line, non-stretchable blocks keep their UpdateGroup width, and the
				// leftover width is shared among blocks whose PrintControl is true, in proportion
				// to their widths.
				for (int l = 0; l < lines.Count; l++)
				{
					lines[l].CopyPartition();
					lines[l].DisconnectPartition();
					lines[l].NavigateForm = FunctionDesigner.ViewTreeNode(lines[l], width);
					num2 = lines[l].InsertWindow;
					list2 = lines[l].BuildFile;
					bool flag13 = list2.Count > 0;
					if (flag13)
					{
						((PdfFormattedTextBlock)list2[list2.Count - 1]).RemoveCommand(new char[]
						{
							'\r',
							'\n',
							' ',
							'\t'
						});
						bool[] array2 = new bool[list2.Count];
						double num3 = 0.0;
						int num4 = 0;
						// On the first line with a bullet, block 0 is the bullet. It gets its own
						// width and is left out of the sharing.
						bool changeResource = lines[l].ChangeResource;
						if (changeResource)
						{
							bool flag14 = lines[l].ConnectDeployment.Bullet != null;
							if (flag14)
							{
								num4 = 1;
								lines[l].BuildFile[0].ExitGroup = lines[l].BuildFile[0].UpdateGroup;
							}
						}
						// Example: 300 available, fixed blocks of 100 and 80 leave 120.
						// Stretchable blocks of 20 and 40 (num3 = 60) get 120×20/60 = 40 and
						// 120×40/60 = 80.
						for (int m = num4; m < list2.Count; m++)
						{
							array2[m] = list2[m].PrintControl;
							bool flag15 = !array2[m];
							if (flag15)
							{
								num2 -= list2[m].UpdateGroup;
							}
							else
							{
								num3 += list2[m].UpdateGroup;
							}
						}
						for (int n = num4; n < list2.Count; n++)
						{
							bool flag16 = array2[n];
							if (flag16)
							{
								list2[n].ExitGroup = num2 * (list2[n].UpdateGroup / num3);
							}
							else
							{
								list2[n].ExitGroup = list2[n].UpdateGroup;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Splits each block with DetachActivator into pieces, one word per piece. The first piece
		/// of a block is appended to the previous word instead of starting a new one, unless that
		/// word ends with either marker string or the piece starts with any of the three markers.
		/// This lets a word that spans a font change stay as one word with several blocks.
		/// </summary>
		internal List<AssistantAttribute> ChangeResource()
		{
			List<AssistantAttribute> list = new List<AssistantAttribute>();
			for (int i = 0; i < this.blocks.Count; i++)
			{
				List<PdfFormattedTextBlock> list2 = (this.blocks[i] as PdfFormattedTextBlock).DetachActivator(this.textDirection);
				bool flag = list2.Count > 0;
				if (flag)
				{
					int j = 0;
					bool flag2 = list.Count > 0;
					if (flag2)
					{
						string text = list[list.Count - 1].AttachIcon[list[list.Count - 1].AttachIcon.Count - 1].Text;
						bool flag3 = text.EndsWith(SelectionResolver.NavigateProcess(18973)) || text.EndsWith(SelectionResolver.NavigateProcess(25235));
						string text2 = list2[0].Text;
						bool flag4 = text2.StartsWith(SelectionResolver.NavigateProcess(18973)) || text2.StartsWith(SelectionResolver.NavigateProcess(25235)) || text2.StartsWith(SelectionResolver.NavigateProcess(75000));
						bool flag5 = !flag3 && !flag4;
						if (flag5)
						{
							list[list.Count - 1].AttachIcon.Add(list2[0]);
							j++;
						}
					}
					while (j < list2.Count)
					{
						AssistantAttribute assistantAttribute = new AssistantAttribute();
						list.Add(assistantAttribute);
						assistantAttribute.AttachIcon.Add(list2[j]);
						j++;
					}
				}
			}
			return list;
		}

		/// <summary>
		/// True as soon as any block has a non-null Action. An empty paragraph gives false.
		/// </summary>
		internal bool FreeAddin
		{
			get
			{
				for (int i = 0; i < this.blocks.Count; i++)
				{
					bool flag = this.blocks[i].Action != null;
					if (flag)
					{
						return true;
					}
				}
				return false;
			}
		}

		/// <summary>
		/// Order matters: BuildShapedWords reads the ReduceOutline lists that ShapeBlocks has just
		/// stored on each block.
		/// </summary>
		internal List<AssistantAttribute> ConnectDeployment()
		{
			this.ShapeBlocks();
			return this.BuildShapedWords();
		}

		private void ShapeBlocks()
		{
			for (int i = 0; i < this.blocks.Count; i++)
			{
				PdfFormattedTextBlock pdfFormattedTextBlock = this.blocks[i] as PdfFormattedTextBlock;
				bool flag = pdfFormattedTextBlock != null;
				if (flag)
				{
					TextFileQueue textFileQueue = TextFileQueue.ChangeResource(pdfFormattedTextBlock.Text, pdfFormattedTextBlock.Font, this.textDirection);
					pdfFormattedTextBlock.ReduceOutline = textFileQueue.SplitBookmark();
					// For right-to-left StoreTree results, the run list is reversed. Then each
					// maximal stretch of runs whose integer ExitGroup is 0 is reversed back into
					// its first order. Example: runs A B C D with B and C at 0 become D C B A,
					// then D B C A.
					bool flag2 = textFileQueue is StoreTree && this.textDirection == PdfTextDirection.RightToLeft;
					if (flag2)
					{
						List<TextFileQueue> reduceOutline = pdfFormattedTextBlock.ReduceOutline;
						reduceOutline.Reverse();
						int j = 0;
						while (j < reduceOutline.Count)
						{
							bool flag3 = (int)reduceOutline[j].ExitGroup == 0;
							if (flag3)
							{
								int num = j + 1;
								while (num < reduceOutline.Count && (int)reduceOutline[num].ExitGroup == 0)
								{
									num++;
								}
								int num2 = num - j;
								bool flag4 = num2 > 1;
								if (flag4)
								{
									reduceOutline.Reverse(j, num2);
								}
								j = j + num2 - 1;
							}
							j++;
						}
					}
				}
			}
			// The bullet is shaped the same way when it is a text block, but it is not turned into
			// words here.
			PdfFormattedTextBlock pdfFormattedTextBlock2 = this.bullet as PdfFormattedTextBlock;
			bool flag5 = pdfFormattedTextBlock2 != null;
			if (flag5)
			{
				TextFileQueue textFileQueue2 = TextFileQueue.ChangeResource(pdfFormattedTextBlock2.Text, pdfFormattedTextBlock2.Font, this.textDirection);
				pdfFormattedTextBlock2.ReduceOutline = textFileQueue2.SplitBookmark();
				bool flag6 = textFileQueue2 is StoreTree && this.textDirection == PdfTextDirection.RightToLeft;
				if (flag6)
				{
					List<TextFileQueue> reduceOutline2 = pdfFormattedTextBlock2.ReduceOutline;
					reduceOutline2.Reverse();
					int k = 0;
					while (k < reduceOutline2.Count)
					{
						bool flag7 = (int)reduceOutline2[k].ExitGroup == 0;
						if (flag7)
						{
							int num = k + 1;
							while (num < reduceOutline2.Count && (int)reduceOutline2[num].ExitGroup == 0)
							{
								num++;
							}
							int num3 = num - k;
							bool flag8 = num3 > 1;
							if (flag8)
							{
								reduceOutline2.Reverse(k, num3);
							}
							k = k + num3 - 1;
						}
						k++;
					}
				}
			}
		}

		/// <summary>
		/// Joins the ReduceOutline lists of all text blocks in block order. ShapeBlocks must have
		/// run first.
		/// </summary>
		private List<TextFileQueue> CollectShapedRuns()
		{
			List<TextFileQueue> list = new List<TextFileQueue>();
			for (int i = 0; i < this.blocks.Count; i++)
			{
				PdfFormattedTextBlock pdfFormattedTextBlock = this.blocks[i] as PdfFormattedTextBlock;
				bool flag = pdfFormattedTextBlock != null;
				if (flag)
				{
					list.AddRange(pdfFormattedTextBlock.ReduceOutline);
				}
			}
			return list;
		}

		/// <summary>
		/// Makes one single-block word per shaped run, with no joining across blocks, unlike
		/// ChangeResource.
		/// </summary>
		private List<AssistantAttribute> BuildShapedWords()
		{
			List<AssistantAttribute> list = new List<AssistantAttribute>();
			for (int i = 0; i < this.blocks.Count; i++)
			{
				PdfFormattedTextBlock pdfFormattedTextBlock = this.blocks[i] as PdfFormattedTextBlock;
				bool flag = pdfFormattedTextBlock != null;
				if (flag)
				{
					List<TextFileQueue> reduceOutline = pdfFormattedTextBlock.ReduceOutline;
					for (int j = 0; j < reduceOutline.Count; j++)
					{
						// Each word block copies the source block's settings, then takes the run's
						// PrintControl text and a ReduceOutline holding only that run.
						PdfFormattedTextBlock pdfFormattedTextBlock2 = new PdfFormattedTextBlock(pdfFormattedTextBlock);
						pdfFormattedTextBlock2.Text = reduceOutline[j].PrintControl;
						pdfFormattedTextBlock2.ReduceOutline = new List<TextFileQueue>();
						pdfFormattedTextBlock2.ReduceOutline.Add(reduceOutline[j]);
						AssistantAttribute assistantAttribute = new AssistantAttribute();
						assistantAttribute.AttachIcon.Add(pdfFormattedTextBlock2);
						list.Add(assistantAttribute);
					}
				}
			}
			return list;
		}
	}
}
