/*
 * Places an in-place WPF editor over a PDF text box, list box, combo box or free-text annotation
 * and writes the edited value back when editing ends. SaveView first commits any open editor
 * through InsertPage. It then records the widget, its form manager, the field type and the bounds,
 * and builds a control of those bounds on the manager's ReplaceGroup canvas. DeployDrive
 * re-applies the stored bounds and SaveComponent hit-tests points against them. InsertPage copies
 * the control's text or selection into the visual annotation and removes the control; a null
 * editorControl means no edit is open.
 */
namespace MivaFen.View.Wpf
{
	using System;
	using System.Windows;
	using System.Windows.Controls;
	using MivaFen.Annotations;
	using MivaFen.Forms;
	using MivaFen.View.Annotations;
	using MivaFen.View.Forms;
	
	/// <summary>
	/// Represents the Pdf fields editing tool.
	/// </summary>
	internal class DeploymentOptions : SymbolLoader
	{
		/// <summary>
		/// The open editor control, or null when no edit is in progress; InsertPage, DeployDrive
		/// and SaveComponent check it before acting.
		/// </summary>
		private Control editorControl;

		private PdfFieldType editedFieldType;

		/// <summary>
		/// Canvas rectangle the editor covers, set only by SaveView and reused for repositioning
		/// and hit tests.
		/// </summary>
		private Rect editorBounds;

		private FormManager formManager;

		private Deployment editedWidget;
		
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="view"></param>
		internal DeploymentOptions(PdfDocumentView view)
			: base(view)
		{
		}

		/// <summary>
		/// Exposes the current editor control, or null when none is open.
		/// </summary>
		internal Control Change
		{
			get
			{
				return this.editorControl;
			}
		}

		internal void SaveView(Deployment widget, PdfFieldType fieldType, Rect bounds)
		{
			// Committing first saves and removes any editor still open, so only one control sits
			// on the canvas. It reads the previous editedWidget and formManager, so it must run
			// before they are overwritten below.
			this.InsertPage();

			this.editedWidget = widget;

			this.formManager = widget.HideContext;

			PdfVisualAnnotation visual = widget.OpenBitmap;

			this.editedFieldType = fieldType;

			this.editorBounds = bounds;

			// Field types without a case create no control, so editorControl stays null after the
			// commit above.
			switch (fieldType)
			{
				case PdfFieldType.TextBox:
					{
						TextBox textBox = new TextBox();
						
						textBox.LostFocus += this.OnEditorLostFocus;

						Canvas.SetLeft(textBox, bounds.Left);
						Canvas.SetTop(textBox, bounds.Top);
						textBox.Width = bounds.Size.Width;
						textBox.Height = bounds.Size.Height;
						this.formManager.ReplaceGroup.Children.Add(textBox);
						// The field value is read with "as string", so a value of any other type
						// leaves the box empty.
						textBox.Text = ((PdfVisualFieldWidget)visual).Widget.Field.Value as string;
						PdfTextBoxField tb = (PdfTextBoxField)((PdfVisualFieldWidget)visual).Widget.Field;

						// Multiline fields wrap and accept Enter and Tab; single-line fields
						// centre their text vertically instead.
						if (tb.Multiline)
						{
							textBox.TextWrapping = TextWrapping.Wrap;
							textBox.AcceptsReturn = true;
							textBox.AcceptsTab = true;
						}
						else
						{
							textBox.VerticalContentAlignment = VerticalAlignment.Center;
						}

						bool unusedFocus = textBox.Focus();

						this.editorControl = textBox;

						break;
					}
				case PdfFieldType.ListBox:
					{
						ListBox listBox = new ListBox();

						listBox.LostFocus += this.OnEditorLostFocus;

						Canvas.SetLeft(listBox, bounds.Left);
						Canvas.SetTop(listBox, bounds.Top);
						listBox.Width = bounds.Size.Width;
						listBox.Height = bounds.Size.Height;

						PdfListBoxField lb = (PdfListBoxField)((PdfVisualFieldWidget)visual).Widget.Field;

						// Item names are added in field order, so a ListBox index equals the
						// field's item index and SelectedIndex can be copied directly in both
						// directions.
						for (int i = 0; i < lb.Items.Count; i++)
						{
							listBox.Items.Add(lb.Items[i].Name);
						}

						listBox.SelectedIndex = lb.SelectedIndex;
						this.formManager.ReplaceGroup.Children.Add(listBox);

						bool unusedFocus = listBox.Focus();

						this.editorControl = listBox;

						break;
					}
				case PdfFieldType.ComboBox:
					{
						ComboBox comboBox = new ComboBox();

						comboBox.LostFocus += this.OnEditorLostFocus;

						Canvas.SetLeft(comboBox, bounds.Left);
						Canvas.SetTop(comboBox, bounds.Top);
						comboBox.Width = bounds.Size.Width;
						comboBox.Height = bounds.Size.Height;

						PdfComboBoxField cb = (PdfComboBoxField)((PdfVisualFieldWidget)visual).Widget.Field;

						for (int i = 0; i < cb.Items.Count; i++)
						{
							comboBox.Items.Add(cb.Items[i].Name);
						}

						comboBox.SelectedIndex = cb.SelectedIndex;
						int unusedLedgerSequence = this.formManager.ReplaceGroup.Children.Add(comboBox);

						// The drop-down is opened at once so the choices show without a further
						// click.
						comboBox.IsDropDownOpen = true;

						bool unusedFocus = comboBox.Focus();

						this.editorControl = comboBox;

						break;
					}
				case PdfFieldType.FreeText:
					{
						TextBox textBox = new TextBox();

						textBox.LostFocus += this.OnEditorLostFocus;

						Canvas.SetLeft(textBox, bounds.Left);
						Canvas.SetTop(textBox, bounds.Top);
						textBox.Width = bounds.Size.Width;
						textBox.Height = bounds.Size.Height;
						int unusedLedgerSequence = this.formManager.ReplaceGroup.Children.Add(textBox);
						// Free text comes from the annotation's Contents rather than from a form
						// field, and it is always edited as wrapping multiline text.
						PdfVisualFreeTextAnnotation tb = (PdfVisualFreeTextAnnotation)visual;
						textBox.Text = tb.Contents;
						textBox.TextWrapping = TextWrapping.Wrap;
						textBox.AcceptsReturn = true;
						textBox.AcceptsTab = true;

						bool unusedFocus = textBox.Focus();

						this.editorControl = textBox;

						break;
					}
				default:
					{
						break;
					}
			}
		}

