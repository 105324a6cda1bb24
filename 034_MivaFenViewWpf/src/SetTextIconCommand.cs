/*
 * Sets a text annotation's icon name to the string passed as the command parameter. CanExecute
 * always returns true, and the name is applied as given.
 */
using System.Windows.Input;

using MivaFen.View.Annotations;

namespace MivaFen.View.Wpf
{
	internal class SetTextIconCommand : ICommand
	{
		PdfVisualAnnotation annotation;

        public SetTextIconCommand(PdfVisualAnnotation annotation)
		{
			this.annotation = annotation;
		}

		#region ICommand Members

		public event System.EventHandler CanExecuteChanged;

		public bool CanExecute(object parameter)
		{
			return true;
		}

		public void Execute(object parameter)
		{
			(annotation as PdfVisualTextAnnotation).IconName = parameter as string;
		}

		#endregion

	}
}
