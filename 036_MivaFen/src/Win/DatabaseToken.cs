/*
 * Merges duplicate graphics-state entries across a document's pages. Each ExtGState value found in
 * page resources is compared with the values kept so far, and so is each one in the resources of
 * nested XObjects that pass the subtype test. A match repoints the entry to the kept object. Both
 * InsertMethod overloads create one shared store and one visited set for the whole document and
 * pass them to ConnectActivity, which recurses through XObject resources. RegisterClient decides
 * equality.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Resources;

namespace MivaFen.Win
{
    internal class DatabaseToken
    {
        internal static void InsertMethod(QueueList lastFont)
        {
            // Shared by every page, so duplicates are merged across pages and not only within one.
            // The keys are generated names that are never looked up; only the values are scanned.
            var hashedMembers = new Dictionary<string, PdfCosObject>();

            var processedWrappers = new HashSet<PdfCosDictionaryContainer>();

            var cosPages = lastFont.PrintAddin[PdfNames.Pages] as PdfCosDictionary;
            
            // AddReference is emptied before SortSolution receives the Pages dictionary, so the
            // loop reads only what AddReference holds after that call and nothing left over from
            // an earlier run.
            lastFont.AddReference.Clear();

            lastFont.SortSolution(cosPages);

            for (int i = 0; i < lastFont.AddReference.Count; ++i)
            {
                var resources = lastFont.AddReference[i][PdfNames.Resources] as PdfCosDictionary;
                // Pages without a Resources dictionary are skipped.
                if (resources != null)
                    ConnectActivity(resources, hashedMembers, processedWrappers);
            }
        }

        internal static void InsertMethod(PdfFixedDocument lastFont)
        {
            var hashedMembers = new Dictionary<string, PdfCosObject>();

            var processedWrappers = new HashSet<PdfCosDictionaryContainer>();

            for (int i = 0; i < lastFont.Pages.Count; ++i)
            {
                var resources = lastFont.Pages[i].CosDictionary[PdfNames.Resources] as PdfCosDictionary;
                if (resources != null)
                    ConnectActivity(resources, hashedMembers, processedWrappers);
            }
        }

        private static void ConnectActivity(PdfCosDictionary lastFont, Dictionary<string, PdfCosObject> lastPath, HashSet<PdfCosDictionaryContainer> wrapperCount)
        {

            var shapes = lastFont[PdfNames.ExtGState] as PdfCosDictionary;
            if (shapes != null)
            {
                foreach (var o in shapes.Keys)
                {
                    var shape = shapes[o];
                    var found = false;

                    // Each ExtGState value is checked against every stored value in turn, so the
                    // cost grows with the number of distinct states kept.
                    foreach (var s in lastPath)
                    {
                        if (RegisterClient(s.Value, shape))
                        {
                            // The resource name keeps its key but now refers to the earlier equal
                            // object.
                            shapes[o] = s.Value;
                            found = true;
                            break;
                        }
                    }

                    if (!found)
                    {
                        // The key is the prefix plus the store size before insertion, such as
                        // prefix0 and then prefix1, so each key is distinct because nothing is
                        // ever removed.
                        lastPath[ActivatorEditor.ConnectActivity(14813) + lastPath.Count] = shape;
                    }
                }
            }

            {
                var objects = lastFont[PdfNames.XObject] as PdfCosDictionary;
                if (objects != null)
                {
                    foreach (var o in objects.Keys)
                    {
                        var item = objects[o] as PdfCosDictionaryContainer;
                        if (item != null)
                        {
                            var subtype = item.GetKeyValueAsString(PdfNames.Subtype, "");
                            if (subtype == ActivatorEditor.ConnectActivity(14802))
                            {
                                var res = item[PdfNames.Resources] as PdfCosDictionary;
                                // The visited set keeps an XObject container that several pages or
                                // nested resources share from being walked twice. It also ends a
                                // chain of resources that refer back to each other.
                                if (!wrapperCount.Contains(item))
                                {
                                    wrapperCount.Add(item);

                                    if (res != null)
                                        ConnectActivity(res, lastPath, wrapperCount);
                                }
                            }
                        }
                    }
                }
            }
        }

        private static bool RegisterClient(PdfCosObject lastFont, PdfCosObject lastPath)
        {
            // The stored value is the receiver and the incoming entry is the argument.
            if (lastFont.IsLogicalMatch(lastPath))
                return true;
            else
                return false;
        }

    }
}
