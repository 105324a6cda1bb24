/*
 * Picks the header and footer for a page from three slots each: main, even pages and first page.
 * Setting a main slot also overwrites the other two slots, so set the main one first and any
 * override after it, or the overrides are lost. The two internal lookups return whichever object
 * the flags select, or null if that slot was never set.
 */
using MivaFen;

namespace MivaFen.FlowDocument
{
	// PdfFlowDocumentHeadersFooters
	//
	public class PdfFlowDocumentHeadersFooters
	{
		public PdfFlowDocumentHeader MainHeader
		{
			get
			{
				return m_MainHeader;
			}
			set
			{
				m_MainHeader = value;
				m_EvenPagesHeader = value;
				m_FirstPageHeader = value;
			}
		}

		public PdfFlowDocumentHeader EvenPagesHeader
		{
			get
			{
				return m_EvenPagesHeader;
			}
			set
			{
				m_EvenPagesHeader = value;
			}
		}

		public PdfFlowDocumentHeader FirstPageHeader
		{
			get
			{
				return m_FirstPageHeader;
			}
			set
			{
				m_FirstPageHeader = value;
			}
		}

		public PdfFlowDocumentFooter MainFooter
		{
			get
			{
				return m_MainFooter;
			}
			set
			{
				m_MainFooter = value;
				m_EvenPagesFooter = value;
				m_FirstPageFooter = value;
			}
		}

		public PdfFlowDocumentFooter EvenPagesFooter
		{
			get
			{
				return m_EvenPagesFooter;
			}
			set
			{
				m_EvenPagesFooter = value;
			}
		}

		public PdfFlowDocumentFooter FirstPageFooter
		{
			get
			{
				return m_FirstPageFooter;
			}
			set
			{
				m_FirstPageFooter = value;
			}
		}

		/// <summary>
		/// The first-page flag is checked before the even-pages flag: with both true the first-page
		/// header is returned, and with neither the main header is returned.
		/// </summary>
		internal PdfFlowDocumentHeader RegisterView(bool firstPage, bool evenPages)
		{
			PdfFlowDocumentHeader header = m_MainHeader;

			if (firstPage)
			{
				header = m_FirstPageHeader;
			}
			else if (evenPages)
			{
				header = m_EvenPagesHeader;
			}

			return header;
		}

		/// <summary>
		/// Makes the same choice as RegisterView, for footers.
		/// </summary>
		internal PdfFlowDocumentFooter ExtractResource(bool firstPage, bool evenPages)
		{
			PdfFlowDocumentFooter footer = m_MainFooter;

			if (firstPage)
			{
				footer = m_FirstPageFooter;
			}
			else if (evenPages)
			{
				footer = m_EvenPagesFooter;
			}

			return footer;
		}

		private PdfFlowDocumentHeader m_MainHeader;
		private PdfFlowDocumentHeader m_EvenPagesHeader;
		private PdfFlowDocumentHeader m_FirstPageHeader;
		private PdfFlowDocumentFooter m_MainFooter;
		private PdfFlowDocumentFooter m_EvenPagesFooter;
		private PdfFlowDocumentFooter m_FirstPageFooter;
	}
}
