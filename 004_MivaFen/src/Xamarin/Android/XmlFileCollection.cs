/*
 * Copies a PDF dictionary so the copy can be changed without altering the source's own entries,
 * its Annots array or its Contents array. ExtractActivator makes a shallow copy with
 * EditDockingPane, then ReplaceVector and ExitTreeNode swap the copy's Annots and Contents arrays
 * for new ones. Both array steps write into the dictionary they are given, so they must run on the
 * copy after it is made.
 */
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Xamarin.Android
{


    internal class XmlFileCollection
    {
        /// <summary>
        /// Creates a copy of the PdfCosDictionary
        /// </summary>
        /// <param name="handlerID">dictionary to copy</param>
        /// <returns>copy of the dictionary</returns>
        internal static PdfCosDictionary ExtractActivator(PdfCosDictionary handlerID)
        {
            handlerID = EditDockingPane(handlerID);
            ReplaceVector(handlerID);
            ExitTreeNode(handlerID);
            return handlerID;
        }


        internal static PdfCosDictionary EditDockingPane(PdfCosDictionary handlerID)
        {
            // Keeps the container subtype so the copy has the same concrete type as the source.
            PdfCosDictionary copy = (handlerID is PdfCosDictionaryContainer) ? new PdfCosDictionaryContainer() : new PdfCosDictionary();

            foreach (KeyValuePair<PdfCosName, PdfCosObject> pair in handlerID.LoadSelection)
            {

                // Values are assigned unchanged; only the dictionary itself is new.
                copy[pair.Key] = pair.Value;

            }

            return copy;
        }

        internal static void ReplaceVector(PdfCosDictionary handlerID)
        {

            PdfCosArray annots = handlerID[PdfNames.Annots] as PdfCosArray;
            if (annots != null)
            {
                PdfCosArray annotsCopy = new PdfCosArray();
                for (int i = 0; i < annots.Length; i++)
                {

                    PdfCosDictionary annot = annots[i] as PdfCosDictionary;
                    if (annot != null)
                    {
                        // Inline annotation dictionaries each get their own shallow copy.
                        annot = EditDockingPane(annot);
                        annotsCopy.Add(annot);
                    }
                    else
                    {
                        // Indirect references are kept as they are and any other item is dropped,
                        // so [dictionary, reference, number] becomes [copy of dictionary,
                        // reference].
                        PdfCosIndirectReference reference = annots[i] as PdfCosIndirectReference;
                        if (reference != null)
                        {
                            annotsCopy.Add(reference);
                        }
                    }
                }
                handlerID[PdfNames.Annots] = annotsCopy;
            }
        }

        internal static void ExitTreeNode(PdfCosDictionary handlerID)
        {

            PdfCosArray contents = handlerID[PdfNames.Contents] as PdfCosArray;
            // A Contents entry that is not an array, such as a single reference, is left
            // unchanged.
            if (contents != null)
            {
                PdfCosArray contentsCopy = new PdfCosArray();
                for (int i = 0; i < contents.Length; i++)
                {
                    contentsCopy.Add(contents[i]);
                }
                handlerID[PdfNames.Contents] = contentsCopy;
            }
        }


    }
}
