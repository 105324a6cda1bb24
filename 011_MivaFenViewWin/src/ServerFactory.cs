/*
 * Wraps a PdfVisualLinkAnnotation in ConfigInfo; InitElements returns 0xFF while the annotation is
 * unlocked and 0 once it is locked.
 */
using MivaFen.View.Annotations;

namespace MivaFen.View.Win
{
	internal class ServerFactory : ConfigInfo
	{
		internal ServerFactory(PdfVisualLinkAnnotation visualLinkAnnotation, PluginConfigCollection configurations) : base(visualLinkAnnotation, configurations)
		{

		}

		protected override int InitElements()
		{
			if (!_control.Annotation.Locked)
			{
				return 0xFF;
			}

			return 0;
		}
	}
}
