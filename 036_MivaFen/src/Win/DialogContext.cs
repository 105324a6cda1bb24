/*
 * Keeps a PDF portfolio collection dictionary together with typed wrappers for its sort, schema
 * and folders entries, so a dialog can read and change the collection through properties. One
 * constructor starts a fresh dictionary typed as a collection. The other wraps an existing
 * dictionary and builds a wrapper only for each entry that is itself a dictionary. Each wrapper
 * setter stores the new object and writes its underlying dictionary back under the matching key,
 * which keeps the fields and the dictionary in step. The display mode is not cached, while the
 * initial item lives only in its field and is never written to the dictionary.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Portfolios;

namespace MivaFen.Win
{
    internal class DialogContext
    {
        PdfCosDictionary collectionDictionary;

        PdfPortfolioItem initialItem;

        PdfPortfolioSortInformation sortInformation;

        PdfPortfolioAttributeDefinitions attributeDefinitions;

        PdfPortfolioFolder rootFolder;

        internal DialogContext()
        {
            collectionDictionary = new PdfCosDictionary();
            collectionDictionary[PdfNames.Type] = PdfNames.Collection;
            // Goes through the setter rather than the field, so the new folder's dictionary is
            // also stored under Folders; the field is still null here, so the change check passes.
            TestProcess = new PdfPortfolioFolder();
        }
        internal DialogContext(PdfCosDictionary collectionDictionary)
        {
            this.collectionDictionary = collectionDictionary;

            var sort = collectionDictionary[PdfNames.Sort] as PdfCosDictionary;

            if (sort != null)
            {
                // Wrappers built from existing entries are assigned to their fields directly,
                // because the dictionary already holds them.
                sortInformation = new PdfPortfolioSortInformation(sort);
            }

            var schema = collectionDictionary[PdfNames.Schema] as PdfCosDictionary;

            if (schema != null)
            {
                attributeDefinitions = new PdfPortfolioAttributeDefinitions(schema);
            }

            var folders = collectionDictionary[PdfNames.Folders] as PdfCosDictionary;

            if (folders != null)
            {
                rootFolder = new PdfPortfolioFolder(folders);
            }
            else
            {
                // With no Folders dictionary, a new root folder is created and written into the
                // collection through the setter, so the root folder property is non-null right
                // after either constructor.
                TestProcess = new PdfPortfolioFolder();
            }
        }
        internal PdfCosDictionary RemoveFunction
        {
            get { return collectionDictionary; }
        }

        internal PdfPortfolioDisplayMode FindFunction
        {
            get
            {
                var displayMode = PdfPortfolioDisplayMode.Details;

                // Reads View with "D" as the fallback; any value other than D, T or H also ends as
                // Details, e.g. "X" matches no case and the starting value is kept.
                switch (collectionDictionary.ReduceControl("View", "D"))
                {
                    case "D":
                        displayMode = PdfPortfolioDisplayMode.Details;
                        break;
                    case "T":
                        displayMode = PdfPortfolioDisplayMode.Tile;
                        break;
                    case "H":
                        displayMode = PdfPortfolioDisplayMode.Hidden;
                        break;
                }

                return displayMode;
            }
            set
            {
                // Builds the name from the first letter of the enum name: Tile gives "/T", Hidden
                // "/H" and Details "/D", the same letters the getter maps back.
                var viewName = "/" + value.ToString().Substring(0, 1);

                collectionDictionary[PdfNames.View] = PdfNames.GetMatchingName(viewName);
            }
        }
        internal PdfPortfolioItem ExtractOutline
        {
            get { return initialItem; }
            set { initialItem = value; }
        }

        internal PdfPortfolioSortInformation ConnectToolbox
        {
            get { return sortInformation; }
            set
            {
                // Only a different object triggers a write; assigning the same wrapper again
                // leaves the dictionary untouched, and null stores null under Sort.
                if (sortInformation != value)
                {
                    sortInformation = value;

                    if (sortInformation != null)
                    {
                        collectionDictionary[PdfNames.Sort] = sortInformation.HideConnection;
                    }
                    else
                    {
                        collectionDictionary[PdfNames.Sort] = null;
                    }
                }
            }
        }

        internal PdfPortfolioAttributeDefinitions DisconnectControl
        {
            get { return attributeDefinitions; }
            set
            {
                // Same rule as the sort setter: the dictionary is written only when the object
                // changes, with the wrapper's dictionary or null stored under Schema.
                if (attributeDefinitions != value)
                {
                    attributeDefinitions = value;

                    if (attributeDefinitions != null)
                    {
                        collectionDictionary[PdfNames.Schema] = attributeDefinitions.CloseView;
                    }
                    else
                    {
                        collectionDictionary[PdfNames.Schema] = null;
                    }
                }
            }
        }

        internal PdfPortfolioFolder TestProcess
        {
            get { return rootFolder; }
            set
            {
                // Same change check; the folder's dictionary, or null, is stored under Folders.
                if (rootFolder != value)
                {
                    rootFolder = value;

                    if (rootFolder != null)
                    {
                        collectionDictionary[PdfNames.Folders] = rootFolder.RemoveFunction;
                    }
                    else
                    {
                        collectionDictionary[PdfNames.Folders] = null;
                    }
                }
            }
        }
    }
}
