/*
 * Wraps an existing PdfPage as flow content. The constructors store the page, mark it not
 * writeable by default, and turn the flow document header and footer on. Properties can change
 * those three flags later.
 */
using MivaFen;

namespace MivaFen.FlowDocument
{
	// PdfFlowPageContent
	//
	public class PdfFlowPageContent : PdfFlowContent
	{
		public PdfFlowPageContent(PdfPage page)
			: this(page, false)
		{
		}

		/// <summary>
		/// The page is stored without a null check, and only here, because Page has no setter.
		/// </summary>
		public PdfFlowPageContent(PdfPage page, bool writeable)
		{
			m_Page = page;
			m_Writeable = writeable;
			m_EnableFlowDocumentHeader = true;
			m_EnableFlowDocumentFooter = true;
		}

		public PdfPage Page
		{
			get
			{
				return m_Page;
			}
		}

		public bool Writeable
		{
			get
			{
				return this.m_Writeable;
			}
			set
			{
				m_Writeable = value;
			}
		}

		public bool EnableFlowDocumentHeader
		{
			get
			{
				return m_EnableFlowDocumentHeader;
			}
			set
			{
				m_EnableFlowDocumentHeader = value;
			}
		}

		public bool EnableFlowDocumentFooter
		{
			get
			{
				return m_EnableFlowDocumentFooter;
			}
			set
			{
				m_EnableFlowDocumentFooter = value;
			}
		}

		private PdfPage m_Page;
		private bool m_Writeable;
		private bool m_EnableFlowDocumentHeader;
		private bool m_EnableFlowDocumentFooter;
	}
}
