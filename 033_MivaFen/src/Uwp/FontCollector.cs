/*
 * Gathers the font dictionaries used by a document's pages, keeping embedded fonts, non-embedded
 * fonts or both, as the two flags choose. CollectFonts passes one result set to CollectPageFonts
 * for each page. CollectPageFonts hands the page's Resources dictionary to CollectResourceFonts,
 * which walks it and every XObject Resources dictionary reachable from it. IsFontEmbedded decides
 * which flag applies to each font. Because all pages fill the same set, a font dictionary already
 * in it is not added again.
 */
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Uwp
{
	class FontCollector
	{
		#region .ctor
		public FontCollector()
		{
		}
		#endregion

		#region internal methods
		internal static HashSet<PdfCosDictionary> CollectFonts
			(PdfFixedDocument document, bool includeEmbedded, bool includeNonEmbedded)
		{
			HashSet<PdfCosDictionary> collectedFonts = new HashSet<PdfCosDictionary>();

			for (int i = 0; i < document.Pages.Count; i++)
			{
				// The returned value is the same set that is passed in, so discarding it loses
				// nothing.
				HashSet<PdfCosDictionary> values = CollectPageFonts(document.Pages[i], includeEmbedded, includeNonEmbedded, collectedFonts);
			}

			return collectedFonts;
		}
		#endregion

		#region private methods
		internal static HashSet<PdfCosDictionary> CollectPageFonts
			(PdfPage page, bool includeEmbedded, bool includeNonEmbedded, HashSet<PdfCosDictionary> collectedFonts)
		{
			PdfCosDictionary resources = page.CosDictionary[PdfNames.Resources] as PdfCosDictionary;

			if (resources != null)
			{
				CollectResourceFonts(resources, includeEmbedded, includeNonEmbedded, collectedFonts);
			}

			return collectedFonts;
		}

		private static void CollectResourceFonts(PdfCosDictionary resources, bool includeEmbedded, bool includeNonEmbedded, HashSet<PdfCosDictionary> collectedFonts)
		{
			// The visited set is new for each page's walk, so it stops cycles within one page,
			// such as a form whose resources lead back to a dictionary already popped.
			HashSet<PdfCosDictionary> visitedResources = new HashSet<PdfCosDictionary>();
			Stack<PdfCosDictionary> pendingResources = new Stack<PdfCosDictionary>();
			pendingResources.Push(resources);

			while (pendingResources.Count > 0)
			{
				PdfCosDictionary current = pendingResources.Pop();

				if (!visitedResources.Add(current))
				{
					continue;
				}

				PdfCosDictionary fonts = current[PdfNames.Font] as PdfCosDictionary;

				if (fonts != null)
				{
					foreach (string key in fonts.Keys)
					{
						PdfCosDictionary item = fonts[key] as PdfCosDictionary;

						if (item != null)
						{
							bool isEmbedded = IsFontEmbedded(item);

							// The flags work independently: with both true every font is
							// collected, and with both false none is.
							if (isEmbedded == false && includeNonEmbedded == true)
							{
								bool added = collectedFonts.Add(item);
							}

							if (isEmbedded == true && includeEmbedded == true)
							{
								bool added = collectedFonts.Add(item);
							}
						}
					}
				}

				PdfCosDictionary xObjects = current[PdfNames.XObject] as PdfCosDictionary;

				if (xObjects != null)
				{
					foreach (string key in xObjects.Keys)
					{
						PdfCosDictionary obj = xObjects[key] as PdfCosDictionary;

						if (obj != null)
						{
							// Only XObjects that carry their own Resources dictionary, such as
							// forms, add work to the stack; others are skipped.
							PdfCosDictionary res = obj[PdfNames.Resources] as PdfCosDictionary;

							if (res != null && !visitedResources.Contains(res))
							{
								pendingResources.Push(res);
							}
						}
					}
				}
			}
		}

		private static bool IsFontEmbedded(PdfCosDictionary font)
		{
			bool isEmbedded = false;

			PdfCosDictionary fontDescriptor = font[PdfNames.FontDescriptor] as PdfCosDictionary;

			if (fontDescriptor == null)
			{
				// With no descriptor on the font itself, only the first descendant font's
				// descriptor is checked.
				PdfCosArray descendantFontsArray = font[PdfNames.DescendantFonts] as PdfCosArray;

				if (descendantFontsArray != null)
				{
					font = descendantFontsArray[0] as PdfCosDictionary;

					if (font != null)
					{
						fontDescriptor = font[PdfNames.FontDescriptor] as PdfCosDictionary;
					}
				}
			}

			if (fontDescriptor != null)
			{
				// Any one of the three font file entries counts as embedded; a font with no
				// descriptor found is treated as not embedded.
				isEmbedded = fontDescriptor[PdfNames.FontFile] != null || fontDescriptor[PdfNames.FontFile2] != null || fontDescriptor[PdfNames.FontFile3] != null;
			}

			return isEmbedded;
		}
		#endregion
	}
}
