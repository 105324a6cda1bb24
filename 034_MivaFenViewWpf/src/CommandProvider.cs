/*
 * Binds a file attachment annotation to a Deployment whose PublishDomain returns zero whatever the
 * annotation's state.
 */
using System.Windows;
using System.Windows.Ink;

using MivaFen;
using MivaFen.View.Annotations;

namespace MivaFen.View.Wpf
{
	internal class CommandProvider : Deployment
	{
		internal CommandProvider(PdfVisualFileAttachmentAnnotation generator, FormManager currentManager)
			: base(generator, currentManager)
		{
		}

		internal override int PublishDomain()
		{
			return 0;
		}
	}
}
