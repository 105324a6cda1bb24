namespace MivaFen.Actions
{
	/// <summary>
	/// Specifies the name of predefined PDF action.
	/// </summary>
	public enum PdfActionName
	{
		/// <summary>
		/// Goes to the next page.
		/// </summary>
		NextPage,
		/// <summary>
		/// Goes to the previous page.
		/// </summary>
		PrevPage,
		/// <summary>
		/// Goes to the first page.
		/// </summary>
		FirstPage,
		/// <summary>
		/// Goes to the last page.
		/// </summary>
		LastPage,
		/// <summary>
		/// Prints the document.
		/// </summary>
		Print
	}
}
