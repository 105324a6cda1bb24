/*
 * Binds a PdfVisualTextAnnotation to the ConfigInfo base, with InitElements returning 0 in every
 * case.
 */
using MivaFen.View.Annotations;

namespace MivaFen.View.Win
{
	internal class ActionList : ConfigInfo
	{
		internal ActionList(PdfVisualTextAnnotation visualTextAnnotation, PluginConfigCollection configurations) : base(visualTextAnnotation, configurations)
		{

		}

		protected override int InitElements()
		{
			return 0;
		}

	}
}
