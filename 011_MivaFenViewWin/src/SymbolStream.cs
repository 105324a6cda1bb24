/*
 * Adapts a free text annotation to MenuSite, whose SaveLine override returns 255 while the
 * annotation is unlocked and 0 once it is locked.
 */
using MivaFen.View.Annotations;

namespace MivaFen.View.Win
{
	internal class SymbolStream : MenuSite
	{
		internal SymbolStream(PdfVisualFreeTextAnnotation visualAnnotation, ProcessTree processTree)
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
