/*
 * Collection of DeviceSite items whose BatchBuildMenu sums every item's PublishBookmark afresh on
 * each read, giving 0 when empty.
 */
namespace MivaFen.Xamarin.Mac
{
	internal class PackageTable : System.Collections.ObjectModel.Collection<DeviceSite>
	{
		internal PackageTable()
		{
		}
		internal double BatchBuildMenu
		{
			get
			{
				double total = 0;
				for (int index = 0; index < base.Count; index++)
				{
					total += base[index].PublishBookmark;
				}
				return total;
			}
		}
	}
}
