/*
 * Records a freehand ink stroke. A left-button press on a page site adds a polyline to the overlay
 * and starts the point lists. Each move appends a point to both the view list, which the polyline
 * draws live, and the page list. On release the last point is appended and the page points become
 * a single stroke. The polyline is then removed, both lists are cleared for the next stroke, and
 * an ink annotation styled by the default ink appearance goes to FindConfig.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using MivaFen.Annotations;
using MivaFen.Graphics;

namespace MivaFen.View.Wpf
{
    internal class SymbolDictionary : MenuItemSettings
    {
        private Polyline inkLine;

        /// <summary>
        /// viewPoints is the polyline's own Points collection, so adding to it redraws the stroke
        /// on screen.
        /// </summary>
        private PointCollection viewPoints;

        /// <summary>
        /// Kept in step with viewPoints, one entry per press, move or release, in page coordinates
        /// for the saved annotation.
        /// </summary>
        private List<Point> pagePoints;

        private bool isDrawing;

        internal SymbolDictionary(PdfDocumentView documentView)
            : base(documentView)
        {
            namesCollection = documentView.DefaultInkAnnotationAppearance;
            viewPoints = new PointCollection();
            pagePoints = new List<Point>();
            inkLine = new Polyline();
            inkLine.Points = viewPoints;

            if (namesCollection.Outline != null)
            {
                inkLine.Stroke = namesCollection.Outline.Brush;
                inkLine.StrokeThickness = namesCollection.Outline.Thickness;
                inkLine.StrokeDashArray = namesCollection.Outline.DashStyle.Dashes;
                inkLine.StrokeDashOffset = namesCollection.Outline.DashStyle.Offset;
            }
        }

        /// <summary>
        /// Returns true when the pointer has not moved since the press or the button is not the
        /// left one.
        /// </summary>
        internal override bool RegisterOptions(Point point, MouseButton button)
        {
            return startViewPoint.X == currentViewPoint.X && startViewPoint.Y == currentViewPoint.Y || button != MouseButton.Left;
        }

        internal override void FindTreeNode(EditorSite site, Point viewPoint, Point pagePoint, MouseButton button)
        {
            base.FindTreeNode(site, viewPoint, pagePoint, button);

            if (button == MouseButton.Left)
            {
                if (site != null)
                {
                    isDrawing = true;
                    RebuildLine(inkLine);
                    viewPoints.Add(viewPoint);
                    pagePoints.Add(pagePoint);
                }
            }
        }

        internal override void IncreaseDatabase(EditorSite site, Point viewPoint, Point pagePoint, MouseButton button)
        {
            base.IncreaseDatabase(site, viewPoint, pagePoint, button);

            if (isDrawing)
            {
                if (activePath.RestrictAnnotationsToVisiblePageArea)
                {
                    currentViewPoint = AttachAddin(viewPoint);
                    // The clamped page point stays local and goes only into the list;
                    // currentPagePoint keeps the value set by the base handler.
                    pagePoint = ClearDrive(pagePoint);
                }

                viewPoints.Add(currentViewPoint);
                pagePoints.Add(pagePoint);
            }
        }

        internal override void AttachTemplate(EditorSite site, Point viewPoint, Point pagePoint, MouseButton button)
        {
            base.AttachTemplate(site, viewPoint, pagePoint, button);

            if (!isDrawing)
            {
                return;
            }

            isDrawing = false;

            if (activePath.RestrictAnnotationsToVisiblePageArea)
            {
                currentViewPoint = AttachAddin(viewPoint);
                pagePoint = ClearDrive(pagePoint);
            }

            viewPoints.Add(currentViewPoint);
            pagePoints.Add(pagePoint);
            // Each annotation holds exactly one stroke, so the outer array has a single entry.
            PdfPoint[][] strokes = new PdfPoint[1][];
            strokes[0] = ConvertToPdfPoints(pagePoints);

            OpenXmlFile(inkLine);
            // Clearing is done after the conversion because ConvertToPdfPoints copies into a new
            // array; clearing viewPoints also empties the removed polyline.
            viewPoints.Clear();
            pagePoints.Clear();

            PdfInkAnnotation annotation = new PdfInkAnnotation();
            annotation.Points = strokes;
            double opacity = 1;
            annotation.Ink = GenerateOptions(namesCollection, out opacity);

            if (annotation.Ink != null)
            {
                annotation.Opacity = opacity;
            }

            FindConfig(annotation);
        }

        /// <summary>
        /// Maps each page point through FindNode in list order; an empty list gives an empty array.
        /// </summary>
        private PdfPoint[] ConvertToPdfPoints(List<Point> points)
        {
            PdfPoint[] result = new PdfPoint[points.Count];
            int index = 0;

            while (index < points.Count)
            {
                result[index] = FindNode(points[index].X, points[index].Y);
                index++;
            }

            return result;
        }
    }
}
