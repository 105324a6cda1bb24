/*
 * Editor for square annotations. RemoveResource returns 255 (byte.MaxValue) while the annotation
 * is unlocked and 0 once it is locked.
 */
using MivaFen.View.Annotations;

namespace MivaFen.View.Wpf;

internal class DomainList : EditorSet
{
	internal DomainList(PdfVisualSquareAnnotation userDataAvailable, NodeFactory userDataInitialized)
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
