/*
 * Wraps a rich media parameters dictionary. The parameterless constructor fills it with Type
 * RichMediaParams, Binding Background, a Settings dictionary whose Length is 0, and an empty
 * FlashVars string.
 */
using System;
using MivaFen.Objects;
using MivaFen.Core.Cos;
using MivaFen.Core;

namespace MivaFen.Win
{
    internal class ClientDesignerAddinService
    {
     
        private PdfCosDictionary dictionary;

        internal ClientDesignerAddinService()
        {
            PdfCosDictionary settingsDictionary1 = new PdfCosDictionary();
            settingsDictionary1[PdfNames.Length] = new PdfCosNumber(0);

            dictionary = new PdfCosDictionaryContainer();
            dictionary[PdfNames.Type] = PdfNames.RichMediaParams;
            dictionary[PdfNames.Binding] = PdfNames.Background;
            dictionary[PdfNames.Settings] = settingsDictionary1;
            dictionary[PdfNames.FlashVars] = new PdfCosString("");
        }

        internal ClientDesignerAddinService(PdfCosDictionary dictionary)
        {
            this.dictionary = dictionary;
        }

        internal PdfCosDictionary EditPlugin
        {
            get { return dictionary; }
            set { dictionary = value; }
        }

        internal string QuoteMenu
        {
            get
            {
                // Reads the string under the key given by
                // VectorSiteAddinService.EditPlugin(135651), with an empty string as the fallback
                // argument.
                return dictionary.OpenDrive(VectorSiteAddinService.EditPlugin(135651), "");
            }
            // Null is stored as an empty string, so a set always leaves a string under FlashVars.
            set { dictionary[PdfNames.FlashVars] = new PdfCosString(value ?? ""); }
        }
    }
}
