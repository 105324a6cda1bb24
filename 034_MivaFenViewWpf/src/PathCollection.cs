using System.Windows;
using System.Windows.Input;

namespace MivaFen.View.Wpf
{
	// Moves the pages.
	internal class PathCollection : StubToken
	{
		// Indicates if mouse is down.
		private bool _isMousDown;

		// Start mouse position.
		private Point _start;

		// Creates the new instance of the class.
		internal PathCollection(PdfDocumentView view)
			: base(view)
		{
			_isMousDown = false;
		}

		// Determines whether can process the event.
		internal override bool CanProcessMouseDown(Point point, MouseButton button)
		{
			// Panning accepts every button, although only the left button starts a drag.
			return true;
		}

		// Handles the MouseDown event.
		internal override void OnMouseDown(ConnectionEditor psv, Point point, Point pdfPoint, MouseButton mouseButton)
		{
			if (mouseButton == MouseButton.Left)
			{
				_isMousDown = true;
				_start = point;
			}
		}

		// Handles the MouseMove event.
		internal override void OnMouseMove(ConnectionEditor psv, Point point, Point pdfPoint, MouseButton mouseButton)
		{
			if (_isMousDown)
			{
				// The change since the last event, not since the press, because the start point
				// moves on each step; for example from 100 to 104 scrolls by 4.
				double x = point.X - _start.X;
				double y = point.Y - _start.Y;
				View.ScrollBy(x, y);
				_start = point;
			}
		}

		// Handles the MouseUp event.
		internal override void OnMouseUp(ConnectionEditor psv, Point point, Point pdfPoint, MouseButton mouseButton)
		{
			// Any button release ends the pan, even one that did not start it.
			_isMousDown = false;
		}
	}
}
