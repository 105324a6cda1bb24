/*
 * Stores three integers, which the parameterless constructor leaves at zero and the other
 * constructor sets together.
 */
namespace MivaFen.Xamarin.Mac
{
	internal class PackageStream
	{
		internal int addressInstance;
		internal int queryHeader;
		internal int currentCategory;

		internal PackageStream ()
		{
		}

		internal PackageStream (int addressInstance, int queryHeader, int currentCategory)
		{
			this.addressInstance = addressInstance;
			this.queryHeader = queryHeader;
			this.currentCategory = currentCategory;
		}
	}
}
