/*
 * Carries the data for a click in a pane: the click point, two ActionList values and two
 * NetworkScope values, all fixed at construction and read-only. It also holds two writable flags.
 * Their starting values come from PaneManagerContextEditor.SaveLine, and code that receives the
 * object can change them.
 */
using System.Drawing;
using System.Windows.Forms;

namespace MivaFen.Inspector
{
	public class MenuItemResolver : ActivatorDesigner
	{
		private Point _clickPoint;
		private ActionList _selectedWord;
		private ActionList _contextMenuPointer;
		private bool _showClickedWord;
		private bool _showMenu;
		private NetworkScope _showSelectedStatement;
		private NetworkScope _showFunctionPointer;

		internal MenuItemResolver(ContextInvoker inspectorPane,
			Point clickPoint,
			ActionList selectedWord,
			ActionList contextMenuPointer,
			NetworkScope showSelectedStatement,
			NetworkScope showFunctionPointer)
			: base(inspectorPane)
		{
			_clickPoint = clickPoint;
			_selectedWord = selectedWord;
			_contextMenuPointer = contextMenuPointer;
			_showSelectedStatement = showSelectedStatement;
			_showFunctionPointer = showFunctionPointer;
			// Each flag starts from an int returned by SaveLine, and comparing it with zero turns
			// that int into a bool.
			_showClickedWord = PaneManagerContextEditor.SaveLine(7076) != 0;
			_showMenu = PaneManagerContextEditor.SaveLine(7080) != 0;
		}

		/// <summary>
		/// Gets click point.
		/// </summary>
		public Point HidePartition
		{
			get { return _clickPoint; }
		}

		public ActionList DetachStore
		{
			get { return _selectedWord; }
		}

		public ActionList PublishReference
		{
			get { return _contextMenuPointer; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether clicked word should be selected.
		/// </summary>
		public bool AddAssembly
		{
			// The getter returns whatever a handler last set, or the constructor's
			// SaveLine-derived value if nothing set it.
			get { return _showClickedWord; }
			set { _showClickedWord = value; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether context menu should be shown.
		/// </summary>
		public bool CopyMethod
		{
			// Like AddAssembly, this has a setter, unlike the other members.
			get { return _showMenu; }
			set { _showMenu = value; }
		}

		public NetworkScope DisposeGroup
		{
			get { return _showSelectedStatement; }
		}

		public NetworkScope SaveAspect
		{
			get { return _showFunctionPointer; }
		}
	}
}
