/*
 * A base type whose virtual members do nothing; RemoveClient returns 0 unless a subclass overrides
 * it.
 */
using MivaFen.Graphics;
using MivaFen.Core;
using Android.Graphics;

namespace MivaFen.Render.Xamarin.Android
{
	class PartitionTree
	{
		public PartitionTree():
			base()
		{}

		internal virtual int RemoveClient(ref double x, ref double y)
		{
			return 0;
		}
		internal virtual void GenerateSymbol(int value)
		{
		}
	}
}
