/*
 * Shares identical colour space resources across a document's pages. It scans each page's
 * Resources dictionary and compares every ColorSpace entry with the objects collected so far. On a
 * logical match, the entry is replaced by the earlier object, so all matching uses point to one
 * instance. Form XObjects are followed into their own Resources, and one collected map and one
 * visited set are shared across the whole run.
 */
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Uwp;
internal class DiskAttribute
{

	internal DiskAttribute()
	{
	}

	internal static void JoinTemplate(EditorScope editorSession)
	{
		Dictionary<string, PdfCosObject> globalObjectMap = new Dictionary<string, PdfCosObject>();
		HashSet<PdfCosDictionaryContainer> processedVisited = new HashSet<PdfCosDictionaryContainer>();
		PdfCosDictionary pages = editorSession.EditPackage[PdfNames.Pages] as PdfCosDictionary;
		// The loop reads whatever ChangeView leaves in RegisterDrive for the page tree root, so
		// earlier entries are dropped first.
		editorSession.RegisterDrive.Clear();
		editorSession.ChangeView(pages);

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
	/// Same pass, but the page dictionaries come straight from the fixed document's page list.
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
		PdfCosDictionary colorSpaceDict = resourcesDict[PdfNames.ColorSpace] as PdfCosDictionary;

		if (colorSpaceDict != null)
		{

			foreach (string key in colorSpaceDict.Keys)
			{
				PdfCosObject value = colorSpaceDict[key];
				// Each kept object is checked in turn, and the first logical match wins. With no
				// match, the value is kept as a new candidate for later entries.
				bool isNewObject = true;

				foreach (KeyValuePair<string, PdfCosObject> keyValue in globalObjectMap)
				{

					if (IncreaseFunction(keyValue.Value, value))
					{
						colorSpaceDict[key] = keyValue.Value;
						isNewObject = false;
						break;
					}

				}

				if (isNewObject)
				{
					// Keys only need to be distinct: the count grows by one per add, giving Cs0,
					// Cs1 and so on.
					globalObjectMap["Cs" + globalObjectMap.Count.ToString()] = value;
				}

			}

		}

		PdfCosDictionary xObjectResourceDict = resourcesDict[PdfNames.XObject] as PdfCosDictionary;

		if (xObjectResourceDict != null)
		{

			foreach (string key in xObjectResourceDict.Keys)
			{
				PdfCosDictionaryContainer value = xObjectResourceDict[key] as PdfCosDictionaryContainer;

				if (value != null)
				{

					if (value.GetKeyValueAsString(PdfNames.Subtype, "") == "/Form")
					{
						PdfCosDictionary resourceDict = value[PdfNames.Resources] as PdfCosDictionary;

						// With the visited set, a form reached from several pages or resource
						// dictionaries is processed once, and a form that leads back to itself
						// does not recurse forever.
						if (!processedVisited.Contains(value))
						{
							processedVisited.Add(value);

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

	private static bool IncreaseFunction(PdfCosObject firstObject, PdfCosObject secondObject)
	{
		return firstObject.IsLogicalMatch(secondObject);
	}

}
