namespace MivaFen.Wpf
{
	/// <summary>
	/// <p>Encapsulates the result of detecting a barcode in an image. This includes the raw
	/// matrix of black/white pixels in the image, corners of the barcode, and possibly points of interest
	/// in the image, like the location of a branded graphic logo.</p>
	/// </summary>
	internal sealed class DiskInvoker
	{
		#region Private Fields

		private LineTable bits;
		private LineTable points;

		#endregion

		#region Constructors

		/// <summary>
		/// Keeps both LineTable references as passed.
		/// </summary>
		internal DiskInvoker(LineTable bits, LineTable points)
		{
			this.bits = bits;
			this.points = points;
		}

		#endregion

		#region Internal Methods

		internal LineTable NavigateForm()
		{
			return this.bits;
		}

		internal LineTable ConnectOptions()
		{
			return this.points;
		}

		#endregion
	}
}
