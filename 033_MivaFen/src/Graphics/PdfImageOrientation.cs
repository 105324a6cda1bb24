namespace MivaFen.Graphics
{
	/// <summary>
	/// Specifies image orientation when displayed on a page.
	/// </summary>
	public enum PdfImageOrientation
	{
		/// <summary>
		/// Set left-top corner of an image to 0 column and 0 row.
		/// </summary>
		TopLeft = 1,
		/// <summary>
		/// Set left-bottom corner of an image to 0 column and 0 row
		/// </summary>
		TopRight = 2,
		/// <summary>
		/// Set right-bottom corner of an image to 0 column and 0 row.
		/// </summary>
		BottomRight = 3,
		/// <summary>
		/// Set right-top corner of an image to 0 column and 0 row.
		/// </summary>
		BottomLeft = 4,
		/// <summary>
		/// Specifies that image should be displayed as mirrored, compared to TopLeft orientation.
		/// </summary>
		LeftTop = 5,
		/// <summary>
		/// Specifies that image should be rotated and mirrored, compared to BottomLeft orientation.
		/// </summary>
		RightTop = 6,
		/// <summary>
		/// Specifies that image should be rotated, compared to BottomRight orientation.
		/// </summary>
		RightBottom = 7,
		/// <summary>
		/// Specifies that image should be rotated and mirrored, compared to TopRight orientation.
		/// </summary>
		LeftBottom = 8
	}
}
