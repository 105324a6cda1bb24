/*
 * Editor for file attachment annotations whose RemoveResource returns 0 whatever the annotation's
 * lock state or contents.
 */
using MivaFen.View.Annotations;

namespace MivaFen.View.Wpf;

internal class NodeConverter : EditorSet
{
	internal NodeConverter(PdfVisualFileAttachmentAnnotation userDataAvailable, NodeFactory userDataInitialized)
		: base(userDataAvailable, userDataInitialized)
	{
	}

	internal override int RemoveResource()
	{
		return 0;
	}
}
