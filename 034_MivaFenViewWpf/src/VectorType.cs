/*
 * Command that lowers its page's Rotation by 90 and wraps a negative result by adding 360, so 0
 * becomes 270 and 90 becomes 0.
 */
using System;
using System.Windows.Input;

namespace MivaFen.View.Wpf
{
	internal class VectorType : ICommand
	{
		private PdfVisualPage page;

		public event EventHandler CanExecuteChanged;

		public VectorType(PdfVisualPage page)
		{
			this.page = page;
		}

		public bool CanExecute(object parameter)
		{
			return true;
		}

		public void Execute(object parameter)
		{
			int rotation = page.Rotation;
			rotation -= 90;
			if (rotation < 0)
			{
				rotation += 360;
			}
			page.Rotation = rotation;
		}
	}
}
