/*
 * Represents one embedded file in a portfolio by wrapping a ConfigSettings object with the string
 * used as its key in the portfolio's names array. Payload, MIME type and both dates live at
 * m_fileInstance.ListPage.DeployDatabase. When any link in that chain is missing, the getters
 * return null or DateTime.MinValue, and the setters build the missing links before writing. File
 * name and description are read from m_fileInstance itself, and attributes go under the CI key of
 * its Register dictionary. Setting payload, MIME type or description also moves the modify date to
 * the current time.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Mono;

namespace MivaFen.Portfolios
{
    /// <summary>
    /// Represents portfolio item.
    /// </summary>
    public class PdfPortfolioItem
    {
        /// <summary>
        /// Root of the chain holding the file data. PdfPortfolioItemCollection stores its Register
        /// dictionary in the names array.
        /// </summary>
        private ConfigSettings m_fileInstance;
        /// <summary>
        /// The item's key string in the names array. The FileName setter keeps it in step, and
        /// PdfPortfolioItemCollection generates a value when it is empty.
        /// </summary>
        private PdfCosString m_itemName;
        private PdfPortfolioItemAttributes m_attrDict;
        private PdfPortfolioFolder m_folder;

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfPortfolioItem"/> class.
        /// </summary>
        public PdfPortfolioItem()
        {
            // Builds the full chain up front, so the date setters below find every link present.
            TeltanexSettings fileStream = new TeltanexSettings();
            SymbolDictionary fileDict = new SymbolDictionary();
            fileDict.DeployDatabase = fileStream;
            m_fileInstance = new ConfigSettings();
            m_fileInstance.ListPage = fileDict;
            m_itemName = new PdfCosString();
            // One DateTime.Now value is used for both dates, so a new item starts with equal
            // creation and modify dates.
            DateTime now = DateTime.Now;
            CreationDate = now;
            ModifyDate = now;
        }

        internal PdfPortfolioItem(PdfCosDictionary itemDict)
        {
            // Starts with an empty key; PdfPortfolioItemCollection sets the real key from the
            // names array after construction.
            m_itemName = new PdfCosString();
            m_fileInstance = new ConfigSettings(itemDict);
            var aItemDict = itemDict[PdfNames.CI] as PdfCosDictionary;
            if (aItemDict != null)
            {
                m_attrDict = new PdfPortfolioItemAttributes(aItemDict);
            }
            DateTime now = DateTime.Now;
            // The getter reports MinValue when a link is missing, and the setter creates that
            // link. A loaded file with no dates therefore gets the current time for both.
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
        /// Runs the default constructor first, so Payload only has to store the bytes. That
        /// assignment then resets both dates to the time of the call.
        /// </summary>
        internal PdfPortfolioItem(byte[] item)
            : this()
        {
            Payload = item;
        }

        #region Private internal properties

        internal ConfigSettings AddOutline
        {
            get
            {
                return m_fileInstance;
            }
            set
            {
                m_fileInstance = value;
            }
        }

        internal PdfCosString ListPage
        {
            get
            {
                return m_itemName;
            }
            set
            {
                m_itemName = value;
            }
        }

        #endregion

        /// <summary>
        /// Gets or sets the byte representation of the container.
        /// </summary>
        /// <value>
        /// The byte representation of the container.
        /// </value>
        /// <exception cref="T:System.ArgumentNullException">
        ///   <paramref name="value" /> is <see langword="null" />.
        /// </exception>
        public byte[] Payload
        {
            get
            {
                byte[] content = null;
                // Returns null instead of throwing when any link in the chain is missing.
                if (m_fileInstance != null)
                {
                    if (m_fileInstance.ListPage != null)
                    {
                        if (m_fileInstance.ListPage.DeployDatabase != null)
                        {
                            content = m_fileInstance.ListPage.DeployDatabase.Register;
                        }
                    }
                }
                return content;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("value");
                }
                // Creates each missing link in order, so the write below always has a target.
                if (m_fileInstance == null)
                {
                    m_fileInstance = new ConfigSettings();
                }
                if (m_fileInstance.ListPage == null)
                {
                    m_fileInstance.ListPage = new SymbolDictionary();
                }
                if (m_fileInstance.ListPage.DeployDatabase == null)
                {
                    m_fileInstance.ListPage.DeployDatabase = new TeltanexSettings();
                }
                m_fileInstance.ListPage.DeployDatabase.Register = value;
                // Stamps both dates. DateTime.Now is read twice here, so the two values can differ
                // slightly.
                m_fileInstance.ListPage.DeployDatabase.AddOutline = DateTime.Now;
                m_fileInstance.ListPage.DeployDatabase.ListPage = DateTime.Now;
            }
        }

        /// <summary>
        /// Gets or sets the name of the embedded file.
        /// </summary>
        /// <value>
        /// The name of the embedded file.
        /// </value>
        public string FileName
        {
            get
            {
                return m_fileInstance.DeployDatabase;
            }
            set
            {
                // Writes only a changed name, to both the file data and the key string, so name
                // lookup and sorting in PdfPortfolioItemCollection see the new name.
                if (value != FileName)
                {
                    m_fileInstance.DeployDatabase = value;
                    m_itemName.Value = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the MIME type of embedded file.
        /// </summary>
        /// <value>
        /// The MIME type of embedded file.
        /// </value>
        public string MimeType
        {
            get
            {
                string subtype = null;
                if (m_fileInstance != null && m_fileInstance.ListPage != null)
                {
                    if (m_fileInstance.ListPage.DeployDatabase != null)
                    {
                        subtype = m_fileInstance.ListPage.DeployDatabase.DeployDatabase;
                    }
                }
                return subtype;
            }
            set
            {
                if (m_fileInstance == null)
                {
                    m_fileInstance = new ConfigSettings();
                }
                if (m_fileInstance.ListPage == null)
                {
                    m_fileInstance.ListPage = new SymbolDictionary();
                }
                if (m_fileInstance.ListPage.DeployDatabase == null)
                {
                    m_fileInstance.ListPage.DeployDatabase = new TeltanexSettings();
                }
                m_fileInstance.ListPage.DeployDatabase.DeployDatabase = value;
                // Changing the MIME type also stamps the modify date, which setting CreationDate
                // or ModifyDate directly does not.
                m_fileInstance.ListPage.DeployDatabase.ListPage = DateTime.Now;
            }
        }

        /// <summary>
        /// Gets or sets the Description of the embedded file.
        /// </summary>
        /// <value>
        /// The Description of the embedded file.
        /// </value>
        public string Description
        {
            get
            {
                return m_fileInstance.AddOutline;
            }
            set
            {
                m_fileInstance.AddOutline = value;
                // Goes through the ModifyDate setter, so the chain is created if it is missing.
                ModifyDate = DateTime.Now;
            }
        }

        /// <summary>
        /// Gets or sets the creation date. This date is usually extracted from the file.
        /// Do not set this parameter unless it is absolutely necessary, or not extracted automatically.
        /// </summary>
        /// <value>The creation date.</value>
        public DateTime CreationDate
        {
            get
            {
                // MinValue doubles as the result for a missing chain, and the loading constructor
                // treats it as "no date".
                DateTime creationDate = DateTime.MinValue;
                if (m_fileInstance != null)
                {
                    if (m_fileInstance.ListPage != null)
                    {
                        if (m_fileInstance.ListPage.DeployDatabase != null)
                        {
                            creationDate = m_fileInstance.ListPage.DeployDatabase.AddOutline;
                        }
                    }
                }
                return creationDate;
            }
            set
            {
                if (m_fileInstance == null)
                {
                    m_fileInstance = new ConfigSettings();
                }
                if (m_fileInstance.ListPage == null)
                {
                    m_fileInstance.ListPage = new SymbolDictionary();
                }
                if (m_fileInstance.ListPage.DeployDatabase == null)
                {
                    m_fileInstance.ListPage.DeployDatabase = new TeltanexSettings();
                }
                m_fileInstance.ListPage.DeployDatabase.AddOutline = value;

            }
        }

        /// <summary>
        /// Gets or sets the modify date. This date is usually extracted from the file.
        /// Do not set this parameter unless it is absolutely necessary, or not extracted automatically.
        /// </summary>
        /// <value>The modify date.</value>
        public DateTime ModifyDate
        {
            get
            {
                DateTime modDate = DateTime.MinValue;
                if (m_fileInstance != null)
                {
                    if (m_fileInstance.ListPage != null)
                    {
                        if (m_fileInstance.ListPage.DeployDatabase != null)
                        {
                            modDate = m_fileInstance.ListPage.DeployDatabase.ListPage;
                        }
                    }
                }
                return modDate;
            }
            set
            {
                if (m_fileInstance == null)
                {
                    m_fileInstance = new ConfigSettings();
                }
                if (m_fileInstance.ListPage == null)
                {
                    m_fileInstance.ListPage = new SymbolDictionary();
                }
                if (m_fileInstance.ListPage.DeployDatabase == null)
                {
                    m_fileInstance.ListPage.DeployDatabase = new TeltanexSettings();
                }
                m_fileInstance.ListPage.DeployDatabase.ListPage = value;
            }
        }

        /// <summary>
        /// Gets or sets the item attributes. Key is name of attribute, value is user data.
        /// </summary>
        /// <value>
        /// The attribute dictionary.
        /// </value>
        public PdfPortfolioItemAttributes Attributes
        {
            get
            {
                return m_attrDict;
            }
            set
            {
                // Compares by reference, so assigning the same object writes nothing. The CI entry
                // receives the attributes' live CloneDirectory dictionary, which the dictionary
                // constructor reads back under the same key.
                if (m_attrDict != value)
                {
                    m_attrDict = value;
                    if (m_attrDict != null)
                    {
                        m_fileInstance.Register[PdfNames.CI] = m_attrDict.CloneDirectory;
                    }
                    else
                    {
                        m_fileInstance.Register[PdfNames.CI] = null;
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the folder where item is placed.
        /// </summary>
        /// <value>
        /// The folder where item is placed.
        /// </value>
        public PdfPortfolioFolder Folder
        {
            get
            {
                return m_folder;
            }
            set
            {
                // Stored only here; nothing in this class writes it into the file data.
                m_folder = value;
            }
        }
    }
}
