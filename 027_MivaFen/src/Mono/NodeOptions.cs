/*
 * Keeps a PDF collection dictionary in step with typed wrappers for its sort, schema and folder
 * entries. Each wrapper setter caches the object and rewrites or nulls the matching dictionary
 * entry, while the getters only return the cached field. The view mode is never cached: it is read
 * from and written to the View entry on every access. One constructor builds a fresh dictionary,
 * and the other wraps a loaded dictionary and rebuilds the wrappers from the entries it finds.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Portfolios;

namespace MivaFen.Mono
{
    internal class NodeOptions
    {
        /// <summary>
        /// Backing dictionary that all wrapper setters and the view property write into;
        /// SearchTemplate exposes it.
        /// </summary>
        private PdfCosDictionary activeUserData;

        private PdfPortfolioItem generatorHandle;

        private PdfPortfolioSortInformation filterList;

        private PdfPortfolioAttributeDefinitions optionsToken;

        private PdfPortfolioFolder uriMap;

        internal PdfCosDictionary SearchTemplate
        {
            get
            {
                return activeUserData;
            }
        }

        internal PdfPortfolioDisplayMode ClearBitmap
        {
            get
            {
                PdfPortfolioDisplayMode result = PdfPortfolioDisplayMode.Details;
                // Reads the View entry and falls back to the value that maps to Details when the
                // entry is absent; a string matching none of the three cases also yields Details.
                string viewName = activeUserData.ReplaceSolution(EmulatorEventArgs.EditComponent(26288), EmulatorEventArgs.EditComponent(24081));
                if (viewName == EmulatorEventArgs.EditComponent(24081))
                {
                    result = PdfPortfolioDisplayMode.Details;
                }
                else if (viewName == EmulatorEventArgs.EditComponent(24086))
                {
                    result = PdfPortfolioDisplayMode.Tile;
                }
                else if (viewName == EmulatorEventArgs.EditComponent(26299))
                {
                    result = PdfPortfolioDisplayMode.Hidden;
                }
                return result;
            }
            set
            {
                // The local shadows the field, so only the dictionary changes here. The name is a
                // looked-up prefix plus the first letter of the enum name, so Tile gives that
                // prefix followed by T.
                string activeUserData = EmulatorEventArgs.EditComponent(131) + value.ToString().Substring(0, 1);
                SearchTemplate[PdfNames.View] = PdfNames.GetMatchingName(activeUserData);
            }
        }

        internal PdfPortfolioItem FindContext
        {
            get
            {
                return generatorHandle;
            }
            // Unlike the other setters, this one only stores the item and writes nothing into the
            // dictionary.
            set
            {
                generatorHandle = value;
            }
        }

        internal PdfPortfolioSortInformation EnablePath
        {
            get
            {
                return filterList;
            }
            set
            {
                // Assigning the same reference again does nothing. A new object replaces the Sort
                // entry with its dictionary, and null assigns null to that entry.
                if (filterList != value)
                {
                    filterList = value;
                    if (filterList != null)
                    {
                        SearchTemplate[PdfNames.Sort] = EnablePath.EditComponent;
                    }
                    else
                    {
                        SearchTemplate[PdfNames.Sort] = null;
                    }
                }
            }
        }

        internal PdfPortfolioAttributeDefinitions UpdateTreeNode
        {
            get
            {
                return optionsToken;
            }
            set
            {
                // Same pattern as EnablePath, applied to the Schema entry.
                if (optionsToken != value)
                {
                    optionsToken = value;
                    if (optionsToken != null)
                    {
                        SearchTemplate[PdfNames.Schema] = UpdateTreeNode.ClearPlugin;
                    }
                    else
                    {
                        SearchTemplate[PdfNames.Schema] = null;
                    }
                }
            }
        }

        internal PdfPortfolioFolder LoadPath
        {
            get
            {
                return uriMap;
            }
            set
            {
                // Same pattern again for the Folders entry, which stores the folder's own
                // dictionary.
                if (uriMap != value)
                {
                    uriMap = value;
                    if (uriMap != null)
                    {
                        SearchTemplate[PdfNames.Folders] = LoadPath.SearchTemplate;
                    }
                    else
                    {
                        SearchTemplate[PdfNames.Folders] = null;
                    }
                }
            }
        }

        internal NodeOptions()
        {
            activeUserData = new PdfCosDictionary();
            activeUserData[PdfNames.Type] = PdfNames.Collection;
            // Goes through the setter rather than the field, so the new folder's dictionary is
            // also written to Folders; the change check passes because the field starts out null.
            LoadPath = new PdfPortfolioFolder();
        }

        internal NodeOptions(PdfCosDictionary activeUserData)
        {
            this.activeUserData = activeUserData;
            // Wrappers are built straight into the fields, bypassing the setters, so the loaded
            // entries are not rewritten. An entry that is missing or of another type makes the as
            // cast yield null, which leaves the field null.
            PdfCosDictionary sortDictionary = activeUserData[PdfNames.Sort] as PdfCosDictionary;
            if (sortDictionary != null)
            {
                filterList = new PdfPortfolioSortInformation(sortDictionary);
            }
            PdfCosDictionary schemaDictionary = activeUserData[PdfNames.Schema] as PdfCosDictionary;
            if (schemaDictionary != null)
            {
                optionsToken = new PdfPortfolioAttributeDefinitions(schemaDictionary);
            }
            PdfCosDictionary foldersDictionary = activeUserData[PdfNames.Folders] as PdfCosDictionary;
            if (foldersDictionary != null)
            {
                uriMap = new PdfPortfolioFolder(foldersDictionary);
            }
            else
            {
                // With no usable Folders entry, a new folder is created through the setter, which
                // adds a Folders entry to the loaded dictionary.
                LoadPath = new PdfPortfolioFolder();
            }
        }
    }
}
