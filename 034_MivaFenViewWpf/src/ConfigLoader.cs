/*
 * Turns a finished rectangle drag into a new form field. The drag base calls EnableCondition after
 * a release over a rectangle with positive size. This class picks the field class from the
 * interaction mode given at construction and copies the drag appearance's fill and outline into
 * the field's first widget. It then sets that widget's page rectangle through FreePlugin and hands
 * the field to DetachDatabase. DetachDatabase wraps the field in a visual field, lets the view's
 * before-add handler cancel it, adds it to the saved site's page and raises the after-add
 * notification.
 */
using System;
using System.Windows.Shapes;
using MivaFen.Forms;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.View.Forms;

namespace MivaFen.View.Wpf
{
    internal class ConfigLoader : Directory
    {
        /// <summary>
        /// Set once in the constructor; it is the only input that chooses the field class in
        /// EnableCondition.
        /// </summary>
        private PdfUserInteractionMode interactionMode;

        internal ConfigLoader(PdfDocumentView documentView, PdfUserInteractionMode mode, PathVisualAppearance appearance, Shape shape)
            : base(documentView, appearance, shape)
        {
            interactionMode = mode;
        }

        protected override void EnableCondition()
        {
            PdfField field = null;
            // The name joins a fixed lookup string with the current time formatted by a second
            // lookup string, so the name depends on when the field is created.
            string fieldName = DirectorySet.TestPartition(8940) + DateTime.Now.ToString(DirectorySet.TestPartition(8943));

            switch (interactionMode)
            {
                case PdfUserInteractionMode.AddTextBoxField:

                    field = new PdfTextBoxField(fieldName);

                    break;
                case PdfUserInteractionMode.AddCheckBoxField:

                    // The check box's first widget is used straight after construction, and its
                    // export value and check mark style are set on it.
                    field = new PdfCheckBoxField(fieldName);
                    (field.Widgets[0] as PdfCheckWidget).ExportValue = DirectorySet.TestPartition(8960);
                    (field.Widgets[0] as PdfCheckWidget).CheckStyle = PdfCheckStyle.Check;

                    break;
                case PdfUserInteractionMode.AddRadioButtonField:

                    field = new PdfRadioButtonField(fieldName);
                    // Unlike the check box, the radio button gets its widget added here before
                    // Widgets[0] is read.
                    field.Widgets.Add(new PdfRadioButtonWidget());
                    (field.Widgets[0] as PdfCheckWidget).ExportValue = DirectorySet.TestPartition(8960);
                    (field.Widgets[0] as PdfCheckWidget).CheckStyle = PdfCheckStyle.Circle;

                    break;
                case PdfUserInteractionMode.AddListBoxField:

                    field = new PdfListBoxField(fieldName);

                    break;
                case PdfUserInteractionMode.AddComboBoxField:

                    field = new PdfComboBoxField(fieldName);

                    break;
                case PdfUserInteractionMode.AddPushButtonField:

                    field = new PdfPushButtonField(fieldName);

                    break;
                case PdfUserInteractionMode.AddSignatureField:

                    field = new PdfSignatureField(fieldName);

                    break;
            }

            // Only the red, green and blue channels are copied; the fill's alpha is not carried
            // into the widget background.
            System.Windows.Media.SolidColorBrush fill = namesCollection.Fill;

            if (fill != null)
            {
                field.Widgets[0].BackgroundColor = new PdfRgbColor(fill.Color.R, fill.Color.G, fill.Color.B);
            }

            System.Windows.Media.Pen pen = namesCollection.Outline;

            if (pen != null)
            {
                System.Windows.Media.SolidColorBrush brush = pen.Brush as System.Windows.Media.SolidColorBrush;

                // Border color and width are set only for a solid color brush; any other brush
                // leaves the widget border as created.
                if (brush != null)
                {
                    field.Widgets[0].BorderColor = new PdfRgbColor(brush.Color.R, brush.Color.G, brush.Color.B);
                    field.Widgets[0].BorderWidth = pen.Thickness;
                }
            }

            // FreePlugin has to run before DetachDatabase, because it computes the page rectangle
            // from the drag points and stores it on the widget that is then added to the page.
            FreePlugin(field.Widgets[0]);
            DetachDatabase(field);
        }

        /// <summary>
        /// Wraps the field for display, offers it to the before-add handler if the view supports
        /// that event, and adds it to the page only if the handler allowed it.
        /// </summary>
        protected void DetachDatabase(PdfField field)
        {
            PdfVisualField visualField = PdfVisualField.SortBookmark(field);
            // Selection toggling stays off while the field is being offered and added, and it is
            // switched back on only once the field is on the page.
            visualField.VisualWidgets[0].ToggleSelection = false;
            visualField.NavigateForm = true;
            bool allowAdd = true;

            // The widget's page is set before the event, so the before-add handler can see where
            // the field will go; setting AllowAdd to false in the event args discards the field.
            if (activePath.BeforeFieldAddSupported)
            {
                visualField.VisualWidgets[0].VisualPage = fontList.RegisterOptions;
                PdfVisualFieldAddEventArgs eventArgs = new PdfVisualFieldAddEventArgs(visualField);
                activePath.ProcessDirectory(eventArgs);
                allowAdd = eventArgs.AllowAdd;
            }

            if (allowAdd)
            {
                // fontList is the site saved on mouse down; Directory sets it to null after
                // EnableCondition returns, so this has to run inside the release handling.
                fontList.RegisterOptions.VisualFields.Add(visualField);

                if (activePath.AfterFieldAddSupported)
                {
                    PdfVisualFieldAddEventArgs eventArgs = new PdfVisualFieldAddEventArgs(visualField);
                    activePath.SelectDeployment(eventArgs);
                }

                visualField.VisualWidgets[0].ToggleSelection = true;
                visualField.VisualWidgets[0].EndUpdate();
            }
        }
    }
}
