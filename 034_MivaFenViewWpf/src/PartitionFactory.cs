/*
 * Editor for form field widgets. RemoveResource gives 255 (byte.MaxValue) when the widget's
 * annotation is unlocked and 0 when it is locked.
 */
using MivaFen.View.Forms;

namespace MivaFen.View.Wpf;

internal class PartitionFactory : EditorSet
{
	internal PartitionFactory(PdfVisualFieldWidget userDataAvailable, NodeFactory userDataInitialized)
		: base(userDataAvailable, userDataInitialized)
	{
	}

	internal override int RemoveResource()
	{
		if (!windowHeader.Annotation.Locked)
		{
			return byte.MaxValue;
		}
		return 0;
	}
}
