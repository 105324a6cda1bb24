/*
 * Turns an index into a command stack by fetching that entry from the stored template set and
 * wrapping it in a FunctionHelper.
 */
namespace MivaFen.Win
{
	internal class PartitionQueue : StoreQueue
	{
		private TemplateSet generator;

		internal PartitionQueue(TemplateSet versionAvailable)
		{
			handlerEnabled = 0;
			generator = versionAvailable;
			parentCaption = false;
		}

		internal override CommandStack NavigateSelection(int versionAvailable)
		{
			// The cast goes through object, so an entry of another type throws
			// InvalidCastException.
			return NavigateSelection((CommandManager)(object)generator.FormatImage.JoinTextFile[versionAvailable]);
		}

		internal CommandStack NavigateSelection(CommandManager versionAvailable)
		{
			return new FunctionHelper(versionAvailable);
		}
	}
}
