/*
 * Copies the text of a WPF text box into the Contents of one annotation when executed, ignoring
 * the command parameter. The text is read at execution time, not when the command is built.
 */
using System;
using System.Windows.Input;
using System.Windows.Controls;
using MivaFen.Annotations;
using MivaFen.View.Annotations;
using MivaFen.View.Forms;

namespace MivaFen.View.Wpf
{
  internal class SetContentsCommand: ICommand
  {
    private PdfVisualAnnotation mAnnotation;
    private TextBox mTextBox;

    public SetContentsCommand(PdfVisualAnnotation annotation, TextBox textBox) 
    {
      this.mAnnotation = annotation;
      this.mTextBox = textBox;
    }

    public event EventHandler CanExecuteChanged;

    public bool CanExecute(object parameter)
    {
      return true;
    }

    public void Execute(object parameter)
    {
      // Execute does nothing when the annotation is not a PdfMarkupAnnotation or when no text box
      // was supplied.
      PdfMarkupAnnotation markup = this.mAnnotation.Annotation as PdfMarkupAnnotation;
      if (markup != null && this.mTextBox != null)
      {
        markup.Contents = this.mTextBox.Text;
      }
    }
  }
}
