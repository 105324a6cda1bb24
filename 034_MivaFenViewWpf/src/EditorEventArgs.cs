using System.Windows.Controls.Primitives;
using System.Windows;
using MivaFen.View.Annotations;
using MivaFen.Graphics;
using MivaFen.Annotations;

namespace MivaFen.View.Wpf
{
    /// <summary>
    /// ректангл.
    /// </summary>
    class EditorEventArgs : BitmapStack
    {
        /// <summary>
        /// Создает визуальный объект для аннотации.
        /// </summary>
        /// <param name="owner">Аннотация — владелец.</param>
        /// <param name="isCreating">Признак создаваемой аннотации.</param>
        internal EditorEventArgs(MemoryResolver owner, int kind, bool isCreating)
            : base(owner, kind, isCreating)
        {
        }

        /// <summary>
        /// Возвращает Thumb для изменения размера аннотации.
        /// </summary>
        /// <param name="appearance">Визуальные настройки</param>
        /// <returns> Thumb для изменения размера аннотации </returns>
        internal override Thumb ShowBuilder(PathVisualAppearance appearance)
        {
            // Rectangle handles are ActivatorDesigner thumbs, the same as in FormSettings.
            return new ActivatorDesigner(appearance);
        }
    }
}
