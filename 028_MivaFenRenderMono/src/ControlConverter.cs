/*
 * Holds three version strings as constants; the class has nothing else.
 */
namespace MivaFen.Render.Mono
{
	internal class ControlConverter
	{
		private const string parentData = "13.0.1";
		internal const string messageInstance = "13.0.1.0";
		internal const string childVariable = "13.0.1";
	}
}
