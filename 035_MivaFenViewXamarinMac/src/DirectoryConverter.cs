namespace MivaFen.View.Xamarin.Mac
{
	/// <summary>
	/// Represents a pair of integer coordinates.
	/// </summary>
	internal class DirectoryConverter
	{
		/// <summary>
		/// Plain mutable pair with no equality override, so instances compare by reference.
		/// </summary>
		internal int x;
		internal int y;

		internal DirectoryConverter(int x, int y)
		{
			this.x = x;
			this.y = y;
		}
	}
}
