namespace MivaFen.View.Wpf
{
    using MivaFen.Graphics;
    using MivaFen.Forms;
    using MivaFen.View.Forms;
    using System;

    internal class BitmapInvoker : ContextOptions
    {
        /// <summary>
        /// This is fixed at construction and is the only input that decides which field class
        /// JoinDatabase builds.
        /// </summary>
        private PdfUserInteractionMode interactionMode;

        internal BitmapInvoker(PdfDocumentView documentView, PdfUserInteractionMode interactionMode, PathVisualAppearance appearance, System.Windows.Shapes.Shape shape)
        : base(documentView, appearance, shape)
        {
            this.interactionMode = interactionMode;
        }

        protected override void JoinDatabase()
        {
            PdfField field = null;
            // The name is a prefix from ReferenceList followed by the current local time in a
            // pattern from ReferenceList, so it depends on the clock and not on a counter.
            string fieldName = ReferenceList.ViewDomain(8940) + System.DateTime.Now.ToString(ReferenceList.ViewDomain(8943));
            switch (this.interactionMode)
            {
                case PdfUserInteractionMode.AddTextBoxField:
                    field = new PdfTextBoxField(fieldName);
                    break;

                // A check box is read at Widgets[0] without adding a widget first, and that widget
                // gets an export value and the check glyph.
                case PdfUserInteractionMode.AddCheckBoxField:
                    field = new PdfCheckBoxField(fieldName);
                    (field.Widgets[0] as PdfCheckWidget).ExportValue = ReferenceList.ViewDomain(8960);
                    (field.Widgets[0] as PdfCheckWidget).CheckStyle = PdfCheckStyle.Check;
                    break;

                // A radio button field gets its widget added explicitly before Widgets[0] is read,
                // and it uses the circle glyph with the same export value as check boxes.
                case PdfUserInteractionMode.AddRadioButtonField:
                    field = new PdfRadioButtonField(fieldName);
                    field.Widgets.Add(new PdfRadioButtonWidget());
                    (field.Widgets[0] as PdfCheckWidget).ExportValue = ReferenceList.ViewDomain(8960);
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
            // The fill colour is copied without its alpha, so a fill of #80FF0000 becomes
            // PdfRgbColor(255, 0, 0).
            System.Windows.Media.SolidColorBrush fill = this.optionsPosition.Fill;
            if (fill != null)
            {
                field.Widgets[0].BackgroundColor = new PdfRgbColor(fill.Color.R, fill.Color.G, fill.Color.B);
            }
            System.Windows.Media.Pen outline = this.optionsPosition.Outline;
            if (outline != null)
            {
                // Border colour and width are set only when the outline pen uses a solid brush;
                // any other brush leaves the widget's border as it was created.
                System.Windows.Media.SolidColorBrush brush = outline.Brush as System.Windows.Media.SolidColorBrush;
                if (brush != null)
                {
                    field.Widgets[0].BorderColor = new PdfRgbColor(brush.Color.R, brush.Color.G, brush.Color.B);
                    field.Widgets[0].BorderWidth = outline.Thickness;
                }
            }
            // The first widget goes to the base's UpdateProject before ChangeMethod registers the
            // field, so the add hooks see the widget after that call.
            base.UpdateProject(field.Widgets[0]);
            this.ChangeMethod(field);
        }

        protected void ChangeMethod(PdfField field)
        {
            // ExtractPath is held false on the first visual widget while the field is being
            // inserted, and it is set back to true only after a successful add, followed by
            // EndUpdate.
            PdfVisualField visualField = PdfVisualField.AddDatabase(field);
            visualField.VisualWidgets[0].ExtractPath = false;
            visualField.SearchTextFile = true;
            bool allowAdd = true;
            // The before-add hook runs only when supported, and it sees the target page already
            // set on the widget. If it clears AllowAdd, the field is never added and the widget
            // keeps ExtractPath false.
            if (this.valuesMap.BeforeFieldAddSupported)
            {
                visualField.VisualWidgets[0].VisualPage = this.managerInstance.EnableDockingPane;
                PdfVisualFieldAddEventArgs e = new PdfVisualFieldAddEventArgs(visualField);
                this.valuesMap.ConnectImage(e);
                allowAdd = e.AllowAdd;
            }
            if (allowAdd)
            {
                // The field joins the visual fields of the page held in managerInstance, which is
                // the same page assigned to the widget above.
                this.managerInstance.EnableDockingPane.VisualFields.Add(visualField);
                if (this.valuesMap.AfterFieldAddSupported)
                {
                    PdfVisualFieldAddEventArgs afterArgs = new PdfVisualFieldAddEventArgs(visualField);
                    this.valuesMap.EnableAssistant(afterArgs);
                }
                visualField.VisualWidgets[0].ExtractPath = true;
                visualField.VisualWidgets[0].EndUpdate();
            }
        }
    }
}
