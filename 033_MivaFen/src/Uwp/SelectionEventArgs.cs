/*
 * Holds a run of TemplateStack items with a text direction and lays them out as lines.
 * PrintActivity and ViewSelection feed items through an iterator chosen by direction, into
 * StoreStack lines for left to right and DatabaseOptions lines otherwise. PrintActivity breaks by
 * width and at line-ending items, while ViewSelection keeps one line. The stream overloads write
 * items in stored order using the first item's spacing and size. RightToLeftIterator reverses a
 * copy of the list but keeps runs of IncreaseXmlFile 0 items in their own order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MivaFen.Core.Cos;
using MivaFen.Core.Encodings;
using MivaFen.Graphics;
using MivaFen.Graphics.Text;

namespace MivaFen.Uwp
{
	internal class SelectionEventArgs : MemoryManager
	{
		#region Private member variables

		private List<TemplateStack> items;

		#endregion

		#region Constructors

		internal SelectionEventArgs(List<TemplateStack> items, PdfTextDirection direction)
			: base("", null)
		{
			this.items = items;
			this.keywordsToken = direction;
		}

		internal List<TemplateStack> IncreaseXmlFile
		{
			get
			{
				return items;
			}
		}
		#endregion

		#region Methods

		internal override void PublishFile(TemplateStack item)
		{
			this.items.Add(item);
		}

		internal override void GenerateServer(char[] c)
		{
			//remove any white space at the begginig
			while (this.items.Count > 0)
			{
				// Leading items with DeleteGroup 0 or ConnectionList.idInitialized are dropped up
				// to the first other item, and a list made only of such items ends empty.
				if (items[0].DeleteGroup != 0 && items[0].DeleteGroup != ConnectionList.idInitialized)
					break;

				items.RemoveAt(0);
			}
		}

		internal override void ExitAssembly(char[] c)
		{
			//remove any white space at the end
			while (this.items.Count > 0)
			{
				// The same test applies from the end, so trailing items with DeleteGroup 0 or
				// ConnectionList.idInitialized are dropped.
				if (items[items.Count - 1].DeleteGroup != 0)
				{
					if (items[items.Count - 1].DeleteGroup != ConnectionList.idInitialized)
						break;
				}

				items.RemoveAt(items.Count - 1);
			}
		}

		internal override double ShowCommand(double[] w, bool hscale)
		{
			double w2 = 0;

			// Widths are summed in stored order with the given hscale flag.
			for (int i = 0; i < this.items.Count; i++)
			{
				w2 += this.items[i].CopyAction(hscale);
			}

			return w2;
		}

		internal override PdfTextLineCollection PrintActivity(PdfStringLayoutOptions options)
		{
			List<PdfTextLine> pdfLines = new List<PdfTextLine>();

			XmlFileSerializer line = null;

			ItemIterator psr = null;

			if (keywordsToken == PdfTextDirection.LeftToRight)
			{
				//new left to right text block
				line = new StoreStack();
				psr = new LeftToRightIterator(items);
			}
			else
			{
				//new right to left text block
				line = new DatabaseOptions();
				psr = new RightToLeftIterator(items);
			}

			// The first line is added before any item is read, so an empty list still yields one
			// empty line.
			pdfLines.Add(line);
			double lw = options.Width;
			bool isNewLineChar = true;

			TemplateStack ep = null;

			while ((ep = psr.Next()) != null)
			{
				double widthChar = ep.CopyAction(true);

				// Items with RegisterOutline are placed without a width check. If such an item's
				// DeleteGroup is ConnectionList.idInitialized, it closes the line and restores the
				// full width.
				if (ep.RegisterOutline == true)
				{
					isNewLineChar = false;

					line.ProcessCondition(ep);

					lw -= widthChar;

					if (ep.DeleteGroup == ConnectionList.idInitialized)
					{
						line = line.CopyAction();
						pdfLines.Add(line);
						lw = options.Width;
						isNewLineChar = true;
					}
				}
				else
				{
					// isNewLineChar stops an item wider than the whole width from leaving an empty
					// line. With width 100 and items 40, 40, 40, the third finds 20 left and
					// starts line two, while a first item of width 150 is still placed on line
					// one.
					if (widthChar > lw && (isNewLineChar == false))
					{
						line = line.CopyAction();
						pdfLines.Add(line);
						lw = options.Width;
					}

					line.ProcessCondition(ep);

					lw -= widthChar;

					isNewLineChar = false;
				}
			}

			return new PdfTextLineCollection(pdfLines);
		}

		internal override PdfTextLine ViewSelection()
		{
			XmlFileSerializer singleLine = null;

			ItemIterator psr = null;

			if (keywordsToken == PdfTextDirection.LeftToRight)
			{
				//new left to right text block
				singleLine = new StoreStack();
				psr = new LeftToRightIterator(items);
			}
			else
			{
				//new right to left text block
				singleLine = new DatabaseOptions();
				psr = new RightToLeftIterator(items);
			}

			TemplateStack ep = null;

			// Every item goes on one line with no width check.
			while ((ep = psr.Next()) != null)
			{
				singleLine.ProcessCondition(ep);
			}

			return singleLine;
		}

		internal override bool CopyAction(Stream s, byte[] glyphs, byte[] glyphAdvances, double wordSpacing)
		{
			// Items are passed in stored order without direction reordering, and writing is left
			// to the line's ViewSelection.
			XmlFileSerializer line = new XmlFileSerializer();

			for (int i = 0; i < this.items.Count; i++)
			{
				line.ProcessCondition(this.items[i]);
			}

			line.ViewSelection(s, glyphs, glyphAdvances, wordSpacing);

			return false;
		}

		internal override void ProcessCondition(Stream s, byte[] glyphs, byte[] glyphAdvances, string text, PdfTextRenderingMode textRenderingMode, double wordSpacing, double[] color, double charSpacing, double horizontalScaling)
		{
			// items[0] supplies spacing, scaling and size, so the list must hold at least one
			// item. The calls write to s in this order, and the items go between AttachSelection
			// and RegisterStream with word spacing 0.
			ToolboxQueue.ShowGroup(s, (int)textRenderingMode, this.items[0].CopyDevice.CharacterSpacing, this.items[0].CopyDevice.HorizontalScaling, wordSpacing, charSpacing, horizontalScaling);
			ToolboxQueue.AttachSelection(s, text, this.items[0].CopyDevice.Size);

			bool hasClipping = CopyAction(s, glyphs, glyphAdvances, 0);

			ToolboxQueue.RegisterStream(s);
		}

		#endregion

		#region Helpers
		private class ItemIterator
		{
			protected List<TemplateStack> items;

			protected int position;

			internal ItemIterator(List<TemplateStack> items)
			{
				this.items = items;
				this.position = 0;
			}

			/// <summary>
			/// Returns null after the last item, which ends the callers' while loops.
			/// </summary>
			internal virtual TemplateStack Next()
			{
				TemplateStack ep = null;

				if (position < items.Count)
				{
					ep = items[position];
					position++;
				}

				return ep;
			}
		}

		private class LeftToRightIterator : ItemIterator
		{
			internal LeftToRightIterator(List<TemplateStack> items)
				: base(items)
			{
			}
		}

		private class RightToLeftIterator : ItemIterator
		{
			internal RightToLeftIterator(List<TemplateStack> items)
				: base(items)
		{
			//put items in reverse order
			//for right to left text use RTL set of renderers

			this.items = new List<TemplateStack>();
			this.items.AddRange(items);
			this.items.Reverse();

			// After the full reversal, each run of IncreaseXmlFile 0 items is reversed back. For
			// a0 b0 C1 D1, reversing gives D1 C1 b0 a0, and fixing the run gives D1 C1 a0 b0.
			for (int i = 0; i < this.items.Count; i++)
			{
				if (this.items[i].IncreaseXmlFile == 0)
				{
					int ek = i + 1;
					while (ek < this.items.Count && this.items[ek].IncreaseXmlFile == 0)
					{
						ek++;
					}

					int count = ek - i;
					if (count > 1)
					{
						this.items.Reverse(i, count);
					}
					// Moves past the run so the loop increment lands on the item after it.
					i = i + count - 1;
				}
			}
		}
		}

		#endregion
	}
}
