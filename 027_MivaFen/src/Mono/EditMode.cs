/*
 * Merges equivalent color spaces across a document's pages, and gives a page dictionary its own
 * Annots and Contents arrays for editing. NodeScope walks each page's Resources and, recursively,
 * the Resources of Form XObjects. It points any color space entry that logically matches one
 * already seen at that first object. EditorOptions builds a new page dictionary, then gives it new
 * Annots and Contents arrays, so changes to those arrays leave the source page untouched.
 */
using System;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;

namespace MivaFen.Mono
{
	internal class NodeScope
	{
		internal NodeScope() { }

		internal static void ReduceTreeNode(ResourceSet resourceSet)
		{
			System.Collections.Generic.Dictionary<string, PdfCosObject> sharedColorSpaces = new System.Collections.Generic.Dictionary<string, PdfCosObject>();
			System.Collections.Generic.HashSet<PdfCosDictionaryContainer> visitedForms = new System.Collections.Generic.HashSet<PdfCosDictionaryContainer>();
			PdfCosDictionary pages = resourceSet.ExitPath[Core.PdfNames.Pages] as PdfCosDictionary;
			// Cleared first so the loop below does not see entries left from an earlier use of
			// this list.
			resourceSet.CloneAspect.Clear();
			resourceSet.SelectStub(pages);
			for (int i = 0; i < resourceSet.CloneAspect.Count; i++)
			{
				PdfCosDictionary resources = resourceSet.CloneAspect[i][Core.PdfNames.Resources] as PdfCosDictionary;
				if (resources != null)
					ShareColorSpaces(resources, sharedColorSpaces, visitedForms);
			}
		}

		internal static void ReduceTreeNode(PdfFixedDocument document)
		{
			// Both tables last for the whole walk, so a color space on a later page can match one
			// first seen on an earlier page or inside a form.
			System.Collections.Generic.Dictionary<string, PdfCosObject> sharedColorSpaces = new System.Collections.Generic.Dictionary<string, PdfCosObject>();
			System.Collections.Generic.HashSet<PdfCosDictionaryContainer> visitedForms = new System.Collections.Generic.HashSet<PdfCosDictionaryContainer>();
			for (int i = 0; i < document.Pages.Count; i++)
			{
				PdfCosDictionary resources = document.Pages[i].CosDictionary[Core.PdfNames.Resources] as PdfCosDictionary;
				if (resources != null)
					ShareColorSpaces(resources, sharedColorSpaces, visitedForms);
			}
		}
		private static void ShareColorSpaces(PdfCosDictionary resources, System.Collections.Generic.Dictionary<string, PdfCosObject> sharedColorSpaces, System.Collections.Generic.HashSet<PdfCosDictionaryContainer> visitedForms)
		{
			PdfCosDictionary colorSpaces = resources[Core.PdfNames.ColorSpace] as PdfCosDictionary;
			if (colorSpaces != null)
			{
				foreach(string key in colorSpaces.Keys)
				{
					PdfCosObject colorSpace = colorSpaces[key];
					bool found = false;
					// Each entry is compared with every stored color space by IsLogicalMatch; the
					// first match wins and the entry is repointed to that stored object.
					foreach (System.Collections.Generic.KeyValuePair<string, PdfCosObject> shared in sharedColorSpaces)
					{
						if (AreEquivalent(shared.Value, colorSpace))
						{
							colorSpaces[key] = shared.Value;
							found = true;
							break;
						}
					}
					if (!found)
						sharedColorSpaces["colorSpace" + sharedColorSpaces.Count] = colorSpace;
				}
			}
			PdfCosDictionary xobjects = resources[Core.PdfNames.XObject] as PdfCosDictionary;
			if (xobjects != null)
			{
				foreach (string key in xobjects.Keys)
				{
					PdfCosDictionaryContainer xobject = xobjects[key] as PdfCosDictionaryContainer;
					if (xobject != null)
					{
						if (xobject.GetKeyValueAsString(Core.PdfNames.Subtype, "") == "Form")
						{
							PdfCosDictionary formResources = xobject[Core.PdfNames.Resources] as PdfCosDictionary;
							// A form that several pages share, or that can be reached from itself,
							// is walked only once.
							if (!visitedForms.Contains(xobject))
							{
								visitedForms.Add(xobject);
								if (formResources != null)
								{
									ShareColorSpaces(formResources, sharedColorSpaces, visitedForms);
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

	internal class EditorOptions
	{
		public EditorOptions() { }

		internal static Core.Cos.PdfCosDictionary ReduceTreeNode(Core.Cos.PdfCosDictionary pageDictionary)
		{
			// Must run first so the two steps below write their new arrays into the copy rather
			// than into the caller's dictionary.
			pageDictionary = FreeRegistry(pageDictionary);
			SavePage(pageDictionary);
			BatchBuildStub(pageDictionary);
			return pageDictionary;
		}

		internal static Core.Cos.PdfCosDictionary FreeRegistry(Core.Cos.PdfCosDictionary source)
		{
			// Keeps the container type of the source; entries are assigned as they are, so nested
			// objects are not duplicated here.
			Core.Cos.PdfCosDictionary copy = (source is Core.Cos.PdfCosDictionaryContainer) ? new Core.Cos.PdfCosDictionaryContainer() : new Core.Cos.PdfCosDictionary();
			foreach (System.Collections.Generic.KeyValuePair<Core.Cos.PdfCosName, Core.Cos.PdfCosObject> entry in source.ViewBuilder)
				copy[entry.Key] = entry.Value;
			return copy;
		}

		internal static void SavePage(Core.Cos.PdfCosDictionary pageDictionary)
		{
			Core.Cos.PdfCosArray annots = pageDictionary[Core.PdfNames.Annots] as Core.Cos.PdfCosArray;
			if (annots != null) 
			{
				Core.Cos.PdfCosArray newAnnots = new Core.Cos.PdfCosArray();
				// Example: [dictionary A, reference R, number 5] becomes [copy of A, R]; items
				// that are neither a direct dictionary nor an indirect reference are dropped.
				for (int i = 0; i < annots.Length; i++)
				{
					Core.Cos.PdfCosDictionary annotation = annots[i] as Core.Cos.PdfCosDictionary;
					if (annotation != null)
					{
						annotation = FreeRegistry(annotation);
						newAnnots.Add(annotation);
					}
					else
					{
						Core.Cos.PdfCosIndirectReference reference = annots[i] as Core.Cos.PdfCosIndirectReference;
						if (reference != null)
							newAnnots.Add(reference);
					}
				}
				pageDictionary[Core.PdfNames.Annots] = newAnnots;
			}
		}

		internal static void BatchBuildStub(Core.Cos.PdfCosDictionary pageDictionary)
		{
			Core.Cos.PdfCosArray arrValue = pageDictionary[Core.PdfNames.Contents] as Core.Cos.PdfCosArray;

			if (arrValue != null)
			{
				// Same elements in a new array, so later edits to the page's Contents list do not
				// change the source array.
				Core.Cos.PdfCosArray newContentsArray = new Core.Cos.PdfCosArray();

				for (int i = 0; i < arrValue.Length; i++)
				{
                    newContentsArray.Add(arrValue[i]);
				}

                pageDictionary[Core.PdfNames.Contents] = newContentsArray;
			}
		}
	}
}
