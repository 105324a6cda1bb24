/*
 * Span record: start column in optionsToken, plus two values span writers forward.
 */
namespace MivaFen.Render.Xamarin.iOS
{
	internal class DriveService
	{
		internal int optionsToken;
		internal int variableHandle;
		internal int nodeSet;
	}
}
