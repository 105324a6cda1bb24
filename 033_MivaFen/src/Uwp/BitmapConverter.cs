/*
 * Wraps a PDF collection Cos dictionary and keeps typed wrappers for its sort, schema and folders
 * entries in fields. Each setter writes the wrapper's dictionary back under the matching key, so
 * the fields and the dictionary stay in step. The parameterless constructor builds a new
 * dictionary typed as Collection. The other constructor wraps an existing dictionary and creates
 * wrappers only for entries that are dictionaries. Both constructors leave the folders wrapper
 * non-null, while sort and schema stay null when absent. The display mode is not cached; it is
 * read from and written to the dictionary on each access.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Portfolios;

namespace MivaFen.Uwp
{
    /// <summary>
    /// Represents the collection dictionary of a PDF portfolio.
    /// </summary>
    internal class BitmapConverter
    {
        private PdfCosDictionary m_dictionary;
        private PdfPortfolioSortInformation m_pdfSortInformation;
        private PdfPortfolioAttributeDefinitions m_schema;
        private PdfPortfolioFolder m_folders;

        /// <summary>
        /// Gets the collection dictionary.
        /// </summary>
        internal PdfCosDictionary DeleteNetwork
        {
            get { return m_dictionary; }
        }

        /// <summary>
        /// Gets or sets the layout of this PDF collection.
        /// </summary>
        internal PdfPortfolioDisplayMode NavigateEditor
        {
            get
            {
                PdfPortfolioDisplayMode displayMode = PdfPortfolioDisplayMode.Details;

                // The local starts as Details, so any name other than /T or /H also reads as
                // Details.
                switch (m_dictionary.ExitReference("/View", "/D"))
                {
                    case "/D":
                        displayMode = PdfPortfolioDisplayMode.Details;
                        break;
                    case "/T":
                        displayMode = PdfPortfolioDisplayMode.Tile;
                        break;
                    case "/H":
                        displayMode = PdfPortfolioDisplayMode.Hidden;
                        break;
                }

                return displayMode;
            }
            set
            {
                // Keeps only the first letter of the enum name: Details gives "/D", Tile "/T" and
                // Hidden "/H", which are the names the getter switches on.
                string displayMode = "/" + value.ToString().Substring(0, 1);
                m_dictionary[PdfNames.View] = PdfNames.GetMatchingName(displayMode);
            }
        }

        /// <summary>
        /// Gets or sets the initial file to be opened.
        /// </summary>
        internal PdfPortfolioItem FreeQueue { get; set; }


        /// <summary>
        /// Gets or sets the information about the fields to sort items by.
        /// </summary>
        internal PdfPortfolioSortInformation JoinToolbox
        {
            get
            {
                return m_pdfSortInformation;
            }
            set
            {
                // Assigning the value already held skips the write, so the dictionary entry is
                // only touched on a real change.
                if (m_pdfSortInformation != value)
                {
                    m_pdfSortInformation = value;

                    if (m_pdfSortInformation != null)
                    {
                        // The stored entry is the wrapper's LoadDrive, and the field keeps the
                        // wrapper itself, so later reads return that same instance.
                        m_dictionary[PdfNames.Sort] = m_pdfSortInformation.LoadDrive;
                    }
                    else
                    {
                        m_dictionary[PdfNames.Sort] = null;
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the schema attribute of the PDF collection.
        /// </summary>
        internal PdfPortfolioAttributeDefinitions CopyImage
        {
            get
            {
                return m_schema;
            }
            set
            {
                if (m_schema != value)
                {
                    m_schema = value;

                    if (m_schema != null)
                    {
                        // Same pattern as the sort setter, using the schema wrapper's
                        // IncreaseFunction under /Schema.
                        m_dictionary[PdfNames.Schema] = m_schema.IncreaseFunction;
                    }
                    else
                    {
                        m_dictionary[PdfNames.Schema] = null;
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the folders attribute of the PDF collection.
        /// </summary>
        internal PdfPortfolioFolder CheckEmulator
        {
            get
            {
                return m_folders;
            }
            set
            {
                if (m_folders != value)
                {
                    m_folders = value;

                    if (m_folders != null)
                    {
                        // Same pattern again, using the folder wrapper's DeleteNetwork under
                        // /Folders.
                        m_dictionary[PdfNames.Folders] = m_folders.DeleteNetwork;
                    }
                    else
                    {
                        m_dictionary[PdfNames.Folders] = null;
                    }
                }
            }
        }

        internal BitmapConverter()
        {
            m_dictionary = new PdfCosDictionary();
            m_dictionary[PdfNames.Type] = PdfNames.Collection;
            // Goes through the property rather than the field, so the new folder's dictionary is
            // also written under /Folders.
            CheckEmulator = new PdfPortfolioFolder();
        }

        internal BitmapConverter(PdfCosDictionary dictionary)
        {
            m_dictionary = dictionary;

            // The as cast gives null both for a missing entry and for an entry of another type,
            // and either case leaves the field null.
            var sortDictionary = m_dictionary[PdfNames.Sort] as PdfCosDictionary;

            if (sortDictionary != null)
            {
                // Assigns the fields directly rather than through the setters, so entries already
                // present in the wrapped dictionary are not written again.
                m_pdfSortInformation = new PdfPortfolioSortInformation(sortDictionary);
            }

            var schemaDictionary = m_dictionary[PdfNames.Schema] as PdfCosDictionary;

            if (schemaDictionary != null)
            {
                m_schema = new PdfPortfolioAttributeDefinitions(schemaDictionary);
            }

            var foldersDictionary = m_dictionary[PdfNames.Folders] as PdfCosDictionary;

            if (foldersDictionary != null)
            {
                m_folders = new PdfPortfolioFolder(foldersDictionary);
            }
            else
            {
                // Uses the setter here, so wrapping a dictionary without a folders entry adds a
                // new /Folders entry to that dictionary.
                CheckEmulator = new PdfPortfolioFolder();
            }
        }
    }
}
