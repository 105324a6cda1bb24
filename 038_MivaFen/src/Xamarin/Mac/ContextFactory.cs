/*
 * Gathers font dictionaries from a document's page resources, keeping embedded fonts, non-embedded
 * fonts or both as the two flags select. ResolveMemory passes one shared set to DisposeSymbol for
 * each page. DisposeSymbol reads the page's Resources and calls CollectFonts, which recurses into
 * XObject resources so that fonts used only inside forms are found too. A font counts as embedded
 * when its descriptor, or that of its first descendant font, has FontFile, FontFile2 or FontFile3.
 */
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Security;
using MivaFen.Graphics.Text;
using MivaFen.Core.Font;
using MivaFen.Graphics.Font;

namespace MivaFen.Xamarin.Mac
{
	class ContextFactory
	{
		public ContextFactory()
		{ }

		internal static HashSet<PdfCosDictionary> ResolveMemory(PdfFixedDocument document, bool includeEmbedded, bool includeNonEmbedded)
		{
			HashSet<PdfCosDictionary> collectedFonts = new HashSet<PdfCosDictionary>();
			for (int i = 0; i < document.Pages.Count; i++)
			{
				HashSet<PdfCosDictionary> pageFonts = DisposeSymbol(document.Pages[i], includeEmbedded, includeNonEmbedded, collectedFonts);
			}
			return collectedFonts;
		}

		/// <summary>
		/// Adds to the set it receives and returns that same set, so the per-page calls build up
		/// one result.
		/// </summary>
		internal static HashSet<PdfCosDictionary> DisposeSymbol(PdfPage page, bool includeEmbedded, bool includeNonEmbedded, HashSet<PdfCosDictionary> collectedFonts)
		{
			PdfCosDictionary resources = page.CosDictionary[PdfNames.Resources] as PdfCosDictionary;

			if (resources != null)
			{
				CollectFonts(resources, includeEmbedded, includeNonEmbedded, collectedFonts);
			}
			return collectedFonts;
		}

		private static void CollectFonts(PdfCosDictionary resourceDictionary, bool includeEmbedded, bool includeNonEmbedded, HashSet<PdfCosDictionary> collectedFonts)
		{
			PdfCosDictionary fonts = resourceDictionary[PdfNames.Font] as PdfCosDictionary;

			if (fonts != null)
			{
				// Values that are not dictionaries are skipped, and a font reached again from
				// another page adds no second entry to the HashSet.
				foreach (string key in fonts.Keys)
				{
					PdfCosDictionary font = fonts[key] as PdfCosDictionary;

					if (font != null)
					{
						bool isEmbedded = IsFontEmbedded(font);
						if (!isEmbedded && includeNonEmbedded)
						{
							collectedFonts.Add(font);
						}
						if (isEmbedded && includeEmbedded)
						{
							bool add = collectedFonts.Add(font);
						}
					}
				}
			}

			PdfCosDictionary xObjects = resourceDictionary[PdfNames.XObject] as PdfCosDictionary;

			if (xObjects != null)
			{
				// With no visited set here, an XObject shared by several pages has its resources
				// walked each time it is reached.
				foreach (string key in xObjects.Keys)
				{
					PdfCosDictionary xObject = xObjects[key] as PdfCosDictionary;

					if (xObject != null)
					{
						PdfCosDictionary resources = xObject[PdfNames.Resources] as PdfCosDictionary;

						if (resources != null)
						{
							CollectFonts(resources, includeEmbedded, includeNonEmbedded, collectedFonts);
						}
					}
				}
			}
		}

		private static bool IsFontEmbedded(PdfCosDictionary font)
		{
			bool isEmbedded = false;

			PdfCosDictionary descriptor = font[PdfNames.FontDescriptor] as PdfCosDictionary;

			// Type0 fonts carry their descriptor on the descendant font, and only element 0 of
			// DescendantFonts is checked.
			if (descriptor == null)
			{
				PdfCosArray descendantFonts = font[PdfNames.DescendantFonts] as PdfCosArray;

				if (descendantFonts != null)    // CID font
				{
					font = descendantFonts[0] as PdfCosDictionary;

					if (font != null)
					{
						descriptor = font[PdfNames.FontDescriptor] as PdfCosDictionary;
					}
				}
			}

			if (descriptor != null)
			{
				isEmbedded = descriptor[PdfNames.FontFile] != null || descriptor[PdfNames.FontFile2] != null || descriptor[PdfNames.FontFile3] != null;
			}

			return isEmbedded;
		}
	}
}
