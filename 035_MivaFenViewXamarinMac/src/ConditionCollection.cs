namespace MivaFen.View.Xamarin.Mac {
	/// <summary>
	/// For internal use:
	/// Holds version information.
	/// </summary>
	internal class ConditionCollection
	{
		/// <summary>
		/// For internal use:
		/// Current version.
		/// </summary>
		private const string version = "15.4.0";

		/// <summary>
		/// For internal use:
		/// Full version.
		/// </summary>
		internal const string versionFilter = "15.4.0.0";

		/// <summary>
		/// For internal use:
		/// Short version.
		/// </summary>
		internal const string versionCount = "15.4.0";
	} 
}
