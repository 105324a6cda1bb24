/*
 * Command that copies the text of a TextBox into the Contents of the annotation given at
 * construction, reading the text when it runs.
 */
using MivaFen.Annotations;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
namespace MivaFen.View.Wpf {
    /// <summary> 
    /// ICommand for AnnotationContentsClickCommand 
    /// </summary> 
    class StubInvoker : ICommand {
        private TextBox _content;
        private MivaFen.View.Annotations.PdfVisualAnnotation _visual;
        public StubInvoker(MivaFen.View.Annotations.PdfVisualAnnotation visual, TextBox content) {
            _visual = visual;
            _content = content;
        }
        public event EventHandler CanExecuteChanged;
        public bool CanExecute(object parameter) {
            return true;
        }
        public void Execute(object parameter) {
            var markup = (_visual.Annotation as PdfMarkupAnnotation);
            // Only markup annotations have Contents; for any other annotation, or when no TextBox
            // was given, Execute does nothing.
            if ((markup != null) && (_content != null)) {
                markup.Contents = _content.Text;
            }
        }
    }
}
