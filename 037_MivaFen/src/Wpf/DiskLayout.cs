/*
 * Merges extended graphics state objects that are logically equal, so that ExtGState entries in
 * page and form resources point at one shared object. Both QuoteAction overloads create a table of
 * objects seen so far and a set of visited form containers. They pass each page's Resources
 * dictionary to SearchEditor, and those two collections are shared by every page in the call.
 * SearchEditor rewrites matching entries in place and recurses into Form XObject resources, while
 * SortAddin leaves the equality test to IsLogicalMatch.
 */
using System.Collections.Generic;
using MivaFen.Core.Cos;
using MivaFen.Core;

namespace MivaFen.Wpf
{
    internal class DiskLayout
    {
        internal DiskLayout()
        {
        }

        /// <summary>
        /// The page list is emptied and then refilled by PrintDrive from the catalog's Pages
        /// dictionary, so the loop sees only the pages that PrintDrive places in SplitSelection.
        /// </summary>
        internal static void QuoteAction(WindowCollection logPosition)
        {
            Dictionary<string, PdfCosObject> managerInitialized = new Dictionary<string, PdfCosObject>();
            HashSet<PdfCosDictionaryContainer> pathHeader = new HashSet<PdfCosDictionaryContainer>();

            PdfCosDictionary pagesDictionary = logPosition.SavePlugin[PdfNames.Pages] as PdfCosDictionary;

            logPosition.SplitSelection.Clear();
            logPosition.PrintDrive(pagesDictionary);

            for (int i = 0; i < logPosition.SplitSelection.Count; i++)
            {
                PdfCosDictionary resourcesDictionary = logPosition.SplitSelection[i][PdfNames.Resources] as PdfCosDictionary;
                if (resourcesDictionary != null)
                {
                    SearchEditor(resourcesDictionary, managerInitialized, pathHeader);
                }
            }
        }

        /// <summary>
        /// Runs the same pass for a PdfFixedDocument, reading each page's Resources directly from
        /// its CosDictionary instead of walking the Pages tree.
        /// </summary>
        internal static void QuoteAction(PdfFixedDocument logPosition)
        {
            Dictionary<string, PdfCosObject> managerInitialized = new Dictionary<string, PdfCosObject>();
            HashSet<PdfCosDictionaryContainer> pathHeader = new HashSet<PdfCosDictionaryContainer>();

            for (int i = 0; i < logPosition.Pages.Count; i++)
            {
                PdfCosDictionary resourcesDictionary = logPosition.Pages[i].CosDictionary[PdfNames.Resources] as PdfCosDictionary;
                if (resourcesDictionary != null)
                {
                    SearchEditor(resourcesDictionary, managerInitialized, pathHeader);
                }
            }
        }

        #region Helper Methods

        /// <summary>
        /// Each ExtGState value is checked against every object recorded so far. The first one that
        /// IsLogicalMatch accepts replaces the value under the same key; otherwise the value is
        /// recorded as a new candidate. Keys are built from the table size, so the first three
        /// recorded are Porcus0, Porcus1 and Porcus2, and keys never collide.
        /// </summary>
        private static void SearchEditor(PdfCosDictionary logPosition, Dictionary<string, PdfCosObject> managerInitialized, HashSet<PdfCosDictionaryContainer> pathHeader)
        {
            PdfCosDictionary extendedGraphicsState = logPosition[PdfNames.ExtGState] as PdfCosDictionary;
            if (extendedGraphicsState != null)
            {
                foreach (string key in extendedGraphicsState.Keys)
                {
                    PdfCosObject objectContext = extendedGraphicsState[key];

                    bool exist = false;
                    foreach (KeyValuePair<string, PdfCosObject> item in managerInitialized)
                    {
                        if (SortAddin(item.Value, objectContext))
                        {
                            extendedGraphicsState[key] = item.Value;
                            exist = true;
                            break;
                        }
                    }

                    if (!exist)
                    {
                        managerInitialized["Porcus" + managerInitialized.Count] = objectContext;
                    }
                }
            }

            PdfCosDictionary resourceDictionary = logPosition[PdfNames.XObject] as PdfCosDictionary;
            if (resourceDictionary != null)
            {
                foreach (string key in resourceDictionary.Keys)
                {
                    PdfCosDictionaryContainer container = resourceDictionary[key] as PdfCosDictionaryContainer;

                    if (container != null)
                    {
                        if (container.GetKeyValueAsString(PdfNames.Subtype, "") == "Form")
                        {
                            PdfCosDictionary resDictionary = container[PdfNames.Resources] as PdfCosDictionary;

                            // A container is marked visited before recursing, even when it has no
                            // Resources, so a form reached from several pages or from itself is
                            // scanned at most once.
                            if (!pathHeader.Contains(container))
                            {
                                pathHeader.Add(container);
                                if (resDictionary != null)
                                {
                                    SearchEditor(resDictionary, managerInitialized, pathHeader);
                                }
                            }
                        }
                    }
                }
            }
        }

        private static bool SortAddin(PdfCosObject logPosition, PdfCosObject managerInitialized)
        {
            return logPosition.IsLogicalMatch(managerInitialized);
        }

        #endregion Helper Methods
    }
}
