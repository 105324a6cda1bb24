namespace MivaFen.Graphics
{
	/// <summary>
	/// Position of text representing barcode data.
	/// </summary>
	public enum PdfBarcodeTextPosition
	{
		/// <summary>
		/// No text.
		/// </summary>
		None,
		/// <summary>
		/// Text above barcode.
		/// </summary>
		Top,
		/// <summary>
		/// Text ontop of barcode (embedded into barcode).
		/// </summary>
		TopEmbedded,
		/// <summary>
		/// Text below barcode.
		/// </summary>
		Bottom,
		/// <summary>
		/// Text under barcode (embedded into barcode).
		/// </summary>
		BottomEmbedded
	}
}
