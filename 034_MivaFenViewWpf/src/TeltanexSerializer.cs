/*
 * Hit-tests and edits a line annotation for the SymbolHelper base. SortTextFile checks whether the
 * line crosses a rectangle. AttachIcon refines the base hit test with the point's distance from
 * the line. ProcessResource tests a 12 by 12 square around an endpoint, and ToggleDialog and
 * AddStream use it to tell endpoint grabs from other hits. ClearAssembly writes the two points
 * held by a RegistryAttribute back into the annotation, and InsertComponent picks a handle class
 * from the configured ResizeHandleStyle. SearchConfig returns 255 while the annotation is unlocked
 * and 0 otherwise.
 */
namespace MivaFen.View.Wpf
{
    using System;
    using System.Windows;
    using MivaFen.Annotations;
    using MivaFen.Graphics;
    using MivaFen.View.Annotations;

    internal class TeltanexSerializer : SymbolHelper
    {
        internal TeltanexSerializer(PdfVisualLineAnnotation previousName, ToolbarQueue nextLog)
            : base(previousName, nextLog)
        {
        }

        internal override int SearchConfig()
        {
            if (!fontAvailable.Annotation.Locked)
            {
                return 255;
            }

            return 0;
        }

        /// <summary>
        /// Converts the rectangle with EditPage and tests it against the line's start and end
        /// points.
        /// </summary>
        internal override bool SortTextFile(Rect previousName)
        {
            PdfVisualRectangle rotation = parentCancel.EditPage(previousName);

            double left = rotation.Left;
            double top = rotation.Top;
            double right = rotation.Left + rotation.Width;
            double bottom = rotation.Top + rotation.Height;

            PdfPoint startPoint = (fontAvailable as PdfVisualLineAnnotation).StartPoint;
            PdfPoint endPoint = (fontAvailable as PdfVisualLineAnnotation).EndPoint;

            // Rejects early when both endpoints lie on the outer side of the same edge, for
            // example when both X values are at or left of left.
            if ((startPoint.X <= left && endPoint.X <= left) ||
                (startPoint.Y <= top && endPoint.Y <= top) ||
                (startPoint.X >= right && endPoint.X >= right) ||
                (startPoint.Y >= bottom && endPoint.Y >= bottom))
            {
                return false;
            }

            // Lines whose X change is at most 0.00001 are treated as vertical and go straight to
            // the final true, because passing the reject test already shows that the segment
            // overlaps both the X span and the Y span of the rectangle.
            if (Math.Abs(endPoint.X - startPoint.X) > 0.00001)
            {
                double slope = (endPoint.Y - startPoint.Y) / (endPoint.X - startPoint.X);
                // Crossings are accepted up to offset beyond the rectangle's edges; a line width
                // of 2 gives an offset of 1.41.
                double offset = ((PdfVisualLineAnnotation)fontAvailable).Line.Width / 2 * 1.41;

                // These are Y at the left and right edges, then X at the top and bottom edges.
                // Example: start (0,0), end (10,10), rectangle left 2, top 6, width 2, height 2,
                // line width 2. The crossings 2, 4, 6 and 8 all fall outside their widened ranges,
                // so the result is false.
                double y = slope * (left - startPoint.X) + startPoint.Y;

                if (y > (top - offset) && y < (bottom + offset))
                {
                    return true;
                }

                y = slope * (right - startPoint.X) + startPoint.Y;

                if (y > (top - offset) && y < (bottom + offset))
                {
                    return true;
                }

                // For a horizontal line the slope is 0, so this division gives an infinity or NaN
                // and both X tests fail, leaving the left and right tests to decide.
                double x = (top - startPoint.Y) / slope + startPoint.X;

                if (x > (left - offset) && x < (right + offset))
                {
                    return true;
                }

                x = (bottom - startPoint.Y) / slope + startPoint.X;

                if (x > (left - offset) && x < (right + offset))
                {
                    return true;
                }

                return false;
            }

            return true;
        }

