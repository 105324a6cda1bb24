/*
 * Merges logically equal graphics-state entries across a document's pages. Each ExtGState value in
 * a page's resources, or in the resources of a nested XObject whose subtype matches
 * ProcessAttribute.JoinLine(14802), is compared with the values already collected. On a match, the
 * entry is repointed at the earlier object. The two AttachEditor overloads differ only in where
 * the page dictionaries come from. Both create one lookup dictionary and one visited set per call
 * and pass them through every JoinLine call, so matches are found across all pages and nesting
 * levels.
 */
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Win
{
    internal class ContextCollection
    {
        /// <summary>
        /// PublishEditor is cleared before DeleteMenu runs, so the loop reads only what DeleteMenu
        /// places there for rootPages in this call, not entries left over from an earlier run.
        /// Entries without a Resources dictionary are skipped.
        /// </summary>
        internal static void AttachEditor(SelectionTable TargetTable)
        {
            Dictionary<string, PdfCosObject> targetExtGStates = new Dictionary<string, PdfCosObject>();
            HashSet<PdfCosDictionaryContainer> itemExtGStates = new HashSet<PdfCosDictionaryContainer>();

            PdfCosDictionary rootPages = TargetTable.CleanTreeNode[PdfNames.Pages] as PdfCosDictionary;

            TargetTable.PublishEditor.Clear();
            TargetTable.DeleteMenu(rootPages);

            for (int i = 0; i < TargetTable.PublishEditor.Count; i++)
            {
                var pdfCosDictionary = TargetTable.PublishEditor[i][PdfNames.Resources] as PdfCosDictionary;

                if (pdfCosDictionary != null)
                {
                    JoinLine(pdfCosDictionary, targetExtGStates, itemExtGStates);
                }
            }
        }

        /// <summary>
        /// Takes page dictionaries straight from TargetDocument.Pages. Pages whose Resources is
        /// missing or not a dictionary are skipped.
        /// </summary>
        internal static void AttachEditor(PdfFixedDocument TargetDocument)
        {
            Dictionary<string, PdfCosObject> targetExtGStates = new Dictionary<string, PdfCosObject>();
            HashSet<PdfCosDictionaryContainer> itemExtGStates = new HashSet<PdfCosDictionaryContainer>();

            for (int i = 0; i < TargetDocument.Pages.Count; i++)
            {
                PdfCosDictionary pdfCosDictionary = TargetDocument.Pages[i].CosDictionary[PdfNames.Resources] as PdfCosDictionary;

                if (pdfCosDictionary != null)
                {
                    JoinLine(pdfCosDictionary, targetExtGStates, itemExtGStates);
                }
            }
        }

        /// <summary>
        /// Recursive worker. It deduplicates the ExtGState entries of one resources dictionary,
        /// then descends into the resources of qualifying XObjects, using the same shared lookup
        /// and visited set.
        /// </summary>
        private static void JoinLine(PdfCosDictionary item, Dictionary<string, PdfCosObject> targetExtGStates, HashSet<PdfCosDictionaryContainer> itemExtGStates)
        {
            var extGStates = item[PdfNames.ExtGState] as PdfCosDictionary;

            if (extGStates != null)
            {
                foreach (var extGStateName in extGStates.Keys)
                {
                    var extGState = extGStates[extGStateName];

                    bool extGStateFound = false;

                    // This is a linear scan over every object collected so far, and the first
                    // match the scan finds wins.
                    foreach (KeyValuePair<string, PdfCosObject> targetExtGState in targetExtGStates)
                    {
                        if (SortTeltanex(targetExtGState.Value, extGState))
                        {
                            // Repointing the entry makes equal graphics states in different
                            // resource dictionaries share one object.
                            extGStates[extGStateName] = targetExtGState.Value;
                            extGStateFound = true;
                            break;
                        }
                    }

                    if (!extGStateFound)
                    {
                        // Each key is a fixed prefix plus the current count, and the map only
                        // grows, so keys stay unique: the first unmatched value goes under the
                        // prefix followed by 0, the next under the prefix followed by 1. Only the
                        // values are read back.
                        targetExtGStates[ProcessAttribute.JoinLine(14813) + targetExtGStates.Count] = extGState;
                    }
                }
            }

            var itemXObjects = item[PdfNames.XObject] as PdfCosDictionary;

            if (itemXObjects != null)
            {
                foreach (var xObjectName in itemXObjects.Keys)
                {
                    var xObjectForm = itemXObjects[xObjectName] as PdfCosDictionaryContainer;

                    if (xObjectForm != null)
                    {
                        if (xObjectForm.GetKeyValueAsString(PdfNames.Subtype, "") == ProcessAttribute.JoinLine(14802))
                        {
                            var childResources = xObjectForm[PdfNames.Resources] as PdfCosDictionary;

                            // The visited set means an XObject shared by several pages, or
                            // reachable from its own resources, is walked only once. This keeps
                            // the recursion finite.
                            if (!itemExtGStates.Contains(xObjectForm))
                            {
                                itemExtGStates.Add(xObjectForm);

                                if (childResources != null)
                                {
                                    JoinLine(childResources, targetExtGStates, itemExtGStates);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Equality is left entirely to IsLogicalMatch, called on the stored object with the
        /// candidate as its argument.
        /// </summary>
        private static bool SortTeltanex(PdfCosObject targetExtGState, PdfCosObject extGState)
        {
            return targetExtGState.IsLogicalMatch(extGState);
        }
    }
}
