/*
 * Wraps a PDF file specification that carries an embedded file stream, and exposes that file's
 * bytes, name, MIME type, description, dates and collection attributes. Most properties read
 * through the chain file specification → EmbeddedFiles → File, returning null or DateTime.MinValue
 * when a link is missing. Their setters create any missing link before writing, so the first write
 * builds the structure. Writes to the payload, MIME type and description also stamp the
 * modification date, which lives on the embedded file stream. A separate PdfCosString mirrors the
 * file name and is exposed as FileNameString.
 */
using System;
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Wpf;

namespace MivaFen.Portfolios
{
    /// <summary>
    /// Represents file item within Portfolio.
    /// </summary>
    public class PdfPortfolioItem
    {
        #region Public

        /// <summary>
        /// Initializes new instance of PdfPortfolioItem class.
        /// </summary>
        public PdfPortfolioItem()
        {
            // Builds the full chain up front: an embedded file stream inside an EmbeddedFiles
            // dictionary inside a new file specification.
            PdfEmbeddedFile stream = new PdfEmbeddedFile();
            PdfEmbeddedFileDictionary factory = new PdfEmbeddedFileDictionary();
            factory.File = stream;
            _dictionary = new PdfFileSpecification();
            _dictionary.EmbeddedFiles = factory;
            _fileName = new PdfCosString();
            // One captured time is used for both dates, so a new item starts with equal creation
            // and modification dates.
            DateTime now = DateTime.Now;
            CreationDate = now;
            ModifyDate = now;
        }

        /// <summary>
        /// Gets or sets raw embedded file data.
        /// </summary>
        public byte[] Payload
        {
            get
            {
                byte[] result = null;
                if (_dictionary != null)
                {
                    if (_dictionary.EmbeddedFiles != null)
                    {
                        if (_dictionary.EmbeddedFiles.File != null)
                        {
                            result = _dictionary.EmbeddedFiles.File.Payload;
                        }
                    }
                }

                return result;
            }
            set
            {
                // A null payload is rejected; an empty array is passed through.
                if (value == null)
                {
                    throw new ArgumentNullException("value");
                }

                // Missing levels of the chain are created from the outside in, so File exists
                // before the payload is assigned.
                if (_dictionary == null)
                {
                    _dictionary = new PdfFileSpecification();
                }

                if (_dictionary.EmbeddedFiles == null)
                {
                    _dictionary.EmbeddedFiles = new PdfEmbeddedFileDictionary();
                }

                if (_dictionary.EmbeddedFiles.File == null)
                {
                    _dictionary.EmbeddedFiles.File = new PdfEmbeddedFile();
                }

                _dictionary.EmbeddedFiles.File.Payload = value;
                // Replacing the payload restamps both dates on the stream, including CreationDate;
                // the two DateTime.Now reads may differ slightly.
                _dictionary.EmbeddedFiles.File.CreationDate = DateTime.Now;
                _dictionary.EmbeddedFiles.File.ModifyDate = DateTime.Now;
            }
        }

