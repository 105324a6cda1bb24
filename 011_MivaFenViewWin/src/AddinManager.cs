/*
 * Wraps a rubber stamp annotation whose TestPage result depends on both Locked and SelectPackage.
 */
using MivaFen.View.Annotations;

namespace MivaFen.View.Win
{
	internal class AddinManager : AssistantToken
	{
		internal AddinManager(PdfVisualRubberStampAnnotation widget, PathTable layer)
			: base(widget, layer)
		{
		}

		protected override int TestPage()
		{
			int alpha = 255;

			// With SelectPackage set, an unlocked stamp yields 170 instead of 255; a locked stamp
			// yields 0 either way.
			if (this.pathPosition.SelectPackage)
				alpha = 170;

			if (!this.pathPosition.Annotation.Locked)
				return alpha;

			return 0;
		}
	}
}
