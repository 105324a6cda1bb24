/*
 * Provides the draggable body of a selected annotation: a Thumb restyled as a rectangle painted
 * with the given appearance. Releasing the left button with Ctrl held deselects the annotation
 * through the viewer's AnnotationEditAssistant. When skipFirstMouseUp was passed, the first
 * release only clears that flag.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Shapes;
using System.Windows.Input;

using MivaFen.View.Annotations;

namespace MivaFen.View.Wpf
{
	internal class SelectionMoveThumb : Thumb
	{
        AnnotationView owner;

        bool skipMouseUp;

		internal SelectionMoveThumb(AnnotationView owner, PathVisualAppearance appearance, bool skipFirstMouseUp)
		{
			this.owner = owner;

			this.skipMouseUp = skipFirstMouseUp;

			ApplyAppearance(appearance);
		}

		private void ApplyAppearance(PathVisualAppearance appearance)
		{
			// The look is set by replacing the Thumb's template with one holding a single
			// Rectangle, applied through a new Style on this instance.
			ControlTemplate template = new ControlTemplate(typeof(Thumb));

			var rect = new FrameworkElementFactory(typeof(Rectangle));
			rect.SetValue(Rectangle.FillProperty, appearance.Fill);
			// Without an outline the rectangle gets only the fill.
			if (appearance.Outline != null)
			{
				rect.SetValue(Rectangle.StrokeProperty, appearance.Outline.Brush);
				rect.SetValue(Rectangle.StrokeThicknessProperty, appearance.Outline.Thickness);
				rect.SetValue(Rectangle.StrokeDashArrayProperty, appearance.Outline.DashStyle.Dashes);
			}
			template.VisualTree = rect;

			var style = new Style();
			style.Setters.Add(new Setter(Control.TemplateProperty, template));

			this.Style = style;
		}

		#region Interactivity

		protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
		{
			base.OnMouseLeftButtonUp(e);

			if (skipMouseUp)
			{
				skipMouseUp = false;
				return;
			}

			// A release without Ctrl is left to the base handling and is not marked handled.
			if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
			{
				AnnotationElement container = owner.Item as AnnotationElement;

				(container.Viewer.ActiveInteractionHandler as AnnotationEditAssistant).SetSelected(container, false);

				e.Handled = true;
			}
		}

		#endregion
	}
}
