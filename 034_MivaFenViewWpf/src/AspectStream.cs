/*
 * A Thumb drawn as one Rectangle styled from a PathVisualAppearance. On left-button release it
 * does one of two things. If the StartDragging flag passed to the constructor is still set, it
 * only clears that flag. Otherwise, when either Ctrl key is held, it calls HideDatabase on the
 * editor's interaction handler and marks the event handled.
 */
namespace MivaFen.View.Wpf
{
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Controls.Primitives;
	using System.Windows.Input;
	using System.Windows.Media;
	using System.Windows.Shapes;

	using MivaFen.View;
	using MivaFen.View.Annotations;

	internal class AspectStream : Thumb
	{
		private FunctionEditor view = null;
		/// <summary>
		/// When true, the next left-button release only resets this flag, so Ctrl handling begins
		/// with the release after that.
		/// </summary>
		private bool StartDragging;

		internal AspectStream(FunctionEditor view, PathVisualAppearance visual, bool p)
		{
			this.view = view;
			this.StartDragging = p;

			this.UpdateTemplate(visual);
		}

		/// <summary>
		/// Builds the thumb's template in code: the whole thumb is one Rectangle with the
		/// appearance's fill. A stroke is set only when Outline is non-null, so without an outline
		/// the rectangle has no border.
		/// </summary>
		private void UpdateTemplate(PathVisualAppearance visual)
		{
			ControlTemplate controlTemplate = new ControlTemplate(typeof(Thumb));

			FrameworkElementFactory elementFactory = new FrameworkElementFactory(typeof(Rectangle));
			elementFactory.SetValue(Rectangle.FillProperty, visual.Fill);

			if (visual.Outline != null)
			{
				elementFactory.SetValue(Rectangle.StrokeProperty, visual.Outline.Brush);
				elementFactory.SetValue(Rectangle.StrokeThicknessProperty, visual.Outline.Thickness);
				elementFactory.SetValue(Rectangle.StrokeDashArrayProperty, visual.Outline.DashStyle.Dashes);
			}

			controlTemplate.VisualTree = elementFactory;

			Style style = new Style();
			style.Setters.Add(new Setter(ContentControl.TemplateProperty, controlTemplate));

			// Assigning a new Style replaces any style the thumb had before.
			this.Style = style;
		}

		protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
		{
			base.OnMouseLeftButtonUp(e);

			if (this.StartDragging)
			{
				this.StartDragging = false;
			}
			else if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
			{
				// The view's SortDevice is expected to be a TreeNodeLayout whose
				// ActiveInteractionHandler is a StubProvider.
				TreeNodeLayout item = this.view.SortDevice as TreeNodeLayout;
				(item.DisposeXmlFile.ActiveInteractionHandler as StubProvider).HideDatabase(item, false);
				e.Handled = true;
			}
		}
	}
}
