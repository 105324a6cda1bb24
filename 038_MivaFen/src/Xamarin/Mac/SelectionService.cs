/*
 * Builds a text token from a string and a Unicode TrueType font. The text is rewritten by chained
 * replacements and turned into code points. It is then either split into directional runs from
 * bidi data or kept as one left-to-right run. Each run is shaped into a glyph run, so
 * directionalRuns and glyphRuns grow in step. The trim methods remove from both lists together to
 * keep them aligned. InsertNetwork pairs words with glyph parts, and DisconnectPartition sums
 * glyph widths into a scaled width.
 */
using System;
using System.Collections.Generic;
using MivaFen.Graphics;
using MivaFen.Graphics.Text;

namespace MivaFen.Xamarin.Mac
{
	class SelectionService : AspectToken
	{
		/// <summary>
		/// glyphRuns[i] is the shaped form of directionalRuns[i]; both lists must keep the same
		/// length.
		/// </summary>
		List<AddinInvoker> directionalRuns;
		List<FileSerializer> glyphRuns;

		internal SelectionService(string text, PdfFont font, PdfTextDirection direction) : base(text, font)
		{
			childManager = direction;
			string normalizedText = text.Replace(MemoryContext.AttachToolbar(82325), MemoryContext.AttachToolbar(25235)).Replace(MemoryContext.AttachToolbar(75000), "").Replace(MemoryContext.AttachToolbar(25676), MemoryContext.AttachToolbar(82330));
			List<CommandStream> list = null;
			int[] codePoints = ProjectSite.IncreaseTreeNode(normalizedText);
			// If this check fails, bidi resolution is skipped and the whole text becomes a single
			// left-to-right run.
			if (SymbolOptions.AttachToolbar(codePoints))
			{
				// The paragraph direction is passed as 1 for right-to-left and 0 for any other
				// direction.
				EditorSerializer bidiData = EditorSerializer.AllocateVector(codePoints, (direction != PdfTextDirection.RightToLeft) ? ((ActivatorFactory)0) : ((ActivatorFactory)1));
				int num = SymbolOptions.UnregisterConfig(bidiData);
				list = SymbolOptions.IncreaseTreeNode(bidiData, direction);
			}
			else
			{
				CommandStream commandStream = new CommandStream();
				commandStream.lockHandle = PdfTextDirection.LeftToRight;
				commandStream.nextPath = codePoints;
				list = new List<CommandStream>();
				list.Add(commandStream);
			}
			// The cast throws InvalidCastException unless the font is a PdfUnicodeTrueTypeFont.
			PdfUnicodeTrueTypeFont pdfUnicodeTrueTypeFont = (PdfUnicodeTrueTypeFont)font;
			this.glyphRuns = new List<FileSerializer>();
			BitmapLoader bitmapLoader = new BitmapLoader();
			this.directionalRuns = ViewConverter.FormatTemplate(list);
			for (int i = 0; i < this.directionalRuns.Count; i++)
			{
				FileSerializer item = bitmapLoader.FormatTemplate(this.directionalRuns[i].IncreaseTreeNode, pdfUnicodeTrueTypeFont, this.directionalRuns[i].UnregisterConfig.firstValues, this.directionalRuns[i].UnregisterConfig.FreePane);
				this.glyphRuns.Add(item);
			}
			nextPath = EditorOptions.nextPath;
		}

		internal override List<AspectToken> InsertNetwork()
		{
			List<AspectToken> list = new List<AspectToken>();
			for (int i = 0; i < directionalRuns.Count; i++)
			{
				List<FileSerializer> runParts = glyphRuns[i].InsertResource();
				AddinInvoker run = directionalRuns[i];
				string[] words = run.FreePane();
				// Words are reversed for runs of this kind to match the order of the glyph parts,
				// e.g. [a, b, c] becomes [c, b, a].
				if (run.UnregisterConfig.firstValues == EmulatorToken.lockHandle)
				{
					string[] reversedWords = new string[words.Length];
					for (int num = words.Length - 1; num >= 0; num--)
					{
						// With three words, num 2 lands at index 0 and num 0 at index 2.
						reversedWords[words.Length - num - 1] = words[num];
					}
					words = reversedWords;
				}
				int wordIndex = 0;
				for (int j = 0; j < runParts.Count; j++)
				{
					MemorySettings memorySettings;
					// Flagged parts consume no word; their text depends on whether the first glyph
					// entry is 32. Other parts take the next word, so a run needs as many words as
					// unflagged parts, or indexing throws.
					if (runParts[j].ProcessBookmark)
					{
						memorySettings = new MemorySettings((runParts[j].InsertNetwork[0] == 32) ? MemoryContext.AttachToolbar(18973) : MemoryContext.AttachToolbar(25235), runParts[j], urlPosition);
						memorySettings.InsertResource = ((runParts[j].InsertNetwork[0] == 32) ? ((EditorOptions)0) : ((EditorOptions)1));
					}
					else
					{
						memorySettings = new MemorySettings(words[wordIndex], runParts[j], urlPosition);
						wordIndex++;
					}
					memorySettings.OrderBuilder = ((run.UnregisterConfig.firstValues != EmulatorToken.firstValues) ? PdfTextDirection.RightToLeft : PdfTextDirection.LeftToRight);
					list.Add(memorySettings);
				}
			}
			return list;
		}

		internal override void SearchDeployment(char[] trimChars)
		{
			// Drops leading runs whose glyph array holds exactly one nonzero entry and stops at
			// the first run that fails either test.
			while (glyphRuns.Count > 0)
			{
				if (glyphRuns[0].InsertNetwork.Length != 1)
				{
					break;
				}
				if (glyphRuns[0].InsertNetwork[0] == 0)
				{
					break;
				}
				glyphRuns.RemoveAt(0);
				directionalRuns.RemoveAt(0);
			}
		}

		internal override void ClonePackage(char[] trimChars)
		{
			// Same rule as SearchDeployment, applied from the end of the lists.
			while (glyphRuns.Count > 0)
			{
				if (glyphRuns[glyphRuns.Count - 1].InsertNetwork.Length != 1)
				{
					break;
				}
				if (glyphRuns[glyphRuns.Count - 1].InsertNetwork[0] == 0)
				{
					break;
				}
				glyphRuns.RemoveAt(glyphRuns.Count - 1);
				directionalRuns.RemoveAt(directionalRuns.Count - 1);
			}
		}

		internal override double DisconnectPartition(bool flag)
		{
			double num = 0.0;
			PdfUnicodeTrueTypeFont pdfUnicodeTrueTypeFont = (PdfUnicodeTrueTypeFont)urlPosition;
			// Example: widths summing to 2048 with SearchOutline 2048 give 1000 units; at Size 12
			// and HorizontalScaling 100 the result is 12.
			double scale = 1000.0 / pdfUnicodeTrueTypeFont.SearchOutline;
			for (int i = 0; i < glyphRuns.Count; i++)
			{
				num += glyphRuns[i].DisposeMenuItem;
			}
			return num * scale * urlPosition.Size / 1000.0 * urlPosition.HorizontalScaling / 100.0;
		}
	}
}
