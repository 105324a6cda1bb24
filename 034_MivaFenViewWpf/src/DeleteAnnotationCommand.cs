/*
 * Wraps the removal of one annotation as a command that is always enabled and forwards Execute to
 * the document view.
 */
using System;
using System.Windows.Input;
using MivaFen.Annotations;
using MivaFen.View.Annotations;
using MivaFen.View.Forms;

namespace MivaFen.View.Wpf
{
  /// <summary>
  /// Command that hands its annotation to the document view through DeleteAnnotation.
  /// </summary>
  internal class DeleteAnnotationCommand: ICommand
  {
    private PdfDocumentView mDocumentView;
    private PdfVisualAnnotation mAnnotation;

    public DeleteAnnotationCommand(PdfDocumentView documentView, PdfVisualAnnotation annotation) 
    {
      this.mDocumentView = documentView;
      this.mAnnotation = annotation;
    }

    public event EventHandler CanExecuteChanged;

    public bool CanExecute(object parameter)
    {
      return true;
    }

    public void Execute(object parameter)
    {
      // The parameter is ignored, and every execution passes the same annotation that was captured
      // at construction.
      mDocumentView.DeleteAnnotation(mAnnotation);
    }
  }
}
