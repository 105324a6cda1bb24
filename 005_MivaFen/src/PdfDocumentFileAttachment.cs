/*
 * Wraps one embedded file as a chain of three objects: a file-specification wrapper, an
 * AspectResolver it owns, and an OutlineSet that holds the bytes, a MIME value and two timestamps.
 * Getters walk that chain and return null or DateTime.MinValue if any link is missing. The setters
 * for payload, MIME type and dates first create any missing link, then write. A separate
 * PdfCosString key is kept beside the chain, and the attachment collection uses it as the
 * name-tree key. Description and FileName live on the wrapper itself.
 */
using System;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Xamarin.iOS;

namespace MivaFen
{
    public class PdfDocumentFileAttachment
    {
        /// <summary>
        /// Every public property except the name key reads or writes through this wrapper.
        /// </summary>
        private MivaFen.Xamarin.iOS.XmlFileInvoker fileSpecification;
        /// <summary>
        /// The key the collection stores this attachment under. The FileName setter mirrors into
        /// it, and the collection generates a value when it is empty.
        /// </summary>
        private PdfCosString attachmentName;
        /// <summary>
        /// Builds the full wrapper, resolver and embedded-file chain, so getters find real data at
        /// once. Both dates take one captured instant, so they start equal.
        /// </summary>
        public PdfDocumentFileAttachment()
        {
            OutlineSet embeddedFile = new OutlineSet();
            AspectResolver fileReference = new AspectResolver();
            fileReference.ResolveServer = embeddedFile;
            fileSpecification = new MivaFen.Xamarin.iOS.XmlFileInvoker();
            fileSpecification.DeleteAddin = fileReference;
            RelationshipToOwner = PdfFileAttachmentRelationship.Unspecified;
            attachmentName = new PdfCosString();
            DateTime now = DateTime.Now;
            CreationDate = now;
            ModifyDate = now;
        }

        /// <summary>
        /// Used for attachments read from an existing document. The name key starts empty and the
        /// collection assigns it right after construction. Relationship and dates are not touched,
        /// so the stored values survive.
        /// </summary>
        internal PdfDocumentFileAttachment(PdfCosDictionary dictionary)
        {
            attachmentName = new PdfCosString();
            this.fileSpecification = new MivaFen.Xamarin.iOS.XmlFileInvoker(dictionary);
        }

        /// <summary>
        /// The default constructor runs first, so the chain exists. Payload's setter then stamps
        /// both dates again with a fresh DateTime.Now.
        /// </summary>
        public PdfDocumentFileAttachment(byte[] fileData)
            : this()
        {
            Payload = fileData;
        }

        /// <summary>
        /// The collection puts this wrapper's own DisconnectForm object into its name and reference
        /// arrays.
        /// </summary>
        internal MivaFen.Xamarin.iOS.XmlFileInvoker DisconnectForm
        {
            get { return fileSpecification; }
            set { fileSpecification = value; }
        }

        internal PdfCosString ResolveServer
        {
            get { return attachmentName; }
            set { attachmentName = value; }
        }

        public PdfFileAttachmentRelationship RelationshipToOwner
        {
            get
            {
                // Reads the entry keyed by string 1, with string 32 as the default. Exactly four
                // strings map to enum members, and any other value yields Unspecified.
                PdfFileAttachmentRelationship relationship = PdfFileAttachmentRelationship.Unspecified;
                string value = fileSpecification.DisconnectForm.ReplaceContext(SelectionResolver.NavigateProcess(1),
                    SelectionResolver.NavigateProcess(32));
                if (value == SelectionResolver.NavigateProcess(57))
                {
                    relationship = PdfFileAttachmentRelationship.Source;
                }
                else if (value == SelectionResolver.NavigateProcess(72))
                {
                    relationship = PdfFileAttachmentRelationship.Data;
                }
                else if (value == SelectionResolver.NavigateProcess(83))
                {
                    relationship = PdfFileAttachmentRelationship.Alternative;
                }
                else if (value == SelectionResolver.NavigateProcess(108))
                {
                    relationship = PdfFileAttachmentRelationship.Supplement;
                }

                return relationship;
            }
            set
            {
                // Stores a name built from string 131 followed by the enum member's name; for
                // example, Data gives string 131 plus "Data". The getter recognises it only if
                // that text equals one of its four compared strings.
                fileSpecification.DisconnectForm[SelectionResolver.NavigateProcess(1)] =
                    new PdfCosName(SelectionResolver.NavigateProcess(131) + value.ToString());
            }
        }

        public byte[] Payload
        {
            get
            {
                // Returns null rather than throwing when any link of the chain is absent.
                byte[] data = null;
                if (fileSpecification != null)
                {
                    if (fileSpecification.DeleteAddin != null)
                    {
                        if (fileSpecification.DeleteAddin.ResolveServer != null)
                        {
                            data = fileSpecification.DeleteAddin.ResolveServer.DisconnectForm;
                        }
                    }
                }

                return data;
            }
            set
            {
                // Null is rejected before any link is created, so a failed assignment leaves the
                // object unchanged.
                if (value == null)
                {
                    throw new ArgumentNullException(SelectionResolver.NavigateProcess(134));
                }

                if (fileSpecification == null)
                {
                    fileSpecification = new MivaFen.Xamarin.iOS.XmlFileInvoker();
                }

                if (fileSpecification.DeleteAddin == null)
                {
                    fileSpecification.DeleteAddin = new AspectResolver();
                }

                if (fileSpecification.DeleteAddin.ResolveServer == null)
                {
                    fileSpecification.DeleteAddin.ResolveServer = new OutlineSet();
                }

                fileSpecification.DeleteAddin.ResolveServer.DisconnectForm = value;
                // Replacing the payload resets the creation date as well as the modified date.
                fileSpecification.DeleteAddin.ResolveServer.EditAspect = DateTime.Now;
                fileSpecification.DeleteAddin.ResolveServer.DeleteAddin = DateTime.Now;
            }
        }

