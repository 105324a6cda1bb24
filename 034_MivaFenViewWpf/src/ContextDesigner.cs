/*
 * Binds field widgets to ActivityResolver; ViewMemory returns 255 for an unlocked annotation and 0
 * for a locked one.
 */
using System.Windows;
using MivaFen.View.Forms;

namespace MivaFen.View.Wpf
{
	internal class ContextDesigner : ActivityResolver
	{
		internal ContextDesigner(PdfVisualFieldWidget widget, DeploymentProvider provider) : base(widget, provider)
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
