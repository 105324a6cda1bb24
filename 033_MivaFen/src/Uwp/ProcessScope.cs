/*
 * Merges duplicate color space resources across a PDF document so that equal entries share one
 * object. Both SaveAddin overloads feed every page Resources dictionary into JoinDeployment,
 * together with one shared list of kept color spaces and one set of visited forms. JoinDeployment
 * repoints each ColorSpace entry to the first kept object that OrderPane reports equal, or keeps
 * it as a new one. It then descends into Form XObjects, once each, so their color spaces join the
 * same pool.
 */
using System;
using System.Collections.Generic;

namespace MivaFen.Uwp
{
    /// <summary>
    /// Optimizes PDF document by sharing identical color spaces.
    /// </summary>
    internal class ProcessScope
    {
        /// <summary>
        /// Class constructor.
        /// </summary>
        internal ProcessScope()
        {
        }

        /// <summary>
        /// Optimizes given PDF document.
        /// </summary>
        /// <param name="document">PDF document to optimize.</param>
        internal static void SaveAddin(BitmapScope document)
        {
            // Shared by all pages, so equal color spaces on different pages are merged into the
            // first one seen.
            Dictionary<string, Core.Cos.PdfCosObject> pdfCosObjectByNameDictionary = new Dictionary<string, Core.Cos.PdfCosObject>();
            HashSet<Core.Cos.PdfCosDictionaryContainer> processedForms = new HashSet<Core.Cos.PdfCosDictionaryContainer>();

            Core.Cos.PdfCosDictionary pages = document.GenerateDisk[Core.PdfNames.Pages] as Core.Cos.PdfCosDictionary;
            // Emptied before SelectAddin is given the page tree root; the loop below then reads
            // each entry as a page dictionary, and clearing first keeps earlier entries out of
            // this pass.
            document.ReplaceStub.Clear();
            document.SelectAddin(pages);

            for (int i = 0; i < document.ReplaceStub.Count; i++)
            {
                Core.Cos.PdfCosDictionary resources = document.ReplaceStub[i][Core.PdfNames.Resources] as Core.Cos.PdfCosDictionary;
                if (resources != null)
                {
                    JoinDeployment(resources, pdfCosObjectByNameDictionary, processedForms);
                }
            }
        }

        internal static void SaveAddin(PdfFixedDocument document)
        {
            Dictionary<string, Core.Cos.PdfCosObject> pdfCosObjectByNameDictionary = new Dictionary<string, Core.Cos.PdfCosObject>();
            HashSet<Core.Cos.PdfCosDictionaryContainer> processedForms = new HashSet<Core.Cos.PdfCosDictionaryContainer>();

            for (int i = 0; i < document.Pages.Count; i++)
            {
                Core.Cos.PdfCosDictionary resources = document.Pages[i].CosDictionary[Core.PdfNames.Resources] as Core.Cos.PdfCosDictionary;
                if (resources != null)
                {
                    JoinDeployment(resources, pdfCosObjectByNameDictionary, processedForms);
                }
            }
        }

        /// <summary>
        /// Gathers identical color spaces.
        /// </summary>
        /// <param name="resourcesDictionary">Resources dictionary.</param>
        /// <param name="colorSpaces">Gathered color spaces.</param>
        /// <param name="processedForms">Optimized content streams.</param>
        private static void JoinDeployment(Core.Cos.PdfCosDictionary resourcesDictionary, Dictionary<string, Core.Cos.PdfCosObject> colorSpaces, HashSet<Core.Cos.PdfCosDictionaryContainer> processedForms)
        {
            //get color space dictionary
            Core.Cos.PdfCosDictionary colorSpaceDict = resourcesDictionary[Core.PdfNames.ColorSpace] as Core.Cos.PdfCosDictionary;

            if (colorSpaceDict != null)
            {
                foreach (string name in colorSpaceDict.Keys)
                {
                    // Unlike the image pass, any kind of value is compared here, not only streams.
                    Core.Cos.PdfCosObject cosObject = colorSpaceDict[name];

                    bool handled = false;

                    //color space can be referenced from one or more locations in the PDF document
                    //so we are checking if color space is not already added and change reference instead 
                    //of embedding redundant copy
                    foreach (KeyValuePair<string, Core.Cos.PdfCosObject> pair in colorSpaces)
                    {
                        // The first kept entry that matches replaces this one, so later duplicates
                        // all reference the object stored when it was first seen.
                        if (OrderPane(pair.Value, cosObject))
                        {
                            colorSpaceDict[name] = pair.Value;
                            handled = true;
                            break;
                        }
                    }

                    if (!handled)
                    {
                        // The key is only a unique label built from the count: "Cs0" for the first
                        // kept color space, "Cs1" for the next.
                        colorSpaces["Cs" + colorSpaces.Count.ToString()] = cosObject;
                    }
                }
            }

            //get xobject dictionary
            Core.Cos.PdfCosDictionary xobject = resourcesDictionary[Core.PdfNames.XObject] as Core.Cos.PdfCosDictionary;

            if (xobject != null)
            {
                foreach (string name in xobject.Keys)
                {
                    // Any dictionary container is accepted here, but only those whose Subtype is
                    // /Form are followed.
                    Core.Cos.PdfCosDictionaryContainer iform = xobject[name] as Core.Cos.PdfCosDictionaryContainer;

                    if (iform != null)
                    {
                        string subtype = iform.GetKeyValueAsString(Core.PdfNames.Subtype, "");

                        if (subtype == "/Form")
                        {
                            //check for nested resources dictionaries
                            Core.Cos.PdfCosDictionary resources = iform[Core.PdfNames.Resources] as Core.Cos.PdfCosDictionary;

                            // Recording the form before the recursion stops cycles and avoids
                            // rescanning a form that many pages share.
                            if (!processedForms.Contains(iform))
                            {
                                bool ifAdded = processedForms.Add(iform);
                                if (resources != null)
                                {
                                    JoinDeployment(resources, colorSpaces, processedForms);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Equality is delegated entirely to IsLogicalMatch on the first object.
        /// </summary>
        private static bool OrderPane(Core.Cos.PdfCosObject first, Core.Cos.PdfCosObject second)
        {
            return first.IsLogicalMatch(second);
        }
    }
}