        /// <summary>
        /// Runs the base hit test first and refines a hit only when it succeeds.
        /// </summary>
        internal override bool AttachIcon(int previousName, int nextLog)
        {
            bool annotEpsHover = base.AttachIcon(previousName, nextLog);

            if (annotEpsHover)
            {
                // Maps the integer coordinates to a PdfPoint with ExtractDevice so they can be
                // compared with the endpoints.
                PdfPoint versionList = parentCancel.ExtractDevice(previousName, nextLog);
                PdfPoint sourceContext = (fontAvailable as PdfVisualLineAnnotation).StartPoint;
                PdfPoint outData = (fontAvailable as PdfVisualLineAnnotation).EndPoint;
                double viewMode = (fontAvailable as PdfVisualLineAnnotation).Line.Width;

                // Orders the endpoints by X, swapping both coordinates, so the range tests below
                // can use the start X as the lower bound.
                if (sourceContext.X > outData.X)
                {
                    var reference = sourceContext.X;
                    sourceContext.X = outData.X;
                    outData.X = reference;
                    reference = sourceContext.Y;
                    sourceContext.Y = outData.Y;
                    outData.Y = reference;
                }

                // A line within 1 unit of horizontal or vertical only needs the point inside its
                // span along its length. Any other line needs the point inside the bounding box of
                // its endpoints.
                var editValues = Math.Abs(sourceContext.Y - outData.Y) < 1.0;
                var fileListValues = Math.Abs(sourceContext.X - outData.X) < 1.0;

                if ((editValues && versionList.X >= sourceContext.X && versionList.X <= outData.X) ||
                    (fileListValues && versionList.Y >= Math.Min(sourceContext.Y, outData.Y) && versionList.Y <= Math.Max(sourceContext.Y, outData.Y)) ||
                    (versionList.X >= sourceContext.X && versionList.X <= outData.X && versionList.Y >= Math.Min(sourceContext.Y, outData.Y) && versionList.Y <= Math.Max(sourceContext.Y, outData.Y)))
                {
                    if (Math.Abs(outData.X - sourceContext.X) > 0.00001)
                    {
                        // Slope m and intercept k give y = m x + k, and the point's distance from
                        // that line must be at most the line width plus 2. Example: line (0,0) to
                        // (10,0), width 1, point (5,2): the distance is 2 and the limit is 3, so
                        // this counts as a hit.
                        double m = (sourceContext.Y - outData.Y) / (double)(sourceContext.X - outData.X);
                        double k = sourceContext.Y - m * sourceContext.X;

                        annotEpsHover = Math.Abs(m * versionList.X - versionList.Y + k) / Math.Sqrt(m * m + 1) <= viewMode + 2;
                    }
                    else
                    {
                        // A vertical line only compares the X distance.
                        annotEpsHover = Math.Abs(versionList.X - sourceContext.X) <= viewMode + 2;
                    }
                }
                else
                {
                    annotEpsHover = false;
                }
            }

            return annotEpsHover;
        }

        /// <summary>
        /// Maps the PDF point with DisposeResource and offsets it by BuildEditor and RebuildConfig.
        /// It then tests whether the given coordinates fall in the 12 by 12 square centred there,
        /// that is, within 6 units each way, edges included.
        /// </summary>
        private bool ProcessResource(double previousName, double nextLog, PdfPoint versionList)
        {
            Point editState = parentCancel.DisposeResource(versionList.X, versionList.Y);
            Rect builder = new Rect(parentCancel.BuildEditor + editState.X - 6, parentCancel.RebuildConfig + editState.Y - 6, 12, 12);
            return builder.Contains(previousName, nextLog);
        }

