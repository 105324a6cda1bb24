/*
 * Wraps a COS dictionary with S set to MCD and a P subdictionary holding a TF string, and exposes
 * string entries and an attached DatabaseType through properties.
 */
namespace MivaFen.Wpf
{
    using MivaFen.Core;
    using MivaFen.Core.Cos;

    internal class StreamTable
    {
        PdfCosDictionaryContainer dictionary;

        DatabaseType data;

        internal StreamTable()
        {
            dictionary = new PdfCosDictionaryContainer();
            dictionary[PdfNames.S] = PdfNames.MCD;

            PdfCosDictionary properties = new PdfCosDictionary();
            properties[PdfNames.TF] = new PdfCosString(ActivatorDictionary.CopyFunction(26007));

            dictionary[PdfNames.P] = properties;
        }

        internal PdfCosDictionaryContainer EnableControl
        {
            get { return dictionary; }

            set { dictionary = value; }
        }

        internal string ConnectStub
        {
            get
            {
                // A missing entry reads back as an empty string; the setter writes the N key.
                return dictionary.CopySelection(ActivatorDictionary.CopyFunction(15551), "");
            }

            set
            {
                dictionary[PdfNames.N] = new PdfCosString(value);
            }
        }

        public string ViewIcon
        {
            get
            {
                return dictionary.CopySelection(ActivatorDictionary.CopyFunction(26000), "");
            }
            set
            {
                dictionary[PdfNames.CT] = new PdfCosString(value);
            }
        }

        internal DatabaseType TestCondition
        {
            get { return data; }
            set
            {
                // Keeps the object and mirrors its EnableControl dictionary into the D key;
                // assigning null stores null under D as well.
                data = value;

                if (data != null)
                {
                    dictionary[PdfNames.D] = data.EnableControl;
                }
                else
                {
                    dictionary[PdfNames.D] = null;
                }
            }
        }
    }
}
