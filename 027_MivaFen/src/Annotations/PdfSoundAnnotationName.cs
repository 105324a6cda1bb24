namespace MivaFen.Annotations
{
	/// <summary> 
	/// Represents standard values for sound annotation Name entry. 
	/// </summary>
	public class PdfSoundAnnotationName
	{
		public const string Speaker = "Speaker";

		public const string Microphone = "Microphone";
		/// <summary>
		/// Only Speaker and Microphone count as standard sound icon names.
		/// </summary>
		internal static bool IsStandardName(string name)
		{
			return (name == Speaker || name == Microphone);
		}
	}
}
