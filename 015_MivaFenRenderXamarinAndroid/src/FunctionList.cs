/*
 * An XmlFileStream carrying a constructor-supplied integer and a link to another FunctionList, so
 * instances can form a chain.
 */
namespace MivaFen.Render.Xamarin.Android
{
	internal class FunctionList : XmlFileStream
	{
		internal int propStoreInitialized;

		internal FunctionList nextWrapper;

		internal FunctionList(double lockID, double pathHeader, int lastUri)
			: base(lockID, pathHeader)
		{
			propStoreInitialized = lastUri;
		}
	}
}
