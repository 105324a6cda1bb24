/*
 * Builds a copy of a page dictionary whose top-level entries and Annots and Contents arrays can be
 * changed without altering the source page. AttachEditor copies first and then runs SortTeltanex
 * and CloneStore on the copy, so the arrays they replace belong to the copy rather than to the
 * original.
 */
using System.Collections.Generic;
using System.Xml.Schema;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Win {
    internal class DeploymentInvoker {

        public DeploymentInvoker() { }

        internal static PdfCosDictionary AttachEditor(PdfCosDictionary pageDictionary) {
            pageDictionary = JoinLine(pageDictionary);
            SortTeltanex(pageDictionary);
            CloneStore(pageDictionary);
            return pageDictionary;
        }

        internal static PdfCosDictionary JoinLine(PdfCosDictionary source) {
            // The copy keeps the container subtype when the source has it; values are assigned as
            // they are, with no deeper copying here.
            PdfCosDictionary copy = source is PdfCosDictionaryContainer ? new PdfCosDictionaryContainer() : new PdfCosDictionary();
            foreach (KeyValuePair<PdfCosName, PdfCosObject> entry in source.DisconnectTemplate) {
                copy[entry.Key] = entry.Value;
            }
            return copy;
        }

        /// <summary>
        /// Direct annotation dictionaries are copied one level deep with JoinLine, indirect
        /// references are kept as they are, and any other element is dropped. If Annots is absent
        /// or not an array, the page is left unchanged.
        /// </summary>
        internal static void SortTeltanex(PdfCosDictionary pageDictionary) {
            PdfCosArray annotations = pageDictionary[PdfNames.Annots] as PdfCosArray;
            if (annotations != null) {
                PdfCosArray copiedAnnotations = new PdfCosArray();
                int index = 0; while (index < annotations.Length) {
                    PdfCosDictionary annotation = annotations[index] as PdfCosDictionary;
                    if (annotation != null) {
                        annotation = JoinLine(annotation);
                        copiedAnnotations.Add(annotation);
                    } else {
                        PdfCosIndirectReference reference = annotations[index] as PdfCosIndirectReference;
                        if (reference != null) {
                            copiedAnnotations.Add(reference);
                        }
                    }
                    index++;
                }
                pageDictionary[PdfNames.Annots] = copiedAnnotations;
            }
        }

        /// <summary>
        /// Only a Contents array is rebuilt, with the same elements in the same order; a
        /// single-stream Contents value stays shared with the source.
        /// </summary>
        internal static void CloneStore(PdfCosDictionary pageDictionary) {
            PdfCosArray contents = pageDictionary[PdfNames.Contents] as PdfCosArray;
            if (contents != null) {
                PdfCosArray copiedContents = new PdfCosArray();
                int index = 0; while (index < contents.Length) {
                    copiedContents.Add(contents[index]);
                    index++;
                }
                pageDictionary[PdfNames.Contents] = copiedContents;
            }
        }
    }
}
