/*
 * Mutable span record holding x, y, a length and currentWidthAlphaMask, plus next, prev and tail
 * references for chaining instances; this class never assigns those references itself.
 */
namespace MivaFen.Render.Xamarin.Mac
{
	internal class AspectCollection
	{
		internal int x;
		internal int y;
		internal int length;

		internal int currentWidthAlphaMask;

		internal AspectCollection next;
		internal AspectCollection prev;

		internal AspectCollection tail;

		internal AspectCollection(int x, int y, int length, int currentWidthAlphaMask)
		{
			this.x = x;
			this.y = y;

			this.currentWidthAlphaMask = currentWidthAlphaMask;

			this.length = length;
		}

		internal void SetSpan(int x, int y, int length, int currentWidthAlphaMask)
		{
			this.x = x;
			this.y = y;
			this.currentWidthAlphaMask = currentWidthAlphaMask;
			this.length = length;
		}

		internal void SetPosition(int x, int y)
		{
			this.x = x;
			this.y = y;
		}

		/// <summary>
		/// Arguments map crosswise: x becomes length and y becomes currentWidthAlphaMask, so
		/// SetSize(5, 2) gives length 5 and currentWidthAlphaMask 2.
		/// </summary>
		internal void SetSize(int x, int y)
		{
			this.currentWidthAlphaMask = y;
			this.length = x;
		}

		/// <summary>
		/// Uses the same crosswise mapping as SetSize: x grows length and y grows
		/// currentWidthAlphaMask.
		/// </summary>
		internal void IncrementCounter(int x, int y)
		{
			currentWidthAlphaMask += y;
			length += x;
		}
	}
}
