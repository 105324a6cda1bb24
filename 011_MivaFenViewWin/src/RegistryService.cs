/*
 * Binds a PdfVisualInkAnnotation to the ConfigInfo base, with InitElements returning 0 in every
 * case.
 */
using MivaFen.View.Annotations;

namespace MivaFen.View.Win
{
	internal class RegistryService : ConfigInfo
	{
		internal RegistryService(PdfVisualInkAnnotation visualInkAnnotation, PluginConfigCollection configurations) : base(visualInkAnnotation, configurations)
		{

		}

		protected override int InitElements()
		{
			return 0;
		}
	}
}
