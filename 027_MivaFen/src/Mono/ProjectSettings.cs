namespace MivaFen.Mono
{
	using System;
	using System.Collections.Generic;
	using MivaFen.Core;
	using MivaFen.Core.Cos;

	/// <summary>
	/// Merges duplicate embedded resources across the pages of a document.
	/// </summary>
	internal class ProjectSettings
	{
		/// <summary>
		/// Initializes a new instance of the ProjectSettings class.
		/// </summary>
		internal ProjectSettings()
		{
		}

		/// <summary>
		/// Merges embedded resources in pages.
		/// </summary>
		/// <param name="resolver">Object holding the pages to merge resources.</param>
		internal static void CloseDevice(ControlResolver resolver)
		{
			// There is one pool per call, so states are shared across the pages of this document
			// and never between calls.
			var commonResources = new Dictionary<string, PdfCosObject>();
			var visitedForms = new HashSet<PdfCosDictionaryContainer>();

			PdfCosDictionary pagesDict = resolver.ResolveDomain[PdfNames.Pages] as PdfCosDictionary;

			// ShowReference is cleared before DisconnectPackage refills it from the page tree, so
			// the loop sees only pages gathered now.
			resolver.ShowReference.Clear();
			resolver.DisconnectPackage(pagesDict);

			for (int i = 0; i < resolver.ShowReference.Count; i++)
			{
				PdfCosDictionary pageResources = resolver.ShowReference[i][PdfNames.Resources] as PdfCosDictionary;
				if (pageResources != null)
				{
					MergeResources(pageResources, commonResources, visitedForms);
				}
			}
		}

		/// <summary>
		/// Merges embedded resources in the document pages.
		/// </summary>
		/// <param name="document">Document object to merge resources.</param>
		internal static void CloseDevice(PdfFixedDocument document)
		{
			var commonResources = new Dictionary<string, PdfCosObject>();
			var visitedForms = new HashSet<PdfCosDictionaryContainer>();

			for (int i = 0; i < document.Pages.Count; i++)
			{
				PdfCosDictionary pageResources = document.Pages[i].CosDictionary[PdfNames.Resources] as PdfCosDictionary;
				if (pageResources != null)
				{
					MergeResources(pageResources, commonResources, visitedForms);
				}
			}
		}

		/// <summary>
		/// Merges embedded resources.
		/// </summary>
		/// <param name="resources">Current resources.</param>
		/// <param name="commonResources">Common resources.</param>
		/// <param name="visitedForms">Form XObjects already processed.</param>
		private static void MergeResources(PdfCosDictionary resources, Dictionary<string, PdfCosObject> commonResources, HashSet<PdfCosDictionaryContainer> visitedForms)
		{
			// Merge embedded resources.
			PdfCosDictionary maskDict = resources[PdfNames.ExtGState] as PdfCosDictionary;
			if (maskDict != null)
			{
				foreach (string key in maskDict.Keys)
				{
					PdfCosObject maskObject = maskDict[key];

					bool found = false;

					// This is a linear search of the pool, so cost grows with entries times
					// distinct states. The first logical match wins, and the entry is pointed at
					// the pooled object so equal states become one shared object.
					foreach (var item in commonResources)
					{
						if (IsDuplicate(item.Value, maskObject))
						{
							maskDict[key] = item.Value;
							found = true;
							break;
						}
					}

					if (!found)
					{
						// Pool keys are a prefix plus the current count, so they stay unique. The
						// key itself is never written into the page.
						commonResources[TeltanexType.OrderToolbar(14424) + commonResources.Count.ToString()] = maskObject;
					}
				}
			}

			// Merge embedded form XObjects.
			PdfCosDictionary xobjectDict = resources[PdfNames.XObject] as PdfCosDictionary;
			if (xobjectDict != null)
			{
				foreach (string key in xobjectDict.Keys)
				{
					PdfCosDictionaryContainer xobjectContainer = xobjectDict[key] as PdfCosDictionaryContainer;
					if (xobjectContainer != null)
					{
						// Only form XObjects are followed for nested resources. Other XObjects are
						// left alone.
						if (xobjectContainer.GetKeyValueAsString(PdfNames.Subtype, "") == TeltanexType.OrderToolbar(14413))
						{
							PdfCosDictionary formXobjectResources = xobjectContainer[PdfNames.Resources] as PdfCosDictionary;

							// visitedForms stops a form used by several pages, or nested in
							// itself, from being walked twice or recursing without end.
							if (!visitedForms.Contains(xobjectContainer))
							{
								bool added = visitedForms.Add(xobjectContainer);

								if (formXobjectResources != null)
								{
									MergeResources(formXobjectResources, commonResources, visitedForms);
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Checks if object is embeded duplicate.
		/// </summary>
		/// <param name="previousObject">Previous object.</param>
		/// <param name="newObject">New object.</param>
		/// <returns>Returns true if object is embeded duplicate, else false.</returns>
		private static bool IsDuplicate(PdfCosObject previousObject, PdfCosObject newObject)
		{
			return previousObject.IsLogicalMatch(newObject);
		}
	}
}
