/*
 * Binds link annotations to ActivityResolver; ViewMemory returns 255 unless the annotation is
 * locked, and DisableRegistry builds a SolutionSet tied to this resolver.
 */
using System.Windows;
using MivaFen.View.Annotations;

namespace MivaFen.View.Wpf
{
	internal class ContextResolver : ActivityResolver
	{
		internal ContextResolver(PdfVisualLinkAnnotation annotation, DeploymentProvider provider) : base(annotation, provider)
		{
		}

		internal override int ViewMemory()
		{
			if (!this.lastFont.Annotation.Locked)
			{
				return 255;
			}
			return 0;
		}

		internal override PartitionStack DisableRegistry()
		{
			return new SolutionSet(this);
		}
	}
}
