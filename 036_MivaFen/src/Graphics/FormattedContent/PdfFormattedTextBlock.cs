/*
 * Holds one run of text with its font, brushes and lists of superscript and subscript blocks, and
 * measures, splits, trims, merges and writes that run. DisconnectFile sums font.RemoveAssistant
 * over the text, or ReduceGroup over the attachStream parts when that list is set, then adds the
 * larger of the superscript and subscript totals. AspectAttribute compares that sum against the
 * available width before calling DisposeSymbol to cut the text. ReplaceStream breaks the text into
 * chunks copied through EditDatabase, and only the last chunk keeps the scripts. IncreaseSelection
 * decides whether two blocks share formatting, and ConnectMemory then concatenates them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using MivaFen.Win;
using MivaFen.Graphics.Text;

namespace MivaFen.Graphics.FormattedContent
{
    /// <summary>
    ///     Represents individually formatted text that can be a part of formatted block.
    /// </summary>
    public class PdfFormattedTextBlock : PdfFormattedBlock
	{
		/// <summary>
		///     Initializes a new instance of the <see cref="PdfFormattedTextBlock"/> class.
		/// </summary>
		public PdfFormattedTextBlock()
			: this("")
		{
		}

		/// <summary>
		///     Initializes a new instance of the <see cref="PdfFormattedTextBlock"/> class.
		/// </summary>
		/// <param name="text">The text content of the text block.</param>
		public PdfFormattedTextBlock(string text)
		{
			// A null argument becomes an empty string, so Text, ToString and the loops over text
			// never see null.
			this.text = text ?? "";

			// The default font is Helvetica at size 10 with a black text brush; BackgroundColor
			// stays null.
			font = new PdfStandardFont(PdfStandardFontFace.Helvetica, 10);
			textColor = new PdfBrush(PdfRgbColor.Black);
			superscript = new List<PdfFormattedTextBlock>();
			subscript = new List<PdfFormattedTextBlock>();
		}

		/// <summary>
		///     Initializes a new instance of the <see cref="PdfFormattedTextBlock"/> class.
		/// </summary>
		/// <param name="text">The Text content of the text block.</param>
		/// <param name="font">The Font of the text block.</param>
		public PdfFormattedTextBlock(string text, PdfFont font)
		{
			this.text = text ?? "";

			// The font is stored as given, without the null check in the Font setter; the
			// measuring properties return zero for a null font.
			this.font = font;
			textColor = new PdfBrush(PdfRgbColor.Black);
			superscript = new List<PdfFormattedTextBlock>();
			subscript = new List<PdfFormattedTextBlock>();
		}

		/// <summary>
		/// The copy shares font, brushes, action and the script block instances by reference, but
		/// gets its own script lists, so clearing the copy's lists leaves the source's lists
		/// intact. attachStream and blockWidth are not copied, so the copy measures and writes from
		/// its plain text.
		/// </summary>
		internal PdfFormattedTextBlock(PdfFormattedTextBlock source)
		{
			text = source.Text;
			font = source.Font;
			textColor = source.TextColor;
			backgroundColor = source.BackgroundColor;
			backgroundBaselineOffset = source.backgroundBaselineOffset;
			action = source.Action;
			StructureElement = source.StructureElement;
			superscript = new List<PdfFormattedTextBlock>();
			superscript.AddRange(source.Superscript);
			subscript = new List<PdfFormattedTextBlock>();
			subscript.AddRange(source.Subscript);
		}

		#region Internal members

		/// <summary>
		/// Returns zero without a font, otherwise font.ChangePlugin.
		/// </summary>
		internal override double BatchBuildDatabase
		{
			get
			{
				if (font == null)
					return 0;
				else
					return font.ChangePlugin;
			}
		}

		internal override double OpenRegistry
		{
			get
			{
				if (font == null)
					return 0;
				else
					return font.ConnectMemory;
			}
		}

		/// <summary>
		/// Parts whose AllocatePartition equals DiskList.lastPath are skipped. Only the wider of
		/// the superscript and subscript sets is added: text measuring 12, superscripts summing 4
		/// and subscripts summing 6 give 12 + 6 = 18.
		/// </summary>
		internal override double DisconnectFile
		{
			get
			{
				double width = 0;

				if (attachStream == null)
				{
					if (font != null && text != null)
						width = font.RemoveAssistant(text);
				}
				else
				{
					for (int i = 0; i < attachStream.Count; i++)
					{
						if (attachStream[i].AllocatePartition != DiskList.lastPath)
							width += attachStream[i].ReduceGroup(true);
					}
				}
				
				width += Math.Max(RemoveAssistant, PrintToolbar);

				return width;
			}
		}

		/// <summary>
		/// Sums DisconnectFile of each superscript block, so nested scripts are included
		/// recursively.
		/// </summary>
		internal double RemoveAssistant
		{
			get
			{
				double blockWidth = 0;

				for (int i = 0; i < superscript.Count; i++)
					blockWidth += superscript[i].DisconnectFile;

				return blockWidth;
			}
		}

		/// <summary>
		/// Own OpenRegistry minus 0.65 times the largest superscript OpenRegistry: 10 and 8 give 10
		/// - 5.2 = 4.8. With no superscripts it equals OpenRegistry.
		/// </summary>
		internal double RegisterGroup
		{
			get
			{
				double maxWidth = 0;

				for (int i = 0; i < superscript.Count; i++)
					maxWidth = Math.Max(superscript[i].OpenRegistry, maxWidth);

				return OpenRegistry - 0.65d * maxWidth;
			}
		}

		internal double PrintToolbar
		{
			get
			{
				double blockWidth = 0;

				for (int i = 0; i < subscript.Count; i++)
					blockWidth += subscript[i].DisconnectFile;

				return blockWidth;
			}
		}

		/// <summary>
		/// Minus 0.3 times the largest subscript OpenRegistry, so 8 gives -2.4, and no subscripts
		/// give 0.
		/// </summary>
		internal double SortSolution
		{
			get
			{
				double maxWidth = 0;

				for (int i = 0; i < subscript.Count; i++)
					maxWidth = Math.Max(subscript[i].OpenRegistry, maxWidth);

				return -0.3d * maxWidth;
			}
		}

		/// <summary>
		/// Only stores the value set from outside; nothing in this class computes it.
		/// </summary>
		internal override double AllocatePartition
		{
			get
			{
				return blockWidth;
			}
			set
			{
				blockWidth = value;
			}
		}

		/// <summary>
		/// True when the text holds at least one plain space; tabs and newlines do not count.
		/// </summary>
		internal override bool OrderEditor
		{
			get
			{
				for (int i = 0; i < text.Length; i++)
				{
					if (text[i] == ' ')
						return true;
				}

				return false;
			}
		}

		/// <summary>
		/// When null, the plain text is measured and written; when set, the parts take its place in
		/// DisconnectFile, DisposeSymbol, trimming and ChangePlugin.
		/// </summary>
		internal List<DatabaseDictionary> AttachStream
		{
			get
			{
				return attachStream;
			}
			set
			{
				attachStream = value;
			}
		}

		#endregion

		#region Public members

		/// <summary>
		///     Gets or sets text of the text block.
		/// </summary>
		public string Text
		{
			get
			{
				return text;
			}
			set
			{
				// Null is stored as an empty string.
				text = value ?? "";
			}
		}

		/// <summary>
		///     Gets or sets the font applied to the text of text block.
		/// </summary>
		public PdfFont Font
		{
			get
			{
				return font;
			}
			set
			{
				// Throws on null, unlike the two-argument constructor.
				if (value == null)
					throw new ArgumentNullException("Font");

				font = value;
			}
		}

		/// <summary>
		///     Gets or sets the color brush, specifies how to fill the text of text block.
		/// </summary>
		public PdfBrush TextColor
		{
			get
			{
				return textColor;
			}
			set
			{
				textColor = value;
			}
		}

		/// <summary>
		///     Gets or sets the background color brash, specifies how to fill the background of text block.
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
		///     Gets or sets the background baseline offset of text block.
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
		///     Gets a collection of text blocks that form the superscript.
		/// </summary>
		public List<PdfFormattedTextBlock> Superscript
		{
			get
			{
				// Returns the live list; ReplaceStream and ConnectMemory add to it directly.
				return superscript;
			}
		}

		/// <summary>
		///     Gets a collection of text blocks that form the subscript.
		/// </summary>
		public List<PdfFormattedTextBlock> Subscript
		{
			get
			{
				return subscript;
			}
		}

		/// <summary>
		///     Returns a string representation of the text block.
		/// </summary>
		/// <returns>Text content of the block.</returns>
		public override string ToString()
		{
			return text;
		}

		#endregion

		#region Private members

		/// <summary>
		/// Copies the formatting onto the given substring and drops all scripts. Substring throws
		/// ArgumentOutOfRangeException when the range exceeds the text.
		/// </summary>
		internal virtual PdfFormattedTextBlock EditDatabase(int startIndex, int length)
		{
			PdfFormattedTextBlock copyBlock = new PdfFormattedTextBlock(this);
			copyBlock.Text = this.Text.Substring(startIndex, length);
			copyBlock.Superscript.Clear();
			copyBlock.Subscript.Clear();

			return copyBlock;
		}

		/// <summary>
		/// Fits characters greedily, one font.RemoveAssistant call per character. For "abcd" at 10
		/// per character and availableWidth 25, a and b give 20, c would make 30, so i is 2 and the
		/// result is "ab" and "cd". The first half loses the scripts and the second keeps them. If
		/// the first character does not fit, the first half is an empty, non-null block.
		/// </summary>
		internal virtual PdfFormattedTextBlock[] DisposeSymbol(double availableWidth)
		{
			PdfFormattedTextBlock[] splittedBlocks = null;

			double width = 0;

			if (attachStream == null)
			{
				if (font != null && text != null)
				{
					int i = 0;

					for (; i < text.Length; i++)
					{
						double charWidth = font.RemoveAssistant(text[i].ToString());

						if (width + charWidth > availableWidth)
							break;

						width += charWidth;
					}

					// A split yields two elements; if every character fits, the single element is
					// this block.
					if (i < text.Length)
					{
						PdfFormattedTextBlock textBlock1 = new PdfFormattedTextBlock(this);
						textBlock1.Text = this.Text.Substring(0, i);
						textBlock1.Superscript.Clear();
						textBlock1.Subscript.Clear();

						PdfFormattedTextBlock textBlock2 = new PdfFormattedTextBlock(this);
						textBlock2.Text = this.Text.Substring(i);

						splittedBlocks = new PdfFormattedTextBlock[] { textBlock1, textBlock2 };
					}
					else
					{
						splittedBlocks = new PdfFormattedTextBlock[] { this };
					}
				}
			}

			// With attachStream set or no font, nothing is measured and the result is { null, this
			// }, which AspectAttribute reads as nothing fitting.
			if (splittedBlocks == null)
				splittedBlocks = new PdfFormattedTextBlock[] { null, this };
			

			return splittedBlocks;
		}

		/// <summary>
		/// Trims the start of the text and passes the same characters to the first part's
		/// SelectDisk.
		/// </summary>
		internal void SortControl(char[] trimChars)
		{
			text = text.TrimStart(trimChars);

			if (attachStream != null && attachStream.Count > 0)
				attachStream[0].SelectDisk(trimChars);
		}

		/// <summary>
		/// After trimming the text end, trailing parts are removed one by one while their
		/// OrderEditor is true, stopping at the first part where it is false.
		/// </summary>
		internal void ListComponent(char[] trimChars)
		{
			text = text.TrimEnd(trimChars);

			if (attachStream != null && attachStream.Count > 0)
			{
				for (; attachStream.Count > 0; )
				{
					if (attachStream[attachStream.Count - 1].OrderEditor == false)
						break;
					else
						attachStream.RemoveAt(attachStream.Count - 1);
				}
			}
		}

		/// <summary>
		/// Rewrites text only for RightToLeft with parts present. Walking the parts from last to
		/// first, right-to-left parts are appended, and each run of other parts is inserted at the
		/// slot of its first-met member, which keeps that run's own order. Parts [A rtl, B, C, D
		/// rtl] give D, C (slot 1), B inserted at 1, then A: text "DBCA".
		/// </summary>
		internal void AttachSolution(PdfTextDirection direction)
		{
			if (attachStream != null)
			{
				if (direction == PdfTextDirection.RightToLeft)
				{
					List<string> builderStack = new List<string>();

					DatabaseDictionary rightToLeftTextPart = null;
					int leftPosition = -1;

					for (int i = attachStream.Count - 1; i >= 0; i--)
					{
						if (attachStream[i].IncreaseSelection == PdfTextDirection.RightToLeft)
						{
							builderStack.Add(attachStream[i].ConnectMemory);
						}
						else if (rightToLeftTextPart == null || rightToLeftTextPart.IncreaseSelection == PdfTextDirection.RightToLeft)
						{
							builderStack.Add(attachStream[i].ConnectMemory);
							leftPosition = builderStack.Count - 1;
						}
						else
						{
							builderStack.Insert(leftPosition, attachStream[i].ConnectMemory);
						}

						rightToLeftTextPart = attachStream[i];
					}

					StringBuilder stringBuilder = new StringBuilder();

					for (int i = 0; i < builderStack.Count; i++)
						stringBuilder.Append(builderStack[i]);

					text = stringBuilder.ToString();
				}
			}
		}

		/// <summary>
		/// Splits the text into chunks that end after a run of spaces or at a newline. "ab  cd\nef"
		/// gives "ab  ", "cd\n" and "ef". Spaces followed by a newline stay in one chunk: "a \nb"
		/// gives "a \n" and "b". Empty text gives an empty list.
		/// </summary>
		internal List<PdfFormattedTextBlock> ReplaceStream(PdfTextDirection direction)
		{
			List<PdfFormattedTextBlock> blocks = new List<PdfFormattedTextBlock>();
			PdfFormattedTextBlock textBlock = null;

			int currentPosition = 0;
			int prevPosition = -1;

			// The search is for the tab character, which is expanded to four spaces.
			string stringToParse = text.Replace("\r", "");
			stringToParse = stringToParse.Replace("\t", "    ");

			// The chunks are cut from this scriptless copy of the cleaned text, so none of them
			// carry scripts yet.
			PdfFormattedTextBlock wrappedBlock = this.EditDatabase(0, this.Text.Length);
			wrappedBlock.Text = stringToParse;
			
			char[] charArray = new char[] { ' ', '\n' };

			// The loop ends only in the branch where no separator is left, which sets prevPosition
			// equal to currentPosition.
			while (currentPosition != prevPosition)
			{
				prevPosition = stringToParse.IndexOfAny(charArray, currentPosition);

				if (prevPosition == -1)
				{
					textBlock = wrappedBlock.EditDatabase(currentPosition, stringToParse.Length - currentPosition);
					prevPosition = currentPosition;
				}
				else
				{
					// The whole run of spaces joins the current chunk.
					while (prevPosition < stringToParse.Length && stringToParse[prevPosition] == ' ')
						prevPosition++;

					// Steps back unless it stopped on a newline, so prevPosition points at the
					// chunk's last character.
					if (prevPosition >= stringToParse.Length || stringToParse[prevPosition] != '\n')
						prevPosition--;

					textBlock = wrappedBlock.EditDatabase(currentPosition, prevPosition - currentPosition + 1);
					currentPosition = prevPosition + 1;
				}
				
				// A zero-length tail, as after trailing spaces, is skipped.
				if (textBlock.Text.Length > 0)
					blocks.Add(textBlock);
			}

			// The scripts go only to the last chunk, so they follow the final part of the text.
			if (blocks.Count > 0)
			{
				for (int i = 0; i < superscript.Count; i++)
					blocks[blocks.Count - 1].Superscript.Add(superscript[i]);

				for (int i = 0; i < subscript.Count; i++)
					blocks[blocks.Count - 1].Subscript.Add(subscript[i]);
			}

			return blocks;
		}

		/// <summary>
		/// True only for another text block whose font, text brush, background brush and action
		/// compare equal with ==, and only when neither block has any superscript or subscript. A
		/// block that is a PackageLoader always gives false.
		/// </summary>
		internal override bool IncreaseSelection(PdfFormattedBlock block)
		{
			bool areEqual = false;

			PdfFormattedTextBlock textBlock = block as PdfFormattedTextBlock;

			if (textBlock != null)
			{
				areEqual =
					font == textBlock.Font &&
					textColor == textBlock.TextColor &&
					backgroundColor == textBlock.BackgroundColor &&
					action == textBlock.Action;

				areEqual = areEqual && superscript.Count == 0 && subscript.Count == 0 && textBlock.superscript.Count == 0 && textBlock.subscript.Count == 0;
			}

			if (block is PackageLoader)
				areEqual = false;

			return areEqual;
		}

		/// <summary>
		/// Appends text and both script lists. Parts are merged only when both blocks have an
		/// attachStream list.
		/// </summary>
		internal override void ConnectMemory(PdfFormattedBlock block)
		{
			PdfFormattedTextBlock textBlock = block as PdfFormattedTextBlock;

			if (textBlock != null)
			{
				if (attachStream != null && textBlock.AttachStream != null)
					attachStream.AddRange(textBlock.AttachStream);

				text += textBlock.Text;

                superscript.AddRange(textBlock.superscript);
                subscript.AddRange(textBlock.subscript);
			}
		}

		/// <summary>
		/// Without parts, the text is encoded by font.UpdateTemplate when remainingWidth is
		/// positive, otherwise by font.DisposeSymbol, then written by PluginFactory.GenerateDialog,
		/// and the method returns false. With parts it returns true.
		/// </summary>
		internal override bool ChangePlugin(Stream stream, byte[] fontState, byte[] sizeState, double remainingWidth)
		{
			if (attachStream == null)
			{
				byte[] stringBytes;

				if (remainingWidth > 0)
					stringBytes = font.UpdateTemplate(text, remainingWidth, font.FindSolution);
				else
					stringBytes = font.DisposeSymbol(text, font.FindSolution);

				PluginFactory.GenerateDialog(stream, stringBytes);

				return false;
			}
			
			double spaceBonus = 0;
			int i, from = 0; 
			int to = attachStream.Count-1;

			// The leftover is shared among parts whose OrderEditor is true. For remainingWidth
			// 100, parts summing 85 and 3 such parts, spaceBonus is 5. remainingWidth is then
			// zeroed so the parts do not also receive it. With no such parts it passes unchanged
			// to each part.
			if (remainingWidth > 0)
			{
				int spacesCount = 0;
				double blocksWidth = 0;

				for (i = from; i <= to; i++)
				{
					if (attachStream[i].AllocatePartition != DiskList.lastPath)
					{
						if (attachStream[i].OrderEditor == true)
							spacesCount++;

						blocksWidth += attachStream[i].ReduceGroup(true);
					}
				}

				if (spacesCount > 0)
				{
					spaceBonus = (remainingWidth - blocksWidth) / spacesCount;
					remainingWidth = 0;
				}
			}

			for (i = from; i <= to; i++)
			{
				if (attachStream[i].AllocatePartition != DiskList.lastPath)
				{
					// When a part's OpenRegistry returns false, its own ReduceGroup is emitted
					// through EnableDevice; the bonus follows each space-bearing part and is
					// skipped when it is not positive.
					if (attachStream[i].OpenRegistry(stream, fontState, sizeState, remainingWidth) == false)
						PluginFactory.EnableDevice(stream, attachStream[i].ReduceGroup(true), 0d);

					if (attachStream[i].OrderEditor == true && spaceBonus > 0)
						PluginFactory.EnableDevice(stream, spaceBonus, 0d);
				}
			}

			return true;
		}
		
		private double blockWidth;
		private List<DatabaseDictionary> attachStream;

		#endregion

		#region Protected members

		/// <summary>
		///     Text of the text block.
		/// </summary>
		protected string text;

		#endregion

		#region Private members

		/// <summary>
		/// Null only through the two-argument constructor.
		/// </summary>
		private PdfFont font;
		private PdfBrush textColor;
		private PdfBrush backgroundColor;
		private double backgroundBaselineOffset;

		/// <summary>
		/// Both script lists are created in every constructor and never reassigned.
		/// </summary>
		private List<PdfFormattedTextBlock> superscript;
		private List<PdfFormattedTextBlock> subscript;
		#endregion
	}
}
