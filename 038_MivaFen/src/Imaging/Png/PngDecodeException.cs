using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Graphics;
using MivaFen.Xamarin.Mac;

namespace MivaFen.Imaging.Png
{
    /// <summary>
    /// Exception class for PNG decoding errors.
    /// </summary>
    public class PngDecodeException : PdfImageDecodeException
    {
        /// <summary>
        /// Initializes new instance of PngDecodeException class.
        /// </summary>
        /// <param name="message">Message</param>
        public PngDecodeException(string message)
            : base(message)
        {
        }
    }
}
