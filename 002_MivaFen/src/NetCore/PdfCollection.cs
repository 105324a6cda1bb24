/*
 * Wraps a collection COS dictionary and exposes its view mode, sort, schema and folder tree as
 * typed properties. New collections get a fresh dictionary, while loaded ones wrap an existing
 * dictionary and build wrappers for the /Sort, /Schema and /Folders sub-dictionaries present. The
 * Sort, AttributeDefinitions and RootFolder setters write the wrapper's own dictionary under the
 * matching key, so field and dictionary stay in step. InitialDocument lives only in its field.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Portfolios;

namespace MivaFen.NetCore 
{
    internal class PdfCollection
    {
        internal PdfCollection()
        {
            dictionary = new PdfCosDictionary();
            // Through the RootFolder setter, a new collection always starts with an empty root
            // folder already linked in as Folders.
            dictionary[PdfNames.Type] = PdfNames.Collection;
            RootFolder = new PdfPortfolioFolder();
        }

        /// <summary>
        /// Loads an existing collection by building wrappers around the sub-dictionaries already
        /// present rather than copying them.
        /// </summary>
        internal PdfCollection(PdfCosDictionary dictionary)
        {
            this.dictionary = dictionary;

            var sort = dictionary[PdfNames.Sort] as PdfCosDictionary;
            if (sort != null)
            {
                sortInformation = new PdfPortfolioSortInformation(sort);
            }
            var schema = dictionary[PdfNames.Schema] as PdfCosDictionary;
            if (schema != null)
            {
                attributeDefinitions = new PdfPortfolioAttributeDefinitions(schema);
            }
            var folders = dictionary[PdfNames.Folders] as PdfCosDictionary;
            if (folders != null)
            {
                // Assigning the field directly skips the setter, since the dictionary already
                // holds these folders under /Folders.
                rootFolder = new PdfPortfolioFolder(folders);
            }
            else
            {
                // A loaded collection lacking /Folders gets an empty root folder, which the setter
                // writes into the loaded dictionary. This works because rootFolder is still null
                // and so differs from the new folder.
                RootFolder = new PdfPortfolioFolder();
            }
        }

        #region Private members

        PdfCosDictionary dictionary;
        PdfPortfolioItem initialItem;
        PdfPortfolioSortInformation sortInformation;
        PdfPortfolioAttributeDefinitions attributeDefinitions;
        PdfPortfolioFolder rootFolder;

        #endregion

        internal PdfCosDictionary Node
        {
            get { return dictionary; }
        }

        internal PdfPortfolioDisplayMode DisplayMode
        {
            get
            {
                PdfPortfolioDisplayMode result = PdfPortfolioDisplayMode.Details;
                // A missing /View reads as "/D". Any value other than /D, /T or /H also yields
                // Details, through the preset default.
                string view = dictionary.GetKeyValueAsString("/View", "/D");
                switch (view)
                {
                    case "/D":
                        result = PdfPortfolioDisplayMode.Details;
                        break;

                    case "/T":
                        result = PdfPortfolioDisplayMode.Tile;
                        break;

                    case "/H":
                        result = PdfPortfolioDisplayMode.Hidden;
                        break;
                }

                return result;
            }

            set
            {
                // Takes the first letter of the enum member name, so Tile becomes "/T" and Hidden
                // becomes "/H", matching the names the getter reads back.
                string @switch = "/" + value.ToString().Substring(0, 1);
                dictionary[PdfNames.View] = PdfNames.GetMatchingName(@switch);
            }
        }

        internal PdfPortfolioItem InitialDocument
        {
            // Held only in this field; nothing here writes it into the collection dictionary.
            get { return initialItem; }
            set { initialItem = value; }
        }

        internal PdfPortfolioSortInformation Sort
        {
            get { return sortInformation; }
            set
            {
                // The reference check makes assigning the same instance a no-op, and null writes
                // null under /Sort.
                if (sortInformation != value)
                {
                    sortInformation = value;
                    if (sortInformation != null)
                    {
                        dictionary[PdfNames.Sort] = sortInformation.CosDictionary;
                    }
                    else
                    {
                        dictionary[PdfNames.Sort] = null;
                    }
                }
            }
        }

        internal PdfPortfolioAttributeDefinitions AttributeDefinitions
        {
            get { return attributeDefinitions; }
            set
            {
                if (attributeDefinitions != value)
                {
                    attributeDefinitions = value;
                    if (attributeDefinitions != null)
                    {
                        dictionary[PdfNames.Schema] = attributeDefinitions.CosDictionary;
                    }
                    else
                    {
                        dictionary[PdfNames.Schema] = null;
                    }
                }
            }
        }

        internal PdfPortfolioFolder RootFolder
        {
            get { return rootFolder; }
            set
            {
                if (rootFolder != value)
                {
                    rootFolder = value;
                    if (rootFolder != null)
                    {
                        dictionary[PdfNames.Folders] = rootFolder.CosDictionary;
                    }
                    else
                    {
                        dictionary[PdfNames.Folders] = null;
                    }
                }
            }
        }
    }
}
