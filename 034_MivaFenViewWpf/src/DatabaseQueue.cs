/*
 * Holds two integers, set once from the constructor's arguments.
 */
namespace MivaFen.View.Wpf
{
	internal class DatabaseQueue
	{
		internal int lastPropStore;
		internal int userDataSet;

		internal DatabaseQueue(int first, int second)
		{
			this.lastPropStore = first;
			this.userDataSet = second;
		}
	}
}
