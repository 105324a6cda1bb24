/*
 * Makes pages share one object for logically equal extended graphics states. Each entry point
 * gathers page Resources dictionaries. MergeResources compares every ExtGState entry with the
 * states collected so far: a match replaces the entry with the collected object, and anything else
 * is collected. It then recurses into form XObjects. The collected map and the visited-form set
 * are created once per call and shared by all pages and nested forms, so a state on page one can
 * replace an equal one on page five.
 */
using System;
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Xamarin.iOS
{
	internal class EmulatorDictionary
	{
		internal EmulatorDictionary()
		{
		}

		internal static void PrintTeltanex(StoreProvider document)
		{
			Dictionary<string, PdfCosObject> sharedStates = new Dictionary<string, PdfCosObject>();
			HashSet<PdfCosDictionaryContainer> visitedForms = new HashSet<PdfCosDictionaryContainer>();
			PdfCosDictionary pagesRoot = document.ReplaceClient[PdfNames.Pages] as PdfCosDictionary;

			// UpdateOutline is cleared before BuildSymbol runs on the Pages dictionary, and the
			// loop then reads the Resources of whatever entries it holds.
			document.UpdateOutline.Clear();
            document.BuildSymbol(pagesRoot);

			for (int index = 0; index < document.UpdateOutline.Count; index++)
			{
				PdfCosDictionary resources = document.UpdateOutline[index][PdfNames.Resources] as PdfCosDictionary;

				if (resources != null)
				{
                    MergeResources(resources, sharedStates, visitedForms);
				}
			}
		}

		internal static void PrintTeltanex(PdfFixedDocument document)
		{
			Dictionary<string, PdfCosObject> sharedStates = new Dictionary<string, PdfCosObject>();
			HashSet<PdfCosDictionaryContainer> visitedForms = new HashSet<PdfCosDictionaryContainer>();

			for (int index = 0; index < document.Pages.Count; index++)
			{
				PdfCosDictionary resources = document.Pages[index].CosDictionary[PdfNames.Resources] as PdfCosDictionary;

				if (resources != null)
				{
                    MergeResources(resources, sharedStates, visitedForms);
				}
			}
		}

        private static void MergeResources(PdfCosDictionary resources, Dictionary<String, PdfCosObject> sharedStates, HashSet<PdfCosDictionaryContainer> visitedForms)
        {
            PdfCosDictionary graphicsStates = resources[PdfNames.ExtGState] as PdfCosDictionary;

            if (graphicsStates != null)
            {
                foreach (String key in graphicsStates.Keys)
                {
                    PdfCosObject state = graphicsStates[key];

                    bool found = false;

                    // The collected states are scanned in insertion order, and the first logical
                    // match wins. If GS0 and GS1 on one page are equal, GS0 is collected and GS1
                    // is then pointed at GS0's object.
                    foreach (KeyValuePair<String, PdfCosObject> entry in sharedStates)
                    {
                        if (AreEquivalent(entry.Value, state))
                        {
                            graphicsStates[key] = entry.Value;
                            found = true;
                            break;
                        }
                    }

                    if (!found)
                    {
                        // Each key is a fixed prefix plus the current count, so every addition
                        // gets a new key. The keys only keep entries distinct and are not written
                        // into the document.
                        sharedStates[PaneToken.SplitClient(14882) + sharedStates.Count] = state;
                    }
                }
            }

            PdfCosDictionary xObjects = resources[PdfNames.XObject] as PdfCosDictionary;

            if (xObjects != null)
            {
                foreach (String name in xObjects.Keys)
                {
                    PdfCosDictionaryContainer container = xObjects[name] as PdfCosDictionaryContainer;

                    if (container != null)
                    {
                        // Only XObjects whose Subtype equals the fixed name are descended into;
                        // other subtypes, and values that aren't dictionary containers, are
                        // skipped.
                        if (container.GetKeyValueAsString(PdfNames.Subtype, "") == PaneToken.SplitClient(14871))
                        {
                            PdfCosDictionary formResources = container[PdfNames.Resources] as PdfCosDictionary;

                            // Each form is merged once per call, which avoids repeat work when
                            // pages share a form and stops endless recursion when forms refer to
                            // each other.
                            if (!visitedForms.Contains(container))
                            {
                                visitedForms.Add(container);

                                if (formResources != null)
                                {
                                    MergeResources(formResources, sharedStates, visitedForms);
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
