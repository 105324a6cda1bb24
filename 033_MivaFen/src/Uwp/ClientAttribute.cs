/*
 * Works as a PDF font whose widths and metrics come from the first entry of its DescendantFonts
 * array. The constructor calls GetWidths once. GetWidths reads the DW default and the W array into
 * a table keyed by character code, and builds fontMetrics when a FontDescriptor is present.
 * GetCharWidth answers from that table and falls back to the default width. InsertActivity reads
 * the same descriptor on every call, and EnableControl wraps encoded text in parentheses.
 */
using System;
using System.Collections.Generic;
using Windows.Storage;
using MivaFen.Core.Cos;
using MivaFen.Core.Encodings;
using MivaFen.Graphics;
using MivaFen.Graphics.Text;

namespace MivaFen.Uwp
{
	internal class ClientAttribute : PdfFont
	{
		Dictionary<int, int> widths;

		int defaultWidth;

		internal ClientAttribute(PdfCosDictionary cosFont)
		{
			this.cosFont = cosFont;
			this.widths = new Dictionary<int, int>();
			this.defaultWidth = 1000;

			// GetWidths runs last because it overwrites the default width and fills the
			// dictionary, so both must already exist.
			GetWidths();
		}
		/// <summary>
		/// Descriptor heights are in thousandths of the font size. CapHeight is used first, then
		/// Ascent when CapHeight is absent (the -1 fallback) or negative, then 750. With Size 12
		/// and CapHeight 700 the result is 12 * 700 / 1000 = 8.4.
		/// </summary>
		internal override double InsertActivity
		{
			get
			{
				double of = 750;
				PdfCosDictionary fd = null;
				fd = ((CosFont[Core.PdfNames.DescendantFonts] as PdfCosArray)[0] as PdfCosDictionary)[Core.PdfNames.FontDescriptor] as PdfCosDictionary;

				of = fd.DisableXmlFile("/CapHeight", -1);

				if (of < 0)
				{
					of = fd.DisableXmlFile("/Ascent", -1);

					if (of < 0)
						of = 750;
				}

				return (Size * of) / 1000;
			}
		}
		internal override double CopyDevice
		{
			get
			{
				return Size;
			}
		}
		internal override bool FormatMemory
		{
			get
			{
				return false;
			}
		}

		private void GetWidths()
		{
			PdfCosDictionary fontDescriptor = null;

			PdfCosArray descendantFonts = CosFont[Core.PdfNames.DescendantFonts] as PdfCosArray;

			if (descendantFonts != null)
			{
				PdfCosDictionary descendantFont = descendantFonts[0] as PdfCosDictionary;
				if (descendantFont != null)
				{
					// DW is read with 1000 as the fallback, so codes missing from W keep a width
					// even without a DW entry.
					this.defaultWidth = descendantFont.JoinMenu(Core.PdfNames.DW, 1000);

					PdfCosArray widthsArray = descendantFont[Core.PdfNames.W] as PdfCosArray;
					if (widthsArray != null)
					{
						int widthsArrayLength = widthsArray.Length;

						int c1, c2, c, w;

						PdfCosArray wa = null;
						int k, kl;

						// W mixes two forms: a start code followed by an array of consecutive
						// widths, or a first code, a last code and one shared width. For [1 [500
						// 600] 10 20 300], codes 1 and 2 get 500 and 600, and codes 10 through 20
						// get 300.
						for (int i = 0; i < widthsArrayLength; i++)
						{
							c1 = (int)widthsArray.GetElementAsNumber(i);

							wa = widthsArray[i + 1] as PdfCosArray;
							if (wa != null)
							{
								kl = wa.Length;
								for (k = 0; k < kl; k++)
								{
									w = (int)wa.GetElementAsNumber(k);

									this.widths[c1 + k] = w;
								}

								// Skips the nested array, so together with the loop increment the
								// index moves two entries on.
								i += 1;
							}
							else
							{
								c2 = (int)widthsArray.GetElementAsNumber(i + 1);
								w = (int)widthsArray.GetElementAsNumber(i + 2);

								// widths are looked up by char code, so only that range is stored
								int first = Math.Max(c1, (int)char.MinValue);
								int last = Math.Min(c2, (int)char.MaxValue);

								for (c = first; c <= last; c++)
								{
									this.widths[c] = w;
								}

								// Skips the last code and the width, so the next pass starts three
								// entries on at a new start code.
								i += 2;
							}
						}
					}

					fontDescriptor = descendantFont[Core.PdfNames.FontDescriptor] as PdfCosDictionary;
				}
			}

			if (fontDescriptor != null)
			{
				// The name is read with "/" as fallback. Its first character, the leading slash of
				// a PDF name, is dropped before TemplateResolver.PublishFile receives it.
				string fontName = TemplateResolver.PublishFile(fontDescriptor.DeployWindow("/FontName", "/").Substring(1));

				// A missing FontBBox becomes an all-zero box and missing numbers become 0, so
				// fontMetrics is built whenever a descriptor exists.
				PdfCosArray fontBBox = fontDescriptor[Core.PdfNames.FontBBox] as PdfCosArray;
				if (fontBBox == null)
					fontBBox = new PdfCosArray(new double[] { 0, 0, 0, 0 });

				double ascent = fontDescriptor.DisableXmlFile("/Ascent", 0);
				double descent = fontDescriptor.DisableXmlFile("/Descent", 0);
				double leading = fontDescriptor.DisableXmlFile("/Leading", 0);
				double capHeight = fontDescriptor.DisableXmlFile("/CapHeight", 0);
				double xHeight = fontDescriptor.DisableXmlFile("/XHeight", 0);
				double stemV = fontDescriptor.DisableXmlFile("/StemV", 0);
				double stemH = fontDescriptor.DisableXmlFile("/StemH", 0);
				double avgWidth = fontDescriptor.DisableXmlFile("/AvgWidth", 0);
				double maxWidth = fontDescriptor.DisableXmlFile("/MaxWidth", 0);

				fontMetrics = new PdfFontMetrics(fontName, ascent, descent, leading, capHeight, xHeight, stemV, stemH, avgWidth, maxWidth, fontBBox.ShowGroup());
			}
		}

		internal override byte[] EnableControl(PdfEncoding encoding, string text, double[] glyphWidths, bool hscale)
		{
			// Two bytes per character of InsertPackage's result, plus one byte for each
			// parenthesis. A 3-character result gives 8 bytes, with the encoded text written from
			// offset 1 and the delimiters set at both ends afterwards.
			byte[] encodedText = new byte[InsertPackage(text).Length * 2 + 2];

			Control.QuoteMemory.InsertActivity(text, encodedText, 1);

			encodedText[0] = (byte)'(';
			encodedText[encodedText.Length - 1] = (byte)')';

			return encodedText;
		}

		public override double GetCharWidth(char charCode)
		{
			int w = defaultWidth;

			// Codes absent from W, which is every code when W is missing, get the DW value or
			// 1000.
			if (!widths.TryGetValue(charCode, out w))
				w = defaultWidth;

			return w;
		}
	}
}
