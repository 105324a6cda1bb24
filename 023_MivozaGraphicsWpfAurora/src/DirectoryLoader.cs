/*
 * A plain holder of five double fields, with no behaviour.
 */
namespace Mivoza.Graphics.Wpf.Aurora
{
	class DirectoryLoader
	{
		internal double urlList;
		internal double colorHeader;
		internal double propStoreAvailable;
		internal double nodeCount;
		internal double activeVersion;
	}
}
