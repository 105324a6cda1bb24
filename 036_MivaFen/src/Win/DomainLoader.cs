/*
 * Gathers the font dictionaries used by a document's pages, keeping embedded fonts, non-embedded
 * fonts or both, as the two flags ask. Each page's Resources dictionary is scanned for fonts and
 * then, recursively, the Resources of its XObjects. One result set is shared across all pages, so
 * a font reached more than once is stored once. With both flags false the set comes back empty.
 */
using System.Collections.Generic;

using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Win;

internal class DomainLoader
{
	/// <summary>
	/// Initializes a new instance of the <see cref="DomainLoader"/> class.
	/// </summary>
	public DomainLoader()
	{
	}

	internal static HashSet<PdfCosDictionary> InsertMethod(PdfFixedDocument document, bool includeEmbedded, bool includeNonEmbedded)
	{
		var fonts = new HashSet<PdfCosDictionary>();
		for (int line = 0; line < document.Pages.Count; line++)
		{
			ConnectActivity(document.Pages[line], includeEmbedded, includeNonEmbedded, fonts);
		}

		return fonts;
	}

	internal static HashSet<PdfCosDictionary> ConnectActivity(PdfPage page, bool includeEmbedded, bool includeNonEmbedded, HashSet<PdfCosDictionary> fonts)
	{
		if (page.CosDictionary[PdfNames.Resources] is PdfCosDictionary resources)
		{
			RegisterClient(resources, includeEmbedded, includeNonEmbedded, fonts);
		}

		return fonts;
	}

	private static void RegisterClient(PdfCosDictionary resources, bool includeEmbedded, bool includeNonEmbedded, HashSet<PdfCosDictionary> fonts)
	{
		RegisterClient(resources, includeEmbedded, includeNonEmbedded, fonts, new HashSet<PdfCosDictionary>());
	}

	/// <summary>
	/// The visited set is fresh for each page and stops the walk from looping when XObject
	/// resources lead back to a dictionary already seen.
	/// </summary>
	private static void RegisterClient(PdfCosDictionary resources, bool includeEmbedded, bool includeNonEmbedded, HashSet<PdfCosDictionary> fonts, HashSet<PdfCosDictionary> visited)
	{
		if (!visited.Add(resources))
		{
			return;
		}

		if (resources[PdfNames.Font] is PdfCosDictionary value)
		{
			foreach (string key in value.Keys)
			{
				if (value[key] is PdfCosDictionary font)
				{
					bool embedded = OrderDockingPane(font);
					// A font is either embedded or not, so at most one of these two adds applies
					// to it.
					if (!embedded & includeNonEmbedded)
					{
						fonts.Add(font);
					}

					if (embedded & includeEmbedded)
					{
						fonts.Add(font);
					}
				}
			}
		}

		if (resources[PdfNames.XObject] is PdfCosDictionary xObjects)
		{
			foreach (string key in xObjects.Keys)
			{
				if (xObjects[key] is PdfCosDictionary xObject)
				{
					// Recurses into form XObject resources so fonts used only inside forms are
					// found; resource dictionaries already visited are skipped.
					if (xObject[PdfNames.Resources] is PdfCosDictionary xObjectResources)
					{
						RegisterClient(xObjectResources, includeEmbedded, includeNonEmbedded, fonts, visited);
					}
				}
			}
		}
	}

	/// <summary>
	/// Counts a font as embedded when its descriptor holds FontFile, FontFile2 or FontFile3. A font
	/// without its own descriptor uses the descriptor of its first DescendantFonts entry. If no
	/// descriptor is found, the font counts as not embedded.
	/// </summary>
	private static bool OrderDockingPane(PdfCosDictionary font)
	{
		bool result = false;
		var descriptor = font[PdfNames.FontDescriptor] as PdfCosDictionary;
		if (descriptor == null)
		{
			if (font[PdfNames.DescendantFonts] is PdfCosArray value)
			{
				font = value[0] as PdfCosDictionary;
				if (font != null)
				{
					descriptor = font[PdfNames.FontDescriptor] as PdfCosDictionary;
				}
			}
		}

		if (descriptor != null)
		{
			result = descriptor[PdfNames.FontFile] != null || descriptor[PdfNames.FontFile2] != null ||
			          descriptor[PdfNames.FontFile3] != null;
		}

		return result;
	}
}
