using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using MivaFen.Graphics;
using System.Windows.Controls.Primitives;
using MivaFen.View.Annotations;
using System.Windows.Input;
using System.Windows.Shapes;

namespace MivaFen.View.Wpf
{
    #region LineThumb

    /// <summary>
    /// Class that represents move thumb control that allow to move entire annotation.
    /// </summary>
    internal class VectorHelper : Thumb
    {
        #region Fields

        /// <summary>
        /// Reference to the adorned outline info that holds this thumb.
        /// </summary>
        private OutlineType _adornedOutlineInfo;

        /// <summary>
        /// Determines whether next action is log action or action that must modify annotation.
        /// </summary>
        private bool _isNextLogAction;
        #endregion Fields

        #region Constructor

        /// <summary>
        /// Initializes new instance of the move thumb class.
        /// </summary>
        /// <param name="adornedOutlineInfo">The adorned outline info that holds this thumb.</param>
        /// <param name="moveThumbAppereance">The move thumb appearance.</param>
        /// <param name="isNextLogAction">Determines whether next action is log action or action that must modify annotation.</param>
        internal VectorHelper(OutlineType adornedOutlineInfo, PathVisualAppearance moveThumbAppereance, bool isNextLogAction)
        {
            // The flag is stored before the template is built; both come only from constructor
            // arguments.
            _adornedOutlineInfo = adornedOutlineInfo;

            _isNextLogAction = isNextLogAction;

            EnableControl(moveThumbAppereance);
        }

        #endregion Constructor

        #region Methods


        /// <summary>
        /// Creates move thumb visual element basing on the specified move thumb appearance.
        /// </summary>
        /// <param name="moveThumbAppereance">The move thumb appearance.</param>
        private void EnableControl(PathVisualAppearance moveThumbAppereance)
        {
            // create control template
            ControlTemplate controlTemplate = new ControlTemplate(typeof(Thumb));

            FrameworkElementFactory rectangleFactory = new FrameworkElementFactory(typeof(Rectangle));
            rectangleFactory.SetValue(Shape.FillProperty, moveThumbAppereance.Fill);
            // Stroke settings are applied only when an outline is given; otherwise the rectangle
            // is fill-only.
            if (moveThumbAppereance.Outline != null)
            {
                rectangleFactory.SetValue(Shape.StrokeProperty, moveThumbAppereance.Outline.Brush);
                rectangleFactory.SetValue(Shape.StrokeThicknessProperty, moveThumbAppereance.Outline.Thickness);
                rectangleFactory.SetValue(Shape.StrokeDashArrayProperty, moveThumbAppereance.Outline.DashStyle.Dashes);
            }
            controlTemplate.VisualTree = rectangleFactory;

            // create style
            Style style = new Style();
            style.Setters.Add(new Setter(Thumb.TemplateProperty, controlTemplate));

            this.Style = style;
        }

        /// <summary>
        /// Raises thumb's LeftMouseButtonUp routed event.
        /// </summary>
        /// <param name="e">Argument that represents event data.</param>
        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonUp(e);
            // Same one-shot rule as the line thumb: the first release after a log construction is
            // ignored, and later Ctrl-releases forward to the selection handler.
            if (_isNextLogAction)
            {
                _isNextLogAction = false;
            }
            else if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
            {
                SymbolHelper selectedAnnotationAdorner = _adornedOutlineInfo.RemoveAction as SymbolHelper;
                (selectedAnnotationAdorner.ReplaceSelection.InteractionHandler as OptionsHelper).SplitAssistant(selectedAnnotationAdorner, false);
                e.Handled = true;
            }
        }

        #endregion Methods
    }

    #endregion LineThumb
}
