using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Shapes;

using MivaFen.Graphics;

namespace MivaFen.View.Wpf
{
    /// <summary>
    /// Rectangle drag mode that draws a rubber-band shape on the drawing surface and reports the
    /// selected area when the drag ends.
    /// </summary>
    internal class QueueSite : InteractionAssistant
    {
        private bool m_Static;
        protected Shape m_ShapeSite;

        protected bool m_Drag;
        private Point m_StartPoint;
        private Point m_EndPoint;
        private Rect m_SelectionRectangle;
        private bool m_ExtractTextOnMouse;

        internal QueueSite(PdfDocumentView formHandler, PathVisualAppearance formType, bool anchoring)
            : base(formHandler)
        {
            // When true, the shape stays on the surface after release and is removed only at the
            // next press or in LoadGroup.
            m_Static = anchoring;
           
            m_ShapeSite = new Rectangle();
            if (formType.Outline != null)
            {
                m_ShapeSite.Stroke = formType.Outline.Brush;
                m_ShapeSite.StrokeThickness = formType.Outline.Thickness;
                m_ShapeSite.StrokeDashArray = formType.Outline.DashStyle.Dashes;
                m_ShapeSite.StrokeDashOffset = formType.Outline.DashStyle.Offset;
            }
            m_ShapeSite.Fill = formType.Fill;
           
            // A right-click on the finished shape raises the rectangle-selected notification again
            // for the current selection.
            m_ShapeSite.MouseRightButtonUp += new MouseButtonEventHandler(TogglePlugin);

            m_SelectionRectangle = new Rect();
            m_ExtractTextOnMouse = true;
        }

        internal Rect RemoveServer
        {
            get
            {
                return m_SelectionRectangle;
            }
        }

        internal bool OrderView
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

        private void AddQueue(Shape handler)
        {
            int zindex = PagesView.Children.Add(handler);
        }

        private void ShowNode(Shape handler)
        {
            PagesView.Children.Remove(handler);
        }

        private void TogglePlugin(object sender, MouseButtonEventArgs e)
        {
            PdfVisualRectangle rect = pageContainer.ToggleActivity(m_SelectionRectangle);
            PdfRectangleSelectEventArgs args = new PdfRectangleSelectEventArgs(pageContainer.OrderTeltanex, m_SelectionRectangle, rect);
            documentView.OpenStub(args);            
        }

        internal override bool CanHandleMouse(Point p, MouseButton b)
        {
            // A press and release at the same point, or a button other than left, gives true.
            return (m_StartPoint.X == m_EndPoint.X && m_StartPoint.Y == m_EndPoint.Y) || b != MouseButton.Left;
        }

        internal override void OnMouseDown(GroupSerializer serializer, Point p, Point b, MouseButton m)
        {
            base.OnMouseDown(serializer, p, b, m);
            pageContainer = serializer;
            if (m == MouseButton.Left && serializer != null)
            {
                if (m_Static)
                {
                    // Removes the shape left from the previous selection so it is not added twice.
                    ShowNode(m_ShapeSite);
                }
                
                m_Drag = true;                
                // Capturing the mouse keeps move and release events coming even when the pointer
                // leaves the pages view.
                documentView.PagesView.CaptureMouse();
               
                m_StartPoint = p;
                m_EndPoint = p;
               
                AddQueue(m_ShapeSite);
                // Resets the rectangle to zero size at the press point so an old selection is
                // never reported.
                ViewCommand(m_StartPoint, m_StartPoint);
            }

        }

        internal override void OnMouseMove(GroupSerializer serializer, Point p, Point b, MouseButton m)
        {
            base.OnMouseMove(serializer, p, b, m);
            if (m_Drag)
            {
                m_EndPoint = p;
                if (documentView.RestrictAnnotationsToVisiblePageArea)
                {
                    // Limits the end point to the visible page area while that option is on.
                    m_EndPoint = ClampToPage(p);
                }
                ViewCommand(m_StartPoint, m_EndPoint);
            }
        }

        internal override void OnMouseUp(GroupSerializer serializer, Point p, Point b, MouseButton m)
        {

            base.OnMouseUp(serializer, p, b, m);

            if (m_Drag)
            {
                // Capture is released before the final update so the view gets normal mouse input
                // back.
                documentView.PagesView.ReleaseMouseCapture();
                
                m_Drag = false;
               
                m_EndPoint = p;
                if (documentView.RestrictAnnotationsToVisiblePageArea)
                {
                    m_EndPoint = ClampToPage(p);
                }
                ViewCommand(m_StartPoint, m_EndPoint);
               
                if (!m_Static)
                {
                    ShowNode(m_ShapeSite);
                }

                // A zero width or height, as with a plain click, reports nothing.
                if (m_SelectionRectangle.Width > 0 && m_SelectionRectangle.Height > 0)
                {
                    if (m_ExtractTextOnMouse)
                    {                       
                        PdfVisualRectangle rectangle = pageContainer.ToggleActivity(m_SelectionRectangle);

                        PdfRectangleSelectEventArgs args = new PdfRectangleSelectEventArgs(pageContainer.OrderTeltanex, m_SelectionRectangle, rectangle);

                        documentView.ToggleAddin(args);                        
                    }
                }
            }
        }

        internal override void Deactivate()
        {
            // Unsubscribing with a new delegate instance of the same method removes the handler
            // added in the constructor.
            m_ShapeSite.MouseRightButtonUp -= new MouseButtonEventHandler(TogglePlugin);
            ShowNode(m_ShapeSite);
        }
       
        /// <summary>
        /// Normalizes the two corners so width and height are never negative. For example, start
        /// (50,80) and end (20,100) give X 20, Y 80, width 30, height 20.
        /// </summary>
        private void ViewCommand(Point startPoint, Point endPoint)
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

            Canvas.SetLeft(m_ShapeSite, m_SelectionRectangle.X);
            Canvas.SetTop(m_ShapeSite, m_SelectionRectangle.Y);

            m_ShapeSite.Width = m_SelectionRectangle.Width;
            m_ShapeSite.Height = m_SelectionRectangle.Height;
        }
    }
}
