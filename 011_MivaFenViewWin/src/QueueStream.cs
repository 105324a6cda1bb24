/*
 * Wraps a PdfVisualFileAttachmentAnnotation in ConfigInfo; InitElements returns 0 whatever the
 * annotation's locked state.
 */
using MivaFen.View.Annotations;

namespace MivaFen.View.Win
{
	internal class QueueStream : ConfigInfo
	{
		internal QueueStream(PdfVisualFileAttachmentAnnotation visualFileAttachmentAnnotation, PluginConfigCollection configurations) : base(visualFileAttachmentAnnotation, configurations)
		{

		}

		protected override int InitElements()
		{
			return 0;
		}
	}
}
