/*
 * Binds file attachment annotations to ActivityResolver; ViewMemory always returns 0, so the lock
 * state never changes its result.
 */
using System.Windows;
using MivaFen.Annotations;
using MivaFen.Graphics;
using MivaFen.View.Annotations;

namespace MivaFen.View.Wpf
{
	internal class ClientCollection : ActivityResolver
	{
		internal ClientCollection(PdfVisualFileAttachmentAnnotation annotation, DeploymentProvider provider) : base(annotation, provider)
		{
		}

		internal override int ViewMemory()
		{
			return 0;
		}
	}
}
