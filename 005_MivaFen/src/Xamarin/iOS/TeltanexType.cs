/*
 * Declares two internal integer constants; instances carry no state.
 */
namespace MivaFen.Xamarin.iOS
{
	/// <exclude/>
	internal class TeltanexType
	{
		internal const int uriCollection = 64;

		internal const int containerCache = 0x1FFFFFFF;

		public TeltanexType()
		{
		}
	}
}
