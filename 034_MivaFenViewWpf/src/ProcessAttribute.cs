/*
 * Wraps a form field widget, so the page shows and hides it under its form field setting rather
 * than its annotation setting.
 */
namespace MivaFen.View.Wpf
{
	using MivaFen.View.Forms;

	/// <summary>
	/// Represent visual form field widget.
	/// </summary>
	internal class ProcessAttribute : PathManager
	{
		internal ProcessAttribute(PdfVisualFieldWidget visualWidget, ConnectionEditor page)
			: base(visualWidget, page)
		{

		}

        /// <summary>
        /// Gives 255 for an unlocked widget and 0 for a locked one.
        /// </summary>
        internal override int RebuildOptions()
        {
            if (!variableSet.Annotation.Locked)
                return 255;
            return 0;
        }
	}
}
