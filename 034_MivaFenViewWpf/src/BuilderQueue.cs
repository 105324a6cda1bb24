/*
 * Binds polyline annotations to ActivityResolver; ViewMemory always returns 0, whatever the lock
 * state.
 */
using System.Windows;
using MivaFen.View.Annotations;

namespace MivaFen.View.Wpf
{
	internal class BuilderQueue : ActivityResolver
	{
		internal BuilderQueue(PdfVisualPolylineAnnotation annotation, DeploymentProvider provider) : base(annotation, provider)
		{
		}

		internal override int ViewMemory()
		{
			return 0;
		}
	}
}
