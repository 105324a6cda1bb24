/*
 * Merges matching color space entries across a document's page resources, so that equal
 * definitions end up as one shared object. Each entry point collects the pages, either from a
 * loaded page tree or from a fixed document's page list. It then hands every page's Resources
 * dictionary to ClearVector, along with one shared collection of color spaces seen so far and one
 * shared set of visited forms. ClearVector swaps each color space for an earlier match found by
 * IsLogicalMatch, records new ones, and recurses into form resources, so the objects met first are
 * reused by every later page.
 */
using System.Collections.Generic;

namespace MivaFen.Xamarin.Mac
{
	internal class DatabaseContext
	{
		internal DatabaseContext() {}

		internal static void OrderNetwork(NetworkLoader activeOptions)
		{
			Dictionary<string, MivaFen.Core.Cos.PdfCosObject> resourceDictionary =
				new Dictionary<string, MivaFen.Core.Cos.PdfCosObject>();

			HashSet<MivaFen.Core.Cos.PdfCosDictionaryContainer> visitedForms =
				new HashSet<MivaFen.Core.Cos.PdfCosDictionaryContainer>();

			MivaFen.Core.Cos.PdfCosDictionary pages =
				activeOptions.AddMemory[MivaFen.Core.PdfNames.Pages] as MivaFen.Core.Cos.PdfCosDictionary;

			// Clearing GenerateRegistry first keeps entries from an earlier run out of this pass;
			// the loop then reads the Resources entry of each item present after OpenTreeNode
			// walks the Pages entry of AddMemory.
			activeOptions.GenerateRegistry.Clear();	
			activeOptions.OpenTreeNode(pages);
			// Count is read again on each pass, and entries without a Resources dictionary are
			// skipped.
			for (int i = 0; i < activeOptions.GenerateRegistry.Count; i++)
			{
				MivaFen.Core.Cos.PdfCosDictionary resource =
					activeOptions.GenerateRegistry[i][MivaFen.Core.PdfNames.Resources] as MivaFen.Core.Cos.PdfCosDictionary;
				if (resource != null)
				{
					ClearVector(resource, resourceDictionary, visitedForms);
				}
			}
		}

		/// <summary>
		/// Performs the same merge as the other overload, but the pages come straight from the
		/// document's Pages list.
		/// </summary>
		internal static void OrderNetwork(PdfFixedDocument activeOptions)
		{
			Dictionary<string, MivaFen.Core.Cos.PdfCosObject> resourceDictionary =
				new Dictionary<string, MivaFen.Core.Cos.PdfCosObject>();
			
			HashSet<MivaFen.Core.Cos.PdfCosDictionaryContainer> visitedForms =
				new HashSet<MivaFen.Core.Cos.PdfCosDictionaryContainer>();
			
			for (int i = 0; i < activeOptions.Pages.Count; i++)
			{
				MivaFen.Core.Cos.PdfCosDictionary resource =
					activeOptions.Pages[i].CosDictionary[MivaFen.Core.PdfNames.Resources] as MivaFen.Core.Cos.PdfCosDictionary;
				if (resource != null)
				{
					ClearVector(resource, resourceDictionary, visitedForms);
				}
			}
		}

		/// <summary>
		/// Compares each color space with every object collected so far, so the cost grows with the
		/// product of both counts; the first match in the collection's enumeration order wins.
		/// </summary>
		private static void ClearVector(MivaFen.Core.Cos.PdfCosDictionary activeOptions, Dictionary<string, MivaFen.Core.Cos.PdfCosObject> parentFilter, HashSet<MivaFen.Core.Cos.PdfCosDictionaryContainer> messageCount)
		{
			MivaFen.Core.Cos.PdfCosDictionary colorSpaceDictionary =
				activeOptions[MivaFen.Core.PdfNames.ColorSpace] as MivaFen.Core.Cos.PdfCosDictionary;
			if (colorSpaceDictionary != null)
			{
				var keys = colorSpaceDictionary.Keys;
				foreach (var key in keys)
				{
					MivaFen.Core.Cos.PdfCosObject obj = colorSpaceDictionary[key];
					bool hasPresent = false;
					foreach (KeyValuePair<string, MivaFen.Core.Cos.PdfCosObject> keyValue in parentFilter)
					{
						if (UpdateSelection(keyValue.Value, obj)) 
						{
							// Pointing the key at the earlier object makes this page share it
							// instead of its own equal copy.
							colorSpaceDictionary[key] = keyValue.Value;
							hasPresent = true;
							break;
						}
					}
					
					if (!hasPresent)
					{
						// Keys only need to be unique: the prefix plus the current count gives
						// prefix+"0" for the first entry and prefix+"1" for the second, and since
						// nothing is removed no key repeats.
						parentFilter[TreeNodeService.ClearVector(14866) + parentFilter.Count.ToString()] = obj;
					}
				}
			}

			MivaFen.Core.Cos.PdfCosDictionary formDictionary =
				activeOptions[MivaFen.Core.PdfNames.XObject] as MivaFen.Core.Cos.PdfCosDictionary;
			if (formDictionary != null)
			{
				var keys = formDictionary.Keys;
				foreach (var key in keys)
				{
					MivaFen.Core.Cos.PdfCosDictionaryContainer formContainer =
						formDictionary[key] as MivaFen.Core.Cos.PdfCosDictionaryContainer;
					if (formContainer != null)
					{
						// Only XObjects whose Subtype equals the string at table position 14871
						// are descended into; any other XObject, or one whose missing Subtype
						// reads as empty, is left alone.
						if (formContainer.GetKeyValueAsString(MivaFen.Core.PdfNames.Subtype, "") == TreeNodeService.ClearVector(14871))
						{
							MivaFen.Core.Cos.PdfCosDictionary resources =
								formContainer[MivaFen.Core.PdfNames.Resources] as MivaFen.Core.Cos.PdfCosDictionary;

							// Marking the form before recursing stops endless recursion when forms
							// refer to each other or to themselves, and keeps a form shared by
							// many pages from being scanned twice.
							if (!messageCount.Contains(formContainer))
							{
								bool unused = messageCount.Add(formContainer);

								if (resources != null)
								{
									ClearVector(resources, parentFilter, messageCount);
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// What counts as a match is decided entirely by IsLogicalMatch on the earlier collected
		/// object.
		/// </summary>
		private static bool UpdateSelection(MivaFen.Core.Cos.PdfCosObject activeOptions, MivaFen.Core.Cos.PdfCosObject parentFilter) 
		{
			return activeOptions.IsLogicalMatch(parentFilter);
		}
	}
}
