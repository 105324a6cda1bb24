/*
 * Builds a copy of a PDF dictionary whose Annots and Contents arrays are replaced by new arrays,
 * so that changing those arrays in the copy leaves the input's arrays as they were. BatchBuildMenu
 * runs three steps in order: it shallow-copies the dictionary, then rebuilds the annotations, then
 * rebuilds the contents, and each step writes into the copy.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Xamarin.Mac
{
	internal class QueueService
	{
        internal static PdfCosDictionary BatchBuildMenu(PdfCosDictionary fontHeader)
        {
            // The reassignment must come first, because the two later steps write to whichever
            // dictionary they are given; without it they would overwrite entries in the caller's
            // dictionary.
            fontHeader = ReplaceView(fontHeader);

            SplitAddin(fontHeader);

            DisposeAssistant(fontHeader);

            return fontHeader;
        }

        internal static PdfCosDictionary ReplaceView(PdfCosDictionary fontHeader)
        {
            // Keeps the container subtype when the input has it. Values are assigned as they are,
            // so nested arrays and dictionaries stay shared with the source.
            PdfCosDictionary newFontHeader = fontHeader is PdfCosDictionaryContainer ? new PdfCosDictionaryContainer() : new PdfCosDictionary();

            foreach (var kv in fontHeader.SaveClient)
            {
                newFontHeader[kv.Key] = kv.Value;
            }

            return newFontHeader;
        }

        internal static void SplitAddin(PdfCosDictionary fontHeader)
        {
            PdfCosArray annotations = fontHeader[PdfNames.Annots] as PdfCosArray;
            if (annotations != null)
            {
                PdfCosArray newAnnotations = new PdfCosArray();
                for (int i = 0; i < annotations.Length; ++i)
                {
                    // Direct annotation dictionaries get their own shallow copy. Indirect
                    // references are kept unchanged, so the annotations they point to stay shared.
                    // Any other entry is dropped: for example, [dict, ref, 5] becomes [copy of
                    // dict, ref], with length 2.
                    PdfCosDictionary annotation = annotations[i] as PdfCosDictionary;
                    if (annotation != null)
                    {
                        annotation = ReplaceView(annotation);
                        newAnnotations.Add(annotation);
                    }
                    else
                    {
                        PdfCosIndirectReference ir = annotations[i] as PdfCosIndirectReference;
                        if (ir != null)
                        {
                            newAnnotations.Add(ir);
                        }
                    }
                }
                fontHeader[PdfNames.Annots] = newAnnotations;
            }
        }

        internal static void DisposeAssistant(PdfCosDictionary fontHeader)
        {
            PdfCosArray contents = fontHeader[PdfNames.Contents] as PdfCosArray;
            if (contents != null)
            {
                // Only the array is new; its elements are copied over unchanged. A Contents value
                // that is not an array is left as it is.
                PdfCosArray newContents = new PdfCosArray();
                for (int i = 0; i < contents.Length; ++i)
                {
                    newContents.Add(contents[i]);
                }
                fontHeader[PdfNames.Contents] = newContents;
            }
        }
	}

}
