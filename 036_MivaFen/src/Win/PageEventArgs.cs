/*
 * Holds the 32-bit chunk type identifiers that ResourceSerializer compares against the integers it
 * reads from a PNG stream.
 */
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.Xml.Serialization;
namespace MivaFen.Win
{
	internal class PageEventArgs
	{
		internal const int lastFont = 1229472850;
		internal const int lastPath = 1347179589;
		internal const int wrapperCount = 1229209940;
		internal const int propStoreHeader = 1229278788;
		internal const int handlerHandle = 1951551059;
        public PageEventArgs()
		{
		}
	}
}
