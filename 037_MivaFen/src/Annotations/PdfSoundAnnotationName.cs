namespace MivaFen.Annotations
{
	/// <summary>
	/// Represents predefined icon PDF sound annotation names. You can use custom values of the names not listed in the table.
	/// </summary>
	public class PdfSoundAnnotationName
	{
		/// <summary>
		/// Speaker.
		/// </summary>
		public const string Speaker = "Speaker";
		/// <summary>
		/// Microphone.
		/// </summary>
		public const string Microphone = "Microphone";
		/// <summary>
		/// Initializes a new instance of a PdfSoundAnnotationName class.
		/// </summary>
		public PdfSoundAnnotationName()
		{
		}

		/// <summary>
		/// Exact, case-sensitive match against the two predefined sound icon names.
		/// </summary>
		internal static bool IsStandardName(string name)
		{
			return (name == PdfSoundAnnotationName.Speaker || name == PdfSoundAnnotationName.Microphone);
		}
	}
}
