/*
 * Shares identical extended graphics state resources across a document's pages. Each page's
 * Resources dictionary is scanned, and every ExtGState entry is compared with the objects
 * collected so far. A logical match makes the entry point at the earlier object; otherwise the
 * entry is recorded for later comparisons. Form XObjects found under XObject are followed into
 * their own Resources, and a single map and visited set serve the whole run.
 */
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Uwp;
internal class ImageSerializer
{

	internal ImageSerializer()
	{
	}

	internal static void JoinTemplate(EditorScope editorSession)
	{
		Dictionary<string, PdfCosObject> globalObjectMap = new Dictionary<string, PdfCosObject>();
		HashSet<PdfCosDictionaryContainer> processedVisited = new HashSet<PdfCosDictionaryContainer>();

		PdfCosDictionary pages = editorSession.EditPackage[PdfNames.Pages] as PdfCosDictionary;

		// Collect all pages first!
		editorSession.RegisterDrive.Clear();
		editorSession.ChangeView(pages);

		// Entries in RegisterDrive are treated as page dictionaries; pages without a Resources
		// dictionary are skipped.
		for (int i = 0; i < editorSession.RegisterDrive.Count; i++)
		{
			PdfCosDictionary resourcesDict = editorSession.RegisterDrive[i][PdfNames.Resources] as PdfCosDictionary;

			if (resourcesDict != null)
			{
				LoadDrive(resourcesDict, globalObjectMap, processedVisited);
			}

		}

	}

	/// <summary>
	/// Same pass over a fixed document, reading each page's dictionary directly.
	/// </summary>
	internal static void JoinTemplate(PdfFixedDocument fixedDocument)
	{
		Dictionary<string, PdfCosObject> globalObjectMap = new Dictionary<string, PdfCosObject>();
		HashSet<PdfCosDictionaryContainer> processedVisited = new HashSet<PdfCosDictionaryContainer>();

		for (int i = 0; i < fixedDocument.Pages.Count; ++i)
		{
			PdfCosDictionary resourcesDict = fixedDocument.Pages[i].CosDictionary[PdfNames.Resources] as PdfCosDictionary;

			if (resourcesDict != null)
			{
				LoadDrive(resourcesDict, globalObjectMap, processedVisited);
			}

		}

	}

	private static void LoadDrive(PdfCosDictionary resourcesDict, Dictionary<string, PdfCosObject> globalObjectMap, HashSet<PdfCosDictionaryContainer> processedVisited)
	{
		PdfCosDictionary extGStateDict = resourcesDict[PdfNames.ExtGState] as PdfCosDictionary;

		if (extGStateDict != null)
		{

			foreach (string key in extGStateDict.Keys)
			{
				PdfCosObject value = extGStateDict[key];
				bool isNewObject = true;

				// The search is linear over all kept states and stops at the first match, so the
				// earliest equivalent object becomes the shared one.
				foreach (KeyValuePair<string, PdfCosObject> keyValue in globalObjectMap)
				{

					if (IncreaseFunction(keyValue.Value, value))
					{
						extGStateDict[key] = keyValue.Value;
						isNewObject = false;
						break;
					}

				}

				if (isNewObject)
				{
					// Only the key's uniqueness matters: the count rises with each add, giving
					// Gs0, Gs1 and so on.
					globalObjectMap["Gs" + globalObjectMap.Count.ToString()] = value;
				}

			}

		}

		PdfCosDictionary xObjectResourcesDict = resourcesDict[PdfNames.XObject] as PdfCosDictionary;

		if (xObjectResourcesDict != null)
		{

			foreach (string key in xObjectResourcesDict.Keys)
			{
				PdfCosDictionaryContainer dictionaryContainer = xObjectResourcesDict[key] as PdfCosDictionaryContainer;

				if (dictionaryContainer != null)
				{

					// Only form XObjects carry nested resources to follow; images and other
					// entries are left untouched.
					if (dictionaryContainer.GetKeyValueAsString(PdfNames.Subtype, "") == "/Form")
					{
						PdfCosDictionary resourceDict = dictionaryContainer[PdfNames.Resources] as PdfCosDictionary;

						// Marking the form before recursing ensures a form shared by many pages,
						// or reached again through its own resources, is scanned once.
						if (!processedVisited.Contains(dictionaryContainer))
						{
							bool adding = processedVisited.Add(dictionaryContainer);

							if (resourceDict != null)
							{
								LoadDrive(resourceDict, globalObjectMap, processedVisited);
							}

						}

					}

				}

			}

		}

	}

	/// <summary>
	/// Equivalence is decided by IsLogicalMatch on the PDF objects, not by reference identity.
	/// </summary>
	private static bool IncreaseFunction(PdfCosObject firstObject, PdfCosObject secondObject)
	{
		return firstObject.IsLogicalMatch(secondObject);
	}

}
