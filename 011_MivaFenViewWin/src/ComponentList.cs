/*
 * Places a WinForms control over a form field or free-text annotation so the user can edit it in
 * place, then writes the control's value back when editing ends. SaveAssembly records the page,
 * annotation, field type and bounds, builds a TextBox, ListBox or ComboBox at the page offset plus
 * those bounds, focuses it and sets Capture on the view. When the control loses focus,
 * BatchBuildSelection runs: it clears Capture, copies the text or selected index into the visual
 * annotation, and removes and disposes the control. ExitAction repositions the open control from
 * the stored bounds, and DeployTemplate hit-tests a point against them. Once CopyForm has set
 * sessionCount, BatchBuildSelection returns at once.
 */
using System;
using System.Windows.Forms;
using MivaFen.Forms;
using MivaFen.View.Annotations;
using MivaFen.View.Forms;

namespace MivaFen.View.Win;

internal class ComponentList : FunctionTable
{
	/// <summary>
	/// The live editing control, or null when no edit is open. BatchBuildSelection, ExitAction and
	/// DeployTemplate all test it for that.
	/// </summary>
	private Control editor;

	private PdfVisualAnnotation editedAnnotation;

	private PdfFieldType editedFieldType;

	/// <summary>
	/// Editor rectangle relative to the page origin, not the view. The page's OpenView and CopyForm
	/// offsets are added when placing the control and subtracted in DeployTemplate.
	/// </summary>
	private System.Drawing.Rectangle editorBounds;

	private PathTable editedPage;

	internal ComponentList(PdfDocumentView view)
		: base(view)
	{
	}

	/// <summary>
	/// The fields are stored before the switch so that ExitAction, BatchBuildSelection and the
	/// measure handler can use them later. For a field type with no case below, no control is
	/// created, but Capture is still set.
	/// </summary>
	internal void SaveAssembly(PathTable page, PdfVisualAnnotation visualAnnotation, PdfFieldType type, System.Drawing.Rectangle rectangle)
	{
		editedPage = page;
		editedAnnotation = visualAnnotation;
		editedFieldType = type;
		editorBounds = rectangle;
		switch (type)
		{
		case PdfFieldType.FreeText:
		{
			TextBox textBox2 = new TextBox();
			textBox2.LostFocus += OnEditorLostFocus;
			// For example, a page at (40, 100) and bounds at (10, 20) put the box at (50, 120) in
			// view coordinates.
			textBox2.Location = new System.Drawing.Point(page.OpenView + rectangle.Left, page.CopyForm + rectangle.Top);
			textBox2.MinimumSize = rectangle.Size;
			textBox2.Size = rectangle.Size;
			syncObjectInstance.Controls.Add(textBox2);
			textBox2.Text = ((PdfVisualFreeTextAnnotation)visualAnnotation).Contents;
			textBox2.Multiline = true;
			textBox2.Focus();
			editor = textBox2;
			break;
		}
		case PdfFieldType.TextBox:
		{
			TextBox textBox = new TextBox();
			textBox.LostFocus += OnEditorLostFocus;
			textBox.Location = new System.Drawing.Point(page.OpenView + rectangle.Left, page.CopyForm + rectangle.Top);
			textBox.MinimumSize = rectangle.Size;
			textBox.Size = rectangle.Size;
			syncObjectInstance.Controls.Add(textBox);
			// The `as string` cast yields null for a non-string field value, which leaves the box
			// empty.
			textBox.Text = ((PdfVisualFieldWidget)visualAnnotation).Widget.Field.Value as string;
			textBox.Multiline = (((PdfVisualFieldWidget)visualAnnotation).Widget.Field as PdfTextBoxField).Multiline;
			textBox.Focus();
			editor = textBox;
			break;
		}
		case PdfFieldType.ListBox:
		{
			ListBox listBox = new ListBox();
			listBox.LostFocus += OnEditorLostFocus;
			listBox.Location = new System.Drawing.Point(page.OpenView + rectangle.Left, page.CopyForm + rectangle.Top);
			listBox.IntegralHeight = false;
			listBox.MinimumSize = rectangle.Size;
			listBox.Size = rectangle.Size;
			// Owner drawing sends item painting through OnListBoxDrawItem, which centres each item
			// name vertically.
			listBox.DrawMode = DrawMode.OwnerDrawFixed;
			listBox.DrawItem += OnListBoxDrawItem;
			for (int j = 0; j < ((PdfListBoxField)((PdfVisualFieldWidget)visualAnnotation).Widget.Field).Items.Count; j++)
			{
				listBox.Items.Add(((PdfListBoxField)((PdfVisualFieldWidget)visualAnnotation).Widget.Field).Items[j].Name);
			}
			listBox.SelectedIndex = ((PdfListField)((PdfVisualFieldWidget)visualAnnotation).Widget.Field).SelectedIndex;
			// The font size is scaled by dpi and zoom, divided by 7200 and rounded by adding 0.5
			// before truncating. For example, size 12 at 96 dpi and zoom 100 gives 115200 / 7200 =
			// 16, and 16.5 truncates to 16.
			listBox.ItemHeight = (int)(((PdfVisualFieldWidget)visualAnnotation).Widget.Font.Size * syncObjectInstance.ActiveDpi * syncObjectInstance.Zoom / 7200.0 + 0.5);
			syncObjectInstance.Controls.Add(listBox);
			listBox.Focus();
			editor = listBox;
			break;
		}
		case PdfFieldType.ComboBox:
		{
			ComboBox comboBox = new ComboBox();
			comboBox.LostFocus += OnEditorLostFocus;
			comboBox.DrawMode = DrawMode.OwnerDrawFixed;
			comboBox.DrawItem += OnComboBoxDrawItem;
			comboBox.MeasureItem += OnComboBoxMeasureItem;
			// DropDownList lets the user pick only from the field's item names, not type free
			// text.
			comboBox.DropDownStyle = ComboBoxStyle.DropDownList;
			comboBox.Location = new System.Drawing.Point(page.OpenView + rectangle.Left, page.CopyForm + rectangle.Top);
			comboBox.IntegralHeight = false;
			comboBox.MinimumSize = rectangle.Size;
			comboBox.Size = rectangle.Size;
			comboBox.ItemHeight = rectangle.Height;
			for (int i = 0; i < ((PdfComboBoxField)((PdfVisualFieldWidget)visualAnnotation).Widget.Field).Items.Count; i++)
			{
				comboBox.Items.Add(((PdfComboBoxField)((PdfVisualFieldWidget)visualAnnotation).Widget.Field).Items[i].Name);
			}
			comboBox.SelectedIndex = ((PdfListField)((PdfVisualFieldWidget)visualAnnotation).Widget.Field).SelectedIndex;
			syncObjectInstance.Controls.Add(comboBox);
			comboBox.Focus();
			editor = comboBox;
			break;
		}
		}
		// Capturing the mouse on the view keeps mouse input going to the view while the editor is
		// open. BatchBuildSelection releases it.
		syncObjectInstance.Capture = true;
	}

