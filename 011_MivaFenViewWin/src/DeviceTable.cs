/*
 * Lets the user drag out a new straight-line annotation, or move one end of an existing one, with
 * a live preview on the view. A left press (ChangeMenu) arms the tool and keeps the page mapping
 * in colorInstance. Each move (ClosePartition) updates the moving end and repaints only the area
 * the line touched. The release (ClearTemplate) repaints once more without the preview, then
 * either builds a PdfLineAnnotation from the default line appearance or writes the new points back
 * to the annotation held by the WindowSettings. In edit mode BuildAspect must run before the press
 * to load the existing end points; LayerPosition is the fixed end and LayerCoordinates the moving
 * end throughout.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using MivaFen.Annotations;
using MivaFen.Graphics;

namespace MivaFen.View.Win
{
    internal class DeviceTable : StubFactory
    {
        #region Fields

        /// <summary>
        /// True from an accepted left press until the release. The move and release handlers do
        /// nothing while it is false, and CloneReference then draws nothing.
        /// </summary>
        bool SecondVersion=false;
        PointF LayerPosition;
        PointF LayerCoordinates;
        /// <summary>
        /// Bounding box of the line as last painted, in view pixels. Each repaint covers its union
        /// with the new box so the old preview is wiped, and it is then reset to the new box alone.
        /// </summary>
        RectangleF JobClassification;
        /// <summary>
        /// Default line appearance; its fill and outline are copied into the created annotation,
        /// and the outline width sets the repaint padding.
        /// </summary>
        PathVisualAppearance CommonResult;
        /// <summary>
        /// Set by BuildAspect. It records which incoming point is the fixed one, so ClearTemplate
        /// can write both points back in their original order.
        /// </summary>
        bool LookupHook=false;

        #endregion Fields
        #region Constructors

        internal DeviceTable(PdfDocumentView displayElement, WindowSettings ueView)
            : base(displayElement)
        {
            JobClassification = Rectangle.Empty;
            CommonResult = displayElement.DefaultLineAnnotationAppearance;
            // A non-null WindowSettings puts the tool into edit mode for an existing annotation;
            // null means a new line is created on release.
            activeNames = ueView;
            if (ueView != null)
            {
                // Cleared here and set back to true only in ClearTemplate, after the edited points
                // are written back.
                ueView.ChangeMenu = false;
            }
        }

        #endregion Constructors

        #region Internal methods

        internal override bool RegisterResource(Point inquiry, MouseButtons select)
        {
            if (select == MouseButtons.Left)
            {
                // With the left button, true only while both ends coincide, as after a press in
                // create mode or a zero-length drag. Any other button gives true.
                return (LayerPosition.X == LayerCoordinates.X && LayerPosition.Y == LayerCoordinates.Y);
            }

            return true;
        }

        internal override void BuildAspect(object status)
        {
            // Expects item 0 to be a boxed int flag and item 1 a PointF array of at least two
            // points; any other shape throws on the casts or the indexing.
            Object[] twoAngle = ((Object[])status);

            LookupHook = ((int)twoAngle[0] == 1);
            PointF[] WindowWidth = (PointF[])twoAngle[1];

            // Flag 1 keeps point 0 fixed and lets point 1 follow the mouse. Any other flag does
            // the reverse: for points {A, B}, LayerPosition becomes B and A is the end that moves.
            if (LookupHook)
            {
                LayerPosition = WindowWidth[0];
                LayerCoordinates = WindowWidth[1];
            }
            else
            {
                LayerPosition = WindowWidth[1];
                LayerCoordinates = WindowWidth[0];
            }
        }

        internal override void ChangeMenu(RegistryCollection windowScaler, Point inquiry, MouseButtons select)
        {
            if (select == MouseButtons.Left)
            {
                if (windowScaler != null)
                {
                    SecondVersion = true;
                    colorInstance = windowScaler;
                    // In edit mode the ends already came from BuildAspect, so the press must not
                    // overwrite them. In create mode both ends start at the press point.
                    if (activeNames == null)
                    {
                        LayerPosition = inquiry;
                        LayerCoordinates = inquiry;
                    }
                }
            }
        }

        internal override void ClosePartition(RegistryCollection windowScaler, Point inquiry, MouseButtons select)
        {
            if (SecondVersion)
            {
                if (wrapperMap.RestrictAnnotationsToVisiblePageArea)
                {
                    // The point is adjusted before it is stored, so the preview and the final
                    // annotation use the same end point.
                    inquiry = UnregisterConfig(inquiry);
                }
                UncheckOptions(windowScaler, inquiry, true);
            }
        }

        internal override void ClearTemplate(RegistryCollection windowScaler, Point inquiry, MouseButtons select)
        {
            if (SecondVersion)
            {
                // Cleared first, so any later move events are ignored once the drag has ended.
                SecondVersion = false;

                if (wrapperMap.RestrictAnnotationsToVisiblePageArea)
                {
                    inquiry = UnregisterConfig(inquiry);
                }
                // whole=false repaints the last touched area without the preview, which wipes the
                // rubber-band line. It uses the mapping kept from the press, not the release's
                // argument.
                UncheckOptions(colorInstance, inquiry, false);

                if (activeNames == null)
                {
                    PdfLineAnnotation dressedCandidate = new PdfLineAnnotation();

                    // JoinDevice turns view pixels into PdfPoint values through the page mapping
                    // kept at the press.
                    dressedCandidate.SetPoints(colorInstance.JoinDevice(LayerPosition.X, LayerPosition.Y),
                                       colorInstance.JoinDevice(LayerCoordinates.X, LayerCoordinates.Y));

                    SolidBrush Consumers = CommonResult.Fill;
                    if (Consumers != null)
                    {
                        dressedCandidate.InteriorColor = new PdfRgbColor(Consumers.Color.R, Consumers.Color.G, Consumers.Color.B);

                        if (Consumers.Color.A < 255)
                        {
                            // For example, alpha 128 gives opacity 128/255, about 0.50; a fully
                            // opaque fill leaves Opacity unset.
                            dressedCandidate.Opacity = (double)Consumers.Color.A / (double)255;
                        }
                    }

                    Pen IDListType = CommonResult.Outline;
                    if (IDListType != null)
                    {
                        dressedCandidate.Line = new PdfAnnotationBorder();
                        dressedCandidate.Line.Color = new PdfRgbColor(IDListType.Color.R, IDListType.Color.G, IDListType.Color.B);
                        dressedCandidate.Line.Width = (double)IDListType.Width;

                        if (IDListType.DashStyle != DashStyle.Solid)
                        {
                            dressedCandidate.Line.Style = PdfAnnotationBorderStyle.Dashed;
                        }

                        dressedCandidate.Line.DashPattern = PathVisualAppearance.TogglePage(IDListType);
                        // This overrides any opacity set from the fill, so with an outline the
                        // pen's alpha wins: a fill alpha of 128 with a pen alpha of 255 gives 1.0.
                        dressedCandidate.Opacity = (double)IDListType.Color.A / (double)255;
                    }

                    CloneTextFile(dressedCandidate);

                }
                else
                {
                    activeNames.ChangeMenu = true;

                    PdfPoint NavigationIndex;
                    PdfPoint CommandPanel;

                    // Maps fixed and moving ends back to the annotation's original first and
                    // second point, using the flag from BuildAspect.
                    if (LookupHook)
                    {
                        NavigationIndex = colorInstance.JoinDevice(LayerPosition.X, LayerPosition.Y);
                        CommandPanel = colorInstance.JoinDevice(LayerCoordinates.X, LayerCoordinates.Y);
                    }
                    else
                    {
                        NavigationIndex = colorInstance.JoinDevice(LayerCoordinates.X, LayerCoordinates.Y);
                        CommandPanel = colorInstance.JoinDevice(LayerPosition.X, LayerPosition.Y);
                    }

                    (activeNames.ViewActivator.Annotation as PdfLineAnnotation).SetPoints(NavigationIndex, CommandPanel);
                    activeNames.ViewActivator.SaveForm = true;
                    activeNames.UncheckPane(wrapperMap.Zoom, wrapperMap.UpdateDrive);
                }
                // Only the start point is reset; LayerCoordinates keeps the last end point.
                LayerPosition = PointF.Empty;
            }
        }

        private void UncheckOptions(RegistryCollection windowScaler, Point inquiry, bool whole)
        {
            // The moving end follows the cursor. With Shift held, it is then snapped relative to
            // the fixed end.
            LayerCoordinates = inquiry;

            if (Control.ModifierKeys.HasFlag(Keys.Shift))
            {
                // The signs keep the snapped end on the same side of the fixed end as the cursor.
                int XmfMulti = Math.Sign(LayerCoordinates.X - LayerPosition.X);
                int YmfMulti = Math.Sign(LayerCoordinates.Y - LayerPosition.Y);
                float xDist = Math.Abs(LayerCoordinates.X - LayerPosition.X);
                float yDist = Math.Abs(LayerCoordinates.Y - LayerPosition.Y);

                // If either distance is zero, the line already runs along an axis and is left as
                // is.
                if (xDist != 0 && yDist != 0)
                {
                    // A small across-to-down ratio means a mostly vertical drag, so X is pinned to
                    // the start; a ratio above the larger tangent pins Y and gives a horizontal
                    // line.
                    if (xDist / yDist < Math.Tan(0.39269908169872414))
                    {
                        LayerCoordinates.X = LayerPosition.X;
                    }
                    else if (xDist / yDist > Math.Tan(1.1780972450961724))
                    {
                        LayerCoordinates.Y = LayerPosition.Y;
                    }
                    else
                    {
                        // In the middle band the larger distance is used on both axes, giving an
                        // exact diagonal. Distances 10 and 10 give ratio 1, which falls here, and
                        // the end lands 10 pixels off on each axis.
                        float avg = Math.Max(xDist, yDist);
                        LayerCoordinates.X = LayerPosition.X + XmfMulti * avg;
                        LayerCoordinates.Y = LayerPosition.Y + YmfMulti * avg;
                    }

                    // Snapping can move the end outside the allowed area, so it is adjusted again.
                    if (wrapperMap.RestrictAnnotationsToVisiblePageArea)
                    {
                        LayerCoordinates = UnregisterConfig(LayerCoordinates);
                    }
                }
            }

            // Normalizes the segment to a box with non-negative size: start (50,20) and end
            // (30,40) give x 30, y 20, width 20, height 20.
            float vlTmpWidth = LayerPosition.X;
            float widthZ = LayerCoordinates.X - LayerPosition.X;
            if (widthZ < 0.0f)
            {
                vlTmpWidth = LayerCoordinates.X;
                widthZ = -widthZ;
            }
            float lineZ = LayerPosition.Y;
            float widthTmp = LayerCoordinates.Y - LayerPosition.Y;
            if (widthTmp < 0.0f)
            {
                lineZ = LayerCoordinates.Y;
                widthTmp = -widthTmp;
            }
            RectangleF touched = new RectangleF(vlTmpWidth, lineZ, widthZ, widthTmp);

            // Empty means nothing has been painted yet, so the first call uses the new box alone.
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

            if (CommonResult.Outline != null)
            {
                // The padding covers the pen width plus a margin: width 2 gives (int)7.5 = 7.
                trevOffset = (int)(CommonResult.Outline.Width + 5.5);
            }

            // A 20×20 box with padding 7 gives a 34×34 bitmap. Math.Max keeps a zero-sized box
            // without outline at one pixel, since a Bitmap needs a positive size.
            int bitmapWidth = Math.Max(1, (int)(JobClassification.Width + 2 * trevOffset + 0.5));
            int BitmapHeight = Math.Max(1, (int)(JobClassification.Height + 2 * trevOffset + 0.5));

            using (Bitmap spel = new Bitmap(bitmapWidth, BitmapHeight, System.Drawing.Imaging.PixelFormat.Format32bppArgb))
            {
                using (System.Drawing.Graphics paddingZoom = System.Drawing.Graphics.FromImage(spel))
                {
                    paddingZoom.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                    // Shifts drawing so the padded box's rounded top-left lands on the bitmap
                    // origin. The same rounded origin is used for ChangeGroup and the blit, so all
                    // three line up.
                    paddingZoom.TranslateTransform(-(int)(JobClassification.X - trevOffset + 0.5), -(int)(JobClassification.Y - trevOffset + 0.5));
                    wrapperMap.ChangeGroup(paddingZoom, new Rectangle((int)(JobClassification.X - trevOffset + 0.5), (int)(JobClassification.Y - trevOffset + 0.5), bitmapWidth, BitmapHeight), false, null);

                    // The preview is drawn on top of what ChangeGroup produced in the bitmap; a
                    // release passes false to leave it out.
                    if (whole)
                    {
                        CloneReference(paddingZoom);
                    }
                }

                using (System.Drawing.Graphics mergeXml = wrapperMap.CreateGraphics())
                {
                    // The window gets the composed area as one unscaled copy at the padded origin.
                    mergeXml.DrawImageUnscaled(spel, (int)(JobClassification.X - trevOffset + 0.5), (int)(JobClassification.Y - trevOffset + 0.5));
                }
            }

            // Keeps only the current box, so the next repaint covers it together with the next
            // one.
            JobClassification.X = vlTmpWidth;
            JobClassification.Y = lineZ;
            JobClassification.Width = widthZ;
            JobClassification.Height = widthTmp;
        }

        internal override void CloneReference(System.Drawing.Graphics hook)
        {
            if (SecondVersion)
            {
                if (CommonResult.Outline != null)
                {
                    // The line is drawn only when the appearance has an outline pen.
                    hook.DrawLine(CommonResult.Outline, LayerPosition.X, LayerPosition.Y, LayerCoordinates.X, LayerCoordinates.Y);
                }

                if (activeNames != null)
                {
                    // In edit mode, handles are drawn at both ends, rounded to whole pixels by
                    // adding 0.5 and truncating.
                    ActionResolver calendarIdQuery = wrapperMap.LoadProcess(0);

                    using (var randomWordList = calendarIdQuery.ShowDialog(wrapperMap.AnnotationSelectionRectangleAppearance))
                    {
                        // The object from ShowDialog is assigned only for the two CheckWindow
                        // calls and cleared before it is disposed at the end of the using block.
                        wrapperMap.AnnotationSelectionRectangleAppearance.UnregisterDirectory = randomWordList;
                        calendarIdQuery.CheckWindow(hook, (int)(LayerPosition.X + 0.5), (int)(LayerPosition.Y + 0.5), wrapperMap.AnnotationSelectionRectangleAppearance);
                        calendarIdQuery.CheckWindow(hook, (int)(LayerCoordinates.X + 0.5), (int)(LayerCoordinates.Y + 0.5), wrapperMap.AnnotationSelectionRectangleAppearance);
                        wrapperMap.AnnotationSelectionRectangleAppearance.UnregisterDirectory = null;
                    }
                }
            }
        }

        #endregion Internal methods
    }
}
