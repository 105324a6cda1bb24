/*
 * Wraps a PDF dictionary and keeps an IconCollection in step with the stream stored under key F.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Xamarin.Mac
{
    class NetworkList

    {
        private PdfCosDictionary dictionary;
        private IconCollection collection;

        internal NetworkList()
        {
            dictionary = new PdfCosDictionary();
        }

        internal NetworkList(PdfCosDictionary dictionary)
        {
            this.dictionary = dictionary;
            // A missing entry, or one that is not a stream, leaves the collection null.
            PdfCosStream cosStream = this.dictionary[PdfNames.F] as PdfCosStream;

            if (cosStream != null)
            {
                collection = new IconCollection (cosStream);
            }
        }

        internal PdfCosDictionary SplitAddin
        {
            get
            {
                return dictionary;
            }
        }

        internal IconCollection DisposeAssistant
        {
            get
            {
                return collection;
            }

            // Assigning null also sets entry F to null, so the dictionary never keeps a stream the
            // wrapper no longer holds.
            set
            {
                collection = value;

                if (collection != null)
                {
                    dictionary[PdfNames.F] = collection.ReplaceView;
                }
                else
                {
                    dictionary[PdfNames.F] = null;
                }
            }
        }
    }
}
