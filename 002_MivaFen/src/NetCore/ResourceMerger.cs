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
	internal class ResourceMerger
	{
		internal ResourceMerger()
		{
		}

		internal static void MergeResources(PdfFixedDocument document, PdfCosName resourceKind)
		{
			var uniqueResources = new Dictionary<string, PdfCosObject>();
			var visitedForms = new HashSet<PdfCosDictionaryContainer>();

			for (int index = 0; index < document.Pages.Count; index++)
			{
				var resources = document.Pages[index].CosDictionary[PdfNames.Resources] as PdfCosDictionary;
				if (resources != null)
				{
					MergeResourceDictionary(resources, resourceKind, uniqueResources, visitedForms);
				}
			}
		}

		private static void MergeResourceDictionary(PdfCosDictionary resourceDictionary, PdfCosName resourceKind, Dictionary<string, PdfCosObject> uniqueResources, HashSet<PdfCosDictionaryContainer> visitedForms)
		{
			var kindResources = resourceDictionary[resourceKind] as PdfCosDictionary;
			if (kindResources != null)
			{
				foreach (var key in kindResources.Keys)
				{
					var resource = kindResources[key];
					bool matched = false;
					// Each new resource is compared against every unique one kept so far. The first
					// match replaces the entry in the resource dictionary.
					foreach (var unique in uniqueResources)
					{
						if (IsMatch(unique.Value, resource))
						{
							kindResources[key] = unique.Value;
							matched = true;
							break;
						}
					}

					if (!matched)
					{
						// No earlier resource matched, so this one becomes the shared copy.
						// Count-based keys stay unique because nothing is removed.
						uniqueResources[uniqueResources.Count.ToString()] = resource;
					}
				}
			}

			var xObjects = resourceDictionary[PdfNames.XObject] as PdfCosDictionary;
			if (xObjects != null)
			{
				foreach (var key in xObjects.Keys)
				{
					var xObject = xObjects[key] as PdfCosDictionaryContainer;
					if (xObject != null)
					{
						if (xObject.GetKeyValueAsString(PdfNames.Subtype, "") == "/Form")
						{
							var resources = xObject[PdfNames.Resources] as PdfCosDictionary;
							// Marking the form as visited stops repeated or cyclic form references
							// from being walked again.
							if (!visitedForms.Contains(xObject))
							{
								bool added = visitedForms.Add(xObject);
								if (resources != null)
								{
									MergeResourceDictionary(resources, resourceKind, uniqueResources, visitedForms);
								}
							}
						}
					}
				}
			}
		}

		private static bool IsMatch(PdfCosObject first, PdfCosObject second)
		{
			return first.IsLogicalMatch(second);
		}
	}
}