	private void OnEditorLostFocus(object sender, EventArgs e)
	{
		BatchBuildSelection();
	}

	/// <summary>
	/// Paints the background, then paints the item name left-aligned and vertically centred, but
	/// only for a real item, since index -1 means none. Selected items use the system
	/// highlight-text brush instead of the item's fore colour.
	/// </summary>
	private void OnComboBoxDrawItem(object sender, DrawItemEventArgs e)
	{
		ComboBox comboBox = sender as ComboBox;
		e.DrawBackground();
		if (e.Index >= 0)
		{
			System.Drawing.StringFormat format = new System.Drawing.StringFormat
			{
				Alignment = System.Drawing.StringAlignment.Near,
				LineAlignment = System.Drawing.StringAlignment.Center
			};
			System.Drawing.Brush brush = new System.Drawing.SolidBrush(e.ForeColor);
			if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
			{
				brush = System.Drawing.SystemBrushes.HighlightText;
			}
			e.Graphics.DrawString(comboBox.Items[e.Index].ToString(), e.Font, brush, new System.Drawing.RectangleF(e.Bounds.X, e.Bounds.Y, e.Bounds.Width, e.Bounds.Height), format);
		}
	}

	private void OnComboBoxMeasureItem(object sender, MeasureItemEventArgs e)
	{
		// Items are two pixels shorter than the editor bounds and just as wide, so bounds of
		// 120x22 measure items at 120x20.
		e.ItemHeight = editorBounds.Height - 2;
		e.ItemWidth = editorBounds.Width;
	}