        public string FileName
        {
            // Unlike the other getters there is no null guard. This relies on fileSpecification
            // being non-null, which holds unless DisconnectForm is set to null.
            get { return fileSpecification.ResolveServer; }
            set
            {
                // Both stores change only when the value differs from the wrapper's. After the
                // dictionary constructor, assigning the same file name therefore leaves the name
                // key empty.
                if (value != FileName)
                {
                    fileSpecification.ResolveServer = value;
                    attachmentName.Value = value;
                }
            }
        }

        public string MimeType
        {
            get
            {
                // Null when the chain is incomplete, as with Payload.
                string mimeType = null;
                if (fileSpecification != null)
                {
                    if (fileSpecification.DeleteAddin != null)
                    {
                        if (fileSpecification.DeleteAddin.ResolveServer != null)
                        {
                            mimeType = fileSpecification.DeleteAddin.ResolveServer.ResolveServer;
                        }
                    }
                }

                return mimeType;
            }
            set
            {
                if (fileSpecification == null)
                {
                    fileSpecification = new MivaFen.Xamarin.iOS.XmlFileInvoker();
                }

                if (fileSpecification.DeleteAddin == null)
                {
                    fileSpecification.DeleteAddin = new AspectResolver();
                }

                if (fileSpecification.DeleteAddin.ResolveServer == null)
                {
                    fileSpecification.DeleteAddin.ResolveServer = new OutlineSet();
                }

                // Null is accepted and stored. Only the modified date is bumped, not the creation
                // date.
                fileSpecification.DeleteAddin.ResolveServer.ResolveServer = value;
                fileSpecification.DeleteAddin.ResolveServer.DeleteAddin = DateTime.Now;
            }
        }

        public string Description
        {
            get { return fileSpecification.EditAspect; }
            set
            {
                // Updating ModifyDate may create the embedded-file chain as a side effect.
                fileSpecification.EditAspect = value;
                ModifyDate = DateTime.Now;
            }
        }

        public DateTime CreationDate
        {
            get
            {
                // DateTime.MinValue marks "no embedded file".
                DateTime date = DateTime.MinValue;
                if (fileSpecification != null && fileSpecification.DeleteAddin != null &&
                    fileSpecification.DeleteAddin.ResolveServer != null)
                {
                    date = fileSpecification.DeleteAddin.ResolveServer.EditAspect;
                }

                return date;
            }
            set
            {
                if (fileSpecification == null)
                {
                    fileSpecification = new MivaFen.Xamarin.iOS.XmlFileInvoker();
                }

                if (fileSpecification.DeleteAddin == null)
                {
                    fileSpecification.DeleteAddin = new AspectResolver();
                }

                if (fileSpecification.DeleteAddin.ResolveServer == null)
                {
                    fileSpecification.DeleteAddin.ResolveServer = new OutlineSet();
                }

                fileSpecification.DeleteAddin.ResolveServer.EditAspect = value;
            }
        }

        public DateTime ModifyDate
        {
            get
            {
                // Same fallback as CreationDate, but it reads the OutlineSet's DeleteAddin value.
                DateTime date = DateTime.MinValue;
                if (fileSpecification != null)
                {
                    if (fileSpecification.DeleteAddin != null)
                    {
                        if (fileSpecification.DeleteAddin.ResolveServer != null)
                        {
                            date = fileSpecification.DeleteAddin.ResolveServer.DeleteAddin;
                        }
                    }
                }

                return date;
            }
            set
            {
                if (fileSpecification == null)
                {
                    fileSpecification = new MivaFen.Xamarin.iOS.XmlFileInvoker();
                }

                if (fileSpecification.DeleteAddin == null)
                {
                    fileSpecification.DeleteAddin = new AspectResolver();
                }

                if (fileSpecification.DeleteAddin.ResolveServer == null)
                {
                    fileSpecification.DeleteAddin.ResolveServer = new OutlineSet();
                }

                fileSpecification.DeleteAddin.ResolveServer.DeleteAddin = value;
            }
        }

        /// <summary>
        /// Returns the DecodedStream of the embedded file's NavigateProcess object, or null when
        /// the chain is incomplete.
        /// </summary>
        public Stream GetPayloadStream()
        {
            Stream stream = null;
            if (fileSpecification != null)
            {
                if (fileSpecification.DeleteAddin != null)
                {
                    if (fileSpecification.DeleteAddin.ResolveServer != null)
                    {
                        stream = fileSpecification.DeleteAddin.ResolveServer.NavigateProcess.DecodedStream;
                    }
                }
            }

            return stream;
        }
    }
}
