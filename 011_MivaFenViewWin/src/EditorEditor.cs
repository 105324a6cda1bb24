/*
 * Orders BitmapEditor instances by ascending nextData, treating equal values as equal.
 */
namespace MivaFen.View.Win
{
	internal class EditorEditor : System.Collections.Generic.IComparer<BitmapEditor>
	{
		public EditorEditor() { }

		public int Compare(BitmapEditor x, BitmapEditor y)
		{
			if (x.nextData < y.nextData)
				return -1;

			if (x.nextData > y.nextData)
				return 1;

			return 0;
		}
	}
}
