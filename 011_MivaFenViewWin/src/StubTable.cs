/*
 * In-place editor that lays a WinForms control over a form field or free text annotation on the
 * view. FormatWindow builds a text box, list box or combo box at the field's bounds shifted by the
 * page offset, fills it from the field, focuses it and captures the mouse for the view. When the
 * control loses focus, DisposeSymbol writes its text or selected index back to the visual
 * annotation, releases the capture and removes and disposes the control. RebuildDatabase moves the
 * control after the page offset changes, FreeQueue hit-tests points against it, and
 * SearchAssistant removes it without writing anything back.
 */
using System;
using System.Collections.Generic;

using System.Drawing;
using System.Windows.Forms;

namespace MivaFen.View.Win
{
  internal class StubTable:FormInfo
  {
    /// <summary>
    /// Control currently shown; null when no editor is open or the field type creates none.
    /// </summary>
    private Control editControl;
    private MivaFen.View.Annotations.PdfVisualAnnotation editedAnnotation;

    private Pdf.Forms.PdfFieldType editedFieldType;
    /// <summary>
    /// Field bounds relative to the page; the control's location adds the page's ExitStream and
    /// ConnectAspect. Example: bounds at (20,30) on a page at (100,200) place the control at
    /// (120,230).
    /// </summary>
    private Rectangle editBounds;

    /// <summary>
    /// Page the editor belongs to; RebuildDatabase and FreeQueue read its current offsets.
    /// </summary>
    private PartitionSerializer editPage;


    internal StubTable(PdfDocumentView view) : base(view)
    {


    }


