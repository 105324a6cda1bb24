/*
 * Wraps a PDF dictionary and exposes its F entry as an XmlFileType, keeping the wrapper and the
 * dictionary entry in step.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Xamarin.iOS
{
	internal class MenuItemScope
	{
        private PdfCosDictionary dictionary;

        private XmlFileType embeddedFile;

        internal MenuItemScope()
        {
            dictionary = new PdfCosDictionary();
        }


        internal MenuItemScope(PdfCosDictionary dictionary)
        {
            this.dictionary = dictionary;

            // Only a stream stored under F yields a wrapper; any other value leaves AttachServer
            // null.
            PdfCosStream stream = dictionary[PdfNames.F] as PdfCosStream;

            if (null != stream)
            {
                embeddedFile = new XmlFileType(stream);
            }
        }

        internal PdfCosDictionary UncheckTemplate
        {
            get
            {
                return dictionary;
            }
        }

        internal XmlFileType AttachServer
        {
            get
            {
                return embeddedFile;
            }
            // The assigned wrapper's underlying stream is written into F, or null when the wrapper
            // is cleared, so reading the dictionary gives the same file as the property.
            set
            {
                embeddedFile = value;

                if (embeddedFile != null)
                {
                    dictionary[PdfNames.F] = embeddedFile.SplitClient;
                }
                else
                {
                    dictionary[PdfNames.F] = null;
                }
            }
        }
    }
}
