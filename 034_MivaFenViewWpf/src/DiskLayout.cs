/*
 * Editor for rubber stamp annotations whose RemoveResource value depends on IncreaseFunction and
 * the lock state.
 */
using MivaFen.View.Annotations;

namespace MivaFen.View.Wpf;

internal class DiskLayout : EditorSet
{
	internal DiskLayout(PdfVisualRubberStampAnnotation userDataAvailable, NodeFactory userDataInitialized)
		: base(userDataAvailable, userDataInitialized)
	{
	}

	internal override int RemoveResource()
	{
		int result = 255;
		// The result starts at 255 and becomes 170 when IncreaseFunction is set, but a locked
		// annotation returns 0 either way.
		if (windowHeader.IncreaseFunction)
		{
			result = 170;
		}
		if (!windowHeader.Annotation.Locked)
		{
			return result;
		}
		return 0;
	}
}
