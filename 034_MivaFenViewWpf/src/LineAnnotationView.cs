/*
 * Keeps a line annotation's two endpoints in two frames: local points relative to the view's own
 * box, and canvas points that add the view's Canvas.Left and Canvas.Top. InitEndPoints maps the
 * annotation's endpoints into the view size and records margins between the line and each box
 * edge. Dragging an endpoint moves its canvas point, rebuilds the local points and refits the view
 * so those margins stay the same. LinkAnnotationView adds nothing to the base view.
 */
using System;
using System.Linq;
using MivaFen.View.Annotations;
using MivaFen.Graphics;
using System.Windows.Controls;
using System.Windows;

namespace MivaFen.View.Wpf
{
	class LineAnnotationView : AnnotationView
	{
		private Point originalActualStartPoint;
		private Point originalActualEndPoint;
		private Point actualStartPoint;
		private Point actualEndPoint;

		private double left;
		private double top;
		private double right;
		private double bottom;
		internal LineAnnotationView(LineAnnotationElement element)
			: base(element)
		{

		}

		internal Point LocalStartPoint
		{
			get
			{
				return this.originalActualStartPoint;
			}
		}
		internal Point LocalEndPoint
		{
			get 
			{
				return this.originalActualEndPoint;
			}
		}
		internal Point CanvasStartPoint
		{
			get
			{
				return this.actualStartPoint;
			}
		}
		internal Point CanvasEndPoint
		{
			get
			{
				return this.actualEndPoint;
			}
		}

		private Point ToLocalPoint(PdfVisualLineAnnotation annot, PdfPoint point, Rect bounds)
		{
			PdfVisualRectangle vr = annot.VisualRectangle;
			// Maps proportionally into the box. With Left 100, Width 200 and a box 400 wide, X 150
			// gives 400 × 50 / 200 = 100.
			double resizedX = bounds.Width * (point.X - vr.Left) / vr.Width;
			double resizedY = bounds.Height * (point.Y - vr.Top) / vr.Height;
			return new Point(resizedX, resizedY);
		}

		internal void InitEndPoints()
		{
			PdfVisualLineAnnotation annot = (this.item as LineAnnotationElement).VisualAnnotation as PdfVisualLineAnnotation;
			Rect initalRect = new Rect(0, 0, this.Width, this.Height);
			this.originalActualStartPoint = this.ToLocalPoint(annot, annot.StartPoint, initalRect);
			this.originalActualEndPoint = this.ToLocalPoint(annot, annot.EndPoint, initalRect);
			// The margins hold between drags, so FitToEndPoints keeps the same padding around the
			// line as the view resizes.
			this.left = Math.Min(this.originalActualStartPoint.X, this.originalActualEndPoint.X);
			this.top = Math.Min(this.originalActualStartPoint.Y, this.originalActualEndPoint.Y);
			this.right = this.Width - Math.Max(this.originalActualStartPoint.X, this.originalActualEndPoint.X);
			this.bottom = this.Height - Math.Max(this.originalActualStartPoint.Y, this.originalActualEndPoint.Y);
			// If the view has no Canvas.Left or Canvas.Top set, WPF returns NaN and the canvas
			// points become NaN.
			double offsetX = Canvas.GetLeft(this);
			double offsetY = Canvas.GetTop(this);
			this.actualStartPoint = new Point(this.originalActualStartPoint.X + offsetX, this.originalActualStartPoint.Y + offsetY);
			this.actualEndPoint = new Point(this.originalActualEndPoint.X + offsetX, this.originalActualEndPoint.Y + offsetY);
		}

		protected override void OnBoundsUpdated()
		{
			this.InitEndPoints();
		}

		internal void AttachAssembly()
		{
		}

		/// <summary>
		/// Used when the view moves as a whole: the local points stay put and only the canvas
		/// points follow the new offset.
		/// </summary>
		internal void UpdateCanvasEndPoints()
		{
			double offsetX = Canvas.GetLeft(this);
			double offsetY = Canvas.GetTop(this);
			this.actualStartPoint = new Point(this.originalActualStartPoint.X + offsetX, this.originalActualStartPoint.Y + offsetY);
			this.actualEndPoint = new Point(this.originalActualEndPoint.X + offsetX, this.originalActualEndPoint.Y + offsetY);
		}

		internal void MoveStartPoint(double deltaX, double deltaY)
		{
			// The canvas point moves first; the local points and the view box are derived from it,
			// in that order.
			this.actualStartPoint.X += deltaX;
			this.actualStartPoint.Y += deltaY;
			this.UpdateLocalEndPoints();
			this.FitToEndPoints();
		}

		internal void MoveEndPoint(double deltaX, double deltaY)
		{
			this.actualEndPoint.X += deltaX;
			this.actualEndPoint.Y += deltaY;
			this.UpdateLocalEndPoints();
			this.FitToEndPoints();
		}

		private void UpdateLocalEndPoints()
		{
			// Local points are the top and left margins plus each point's offset from the pair's
			// minimum corner. For example, start (50,20), end (150,80) and margins 5,5 give local
			// start (5,5) and end (105,65).
			double minX = Math.Min(this.actualStartPoint.X, this.actualEndPoint.X);
			double minY = Math.Min(this.actualStartPoint.Y, this.actualEndPoint.Y);
			this.originalActualStartPoint.X = this.left + this.actualStartPoint.X - minX;
			this.originalActualStartPoint.Y = this.top + this.actualStartPoint.Y - minY;
			this.originalActualEndPoint.X = this.left + this.actualEndPoint.X - minX;
			this.originalActualEndPoint.Y = this.top + this.actualEndPoint.Y - minY;
		}

		private void FitToEndPoints()
		{
			// The view is placed so that the minimum corner sits one margin inside it, and sized
			// to the endpoint span plus both margins. In the example above, Left becomes 45 and
			// Width becomes 5 + 100 + right.
			Canvas.SetLeft(this, Math.Min(this.actualStartPoint.X, this.actualEndPoint.X) - this.left);
			Canvas.SetTop(this, Math.Min(this.actualStartPoint.Y, this.actualEndPoint.Y) - this.top);
			this.Width = this.left + Math.Abs(this.actualEndPoint.X - this.actualStartPoint.X) + this.right;
			this.Height = this.top + Math.Abs(this.actualEndPoint.Y - this.actualStartPoint.Y) + this.bottom;
		}
	}

	class LinkAnnotationView : AnnotationView
	{
		internal LinkAnnotationView(LinkAnnotationElement element)
			: base(element)
		{

		}

	}
}
