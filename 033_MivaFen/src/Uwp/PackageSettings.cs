/*
 * Internal int-backed enum of four members, numbered zero through three.
 */
namespace MivaFen.Uwp
{
	internal enum PackageSettings : int
	{
		logCollection,
		childUrl,
		keywordsEnabled,
		addressList
	} // PackageSettings
}
