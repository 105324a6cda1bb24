/*
 * Produces a copy of a page dictionary whose top-level entries, Annots array and Contents array
 * are new objects, while the values inside them are shared with the source. CopyPage runs
 * ShallowCopy first and then rewrites Annots and Contents, so within CopyPage the two helpers only
 * alter the copy.
 */
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.NetCore
{
    internal class PageDictionaryCopier
   
    {
        public PageDictionaryCopier()
        {
        }

        internal static PdfCosDictionary CopyPage(PdfCosDictionary dictionary)
        {
            // Reassigning the parameter first makes the later steps replace entries on the copy;
            // swapping the order would rewrite the caller's dictionary.
            dictionary = PageDictionaryCopier.ShallowCopy(dictionary);
            CopyAnnotations(dictionary);
            CopyContents(dictionary);
            return dictionary;
        }

        internal static PdfCosDictionary ShallowCopy(PdfCosDictionary dictionary)
        {
            // The container subtype is kept so the copy is of the same kind as its source; values
            // are assigned by reference, not cloned.
            PdfCosDictionary result = dictionary is PdfCosDictionaryContainer ? new PdfCosDictionaryContainer() : new PdfCosDictionary();
            
            foreach (KeyValuePair<PdfCosName, PdfCosObject> pair in dictionary.Objects)
            {
                result[pair.Key] = pair.Value;
            }

            return result;
        }

        internal static void CopyAnnotations(PdfCosDictionary dictionary)
        {

            PdfCosArray annotsArray = dictionary[PdfNames.Annots] as PdfCosArray;

            if (annotsArray != null)
            {

                PdfCosArray copyPageAnnots = new PdfCosArray();

                for (int i = 0; i < annotsArray.Length; i++)
                {
                    // Direct annotation dictionaries get their own shallow copy, indirect
                    // references are kept as they are, and any other entry is left out, so the new
                    // array can be shorter than the source.
                    PdfCosDictionary annotDictionary = annotsArray[i] as PdfCosDictionary;

                    if (annotDictionary != null)
                    {
                        annotDictionary = ShallowCopy(annotDictionary);
                        copyPageAnnots.Add(annotDictionary);
                    }
                    else
                    {
                        PdfCosIndirectReference annotReference = annotsArray[i] as PdfCosIndirectReference;

                        if (annotReference != null)
                        {
                            copyPageAnnots.Add(annotReference);
                        }
                    }
                }
                dictionary[PdfNames.Annots] = copyPageAnnots;
            }
        }

        internal static void CopyContents(PdfCosDictionary dictionary)
        {
            PdfCosArray contentsArray = dictionary[PdfNames.Contents] as PdfCosArray;

            if (contentsArray != null)
            {
                PdfCosArray copyPageContents = new PdfCosArray();

                for (int i = 0; i < contentsArray.Length; i++)
                {
                    // Elements are shared and only the array is new, so adding or removing streams
                    // on the copy leaves the source's array intact.
                    copyPageContents.Add(contentsArray[i]);
                }

                dictionary[PdfNames.Contents] = copyPageContents;
            }
        }
    }
}
