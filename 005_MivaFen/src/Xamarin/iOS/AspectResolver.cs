/*
 * Holds a file-specification dictionary and an optional OutlineSet wrapping its F stream. The
 * ResolveServer setter keeps the wrapper and the F entry in step.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Xamarin.iOS
{
    internal class AspectResolver
    {
        private PdfCosDictionary dictionary;
        private OutlineSet embeddedFile;
        internal AspectResolver()
        {
            dictionary = new PdfCosDictionary();
        }

        /// <summary>
        /// F is wrapped only when it is a stream. Otherwise ResolveServer stays null even if an F
        /// entry exists.
        /// </summary>
        internal AspectResolver(PdfCosDictionary source)
        {
            this.dictionary = source;
            PdfCosStream stream = source[PdfNames.F] as PdfCosStream;
            if (stream != null)
            {
                embeddedFile = new OutlineSet(stream);
            }
        }

        internal PdfCosDictionary DisconnectForm
        {
            get { return dictionary; }
        }

        internal OutlineSet ResolveServer
        {
            get { return embeddedFile; }
            // Writes the embedded file's stream object into F, or null when the wrapper is
            // cleared.
            set
            {
                embeddedFile = value;
                if (embeddedFile != null)
                {
                    dictionary[PdfNames.F] = embeddedFile.NavigateProcess;
                }
                else
                {
                    dictionary[PdfNames.F] = null;
                }
            }
        }
    }
}
