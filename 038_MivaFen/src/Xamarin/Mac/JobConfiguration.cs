/*
 * Two plain holders of internal fields, five ints in one and fixed-size arrays in the other.
 */
namespace MivaFen.Xamarin.Mac
{
	//*********************************************************
	internal class DatabaseStack
	{
		internal int activeOptions;

		internal int parentFilter;

		internal int messageCount;

		internal int cancelID;

		internal int versionPosition;
	}

	//*********************************************************
	internal class PackageToken
	{
		internal int[] activeOptions = new int[17];

		internal short[] parentFilter = new short[17];

		internal short[] messageCount = new short[17];

		/// <summary>
		/// Holds 256 entries, while each of the other arrays holds 17.
		/// </summary>
		internal int[] cancelID = new int[256];
	}

}
