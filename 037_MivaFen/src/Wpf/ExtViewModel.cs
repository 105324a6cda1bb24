/*
 * Collects the formatted blocks that make up one laid-out line, measures them, works out where the
 * line starts horizontally, and reorders blocks by text direction as they arrive. AspectTree keeps
 * blocks in arrival order. AssistantStream and DeviceConverter override PrintDisk so that runs of
 * text blocks in the other direction end up reversed, and DeviceConverter builds the whole line
 * from the right. TestAssembly lets a caller start the next line with the same behaviour, and
 * SelectControl hands the blocks back, which DeviceConverter reorders once more. GroupStream
 * bundles several text blocks so they can be measured and split at a width as one block.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MivaFen.Graphics;
using MivaFen.Graphics.FormattedContent;
using MivaFen.Graphics.Text;

namespace MivaFen.Wpf
{
	/// <summary>
	/// Holds the blocks of one line, three per-line flags and two measures that callers set;
	/// filterMap and addressInstance are only read and written by the direction-aware subclasses.
	/// </summary>
	internal class AspectTree
	{
		/// <summary>
		/// Blocks of the line in placement order; RegisterMemory and the base SelectControl expose
		/// this same collection, so callers that edit it change the line itself.
		/// </summary>
		protected PdfFormattedBlockCollection logPosition;

		internal AspectTree()
		{
			logPosition = new PdfFormattedBlockCollection();
			// -1 means no run of opposite-direction blocks has started yet; the subclasses always
			// overwrite it before any Insert uses it.
			filterMap = -1;
			addressInstance = null;
		}

		internal PdfFormattedBlockCollection RegisterMemory
		{
			get { return logPosition; }
		}

		/// <summary>
		/// Largest DeployOutline among the blocks, or 0 for an empty line; since it starts at 0,
		/// negative values never lower the result below 0.
		/// </summary>
		internal double ListCondition
		{
			get
			{
				double width = 0d;
				for (int i = 0; i < logPosition.Count; i++)
				{
					width = Math.Max(width, logPosition[i].DeployOutline);
				}
				return width;
			}
		}

		/// <summary>
		/// Largest TestAssembly among the blocks, starting from 0 like ListCondition.
		/// </summary>
		internal double ClearDisk
		{
			get
			{
				double height = 0d;
				for (int i = 0; i < logPosition.Count; i++)
				{
					height = Math.Max(height, logPosition[i].TestAssembly);
				}
				return height;
			}
		}

		/// <summary>
		/// Sum of the blocks' RegisterMemory values; UncheckEditor subtracts it from the line width
		/// to find the free space for centering and right alignment.
		/// </summary>
		internal double UpdateWindow
		{
			get
			{
				double width = 0d;
				for (int i = 0; i < logPosition.Count; i++)
				{
					width += logPosition[i].RegisterMemory;
				}
				return width;
			}
		}

		private bool lineFlag;

		internal bool UncheckGroup
		{
			get { return lineFlag; }
			set { lineFlag = value; }
		}

		private bool isFirstLine;

		internal bool CleanContext
		{
			get { return isFirstLine; }
			set { isFirstLine = value; }
		}

		private bool contextFlag;

		internal bool OrderContext
		{
			get { return contextFlag; }
			set { contextFlag = value; }
		}

		private PdfFormattedParagraph paragraph;

		internal PdfFormattedParagraph CleanBuilder
		{
			get { return paragraph; }
			set { paragraph = value; }
		}

		private double firstMeasure;

		internal double BuildResource
		{
			get { return firstMeasure; }
			set { firstMeasure = value; }
		}

		private double secondMeasure;

		internal double FindPage
		{
			get { return secondMeasure; }
			set { secondMeasure = value; }
		}

		/// <summary>
		/// The base version returns the live collection itself, not a copy.
		/// </summary>
		internal virtual PdfFormattedBlockCollection SelectControl()
		{
			return logPosition;
		}

		/// <summary>
		/// Returns the x offset where the line's content starts within availableWidth. Example:
		/// availableWidth 500, LeftIndentation 20, RightIndentation 10, bullet 15, CleanContext
		/// false, FirstLineIndent -15, centered, content 300: lineWidth = 455, left = 20 + 15 + 15
		/// = 50, then + (455 - 300) / 2 = 127.5.
		/// </summary>
		internal static double UncheckEditor(AspectTree line, double availableWidth)
		{
			// リストインデント幅
			double bulletIndent;
			// CleanBuilder must be set before this is called; a null paragraph throws
			// NullReferenceException here.
			if (line.CleanBuilder.Bullet == null
				|| line.CleanContext == true)
			{
				bulletIndent = 0;
			}
			else
			{
				bulletIndent = line.CleanBuilder.Bullet.RegisterMemory;
			}

			// 行幅
			double lineWidth = availableWidth
				- line.CleanBuilder.LeftIndentation
				- line.CleanBuilder.RightIndentation
				- bulletIndent;

			// 左余白
			double left = line.CleanBuilder.LeftIndentation + bulletIndent;

			// A non-negative FirstLineIndent moves only CleanContext lines right; a negative one
			// is ignored for them.
			if (line.CleanContext == true)
			{
				if (line.CleanBuilder.FirstLineIndent >= 0)
				{
					left += line.CleanBuilder.FirstLineIndent;
				}
			}

			// For the other lines, a negative FirstLineIndent is added back as a positive shift
			// (subtracting -15 adds 15); lineWidth is not reduced by either shift.
			if (line.CleanContext == false)
			{
				if (line.CleanBuilder.FirstLineIndent < 0)
				{
					left -= line.CleanBuilder.FirstLineIndent;
				}
			}

			// Any other alignment keeps left as computed; when the content is wider than
			// lineWidth, the center and right shifts become negative.
			if (line.CleanBuilder.HorizontalAlign == PdfStringHorizontalAlign.Center)
			{
				left += (lineWidth - line.UpdateWindow) / 2;
			}
			else if (line.CleanBuilder.HorizontalAlign == PdfStringHorizontalAlign.Right)
			{
				left += lineWidth - line.UpdateWindow;
			}
			return left;
		}

		/// <summary>
		/// The base placement simply appends; the subclasses override this to reorder by direction.
		/// </summary>
		internal virtual void PrintDisk(PdfFormattedBlock item)
		{
			this.logPosition.Add(item);
		}

		/// <summary>
		/// Merges neighbours in a single pass. While the block at topIndex accepts the next one
		/// (UpdateWindow true), it absorbs it through UncheckGroup, the absorbed block is removed,
		/// and the same top block is tested against the one that follows. Example [a,b,c] where a
		/// accepts b but not c: a absorbs b, a fails against c, and c becomes the top. Lists of 0
		/// or 1 blocks are left unchanged.
		/// </summary>
		internal void ReduceNode()
		{
			int topIndex = 0;
			int bottomIndex = 1;
			while (bottomIndex < logPosition.Count)
			{
				if (logPosition[topIndex].UpdateWindow(logPosition[bottomIndex]) == true)
				{
					logPosition[topIndex].UncheckGroup(logPosition[bottomIndex]);
					logPosition.RemoveAt(bottomIndex);
				}
				else
				{
					topIndex++;
					bottomIndex = topIndex + 1;
				}
			}
		}

		/// <summary>
		/// Walks back from the end, calling FindSymbol with space, CR, LF and tab on each text
		/// block. Text blocks left with empty Text are removed, except the one at index 0, and the
		/// walk stops at the first text block that still has text. Non-text blocks are passed over
		/// and never removed.
		/// </summary>
		internal virtual void DeployOutline()
		{
			for (int i = logPosition.Count - 1; i >= 0; i--)
			{
				PdfFormattedTextBlock block = logPosition[i] as PdfFormattedTextBlock;
				if (block != null)
				{
					block.FindSymbol(' ', '\r', '\n', '\t');
					if (block.Text == string.Empty)
					{
						if (i > 0)
						{
							logPosition.RemoveAt(i);
						}
					}
					else
					{
						break;
					}
				}
			}
		}

		/// <summary>
		/// Factory for an empty line of the same kind; subclasses return their own type so the next
		/// line keeps the same direction handling.
		/// </summary>
		internal virtual AspectTree TestAssembly()
		{
			return new AspectTree();
		}

		protected int filterMap;
		protected PdfFormattedTextBlock addressInstance;
	}

	/// <summary>
	/// A line that keeps blocks in arrival order but reverses each run of consecutive text blocks
	/// that are not left-to-right.
	/// </summary>
	internal class AssistantStream : AspectTree
	{
		internal AssistantStream()
			: base()
		{ }

		/// <summary>
		/// Direction comes from the first ViewXmlFile entry. Example arrivals A (LTR), then B, C, D
		/// (not LTR): [A]; B is appended at index 1 and filterMap = 1; C is inserted at 1, giving
		/// [A,C,B]; D gives [A,D,C,B]. addressInstance remembers the previous directional block so
		/// the start of a run can be detected.
		/// </summary>
		internal override void PrintDisk(PdfFormattedBlock item)
		{
			PdfFormattedTextBlock block = item as PdfFormattedTextBlock;
			if (block != null)
			{
				// 方向制御文字
				if (block.ViewXmlFile.Count > 0)
				{
					if (block.ViewXmlFile[0].UpdateWindow == PdfTextDirection.LeftToRight)
					{
						this.logPosition.Add(block);
					}
					else if (this.addressInstance == null
						|| this.addressInstance.ViewXmlFile[0].UpdateWindow == PdfTextDirection.LeftToRight)
					{
						// 今回ブロックが異なるタイプ
						this.logPosition.Add(block);
						this.filterMap = this.logPosition.Count - 1;
					}
					else
					{
						this.logPosition.Insert(this.filterMap, block);
					}
					this.addressInstance = block;
					return;
				}
			}
			// Non-text blocks and text blocks with no ViewXmlFile entries are appended and leave
			// addressInstance unchanged, so a run continues across them.
			this.logPosition.Add(item);
		}

		internal override AspectTree TestAssembly()
		{
			return new AssistantStream();
		}
	}

	/// <summary>
	/// A line built from the right: right-to-left text blocks are pushed to the front, and each run
	/// of other text blocks keeps its arrival order at the front.
	/// </summary>
	internal class DeviceConverter : AspectTree
	{
		internal DeviceConverter()
			: base()
		{ }

		/// <summary>
		/// Example arrivals: A (RTL) gives [A]; B (LTR) after an RTL block goes to 0 with filterMap
		/// = 1, giving [B,A]; C (LTR) goes to 1 and filterMap becomes 2, giving [B,C,A]; D (RTL)
		/// goes to 0, giving [D,B,C,A].
		/// </summary>
		internal override void PrintDisk(PdfFormattedBlock item)
		{
			PdfFormattedTextBlock block = item as PdfFormattedTextBlock;
			if (block != null)
			{
				if (block.ViewXmlFile.Count > 0)
				{
					if (block.ViewXmlFile[0].UpdateWindow == PdfTextDirection.RightToLeft)
					{
						this.logPosition.Insert(0, block);
					}
					else if (this.addressInstance == null
						|| this.addressInstance.ViewXmlFile[0].UpdateWindow == PdfTextDirection.RightToLeft)
					{
						// 今回ブロックが異なるタイプ
						this.logPosition.Insert(0, block);
						this.filterMap = 1;
					}
					else
					{
						this.logPosition.Insert(this.filterMap, block);
						this.filterMap++;
					}
					this.addressInstance = block;
					return;
				}
			}
			// Non-text blocks and text blocks without ViewXmlFile entries go to the end and leave
			// filterMap and addressInstance unchanged.
			this.logPosition.Add(item);
		}

		/// <summary>
		/// Mirrors the base version from the start of the line, calling ViewAspect with the same
		/// whitespace characters. It stops at the first text block that keeps text, and index 0 is
		/// never removed.
		/// </summary>
		internal override void DeployOutline()
		{
			for (int i = 0; i < logPosition.Count; i++)
			{
				PdfFormattedTextBlock block = logPosition[i] as PdfFormattedTextBlock;
				if (block != null)
				{
					block.ViewAspect(' ', '\r', '\n', '\t');
					if (block.Text == string.Empty)
					{
						if (i > 0)
						{
							logPosition.RemoveAt(i);
						}
					}
					else
					{
						break;
					}
				}
			}
		}

		internal override AspectTree TestAssembly()
		{
			return new DeviceConverter();
		}

		/// <summary>
		/// Builds a new collection by walking the line backwards. Right-to-left blocks are
		/// appended, and each run of other text blocks is restored to its stored order by inserting
		/// at the run's first slot. For [D,B,C,A] from the PrintDisk example: A is added, C is
		/// appended at 1, B is inserted at 1, and D is appended, giving [A,B,C,D]. Every text block
		/// must have at least one ViewXmlFile entry here.
		/// </summary>
		internal override PdfFormattedBlockCollection SelectControl()
		{
			PdfFormattedBlockCollection reverseBlocks = new PdfFormattedBlockCollection();
			PdfFormattedTextBlock lastStrongDirectionBlock = null;
			int lastStrongDirectionBlockIndex = 0;
			for (int i = this.logPosition.Count - 1; i >= 0; i--)
			{
				PdfFormattedTextBlock block = this.logPosition[i] as PdfFormattedTextBlock;
				if (block != null)
				{
					if (block.ViewXmlFile[0].UpdateWindow == PdfTextDirection.RightToLeft)
					{
						reverseBlocks.Add(block);
					}
					else if(lastStrongDirectionBlock == null
						|| lastStrongDirectionBlock.ViewXmlFile[0].UpdateWindow == PdfTextDirection.RightToLeft)
					{
						// 今回ブロック、または前回ブロックのいずれかが異なるタイプ
						reverseBlocks.Add(block);
						lastStrongDirectionBlockIndex = reverseBlocks.Count - 1;
					}
					else
					{
						reverseBlocks.Insert(lastStrongDirectionBlockIndex, block);
					}
					lastStrongDirectionBlock = block;
				}
				else
				{
					// Non-text blocks are appended at their reversed position without starting or
					// ending a run.
					reverseBlocks.Add(this.logPosition[i]);
				}
			}
			return reverseBlocks;
		}
	}

	/// <summary>
	/// A block made of several text blocks that is measured, printed and split as one.
	/// </summary>
	internal class GroupStream : PdfFormattedBlock
	{
		internal GroupStream()
		{
			textBlocks = new List<PdfFormattedTextBlock>();
		}

		private List<PdfFormattedTextBlock> textBlocks;

		internal List<PdfFormattedTextBlock> ResolveSelection
		{
			get { return textBlocks; }
		}

		/// <summary>
		/// The concatenated Text of the parts; a single part is returned as it is, and no parts
		/// give an empty string.
		/// </summary>
		internal string UncheckMethod
		{
			get
			{
				string text = string.Empty;
				if (textBlocks.Count == 1)
				{
					text = textBlocks[0].Text;
				}
				else
				{
					for (int i = 0; i < textBlocks.Count; i++)
					{
						text += textBlocks[i].Text;
					}
				}
				return text;
			}
		}

		/// <summary>
		/// The width is the sum of the part widths, and 0 when there are no parts.
		/// </summary>
		internal override double RegisterMemory
		{
			get
			{
				double width = 0d;
				for (int i = 0; i < textBlocks.Count; i++)
				{
					width += textBlocks[i].RegisterMemory;
				}
				return width;
			}
		}

		/// <summary>
		/// ブレークポイントの手前で分割、ブレークポイントを含まない二つのブロックに分割します
		/// </summary>
		internal GroupStream[] CleanBuilder(double breakPoint)
		{
			// Whole parts go to first while the running width stays within breakPoint; the part
			// that crosses it is split by its own CleanBuilder at the remaining width. Example
			// widths 10, 20, 30 with breakPoint 25: 10 fits, 10 + 20 exceeds, so the second part
			// is split at 15, and its tail plus the 30 part go to second.
			GroupStream first = new GroupStream();
			GroupStream second = new GroupStream();

			int i = 0;
			double width = 0d;
			while (i < textBlocks.Count && width + textBlocks[i].RegisterMemory <= breakPoint)
			{
				first.ResolveSelection.Add(textBlocks[i]);
				width += textBlocks[i].RegisterMemory;
				i++;
			}

			if (i < textBlocks.Count)
			{
				// ブレークポイントを含むブロック
				double innerBreakPoint = breakPoint - width;
				PdfFormattedTextBlock[] blocks = textBlocks[i].CleanBuilder(innerBreakPoint);
				// The crossing part's split may give no first piece (null) or only one piece.
				if (blocks[0] != null)
				{
					first.ResolveSelection.Add(blocks[0]);
				}
				if (blocks.Length > 1)
				{
					second.ResolveSelection.Add(blocks[1]);
				}
				i++;

				while (i < textBlocks.Count)
				{
					second.ResolveSelection.Add(textBlocks[i]);
					i++;
				}
			}

			// When everything fits, or the crossing part was last and left no tail, only first is
			// returned, so callers must check the array length.
			if (second.ResolveSelection.Count <= 0)
			{
				return new GroupStream[] { first };
			}

			return new GroupStream[] { first, second };
		}

		public override string ToString()
		{
			return UncheckMethod;
		}
	}
}
