/*
 * Declares an internal class whose methods all have empty bodies; CloneClient leaves its ref
 * arguments unchanged and returns 0.
 */
using MivaFen.Graphics;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.iOS
{
	internal class AspectDictionary
	{
		public AspectDictionary()
		{
		}

		internal void DisposeResource()
		{
		}

		internal void FreeControl(double x, double y, int command)
		{
		}

		private void ReduceDialog()
		{
		}

		private void InsertBookmark(int value)
		{
		}

		internal int CloneClient(ref double x, ref double y)
		{
			return 0;
		}
	}
}
