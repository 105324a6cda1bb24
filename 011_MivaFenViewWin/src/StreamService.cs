/*
 * Edits a form field or free-text annotation in place by laying a WinForms control over its
 * rectangle on the page. TogglePackage picks a TextBox, ListBox or ComboBox by field type, fills
 * it from the annotation's current value, focuses it and captures the mouse on the view. When the
 * control loses focus, DetachMenu writes the edited value back to the visual annotation, releases
 * the capture, and removes and disposes the control. ReduceNode moves the control after the page
 * shifts, TogglePage tells whether a view point falls on it, and JoinTeltanex detaches it when the
 * tool is disposed.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using MivaFen.View.Forms;
using MivaFen.View.Annotations;
using MivaFen.Annotations;
using MivaFen.Graphics;
using MivaFen.Forms;

namespace MivaFen.View.Win
{
    /************************************************/

    internal class StreamService : RegistryTable
    {
        /********************************************/

        private Control _field;
        /// <summary>
        /// This holds the annotation being edited; TogglePackage sets it and DetachMenu clears it.
        /// _field above is null whenever no editing control is shown.
        /// </summary>
        private PdfVisualAnnotation _visual;
        /// <summary>
        /// The field type picks both the control that gets built and the property that DetachMenu
        /// writes back.
        /// </summary>
        private PdfFieldType _fieldType;
        /// <summary>
        /// This rectangle is relative to the page's corner; adding the page's ToggleStub and
        /// CheckPage gives view coordinates.
        /// </summary>
        private Rectangle _bounds;
        /// <summary>
        /// This is a separate field from the inherited _page, and the methods of this class read
        /// this one, which TogglePackage sets.
        /// </summary>
        private PluginSerializer _page;

        internal StreamService(PdfDocumentView view) : 
            base(view)
        {
        }



        /********************************************/

        internal void TogglePackage(PluginSerializer page, PdfVisualAnnotation annotation, PdfFieldType fieldType,Rectangle bounds)
        {
            _page = page;
            _visual = annotation;
            _fieldType = fieldType;
            _bounds = bounds;

            // Each branch places its control at the page offset plus the field's top-left corner
            // and sizes it to the field. Setting MinimumSize as well keeps the control from being
            // made smaller.
            switch (fieldType)
            {
                case PdfFieldType.TextField:
                    {
                        TextBox textBox = new TextBox();

                        // LostFocus ends the edit through DetachMenu, and all three control kinds
                        // share this handler.
                        textBox.LostFocus += new EventHandler(OnFieldEditingTextBoxLostFocus);
                        textBox.Location = new Point(page.ToggleStub + bounds.Left, page.CheckPage + bounds.Top);
                        textBox.MinimumSize = bounds.Size;
                        textBox.Size = bounds.Size;
                        _view.Controls.Add(textBox);
                        // TextField is the free-text annotation case: the text comes from the
                        // annotation's Contents and the box is always multiline.
                        textBox.Text = (_visual as PdfVisualFreeTextAnnotation).Contents;
                        textBox.Multiline = true;
                        textBox.Focus();
                        _field = textBox;

                        break;
                    }

                case PdfFieldType.TextBoxField:
                    {
                        TextBox textBox = new TextBox();

                        textBox.LostFocus += new EventHandler(OnFieldEditingTextBoxLostFocus);
                        textBox.Location = new Point(page.ToggleStub + bounds.Left, page.CheckPage + bounds.Top);
                        textBox.MinimumSize = bounds.Size;
                        textBox.Size = bounds.Size;
                        _view.Controls.Add(textBox);
                        // The value is read with an as-cast to string, so a value that isn't a
                        // string gives null. Multiline follows the PdfTextBoxField setting.
                        textBox.Text = (((_visual as PdfVisualFieldWidget).Widget.Field).Value as string);
                        textBox.Multiline = (((_visual as PdfVisualFieldWidget).Widget.Field) as PdfTextBoxField).Multiline;
                        textBox.Focus();
                        _field = textBox;
                        break;
                    }

                case PdfFieldType.ListBoxField:
                    {
                        ListBox listBox = new ListBox();

                        listBox.LostFocus += new EventHandler(OnFieldEditingTextBoxLostFocus);
                        listBox.Location = new Point(page.ToggleStub + bounds.Left, page.CheckPage + bounds.Top);
                        // With IntegralHeight false, the list keeps the exact field height instead
                        // of shrinking to whole rows.
                        listBox.IntegralHeight = false;
                        listBox.MinimumSize = bounds.Size;
                        listBox.Size = bounds.Size;
                        // Owner drawing sends item painting to OnFieldEditingListBoxDrawItem.
                        listBox.DrawMode = DrawMode.OwnerDrawFixed;
                        listBox.DrawItem += new DrawItemEventHandler(OnFieldEditingListBoxDrawItem);

                        PdfListBoxField listBoxField = ((_visual as PdfVisualFieldWidget).Widget.Field) as PdfListBoxField;

                        for (int i = 0; i < listBoxField.Items.Count; i++)
                        {
                            // Item names are added in field order so the list's indexes match the
                            // field's, which lets SelectedIndex be copied in and, in DetachMenu,
                            // back out.
                            int index = listBox.Items.Add(listBoxField.Items[i].Name);
                        }

                        listBox.SelectedIndex = listBoxField.SelectedIndex;

                        // Scales the widget font to the view and rounds to nearest. Font 12,
                        // ListTeltanex 96 and Zoom 100 give 12 * 96 * 100 / 7200 = 16 pixels.
                        listBox.ItemHeight = (int)((((_visual as PdfVisualFieldWidget).Widget.Font.Size * _view.ListTeltanex * _view.Zoom) / 7200.0) + 0.5);
                        
                        _view.Controls.Add(listBox);
                        listBox.Focus();
                        _field = listBox;

                        break;
                    }

                case PdfFieldType.ComboBoxField:
                    {
                        ComboBox comboBox = new ComboBox();

                        comboBox.LostFocus += new EventHandler(OnFieldEditingTextBoxLostFocus);
                        comboBox.DrawMode = DrawMode.OwnerDrawFixed;
                        comboBox.DrawItem += new DrawItemEventHandler(OnFieldEditingComboBoxDrawItem);
                        comboBox.MeasureItem += new MeasureItemEventHandler(OnFieldEditingComboBoxMeasureItem);
                        // DropDownList lets the user only pick one of the field's items and not
                        // type new text.
                        comboBox.DropDownStyle = ComboBoxStyle.DropDownList;
                        comboBox.Location = new Point(page.ToggleStub + bounds.Left, page.CheckPage + bounds.Top);
                        comboBox.IntegralHeight = false;
                        comboBox.MinimumSize = bounds.Size;
                        comboBox.Size = bounds.Size;
                        comboBox.ItemHeight = bounds.Height;

                        PdfComboBoxField comboBoxField = ((_visual as PdfVisualFieldWidget).Widget.Field) as PdfComboBoxField;

                        for (int i = 0; i < comboBoxField.Items.Count; i++)
                        {
                            comboBox.Items.Add(comboBoxField.Items[i].Name);
                        }

                        comboBox.SelectedIndex = comboBoxField.SelectedIndex;

                        _view.Controls.Add(comboBox);
                        comboBox.Focus();
                        _field = comboBox;

                        break;
                    }
                    
                    // Push buttons get no control, but the mouse is still captured below.
                    case PdfFieldType.PushButtonField:
                    {

                        break;
                    }
            }

            // The capture is set for every field type and released by DetachMenu.
            _view.Capture = true;
        }

        /********************************************/

        private void OnFieldEditingTextBoxLostFocus(object sender, EventArgs e)
        {
            DetachMenu();
        }

        /********************************************/

        private void OnFieldEditingComboBoxDrawItem(object sender, DrawItemEventArgs e)
        {
            ComboBox comboBox = sender as ComboBox;

            e.DrawBackground();

            // The index is negative when there is no item to draw, and then only the background is
            // painted.
            if (e.Index >= 0)
            {
                StringFormat format = new StringFormat();
                format.Alignment = StringAlignment.Near;
                format.LineAlignment = StringAlignment.Center;
                Brush brush = new SolidBrush(e.ForeColor);

                if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
                {
                    // Selected items switch to the system highlight text brush to match the
                    // highlight background that DrawBackground paints.
                    brush = SystemBrushes.HighlightText;
                }

                e.Graphics.DrawString(comboBox.Items[e.Index].ToString(), e.Font, brush, new RectangleF(e.Bounds.X, e.Bounds.Y, e.Bounds.Width, e.Bounds.Height), format);
            }
        }

        /********************************************/

        private void OnFieldEditingComboBoxMeasureItem(object sender, MeasureItemEventArgs e)
        {
            // Items are two pixels shorter than the field, so a field 20 high gives items 18 high.
            e.ItemHeight = _bounds.Height - 2;
            e.ItemWidth = _bounds.Width;
        }

        /********************************************/

        // draws item
        private void OnFieldEditingListBoxDrawItem(object sender, DrawItemEventArgs e)
        {
            ListBox listBox = sender as ListBox;

            e.DrawBackground();

            if (e.Index >= 0)
            {
                // This draws the same way as the combo box handler, with the text left-aligned and
                // vertically centered in the item bounds.
                StringFormat format = new StringFormat();
                format.Alignment = StringAlignment.Near;
                format.LineAlignment = StringAlignment.Center;
                Brush brush = new SolidBrush(e.ForeColor);

                if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
                {
                    brush = SystemBrushes.HighlightText;
                }

                e.Graphics.DrawString(listBox.Items[e.Index].ToString(), e.Font, brush, new RectangleF(e.Bounds.X, e.Bounds.Y, e.Bounds.Width, e.Bounds.Height), format);
            }
        }

        /********************************************/

        // updates sizes for field editing controls
        internal void ReduceNode()
        {
            if (_field != null)
            {
                // The location is recomputed from the page's current ToggleStub and CheckPage plus
                // the stored bounds, so the control follows a page that has moved. Push buttons
                // have no control and are skipped.
                switch (_fieldType)
                {
                    case PdfFieldType.TextBoxField:
                    case PdfFieldType.ListBoxField:
                    case PdfFieldType.ComboBoxField:
                    case PdfFieldType.TextField:
                        {
                            _field.Location = new Point(_page.ToggleStub + _bounds.Left, _page.CheckPage + _bounds.Top);
                            _field.MinimumSize = _bounds.Size;
                            _field.Size = _bounds.Size;
                            break;
                        }
                }
            }
        }

        /********************************************/

        // sets field data and removes editing control
        internal void DetachMenu()
        {
            // Returns once disposed, so a LostFocus that fires after JoinTeltanex writes nothing
            // back.
            if (_disposed)
            {
                return;
            }

            // This releases the capture taken by TogglePackage even when no control is shown.
            _view.Capture = false;

            if (_field != null)
            {
                // Values are written through the widget's VisualField, although TogglePackage read
                // them from Widget.Field.
                switch (_fieldType)
                {
                    case PdfFieldType.TextField:
                        {
                            TextBox textBox = _field as TextBox;
                            (_visual as PdfVisualFreeTextAnnotation).Contents = textBox.Text;
                            break;
                        }

                    case PdfFieldType.TextBoxField:
                        {
                            TextBox textBox = _field as TextBox;
                            (((_visual as PdfVisualFieldWidget).VisualField) as PdfVisualTextBoxField).Text = textBox.Text;
                            break;
                        }

                    case PdfFieldType.ListBoxField:
                        {
                            // A ListBox with nothing selected writes -1.
                            ListBox listBox = _field as ListBox;
                            (((_visual as PdfVisualFieldWidget).VisualField) as PdfVisualListBoxField).SelectedIndex = listBox.SelectedIndex;
                            break;
                        }

                    case PdfFieldType.ComboBoxField:
                        {
                            ComboBox comboBox = _field as ComboBox;
                            (((_visual as PdfVisualFieldWidget).VisualField) as PdfVisualComboBoxField).SelectedIndex = comboBox.SelectedIndex;
                            break;
                        }
                    
                    case PdfFieldType.PushButtonField:
                    {
                        break;
                    }
                }

                // The control is removed from the view before it is disposed, and _field is then
                // cleared, so a later call, such as another LostFocus, skips the write-back.
                _view.Controls.Remove(_field);

                if (_field != null)
                {
                    _field.Dispose();
                }

                _field = null;
            }

            // _visual is cleared on every call that gets past the disposed check, with or without
            // a control.
            _visual = null;
        }


        /********************************************/

          protected override void JoinTeltanex()
        {
            // The flag is set before the control is removed, so DetachMenu ignores any focus
            // events from here on.
            _disposed = true;
            _view.Controls.Remove(_field);
        }


        /********************************************/

        // returns - true - event is handled. point is in field editing area
        internal bool TogglePage(Point offset)
        {
            bool handled = false;

            // With no control shown, the result is false.
            if (_field != null)
            {
                // offset is a copy, so shifting it to page-relative coordinates leaves the
                // caller's point unchanged. With ToggleStub 40, CheckPage 10 and bounds (100, 200,
                // 150, 20), the view point (150, 215) becomes (110, 205), which is inside.
                offset.Offset(-_page.ToggleStub, -_page.CheckPage);
                handled = _bounds.Contains(offset);
            }

            return handled;
        }

        /********************************************/
    }
}
