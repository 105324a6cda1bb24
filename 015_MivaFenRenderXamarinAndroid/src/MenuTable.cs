/*
 * Holds two floats and an int, built only through its private constructors; kind defaults to 0.
 */
namespace MivaFen.Render.Xamarin.Android
{
	internal class MenuTable
	{
		internal float lockHeader;

		internal float lastVariable;

		internal int activeSession;

		private MenuTable() { }

		private MenuTable(float x, float y, int
kind = 0) {
			this.lockHeader = x;
			this.lastVariable = y;
			this.activeSession = kind;
		}
	}
}
