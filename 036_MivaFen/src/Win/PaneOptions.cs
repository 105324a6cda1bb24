/*
 * Node holding two ints and a link to another PaneOptions, so instances chain through CheckPath.
 */
namespace MivaFen.Win
{
	internal class PaneOptions
	{
		PaneOptions activeMessage = null;
		int nextReason;
		int activeLock;
		/// <summary>
		/// The first argument becomes GeneratePane, the second RemoveFunction; the link starts
		/// null.
		/// </summary>
		internal PaneOptions(int activeMessage, int nextReason)
		{
			this.nextReason = activeMessage;
			this.activeLock = nextReason;
		}
		internal PaneOptions CheckPath
		{
			get { return this.activeMessage; }
			set { this.activeMessage = value; }
		}
		internal int GeneratePane
		{
			get { return this.nextReason; }
			set { this.nextReason = value; }
		}
		internal int RemoveFunction
		{
			get { return this.activeLock; }
			set { this.activeLock = value; }
		}
	}
}
