using System;
using System.Collections.Generic;

namespace MivaFen.Xamarin.Android
{
	/// <summary>
	/// Text run written with shaped glyphs; used when the font reports it needs complex-script
	/// handling (see ProcessHelper.SelectForm).
	/// </summary>
	internal class SolutionToken : ProcessHelper
	{
		internal SolutionToken(string text, Graphics.PdfFont font, Graphics.Text.PdfTextDirection textDirection)
			: base(text, font)
		{
			this.colorSet = textDirection;

			// The three replacements normalise the text before bidi classes are resolved, so the
			// later runs and the glyph runs are built from the same normalised string.
			string text2 = text.Replace(ReferenceFactory.SelectSymbol(81673), ReferenceFactory.SelectSymbol(24582));
			text2 = text2.Replace(ReferenceFactory.SelectSymbol(74641), "");
			text2 = text2.Replace(ReferenceFactory.SelectSymbol(25023), ReferenceFactory.SelectSymbol(81678));

			List<FunctionTable> list = null;
			int[] bidiDirectionalClas = ImageScope.ResolvePage(text2);
			if (QueueTree.SelectSymbol(bidiDirectionalClas))
			{
				// Bidi reordering only runs when the classes call for it; the paragraph base
				// direction follows the requested text direction.
				ActionManager bidiSequence = ActionManager.DeleteMenu(bidiDirectionalClas, (textDirection == Graphics.Text.PdfTextDirection.RightToLeft) ? PageToken.RightToLeft : PageToken.LeftToRight);
				int num = QueueTree.ViewConnection(bidiSequence);
				list = QueueTree.ResolvePage(bidiSequence, textDirection);
			}
			else
			{
				// Without bidi content the whole text becomes one left-to-right run that holds
				// every class value unchanged.
				FunctionTable functionTable = new FunctionTable();
				functionTable.currentMessage = MivaFen.Graphics.Text.PdfTextDirection.LeftToRight;
				functionTable.caption = bidiDirectionalClas;
				list = new List<FunctionTable>();
				list.Add(functionTable);
			}
			// The cast throws for any font that is not a PdfUnicodeTrueTypeFont, so only Unicode
			// TrueType fonts may reach this constructor.
			Graphics.PdfUnicodeTrueTypeFont pdfUnicodeTrueTypeFont = (Graphics.PdfUnicodeTrueTypeFont)font;
			this.glyphRuns = new List<TemplateFactory>();
			PartitionService partitionService = new PartitionService();
			// textRuns and glyphRuns are parallel lists: glyphRuns[i] is the shaped form of
			// textRuns[i], and later methods index both with the same i.
			this.textRuns = SymbolDictionary.RemoveDevice(list);
			for (int i = 0; i < this.textRuns.Count; i++)
			{
				TemplateFactory templateFactory = partitionService.RemoveDevice(this.textRuns[i].ResolvePage, pdfUnicodeTrueTypeFont, this.textRuns[i].ViewConnection.managerLength, this.textRuns[i].ViewConnection.IncreaseControl);
				this.glyphRuns.Add(templateFactory);
			}
			this.NavigateTextFile = DeploymentLayout.caption;
		}

		/// <summary>
		/// Splits every glyph run into word and whitespace pieces, pairing each word piece with the
		/// next entry of the run's word strings.
		/// </summary>
		internal override List<ProcessHelper> ToggleView()
		{
			List<ProcessHelper> list = new List<ProcessHelper>();
			int i = 0;
			while (i < this.textRuns.Count)
			{
				TemplateFactory templateFactory = this.glyphRuns[i];
				List<TemplateFactory> list2 = templateFactory.NavigateTextFile();
				NodeProvider nodeProvider = this.textRuns[i];
				string[] array = nodeProvider.IncreaseControl();
				// For right-to-left runs the word strings come in reverse order against the glyph
				// pieces, so they are flipped to match one to one.
				if (nodeProvider.ViewConnection.managerLength == AspectCollection.currentMessage)
				{
					string[] array2 = new string[array.Length];
					for (int j = array.Length - 1; j >= 0; j--)
					{
						array2[array.Length - j - 1] = array[j];
					}
					array = array2;
				}
				int num = 0;
				for (int k = 0; k < list2.Count; k++)
				{
					ActivatorAttribute activatorAttribute;
					// Whitespace pieces get fixed text and are marked as a space or a line break
					// from their first character; only word pieces use up an entry of array.
					if (list2[k].ToggleStore)
					{
						string pdfText = (list2[k].ToggleView[0] == '\u0020') ? ReferenceFactory.SelectSymbol(18305) : ReferenceFactory.SelectSymbol(24582);
						activatorAttribute = new ActivatorAttribute(pdfText, list2[k], base.keywords);
						activatorAttribute.NavigateTextFile = ((list2[k].ToggleView[0] != '\u0020') ? DeploymentLayout.managerLength : DeploymentLayout.currentWindow);
					}
					else
					{
						activatorAttribute = new ActivatorAttribute(array[num], list2[k], base.keywords);
						num++;
					}
					activatorAttribute.ProcessXmlFile = ((nodeProvider.ViewConnection.managerLength == AspectCollection.managerLength) ? MivaFen.Graphics.Text.PdfTextDirection.LeftToRight : MivaFen.Graphics.Text.PdfTextDirection.RightToLeft);
					list.Add(activatorAttribute);
				}
				i++;
			}
			return list;
		}

		/// <summary>
		/// Drops leading single-character glyph runs whose character is not NUL; trimChars is not
		/// used here.
		/// </summary>
		internal override void CloneLine(char[] trimChars)
		{
			while (this.glyphRuns.Count > 0 && this.glyphRuns[0].ToggleView.Length == 1 && this.glyphRuns[0].ToggleView[0] != '\0')
			{
				this.glyphRuns.RemoveAt(0);
				this.textRuns.RemoveAt(0);
			}
		}

		internal override void ReduceSymbol(char[] trimChars)
		{
			while (this.glyphRuns.Count > 0 && this.glyphRuns[this.glyphRuns.Count - 1].ToggleView.Length == 1 && this.glyphRuns[this.glyphRuns.Count - 1].ToggleView[0] != '\0')
			{
				this.glyphRuns.RemoveAt(this.glyphRuns.Count - 1);
				this.textRuns.RemoveAt(this.textRuns.Count - 1);
			}
		}

		/// <summary>
		/// Width is the sum of the glyph run advances in font units, scaled to 1000 units per em,
		/// then by font size and horizontal scaling (percent). Example: 2048 units per em, total
		/// 1024, size 12, scaling 100 gives 6.
		/// </summary>
		internal override double HideDockingPane(bool calculateActualTextAsBackup)
		{
			double total = 0.0;
			var pdfUnicodeTrueTypeFont = (Graphics.PdfUnicodeTrueTypeFont)this.keywords;
			double num = 1000.0 / pdfUnicodeTrueTypeFont.BatchBuildDockingPane;
			for (int i = 0; i < this.glyphRuns.Count; i++)
			{
				total += this.glyphRuns[i].SplitDomain;
			}
			double num2 = total * num * this.keywords.Size / 1000.0;
			num2 = num2 * this.keywords.HorizontalScaling / 100.0;
			return num2;
		}

		private List<NodeProvider> textRuns;

		private List<TemplateFactory> glyphRuns;
	}
}
