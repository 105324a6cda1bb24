namespace MivaFen.Inspector
{
	/// <summary>
	/// A path made by running a generator over a source path (PdfRasterizer's stroke path: the dasher
	/// ResourceOptions splits the path into dashes, the stroker ToolboxFactory turns a path into its
	/// outline), read back like any path through EditSymbol (rewind) and AttachNetwork (next point and
	/// its command). Feeding the source's commands into the generator and putting out the generated
	/// ones means testing and writing path command codes, and those are hidden-table numbers in this
	/// part (WindowHelper tests them against hidden values; the path base returns a hidden stop
	/// code), so reading the path throws that the table is not shipped.
	/// </summary>
	internal class DirectoryAttribute : ViewInfo
	{
		private ViewInfo lineAvailable;
		private object managerInitialized;

		internal void ReduceDialog(ViewInfo source, ToolboxFactory stroker)
		{
			lineAvailable = source;
			managerInitialized = stroker;
		}

		internal void ReduceDialog(ViewInfo source, ResourceOptions dasher)
		{
			lineAvailable = source;
			managerInitialized = dasher;
		}

		internal override void EditSymbol(int lineAvailable)
		{
			throw HiddenTable.NotShipped();
		}

		internal override int AttachNetwork(ref double lineAvailable, ref double managerInitialized)
		{
			throw HiddenTable.NotShipped();
		}
	}
}
