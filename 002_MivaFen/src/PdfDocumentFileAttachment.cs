/*
 * Presents one embedded file as a file specification whose EF dictionary holds the data stream,
 * exposing payload, name, MIME type, description, relationship and dates. Getters walk
 * specification, EF dictionary and stream in turn and return null or DateTime.MinValue when a link
 * is missing, while the payload, MIME type and date setters first build any missing link. Name
 * holds the name-tree key, which the owning collection fills and stores by reference in its names
 * array, so FileName changes reach the tree as well.
 */
using System;
using System.Collections.Generic;
using MivaFen.Core.Cos;
using MivaFen.Core;
using MivaFen.NetCore;
namespace MivaFen {
    public class PdfDocumentFileAttachment {
        FileSpecification fileSpecification;
        PdfCosString name;
        /// <summary>
        /// A new attachment gets the full chain from specification to EF dictionary to stream, an
        /// empty name, and one clock reading for both dates.
        /// </summary>
        public PdfDocumentFileAttachment() {
            EmbeddedFileStream fileStream = new EmbeddedFileStream();
            EmbeddedFileDictionary embeddedFiles = new EmbeddedFileDictionary();
            embeddedFiles.File = fileStream;
            fileSpecification = new FileSpecification();
            fileSpecification.EmbeddedFiles = embeddedFiles;
            // Setting it explicitly writes an AFRelationship entry even for Unspecified.
            RelationshipToOwner = PdfFileAttachmentRelationship.Unspecified;
            name = new PdfCosString();
            DateTime now = DateTime.Now;
            CreationDate = now;
            ModifyDate = now;
        }
        internal PdfDocumentFileAttachment(PdfCosDictionary dictionary) {
            // A loaded attachment also starts with an empty name; the collection then replaces it
            // with the key read from the name tree.
            name = new PdfCosString();
            this.fileSpecification = new FileSpecification(dictionary);
            // These setters create the EF dictionary and stream if the loaded spec lacks them, and
            // they fill in only dates the file does not store.
            DateTime now = DateTime.Now;
            if(CreationDate == DateTime.MinValue) CreationDate = now;
            if(ModifyDate == DateTime.MinValue) ModifyDate = now;
        }
        /// <summary>
        /// Chains to the parameterless constructor, so the data setter finds the stream already in
        /// place and then stamps fresh dates.
        /// </summary>
        public PdfDocumentFileAttachment(byte[] fileData) : this() {
            Payload = fileData;
        }
        internal FileSpecification FileSpecification {
            get {
                return fileSpecification;
            }
            set {
                fileSpecification = value;
            }
        }
        internal PdfCosString Name {
            get {
                return name;
            }
            set {
                name = value;
            }
        }
        public PdfFileAttachmentRelationship RelationshipToOwner {
            get {
                PdfFileAttachmentRelationship relationship = PdfFileAttachmentRelationship.Unspecified;
                // A missing AFRelationship reads as Unspecified, and so does any name not matched
                // below.
                string relationshipName = this.fileSpecification.Dictionary.GetKeyValueAsString("/AFRelationship", "/Unspecified");
                if(relationshipName == "/Source") {
                    relationship = PdfFileAttachmentRelationship.Source;
                }
                else if(relationshipName == "/Data") {
                    relationship = PdfFileAttachmentRelationship.Data;
                }
                else if(relationshipName == "/Alternative") {
                    relationship = PdfFileAttachmentRelationship.Alternative;
                }
                else if(relationshipName == "/Supplement") {
                    relationship = PdfFileAttachmentRelationship.Supplement;
                }
                return relationship;
            }
            set {
                // The enum name becomes the PDF name, e.g. Source becomes /Source, which the
                // getter maps back.
                fileSpecification.Dictionary["/AFRelationship"] = new PdfCosName("/" + value.ToString());
            }
        }
        public byte[] Payload {
            get {
                byte[] data = null;
                if(this.fileSpecification != null) {
                    if(this.fileSpecification.EmbeddedFiles != null) {
                        if(this.fileSpecification.EmbeddedFiles.File != null) {
                            // Returns the decoded bytes, not the Flate-compressed form held in the
                            // stream.
                            data = this.fileSpecification.EmbeddedFiles.File.Data;
                        }
                    }
                }
                return data;
            }
            set {
                // Null throws; an empty array is accepted and stored with length 0.
                if(value == null) throw new ArgumentNullException("Data");
                if(this.fileSpecification == null) this.fileSpecification = new FileSpecification();
                if(this.fileSpecification.EmbeddedFiles == null) this.fileSpecification.EmbeddedFiles = new EmbeddedFileDictionary();
                if(this.fileSpecification.EmbeddedFiles.File == null) this.fileSpecification.EmbeddedFiles.File = new EmbeddedFileStream();
                this.fileSpecification.EmbeddedFiles.File.Data = value;
                // Writing data resets both dates, so CreationDate reflects the latest payload
                // rather than the first one.
                this.fileSpecification.EmbeddedFiles.File.CreationDate = DateTime.Now;
                this.fileSpecification.EmbeddedFiles.File.ModifyDate = DateTime.Now;
            }
        }
        public string FileName {
            get {
                return fileSpecification.FileName;
            }
            set {
                // Assigning the current name does nothing, so setting the empty string on a new
                // attachment, whose FileName reads as empty, does not throw. A real change
                // rewrites F and UF and mutates the shared key object in place.
                if(value != FileName) {
                    fileSpecification.FileName = value;
                    name.Value = value;
                }
            }
        }
        public string MimeType {
            get {
                string mimeType = null;
                if(this.fileSpecification != null) {
                    if(this.fileSpecification.EmbeddedFiles != null) {
                        if(this.fileSpecification.EmbeddedFiles.File != null) {
                            mimeType = this.fileSpecification.EmbeddedFiles.File.MimeType;
                        }
                    }
                }
                return mimeType;
            }
            set {
                if(this.fileSpecification == null) this.fileSpecification = new FileSpecification();
                if(this.fileSpecification.EmbeddedFiles == null) this.fileSpecification.EmbeddedFiles = new EmbeddedFileDictionary();
                if(this.fileSpecification.EmbeddedFiles.File == null) this.fileSpecification.EmbeddedFiles.File = new EmbeddedFileStream();
                // A MIME type change counts as a modification and touches ModifyDate.
                this.fileSpecification.EmbeddedFiles.File.MimeType = value;
                this.fileSpecification.EmbeddedFiles.File.ModifyDate = DateTime.Now;
            }
        }
        public string Description {
            get {
                return fileSpecification.Description;
            }
            set {
                fileSpecification.Description = value;
                // Changing the description also sets ModifyDate, which lives on the stream, so
                // this can create the EF dictionary and stream when they are missing.
                ModifyDate = DateTime.Now;
            }
        }
        public DateTime CreationDate {
            get {
                // MinValue comes back when any link in the chain is missing, not only when the
                // date entry is absent.
                DateTime creationDate = DateTime.MinValue;
                if(this.fileSpecification != null) {
                    if(this.fileSpecification.EmbeddedFiles != null) {
                        if(this.fileSpecification.EmbeddedFiles.File != null) {
                            creationDate = this.fileSpecification.EmbeddedFiles.File.CreationDate;
                        }
                    }
                }
                return creationDate;
            }
            set {
                if(this.fileSpecification == null) this.fileSpecification = new FileSpecification();
                if(this.fileSpecification.EmbeddedFiles == null) this.fileSpecification.EmbeddedFiles = new EmbeddedFileDictionary();
                if(this.fileSpecification.EmbeddedFiles.File == null) this.fileSpecification.EmbeddedFiles.File = new EmbeddedFileStream();
                this.fileSpecification.EmbeddedFiles.File.CreationDate = value;
            }
        }
        public DateTime ModifyDate {
            get {
                DateTime modifyDate = DateTime.MinValue;
                if(this.fileSpecification != null) {
                    if(this.fileSpecification.EmbeddedFiles != null) {
                        if(this.fileSpecification.EmbeddedFiles.File != null) {
                            modifyDate = this.fileSpecification.EmbeddedFiles.File.ModifyDate;
                        }
                    }
                }
                return modifyDate;
            }
            set {
                if(this.fileSpecification == null) this.fileSpecification = new FileSpecification();
                if(this.fileSpecification.EmbeddedFiles == null) this.fileSpecification.EmbeddedFiles = new EmbeddedFileDictionary();
                if(this.fileSpecification.EmbeddedFiles.File == null) this.fileSpecification.EmbeddedFiles.File = new EmbeddedFileStream();
                this.fileSpecification.EmbeddedFiles.File.ModifyDate = value;
            }
        }
    }
}
