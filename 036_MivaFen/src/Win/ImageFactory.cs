/*
 * Produces a copy of a page dictionary whose annotation and content arrays are new arrays, so
 * those arrays can be changed without altering the source page's arrays. CleanFunction runs three
 * steps in order: a one-level copy of the page, then the Annots rebuild, then the Contents
 * rebuild. Both rebuilds write into the dictionary they are given, so they must run on the copy;
 * run on the original, they would replace its arrays.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Win
{
    internal class ImageFactory
    {
        public ImageFactory()
        { }

        internal static PdfCosDictionary CleanFunction(PdfCosDictionary pageDictionary)
        {
            pageDictionary = GenerateActivity(pageDictionary);

            HideConnection(pageDictionary);

            CloseView(pageDictionary);

            return pageDictionary;
        }

        /// <summary>
        /// Keeps the container type of the source and copies each key one level deep; nested
        /// dictionaries and arrays are assigned as they stand, not walked.
        /// </summary>
        internal static PdfCosDictionary GenerateActivity(PdfCosDictionary dictionary)
        {
            var copy = dictionary is PdfCosDictionaryContainer ? new PdfCosDictionaryContainer() : new PdfCosDictionary();

            foreach (var item in dictionary.RegisterCondition)
            {
                copy[item.Key] = item.Value;
            }

            return copy;
        }

        internal static void HideConnection(PdfCosDictionary pageDictionary)
        {
            var annotations = pageDictionary[PdfNames.Annots] as PdfCosArray;

            if (annotations != null)
            {
                var copiedAnnotations = new PdfCosArray();

                // Dictionary annotations are copied, indirect references are kept as they are, and
                // any other entry is left out, so the new array can be shorter than the old one.
                for (int i = 0; i < annotations.Length; i++)
                {
                    var annotation = annotations[i] as PdfCosDictionary;

                    if (annotation != null)
                    {
                        annotation = GenerateActivity(annotation);
                        copiedAnnotations.Add(annotation);
                    }
                    else
                    {
                        var reference = annotations[i] as PdfCosIndirectReference;

                        if (reference != null)
                        {
                            copiedAnnotations.Add(reference);
                        }
                    }
                }

                pageDictionary[PdfNames.Annots] = copiedAnnotations;

            }
        }

        internal static void CloseView(PdfCosDictionary pageDictionary)
        {
            // When Contents is not an array, the entry is left unchanged.
            var contents = pageDictionary[PdfNames.Contents] as PdfCosArray;

            if (contents != null)
            {
                var copiedContents = new PdfCosArray();

                for (int i = 0; i < contents.Length; i++)
                {
                    // The entries themselves are added as they stand; only the array is new.
                    copiedContents.Add(contents[i]);
                }

                pageDictionary[PdfNames.Contents] = copiedContents;

            }
        }

    }
}
