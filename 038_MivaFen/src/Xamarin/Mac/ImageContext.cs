/*
 * Makes equivalent color space objects across a document share one instance. Both ResolveMemory
 * overloads walk every page's Resources with one table and one visited-form set, so matches are
 * found across pages and not just within a page. MergeColorSpaces handles each resource dictionary
 * and recurses into form XObjects. Entry names stay as they are, and only their values are
 * swapped.
 */
using System;
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Security;

namespace MivaFen.Xamarin.Mac
{
	class ImageContext
	{
		internal ImageContext()
		{ }

		internal static void ResolveMemory(XmlFileTable document)
		{
			Dictionary<string, PdfCosObject> sharedColorSpaces = new Dictionary<string, PdfCosObject>();
			HashSet<PdfCosDictionaryContainer> visitedForms = new HashSet<PdfCosDictionaryContainer>();

			PdfCosDictionary pagesRoot = document.SaveDrive[PdfNames.Pages] as PdfCosDictionary;

			// SelectView is cleared before ProcessControl runs on the Pages root, and the loop
			// then reads whatever SelectView holds, so earlier entries stay out.
			document.SelectView.Clear();

			document.ProcessControl(pagesRoot);

			for (int i = 0; i < document.SelectView.Count; i++)
			{
				PdfCosDictionary pageResources = document.SelectView[i][PdfNames.Resources] as PdfCosDictionary;

				if (pageResources != null)
				{
					MergeColorSpaces(pageResources, sharedColorSpaces, visitedForms);
				}
			}
		}

		internal static void ResolveMemory(PdfFixedDocument document)
		{
			Dictionary<string, PdfCosObject> sharedColorSpaces = new Dictionary<string, PdfCosObject>();
			HashSet<PdfCosDictionaryContainer> visitedForms = new HashSet<PdfCosDictionaryContainer>();

			for (int i = 0; i < document.Pages.Count; i++)
			{
				PdfCosDictionary pageResources = document.Pages[i].CosDictionary[PdfNames.Resources] as PdfCosDictionary;

				if (pageResources != null)
				{
					MergeColorSpaces(pageResources, sharedColorSpaces, visitedForms);
				}
			}
		}

		private static void MergeColorSpaces(PdfCosDictionary resourceDictionary, Dictionary<string, PdfCosObject> sharedColorSpaces, HashSet<PdfCosDictionaryContainer> visitedForms)
		{
			PdfCosDictionary colorSpaces = resourceDictionary[PdfNames.ColorSpace] as PdfCosDictionary;

			if (colorSpaces != null)
			{
				foreach (string key in colorSpaces.Keys)
				{

					PdfCosObject toResolve = colorSpaces[key];

					bool found = false;

					// The scan goes linearly over the objects kept so far and stops at the first
					// IsLogicalMatch. If page 1 has an ICC space under CS0 and page 2 has an
					// equivalent one under CS1, page 2's entry is given page 1's object.
					foreach (KeyValuePair<string, PdfCosObject> pair in sharedColorSpaces)
					{
						if (AreEquivalent(pair.Value, toResolve))
						{
							colorSpaces[key] = pair.Value;
							found = true;
							break;
						}
					}

					if (found == false)
					{
						// The keys cs0, cs1 and so on only give each kept object a distinct slot
						// in this local table.
						sharedColorSpaces["cs" + sharedColorSpaces.Count.ToString()] = toResolve;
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

							// A form is marked visited before its resources are walked, so a form
							// reached from several pages is merged once and a form that reaches
							// itself is not walked again.
							if (!visitedForms.Contains(toResolve))
							{
								visitedForms.Add(toResolve);

								if (resources != null)
								{
									MergeColorSpaces(resources, sharedColorSpaces, visitedForms);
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
