using System;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using MivaFen.View.Annotations;
using System.Windows;
using System.Windows.Shapes;
using System.Windows.Input;

namespace MivaFen.View.Wpf
{
    /// <summary>
    /// Визуал для линии.
    /// </summary>
    class OptionsToken : Thumb
    {
        /// <summary>
        /// The line's owning annotation; its ClearResource supplies the zoom, the DPI and the
        /// interaction handler used below.
        /// </summary>
        private MemoryResolver owner;
        /// <summary>
        /// True only until the first left-button release, so the click that finishes creating the
        /// line never counts as a delete click.
        /// </summary>
        private bool isCreating;

        /// <summary>
        /// Текущая первая точка.
        /// </summary>
        private Point firstPoint;

        /// <summary>
        /// Координаты последней точки.
        /// </summary>
        private Point secondPoint;

        /// <summary>
        /// Служит для отображения формы линии.
        /// </summary>
        private Path shape;

        /// <summary>
        /// Используется для организации визуального дерева.
        /// </summary>
        protected VisualCollection parentLock;

        /// <summary>
        /// Создает визуальный объект для линии.
        /// </summary>
        /// <param name="owner">Владелец.</param>
        /// <param name="appearance">Визуальные настройки.</param>
        /// <param name="isCreating">Признак создаваемой аннотации.</param>
        internal OptionsToken(MemoryResolver owner, PathVisualAppearance appearance, bool isCreating)
        {
            // Дерево визуальных объектов.
            this.parentLock = new VisualCollection(this);

            // Добавление формы линии.
            this.shape = new Path();
            // Fill always comes from the appearance, so the hit band between the two outline sides
            // is painted even without an outline.
            this.shape.Fill = appearance.Fill;
            if (appearance.Outline != null)
            {
                // Stroke settings are copied only when an outline is present; otherwise the Path
                // keeps its default stroke.
                this.shape.Stroke = appearance.Outline.Brush;
                this.shape.StrokeThickness = appearance.Outline.Thickness;
                this.shape.StrokeDashArray = appearance.Outline.DashStyle.Dashes;
            }
            // The Path must live in parentLock, since VisualChildrenCount and GetVisualChild
            // report only that collection to WPF.
            int index = this.parentLock.Add(this.shape);

            this.owner = owner;
            this.isCreating = isCreating;
        }

        /// <summary>
        /// Возвращает число визуальных объектов содержащихся внутри.
        /// </summary>
        protected override int VisualChildrenCount
        {
            get { return this.parentLock.Count; }
        }

        /// <summary>
        /// Регистрирует смещение линии.
        /// </summary>
        /// <param name="first">Смещение первой точки.</param>
        /// <param name="second">Смещение второй точки.</param>
        internal void UnregisterBuilder(Point first, Point second)
        {
            // Only stores the endpoints; the geometry is rebuilt from them in ArrangeOverride, so
            // the caller has to arrange after calling this.
            this.firstPoint = first;
            this.secondPoint = second;
        }

        /// <summary>
        /// Финализирует вычисление координат контура линии.
        /// </summary>
        /// <param name="first">Текущая первая точка.</param>
        /// <param name="second">Текущая вторая точка.</param>
        /// <param name="thickness">Ширина линии.</param>
        /// <returns>
        /// Возвращает массив, в котором нулевая и третья точки контура лежат около первой точки,
        /// первая и вторая — около второй точки. Нулевая-первая образуют одну сторону контура,
        /// вторая-третья — противоположную.
        /// </returns>
        private Point[] CalculateOutline(Point first, Point second, double thickness)
        {
            Point[] result = new Point[4];

            // A vertical line would make the slope below divide by zero, so the band is widened
            // along X alone.
            if (first.X == second.X)
            {
                result[0].X = first.X - thickness / 2;
                result[0].Y = first.Y;

                result[3].X = first.X + thickness / 2;
                result[3].Y = first.Y;

                result[1].X = second.X - thickness / 2;
                result[1].Y = second.Y;

                result[2].X = second.X + thickness / 2;
                result[2].Y = second.Y;
            }
            else if (first.Y == second.Y)
            {
                // A horizontal line also gets its own branch, because the general slope formula
                // would give an infinite value here.
                result[0].Y = first.Y - thickness / 2;
                result[0].X = first.X;

                result[3].Y = first.Y + thickness / 2;
                result[3].X = first.X;

                result[1].Y = second.Y - thickness / 2;
                result[1].X = second.X;

                result[2].Y = second.Y + thickness / 2;
                result[2].X = second.X;
            }
            else
            {
                // Slope of the perpendicular. For (0,0) to (4,3): angle = -4/3, deltaX =
                // t/(sqrt(1+16/9))*0.5 = 0.3t, deltaY = -0.4t, an offset of t/2 across the line.
                double angle = (first.X - second.X) / (second.Y - first.Y);
                double deltaX = thickness / Math.Sqrt(1 + angle * angle) * 0.5;
                double deltaY = angle * deltaX;

                result[0].X = first.X - deltaX;
                result[0].Y = first.Y - deltaY;

                result[3].X = first.X + deltaX;
                result[3].Y = first.Y + deltaY;

                result[1].X = second.X - deltaX;
                result[1].Y = second.Y - deltaY;

                result[2].X = second.X + deltaX;
                result[2].Y = second.Y + deltaY;
            }

            return result;
        }

