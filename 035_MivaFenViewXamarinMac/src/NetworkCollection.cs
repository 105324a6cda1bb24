namespace MivaFen.View.Xamarin.Mac
{
	/// <summary>
	/// Holds version information.
	/// </summary>
	internal class NetworkCollection
	{
		#region PUBLIC CONSTANTS ---->

		/// <summary>
		/// Collection implementation version.
		/// </summary>
		private const string Version = "15.1.0";

		/// <summary>
		/// Collection implementation build version.
		/// </summary>
		internal const string FileVersion = "15.1.0.0";

		/// <summary>
		/// Collection implementation short version.
		/// </summary>
		internal const string ShortVersion = "15.1.0";

		#endregion
	}
}
