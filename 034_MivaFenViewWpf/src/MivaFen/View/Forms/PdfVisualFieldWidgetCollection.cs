namespace MivaFen.View.Forms
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Represents collection of field annotation widgets.
    /// </summary>
    public class PdfVisualFieldWidgetCollection : System.Collections.ObjectModel.Collection<PdfVisualFieldWidget>
    {
        PdfVisualField m_visualField;

        internal PdfVisualFieldWidgetCollection(PdfVisualField visualField)
            : base()
        {
            this.m_visualField = visualField;
            // Wrappers are created in the same order as the underlying widgets, so equal indexes
            // refer to the same widget.
            for (int i = 0; i < visualField.Field.Widgets.Count; i++)
            {
                // base.InsertItem skips the override, so loading does not touch the underlying
                // list.
                base.InsertItem(i, PdfVisualFieldWidget.Create(visualField, visualField.Field.Widgets[i]));
            }
        }

        /// <summary>
        /// Inserts item.
        /// </summary>
        /// <param name="index">Insert position.</param>
        /// <param name="item">Item.</param>
        protected override void InsertItem(int index, PdfVisualFieldWidget item)
        {
            if (item == null)
            {
                throw new System.ArgumentNullException("item");
            }

            // As removal, insertion changes the underlying widget list at the same index; it goes
            // first, so a widget it refuses is left out of both.
            this.m_visualField.Field.Widgets.Insert(index, item.Widget);
            base.InsertItem(index, item);
        }

        /// <summary>
        /// Removes item at specified position.
        /// </summary>
        /// <param name="index">Remove position.</param>
        protected override void RemoveItem(int index)
        {
            PdfVisualFieldWidget widget = this[index];

            base.RemoveItem(index);
            // Removes at the same index, relying on the two lists being in the same order.
            m_visualField.Field.Widgets.RemoveAt(index);

        }

        /// <summary>
        /// Removes all items.
        /// </summary>
        protected override void ClearItems()
        {
            base.ClearItems();
            // The underlying list is cleared after the visual one, leaving both empty.
            m_visualField.Field.Widgets.Clear();
        }

        public void Remove(IEnumerable<PdfVisualField> fields)
        {
        }
    }
}
