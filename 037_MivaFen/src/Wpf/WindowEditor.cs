/*
 * Produces a copy of a page dictionary whose top level and its Annots and Contents arrays are new
 * objects, while the values inside them are shared. ConnectTemplate first copies the dictionary
 * and then replaces both arrays on the copy, so the input dictionary's own keys are left
 * untouched.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Wpf
{
    internal class WindowEditor
    {
        public WindowEditor()
        {
        }

        internal static PdfCosDictionary ConnectTemplate(PdfCosDictionary dictionary)
        {
            // Copying first matters, because GenerateIcon and AttachEmulator assign new arrays to
            // whatever dictionary they receive.
            dictionary = BatchBuildMethod(dictionary);
            GenerateIcon(dictionary);
            AttachEmulator(dictionary);

            return dictionary;
        }

        internal static PdfCosDictionary BatchBuildMethod(PdfCosDictionary dictionary)
        {
            // The copy has the same class as the source, either a container or a plain dictionary.
            // Only the top-level key/value pairs from CloseFunction are copied.
            var dstDictionary = dictionary is PdfCosDictionaryContainer ? new PdfCosDictionaryContainer() : new PdfCosDictionary();

            foreach (var key in dictionary.CloseFunction)
            {
                dstDictionary[key.Key] = key.Value;
            }

            return dstDictionary;
        }

        internal static void GenerateIcon(PdfCosDictionary dictionary)
        {
            var annotsArray = dictionary[PdfNames.Annots] as PdfCosArray;
            if (annotsArray != null)
            {
                var newAnnotsArray = new PdfCosArray();

                for (int i = 0; i < annotsArray.Length; i++)
                {
                    var annotsDictioanry = annotsArray[i] as PdfCosDictionary;
                    if (annotsDictioanry != null)
                    {
                        // Annotations stored directly in the array are each copied one level deep,
                        // so replacing their keys leaves the source annotation unchanged.
                        annotsDictioanry = BatchBuildMethod(annotsDictioanry);
                        newAnnotsArray.Add(annotsDictioanry);
                    }
                    else
                    {
                        // Indirect references are kept as they are. Entries that are neither a
                        // dictionary nor a reference are dropped, so the new array can be shorter.
                        var cosReference = annotsArray[i] as PdfCosIndirectReference;
                        if (cosReference != null)
                        {
                            newAnnotsArray.Add(cosReference);
                        }
                    }
                }
                dictionary[PdfNames.Annots] = newAnnotsArray;
            }
        }

        internal static void AttachEmulator(PdfCosDictionary dictionary)
        {
            // Only an array of contents is rebuilt, with the same elements in the same order. Any
            // other Contents value stays shared with the source.
            var contentArray = dictionary[PdfNames.Contents] as PdfCosArray;
            if (contentArray != null)
            {
                var newContentArray = new PdfCosArray();

                for (int i = 0; i < contentArray.Length; i++)
                {
                    newContentArray.Add(contentArray[i]);
                }
                dictionary[PdfNames.Contents] = newContentArray;
            }
        }
    }
}
