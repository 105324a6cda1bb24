/*
 * Wraps a portfolio collection dictionary and keeps typed wrappers for its Sort, Schema and
 * Folders entries in step with that dictionary. Each setter stores the wrapper and writes the
 * wrapper's own dictionary under the matching key, or clears the key on null, so the dictionary
 * that is saved is the one these objects edit. The loading constructor builds wrappers only for
 * entries that are dictionaries. Both constructors leave a folder wrapper in place.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Portfolios
{
    internal class PdfPortfolioDictionary
    {
        /// <summary>
        /// A new collection dictionary starts with its Type set and a fresh root folder. The folder
        /// is assigned through the Folders property, so its dictionary is also stored under the
        /// Folders key.
        /// </summary>
        internal PdfPortfolioDictionary()
        {
            this.cosDictionary = new PdfCosDictionary();
            this.cosDictionary[PdfNames.Type] = PdfNames.Collection;
            this.Folders = new PdfPortfolioFolder();
        }

        internal PdfPortfolioDictionary(PdfCosDictionary cosDictionary)
        {
            // The given dictionary is kept as the same object, so later setters edit the loaded
            // dictionary itself.
            this.cosDictionary = cosDictionary;

            // An entry of any kind other than a dictionary is ignored here, leaving the matching
            // wrapper null; the Schema entry below is handled the same way.
            PdfCosDictionary cosSort = cosDictionary[PdfNames.Sort] as PdfCosDictionary;
            if (cosSort != null)
            {
                this.portfolioSortInformation = new PdfPortfolioSortInformation(cosSort);
            }

            PdfCosDictionary cosAttributesDefinition = cosDictionary[PdfNames.Schema] as PdfCosDictionary;
            if (cosAttributesDefinition != null)
            {
                this.attributesDefinitions = new PdfPortfolioAttributeDefinitions(cosAttributesDefinition);
            }

            PdfCosDictionary cosFolders = cosDictionary[PdfNames.Folders] as PdfCosDictionary;
            if (cosFolders != null)
            {
                this.folders = new PdfPortfolioFolder(cosFolders);
            }
            else
            {
                // With no Folders entry, assigning through the property rather than the field also
                // adds a new Folders entry to the loaded dictionary.
                this.Folders = new PdfPortfolioFolder();
            }
        }

        /// <summary>
        /// Prefixed to the first letter of a display mode name to form the View name that the
        /// setter writes.
        /// </summary>
        private const string displayPrefix = "/";

        private PdfCosDictionary cosDictionary;
        internal PdfCosDictionary CosDictionary
        {
            get
            {
                return cosDictionary;
            }
        }

        internal PdfPortfolioDisplayMode InitialDisplayMode
        {
            get
            {
                // A missing View reads as "D", and any value other than the three handled here
                // falls back to Details.
                PdfPortfolioDisplayMode displayMode = PdfPortfolioDisplayMode.Details;

                switch (cosDictionary.GetValueAsString(PdfNames.View, "D"))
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
                // Takes the first character of the enum name, so Details becomes "/D", Tile "/T"
                // and Hidden "/H"; the name object is then looked up through PdfNames.
                string pdfValue = displayPrefix + value.ToString().Substring(0, 1);

                cosDictionary[PdfNames.View] = PdfNames.GetMatchingName(pdfValue);
            }
        }

        /// <summary>
        /// The initial item is held only on this object; neither accessor reads or writes the
        /// dictionary.
        /// </summary>
        private PdfPortfolioItem initialItem;
        internal PdfPortfolioItem InitialItem
        {
            get
            {
                return this.initialItem;
            }
            set
            {
                this.initialItem = value;                
            }
        }

        private PdfPortfolioSortInformation portfolioSortInformation;
        internal PdfPortfolioSortInformation PortfolioSortInformation 
        { 
            get
            {
                return this.portfolioSortInformation;
            }
            set
            {
                // Assigning the same instance again is skipped. A new instance replaces the Sort
                // entry with its own dictionary, and null clears the entry; Schema and Folders
                // follow the same pattern.
                if (this.portfolioSortInformation != value)
                {
                    this.portfolioSortInformation = value;

                    if (this.portfolioSortInformation != null)
                    {
                        this.cosDictionary[PdfNames.Sort] = this.portfolioSortInformation.CosDictionary;
                    }
                    else
                    {
                        this.cosDictionary[PdfNames.Sort] = null;
                    }
                }
            }
        }

        private PdfPortfolioAttributeDefinitions attributesDefinitions;
        internal PdfPortfolioAttributeDefinitions AttributesDefinitions 
        { 
            get
            {
                return this.attributesDefinitions;
            }
            set
            {
                if (this.attributesDefinitions != value)
                {
                    this.attributesDefinitions = value;

                    if (this.attributesDefinitions != null)
                    {
                        this.cosDictionary[PdfNames.Schema] = this.attributesDefinitions.CosDictionary;
                    }
                    else
                    {
                        this.cosDictionary[PdfNames.Schema] = null;
                    }
                }
            }
        }

        private PdfPortfolioFolder folders;
        internal PdfPortfolioFolder Folders 
        { 
            get
            {
                return this.folders;
            }
            set
            {
                if (this.folders != value)
                {
                    this.folders = value;

                    if (this.folders != null)
                    {
                        this.cosDictionary[PdfNames.Folders] = this.folders.CosDictionary;
                    }
                    else
                    {
                        this.cosDictionary[PdfNames.Folders] = null;
                    }
                }
            }
        }
    }
}
