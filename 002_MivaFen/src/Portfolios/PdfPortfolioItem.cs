/*
 * Models one embedded file of a portable collection as a wrapper over a FileSpecification whose
 * embedded file stream carries the bytes, MIME type and dates. Readers walk the chain
 * FileSpecification, EmbeddedFiles, File and return null or DateTime.MinValue where a link is
 * missing, while writers create every missing link before storing the value. Attributes are
 * mirrored into the specification dictionary under /CI, FileName is kept in step with a separate
 * name string, and Folder is kept only in a field.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.NetCore;

namespace MivaFen.Portfolios
{

    /// <summary>
    /// Represents a file in the portable collection.
    /// </summary>
    public class PdfPortfolioItem
    {

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfPortfolioItem"/> class.
        /// </summary>
        public PdfPortfolioItem()
        {
            // Builds the whole specification chain up front, so the date setters below and later
            // property writes find every link in place.
            EmbeddedFileDictionary projectSet = new EmbeddedFileDictionary();
            var referenceService = new EmbeddedFileStream();
            projectSet.File = referenceService;
            fileSpecification = new FileSpecification();
            fileSpecification.EmbeddedFiles = projectSet;

            // A fresh string object that the FileName setter later updates in place; it is not
            // read from any dictionary.
            this.fileNameKey = new PdfCosString();

            // One captured time keeps the creation and modification dates identical on a new item.
            var now = DateTime.Now;

            CreationDate = now;
            ModifyDate = now;
        }

        /// <summary>
        /// Wraps a specification dictionary loaded from a file. The /CI entry of that same
        /// dictionary, when it is a dictionary, becomes the attributes.
        /// </summary>
        internal PdfPortfolioItem(PdfCosDictionary dictionary)
        {
            // As in the default path, the name key starts detached and does not reflect the loaded
            // file name until FileName is assigned a different value.
            this.fileNameKey = new PdfCosString();
            this.fileSpecification = new FileSpecification(dictionary);

            var attributesDictionary = dictionary[PdfNames.CI] as PdfCosDictionary;
            if (attributesDictionary != null)
            {
                this.attributes = new PdfPortfolioItemAttributes(attributesDictionary);
            }

            var now = DateTime.Now;

            // Loaded items keep their stored dates; a missing date is set to the current time.
            if (CreationDate == DateTime.MinValue)
            {
                CreationDate = now;
            }
            if (ModifyDate == DateTime.MinValue)
            {
                ModifyDate = now;
            }
        }

        /// <summary>
        /// Chains to the default constructor first, so the chain exists and the dates are set
        /// before Payload stores the bytes and stamps both dates again.
        /// </summary>
        internal PdfPortfolioItem(byte[] data)
            : this()
        {
            Payload = data;
        }

        #region Private members

        FileSpecification fileSpecification;
        PdfCosString fileNameKey;
        PdfPortfolioItemAttributes attributes;
        PdfPortfolioFolder folder;

        #endregion

        internal FileSpecification FileSpecification
        {
            get { return fileSpecification; }
            set { fileSpecification = value; }
        }

        internal PdfCosString FileNameKey
        {
            get { return fileNameKey; }
            set { fileNameKey = value; }
        }

        /// <summary>
        /// Gets or sets the document that represents the item.
        /// </summary>
        public byte[] Payload
        {
            get
            {
                // Returns null rather than throwing when the specification, embedded file
                // dictionary or stream is absent.
                byte[] result = null;
                if (fileSpecification != null)
                {
                    if (fileSpecification.EmbeddedFiles != null)
                    {
                        if (fileSpecification.EmbeddedFiles.File != null)
                        {
                            result = fileSpecification.EmbeddedFiles.File.Data;
                        }
                    }
                }

                return result;
            }

            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("Data");
                }
                // Each missing link is created in turn, so the setter works even on an item loaded
                // without an embedded file.
                if (fileSpecification == null)
                {
                    fileSpecification = new FileSpecification();
                }
                if (fileSpecification.EmbeddedFiles == null)
                {
                    fileSpecification.EmbeddedFiles = new EmbeddedFileDictionary();
                }
                if (fileSpecification.EmbeddedFiles.File == null)
                {
                    fileSpecification.EmbeddedFiles.File = new EmbeddedFileStream();
                }
                fileSpecification.EmbeddedFiles.File.Data = value;
                // Storing bytes resets both the creation and modification dates of the stream to
                // the current time, replacing any dates set earlier.
                fileSpecification.EmbeddedFiles.File.CreationDate = DateTime.Now;
                fileSpecification.EmbeddedFiles.File.ModifyDate = DateTime.Now;
            }
        }

        /// <summary>
        /// Gets or sets the actual name of the file embedded in the portable collection.
        /// </summary>
        public string FileName
        {
            get { return fileSpecification.FileName; }
            set
            {
                // Assignments equal to the current name are skipped, so FileNameKey changes only
                // on a real rename. Its Value is changed in place, so every holder of that same
                // string object sees the new name.
                if (value != FileName)
                {
                    fileSpecification.FileName = value;
                    fileNameKey.Value = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets a name object giving the MIME type of the file, as defined in Internet RFC 2046, Multipurpose Internet Mail Extensions (MIME) Part Two: Media Types.
        /// The type of the file may be application-specific.
        /// </summary>
        public string MimeType
        {
            get
            {
                string result = null;
                if (fileSpecification != null && fileSpecification.EmbeddedFiles != null && fileSpecification.EmbeddedFiles.File != null)
                {
                    result = fileSpecification.EmbeddedFiles.File.MimeType;
                }

                return result;
            }

            // Unlike Payload, this setter has no null check; the value goes straight to the
            // stream's MimeType once the chain is complete.
            set
            {
                if (fileSpecification == null)
                {
                    fileSpecification = new FileSpecification();
                }
                if (fileSpecification.EmbeddedFiles == null)
                {
                    fileSpecification.EmbeddedFiles = new EmbeddedFileDictionary();
                }
                if (fileSpecification.EmbeddedFiles.File == null)
                {
                    fileSpecification.EmbeddedFiles.File = new EmbeddedFileStream();
                }
                fileSpecification.EmbeddedFiles.File.MimeType = value;
                // Only the modification date is stamped; the creation date is left as it was.
                fileSpecification.EmbeddedFiles.File.ModifyDate = DateTime.Now;
            }
        }

        /// <summary>
        /// Gets or sets the description string.
        /// </summary>
        /// <value>
        /// The description string.
        /// </value>
        public string Description
        {
            get { return fileSpecification.Description; }
            set
            {
                // The description lives on the specification, but the timestamp lands on the
                // embedded stream through ModifyDate, which creates any missing links.
                fileSpecification.Description = value;
                ModifyDate = DateTime.Now;
            }
        }

        /// <summary>
        /// Gets the creation date of the embedded object or file.
        /// </summary>
        public DateTime CreationDate
        {
            get
            {
                // DateTime.MinValue marks a missing date. The loaded constructor tests for it to
                // decide whether to stamp the current time.
                DateTime result = DateTime.MinValue;

                if (fileSpecification != null)
                {
                    if (fileSpecification.EmbeddedFiles != null)
                    {
                        if (fileSpecification.EmbeddedFiles.File != null)
                        {
                            result = fileSpecification.EmbeddedFiles.File.CreationDate;
                        }
                    }
                }

                return result;
            }

            set
            {
                if (fileSpecification == null)
                {
                    fileSpecification = new FileSpecification();
                }
                if (fileSpecification.EmbeddedFiles == null)
                {
                    fileSpecification.EmbeddedFiles = new EmbeddedFileDictionary();
                }
                if (fileSpecification.EmbeddedFiles.File == null)
                {
                    fileSpecification.EmbeddedFiles.File = new EmbeddedFileStream();
                }
                fileSpecification.EmbeddedFiles.File.CreationDate = value;
            }
        }

        /// <summary>
        /// Gets the embedded file's most recent modification date.
        /// </summary>
        public DateTime ModifyDate
        {
            get
            {
                DateTime result = DateTime.MinValue;

                if (fileSpecification != null)
                {
                    if (fileSpecification.EmbeddedFiles != null)
                    {
                        if (fileSpecification.EmbeddedFiles.File != null)
                        {
                            result = fileSpecification.EmbeddedFiles.File.ModifyDate;
                        }
                    }
                }

                return result;
            }

            set
            {
                if (fileSpecification == null)
                {
                    fileSpecification = new FileSpecification();
                }
                if (fileSpecification.EmbeddedFiles == null)
                {
                    fileSpecification.EmbeddedFiles = new EmbeddedFileDictionary();
                }
                if (fileSpecification.EmbeddedFiles.File == null)
                {
                    fileSpecification.EmbeddedFiles.File = new EmbeddedFileStream();
                }
                fileSpecification.EmbeddedFiles.File.ModifyDate = value;
            }
        }

        /// <summary>
        /// Gets or sets the attributes associated with the folder.
        /// May contain metadata about the item or application-private data.
        /// </summary>
        public PdfPortfolioItemAttributes Attributes
        {
            get { return attributes; }
            set
            {
                // The reference comparison makes reassigning the same instance a no-op, and null
                // writes null under /CI of the specification dictionary.
                if (attributes != value)
                {
                    attributes = value;
                    if (attributes != null)
                    {
                        fileSpecification.Dictionary[PdfNames.CI] = attributes.CosDictionary;
                    }
                    else
                    {
                        fileSpecification.Dictionary[PdfNames.CI] = null;
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the folder the item is in.
        /// </summary>
        public PdfPortfolioFolder Folder
        {
            // Only this field changes; neither the folder's dictionary nor its collections are
            // updated here.
            get { return folder; }
            set { folder = value; }
        }
    }

}
