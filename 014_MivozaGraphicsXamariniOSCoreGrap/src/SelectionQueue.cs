/*
 * Mutable vertex record holding a transformed position and a 0..1 RGB color.
 */
namespace Mivoza.Graphics.Xamarin.iOS.CoreGraphics
{
	internal class SelectionQueue
	{
		internal double activeNames;
		internal double colorHeader;
		internal double versionSet;
		internal double idCount;
		internal double previousKeywords;
    }
}
