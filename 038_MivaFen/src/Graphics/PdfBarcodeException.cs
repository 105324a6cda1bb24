using MivaFen.Core.Exceptions;
using System;

namespace MivaFen.Graphics
{
	/// <summary>
	/// Represents an exception that shows a barcode does not satisfy one or more standards' rules.
	/// </summary>
	public class PdfBarcodeException : PdfException
	{
		/// <summary>
		/// Construct new instance of <see cref="PdfBarcodeException"/> class.
		/// </summary>
		/// <param name="message">Exception message.</param>
		public PdfBarcodeException(string message) : base(message)
		{
		}
	}
}
