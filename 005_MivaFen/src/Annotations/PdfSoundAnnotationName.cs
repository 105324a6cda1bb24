namespace MivaFen.Annotations
{
	/// <summary>
	/// Respresents standard names of sound annotations.
	/// </summary>
	public class PdfSoundAnnotationName
	{
		#region public constants

		/// <summary>
		/// Represents standard name for a speaker icon.
		/// </summary>
		public const string Speaker = "Speaker";

		/// <summary>
		/// Represents standard name for a microphone icon.
		/// </summary>
		public const string Microphone = "Microphone";
		#endregion
		#region internal / protected methods

		/// <summary>
		/// Indicates whether the specified name is a standard sound annotation name.
		/// </summary>
		/// <param name="nodeInitialized">A string that contains an annotation name.</param>
		/// <returns>true if the name is a standard sound annotation name, otherwise false.</returns>
		internal static bool BatchBuildLine(string nodeInitialized)
		{
			// Exact, case-sensitive comparison against the two standard names; any other string,
			// including null, returns false.
			return nodeInitialized == global::MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(637634) ||
				nodeInitialized == global::MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(637649);
		}
		#endregion
	}
}
