/*
 * Groups QueueStream lines; SortPane adds up each line's IncreaseCommand and gives 0 when the
 * group is empty.
 */
using System.Collections.ObjectModel;

namespace MivaFen.Mono
{
	internal class DriveHelper : Collection<QueueStream>
	{
		internal double SortPane
		{
			get
			{
				double num = 0.0;
				for (int i = 0; i < base.Count; i++)
				{
					num += base[i].IncreaseCommand;
				}
				return num;
			}
		}

		internal DriveHelper()
		{
		}
	}
}
