/*
 * Makes a shallow copy of a PDF dictionary whose Annots and Contents arrays are replaced by new
 * arrays. RemoveDevice copies the dictionary first, then ResolvePage and ViewConnection swap those
 * two arrays on the copy. Those two helpers change whatever dictionary they are given, so they
 * have to run after the copy is made.
 */
using System.Collections.Generic;

using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Xamarin.Android
{
    class OutlineToken
    {
        internal static PdfCosDictionary RemoveDevice(PdfCosDictionary currentWindow)
        {
            // The helpers must receive the copy; otherwise they would replace Annots and Contents
            // on the caller's dictionary.
            currentWindow = SelectSymbol(currentWindow);
            ResolvePage(currentWindow);
            ViewConnection(currentWindow);
            return currentWindow;
        }

        internal static PdfCosDictionary SelectSymbol(PdfCosDictionary currentWindow)
        {
            // Keeps the container subtype. Values are assigned rather than copied, so nested
            // objects stay shared.
            PdfCosDictionary newPage = currentWindow is PdfCosDictionaryContainer ? new PdfCosDictionaryContainer() : new PdfCosDictionary();

            foreach (KeyValuePair<PdfCosName, PdfCosObject> item in currentWindow.ProcessAssistant)
            {
                newPage[item.Key] = item.Value;
            }

            return newPage;
        }

        internal static void ResolvePage(PdfCosDictionary currentWindow)
        {
            PdfCosArray annotations = currentWindow[PdfNames.Annots] as PdfCosArray;
            if (annotations != null)
            {
                PdfCosArray clone = new PdfCosArray();
                for (int i = 0; i < annotations.Length; i++)
                {
                    PdfCosDictionary dictionary = annotations[i] as PdfCosDictionary;
                    if (dictionary != null)
                    {
                        dictionary = SelectSymbol(dictionary);
                        clone.Add(dictionary);
                    }
                    else
                    {
                        // Elements that are neither dictionaries nor indirect references are
                        // dropped, e.g. [dict, ref, 5] becomes [copy, ref].
                        PdfCosIndirectReference reference = annotations[i] as PdfCosIndirectReference;
                        if (reference != null)
                        {
                            clone.Add(reference);
                        }
                    }
                }

                currentWindow[PdfNames.Annots] = clone;
            }
        }

        internal static void ViewConnection(PdfCosDictionary currentWindow)
        {
            PdfCosArray contents = currentWindow[PdfNames.Contents] as PdfCosArray;
            if (contents != null)
            {
                PdfCosArray clone = new PdfCosArray();
                for (int i = 0; i < contents.Length; i++)
                {
                    // Only the array is new; its elements are the same objects as in the original.
                    clone.Add(contents[i]);
                }

                currentWindow[PdfNames.Contents] = clone;
            }
        }
    }
}
