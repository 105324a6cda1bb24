/*
 * Supplies a diamond-shaped drag handle. ConfigManager and PaneHelper pass their constructor
 * arguments unchanged to their base classes. Each overrides ExtractPath so that every handle it
 * requests is a new ActivityContext built from the given PathVisualAppearance. ActivityContext
 * creates a Path as its shape and, on every arrange pass, fills that path with a closed diamond
 * geometry before handing off to the base arrangement.
 */
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using MivaFen.Annotations;
using MivaFen.View.Annotations;

namespace MivaFen.View.Wpf
{
    internal class ConfigManager : NodeHelper
    {
        internal ConfigManager(FunctionEditor AnnotationHelper, int PageIndex, bool IsPreview)
            : base(AnnotationHelper, PageIndex, IsPreview)
        {
        }

        internal override Thumb ExtractPath(PathVisualAppearance AnnotationTemplate)
        {
            return new ActivityContext(AnnotationTemplate);
        }
    }

    internal class PaneHelper : ServerLayout
    {
        internal PaneHelper(FunctionEditor AnnotationHelper, int PageIndex, bool IsPreview)
            : base(AnnotationHelper, PageIndex, IsPreview)
        {
        }

        internal override Thumb ExtractPath(PathVisualAppearance AnnotationTemplate)
        {
            return new ActivityContext(AnnotationTemplate);
        }
    }

    internal class ActivityContext : BookmarkEditor
    {
        internal ActivityContext(PathVisualAppearance AnnotationTemplate)
            : base(AnnotationTemplate)
        {
        }

        protected override System.Windows.Shapes.Shape NavigateForm()
        {
            // A Path is returned because its Data property accepts any geometry, such as the
            // diamond that ArrangeOverride assigns.
            return new System.Windows.Shapes.Path();
        }

        protected override System.Windows.Size ArrangeOverride(System.Windows.Size finalSize)
        {
            int size = 12;

            System.Windows.Media.PathGeometry pathGeometry = new System.Windows.Media.PathGeometry();
            System.Windows.Media.PathFigure pathFigure = new System.Windows.Media.PathFigure();
            pathFigure.IsFilled = true;
            pathFigure.IsClosed = true;
            // With size 12 and integer division, the four corners are (6,0), (12,6), (6,12) and
            // (0,6). That makes a diamond inside a 12 by 12 box, closed back to the start and
            // filled, whatever finalSize is.
            pathFigure.StartPoint = new System.Windows.Point(size / 2, 0);
            pathFigure.Segments.Add(new System.Windows.Media.LineSegment(new System.Windows.Point(size, size / 2), true));
            pathFigure.Segments.Add(new System.Windows.Media.LineSegment(new System.Windows.Point(size / 2, size), true));
            pathFigure.Segments.Add(new System.Windows.Media.LineSegment(new System.Windows.Point(0, size / 2), true));
            pathGeometry.Figures.Add(pathFigure);
            (polygon as System.Windows.Shapes.Path).Data = pathGeometry;
            return base.ArrangeOverride(finalSize);
        }
    }
}
