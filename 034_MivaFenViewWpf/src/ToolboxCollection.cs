/*
 * Keeps the two endpoints of a line annotation in step with a control placed on a WPF Canvas.
 * DeployCondition, which IncreaseNode also runs, converts the start and end points from page units
 * into control-local points. It also records the margins between the line and the control's edges
 * and adds the control's Canvas offset to get canvas points. FormatConfig and AllocateTeltanex
 * each move one endpoint in canvas units, then recompute the local points and reposition and
 * resize the control so the margins stay the same. UpdateDomain refreshes the canvas points after
 * the control itself moves.
 */
using System;
using System.Linq;
using System.Windows;
using MivaFen.Graphics;
using MivaFen.View.Annotations;
using MivaFen.Wpf;

namespace MivaFen.View.Wpf
{
	internal class ToolboxCollection : XmlFileQueue
	{
		private Point localPoint1;
		private Point localPoint2;
		private Point startPoint;
		private Point endPoint;
		private double leftMargin;
		private double rightMargin;
		private double topMargin;
		private double bottomMargin;

		internal ToolboxCollection(OptionsLoader owner) : base(owner)
		{

		}

		internal Point ViewConnection => this.localPoint1;

		internal Point RebuildStream => this.localPoint2;

		internal Point ResolveStore => this.startPoint;

		internal Point DisconnectToolbar => this.endPoint;

		private Point ToLocalPoint(PdfVisualLineAnnotation annotation, PdfPoint point, Rect bounds)
		{
			PdfVisualRectangle rectangle = annotation.VisualRectangle;

			// Scales from the annotation rectangle to the control's size. With Left 100, Width 50
			// and a control 200 wide, a point at X 110 maps to 200 * 10 / 50 = 40.
			double x = bounds.Width * (point.X - rectangle.Left) / rectangle.Width;
			double y = bounds.Height * (point.Y - rectangle.Top) / rectangle.Height;

			return new Point(x, y);
		}

		internal void DeployCondition()
		{
			// The inherited owner field must hold an OptionsLoader whose annotation is a line, or
			// these casts throw.
			PdfVisualLineAnnotation lineAnnotation = (PdfVisualLineAnnotation)((OptionsLoader)this.pathDisposed).JoinBitmap;
			Rect bounds = new Rect(0, 0, this.Width, this.Height);

			this.localPoint1 = this.ToLocalPoint(lineAnnotation, lineAnnotation.StartPoint, bounds);
			this.localPoint2 = this.ToLocalPoint(lineAnnotation, lineAnnotation.EndPoint, bounds);

			// The margins are the gaps between the line's bounding box and the control's edges.
			// Later moves keep them fixed.
			this.leftMargin = Math.Min(this.localPoint1.X, this.localPoint2.X);
			this.topMargin = Math.Min(this.localPoint1.Y, this.localPoint2.Y);

			this.rightMargin = this.Width - Math.Max(this.localPoint1.X, this.localPoint2.X);
			this.bottomMargin = this.Height - Math.Max(this.localPoint1.Y, this.localPoint2.Y);

			double left = System.Windows.Controls.Canvas.GetLeft(this);
			double top = System.Windows.Controls.Canvas.GetTop(this);

			this.startPoint = new Point(this.localPoint1.X + left, this.localPoint1.Y + top);
			this.endPoint = new Point(this.localPoint2.X + left, this.localPoint2.Y + top);
		}

		protected override void IncreaseNode()
		{
			this.DeployCondition();
		}

		internal void CheckStore()
		{

		}

		internal void UpdateDomain()
		{
			double left = System.Windows.Controls.Canvas.GetLeft(this);
			double top = System.Windows.Controls.Canvas.GetTop(this);

			this.startPoint = new Point(this.localPoint1.X + left, this.localPoint1.Y + top);
			this.endPoint = new Point(this.localPoint2.X + left, this.localPoint2.Y + top);
		}

		internal void FormatConfig(double deltaX, double deltaY)
		{
			this.startPoint.X += deltaX;
			this.startPoint.Y += deltaY;

			this.UpdateLocalPoints();
			this.UpdateBounds();

		}

		internal void AllocateTeltanex(double deltaX, double deltaY)
		{
			this.endPoint.X += deltaX;
			this.endPoint.Y += deltaY;

			this.UpdateLocalPoints();
			this.UpdateBounds();
		}

		private void UpdateLocalPoints()
		{
			// Rebuilds the local points relative to the line's new top-left corner, offset by the
			// saved left and top margins.
			double left = Math.Min(this.startPoint.X, this.endPoint.X);
			double top = Math.Min(this.startPoint.Y, this.endPoint.Y);

			this.localPoint1.X = this.leftMargin + this.startPoint.X - left;
			this.localPoint1.Y = this.topMargin + this.startPoint.Y - top;
			this.localPoint2.X = this.leftMargin + this.endPoint.X - left;
			this.localPoint2.Y = this.topMargin + this.endPoint.Y - top;
		}

		private void UpdateBounds()
		{
			System.Windows.Controls.Canvas.SetLeft(this, Math.Min(this.startPoint.X, this.endPoint.X) - this.leftMargin);
			System.Windows.Controls.Canvas.SetTop(this, Math.Min(this.startPoint.Y, this.endPoint.Y) - this.topMargin);

			// The size is the margins plus the line's extent. With a left margin of 5, a right
			// margin of 5, start X 100 and end X 160, the width is 70 and Left is 95.
			this.Width = this.leftMargin + Math.Abs(this.endPoint.X - this.startPoint.X) + this.rightMargin;
			this.Height = this.topMargin + Math.Abs(this.endPoint.Y - this.startPoint.Y) + this.bottomMargin;
		}
	}
}
