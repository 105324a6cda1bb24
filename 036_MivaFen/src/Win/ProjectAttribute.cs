/*
 * After LineManager.ConnectPlugin accepts the window's UpdateBitmap, a ListDomain key selects a
 * FindNode row whose ActivityResolver entries are tried through DisposeAddin, the first success
 * winning.
 */
using MivaFen.Graphics.Text;
using MivaFen.Graphics.Text.Standard;
using MivaFen.Graphics.Text.Describable;

namespace MivaFen.Win
{
	internal class ProjectAttribute : ActivatorCollection
	{
		LineManager activeLock;
		internal ProjectAttribute(LineManager activeMessage)
		{
			this.activeLock = activeMessage;
		}
		public override bool GeneratePane(FormList activeMessage)
		{
			if (!activeLock.ConnectPlugin(activeMessage.DisconnectIcon.RegisterWindow().UpdateBitmap)) return false;
			QueueManager synopsis = new QueueManager();
			// One QueueManager fills every template slot, each paired with a different LineManager
			// table.
			AssemblyManager processor = new AssemblyManager(synopsis, activeLock.IncreaseMenuItem, synopsis, activeLock.ListDomain, synopsis, activeLock.DisableToolbox);
			int markerTable = activeLock.ListDomain.BuildMenuItem(activeMessage.DisconnectIcon.RegisterWindow().UpdateBitmap);
			// Keys past the end of FindNode are refused.
			if (markerTable >= activeLock.FindNode.Length) return false;
			ActivityResolver[] discrete = activeLock.FindNode[markerTable];
			return ListMethod(discrete, activeMessage, processor);
		}
		/// <summary>
		/// The first resolver DisposeAddin accepts ends the search with true; an empty array gives
		/// false.
		/// </summary>
		bool ListMethod(ActivityResolver[] activeMessage, FormList nextReason, AssemblyManager activeLock)
		{
			for (int discrete = 0; discrete < activeMessage.Length; discrete++)
			{
				if (DisposeAddin(nextReason, activeMessage[discrete].FreeBookmark.Length,
					activeMessage[discrete].FreeBookmark, 0,
					activeMessage[discrete].NavigateDomain, activeMessage[discrete].NavigateDomain.Length,
					activeMessage[discrete].CopyMenuItem, activeMessage[discrete].CopyMenuItem.Length,
					activeMessage[discrete].ViewComponent, activeLock))
				{
					return true;
				}
			}
			return false;
		}
	}
}
