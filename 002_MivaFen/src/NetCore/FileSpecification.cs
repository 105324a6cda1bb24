/*
 * Wraps a PDF file specification dictionary: the file name in F and UF, a description in Desc, and
 * the EF dictionary that holds the embedded stream. A new specification is typed Filespec; a
 * loaded one reuses the given dictionary and wraps its EF entry when present. Setters write
 * straight into the dictionary, so the wrapper and the stored objects stay in step.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
namespace MivaFen.NetCore {
    class FileSpecification {
        PdfCosDictionary dictionary;
        EmbeddedFileDictionary embeddedFiles;
        internal FileSpecification() : this(new PdfCosDictionaryContainer()) {
            // Type is set after the chained constructor runs, so only new specifications get the
            // Filespec type; loaded ones keep what they had.
            dictionary[PdfNames.Type] = PdfNames.Filespec;
        }
        internal FileSpecification(PdfCosDictionary dictionary) {
            this.dictionary = dictionary;
            if(dictionary[PdfNames.EF] is PdfCosDictionary ef)
                embeddedFiles = new EmbeddedFileDictionary(ef);
        }
        internal PdfCosDictionary Dictionary {
            get {
                return dictionary;
            }
        }
        internal string FileName {
            get {
                // UF is preferred, then F, then the empty string when neither is present.
                string fileName = this.dictionary.GetKeyValueAsString("/UF", null);
                if(fileName == null) fileName = this.dictionary.GetKeyValueAsString("/F", "");
                return fileName;
            }
            set {
                // Null or empty names throw; otherwise F and UF receive the same text.
                if(string.IsNullOrEmpty(value)) throw new ArgumentNullException("FileName");
                dictionary[PdfNames.F] = new PdfCosString(value);
                dictionary[PdfNames.UF] = new PdfCosString(value);
            }
        }
        internal string Description {
            get {
                return dictionary.GetKeyValueAsString("/Desc", "");
            }
            set {
                // A null description clears Desc instead of storing an empty string.
                if(value != null)
                    dictionary[PdfNames.Desc] = new PdfCosString(value);
                else
                    dictionary[PdfNames.Desc] = null;
            }
        }
        internal EmbeddedFileDictionary EmbeddedFiles {
            get {
                return embeddedFiles;
            }
            set {
                embeddedFiles = value;
                // EF is bound to the dictionary of the assigned wrapper, or cleared for null.
                if(embeddedFiles != null) {
                    dictionary[PdfNames.EF] = embeddedFiles.Dictionary;
                }
                else
                    dictionary[PdfNames.EF] = null;
            }
        }
    }
}
