/*
 * Turns a string into bidi-ordered, shaped text for a Unicode TrueType font and splits it into
 * per-word symbols. The constructor normalises the text and runs the bidi pass only when
 * TreeNodeManager reports it is needed. It then breaks the paragraphs into runs and shapes each
 * one with TextFileHelper. The runs and shapedRuns lists stay parallel, index for index, and
 * EditOptions, the trim methods and TestStream all read or shrink them together.
 */
namespace MivaFen.Win
{
	using System;
	using System.Collections.Generic;
	using MivaFen.Graphics;
	using MivaFen.Graphics.Text;

	internal class XmlFileSite : SymbolOptions
	{
		private List<SolutionScope> runs;
		private List<ConfigResolver> shapedRuns;
		
		internal XmlFileSite(string text, PdfFont font, PdfTextDirection direction)
			:base(text, font)
		{
			lastCaption = direction;
			string normalizedText = text.Replace(DomainContext.RebuildFunction(81491), DomainContext.RebuildFunction(23537)).Replace(DomainContext.RebuildFunction(71719), "").Replace(DomainContext.RebuildFunction(26198), DomainContext.RebuildFunction(81496));
			List<TeltanexContext> paragraphs = null;
			int[] codePoints = TemplateList.DisposePackage(normalizedText);
			if (TreeNodeManager.RebuildFunction(codePoints))
			{
				int baseLevel;
				// Bidi base level is 1 for RightToLeft and 0 for every other direction.
				if (direction != PdfTextDirection.RightToLeft)
				{
					baseLevel = 0;
				}
				else
				{
					baseLevel = 1;
				}
				DiskSettings bidiParagraph = DiskSettings.ConnectBookmark(codePoints, (EmulatorQueue) baseLevel);
				TreeNodeManager.ClearPath(bidiParagraph);
				paragraphs = TreeNodeManager.DisposePackage(bidiParagraph, direction);
			}
			else
			{
				// Without bidi, the whole text becomes one left-to-right paragraph.
				TeltanexContext paragraph = new TeltanexContext();
				paragraph.userDataLength = PdfTextDirection.LeftToRight;
				paragraph.keywordsID = codePoints;
				paragraphs = new List<TeltanexContext>();
				paragraphs.Add(paragraph);
			}

			// Direct cast: a font of any other type throws InvalidCastException.
			PdfUnicodeTrueTypeFont unicodeFont = (PdfUnicodeTrueTypeFont) font;
			this.shapedRuns = new List<ConfigResolver>();
			TextFileHelper shaper = new TextFileHelper();
			this.runs = LineQueue.DetachFunction(paragraphs);
			int runIndex = 0;
			while (runIndex < this.runs.Count)
			{
				ConfigResolver shapedRun = shaper.DetachFunction(this.runs[runIndex].DisposePackage, unicodeFont, this.runs[runIndex].ClearPath.handlerCollection, this.runs[runIndex].ClearPath.CloseProject);
				this.shapedRuns.Add(shapedRun);
				runIndex++;
			}
			keywordsID = MenuSerializer.keywordsID;
		}

		internal override List<SymbolOptions> EditOptions()
		{
			List<SymbolOptions> symbols = new List<SymbolOptions>();
			int runIndex = 0;
			while (runIndex < runs.Count)
			{
				List<ConfigResolver> glyphRuns = shapedRuns[runIndex].DisconnectImage();
				SolutionScope run = runs[runIndex];
				string[] words = run.CloseProject();
				// For this run type the words are reversed before being paired with glyph runs,
				// e.g. [a, b, c] becomes [c, b, a].
				if (run.ClearPath.handlerCollection == WindowOptions.userDataLength)
				{
					string[] reversed = new string[words.Length];
					int j;
					for (j = words.Length - 1; j >= 0; j--)
					{
						reversed[words.Length - j - 1] = words[j];
					}
					words = reversed;
				}
				int wordIndex = 0;
				for (int k = 0; k < glyphRuns.Count; k++)
				{
					EditorFactory symbol;
					// Separator glyph runs get fixed text and a separator kind and use no word.
					// Every other glyph run consumes the next word, so words must hold at least
					// that many entries.
					if (glyphRuns[k].RegisterDialog)
					{
						symbol = new EditorFactory((glyphRuns[k].EditOptions[0] == 32) ? DomainContext.RebuildFunction(17989) : DomainContext.RebuildFunction(23537), glyphRuns[k], nextMessage);
						symbol.DisconnectImage = ((glyphRuns[k].EditOptions[0] == 32) ? MenuSerializer.emptyValue : MenuSerializer.handlerCollection);
					}
					else
					{
						symbol = new EditorFactory(words[wordIndex], glyphRuns[k], nextMessage);
						wordIndex++;
					}
					// Only runs of kind WindowOptions.handlerCollection are left-to-right; all
					// others become right-to-left.
					symbol.IncreaseTemplate = (run.ClearPath.handlerCollection == WindowOptions.handlerCollection) ? PdfTextDirection.LeftToRight : PdfTextDirection.RightToLeft;
					symbols.Add(symbol);
				}
				runIndex++;
			}
			return symbols;
		}

		/// <summary>
		/// Drops leading runs whose shaped codes are exactly one nonzero value, removing from both
		/// lists to keep them aligned; trimChars is not used.
		/// </summary>
		internal override void JoinPage(char[] trimChars)
		{
			while (shapedRuns.Count > 0)
			{
				if (shapedRuns[0].EditOptions.Length != 1 || shapedRuns[0].EditOptions[0] == 0)
				{
					return;
				}
				shapedRuns.RemoveAt(0);
				runs.RemoveAt(0);
			}
		}
		/// <summary>
		/// Same trimming as JoinPage, but from the end of both lists.
		/// </summary>
		internal override void QuotePage(char[] trimChars)
		{
			while (shapedRuns.Count > 0)
			{
				if (shapedRuns[shapedRuns.Count - 1].EditOptions.Length != 1 || shapedRuns[shapedRuns.Count - 1].EditOptions[0] == 0)
				{
					return;
				}
				shapedRuns.RemoveAt(shapedRuns.Count - 1);
				runs.RemoveAt(runs.Count - 1);
			}
		}
		/// <summary>
		/// Sums the run widths, multiplies by 1000/ListTextFile, then scales by font size and
		/// horizontal scaling percent. For example, a sum of 1024 with ListTextFile 2048, Size 12
		/// and scaling 100 gives 1024*1000/2048*12/1000 = 6. includeSpacing is ignored.
		/// </summary>
		internal override double TestStream(bool includeSpacing)
		{
			double width = 0;
			PdfUnicodeTrueTypeFont unicodeFont = (PdfUnicodeTrueTypeFont) nextMessage;
			double scale = 1000.0 / unicodeFont.ListTextFile;
			for (int index = 0; index < shapedRuns.Count; index++)
			{
				width += shapedRuns[index].ExitNode;
			}
			return width * scale * nextMessage.Size / 1000.0 * nextMessage.HorizontalScaling / 100.0;
		}
	}
}
