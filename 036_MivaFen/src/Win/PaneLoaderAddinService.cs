/*
 * Collection of lines. OpenClient adds up each line's ChangeIcon, the largest block value in that
 * line, and gives 0 when the collection is empty.
 */
using System.Collections.ObjectModel;

namespace MivaFen.Win
{
	internal class PaneLoaderAddinService : Collection<DialogProviderAddinService>
	{
		internal PaneLoaderAddinService()
		{
		}

		internal double OpenClient
		{
			get
			{
				double total = 0;
				for (int i = 0; i < base.Count; i++)
				{
					total = total + base[i].ChangeIcon;
				}
				return total;
			}
		}
	}
}
