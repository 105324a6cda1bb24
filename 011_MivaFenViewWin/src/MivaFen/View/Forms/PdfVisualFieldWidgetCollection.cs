using System;
using System.Collections.Generic;
using MivaFen.Forms;
using MivaFen.View.Annotations;
using System.Collections.ObjectModel;
using MivaFen.View.Win;

namespace MivaFen.View.Forms
{
    /// <summary>
    /// Defines the collection of visual annotation objects.
    /// </summary>
    public class PdfVisualFieldWidgetCollection : Collection<PdfVisualFieldWidget>
    {

        private PdfVisualField visualField;

        internal PdfVisualFieldWidgetCollection(PdfVisualField visualField)
        {
            this.visualField = visualField;

            // Mirrors the field's widgets in the same order, so that an index here refers to the
            // same widget in the underlying collection.
            for (int i = 0; i < visualField.Field.Widgets.Count; i++)
            {
                // base.InsertItem skips the null check in the override; wrappers created here are
                // never null.
                base.InsertItem(i, PdfVisualFieldWidget.RemoveAssistant(visualField, visualField.Field.Widgets[i]));
            }

        }

        /// <summary>
        /// Inserts new visual annotation at specified position and also inserts its widget in underlying field widget collection.
        /// </summary>
        /// <param name="index">Insert position index.</param>
        /// <param name="item">Visual annotation to insert.</param>
        /// <exception cref="ArgumentNullException">Item to insert is null.</exception>
        protected override void InsertItem(int index, PdfVisualFieldWidget item)
        {
            if (item == null) throw new ArgumentNullException(DatabaseDesigner.ConnectActivity(86));           
            // The underlying collection goes first, so a widget it refuses is left out of both.
            visualField.Field.Widgets.Insert(index, item.Widget);
            base.InsertItem(index, item);
        }

        /// <summary>
        /// Removes visual annotation at specified position and also removes it from underlying field widget collection.
        /// </summary>
        /// <param name="index">Remove position index.</param>        
        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
            // This depends on the same order as the underlying collection, kept from construction
            // onwards.
            visualField.Field.Widgets.RemoveAt(index);           
        }

        /// <summary>
        /// Removes all elements from collection.
        /// </summary>
        protected override void ClearItems()
        {
            base.ClearItems();
            // Clearing also removes every widget from the underlying field.
            visualField.Field.Widgets.Clear();
        }


        /// <summary>
        /// This method has no effect.
        /// </summary>
        /// <param name="fields">Fields.</param>
        public void Remove(IEnumerable<PdfVisualField> fields)
        {
            
        }
    }
}
