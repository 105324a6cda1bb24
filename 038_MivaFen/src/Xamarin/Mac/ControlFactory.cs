/*
 * Holds a flag, an integer and a list of PackageStream entries, set through either constructor.
 */
using System.Collections.Generic;

namespace MivaFen.Xamarin.Mac
{
	internal class ControlFactory
	{
		internal bool addressInstance;
		internal int queryHeader;
		internal List<PackageStream> currentCategory;

		internal ControlFactory ()
		{
		}

		internal ControlFactory (bool addressInstance, int queryHeader, PackageStream[] currentCategory)
		{
			this.addressInstance = addressInstance;
			this.queryHeader = queryHeader;
			// Copies the array into a list of its own, so a null array throws here.
			this.currentCategory = new List<PackageStream> (currentCategory);
		}
	}
}
