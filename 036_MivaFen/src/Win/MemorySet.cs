/*
 * Lays out a string in a Unicode TrueType font. The constructor normalizes the text and splits its
 * code points into directional runs. It then breaks those runs into lines and shapes each line
 * into a StubStream. lines and glyphRuns are filled in step, so index i of one belongs with index
 * i of the other. UncheckMemory turns the shaped runs into RegistryDictionary pieces, the two
 * trims drop single-character runs from either end, and CleanDeployment sums run widths into a
 * width at the font's size.
 */
using System;
using System.Collections.Generic;
using MivaFen.Graphics;
using MivaFen.Graphics.Primitives;
using MivaFen.Graphics.Text;
using MivaFen.Win;

namespace MivaFen.Win
{
	internal class MemorySet : ConnectionSettings
	{
		private List<BuilderResolver> lines;

		private List<StubStream> glyphRuns;

		internal MemorySet(string text, PdfFont font, PdfTextDirection direction) : base(text, font)
		{
			activeFont = direction;
			// The three replacements run in order, so each later one sees the results of the
			// earlier ones. The second replacement removes its match entirely.
			string normalizedText = text.Replace(DirectoryManager.AllocateConnection(81193), DirectoryManager.AllocateConnection(23444)).Replace(DirectoryManager.AllocateConnection(71421), "").Replace(DirectoryManager.AllocateConnection(25923), DirectoryManager.AllocateConnection(81198));
			List<Disk> bidiRuns = null;
			int[] codePoints = ResourceTable.NavigateDomain(normalizedText);
			Disk run;
			// The full direction analysis runs only when this check passes. Otherwise the whole
			// text becomes a single left-to-right run.
			if (EditorDesigner.AllocateConnection(codePoints))
			{
				int[] bidiInput = codePoints;
				int paragraphLevel;
				// A right-to-left request starts at level 1; any other direction starts at level
				// 0.
				if (direction != PdfTextDirection.RightToLeft)
				{
					paragraphLevel = 0;
				}
				else
				{
					paragraphLevel = 1;
				}
				AddinEditor steps = AddinEditor.SortOptions(bidiInput, (AspectStream)paragraphLevel);
				int runCount = EditorDesigner.DisconnectMethod(steps);
				bidiRuns = EditorDesigner.NavigateDomain(steps, direction);
			}
			else
			{
				run = new Disk();
				run.firstId = PdfTextDirection.LeftToRight;
				run.categoryToken = codePoints;
				bidiRuns = new List<Disk>();
				bidiRuns.Add(run);
			}
			// The cast throws InvalidCastException for any other PdfFont type.
			PdfUnicodeTrueTypeFont unicodeFont = (PdfUnicodeTrueTypeFont)font;
			this.glyphRuns = new List<StubStream>();
			ActivatorSite shaper = new ActivatorSite();
			this.lines = DomainStream.AllocateWindow(bidiRuns);
			for (int i = 0; i < this.lines.Count; i++)
			{
				StubStream item = shaper.AllocateWindow(this.lines[i].AllocateConnection, unicodeFont, this.lines[i].NavigateDomain.childManager, this.lines[i].NavigateDomain.DisconnectMethod);
				this.glyphRuns.Add(item);
			}
			categoryToken = TemplateContext.categoryToken;
		}

		internal override List<ConnectionSettings> UncheckMemory()
		{
			List<ConnectionSettings> list = new List<ConnectionSettings>();
			for (int i = 0; i < this.lines.Count; i++)
			{
				// Each line's shaped run is split into sub-runs. ruleTokens supplies the text for
				// the sub-runs not flagged by PrintProject, taken in order through tokenIndex.
				List<StubStream> glyphJustificationPairs = this.glyphRuns[i].AttachPartition();
				BuilderResolver line = this.lines[i];
				string[] ruleTokens = line.DisconnectMethod();
				// For lines of this kind the tokens are reversed to match the order of the
				// sub-runs; tokens a, b, c become c, b, a.
				if (line.NavigateDomain.childManager == DeploymentService.firstId)
				{
					string[] reversed = new string[ruleTokens.Length];
					for (int k = ruleTokens.Length - 1; k >= 0; k--)
					{
						reversed[ruleTokens.Length - k - 1] = ruleTokens[k];
					}
					ruleTokens = reversed;
				}
				int tokenIndex = 0;
				for (int j = 0; j < glyphJustificationPairs.Count; j++)
				{
					RegistryDictionary item;
					if (glyphJustificationPairs[j].PrintProject)
					{
						// Flagged sub-runs consume no token. A leading space selects one fixed
						// string and AttachPartition value, and any other first character selects
						// the other pair.
						item = new RegistryDictionary((glyphJustificationPairs[j].UncheckMemory[0] != ' ') ? DirectoryManager.AllocateConnection(23444) : DirectoryManager.AllocateConnection(17869), glyphJustificationPairs[j], nodeMap);
						item.AttachPartition = ((glyphJustificationPairs[j].UncheckMemory[0] != ' ') ? TemplateContext.firstId : TemplateContext.categoryToken);
					}
					else
					{
						item = new RegistryDictionary(ruleTokens[tokenIndex], glyphJustificationPairs[j], nodeMap);
						tokenIndex++;
					}
					// Each piece is right-to-left unless its line's childManager equals
					// DeploymentService.childManager.
					item.PublishSymbol = ((line.NavigateDomain.childManager != DeploymentService.childManager) ? PdfTextDirection.RightToLeft : PdfTextDirection.LeftToRight);
					list.Add(item);
				}
			}
			return list;
		}

		/// <summary>
		/// Drops glyph runs from the front for as long as the first run is a single character other
		/// than '\0'.
		/// </summary>
		internal override void BatchBuild(char[] trimChars)
		{
			while (this.glyphRuns.Count > 0 && this.glyphRuns[0].UncheckMemory.Length == 1 && this.glyphRuns[0].UncheckMemory[0] != '\0')
			{
				this.glyphRuns.RemoveAt(0);
			}
		}

		/// <summary>
		/// Works like BatchBuild, but drops runs from the end of the list.
		/// </summary>
		internal override void AllocateDirectory(char[] trimChars)
		{
			while (this.glyphRuns.Count > 0 && this.glyphRuns[this.glyphRuns.Count - 1].UncheckMemory.Length == 1 && this.glyphRuns[this.glyphRuns.Count - 1].UncheckMemory[0] != '\0')
			{
				this.glyphRuns.RemoveAt(this.glyphRuns.Count - 1);
			}
		}

		internal override double CleanDeployment()
		{
			double width = 0.0;
			PdfUnicodeTrueTypeFont unicodeFont = (PdfUnicodeTrueTypeFont)nodeMap;
			// The two factors of 1000 cancel, so the result is the summed width times Size divided
			// by LoadProcess. For example, widths totalling 1024 with LoadProcess 2048 and Size 12
			// give 6.
			double scale = 1000.0 / (double)unicodeFont.LoadProcess;
			for (int i = 0; i < this.glyphRuns.Count; i++)
			{
				width += this.glyphRuns[i].BatchBuildTextFile;
			}
			return width * scale * nodeMap.Size / 1000.0;
		}
	}
}
