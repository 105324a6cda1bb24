/*
 * Overlays a WPF editing control on a page's canvas so the user can edit a form field or free-text
 * annotation, then writes the edited value back to the annotation. OpenEditor first commits any
 * editor already open, then stores the host, page, field type and bounds, builds a ListBox,
 * ComboBox or TextBox at those bounds, fills it from the field, adds it to page.View and focuses
 * it. CommitEditor copies the control's value into the visual annotation and removes the control.
 * The editor field being non-null marks an open edit, which UpdateEditorBounds, CommitEditor and
 * EditorContains all check.
 */
using System.Windows;
using System.Windows.Controls;
using MivaFen;
using MivaFen.Forms;
using MivaFen.View.Annotations;
using MivaFen.View.Forms;

namespace MivaFen.View.Wpf
{
	/// FormFieldEditor class
	///
	/// FormFieldEditor for text box, list box, combo box and free text fields.
	/// It hosts TextBox, ComboBox or ListBox within the PdfView and allows user to edit the text or choose values.

	internal class FormFieldEditor : InteractionAssistant
	{
		/// Current editor being edited.
		private Control editor;

		/// Form field type of current editor.
		private PdfFieldType editorFieldType;

		/// Current editor being edited rect.
		private Rect editorBounds;

		/// PdfView
		private PageContainer page;

		/// IDocumentHost
		private AnnotationElement documentHost;

		/// FormFieldEditor constructor.
		internal FormFieldEditor(PdfDocumentView view) :
			base(view)
		{
		}

		internal Control Editor { get { return editor; } }

		internal void OpenEditor(AnnotationElement host, PdfFieldType fieldType, Rect bounds)
		{
			// Committing before the fields below are overwritten saves the old editor's value to
			// its own host and removes its control from its own page. In the other order, the old
			// control would stay on the canvas and its edit would be lost.
			CommitEditor();

			documentHost = host;

			page = host.Page;

			PdfVisualAnnotation annotation = host.VisualAnnotation;

			editorFieldType = fieldType;

			editorBounds = bounds;

			switch (fieldType)
			{
				// These field types get no overlay. The commit above has already set editor to
				// null, so later UpdateEditorBounds, CommitEditor and EditorContains calls do
				// nothing.
				case PdfFieldType.PushButton:
				case PdfFieldType.CheckBox:
				case PdfFieldType.RadioButton:
				case PdfFieldType.Signature:
					break;

				case PdfFieldType.ListBox:

					var listBoxEditor = new ListBox();

					listBoxEditor.LostFocus += OnLostFocus;

					Canvas.SetLeft(listBoxEditor, bounds.Left);

					Canvas.SetTop(listBoxEditor, bounds.Top);

					listBoxEditor.Width = bounds.Size.Width;

					listBoxEditor.Height = bounds.Size.Height;

					// The annotation must be a PdfVisualFieldWidget whose field is a
					// PdfListBoxField; otherwise a cast yields null and the loop throws.
					PdfListBoxField listBoxField = (annotation as PdfVisualFieldWidget).Widget.Field as PdfListBoxField;

					for (int i = 0; i < listBoxField.Items.Count; i++)
					{
						listBoxEditor.Items.Add(listBoxField.Items[i].Name);
					}

					// The items are added in the field's order, so the field's selected index maps
					// directly to the same position in the control.
					listBoxEditor.SelectedIndex = listBoxField.SelectedIndex;

					page.View.Children.Add(listBoxEditor);

					listBoxEditor.Focus();

					editor = listBoxEditor;
					break;

				case PdfFieldType.ComboBox:

					var comboBoxEditor = new ComboBox()
					{
					};

					comboBoxEditor.LostFocus += OnLostFocus;

					Canvas.SetLeft(comboBoxEditor, bounds.Left);

					Canvas.SetTop(comboBoxEditor, bounds.Top);

					comboBoxEditor.Width = bounds.Size.Width;

					comboBoxEditor.Height = bounds.Size.Height;

					PdfComboBoxField comboBoxField = (annotation as PdfVisualFieldWidget).Widget.Field as PdfComboBoxField;

					for (int i = 0; i < comboBoxField.Items.Count; i++)
					{
						comboBoxEditor.Items.Add(comboBoxField.Items[i].Name);
					}

					comboBoxEditor.SelectedIndex = comboBoxField.SelectedIndex;

					page.View.Children.Add(comboBoxEditor);

					// The drop-down opens at once, so the choices show without a second click.
					comboBoxEditor.IsDropDownOpen = true;

					comboBoxEditor.Focus();

					editor = comboBoxEditor;
					break;

				case PdfFieldType.TextBox:

					var textBoxEditor = new TextBox();

					textBoxEditor.LostFocus += OnLostFocus;

					Canvas.SetLeft(textBoxEditor, bounds.Left);

					Canvas.SetTop(textBoxEditor, bounds.Top);

					textBoxEditor.Width = bounds.Size.Width;

					textBoxEditor.Height = bounds.Size.Height;

					page.View.Children.Add(textBoxEditor);

					// If the field's Value is not a string, the as cast gives null and the box
					// starts empty.
					textBoxEditor.Text = (annotation as PdfVisualFieldWidget).Widget.Field.Value as string;

					// Multiline fields wrap and take Enter and Tab as text. Single-line fields
					// instead centre the text vertically within the field's height.
					if (((annotation as PdfVisualFieldWidget).Widget.Field as PdfTextBoxField).Multiline)
					{
						textBoxEditor.TextWrapping = TextWrapping.Wrap;

						textBoxEditor.AcceptsReturn = true;

						textBoxEditor.AcceptsTab = true;
					}
					else
					{
						textBoxEditor.VerticalContentAlignment = VerticalAlignment.Center;
					}

					textBoxEditor.Focus();

					editor = textBoxEditor;
					break;

				case PdfFieldType.FreeText:

					var freeTextEditor = new TextBox();

					freeTextEditor.LostFocus += OnLostFocus;

					Canvas.SetLeft(freeTextEditor, bounds.Left);

					Canvas.SetTop(freeTextEditor, bounds.Top);

					freeTextEditor.Width = bounds.Size.Width;

					freeTextEditor.Height = bounds.Size.Height;

					page.View.Children.Add(freeTextEditor);

					freeTextEditor.Text = (annotation as PdfVisualFreeTextAnnotation).Contents;

					freeTextEditor.TextWrapping = TextWrapping.Wrap;

					freeTextEditor.AcceptsReturn = true;

					freeTextEditor.AcceptsTab = true;

					freeTextEditor.Focus();

					editor = freeTextEditor;
					break;
			}
		}

