/*
 * Makes pages share one object for each group of logically equal graphics-state entries. Both
 * entry points walk the pages' resource dictionaries; the FunctionTable one first clears EditDisk,
 * then reads the pages it holds after GenerateWindow is called with the Pages entry.
 * MergeResources replaces each ExtGState entry that matches an earlier one with that earlier
 * object and recurses into form XObjects. The seen-states table and the visited-form set are
 * shared across all pages, so merging spans the whole document.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MivaFen.Core.Cos;
using MivaFen.Core;

namespace MivaFen.Mono
{
	internal class DeploymentStream
	{
		internal DeploymentStream()
		{ }

		internal static void RebuildXmlFile(FunctionTable source)
		{
			Dictionary<string, PdfCosObject> uniqueStates = new Dictionary<string,PdfCosObject>();
			HashSet<PdfCosDictionaryContainer> visitedForms = new HashSet<PdfCosDictionaryContainer>();
			PdfCosDictionary pagesRoot = source.DeployPlugin[PdfNames.Pages] as PdfCosDictionary;
			source.EditDisk.Clear();
			source.GenerateWindow(pagesRoot);
			for (int i = 0; i < source.EditDisk.Count; ++i)
			{
				PdfCosDictionary resources = source.EditDisk[i][PdfNames.Resources] as PdfCosDictionary;
				if (resources != null)
				{
					MergeResources(resources, uniqueStates, visitedForms);
				}
			}
		}

		internal static void RebuildXmlFile(PdfFixedDocument document)
		{
			Dictionary<string, PdfCosObject> uniqueStates = new Dictionary<string, PdfCosObject>();
			HashSet<PdfCosDictionaryContainer> visitedForms = new HashSet<PdfCosDictionaryContainer>();
			for (int i = 0; i < document.Pages.Count; ++i)
			{
				PdfCosDictionary resources = document.Pages[i].CosDictionary[PdfNames.Resources] as PdfCosDictionary;
				if (resources != null)
				{
					MergeResources(resources, uniqueStates, visitedForms);
				}
			}
		}

		#region Helpers

		private static void MergeResources(PdfCosDictionary resources, Dictionary<string, PdfCosObject> uniqueStates, HashSet<PdfCosDictionaryContainer> visitedForms)
		{
			PdfCosDictionary extGStates = resources[PdfNames.ExtGState] as PdfCosDictionary;
			PdfCosDictionary xObjects;
			if (extGStates != null)
			{
				// The search is linear over every state kept so far, and the first match wins. An
				// unmatched state is stored under a fixed prefix plus the current table size, so
				// keys stay distinct.
				foreach (string key in extGStates.Keys)
				{
					PdfCosObject state = extGStates[key];
					bool found = false;
					foreach (KeyValuePair<string, PdfCosObject> entry in uniqueStates)
					{
						if (AreEqual(entry.Value, state))
						{
							extGStates[key] = entry.Value;
							found = true;
							break;
						}
					}

					if (!found)
					{
						uniqueStates[BookmarkList.ProcessBookmark(14740) + uniqueStates.Count.ToString()] = state;
					}
				}
			}

			xObjects = resources[PdfNames.XObject] as PdfCosDictionary;
			if (xObjects != null)
			{
				foreach (string key in xObjects.Keys)
				{
					PdfCosDictionaryContainer form = xObjects[key] as PdfCosDictionaryContainer;
					if (form != null)
					{
						if (form.GetKeyValueAsString(PdfNames.Subtype, "") == BookmarkList.ProcessBookmark(14729))
						{
							PdfCosDictionary formResources = form[PdfNames.Resources] as PdfCosDictionary;
							// A form reached from several pages, or from itself, is merged only
							// once, which also stops endless recursion on cyclic references.
							if (!visitedForms.Contains(form))
							{
								bool added = visitedForms.Add(form);

								if (formResources != null)
								{
									MergeResources(formResources, uniqueStates, visitedForms);
								}
							}
						}
					}
				}
			}
		}

		private static bool AreEqual(PdfCosObject first, PdfCosObject second)
		{
			return first.IsLogicalMatch(second);
		}
		#endregion
	}
}
