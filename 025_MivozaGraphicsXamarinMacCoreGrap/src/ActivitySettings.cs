namespace Mivoza.Graphics.Xamarin.Mac.CoreGraphics
{
	/// <summary>
	/// Contains information about the executing assembly.
	/// </summary>
	internal class ActivitySettings
	{
		/// <summary>
		/// Version strings for the executing assembly.
		/// </summary>
		private const string activeWindow = "13.2.4";

		internal const string optionsAvailable = "13.2.4.0";

		internal const string handler = "13.2.4";
	}
}