    /// <summary>
    /// Stores the target and opens the matching editor. The annotation must match each case's cast:
    /// a free text annotation for FreeTextAnnotation, and a field widget with a text box, list box
    /// or combo box field for the others, or the cast yields null and the call fails. PushButton
    /// and any other type create no control.
    /// </summary>
    internal void FormatWindow(PartitionSerializer page, Pdf.View.Annotations.PdfVisualAnnotation annotation, Pdf.Forms.PdfFieldType fieldType, Rectangle bounds)
    {
      editPage = page;
      this.editedAnnotation = annotation;
      this.editedFieldType = fieldType;
      this.editBounds = bounds;


      switch (fieldType)
      {

        case Pdf.Forms.PdfFieldType.FreeTextAnnotation:

          TextBox tmp_textBox_ftext = new TextBox();
          // Losing focus commits and closes the editor; every control kind uses this same path.
          tmp_textBox_ftext.LostFocus += OnEditorLostFocus;
          tmp_textBox_ftext.Location = new Point(page.ExitStream+bounds.Left, page.ConnectAspect+bounds.Top);
          tmp_textBox_ftext.MinimumSize = bounds.Size;
          tmp_textBox_ftext.Size = bounds.Size;
          this.idCache.Controls.Add(tmp_textBox_ftext);
          tmp_textBox_ftext.Text = (annotation as Pdf.View.Annotations.PdfVisualFreeTextAnnotation).Contents;
          tmp_textBox_ftext.Multiline = true;

          tmp_textBox_ftext.Focus();

          this.editControl = tmp_textBox_ftext;

          break;


        case Pdf.Forms.PdfFieldType.TextBox:

          TextBox tmp_textBox = new TextBox();
          tmp_textBox.LostFocus += OnEditorLostFocus;
          tmp_textBox.Location = new Point(page.ExitStream + bounds.Left, page.ConnectAspect + bounds.Top);
          tmp_textBox.MinimumSize = bounds.Size;
          tmp_textBox.Size = bounds.Size;
          this.idCache.Controls.Add(tmp_textBox);
          // A field value that is not a string gives null, which the text box shows as empty.
          tmp_textBox.Text = (annotation as Pdf.View.Forms.PdfVisualFieldWidget).Widget.Field.Value as string;
          tmp_textBox.Multiline = ((annotation as Pdf.View.Forms.PdfVisualFieldWidget).Widget.Field as Pdf.Forms.PdfTextBoxField).Multiline;

          tmp_textBox.Focus();

          this.editControl = tmp_textBox;

          break;


        case Pdf.Forms.PdfFieldType.ListBox:

          ListBox tmp_listBox = new ListBox();
          tmp_listBox.LostFocus += OnEditorLostFocus;
          tmp_listBox.Location = new Point(page.ExitStream + bounds.Left, page.ConnectAspect + bounds.Top);
          tmp_listBox.IntegralHeight = false;
          tmp_listBox.MinimumSize = bounds.Size;
          tmp_listBox.Size = bounds.Size;
          // Owner drawing hands item rendering to OnListBoxDrawItem, using the item height set
          // below.
          tmp_listBox.DrawMode = DrawMode.OwnerDrawFixed;
          tmp_listBox.DrawItem += OnListBoxDrawItem;

          Pdf.Forms.PdfListBoxField tmp_pdfListBoxField = (annotation as Pdf.View.Forms.PdfVisualFieldWidget).Widget.Field as Pdf.Forms.PdfListBoxField;

          for (int i = 0; i < tmp_pdfListBoxField.Items.Count; i++)
          {
            tmp_listBox.Items.Add(tmp_pdfListBoxField.Items[i].Name);
          }

          // Copies the field's selection; the index must be -1 or inside the item list just
          // filled.
          tmp_listBox.SelectedIndex = tmp_pdfListBoxField.SelectedIndex;
          // Item height follows the field font at the current resolution and zoom. Example: font
          // size 12, ActiveDpi 96 and Zoom 100 give 12 * 96 * 100 / 7200 + 0.5 = 16.5, cast to 16.
          tmp_listBox.ItemHeight = (int)((annotation as Forms.PdfVisualFieldWidget).Widget.Font.Size * this.idCache.ActiveDpi * this.idCache.Zoom / 7200.0 + 0.5);

          this.idCache.Controls.Add(tmp_listBox);

          tmp_listBox.Focus();

          editControl = tmp_listBox;

          break;


        case Pdf.Forms.PdfFieldType.ComboBox:

          ComboBox tmp_comboBox = new ComboBox();
          tmp_comboBox.LostFocus += OnEditorLostFocus;
          tmp_comboBox.DrawMode = DrawMode.OwnerDrawFixed;
          tmp_comboBox.DrawItem += OnComboBoxDrawItem;
          tmp_comboBox.MeasureItem += OnComboBoxMeasureItem;
          // DropDownList allows only listed items, so the selected index is the only value to
          // write back.
          tmp_comboBox.DropDownStyle = ComboBoxStyle.DropDownList;
          tmp_comboBox.Location = new Point(page.ExitStream + bounds.Left, page.ConnectAspect + bounds.Top);
          tmp_comboBox.IntegralHeight = false;
          tmp_comboBox.MinimumSize = bounds.Size;
          tmp_comboBox.Size = bounds.Size;
          // Item height equals the field height so the closed box fills the bounds.
          tmp_comboBox.ItemHeight = bounds.Height;

          Pdf.Forms.PdfComboBoxField tmp_pdfComboBoxField = (annotation as Pdf.View.Forms.PdfVisualFieldWidget).Widget.Field as Pdf.Forms.PdfComboBoxField;

          for (int i = 0; i < tmp_pdfComboBoxField.Items.Count; i++)
          {
            tmp_comboBox.Items.Add(tmp_pdfComboBoxField.Items[i].Name);
          }

          tmp_comboBox.SelectedIndex = tmp_pdfComboBoxField.SelectedIndex;

          this.idCache.Controls.Add(tmp_comboBox);

          tmp_comboBox.Focus();

          editControl = tmp_comboBox;

          break;


        case Pdf.Forms.PdfFieldType.PushButton:

          break;
      }

      // Capture is set even when no control was created, as for PushButton; DisposeSymbol releases
      // it.
      this.idCache.Capture = true;
    }

    private void OnEditorLostFocus(object sender, EventArgs e)
    {
      DisposeSymbol();
    }

    private void OnComboBoxDrawItem(object sender, DrawItemEventArgs e)
    {
      ComboBox tmp_combo = sender as ComboBox;

      e.DrawBackground();

      // An index of -1, as for an empty combo box face, gets only the background.
      if (e.Index >= 0)
      {
        StringFormat tmp_stringFormat = new StringFormat();
        tmp_stringFormat.Alignment = StringAlignment.Near;
        tmp_stringFormat.LineAlignment = StringAlignment.Center;

        System.Drawing.Brush tmp_brush = new SolidBrush(e.ForeColor);

        // Selected items use the system highlight text brush over the highlighted background that
        // DrawBackground paints.
        if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
        {
          tmp_brush = SystemBrushes.HighlightText;
        }

        e.Graphics.DrawString(tmp_combo.Items[e.Index].ToString(), e.Font, tmp_brush, new RectangleF(e.Bounds.X, e.Bounds.Y, e.Bounds.Width, e.Bounds.Height), tmp_stringFormat);
      }
    }

    private void OnComboBoxMeasureItem(object sender, MeasureItemEventArgs e)
    {
      // Items are 2 pixels shorter than the field and as wide as it.
      e.ItemHeight = this.editBounds.Height - 2;
      e.ItemWidth = this.editBounds.Width;
    }

