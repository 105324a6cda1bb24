using System;
using System.IO;
using MivaFen.Core.Cos;
using MivaFen.Core;

namespace MivaFen.Xamarin.Mac
{
    /// <summary>
    /// Decodes JBIG2 image data, using the shared globals segment when the filter parameters carry
    /// one.
    /// </summary>
    internal class CommandFactory
    {
        /// <summary>
        /// Initializes a new instance of the CommandFactory class.
        /// </summary>
        /// <param name="globals">JBIG2 globals dictionary.</param>
        internal CommandFactory(PdfCosDictionary globals)
        {
            _decoder = null;

            if (globals != null)
            {
                // A missing JBIG2Globals entry or a non-stream value leaves _decoder null, so
                // pages decode without shared segments.
                var stream = globals[PdfNames.JBIG2Globals] as PdfCosStream;

                if (stream != null)
                {
                    // Assumes the decoded globals stream is a PdfBlockStream. Any other type makes
                    // the cast yield null and throws on ToArray.
                    Byte[] jbig2Globals = (stream.DecodedStream as PdfBlockStream).ToArray();

                    _decoder = ClientService.OrderNetwork(RegistryAttribute.activeOptions, null);
                    ClientService.IncreaseDevice(_decoder, jbig2Globals);
                }
            }
        }

        /// <summary>
        /// Decodes a jbig2 data from the specified stream writes it to the new stream.
        /// </summary>
        /// <param name="inputStream">The input stream.</param>
        /// <returns>The decoded jbig2 stream.</returns>
        internal PdfBlockStream ClearVector(Stream inputStream)
        {
            PdfBlockStream outputStream = new PdfBlockStream();
            ClearVector(inputStream, outputStream);
            return outputStream;
        }

        /// <summary>
        /// Decodes a jbig2 data from the specified stream writes it to the outputStream.
        /// </summary>
        /// <param name="inputStream">The input stream.</param>
        /// <param name="outputStream">The output stream.</param>
        internal void ClearVector(Stream inputStream, PdfStream outputStream)
        {
            // Reads the whole input in a single Read call, sized by Length. This requires a
            // seekable stream and relies on one call returning all of its bytes.
            Byte[] data = new byte[inputStream.Length];

            inputStream.Read(data, 0, data.Length);

            // A new decoder is created for each image, and the globals decoder is passed in so its
            // shared segments are available.
            RegistryStack decoder = ClientService.OrderNetwork(RegistryAttribute.activeOptions, _decoder);

            ClientService.IncreaseDevice(decoder, data);
            AssemblyOptions.PrintXmlFile(decoder);

            VectorList image = AssemblyOptions.CheckDomain(decoder);
            Byte[] bitmap = image.cancelID;

            // Every bitmap byte is inverted, so that 0x00 becomes 0xFF and 0x0F becomes 0xF0. The
            // decoded image buffer is changed in place.
            for (int i = 0; i < bitmap.Length; i++)
            {
                bitmap[i] = unchecked((byte)(bitmap[i] ^ 0xFF));
            }
        
            outputStream.Write(bitmap, 0, bitmap.Length);
            // Rewinds the output so the caller can read the bitmap from its start.
            outputStream.Position = 0;
        }

        /// <summary>
        /// Gets the JBIG2 globals decoder instance.
        /// </summary>
        private RegistryStack _decoder;
    }
}
