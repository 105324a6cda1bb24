using System.Windows.Controls.Primitives;
using System.Windows;
using MivaFen.View.Annotations;
using MivaFen.Graphics;
using MivaFen.Annotations;

namespace MivaFen.View.Wpf
{
    /// <summary>
    /// Визуальный элемент для тяжи.
    /// </summary>
    class FormSettings : BitmapProvider
    {
        /// <summary>
        /// Создает визуальный объект для пользовательской тяжи.
        /// </summary>
        /// <param name="owner">Аннотация — владелец.</param>
        /// <param name="isCreating">Признак создаваемой аннотации.</param>
        internal FormSettings(MemoryResolver owner, int kind, bool isCreating)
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
            // Handles for this annotation type are ActivatorDesigner thumbs.
            return new ActivatorDesigner(appearance);
        }
    }
}
