/*
 * Merges logically equal color-space entries across a document's pages. Each ColorSpace value in a
 * page's resources, or in the resources of a nested XObject whose subtype matches
 * ProcessAttribute.JoinLine(14802), is checked against the values collected so far. A matching
 * entry is replaced by the earlier object; an unmatched one is added to the collection. Both
 * AttachEditor overloads build one lookup dictionary and one visited set per call and thread them
 * through the recursive JoinLine, so sharing spans all pages and nesting levels.
 */
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Win
{
    internal class FileOptions
    {
        /// <summary>
        /// The Clear before DeleteMenu means the loop sees only the entries DeleteMenu adds for
        /// rootPages during this call. Entries lacking a Resources dictionary contribute nothing.
        /// </summary>
        internal static void AttachEditor(SelectionTable TargetTable)
        {
            Dictionary<string, PdfCosObject> targetColorSpaces = new Dictionary<string, PdfCosObject>();
            HashSet<PdfCosDictionaryContainer> itemColorSpaces = new HashSet<PdfCosDictionaryContainer>();

            PdfCosDictionary rootPages = TargetTable.CleanTreeNode[PdfNames.Pages] as PdfCosDictionary;

            TargetTable.PublishEditor.Clear();
            TargetTable.DeleteMenu(rootPages);

            for (int i = 0; i < TargetTable.PublishEditor.Count; i++)
            {
                var pdfCosDictionary = TargetTable.PublishEditor[i][PdfNames.Resources] as PdfCosDictionary;

                if (pdfCosDictionary != null)
                {
                    JoinLine(pdfCosDictionary, targetColorSpaces, itemColorSpaces);
                }
            }
        }

        /// <summary>
        /// Page dictionaries come directly from TargetDocument.Pages. A page whose Resources is
        /// absent or not a dictionary is skipped.
        /// </summary>
        internal static void AttachEditor(PdfFixedDocument TargetDocument)
        {
            Dictionary<string, PdfCosObject> targetColorSpaces = new Dictionary<string, PdfCosObject>();
            HashSet<PdfCosDictionaryContainer> itemColorSpaces = new HashSet<PdfCosDictionaryContainer>();

            for (int i = 0; i < TargetDocument.Pages.Count; i++)
            {
                PdfCosDictionary pdfCosDictionary = TargetDocument.Pages[i].CosDictionary[PdfNames.Resources] as PdfCosDictionary;

                if (pdfCosDictionary != null)
                {
                    JoinLine(pdfCosDictionary, targetColorSpaces, itemColorSpaces);
                }
            }
        }

        /// <summary>
        /// Recursive worker. It first deduplicates this dictionary's ColorSpace entries, then
        /// recurses into the resources of qualifying XObjects, passing along the same lookup and
        /// visited set.
        /// </summary>
        private static void JoinLine(PdfCosDictionary item, Dictionary<string, PdfCosObject> targetColorSpaces, HashSet<PdfCosDictionaryContainer> itemColorSpaces)
        {
            var colorSpaces = item[PdfNames.ColorSpace] as PdfCosDictionary;

            if (colorSpaces != null)
            {
                foreach (var colorSpaceName in colorSpaces.Keys)
                {
                    var colorSpace = colorSpaces[colorSpaceName];

                    bool colorSpaceFound = false;

                    // This is a linear scan of every collected color space; the scan stops at the
                    // first match.
                    foreach (KeyValuePair<string, PdfCosObject> targetColorSpace in targetColorSpaces)
                    {
                        if (SortTeltanex(targetColorSpace.Value, colorSpace))
                        {
                            // After this assignment, equal color spaces in different resource
                            // dictionaries refer to one shared object.
                            colorSpaces[colorSpaceName] = targetColorSpace.Value;
                            colorSpaceFound = true;
                            break;
                        }
                    }

                    if (!colorSpaceFound)
                    {
                        // Keys are a fixed prefix plus the count before insertion, so the first
                        // unmatched color space is stored under the prefix followed by 0 and the
                        // second under the prefix followed by 1. Since nothing is removed, keys
                        // never collide, and only the values are ever compared.
                        targetColorSpaces[ProcessAttribute.JoinLine(14797) + targetColorSpaces.Count] = colorSpace;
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

                            // Recording the container before recursing means an XObject reached
                            // from several pages, or from its own resources, is processed once.
                            // Without this check, a self-reference would recurse forever.
                            if (!itemColorSpaces.Contains(xObjectForm))
                            {
                                itemColorSpaces.Add(xObjectForm);

                                if (childResources != null)
                                {
                                    JoinLine(childResources, targetColorSpaces, itemColorSpaces);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Equality is delegated to IsLogicalMatch on the already collected object, with the
        /// candidate passed as the argument.
        /// </summary>
        private static bool SortTeltanex(PdfCosObject targetColorSpace, PdfCosObject colorSpace)
        {
            return targetColorSpace.IsLogicalMatch(colorSpace);
        }
    }
}
