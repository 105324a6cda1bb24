/*
 * Represents a composite PDF font whose metrics come from the first entry of its DescendantFonts
 * array. The constructor stores the dictionary and then calls LoadFontInfo, which fills the
 * CID-to-width table and the default width, and builds the font metrics when a font descriptor is
 * present. GetCharWidth answers from that table. The ascent property scales a descriptor value by
 * Size. CleanAssistant wraps the encoded text in parentheses.
 */
using System;
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Encodings;
using MivaFen.Graphics;

namespace MivaFen.Xamarin.iOS
{
	internal class MenuItemStack: PdfFont
	{
		
		/// <summary>
		/// Glyph widths keyed by CID. Keys are limited to 0 through char.MaxValue, so every stored
		/// key can be reached by a char in GetCharWidth.
		/// </summary>
		Dictionary<int, int> widths;
		int defaultWidth;

		internal MenuItemStack(PdfCosDictionary fontDictionary): base()
		{
			cosFont = fontDictionary;
			widths = new Dictionary<int, int>();
			// Stays in effect when the descendant dictionary is missing. It is replaced by the DW
			// entry, with 1000 when DW is absent.
			defaultWidth = 1000;

			LoadFontInfo();
		}

		internal override double ShowDatabase
		{
			get
			{

				double ascent = 750;
				PdfCosDictionary fontDescriptor = null;

				fontDescriptor = ((((PdfCosArray)CosFont[PdfNames.DescendantFonts]) [0] as PdfCosDictionary) [PdfNames.FontDescriptor] as PdfCosDictionary);
				ascent = fontDescriptor.ResolveMenuItem(MethodContext.EditConnection(66127), -1);


				// A missing key comes back as -1, so a negative result means the first key was
				// absent. A second key is then tried, and 750 is used if both are absent.
				if (ascent < 0)
				{
					ascent = fontDescriptor.ResolveMenuItem(MethodContext.EditConnection(66078), -1);

					if (ascent < 0)
					{
						ascent = 750;
					}
				}

				// Descriptor values are in thousandths of text space. For example, Size 12 with a
				// value of 800 gives 12 * 800 / 1000 = 9.6.
				return (Size * ascent / 1000);
			}
		}

		internal override double LoadNetwork
		{
			get { return Size; }
		}

		internal override bool CopyDevice
		{
			get { return false; }
		}

		void LoadFontInfo()
		{

			PdfCosDictionary fontDescriptor = null;
			PdfCosArray descendants = CosFont[PdfNames.DescendantFonts] as PdfCosArray;

			if (descendants != null)
			{
				PdfCosDictionary descendant = descendants[0] as PdfCosDictionary;

				if (descendant != null)
				{

					// Default width.

					defaultWidth = descendant.RemovePackage(PdfNames.DW, 1000);

					// Widths.

					PdfCosArray w = descendant[PdfNames.W] as PdfCosArray;

					if (w != null)
					{

						int firstCID,
						lastCID,
						count,
						currentWidth,
						length,
						i;

						PdfCosArray widthsArray = null;

						length = w.Length;
						// The W array mixes two forms: a start CID followed by an array of
						// consecutive widths, or a first CID, a last CID and one width shared by
						// that range. The index advances by 2 or 3 to match the form just read.
						for (i = 0; i < length;)
						{

							firstCID = (int)w.GetElementAsNumber(i);
							if ((widthsArray = w[i + 1] as PdfCosArray) != null)
							{

								count = widthsArray.Length;

								for (int j = 0; j < count; j++)
								{

									currentWidth = (int)widthsArray.GetElementAsNumber(j);
									int cid = firstCID + j;
									// CIDs outside the char range are dropped rather than stored.
									if (cid >= 0 && cid <= char.MaxValue)
									{
										widths[cid] = currentWidth;
									}
								}

								i = i + 2;
							}
							else
							{

								// In the range form, 10 20 500 sets CIDs 10 through 20 to width
								// 500. The range is clamped to 0..char.MaxValue, and the loop does
								// nothing if the first CID exceeds the last.
								lastCID = (int)w.GetElementAsNumber(i + 1);
								currentWidth = (int)w.GetElementAsNumber(i + 2);

								int startCID = Math.Max(firstCID, 0);
								int endCID = Math.Min(lastCID, (int)char.MaxValue);

								for (int j = startCID; j <= endCID; j++)
								{

									widths[j] = currentWidth;
								}

								i = i + 3;
							}
						}
					}

					// Font descriptor.

					fontDescriptor = descendant[PdfNames.FontDescriptor] as PdfCosDictionary;
				}
			}

			if (fontDescriptor != null)
			{

				// The descriptor value is read with a default, its first character is dropped, and
				// the rest is passed to LineHelper.ShowQueue to form the metrics name.
				string fontName = LineHelper.ShowQueue(fontDescriptor.HideFunction(MethodContext.EditConnection(66059), MethodContext.EditConnection(131)).Substring(1));
				PdfCosArray fontBBox = fontDescriptor[PdfNames.FontBBox] as PdfCosArray;
				if (fontBBox == null)
				{
					// A missing bounding box becomes all zeros so the metrics can still be built.
					fontBBox = new PdfCosArray(new double[] { 0, 0, 0, 0 });
				}

				double italicAngle = fontDescriptor.ResolveMenuItem(MethodContext.EditConnection(66078), 0);
				double ascent = fontDescriptor.ResolveMenuItem(MethodContext.EditConnection(66093), 0);
				double descent = fontDescriptor.ResolveMenuItem(MethodContext.EditConnection(66110), 0);
				double capHeight = fontDescriptor.ResolveMenuItem(MethodContext.EditConnection(66127), 0);
				double xHeight = fontDescriptor.ResolveMenuItem(MethodContext.EditConnection(66148), 0);
				double stemV = fontDescriptor.ResolveMenuItem(MethodContext.EditConnection(66165), 0);
				double stemH = fontDescriptor.ResolveMenuItem(MethodContext.EditConnection(66178), 0);
				double averageWidth = fontDescriptor.ResolveMenuItem(MethodContext.EditConnection(66191), 0);
				double maxWidth = fontDescriptor.ResolveMenuItem(MethodContext.EditConnection(66210), 0);
				fontMetrics = new PdfFontMetrics(fontName, italicAngle, ascent, descent, capHeight, xHeight, stemV, stemH, averageWidth, maxWidth, fontBBox.RemovePartition());
			}
		}

		internal override byte[] CleanAssistant(PdfEncoding encoding, string text, double[] charWidths, bool option)
		{
			// Two bytes per element of AllocateComponent(text), plus one byte at each end for the
			// delimiters.
			byte[] bytes = new byte[AllocateComponent(text).Length * 2 + 2];

			// Encoding starts at index 1 so byte 0 stays free for the opening delimiter.
			int count = QueueSerializer.RemoveBitmap.ShowDatabase(text, bytes, 1);
			// 0x28 and 0x29 are the ASCII parentheses that delimit a PDF literal string.
			bytes[0] = 0x28;
			bytes[bytes.Length - 1] = 0x29;

			return bytes;
		}

		public override double GetCharWidth(char charCode)
		{

			int width = defaultWidth;
			// Codes absent from W fall back to the DW value, which is 1000 when DW itself is
			// absent.
			if (!widths.TryGetValue(charCode, out width))
			{
				width = defaultWidth;
			}
			return width;
		}
	}
}
