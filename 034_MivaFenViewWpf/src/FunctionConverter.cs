/*
 * Annotation context-menu data: the constructor creates thirteen ICommand objects bound to one
 * annotation and exposes each through its own settable property. The contents command also
 * receives a TextBox, and the delete command also receives the document view. The view is passed
 * to IconEventArgs, which keeps it as DomainSet. The menu binds to the properties, so replacing
 * one through its setter changes only that item.
 */
namespace MivaFen.View.Wpf
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using MivaFen.Annotations;




    internal class FunctionConverter : IconEventArgs
    {

        /// <summary>
        /// Each property here is a plain get/set over its backing field, with no change
        /// notification; the constructor fills all of them.
        /// </summary>
        private ICommand _annotationContentsClickCommand;
        public ICommand AnnotationContentsClickCommand
        {
            get { return _annotationContentsClickCommand; }
            set { _annotationContentsClickCommand = value; }
        }

        private ICommand _annotationColorClickCommand;
        public ICommand AnnotationColorClickCommand
        {
            get { return _annotationColorClickCommand; }
            set { _annotationColorClickCommand = value; }
        }

        private ICommand _annotationBorderWidthClickCommand;
        public ICommand AnnotationBorderWidthClickCommand
        {
            get { return _annotationBorderWidthClickCommand; }
            set { _annotationBorderWidthClickCommand = value; }
        }

        private ICommand _annotationBorderStyleClickCommand;
        public ICommand AnnotationBorderStyleClickCommand
        {
            get { return _annotationBorderStyleClickCommand; }
            set { _annotationBorderStyleClickCommand = value; }
        }

        private ICommand _annotationOpacityClickCommand;
        public ICommand AnnotationOpacityClickCommand
        {
            get { return _annotationOpacityClickCommand; }
            set { _annotationOpacityClickCommand = value; }
        }

        private ICommand _annotationFileAttachmentIconClickCommand;
        public ICommand AnnotationFileAttachmentIconClickCommand
        {
            get { return _annotationFileAttachmentIconClickCommand; }
            set { _annotationFileAttachmentIconClickCommand = value; }
        }

        private ICommand _annotationFileAttachmentUploadClickCommand;
        public ICommand AnnotationFileAttachmentUploadClickCommand
        {
            get { return _annotationFileAttachmentUploadClickCommand; }
            set { _annotationFileAttachmentUploadClickCommand = value; }
        }

        private ICommand _annotationFileAttachmentDownloadClickCommand;
        public ICommand AnnotationFileAttachmentDownloadClickCommand
        {
            get { return _annotationFileAttachmentDownloadClickCommand; }
            set { _annotationFileAttachmentDownloadClickCommand = value; }
        }

        private ICommand _annotationLineSymbolClickCommand;
        public ICommand AnnotationLineSymbolClickCommand
        {
            get { return _annotationLineSymbolClickCommand; }
            set { _annotationLineSymbolClickCommand = value; }
        }

        private ICommand _annotationCloudIntensityClickCommand;
        public ICommand AnnotationCloudIntensityClickCommand
        {
            get { return _annotationCloudIntensityClickCommand; }
            set { _annotationCloudIntensityClickCommand = value; }
        }

        private ICommand _annotationRubberStampIconClickCommand;
        public ICommand AnnotationRubberStampIconClickCommand
        {
            get { return _annotationRubberStampIconClickCommand; }
            set { _annotationRubberStampIconClickCommand = value; }
        }

        private ICommand _annotationTextIconClickCommand;
        public ICommand AnnotationTextIconClickCommand
        {
            get { return _annotationTextIconClickCommand; }
            set { _annotationTextIconClickCommand = value; }
        }

        private ICommand _annotationDeleteClickCommand;
        public ICommand AnnotationDeleteClickCommand
        {
            get { return _annotationDeleteClickCommand; }
            set { _annotationDeleteClickCommand = value; }
        }


        /// <summary>
        /// Commands keep references to the annotation and not copies of its state, so each Execute
        /// acts on the annotation as it is at that moment.
        /// </summary>
        public FunctionConverter(PdfDocumentView visual, MivaFen.View.Annotations.PdfVisualAnnotation annotation, TextBox content) : base(visual)
        {
            // StubInvoker reads the TextBox text only when it runs, so the annotation gets
            // whatever the user has typed by then; a null TextBox makes it do nothing.
            AnnotationContentsClickCommand = new StubInvoker(annotation, content);
            // PageContext expects a parameter string such as "fill;Red" or "outline;#FF0000",
            // where the first token picks what to colour.
            AnnotationColorClickCommand = new PageContext(annotation);
            AnnotationBorderWidthClickCommand = new DialogFactory(annotation);
            AnnotationBorderStyleClickCommand = new PaneFactory(annotation);
            AnnotationOpacityClickCommand = new MemoryProvider(annotation);
            AnnotationFileAttachmentIconClickCommand = new PluginSet(annotation);
            AnnotationFileAttachmentUploadClickCommand = new LineConverter(annotation);
            AnnotationFileAttachmentDownloadClickCommand = new RegistryManager(annotation);
            AnnotationLineSymbolClickCommand = new TreeNodeToken(annotation);
            AnnotationCloudIntensityClickCommand = new TeltanexStream(annotation);
            AnnotationRubberStampIconClickCommand = new BookmarkSet(annotation);
            AnnotationTextIconClickCommand = new MethodDictionary(annotation);
            // Unlike the others, this command also receives the view.
            AnnotationDeleteClickCommand = new StubAttribute(visual, annotation);
        }
    }
}
