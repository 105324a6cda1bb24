/*
 * Merges equivalent ExtGState resources across the pages of a document so that matching entries
 * end up referring to one shared object. Both ReduceConnection overloads collect page dictionaries
 * and pass each page's Resources dictionary to DeleteControl. With it they pass a registry of kept
 * objects and a set of visited forms, both shared across the whole document, and DeleteControl
 * recurses into form XObjects.
 */
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Win
{
	internal class DomainInfo
	{
		internal DomainInfo()
		{
		}

		internal static void ReduceConnection(RegistryStream documentStream)
		{
			var globalResources = new Dictionary<string, PdfCosObject>();
      var objectResources = new HashSet<PdfCosDictionaryContainer>();

			var pagesDictionary = documentStream.ExtractDialog[PdfNames.Pages] as PdfCosDictionary;

			// Cleared first so the list holds only the page dictionaries that JoinForm collects
			// from this Pages tree.
			documentStream.BuildSolution.Clear();
			documentStream.JoinForm(pagesDictionary);

			for (var pdIndex = 0; pdIndex < documentStream.BuildSolution.Count; pdIndex++)
			{
				var resourcesDictionary = documentStream.BuildSolution[pdIndex][PdfNames.Resources] as PdfCosDictionary;
				if (resourcesDictionary != null)
				{
					DeleteControl(resourcesDictionary, globalResources, objectResources);
				}
			}
		}

		internal static void ReduceConnection(PdfFixedDocument document)
		{
			var globalResources = new Dictionary<string, PdfCosObject>();
      var objectResources = new HashSet<PdfCosDictionaryContainer>();

			for (var pIndex = 0; pIndex < document.Pages.Count; pIndex++)
			{
				var resourcesDictionary = document.Pages[pIndex].CosDictionary[PdfNames.Resources] as PdfCosDictionary;
				if (resourcesDictionary != null)
				{
					DeleteControl(resourcesDictionary, globalResources, objectResources);
				}
			}
		}

    /// <summary>
    /// Each ExtGState is compared with every kept object in turn. On the first logical match, the
    /// dictionary entry is replaced by the kept object. Otherwise the entry is kept under a fixed
    /// prefix plus the registry count, giving keys ending 0, 1, 2 and so on, so none collide. Form
    /// XObjects are entered at most once through visitedForms, which also stops recursion on forms
    /// that reference themselves.
    /// </summary>
    private static void DeleteControl(PdfCosDictionary resources, Dictionary<string, PdfCosObject> globalResources, HashSet<PdfCosDictionaryContainer> visitedForms)
		{
			var extGStateDict = resources[PdfNames.ExtGState] as PdfCosDictionary;
			if (extGStateDict != null)
			{
				var extGStateDictKeys = extGStateDict.Keys;
				foreach (var extGStateKey in extGStateDictKeys)
				{
					var extGState = extGStateDict[extGStateKey];
					var found = false;
					foreach (var nextExtGState in globalResources)
					{
						if (SelectConnection(nextExtGState.Value, extGState))
						{
							extGStateDict[extGStateKey] = nextExtGState.Value;
							found = true;
							break;
						}
					}

					if (!found)
					{
            globalResources[DeploymentList.DeleteControl(14497) + globalResources.Count] = extGState;
					}
				}
			}

			var xobjectDict = resources[PdfNames.XObject] as PdfCosDictionary;
			if (xobjectDict != null)
			{
        var xobjectDictKeys = xobjectDict.Keys;
				foreach (var xobjectKey in xobjectDictKeys)
				{
					var xobjectContainer = xobjectDict[xobjectKey] as PdfCosDictionaryContainer;
					if (xobjectContainer != null)
					{
            if (xobjectContainer.GetKeyValueAsString(PdfNames.Subtype, string.Empty) == DeploymentList.DeleteControl(14486))
						{
							var xobjectResourcesDict = xobjectContainer[PdfNames.Resources] as PdfCosDictionary;

							if (!visitedForms.Contains(xobjectContainer))
							{
								visitedForms.Add(xobjectContainer);
								if (xobjectResourcesDict != null)
								{
									DeleteControl(xobjectResourcesDict, globalResources, visitedForms);
								}
							}
						}
					}
				}
			}
		}

    private static bool SelectConnection(PdfCosObject first, PdfCosObject second)
		{
			return first.IsLogicalMatch(second);
		}
	}
}
