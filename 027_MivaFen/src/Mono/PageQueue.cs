/*
 * Collects the font dictionaries used by a document's pages by walking each page's resources and,
 * recursively, the resources of its XObjects. Each font is sorted as embedded or not by whether
 * its descriptor holds a font file, and the two flags choose which kinds go into the result. One
 * set gathers fonts across all pages. A visited set, new for each page, stops a resources
 * dictionary from being walked twice on that page.
 */
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Mono
{
	internal class PageQueue
	{
		internal static HashSet<PdfCosDictionary> CloseConnection(PdfFixedDocument document, bool includeEmbedded, bool includeNonEmbedded)
		{
            HashSet<PdfCosDictionary> fontSet = new HashSet<PdfCosDictionary>();
			for (int i = 0; i < document.Pages.Count; i++)
			{
				FindBuilder(document.Pages[i], includeEmbedded, includeNonEmbedded, fontSet);
			}
			return fontSet;
		}
		internal static HashSet<PdfCosDictionary> FindBuilder(PdfPage page, bool includeEmbedded, bool includeNonEmbedded, HashSet<PdfCosDictionary> fontSet)
		{
			PdfCosDictionary resourcesDict = page.CosDictionary[PdfNames.Resources] as PdfCosDictionary;
			if (resourcesDict != null)
			{
				FindCommand(resourcesDict, includeEmbedded, includeNonEmbedded, fontSet);
			}
			return fontSet;
		}
		private static void FindCommand(PdfCosDictionary resources, bool includeEmbedded, bool includeNonEmbedded, HashSet<PdfCosDictionary> fontSet)
		{
			FindCommand(resources, includeEmbedded, includeNonEmbedded, fontSet, new HashSet<PdfCosDictionary>());
		}
		private static void FindCommand(PdfCosDictionary resources, bool includeEmbedded, bool includeNonEmbedded, HashSet<PdfCosDictionary> fontSet, HashSet<PdfCosDictionary> visitedResources)
		{
			// Returns when this resources dictionary was already walked for the current page,
			// which also ends loops where an XObject refers back to resources already on the path.
			if (!visitedResources.Add(resources))
				return;
			PdfCosDictionary dictFont = resources[PdfNames.Font] as PdfCosDictionary;
			if (dictFont != null)
				foreach (string key in dictFont.Keys)
				{
					PdfCosDictionary dictType = dictFont[key] as PdfCosDictionary;
					if (dictType != null)
					{
						bool isEmbedded = ProcessDrive(dictType);
						// With includeEmbedded true and includeNonEmbedded false, only fonts with
						// a font file are added; with both false the set stays empty.
						if (!isEmbedded && includeNonEmbedded) fontSet.Add(dictType);
						if (isEmbedded && includeEmbedded) fontSet.Add(dictType);
					}
				}
			PdfCosDictionary dictXobject = resources[PdfNames.XObject] as PdfCosDictionary;
			if (dictXobject != null)
				foreach (string key in dictXobject.Keys)
				{
					PdfCosDictionary dictType = dictXobject[key] as PdfCosDictionary;
					if (dictType != null)
					{
						PdfCosDictionary resourses = dictType[PdfNames.Resources] as PdfCosDictionary;
						if (resourses != null)
						{
							FindCommand(resourses, includeEmbedded, includeNonEmbedded, fontSet, visitedResources);
						}
					}
				}
		}
		private static bool ProcessDrive(PdfCosDictionary fontDict)
		{
			bool isFont = false;
			PdfCosDictionary dictFontDescriptor = fontDict[PdfNames.FontDescriptor] as PdfCosDictionary;
			// Composite fonts carry no descriptor of their own, so the first descendant font's
			// descriptor is used instead.
			if (dictFontDescriptor == null)
			{
				PdfCosArray arrDescendantFonts = fontDict[PdfNames.DescendantFonts] as PdfCosArray;
				if (arrDescendantFonts != null)
				{
					fontDict = arrDescendantFonts[0] as PdfCosDictionary;
					if (fontDict != null)
					{
						dictFontDescriptor = fontDict[PdfNames.FontDescriptor] as PdfCosDictionary;
					}
				}
			}
			if (dictFontDescriptor != null)
			{
				// Any of the three font file entries counts as embedded. A font with no descriptor
				// found returns false and is treated as non-embedded.
				isFont = dictFontDescriptor[PdfNames.FontFile] != null || dictFontDescriptor[PdfNames.FontFile2] != null
					|| dictFontDescriptor[PdfNames.FontFile3] != null;
			}
			return isFont;
		}
	}
}
