using System.IO;
using MivaFen.Core.Cos;

namespace MivaFen.Xamarin.Android
{
	/// <summary>
	/// A word or space piece holding one shaped glyph run; direction follows the run's direction.
	/// </summary>
	internal class ActivatorAttribute : ProcessHelper
	{
		internal ActivatorAttribute(string text, TemplateFactory font, Graphics.PdfFont font2)
			: base(text, font2)
		{
			this.glyphRun = font;
			this.colorSet = ((font.ConnectStub != AspectCollection.managerLength) ? MivaFen.Graphics.Text.PdfTextDirection.RightToLeft : MivaFen.Graphics.Text.PdfTextDirection.LeftToRight);
			this.NavigateTextFile = DeploymentLayout.colorSet;
		}

		internal TemplateFactory TestDisk
		{
			get
			{
				return this.glyphRun;
			}
		}

		/// <summary>
		/// Adds glyph advances, then takes away the x offsets of advancing glyphs unless the
		/// actual-text width is asked for; result is scaled like SolutionToken.
		/// </summary>
		internal override double HideDockingPane(bool calculateActualTextAsBackup)
		{
			double num = 0.0;
			double num2 = 0.0;
			var pdfUnicodeTrueTypeFont = (Graphics.PdfUnicodeTrueTypeFont)this.keywords;
			double num3 = 1000.0 / pdfUnicodeTrueTypeFont.BatchBuildDockingPane;
			int i = 0;
			while (i < this.glyphRun.ReduceSymbol.Length)
			{
				num += this.glyphRun.HideDockingPane[i].CloneLine;
				if (this.glyphRun.HideDockingPane[i].CloneLine != 0)
				{
					num2 += this.glyphRun.HideDockingPane[i].HideDockingPane;
				}
				i++;
			}
			if (!calculateActualTextAsBackup)
			{
				num -= num2;
			}
			return num * num3 * this.keywords.Size / 1000.0;
		}

		internal override bool ToggleStore(Stream stream, byte[] tempBuffer, byte[] tempBuffer2, double stringWidth)
		{
			var pdfUnicodeTrueTypeFont = (Graphics.PdfUnicodeTrueTypeFont)this.keywords;
			double num2 = 0.0;
			double num3 = 0.0;
			double num = this.keywords.Size / pdfUnicodeTrueTypeFont.BatchBuildDockingPane;
			int num4 = 0;
			// Wraps the glyphs in a marked-content span whose ActualText carries this piece's
			// text, so extraction gets the text and not the glyph ids.
			if (this.glyphRun.TestDisk)
			{
				var pdfCosDictionary = new PdfCosDictionary();
				pdfCosDictionary[MivaFen.Core.PdfNames.ActualText] = new PdfCosString(this.generatorCount);
				ActionFactory.ConnectLine(stream, ReferenceFactory.SelectSymbol(81687), pdfCosDictionary);
			}
			int j = 0;
			while (j < this.glyphRun.ReduceSymbol.Length)
			{
				int num5 = this.glyphRun.CloneLine[j];
				// Skips zero-width joiners and bidi format control characters (U+200C to U+200F,
				// U+202A to U+202E, U+2066 to U+2069), which produce nothing on the page.
				if (num5 != 8204 && num5 != 8205 && num5 != 8206 && num5 != 8207 && num5 != 8234 && num5 != 8235 && num5 != 8236 && num5 != 8237 && num5 != 8238 && num5 != 8294 && num5 != 8295 && num5 != 8296 && num5 != 8297)
				{
					// Registers the glyph id with its Unicode value in the font before it is
					// written.
					pdfUnicodeTrueTypeFont.DetachDisk(this.glyphRun.ReduceSymbol[j], new int[]
					{
						num5
					});
					// A glyph with a vertical offset cannot go in the open hex string: the pending
					// string is closed and flushed, then the glyph is written alone between a move
					// to the offset and a move back.
					if (this.glyphRun.HideDockingPane[j].SplitDomain != 0)
					{
						if (num4 > 0)
						{
							tempBuffer[num4++] = 62;
							ActionFactory.PrintServer(stream, tempBuffer, num4);
							ActionFactory.DeployConnection(stream, num2 * num, num3 * num);
							num4 = 0;
							num2 = 0.0;
						}
						ActionFactory.DeployConnection(stream, this.glyphRun.HideDockingPane[j].HideDockingPane * num, this.glyphRun.HideDockingPane[j].SplitDomain * num);
						// Single-glyph hex string: '<', four hex digits from position 1, '>' at
						// position 5, six bytes in all.
						tempBuffer[0] = 60;
						tempBuffer[5] = 62;
						ImageScope.SelectSymbol(this.glyphRun.ReduceSymbol[j], tempBuffer, 1);
						ActionFactory.PrintServer(stream, tempBuffer, 6);
						ActionFactory.DeployConnection(stream, -this.glyphRun.HideDockingPane[j].HideDockingPane * num, -this.glyphRun.HideDockingPane[j].SplitDomain * num);
						if (this.glyphRun.HideDockingPane[j].CloneLine > 0)
						{
							ActionFactory.DeployConnection(stream, this.glyphRun.HideDockingPane[j].CloneLine * num, this.glyphRun.HideDockingPane[j].ReduceSymbol * num);
						}
					}
					else
					{
						if (num4 == 0)
						{
							tempBuffer[num4++] = 60;
						}
						// x offset in thousandths of an em, rounded by adding 0.5; it is written
						// as a negative kerning value between closed and reopened strings.
						int num6 = (int)(this.glyphRun.HideDockingPane[j].HideDockingPane * 1000.0 / pdfUnicodeTrueTypeFont.BatchBuildDockingPane + 0.5);
						if (this.glyphRun.HideDockingPane[j].HideDockingPane != 0)
						{
							tempBuffer[num4++] = 62;
							num4 = ImageScope.CloneLine(-num6, tempBuffer, num4, tempBuffer2);
							tempBuffer[num4++] = 60;
						}
						ImageScope.SelectSymbol(this.glyphRun.ReduceSymbol[j], tempBuffer, num4);
						num4 += 4;
						if (num6 != 0 || this.glyphRun.HideDockingPane[j].CloneLine != this.glyphRun.HideDockingPane[j].ToggleView)
						{
							// When advance and nominal width differ, the difference is written as
							// a kerning value that also reverses the earlier x offset, so later
							// glyphs keep their places.
							int num7 = (int)((this.glyphRun.HideDockingPane[j].CloneLine - this.glyphRun.HideDockingPane[j].ToggleView) * 1000.0 / pdfUnicodeTrueTypeFont.BatchBuildDockingPane + 0.5);
							tempBuffer[num4++] = 62;
							num4 = ImageScope.CloneLine(-num7 + num6, tempBuffer, num4, tempBuffer2);
							tempBuffer[num4++] = 60;
						}
						num2 += this.glyphRun.HideDockingPane[j].CloneLine;
					}
				}
				j++;
			}
			// Closes and writes any open string, ends the span, then moves by the advances added
			// up since the last flush.
			if (num4 > 0)
			{
				tempBuffer[num4++] = 62;
				ActionFactory.PrintServer(stream, tempBuffer, num4);
				if (this.glyphRun.TestDisk)
				{
					ActionFactory.EditDomain(stream);
				}
				ActionFactory.DeployConnection(stream, num2 * num, num3 * num);
			}
			else if (this.glyphRun.TestDisk)
			{
				ActionFactory.EditDomain(stream);
			}
			return true;
		}

		private TemplateFactory glyphRun;
	}
}
