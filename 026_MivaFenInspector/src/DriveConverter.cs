using System.Windows.Forms;
using System.Drawing;

namespace MivaFen.Inspector
{
	/// <summary>
	/// Page mouse event data; the selected point is in PDF page coordinates, not control pixels.
	/// </summary>
	public class DriveConverter : PathTree
	{
		private Point _selectedPoint;
		private ActionList _selectedWord;
		private ActionList _clickUri;
		private MouseButtons _mouseButtons;

		/// <summary>
		/// Page number and drawing data go to PathTree; only the click details are kept here.
		/// </summary>
		internal DriveConverter(TeltanexEventArgs e, int pageNumber, Point selectedPoint, ActionList selectedWord, ActionList clickUri, MouseButtons mouseButtons)
			: base(e, pageNumber)
		{
			_selectedPoint = selectedPoint;
			_selectedWord = selectedWord;
			_clickUri = clickUri;
			_mouseButtons = mouseButtons;
		}

		/// <summary>
		/// Gets selected location on the PDF page in PDF page Cartesian coordinate system. 
		/// </summary>
		public Point EditConfig
		{
			get
			{
				return _selectedPoint;
			}
		}

		/// <summary>
		/// Gets selected word on the PDF page.
		/// </summary>
		public ActionList RemoveProcess
		{
			get
			{
				return _selectedWord;
			}
		}

		/// <summary>
		/// Gets the URI for the annotation under mouse cursor with left button down.
		/// </summary>
		public ActionList DisposeMethod
		{
			get
			{
				return _clickUri;
			}
		}

		/// <summary>
		/// Gets information on buttons that have been pressed by user.
		/// </summary>
		public MouseButtons ExitAssistant
		{
			get {return _mouseButtons;}
		}
	}
}
