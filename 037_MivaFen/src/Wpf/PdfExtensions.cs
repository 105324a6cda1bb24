/*
 * Line builders used when a paragraph is laid out. BitmapEditor holds a paragraph's line builders
 * in order and sums their DeletePath widths. PdfFormattedParagraph picks BitmapStack for
 * left-to-right text and RegistryScope otherwise. Each line adds its text blocks through
 * ReplaceFile, which orders blocks by the direction of each block's first run: left-to-right lines
 * append, right-to-left lines prepend, and runs of the other direction keep their own reading
 * order inside the line. IconProvider is a text block that carries one extra character through
 * copies and substrings.
 */
using MivaFen.Graphics;
using MivaFen.Graphics.FormattedContent;
using MivaFen.Graphics.Text;

namespace MivaFen.Wpf
{
	internal class BitmapEditor : System.Collections.ObjectModel.Collection<EmulatorSite>
	{
		internal BitmapEditor() { }

		/// <summary>
		/// Sum of DeletePath over every builder; 0 when the collection is empty.
		/// </summary>
		internal double ConnectTemplate
		{
			get
			{
				double length = 0;

				for (int i = 0; i < this.Count; i++)
				{
					length += this[i].DeletePath;
				}

				return length;
			}
		}
	}

	internal class BitmapStack : EmulatorSite
	{
		internal BitmapStack()
			: base()
		{
		}

		internal override void ReplaceFile(PdfFormattedBlock item)
		{
			PdfFormattedTextBlock textBlock = item as PdfFormattedTextBlock;

			if (textBlock != null)
			{
				if (textBlock.ToggleSelection.Count > 0)
				{
					if (textBlock.ToggleSelection[0].OpenToolbar == PdfTextDirection.LeftToRight)
					{
						this.handlerHeader.Add(textBlock);
					}
					else if (variableInstance == null || variableInstance.ToggleSelection[0].OpenToolbar == PdfTextDirection.LeftToRight)
					{
						this.handlerHeader.Add(textBlock);
						currentLine = this.handlerHeader.Count - 1;
					}
					else
					{
						this.handlerHeader.Insert(currentLine, textBlock);
					}
					variableInstance = textBlock;
					return;
				}
			}

			// Non-text blocks and text blocks without runs are appended and leave the run state
			// unchanged.
			this.handlerHeader.Add(item);
		}

		internal override EmulatorSite GenerateMenuItem()
		{
			return new BitmapStack();
		}
	}

	internal class RegistryScope : EmulatorSite
	{
		internal RegistryScope()
			: base()
		{
		}

		internal override void ReplaceFile(PdfFormattedBlock item)
		{
			PdfFormattedTextBlock textBlock = item as PdfFormattedTextBlock;

			if (textBlock != null)
			{
				if (textBlock.ToggleSelection.Count > 0)
				{
					if (textBlock.ToggleSelection[0].OpenToolbar == PdfTextDirection.RightToLeft)
					{
						this.handlerHeader.Insert(0, textBlock);
					}
					else if (variableInstance == null || variableInstance.ToggleSelection[0].OpenToolbar == PdfTextDirection.RightToLeft)
					{
						this.handlerHeader.Insert(0, textBlock);
						currentLine = 1;
					}
					else
					{
						this.handlerHeader.Insert(currentLine, textBlock);
						currentLine++;
					}
					variableInstance = textBlock;
					return;
				}
			}

			this.handlerHeader.Add(item);
		}

		/// <summary>
		/// Applies ReduceDisk with whitespace and line-break characters to text blocks from the
		/// start. It stops at the first block whose text is still non-empty, and removes emptied
		/// blocks after index 0.
		/// </summary>
		internal override void ShowDockingPane()
		{
			for (int i = 0; i < handlerHeader.Count; i++)
			{
				PdfFormattedTextBlock textBlock = handlerHeader[i] as PdfFormattedTextBlock;

				if (textBlock != null)
				{
					textBlock.ReduceDisk(new char[] { ' ', '\r', '\n', '\t' });

					if (textBlock.Text != "")
						break;

					if (i > 0)
						this.handlerHeader.RemoveAt(i);
				}
			}
		}

		internal override EmulatorSite GenerateMenuItem()
		{
			return new RegistryScope();
		}

		/// <summary>
		/// Builds a new block order by walking the stored blocks from last to first, with the same
		/// run rules as ReplaceFile. Text blocks with no direction runs are appended in order, like
		/// blocks that are not text.
		/// </summary>
		internal override PdfFormattedBlockCollection SelectAssistant()
		{
			PdfFormattedBlockCollection orderedBlocks = new PdfFormattedBlockCollection();
			PdfFormattedTextBlock previousTextBlock = null;

			int insertIndex = 0;
			for (int i = handlerHeader.Count - 1; i >= 0; i--)
			{
				PdfFormattedTextBlock textBlock = handlerHeader[i] as PdfFormattedTextBlock;

				if (textBlock != null && textBlock.ToggleSelection.Count > 0)
				{
					if (textBlock.ToggleSelection[0].OpenToolbar == PdfTextDirection.RightToLeft)
					{
						orderedBlocks.Add(textBlock);
					}
					else if (previousTextBlock == null || previousTextBlock.ToggleSelection[0].OpenToolbar == PdfTextDirection.RightToLeft)
					{
						orderedBlocks.Add(textBlock);
						insertIndex = orderedBlocks.Count - 1;
					}
					else
					{
						orderedBlocks.Insert(insertIndex, textBlock);
					}
					previousTextBlock = textBlock;

				}
				else
				{
					orderedBlocks.Add(handlerHeader[i]);
				}
			}

			return orderedBlocks;
		}
	}

	internal class IconProvider : PdfFormattedTextBlock
	{
		char character;

		internal IconProvider()
			: base("")
		{
		}

		internal IconProvider(string text)
			: base(text)
		{
		}

		internal IconProvider(string text, PdfFont font)
			: base(text, font)
		{
		}

		/// <summary>
		/// The copy keeps the source's character as well as its text.
		/// </summary>
		internal IconProvider(IconProvider text)
			: base(text)
		{
			this.character = text.character;
		}

		internal char CloneDevice { get { return this.character; } set { this.character = value; } }

		/// <summary>
		/// Substrings are built through the copy constructor, so each piece keeps CloneDevice.
		/// </summary>
		internal override PdfFormattedTextBlock HideDialog(int startIndex, int count)
		{
			return new IconProvider(this) { Text = this.Text.Substring(startIndex, count) };
		}
	}
}
