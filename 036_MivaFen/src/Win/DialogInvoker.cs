/*
 * Deduplicates color space entries across a PDF's pages by walking each page's Resources
 * dictionary and repointing every ColorSpace entry that IsLogicalMatch finds equal to an earlier
 * one to that first object. Both CleanFunction overloads create one registry of known color spaces
 * and one set of visited XObjects, and share them across every page, so matching spans the whole
 * document rather than a single page. NormalizeResources also recurses into the Resources of
 * XObjects whose Subtype equals a fixed name. The visited set stops each such XObject from being
 * processed twice.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MivaFen.Core.Cos;
using MivaFen.Core;

namespace MivaFen.Win
{
    internal class DialogInvoker
    {
        #region Constructors & destructor
        // initializes instance of DialogInvoker class with default values.
        internal DialogInvoker()
        { }
        #endregion

        #region Methods
        
        internal static void CleanFunction(TeltanexSite document)
        {
            Dictionary<string, PdfCosObject> colorSpaces = new Dictionary<string, PdfCosObject>();
            HashSet<PdfCosDictionaryContainer> usedXObjects = new HashSet<PdfCosDictionaryContainer>();

            PdfCosDictionary pages = document.UpdateProject[PdfNames.Pages] as PdfCosDictionary;

            // Clearing RebuildDomain before OrderConnection(pages) means the loop below reads only
            // what that call leaves in the list, not entries left from an earlier use of the same
            // document.
            document.RebuildDomain.Clear();
            document.OrderConnection(pages);
            // Count is read on every pass, and a page without a Resources dictionary is skipped
            // because the cast yields null.
            for (int i = 0; i < document.RebuildDomain.Count; i++)
            {
                PdfCosDictionary resources = document.RebuildDomain[i][PdfNames.Resources] as PdfCosDictionary;
                if (resources != null)
                {
                    NormalizeResources(resources, colorSpaces, usedXObjects);
                }
            }
        }

        /// <summary>
        /// Runs the same normalization for a PdfFixedDocument, taking each page's CosDictionary
        /// straight from Pages instead of rebuilding a page list.
        /// </summary>
        internal static void CleanFunction(PdfFixedDocument document)
        {
            Dictionary<string, PdfCosObject> colorSpaces = new Dictionary<string, PdfCosObject>();
            HashSet<PdfCosDictionaryContainer> usedXObjects = new HashSet<PdfCosDictionaryContainer>();

            for (int i = 0; i < document.Pages.Count; i++)
            {
                PdfCosDictionary resources = document.Pages[i].CosDictionary[PdfNames.Resources] as PdfCosDictionary;
                if (resources != null)
                {
                    NormalizeResources(resources, colorSpaces, usedXObjects);
                }
            }
        }

        /// <summary>
        /// Changes resources in place by repointing entries to shared objects, and removes nothing.
        /// knownColorSpaces and usedXObjects carry state between calls, so the first color space
        /// seen anywhere in the document is the one that is kept.
        /// </summary>
        private static void NormalizeResources(PdfCosDictionary resources, Dictionary<string, PdfCosObject> knownColorSpaces, HashSet<PdfCosDictionaryContainer> usedXObjects)
        {
            // search and normalize color spaces (scope object stored once).
            PdfCosDictionary colorSpaces = resources[PdfNames.ColorSpace] as PdfCosDictionary;
            if (colorSpaces != null)
            {
                foreach (string key in colorSpaces.Keys)
                {
                    PdfCosObject colorSpaceObject = colorSpaces[key];

                    bool replaced = false;
                    // replace color space with previous color space with the same definition.
                    foreach (KeyValuePair<string, PdfCosObject> item in knownColorSpaces)
                    {
                        // The known spaces are scanned in insertion order, and the first one
                        // IsLogicalMatch accepts replaces this entry. With n known spaces, each
                        // entry costs up to n comparisons.
                        if (AreEqual(item.Value, colorSpaceObject))
                        {
                            colorSpaces[key] = item.Value;
                            replaced = true;
                            break;
                        }
                    }
                    if (replaced == false)
                    {
                        // Keys are a fixed prefix plus the current count, so the third new color
                        // space gets the prefix followed by "2". Entries are only ever added, so
                        // keys never collide, and only the values are read back during the scan.
                        knownColorSpaces[ImageEditor.HideConnection(14797) + knownColorSpaces.Count] = colorSpaceObject;
                    }
                }
            }

            // search and normalize form XObjects to find-out cs definitions (form objects should occur once).
            PdfCosDictionary xobjects = resources[PdfNames.XObject] as PdfCosDictionary;
            if (xobjects != null)
            {
                foreach (string key in xobjects.Keys)
                {
                    PdfCosDictionaryContainer container = xobjects[key] as PdfCosDictionaryContainer;
                    if (container != null)
                    {
                        if (container.GetKeyValueAsString(PdfNames.Subtype, "") == ImageEditor.HideConnection(14802))
                        {
                            PdfCosDictionary formResources = container[PdfNames.Resources] as PdfCosDictionary;

                            // The container is added to usedXObjects before recursing, so an
                            // XObject reached again is skipped, whether from another page or from
                            // its own Resources. This also stops recursion on references that loop
                            // back.
                            if (usedXObjects.Contains(container) == false)
                            {
                                bool succeded = usedXObjects.Add(container);

                                if (formResources != null)
                                {
                                    NormalizeResources(formResources, knownColorSpaces, usedXObjects);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Equality is whatever IsLogicalMatch reports for the already known object against the
        /// candidate.
        /// </summary>
        private static bool AreEqual(PdfCosObject first, PdfCosObject second)
        {
            return first.IsLogicalMatch(second);
        }
        #endregion
    }
}
