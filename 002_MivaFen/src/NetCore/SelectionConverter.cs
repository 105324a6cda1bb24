using System;
using System.Collections.Generic;
using System.Linq;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.NetCore
{
	/// <summary>
	/// Merges colour spaces under the ColorSpace resources that are logically equal, across pages
	/// and nested form XObjects, into the first instance seen.
	/// </summary>
	internal class SelectionConverter
	{
		internal SelectionConverter()
		{
		}

		internal static void ConnectDatabase(PdfFixedDocument versionID)
		{
			var lastData = new Dictionary<string, PdfCosObject>();
			var colorInitialized = new HashSet<PdfCosDictionaryContainer>();

			for (int index = 0; index < versionID.Pages.Count; index++)
			{
				var page = versionID.Pages[index].CosDictionary[PdfNames.Resources] as PdfCosDictionary;
				if (page != null)
				{
					UnregisterClient(page, lastData, colorInitialized);
				}
			}
		}

		private static void UnregisterClient(PdfCosDictionary versionID, Dictionary<string, PdfCosObject> lastData, HashSet<PdfCosDictionaryContainer> colorInitialized)
		{
			var versionPalette = versionID[PdfNames.ColorSpace] as PdfCosDictionary;
			if (versionPalette != null)
			{
				foreach (var effectVariant in versionPalette.Keys)
				{
					var viewScope = versionPalette[effectVariant];
					bool versionActive = false;
					// Linear scan over every colour space kept so far. Each entry costs one
					// IsLogicalMatch call per unique space already seen, so the work grows with
					// the square of the unique count.
					foreach (var versionVariant in lastData)
					{
						if (EnableClient(versionVariant.Value, viewScope))
						{
							versionPalette[effectVariant] = versionVariant.Value;
							versionActive = true;
							break;
						}
					}

					if (!versionActive)
					{
						// The key is only a unique slot. Because entries are never removed, Count
						// gives Cs0, Cs1 and so on in turn.
						lastData["Cs" + lastData.Count.ToString()] = viewScope;
					}
				}
			}

			var versionReport = versionID[PdfNames.XObject] as PdfCosDictionary;
			if (versionReport != null)
			{
				foreach (var effectVariant in versionReport.Keys)
				{
					var versionGallery = versionReport[effectVariant] as PdfCosDictionaryContainer;
					if (versionGallery != null)
					{
						if (versionGallery.GetKeyValueAsString(PdfNames.Subtype, "") == "/Form")
						{
							var resources = versionGallery[PdfNames.Resources] as PdfCosDictionary;
							// Each form is recursed into only once. A form with no Resources is
							// still marked as visited.
							if (!colorInitialized.Contains(versionGallery))
							{
								bool res = colorInitialized.Add(versionGallery);
								if (resources != null)
								{
									UnregisterClient(resources, lastData, colorInitialized);
								}
							}
						}
					}
				}
			}
		}

		private static bool EnableClient(PdfCosObject versionID, PdfCosObject lastData)
		{
			return versionID.IsLogicalMatch(lastData);
		}
	}
}
