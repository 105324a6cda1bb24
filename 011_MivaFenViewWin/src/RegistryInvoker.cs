using MivaFen.View.Annotations;

namespace MivaFen.View.Win
{
	internal class RegistryInvoker : AssistantToken
	{
		internal RegistryInvoker(PdfVisualTextAnnotation widget, PathTable layer)
			: base(widget, layer)
		{
		}

		/// <summary>
		/// Always 0, whatever the lock state.
		/// </summary>
		protected override int TestPage()
		{
			return 0;
		}
	}
}
