namespace MivaFen.View
{
	/// <summary>
	/// Represents presentation zoom mode. 
	/// </summary>
	public enum PdfZoomMode
	{
		/// <summary>
		/// Page is scaled by given zoom value.
		/// </summary>
		Custom,
		/// <summary>
		/// Page is scaled to fit width.
		/// </summary>
		FitWidth,
	};
}
