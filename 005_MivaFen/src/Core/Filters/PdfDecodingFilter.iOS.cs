/*
 * Defines a message-only exception for JPEG decoding failures, derived from
 * PdfImageDecodeException.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Imaging;
using CoreGraphics;
using Foundation;
using UIKit;

namespace MivaFen.Core.Filters
{
	public class JpegDecodeException : PdfImageDecodeException
	{
		public JpegDecodeException(string message) : base(message)
		{
		}
	}
}
