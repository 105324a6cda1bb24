/*
 * Wraps an ink annotation; TestPage returns 0 whether or not the annotation is locked.
 */
using MivaFen.View.Annotations;

namespace MivaFen.View.Win
{
	internal class BuilderManager : AssistantToken
	{
		internal BuilderManager(PdfVisualInkAnnotation annotation, PathTable layer)
			: base(annotation, layer)
		{
		}

		protected override int TestPage()
		{
			return 0;
		}
	}
}
