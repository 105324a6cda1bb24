/*
 * Records a freehand ink stroke while the left button is held and turns it into a PdfInkAnnotation
 * when the button is released. ChangeMenu starts the stroke: it stores the page, opens a Graphics
 * on the view and adds the first point. ClosePartition draws each new segment straight onto that
 * Graphics and appends the point. ClearTemplate converts every point to page coordinates, copies
 * the outline pen into the annotation and empties the list. The ring flag and the point list are
 * the shared state, and CloneReference redraws the whole polyline from them.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Collections.Generic;
using System.Windows.Forms;

using MivaFen.View.Forms;
using MivaFen.Actions;
using MivaFen.Annotations;
using MivaFen.Graphics;

namespace MivaFen.View.Win
{
	internal class AssemblyFactory : StubFactory
	{
		/// <summary>
		/// True only between a left-button press on a page and the release; moves and releases do
		/// nothing while it is false.
		/// </summary>
		private bool ring;

		/// <summary>
		/// Screen points of the current stroke, in drawing order; emptied after each release.
		/// </summary>
		private List<Point> lists;

        private RectangleF rectangle;

		private PathVisualAppearance appearance;

		/// <summary>
		/// Opened on press and disposed on release, so it exists only while ring is true.
		/// </summary>
		private Graphics graph;

		internal AssemblyFactory(PdfDocumentView renderer) : base (renderer)
		{
            this.rectangle = new RectangleF();
			this.appearance = renderer.DefaultInkAnnotationAppearance;
			this.lists = new List<Point>();
		}

		/// <summary>
		/// For the left button, true only when the stroke holds one point or exactly two identical
		/// points. For example, [(10,10),(10,10)] gives true and [(10,10),(12,10)] gives false. Any
		/// other button gives true.
		/// </summary>
		internal override bool RegisterResource (Point screenPosition, MouseButtons leftButton)
		{
			if (leftButton == MouseButtons.Left)
			{
				if (this.lists.Count == 1)
				{
					return true;
				}

				if (this.lists.Count == 2)
				{
					if (this.lists[0].X == this.lists[1].X)
					{
						return this.lists[0].Y == this.lists[1].Y;
					}
				}

				return false;
			}

			return true;
		}

        internal override void ChangeMenu(RegistryCollection pageHistory, Point screenPosition, MouseButtons leftButton)
        {
            if (leftButton == MouseButtons.Left)
            {
                if (pageHistory != null)
                {
					this.graph = wrapperMap.CreateGraphics();
					this.ring = true;
                    colorInstance = pageHistory;

					this.lists.Add(screenPosition);
                }
            }
        }

        internal override void ClosePartition(RegistryCollection pageHistory, Point screenPosition, MouseButtons leftButton)
        {
            if (this.ring)
            {
                if (wrapperMap.RestrictAnnotationsToVisiblePageArea)
                {
                    screenPosition = UnregisterConfig(screenPosition);
                }

                if (this.appearance.Outline != null)
                {
                    // Only the newest segment is drawn, from the last stored point to the new
                    // position, before that point is appended.
                    this.graph.DrawLine(this.appearance.Outline, this.lists[this.lists.Count - 1].X, this.lists[this.lists.Count - 1].Y, screenPosition.X, screenPosition.Y);
                }

                this.lists.Add(screenPosition);
            }
        }

        internal override void ClearTemplate(RegistryCollection pageHistory, Point screenPosition, MouseButtons leftButton)
        {
            if (!this.ring)
            {
                return;
            }

            this.ring = false;
			this.graph.Dispose ();

            if (wrapperMap.RestrictAnnotationsToVisiblePageArea)
            {
                screenPosition = UnregisterConfig(screenPosition);
            }

			PdfInkAnnotation inkAnnotation = new PdfInkAnnotation();

            // A single stroke: one inner array holding one page point per recorded screen point.
            PdfPoint[][] points = new PdfPoint[1][];
            points[0] = new PdfPoint[this.lists.Count];

			for (int i = 0; i < this.lists.Count; i++)
			{
				points[0][i] = colorInstance.JoinDevice(this.lists[i].X, this.lists[i].Y);
			}

            inkAnnotation.Points = points;
            Pen outline = this.appearance.Outline;

			if (outline != null)
			{
				inkAnnotation.Ink = new PdfAnnotationBorder();

				inkAnnotation.Ink.Color = new PdfRgbColor(outline.Color.R, outline.Color.G, outline.Color.B);
				inkAnnotation.Ink.Width = outline.Width;

				// A non-solid pen marks the border as dashed, and opacity comes from the pen
				// alpha; for example, A = 128 gives about 0.502.
				if (outline.DashStyle != DashStyle.Solid)
				{
					inkAnnotation.Ink.Style = PdfAnnotationBorderStyle.Dashed;
				}

				inkAnnotation.Ink.DashPattern = PathVisualAppearance.TogglePage(outline);
				inkAnnotation.Opacity = outline.Color.A / 255.0;
			}

			this.CloneTextFile(inkAnnotation);
            // Clearing after the annotation is handed over lets the next press start a fresh
            // stroke.
            this.lists.Clear();
        }

        internal override void CloneReference(Graphics graphics)
        {
            if (this.ring)
            {
                if (this.appearance.Outline != null)
                {
                    for (int i = 0; i < this.lists.Count - 1; i++)
                    {
                        graphics.DrawLine(this.appearance.Outline, this.lists[i].X, this.lists[i].Y, this.lists[i + 1].X, this.lists[i + 1].Y);
                    }
                }
            }
        }
    }
}
