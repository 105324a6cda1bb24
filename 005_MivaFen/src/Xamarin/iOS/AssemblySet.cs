/*
 * Builds a copy of a page-level dictionary. The top-level entries go into a new dictionary, and
 * the Annots and Contents arrays in that copy are then replaced by new arrays, with each
 * annotation dictionary copied the same way. PrintTeltanex copies first, so the two replacements
 * change the copy and not the caller's dictionary.
 */
using System.Collections.Generic;
using MivaFen;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Xamarin.iOS;

namespace MivaFen.Xamarin.iOS
{
    internal class AssemblySet
    {
        public AssemblySet() { }

        internal static PdfCosDictionary PrintTeltanex(PdfCosDictionary sessionCount)
        {
            sessionCount = AssemblySet.SplitClient(sessionCount);
            AssemblySet.UncheckTemplate(sessionCount);
            AssemblySet.AttachServer(sessionCount);
            return sessionCount;
        }

        internal static PdfCosDictionary SplitClient(PdfCosDictionary sessionCount)
        {
            // A PdfCosDictionaryContainer input yields a new container, and any other type yields
            // a plain PdfCosDictionary. Values are assigned under the same keys and are not cloned
            // by this method.
            PdfCosDictionary dictionary = sessionCount is PdfCosDictionaryContainer ? new PdfCosDictionaryContainer() : new PdfCosDictionary();
            foreach (KeyValuePair<PdfCosName, PdfCosObject> current in sessionCount.ReplaceFile)
            {
                dictionary[current.Key] = current.Value;
            }
            return dictionary;
        }

        internal static void UncheckTemplate(PdfCosDictionary sessionCount)
        {
            PdfCosArray cosArray = sessionCount[PdfNames.Annots] as PdfCosArray;
            if (cosArray != null)
            {
                PdfCosArray array = new PdfCosArray();
                for (int i = 0; i < cosArray.Length; i++)
                {
                    PdfCosDictionary cosDictionary = cosArray[i] as PdfCosDictionary;
                    if (cosDictionary != null)
                    {
                        // Annotation dictionaries are copied with SplitClient and indirect
                        // references are kept as they are. An element of any other kind is left
                        // out of the new array.
                        cosDictionary = AssemblySet.SplitClient(cosDictionary);
                        array.Add(cosDictionary);
                    }
                    else
                    {
                        PdfCosIndirectReference pdfCosIndirectReference = cosArray[i] as PdfCosIndirectReference;
                        if (pdfCosIndirectReference != null)
                        {
                            array.Add(pdfCosIndirectReference);
                        }
                    }
                }
                sessionCount[PdfNames.Annots] = array;
            }
        }

        internal static void AttachServer(PdfCosDictionary sessionCount)
        {
            // A missing Contents entry, or one that is not an array such as a single stream,
            // leaves the dictionary unchanged.
            PdfCosArray cosArray = sessionCount[PdfNames.Contents] as PdfCosArray;
            if (cosArray != null)
            {
                PdfCosArray array = new PdfCosArray();
                for (int i = 0; i < cosArray.Length; i++)
                {
                    array.Add(cosArray[i]);
                }
                sessionCount[PdfNames.Contents] = array;
            }
        }
    }
}
