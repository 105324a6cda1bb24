/*
 * Gathers font dictionaries from a document's page resources, filtered by whether each font is
 * embedded. ConnectForm walks every page into one shared set, ShowDomain handles a single page,
 * and JoinImage reads each font resource and then descends into the resources of XObjects.
 * ReduceOutline decides whether a font is embedded by looking for FontFile, FontFile2 or FontFile3
 * in its font descriptor.
 */
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Xamarin.Android
{
	internal class DeploymentStack
	{
		/// <summary>
		/// All pages add to one set, so a font found on several pages is kept once by the HashSet;
		/// with both flags false the result is empty.
		/// </summary>
		internal static HashSet<PdfCosDictionary> ConnectForm(PdfFixedDocument document, bool includeEmbedded, bool includeNonEmbedded)
		{
			var hashSet = new HashSet<PdfCosDictionary>();
			for (var i = 0; i < document.Pages.Count; i++)
			{
				ShowDomain(document.Pages[i], includeEmbedded, includeNonEmbedded, hashSet);
			}
			return hashSet;
		}

		/// <summary>
		/// Returns the same set it was given, so results can build up across calls; a page with no
		/// Resources dictionary adds nothing.
		/// </summary>
		internal static HashSet<PdfCosDictionary> ShowDomain(PdfPage page, bool includeEmbedded, bool includeNonEmbedded, HashSet<PdfCosDictionary> fonts)
		{
			var cosDictionary = page.CosDictionary[PdfNames.Resources] as PdfCosDictionary;
			if (cosDictionary != null)
			{
				JoinImage(cosDictionary, includeEmbedded, includeNonEmbedded, fonts);
			}
			return fonts;
		}

		private static void JoinImage(PdfCosDictionary resources, bool includeEmbedded, bool includeNonEmbedded, HashSet<PdfCosDictionary> fonts)
		{
			// A fresh visited set per call means each page's resource tree is walked on its own,
			// while the font set is shared.
			JoinImage(resources, includeEmbedded, includeNonEmbedded, fonts, new HashSet<PdfCosDictionary>());
		}

		private static void JoinImage(PdfCosDictionary resources, bool includeEmbedded, bool includeNonEmbedded, HashSet<PdfCosDictionary> fonts, HashSet<PdfCosDictionary> visited)
		{
			// Stops when a resources dictionary was already walked, so XObjects whose resources
			// point back to each other cannot cause endless recursion.
			if (!visited.Add(resources))
			{
				return;
			}
			var cosDictionary = resources[PdfNames.Font] as PdfCosDictionary;
			if (cosDictionary != null)
			{
				var array = cosDictionary.Keys;
				foreach (var key in array)
				{
					var cosDictionary2 = cosDictionary[key] as PdfCosDictionary;
					if (cosDictionary2 != null)
					{
						// True means embedded: an embedded font is added only when includeEmbedded
						// is set, and a non-embedded one only when includeNonEmbedded is set.
						var flag = ReduceOutline(cosDictionary2);
						if (!flag && includeNonEmbedded)
						{
							fonts.Add(cosDictionary2);
						}
						if (flag && includeEmbedded)
						{
							fonts.Add(cosDictionary2);
						}
					}
				}
			}
			cosDictionary = resources[PdfNames.XObject] as PdfCosDictionary;
			if (cosDictionary != null)
			{
				var array2 = cosDictionary.Keys;
				foreach (var key2 in array2)
				{
					var cosDictionary3 = cosDictionary[key2] as PdfCosDictionary;
					if (cosDictionary3 != null)
					{
						var cosDictionary4 = cosDictionary3[PdfNames.Resources] as PdfCosDictionary;
						if (cosDictionary4 != null)
						{
							JoinImage(cosDictionary4, includeEmbedded, includeNonEmbedded, fonts, visited);
						}
					}
				}
			}
		}

		/// <summary>
		/// A composite font may have no descriptor of its own, so the descriptor of its first
		/// descendant font is used instead; a font with no descriptor anywhere counts as not
		/// embedded.
		/// </summary>
		private static bool ReduceOutline(PdfCosDictionary font)
		{
			var result = false;
			var cosDictionary = font[PdfNames.FontDescriptor] as PdfCosDictionary;
			if (cosDictionary == null)
			{
				var cosArray = font[PdfNames.DescendantFonts] as PdfCosArray;
				if (cosArray != null)
				{
					font = cosArray[0] as PdfCosDictionary;
					if (font != null)
					{
						cosDictionary = font[PdfNames.FontDescriptor] as PdfCosDictionary;
					}
				}
			}
			if (cosDictionary != null)
			{
				var flag = cosDictionary[PdfNames.FontFile] != null || cosDictionary[PdfNames.FontFile2] != null || cosDictionary[PdfNames.FontFile3] != null;
				result = flag;
			}
			return result;
		}
	}
}
