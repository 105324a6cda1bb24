/*
 * Stores a float x, y pair and integer flags; both constructors are private.
 */
namespace MivaFen.Render.Mono
{
	internal class EditorInvoker
	{
		internal float categoryList;

		internal float parentValues;

		internal int nodeCache;

		private EditorInvoker()
		{
		}

		private EditorInvoker(float x, float y, int flags = 0)
		{
			this.categoryList = x;
			this.parentValues = y;
			this.nodeCache = flags;
		}
	}
}
