/*
 * Check-box widget with no behaviour of its own; both constructors pass straight to
 * PdfCheckWidget.
 */
using System;
using MivaFen.Core.Cos;

namespace MivaFen.Forms
{

	public class PdfCheckBoxWidget : PdfCheckWidget
	{
		public PdfCheckBoxWidget () : base ()
		{
		}

		internal PdfCheckBoxWidget (PdfCosDictionary addressInstance, Boolean queryHeader) : base (addressInstance, queryHeader)
		{
		}
	}
}
