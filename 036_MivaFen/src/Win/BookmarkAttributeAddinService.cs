/*
 * Loads the metrics of a composite PDF font from its font dictionary and answers width and
 * encoding queries for it. The constructor stores the dictionary first because LoadMetrics reads
 * it at once. LoadMetrics then fills a per-code width map from the first descendant font and
 * builds the font metrics from that font's descriptor. AddIcon serves widths from that map, and
 * ExtractQueue rereads the descriptor on each call.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using System;
using System.Collections.Generic;
namespace MivaFen.Win
{
	internal class BookmarkAttributeAddinService : PdfFont
	{
		/// <summary>
		/// Width per character code, in units where 1000 equals the font size, filled from the
		/// descendant font's W array.
		/// </summary>
		private Dictionary<int, int> glyphWidths;

		private int defaultWidth;

		internal override double ExtractQueue
		{
			get
			{
				double num = 750.0;
				PdfCosDictionary pdfCosDictionary = null;
				PdfCosArray pdfCosArray = base.UnregisterSolution[PdfNames.DescendantFonts] as PdfCosArray;
				PdfCosDictionary pdfCosDictionary2 = pdfCosArray[0] as PdfCosDictionary;
				pdfCosDictionary = (pdfCosDictionary2[PdfNames.FontDescriptor] as PdfCosDictionary);
				// A result of -1 means the key is absent, so a missing or negative value falls to
				// the second key and then to 750. The key read first is the one LoadMetrics passes
				// as descent.
				num = pdfCosDictionary.FindProject(VectorSiteAddinService.EditPlugin(133606), -1.0);
				if (num < 0.0)
				{
					num = pdfCosDictionary.FindProject(VectorSiteAddinService.EditPlugin(133011), -1.0);
					if (num < 0.0)
					{
						num = 750.0;
					}
				}
				// Scales from 1000-unit space to the font size: Size 12 with a value of -200 gives
				// -2.4.
				return base.Size * num / 1000.0;
			}
		}

		internal override double IncreaseStore
		{
			get
			{
				return base.Size;
			}
		}

		internal override bool CheckMethod
		{
			get
			{
				return false;
			}
		}

		internal BookmarkAttributeAddinService(PdfCosDictionary fontDictionary)
		{
			base.UnregisterSolution = fontDictionary;
			this.glyphWidths = new Dictionary<int, int>();
			this.defaultWidth = 1000;
			this.LoadMetrics();
		}

		private void LoadMetrics()
		{
			PdfCosDictionary pdfCosDictionary = null;
			PdfCosArray pdfCosArray = base.UnregisterSolution[PdfNames.DescendantFonts] as PdfCosArray;
			if (pdfCosArray != null)
			{
				PdfCosDictionary pdfCosDictionary2 = pdfCosArray[0] as PdfCosDictionary;
				if (pdfCosDictionary2 != null)
				{
					// Falls back to 1000 when the descendant font has no DW entry.
					this.defaultWidth = pdfCosDictionary2.EditCommand(PdfNames.DW, 1000);
					PdfCosArray pdfCosArray2 = pdfCosDictionary2[PdfNames.W] as PdfCosArray;
					if (pdfCosArray2 != null)
					{
						int num = pdfCosArray2.Length;
						// The array holds two entry forms, and i advances by 2 or 3 to match the
						// form it just read.
						for (int i = 0; i < num; )
						{
							int num2 = (int)pdfCosArray2.GetElementAsNumber(i);
							PdfCosObject item = pdfCosArray2[i + 1];
							PdfCosArray pdfCosArray3 = item as PdfCosArray;
							// The form "c [w1 w2 ...]" gives consecutive codes their own widths,
							// so [10 [500 600]] sets code 10 to 500 and code 11 to 600.
							if (pdfCosArray3 != null)
							{
								int length = pdfCosArray3.Length;
								for (int j = 0; j < length; j++)
								{
									int value = (int)pdfCosArray3.GetElementAsNumber(j);
									this.glyphWidths[num2 + j] = value;
								}
								i += 2;
							}
							else
							{
								// The form "first last w" gives every code in the range one width,
								// so [20 25 300] sets codes 20 to 25 to 300. The range is clamped
								// to 0..65535.
								int num3 = (int)pdfCosArray2.GetElementAsNumber(i + 1);
								int value = (int)pdfCosArray2.GetElementAsNumber(i + 2);
								int first = Math.Max(num2, 0);
								int last = Math.Min(num3, (int)char.MaxValue);
								for (int k = first; k <= last; k++)
								{
									this.glyphWidths[k] = value;
								}
								i += 3;
							}
						}
					}
					pdfCosDictionary = (pdfCosDictionary2[PdfNames.FontDescriptor] as PdfCosDictionary);
				}
			}
			if (pdfCosDictionary != null)
			{
				// Drops the first character of the stored name before converting it.
				string fontName = DiskProviderAddinService.DisconnectForm(pdfCosDictionary.OpenDrive(VectorSiteAddinService.EditPlugin(135824), VectorSiteAddinService.EditPlugin(340)).Substring(1));
				PdfCosArray pdfCosArray4 = pdfCosDictionary[PdfNames.FontBBox] as PdfCosArray;
				if (pdfCosArray4 == null)
				{
					// A missing FontBBox becomes four zeros so the metrics can still be built.
					pdfCosArray4 = new PdfCosArray(new double[4]);
				}
				double capHeight = pdfCosDictionary.FindProject(VectorSiteAddinService.EditPlugin(133011), 0.0);
				double xHeight = pdfCosDictionary.FindProject(VectorSiteAddinService.EditPlugin(134730), 0.0);
				double ascent = pdfCosDictionary.FindProject(VectorSiteAddinService.EditPlugin(136961), 0.0);
				double descent = pdfCosDictionary.FindProject(VectorSiteAddinService.EditPlugin(133606), 0.0);
				double stemV = pdfCosDictionary.FindProject(VectorSiteAddinService.EditPlugin(141629), 0.0);
				double stemH = pdfCosDictionary.FindProject(VectorSiteAddinService.EditPlugin(140089), 0.0);
				double italicAngle = pdfCosDictionary.FindProject(VectorSiteAddinService.EditPlugin(140076), 0.0);
				double spaceWidth = pdfCosDictionary.FindProject(VectorSiteAddinService.EditPlugin(133069), 0.0);
				double avgWidth = pdfCosDictionary.FindProject(VectorSiteAddinService.EditPlugin(137296), 0.0);
				// Font metrics are set only when a font descriptor was found.
				base.fontMetrics = new PdfFontMetrics(fontName, capHeight, xHeight, ascent, descent, stemV, stemH, italicAngle, spaceWidth, avgWidth, pdfCosArray4.DeleteDevice());
			}
		}

		internal override byte[] GenerateBookmark(string text)
		{
			byte[] result = null;
			// Wraps the converted text between two fixed strings before encoding it to bytes.
			text = VectorSiteAddinService.EditPlugin(120447) + base.ConnectOptions(text) + VectorSiteAddinService.EditPlugin(120450);
			result = IconTableAddinService.UnregisterCondition.ChangeIcon(text);
			return result;
		}

		internal override double AddIcon(char character)
		{
			int result = this.defaultWidth;
			// TryGetValue resets result on a miss, so the default width has to be assigned again.
			if (!this.glyphWidths.TryGetValue((int)character, out result))
			{
				result = this.defaultWidth;
			}
			return (double)result;
		}
	}
}
