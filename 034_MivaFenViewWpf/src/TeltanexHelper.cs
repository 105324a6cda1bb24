/*
 * Editor for polyline annotations whose RemoveResource returns 0 without reading lock state or the
 * annotation.
 */
using MivaFen.View.Annotations;

namespace MivaFen.View.Wpf;

internal class TeltanexHelper : EditorSet
{
	internal TeltanexHelper(PdfVisualPolylineAnnotation userDataAvailable, NodeFactory userDataInitialized)
		: base(userDataAvailable, userDataInitialized)
	{
	}

	internal override int RemoveResource()
	{
		return 0;
	}
}
