/*
 * Copies the text of a WPF text box into the Contents of the markup annotation behind a visual
 * annotation when invoked as a command. The annotation and the text box are fixed at construction.
 * CanExecute always returns true, so every invocation performs the copy, and the command parameter
 * is not read.
 */
using System;
using System.Windows.Input;
using MivaFen.View;
using MivaFen.Graphics;
using MivaFen.Annotations;
using MivaFen.View.Annotations;

namespace MivaFen.View.Wpf
{
	/// <summary> 
	/// Command that sets the contents of a markup annotation from a text box. 
	/// </summary> 
	internal class BitmapStream : ICommand
	{
		#region  Fields 

		/// <summary>
		/// Source of the new contents; when it is null, Execute changes nothing.
		/// </summary>
		private System.Windows.Controls.TextBox contentsTextBox;
		private PdfVisualAnnotation annotation;
		private EventHandler canExecuteChanged;

		#endregion // Fields 

		#region  Constructors 

		/// <summary> 
		/// Creates a BitmapStream object. 
		/// </summary> 
		public BitmapStream(PdfVisualAnnotation annotation, System.Windows.Controls.TextBox contentsTextBox)
		{
			this.annotation = annotation;
			this.contentsTextBox = contentsTextBox;
		}

		#endregion // Constructors

		#region Events 

		public event EventHandler CanExecuteChanged
		{
			add
			{
				EventHandler previous;

				// Lock-free subscription: a new handler list is built from a snapshot and
				// published with CompareExchange, and the loop retries if another thread replaced
				// the field meanwhile, so concurrent adds are not lost.
				EventHandler current = canExecuteChanged;
				do
				{
					previous = current;
					EventHandler combined = (EventHandler)System.Delegate.Combine(previous, value);
					current = System.Threading.Interlocked.CompareExchange(ref canExecuteChanged, combined, previous);
				}
				while ((object)current != (object)previous);
			}

			remove
			{
				EventHandler previous;
				// Same retry loop as add, with Delegate.Remove building the reduced list.
				EventHandler current = canExecuteChanged;
				do
				{
					previous = current;
					EventHandler combined = (EventHandler)System.Delegate.Remove(previous, value);
					current = System.Threading.Interlocked.CompareExchange(ref canExecuteChanged, combined, previous);
				}
				while ((object)current != (object)previous);
			}
		}

		#endregion // Events 

		#region  Methods 

		#region  CanExecute 

		/// <summary> 
		/// Retrieves information about executing this command. 
		/// Returns always true. 
		/// </summary> 
		public bool CanExecute(object parameter)
		{
			return true;
		}

		#endregion // CanExecute 

		#region  Execute 

		/// <summary> 
		/// Called when command is invoked. 
		/// </summary> 
		public void Execute(object parameter)
		{
			// Only markup annotations carry Contents; for any other annotation type the cast
			// yields null and nothing is written.
			var markupAnnotation = this.annotation.Annotation as PdfMarkupAnnotation;

			if(markupAnnotation != null)
			{
				if(this.contentsTextBox != null)
				{
					markupAnnotation.Contents = this.contentsTextBox.Text;
				}
            }
        }

		#endregion // Execute 
		#endregion // Methods 
	}
}
