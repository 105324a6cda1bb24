/*
 * Form-field creation mode: once the inherited drag has been released, ChangePlugin builds the
 * field type picked by the stored mode, copies the preview appearance's fill and solid outline
 * onto its first widget, and hands the field to UpdatePlugin, which adds it to the page held in
 * parentId. Both run before the base release handler clears parentId.
 */
using MivaFen.Forms;
using MivaFen.View.Forms;
using System.Windows.Shapes;

namespace MivaFen.View.Wpf
{
	class ConnectionContext : SolutionList
	{
		private PdfUserInteractionMode previousLock;

		internal ConnectionContext(PdfDocumentView pdfView, PdfUserInteractionMode interactionMode, PathVisualAppearance appearance, Shape shape)
			: base(pdfView, appearance, shape)
		{
			// Picks the field type in ChangePlugin; SaveDrive passes only the seven field modes
			// listed there.
			previousLock = interactionMode;
		}

		protected override void ChangePlugin()
		{
			PdfField field = null;

			string name1 = string.Empty;
			name1 = PaneStream.EnableMenuItem(8161);
			// The name is a looked-up prefix plus the current time in a looked-up format, so it
			// varies with creation time.
			string name = name1 + System.DateTime.Now.ToString(PaneStream.EnableMenuItem(8164));

			switch (previousLock)
			{
				case PdfUserInteractionMode.AddTextBoxField:
					field = new PdfTextBoxField(name);
					break;

				case PdfUserInteractionMode.AddCheckBoxField:
					field = new PdfCheckBoxField(name);
					var checkBoxWidget = field.Widgets[0] as PdfCheckWidget;
					checkBoxWidget.ExportValue = PaneStream.EnableMenuItem(8181);
					checkBoxWidget.CheckStyle = PdfCheckStyle.Check;
					break;

				case PdfUserInteractionMode.AddRadioButtonField:
					field = new PdfRadioButtonField(name);
					// Unlike the check box, a widget is added here before Widgets[0] is read.
					field.Widgets.Add(new PdfRadioButtonWidget());
					var radioButtonWidget = field.Widgets[0] as PdfCheckWidget;
					radioButtonWidget.ExportValue = PaneStream.EnableMenuItem(8181);
					radioButtonWidget.CheckStyle = PdfCheckStyle.Circle;
					break;

				case PdfUserInteractionMode.AddListBoxField:
					field = new PdfListBoxField(name);
					break;

				case PdfUserInteractionMode.AddComboBoxField:
					field = new PdfComboBoxField(name);
					break;

				case PdfUserInteractionMode.AddPushButtonField:
					field = new PdfPushButtonField(name);
					break;

				case PdfUserInteractionMode.AddSignatureField:
					field = new PdfSignatureField(name);
					break;
			}

			// Only red, green and blue are copied; the fill's alpha is dropped.
			var background = lineToken.Fill;
			if (background != null)
			{
				field.Widgets[0].BackgroundColor = new MivaFen.Graphics.PdfRgbColor(background.Color.R, background.Color.G, background.Color.B);
			}

			var border = lineToken.Outline;
			if (border != null)
			{
				// Non-solid outline brushes leave the border colour and width unchanged.
				var brush = border.Brush as System.Windows.Media.SolidColorBrush;

				if (brush != null)
				{
					field.Widgets[0].BorderColor = new MivaFen.Graphics.PdfRgbColor(brush.Color.R, brush.Color.G, brush.Color.B);
					field.Widgets[0].BorderWidth = border.Thickness;
				}
			}

			ConnectToolbox(field.Widgets[0]);
			UpdatePlugin(field);
		}

		protected void UpdatePlugin(PdfField field)
		{
			var visualField = PdfVisualField.ResolveNode(field);
			visualField.VisualWidgets[0].DeletePlugin = false;
			visualField.CloseAssistant = true;

			bool allowAdd = true;

			if (firstSyncObject.BeforeFieldAddSupported)
			{
				// The page is set before the before-add event so handlers can see where the field
				// goes; a handler clearing AllowAdd stops the add.
				visualField.VisualWidgets[0].VisualPage = parentId.UncheckComponent;

				var args = new PdfVisualFieldAddEventArgs(visualField);

				firstSyncObject.FormatQueue(args);

				allowAdd = args.AllowAdd;
			}

			if (allowAdd)
			{
				parentId.UncheckComponent.VisualFields.Add(visualField);

				if (firstSyncObject.AfterFieldAddSupported)
				{
					var args = new PdfVisualFieldAddEventArgs(visualField);
					firstSyncObject.ShowIcon(args);
				}

				visualField.VisualWidgets[0].DeletePlugin = true;
				visualField.VisualWidgets[0].EndUpdate();
			}
		}
	}
}
