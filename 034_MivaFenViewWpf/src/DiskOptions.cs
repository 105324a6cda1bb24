/*
 * Sets the start or end line-ending symbol of a visual line annotation from a string command
 * parameter. The parameter encodes both which end to change and which symbol to use. A trailing
 * "1" selects the start symbol and a leading "1" selects the end symbol, and the remainder names
 * one of four symbols. Unrecognised names, or strings with no "1" at either end, leave the
 * annotation unchanged.
 */
using System;
using MivaFen.View;
using MivaFen.Graphics;
using MivaFen.Annotations;
using MivaFen.View.Annotations;
using System.Windows.Input;
using MivaFen.View.Forms;
using MivaFen.Actions;

namespace MivaFen.View.Wpf
{
	#region  DiskOptions 

	/// <summary> 
	/// Command that changes start or end line symbol of line annotation. 
	/// </summary> 
	internal class DiskOptions : ICommand
	{
		#region  Fields 

		/// <summary>
		/// Execute treats this as a PdfVisualLineAnnotation.
		/// </summary>
		private PdfVisualAnnotation annotation;
		private EventHandler canExecuteChanged;

		#endregion // Fields 

		#region  Constructors 

		/// <summary> 
		/// Creates a DiskOptions object. 
		/// </summary> 
		public DiskOptions(PdfVisualAnnotation annotation)
		{
			this.annotation = annotation;
		}

		#endregion // Constructors

		#region  Events 

		public event System.EventHandler CanExecuteChanged
		{
			add
			{
				EventHandler previous;

				// Lock-free subscription: the combined list is published with CompareExchange and
				// rebuilt if another thread changed the field in between.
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
				// Same retry loop as add, using Delegate.Remove.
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
			// For example, "Square1" sets the start symbol to Square and "1Square" sets the end
			// symbol to Square.
			string symbolName = parameter as string;
			var lineAnnotation = this.annotation as PdfVisualLineAnnotation;

			// The trailing-marker test runs first, so a value with "1" at both ends, such as
			// "1None1", is handled as a start symbol; its remainder "1None" matches no case.
			if(symbolName.EndsWith("1"))
			{
				// Drops the single trailing marker, e.g. "ClosedArrow1" becomes "ClosedArrow".
				symbolName = symbolName.Substring(0, symbolName.Length - 1);
				switch(symbolName)
				{
                    case "None":
						lineAnnotation.StartLineSymbol = PdfLineEndSymbol.None;
						break;
					case "EmptyArrow":
						lineAnnotation.StartLineSymbol = PdfLineEndSymbol.EmptyArrow;
						break;

					case "Square":
						lineAnnotation.StartLineSymbol = PdfLineEndSymbol.Square;
						break;
					case "ClosedArrow":
						lineAnnotation.StartLineSymbol = PdfLineEndSymbol.ClosedArrow;
						break;

					default:
						break;
				}

                // Returning here keeps the end-symbol branch from running on the already trimmed
                // name.
                return;
			}
			if(symbolName.StartsWith("1"))
			{
				// Drops the leading marker, e.g. "1EmptyArrow" becomes "EmptyArrow".
				symbolName = symbolName.Substring(1);
				switch(symbolName)
				{
                    case "None":
						lineAnnotation.EndLineSymbol = PdfLineEndSymbol.None;
						break;
					case "EmptyArrow":
						lineAnnotation.EndLineSymbol = PdfLineEndSymbol.EmptyArrow;
						break;

					case "Square":
						lineAnnotation.EndLineSymbol = PdfLineEndSymbol.Square;
						break;
					case "ClosedArrow":
						lineAnnotation.EndLineSymbol = PdfLineEndSymbol.ClosedArrow;
						break;

					default:
						break;
				}
                return;
			}
		}

		#endregion // Execute 
		#endregion // Methods 
	}

	#endregion // DiskOptions 
}
