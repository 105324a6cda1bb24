/*
 * Wraps the PDF stream that carries an embedded file's bytes and metadata. Assigning Data
 * Flate-compresses the bytes, records the uncompressed length in DL and in the Size entry of the
 * Params dictionary, and stamps the modification date. The MIME type is kept as the stream's
 * Subtype name, and both dates live in Params, which each date setter creates the first time it is
 * needed.
 */
using System;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;
namespace MivaFen.NetCore {
    class EmbeddedFileStream {
        PdfCosStream stream;
        internal EmbeddedFileStream() {
            stream = new PdfCosStream();
        }
        internal EmbeddedFileStream(PdfCosStream stream) {
            this.stream = stream;
        }
        internal PdfCosStream CosStream {
            get {
                return stream;
            }
        }
        internal byte[] Data {
            get {
                // Returns the bytes after the decoding named by Filter; if DecodedStream is not a
                // PdfBlockStream, the as cast yields null and ToArray throws.
                return (stream.DecodedStream as PdfBlockStream).ToArray();
            }
            set {
                if(value == null) throw new ArgumentNullException("fileData", "fileData cannot be null.");
                // Filter is set to FlateDecode together with the new compressed data, so readers
                // decode it; DL and Size both hold the uncompressed length, e.g. 1000 for a
                // 1000-byte array whatever the compressed size.
                stream.InternalStream = StreamFilters.FlateEncode(new MemoryStream(value));
                stream[PdfNames.Filter] = PdfNames.FlateDecode;
                stream[PdfNames.DL] = new PdfCosNumber(value.Length);
                PdfCosDictionary pdfCosDictionary = stream[PdfNames.Params] as PdfCosDictionary;
                if(pdfCosDictionary == null) {
                    pdfCosDictionary = new PdfCosDictionary();
                    stream[PdfNames.Params] = pdfCosDictionary;
                }
                pdfCosDictionary[PdfNames.Size] = new PdfCosNumber(value.Length);
                // Each data assignment updates ModDate but leaves CreationDate as it was.
                ModifyDate = DateTime.Now;
            }
        }
        internal string MimeType {
            get {
                string mimeType = stream.GetKeyValueAsString("/Subtype", "");
                // Subtype is stored as a name with a leading slash; Substring(1) drops it before
                // DecodeName reverses the encoding the setter applied. With no Subtype the result
                // is the empty string.
                if(mimeType.Length > 0) mimeType = PdfSyntaxHelper.DecodeName(mimeType.Substring(1));
                return mimeType;
            }
            set {
                string encodedMimeType = PdfSyntaxHelper.EncodeName(value);
                stream[PdfNames.Subtype] = new PdfCosName("/" + encodedMimeType);
            }
        }
        internal DateTime CreationDate {
            get {
                // DateTime.MinValue means there is no Params dictionary or no CreationDate entry;
                // callers test for that value.
                DateTime creationDate = DateTime.MinValue;
                PdfCosDictionary parameters = this.stream[PdfNames.Params] as PdfCosDictionary;
                if(parameters != null) {
                    string dateText = parameters.GetKeyValueAsString("/CreationDate", "");
                    if(dateText != "") creationDate = PdfStreamLiteralValue.ParsePdfDate(dateText);
                }
                return creationDate;
            }
            set {
                // Params is created and attached on the first write, so the date always has a
                // dictionary to go into.
                PdfCosDictionary parameters = this.stream[PdfNames.Params] as PdfCosDictionary;
                if(parameters == null) {
                    parameters = new PdfCosDictionary();
                    this.stream[PdfNames.Params] = parameters;
                }
                parameters[PdfNames.CreationDate] = new PdfCosString(PdfStreamLiteralValue.ToPdfDateString(value));
            }
        }
        public DateTime ModifyDate {
            get {
                DateTime modifyDate = DateTime.MinValue;
                PdfCosDictionary parameters = this.stream[PdfNames.Params] as PdfCosDictionary;
                if(parameters != null) {
                    string dateText = parameters.GetKeyValueAsString("/ModDate", "");
                    if(dateText != "") modifyDate = PdfStreamLiteralValue.ParsePdfDate(dateText);
                }
                return modifyDate;
            }
            set {
                PdfCosDictionary parameters = this.stream[PdfNames.Params] as PdfCosDictionary;
                if(parameters == null) {
                    parameters = new PdfCosDictionary();
                    this.stream[PdfNames.Params] = parameters;
                }
                // The date is written as a PDF date string and parsed back by the getter.
                parameters[PdfNames.ModDate] = new PdfCosString(PdfStreamLiteralValue.ToPdfDateString(value));
            }
        }
    }
}
