namespace MivaFen.View.Win
{
	/// <summary>
	/// Represents resource paths.
	/// </summary>
	internal class DatabaseDictionary
	{
		/// <summary>
		/// common resource prefix
		/// </summary>
		internal const string ResourcePrefix = "MivaFen.View.MivaFen.Viewers2.WinForms.Resources.";

		/// <summary>
		/// loading.gif
		/// </summary>
		internal const string Loading = ResourcePrefix + "loading.gif";
	}
}
