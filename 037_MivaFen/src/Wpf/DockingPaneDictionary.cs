/*
 * Declares an interface of two bool methods, taking a StubCollection and a BitmapSerializer.
 */
namespace MivaFen.Wpf
{
	internal interface DockingPaneDictionary
	{
		bool AddDatabase(StubCollection valuesEnabled);

		bool ChangeGroup(BitmapSerializer valuesEnabled);
	}
}
