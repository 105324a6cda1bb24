namespace MivaFen.View.Wpf
{
    using global::MivaFen.View.Annotations;

    using TextBox = System.Windows.Controls.TextBox;

    /// <summary>
    /// Builds every context-menu command for one annotation up front, each bound to that same
    /// annotation, so the menu's bindings can pick whichever apply to its type.
    /// </summary>
    internal class AnnotationMenuModel : MenuItemSite
    {
        /// <summary>
        /// The delete command also needs the view because removal goes through it; the other
        /// commands act on the annotation alone.
        /// </summary>
        public AnnotationMenuModel(PdfDocumentView view, PdfVisualAnnotation annotation, TextBox contentsTextBox)
            : base(view) { this.AnnotationContentsClickCommand = new AnnotationContentsCommand(annotation, contentsTextBox); this.AnnotationColorClickCommand = new TreeNodeType(annotation); this.AnnotationBorderWidthClickCommand = new AnnotationBorderWidthCommand(annotation); this.AnnotationBorderStyleClickCommand = new ComponentResolver(annotation); this.AnnotationOpacityClickCommand = new AnnotationOpacityCommand(annotation); this.AnnotationFileAttachmentIconClickCommand = new FileAttachmentIconCommand(annotation); this.AnnotationFileAttachmentUploadClickCommand = new FileAttachmentUploadCommand(annotation); this.AnnotationFileAttachmentDownloadClickCommand = new FileAttachmentDownloadCommand(annotation); this.AnnotationLineSymbolClickCommand = new AspectLoader(annotation); this.AnnotationCloudIntensityClickCommand = new RegistrySite(annotation); this.AnnotationRubberStampIconClickCommand = new ProjectEventArgs(annotation); this.AnnotationTextIconClickCommand = new TextAnnotationIconCommand(annotation); this.AnnotationDeleteClickCommand = new AnnotationDeleteCommand(view, annotation); }

        /// <summary>
        /// The annotation contents click command.
        /// </summary>
        public System.Windows.Input.ICommand AnnotationContentsClickCommand { get; set; }

        /// <summary>
        /// The annotation color click command.
        /// </summary>
        public System.Windows.Input.ICommand AnnotationColorClickCommand { get; set; }

        /// <summary>
        /// The annotation border width click command.
        /// </summary>
        public System.Windows.Input.ICommand AnnotationBorderWidthClickCommand { get; set; }

        /// <summary>
        /// The annotation border style click command.
        /// </summary>
        public System.Windows.Input.ICommand AnnotationBorderStyleClickCommand { get; set; }

        /// <summary>
        /// The annotation opacity click command.
        /// </summary>
        public System.Windows.Input.ICommand AnnotationOpacityClickCommand { get; set; }

        /// <summary>
        /// The annotation file attachment icon click command.
        /// </summary>
        public System.Windows.Input.ICommand AnnotationFileAttachmentIconClickCommand { get; set; }

        /// <summary>
        /// The annotation file attachment upload click command.
        /// </summary>
        public System.Windows.Input.ICommand AnnotationFileAttachmentUploadClickCommand { get; set; }

        /// <summary>
        /// The annotation file attachment download click command.
        /// </summary>
        public System.Windows.Input.ICommand AnnotationFileAttachmentDownloadClickCommand { get; set; }

        /// <summary>
        /// The annotation line symbol click command.
        /// </summary>
        public System.Windows.Input.ICommand AnnotationLineSymbolClickCommand { get; set; }

        /// <summary>
        /// The annotation cloud intensity click command.
        /// </summary>
        public System.Windows.Input.ICommand AnnotationCloudIntensityClickCommand { get; set; }

        /// <summary>
        /// The annotation rubber stamp icon click command.
        /// </summary>
        public System.Windows.Input.ICommand AnnotationRubberStampIconClickCommand { get; set; }

        /// <summary>
        /// The annotation text icon click command.
        /// </summary>
        public System.Windows.Input.ICommand AnnotationTextIconClickCommand { get; set; }

        /// <summary>
        /// The annotation delete click command.
        /// </summary>
        public System.Windows.Input.ICommand AnnotationDeleteClickCommand { get; set; }
    }
}
