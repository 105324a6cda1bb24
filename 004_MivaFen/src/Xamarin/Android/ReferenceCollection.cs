/*
 * Collects text for one font in rootContainer, with containerCache as that font, and measures,
 * wraps, encodes and writes it. The text grows by appending MethodCollection pieces. Its width can
 * follow a widths array instead of a single measurement.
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

	internal class ReferenceCollection : ActionSite
	{
		internal ReferenceCollection(String text, PdfFont font) : base(text, font) { }

		internal override void QuoteSolution(char[] chars) { rootContainer = rootContainer.TrimStart(chars); }

		internal override void ExtractDisk(char[] chars) { rootContainer = rootContainer.TrimEnd(chars); }

		internal override void EnableMenu(ProcessDesigner text)
		{
			MethodCollection s = (text as MethodCollection);
			// Pieces of any other ProcessDesigner type, and null, are ignored.
			if (s != null) { rootContainer += s.AttachAspect; }
		}

		internal override double RebuildToolbar(double[] widths, bool charSpacing)
		{
			double width = 0;
			// Without widths the whole string is measured at once. With widths, each glyph adds
			// Size times its char width divided by 1000, and widths[0] is the starting reference
			// cs.
			if (widths == null || widths.Length == 0) { width += containerCache.NavigateDrive(rootContainer); }
			else
			{
				double cs = widths[0];
				double w, s;
				for (int i = 0; i < rootContainer.Length; i++)
				{
					w = containerCache.Size * containerCache.GetCharWidth(rootContainer[i]) / 1000d;
					width += w;
					// From the second character on, the gap between consecutive widths entries
					// replaces that glyph's own width, and a NaN entry leaves the glyph width as
					// it is. Example: three glyphs of 5 with widths [0, 12, NaN] give 5, then 5 +
					// 12 = 17, then 22. Characters past the end of widths count only their glyph
					// width.
					if (i > 0 && i < widths.Length)
					{
						s = widths[i];
						if (Double.IsNaN(s)) { s = cs + w; }
						width += (s - cs - w);
						cs = s;
					}
				}
			}
			return width;
		}

		internal override PdfTextLineCollection NavigateRegistry(PdfStringLayoutOptions layoutOptions)
		{
			if (layoutOptions == null)
				throw new ArgumentNullException(FunctionResolver.OpenNode(81698));
			if (layoutOptions.Width <= 0.0)
				throw new ArgumentOutOfRangeException(FunctionResolver.OpenNode(81757));

			var list = new List<PdfTextLine>();
			List<string> lines = RegistryService.QuoteSolution(rootContainer, containerCache, layoutOptions);
			for (int i = 0; i < lines.Count; i++)
			{
				// Each line's box starts at the origin, its width is the measured width of that
				// line alone and its height comes from the font's SplitTeltanex value.
				PdfTextLine tl = new ConfigLoader(lines[i], containerCache, new PdfVisualRectangle(0d, 0d, containerCache.NavigateDrive(lines[i]), containerCache.SplitTeltanex));
				list.Add(tl);
			}
			return new PdfTextLineCollection(list);
		}

		/// <summary>
		/// Builds one unwrapped line for the whole text, sized the same way as the wrapped lines
		/// from NavigateRegistry.
		/// </summary>
		internal override PdfTextLine RemoveStream()
		{
			return new ConfigLoader(rootContainer, containerCache, new PdfVisualRectangle(0d, 0d, containerCache.NavigateDrive(rootContainer), containerCache.SplitTeltanex));
		}

		internal override Boolean SplitTextFile(Stream stream, Byte[] c1, Byte[] c2, Double kerning)
		{
			Byte[] buffer = null;
			// Unlike MethodCollection.ExtractMethod, this trims both leading and trailing
			// whitespace before encoding.
			String s = rootContainer.Trim();
			if (kerning > 0d) { buffer = containerCache.EditFunction(s, kerning, containerCache.RegisterTreeNode); }
			else { buffer = containerCache.SortCommand(s, containerCache.RegisterTreeNode); }

			ActivityContext.CheckOutline(stream, buffer);

			return false;
		}

		internal override void AttachDatabase(Stream stream, Byte[] c1, Byte[] c2, String group, PdfTextRenderingMode renderingMode, Double wordSpacing, Double[] widths, Double charSpacing, Double horizontalScaling)
		{
			// FreeConfig receives the text first. Then the text is encoded with the widths and
			// written along with the font size, the rendering mode and the spacing and scaling
			// values.
			containerCache.FreeConfig(rootContainer);
			Byte[] str = containerCache.SortCommand((PdfEncoding)MenuItemSet.SplitXmlFile, rootContainer, widths, containerCache.RegisterTreeNode);
			ActivityContext.UpdateDisk(stream, str, group, containerCache.Size, (int)renderingMode, containerCache.CharacterSpacing, containerCache.HorizontalScaling, wordSpacing, charSpacing, horizontalScaling);
		}

	}
}
