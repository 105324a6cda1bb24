/*
 * Draggable thumb whose template is a single Rectangle filled and stroked from the appearance,
 * serving as a selection outline; a Ctrl+left-click on it, after an optionally ignored first
 * release, hands the owner's Deployment to the WindowLayout's HideContext.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;

namespace MivaFen.View.Wpf
{
	/// <summary>
	/// Selection outline
	/// </summary>
	internal class OutlineService : Thumb
	{
		FileAttribute owner;
		bool ignoreNextMouseUp;

		internal OutlineService(FileAttribute owner, PathVisualAppearance appearance, bool ignoreNextMouseUp)
		{
			this.owner = owner;
			this.ignoreNextMouseUp = ignoreNextMouseUp;
			ConnectPath(appearance);
		}

		void ConnectPath(PathVisualAppearance appearance)
		{
			// The Rectangle is the template root, so it covers the thumb's bounds and is the
			// surface users grab.
			ControlTemplate thumbTemplate = new ControlTemplate(typeof(Thumb));
			FrameworkElementFactory rectangleFactory;
			rectangleFactory = new FrameworkElementFactory(typeof(Rectangle));

			rectangleFactory.SetValue(Shape.FillProperty, appearance.Fill);
			if (appearance.Outline != null)
			{
				rectangleFactory.SetValue(Shape.StrokeProperty, appearance.Outline.Brush);
				rectangleFactory.SetValue(Shape.StrokeThicknessProperty, appearance.Outline.Thickness);
				rectangleFactory.SetValue(Shape.StrokeDashArrayProperty, appearance.Outline.DashStyle.Dashes);
			}

			thumbTemplate.VisualTree = rectangleFactory;
			Style thumbStyle = new Style();
			thumbStyle.Setters.Add(new Setter(TemplateProperty, thumbTemplate));
			Style = thumbStyle;
		}

		protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
		{
			base.OnMouseLeftButtonUp(e);

			// Only the first release is skipped, so the click that created the outline does not
			// reach the Ctrl handling.
			if (ignoreNextMouseUp)
			{
				ignoreNextMouseUp = false;
				return;
			}

			// Either Ctrl key qualifies; the event is marked handled only in this branch.
			if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
			{
				Deployment data = owner.SaveView as Deployment;
				(data.CloseSymbol.ActiveInteractionHandler as WindowLayout).HideContext(data, false);
				e.Handled = true;
			}
		}
	}
}
