/*
 * Makes logically equal ExtGState entries across a PDF document share one object. Each page's
 * resources are scanned, and recursively those of the form XObjects they name, and an entry
 * matching an earlier one by IsLogicalMatch is overwritten with that earlier object. The
 * unique-object map and the visited-form set live for one Merge call, so matches cross page
 * boundaries and a form reached from several pages is scanned once.
 */
using System;
using System.Collections.Generic;
using MivaFen.Core.Cos;
using MivaFen.Core;

namespace MivaFen.Xamarin.iOS
{
	internal class GraphicsStateMerger
	{
		internal GraphicsStateMerger ()
		{
		}

		internal static void Merge (SelectionDesigner document)
		{
			Dictionary <string, PdfCosObject> uniqueObjects = new Dictionary<string, PdfCosObject> ();

			HashSet <PdfCosDictionaryContainer> visitedForms = new HashSet<PdfCosDictionaryContainer> ();

			PdfCosDictionary pages = document.DisableDomain [PdfNames.Pages] as PdfCosDictionary;

			document.UpdateEditor.Clear ();

			// The loop below indexes UpdateEditor only after it is cleared and HideMethod has been
			// given the Pages dictionary, so reordering these calls changes what the loop sees.
			document.HideMethod (pages); 

			for (int i = 0; i < document.UpdateEditor.Count; i++)
			{
				PdfCosDictionary pageResources = document.UpdateEditor [i] [PdfNames.Resources] as PdfCosDictionary;

				if (pageResources != null)
				{
					MergeResources (pageResources, uniqueObjects, visitedForms);
				}
			}
		}

		internal static void Merge (PdfFixedDocument document)
		{
			Dictionary <string, PdfCosObject> uniqueObjects = new Dictionary<string, PdfCosObject> ();

			HashSet <PdfCosDictionaryContainer> visitedForms = new HashSet<PdfCosDictionaryContainer> ();

			for (int i = 0; i < document.Pages.Count; i++)
			{
				PdfCosDictionary pageResources = document.Pages [i].CosDictionary [PdfNames.Resources] as PdfCosDictionary;

				if (pageResources != null)
				{
					MergeResources (pageResources, uniqueObjects, visitedForms);
				}
			}
		}

		private static void MergeResources (PdfCosDictionary resources, Dictionary <string, PdfCosObject> uniqueObjects, HashSet <PdfCosDictionaryContainer> visitedForms)
		{
			PdfCosDictionary graphicsStates = resources [PdfNames.ExtGState] as PdfCosDictionary;

			if (graphicsStates != null)
			{
				foreach (string key in graphicsStates.Keys)
				{
					PdfCosObject graphicsState = graphicsStates [key];

					bool found = false;

					// This is a linear scan over every unique state seen so far, so its cost grows
					// with their number; the first match wins.
					foreach (KeyValuePair <string, PdfCosObject> entry in uniqueObjects) 
					{
						if (AreEquivalent (entry.Value, graphicsState))
						{
							graphicsStates [key] = entry.Value;

							found = true;

							break;
						}
					}

					if (found == false)
					{
						uniqueObjects [StringTable.GetString(14882) + uniqueObjects.Count.ToString ()] = graphicsState; 
					}
				}
			}

			PdfCosDictionary xObjects = resources [PdfNames.XObject] as PdfCosDictionary;

			if (xObjects != null)
			{
				foreach (string key in xObjects.Keys)
				{
					PdfCosDictionaryContainer xObject = xObjects [key] as PdfCosDictionaryContainer;

					if (xObject != null)
					{
						string subtype = xObject.GetKeyValueAsString (PdfNames.Subtype, "");

						if (subtype == StringTable.GetString(14871))
						{
							PdfCosDictionary formResources = xObject [PdfNames.Resources] as PdfCosDictionary;

							// A form is marked visited even when it has no Resources dictionary,
							// so it is never examined again.
							if (visitedForms.Contains (xObject) == false)
							{
								bool added = visitedForms.Add (xObject);

								if (formResources != null)
								{
									MergeResources (formResources, uniqueObjects, visitedForms);
								}
							}
						}
					}
				}
			}
		}

		private static bool AreEquivalent (PdfCosObject first, PdfCosObject second)
		{
			return first.IsLogicalMatch (second); 
		}
	}
}
