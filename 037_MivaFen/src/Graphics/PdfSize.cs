namespace MivaFen.Graphics
{
	/// <summary>
	/// Represents an ordered pair of floating-point numbers that specify height and width.
	/// </summary>
	/// <threadsafety static="true" instance="false" />
	public class PdfSize
	{
		private double m_width;
		private double m_height;

		/// <summary>
		/// Represents the <see cref="PdfSize"/> class constructor.
		/// </summary>
		/// <overload>
		/// Creates a new instance of the <see cref="PdfSize"/> class.
		/// </overload>
		public PdfSize()
		{
			m_width = 0.0;
			m_height = 0.0;
		}

		/// <summary>
		/// Represents the <see cref="PdfSize"/> class constructor.
		/// </summary>
		/// <param name="width">
		/// Represents the width of the new constructed <see cref="PdfSize"/> instance.
		/// </param>
		/// <param name="height">
		/// Represents the height of the new constructed <see cref="PdfSize"/> instance.
		/// </param>
		public PdfSize(double width, double height)
		{
			m_width = width;
			m_height = height;
		}

		/// <summary>
		/// Gets or sets the width of this <see cref="PdfSize"/>.
		/// </summary>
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

		/// <summary>
		/// Gets or sets the height of this <see cref="PdfSize"/>.
		/// </summary>
		public double Height
		{
			get
			{
				return m_height;
			}
			set
			{
				m_height = value;
			}
		}

		/// <summary>
		/// Returns the string representation of this <see cref="PdfSize"/>.
		/// </summary>
		/// <returns>The string representation of this <see cref="PdfSize"/>.</returns>
		public override string ToString()
		{
			// No culture is given, so the current culture is used, and a comma decimal separator
			// can make this read as (1,5,2).
			return string.Format("({0},{1})", m_width, m_height);
		}
	}
}
