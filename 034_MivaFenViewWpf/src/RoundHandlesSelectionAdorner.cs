using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace MivaFen.View.Wpf
{
	/// <summary>
	/// Represents annotation selection visual.
	/// </summary>
	internal class RoundHandlesSelectionAdorner : SelectionAdorner
	{
		#region Constructors & Destructor.

		/// <summary>
		/// Initializes instance of the RoundHandlesSelectionAdorner class.
		/// </summary>
		/// <param name="annotationView">Associated with AnnotationElement.</param>
		/// <param name="resizableMask">Mask of the handles that can be used for resizing.</param>
		/// <param name="skipFirstMouseUp">Set when the adorner is made by a mouse press whose release must not count as a click.</param>
		internal RoundHandlesSelectionAdorner(AnnotationView annotationView, int resizableMask, bool skipFirstMouseUp)
			: base(annotationView, resizableMask, skipFirstMouseUp)
		{
		}

		#endregion

		/// <summary>
		/// Resize handles are drawn as RoundHandleThumb shapes with the selection appearance, not as
		/// plain Thumbs. The base constructor calls this override before this class's constructor
		/// body runs.
		/// </summary>
		internal override Thumb CreateHandleThumb(PathVisualAppearance annotationSelectionRectangleAppearance)
		{
			return new RoundHandleThumb(annotationSelectionRectangleAppearance);
		}
	}
}
