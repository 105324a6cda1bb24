/*
 * A text block that holds one string in nextLine and its font in manager, and measures, wraps and
 * writes that string as a whole. Only SolutionOptions runs can be appended, by joining their
 * OrderPage text onto the string.
 */
using System;
using System.Collections.Generic;

using MivaFen.Graphics;
using MivaFen.Graphics.Text;

namespace MivaFen.Uwp
{
	class SymbolDictionary : NodeOptions
	{
		internal SymbolDictionary(string text, PdfFont font) :
			base(text, font)
		{
		}

		internal override void SaveIcon(char[] activeCategory)
		{
			nextLine = nextLine.TrimStart(activeCategory);
		}

		internal override void DeleteNetwork(char[] activeCategory)
		{
			nextLine = nextLine.TrimEnd(activeCategory);
		}

		internal override void NavigateEditor(PaneStream ws)
		{
			SolutionOptions wss = ws as SolutionOptions;
			if (wss != null)
			{
				nextLine += wss.OrderPage;
			}
		}

		/// <summary>
		/// Without positions, the width is the font's measure of the whole string. With positions,
		/// each character width is added along with the gap between consecutive positions. Example:
		/// positions [0, 10] and two 6-wide characters give 6 + 6 + (10 - 0 - 6) = 16. A NaN
		/// position adds no gap, and characters beyond the array add only their width.
		/// </summary>
		internal override double FreeQueue(double[] activeCategory, bool nextLine)
		{
			double w = 0.0d;

			if (activeCategory == null || activeCategory.Length == 0)
			{
				w = manager.OrderReference(this.nextLine);
			}
			else
			{
				double x = activeCategory[0];

				double xa, cw;
				for (int i = 0; i < this.nextLine.Length; i++)
				{
					// The character width is scaled by Size / 1000.
					cw = manager.Size * manager.GetCharWidth(this.nextLine[i]) / 1000.0d;
					w += cw;

					if (i > 0 && i < activeCategory.Length)
					{
						xa = activeCategory[i];
						if (double.IsNaN(xa))
						{
							xa = x + cw;
						}
						w += xa - x - cw;
						x = xa;
					}
				}
			}

			return w;
		}

		internal override PdfTextLineCollection JoinToolbox(PdfStringLayoutOptions activeCategory)
		{
			if (activeCategory == null)
			{
				throw new ArgumentNullException("layoutOptions cannot be null.");
			}

			if (activeCategory.Width <= 0.0d)
			{
				throw new ArgumentOutOfRangeException("width cannot be less than or equal to 0.");
			}

			var lines = new List<PdfTextLine>();

			var ls = Editor.SaveIcon(nextLine, manager, activeCategory);

			for (int i = 0; i < ls.Count; i++)
			{
				var line = new DomainEditor(ls[i], manager, new PdfVisualRectangle(0, 0, manager.OrderReference(ls[i]), manager.SearchPlugin));

				lines.Add(line);
			}

			return new PdfTextLineCollection(lines);
		}

		internal override PdfTextLine CopyImage()
		{
			return new DomainEditor(nextLine, manager, new PdfVisualRectangle(0, 0, manager.OrderReference(nextLine), manager.SearchPlugin));
		}

		internal override bool CheckEmulator(System.IO.Stream libraryLocation, byte[] information, byte[] activeDevice, double category)
		{
			byte[] data = null;

			// Leading and trailing whitespace are both stripped before the text is encoded.
			string l = nextLine.Trim();

			if (category > 0)
			{
				data = manager.SelectFile(l, category, manager.DisposeClient);
			}
			else
			{
				data = manager.UpdateFile(l, manager.DisposeClient);
			}

			OptionsAttribute.FindDisk(libraryLocation, data);
			return false;
		}

		internal override void ExtractSelection(System.IO.Stream libraryLocation, byte[] information, byte[] activeDevice, string lastLine,
			PdfTextRenderingMode category, double lastReason, double[] activeCategory, double nextLine, double manager)
		{
			// The text is passed to the font's SelectEmulator before UpdateFile encodes it with
			// the position array.
			this.manager.SelectEmulator(this.nextLine);
			byte[] str = this.manager.UpdateFile(DomainSite.OpenMemory, this.nextLine, activeCategory, this.manager.DisposeClient);

			OptionsAttribute.EditBitmap(libraryLocation, str, lastLine, this.manager.Size, (int)category, this.manager.CharacterSpacing,
				this.manager.HorizontalScaling, lastReason, nextLine, manager);
		}
	}
}
