namespace MivaFen.Forms
{
	/// <summary>
	/// Determines PdfForm fill options.
	/// </summary>
	public class PdfFormFillOptions
	{
		private bool nodeInitialized;

		/// <summary>
		/// Padding is on unless it is turned off.
		/// </summary>
		public PdfFormFillOptions()
		{
			nodeInitialized = true;
		}

		/// <summary>
		/// Gets or sets a value indicating whether to add padding when rendering
		/// multiline text box field.
		/// </summary>
		public bool PaddingForMultilineTextBoxFields
		{
		    get => nodeInitialized;
		    set => nodeInitialized = value;
		}
	}
}
