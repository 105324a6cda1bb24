/*
 * Editor for text annotations whose RemoveResource returns 0 without checking lock state or any
 * other annotation data.
 */
using MivaFen.View.Annotations;

namespace MivaFen.View.Wpf
{
	internal class DirectoryLoader : EditorSet
	{
		internal DirectoryLoader(PdfVisualTextAnnotation userDataAvailable, NodeFactory userDataInitialized)
			: base(userDataAvailable, userDataInitialized)
		{
		}

		internal override int RemoveResource()
		{
			return 0;
		}
	}
}
