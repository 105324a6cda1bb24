/*
 * Copies the text of a bound TextBox into the Contents of the annotation's underlying markup
 * annotation when the command runs.
 */
using System.Windows.Controls;

namespace MivaFen.View.Wpf
{
  using System;
  using System.Windows.Input;
  using MivaFen.View.Annotations;

  internal class EditorCollection : ICommand
  {
    public EditorCollection(PdfVisualAnnotation annotation, TextBox textBox)
    {
      this.annotation = annotation;
      this.textBox = textBox;
    }

    public event EventHandler CanExecuteChanged;

    public bool CanExecute(object parameter)
    {
      return true;
    }

    public void Execute(object parameter)
    {
      MivaFen.Annotations.PdfMarkupAnnotation mAnnotation = annotation.Annotation as MivaFen.Annotations.PdfMarkupAnnotation;

      // If the annotation is not a markup annotation, or the TextBox is null, Execute does
      // nothing. The text is read when the command runs, not when it is built.
      if(mAnnotation != null && textBox != null)
      {
        mAnnotation.Contents = textBox.Text;
      }
    }

    private TextBox textBox;
    private PdfVisualAnnotation annotation;

  } // class EditorCollection
  
} // namespace MivaFen.View.Wpf
