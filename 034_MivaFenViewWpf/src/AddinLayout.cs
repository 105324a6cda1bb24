/*
 * Binds circle annotations to ActivityResolver; ViewMemory returns 255 while the annotation is
 * unlocked and 0 once it is locked.
 */
using System.Windows;
using MivaFen.View.Annotations;

namespace MivaFen.View.Wpf
{
	internal class AddinLayout : ActivityResolver
	{
		internal AddinLayout(PdfVisualCircleAnnotation annotation, DeploymentProvider provider) : base(annotation, provider)
		{
		}

		internal override int ViewMemory()
		{
			if (!this.lastFont.Annotation.Locked)
			{
				return 255;
			}
			return 0;
		}
	}
}
