/*
 * Adapts a rubber stamp annotation to MenuSite; SaveLine returns 0 when locked, otherwise 255, or
 * 170 when FreeView is set.
 */
using MivaFen.View.Annotations;

namespace MivaFen.View.Win
{
	internal class TeltanexStream : MenuSite
	{
		internal TeltanexStream(PdfVisualRubberStampAnnotation visualAnnotation, ProcessTree processTree)
			: base(visualAnnotation, processTree)
		{
		}

		protected override int SaveLine()
		{
			int num = 255;
			if (base.valuesInstance.FreeView)
			{
				num = 170;
			}
			// FreeView only changes the result for an unlocked stamp; a locked one returns 0
			// either way.
			if (!base.valuesInstance.Annotation.Locked)
			{
				return num;
			}
			return 0;
		}
	}
}
