/*
 * Wraps a dictionary whose Type is Collection and keeps typed wrappers for its Sort, Schema and
 * Folders subdictionaries in fields. Each wrapper setter stores the object and writes its
 * Dictionary into the matching entry, so field and entry change together. The loading constructor
 * fills the fields directly instead, without rewriting entries. DisplayMode reads and writes a
 * name entry, while InitialDocument lives only in its field and is never written to the
 * dictionary.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Portfolios;

namespace MivaFen.Win
{
    internal class TemplateFactory
    {
        #region Fields

        private PdfCosDictionary _document;
        private PdfPortfolioItem _data;
        private PdfPortfolioSortInformation _view;
        private PdfPortfolioAttributeDefinitions _to;
        private PdfPortfolioFolder _value;

        #endregion

        #region Constructors

        internal TemplateFactory()
        {
            _document = new PdfCosDictionary();

            // write required entries
            _document[PdfNames.Type] = PdfNames.Collection;

            // Assigning through the Folder setter also writes the Folders entry of the new
            // dictionary.
            this.Folder = new PdfPortfolioFolder();
        }

        internal TemplateFactory(PdfCosDictionary dictionary)
        {
            _document = dictionary;

            // Sort and Schema stay null when absent or not dictionaries, and nothing is written
            // for them.
            PdfCosDictionary sortDictionary = _document[PdfNames.Sort] as PdfCosDictionary;
            if (sortDictionary != null)
            {
                _view = new PdfPortfolioSortInformation(sortDictionary);
            }

            PdfCosDictionary schemaDictionary = _document[PdfNames.Schema] as PdfCosDictionary;
            if (schemaDictionary != null)
            {
                _to = new PdfPortfolioAttributeDefinitions(schemaDictionary);
            }

            PdfCosDictionary folderDictionary = _document[PdfNames.Folders] as PdfCosDictionary;
            if (folderDictionary != null)
            {
                _value = new PdfPortfolioFolder(folderDictionary);
            }
            else
            {
                // With no Folders dictionary, a new folder is created through the setter, which
                // adds a Folders entry to the passed-in dictionary.
                this.Folder = new PdfPortfolioFolder();
            }
        }

        #endregion

        #region Properties (protected internal)

        internal PdfCosDictionary Dictionary
        {
            get { return _document; }
        }

        internal PdfPortfolioDisplayMode DisplayMode
        {
            get
            {
                PdfPortfolioDisplayMode result = PdfPortfolioDisplayMode.Details;
                // Reads the key from DeployAspect(24777), defaulting to the DeployAspect(23570)
                // string; that default and any unmatched value both give Details.
                string value = _document.EditAspect(PluginQueue.DeployAspect(24777), PluginQueue.DeployAspect(23570));
                if (value == PluginQueue.DeployAspect(23570))
                {
                    result = PdfPortfolioDisplayMode.Details;
                }
                else if (value == PluginQueue.DeployAspect(23575))
                {
                    result = PdfPortfolioDisplayMode.Tile;
                }
                else if (value == PluginQueue.DeployAspect(24788))
                {
                    result = PdfPortfolioDisplayMode.Hidden;
                }
                return result;
            }
            set
            {
                // Builds a name from the DeployAspect(525) prefix plus the first letter of the
                // enum name, so Tile adds T, Hidden adds H and Details adds D, then stores the
                // matching name under View.
                string name = PluginQueue.DeployAspect(525) + value.ToString().Substring(0, 1);
                _document[PdfNames.View] = PdfNames.GetMatchingName(name);
            }
        }

        internal PdfPortfolioItem InitialDocument
        {
            get { return _data; }
            // Plain field: assigning here does not change the dictionary.
            set { _data = value; }
        }

        internal PdfPortfolioSortInformation SortInformation
        {
            get { return _view; }
            set
            {
                // Reassigning the same instance does nothing; a different one replaces the Sort
                // entry with its Dictionary, and null is assigned to that entry as null.
                if (!object.ReferenceEquals(_view, value))
                {
                    _view = value;

                    if (_view != null)
                    {
                        _document[PdfNames.Sort] = _view.Dictionary;
                    }
                    else
                    {
                        _document[PdfNames.Sort] = null;
                    }
                }
            }
        }

        internal PdfPortfolioAttributeDefinitions AttributeDefinitions
        {
            get { return _to; }
            set
            {
                // Same rule as SortInformation, applied to the Schema entry.
                if (!object.ReferenceEquals(_to, value))
                {
                    _to = value;

                    if (_to != null)
                    {
                        _document[PdfNames.Schema] = _to.Dictionary;
                    }
                    else
                    {
                        _document[PdfNames.Schema] = null;
                    }
                }
            }
        }

        internal PdfPortfolioFolder Folder
        {
            get { return _value; }
            set
            {
                // Same rule applied to the Folders entry; both constructors attach a new folder
                // through this setter.
                if (!object.ReferenceEquals(_value, value))
                {
                    _value = value;

                    if (_value != null)
                    {
                        _document[PdfNames.Folders] = _value.Dictionary;
                    }
                    else
                    {
                        _document[PdfNames.Folders] = null;
                    }
                }
            }
        }

        #endregion
    }
}
