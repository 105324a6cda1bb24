/*
 * Holds document-wide defaults: a page-defaults object and an automatic-tagging switch that starts
 * off. The page-defaults object is created once and exposed read-only, so callers edit it in
 * place.
 */
using MivaFen;

namespace MivaFen.FlowDocument
{
	// PdfFlowDocumentDefaults
	//
	public class PdfFlowDocumentDefaults
	{
		public PdfFlowDocumentDefaults()
		{
			m_PageDefaults = new PdfFlowPageDefaults();
			m_EnableAutomaticTagging = false;
		}

		public PdfFlowPageDefaults PageDefaults
		{
			get
			{
				return m_PageDefaults;
			}
		}

		public bool EnableAutomaticTagging
		{
			get
			{
				return m_EnableAutomaticTagging;
			}
			set
			{
				m_EnableAutomaticTagging = value;
			}
		}

		private PdfFlowPageDefaults m_PageDefaults;
		private bool m_EnableAutomaticTagging;
	}
}
