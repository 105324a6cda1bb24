/*
 * Keeps a collection dictionary in step with typed views of its sort, schema and folder entries.
 * One constructor builds a new dictionary typed as PdfNames.Collection. The other wraps an
 * existing dictionary and loads any Sort, Schema and Folders dictionaries it finds. Each setter
 * stores the new object in a field and writes its dictionary back under the matching key. The view
 * mode lives only in the dictionary and is converted on every access.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Portfolios;

namespace MivaFen.Mono
{
    internal class PaneEditor
    {
        /// <summary>
        /// The dictionary every setter writes into; ListPage hands out this same instance rather
        /// than a copy.
        /// </summary>
        private PdfCosDictionary m_paneInstance;
        /// <summary>
        /// Kept only in this field; no setter writes it into the dictionary.
        /// </summary>
        private PdfPortfolioItem m_root;
        private PdfPortfolioSortInformation m_sortInfo;
        private PdfPortfolioAttributeDefinitions m_schemaDef;
        private PdfPortfolioFolder m_rootFolder;

        internal PaneEditor()
        {
            m_paneInstance = new PdfCosDictionary();
            m_paneInstance[PdfNames.Type] = PdfNames.Collection;
            // Assigns through the DeleteNode setter, not the field, so the new folder's dictionary
            // is also stored under Folders. The check in that setter passes because m_rootFolder
            // is still null here.
            DeleteNode = new PdfPortfolioFolder();
        }

        internal PaneEditor(PdfCosDictionary collectionDictionary)
        {
            m_paneInstance = collectionDictionary;
            var cosSortDictionary = collectionDictionary[PdfNames.Sort] as PdfCosDictionary;
            if (cosSortDictionary != null)
            {
                m_sortInfo = new PdfPortfolioSortInformation(cosSortDictionary);
            }
            var cosSchema = collectionDictionary[PdfNames.Schema] as PdfCosDictionary;
            if (cosSchema != null)
            {
                m_schemaDef = new PdfPortfolioAttributeDefinitions(cosSchema);
            }
            var cosFolder = collectionDictionary[PdfNames.Folders] as PdfCosDictionary;
            if (cosFolder != null)
            {
                m_rootFolder = new PdfPortfolioFolder(cosFolder);
            }
            else
            {
                // Runs only when the wrapped dictionary has no Folders dictionary, so building the
                // editor can add an entry to the dictionary it was given.
                DeleteNode = new PdfPortfolioFolder();
            }
        }

        internal PdfCosDictionary ListPage
        {
            get
            {
                return m_paneInstance;
            }
        }

        internal PdfPortfolioDisplayMode DisconnectFile
        {
            get
            {
                var displayMode = PdfPortfolioDisplayMode.Details;
                // Any result other than the D, T or H name values leaves the Details default in
                // place.
                string m_viewMode = m_paneInstance.ViewCommand(PdfNames.View.Value, PdfNames.D.Value);
                if (m_viewMode == PdfNames.D.Value)
                {
                    displayMode = PdfPortfolioDisplayMode.Details;
                }
                else if (m_viewMode == PdfNames.T.Value)
                {
                    displayMode = PdfPortfolioDisplayMode.Tile;
                }
                else if (m_viewMode == PdfNames.H.Value)
                {
                    displayMode = PdfPortfolioDisplayMode.Hidden;
                }
                return displayMode;
            }
            set
            {
                // Uses the first letter of the enum member's name: Tile gives "/T" and Hidden
                // gives "/H". The string is then looked up through GetMatchingName.
                string mode = "/" + value.ToString().Substring(0, 1);
                m_paneInstance[PdfNames.View] = PdfNames.GetMatchingName(mode);
            }
        }

        internal PdfPortfolioItem DisposeMethod
        {
            get
            {
                return m_root;
            }
            set
            {
                m_root = value;
            }
        }

        internal PdfPortfolioSortInformation SelectTreeNode
        {
            get
            {
                return m_sortInfo;
            }
            set
            {
                // Compares by reference, so assigning the same object writes nothing, and null
                // clears the Sort entry. The live CloneDirectory dictionary is stored, so later
                // edits to the sort object show up without another assignment.
                if (m_sortInfo != value)
                {
                    m_sortInfo = value;
                    if (m_sortInfo != null)
                    {
                        m_paneInstance[PdfNames.Sort] = m_sortInfo.CloneDirectory;
                    }
                    else
                    {
                        m_paneInstance[PdfNames.Sort] = null;
                    }
                }
            }
        }

        internal PdfPortfolioAttributeDefinitions UncheckNode
        {
            get
            {
                return m_schemaDef;
            }
            set
            {
                // Follows the same pattern as SelectTreeNode, for the Schema key and the
                // definitions' Register dictionary.
                if (m_schemaDef != value)
                {
                    m_schemaDef = value;
                    if (m_schemaDef != null)
                    {
                        m_paneInstance[PdfNames.Schema] = m_schemaDef.Register;
                    }
                    else
                    {
                        m_paneInstance[PdfNames.Schema] = null;
                    }
                }
            }
        }

        internal PdfPortfolioFolder DeleteNode
        {
            get
            {
                return m_rootFolder;
            }
            set
            {
                // Follows the same pattern for the Folders key, using the folder's ListPage
                // dictionary. Both constructors rely on this setter to attach a new root folder.
                if (m_rootFolder != value)
                {
                    m_rootFolder = value;
                    if (m_rootFolder != null)
                    {
                        m_paneInstance[PdfNames.Folders] = m_rootFolder.ListPage;
                    }
                    else
                    {
                        m_paneInstance[PdfNames.Folders] = null;
                    }
                }
            }
        }
    }
}
