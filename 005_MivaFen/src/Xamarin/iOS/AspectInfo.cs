/*
 * Merges duplicate color space entries across a document's pages. Each ColorSpace entry in a
 * page's resources, or in the resources of Form XObjects reached from them, is replaced by the
 * first logically matching object already seen. Both ConnectComponent overloads build a fresh
 * registry of seen color spaces and a fresh set of visited forms, then hand both to OpenContext
 * for every page, so matches are found across the whole document. CheckVector is the equality
 * test.
 */
using System;
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Xamarin.iOS
{
    internal class AspectInfo
    {
        #region Methods

        internal static void ConnectComponent(BuilderToken activeValue)
        {
            Dictionary<string, PdfCosObject> colorSpaceDictionary = new Dictionary<string, PdfCosObject>();
            HashSet<PdfCosDictionaryContainer> processedContainers = new HashSet<PdfCosDictionaryContainer>();

            PdfCosDictionary pageTreeRootNode = activeValue.NavigateMemory[     PdfNames.Pages] as PdfCosDictionary;
            // Cleared first, so the loop below sees only what RemoveTemplate leaves in
            // IncreaseSolution for this page tree.
            activeValue.IncreaseSolution.Clear(); 
            activeValue.RemoveTemplate(pageTreeRootNode);

            for (int i = 0; i < activeValue.IncreaseSolution.Count; i++)
            {
                PdfCosDictionary resources =      activeValue.IncreaseSolution[i][PdfNames.Resources]  as PdfCosDictionary;
                if (resources != null)
                {
                    OpenContext(resources, colorSpaceDictionary, processedContainers);
                }
            }
            
            
        }
    
        internal static void ConnectComponent(PdfFixedDocument activeValue)
        {
            Dictionary<string, PdfCosObject> colorSpaceDictionary = new Dictionary<string, PdfCosObject>();
            HashSet<PdfCosDictionaryContainer> processedContainers = new HashSet<PdfCosDictionaryContainer>();

            for (int i = 0; i < activeValue.Pages.Count; i++)
            {
                PdfCosDictionary resources = activeValue.Pages[i].CosDictionary[PdfNames.Resources] as PdfCosDictionary;
                if (resources != null)
                {
                    OpenContext(resources, colorSpaceDictionary, processedContainers);
                }
            }
            
            
        }

        /// <summary>
        /// Rewrites this dictionary's ColorSpace entries in place, then recurses into Form
        /// XObjects, sharing the caller's registry and visited set.
        /// </summary>
        private static void OpenContext(PdfCosDictionary activeValue, Dictionary<string, PdfCosObject> colorSpaces,  HashSet<PdfCosDictionaryContainer> processedContainers)
        {
            #region Color Space

            PdfCosDictionary colorSpaceDictionary = activeValue[PdfNames.ColorSpace] as PdfCosDictionary;

            if (colorSpaceDictionary != null)
			{			    
                foreach (var entry in colorSpaceDictionary.Keys)
                {
                    PdfCosObject entryObject = colorSpaceDictionary[entry];
                    bool found = false;

                    // Linear search in insertion order: the first recorded object that matches
                    // wins, and the entry is repointed to it.
                    foreach (var colorSpaceEntry in colorSpaces)
                    {
                        if (CheckVector(colorSpaceEntry.Value, entryObject))
                        {
                            colorSpaceDictionary[entry] = colorSpaceEntry.Value;
                            found = true;
                            break;
                        }
                    }

                    if (!found)
                    {
                        // Keys are only labels and are never looked up. They stay unique because
                        // Count grows by one per addition, giving cs_a0, cs_a1 and so on. An entry
                        // added here can also absorb later entries of the same page.
                        colorSpaces["cs_a" + colorSpaces.Count.ToString()] = entryObject;
                    }
                }
			}

            #endregion

            #region XObject


            PdfCosDictionary xObjectDictionary = activeValue[PdfNames.XObject] as PdfCosDictionary;
			
            if (xObjectDictionary != null)
			{			    
                foreach (var entry in xObjectDictionary.Keys)
                {
                    PdfCosDictionaryContainer entryObject = xObjectDictionary[entry] as PdfCosDictionaryContainer;

                    if (entryObject != null)
                    {
                        if (entryObject.GetKeyValueAsString(PdfNames.Subtype,"") == "/Form")
                        {
                            PdfCosDictionary resources =   entryObject[PdfNames.Resources] as PdfCosDictionary;
                            // The form is marked before recursing, even when it has no Resources.
                            // A form reached again from another page, or from within itself, is
                            // therefore scanned once, and cycles end.
                            if (!processedContainers.Contains(entryObject))
                            {
                                bool _ = processedContainers.Add(entryObject);

                                if (resources != null)
                                {
                                    OpenContext(resources, colorSpaces, processedContainers);
                                }
                            }
                        }
                    }
                }
			}

            #endregion
        }

        private static bool CheckVector(PdfCosObject activeValue, PdfCosObject otherValue)
        {            
            
            return activeValue.IsLogicalMatch(otherValue);
            
        }
        
        #endregion
    }
}
