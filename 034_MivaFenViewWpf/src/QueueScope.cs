/*
 * A Thumb that draws a path appearance as a filled, optionally outlined rectangle and reacts to
 * Ctrl+left-click. The constructor stores the view and applies a generated style whose template is
 * a single Rectangle. On left-button release, the first release is swallowed when the constructor
 * flag is set. After that, a release with either Ctrl key held passes the view's HideStore, as an
 * ActivityResolver, to AddImage on its ExitDomain's interaction handler and marks the event
 * handled.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace MivaFen.View.Wpf
{
	internal class QueueScope : Thumb
	{
		#region  Fields 

		private PartitionStack view;
		/// <summary>
		/// When true, exactly one left-button release is skipped; OnMouseLeftButtonUp clears it on
		/// that release.
		/// </summary>
		private bool ignoreNextMouseUp;

		#endregion // Fields 

		#region  Constructors 

		/// <summary> 
		/// Creates a QueueScope object. 
		/// </summary> 
		internal QueueScope(PartitionStack view, PathVisualAppearance appearance, bool ignoreNextMouseUp)
		{
			this.view = view;
			this.ignoreNextMouseUp = ignoreNextMouseUp;

			ApplyAppearance(appearance);
		}

		#endregion // Constructors 

		#region  Appearance 

		/// <summary> 
		/// Applies a style that will render the path appearance. 
		/// </summary> 
		private void ApplyAppearance(PathVisualAppearance appearance)
		{
			var thumbTemplate = new ControlTemplate(typeof(Thumb));
			var rectangleFactory = new FrameworkElementFactory(typeof(System.Windows.Shapes.Rectangle));

            // Fill is always set. Stroke, thickness and dash array are set only when there is an
            // outline, so without one the rectangle has no stroke.
            rectangleFactory.SetValue(System.Windows.Shapes.Shape.FillProperty, appearance.Fill);
			if(appearance.Outline != null)
			{
				rectangleFactory.SetValue(System.Windows.Shapes.Shape.StrokeProperty, appearance.Outline.Brush);
				rectangleFactory.SetValue(System.Windows.Shapes.Shape.StrokeThicknessProperty, appearance.Outline.Thickness);
				rectangleFactory.SetValue(System.Windows.Shapes.Shape.StrokeDashArrayProperty, appearance.Outline.DashStyle.Dashes);
            }

            thumbTemplate.VisualTree = rectangleFactory;

			var thumbStyle = new System.Windows.Style();

			// Setting the template through a style replaces the default Thumb visuals with the
			// rectangle.
			thumbStyle.Setters.Add(new Setter(Thumb.TemplateProperty, thumbTemplate));

			this.Style = thumbStyle;
		}

		#endregion // Appearance 

		#region  Events 

		/// <summary> 
		/// Handles mouse left button up event. 
		/// </summary> 
		protected override void OnMouseLeftButtonUp(System.Windows.Input.MouseButtonEventArgs e)
		{
			// The base handler runs first, even for a release that is then ignored.
			base.OnMouseLeftButtonUp(e);

			if(this.ignoreNextMouseUp)
			{
				this.ignoreNextMouseUp = false;
				return;
			}

			// Either Ctrl key counts. A plain click leaves e.Handled false, so the routed event is
			// not stopped here.
			if(System.Windows.Input.Keyboard.IsKeyDown(System.Windows.Input.Key.LeftCtrl) || System.Windows.Input.Keyboard.IsKeyDown(System.Windows.Input.Key.RightCtrl))
			{
				var resolver = this.view.HideStore as ActivityResolver;

				(resolver.ExitDomain.InteractionHandler as SymbolOptions).AddImage(resolver, false);
				e.Handled = true;
			}
		}

		#endregion // Events 

	}
}
