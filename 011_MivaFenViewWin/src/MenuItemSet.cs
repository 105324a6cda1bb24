/*
 * Draws a line annotation by dragging between two points, either creating a new PdfLineAnnotation
 * or moving one end of an existing one. generatorLength decides the mode. When it is null,
 * LoadOutline records the press as both endpoints and ExitTeltanex builds a new annotation. When
 * it is set, ConnectCondition must supply the endpoints first, and ExitTeltanex writes the moved
 * points back into generatorLength.BatchBuildFunction.Annotation and calls ProcessBuilder.
 * ConnectMethod and ExitTeltanex pass each point to RebuildGroup, which snaps to 45-degree steps
 * while Shift is held and repaints a padded off-screen region.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace MivaFen.View.Win
{
    internal class MenuItemSet : ImageContext
    {
        private bool nodeDisposed;
        private PointF rootVariable;
        private PointF lockEnabled;
        /// <summary>
        /// Holds the float bounds of the line after each RebuildGroup. It is widened during the
        /// call to also cover the previous frame.
        /// </summary>
        private RectangleF nextLog;
        private PathVisualAppearance lastTimer;
        /// <summary>
        /// True when ConnectCondition received mode 1. ExitTeltanex uses it to restore the original
        /// begin/end order.
        /// </summary>
        private bool rootContainer;

        /// <summary>
        /// When a ToolbarAttribute is given, its ExitTeltanex flag is cleared here and set back to
        /// true only when ExitTeltanex finishes an edit.
        /// </summary>
        internal MenuItemSet(PdfDocumentView nodeDisposed, ToolbarAttribute rootVariable)
            : base(nodeDisposed)
        {
            this.nextLog = new Rectangle();

            this.lastTimer = nodeDisposed.DefaultLineAnnotationAppearance;

            this.generatorLength = rootVariable;

            if (rootVariable != null)
            {
                rootVariable.ExitTeltanex = false;
            }
        }

        /// <summary>
        /// Returns true for non-left buttons. For the left button it returns true only while both
        /// endpoints are equal.
        /// </summary>
        internal override bool DeleteProcess(Point nodeDisposed, MouseButtons rootVariable)
        {
            if (rootVariable == MouseButtons.Left)
            {
                if (this.rootVariable.X == lockEnabled.X && this.rootVariable.Y == lockEnabled.Y)
                {
                    return true;
                }

                return false;
            }
            return true;
        }

        /// <summary>
        /// Expects an object[] holding an int mode and a PointF[] with at least two points; any
        /// other shape throws on the casts or the indexing. The end that stays put goes into
        /// rootVariable and the moving end into lockEnabled, because RebuildGroup overwrites
        /// lockEnabled with each new point. Mode 1 makes points[1] the moving end; any other value
        /// makes points[0] the moving end.
        /// </summary>
        internal override void ConnectCondition(object nodeDisposed)
        {
            object[] items = (object[])nodeDisposed;

            this.rootContainer = (int)items[0] == 1;

            PointF[] points = (PointF[])items[1];

            if (this.rootContainer)
            {
                this.rootVariable = points[0];

                this.lockEnabled = points[1];
            }
            else
            {
                this.rootVariable = points[1];

                this.lockEnabled = points[0];
            }
        }

        internal override void LoadOutline(VectorSet nodeDisposed, Point rootVariable, MouseButtons lockEnabled)
        {
            if (lockEnabled == MouseButtons.Left)
            {
                if (nodeDisposed != null)
                {
                    this.nodeDisposed = true;

                    this.previousGenerator = nodeDisposed;

                    // In edit mode the endpoints set by ConnectCondition are kept, so the drag
                    // moves one end of the existing line instead of starting a new line.
                    if (this.generatorLength == null)
                    {
                        this.rootVariable = rootVariable;

                        this.lockEnabled = rootVariable;
                    }
                }
            }
        }

        internal override void ConnectMethod(VectorSet nodeDisposed, Point rootVariable, MouseButtons lockEnabled)
        {
            if (this.nodeDisposed)
            {
                if (this.colorID.RestrictAnnotationsToVisiblePageArea)
                {
                    rootVariable = this.DeleteConfig(rootVariable);
                }

                this.RebuildGroup(nodeDisposed, rootVariable, true);
            }
        }

        internal override void ExitTeltanex(VectorSet nodeDisposed, Point rootVariable, MouseButtons lockEnabled)
        {
            if (!this.nodeDisposed)
            {
                return;
            }

            this.nodeDisposed = false;

            if (this.colorID.RestrictAnnotationsToVisiblePageArea)
            {
                rootVariable = this.DeleteConfig(rootVariable);
            }

            this.RebuildGroup(this.previousGenerator, rootVariable, false);

            if (this.generatorLength == null)
            {
                MivaFen.Annotations.PdfLineAnnotation annotation = new MivaFen.Annotations.PdfLineAnnotation();

                // Both endpoints go through the page's DeleteStore before SetPoints, the same
                // mapping used in the edit branch below.
                annotation.SetPoints(this.previousGenerator.DeleteStore(this.rootVariable.X, this.rootVariable.Y), this.previousGenerator.DeleteStore(this.lockEnabled.X, this.lockEnabled.Y));

                SolidBrush fill = this.lastTimer.Fill;

                if (fill != null)
                {
                    annotation.InteriorColor = new MivaFen.Graphics.PdfRgbColor(fill.Color.R, fill.Color.G, fill.Color.B);

                    // Opacity is taken from the fill only when the fill is partly transparent. For
                    // example, alpha 128 gives about 0.502.
                    if (fill.Color.A < 255)
                    {
                        annotation.Opacity = fill.Color.A / 255.0;
                    }
                }

                Pen outline = this.lastTimer.Outline;

                if (outline != null)
                {
                    annotation.Line = new MivaFen.Annotations.PdfAnnotationBorder();

                    annotation.Line.Color = new MivaFen.Graphics.PdfRgbColor(outline.Color.R, outline.Color.G, outline.Color.B);

                    annotation.Line.Width = outline.Width;

                    if (outline.DashStyle != DashStyle.Solid)
                    {
                        annotation.Line.Style = MivaFen.Annotations.PdfAnnotationBorderStyle.Dashed;
                    }

                    annotation.Line.DashPattern = PathVisualAppearance.SaveNetwork(outline);

                    // When an outline exists, its alpha overwrites any opacity taken from the
                    // fill, even when that alpha is 255.
                    annotation.Opacity = outline.Color.A / 255.0;
                }

                this.GenerateNode(annotation);
            }
            else
            {
                this.generatorLength.ExitTeltanex = true;

                MivaFen.Graphics.PdfPoint begin;

                MivaFen.Graphics.PdfPoint end;

                // rootContainer restores the order that ConnectCondition received. begin therefore
                // stays the annotation's first point, even though the dragged end was kept in
                // lockEnabled.
                if (this.rootContainer)
                {
                    begin = this.previousGenerator.DeleteStore(this.rootVariable.X, this.rootVariable.Y);

                    end = this.previousGenerator.DeleteStore(this.lockEnabled.X, this.lockEnabled.Y);
                }
                else
                {
                    begin = this.previousGenerator.DeleteStore(this.lockEnabled.X, this.lockEnabled.Y);

                    end = this.previousGenerator.DeleteStore(this.rootVariable.X, this.rootVariable.Y);
                }

                (this.generatorLength.BatchBuildFunction.Annotation as MivaFen.Annotations.PdfLineAnnotation).SetPoints(begin, end);

                this.generatorLength.BatchBuildFunction.ClearAspect = true;

                this.generatorLength.ProcessBuilder(this.colorID.Zoom, this.colorID.LoadSymbol);
            }

            this.rootVariable = PointF.Empty;
        }

        private void RebuildGroup(VectorSet nodeDisposed, Point rootVariable, bool lockEnabled)
        {
            this.lockEnabled = rootVariable;

            // With Shift held, the end is snapped around the start using the ratio fX/fY. Below
            // tan 22.5° (about 0.414) the line becomes vertical, and above tan 67.5° (about 2.414)
            // it becomes horizontal. Anything in between becomes a 45° diagonal of length max(fX,
            // fY). Example: start (0,0) and end (100,90) give a ratio of 1.11, so the end becomes
            // (100,100). A zero fX or fY is already axis-aligned and is left unchanged.
            if ((Control.ModifierKeys).HasFlag(Keys.Shift))
            {
                int signX = Math.Sign(this.lockEnabled.X - this.rootVariable.X);

                int signY = Math.Sign(this.lockEnabled.Y - this.rootVariable.Y);

                float fX = Math.Abs(this.lockEnabled.X - this.rootVariable.X);

                float fY = Math.Abs(this.lockEnabled.Y - this.rootVariable.Y);

                if (fX != 0 && fY != 0)
                {
                    if (fX / fY < Math.Tan(22.5 / 180 * Math.PI))
                    {
                        this.lockEnabled.X = this.rootVariable.X;
                    }
                    else if (fX / fY > Math.Tan(67.5 / 180 * Math.PI))
                    {
                        this.lockEnabled.Y = this.rootVariable.Y;
                    }
                    else
                    {
                        float length = Math.Max(fX, fY);

                        this.lockEnabled.X = this.rootVariable.X + (signX * length);

                        this.lockEnabled.Y = this.rootVariable.Y + (signY * length);
                    }

                    // Snapping can move the end past the point DeleteConfig allowed, so the
                    // snapped end is restricted again.
                    if (this.colorID.RestrictAnnotationsToVisiblePageArea)
                    {
                        this.lockEnabled = this.DeleteConfig(this.lockEnabled);
                    }
                }
            }

            float x = this.rootVariable.X;

            float width = this.lockEnabled.X - this.rootVariable.X;

            if (width < 0)
            {
                x = this.lockEnabled.X;

                width = -width;
            }

            float y = this.rootVariable.Y;

            float height = this.lockEnabled.Y - this.rootVariable.Y;

            if (height < 0)
            {
                y = this.lockEnabled.Y;

                height = -height;
            }

            RectangleF rectangle = new RectangleF(x, y, width, height);

            if (!this.nextLog.IsEmpty)
            {
                if (!this.nextLog.Contains(rectangle))
                {
                    this.nextLog = RectangleF.Union(this.nextLog, rectangle);
                }
            }

            int minPadding = 0;

            if (lastTimer.Outline != null)
            {
                minPadding = (int)(lastTimer.Outline.Width + 5.5);
            }

            // Size and origin are rounded with +0.5 so the float bounds land on whole pixels. The
            // same rounded origin is used for the translation, the BatchBuildView area and the
            // final copy, so all three line up.
            int bitmapWidth = (int)(this.nextLog.Width + (2 * minPadding) + 0.5);

            int bitmapHeight = (int)(this.nextLog.Height + (2 * minPadding) + 0.5);

            using (Bitmap channel = new Bitmap(bitmapWidth, bitmapHeight, System.Drawing.Imaging.PixelFormat.Format32bppArgb))
            {
                using (System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(channel))
                {
                    // Antialiasing is set before rendering, so it applies to both BatchBuildView
                    // and the preview line.
                    g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;

                    g.TranslateTransform(-(int)(this.nextLog.X - minPadding + 0.5), -(int)(this.nextLog.Y - minPadding + 0.5));

                    this.colorID.BatchBuildView(g, new Rectangle((int)(this.nextLog.X - minPadding + 0.5), (int)(this.nextLog.Y - minPadding + 0.5), bitmapWidth, bitmapHeight), false, null);

                    if (lockEnabled)
                    {
                        this.ToggleMenuItem(g);
                    }
                }

                using (System.Drawing.Graphics g = colorID.CreateGraphics())
                {
                    g.DrawImageUnscaled(channel, (int)(this.nextLog.X - minPadding + 0.5), (int)(this.nextLog.Y - minPadding + 0.5));
                }
            }

            // nextLog is reset to the current frame's bounds only, ready for the next union.
            this.nextLog.X = x;

            this.nextLog.Y = y;

            this.nextLog.Width = width;

            this.nextLog.Height = height;
        }

        /// <summary>
        /// Draws the preview line while a drag is active. In edit mode it also marks both endpoints
        /// with NavigateToolbox, using the selection appearance. That appearance's ExitGroup
        /// temporarily holds the brush from ClearAspect and is set back to null before the using
        /// block disposes the brush, so the appearance never keeps a disposed brush.
        /// </summary>
        internal override void ToggleMenuItem(System.Drawing.Graphics nodeDisposed)
        {
            if (this.nodeDisposed)
            {
                if (lastTimer.Outline != null)
                {
                    nodeDisposed.DrawLine(lastTimer.Outline, this.rootVariable.X, this.rootVariable.Y, lockEnabled.X, lockEnabled.Y);
                }

                if (this.generatorLength != null)
                {
                    NodeHelper form = this.colorID.UnregisterForm(0);

                    using (SolidBrush fill = form.ClearAspect(this.colorID.AnnotationSelectionRectangleAppearance))
                    {
                        this.colorID.AnnotationSelectionRectangleAppearance.ExitGroup = fill;

                        form.NavigateToolbox(nodeDisposed, (int)(this.rootVariable.X + 0.5), (int)(this.rootVariable.Y + 0.5), colorID.AnnotationSelectionRectangleAppearance);

                        form.NavigateToolbox(nodeDisposed, (int)(this.lockEnabled.X + 0.5), (int)(this.lockEnabled.Y + 0.5), colorID.AnnotationSelectionRectangleAppearance);

                        this.colorID.AnnotationSelectionRectangleAppearance.ExitGroup = null;
                    }
                }
            }
        }
    }
}
