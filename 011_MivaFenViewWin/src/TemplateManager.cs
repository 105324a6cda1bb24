/*
 * Records a freehand stroke on a page and turns it into an ink annotation with the view's default
 * ink appearance. ListPartition opens a Graphics on the view and stores the first point. AddAction
 * draws each new segment straight onto that Graphics and appends the point. HideCommand disposes
 * the Graphics, converts every stored point into one stroke and clears the list; since the point
 * list and Graphics are shared across these calls, they must run in that order.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;

using MivaFen.Graphics;
using MivaFen.Annotations;

using System.Windows.Forms;

namespace MivaFen.View.Win
{
	internal class TemplateManager : Package
	{
		private bool isDrawing = false;
		/// <summary>
		/// Points in view coordinates, in input order; emptied at the end of each stroke.
		/// </summary>
		private List<System.Drawing.Point> points = null;
		private RectangleF tempRect = new System.Drawing.Rectangle();
		private PathVisualAppearance appearance = null;
		/// <summary>
		/// Opened in ListPartition and disposed in HideCommand, so it is usable only between those
		/// calls.
		/// </summary>
		private System.Drawing.Graphics graphics = null;
		
		internal TemplateManager(PdfDocumentView drawer)
				: base(drawer)
		{
			appearance = drawer.DefaultInkAnnotationAppearance;

			points = new List<Point>();
		}

		// certain message types -> no change of scroll
		internal override bool TestNetwork(System.Drawing.Point location, System.Windows.Forms.MouseButtons buttons)
		{
			// Returns false only while the left button is reported and the points are more than a
			// single spot. For example, (5,5),(5,5) gives true, while (5,5),(6,5) gives false.
			if ((buttons == System.Windows.Forms.MouseButtons.Left) && 
				!(this.points.Count == 1 || ((this.points.Count == 2) && (this.points[0].X == this.points[1].X) && (this.points[0].Y == this.points[1].Y))))
			{
				return false;
			}
			else
			{
				return true;
			}
		}

		internal override void ListPartition(ActivatorStream visualPage, System.Drawing.Point location, System.Windows.Forms.MouseButtons buttons)
		{
			if ((buttons == System.Windows.Forms.MouseButtons.Left) && (visualPage != null))
			{
				graphics = handlerHeader.CreateGraphics();

				this.isDrawing = true;

				userDataCache = visualPage;

				this.points.Add(location);
			}
		}

		internal override void AddAction(ActivatorStream visualPage, System.Drawing.Point location, System.Windows.Forms.MouseButtons buttons)
		{
			if (isDrawing)
			{
				if (handlerHeader.RestrictAnnotationsToVisiblePageArea)
				{
					location = BuildPlugin(location);
				}

				if (appearance.Outline != null)
				{
					// Draws from the previously stored point to the new one directly on the view,
					// so only the new segment is painted each time.
					graphics.DrawLine(appearance.Outline, this.points[this.points.Count - 1].X, this.points[this.points.Count - 1].Y, location.X, location.Y);
				}

				this.points.Add(location);
			}
		}

		internal override void HideCommand(ActivatorStream visualPage, System.Drawing.Point location, System.Windows.Forms.MouseButtons buttons)
		{
			if (!isDrawing) { return; }

			isDrawing = false;

			// Disposed here because no more segments are drawn once the stroke ends.
			graphics.Dispose();

			if (handlerHeader.RestrictAnnotationsToVisiblePageArea)
			{
				location = BuildPlugin(location);
			}

			// left button up - make ink
			PdfInkAnnotation annotation = new PdfInkAnnotation();

			// transform into user space
			// fill the (single) array in the ink list - one array per stroke (line)
			PdfPoint[][] arrPoints = new PdfPoint[1][];
			// All points form a single stroke, and each is converted with
			// userDataCache.ResolveSelection.
			arrPoints[0] = new PdfPoint[this.points.Count];

			for (int i = 0; i < this.points.Count; i++)
			{
				arrPoints[0][i] = userDataCache.ResolveSelection(this.points[i].X, this.points[i].Y);
			}

			// set ink points in the annotation
			annotation.Points = arrPoints;

			// draw outline
			Pen outlinePen = appearance.Outline;
			if (outlinePen != null)
			{
				annotation.Ink = new PdfAnnotationBorder();
				annotation.Ink.Color = new PdfRgbColor(outlinePen.Color.R, outlinePen.Color.G, outlinePen.Color.B);
				annotation.Ink.Width = (double)outlinePen.Width;

				if (outlinePen.DashStyle != System.Drawing.Drawing2D.DashStyle.Solid)
				{
					annotation.Ink.Style = PdfAnnotationBorderStyle.Dashed;
				}

				// Dashed is set for any non-solid pen; the dash pattern comes from InsertOutline
				// in every case.
				annotation.Ink.DashPattern = PathVisualAppearance.InsertOutline(outlinePen);

				annotation.Opacity = (double)outlinePen.Color.A / 255.0;
			}

			ClosePartition(annotation);
			// Cleared after ClosePartition, so the next stroke starts from an empty list.
			points.Clear();
		}

		/// <summary>
		/// Redraws the stored polyline while a stroke is in progress; fewer than two points draw
		/// nothing.
		/// </summary>
		internal override void RebuildImage(System.Drawing.Graphics g)
		{
			if (isDrawing)
			{
				if (appearance.Outline != null)
				{
					for (int i = 0; i < this.points.Count - 1; i++)
					{
						g.DrawLine(appearance.Outline, this.points[i].X, this.points[i].Y, this.points[i + 1].X, this.points[i + 1].Y);
					}
				}
			}
		}
	}
}
