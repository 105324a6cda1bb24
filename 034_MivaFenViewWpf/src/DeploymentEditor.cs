/*
 * Draggable handle drawn as a rectangle whose fill and outline come from a path appearance. When
 * it was created as a reference handle, its first left button release is skipped. On any later
 * release with either Ctrl key held, it passes the adorner's path to the active interaction
 * handler and marks the event handled.
 */
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows;
using System.Windows.Shapes;
using System.Windows.Media;

using MivaFen.View.Helpers;

namespace MivaFen.View.Wpf
{
    internal class DeploymentEditor : Thumb
    {
        private PartitionScope adorner;
        private bool isReference;

        internal DeploymentEditor(PartitionScope highlighter, PathVisualAppearance appearance, bool isReference) :
            base()
        {
            adorner = highlighter;
            this.isReference = isReference;

            SearchTextFile(appearance);
        }

        /// <summary>
        /// Builds a Thumb template whose visual tree is a single Rectangle, so the handle shows
        /// only the appearance's fill and optional outline. The template is applied through a new
        /// Style.
        /// </summary>
        private void SearchTextFile(PathVisualAppearance appearance)
        {
            ControlTemplate template = new ControlTemplate(typeof(Thumb));

            FrameworkElementFactory point = new FrameworkElementFactory(typeof(Rectangle));
            point.SetValue(Shape.FillProperty, appearance.Fill);

            // Stroke, thickness and dash pattern are set only when an outline exists; without one
            // the rectangle is fill only.
            if (appearance.Outline != null)
            {
                point.SetValue(Shape.StrokeProperty, appearance.Outline.Brush);
                point.SetValue(Shape.StrokeThicknessProperty, appearance.Outline.Thickness);
                point.SetValue(Shape.StrokeDashArrayProperty, appearance.Outline.DashStyle.Dashes);
            }

            template.VisualTree = point;

            Style thumbStyle = new Style();
            thumbStyle.Setters.Add(new Setter(TemplateProperty, template));

            Style = thumbStyle;
        }

        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonUp(e);

            // The reference flag is cleared on its first release, so that release is ignored and
            // only later releases are checked for Ctrl.
            if (isReference == true)
            {
                isReference = false;
            }
            else
            {
                if (Keyboard.IsKeyDown(Key.LeftCtrl) == true || Keyboard.IsKeyDown(Key.RightCtrl) == true)
                {
                    ConnectionScope path = adorner.CloneSymbol as ConnectionScope;
                    (path.ResolvePath.ActiveInteractionHandler as FormEventArgs).CheckAspect(path, false);
                    e.Handled = true;
                }
            }
        }
    }
}
