/*
 * Base with no-op virtual members; RemoveFunction returns zero unless overridden.
 */
namespace MivaFen.Render.Mono
{
	internal class Vector
	{
		public Vector()
		{

		}

		internal virtual int RemoveFunction(ref double x, ref double y)
		{
			return 0;
		}

		internal virtual void ListOutline(int count)
		{

		}
	}
}
