/*
 * Turns a left-button drag on one page into a text selection, then either records it as a text
 * markup annotation or reports it through the document view. A press fetches the page's text
 * fragments and resets the four fragment and glyph indices to -1. Each move, and the release, maps
 * both drag points to indices with FindFragmentAt and redraws the markup from them. On release, a
 * markup type other than -1 becomes an annotation colored from the appearance, while -1 raises
 * RaiseAfterContentSelect with the extracted text. Every step shares the indices, fragments and
 * page container, so OnMouseDown must come before any moves and the release.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Windows.Input;
using System.Windows.Shapes;
using MivaFen.Content;
using MivaFen.Annotations;
using MivaFen.Graphics;

namespace MivaFen.View.Wpf
{
    /// <summary>
    /// 鼠标选择文字的类
    /// </summary>
    internal class TextSelectionAssistant : InteractionAssistant
    {
        /// <summary>
        /// True only between a left press on a page and the next release; moves are ignored outside
        /// that window.
        /// </summary>
        private bool isSelecting = false;

        /// <summary>
        /// Drag ends are in view coordinates, which FindFragmentAt converts with ToPagePoint;
        /// endPoint changes only on move and release, so equal points mean the pointer never moved.
        /// </summary>
        private Point startPoint;
        private Point endPoint = new Point();

        private PathVisualAppearance appearance;
        /// <summary>
        /// Fraction of a fragment's transformed font size by which two fragments' corner Y values
        /// must both differ to count as separate lines in GetSelectedText.
        /// </summary>
        private double lineTolerance = 0.3;
        private PdfTextFragmentCollection textFragments;
        private List<Path> selectionPaths = new List<Path>();

        /// <summary>
        /// Casting -1 to this type selects plain selection mode, where release raises an event
        /// instead of adding an annotation.
        /// </summary>
        private PdfTextMarkupAnnotationType markupType = PdfTextMarkupAnnotationType.Highlight;

        /// <summary>
        /// Fragment and glyph indices into textFragments, kept with start not after end; -1 in any
        /// of them means no selection, which empties GetSelectedFragments and
        /// GetSelectionQuadPoints.
        /// </summary>
        private int startFragmentIndex;
        private int startGlyphIndex;
        private int endFragmentIndex;
        private int endGlyphIndex;

        /// <summary>
        /// Text of the last completed selection; Ctrl+C copies it, and a new press resets it to
        /// empty.
        /// </summary>
        private string selectedText;

        // 构造函数
        internal TextSelectionAssistant(PdfDocumentView documentView, PathVisualAppearance appearance, PdfTextMarkupAnnotationType markupType) : base(documentView)
        {
            this.appearance = appearance;
            this.markupType = markupType;
            this.selectedText = "";
        }

        /// <summary>
        /// 判断是否在起始点 
        /// </summary>
        private bool IsAtStartPoint(Point point)
        {
            bool result = false;
            if (this.pageContainer == null)
                return result;
            Point vector = new Point(point.X - this.pageContainer.Left, point.Y - this.pageContainer.Top);
            return result;
        }

        internal override bool OnKeyDown(KeyEventArgs e)
        {
            if ((Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl)))
            {
                if (e.Key == Key.C)
                {
                    // Copies whatever the last release produced, even after the markup was cleared
                    // by adding an annotation or by Deactivate, since neither resets this text.
                    Clipboard.SetText(this.selectedText);
                }
            }
            return true;
        }

        /// <summary>
        /// 判断是不是结束坐标点
        /// </summary>
        /// <param name="point">坐标</param>
        /// <param name="button">鼠标按键</param>
        internal override bool CanHandleMouse(Point point, MouseButton button)
        {
            bool result = false;
            // IsAtStartPoint returns false on every path, so any button other than left is
            // accepted here.
            if (button != MouseButton.Left)
            {
                if (!IsAtStartPoint(point))
                {
                    result = true;
                    return result;
                }
            }
            // For the left button the result is true only when the start and end points are equal,
            // that is, when no move has pulled them apart.
            result = startPoint.X == endPoint.X && startPoint.Y == endPoint.Y;
            return result;
        }

        /// <summary>
        /// Works from the stored indices, so the fragments and text reflect the selection as last
        /// updated.
        /// </summary>
        internal void RaiseTextSelect(Point start, Point end)
        {
            PdfTextFragmentCollection fragments = this.GetSelectedFragments();
            string text = this.GetSelectedText(fragments);

            //拖拉结束时 回调的方法
            var textSelectEventArgs = new PdfTextSelectEventArgs(this.pageContainer.VisualPage, fragments, text);
            this.documentView.RaiseSelectedContentContextMenu(textSelectEventArgs);
        }

        /// <summary>
        /// 鼠标左键按下时的坐标
        /// </summary>
        /// <param name="page">鼠标移动时经过的节点</param>
        /// <param name="position">鼠标左键按下时的坐标</param>
        /// <param name="current">鼠标的实时坐标</param>
        /// <param name="button">鼠标左右键状态</param>
        internal override void OnMouseDown(PageContainer page, Point position, Point current, MouseButton button)
        {
            if (button == MouseButton.Left)
            {
                if (page != null)
                {
                    this.isSelecting = true;
                    this.startPoint = position;
                    this.endPoint = position;

                    this.pageContainer = page;

                    // Indices and text are reset so that nothing from an earlier selection carries
                    // into this drag.
                    this.startFragmentIndex = this.startGlyphIndex = -1;
                    this.endFragmentIndex = this.endGlyphIndex = -1;
                    this.selectedText = "";
                    // pageContainer already points at the pressed page, so this clears the markup
                    // on that page.
                    this.ClearSelection();

                    // Text fragments come from the render data for the pressed page; every index
                    // the drag produces refers into this collection.
                    PageRenderData pageText = this.documentView.Document.RequestPageRender(this.documentView.UISyncContext, page.VisualPage.Page);
                    this.textFragments = pageText.TextFragments;
                }
            }
        }

        /// <summary>
        /// 开始点，移动 的节点
        /// </summary>
        /// <param name="page">移动时的坐标</param>
        /// <param name="position">按下时的坐标</param>
        /// <param name="current">鼠标的实时坐标</param>
        /// <param name="button">鼠标左右键状态</param>
        internal override void OnMouseMove(PageContainer page, Point position, Point current, MouseButton button)
        {
            if (this.isSelecting)
            {
                var visualRoot = this.pageContainer.View as PageView;
                if (this.textFragments != null)
                {
                    // The position is passed through ClampToPage before use, so the stored end
                    // point matches what release will compute.
                    position = this.ClampToPage(position);
                    this.endPoint = position;
                    this.UpdateSelection(this.startPoint, this.endPoint);
                    // Redrawn on every move so the markup follows the pointer.
                    visualRoot.ShowTextMarkup(this.markupType, this.textFragments, this.startFragmentIndex, this.startGlyphIndex, this.endFragmentIndex, this.endGlyphIndex);
                }
            }
        }

        /// <param name="page">鼠标移动时经过的节点</param>
        /// <param name="position">鼠标左键按下时的坐标</param>
        /// <param name="current">鼠标的实时坐标</param>
        /// <param name="button">鼠标左右键状态</param>
        internal override void OnMouseUp(PageContainer page, Point position, Point current, MouseButton button)
        {
            if (!this.isSelecting)
            {
                return;
            }
            this.isSelecting = false;
            // endPoint was last set by a move, so equality means the press was a plain click; the
            // selection and its markup are dropped instead of being resolved.
            if (this.startPoint.Equals(this.endPoint))
            {
                this.startFragmentIndex = this.startGlyphIndex = -1;
                this.endFragmentIndex = this.endGlyphIndex = -1;
                this.ClearSelection();
                return;
            }
            var visualRoot = this.pageContainer.View as PageView;
            // The release point is clamped the same way as moves, then resolved once more so the
            // final indices match the pointer's last position.
            position = this.ClampToPage(position);
            this.endPoint = position;
            this.UpdateSelection(this.startPoint, this.endPoint);
            visualRoot.ShowTextMarkup(this.markupType, this.textFragments, this.startFragmentIndex, this.startGlyphIndex, this.endFragmentIndex, this.endGlyphIndex);
            PdfTextFragmentCollection fragments = this.GetSelectedFragments();
            this.selectedText = this.GetSelectedText(fragments);
            // GetSelectedFragments returns an empty collection while any index is still -1, so a
            // drag whose two ends never both landed on glyphs neither annotates nor raises an
            // event.
            if (fragments.Count > 0)
            {
                if (this.markupType != (PdfTextMarkupAnnotationType)(-1))
                {
                    PdfTextMarkupAnnotation textMarkupAnnotation = new PdfTextMarkupAnnotation();
                    textMarkupAnnotation.TextMarkupType = this.markupType;
                    // Quad points come from the typographic corners of glyphs and fragments, four
                    // per covered fragment.
                    textMarkupAnnotation.VisualQuadPoints = this.GetSelectionQuadPoints();
                    switch (this.markupType)
                    {
                        case PdfTextMarkupAnnotationType.Highlight:
                            {
                                var brush = this.appearance.Fill;
                                if (brush != null)
                                {
                                    // Only red, green and blue are copied, so the brush's alpha
                                    // does not reach the annotation.
                                    textMarkupAnnotation.TextMarkupColor = new PdfRgbColor(brush.Color.R, brush.Color.G, brush.Color.B);
                                }
                            }
                            break;
                        case PdfTextMarkupAnnotationType.StrikeOut:
                        case PdfTextMarkupAnnotationType.Underline:
                        case PdfTextMarkupAnnotationType.Squiggly:
                            {
                                // Line-style markups take their color from the outline pen, and
                                // only when its brush is a SolidColorBrush; otherwise no color is
                                // set here.
                                var pen = this.appearance.Outline;
                                if (pen != null)
                                {
                                    var brush = pen.Brush as System.Windows.Media.SolidColorBrush;
                                    if (brush != null)
                                    {
                                        textMarkupAnnotation.TextMarkupColor = new PdfRgbColor(brush.Color.R, brush.Color.G, brush.Color.B);
                                    }
                                }
                            }
                            break;
                    }//switch
                    this.AddAnnotation(textMarkupAnnotation);
                    // The markup is cleared after the annotation is added, but the indices and
                    // selectedText remain.
                    this.ClearSelection();
                }
                else
                {

                    // In selection mode the markup stays on the page, and the view receives the
                    // page, the fragments and the text.
                    var textSelectEventArgs = new PdfTextSelectEventArgs(this.pageContainer.VisualPage, fragments, this.selectedText);
                    this.documentView.RaiseAfterContentSelect(textSelectEventArgs);
                }

            }

        }

        /// <summary>
        /// 标记高亮文字
        /// </summary>
        internal override void OnZoomChanged(int value)
        {
            // The markup is rebuilt from the stored indices after the base class handles the zoom,
            // so an existing selection is drawn again.
            base.OnZoomChanged(value);
            if (this.pageContainer == null)
                return;
            var visualRoot = this.pageContainer.View as PageView;
            visualRoot.ShowTextMarkup(this.markupType, this.textFragments, this.startFragmentIndex, this.startGlyphIndex, this.endFragmentIndex, this.endGlyphIndex);
        }

        /// <summary>
        /// Both points are resolved against the fragments of the page under the press; if either
        /// misses every glyph the previous indices stay, so the selection keeps its last valid
        /// extent while the pointer is over blank space.
        /// </summary>
        private void UpdateSelection(Point start, Point end)
        {
            int startGlyph;
            int startFragment = FindFragmentAt(this.pageContainer, this.textFragments, start, out startGlyph);
            int endGlyph;
            int endFragment = FindFragmentAt(this.pageContainer, this.textFragments, end, out endGlyph);
            if (startFragment != -1 && endFragment != -1 && startGlyph != -1 && endGlyph != -1)
            {
                this.startFragmentIndex = startFragment;
                this.startGlyphIndex = startGlyph;
                this.endFragmentIndex = endFragment;
                this.endGlyphIndex = endGlyph;
                // Normalizes the order so start is never after end: a backward drag from fragment
                // 5 glyph 2 to fragment 3 glyph 7 becomes start (3,7) and end (5,2).
                if (this.startFragmentIndex > this.endFragmentIndex)
                {
                    int temp = this.startFragmentIndex;
                    this.startFragmentIndex = this.endFragmentIndex;
                    this.endFragmentIndex = temp;
                    temp = this.startGlyphIndex;
                    this.startGlyphIndex = this.endGlyphIndex;
                    this.endGlyphIndex = temp;
                    // Returning here skips the glyph comparison, which matters only when both ends
                    // lie in the same fragment.
                    return;
                }
                // Within one fragment, a drag from glyph 8 back to glyph 3 becomes 3 to 8.
                if (this.startFragmentIndex == this.endFragmentIndex && this.startGlyphIndex > this.endGlyphIndex)
                {
                    int temp = this.startGlyphIndex;
                    this.startGlyphIndex = this.endGlyphIndex;
                    this.endGlyphIndex = temp;
                }
            }
        }

        private PdfTextFragmentCollection GetSelectedFragments()
        {
            List<PdfTextFragment> list = new List<PdfTextFragment>();
            if (this.startFragmentIndex != -1 && this.startGlyphIndex != -1 && this.endFragmentIndex != -1 && this.endGlyphIndex != -1)
            {
                // Counts are inclusive: glyphs 2 through 5 of one fragment give a length of 4.
                if (this.startFragmentIndex == this.endFragmentIndex)
                {
                    list.Add(this.textFragments[this.startFragmentIndex].ExtractTextFragment(this.startGlyphIndex, this.endGlyphIndex - this.startGlyphIndex + 1));
                }
                else
                {
                    // Across fragments, the first contributes from startGlyphIndex to its last
                    // glyph, middle ones are added whole, and the last contributes glyph 0 through
                    // endGlyphIndex, so an endGlyphIndex of 3 takes 4 glyphs.
                    list.Add(this.textFragments[this.startFragmentIndex].ExtractTextFragment(this.startGlyphIndex, this.textFragments[this.startFragmentIndex].Glyphs.Count - this.startGlyphIndex));
                    for (int i = this.startFragmentIndex + 1; i < this.endFragmentIndex; i++)
                    {
                        list.Add(this.textFragments[i]);
                    }
                    list.Add(this.textFragments[this.endFragmentIndex].ExtractTextFragment(0, this.endGlyphIndex + 1));
                }
            }
            return new PdfTextFragmentCollection(list);
        }

        private string GetSelectedText(PdfTextFragmentCollection fragments)
        {
            StringBuilder stringBuilder = new StringBuilder();
            for (int i = 0; i < fragments.Count; i++)
            {
                if (i > 0)
                {
                    // A new line needs both the corner 0 and corner 3 Y values to differ by more
                    // than lineTolerance times the font size; with size 10, both must differ by
                    // more than 3 units.
                    bool isNewLine = Math.Abs(fragments[i - 1].FragmentCorners[0].Y - fragments[i].FragmentCorners[0].Y) > fragments[i].TransformedFontSize * this.lineTolerance
                        && Math.Abs(fragments[i - 1].FragmentCorners[3].Y - fragments[i].FragmentCorners[3].Y) > fragments[i].TransformedFontSize * this.lineTolerance;
                    if (isNewLine)
                    {
                        // Appends the string that EmulatorDesigner.DisconnectOutline returns for
                        // the line-change case.
                        stringBuilder.Append(EmulatorDesigner.DisconnectOutline(8439));
                    }
                    else if (Math.Abs(fragments[i].FragmentCorners[0].X - fragments[i - 1].FragmentCorners[2].X) > fragments[i].GetSpaceWidth() && (fragments[i].Text.Length == 0 || fragments[i].Text[0] != ' '))
                    {
                        // On the same line, a separator is added only when the horizontal gap
                        // between this fragment's corner 0 and the previous fragment's corner 2
                        // exceeds a space width and the fragment does not already start with a
                        // space.
                        stringBuilder.Append(EmulatorDesigner.DisconnectOutline(8444));
                    }
                }
                stringBuilder.Append(fragments[i].Text);
            }
            return stringBuilder.ToString();
        }

        private PdfPoint[] GetSelectionQuadPoints()
        {
            List<PdfPoint> list = new List<PdfPoint>();
            if (this.startFragmentIndex != -1 && this.startGlyphIndex != -1 && this.endFragmentIndex != -1 && this.endGlyphIndex != -1)
            {
                if (this.startFragmentIndex == this.endFragmentIndex)
                {
                    // Each quad is four points in corner order 3, 2, 0, 1, taken from the first
                    // and last selected glyph of the span.
                    list.Add(this.textFragments[this.startFragmentIndex].Glyphs[this.startGlyphIndex].TypographicGlyphCorners[3]);
                    list.Add(this.textFragments[this.endFragmentIndex].Glyphs[this.endGlyphIndex].TypographicGlyphCorners[2]);
                    list.Add(this.textFragments[this.startFragmentIndex].Glyphs[this.startGlyphIndex].TypographicGlyphCorners[0]);
                    list.Add(this.textFragments[this.endFragmentIndex].Glyphs[this.endGlyphIndex].TypographicGlyphCorners[1]);
                }
                else
                {
                    list.Add(this.textFragments[this.startFragmentIndex].Glyphs[this.startGlyphIndex].TypographicGlyphCorners[3]);
                    // The first fragment's quad runs from startGlyphIndex to its final glyph; with
                    // fragments 2 to 4 selected, the array holds 12 points, four per fragment.
                    list.Add(this.textFragments[this.startFragmentIndex].Glyphs[this.textFragments[this.startFragmentIndex].Glyphs.Count - 1].TypographicGlyphCorners[2]);
                    list.Add(this.textFragments[this.startFragmentIndex].Glyphs[this.startGlyphIndex].TypographicGlyphCorners[0]);
                    list.Add(this.textFragments[this.startFragmentIndex].Glyphs[this.textFragments[this.startFragmentIndex].Glyphs.Count - 1].TypographicGlyphCorners[1]);
                    for (int i = this.startFragmentIndex + 1; i < this.endFragmentIndex; i++)
                    {
                        // Middle fragments use their whole typographic corners in the same 3, 2,
                        // 0, 1 order.
                        list.Add(this.textFragments[i].TypographicFragmentCorners[3]);
                        list.Add(this.textFragments[i].TypographicFragmentCorners[2]);
                        list.Add(this.textFragments[i].TypographicFragmentCorners[0]);
                        list.Add(this.textFragments[i].TypographicFragmentCorners[1]);
                    }
                    list.Add(this.textFragments[this.endFragmentIndex].Glyphs[0].TypographicGlyphCorners[3]);
                    list.Add(this.textFragments[this.endFragmentIndex].Glyphs[this.endGlyphIndex].TypographicGlyphCorners[2]);
                    list.Add(this.textFragments[this.endFragmentIndex].Glyphs[0].TypographicGlyphCorners[0]);
                    list.Add(this.textFragments[this.endFragmentIndex].Glyphs[this.endGlyphIndex].TypographicGlyphCorners[1]);
                }
            }
            return list.ToArray();
        }

        internal static int FindFragmentAt(PageContainer page, PdfTextFragmentCollection fragments, Point point, out int glyphIndex)
        {
            glyphIndex = -1;
            int result = -1;
            // The view point is converted to page space before testing, since fragment and glyph
            // corners are compared against a PdfPoint.
            PdfPoint pdfPoint = page.ToPagePoint(point.X, point.Y);
            for (int i = 0; i < fragments.Count; i++)
            {
                // The first fragment containing the point wins. Within it, the first containing
                // glyph is reported, or -1 when the point falls between glyphs, while the fragment
                // index is still returned.
                if (TextSelectionAssistant.IsPointInPolygon(fragments[i].FragmentCorners, pdfPoint))
                {
                    result = i;
                    for (int j = 0; j < fragments[i].Glyphs.Count; j++)
                    {
                        if (TextSelectionAssistant.IsPointInPolygon(fragments[i].Glyphs[j].GlyphCorners, pdfPoint))
                        {
                            glyphIndex = j;
                            break;
                        }
                    }
                    break;
                }
            }
            return result;
        }

        private static bool IsPointInPolygon(PdfPoint[] polygon, PdfPoint point)
        {
            // A bounding-box check rejects far points cheaply; points on the box edge go on to the
            // crossing test.
            double minX = polygon[0].X;
            double maxX = polygon[0].X;
            double minY = polygon[0].Y;
            double maxY = polygon[0].Y;
            for (int i = 1; i < polygon.Length; i++)
            {
                PdfPoint corner = polygon[i];
                minX = Math.Min(corner.X, minX);
                maxX = Math.Max(corner.X, maxX);
                minY = Math.Min(corner.Y, minY);
                maxY = Math.Max(corner.Y, maxY);
            }
            if (point.X < minX || point.X > maxX || point.Y < minY || point.Y > maxY)
            {
                return false;
            }
            bool result = false;
            int j = 0;
            int k = polygon.Length - 1;
            // Even-odd test: the result flips for each edge crossed by a ray to the right of the
            // point. For the square (0,0),(10,0),(10,10),(0,10) and the point (5,5), only the edge
            // at x=10 qualifies, giving one crossing and true.
            while (j < polygon.Length)
            {
                // The Y comparison ensures the edge's two Y values differ, so the division never
                // divides by zero.
                if (polygon[j].Y > point.Y != polygon[k].Y > point.Y && point.X < (polygon[k].X - polygon[j].X) * (point.Y - polygon[j].Y) / (polygon[k].Y - polygon[j].Y) + polygon[j].X)
                {
                    result = !result;
                }
                k = j++;
            }
            return result;
        }

        private void ClearSelection()
        {
            // Skips the clear when no page has been pressed yet or its view is missing.
            if (this.pageContainer != null && this.pageContainer.View != null)
            {
                PageView visualRoot = this.pageContainer.View as PageView;
                visualRoot.ClearTextMarkup();
            }
        }

        internal override void Deactivate()
        {
            // Only the markup is removed; the indices and selectedText are kept.
            this.ClearSelection();
        }

    }

    /// <summary>
    /// Holds the document view given at construction; subclasses read the protected field, and
    /// other internal code reads the read-only property.
    /// </summary>
    internal class DocumentViewModelBase
    {
        protected PdfDocumentView documentView;

        public DocumentViewModelBase(PdfDocumentView documentView)
        {
            this.documentView = documentView;
        }

        internal PdfDocumentView DocumentView
        {
            get
            {
                return this.documentView;
            }
        }
    }
}
