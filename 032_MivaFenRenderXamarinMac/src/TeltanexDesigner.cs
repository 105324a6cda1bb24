/*
 * Holds version strings as constants, two of them internal.
 */
namespace MivaFen.Render.Xamarin.Mac
{
	class TeltanexDesigner
	{
		const string shortVersion = "15.1.0";
		internal const string childLog = "15.1.0.0";
		internal const string childMessage = "15.1.0";
	}
}
