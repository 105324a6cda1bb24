/*
 * Orders DeploymentSettings ascending by previousUri. Ties compare equal, so their relative order
 * is left to the sort.
 */
using System.Collections.Generic;


using MivaFen.View.Xamarin.Mac;


namespace MivaFen.View.Xamarin.Mac
{
	internal class EmulatorHelper : IComparer<DeploymentSettings>
	{
		public int Compare(DeploymentSettings x, DeploymentSettings y)
		{
			if (x.previousUri < y.previousUri)
				return -1;
			else if(x.previousUri > y.previousUri)
				return 1;

			return 0;
		}
	}
	
		
}
