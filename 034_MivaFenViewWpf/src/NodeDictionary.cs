using System.Windows;
using System.Windows.Shapes;
using MivaFen.Graphics;

namespace MivaFen.View.Wpf
{
    #region EllipseAnnotationAdorner
    /// <summary>
    /// Class that represents an element drawn as an ellipse.
    /// </summary>
    internal class NodeDictionary : StubInvoker
    {
        #region Constructor

        /// <summary>
        /// Initializes new instance of the ellipse element class.
        /// </summary>
        /// <param name="appearance">The appearance of the element.</param>
        internal NodeDictionary(PathVisualAppearance appearance)
            : base(appearance)
        {
        }

        #endregion Constructor

        #region Methods

        /// <summary>
        /// Creates ellipse visual element.
        /// </summary>
        /// <returns>New Ellipse instance.</returns>
        protected override Shape EnableControl()
        {
            // A new shape on every call; the base applies the appearance.
            return new Ellipse();
        }

        #endregion Methods
    }

    #endregion EllipseAnnotationAdorner
}
