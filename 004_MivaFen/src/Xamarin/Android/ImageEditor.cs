/*
 * Holds one run's data: an item array, its length, a level, and start and end types. Each is
 * exposed through a get/set property with no checks.
 */
namespace MivaFen.Xamarin.Android
{
    internal class ImageEditor
    {
        private EditorService[] items;
        private int length;
        private int level;
        private BookmarkFactory startType;
        private BookmarkFactory endType;

		internal EditorService[] ViewQueue
		{
			get
			{
				return items;
			}
			set
			{
				items = value;
			}
		}
		internal int ConnectStub
		{
			get
			{
				return length;
			}
			set
			{
				length = value;
			}
		}
		/// <summary>
		/// FormTable reads only the parity of this value.
		/// </summary>
		internal int ToggleView
		{
			get
			{
				return level;
			}
			set
			{
				level = value;
			}
		}
		internal BookmarkFactory CloneLine
		{
			get
			{
                return startType;
			}
			set
			{
				startType = value;
			}
		}
		internal BookmarkFactory ReduceSymbol
		{
			get
			{
				return endType;
			}
			set
			{
				endType = value;
			}
		}
	}
}