    private void OnListBoxDrawItem(object sender, DrawItemEventArgs e)
    {
      ListBox tmp_list = sender as ListBox;

      e.DrawBackground();

      if (e.Index >= 0)
      {
        StringFormat tmp_stringFormat = new StringFormat();
        tmp_stringFormat.Alignment = StringAlignment.Near;
        tmp_stringFormat.LineAlignment = StringAlignment.Center;

        System.Drawing.Brush tmp_brush = new SolidBrush(e.ForeColor);

        if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
        {
          tmp_brush = SystemBrushes.HighlightText;
        }

        e.Graphics.DrawString(tmp_list.Items[e.Index].ToString(), e.Font, tmp_brush, new RectangleF(e.Bounds.X, e.Bounds.Y, e.Bounds.Width, e.Bounds.Height), tmp_stringFormat);
      }
    }

    /// <summary>
    /// Re-applies the stored bounds at the page's current offsets, because the control's location
    /// is in view coordinates; nothing happens when no control is open.
    /// </summary>
    internal void RebuildDatabase()
    {
      if (this.editControl != null)
      {
        switch (this.editedFieldType)
        {

          case Pdf.Forms.PdfFieldType.FreeTextAnnotation:
          case Pdf.Forms.PdfFieldType.TextBox:
          case Pdf.Forms.PdfFieldType.ListBox:
          case Pdf.Forms.PdfFieldType.ComboBox:

            this.editControl.Location = new Point(editPage.ExitStream + this.editBounds.Left, editPage.ConnectAspect + this.editBounds.Top);
            this.editControl.MinimumSize = this.editBounds.Size;
            this.editControl.Size = this.editBounds.Size;

            break;
        }
      }
    }

    /// <summary>
    /// Commits the edit and closes the editor; after SearchAssistant has run it returns at once.
    /// The capture is released even when no control exists.
    /// </summary>
    internal void DisposeSymbol()
    {
      if (this.rootMessage)
      {
        return;
      }

      this.idCache.Capture = false;

      if (this.editControl != null)
      {
        switch (this.editedFieldType)
        {
          // Each case writes back through the visual object, casting to the same type that
          // FormatWindow expected for that field type.
          case Pdf.Forms.PdfFieldType.FreeTextAnnotation:

            TextBox tmp_textBox_ftext = this.editControl as TextBox;
            (this.editedAnnotation as Pdf.View.Annotations.PdfVisualFreeTextAnnotation).Contents = tmp_textBox_ftext.Text;

            break;


          case Pdf.Forms.PdfFieldType.TextBox:

            TextBox tmp_textBox = this.editControl as TextBox;
            ((this.editedAnnotation as Pdf.View.Forms.PdfVisualFieldWidget).VisualField as Pdf.View.Forms.PdfVisualTextBoxField).Text = tmp_textBox.Text;

            break;


          case Pdf.Forms.PdfFieldType.ListBox:

            ListBox tmp_listBox = this.editControl as ListBox;
            ((this.editedAnnotation as Pdf.View.Forms.PdfVisualFieldWidget).VisualField as Pdf.View.Forms.PdfVisualListBoxField).SelectedIndex = tmp_listBox.SelectedIndex;

            break;


          case Pdf.Forms.PdfFieldType.ComboBox:

            ComboBox tmp_comboBox = this.editControl as ComboBox;
            ((this.editedAnnotation as Pdf.View.Forms.PdfVisualFieldWidget).VisualField as Pdf.View.Forms.PdfVisualComboBoxField).SelectedIndex = tmp_comboBox.SelectedIndex;

            break;


          case Pdf.Forms.PdfFieldType.PushButton:

            break;
        }

        // The control is taken off the view before it is disposed, and the field is cleared so a
        // second call skips this block.
        this.idCache.Controls.Remove(this.editControl);

        if (this.editControl != null)
        {
          this.editControl.Dispose();
        }

        this.editControl = null;
      }

      // Clearing the annotation ends the link to the edited field once the value is written.
      this.editedAnnotation = null;
    }

    /// <summary>
    /// Disposal path: marks the handler as done so later DisposeSymbol calls return at once, and
    /// takes the control off the view without committing its value.
    /// </summary>
    protected override void SearchAssistant()
    {
      this.rootMessage = true;
      this.idCache.Controls.Remove(this.editControl);
    }

    /// <summary>
    /// Tells whether a view point falls inside the open editor's bounds; always false when no
    /// control is open. Example: bounds (20,30,80,16) on a page at (100,200) turn view point
    /// (130,240) into (30,40), which is inside.
    /// </summary>
    internal bool FreeQueue(Point point)
    {
      bool tmp_result = false;

      if (this.editControl != null)
      {
        point.Offset(-this.editPage.ExitStream, -this.editPage.ConnectAspect);

        tmp_result = this.editBounds.Contains(point);
      }

      return tmp_result;
    }
  }
}
