/*
 * Wraps a circle annotation for a page, handing the annotation and its page to the base class.
 */
namespace MivaFen.View.Wpf
{
    using MivaFen.View.Annotations;

	/// <summary>
	/// Represents visual circle annoation.
	/// </summary>
    internal class MenuCollection : PathManager
    {
		internal MenuCollection(PdfVisualCircleAnnotation visualCircle, ConnectionEditor page)
			: base(visualCircle, page)
		{

		}

        /// <summary>
        /// Yields 255 while the annotation is unlocked and 0 once it is locked.
        /// </summary>
        internal override int RebuildOptions()
        {
            if (!variableSet.Annotation.Locked)
                return 255;
            return 0;
        }
    }
}
