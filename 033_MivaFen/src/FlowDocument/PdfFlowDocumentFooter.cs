/*
 * Describes a footer: a content collection plus three unchecked distances. The collection is made
 * in the constructor and exposed only through a getter, so callers add content to it rather than
 * replace it.
 */
using MivaFen;

namespace MivaFen.FlowDocument
{
	// PdfFlowDocumentFooter
	//
	public class PdfFlowDocumentFooter
	{
		public PdfFlowDocumentFooter()
		{
			m_Content = new PdfFlowContentCollection();
		}

		public PdfFlowContentCollection Content
		{
			get
			{
				return m_Content;
			}
		}

		/// <summary>
		/// No range check; like both extend values, it starts at zero.
		/// </summary>
		public double BottomMargin
		{
			get
			{
				return m_BottomMargin;
			}
			set
			{
				m_BottomMargin = value;
			}
		}

		public double ExtendLeft
		{
			get
			{
				return m_ExtendLeft;
			}
			set
			{
				m_ExtendLeft = value;
			}
		}

		public double ExtendRight
		{
			get
			{
				return m_ExtendRight;
			}
			set
			{
				m_ExtendRight = value;
			}
		}

		private PdfFlowContentCollection m_Content;
		private double m_BottomMargin;
		private double m_ExtendLeft;
		private double m_ExtendRight;
	}
}
