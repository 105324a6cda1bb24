/*
 * Extends ProjectProvider with two read-only integers; ChangeForm yields a VectorStack, the same
 * type CheckMenu and SearchIcon take alongside a StubSettings, which they also return.
 */
namespace MivaFen.Xamarin.iOS
{
	internal interface ComponentContext : ProjectProvider
	{
		int DisconnectEmulator
		{
			get;
		}

		int ExtractToolbar
		{
			get;
		}

		VectorStack ChangeForm(int nodeInitialized, int nextData);

		StubSettings CheckMenu(int nodeInitialized, int nextData, int childId, VectorStack sessionLength, StubSettings containerSet);

		StubSettings SearchIcon(int nodeInitialized, int nextData, int childId, VectorStack sessionLength, StubSettings containerSet);
	}
}
