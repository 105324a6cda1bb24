/*
 * Represents a heading in a flow document: text content with a level from 1 to 8, optional
 * automatic numbering, a label, a parent heading and a page. UnregisterSymbol builds the heading's
 * number prefix from the numbers array, cut to the current level. HideQueue adds the heading's
 * structure element to the parent element and fills it with elements for the heading's paragraphs
 * or blocks. Numbers, label, parent and page are set through internal properties, so their values
 * come from code outside this class.
 */
using System;
using MivaFen.Graphics;
using MivaFen.Graphics.FormattedContent;
using MivaFen.LogicalStructure;

namespace MivaFen.FlowDocument
{
public class PdfFlowHeadingContent : PdfFlowTextContent
	{
	private int level;

	private bool autoNumber;

	private int[] numbers;

	private string label;

	private PdfFlowHeadingContent parentHeading;

	private PdfPage page;

	public PdfFlowHeadingContent(PdfFormattedContent content) : base(content)
	{
		level = 1;
		autoNumber = false;
		numbers = new int[0];
	}

	/// <summary>
	/// Copies the heading state onto new formatted content made from the source. The numbers array
	/// is assigned, not cloned, so both headings share the same array instance and its entries.
	/// </summary>
	internal PdfFlowHeadingContent(PdfFlowHeadingContent source) : base(new PdfFormattedContent(source.DeleteDevice))
	{
		level = source.level;
		autoNumber = source.autoNumber;
		numbers = source.numbers;
		DestinationName = source.DestinationName;
		label = source.label;
		parentHeading = source.parentHeading;
		page = source.page;
	}

	public int Level
	{
		get
		{
			return level;
		}
		set
		{
			// Only levels 1 through 8 are accepted, so 0 or 9 throws.
			if (value < 1 || value > 8)
			{
				throw new ArgumentOutOfRangeException(Mono.ClientSettings.CloneDirectory(139157));
			}
			level = value;
		}
	}

	public bool AutoNumber
	{
		get
		{
			return autoNumber;
		}
		set
		{
			autoNumber = value;
		}
	}

	internal int[] InsertEmulator
	{
		get
		{
			return numbers;
		}
		set
		{
			numbers = value;
		}
	}

	internal string UnregisterSymbol
	{
		get
		{
			string text = "";
			// Requires numbers to hold at least level entries. For example, level 2 with numbers
			// {3, 1} gives "3", a separator, "1" and a separator again. Fewer entries throw
			// IndexOutOfRangeException.
			if (autoNumber)
			{
				for (int i = 0; i < level; i++)
				{
					text = text + numbers[i] + Mono.ClientSettings.CloneDirectory(24475);
				}
			}
			return text;
		}
	}

	internal string ChangeComponent
	{
		get
		{
			return label;
		}
		set
		{
			label = value;
		}
	}

	internal PdfFlowHeadingContent ResolveToolbox
	{
		get
		{
			return parentHeading;
		}
		set
		{
			parentHeading = value;
		}
	}

	internal PdfPage PublishMenuItem
	{
		get
		{
			return page;
		}
		set
		{
			page = value;
		}
	}

	internal override void HideQueue(PdfStructureElement parent)
	{
		if (structureElement == null)
		{
			// Created only when no element is set yet, and an element assigned earlier is kept.
			// The level is appended to the tag text, so a level 3 heading's tag ends in "3".
			structureElement = new PdfStructureElement(Mono.ClientSettings.CloneDirectory(80723) + level);
		}
		parent.AppendChild(structureElement);
		int paragraphIndex = 0;
		while (paragraphIndex < formattedContent.Paragraphs.Count)
		{
			// A paragraph that has its own element is attached whole. Otherwise each of its blocks
			// is attached, and a block missing an element gets one whose tag depends on whether
			// the block has an Action.
			if (formattedContent.Paragraphs[paragraphIndex].StructureElement == null)
			{
				PdfFormattedBlockCollection blocks = formattedContent.Paragraphs[paragraphIndex].Blocks;
				int blockIndex = 0;
				while (blockIndex < blocks.Count)
				{
					if (blocks[blockIndex].StructureElement == null)
					{
						if (blocks[blockIndex].Action == null)
						{
							blocks[blockIndex].StructureElement = new PdfStructureElement(Mono.ClientSettings.CloneDirectory(139168));
						}
						else
						{
							blocks[blockIndex].StructureElement = new PdfStructureElement(Mono.ClientSettings.CloneDirectory(138797));
						}
					}
					structureElement.AppendChild(blocks[blockIndex].StructureElement);
					blockIndex++;
				}
			}
			else
			{
				structureElement.AppendChild(formattedContent.Paragraphs[paragraphIndex].StructureElement);
			}
			paragraphIndex++;
		}
	}
}
}
