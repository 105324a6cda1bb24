using System.Windows.Controls.Primitives;
using MivaFen.View.Annotations;
using System.Windows;
using MivaFen.Graphics;
using MivaFen.Annotations;

namespace MivaFen.View.Wpf
{
    /// <summary>
    /// Визуал для полигона.
    /// </summary>
    class DriveTree : BitmapProvider
    {
        /// <summary>
        /// Создает визуальный объект для полигона.
        /// </summary>
        /// <param name="owner">Аннотация — владелец.</param>
        /// <param name="isCreating">Признак создаваемой аннотации.</param>
        internal DriveTree(MemoryResolver owner, int kind, bool isCreating)
            : base(owner, kind, isCreating)
        {
        }

        /// <summary>
        /// Возвращает Thumb для изменения размера аннотации.
        /// </summary>
        /// <param name="appearance">Визуальные настройки.</param>
        /// <returns>Thumb для изменения размера аннотации.</returns>
        internal override Thumb ShowBuilder(PathVisualAppearance appearance)
        {
            // Polygon handles are SelectionContext thumbs, not the ActivatorDesigner used by the
            // line and rectangle types.
            return new SelectionContext(appearance);
        }
    }
}
