/*
 * Makes equivalent color spaces across a document's pages share one object. Both InsertMethod
 * overloads pass each page's Resources to ShareColorSpaces with one pool and one visited set for
 * the whole run. The QueueList overload first clears AddReference and refills it through
 * SortSolution from the Pages dictionary. A ColorSpace entry that IsLogicalMatch finds equal to a
 * pooled object is replaced by that object; otherwise it joins the pool. XObjects whose Subtype
 * matches a fixed string have their own Resources searched, each XObject at most once.
 */
using MivaFen.Core.Cos;

namespace MivaFen.Win
{
	internal class QueueFactory
	{
		internal QueueFactory()
		{
		}

		internal static void InsertMethod(QueueList source)
		{
			System.Collections.Generic.Dictionary<string, PdfCosObject> colorSpaces = new System.Collections.Generic.Dictionary<string, PdfCosObject>();
			System.Collections.Generic.HashSet<PdfCosDictionaryContainer> visitedForms = new System.Collections.Generic.HashSet<PdfCosDictionaryContainer>();
			PdfCosDictionary pagesDictionary = source.PrintAddin[MivaFen.Core.PdfNames.Pages] as PdfCosDictionary;
			source.AddReference.Clear();
			source.SortSolution(pagesDictionary);
			for (int i = 0; i < source.AddReference.Count; i++)
			{
				PdfCosDictionary resources = source.AddReference[i][MivaFen.Core.PdfNames.Resources] as PdfCosDictionary;
				if (resources != null)
				{
					ShareColorSpaces(resources, colorSpaces, visitedForms);
				}
			}
		}

		internal static void InsertMethod(PdfFixedDocument document)
		{
			System.Collections.Generic.Dictionary<string, PdfCosObject> colorSpaces = new System.Collections.Generic.Dictionary<string, PdfCosObject>();
			System.Collections.Generic.HashSet<PdfCosDictionaryContainer> visitedForms = new System.Collections.Generic.HashSet<PdfCosDictionaryContainer>();
			for (int i = 0; i < document.Pages.Count; i++)
			{
				PdfCosDictionary resources = document.Pages[i].CosDictionary[MivaFen.Core.PdfNames.Resources] as PdfCosDictionary;
				if (resources != null)
				{
					ShareColorSpaces(resources, colorSpaces, visitedForms);
				}
			}
		}

		private static void ShareColorSpaces(PdfCosDictionary resources, System.Collections.Generic.Dictionary<string, PdfCosObject> colorSpaces, System.Collections.Generic.HashSet<PdfCosDictionaryContainer> visitedForms)
		{
			PdfCosDictionary colorSpaceDictionary = resources[MivaFen.Core.PdfNames.ColorSpace] as PdfCosDictionary;
			if (colorSpaceDictionary != null)
			{
				foreach (string key in colorSpaceDictionary.Keys)
				{
					PdfCosObject colorSpace = colorSpaceDictionary[key];
					// The pool is searched in insertion order, so the first equivalent entry wins,
					// even one from earlier in the same dictionary.
					bool found = false;
					foreach (System.Collections.Generic.KeyValuePair<string, PdfCosObject> entry in colorSpaces)
					{
						if (AreEquivalent(entry.Value, colorSpace))
						{
							colorSpaceDictionary[key] = entry.Value;
							found = true;
							break;
						}
					}
					if (!found)
					{
						// The key is a fixed prefix plus the pool size, which grows by one with
						// each add, so keys never collide. Nothing reads them back.
						colorSpaces[ActivatorEditor.ConnectActivity(14797) + colorSpaces.Count.ToString()] = colorSpace;
					}
				}
			}
			PdfCosDictionary xObjects = resources[MivaFen.Core.PdfNames.XObject] as PdfCosDictionary;
			if (xObjects == null)
			{
				return;
			}
			foreach (string key in xObjects.Keys)
			{
				PdfCosDictionaryContainer xObject = xObjects[key] as PdfCosDictionaryContainer;
				if (xObject != null && xObject.GetKeyValueAsString(MivaFen.Core.PdfNames.Subtype, "") == ActivatorEditor.ConnectActivity(14802))
				{
					PdfCosDictionary formResources = xObject[MivaFen.Core.PdfNames.Resources] as PdfCosDictionary;
					// The visited set keeps an XObject shared by several pages, or one that
					// reaches itself, from being walked again.
					if (!visitedForms.Contains(xObject))
					{
						visitedForms.Add(xObject);
						if (formResources != null)
						{
							ShareColorSpaces(formResources, colorSpaces, visitedForms);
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
