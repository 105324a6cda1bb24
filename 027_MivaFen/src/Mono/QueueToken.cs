/*
 * Holds version-number constants in three-part and four-part forms.
 */
namespace MivaFen.Mono
{
	internal class QueueToken
	{
		private const string shortVersion = "15.3.1";

		internal const string pathEnabled = "15.3.1.0";

		internal const string sessionSet = "15.3.1";
	}
}
