/*
 * Lets the user drag out a rectangle on a page and reports it. A left press captures the mouse,
 * places a WPF Rectangle on PagesView and starts the drag. Moves update the rectangle, clamped to
 * the page when the view restricts annotations to the visible page area. On release the rectangle
 * is finalised. If it has non-zero width and height and ExtractTextOnMouse is set, it is converted
 * to page coordinates and raised as AfterContentSelect. A right-click on the drawn shape raises
 * the context-menu event for the same rectangle.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Shapes;

using MivaFen.Graphics;

namespace MivaFen.View.Wpf
{
    internal class RectangleSelectionAssistant : InteractionAssistant
    {
        /// <summary>
        /// Set once in the constructor and never changed afterwards.
        /// </summary>
        private bool m_Static;
        protected Shape m_Shape;

        /// <summary>
        /// True between a left press on a page and the following release, and only then do moves
        /// update the rectangle.
        /// </summary>
        protected bool m_Drag;
        private Point m_StartPoint;
        private Point m_EndPoint;
        /// <summary>
        /// Normalised rectangle with non-negative width and height, in the same coordinates as the
        /// viewPoint values passed to the mouse handlers.
        /// </summary>
        private Rect m_SelectionRectangle;
        /// <summary>
        /// Defaults to true, so a finished selection is reported unless a caller turns this off.
        /// </summary>
        private bool m_ExtractTextOnMouse;

        internal RectangleSelectionAssistant(PdfDocumentView formHandler, PathVisualAppearance appearance, bool isStatic)
            : base(formHandler)
        {
            // When true, the shape stays on the surface after release and is removed only at the
            // next press or in Deactivate.
            m_Static = isStatic;
           
            m_Shape = new Rectangle();
            // Stroke settings are copied only when the appearance has an outline; the fill is
            // always copied, even when it is null.
            if (appearance.Outline != null)
            {
                m_Shape.Stroke = appearance.Outline.Brush;
                m_Shape.StrokeThickness = appearance.Outline.Thickness;
                m_Shape.StrokeDashArray = appearance.Outline.DashStyle.Dashes;
                m_Shape.StrokeDashOffset = appearance.Outline.DashStyle.Offset;
            }
            m_Shape.Fill = appearance.Fill;
           
            // Right-clicks on the drawn shape open the selection's context menu. Deactivate
            // detaches this handler.
            m_Shape.MouseRightButtonUp += new MouseButtonEventHandler(OnShapeMouseRightButtonUp);

            m_SelectionRectangle = new Rect();
            m_ExtractTextOnMouse = true;
        }

        internal Rect SelectionRectangle
        {
            get
            {
                return m_SelectionRectangle;
            }
        }

        internal bool ExtractTextOnMouse
        {
            get
            {
                return m_ExtractTextOnMouse;
            }
            set
            {
                m_ExtractTextOnMouse = value;
            }
        }

        private void AddShape(Shape shape)
        {
            int zindex = PagesView.Children.Add(shape);
        }

        private void RemoveShape(Shape shape)
        {
            PagesView.Children.Remove(shape);
        }

        private void OnShapeMouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Uses the pageContainer stored by the last press, so the rectangle is converted with
            // that page's mapping.
            PdfVisualRectangle rect = pageContainer.ToPageRectangle(m_SelectionRectangle);
            PdfRectangleSelectEventArgs args = new PdfRectangleSelectEventArgs(pageContainer.VisualPage, m_SelectionRectangle, rect);
            documentView.RaiseSelectedContentContextMenu(args);            
        }

        internal override bool CanHandleMouse(Point point, MouseButton button)
        {
            // True when the start and end points coincide or the button is not the left one. After
            // a real drag the points differ, so a left click returns false.
            return (m_StartPoint.X == m_EndPoint.X && m_StartPoint.Y == m_EndPoint.Y) || button != MouseButton.Left;
        }

        internal override void OnMouseDown(PageContainer pdfPage, Point viewPoint, Point pagePoint, MouseButton button)
        {
            base.OnMouseDown(pdfPage, viewPoint, pagePoint, button);
            // The page is stored even when it is null; the right-click handler and the release
            // both read this field.
            pageContainer = pdfPage;
            if (button == MouseButton.Left && pdfPage != null)
            {
                if (m_Static)
                {
                    // A static shape from an earlier selection is removed before it is added
                    // again. This keeps the same Rectangle from being a child of PagesView twice.
                    RemoveShape(m_Shape);
                }
                
                m_Drag = true;                
                // Capturing the mouse keeps move and release events coming to PagesView while the
                // pointer is outside it, so the drag always ends.
                documentView.PagesView.CaptureMouse();
               
                m_StartPoint = viewPoint;
                m_EndPoint = viewPoint;
               
                AddShape(m_Shape);
                // Starts as a zero-size rectangle at the press point.
                UpdateSelectionRectangle(m_StartPoint, m_StartPoint);
            }

        }

        internal override void OnMouseMove(PageContainer pdfPage, Point viewPoint, Point pagePoint, MouseButton button)
        {
            base.OnMouseMove(pdfPage, viewPoint, pagePoint, button);
            if (m_Drag)
            {
                m_EndPoint = viewPoint;
                if (documentView.RestrictAnnotationsToVisiblePageArea)
                {
                    m_EndPoint = ClampToPage(viewPoint);
                }
                UpdateSelectionRectangle(m_StartPoint, m_EndPoint);
            }
        }

        internal override void OnMouseUp(PageContainer pdfPage, Point viewPoint, Point pagePoint, MouseButton button)
        {

            base.OnMouseUp(pdfPage, viewPoint, pagePoint, button);

            if (m_Drag)
            {
                // Capture is released before the final update, matching the capture taken on the
                // press.
                documentView.PagesView.ReleaseMouseCapture();
                
                m_Drag = false;
               
                m_EndPoint = viewPoint;
                if (documentView.RestrictAnnotationsToVisiblePageArea)
                {
                    m_EndPoint = ClampToPage(viewPoint);
                }
                UpdateSelectionRectangle(m_StartPoint, m_EndPoint);
               
                if (!m_Static)
                {
                    RemoveShape(m_Shape);
                }

                // A click without movement leaves width or height at zero and raises no event.
                if (m_SelectionRectangle.Width > 0 && m_SelectionRectangle.Height > 0)
                {
                    if (m_ExtractTextOnMouse)
                    {                       
                        PdfVisualRectangle rectangle = pageContainer.ToPageRectangle(m_SelectionRectangle);

                        PdfRectangleSelectEventArgs args = new PdfRectangleSelectEventArgs(pageContainer.VisualPage, m_SelectionRectangle, rectangle);

                        documentView.RaiseAfterContentSelect(args);                        
                    }
                }
            }
        }

        internal override void Deactivate()
        {
            m_Shape.MouseRightButtonUp -= new MouseButtonEventHandler(OnShapeMouseRightButtonUp);
            // Removing also handles a static shape that is still shown.
            RemoveShape(m_Shape);
        }
       
        /// <summary>
        /// Builds a rectangle that does not depend on drag direction and moves the shape onto it.
        /// For start (50,80) and end (20,100), the width is -30, so X becomes 20 and width 30. Y
        /// stays 80 and height is 20.
        /// </summary>
        private void UpdateSelectionRectangle(Point startPoint, Point endPoint)
        {
            
            m_SelectionRectangle.X = startPoint.X;
            double width = endPoint.X - startPoint.X;
            if (width < 0)
            {
                m_SelectionRectangle.X = endPoint.X;
                width = -width;
            }
            m_SelectionRectangle.Width = width;
            m_SelectionRectangle.Y = startPoint.Y;
            double height = endPoint.Y - startPoint.Y;
            if (height < 0)
            {
                m_SelectionRectangle.Y = endPoint.Y;
                height = -height;
            }
            m_SelectionRectangle.Height = height;

            // Position is set through the Canvas attached properties, so the shape appears at the
            // right place when PagesView lays out children as a Canvas.
            Canvas.SetLeft(m_Shape, m_SelectionRectangle.X);
            Canvas.SetTop(m_Shape, m_SelectionRectangle.Y);

            m_Shape.Width = m_SelectionRectangle.Width;
            m_Shape.Height = m_SelectionRectangle.Height;
        }
    }
}
