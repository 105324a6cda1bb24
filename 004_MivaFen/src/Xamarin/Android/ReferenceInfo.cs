/*
 * A list of lines whose CopyBitmap sums each line's RebuildCondition, its largest block
 * ProcessWindow.
 */
using System.Collections.ObjectModel;

namespace MivaFen.Xamarin.Android
{
	internal class ReferenceInfo : Collection<ActivityOptions>
	{
		internal ReferenceInfo()
		{
		}

		internal double CopyBitmap
		{
			get
			{
				double sum = 0;
				for (int i = 0; i < this.Count; i++)
				{
					sum += this[i].RebuildCondition;
				}
				return sum;
			}
		}
	}
}
