/*
 * Wraps an embedded-file dictionary and keeps its F entry in step with a cached EmbeddedFileStream
 * wrapper, so reading and assigning File go through the same object.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
namespace MivaFen.NetCore {
    class EmbeddedFileDictionary {
        PdfCosDictionary dictionary;
        EmbeddedFileStream fileStream;
        internal EmbeddedFileDictionary() {
            dictionary = new PdfCosDictionary();
        }
        internal EmbeddedFileDictionary(PdfCosDictionary dictionary) {
            this.dictionary = dictionary;
            // A missing F entry, or one that is not a stream, leaves File null rather than
            // failing.
            PdfCosStream stream = dictionary[PdfNames.F] as PdfCosStream;
            if(stream != null) fileStream = new EmbeddedFileStream(stream);
        }
        internal PdfCosDictionary Dictionary {
            get {
                return dictionary;
            }
        }
        internal EmbeddedFileStream File {
            get {
                return fileStream;
            }
            set {
                // The wrapper and the F entry are set together; assigning null clears F.
                fileStream = value;
                if(fileStream != null) {
                    dictionary[PdfNames.F] = fileStream.CosStream;
                }
                else
                    dictionary[PdfNames.F] = null;
            }
        }
    }
}
