/*
 * Holds four internal fields, one of them an array of MenuItemHelper.
 */
namespace MivaFen.Xamarin.iOS
{
	class AssemblyTable
	{
		internal int messageHandle;
		internal MenuItemHelper[] idLength;
		internal int fontPosition;
		internal int previousCancel;
	}
}
