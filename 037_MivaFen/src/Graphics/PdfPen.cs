/*
 * Holds stroke settings. The main constructor sets them through the properties, defaulting to
 * miter joins, flat caps and no dash. The copy constructor gives the new pen its own color and
 * dash array.
 */
using System;

namespace MivaFen.Graphics
{
	public class PdfPen
	{
		protected PdfColor color;
		private double m_width;
		private PdfLineJoin m_lineJoin;
		private PdfLineCap m_lineCap;
		private double m_offset;
		private double[] m_dashArray;

		public PdfPen(PdfColor color, double width)
		{
			Color = color;
			Width = width;
			LineJoin = PdfLineJoin.Miter;
			LineCap = PdfLineCap.Flat;
			DashOffset = 0;
			DashPattern = null;
		}

		public PdfPen() : this(new PdfRgbColor(), 1.0)
		{
		}

		public PdfPen(PdfPen pen)
		{
			if (pen == null)
			{
				throw new ArgumentNullException("pen");
			}

			// Fields are set directly here, skipping the Color setter's pattern check, so a
			// pattern pen may only be copied into a PdfPatternPen.
			if (pen is PdfPatternPen && !(this is PdfPatternPen))
			{
				throw new ArgumentException("Invalid value");
			}

			if (pen.Color != null)
			{
				// A null source color leaves color null. Otherwise Copy gives this pen its own
				// color object.
				color = pen.Color.Copy();
			}

			m_width = pen.Width;
			m_lineJoin = pen.LineJoin;
			m_lineCap = pen.LineCap;

			if (pen.DashPattern != null)
			{
				m_dashArray = (double[])pen.DashPattern.Clone();
			}

			m_offset = pen.DashOffset;
		}

		public virtual PdfColor Color
		{
			get
			{
				return color;
			}
			set
			{
				// Pattern colors belong to PdfPatternPen, which overrides this setter.
				if (value is PdfPatternColor)
				{
					throw new ArgumentException("A PdfPatternColor object requires a PdfPatternPen.");
				}

				color = value;
			}
		}

		public double Width
		{
			get
			{
				return m_width;
			}
			set
			{
				m_width = value;
			}
		}

		public PdfLineJoin LineJoin
		{
			get
			{
				return m_lineJoin;
			}
			set
			{
				m_lineJoin = value;
			}
		}

		public PdfLineCap LineCap
		{
			get
			{
				return m_lineCap;
			}
			set
			{
				m_lineCap = value;
			}
		}

		public double DashOffset
		{
			get
			{
				return m_offset;
			}
			set
			{
				m_offset = value;
			}
		}

		public double[] DashPattern
		{
			get
			{
				return m_dashArray;
			}
			set
			{
				m_dashArray = value;

				// Clearing the dash pattern also resets the offset to 0, so the constructor's
				// DashPattern = null zeroes DashOffset again.
				if (m_dashArray == null)
				{
					m_offset = 0;
				}
			}
		}
	}
}
