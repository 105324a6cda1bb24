/*
 * Adapts a square annotation to MenuSite, whose SaveLine override returns 255 while the annotation
 * is unlocked and 0 once it is locked.
 */
using MivaFen.View.Annotations;

namespace MivaFen.View.Win
{
	internal class ControlTable : MenuSite
	{
		internal ControlTable(PdfVisualSquareAnnotation visualAnnotation, ProcessTree processTree)
			: base(visualAnnotation, processTree)
		{
		}

		protected override int SaveLine()
		{
			if (!valuesInstance.Annotation.Locked)
			{
				return 255;
			}
			return 0;
		}
	}
}
