using System;
using System.Collections.Generic;
using System.Linq;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.NetCore
{
	/// <summary>
	/// Merges ExtGState graphics-state dictionaries that are logically equal, across pages and
	/// nested form XObjects, into the first instance seen.
	/// </summary>
	internal class ViewFactory
	{
		internal ViewFactory()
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
			var versionPalette = versionID[PdfNames.ExtGState] as PdfCosDictionary;
			if (versionPalette != null)
			{
				foreach (var effectVariant in versionPalette.Keys)
				{
					var viewScope = versionPalette[effectVariant];
					bool versionActive = false;
					// Each new state is compared against every unique state kept so far. The first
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
						// No earlier state matched, so this one becomes the shared copy.
						// Count-based keys (Gs0, Gs1 and so on) stay unique because nothing is
						// removed.
						lastData["Gs" + lastData.Count.ToString()] = viewScope;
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
