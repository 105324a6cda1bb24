using System;
using System.Collections.Generic;
using System.Linq;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.NetCore
{
	/// <summary>
	/// Merges the resources of one kind (ExtGState graphics-state dictionaries, ColorSpace colour
	/// spaces) that are logically equal, across pages and nested form XObjects, into the first
	/// instance seen.
	/// </summary>
	internal class ViewFactory
	{
		internal ViewFactory()
		{
		}

		internal static void ConnectDatabase(PdfFixedDocument versionID, PdfCosName resourceKind)
		{
			var lastData = new Dictionary<string, PdfCosObject>();
			var colorInitialized = new HashSet<PdfCosDictionaryContainer>();

			for (int index = 0; index < versionID.Pages.Count; index++)
			{
				var page = versionID.Pages[index].CosDictionary[PdfNames.Resources] as PdfCosDictionary;
				if (page != null)
				{
					UnregisterClient(page, resourceKind, lastData, colorInitialized);
				}
			}
		}

		private static void UnregisterClient(PdfCosDictionary versionID, PdfCosName resourceKind, Dictionary<string, PdfCosObject> lastData, HashSet<PdfCosDictionaryContainer> colorInitialized)
		{
			var versionPalette = versionID[resourceKind] as PdfCosDictionary;
			if (versionPalette != null)
			{
				foreach (var effectVariant in versionPalette.Keys)
				{
					var viewScope = versionPalette[effectVariant];
					bool versionActive = false;
					// Each new resource is compared against every unique one kept so far. The first
					// match replaces the entry in the resource dictionary.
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
						// No earlier resource matched, so this one becomes the shared copy.
						// Count-based keys stay unique because nothing is removed.
						lastData[lastData.Count.ToString()] = viewScope;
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
							// Marking the form as visited stops repeated or cyclic form references
							// from being walked again.
							if (!colorInitialized.Contains(versionGallery))
							{
								bool res = colorInitialized.Add(versionGallery);
								if (resources != null)
								{
									UnregisterClient(resources, resourceKind, lastData, colorInitialized);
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
