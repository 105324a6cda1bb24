/*
 * Wraps a piece of text in one font and turns it into a measured width, wrapped lines, encoded
 * bytes written to a stream, or word, space and newline pieces. ProcessDesigner.PrintCommand
 * returns it when the font's AllocateDevice is false, and each instance starts tagged
 * FormList.containerCache.
 */
namespace MivaFen.Xamarin.Android
{
	using System;
	using System.Collections.Generic;
	using System.IO;
	using MivaFen.Core;
	using MivaFen.Core.Encodings;
	using MivaFen.Graphics;
	using MivaFen.Graphics.Text;

	internal class MethodCollection : ProcessDesigner
	{
		internal MethodCollection(String text, PdfFont font) : base(text, font) { properties = FormList.containerCache; }

		internal override void NavigateRegistry(char[] chars) { this.text = this.text.TrimStart(chars); }

		internal override void RemoveStream(char[] chars) { this.text = this.text.TrimEnd(chars); }

		/// <summary>
		/// The charSpacing flag is not read. The width is the font's measure of the current text,
		/// so an earlier trim changes it.
		/// </summary>
		internal override Double SplitTextFile(Boolean charSpacing) { return font.NavigateDrive(this.text); }

		internal override PdfTextLineCollection AttachDatabase(PdfStringLayoutOptions layoutOptions)
		{
			if (layoutOptions == null)
				throw new ArgumentNullException(FunctionResolver.OpenNode(81698));
			if (layoutOptions.Width <= 0.0)
				throw new ArgumentOutOfRangeException(FunctionResolver.OpenNode(81757));

			var list = new List<PdfTextLine>();
			List<string> lines = RegistryService.QuoteSolution(this.text, font, layoutOptions);
			for (int i = 0; i < lines.Count; i++)
			{
				PdfTextLine tl = new ConfigLoader(lines[i], font, new PdfVisualRectangle(0d, 0d, font.NavigateDrive(lines[i]), font.SplitTeltanex));
				list.Add(tl);
			}
			return new PdfTextLineCollection(list);
		}

		internal override Boolean ExtractMethod(Stream stream, byte[] c1, byte[] c2, Double kerning)
		{
			Byte[] buffer = null;
			String s = this.text.TrimEnd();
			// Only trailing whitespace is dropped. A kerning above zero selects the kerned
			// encoder, and zero or a negative value selects the plain one.
			if (kerning > 0d) { buffer = font.EditFunction(s, kerning, font.RegisterTreeNode); }
			else { buffer = font.SortCommand(s, font.RegisterTreeNode); }

			ActivityContext.CheckOutline(stream, buffer);

			return false;
		}

		internal override List<ProcessDesigner> RebuildToolbar()
		{
			var list = new List<ProcessDesigner>();
			MethodCollection wt;
			int c = 0;
			int l = 0;
			// Single pass: c holds the start and l the length of the open word. Each space or
			// newline first closes that word, then becomes its own one-character piece. For "ab
			// c\n" the result is "ab", " ", "c", "\n", and two spaces in a row give two pieces.
			for (int i = 0; i < text.Length; i++)
			{
				if (text[i] == ' ' || text[i] == '\n')
				{
					if (l > 0)
					{
						wt = new MethodCollection(text.Substring(c, l), font);
						wt.OpenReference = FormList.containerCache;
						list.Add(wt);
						l = 0;
					}

					wt = new MethodCollection(text.Substring(i, 1), font);
					// Space pieces get FormList.font, which makes the base SortContext true for
					// them.
					wt.OpenReference = (text[i] == ' ' ? FormList.font : FormList.EnableMenu);
					list.Add(wt);
				}
				else
				{
					if (l == 0) { c = i; }
					++l;
				}
			}
			// A word that runs to the end of the text has no closing delimiter, so it is added
			// here. Empty text gives an empty list.
			if (l > 0)
			{
				wt = new MethodCollection(text.Substring(c, l), font);
				wt.OpenReference = FormList.containerCache;
				list.Add(wt);
			}
			return list;
		}
	}
}
