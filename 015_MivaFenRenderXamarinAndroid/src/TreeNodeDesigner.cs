/*
 * Base with overridable hooks that by default return 0 or do nothing.
 */
namespace MivaFen.Render.Xamarin.Android
{
	internal class TreeNodeDesigner
	{
		internal virtual int SplitToolbar(ref double lockID, ref double pathHeader)
		{
			return 0;
		}

		internal virtual void SplitVector(int lockID)
		{
		}
	}
}