        /// <summary>
        /// Maps both points of the RegistryAttribute in colorEnabled through EnableForm. It records
        /// the given coordinates and the actual size of colorEnabled through HideMenu, then stores
        /// the mapped points as the line's new endpoints.
        /// </summary>
        internal override void ClearAssembly(double previousName, double nextLog)
        {
            var alignRight = colorEnabled as RegistryAttribute;

            Point startPoint = parentCancel.EnableForm.ResolveTemplate(alignRight.ExitReference.X, alignRight.ExitReference.Y);
            Point endPoint = parentCancel.EnableForm.ResolveTemplate(alignRight.CheckFile.X, alignRight.CheckFile.Y);

            fontAvailable.TestVector = true;

            idList = keywordsSet.HideMenu(previousName);
            fontMap = keywordsSet.HideMenu(nextLog);
            userDataDisposed = keywordsSet.HideMenu(colorEnabled.ActualWidth);
            nextPath = keywordsSet.HideMenu(colorEnabled.ActualHeight);

            (fontAvailable.Annotation as MivaFen.Annotations.PdfLineAnnotation).SetPoints(new PdfPoint(startPoint.X, startPoint.Y), new PdfPoint(endPoint.X, endPoint.Y));
        }

        /// <summary>
        /// Reports NodeScope.versionList when the coordinates lie in either endpoint's square, and
        /// NodeScope.previousName otherwise.
        /// </summary>
        internal override NodeScope ToggleDialog(int previousName, int nextLog, Rect versionList)
        {
            PdfPoint createTextElement = (fontAvailable as PdfVisualLineAnnotation).StartPoint;
            PdfPoint outData = (fontAvailable as PdfVisualLineAnnotation).EndPoint;

            if (ProcessResource(previousName, nextLog, createTextElement) || ProcessResource(previousName, nextLog, outData))
            {
                return NodeScope.versionList;
            }

            return NodeScope.previousName;
        }

        internal override ActivatorConverter AddStream(object previousName)
        {
            // Unboxing throws InvalidCastException unless the argument is a boxed Point.
            Point programScope = (Point)previousName;
            // Uses index 0 when the point grabs the start handle and 1 otherwise, which covers the
            // end handle and any other point.
            int localContainer = !ProcessResource(programScope.X, programScope.Y, (fontAvailable as PdfVisualLineAnnotation).StartPoint) ? 1 : 0;

            XmlFileToken endExcerpt = new XmlFileToken(keywordsSet, this);
            PdfPoint startPoint = (fontAvailable as PdfVisualLineAnnotation).StartPoint;
            PdfPoint endPoint = (fontAvailable as PdfVisualLineAnnotation).EndPoint;

            Point line = parentCancel.DisposeResource(startPoint.X, startPoint.Y);
            Point rectDrawMode = parentCancel.DisposeResource(endPoint.X, endPoint.Y);

            // Passes the index and the screen positions of both endpoints, start first, to the new
            // XmlFileToken.
            endExcerpt.ExtractDevice(localContainer, new[] { line, rectDrawMode });

            return endExcerpt;
        }

        /// <summary>
        /// Calls IncreaseVector on colorEnabled, then builds the handle that matches
        /// keywordsSet.ResizeHandleStyle from the same arguments.
        /// </summary>
        internal override IconInfo InsertComponent(int previousName, bool nextLog)
        {
            (colorEnabled as RegistryAttribute).IncreaseVector();

            IconInfo symbolResource = null;

            switch (keywordsSet.ResizeHandleStyle)
            {
                case ResizeHandleStyle.Round:
                    symbolResource = new StoreConverter(colorEnabled as OutlineType, previousName, nextLog);
                    break;
                case ResizeHandleStyle.Square:
                    symbolResource = new VectorResolver(colorEnabled as OutlineType, previousName, nextLog);
                    break;
                case ResizeHandleStyle.Diamond:
                    symbolResource = new ReferenceEditor(colorEnabled as OutlineType, previousName, nextLog);
                    break;
            }

            // Returns null when the style is none of Round, Square or Diamond.
            return symbolResource;
        }

        /// <summary>
        /// Supplies a new RegistryAttribute bound to this instance.
        /// </summary>
        internal override OutlineType ReplaceAssistant()
        {
            return new RegistryAttribute(this);
        }
    }
}
