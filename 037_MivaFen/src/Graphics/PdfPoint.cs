using System;
using System.Globalization;

namespace MivaFen.Graphics
{
	/// <summary>
	/// Represents an ordered pair of floating-point x- and y-coordinates that defines a point in a two-dimensional plane.
	/// </summary>
	/// <threadsafety static="true" instance="false" />
	public class PdfPoint
	{
		/// <summary>
		/// The fields are internal so that PdfMatrix can transform a point in place without going
		/// through the properties.
		/// </summary>
		internal double m_x;
		internal double m_y;

		/// <summary>
		///  Represents the <see cref="PdfPoint"/> class constructor.
		/// </summary>
		/// <overload>
		/// Creates a new instance of the <see cref="PdfPoint"/> class.
		/// </overload>
		public PdfPoint()
		{
			m_x = 0.0;
			m_y = 0.0;
		}

		/// <summary>
		/// Represents the <see cref="PdfPoint"/> class constructor.
		/// </summary>
		/// <param name="x">Represents the X coordinate of the newly constructed <see cref="PdfPoint"/>.</param>
		/// <param name="y">Represents the y coordinate of the newly constructed <see cref="PdfPoint"/>.</param>
		public PdfPoint(double x, double y)
		{
			m_x = x;
			m_y = y;
		}

		/// <summary>
		/// Represents the <see cref="PdfPoint"/> class constructor.
		/// </summary>
		/// <param name="point">Represents the existing <see cref="PdfPoint"/> that is being cloned.</param>
		public PdfPoint(PdfPoint point)
		{
			if (point == null)
			{
				// Unlike the PdfMatrix copy constructor, a null source throws here.
				throw new ArgumentNullException("point");
			}
			
			m_x = point.m_x;
			m_y = point.m_y;
		}

		/// <summary>
		/// Gets or sets the X coordinate of this <see cref="PdfPoint"/>.
		/// </summary>
		public double X
		{
			get
			{
				return m_x;
			}
			set
			{
				m_x = value;
			}
		}

		/// <summary>
		/// Gets or sets the Y coordinate of this <see cref="PdfPoint"/>.
		/// </summary>
		public double Y
		{
			get
			{
				return m_y;
			}
			set
			{
				m_y = value;
			}
		}

		/// <summary>
		/// Returns the string representation of this <see cref="PdfPoint"/>.
		/// </summary>
		/// <returns>The string representation of this <see cref="PdfPoint"/>.</returns>
		public override string ToString()
		{
			// The invariant culture always uses a period as the decimal separator; for example,
			// (1.5,2).
			return string.Format(CultureInfo.InvariantCulture, "({0},{1})", m_x, m_y);
		}
	}
}
