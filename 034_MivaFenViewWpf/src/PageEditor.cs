using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Shapes;

using SolidColorBrush = System.Windows.Media.SolidColorBrush;
using VisualCollection = System.Windows.Media.VisualCollection;

namespace MivaFen.View.Wpf
{
	/// <summary>
	/// Линия выделения.
	/// </summary>
	internal class PageEditor : Thumb
	{
		#region Поля.

		/// <summary>
		/// Линия пунктирная.
		/// </summary>
		protected Shape firstFont;

		/// <summary>
		/// Cписок элементов.
		/// </summary>
		private VisualCollection visuals;

		#endregion

		#region Конструкторы.

		/// <summary>
		/// Инициализация нового экземпляра класса.
		/// </summary>
		/// <param name="appearance">Внешний вид рамки выделения.</param>
		internal PageEditor(PathVisualAppearance appearance)
		{
			// The collection owns the shape as this thumb's only visual child.
			visuals = new VisualCollection(this);
			// HideAddin returns null here, so a derived class must override it or the next uses of
			// the shape throw.
			this.firstFont = HideAddin();

			// Устанавливаем кисть заполнения и линии, если они не null.
			SolidColorBrush brush = appearance.Fill;
			if (brush != null)
			{
				// The fill is copied as an opaque colour; the alpha of the given brush is dropped.
				brush = new SolidColorBrush(System.Windows.Media.Color.FromRgb(brush.Color.R, brush.Color.G, brush.Color.B));
			}

			if (appearance.Outline != null)
			{
				this.firstFont.Stroke = appearance.Outline.Brush;
				this.firstFont.StrokeThickness = appearance.Outline.Thickness;
				// Outline must have a DashStyle whenever it is set, since its Dashes are read
				// without a check.
				this.firstFont.StrokeDashArray = appearance.Outline.DashStyle.Dashes;

				//составная линия ресайзера, кисть заполнения
				var solidColorBrush = appearance.Outline.Brush as SolidColorBrush;
				if (solidColorBrush != null)
				{
					// A solid outline gives the grip a fill blended about 25% toward the outline
					// colour over white; for R=0 the value is 255*0.749 = 191.
					var transp = 0.25098039215686274;
					var transp2 = 1d - transp;
					var r = (byte)(255 * transp2 + solidColorBrush.Color.R * transp);
					var g = (byte)(255 * transp2 + solidColorBrush.Color.G * transp);
					var bb = (byte)(255 * transp2 + solidColorBrush.Color.B * transp);
					// This replaces any appearance fill, so a solid outline overrides the Fill
					// setting.
					brush = new SolidColorBrush(System.Windows.Media.Color.FromRgb(r, g, bb));
				}
			}

			this.firstFont.Fill = brush;
			int s = visuals.Add(this.firstFont);
		}

		#endregion

		#region Методы.

		/// <summary>
		/// Создание фигуры ползунка в производном классе.
		/// </summary>
		protected virtual Shape HideAddin()
		{
			return null;
		}

		#endregion

		#region Защищенные переопределенные методы.

		// Получение дочерних элементов визуальных объектов по их индексу.
		protected override int VisualChildrenCount
		{
			// Свойство только для чтения.
			get { return visuals.Count; }
		}

		protected override System.Windows.Media.Visual GetVisualChild(int index)
		{
			return visuals[index];
		}

		#endregion
	}
}
