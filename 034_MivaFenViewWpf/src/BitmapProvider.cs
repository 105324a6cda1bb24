namespace MivaFen.View.Wpf {
	using System;
	using System.Windows;
	using MivaFen.View.Annotations;
	using MivaFen.Graphics;
	using System.Windows.Controls;

/// <summary>
/// Represents image process for Line annotation.
/// </summary>
internal class BitmapProvider : FileAttribute
{
	#region Constructors

	/// <summary>
	/// Initializes a new instance for the specified line annotation process.
	/// </summary>
	/// <param name="process">The line annotation process.</param>
	internal BitmapProvider(DeviceDictionary process) : base(process)
	{
	}

	#endregion

	#region Public members

	/// <summary>
	/// Gets line start point within the control.
	/// </summary>
	internal Point ExitDevice
	{
		get
		{
			return startPoint;
		}
	}

	/// <summary>
	/// Gets line end point within the control.
	/// </summary>
	internal Point PublishDomain
	{
		get
		{
			return endPoint;
		}
	}

	/// <summary>
	/// Gets line start point on the canvas.
	/// </summary>
	internal Point ReduceComponent
	{
		get
		{
			return canvasStartPoint;
		}
	}

	/// <summary>
	/// Gets line end point on the canvas.
	/// </summary>
	internal Point ViewBookmark
	{
		get
		{
			return canvasEndPoint;
		}
	}

	#endregion

	#region Private methods

	private Point DpScaledLineVisualPoint(PdfVisualLineAnnotation annotation, PdfPoint point, Rect dockingRectangle)
	{
		PdfVisualRectangle visRect = annotation.VisualRectangle;

		// Maps a point from the annotation's visual rectangle onto the control, e.g. X 50 in a
		// rectangle 100 wide on a 200-wide control gives 100. Zero width or height gives infinity
		// or NaN.
		double x = dockingRectangle.Width * (point.X - visRect.Left) / visRect.Width;
		double y = dockingRectangle.Height * (point.Y - visRect.Top) / visRect.Height;

		return new Point(x, y);
	}

	#endregion

	#region Protected methods

	/// <summary>
	/// Updates margin and vertexes.
	/// </summary>
	internal void CheckMenu()
	{
		PdfVisualLineAnnotation annotation = (valuesDisposed as DeviceDictionary).OpenBitmap as PdfVisualLineAnnotation;

		Rect dockingRectangle = new Rect(0, 0, this.Width, this.Height);

		startPoint = DpScaledLineVisualPoint(annotation, annotation.StartPoint, dockingRectangle);
		endPoint = DpScaledLineVisualPoint(annotation, annotation.EndPoint, dockingRectangle);

		// The margins keep the space between the line and the control edges, such as room for
		// arrow heads. Dragging keeps them so the control resizes around the moved points.
		leftMargin = Math.Min(startPoint.X, endPoint.X);
		topMargin = Math.Min(startPoint.Y, endPoint.Y);
		rightMargin = this.Width - Math.Max(startPoint.X, endPoint.X);
		bottomMargin = this.Height - Math.Max(startPoint.Y, endPoint.Y);

		double left = Canvas.GetLeft(this);
		double top = Canvas.GetTop(this);

		// Canvas points are control-relative points plus the control's canvas offset; call this
		// again after the control moves.
		canvasStartPoint = new Point(startPoint.X + left, startPoint.Y + top);
		canvasEndPoint = new Point(endPoint.X + left, endPoint.Y + top);
	}

	/// <summary>
	/// Updates this instance.
	/// </summary>
	protected override void EditSolution()
	{
		CheckMenu();
	}

	#endregion

	#region Internal methods

	internal void ShowForm()
	{
	}

	/// <summary>
	/// Updates the canvas positions of the line points.
	/// </summary>
	internal void RebuildForm()
	{
		double left = Canvas.GetLeft(this);
		double top = Canvas.GetTop(this);

		canvasStartPoint = new Point(startPoint.X + left, startPoint.Y + top);
		canvasEndPoint = new Point(endPoint.X + left, endPoint.Y + top);
	}

	/// <summary>
	/// Moves the line start point by the specified delta.
	/// </summary>
	/// <param name="deltaX">The delta X.</param>
	/// <param name="deltaY">The delta Y.</param>
	internal void BuildDialog(double deltaX, double deltaY)
	{
		canvasStartPoint.X = canvasStartPoint.X + deltaX;
		canvasStartPoint.Y = canvasStartPoint.Y + deltaY;

		// Vertexes must be recomputed before the bounds are, since both read the canvas points and
		// the margins, not the old control size.
		UpdateVertexes();
		UpdateBounds();
	}

	/// <summary>
	/// Moves the line end point by the specified delta.
	/// </summary>
	/// <param name="deltaX">The delta X.</param>
	/// <param name="deltaY">The delta Y.</param>
	internal void DisconnectPlugin(double deltaX, double deltaY)
	{
		canvasEndPoint.X = canvasEndPoint.X + deltaX;
		canvasEndPoint.Y = canvasEndPoint.Y + deltaY;

		UpdateVertexes();
		UpdateBounds();
	}

	#endregion

	#region Private methods

	private void UpdateVertexes()
	{
		double minX = Math.Min(canvasStartPoint.X, canvasEndPoint.X);
		double minY = Math.Min(canvasStartPoint.Y, canvasEndPoint.Y);

		// The smaller coordinate sits at the left or top margin, so a point dragged past the other
		// end swaps sides without a negative offset.
		startPoint.X = leftMargin + canvasStartPoint.X - minX;
		startPoint.Y = topMargin + canvasStartPoint.Y - minY;

		endPoint.X = leftMargin + canvasEndPoint.X - minX;
		endPoint.Y = topMargin + canvasEndPoint.Y - minY;
	}

	private void UpdateBounds()
	{
		Canvas.SetLeft(this, Math.Min(canvasStartPoint.X, canvasEndPoint.X) - leftMargin);
		Canvas.SetTop(this, Math.Min(canvasStartPoint.Y, canvasEndPoint.Y) - topMargin);
		// Width is the line span plus both margins, so it never shrinks below the margins.
		this.Width = leftMargin + Math.Abs(canvasEndPoint.X - canvasStartPoint.X) + rightMargin;
		this.Height = topMargin + Math.Abs(canvasEndPoint.Y - canvasStartPoint.Y) + bottomMargin;
	}

	#endregion

	#region Privates / internals

	private Point startPoint;

	private Point endPoint;

	private Point canvasStartPoint;

	private Point canvasEndPoint;

	private double leftMargin;

	private double rightMargin;

	private double topMargin;

	private double bottomMargin;

	#endregion
}
}
