/*
 * Wraps a PDF portfolio collection dictionary and keeps typed wrapper objects in step with it. One
 * constructor builds a fresh dictionary marked as a collection with an empty root folder. The
 * other parses the existing Sort, Schema and Folders sub-dictionaries into wrappers. Each wrapper
 * setter replaces the field and then rewrites or nulls the matching dictionary entry, so reads
 * through the wrappers and the raw dictionary agree.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Portfolios;

namespace MivaFen.Mono
{
    internal class DiskScope
    {
        private PdfCosDictionary collectionDictionary;
        private PdfPortfolioItem initialItem;
        private PdfPortfolioSortInformation sortInformation;
        private PdfPortfolioAttributeDefinitions schema;
        private PdfPortfolioFolder rootFolder;

        /// <summary>
        /// Type is written before QuoteMenu is assigned; because rootFolder starts null, the
        /// setter's inequality check passes and the new folder's dictionary is stored under
        /// Folders.
        /// </summary>
        internal DiskScope()
        {
            collectionDictionary = new PdfCosDictionary();
            collectionDictionary[PdfNames.Type] = PdfNames.Collection;
            QuoteMenu = new PdfPortfolioFolder();
        }

        /// <summary>
        /// The passed dictionary is kept by reference, not copied, so later setter calls write
        /// straight into it.
        /// </summary>
        internal DiskScope(PdfCosDictionary collectionDictionary)
        {
            this.collectionDictionary = collectionDictionary;

            PdfCosDictionary temp = collectionDictionary[PdfNames.Sort] as PdfCosDictionary;
            if (temp != null)
            {
                sortInformation = new PdfPortfolioSortInformation(temp);
            }

            temp = collectionDictionary[PdfNames.Schema] as PdfCosDictionary;
            if (temp != null)
            {
                schema = new PdfPortfolioAttributeDefinitions(temp);
            }

            temp = collectionDictionary[PdfNames.Folders] as PdfCosDictionary;
            if (temp != null)
            {
                rootFolder = new PdfPortfolioFolder(temp);
            }
            else
            {
                // With no Folders entry, an empty root folder is created through the setter, which
                // also adds a Folders entry to the caller's dictionary.
                QuoteMenu = new PdfPortfolioFolder();
            }
        }

        internal PdfCosDictionary GenerateMenuItem
        {
            get { return collectionDictionary; }
        }

        internal PdfPortfolioDisplayMode FindDevice
        {
            get
            {
                PdfPortfolioDisplayMode tempMode = PdfPortfolioDisplayMode.Details;
                // The second argument acts as the fallback when the entry is absent; any value
                // matching none of the three names below still yields Details.
                string viewName = collectionDictionary.HideStream(OutlineManager.ExitXmlFile(25972), OutlineManager.ExitXmlFile(23765));
                if (viewName == OutlineManager.ExitXmlFile(23765))
                {
                    tempMode = PdfPortfolioDisplayMode.Details;
                }
                else if (viewName == OutlineManager.ExitXmlFile(23770))
                {
                    tempMode = PdfPortfolioDisplayMode.Tile;
                }
                else if (viewName == OutlineManager.ExitXmlFile(25983))
                {
                    tempMode = PdfPortfolioDisplayMode.Hidden;
                }
                return tempMode;
            }

            set
            {
                // The stored name is a fixed prefix followed by the first letter of the enum name,
                // so Tile contributes "T" and Hidden contributes "H".
                string tempString = OutlineManager.ExitXmlFile(131) + value.ToString().Substring(0, 1);
                collectionDictionary[PdfNames.View] = PdfNames.GetMatchingName(tempString);
            }
        }

        /// <summary>
        /// Held only in the field; unlike the other properties, assigning it never touches the
        /// collection dictionary.
        /// </summary>
        internal PdfPortfolioItem TestActivator
        {
            get { return initialItem; }
            set { initialItem = value; }
        }

        internal PdfPortfolioSortInformation ToggleContext
        {
            get
            {
                return sortInformation;
            }

            set
            {
                // Comparison is by reference, so assigning the instance already held does nothing,
                // and null clears the Sort entry.
                if (sortInformation != value)
                {
                    sortInformation = value;
                    if (sortInformation != null)
                    {
                        collectionDictionary[PdfNames.Sort] = sortInformation.ExitXmlFile;
                    }
                    else
                    {
                        collectionDictionary[PdfNames.Sort] = null;
                    }
                }
            }
        }

        internal PdfPortfolioAttributeDefinitions SelectPage
        {
            get { return schema; }

            set
            {
                // Same reference-equality guard as the sort setter, applied to the Schema entry.
                if (schema != value)
                {
                    schema = value;
                    if (schema != null)
                    {
                        collectionDictionary[PdfNames.Schema] = schema.ShowEditor;
                    }
                    else
                    {
                        collectionDictionary[PdfNames.Schema] = null;
                    }
                }
            }
        }

        internal PdfPortfolioFolder QuoteMenu
        {
            get { return rootFolder; }

            set
            {
                // Same reference-equality guard, applied to the Folders entry.
                if (rootFolder != value)
                {
                    rootFolder = value;
                    if (rootFolder != null)
                    {
                        collectionDictionary[PdfNames.Folders] = rootFolder.GenerateMenuItem;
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
