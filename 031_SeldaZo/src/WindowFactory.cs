/*
 * Holds internal numeric arrays, scalars and integer fields with no behaviour of their own; other
 * code reads and fills them.
 */
namespace SeldaZo
{
	internal class WindowFactory
	{
		internal double[] logPosition;

		internal double[] managerInitialized;

		internal double[] pathHeader;

		internal double[] firstWindow;

		internal double lockMap;

		internal int generatorDisposed;

		internal int nextPath;

		internal int addressInstance;

		internal int filterMap;

		internal double[] nextReason;

		internal double[] nextHandler;

		internal double keywordsList;

		internal double currentNames;

		internal int valuesDisposed;

		internal int caption;

		internal double pathHandle;

		internal int lineSet;

		internal uint uriHeader;

		internal int messageEnabled;

		internal int handlerPosition;

		/// <summary>
		/// Sets nothing, so arrays start null and numbers start at zero.
		/// </summary>
		internal WindowFactory()
		{
		}
	}
}
