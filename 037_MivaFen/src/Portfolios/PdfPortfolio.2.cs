/*
 * Wraps a PDF portfolio collection dictionary and keeps typed wrappers for its sort, schema and
 * root-folder entries in step with the keys they live under. Each setter stores the wrapper in a
 * field and writes the wrapper's dictionary into the collection dictionary (for the schema, its
 * reference), so the wrapper and the raw dictionary show the same state. One constructor builds a
 * fresh collection with a new root folder. The other wraps a dictionary read from a file, builds
 * wrappers only for the entries already present, and creates a root folder if none exists. The
 * display mode is not cached and is read from or written to the View entry on each access.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Portfolios
{
    internal class PdfPortfolio
    {
        #region Public

        // gets the PDF dictionary
        internal PdfCosDictionary Dictionary
        {
            get { return _dictionary; }
        }

        // gets or sets the display style for the collection.
        internal PdfPortfolioDisplayMode DisplayMode
        {
            get
            {
                // Details is also the result for any View value other than D, T or H, and for a
                // missing entry, since the default passed to GetString is D.
                PdfPortfolioDisplayMode displayMode = PdfPortfolioDisplayMode.Details;
                switch (_dictionary.GetString(PdfNames.View, "D"))
                {
                    case "D":
                    {
                        displayMode = PdfPortfolioDisplayMode.Details;
                        break;
                    }
                    case "T":
                    {
                        displayMode = PdfPortfolioDisplayMode.Tile;
                        break;
                    }
                    case "H":
                    {
                        displayMode = PdfPortfolioDisplayMode.Hidden;
                        break;
                    }
                }

                return displayMode;
            }
            set
            {
                // The name written is a slash plus the first letter of the enum member's name,
                // e.g. Tile gives "/T" and Hidden gives "/H", which are the letters the getter
                // switches on; this relies on each member's name starting with that letter.
                string attributeValueKey = "/" + value.ToString().Substring(0, 1);
                _dictionary[PdfNames.View] = PdfNames.GetMatchingName(attributeValueKey);
            }
        }

        // gets or sets the portfolio item
        internal PdfPortfolioItem Item
        {
            // The item is only held in a field; nothing is written to the collection dictionary
            // here.
            get { return _item; }
            set { _item = value; }
        }

        // gets or sets information about the sort order of the items in the portfolio.
        internal PdfPortfolioSortInformation SortInformation
        {
            get { return _sortInformation; }
            set
            {
                // Assigning the instance already held does nothing; otherwise the Sort entry is
                // replaced by the new wrapper's dictionary, or set to null when the wrapper is
                // null.
                if (!ReferenceEquals(_sortInformation, value))
                {
                    _sortInformation = value;

                    if (_sortInformation != null)
                    {
                        _dictionary[PdfNames.Sort] = _sortInformation.Dictionary;
                    }
                    else
                    {
                        _dictionary[PdfNames.Sort] = null;
                    }
                }
            }
        }

        // gets or sets the schema dictionary representing fields within the collection.
        internal PdfPortfolioAttributeDefinitions SchemaDefinitions
        {
            get { return _schemaDefinitions; }
            set
            {
                if (!ReferenceEquals(_schemaDefinitions, value))
                {
                    _schemaDefinitions = value;

                    if (_schemaDefinitions != null)
                    {
                        // The schema is stored through its Reference, whereas Sort and Folders
                        // store the wrapper's Dictionary.
                        _dictionary[PdfNames.Schema] = _schemaDefinitions.Reference;
                    }
                    else
                    {
                        _dictionary[PdfNames.Schema] = null;
                    }
                }
            }
        }

        // gets or sets the root folder
        internal PdfPortfolioFolder Folder
        {
            get { return _folder; }
            set
            {
                if (!ReferenceEquals(_folder, value))
                {
                    _folder = value;

                    if (_folder != null)
                    {
                        _dictionary[PdfNames.Folders] = _folder.Dictionary;
                    }
                    else
                    {
                        _dictionary[PdfNames.Folders] = null;
                    }
                }
            }
        }

        #endregion

        #region Internal

        #region Fields and properties

        //portfolio collection dictionary
        private PdfCosDictionary _dictionary;

        //portfolio item
        private PdfPortfolioItem _item;

        //sort information
        private PdfPortfolioSortInformation _sortInformation;

        //schema definitions
        private PdfPortfolioAttributeDefinitions _schemaDefinitions;

        //root folder
        private PdfPortfolioFolder _folder;
        
        #endregion

        #region Constructors

        /// <summary>
        /// Initializes new instance of PdfPortfolio class.
        /// </summary>
        internal PdfPortfolio()
        {
            _dictionary = new PdfCosDictionary();
            _dictionary[PdfNames.Type] = PdfNames.Collection;
            // The root folder goes through the Folder setter rather than the field, so the Folders
            // entry is written into the new dictionary as well.
            this.Folder = new PdfPortfolioFolder();
        }

        /// <summary>
        /// Initializes new instance of PdfPortfolio class.
        /// </summary>
        internal PdfPortfolio(PdfCosDictionary dictionary)
        {
            // The given dictionary is held by reference, so changes made through this object
            // modify it directly.
            _dictionary = dictionary;
            // Existing Sort and Schema entries are wrapped by assigning the fields directly, since
            // the dictionary already holds them; an entry that is missing or is not a dictionary
            // leaves the field null.
            PdfCosDictionary sortInformation = dictionary[PdfNames.Sort] as PdfCosDictionary;
            if (sortInformation != null)
            {
                _sortInformation = new PdfPortfolioSortInformation(sortInformation);
            }

            PdfCosDictionary schema = dictionary[PdfNames.Schema] as PdfCosDictionary;

            if (schema != null)
            {
                _schemaDefinitions = new PdfPortfolioAttributeDefinitions(schema);
            }

            PdfCosDictionary folders = dictionary[PdfNames.Folders] as PdfCosDictionary;

            if (folders != null)
            {
                // Wrapping an existing Folders dictionary also loads its child-folder tree,
                // because the folder's constructor builds a PdfPortfolioFolderCollection that
                // walks the Child/Next chain.
                _folder = new PdfPortfolioFolder(folders);
            }
            else
            {
                // When the file has no usable Folders entry, a new root folder is created through
                // the setter, which adds a Folders entry to the loaded dictionary.
                this.Folder = new PdfPortfolioFolder();
            }

        }

        #endregion

        #endregion
    }
}
