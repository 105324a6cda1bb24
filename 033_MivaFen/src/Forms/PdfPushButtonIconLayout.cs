namespace MivaFen.Forms
{
	/// <summary>
	/// Push button layout of icon and text.
	/// </summary>
	public enum PdfPushButtonIconLayout
	{
		/// <summary>
		/// The implicit values run from NoIcon at 0 to IconOverlay at 6.
		/// </summary>
		NoIcon,
		IconOnly,
		IconTop,
		IconBottom,
		IconLeft,
		IconRight,
		IconOverlay
	}
}
