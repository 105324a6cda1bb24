/*
 * Event data for a new flow page: the base class's page plus read-only page defaults, created only
 * by library code.
 */
using MivaFen;

namespace MivaFen.FlowDocument
{
	// PdfFlowPageCreatedEventArgs
	//
	public class PdfFlowPageCreatedEventArgs : PdfFlowPageEventArgs
	{
		internal PdfFlowPageCreatedEventArgs(PdfPage page, PdfFlowPageDefaults pageDefaults)
			: base(page)
		{
			m_PageDefaults = pageDefaults;
		}

		public PdfFlowPageDefaults PageDefaults
		{
			get
			{
				return m_PageDefaults;
			}
		}

		private PdfFlowPageDefaults m_PageDefaults;
	}
}
