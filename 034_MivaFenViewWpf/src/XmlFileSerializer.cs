/*
 * Pans the view with a left-button drag. A press records the position, and each move passes the
 * offset since the previous position to the view's CloneRegistry, then stores the new one. Any
 * release ends the drag.
 */
using System.Windows;
using System.Windows.Input;

namespace MivaFen.View.Wpf
{
	internal class XmlFileSerializer : TemplateFactory
	{
		private bool isDragging;
		private Point lastPosition;

		internal XmlFileSerializer(PdfDocumentView view) : base(view)
		{
			isDragging = false;
		}

		internal override bool RegisterTreeNode(Point position, MouseButton button)
		{
			return true;
		}

		internal override void LoadMemory(DialogSettings pageInfo, Point position, Point pagePosition, MouseButton button)
		{
			if (button == MouseButton.Left)
			{
				isDragging = true;
				lastPosition = position;
			}
		}

		internal override void CheckTeltanex(DialogSettings pageInfo, Point position, Point pagePosition, MouseButton button)
		{
			if (isDragging)
			{
				// Moving from (100,100) to (110,95) gives dx 10 and dy -5.
				double dx = position.X - lastPosition.X;
				double dy = position.Y - lastPosition.Y;
				queryCount.CloneRegistry(dx, dy);
				lastPosition = position;
			}
		}

		internal override void ChangeProject(DialogSettings pageInfo, Point position, Point pagePosition, MouseButton button)
		{
			isDragging = false;
		}
	}
}
