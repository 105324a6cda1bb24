/*
 * Declares three integer constants, 0, 1 and 2, and has no other members.
 */
using DevExpress.Data;
using DevExpress.Utils.Drawing;
using System.Windows.Forms;

namespace MivaFen.Inspector
{
	internal class FileStream
	{
		internal const int firstContainer = 0;

		internal const int activeAddress = 1;

		internal const int userDataDisposed = 2;
	}
}