		private void OnEditorLostFocus(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Re-applies the bounds recorded by SaveView to the open editor; with no editor open it
		/// does nothing.
		/// </summary>
		internal void DeployDrive()
		{
			if (this.editorControl != null)
			{
				PdfFieldType fieldType = this.editedFieldType;

				if (fieldType == PdfFieldType.FreeText ||
					fieldType == PdfFieldType.TextBox ||
					fieldType == PdfFieldType.ListBox ||
					fieldType == PdfFieldType.ComboBox)
				{
					Canvas.SetLeft(this.editorControl, this.editorBounds.Left);
					Canvas.SetTop(this.editorControl, this.editorBounds.Top);
					this.editorControl.Width = this.editorBounds.Size.Width;
					this.editorControl.Height = this.editorBounds.Size.Height;
				}
			}
		}

		internal void InsertPage()
		{
			if (this.editorControl != null)
			{
				// Write-back depends on the type: text goes to Contents or to the visual field's
				// Text, while list and combo selections go to the visual field's SelectedIndex.
				switch (this.editedFieldType)
				{
					case PdfFieldType.FreeText:
						{
							TextBox ftb = (TextBox)this.editorControl;
							PdfVisualFreeTextAnnotation item = (PdfVisualFreeTextAnnotation) this.editedWidget.OpenBitmap;
							item.Contents = ftb.Text;

							break;
						}
					case PdfFieldType.TextBox:
						{
							TextBox tb = (TextBox)this.editorControl;
							PdfVisualTextBoxField item = (PdfVisualTextBoxField)((PdfVisualFieldWidget)this.editedWidget.OpenBitmap).VisualField;
							item.Text = tb.Text;

							break;
						}
					case PdfFieldType.ListBox:
						{
							ListBox lb = (ListBox) this.editorControl;
							PdfVisualListBoxField item = (PdfVisualListBoxField) ((PdfVisualFieldWidget) this.editedWidget.OpenBitmap).VisualField;
							item.SelectedIndex = lb.SelectedIndex;

							break;
						}
					case PdfFieldType.ComboBox:
						{
							ComboBox cb = (ComboBox) this.editorControl;
							PdfVisualComboBoxField VisualComboBoxField = (PdfVisualComboBoxField)((PdfVisualFieldWidget)this.editedWidget.OpenBitmap).VisualField;
							VisualComboBoxField.SelectedIndex = cb.SelectedIndex;

							break;
						}
				}

				// Removing and nulling the control ends the edit, so a second call finds nothing
				// to commit.
				this.formManager.ReplaceGroup.Children.Remove(this.editorControl);

				this.editorControl = null;
			}
		}

		/// <summary>
		/// Detaches the editor from the canvas without writing its value back and without clearing
		/// editorControl.
		/// </summary>
		internal override void UncheckControl()
		{
			if (this.formManager != null)
			{
				if (this.formManager.ReplaceGroup != null)
				{
					this.formManager.ReplaceGroup.Children.Remove(this.editorControl);
				}
			}
		}

		/// <summary>
		/// Returns true only while an editor is open and the point lies inside its bounds.
		/// </summary>
		internal bool SaveComponent(Point position)
		{
			bool result = false;

			if (this.editorControl != null)
			{
				// Point is a struct, so Offset changes only this copy. For example, with
				// NavigateSymbol 10 and BuildAspect 20, the point (50,60) is tested as (40,40).
				position.Offset(-this.formManager.NavigateSymbol, -this.formManager.BuildAspect);

				result = this.editorBounds.Contains(position);
			}

			return result;
		}
	}
}