	/// <summary>
	/// Draws items the same way as the combo box handler, but for the list box editor.
	/// </summary>
	private void OnListBoxDrawItem(object sender, DrawItemEventArgs e)
	{
		ListBox listBox = sender as ListBox;
		e.DrawBackground();
		if (e.Index >= 0)
		{
			System.Drawing.StringFormat format = new System.Drawing.StringFormat
			{
				Alignment = System.Drawing.StringAlignment.Near,
				LineAlignment = System.Drawing.StringAlignment.Center
			};
			System.Drawing.Brush brush = new System.Drawing.SolidBrush(e.ForeColor);
			if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
			{
				brush = System.Drawing.SystemBrushes.HighlightText;
			}
			e.Graphics.DrawString(listBox.Items[e.Index].ToString(), e.Font, brush, new System.Drawing.RectangleF(e.Bounds.X, e.Bounds.Y, e.Bounds.Width, e.Bounds.Height), format);
		}
	}

	/// <summary>
	/// Re-applies the stored page-relative bounds to the open editor using the page's current
	/// offsets. Without an editor it does nothing.
	/// </summary>
	internal void ExitAction()
	{
		if (editor != null)
		{
			switch (editedFieldType)
			{
			case PdfFieldType.TextBox:
			case PdfFieldType.ComboBox:
			case PdfFieldType.ListBox:
			case PdfFieldType.FreeText:
				editor.Location = new System.Drawing.Point(editedPage.OpenView + editorBounds.Left, editedPage.CopyForm + editorBounds.Top);
				editor.MinimumSize = editorBounds.Size;
				editor.Size = editorBounds.Size;
				break;
			}
		}
	}

	/// <summary>
	/// Commits and closes the edit. After CopyForm has set sessionCount it returns immediately, so
	/// nothing is written back.
	/// </summary>
	internal void BatchBuildSelection()
	{
		if (sessionCount)
		{
			return;
		}
		syncObjectInstance.Capture = false;
		if (editor != null)
		{
			switch (editedFieldType)
			{
			case PdfFieldType.FreeText:
			{
				// The text goes back through the free-text visual annotation's Contents, the same
				// property that seeded the box.
				TextBox textBox3 = editor as TextBox;
				((PdfVisualFreeTextAnnotation)editedAnnotation).Contents = textBox3.Text;
				break;
			}
			case PdfFieldType.TextBox:
			{
				// The text is written to the visual field reached through the widget, not to the
				// field Value that SaveAssembly read.
				TextBox textBox2 = editor as TextBox;
				((PdfVisualTextBoxField)((PdfVisualFieldWidget)editedAnnotation).VisualField).Text = textBox2.Text;
				break;
			}
			case PdfFieldType.ListBox:
			{
				// The list index is copied as is, including -1 when nothing is selected.
				ListBox listBox = editor as ListBox;
				((PdfVisualListBoxField)((PdfVisualFieldWidget)editedAnnotation).VisualField).SelectedIndex = listBox.SelectedIndex;
				break;
			}
			case PdfFieldType.ComboBox:
			{
				ComboBox comboBox = editor as ComboBox;
				((PdfVisualComboBoxField)((PdfVisualFieldWidget)editedAnnotation).VisualField).SelectedIndex = comboBox.SelectedIndex;
				break;
			}
			// For a signature nothing is written back, but the control is still removed below.
			case PdfFieldType.Signature:
				break;
			}
			// Setting editor to null afterwards makes any later call skip this whole block.
			syncObjectInstance.Controls.Remove(editor);
			if (editor != null)
			{
				editor.Dispose();
			}
			editor = null;
		}
		// editedAnnotation is cleared even when no editor was open.
		editedAnnotation = null;
	}

	/// <summary>
	/// Runs from the base class Dispose. Setting sessionCount first makes any later
	/// BatchBuildSelection return at once, so removing the editor here writes nothing back and does
	/// not dispose it.
	/// </summary>
	protected override void CopyForm()
	{
		sessionCount = true;
		syncObjectInstance.Controls.Remove(editor);
	}

	/// <summary>
	/// Subtracts the page offsets from the view point, then tests it against the editor bounds, and
	/// returns false when no editor is open. With a page offset of (40, 100) and bounds of (10, 20,
	/// 100, 30), the point (60, 130) becomes (20, 30), which is inside.
	/// </summary>
	internal bool DeployTemplate(System.Drawing.Point point)
	{
		bool result = false;
		if (editor != null)
		{
			point.Offset(-editedPage.OpenView, -editedPage.CopyForm);
			result = editorBounds.Contains(point);
		}
		return result;
	}
}
