using System;

namespace MivaFen.Spatial
{
	/// <summary>
	/// Specifies preferred fraction display.
	/// </summary>
	public enum PdfFractionDisplay
	{
		/// <summary>
		/// The value is displayed in decimal format (like 23.4567890 °)
		/// </summary>
		Decimal = 0,
		
		/// <summary>
		/// The value is displayed in fraction format (like 23° 24’ 27.21’’)
		/// </summary>
		Fraction = 1,
		
		/// <summary>
		/// The value is rounded to nearest numeric representation.
		/// </summary>
		Round = 2,
		
		/// <summary>
		/// The value is truncated to nearest numeric representation in direction of zero.
		/// </summary>
		Truncate = 3
	}
}
