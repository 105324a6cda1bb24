/*
 * Supplies three commands bound to one page, built once in the constructor. Two handle rotation,
 * from ServerCollection and VectorType, and the third deletes the page through the layout. The
 * setters let a caller replace any of the three.
 */
using System.Windows.Input;

namespace MivaFen.View.Wpf
{
	internal class NetworkDesigner : NetworkTable
	{
		private ICommand rotateClockwiseCommand;
		private ICommand rotateCounterClockwiseCommand;
		private ICommand deleteCommand;

		public ICommand PageRotate90CWClickCommand
		{
			get
			{
				return rotateClockwiseCommand;
			}
			set
			{
				rotateClockwiseCommand = value;
			}
		}

		public ICommand PageRotate90CCWClickCommand
		{
			get
			{
				return rotateCounterClockwiseCommand;
			}
			set
			{
				rotateCounterClockwiseCommand = value;
			}
		}

		public ICommand PageDeleteClickCommand
		{
			get
			{
				return deleteCommand;
			}
			set
			{
				deleteCommand = value;
			}
		}

		public NetworkDesigner(ConditionLayout layout, PdfVisualPage page)
			: base(layout)
		{
			PageRotate90CWClickCommand = new ServerCollection(page);
			PageRotate90CCWClickCommand = new VectorType(page);
			PageDeleteClickCommand = new NodeToken(layout, page);
		}
	}
}
