/*
 * Wraps a PDF collection dictionary (the portfolio's root settings) and exposes its sort, schema,
 * folder and view entries as typed objects. Setters keep the wrapped dictionary in step: they
 * store each wrapper's underlying object under the matching key, or set that key to null when
 * cleared. One constructor builds a fresh dictionary and the other wraps an existing one, creating
 * only the missing folder root.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Portfolios;
using System;

namespace MivaFen.Xamarin.Android
{
    internal class ProjectInfo
    {
        /// <summary>
        /// The dictionary that every setter writes into, so it must be assigned before any property
        /// is set.
        /// </summary>
        private PdfCosDictionary versionCache;

        /// <summary>
        /// Held only in this field and never written to the dictionary, unlike the sort, schema and
        /// folder values.
        /// </summary>
        private PdfPortfolioItem rootContainer;
        private PdfPortfolioSortInformation containerCache;
        private PdfPortfolioAttributeDefinitions cancelEnabled;
        private PdfPortfolioFolder outputList;

        /// <summary>
        /// Creates a new instance of the ProjectInfo class.
        /// </summary>
        internal ProjectInfo()
        {
            // create the dictionary with the collection type.
            versionCache = new PdfCosDictionary();
            versionCache[PdfNames.Type] = PdfNames.Collection;
            // Goes through the setter, so the new empty root folder is also stored under the
            // Folders key.
            SplitTextFile = new PdfPortfolioFolder();
        }

        internal ProjectInfo(PdfCosDictionary versionCache)
        {
            // Assigned first because the SplitTextFile setter in the else branch writes into it.
            this.versionCache = versionCache;
            PdfCosDictionary containerCache = versionCache[PdfNames.Sort] as PdfCosDictionary;
            if (containerCache != null)
            {
                this.containerCache = new PdfPortfolioSortInformation(containerCache);
            }
            // A missing or non-dictionary Sort or Schema entry leaves the matching field null.
            PdfCosDictionary inputCache = versionCache[PdfNames.Schema] as PdfCosDictionary;
            if (inputCache != null)
            {
                cancelEnabled = new PdfPortfolioAttributeDefinitions(inputCache);
            }
            PdfCosDictionary outputList = versionCache[PdfNames.Folders] as PdfCosDictionary;
            if (outputList != null)
            {
                this.outputList = new PdfPortfolioFolder(outputList);
            }
            else
            {
                // With no usable Folders entry, a new root folder is created and written into the
                // passed-in dictionary.
                SplitTextFile = new PdfPortfolioFolder();
            }
        }

        internal PdfCosDictionary ExtractDisk
        {
            get { return versionCache; }
        }

        internal PdfPortfolioDisplayMode EnableMenu
        {
            get
            {
                // Details is the fallback, so a missing or unrecognised view value reads as
                // Details.
                PdfPortfolioDisplayMode mode = PdfPortfolioDisplayMode.Details;

                // The second argument also matches the Details branch, so a missing entry resolves
                // to Details either way.
                string str = versionCache.NavigateControl(FunctionResolver.OpenNode(25766), FunctionResolver.OpenNode(23570));
                if (str == FunctionResolver.OpenNode(23570))
                {
                    mode = PdfPortfolioDisplayMode.Details;
                }
                else if (str == FunctionResolver.OpenNode(23575))
                {
                    mode = PdfPortfolioDisplayMode.Tile;
                }
                else if (str == FunctionResolver.OpenNode(25777))
                {
                    mode = PdfPortfolioDisplayMode.Hidden;
                }
                return mode;
            }
            set
            {
                // Builds the stored name from a fixed prefix plus the first letter of the enum
                // name, e.g. Tile gives the prefix followed by "T".
                string str = FunctionResolver.OpenNode(131) + value.ToString().Substring(0, 1);
                versionCache[PdfNames.View] = PdfNames.GetMatchingName(str);
            }
        }

        internal PdfPortfolioItem RebuildToolbar
        {
            get
            {
                return rootContainer;
            }
            set
            {
                rootContainer = value;
            }
        }

        /// <summary>
        /// Gets or sets information about how a sort UI element should sort a collection.
        /// </summary>
        internal PdfPortfolioSortInformation NavigateRegistry
        {
            get
            {
                return containerCache;
            }
            set
            {
                // Skips the dictionary write when the value is unchanged; a null value sets the
                // Sort entry to null.
                if (containerCache != value)
                {
                    containerCache = value;
                    if (containerCache != null)
                    {
                        versionCache[PdfNames.Sort] = containerCache.OpenNode;
                    }
                    else
                    {
                        versionCache[PdfNames.Sort] = null;
                    }
                }
            }
        }

        internal PdfPortfolioAttributeDefinitions RemoveStream
        {
            get
            {
                return cancelEnabled;
            }
            set
            {
                // Same pattern as NavigateRegistry, applied to the Schema key.
                if (cancelEnabled != value)
                {
                    cancelEnabled = value;
                    if (cancelEnabled != null)
                    {
                        versionCache[PdfNames.Schema] = cancelEnabled.NavigateMenuItem;
                    }
                    else
                    {
                        versionCache[PdfNames.Schema] = null;
                    }
                }
            }
        }

        internal PdfPortfolioFolder SplitTextFile
        {
            get
            {
                return outputList;
            }
            set
            {
                // Same pattern for the Folders key; the constructors also use this path to install
                // the root folder.
                if (outputList != value)
                {
                    outputList = value;
                    if (outputList != null)
                    {
                        versionCache[PdfNames.Folders] = outputList.ExtractDisk;
                    }
                    else
                    {
                        versionCache[PdfNames.Folders] = null;
                    }
                }
            }
        }
    }
}
