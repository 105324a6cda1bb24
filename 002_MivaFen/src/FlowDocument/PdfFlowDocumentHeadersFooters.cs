/*
 * Describes header and footer blocks and chooses which one applies to a page. Each header or
 * footer owns a content collection made in its constructor, plus one margin and left and right
 * extension values. The container keeps a main, an even-page and a first-page slot for headers and
 * for footers, all null until assigned. Setting MainHeader or MainFooter overwrites all three of
 * its slots, so even-page and first-page overrides must be assigned after it. GetHeader and
 * GetFooter pick a slot from the page's even and first-page flags.
 */
namespace MivaFen.FlowDocument
{
	public class PdfFlowDocumentFooter
	{
		/// <summary>
		/// Created with the footer and exposed without a setter, so content is added to this
		/// collection rather than replaced.
		/// </summary>
		private PdfFlowContentCollection m_content;
		private double m_bottomMargin;
		private double m_extendLeft;
		private double m_extendRight;

		public PdfFlowDocumentFooter()
			: base()
		{
			m_content = new PdfFlowContentCollection();
		}

		public PdfFlowContentCollection Content
		{
			get
			{
				return m_content;
			}
		}

		public double BottomMargin
		{
			get
			{
				return m_bottomMargin;
			}
			set
			{
				m_bottomMargin = value;
			}
		}

		public double ExtendLeft
		{
			get
			{
				return m_extendLeft;
			}
			set
			{
				m_extendLeft = value;
			}
		}

		public double ExtendRight
		{
			get
			{
				return m_extendRight;
			}
			set
			{
				m_extendRight = value;
			}
		}
	}

	public class PdfFlowDocumentHeader
	{
		private PdfFlowContentCollection m_content;
		private double m_topMargin;
		private double m_extendLeft;
		private double m_extendRight;

		public PdfFlowDocumentHeader()
			: base()
		{
			m_content = new PdfFlowContentCollection();
		}

		public PdfFlowContentCollection Content
		{
			get
			{
				return m_content;
			}
		}

		public double TopMargin
		{
			get
			{
				return m_topMargin;
			}
			set
			{
				m_topMargin = value;
			}
		}

		public double ExtendLeft
		{
			get
			{
				return m_extendLeft;
			}
			set
			{
				m_extendLeft = value;
			}
		}

		public double ExtendRight
		{
			get
			{
				return m_extendRight;
			}
			set
			{
				m_extendRight = value;
			}
		}
	}

	public class PdfFlowDocumentHeadersFooters
	{
		private PdfFlowDocumentHeader m_mainHeader;
		private PdfFlowDocumentHeader m_evenPagesHeader;
		private PdfFlowDocumentHeader m_firstPageHeader;

		private PdfFlowDocumentFooter m_mainFooter;
		private PdfFlowDocumentFooter m_evenPagesFooter;
		private PdfFlowDocumentFooter m_firstPageFooter;

		public PdfFlowDocumentHeadersFooters()
			: base()
		{

		}

		public PdfFlowDocumentHeader MainHeader
		{
			get
			{
				return m_mainHeader;
			}
			set
			{
				// Also writes the value into the even-page and first-page slots, discarding any
				// overrides assigned before; a null value clears all three.
				m_mainHeader = value;
				m_evenPagesHeader = value;
				m_firstPageHeader = value;
			}
		}

		public PdfFlowDocumentHeader EvenPagesHeader
		{
			get
			{
				return m_evenPagesHeader;
			}
			set
			{
				m_evenPagesHeader = value;
			}
		}

		public PdfFlowDocumentHeader FirstPageHeader
		{
			get
			{
				return m_firstPageHeader;
			}
			set
			{
				m_firstPageHeader = value;
			}
		}

		public PdfFlowDocumentFooter MainFooter
		{
			get
			{
				return m_mainFooter;
			}
			set
			{
				// Same fan-out as MainHeader: all three footer slots are overwritten.
				m_mainFooter = value;
				m_evenPagesFooter = value;
				m_firstPageFooter = value;
			}
		}

		public PdfFlowDocumentFooter EvenPagesFooter
		{
			get
			{
				return m_evenPagesFooter;
			}
			set
			{
				m_evenPagesFooter = value;
			}
		}

		public PdfFlowDocumentFooter FirstPageFooter
		{
			get
			{
				return m_firstPageFooter;
			}
			set
			{
				m_firstPageFooter = value;
			}
		}

		/// <summary>
		/// The first-page slot wins over the even-page slot, which wins over the main one; even =
		/// true with firstPage = true returns the first-page header. An unassigned slot gives null,
		/// with no fallback to the main header.
		/// </summary>
		internal PdfFlowDocumentHeader GetHeader(bool even, bool firstPage)
		{
			PdfFlowDocumentHeader header = m_mainHeader;

			if (firstPage)
			{
				header = m_firstPageHeader;
			}
			else
				if (even)
				header = m_evenPagesHeader;

			return header;
		}

		/// <summary>
		/// Same selection order as GetHeader, and the same null result when the chosen slot was
		/// never set.
		/// </summary>
		internal PdfFlowDocumentFooter GetFooter(bool even, bool firstPage)
		{
			PdfFlowDocumentFooter footer = m_mainFooter;

			if (firstPage)
			{
				footer = m_firstPageFooter;
			}
			else
				if (even)
				footer = m_evenPagesFooter;

			return footer;
		}
	}
}