        /// <summary>
        /// Возвращает визуальный объект с определенным индексом.
        /// </summary>
        /// <param name="index">Индекс визуального объекта.</param>
        /// <returns>Возвращает визуальный объект с определенным индексом.</returns>
        protected override Visual GetVisualChild(int index)
        {
            return this.parentLock[index];
        }

        /// <summary>
        /// Размещает все дочерние элементы и определяет общий размер.
        /// </summary>
        /// <param name="finalSize">Конечный размер, который управляющий элемент должен использовать для размещения своих дочерних элементов.</param>
        /// <returns>Фактический размер, использованный для размещения дочерних объектов визуального класса.</returns>
        protected override Size ArrangeOverride(Size finalSize)
        {
            // Both casts are unchecked, so ClearResource must be an ImageManager whose
            // LoadMenuItem is a PdfVisualLineAnnotation, or a NullReferenceException is thrown
            // here.
            PdfVisualLineAnnotation annotation = (this.owner.ClearResource as ImageManager).LoadMenuItem as PdfVisualLineAnnotation;

            double thickness = 0;
            if (annotation.Line != null)
            {
                // Points are 1/72 inch: width * zoom% * DPI/72, plus 4 extra pixels so the line is
                // easier to hit. Zoom 100, width 1, DPI 96 gives about 5.33.
                thickness = (this.owner.ClearResource.DeleteXmlFile.Zoom / 100d) * annotation.Line.Width * this.owner.ClearResource.DeleteXmlFile.ActiveDpi / 72 + 4;
            }

            PathGeometry geometry = new PathGeometry();

            // With no Line the thickness stays 0, so the band has no width and only the line
            // figure is left.
            Point[] points = this.CalculateOutline(firstPoint, secondPoint, thickness);

            PathFigure outline = new PathFigure();
            // The filled band is what catches the mouse, so dragging works even on thin lines; its
            // edges are not stroked (isStroked false).
            outline.IsFilled = true;
            outline.IsClosed = true;
            outline.StartPoint = points[0];
            outline.Segments.Add(new LineSegment(points[1], false));
            outline.Segments.Add(new LineSegment(points[2], false));
            outline.Segments.Add(new LineSegment(points[3], false));
            geometry.Figures.Add(outline);

            // The visible line is a second figure drawn from the real endpoints, on top of the
            // band.
            PathFigure body = new PathFigure();
            body.StartPoint = firstPoint;
            body.Segments.Add(new LineSegment(secondPoint, true));
            geometry.Figures.Add(body);

            this.shape.Data = geometry;

            return base.ArrangeOverride(finalSize);
        }

        /// <summary>
        /// Содержит код, вызываемый при наступлении события.
        /// </summary>
        /// <param name="e">Аргумент события.</param>
        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonUp(e);

            // Логика инициализации аннотации.
            if (this.isCreating)
            {
                // The release that ends creation is used up here and never reaches the Ctrl-delete
                // check.
                this.isCreating = false;
                return;
            }

            // Логика удаления аннотации.
            if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
            {
                // Ctrl+click needs ClearResource to be a ServerSettings and its handler a
                // DriveCollection; FreeAssembly then gets the annotation to remove.
                ServerSettings index = this.owner.ClearResource as ServerSettings;
                (index.DeleteXmlFile.InteractionHandler as DriveCollection).FreeAssembly(index, false);
                // Marked handled so nothing further processes this click on a deleted annotation.
                e.Handled = true;
            }
        }
    }
}
