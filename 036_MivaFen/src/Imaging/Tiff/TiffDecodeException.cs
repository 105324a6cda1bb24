/*
 * Signals a failure while decoding TIFF image data, carrying only a message.
 */
using System;

namespace MivaFen.Imaging.Tiff
{
    public class TiffDecodeException : PdfImageDecodeException
    {
        public TiffDecodeException(String message) : base (message)
        {
        }
    }
}
