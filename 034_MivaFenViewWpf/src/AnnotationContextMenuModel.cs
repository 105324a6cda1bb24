/*
 * Builds the commands that a context menu for one annotation binds to. The constructor creates one
 * ICommand per menu action, all tied to the same annotation, and exposes each through a read-write
 * property backed by a private field. Most commands receive only the annotation. The contents
 * command also gets the text box it reads from, and the delete command also gets the document view
 * that performs the removal. The same document view is handed to the PagesViewModelBase
 * constructor.
 */
using System.Windows.Input;
using MivaFen.Actions;
using MivaFen.Annotations;
using MivaFen.View.Annotations;

namespace MivaFen.View.Wpf
{
  /// <summary>
  /// Beyond what the base class holds, this model keeps only the thirteen command references. Every
  /// change to the annotation happens inside those command objects when they are executed.
  /// </summary>
  internal class AnnotationContextMenuModel : PagesViewModelBase
  {
    private ICommand contentsCommand;
    private ICommand colorCommand;
    private ICommand borderWidthCommand;
    private ICommand borderStyleCommand;
    private ICommand opacityCommand;
    private ICommand fileAttachmentIconCommand;
    private ICommand fileAttachmentUploadCommand;
    private ICommand fileAttachmentDownloadCommand;
    private ICommand lineSymbolCommand;
    private ICommand cloudIntensityCommand;
    private ICommand rubberStampIconCommand;
    private ICommand textIconCommand;
    private ICommand deleteCommand;

    /// <summary>
    /// contentsTextBox may be null, in which case SetContentsCommand does nothing when run. The
    /// model stays tied to the annotation it was built with unless a setter replaces a command.
    /// </summary>
    public AnnotationContextMenuModel(PdfDocumentView documentView, PdfVisualAnnotation annotation, System.Windows.Controls.TextBox contentsTextBox) :
      base(documentView)
    {
      this.AnnotationContentsClickCommand = new SetContentsCommand(annotation, contentsTextBox);
      this.AnnotationColorClickCommand = new SetColorCommand(annotation);
      this.AnnotationBorderWidthClickCommand = new SetBorderWidthCommand(annotation);
      this.AnnotationBorderStyleClickCommand = new SetBorderStyleCommand(annotation);
      this.AnnotationOpacityClickCommand = new SetOpacityCommand(annotation);
      this.AnnotationFileAttachmentIconClickCommand = new SetFileAttachmentIconCommand(annotation);
      this.AnnotationFileAttachmentUploadClickCommand = new LoadFileAttachmentCommand(annotation);
      this.AnnotationFileAttachmentDownloadClickCommand = new SaveFileAttachmentCommand(annotation);
      this.AnnotationLineSymbolClickCommand = new SetLineSymbolCommand(annotation);
      this.AnnotationCloudIntensityClickCommand = new SetCloudIntensityCommand(annotation);
      this.AnnotationRubberStampIconClickCommand = new SetRubberStampIconCommand(annotation);
      this.AnnotationTextIconClickCommand = new SetTextIconCommand(annotation);
      // Delete is the only command given the document view, because removal goes through the
      // view's DeleteAnnotation rather than through the annotation itself.
      this.AnnotationDeleteClickCommand = new DeleteAnnotationCommand(documentView, annotation);
    }

    /// <summary>
    /// Each property passes straight through to its field, and setting one raises no change
    /// notification in this class.
    /// </summary>
    public ICommand AnnotationContentsClickCommand { get => this.contentsCommand; set => this.contentsCommand = value; }
    public ICommand AnnotationColorClickCommand { get => this.colorCommand; set => this.colorCommand = value; }
    public ICommand AnnotationBorderWidthClickCommand { get => this.borderWidthCommand; set => this.borderWidthCommand = value; }
    public ICommand AnnotationBorderStyleClickCommand { get => this.borderStyleCommand; set => this.borderStyleCommand = value; }
    public ICommand AnnotationOpacityClickCommand { get => this.opacityCommand; set => this.opacityCommand = value; }
    public ICommand AnnotationFileAttachmentIconClickCommand { get => this.fileAttachmentIconCommand; set => this.fileAttachmentIconCommand = value; }
    public ICommand AnnotationFileAttachmentUploadClickCommand { get => this.fileAttachmentUploadCommand; set => this.fileAttachmentUploadCommand = value; }
    public ICommand AnnotationFileAttachmentDownloadClickCommand { get => this.fileAttachmentDownloadCommand; set => this.fileAttachmentDownloadCommand = value; }
    public ICommand AnnotationLineSymbolClickCommand { get => this.lineSymbolCommand; set => this.lineSymbolCommand = value; }
    public ICommand AnnotationCloudIntensityClickCommand { get => this.cloudIntensityCommand; set => this.cloudIntensityCommand = value; }
    public ICommand AnnotationRubberStampIconClickCommand { get => this.rubberStampIconCommand; set => this.rubberStampIconCommand = value; }
    public ICommand AnnotationTextIconClickCommand { get => this.textIconCommand; set => this.textIconCommand = value; }
    public ICommand AnnotationDeleteClickCommand { get => this.deleteCommand; set => this.deleteCommand = value; }
  }
}
