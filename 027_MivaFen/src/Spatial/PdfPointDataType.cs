namespace MivaFen.Spatial
{
	/// <summary>
	/// Specifies types of data stored in points.
	/// </summary>
	public enum PdfPointDataType
	{
		/// <summary>
		/// The data is latitude.
		/// </summary>
		Latitude = 0,
		
		/// <summary>
		/// The data is longitude.
		/// </summary>
		Longitude = 1,
		
		/// <summary>
		/// The data is altitude.
		/// </summary>
		Altitude = 2
	}
}
