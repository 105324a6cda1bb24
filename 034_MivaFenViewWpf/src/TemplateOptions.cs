/*
 * Creates a form field of the kind given by the stored interaction mode over the dragged
 * rectangle. ExitVector names the field, builds it, styles its first widget from the appearance's
 * fill and outline, and sets that widget's rectangle through BatchBuildConnection. ConnectLine
 * then adds the field's visual form to the node's page. When the view supports it, listeners are
 * asked before the add, may veto it, and are told after it.
 */
using System.Windows.Shapes;
using System;
using MivaFen.Forms;
using MivaFen.Graphics;
using System.Windows.Input;// MouseButtonEventArgs
using System.Windows;// Point
using MivaFen.View.Forms;
using System.Windows.Media;// Pen
using MivaFen;

namespace MivaFen.View.Wpf
{
	internal class TemplateOptions : LineContext
	{
		private PdfUserInteractionMode previousVersion;

		internal TemplateOptions(PdfDocumentView userDataAvailable, PdfUserInteractionMode userDataInitialized, PathVisualAppearance valuesAvailable, Shape colorHandle)
			: base(userDataAvailable, valuesAvailable, colorHandle)
		{
			previousVersion = userDataInitialized;
		}

		protected override void ExitVector()
		{
			PdfField pdfField = null;

			// The name is a prefix joined with DateTime.Now formatted by a second pattern, both
			// from DatabaseLayout.CloneMenu; fields created while the formatted time is unchanged
			// share a name.
			string fieldName = DatabaseLayout.CloneMenu(8607) + DateTime.Now.ToString(DatabaseLayout.CloneMenu(8610));
			// Each listed mode creates a field named fieldName; the rest of the method works on
			// that field's first widget.
			switch (previousVersion)
			{
				case PdfUserInteractionMode.AddTextBoxField:
					pdfField = new PdfTextBoxField(fieldName);
					break;

				case PdfUserInteractionMode.AddCheckBoxField:
					pdfField = new PdfCheckBoxField(fieldName);
					(pdfField.Widgets[0] as PdfCheckWidget).ExportValue = DatabaseLayout.CloneMenu(8627);
					(pdfField.Widgets[0] as PdfCheckWidget).CheckStyle = PdfCheckStyle.Check;
					break;

				case PdfUserInteractionMode.AddRadioButtonField:
					pdfField = new PdfRadioButtonField(fieldName);
					// The radio-button field gets a widget added here before Widgets[0] is
					// configured; the check-box field's Widgets[0] is indexed directly.
					pdfField.Widgets.Add(new PdfRadioButtonWidget());
					(pdfField.Widgets[0] as PdfCheckWidget).ExportValue = DatabaseLayout.CloneMenu(8627);
					(pdfField.Widgets[0] as PdfCheckWidget).CheckStyle = PdfCheckStyle.Circle;
					break;

				case PdfUserInteractionMode.AddListBoxField:
					pdfField = new PdfListBoxField(fieldName);
					break;

				case PdfUserInteractionMode.AddComboBoxField:
					pdfField = new PdfComboBoxField(fieldName);
					break;

				case PdfUserInteractionMode.AddPushButtonField:
					pdfField = new PdfPushButtonField(fieldName);
					break;

				case PdfUserInteractionMode.AddSignatureField:
					pdfField = new PdfSignatureField(fieldName);
					break;
			}

			SolidColorBrush fillBrush = syncObjectCount.Fill;
			if (fillBrush != null)
			{
				// Only the RGB values are copied to the widget background; the fill alpha is not
				// used and no opacity is set.
				pdfField.Widgets[0].BackgroundColor = new PdfRgbColor(fillBrush.Color.R, fillBrush.Color.G, fillBrush.Color.B);
			}

			Pen outlinePen = syncObjectCount.Outline;
			if (outlinePen != null)
			{
				SolidColorBrush brush = outlinePen.Brush as SolidColorBrush;
				if (brush != null)
				{
					pdfField.Widgets[0].BorderColor = new PdfRgbColor(brush.Color.R, brush.Color.G, brush.Color.B);
					pdfField.Widgets[0].BorderWidth = outlinePen.Thickness;
				}
			}

			BatchBuildConnection(pdfField.Widgets[0]);
			ConnectLine(pdfField);
		}

		/// <summary>
		/// Wraps the field in its visual form and adds it to the page of generatorMap.
		/// </summary>
		protected void ConnectLine(PdfField userDataAvailable)
		{
			PdfVisualField pdfVisualField = PdfVisualField.FindView(userDataAvailable);
			// PrintToolbar stays false while listeners inspect the field and becomes true only
			// after the add; a vetoed field keeps false and EndUpdate is not called.
			pdfVisualField.VisualWidgets[0].PrintToolbar = false;
			pdfVisualField.BatchBuild = true;

			bool addField = true;
			if (colorPosition.BeforeFieldAddSupported)
			{
				// The page is assigned before the before-add event, so listeners can see where the
				// field would go.
				pdfVisualField.VisualWidgets[0].VisualPage = generatorMap.SelectToolbox;
				PdfVisualFieldAddEventArgs eventArgs = new PdfVisualFieldAddEventArgs(pdfVisualField);
				colorPosition.EditConfig(eventArgs);
				addField = eventArgs.AllowAdd;
			}
			if (addField)
			{
				generatorMap.SelectToolbox.VisualFields.Add(pdfVisualField);
				if (colorPosition.AfterFieldAddSupported)
				{
					PdfVisualFieldAddEventArgs eventArgs = new PdfVisualFieldAddEventArgs(pdfVisualField);
					colorPosition.ReplaceOptions(eventArgs);
				}
				pdfVisualField.VisualWidgets[0].PrintToolbar = true;
				pdfVisualField.VisualWidgets[0].EndUpdate();
			}
		}
	}
}
