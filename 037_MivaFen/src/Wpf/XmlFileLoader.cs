/*
 * Holds the type codes 1 through 8 as constants; RegistryList switches on these same numbers as
 * literals when parsing and in ToString.
 */
namespace MivaFen.Wpf
{
	internal class XmlFileLoader
	{
		internal const ushort valuesEnabled = 1;

		internal const ushort optionsCollection = 2;

		internal const ushort currentMessage = 3;

		internal const ushort currentLog = 4;

		internal const ushort firstId = 5;

		internal const ushort parentFilter = 6;

		internal const ushort colorHandle = 7;

		internal const ushort fontInitialized = 8;

		public XmlFileLoader()
		{
		}
	}
}
