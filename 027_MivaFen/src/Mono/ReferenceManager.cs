/*
 * Builds a new page dictionary of the same kind for a page and gives it new Annots and Contents
 * arrays. AddCondition first copies the top-level entries through UncheckAction, then rebuilds the
 * annotation and content arrays on that copy, so the dictionary passed in keeps its own Annots and
 * Contents entries.
 */
using MivaFen.Core.Cos;
using MivaFen.Core;

namespace MivaFen.Mono
{
    class ReferenceManager
    {
        public ReferenceManager()
        {
        }

        /// <summary>
        /// The order matters: the two array rebuilds must act on the copy, or they would overwrite
        /// the caller's dictionary.
        /// </summary>
        internal static PdfCosDictionary AddCondition(PdfCosDictionary pageDictionary)
        {
            pageDictionary = UncheckAction(pageDictionary);
            HidePackage(pageDictionary);
            UncheckDevice(pageDictionary);
            return pageDictionary;
        }

        /// <summary>
        /// Keeps the container or plain-dictionary kind and sets each QuoteView pair into the new
        /// dictionary. Nested arrays are not rebuilt here.
        /// </summary>
        internal static PdfCosDictionary UncheckAction(PdfCosDictionary dictionary)
        {
            PdfCosDictionary newDictionary;
            if (dictionary is PdfCosDictionaryContainer)
            {
                newDictionary = new PdfCosDictionaryContainer();
            }
            else
            {
                newDictionary = new PdfCosDictionary();
            }

            foreach (var v in dictionary.QuoteView)
	        {
                newDictionary[v.Key] = v.Value;
	        }

            return newDictionary;
        }

        internal static void HidePackage(PdfCosDictionary pageDictionary)
        {
            PdfCosArray annotations = pageDictionary[PdfNames.Annots] as PdfCosArray;

            if (annotations != null)
            {
                PdfCosArray newAnnots = new PdfCosArray();

                // Direct annotation dictionaries are copied through UncheckAction and indirect
                // references are kept, while any other element is dropped from the new array.
                for (int i = 0; i < annotations.Length; i++)
                {
                    PdfCosDictionary annotationDictionary = annotations[i] as PdfCosDictionary;

                    if (annotationDictionary != null)
                    {                        
                        annotationDictionary = UncheckAction(annotationDictionary);
                        newAnnots.Add(annotationDictionary);
                    }
                    else
                    {
                        PdfCosIndirectReference annotationReference = annotations[i] as PdfCosIndirectReference;

                        if (annotationReference != null)
                        {
                            newAnnots.Add(annotationReference);
                        }
                    }
                }

                pageDictionary[PdfNames.Annots] = newAnnots;
            }
        }

        /// <summary>
        /// The new Contents array holds the same elements in the same order. A single stream stored
        /// directly, rather than in an array, is left in place.
        /// </summary>
        internal static void UncheckDevice(PdfCosDictionary pageDictionary)
        {
            PdfCosArray contentsArray = pageDictionary[PdfNames.Contents] as PdfCosArray;

            if (contentsArray != null)
            {
                PdfCosArray newContArray = new PdfCosArray();

                for (int i = 0; i < contentsArray.Length; i++)
                {
                    newContArray.Add(contentsArray[i]);
                }

                pageDictionary[PdfNames.Contents] = newContArray;
            }
        }
    }
}
