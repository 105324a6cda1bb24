/*
 * Editor for link annotations that hands the base its annotation and factory, and builds its
 * ComponentDesigner as a TreeNodeList over itself.
 */
using MivaFen.View.Annotations;

namespace MivaFen.View.Wpf
{
	internal class ActivityList : EditorSet
	{
		internal ActivityList(PdfVisualLinkAnnotation userDataAvailable, NodeFactory userDataInitialized)
			: base(userDataAvailable, userDataInitialized)
		{
		}

		internal override int RemoveResource()
		{
			// An unlocked link yields 255 (byte.MaxValue), and a locked one yields 0.
			if (!windowHeader.Annotation.Locked)
			{
				return byte.MaxValue;
			}
			return 0;
		}

		internal override ComponentDesigner UncheckMenu()
		{
			return new TreeNodeList(this);
		}
	}
}
