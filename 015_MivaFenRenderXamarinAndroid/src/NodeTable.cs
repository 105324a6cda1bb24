/*
 * Linked node: userDataList and currentNode hold x and y, addressCache holds code, captionEnabled
 * the next node.
 */
namespace MivaFen.Render.Xamarin.Android
{
	internal class NodeTable
	{
		internal double userDataList;
		internal double currentNode;
		internal int addressCache;
		internal NodeTable captionEnabled;
		internal NodeTable(double x, double y, int code)
		{
			this.userDataList = x;
			this.currentNode = y;
			this.addressCache = code;
		}
	}
}
