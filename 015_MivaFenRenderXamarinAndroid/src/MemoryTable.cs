/*
 * Groups five double values, with no behavior of its own.
 */
namespace MivaFen.Render.Xamarin.Android
{
	internal class MemoryTable
	{
		/// <summary>
		/// Every field keeps its default of zero here.
		/// </summary>
		public MemoryTable()
		{
		}

		internal double lockHeader;

		internal double lastVariable;

		internal double activeSession;

		internal double session;

		internal double containerDisposed;
	}
}
