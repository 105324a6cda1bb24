/*
 * Makes equivalent ExtGState objects across a document share one instance. Each ResolveMemory
 * overload goes through the pages with one table of kept states and one visited-form set shared by
 * all pages. MergeGraphicsStates points every matching entry at the first equivalent object found,
 * then descends into form XObjects. The resource names stay unchanged.
 */
using System;
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Security;

namespace MivaFen.Xamarin.Mac
{
	class OutlineToken
	{
		internal OutlineToken()
		{ }

		internal static void ResolveMemory(XmlFileTable document)
		{
			Dictionary<string, PdfCosObject> sharedStates = new Dictionary<string, PdfCosObject>();
			HashSet<PdfCosDictionaryContainer> visitedForms = new HashSet<PdfCosDictionaryContainer>();

			PdfCosDictionary pagesRoot = (document.SaveDrive[PdfNames.Pages] as PdfCosDictionary);

			// Clearing SelectView before ProcessControl runs keeps stale entries out of the page
			// loop that follows.
			document.SelectView.Clear();

			document.ProcessControl(pagesRoot);

			for (int i = 0; i < document.SelectView.Count; i++)
			{
				PdfCosDictionary pageResources = document.SelectView[i][PdfNames.Resources] as PdfCosDictionary;

				if (pageResources != null)
				{
					MergeGraphicsStates(pageResources, sharedStates, visitedForms);
				}
			}
		}

		internal static void ResolveMemory(PdfFixedDocument document)
		{
			Dictionary<string, PdfCosObject> sharedStates = new Dictionary<string, PdfCosObject>();
			HashSet<PdfCosDictionaryContainer> visitedForms = new HashSet<PdfCosDictionaryContainer>();
			for (int i = 0; i < document.Pages.Count; i++)
			{
				PdfCosDictionary pageResources = document.Pages[i].CosDictionary[PdfNames.Resources] as PdfCosDictionary;

				if (pageResources != null)
				{
					MergeGraphicsStates(pageResources, sharedStates, visitedForms);
				}
			}
		}

		private static void MergeGraphicsStates(PdfCosDictionary resourceDictionary, Dictionary<string, PdfCosObject> sharedStates, HashSet<PdfCosDictionaryContainer> visitedForms)
		{
			PdfCosDictionary extGStates = resourceDictionary[PdfNames.ExtGState] as PdfCosDictionary;

			if (extGStates != null)
			{
				foreach (string key in extGStates.Keys)
				{
					PdfCosObject toResolve = extGStates[key];

					bool found = false;

					// If an ExtGState kept from an earlier page passes IsLogicalMatch, this entry
					// takes that object; for example, two equal states under GS1 on page 1 and GS7
					// on page 3 end up as one object.
					foreach (KeyValuePair<string, PdfCosObject> pair in sharedStates)
					{
						if (AreEquivalent(pair.Value, toResolve))
						{
							extGStates[key] = pair.Value;
							found = true;
							break;
						}
					}

					if (found == false)
					{
						// A state with no match is kept under gs followed by the current count
						// (gs0, gs1, and so on). The key only gives it a distinct slot.
						sharedStates["gs" + sharedStates.Count.ToString()] = toResolve;
					}
				}
			}

			PdfCosDictionary xObjects = resourceDictionary[PdfNames.XObject] as PdfCosDictionary;

			if (xObjects != null)
			{
				foreach (string key in xObjects.Keys)
				{
					PdfCosDictionaryContainer toResolve = xObjects[key] as PdfCosDictionaryContainer;

					if (toResolve != null)
					{
						if (toResolve.GetKeyValueAsString(PdfNames.Subtype, "") == "Form")
						{
							PdfCosDictionary resources = toResolve[PdfNames.Resources] as PdfCosDictionary;

							// Recording the form before the recursive call means a form shared by
							// pages, or one that refers back to itself, is processed once.
							if (!visitedForms.Contains(toResolve))
							{
								bool added = visitedForms.Add(toResolve);

								if (resources != null)
								{
									MergeGraphicsStates(resources, sharedStates, visitedForms);
								}
							}
						}
					}
				}
			}
		}

		private static bool AreEquivalent(PdfCosObject first, PdfCosObject second)
		{
			return first.IsLogicalMatch(second);
		}
	}
}
