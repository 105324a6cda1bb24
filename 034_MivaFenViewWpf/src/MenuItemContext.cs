using System.Windows;
using System.Windows.Controls.Primitives;
using MivaFen.Graphics;

namespace MivaFen.View.Wpf
{
    #region PolyAnnotationAdorner
    /// <summary>
    /// Class that represents adorner for PdfVisualPolylineAnnotation and PdfVisualPolygonAnnotation instances.
    /// </summary>
    internal class MenuItemContext : IconInfo
    {
        #region Constructor

        /// <summary>
        /// Initializes new instance of the PolyAnnotationAdorner class.
        /// </summary>
        /// <param name="adornedOutlineInfo">The adorned outline info.</param>
        /// <param name="whatThumbsToCreate">Determines what thumbs are created.</param>
        /// <param name="isLogAdorner">Determines whether adorner is log adorner.</param>
        internal MenuItemContext(OutlineType adornedOutlineInfo, int whatThumbsToCreate, bool isLogAdorner)
            : base(adornedOutlineInfo, whatThumbsToCreate, isLogAdorner)
        {
            
        }

        #endregion Constructor

        #region Methods

        /// <summary>
        /// Creates a resize thumb basing on the specified thumb settings.
        /// </summary>
        /// <param name="moveThumbSettings">Thumb settings.</param>
        /// <returns>New resize thumb.</returns>
        internal override Thumb EditStore(PathVisualAppearance moveThumbSettings)
        {
            // Called by the base constructor through CloneStore, before this constructor body
            // runs, so it must not depend on fields set here.
            return new ServerStream(moveThumbSettings);
        }

        #endregion Methods
    }

    #endregion PolyAnnotationAdorner
}
