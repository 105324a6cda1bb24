/*
 * Wraps a free text annotation for display on a page, passing both to the base class, and reports
 * 255 unless the annotation is locked.
 */
namespace MivaFen.View.Wpf
{
	using MivaFen.View.Annotations;

	/// <summary>
	/// Represents visual free text annotation.
	/// </summary>
	internal class DockingPaneEditor : PathManager
	{
		internal DockingPaneEditor(PdfVisualFreeTextAnnotation visualFreeText, ConnectionEditor page)
			: base(visualFreeText, page)
		{

		}

        internal override int RebuildOptions()
        {
            if (!variableSet.Annotation.Locked)
                return 255;
            return 0;
        }
	}
}
