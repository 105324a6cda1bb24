namespace MivaFen
{
	/// <summary>
	/// The order used to navigate between widget controls.
	/// </summary>
	public enum PdfPageTabOrder
	{
		/// <summary>
		/// Rows of widget controls. Not applicable to XFA.
		/// </summary>
		Row,
		/// <summary>
		/// Columns of widget controls. Not applicable to XFA.
		/// </summary>
		Column,
		/// <summary>
		/// Content order. Not applicable to XFA.
		/// </summary>
		Structure,
		/// <summary>
		/// Annotations order. Not applicable to XFA.
		/// </summary>
		Annotations,
		/// <summary>
		/// Widget controls order. XFA.
		/// </summary>
		Widgets
	}
}
