/*
 * Turns a finished temporary shape into a new form field of the type chosen by the interaction
 * mode, styles its first widget from the editor's fill and outline, and places the field on the
 * current page. FormatDatabase builds and styles the field. DeployRegistry then wraps it in a
 * visual field and adds it, raising the view's before-add and after-add notifications when they
 * are supported. The before-add handler can cancel the add.
 */
using System;
using System.Windows;
using MivaFen.Annotations;
using MivaFen.Forms;
using MivaFen.Graphics;

namespace MivaFen.View.Wpf
{
    // Handles temporary and permanent field visual editors

    internal class ContextInvoker : BuilderTree
    {
        // The editor mode to add

        private PdfUserInteractionMode operationCatalog;


        // Constructs the temporary visual editor

        internal ContextInvoker(PdfDocumentView svnMain, PdfUserInteractionMode operationCatalog, PathVisualAppearance pictureAddress, System.Windows.Shapes.Shape serverPath)
            : base(svnMain, pictureAddress, serverPath)
        {
            this.operationCatalog = operationCatalog;
        }

        // Creates a permanent field

        protected override void FormatDatabase()
        {
            PdfField newField = null;
            // The name joins a fixed prefix with the current local time, formatted by a pattern
            // string from PackageList.
            var fieldName = PackageList.CopyFunction(8167) + DateTime.Now.ToString(PackageList.CopyFunction(8170));

            switch (operationCatalog)
            {
                case PdfUserInteractionMode.AddTextBoxField:
                    newField = new PdfTextBoxField(fieldName);
                    break;
                case PdfUserInteractionMode.AddCheckBoxField:
                    newField = new PdfCheckBoxField(fieldName);
                    ((newField.Widgets[0] as PdfCheckWidget).ExportValue) = PackageList.CopyFunction(8187);
                    ((newField.Widgets[0] as PdfCheckWidget).CheckStyle) = PdfCheckStyle.Check;
                    break;
                case PdfUserInteractionMode.AddRadioButtonField:
                    newField = new PdfRadioButtonField(fieldName);
                    // The radio field gets a radio widget added here before widget 0 is given its
                    // export value and circle style.
                    newField.Widgets.Add(new PdfRadioButtonWidget());
                    ((newField.Widgets[0] as PdfCheckWidget).ExportValue) = PackageList.CopyFunction(8187);
                    ((newField.Widgets[0] as PdfCheckWidget).CheckStyle) = PdfCheckStyle.Circle;
                    break;
                case PdfUserInteractionMode.AddListBoxField:
                    newField = new PdfListBoxField(fieldName);
                    break;
                case PdfUserInteractionMode.AddComboBoxField:
                    newField = new PdfComboBoxField(fieldName);
                    break;
                case PdfUserInteractionMode.AddPushButtonField:
                    newField = new PdfPushButtonField(fieldName);
                    break;
                case PdfUserInteractionMode.AddSignatureField:
                    newField = new PdfSignatureField(fieldName);
                    break;
            }

            // Only the RGB channels of the fill are copied, so the fill's alpha is dropped from
            // the widget background.
            var brush = windowHandle.Fill;
            if (brush != null)
            {
                newField.Widgets[0].BackgroundColor = new PdfRgbColor(brush.Color.R, brush.Color.G, brush.Color.B);
            }
            var pen = windowHandle.Outline;
            if (pen != null)
            {
                // Border color and width are set only when the outline uses a solid brush; other
                // brushes leave the widget border unset.
                var penBrush = pen.Brush as System.Windows.Media.SolidColorBrush;
                if (penBrush != null)
                {
                    newField.Widgets[0].BorderColor = new PdfRgbColor(penBrush.Color.R, penBrush.Color.G, penBrush.Color.B);
                    newField.Widgets[0].BorderWidth = pen.Thickness;
                }
            }

            GenerateAspect(newField.Widgets[0]);

            DeployRegistry(newField);
        }

        // Adds the field to the page

        protected void DeployRegistry(PdfField field)
        {
            var visualField = Forms.PdfVisualField.ViewIcon(field);
            // The widget stays flagged off while the add is negotiated, and it is switched back on
            // only after the field has been added.
            visualField.VisualWidgets[0].OpenXmlFile = false;
            visualField.EnableControl = true;

            bool networkData = true;
            if (parentPath.BeforeFieldAddSupported)
            {
                // The page is attached before the before-add notification so handlers can see
                // where the field will go. AllowAdd, as set by the handler, decides whether the
                // add proceeds.
                visualField.VisualWidgets[0].VisualPage = timerID.DisconnectProject;
                var eArgs = new PdfVisualFieldAddEventArgs(visualField);
                parentPath.OrderAction(eArgs);
                networkData = eArgs.AllowAdd;
            }

            // When the add is refused, the field is not added to the page and EndUpdate is not
            // called.
            if (networkData)
            {
                timerID.DisconnectProject.VisualFields.Add(visualField);
                if (parentPath.AfterFieldAddSupported)
                {
                    PdfVisualFieldAddEventArgs eArgs = new PdfVisualFieldAddEventArgs(visualField);
                    parentPath.SplitAspect(eArgs);
                }

                visualField.VisualWidgets[0].OpenXmlFile = true;
                visualField.VisualWidgets[0].EndUpdate();
            }
        }
    }
}
