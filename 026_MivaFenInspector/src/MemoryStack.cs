/*
 * Declares integer constants from 0 to 8 and has no other members. currentNode and addressSet both
 * equal 3, so code that switches or compares on these constants treats the two names as one value.
 */
using System.Drawing.Text;
using System.Windows.Forms;

namespace MivaFen.Inspector
{
	internal class MemoryStack
	{
		internal const int firstContainer = 0;

		internal const int activeAddress = 1;

		internal const int userDataDisposed = 2;

		internal const int currentNode = 3;

		/// <summary>
		/// Same value as currentNode, so a switch over these constants cannot list both as separate
		/// cases.
		/// </summary>
		internal const int addressSet = 3;

		internal const int queryHeader = 4;

		internal const int addressMap = 5;

		internal const int timer = 6;

		internal const int managerInstance = 7;

		internal const int previousContainer = 8;
	}
}