		private void OnLostFocus(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// Reapplies the bounds stored by OpenEditor; it does not compute new ones.
		/// </summary>
		internal void UpdateEditorBounds()
		{
			if (editor != null)
			{
				switch (editorFieldType)
				{
					case PdfFieldType.FreeText:
					case PdfFieldType.TextBox:
					case PdfFieldType.ComboBox:
					case PdfFieldType.ListBox:
						Canvas.SetLeft(editor, editorBounds.Left);

						Canvas.SetTop(editor, editorBounds.Top);

						editor.Width = editorBounds.Size.Width;

						editor.Height = editorBounds.Size.Height;
						break;
				}
			}
		}

		/// <summary>
		/// The value is written through VisualField (Text or SelectedIndex) or through Contents for
		/// free text. Then the control is removed and editor is cleared, so a second call does
		/// nothing.
		/// </summary>
		internal void CommitEditor()
		{
			if (editor != null)
			{
				switch (editorFieldType)
				{
					case PdfFieldType.FreeText:
						TextBox freeTextEditor = editor as TextBox;
						(documentHost.VisualAnnotation as PdfVisualFreeTextAnnotation).Contents = freeTextEditor.Text;
						break;

					case PdfFieldType.TextBox:
						TextBox textBoxEditor = editor as TextBox;
						((documentHost.VisualAnnotation as PdfVisualFieldWidget).VisualField as PdfVisualTextBoxField).Text = textBoxEditor.Text;
						break;

					case PdfFieldType.ListBox:
						ListBox listBoxEditor = editor as ListBox;
						((documentHost.VisualAnnotation as PdfVisualFieldWidget).VisualField as PdfVisualListBoxField).SelectedIndex = listBoxEditor.SelectedIndex;
						break;

					case PdfFieldType.ComboBox:
						ComboBox comboBoxEditor = editor as ComboBox;
						((documentHost.VisualAnnotation as PdfVisualFieldWidget).VisualField as PdfVisualComboBoxField).SelectedIndex = comboBoxEditor.SelectedIndex;
						break;
				}

				page.View.Children.Remove(editor);

				editor = null;
			}
		}

		/// <summary>
		/// Only takes the control off the view. The editor field stays set and nothing is written
		/// back, so a later CommitEditor still saves the value.
		/// </summary>
		internal override void Deactivate()
		{
			if (page != null && page.View != null)
			{
				page.View.Children.Remove(editor);
			}
		}

		internal bool EditorContains(Point point)
		{
			bool result = false;

			if (editor != null)
			{
				// The point is a copy, so offsetting it leaves the caller's value unchanged. It
				// moves into the page's coordinates, where editorBounds lies. Example: a page at
				// (100,50) turns (130,70) into (30,20), which is inside bounds (20,10,50,30).
				point.Offset(-page.Left, -page.Top);

				result = editorBounds.Contains(point);
			}

			return result;
		}
	}
}
