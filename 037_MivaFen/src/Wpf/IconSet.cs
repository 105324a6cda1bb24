/*
 * Wraps a PDF COS dictionary and exposes typed views of its entries. The constructor prefills an S
 * entry and a P subdictionary. String properties read with an empty-string argument and write
 * PdfCosString values. Assigning NavigateMemory also stores the target's dictionary under D, which
 * keeps the two objects in step.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Wpf
{
    class IconSet
    {
        private PdfCosDictionaryContainer dictionary;
        private PaneLoader target;

        internal IconSet()
        {
            dictionary = new PdfCosDictionaryContainer();

            dictionary[PdfNames.S] = PdfNames.MCD;

            PdfCosDictionary properties = new PdfCosDictionary();
            properties[PdfNames.TF] = new PdfCosString(FormSerializer.CloseTeltanex(26100));
            dictionary[PdfNames.P] = properties;
        }

        /// <summary>
        /// The setter swaps out the whole dictionary, which drops the entries the constructor
        /// wrote.
        /// </summary>
        internal PdfCosDictionaryContainer UncheckActivity
        {
            get
            {
                return dictionary;
            }

            set
            {
                dictionary = value;
            }
        }

        /// <summary>
        /// The getter reads through a key obtained from FormSerializer, while the setter writes
        /// PdfNames.N.
        /// </summary>
        internal string BatchBuildTemplate
        {
            get
            {
                return dictionary.SortWindow(FormSerializer.CloseTeltanex(15551), "");
            }

            set
            {
                dictionary[PdfNames.N] = new PdfCosString(value);
            }
        }

        public string CloneSelection
        {
            get
            {
                return dictionary.SortWindow(FormSerializer.CloseTeltanex(26093), "");
            }

            set
            {
                dictionary[PdfNames.CT] = new PdfCosString(value);
            }
        }

        internal PaneLoader NavigateMemory
        {
            get
            {
                return target;
            }

            // D is written only here, so replacing UncheckActivity after setting a target leaves
            // the new dictionary without the link.
            set
            {
                target = value;
                if (target != null)
                {
                    dictionary[PdfNames.D] = target.UncheckActivity;
                }
                else
                {
                    dictionary[PdfNames.D] = null;
                }
            }
        }
    }
}
