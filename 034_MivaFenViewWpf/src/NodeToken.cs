/*
 * Command that deletes its page by calling the layout's DeletePageWithEvents; CanExecute always
 * returns true and CanExecuteChanged is not raised here.
 */
using System;
using System.Windows.Input;

namespace MivaFen.View.Wpf
{
	internal class NodeToken : ICommand
	{
		private ConditionLayout layout;
		private PdfVisualPage page;

		public event EventHandler CanExecuteChanged;

		public NodeToken(ConditionLayout layout, PdfVisualPage page)
		{
			this.layout = layout;
			this.page = page;
		}

		public bool CanExecute(object parameter)
		{
			return true;
		}

		public void Execute(object parameter)
		{
			layout.DeletePageWithEvents(page);
		}
	}
}
