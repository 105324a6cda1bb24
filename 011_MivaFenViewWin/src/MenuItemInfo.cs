/*
 * Lets the user click out a polyline, polygon or cloud annotation vertex by vertex, previewing the
 * segment from the last vertex to the cursor. ModeGraph holds vertices relative to the page offset
 * in colorInstance (BuildAspect, UpdateMenu): SplitTreeNode subtracts that offset when adding, and
 * every reader adds it back. The first press stores the first vertex and each release appends the
 * released point. Moves redraw a rubber-band segment, and UpdateMenu turns the list into an
 * annotation of the type given to the constructor, then clears it. A release that ends within
 * closing distance of the first vertex is dropped instead of added.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using MivaFen.Annotations;
using MivaFen.Graphics;

namespace MivaFen.View.Win
{
    internal class MenuItemInfo : StubFactory
    {
        #region Fields

        /// <summary>
        /// Vertices in page-relative pixels; empty means no shape is in progress.
        /// </summary>
        private List<Point> ModeGraph;
        /// <summary>
        /// Last cursor point in view pixels, after Shift-snapping; a release appends it as a
        /// vertex.
        /// </summary>
        private Point LayerCoordinates;
        /// <summary>
        /// Bounding box of the rubber-band segment as last painted, used to erase it on the next
        /// repaint.
        /// </summary>
        private RectangleF JobClassification;
        private PathVisualAppearance DesignAnimation;
        /// <summary>
        /// Selects which annotation class UpdateMenu creates.
        /// </summary>
        private PdfAnnotationType MacRole;

        #endregion Fields

        #region Constructors

        internal MenuItemInfo(PdfDocumentView displayElement, PdfAnnotationType iPage)
            : base(displayElement)
        {
            JobClassification = Rectangle.Empty;
            DesignAnimation = displayElement.DefaultPolylineAnnotationAppearance;
            ModeGraph = new List<Point>();
            MacRole = iPage;
        }

        #endregion Constructors

        #region Private methods

        private void SplitTreeNode(Point wsList)
        {
            // With offset (100,50), a click at (130,80) is stored as (30,30).
            wsList.X = wsList.X - colorInstance.BuildAspect;
            wsList.Y = wsList.Y - colorInstance.UpdateMenu;
            ModeGraph.Add(wsList);
        }

        internal override bool RegisterResource(Point inquiry, MouseButtons select)
        {
            // False for the left button and true for any other.
            return !(select == MouseButtons.Left);
        }

        internal override void ChangeMenu(RegistryCollection windowScaler, Point inquiry, MouseButtons select)
        {
            if (select == MouseButtons.Left)
            {
                if (windowScaler != null)
                {
                    // Only the press that starts a shape adds a vertex; later vertices come from
                    // releases.
                    if (ModeGraph.Count == 0)
                    {
                        colorInstance = windowScaler;
                        SplitTreeNode(inquiry);
                    }
                }
            }
        }

        internal override void ClosePartition(RegistryCollection windowScaler, Point inquiry, MouseButtons select)
        {
            if (ModeGraph.Count > 0)
            {
                if (wrapperMap.RestrictAnnotationsToVisiblePageArea)
                {
                    inquiry = UnregisterConfig(inquiry);
                }
                UncheckOptions(windowScaler, inquiry, true);
            }
        }

        internal override void ClearTemplate(RegistryCollection windowScaler, Point inquiry, MouseButtons select)
        {
            if (ModeGraph.Count == 0)
            {
                return;
            }

            if (wrapperMap.RestrictAnnotationsToVisiblePageArea)
            {
                inquiry = UnregisterConfig(inquiry);
            }
            // whole=true keeps the segment just placed drawn on the view.
            UncheckOptions(windowScaler, inquiry, true);
            // Appends the possibly snapped point rather than the raw release point.
            SplitTreeNode(LayerCoordinates);

            // A release close to the first vertex, including a click without drag right after the
            // first press, is removed again.
            if (TestSolution())
            {
                ModeGraph.RemoveAt(ModeGraph.Count - 1);
            }
        }

        internal override void UpdateMenu(RegistryCollection windowScaler, Point inquiry, MouseButtons select)
        {
            if (ModeGraph.Count > 0)
            {
                PdfPolylineAnnotation mac = null;

                switch (MacRole)
                {
                    case PdfAnnotationType.Polyline:
                        mac = new PdfPolylineAnnotation();
                        break;
                    case PdfAnnotationType.Polygon:
                        mac = new PdfPolygonAnnotation();
                        break;
                    case PdfAnnotationType.Cloud:
                        mac = new PdfCloudPolygonAnnotation();
                        break;
                }

                // For closed shapes, a last vertex next to the first only repeats it and is
                // dropped. An open polyline keeps it.
                if (MacRole != PdfAnnotationType.Polyline)
                {
                    if (TestSolution())
                    {
                        ModeGraph.RemoveAt(ModeGraph.Count - 1);
                    }
                }

                // Orientation is fixed before the points are converted, so every shape is stored
                // with the same winding.
                DeleteContext();

                PdfPoint[] twainDevice = new PdfPoint[ModeGraph.Count];
                for (int i = 0; i < ModeGraph.Count; i++)
                {
                    // The page offset removed by SplitTreeNode is added back before JoinDevice
                    // converts to PDF points.
                    twainDevice[i] = colorInstance.JoinDevice(ModeGraph[i].X + colorInstance.BuildAspect, ModeGraph[i].Y + colorInstance.UpdateMenu);
                }

                mac.Points = twainDevice;

                SolidBrush Consumers = DesignAnimation.Fill;
                if (Consumers != null)
                {
                    mac.InteriorColor = new PdfRgbColor(Consumers.Color.R, Consumers.Color.G, Consumers.Color.B);
                    if (Consumers.Color.A < 255)
                    {
                        mac.Opacity = Consumers.Color.A / (double)255;
                    }
                }

                Pen IDListType = DesignAnimation.Outline;

                if (IDListType != null)
                {
                    mac.Border = new PdfAnnotationBorder();
                    mac.Border.Color = new PdfRgbColor(IDListType.Color.R, IDListType.Color.G, IDListType.Color.B);
                    mac.Border.Width = IDListType.Width;
                    if (IDListType.DashStyle != DashStyle.Solid)
                    {
                        mac.Border.Style = PdfAnnotationBorderStyle.Dashed;
                    }
                    mac.Border.DashPattern = PathVisualAppearance.TogglePage(IDListType);
                    // With an outline present, the pen's alpha replaces any opacity taken from the
                    // fill.
                    mac.Opacity = IDListType.Color.A / (double)255;
                }

                CloneTextFile(mac);
            }

            // Cleared even when there were no vertices, so the next press starts a new shape.
            ModeGraph.Clear();
        }

        private bool TestSolution()
        {
            // Needs at least one vertex. With one vertex, it is compared with itself and the
            // distance is 0.
            Point Cohort = ModeGraph[0];
            Point first = ModeGraph[ModeGraph.Count - 1];

            double Artwork = Math.Sqrt((double)((first.X - Cohort.X) * (first.X - Cohort.X) + (first.Y - Cohort.Y) * (first.Y - Cohort.Y)));

            // The closing distance is the outline width, or 2 pixels without an outline. First
            // (10,10) and last (11,11) are about 1.41 apart, which is under 2, so the result is
            // true.
            double Types = DesignAnimation.Outline != null ? DesignAnimation.Outline.Width : 2;

            return (Artwork < Types);
        }

        private void DeleteContext()
        {
            // test for simple case counter-clockwise
            int pulsePoint = 0;
            // Sums (x_i − x_prev)·(y_i + y_prev) over every edge, including the closing edge from
            // the last vertex. Triangle (0,0),(10,0),(0,10) sums 0 + 0 − 100 = −100 and is kept;
            // the reverse order sums +100.
            for (int i = 0; i < ModeGraph.Count; i++)
            {
                Point chkpt = (i == 0 ? ModeGraph[ModeGraph.Count - 1] : ModeGraph[i - 1]);
                pulsePoint += (ModeGraph[i].X - chkpt.X) * (ModeGraph[i].Y + chkpt.Y);
            }

            // A positive sum is reversed, so each outline leaves with a non-positive sum. An empty
            // list sums 0 and is left alone.
            if (pulsePoint > 0)
            {
                ModeGraph.Reverse();
            }
        }

        private void UncheckOptions(RegistryCollection windowScaler, Point inquiry, bool whole)
        {
            LayerCoordinates = inquiry;
            // The last vertex, shifted back into view pixels, is the anchor for snapping and for
            // the segment's box.
            Point pt = ModeGraph[ModeGraph.Count - 1];
            pt.X = pt.X + colorInstance.BuildAspect;
            pt.Y = pt.Y + colorInstance.UpdateMenu;

            if (Control.ModifierKeys.HasFlag(Keys.Shift))
            {
                int ConstrainX = Math.Sign(LayerCoordinates.X - pt.X);
                int ConstrainY = Math.Sign(LayerCoordinates.Y - pt.Y);
                int xDist = Math.Abs(LayerCoordinates.X - pt.X);
                int yDist = Math.Abs(LayerCoordinates.Y - pt.Y);

                if (xDist != 0 && yDist != 0)
                {
                    // The cast avoids integer division: 3/10 would be 0 as ints, but is 0.3 as
                    // double.
                    if ((double)xDist / yDist < Math.Tan(0.39269908169872414))
                    {
                        LayerCoordinates.X = pt.X;
                    }
                    else if ((double)xDist / yDist > Math.Tan(1.1780972450961724))
                    {
                        LayerCoordinates.Y = pt.Y;
                    }
                    else
                    {
                        // Uses the larger distance on both axes for an exact diagonal from the
                        // last vertex.
                        int avg = Math.Max(xDist, yDist);
                        LayerCoordinates.X = pt.X + ConstrainX * avg;
                        LayerCoordinates.Y = pt.Y + ConstrainY * avg;
                    }

                    if (wrapperMap.RestrictAnnotationsToVisiblePageArea)
                    {
                        LayerCoordinates = UnregisterConfig(LayerCoordinates);
                    }
                }
            }

            // The cursor point is appended only for the preview so CloneReference draws the
            // rubber-band segment; it is removed again at the end.
            SplitTreeNode(LayerCoordinates);

            float xLeft = pt.X;
            float widthValid = LayerCoordinates.X - pt.X;
            if (widthValid < 0.0f)
            {
                xLeft = LayerCoordinates.X;
                widthValid = -widthValid;
            }
            float yTop = pt.Y;
            float heightArg = LayerCoordinates.Y - pt.Y;
            if (heightArg < 0.0f)
            {
                yTop = LayerCoordinates.Y;
                heightArg = -heightArg;
            }
            // The box spans only the last vertex and the cursor. Earlier segments are outside it
            // and are not repainted.
            RectangleF touched = new RectangleF(xLeft, yTop, widthValid, heightArg);

            if (JobClassification != RectangleF.Empty)
            {
                if (!JobClassification.Contains(touched))
                {
                    JobClassification = RectangleF.Union(JobClassification, touched);
                }
            }
            else
            {
                JobClassification = touched;
            }

            int trevOffset = 0;

            if (DesignAnimation.Outline != null)
            {
                // Outline width plus margin, truncated: width 3 gives (int)8.5 = 8.
                trevOffset = (int)(DesignAnimation.Outline.Width + 5.5);
            }

            int bitmapWidth = Math.Max(1, (int)(JobClassification.Width + 2 * trevOffset + 0.5));
            int BitmapHeight = Math.Max(1, (int)(JobClassification.Height + 2 * trevOffset + 0.5));

            using (Bitmap spel = new Bitmap(bitmapWidth, BitmapHeight, System.Drawing.Imaging.PixelFormat.Format32bppArgb))
            {
                using (System.Drawing.Graphics paddingZoom = System.Drawing.Graphics.FromImage(spel))
                {
                    paddingZoom.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                    // Rounded padded origin shared by the translate, ChangeGroup and the blit.
                    paddingZoom.TranslateTransform(-(int)(JobClassification.X - trevOffset + 0.5), -(int)(JobClassification.Y - trevOffset + 0.5));
                    wrapperMap.ChangeGroup(paddingZoom, new Rectangle((int)(JobClassification.X - trevOffset + 0.5), (int)(JobClassification.Y - trevOffset + 0.5), bitmapWidth, BitmapHeight), false, null);

                    if (whole)
                    {
                        CloneReference(paddingZoom);
                    }
                }
                using (System.Drawing.Graphics mergeXml = wrapperMap.CreateGraphics())
                {
                    mergeXml.DrawImageUnscaled(spel, (int)(JobClassification.X - trevOffset + 0.5), (int)(JobClassification.Y - trevOffset + 0.5));
                }
            }

            // Keeps only the current segment's box for the next union.
            JobClassification.X = xLeft;
            JobClassification.Y = yTop;
            JobClassification.Width = widthValid;
            JobClassification.Height = heightArg;

            // Removes the temporary cursor point appended above.
            ModeGraph.RemoveAt(ModeGraph.Count - 1);
        }

        internal override void CloneReference(System.Drawing.Graphics hook)
        {
            using (GraphicsPath de = new GraphicsPath())
            {
                // Joins consecutive vertices into Count − 1 segments; with fewer than two vertices
                // the path is empty. The path is never closed back to the first vertex.
                for (int i = 0; i < ModeGraph.Count - 1; i++)
                {
                    de.AddLine(colorInstance.BuildAspect + ModeGraph[i].X, colorInstance.UpdateMenu + ModeGraph[i].Y, colorInstance.BuildAspect + ModeGraph[i + 1].X, colorInstance.UpdateMenu + ModeGraph[i + 1].Y);
                }
                // Nothing is drawn when the appearance has no outline pen.
                if (DesignAnimation.Outline != null)
                {
                    hook.DrawPath(DesignAnimation.Outline, de);
                }
            }
        }

        #endregion Internal methods
    }
}
