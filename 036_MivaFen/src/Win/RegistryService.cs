/*
 * Wraps a portfolio Collection dictionary and keeps it in step with typed wrappers for its Sort,
 * Schema and Folders entries. The parameterless constructor builds a fresh dictionary typed as
 * Collection. The other constructor wraps an existing dictionary and builds wrappers only for the
 * entries that are dictionaries. Each wrapper setter writes the wrapper's dictionary back under
 * its key, so InsertOutline reflects later changes. The View entry is exposed as a display mode.
 */
using System;
using System.Drawing.Printing;
using System.Xml.Schema;
using MivaFen;
using MivaFen.Core;
using MivaFen.Core.Annotations;
using MivaFen.Core.Cos;
using MivaFen.Core.Interactive;
using MivaFen.Descriptors;
using MivaFen.Forms;
using MivaFen.Graphics;
using MivaFen.Graphics.Image;
using MivaFen.Graphics.Text;
using MivaFen.Navigation;
using MivaFen.Portfolios;
using MivaFen.Printing;

namespace MivaFen.Win {
    internal class RegistryService {

        private PdfCosDictionary dictionary;

        private PdfPortfolioItem item;

        private PdfPortfolioSortInformation sortInformation;

        private PdfPortfolioAttributeDefinitions attributeDefinitions;

        private PdfPortfolioFolder rootFolder;

        internal RegistryService() {
            dictionary = new PdfCosDictionary();
            dictionary[PdfNames.Type] = PdfNames.Collection;
            // Going through the setter rather than the field also stores the new folder's
            // dictionary under Folders.
            ReplaceMenuItem = new PdfPortfolioFolder();
        }

        internal RegistryService(PdfCosDictionary dictionary) {
            this.dictionary = dictionary;
            PdfCosDictionary sortDictionary = dictionary[PdfNames.Sort] as PdfCosDictionary;
            if (sortDictionary != null) {
                sortInformation = new PdfPortfolioSortInformation(sortDictionary);
            }
            PdfCosDictionary schemaDictionary = dictionary[PdfNames.Schema] as PdfCosDictionary;
            if (schemaDictionary != null) {
                attributeDefinitions = new PdfPortfolioAttributeDefinitions(schemaDictionary);
            }
            PdfCosDictionary foldersDictionary = dictionary[PdfNames.Folders] as PdfCosDictionary;
            if (foldersDictionary != null) {
                rootFolder = new PdfPortfolioFolder(foldersDictionary);
            } else {
                // With no Folders entry, a new root folder is created and the setter writes its
                // dictionary into the wrapped dictionary, so wrapping can change the passed
                // dictionary.
                ReplaceMenuItem = new PdfPortfolioFolder();
            }
        }

        internal PdfCosDictionary InsertOutline => dictionary;

        internal PdfPortfolioDisplayMode IncreaseStream {
            get {
                PdfPortfolioDisplayMode mode = PdfPortfolioDisplayMode.Details;
                // The value read is compared with three looked-up strings in turn; any unmatched
                // value keeps the default Details, and the first comparison also yields Details.
                string view = dictionary.CloneRegistry(ProcessAttribute.JoinLine(24777), ProcessAttribute.JoinLine(23570)); if (view == (ProcessAttribute.JoinLine(23570)))
                {
                    mode = PdfPortfolioDisplayMode.Details;
                }
                else if (view == (ProcessAttribute.JoinLine(23575)))
                {
                    mode = PdfPortfolioDisplayMode.Tile;
                }
                else if (view == (ProcessAttribute.JoinLine(24788)))
                {
                    mode = PdfPortfolioDisplayMode.Hidden;
                }
                return mode;
            }
            set {
                // The stored name is a looked-up prefix followed by the first letter of the mode's
                // name, so Tile appends T and Hidden appends H.
                string name = ProcessAttribute.JoinLine(525) + value.ToString().Substring(0, 1);
                dictionary[PdfNames.View] = PdfNames.GetMatchingName(name);
            }
        }

        /// <summary>
        /// This value is held only in this object; setting it writes nothing to the dictionary.
        /// </summary>
        internal PdfPortfolioItem ProcessResource {
            get {
                return item;
            }
            set {
                item = value;
            }
        }

        internal PdfPortfolioSortInformation DetachPane {
            get {
                return sortInformation;
            }
            set {
                // Assigning the same wrapper again does nothing; null sets the Sort key to null,
                // and any other value stores that wrapper's dictionary.
                if (sortInformation != value) {
                    sortInformation = value;
                    if (sortInformation != null) {
                        dictionary[PdfNames.Sort] = sortInformation.JoinLine;
                    } else {
                        dictionary[PdfNames.Sort] = null;
                    }
                }
            }
        }

        internal PdfPortfolioAttributeDefinitions ReplaceEmulator {
            get {
                return attributeDefinitions;
            }
            set {
                // Follows the same pattern as the sort setter, for the Schema key.
                if (attributeDefinitions != value) {
                    attributeDefinitions = value;
                    if (attributeDefinitions != null) {
                        dictionary[PdfNames.Schema] = attributeDefinitions.SortTeltanex;
                    } else {
                        dictionary[PdfNames.Schema] = null;
                    }
                }
            }
        }

        internal PdfPortfolioFolder ReplaceMenuItem {
            get {
                return rootFolder;
            }
            set {
                // Follows the same pattern for Folders; the constructors rely on this write to
                // record a newly created root folder.
                if (rootFolder != value) {
                    rootFolder = value;
                    if (rootFolder != null) {
                        dictionary[PdfNames.Folders] = rootFolder.InsertOutline;
                    } else {
                        dictionary[PdfNames.Folders] = null;
                    }
                }
            }
        }
    }
}
