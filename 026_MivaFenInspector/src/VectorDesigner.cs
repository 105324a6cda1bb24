using System.Windows.Forms;

namespace MivaFen.Inspector
{
	/// <summary>
	/// Event data for page mouse tracking, where a handler can decide whether the hand cursor is
	/// shown.
	/// </summary>
	public class VectorDesigner : ActivatorDesigner
	{
		private bool _showHandCursor;
		private bool _showHandCursorHotTracking;
		private NetworkScope _upContentsNode;
		private NetworkScope _showPageContentStream;

		internal VectorDesigner(ContextInvoker inspectorPane, NetworkScope upContentsNode, NetworkScope showPageContentStream)
			: base(inspectorPane)
		{
			_upContentsNode = upContentsNode;
			_showPageContentStream = showPageContentStream;
			// Defaults come from PaneManagerContextEditor.SaveLine; a handler may overwrite either
			// flag before the sender reads it back.
			_showHandCursor = PaneManagerContextEditor.SaveLine(7084) != 0;
			_showHandCursorHotTracking = PaneManagerContextEditor.SaveLine(7088) != 0;
		}

		/// <summary>
		/// Gets or sets a value indicating whether hand cursor should be shown.
		/// </summary>
		public bool OrderComponent
		{
			get
			{
				return _showHandCursor;
			}
			set
			{
				_showHandCursor = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether hand cursor should be shown when hovering over clickable areas.
		/// </summary>
		public bool ExitToolbar
		{
			get
			{
				return _showHandCursorHotTracking;
			}
			set
			{
				_showHandCursorHotTracking = value;
			}
		}

		public NetworkScope EditBuilder
		{
			get { return _upContentsNode; }
		}

		public NetworkScope FreeView
		{
			get { return _showPageContentStream; }
		}
	}
}
