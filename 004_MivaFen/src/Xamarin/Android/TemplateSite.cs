/*
 * Makes graphics state resources that match each other across a document's pages share one object.
 * Each FreeDialog overload walks the pages' resource dictionaries and passes each one to OpenNode.
 * All calls share one registry of ExtGState objects already seen and one set of visited XObject
 * containers. OpenNode redirects each matching entry to the first registered equal object and
 * recurses into nested XObject resources. The visited set stops any container from being processed
 * twice.
 */
namespace MivaFen.Xamarin.Android
{
    using System;
    using System.Collections.Generic;

    using MivaFen.Core;
    using MivaFen.Core.Cos;

    internal class TemplateSite
    {
        /// <summary>
        /// FormatForm is cleared, then DisableOptions runs with the catalog's Pages dictionary, and
        /// only then is the list iterated. The processed pages are what that call leaves behind.
        /// </summary>
        internal static void FreeDialog(ConfigFactory versionCache)
        {
            // Both collections are shared across every page, so matches are found document-wide
            // rather than per page.
            Dictionary<string, PdfCosObject> a = new Dictionary<string, PdfCosObject>();
            HashSet<PdfCosDictionaryContainer> b = new HashSet<PdfCosDictionaryContainer>();

            PdfCosDictionary d = versionCache.ListEditor[PdfNames.Pages] as PdfCosDictionary;
            versionCache.FormatForm.Clear();
            versionCache.DisableOptions(d);

            for (int flag = 0; flag < versionCache.FormatForm.Count; flag++)
            {
                PdfCosDictionary formatForm = versionCache.FormatForm[flag];
                PdfCosDictionary resources = formatForm[PdfNames.Resources] as PdfCosDictionary;

                if (resources != null)
                {
                    OpenNode(resources, a, b);
                }
            }
        }

        /// <summary>
        /// Runs the same walk directly over the fixed document's pages.
        /// </summary>
        internal static void FreeDialog(PdfFixedDocument versionCache)
        {
            Dictionary<string, PdfCosObject> a = new Dictionary<string, PdfCosObject>();
            HashSet<PdfCosDictionaryContainer> b = new HashSet<PdfCosDictionaryContainer>();

            for (int i = 0; i < versionCache.Pages.Count; i++)
            {
                PdfCosDictionary resources = versionCache.Pages[i].CosDictionary[PdfNames.Resources] as PdfCosDictionary;

                if (resources != null)
                {
                    OpenNode(resources, a, b);
                }
            }
        }

        private static void OpenNode(PdfCosDictionary versionCache, Dictionary<string, PdfCosObject> rootContainer, HashSet<PdfCosDictionaryContainer> containerCache)
        {
            PdfCosDictionary extGState = versionCache[PdfNames.ExtGState] as PdfCosDictionary;

            if (extGState != null)
            {
                string[] keys = extGState.Keys;

                foreach (string key in keys)
                {
                    PdfCosObject value = extGState[key];

                    bool flag = false;

                    // The scan stops at the first registered object NavigateMenuItem accepts, and
                    // the entry is redirected to it. Earlier registrations therefore take
                    // precedence.
                    foreach (KeyValuePair<string, PdfCosObject> pair in rootContainer)
                    {
                        if (NavigateMenuItem(pair.Value, value))
                        {
                            extGState[key] = pair.Value;
                            flag = true;
                            break;
                        }
                    }

                    if (!flag)
                    {
                        // An unmatched value is registered under a fixed prefix plus the current
                        // count. With three entries stored, the new key ends in "3", and each key
                        // is new because the registry only grows.
                        rootContainer[FunctionResolver.OpenNode(14882) + rootContainer.Count.ToString()] = value;
                    }
                }
            }

            PdfCosDictionary xObject = versionCache[PdfNames.XObject] as PdfCosDictionary;
            if (xObject != null)
            {
                string[] keys = xObject.Keys;
                foreach (string key in keys)
                {
                    PdfCosDictionaryContainer container = xObject[key] as PdfCosDictionaryContainer;

                    if (container != null)
                    {
                        string subtype = container.GetKeyValueAsString(PdfNames.Subtype, "");
                        if (subtype == FunctionResolver.OpenNode(14871))
                        {
                            PdfCosDictionary resources = container[PdfNames.Resources] as PdfCosDictionary;

                            // A container is marked visited only after passing the subtype check.
                            // A form reachable from several places, or from itself, is walked
                            // once.
                            if (!containerCache.Contains(container))
                            {
                                containerCache.Add(container);

                                if (resources != null)
                                {
                                    OpenNode(resources, rootContainer, containerCache);
                                }
                            }
                        }
                    }
                }
            }
        }

        private static bool NavigateMenuItem(PdfCosObject versionCache, PdfCosObject rootContainer)
        {
            return versionCache.IsLogicalMatch(rootContainer);
        }
    }
}
