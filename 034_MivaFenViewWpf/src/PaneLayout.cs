/*
 * Keeps a line annotation's two endpoints in two frames: local to this element, and canvas
 * positions from Canvas.Left/Top. SelectStub, which ListDevice also calls, maps the endpoints into
 * the element and records the margins between the line's box and the element's edges. ReduceDevice
 * and DisposeStore drag one endpoint in canvas space. Each then rebuilds the local points and
 * moves and resizes the element with those margins held fixed.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using MivaFen.View.Annotations;
using MivaFen.Graphics;

namespace MivaFen.View.Wpf
{
	internal class PaneLayout : PartitionScope
	{
		private Point startPoint;
		
		private Point endPoint;
		
		private Point startPosition;
		
		private Point endPosition;
		
		private double leftMargin;
		
		private double rightMargin;
		
		private double topMargin;
		
		private double bottomMargin;
		
		internal PaneLayout( PageEventArgs scope ) : 
				base( scope )
		{
		}
		
		internal Point CleanBitmap
		{
			get
			{
				return startPoint;
			}
		}
		
		internal Point ProcessBookmark
		{
			get
			{
				return endPoint;
			}
		}
		
		internal Point ReplaceAssistant
		{
			get
			{
				return startPosition;
			}
		}
		
		internal Point SplitDirectory
		{
			get
			{
				return endPosition;
			}
		}
		
		/// <summary>
		/// Maps proportionally from the annotation rectangle to the bounds: with Left 100,
		/// rectangle width 200 and bounds width 400, X 150 becomes 400 × 50 / 200 = 100.
		/// </summary>
		private Point ToLocalPoint( PdfVisualLineAnnotation annotation , PdfPoint point , Rect bounds )
		{
			PdfVisualRectangle visualRectangle = annotation.VisualRectangle;
			double x = bounds.Width * ( point.X - visualRectangle.Left ) / visualRectangle.Width;
			double y = bounds.Height * ( point.Y - visualRectangle.Top ) / visualRectangle.Height;
			return new Point( x , y );
		}
		
		internal void SelectStub()
		{
			PdfVisualLineAnnotation pdfVisualLineAnnotation = ( generatorCache as PageEventArgs ).OrderProcess as PdfVisualLineAnnotation;
			System.Windows.Rect bounds = new System.Windows.Rect( 0.0 , 0.0 , Width , Height );
			startPoint = ToLocalPoint( pdfVisualLineAnnotation , pdfVisualLineAnnotation.StartPoint , bounds );
			endPoint = ToLocalPoint( pdfVisualLineAnnotation , pdfVisualLineAnnotation.EndPoint , bounds );
			// Gaps between the line's bounding box and the element's edges; they stay fixed while
			// endpoints are dragged.
			leftMargin = Math.Min( startPoint.X , endPoint.X );
			topMargin = Math.Min( startPoint.Y , endPoint.Y );
			rightMargin = Width - Math.Max( startPoint.X , endPoint.X );
			bottomMargin = Height - Math.Max( startPoint.Y , endPoint.Y );
			double x = System.Windows.Controls.Canvas.GetLeft( this );
			double y = System.Windows.Controls.Canvas.GetTop( this );
			startPosition = new Point( startPoint.X + x , startPoint.Y + y );
			endPosition = new Point( endPoint.X + x , endPoint.Y + y );
		}
		
		protected override void ListDevice()
		{
			SelectStub();
		}
		
		internal void ResolveStream()
		{
		}
		
		/// <summary>
		/// Refreshes the canvas positions after the element itself has moved; the local points are
		/// unchanged.
		/// </summary>
		internal void SaveLine()
		{
			double x = System.Windows.Controls.Canvas.GetLeft( this );
			double y = System.Windows.Controls.Canvas.GetTop( this );
			startPosition = new Point( startPoint.X + x , startPoint.Y + y );
			endPosition = new Point( endPoint.X + x , endPoint.Y + y );
		}
		
		/// <summary>
		/// Moves only the start endpoint by the drag delta, then rebuilds the local points and the
		/// element's bounds.
		/// </summary>
		internal void ReduceDevice( double deltaX , double deltaY )
		{
			startPosition.X = startPosition.X + deltaX;
			startPosition.Y = startPosition.Y + deltaY;
			UpdateLocalPoints();
			UpdateBounds();
		}
		
		internal void DisposeStore( double deltaX , double deltaY )
		{
			endPosition.X = endPosition.X + deltaX;
			endPosition.Y = endPosition.Y + deltaY;
			UpdateLocalPoints();
			UpdateBounds();
		}
		
		/// <summary>
		/// With leftMargin 5, start X 100 and end X 40, minX is 40, so the start becomes local 65
		/// and the end local 5.
		/// </summary>
		private void UpdateLocalPoints()
		{
			double minX = Math.Min( startPosition.X , endPosition.X );
			double minY = Math.Min( startPosition.Y , endPosition.Y );
			startPoint.X = leftMargin + startPosition.X - minX;
			startPoint.Y = topMargin + startPosition.Y - minY;
			endPoint.X = leftMargin + endPosition.X - minX;
			endPoint.Y = topMargin + endPosition.Y - minY;
		}
		
		/// <summary>
		/// The leftmost endpoint sits leftMargin inside the left edge. Continuing the example with
		/// rightMargin 5, the span of 60 gives width 70 and Canvas.Left 40 - 5 = 35.
		/// </summary>
		private void UpdateBounds()
		{
			System.Windows.Controls.Canvas.SetLeft( this , Math.Min( startPosition.X , endPosition.X ) - leftMargin );
			System.Windows.Controls.Canvas.SetTop( this , Math.Min( startPosition.Y , endPosition.Y ) - topMargin );
			Width = leftMargin + Math.Abs( endPosition.X - startPosition.X ) + rightMargin;
			Height = topMargin + Math.Abs( endPosition.Y - startPosition.Y ) + bottomMargin;
		}
	}
}
