/*
 * Walks every page's resource dictionary and makes each ExtGState entry that matches an earlier
 * one point at that first-seen object. It also descends into XObjects whose Subtype equals a
 * decoded string. The two EnableMenu overloads differ only in how they find pages. Each call keeps
 * one match table and one visited-form set across all its pages.
 */
using System;
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Xamarin.Android
{
    internal class ActivityHelper
    {
        internal ActivityHelper()
        {
        }

        /// <summary>
        /// HideConfig is cleared before DisableActivity runs on the Pages root, so the loop below
        /// visits only the entries present after that call and none left from earlier use.
        /// </summary>
        internal static void EnableMenu(DeviceResolver resolver)
        {
            // These are created once per call, so matches and visited forms carry across all pages
            // rather than resetting per page.
            var sharedStates = new Dictionary<string, PdfCosObject>();
            var visitedForms = new HashSet<PdfCosDictionaryContainer>();
            var pagesRoot = resolver.SearchReference[PdfNames.Pages] as PdfCosDictionary;
            resolver.HideConfig.Clear();
            resolver.DisableActivity(pagesRoot);
            for (int i = 0; i < resolver.HideConfig.Count; i++)
            {
                var page = resolver.HideConfig[i];
                var resources = page[PdfNames.Resources] as PdfCosDictionary;
                if (resources != null)
                {
                    UpdateCondition(resources, sharedStates, visitedForms);
                }
            }
        }

        /// <summary>
        /// This runs the same pass, but takes pages straight from the document's page list instead
        /// of the resolver.
        /// </summary>
        internal static void EnableMenu(PdfFixedDocument document)
        {
            var sharedStates = new Dictionary<string, PdfCosObject>();
            var visitedForms = new HashSet<PdfCosDictionaryContainer>();

            for (int i = 0; i < document.Pages.Count; i++)
            {
                var resources = document.Pages[i].CosDictionary[PdfNames.Resources] as PdfCosDictionary;
                if (resources != null)
                {
                    UpdateCondition(resources, sharedStates, visitedForms);
                }
            }
        }

        /// <summary>
        /// Each ExtGState entry is compared with every recorded object in turn, and the first match
        /// replaces the entry; otherwise the entry itself is recorded. Example: pages A and B hold
        /// equal states, so A's is recorded and B's key is then set to A's object.
        /// </summary>
        private static void UpdateCondition(PdfCosDictionary resources, Dictionary<string, PdfCosObject> sharedStates, HashSet<PdfCosDictionaryContainer> visitedForms)
        {
            var extGStates = resources[PdfNames.ExtGState] as PdfCosDictionary;
            if (extGStates != null)
            {
                foreach (var key in extGStates.Keys)
                {
                    var value = extGStates[key];
                    var found = false;
                    foreach (var itemValue in sharedStates)
                    {
                        if (TestDialog(itemValue.Value, value))
                        {
                            extGStates[key] = itemValue.Value;
                            found = true;
                            break;
                        }
                    }

                    if (!found)
                    {
                        // The key suffix is the current count, so keys stay distinct: the first
                        // recorded state gets 0, the next 1.
                        sharedStates[NodeDictionary.UpdateCondition(14566) + sharedStates.Count.ToString()] = value;
                    }
                }
            }

            var xObjects = resources[PdfNames.XObject] as PdfCosDictionary;
            if (xObjects != null)
            {
                foreach (var key in xObjects.Keys)
                {
                    var form = xObjects[key] as PdfCosDictionaryContainer;
                    if (form != null)
                    {
                        var subtype = form.GetKeyValueAsString(PdfNames.Subtype, "");
                        if (subtype == NodeDictionary.UpdateCondition(14555))
                        {
                            var formResources = form[PdfNames.Resources] as PdfCosDictionary;
                            // The visited set stops a form shared by several pages, or reached
                            // again through its own resources, from being walked twice or
                            // recursing without end.
                            if (!visitedForms.Contains(form))
                            {
                                visitedForms.Add(form);
                                if (formResources != null)
                                {
                                    UpdateCondition(formResources, sharedStates, visitedForms);
                                }
                            }
                        }
                    }
                }
            }
        }

        private static bool TestDialog(PdfCosObject first, PdfCosObject second)
        {
            return first.IsLogicalMatch(second);
        }
    }
}
