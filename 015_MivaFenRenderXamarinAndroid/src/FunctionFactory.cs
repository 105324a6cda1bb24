/*
 * Linked node storing an int code and two doubles, with captionEnabled as the next link.
 */
namespace MivaFen.Render.Xamarin.Android
{
	internal class FunctionFactory
	{
		internal int userDataList;
		internal double currentNode;
		internal double addressCache;
		internal FunctionFactory captionEnabled;
		internal FunctionFactory(double x, double y, int code)
		{
			this.userDataList = code;
			this.currentNode = x;
			this.addressCache = y;
		}
	}
}
