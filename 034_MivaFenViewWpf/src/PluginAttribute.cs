/*
 * A draggable thumb drawn as a rectangle built from a path appearance's fill and optional outline.
 * When the left button is released with either Ctrl key held, it opens a menu through its owner's
 * docking pane manager. The constructor can mark the first mouse-up to be skipped, so the release
 * that follows creation does not open the menu.
 */
namespace MivaFen.View.Wpf
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Input;
    using System.Windows.Media;
    using System.Windows.Shapes;

    internal class PluginAttribute : Thumb
    {
        private XmlFileQueue owner;
        private bool ignoreNextMouseUp;
        internal PluginAttribute(XmlFileQueue owner, PathVisualAppearance appearance, bool ignoreFirstMouseUp)
        {
            this.owner = owner;
            this.ignoreNextMouseUp = ignoreFirstMouseUp;
            ApplyAppearance(appearance);
        }

        /// <summary>
        /// Builds a control template in code whose whole visual tree is one Rectangle, and installs
        /// it through a new Style, which replaces the thumb's default look.
        /// </summary>
        private void ApplyAppearance(PathVisualAppearance appearance)
        {
            var control = new ControlTemplate(typeof(Thumb));
            var rectangle = new FrameworkElementFactory(typeof(Rectangle));
            rectangle.SetValue(Rectangle.FillProperty, appearance.Fill);
            // Stroke brush, thickness and dashes are set only when an outline exists; otherwise
            // the rectangle is drawn with its fill alone.
            if (appearance.Outline != null)
            {
                rectangle.SetValue(Rectangle.StrokeProperty, appearance.Outline.Brush);
                rectangle.SetValue(Rectangle.StrokeThicknessProperty, appearance.Outline.Thickness);
                rectangle.SetValue(Rectangle.StrokeDashArrayProperty, appearance.Outline.DashStyle.Dashes);
            }

            control.VisualTree = rectangle;
            var style = new Style();
            style.Setters.Add(new Setter(Thumb.TemplateProperty, control));
            this.Style = style;
        }

        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonUp(e);

            // The flag is cleared after one skipped release, so at most the first mouse-up is
            // ignored.
            if (ignoreNextMouseUp)
            {
                ignoreNextMouseUp = false;
            }
            else
            {
                if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
                {
                    // The owner's CleanDomain must be a docking pane manager whose interaction
                    // handler shows the menu, and marking the event handled stops it from going
                    // further.
                    var dock = owner.CleanDomain as DockingPaneManager;

                    (dock.AllocateServer.InteractionHandler as Teltanex).ShowMenu(dock, false);
                    e.Handled = true;
                }
            }
        }
    }
}
