/*
 * Wraps a PdfVisualPolylineAnnotation in ConfigInfo; InitElements returns 0 whatever the
 * annotation's locked state.
 */
using MivaFen.View.Annotations;

namespace MivaFen.View.Win
{
	internal class ConfigOptions : ConfigInfo
	{
		internal ConfigOptions(PdfVisualPolylineAnnotation visualPolylineAnnotation, PluginConfigCollection configurations) : base(visualPolylineAnnotation, configurations)
		{

		}

		protected override int InitElements()
		{
			return 0;
		}
	}
}
