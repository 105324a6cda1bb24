/*
 * Wraps a media clip data dictionary. Its constructor sets S to MCD and attaches a P dictionary
 * that holds one TF string. Name and ContentType each read and write a single string entry. Data
 * keeps an XmlFileInvoker next to the entry it writes under D, and its getter returns that cached
 * object without reading D back.
 */
namespace MivaFen.Xamarin.iOS
{
    internal class MediaClipData
    {
        internal MediaClipData()
        {
            innerDictionary = new  MivaFen.Core.Cos.PdfCosDictionaryContainer();

            innerDictionary[Core.PdfNames.S] = Core.PdfNames.MCD;

            var p = new Core.Cos.PdfCosDictionary();

            p[Core.PdfNames.TF] = new Core.Cos.PdfCosString(SelectionResolver.NavigateProcess(27058));

            innerDictionary[Core.PdfNames.P] = p;
        }

        MivaFen.Core.Cos.PdfCosDictionaryContainer innerDictionary;
        XmlFileInvoker fileStream;

        internal Core.Cos.PdfCosDictionaryContainer Internals
        {
            get { return innerDictionary; }
            // The setter replaces only the container and leaves the cached Data object as it is.
            set { innerDictionary = value; }
        }

        internal string Name 
        { 
            get { return innerDictionary.ReplaceContext(SelectionResolver.NavigateProcess(16535), ""); }
            // The value is wrapped in a PdfCosString without a null check, unlike the rendition's
            // Name setter.
            set { innerDictionary[Core.PdfNames.N] = new Core.Cos.PdfCosString(value); }
        }

        /// <summary>
        /// Gets or sets the media clip content type.
        /// </summary>
        public string ContentType
        {
            get { return innerDictionary.ReplaceContext(SelectionResolver.NavigateProcess(27051), ""); }
            set { innerDictionary[Core.PdfNames.CT] = new Core.Cos.PdfCosString(value); }
        }

        internal XmlFileInvoker Data
        {
            get { return fileStream; }
            set 
            {
                fileStream = value;

                if (fileStream !=  null)
                {
                    // The invoker's DisconnectForm is stored, not the invoker itself, and null
                    // writes null under D.
                    innerDictionary[Core.PdfNames.D] = fileStream.DisconnectForm;
                }
                else
                {
                    innerDictionary[Core.PdfNames.D] = null;
                }
            }
        }
    }
}
