using System.Windows.Controls.Primitives;

namespace MivaFen.View.Wpf
{
	/// <summary>
	/// Группа ползунков.
	/// </summary>
	internal class GroupTree : MenuEditor
	{
		#region Constructors

		/// <summary>
		/// Инициализация нового экземпляра класса.
		/// </summary>
		/// <param name="adornedElement">Элемент, подлежащий выделению.</param>
		/// <param name="thumbs">Ползунки в группе ползунков.</param>
		/// <param name="showTooltip">Признак отображения всплывающей подсказки.</param>
		internal GroupTree(XmlFileQueue adornedElement, int thumbs, bool showTooltip)
			: base(adornedElement, thumbs, showTooltip)
		{
		}

		#endregion

		#region Methods

		/// <summary>
		/// Если ползунок в группе, переопределить отображаемый ползунок в производном классе.
		/// </summary>
		/// <param name="appearance">Внешний вид рамки выделения.</param>
		internal override Thumb HideXmlFile(PathVisualAppearance appearance)
		{
			// Grips in a group are drawn as ActivatorService thumbs with the frame's appearance
			// rather than plain thumbs.
			return new ActivatorService(appearance);
		}
		#endregion
	}
}
