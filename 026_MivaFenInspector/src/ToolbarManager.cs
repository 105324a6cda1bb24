namespace MivaFen.Inspector
{
	/// <summary>
	/// Same pooling scheme as ActionStream, applied to BuilderStream nodes; RebuildAddin rewinds it
	/// so the same nodes are overwritten.
	/// </summary>
	internal class ToolbarManager
	{
		private BuilderStream head;

		private BuilderStream current;

		internal ToolbarManager()
		{
			ReplaceComponent();
		}

		internal BuilderStream SaveLine(double x, double y, int flags)
		{
			BuilderStream builderStream = current.lastPropStore;
			if (builderStream == null)
			{
				builderStream = new BuilderStream(x, y, flags);
				current.lastPropStore = builderStream;
			}
			else
			{
				builderStream.lineAvailable = x;
				builderStream.managerInitialized = y;
				builderStream.activeMessage = flags;
			}
			current = current.lastPropStore;
			return builderStream;
		}

		internal void RebuildAddin()
		{
			current = head;
		}

		internal void ReplaceComponent()
		{
			head = current = new BuilderStream(PaneManagerContextEditor.AttachDrive(52973), PaneManagerContextEditor.AttachDrive(52981), PaneManagerContextEditor.SaveLine(52989));
		}
	}
}
