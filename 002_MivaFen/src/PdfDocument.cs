/*
 * Abstract document base that chooses the concrete type on load and funnels every Save overload
 * into one virtual Save. That Save hands the wrapped PdfFile the stream, the ID bytes, a security
 * handler and a compression flag. Load opens a PdfFile with an optional password and returns a
 * portfolio when the catalog has a Collection entry, otherwise a fixed document.
 */
using System;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Security;
using MivaFen.DigitalSignatures;
using MivaFen.Portfolios;
namespace MivaFen {
    /// <summary>
    /// Base for loaded and new documents; all state lives in the wrapped PdfFile, and
    /// CosDictionary, Language and DocumentSecurityStore edit its Catalog dictionary in place.
    /// </summary>
    public abstract class PdfDocument {
        /// <summary>
        /// Filled by InitDocument and passed to PdfFile.Save as the document identifier.
        /// </summary>
        protected byte[] id;
        protected PdfSecurityHandler securityHandler;
        protected PdfDocumentSecurityStore documentSecurityStore;
        protected PdfFile pdfFile;
        protected PdfDocument() {
            pdfFile = new PdfFile();
        }
        internal PdfFile InternalFile {
            get {
                return pdfFile;
            }
        }
        public PdfCosDictionary CosDictionary {
            get {
                return pdfFile.Catalog;
            }
        }
        public byte[] ID {
            get {
                return id;
            }
        }
        public PdfSecurityHandler SecurityHandler {
            get {
                return securityHandler;
            }
        }
        public PdfDocumentSecurityStore DocumentSecurityStore {
            get {
                return documentSecurityStore;
            }
            set {
                documentSecurityStore = value;
                // Null clears DSS in the catalog; otherwise the store's own dictionary is placed
                // there, so later edits to that dictionary show up in the catalog.
                if(documentSecurityStore == null) {
                    pdfFile.Catalog[PdfNames.DSS] = null;
                    return;
                }
                pdfFile.Catalog[PdfNames.DSS] = documentSecurityStore.DssDictionary;
            }
        }
        public virtual string Language {
            get {
                return pdfFile.Catalog.GetKeyValueAsString(PdfNames.Lang, null);
            }
            set {
                // Null clears Lang; the getter returns null when the entry is absent.
                pdfFile.Catalog[PdfNames.Lang] = value == null ? null : new PdfCosString(value);
            }
        }
        protected virtual void InitDocument(PdfFile file) {
            Random random = new Random();
            id = new byte[16];
            // Each of the 16 bytes comes from Next(256), so it falls in 0 to 255.
            for(int i = 0; i < id.Length; i++)
                id[i] = (byte)random.Next(256);
        }
        protected virtual void UpdateFileAttachments() {}
        public static PdfDocument Load(Stream stream) {
            return Load(stream, null);
        }
        public static PdfDocument Load(Stream stream, string password) {
            PdfDocument pdfDocument = null;
            // A null password is passed on as is by the one-argument Load.
            PdfFile pdfFile = new PdfFile(stream, password);
            // A Collection entry of any type makes the file a portfolio.
            if(pdfFile.Catalog[PdfNames.Collection] == null)
                pdfDocument = new PdfFixedDocument(pdfFile);
            else
                pdfDocument = new PdfPortfolio(pdfFile);
            return pdfDocument;
        }
        public void Save(Stream stream) {
            Save(stream, null);
        }
        /// <summary>
        /// Saves the document to the specified file.
        /// </summary>
        /// <param name="fileName">File to save to.</param>
        public void Save(string fileName) {
            // FileMode.Create creates or truncates the file, and FileShare.None keeps it locked
            // until the using block closes the stream after saving.
            using (FileStream stream = new FileStream(fileName, FileMode.Create, FileAccess.Write, FileShare.None)) {
                Save(stream, null);
            }
        }
        public void Save(Stream stream, PdfSecurityHandler securityHandler) {
            Save(stream, securityHandler, false);
        }
        public void Save(Stream stream, bool enableObjectCompression) {
            Save(stream, null, enableObjectCompression);
        }
        /// <summary>
        /// Every other Save overload ends here, with a null handler and no object compression as
        /// defaults; overrides can adjust state before the PdfFile is written.
        /// </summary>
        public virtual void Save(Stream stream, PdfSecurityHandler securityHandler, bool enableObjectCompression) {
            pdfFile.Save(stream, id, securityHandler, enableObjectCompression);
        }
    }
}
