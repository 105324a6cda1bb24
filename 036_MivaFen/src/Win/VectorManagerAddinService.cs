/*
 * Wraps a rich media configuration dictionary (Type RichMediaConfiguration, Subtype Flash)
 * together with one RegistryInvokerAddinService taken from the first entry of its Instances array.
 * The parameterless constructor also sets Name from VectorSiteAddinService.EditPlugin, and it
 * attaches a fresh instance through the setter, which creates the Instances array.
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
    internal class VectorManagerAddinService
    {
        private PdfCosDictionary dictionary;
        private RegistryInvokerAddinService richMediaInstance;

        internal VectorManagerAddinService()
        {
            dictionary = new PdfCosDictionaryContainer();
            dictionary[PdfNames.Type] = PdfNames.RichMediaConfiguration;
            dictionary[PdfNames.Subtype] = PdfNames.Flash;
            dictionary[PdfNames.Name] = new PdfCosString(VectorSiteAddinService.EditPlugin(197220));
            DisconnectForm = new RegistryInvokerAddinService();

        }

        /// <summary>
        /// Only the first entry of Instances is wrapped, and only when it is a dictionary;
        /// otherwise the instance wrapper stays null.
        /// </summary>
        internal VectorManagerAddinService(PdfCosDictionary dictionary)
        {
            this.dictionary = dictionary;
            PdfCosArray keywordsCollection1 = dictionary[PdfNames.Instances] as PdfCosArray;
            if (keywordsCollection1 != null)
            {
                if (keywordsCollection1.Length > 0)
                {
                    PdfCosDictionary instance = keywordsCollection1[0] as PdfCosDictionary;
                    if (instance != null)
                    {
                        richMediaInstance = new RegistryInvokerAddinService(instance);
                    }

                }
            }
        }

        internal PdfCosDictionary QuoteMenu
        {
            get { return dictionary; }
            set { dictionary = value; }
        }

        internal RegistryInvokerAddinService DisconnectForm
        {
            get { return richMediaInstance; }
            set
            {
                // The array is fetched before the field changes, so an existing array is reused
                // rather than replaced.
                PdfCosArray instamces = dictionary[PdfNames.Instances] as PdfCosArray;
                richMediaInstance = value;
                if (richMediaInstance != null)
                {
                    if (instamces == null)
                    {
                        instamces = new PdfCosArray();
                        dictionary[PdfNames.Instances] = instamces;
                    }

                    // Clearing first means a set leaves exactly one instance in the array, even if
                    // the parsed dictionary held several.
                    instamces.Clear();
                    instamces.Add(richMediaInstance.DisconnectForm);
                }
                else
                {
                    // Null clears the cached wrapper and assigns null to the Instances key.
                    dictionary[PdfNames.Instances] = null;
                }

            }
        }

    }
}
