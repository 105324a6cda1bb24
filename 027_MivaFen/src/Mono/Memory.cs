/*
 * Makes pages share logically equal ExtGState resources. Each page's Resources dictionary is
 * scanned, and any ExtGState entry that matches an object seen earlier is replaced by that earlier
 * object. XObjects whose Subtype equals a stored name are descended into through their own
 * Resources, so nested resources are merged too. The AddinQueue overload first refills the queue's
 * page list from the Pages dictionary; the PdfFixedDocument overload walks the document's pages
 * directly.
 */
using System;
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Mono
{
	internal class Memory
	{
		internal Memory()
		{
		}

		internal static void SortPane(AddinQueue queue)
		{
			var dictionaryUris = new Dictionary<string, PdfCosObject>();
			var visitedDicts = new HashSet<PdfCosDictionaryContainer>();
			var pagesDict = queue.FindDisk[PdfNames.Pages] as PdfCosDictionary;
			// Cleared before ConnectAddin runs so that the loop below only sees entries added for
			// this pagesDict.
			queue.OpenAspect.Clear();
			queue.ConnectAddin(pagesDict);

			for (var i = 0; i < queue.OpenAspect.Count; i++)
			{
				var pageResDict = queue.OpenAspect[i][PdfNames.Resources] as PdfCosDictionary;

				if (pageResDict != null) MergeResources(pageResDict, dictionaryUris, visitedDicts);
			}
		}

		internal static void SortPane(PdfFixedDocument document)
		{
			var dictionaryUris = new Dictionary<string, PdfCosObject>();
			var visitedDicts = new HashSet<PdfCosDictionaryContainer>();

			for (var i = 0; i < document.Pages.Count; i++)
			{
				var pageResDict = document.Pages[i].CosDictionary[PdfNames.Resources] as PdfCosDictionary;

				if (pageResDict != null) MergeResources(pageResDict, dictionaryUris, visitedDicts);
			}
		}

		/// <summary>
		/// Each ExtGState value is compared by IsLogicalMatch against every shared object found so
		/// far, and the first match replaces the entry. Unmatched values are stored under a prefix
		/// plus the current count, so keys run 0, 1, 2 and so on and never collide. Example: if
		/// page 2's entry equals page 1's, page 2 ends up pointing at page 1's object.
		/// </summary>
		private static void MergeResources(PdfCosDictionary resources,
			Dictionary<string, PdfCosObject> sharedObjects, HashSet<PdfCosDictionaryContainer> visitedForms)
		{
			var extGStateDict = resources[PdfNames.ExtGState] as PdfCosDictionary;
			if (extGStateDict != null)
				foreach (var resourceUri in extGStateDict.Keys)
				{
					var objectForUri = extGStateDict[resourceUri];
					var existsInDictionary = false;
					foreach (var sharedUriEntry in sharedObjects)
						if (IsMatch(sharedUriEntry.Value, objectForUri))
						{
							extGStateDict[resourceUri] = sharedUriEntry.Value;
							existsInDictionary = true;
							break;
						}

					if (!existsInDictionary)
						sharedObjects[EmulatorEventArgs.EditComponent(14740) + sharedObjects.Count] = objectForUri;
				}

			var xObjectDict = resources[PdfNames.XObject] as PdfCosDictionary;
			if (xObjectDict != null)
				foreach (var name in xObjectDict.Keys)
				{
					var curObject = xObjectDict[name] as PdfCosDictionaryContainer;
					if (curObject != null)
						if (curObject.GetKeyValueAsString(PdfNames.Subtype, "") ==
						    EmulatorEventArgs.EditComponent(14729))
						{
							var patteRnDict = curObject[PdfNames.Resources] as PdfCosDictionary;
							// The visited set makes each XObject's resources merge only once,
							// which also stops endless recursion when XObjects refer back to each
							// other.
							if (!visitedForms.Contains(curObject))
							{
								var addedOk = visitedForms.Add(curObject);
								if (patteRnDict != null) MergeResources(patteRnDict, sharedObjects, visitedForms);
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
