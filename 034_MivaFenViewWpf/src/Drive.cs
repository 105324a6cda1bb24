/*
 * Wraps an ink annotation for a page and, unlike the free text and circle types, returns 0 whether
 * or not it is locked.
 */
namespace MivaFen.View.Wpf
{
	using MivaFen.View.Annotations;

    /// <summary>
    /// Represents visual ink annotation.
    /// </summary>
	internal class Drive : PathManager
	{
        internal Drive(PdfVisualInkAnnotation visualInk, ConnectionEditor page)
			: base(visualInk, page)
		{

		}

        internal override int RebuildOptions()
        {
                return 0;
        }
	}
}
