/*
 * Sets the icon name of a visual file attachment annotation to the string given as the command
 * parameter. The annotation is fixed at construction and CanExecute always returns true. The
 * parameter goes through an as cast, so a non-string argument is passed on as null.
 */
using System;
using MivaFen.Actions;
using MivaFen.View.Annotations;
using System.Windows.Input;

namespace MivaFen.View.Wpf
{
	/// <summary> 
	/// Command that changes icon of file attachment annotation. 
	/// </summary> 
	internal class Resource : ICommand
	{
		#region  Fields 

		/// <summary>
		/// Execute treats this as a PdfVisualFileAttachmentAnnotation.
		/// </summary>
		private PdfVisualAnnotation annotation;
		private EventHandler canExecuteChanged;

		#endregion // Fields 

		#region  Constructors 

		/// <summary> 
		/// Creates a Resource object. 
		/// </summary> 
		public Resource(PdfVisualAnnotation annotation)
		{
			this.annotation = annotation;
		}

		#endregion // Constructors

		#region  Events 

		public event EventHandler CanExecuteChanged
		{
			add
			{
				EventHandler previous;

				// Lock-free subscription: the new handler list is swapped in with CompareExchange,
				// and the loop retries if the field changed after it was read.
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
				// Same retry loop as add, with Delegate.Remove building the list.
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
			(this.annotation as PdfVisualFileAttachmentAnnotation).IconName = parameter as string;
		}

		#endregion // Execute 
		#endregion // Methods 
	}
}
