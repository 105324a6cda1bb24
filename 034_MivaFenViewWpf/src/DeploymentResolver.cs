using System.Collections.Generic;
using System.Windows.Media;
using System.Windows.Shapes;

namespace MivaFen.View.Wpf
{
    /// <summary>
    /// Class representing ink annotation factory.
    /// </summary>
    internal class DeploymentResolver : DockingPaneOptions
    {
        /// <summary>
        /// Holds polyline.
        /// </summary>
        private Polyline polyline;

        /// <summary>
        /// Holds points.
        /// </summary>
        private PointCollection points;

        /// <summary>
        /// Holds raw points.
        /// </summary>
        private List<System.Windows.Point> rawPoints;

        /// <summary>
        /// Gets or sets a value indicating whether this instance is in ink annotation process.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is in ink annotation process; otherwise, <c>false</c>.
        /// </value>
        private bool isInInkAnnotationProcess;

        /// <summary>
        /// Initializes a new instance of the <see cref="DeploymentResolver"/> class.
        /// </summary>
        /// <param name="pdfDocumentView">The PDF document view.</param>
        internal DeploymentResolver(PdfDocumentView pdfDocumentView)
            : base(pdfDocumentView)
        {
            // The ink default appearance is used for both the live polyline preview and the stored
            // annotation.
            this.firstVersion = pdfDocumentView.DefaultInkAnnotationAppearance;
            this.points = new PointCollection();
            this.rawPoints = new List<System.Windows.Point>();
            this.polyline = new Polyline();
            // The polyline shares this point collection, so adding points redraws the stroke while
            // the mouse moves.
            this.polyline.Points = this.points;

            if (this.firstVersion.Outline != null)
            {
                this.polyline.Stroke = this.firstVersion.Outline.Brush;
                this.polyline.StrokeThickness = this.firstVersion.Outline.Thickness;
                // The dash settings are read only when an outline is present, so an appearance
                // with no outline leaves the polyline at WPF defaults.
                this.polyline.StrokeDashArray = this.firstVersion.Outline.DashStyle.Dashes;
                this.polyline.StrokeDashOffset = this.firstVersion.Outline.DashStyle.Offset;
            }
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
            // The button test only applies once the current point differs from the start point; if
            // they are equal, drawing is always allowed.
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
        internal override void DisposeWindow(GroupDictionary pdfPage, System.Windows.Point mousePoint, System.Windows.Point scaledMousePoint, System.Windows.Input.MouseButton pressedButton)
        {
            base.DisposeWindow(pdfPage, mousePoint, scaledMousePoint, pressedButton);

            if (pressedButton == System.Windows.Input.MouseButton.Left)
            {
                if (pdfPage != null)
                {
                    // Two lists are kept in step: view points for the on-screen preview and scaled
                    // points for the PDF coordinates.
                    this.isInInkAnnotationProcess = true;
                    this.RemoveForm(this.polyline);
                    this.points.Add(mousePoint);
                    this.rawPoints.Add(scaledMousePoint);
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
        internal override void AttachFunction(GroupDictionary pdfPage, System.Windows.Point mousePoint, System.Windows.Point scaledMousePoint, System.Windows.Input.MouseButton pressedButton)
        {
            base.AttachFunction(pdfPage, mousePoint, scaledMousePoint, pressedButton);

            if (this.isInInkAnnotationProcess)
            {
                // When drawing is limited to the visible page, both the preview point and the
                // scaled point are clamped before they are recorded.
                if (this.rootCategory.RestrictAnnotationsToVisiblePageArea)
                {
                    this.wrapperCollection = this.CloneConfig(mousePoint);
                    scaledMousePoint = this.BatchBuildXmlFile(scaledMousePoint);
                }

                this.points.Add(this.wrapperCollection);
                this.rawPoints.Add(scaledMousePoint);
            }
        }

        /// <summary>
        /// Defines behavior when mouse button is released.
        /// </summary>
        /// <param name="pdfPage">The PDF page.</param>
        /// <param name="mousePoint">The mouse point.</param>
        /// <param name="scaledMousePoint">The scaled mouse point.</param>
        /// <param name="pressedButton">The pressed button.</param>
        internal override void BatchBuildProject(GroupDictionary pdfPage, System.Windows.Point mousePoint, System.Windows.Point scaledMousePoint, System.Windows.Input.MouseButton pressedButton)
        {
            base.BatchBuildProject(pdfPage, mousePoint, scaledMousePoint, pressedButton);

            // A release without a matching left press on a page is ignored, so no empty ink
            // annotation is created.
            if (this.isInInkAnnotationProcess == false)
            {
                return;
            }

            this.isInInkAnnotationProcess = false;

            if (this.rootCategory.RestrictAnnotationsToVisiblePageArea)
            {
                this.wrapperCollection = this.CloneConfig(mousePoint);
                scaledMousePoint = this.BatchBuildXmlFile(scaledMousePoint);
            }

            // The release point closes the stroke, so even a click with no movement yields two
            // points.
            this.points.Add(this.wrapperCollection);
            this.rawPoints.Add(scaledMousePoint);

            // Each gesture makes exactly one stroke, so the ink list always holds a single point
            // array.
            MivaFen.Graphics.PdfPoint[][] inkPoints = new MivaFen.Graphics.PdfPoint[1][];
            inkPoints[0] = this.EditGroup(this.rawPoints);
            // The preview is removed and both lists are cleared before the next stroke starts, so
            // strokes never run together.
            this.FormatGroup(this.polyline);

            this.points.Clear();
            this.rawPoints.Clear();

            MivaFen.Annotations.PdfInkAnnotation inkAnnotation = new MivaFen.Annotations.PdfInkAnnotation();
            inkAnnotation.Points = inkPoints;

            double opacity = 1.0;
            inkAnnotation.Ink = this.CheckVector(this.firstVersion, out opacity);

            if (inkAnnotation.Ink != null)
            {
                inkAnnotation.Opacity = opacity;
            }

            this.CloseStub(inkAnnotation);
        }

        /// <summary>
        /// Converts points.
        /// </summary>
        /// <param name="points">The points.</param>
        /// <returns></returns>
        private MivaFen.Graphics.PdfPoint[] EditGroup(List<System.Windows.Point> points)
        {
            // The output keeps the order and count of the recorded points, one PDF point per raw
            // point.
            MivaFen.Graphics.PdfPoint[] pdfPoints = new MivaFen.Graphics.PdfPoint[points.Count];
            for (int i = 0; i < points.Count; ++i)
            {
                pdfPoints[i] = this.TestImage(points[i].X, points[i].Y);
            }

            return pdfPoints;
        }
    }
}
