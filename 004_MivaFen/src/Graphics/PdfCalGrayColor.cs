namespace MivaFen.Graphics
{
	/// <summary>
	/// Class representing PDF CalGray color.
	/// </summary>
	public class PdfCalGrayColor : PdfColor
	{
		/// <summary>
		/// Creates an instance of <see cref="PdfCalGrayColor"/> in the given color space.
		/// </summary>
		public PdfCalGrayColor(PdfCalGrayColorSpace colorSpace) : base(colorSpace)
		{
			 
		}
		
		/// <summary>
		/// Holds the value last accepted by the Gray setter, so it stays within 0.0 to 1.0 unless
		/// set directly.
		/// </summary>
		private double m_gray;
		/// <summary>
		/// Gets or sets gray component value. 0.0 represents black and 1.0 represents white.
		/// </summary>
		public double Gray
		{
			get
			{
				return m_gray;
			}
			set
			{
				if (value < 0.0 || value > 1.0)
					throw new System.ArgumentOutOfRangeException("Color component value must be between 0.0 and 1.0.", "value");
				m_gray = value;
			}
		}

		/// <summary>
		/// Determines whether the specified <see cref="PdfCalGrayColor" /> is equal to this instance.
		/// </summary>
		public override bool Equals(object obj)
		{
			var calGrayColor = obj as PdfCalGrayColor;

			if (calGrayColor == null) return false;
			if (!ColorSpace.Equals(calGrayColor.ColorSpace)) return false;
			// Exact floating point comparison, so values that differ only by rounding are not
			// equal.
			return calGrayColor.Gray == Gray;
		}
		
		/// <summary>
		/// Returns the hashcode for this instance.
		/// </summary>
		/// <returns>
		/// A 32-bit signed integer that is the hash code for this instance.
		/// </returns>
		public override int GetHashCode()
		{
			// Only the gray value is hashed; colors with equal gray in different color spaces
			// share a hash, which Equals still tells apart.
			return m_gray.GetHashCode();
		}
		
		/// <summary>
		/// Creates a new instance of <see cref="PdfCalGrayColor"/> with the exact same property values as this instance.
		/// </summary>
		/// <returns>A copy of this instance.</returns>
		public override PdfColor Copy()
		{
			// Goes through the Gray setter, so the copy gets the same range check as any other
			// assignment.
			var color = new PdfCalGrayColor(ColorSpace as PdfCalGrayColorSpace);
			color.Gray = Gray;
			return color;
		}

		internal override int WriteComponents(double[] sourceData, int sourceIndex)
		{
			sourceData[sourceIndex] = m_gray;
			// Returns the number of slots written so callers can advance their index; CalGray
			// always has one component.
			return 1;
		}
	}
}
