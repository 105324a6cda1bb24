/*
 * Lays out a single string in one font. It trims the string, measures it with the font, wraps it
 * into lines for the given options, writes its glyphs to a stream, and splits it into word, space
 * and line-feed pieces. Each of those pieces is itself a TemplateHelper in the same font.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using MivaFen.Graphics;
using MivaFen.Graphics.Text;

namespace MivaFen.Xamarin.iOS
{
	internal class TemplateHelper : ConfigLayout
	{
		internal TemplateHelper(String text, PdfFont font) : base(text, font)
		{
			childCaption = RegistryResolver.activeAddress;
		}

		internal override void ViewMethod(Char[] trimChars)
		{
			queryAvailable = queryAvailable.TrimStart(trimChars);
		}

		internal override void RebuildTeltanex(Char[] trimChars)
		{
			queryAvailable = queryAvailable.TrimEnd(trimChars);
		}

		internal override Double DetachDirectory(Boolean includeSpaces)
		{
			return nextWindow.ProcessClient(queryAvailable);
		}

		internal override PdfTextLineCollection InsertPackage(PdfStringLayoutOptions options)
		{
			if (options == null)
				throw new ArgumentNullException(Encoding.ASCII.GetString(new Byte[] { 0x6F, 0x70, 0x74, 0x69, 0x6F, 0x6E, 0x73 }));

			if (options.Width <= 0)
				throw new ArgumentOutOfRangeException(Encoding.ASCII.GetString(new Byte[] { 0x6F, 0x70, 0x74, 0x69, 0x6F, 0x6E, 0x73, 0x2E, 0x57, 0x69, 0x64, 0x74, 0x68 }));


			List<PdfTextLine> parahraphLines = new List<PdfTextLine>();
			// Each wrapped line gets a rectangle at the origin, sized by the line's ProcessClient
			// width and the font's ConnectContext.
			List<String> lines = MenuItemEditor.ToggleBitmap(queryAvailable, nextWindow, options);
			for (Int32 i = 0; i < lines.Count; ++i)
			{
				PdfTextLine line = new DomainList(lines[i], nextWindow, new PdfVisualRectangle(0, 0, nextWindow.ProcessClient(lines[i]), nextWindow.ConnectContext));

				parahraphLines.Add(line);
			}

			return new PdfTextLineCollection(parahraphLines);
		}

		internal override Boolean HideBuilder(Stream stream, Byte[] prefixBytes, Byte[] suffixBytes, Double spacing)
		{
			Byte[] glyphs = null;
			// Trailing whitespace is trimmed before encoding. A positive spacing selects
			// ProcessCondition, otherwise CleanDialog is used, and the method always returns
			// false.
			String s = queryAvailable.TrimEnd();
			if (spacing > 0)
				glyphs = nextWindow.ProcessCondition(s, spacing, nextWindow.SaveTeltanex);
			else
				glyphs = nextWindow.CleanDialog(s, nextWindow.SaveTeltanex);

			ImageService.HideDialog(stream, glyphs);
			return false;
		}

		internal override List<ConfigLayout> DetachVector()
		{
			List<ConfigLayout> result = new List<ConfigLayout>();

			Int32 indexStart = 0;
			Int32 wordStart = 0;
			Int32 length = 0;
			// Each space or line feed first flushes any pending word, then becomes its own
			// one-character piece (kind 0 for a space, 1 for a line feed). Any other character,
			// tabs included, extends the current word. For example, "ab  c\n" gives "ab", " ", "
			// ", "c", "\n".
			for (Int32 i = 0; i < queryAvailable.Length; ++i)
			{
				if (queryAvailable[i] == ' ' || queryAvailable[i] == '\n')
				{
					if (length > 0)
					{
						TemplateHelper s = new TemplateHelper(queryAvailable.Substring(indexStart, length), nextWindow);
						s.RemoveView = RegistryResolver.activeAddress;
						result.Add(s);
						length = 0;
					}
					TemplateHelper word = new TemplateHelper(queryAvailable.Substring(i, 1), nextWindow);
					word.RemoveView = (RegistryResolver)(queryAvailable[i] == ' ' ? 0 : 1);
					result.Add(word);
				}
				else
				{
					if (length == 0)
						indexStart = i;

					length++;
				}
			}

			// Flushes a word that runs to the end of the string; an empty string yields an empty
			// list.
			if (length > 0)
			{
				TemplateHelper s = new TemplateHelper(queryAvailable.Substring(indexStart, length), nextWindow);
				s.RemoveView = RegistryResolver.activeAddress;
				result.Add(s);
			}

			return result;
		}
	}
}
