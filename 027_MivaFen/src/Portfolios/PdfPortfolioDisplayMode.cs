namespace MivaFen.Portfolios
{
	/// <summary>
	/// Specifies display mode for PDF portfolio.
	/// </summary>
	public enum PdfPortfolioDisplayMode
	{
		/// <summary>
		/// The documents should be displayed as details.
		/// </summary>
		Details = 0,

		/// <summary>
		/// The documents should be displayed as tiles.
		/// </summary>
		Tile = 1,
		
		/// <summary>
		/// A portfolio should be displayed without reader UI (hidden).
		/// </summary>
		Hidden = 2
	}
}
