/*
 * Decodes one encoded image per call. The constructor may prepare a globals context from the
 * decode parameters. Each NavigateProcess call reads the whole input and decodes it in a fresh
 * context built on those globals. It then inverts every byte of the resulting data and writes it
 * to the output stream. The overload without an output stream collects the result in a new
 * PdfBlockStream.
 */
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Xamarin.iOS
{
    /// <summary>
    /// JbigDecoder Class
    /// </summary>
    internal class EditorManager
    {
        private ImageEventArgs _global;

        #region Constructors

        internal EditorManager(PdfCosDictionary decodeParms)
        {
            _global = null;

            // With no parameters, or no JBIG2Globals stream among them, _global stays null and
            // each context is built without globals.
            if (decodeParms != null)
            {
                PdfCosStream globalsStream = decodeParms[PdfNames.JBIG2Globals] as PdfCosStream;
                if (globalsStream != null)
                {
                    byte[] globals = (globalsStream.DecodedStream as PdfBlockStream).ToArray();
                    _global = ToolbarFactory.BatchBuildLine(BookmarkToken.FullCheck, null);
                    ToolbarFactory.ResolveServer(_global, globals);
                }
            }
        }
        #endregion

        #region Internal Methods

        internal PdfBlockStream NavigateProcess(Stream inputStream)
        {
            PdfBlockStream stream = new PdfBlockStream();
            NavigateProcess(inputStream, stream);
            return stream;
        }

        internal void NavigateProcess(Stream inputStream, PdfStream outputStream)
        {
            // The buffer is sized from inputStream.Length, so the stream must report its length; a
            // zero or negative read ends the loop early and leaves the unread tail zero.
            byte[] data = new byte[inputStream.Length];
            int offset = 0;
            while (offset < data.Length)
            {
                int read = inputStream.Read(data, offset, data.Length - offset);
                if (read <= 0)
                {
                    break;
                }
                offset += read;
            }

            ImageEventArgs context = ToolbarFactory.BatchBuildLine(BookmarkToken.FullCheck, _global);
            ToolbarFactory.ResolveServer(context, data);

            PackageScope.UpdateGroup(context);

            DeviceToken image = PackageScope.OrderForm(context);
            for (int i = 0; i < image.sessionLength.Length; i++)
            {
                // XOR with 0xFF flips every bit, e.g. 0x0F becomes 0xF0.
                image.sessionLength[i] = (byte)(image.sessionLength[i] ^ 0xFF);
            }

            outputStream.Write(image.sessionLength, 0, image.sessionLength.Length);
            // Rewound so the caller reads the result from the start.
            outputStream.Position = 0;
        }

        #endregion
    }
}
