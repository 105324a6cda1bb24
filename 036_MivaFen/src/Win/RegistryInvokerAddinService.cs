/*
 * Wraps a rich media instance dictionary (Type RichMediaInstance, Subtype Flash) and keeps two
 * child wrappers in step with it: a ClientDesignerAddinService for its Params entry and a
 * FormSerializerAddinService for its Asset entry. The parameterless constructor attaches fresh
 * default parameters through the setter, so Params is stored at once, while no asset is attached.
 */
using System;
using MivaFen.Objects;
using MivaFen.Core.Cos;
using MivaFen.Core;

namespace MivaFen.Win
{
    internal class RegistryInvokerAddinService
    {
     
        private PdfCosDictionary dictionary;
        private ClientDesignerAddinService parameters;
        private FormSerializerAddinService asset;

        internal RegistryInvokerAddinService()
        {
            dictionary = new PdfCosDictionaryContainer();
            dictionary[PdfNames.Type] = PdfNames.RichMediaInstance;
            dictionary[PdfNames.Subtype] = PdfNames.Flash;
            AddAddin = new ClientDesignerAddinService();
        }

        /// <summary>
        /// Wraps an existing dictionary; a missing or non-dictionary Params or Asset entry leaves
        /// the matching wrapper null.
        /// </summary>
        internal RegistryInvokerAddinService(PdfCosDictionary dictionary)
        {
            this.dictionary = dictionary;
            PdfCosDictionary paramsDictionary1 = dictionary[PdfNames.Params] as PdfCosDictionary;
            if (paramsDictionary1 != null)
            {
                parameters = new ClientDesignerAddinService(paramsDictionary1);
            }

            PdfCosDictionary assetDictionary = dictionary[PdfNames.Asset] as PdfCosDictionary;
            if (assetDictionary != null)
            {
                asset = new FormSerializerAddinService(assetDictionary);
            }
        }

        internal PdfCosDictionary DisconnectForm
        {
            get { return dictionary; }
            // Replacing the dictionary does not rebuild the cached parameters or asset wrappers.
            set { dictionary = value; }
        }

        internal ClientDesignerAddinService AddAddin
        {
            get { return parameters; }
            set
            {
                // Caches the wrapper and stores its dictionary under Params; null assigns null to
                // that key instead.
                parameters = value;
                if (parameters != null)
                {
                    dictionary[PdfNames.Params] = parameters.EditPlugin;
                }
                else
                {
                    dictionary[PdfNames.Params] = null;
                }
            }
        }

        internal FormSerializerAddinService ConnectPane
        {
            get { return asset; }
            set
            {
                asset = value;
                if (asset != null)
                {
                    dictionary[PdfNames.Asset] = asset.QuoteMenu;
                }
                else
                {
                    dictionary[PdfNames.Asset] = null;
                }
            }
        }
    }
}
