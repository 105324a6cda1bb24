/*
 * Wraps a PdfVisualSquareAnnotation in ConfigInfo; InitElements returns 0xFF while the annotation
 * is unlocked and 0 once it is locked.
 */
using MivaFen.View.Annotations;

namespace MivaFen.View.Win
{
	internal class AddinTable : ConfigInfo
	{
		internal AddinTable(PdfVisualSquareAnnotation visualSquareAnnotation, PluginConfigCollection configurations) : base(visualSquareAnnotation, configurations)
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
