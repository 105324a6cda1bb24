/*
 * Wraps a PDF collection (portfolio) dictionary and keeps typed wrapper objects for its Sort,
 * Schema and Folders entries. The parameterless constructor builds a new dictionary with Type set
 * to Collection and a fresh folder. The other constructor wraps the Sort, Schema and Folders
 * entries that already exist. Setters replace a wrapper only when the reference changes, and they
 * write that wrapper's dictionary, or null, back into the matching key. CloneView maps the View
 * name to a PdfPortfolioDisplayMode.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Portfolios;

namespace MivaFen.Mono
{
    // internal use only, do not document
    internal class ImageResolver
    {
        private PdfCosDictionary rootPath;
        /// <summary>
        /// In-memory only: NavigateImage never writes this into the dictionary.
        /// </summary>
        private PdfPortfolioItem captionCollection;
        private PdfPortfolioSortInformation addressHeader;
        private PdfPortfolioAttributeDefinitions lockHandle;
        private PdfPortfolioFolder nextWrapper;

        // internal use only, do not document
        internal ImageResolver()
        {
            this.rootPath = new PdfCosDictionary();
            this.rootPath[PdfNames.Type] = PdfNames.Collection;
            // Going through the property also stores the new folder's dictionary under Folders.
            this.ReplacePane = new PdfPortfolioFolder();
        }
        
        // internal use only, do not document
        internal ImageResolver(PdfCosDictionary rootPath)
        {
            this.rootPath = rootPath;
            
            PdfCosDictionary cosSort = rootPath[PdfNames.Sort] as PdfCosDictionary; 
            if (cosSort != null)
            {
                // The field is set directly here because the entry is already in the dictionary.
                this.addressHeader = new PdfPortfolioSortInformation(cosSort);
            }
            
            PdfCosDictionary cosSchema = rootPath[PdfNames.Schema] as PdfCosDictionary;
            if (cosSchema != null)
            {
                this.lockHandle = new PdfPortfolioAttributeDefinitions(cosSchema);
            }
            
            PdfCosDictionary cosFolder = rootPath[PdfNames.Folders] as PdfCosDictionary;
            if (cosFolder != null)
            {
                this.nextWrapper = new PdfPortfolioFolder(cosFolder);
            }
            else
            {
                // This writes a Folders entry into the wrapped dictionary, so wrapping a
                // collection without folders changes it.
                this.ReplacePane = new PdfPortfolioFolder();
            }
        }

        // internal use only, do not document
        internal PdfCosDictionary CheckTemplate
        {
            get { return this.rootPath; }
        }
        
        internal PdfPortfolioDisplayMode CloneView
        {
            get
            {
                PdfPortfolioDisplayMode display = PdfPortfolioDisplayMode.Details;
                // A missing entry gives the same default string that maps to Details.
                string cosDisplay = this.rootPath.FormatFunction(ResourceList.FindBuilder(26288), ResourceList.FindBuilder(24081));
                if (cosDisplay == ResourceList.FindBuilder(24081))
                {
                    display = PdfPortfolioDisplayMode.Details;
                }
                else if (cosDisplay == ResourceList.FindBuilder(24086))
                {
                    display = PdfPortfolioDisplayMode.Tile;
                }
                else if (cosDisplay == ResourceList.FindBuilder(26299))
                {
                    display = PdfPortfolioDisplayMode.Hidden;
                }
                // Unrecognised values also fall back to Details.
                return display;
            }
            
            set
            {
                // Builds the name from the resource string plus the first letter of the enum
                // member's name, for example "D" for Details, "T" for Tile and "H" for Hidden.
                string name = ResourceList.FindBuilder(131) + value.ToString().Substring(0, 1);
                
                this.rootPath[PdfNames.View] = PdfNames.GetMatchingName(name);
            }
        }
        
        internal PdfPortfolioItem NavigateImage
        {
            get { return this.captionCollection; }
            
            set { this.captionCollection = value; }
        }
        
        internal PdfPortfolioSortInformation SearchBitmap
        {
            get { return this.addressHeader; }
            
            set
            {
                // Assigning the same wrapper again does nothing; null writes null under Sort.
                if (this.addressHeader != value)
                {
                    this.addressHeader = value;
                    
                    if (this.addressHeader != null)
                    {
                        this.rootPath[PdfNames.Sort] = this.addressHeader.FindBuilder;
                    }
                    else
                    {
                        this.rootPath[PdfNames.Sort] = null;
                    }
                }
            }
        }
        
        internal PdfPortfolioAttributeDefinitions AllocateProject
        {
            get { return this.lockHandle; }
            
            set
            {
                if (this.lockHandle != value)
                {
                    this.lockHandle = value;
                    
                    if (this.lockHandle != null)
                    {
                        // The schema wrapper's FindCommand value is what gets stored under Schema.
                        this.rootPath[PdfNames.Schema] = this.lockHandle.FindCommand;
                    }
                    else
                    {
                        this.rootPath[PdfNames.Schema] = null;
                    }
                }
            }
        }
        
        internal PdfPortfolioFolder ReplacePane
        {
            get { return this.nextWrapper; }
            set
            {
                if (this.nextWrapper != value)
                {
                    this.nextWrapper = value;
                    if (this.nextWrapper != null)
                    {
                        // The folder's CheckTemplate value is stored under Folders, so the
                        // dictionary always follows the current folder.
                        this.rootPath[PdfNames.Folders] = this.nextWrapper.CheckTemplate;
                    }
                    else
                    {
                        this.rootPath[PdfNames.Folders] = null;
                    }
                }
            }
        }
    }
}