        /// <summary>
        /// Gets or sets the name of the file.
        /// </summary>
        public string FileName
        {
            get { return _dictionary.FileName; }
            set
            {
                // Assigning the name already stored returns without writing, so the mirror string
                // is only updated here on an actual change.
                if (value != FileName)
                {
                    _dictionary.FileName = value;
                    _fileName.Value = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the MIME type of the file.
        /// </summary>
        public string MimeType
        {
            get
            {
                string mimeType = null;
                if (_dictionary != null)
                {
                    if (_dictionary.EmbeddedFiles != null)
                    {
                        if (_dictionary.EmbeddedFiles.File != null)
                        {
                            mimeType = _dictionary.EmbeddedFiles.File.MimeType;
                        }
                    }
                }

                return mimeType;
            }
            set
            {
                // As in the payload setter, missing levels are created first; the value, null
                // included, is then handed to the stream as is.
                if (_dictionary == null)
                {
                    _dictionary = new PdfFileSpecification();
                }

                if (_dictionary.EmbeddedFiles == null)
                {
                    _dictionary.EmbeddedFiles = new PdfEmbeddedFileDictionary();
                }

                if (_dictionary.EmbeddedFiles.File == null)
                {
                    _dictionary.EmbeddedFiles.File = new PdfEmbeddedFile();
                }

                _dictionary.EmbeddedFiles.File.MimeType = value;
                // A MIME type change stamps only the modification date.
                _dictionary.EmbeddedFiles.File.ModifyDate = DateTime.Now;
            }
        }

        /// <summary>
        /// Gets or sets the description of the file.
        /// </summary>
        public string Description
        {
            get { return _dictionary.Description; }
            set
            {
                _dictionary.Description = value;
                // The description lives on the file specification, but the stamp goes through the
                // ModifyDate property and so lands on the embedded file stream, creating it if
                // absent.
                ModifyDate = DateTime.Now;
            }
        }

        /// <summary>
        /// Gets or sets the date and time when the file was created.
        /// </summary>
        public DateTime CreationDate
        {
            get
            {
                // DateTime.MinValue stands for no date when the chain is incomplete; the loading
                // constructor checks for it to detect a missing date.
                DateTime result = DateTime.MinValue;
                if (_dictionary != null)
                {
                    if (_dictionary.EmbeddedFiles != null && _dictionary.EmbeddedFiles.File != null)
                    {
                        result = _dictionary.EmbeddedFiles.File.CreationDate;
                    }
                }

                return result;
            }
            set
            {
                if (_dictionary == null)
                {
                    _dictionary = new PdfFileSpecification();
                }
                if (_dictionary.EmbeddedFiles == null)
                {
                    _dictionary.EmbeddedFiles = new PdfEmbeddedFileDictionary();
                }

                if (_dictionary.EmbeddedFiles.File == null)
                {
                    _dictionary.EmbeddedFiles.File = new PdfEmbeddedFile();
                }

                _dictionary.EmbeddedFiles.File.CreationDate = value;
            }
        }

        /// <summary>
        /// Gets or sets the date and time when the file was last modified.
        /// </summary>
        public DateTime ModifyDate
        {
            get
            {
                DateTime result = DateTime.MinValue;
                if (_dictionary != null)
                {
                    if (_dictionary.EmbeddedFiles != null)
                    {
                        if (_dictionary.EmbeddedFiles.File != null)
                        {
                            result = _dictionary.EmbeddedFiles.File.ModifyDate;
                        }
                    }
                }

                return result;
            }
            set
            {
                if (_dictionary == null)
                {
                    _dictionary = new PdfFileSpecification();
                }

                if (_dictionary.EmbeddedFiles == null)
                {
                    _dictionary.EmbeddedFiles = new PdfEmbeddedFileDictionary();
                }

                if (_dictionary.EmbeddedFiles.File == null)
                {
                    _dictionary.EmbeddedFiles.File = new PdfEmbeddedFile();
                }

                _dictionary.EmbeddedFiles.File.ModifyDate = value;
            }
        }

        /// <summary>
        /// Gets or sets attributes associated with the file.
        /// </summary>
        public PdfPortfolioItemAttributes Attributes
        {
            get { return _portfolioAttributes; }
            set
            {
                // The attributes dictionary goes under CI in the file specification's underlying
                // dictionary; reassigning the same instance does nothing, and null sets the entry
                // to null.
                if (!ReferenceEquals(_portfolioAttributes, value))
                {
                    _portfolioAttributes = value;
                    if (_portfolioAttributes != null)
                    {
                        _dictionary.Dictionary[PdfNames.CI] = _portfolioAttributes.Dictionary;
                    }
                    else
                    {
                        _dictionary.Dictionary[PdfNames.CI] = null;
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets folder in which file resides.
        /// </summary>
        public PdfPortfolioFolder Folder
        {
            get { return _folder; }
            set 
            {
                // The folder is only held in a field; nothing is written to the file specification
                // here.
                _folder = value;
            }
        }

        #endregion

        #region internal

        private PdfFileSpecification _dictionary;
        /// <summary>
        /// A separate string object kept in step with the file name by the FileName setter and
        /// exposed through FileNameString.
        /// </summary>
        private PdfCosString _fileName;
        private PdfPortfolioItemAttributes _portfolioAttributes;
        private PdfPortfolioFolder _folder;

        //gets or sets the file specification
        internal PdfFileSpecification FileSpecification
        {
            get { return _dictionary; }
            set { _dictionary = value; }
        }

        //gets or sets the file name string
        internal PdfCosString FileNameString
        {
            get { return _fileName; }
            set { _fileName = value; }
        }

        //initializes new instance of PdfPortfolioItem class.
        internal PdfPortfolioItem(PdfCosDictionary itemDictionary)
        {
            // Wraps an existing file specification. Dates stored in the file are kept; only a
            // missing date is set to the current time.
            this._fileName = new PdfCosString();
            this._dictionary = new PdfFileSpecification(itemDictionary);
            // Any CI entry that is a dictionary becomes the Attributes wrapper; the field is set
            // directly, so nothing is written back.
            PdfCosDictionary portfolioAttributes = itemDictionary[PdfNames.CI] as PdfCosDictionary;

            if (portfolioAttributes != null)
            {
                _portfolioAttributes = new PdfPortfolioItemAttributes(portfolioAttributes);
            }

            // The date getters return MinValue when the embedded file is absent, so these setters
            // then create the EmbeddedFiles dictionary and file stream, and an item loaded without
            // one gains a new embedded file stream.
            DateTime now = DateTime.Now;
            if (CreationDate == DateTime.MinValue)
            {
                CreationDate = now;
            }
            if (ModifyDate == DateTime.MinValue)
            {
                ModifyDate = now;
            }
        }

        internal PdfPortfolioItem(byte[] data)
            : this()
        {
            // Runs after the default constructor, so the payload setter restamps both dates on the
            // stream already built there.
            Payload = data;
        }

        #endregion
    }
}
