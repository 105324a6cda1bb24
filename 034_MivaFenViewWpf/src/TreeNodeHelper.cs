using System.Windows;
using System.Windows.Input;
using System.Windows.Shapes;
using MivaFen.Graphics;
using Ellipse = System.Windows.Shapes.Ellipse;
using Rectangle = System.Windows.Shapes.Rectangle;

namespace MivaFen.View.Wpf
{
    /// <summary>
    /// Class encapsulates behavior for all shapes.
    /// </summary>
    internal class TreeNodeHelper : DockingPaneOptions
    {
        /// <summary>
        /// Holds new annotation visual element.
        /// </summary>
        protected Shape categoryInstance;

        /// <summary>
        /// Determines whether visual element should be added to design surface.
        /// </summary>
        protected bool stateValue;

        /// <summary>
        /// Initializes a new instance of the <see cref="TreeNodeHelper"/> class.
        /// </summary>
        /// <param name="pdfDocumentView">The PDF document view.</param>
        /// <param name="pdfVisualAnnotationAppearance">The PDF visual annotation appearance.</param>
        /// <param name="visualElement">The visual element.</param>
        internal TreeNodeHelper(PdfDocumentView pdfDocumentView, PathVisualAppearance pdfVisualAnnotationAppearance, Shape visualElement)
            : base(pdfDocumentView)
        {
            // The appearance is copied onto the preview shape once, so later changes to the
            // default appearance do not restyle a shape that already exists.
            this.firstVersion = pdfVisualAnnotationAppearance;

            if (pdfVisualAnnotationAppearance.Outline != null)
            {
                visualElement.Stroke = pdfVisualAnnotationAppearance.Outline.Brush;
                visualElement.StrokeThickness = pdfVisualAnnotationAppearance.Outline.Thickness;
                visualElement.StrokeDashArray = pdfVisualAnnotationAppearance.Outline.DashStyle.Dashes;
                visualElement.StrokeDashOffset = pdfVisualAnnotationAppearance.Outline.DashStyle.Offset;
            }

            visualElement.Fill = pdfVisualAnnotationAppearance.Fill;
            this.categoryInstance = visualElement;
        }

        /// <summary>
        /// Determines whether annotation can be drawn.
        /// </summary>
        /// <param name="point">The point.</param>
        /// <param name="button">The button.</param>
        /// <returns>
        /// 	<c>true</c> if this annotation can be drawn; otherwise, <c>false</c>.
        /// </returns>
        internal override bool CloneStub(System.Windows.Point point, System.Windows.Input.MouseButton button)
        {
            if (this.userDataID.X != this.wrapperCollection.X || this.userDataID.Y != this.wrapperCollection.Y)
            {
                return button != System.Windows.Input.MouseButton.Left;
            }

            return true;
        }

        /// <summary>
        /// Defines behavior when mouse button is pressed.
        /// </summary>
        /// <param name="pdfPage">The PDF page.</param>
        /// <param name="mousePoint">The mouse point.</param>
        /// <param name="scaledMousePoint">The scaled mouse point.</param>
        /// <param name="pressedButton">The pressed button.</param>
        internal override void DisposeWindow(GroupDictionary pdfPage, System.Windows.Point mousePoint, System.Windows.Point scaledMousePoint, MouseButton pressedButton)
        {
            base.DisposeWindow(pdfPage, mousePoint, scaledMousePoint, pressedButton);

            if (pressedButton == MouseButton.Left)
            {
                if (pdfPage != null)
                {
                    this.stateValue = true;
                    // The mouse is captured so that moves and the release are still received after
                    // the pointer leaves the pages view.
                    bool captured = this.rootCategory.PagesView.CaptureMouse();
                    this.RemoveForm(this.categoryInstance);
                    // The preview starts at zero size at the press point.
                    this.ClearAspect(this.userDataID, this.userDataID);
                }
            }
        }

        /// <summary>
        /// Defines behavior when mouse moves.
        /// </summary>
        /// <param name="pdfPage">The PDF page.</param>
        /// <param name="mousePoint">The mouse point.</param>
        /// <param name="scaledMousePoint">The scaled mouse point.</param>
        /// <param name="pressedButton">The pressed button.</param>
        internal override void AttachFunction(GroupDictionary pdfPage, System.Windows.Point mousePoint, System.Windows.Point scaledMousePoint, MouseButton pressedButton)
        {
            base.AttachFunction(pdfPage, mousePoint, scaledMousePoint, pressedButton);

            if (this.stateValue)
            {
                if (this.rootCategory.RestrictAnnotationsToVisiblePageArea)
                {
                    this.wrapperCollection = this.CloneConfig(mousePoint);
                }

                this.ClearAspect(this.userDataID, this.wrapperCollection);
            }
        }

        /// <summary>
        /// Defines behavior when mouse button is released.
        /// </summary>
        /// <param name="pdfPage">The PDF page.</param>
        /// <param name="mousePoint">The mouse point.</param>
        /// <param name="scaledMousePoint">The scaled mouse point.</param>
        /// <param name="pressedButton">The pressed button.</param>
        internal override void BatchBuildProject(GroupDictionary pdfPage, System.Windows.Point mousePoint, System.Windows.Point scaledMousePoint, MouseButton pressedButton)
        {
            base.BatchBuildProject(pdfPage, mousePoint, scaledMousePoint, pressedButton);
            // Only a drag that began with a left press on a page gets past this point; other
            // releases just run the base handling.
            if (!this.stateValue)
            {
                return;
            }

            // The capture is released and the flag cleared before the annotation is stored, so a
            // failure while storing cannot leave the mouse captured.
            this.rootCategory.PagesView.ReleaseMouseCapture();
            this.stateValue = false;
            if (this.rootCategory.RestrictAnnotationsToVisiblePageArea)
            {
                this.wrapperCollection = this.CloneConfig(mousePoint);
                this.nodeCount = this.BatchBuildXmlFile(scaledMousePoint);
            }

            this.ClearAspect(this.userDataID, this.wrapperCollection);
            this.FormatGroup(this.categoryInstance);
            // A drag with zero width or height stores nothing, so a plain click adds no
            // annotation.
            if (this.reasonCount.Width > 0 && this.reasonCount.Height > 0)
            {
                this.DisableStore();
            }

            // The target page is cleared after every completed drag.
            this.nameDisposed = null;
        }

        /// <summary>
        /// Stores edited annotation.
        /// </summary>
        protected virtual void DisableStore()
        {
        }

        /// <summary>
        /// Resizes drawing element.
        /// </summary>
        /// <param name="mousePoint">The mouse point.</param>
        /// <param name="scaledMousePoint">The scaled mouse point.</param>
        protected virtual void ClearAspect(System.Windows.Point mousePoint, System.Windows.Point scaledMousePoint)
        {
            // The bounds are normalized from the two corners, so dragging up or to the left still
            // gives a positive width and height.
            this.InsertOutline(mousePoint, scaledMousePoint);

            System.Windows.Controls.Canvas.SetLeft(this.categoryInstance, this.reasonCount.X);
            System.Windows.Controls.Canvas.SetTop(this.categoryInstance, this.reasonCount.Y);
            this.categoryInstance.Width = this.reasonCount.Width;
            this.categoryInstance.Height = this.reasonCount.Height;
        }
    }
}
