/*
 * Wraps the PDF collection dictionary behind a portfolio, keeping typed wrappers for its sort,
 * schema and folders entries alongside the raw dictionary. One constructor builds a new dictionary
 * of type Collection; the other wraps an existing one, making wrappers only for entries that are
 * present. Both make sure a root folder exists. The sort, schema and folder setters write the new
 * object's dictionary, or null, back into the wrapped dictionary. The view mode is read and
 * written straight from the dictionary, while the portfolio item is held only here.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Portfolios;

namespace MivaFen.Win
{
    internal class PluginManager
    {
        #region Private Fields

        private PdfCosDictionary dictionary;

        private PdfPortfolioItem item;
        private PdfPortfolioSortInformation sortInformation;
        private PdfPortfolioAttributeDefinitions attributeDefinitions;

        private PdfPortfolioFolder folder;

        #endregion Private Fields

        #region Internal Constructors

        internal PluginManager()
        {
            // Starts with only the Type entry; the line below goes through the property setter, so
            // the new folder's dictionary is also stored under Folders.
            dictionary = new PdfCosDictionary();
            dictionary[PdfNames.Type] = PdfNames.Collection;
            UncheckConfig = new PdfPortfolioFolder();
        }

        internal PluginManager(PdfCosDictionary dictionary)
        {
            // The dictionary is kept as given, not copied, so later property writes change the
            // caller's object.
            this.dictionary = dictionary;

            PdfCosDictionary sortDictionary = dictionary[PdfNames.Sort] as PdfCosDictionary;
            if (sortDictionary != null)
            {
                sortInformation = new PdfPortfolioSortInformation(sortDictionary);
            }

            PdfCosDictionary schemaDictionary = dictionary[PdfNames.Schema] as PdfCosDictionary;
            if (schemaDictionary != null)
            {
                attributeDefinitions = new PdfPortfolioAttributeDefinitions(schemaDictionary);
            }

            PdfCosDictionary foldersDictionary = dictionary[PdfNames.Folders] as PdfCosDictionary;
            if (foldersDictionary != null)
            {
                // Assigned to the field directly because the dictionary already holds this entry;
                // the else branch uses the setter so the new root folder is written in.
                folder = new PdfPortfolioFolder(foldersDictionary);
            }
            else
            {
                UncheckConfig = new PdfPortfolioFolder();
            }
        }

        #endregion Internal Constructors

        #region Internal Properties

        internal PdfCosDictionary UnregisterPartition
        {
            get { return dictionary; }
        }

        internal PdfPortfolioDisplayMode RebuildXmlFile
        {
            get
            {
                PdfPortfolioDisplayMode mode = PdfPortfolioDisplayMode.Details;
                // Reads the entry with a default equal to the first compared value, so a missing
                // entry gives Details.
                string view = dictionary.FreeProject(TreeNodeStream.RebuildEmulator(24777), TreeNodeStream.RebuildEmulator(23570));
                if (view == TreeNodeStream.RebuildEmulator(23570))
                {
                    mode = PdfPortfolioDisplayMode.Details;
                }
                else if (view == TreeNodeStream.RebuildEmulator(23575))
                {
                    mode = PdfPortfolioDisplayMode.Tile;
                }
                else if (view == TreeNodeStream.RebuildEmulator(24788))
                {
                    mode = PdfPortfolioDisplayMode.Hidden;
                }

                // Any value that matches none of the three comparisons also gives Details.
                return mode;
            }
            set
            {
                string prefix = TreeNodeStream.RebuildEmulator(525);
                // Builds the name from a fixed prefix and the first letter of the enum's name; for
                // example, Tile gives the prefix followed by "T".
                string name = prefix + value.ToString().Substring(0, 1);
                dictionary[PdfNames.View] = PdfNames.GetMatchingName(name);
            }
        }

        /// <summary>
        /// Unlike the other properties, this value is not written to the dictionary.
        /// </summary>
        internal PdfPortfolioItem RemoveContext
        {
            get { return item; }
            set
            {
                item = value;
            }
        }

        internal PdfPortfolioSortInformation BuildSelection
        {
            get { return sortInformation; }
            set
            {
                // Assigning the same instance again does nothing; a new instance replaces the Sort
                // entry with its dictionary, and null stores null under that key.
                if (sortInformation != value)
                {
                    sortInformation = value;
                    if (sortInformation != null)
                    {
                        dictionary[PdfNames.Sort] = sortInformation.RebuildEmulator;
                    }
                    else
                    {
                        dictionary[PdfNames.Sort] = null;
                    }
                }
            }
        }

        internal PdfPortfolioAttributeDefinitions QuoteRegistry
        {
            get { return attributeDefinitions; }
            set
            {
                // Same pattern as BuildSelection, applied to the Schema entry.
                if (attributeDefinitions != value)
                {
                    attributeDefinitions = value;
                    if (attributeDefinitions != null)
                    {
                        dictionary[PdfNames.Schema] = attributeDefinitions.ReplaceReference;
                    }
                    else
                    {
                        dictionary[PdfNames.Schema] = null;
                    }
                }
            }
        }

        internal PdfPortfolioFolder UncheckConfig
        {
            get { return folder; }
            set
            {
                // Same pattern again, for the Folders entry; the constructors rely on this setter
                // to add the root folder.
                if (folder != value)
                {
                    folder = value;
                    if (folder != null)
                    {
                        dictionary[PdfNames.Folders] = folder.UnregisterPartition;
                    }
                    else
                    {
                        dictionary[PdfNames.Folders] = null;
                    }
                }
            }
        }

        #endregion Internal Properties
    }
}
