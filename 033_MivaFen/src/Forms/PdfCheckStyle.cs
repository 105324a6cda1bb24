namespace MivaFen.Forms
{
	/// <summary>
	/// Check sign symbol used to surround check box.
	/// </summary>
	public enum PdfCheckStyle
	{
		/// <summary>
		/// Unknown is zero and therefore the default check style.
		/// </summary>
		Unknown = 0,
		Check = 1,
		Circle = 2,
		Cross = 3,
		Diamond = 4,
		Square = 5,
		Star = 6
	}
}
