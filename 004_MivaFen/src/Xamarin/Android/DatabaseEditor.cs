/*
 * Makes color space resources that match each other across a document's pages share one object.
 * Each FreeDialog overload walks the pages' resource dictionaries and passes each one to OpenNode.
 * All calls share one registry of color spaces already seen and one set of visited XObject
 * containers, both kept for the whole walk. OpenNode rewrites matching entries in place and
 * recurses into nested XObject resources. The visited set stops any container from being processed
 * twice.
 */
namespace MivaFen.Xamarin.Android
{
    using System;
    using System.Collections.Generic;

    using MivaFen.Core;
    using MivaFen.Core.Cos;

    internal class DatabaseEditor
    {
        /// <summary>
        /// FormatForm is cleared first, then DisableOptions is called with the catalog's Pages
        /// dictionary, and only then is FormatForm iterated. Whatever the list holds after that
        /// call is the set of page dictionaries processed, so this order must be kept.
        /// </summary>
        internal static void FreeDialog(ConfigFactory versionCache)
        {
            // Both collections are created once per document, not once per page, so an entry on a
            // later page can be matched against one registered from an earlier page.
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
        /// Runs the same walk over the fixed document's page list, reading each page's COS
        /// dictionary directly.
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
            PdfCosDictionary colorSpace = versionCache[PdfNames.ColorSpace] as PdfCosDictionary;

            if (colorSpace != null)
            {
                string[] keys = colorSpace.Keys;

                // Each entry is checked against the registered objects, and the scan stops at the
                // first one NavigateMenuItem accepts. The entry is then redirected to that object,
                // so the first registered object always wins among equal entries.
                foreach (string key in keys)
                {
                    PdfCosObject value = colorSpace[key];

                    bool flag = false;

                    foreach (KeyValuePair<string, PdfCosObject> pair in rootContainer)
                    {
                        if (NavigateMenuItem(pair.Value, value))
                        {
                            colorSpace[key] = pair.Value;
                            flag = true;
                            break;
                        }
                    }

                    if (!flag)
                    {
                        // An unmatched value is stored under a fixed prefix plus the current
                        // count. With two entries already stored, the new key ends in "2". The
                        // registry only grows, so each generated key is new.
                        rootContainer[FunctionResolver.OpenNode(14866) + rootContainer.Count.ToString()] = value;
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

                            // A container is marked visited only after it passes the subtype
                            // check. A form reached from several pages, or from itself, is
                            // therefore recursed into once.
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
