/*
 * Describes a header: a content collection plus three unchecked distances. The collection is
 * created once and has no setter, so content is added to the existing collection.
 */
using MivaFen;

namespace MivaFen.FlowDocument
{
	// PdfFlowDocumentHeader
	//
	public class PdfFlowDocumentHeader
	{
		public PdfFlowDocumentHeader()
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
		/// Any value is stored; like the extend values, it starts at zero.
		/// </summary>
		public double TopMargin
		{
			get
			{
				return m_TopMargin;
			}
			set
			{
				m_TopMargin = value;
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
		private double m_TopMargin;
		private double m_ExtendLeft;
		private double m_ExtendRight;
	}
}
