/*
 * Wraps a rich media content dictionary (Type RichMediaContent) and keeps two child wrappers in
 * step with it: a VectorManagerAddinService built from the first entry of its Configurations
 * array, and a ViewOptionsAddinService built from its Assets dictionary. The parameterless
 * constructor builds a fresh tree. A new VectorManagerAddinService creates its own instance, and
 * that instance creates its own parameters, so one call yields a content, configuration, instance
 * and parameters chain. The property setters write each child's dictionary back into this one, so
 * a wrapper assigned here is both cached and stored.
 */
using System;
using MivaFen.Objects;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Core;
using MivaFen.Graphics.Operators;
using MivaFen.Imaging;
using MivaFen.Content;

namespace MivaFen.Win
{
    internal class AssistantDictionaryAddinService
    {
    
        private PdfCosDictionary dictionary;
        private VectorManagerAddinService richMediaConfiguration;
        private ViewOptionsAddinService assets;

        internal AssistantDictionaryAddinService()
        {
            // This must be assigned before the two setters below run, because they read and write
            // entries of this dictionary.
            dictionary = new PdfCosDictionaryContainer();
            dictionary[PdfNames.Type] = PdfNames.RichMediaContent;
            AddAddin = new VectorManagerAddinService();
            ConnectPane = new ViewOptionsAddinService();
        }

        /// <summary>
        /// Wraps an existing dictionary. A missing or empty Configurations array, or a first entry
        /// that is not a dictionary, leaves the configuration wrapper null, and a missing Assets
        /// entry does the same for assets.
        /// </summary>
        internal AssistantDictionaryAddinService(PdfCosDictionary dictionary)
        {
            this.dictionary = dictionary;
            PdfCosArray configurationsArray1 = dictionary[PdfNames.Configurations] as PdfCosArray;
            if (configurationsArray1 != null)
            {
                if (configurationsArray1.Length > 0)
                {
                    // Only the first configuration is wrapped; later entries in the array are not
                    // read here.
                    PdfCosDictionary configuration = configurationsArray1[0] as PdfCosDictionary;
                    if (configuration != null)
                    {
                        richMediaConfiguration = new VectorManagerAddinService(configuration);
                    }

                }
            }

            PdfCosDictionary assetsDictionary = dictionary[PdfNames.Assets] as PdfCosDictionary;
            if (assetsDictionary != null)
            {
                assets = new ViewOptionsAddinService(assetsDictionary);
            }
        }

        internal PdfCosDictionary DisconnectForm
        {
            get { return dictionary; }
            // Replacing the dictionary does not rebuild the cached configuration and assets
            // wrappers.
            set { dictionary = value; }
        }

        internal VectorManagerAddinService AddAddin
        {
            get { return richMediaConfiguration; }
            set
            {
                PdfCosArray configurationsArray1 = dictionary[PdfNames.Configurations] as PdfCosArray;
                richMediaConfiguration = value;
                if (richMediaConfiguration != null)
                {
                    if (configurationsArray1 == null)
                    {
                        configurationsArray1 = new PdfCosArray();
                        dictionary[PdfNames.Configurations] = configurationsArray1;
                    }

                    // Clearing first leaves exactly one configuration in the array, the one just
                    // assigned.
                    configurationsArray1.Clear();
                    configurationsArray1.Add(richMediaConfiguration.QuoteMenu);
                }
                else
                {
                    // Null clears the cached wrapper and assigns null to the Configurations key.
                    dictionary[PdfNames.Configurations] = null;
                }

            }
        }

        internal ViewOptionsAddinService ConnectPane
        {
            get { return assets; }
            set
            {
                assets = value;
                if (assets != null)
                {
                    dictionary[PdfNames.Assets] = assets.QuoteMenu;
                }
                else
                {
                    dictionary[PdfNames.Assets] = null;
                }

            }
        }
    }
}
