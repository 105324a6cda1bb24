/*
 * Compares PluginInvoker instances by their firstUrl field, giving an ascending order in which
 * equal values count as ties.
 */
namespace MivaFen.View.Wpf
{
	using System.Collections.Generic;
	
	internal class ActivatorList : IComparer<PluginInvoker>
	{
		#region [.ctor().]

		public ActivatorList()
		{

		}

		#endregion

		#region [.Compare().]

		public int Compare(PluginInvoker x, PluginInvoker y)
		{
			if(x.firstUrl < y.firstUrl)
			{
				return -1;
			}
			else if(x.firstUrl > y.firstUrl)
			{
				return 1;
			}
			else
			{
				return 0;
			}
		}

		#endregion
	}
}
