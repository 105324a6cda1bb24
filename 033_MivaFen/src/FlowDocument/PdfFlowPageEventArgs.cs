/*
 * Event data holding one page, set by an internal constructor and read-only afterwards.
 */
using System;
using MivaFen;

namespace MivaFen.FlowDocument
{
	// PdfFlowPageEventArgs
	//
	public class PdfFlowPageEventArgs : System.EventArgs
	{
		// constructors
		//
		internal PdfFlowPageEventArgs(PdfPage page)
		{
			m_Page = page;
		}
		
		public PdfPage Page
		{
			get
			{
				return m_Page;
			}
		}
		
		// fields
		//
		private PdfPage m_Page;
	}
}
