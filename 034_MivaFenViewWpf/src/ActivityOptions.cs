using MivaFen.View.Annotations;
using MivaFen.Graphics;
using System.Windows.Controls.Primitives;
using System.Windows.Shapes;
using System.Windows;
using System.Windows.Media;
using MivaFen.Annotations;
using Color = System.Windows.Media.Color;

namespace MivaFen.View.Wpf
{
    /// <summary>
    /// Визуальный элемент для тяжи в групповом режиме.
    /// </summary>
    class ActivityOptions : Thumb
    {
        /// <summary>
        /// Shape элемент.
        /// </summary>
        protected Shape dataPosition;

        /// <summary>
        /// Используется для организации визуального дерева.
        /// </summary>
        private VisualCollection visuals;

        /// <summary>
        /// Создает визуальный объект для пользовательской тяжи.
        /// </summary>
        /// <param name="appearance">Визуальные настройки.</param>
        internal ActivityOptions(PathVisualAppearance appearance)
        {
            // Created before UncheckActivity, because the shape is added to this collection at the
            // end of the constructor.
            this.visuals = new VisualCollection(this);

            // This base returns null, so the dereferences below need a subclass that overrides
            // UncheckActivity and returns a real shape.
            this.dataPosition = this.UncheckActivity();

            SolidColorBrush fill = appearance.Fill;
            if (fill != null)
            {
                // Rebuilt from RGB only, so any alpha in the appearance fill is dropped and the
                // handle is opaque.
                fill = new SolidColorBrush(Color.FromRgb(fill.Color.R, fill.Color.G, fill.Color.B));
            }

            if (appearance.Outline != null)
            {
                this.dataPosition.Stroke = appearance.Outline.Brush;
                this.dataPosition.StrokeThickness = appearance.Outline.Thickness;
                this.dataPosition.StrokeDashArray = appearance.Outline.DashStyle.Dashes;

                SolidColorBrush brush = appearance.Outline.Brush as SolidColorBrush;
                if (brush != null)
                {
                    // alpha = 0.25

                    double transparency = 0.25098039215686274;
                    // The outline colour is blended 25% over white. Red 200 gives 255*0.749 +
                    // 200*0.251, about 241.
                    double opacity = 1 - transparency;

                    byte r = (byte)(255 * opacity + brush.Color.R * transparency);
                    byte g = (byte)(255 * opacity + brush.Color.G * transparency);
                    byte b = (byte)(255 * opacity + brush.Color.B * transparency);

                    // With a solid outline brush, this tint takes the place of the appearance
                    // fill.
                    fill = new SolidColorBrush(Color.FromRgb(r, g, b));
                }
            }

            this.dataPosition.Fill = fill;

            // Добавляем визуал в дерево	
            this.visuals.Add(this.dataPosition);
        }

        /// <summary>
        /// Создает объект формы для отображения визуально.
        /// </summary>
        /// <returns>Объект формы для помещения в визуальное дерево.</returns>
        protected virtual Shape UncheckActivity()
        {
            return null;
        }

        /// <summary>
        /// Возвращает число визуальных объектов содержащихся внутри.
        /// </summary>
        protected override int VisualChildrenCount
        {
            get { return this.visuals.Count; }
        }

        /// <summary>
        /// Возвращает визуальный объект с определенным индексом.
        /// </summary>
        /// <param name="index">Индекс визуального объекта.</param>
        /// <returns>Возвращает визуальный объект с определенным индексом.</returns>
        protected override Visual GetVisualChild(int index)
        {
            return this.visuals[index];
        }
    }
}
