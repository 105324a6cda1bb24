/*
 * Keeps a line annotation's two end points in the element's own coordinates and in canvas
 * coordinates, so either end can be dragged. DisableComponent maps the end points into the
 * element's size and records the padding from each edge to the nearest point; CheckClient runs it
 * too. GenerateXmlFile refreshes only the canvas points after the element moves. Each drag step
 * adds a delta to one canvas point, then JoinVector rebuilds the local points and NavigateDialog
 * moves and resizes the element so the padding stays fixed.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using MivaFen.View;
using System.Linq;
using MivaFen.View.Wpf.InteractivePanels;
using System.Runtime.CompilerServices;
using MivaFen.Rendering;
using MivaFen.View.Forms;
using MivaFen.Forms;
using MivaFen.View.Wpf.Forms.Fields;
using MivaFen.View.Wpf.Forms;
using MivaFen.View.Annotations;
using MivaFen.Annotations;
using MivaFen.Graphics;
using System.Windows.Media.Effects;
using System.Windows.Threading;
using MivaFen.View.Wpf.ApplicationSettings;
using System.Windows.Input.StylusPlugIns;
using MivaFen.View.Wpf.VisualElements;
using MivaFen.Navigation;
using System.Security.Permissions;

namespace MivaFen.View.Wpf
{
    internal class MenuItemService : ServerInfo
    {
        #region Members.

        private Point topLeft;
        private Point bottomRight;
        private Point topLeftDrag;
        private Point bottomRightDrag;
        private double leftOutPad;
        private double rightOutPad;
        private double topOutPad;
        private double bottomOutPad;

        #endregion

        #region Construction.

        internal MenuItemService(PartitionStream wrapper)
            : base(wrapper)
        {
        }

        #endregion

        #region Properties.

		internal Point ReplaceFunction { get { return topLeft; } }

		internal Point TestCommand { get { return bottomRight; } }

		internal Point QuoteDialog { get { return topLeftDrag; } }

		internal Point ToggleConnection { get { return bottomRightDrag; } }

        #endregion

        #region Methods.

        /// <summary>
        /// Scales the point's offset within the annotation rectangle to the custom size, e.g. rect
        /// left 100 and width 200 with X 150 and custom width 400 gives 400 × 50 / 200 = 100.
        /// </summary>
        private Point CopyMenu(PdfVisualLineAnnotation annotation, PdfPoint point, Rect customBoundingRect)
        {
            PdfVisualRectangle rect = annotation.VisualRectangle;

            double x = (customBoundingRect.Width * (point.X - rect.Left)) / rect.Width;
            double y = (customBoundingRect.Height * (point.Y - rect.Top)) / rect.Height;

            return new Point(x, y);
        }

        internal void DisableComponent()
        {
            PdfVisualLineAnnotation line = (this.containerMap as PartitionStream).SearchServer as PdfVisualLineAnnotation;

            Rect customRect = new Rect(0.0, 0.0, Width, Height);
            // topLeft and bottomRight hold the start and end points, not whichever lies top-left.
            topLeft = CopyMenu(line, line.StartPoint, customRect);
            bottomRight = CopyMenu(line, line.EndPoint, customRect);
            // Each pad is the gap from an edge to the nearest end point, e.g. Width 120 with
            // points at x 10 and 100 gives left 10 and right 20.
            leftOutPad = Math.Min(topLeft.X, bottomRight.X);
            topOutPad = Math.Min(topLeft.Y, bottomRight.Y);
            rightOutPad = Width - Math.Max(topLeft.X, bottomRight.X);
            bottomOutPad = Height - Math.Max(topLeft.Y, bottomRight.Y);
            // Canvas.GetLeft and GetTop return NaN when never set, and the canvas points would
            // then be NaN too.
            double x = Canvas.GetLeft(this);
            double y = Canvas.GetTop(this);
            topLeftDrag = new Point(topLeft.X + x, topLeft.Y + y);
            bottomRightDrag = new Point(bottomRight.X + x, bottomRight.Y + y);
        }

        #region Drag Methods.

        protected override void CheckClient()
        {
            DisableComponent();
        }

        internal void ReduceContext()
        {
            
        }

		internal void GenerateXmlFile()
        {
            double x = Canvas.GetLeft(this);
            double y = Canvas.GetTop(this);
            topLeftDrag = new Point(topLeft.X + x, topLeft.Y + y);
            bottomRightDrag = new Point(bottomRight.X + x, bottomRight.Y + y);
        }

		/// <summary>
		/// Moves only the start point by the delta; DisposeProcess does the same for the end point.
		/// </summary>
		internal void IncreaseFile(double x, double y)
        {
            topLeftDrag.X = topLeftDrag.X + x;
            topLeftDrag.Y = topLeftDrag.Y + y;
            JoinVector();
            NavigateDialog();
        }

		internal void DisposeProcess(double customLeft, double customTop)
        {
            bottomRightDrag.X = bottomRightDrag.X + customLeft;
            bottomRightDrag.Y = bottomRightDrag.Y + customTop;
            JoinVector();
            NavigateDialog();
        }

        private void JoinVector()
        {
            // Local points are the pad plus the offset from the lowest corner, e.g. canvas points
            // (50,80) and (10,20) with pads of 5 give start (45,65) and end (5,5).
            double left = Math.Min(topLeftDrag.X, bottomRightDrag.X);
            double top = Math.Min(topLeftDrag.Y, bottomRightDrag.Y);
            topLeft.X = leftOutPad + topLeftDrag.X - left;
            topLeft.Y = topOutPad + topLeftDrag.Y - top;
            bottomRight.X = leftOutPad + bottomRightDrag.X - left;
            bottomRight.Y = topOutPad + bottomRightDrag.Y - top;
        }

        private void NavigateDialog()
		{
            Canvas.SetLeft(this, Math.Min(topLeftDrag.X, bottomRightDrag.X) - leftOutPad);
            Canvas.SetTop(this, Math.Min(topLeftDrag.Y, bottomRightDrag.Y) - topOutPad);
            // Width and height are the span between the points plus the two fixed pads, so they
            // hold even when the points cross over.
            Width = leftOutPad + Math.Abs(bottomRightDrag.X - topLeftDrag.X) + rightOutPad;
            Height = topOutPad + Math.Abs(bottomRightDrag.Y - topLeftDrag.Y) + bottomOutPad;
        }

        #endregion

        #endregion
    }
}
