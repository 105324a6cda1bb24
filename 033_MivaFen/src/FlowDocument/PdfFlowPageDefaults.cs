/*
 * Page settings for a flow document: width and height default to 612 by 792, and margins to 36.
 * Rotation is limited to 0, 90, 180 or 270. The margins object is exposed read-only and edited in
 * place.
 */
using MivaFen;

namespace MivaFen.FlowDocument
{
	// PdfFlowPageDefaults
	//
	public class PdfFlowPageDefaults
	{
		public PdfFlowPageDefaults()
			: this(612, 792)
		{
		}

		public PdfFlowPageDefaults(double width, double height)
		{
			m_Width = width;
			m_Height = height;
			m_Rotation = 0;
			m_Margins = new PdfFlowContentMargins(36);
		}

		public PdfFlowPageDefaults(PdfFlowPageDefaults source)
		{
			m_Width = source.m_Width;
			m_Height = source.m_Height;
			m_Rotation = source.m_Rotation;
			// The copy gets a new margins object built from the source's instead of sharing the
			// source's instance.
			m_Margins = new PdfFlowContentMargins(source.m_Margins);
		}

		public double Width
		{
			get
			{
				return m_Width;
			}
			set
			{
				m_Width = value;
			}
		}

		public double Height
		{
			get
			{
				return m_Height;
			}
			set
			{
				m_Height = value;
			}
		}

		public int Rotation
		{
			get
			{
				return m_Rotation;
			}
			set
			{
				// Other angles throw ArgumentOutOfRangeException and leave the old rotation in
				// place.
				switch (value)
				{
					case 0:
					case 90:
					case 180:
					case 270:
						m_Rotation = value;
						break;
					default:
						throw new System.ArgumentOutOfRangeException("Rotation");
				}
			}
		}		

		public PdfFlowContentMargins Margins
		{
			get
			{
				return m_Margins;
			}
		}
		private double m_Width;
		private double m_Height;
		private int m_Rotation;
		private PdfFlowContentMargins m_Margins;
	}
}
