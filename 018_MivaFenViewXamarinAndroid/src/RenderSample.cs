/*
 * A plain pair of integers, First and Second, assigned by the constructor.
 */
namespace MivaFen.View.Xamarin.Android 
{
	internal class RenderSample
	{
		internal int First;

		internal int Second;

		internal RenderSample(int first, int second)
		{
			this.First = first;
			this.Second = second;
		}
	}
}
