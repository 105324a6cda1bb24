/*
 * Wraps a square annotation; TestPage returns 255 while it is unlocked and 0 once it is locked.
 */
using MivaFen.View.Annotations;

namespace MivaFen.View.Win
{
	internal class TreeNodeProvider : AssistantToken
	{
		internal TreeNodeProvider(PdfVisualSquareAnnotation widget, PathTable layer)
			: base(widget, layer)
		{
		}

		protected override int TestPage()
		{
			if (!this.pathPosition.Annotation.Locked)
				return 255;

			return 0;
		}
	}
}
