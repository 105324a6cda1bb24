/*
 * Holds five double fields and has no behaviour of its own.
 */
namespace Mivoza.Graphics.Win.Aurora
{
	internal class DialogSerializer
	{
		internal double nodeDisposed;
		internal double rootVariable;
		internal double lockEnabled;
		internal double nextLog;
		internal double childGenerator;
	}
}
