/*
 * Holds seven on/off switches, each a public property over its own private field, with every
 * member hidden from editor completion by EditorBrowsable. The constructor seeds six of them from
 * PaneManagerContextEditor.SaveLine, where any non-zero result means true. The field behind
 * AttachNetwork is not set there and starts false. After construction the properties are plain
 * reads and writes with no checks or side effects.
 */
using System.ComponentModel;

namespace MivaFen.Inspector
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class ConfigEditor
	{
		private bool lineAvailable;

		private bool managerInitialized;

		private bool activeMessage;

		private bool lastPropStore;

		private bool childVariable;

		private bool messageCollection;

		private bool activeManager;

		[EditorBrowsable(EditorBrowsableState.Never)]
		public ConfigEditor()
		{
			// Each lookup becomes a bool by comparing with zero, so any non-zero result, negative
			// included, gives true; the assignment order here differs from the field order but no
			// step depends on another.
			lineAvailable = PaneManagerContextEditor.SaveLine(1075439) != 0;
			activeMessage = PaneManagerContextEditor.SaveLine(1075443) != 0;
			lastPropStore = PaneManagerContextEditor.SaveLine(1075447) != 0;
			childVariable = PaneManagerContextEditor.SaveLine(1075451) != 0;
			activeManager = PaneManagerContextEditor.SaveLine(1075455) != 0;
			managerInitialized = PaneManagerContextEditor.SaveLine(1075459) != 0;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool EditConfig
		{
			get
			{
				return lineAvailable;
			}
			set
			{
				lineAvailable = value;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool RemoveProcess
		{
			get
			{
				return managerInitialized;
			}
			set
			{
				managerInitialized = value;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool DisposeMethod
		{
			get
			{
				return activeMessage;
			}
			set
			{
				activeMessage = value;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ExitAssistant
		{
			get
			{
				return lastPropStore;
			}
			set
			{
				lastPropStore = value;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool EditSymbol
		{
			get
			{
				return childVariable;
			}
			set
			{
				childVariable = value;
			}
		}

		/// <summary>
		/// AttachNetwork reads messageCollection, the one flag the constructor leaves at its
		/// default false until this setter runs.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool AttachNetwork
		{
			get
			{
				return messageCollection;
			}
			set
			{
				messageCollection = value;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ReduceDialog
		{
			get
			{
				return activeManager;
			}
			set
			{
				activeManager = value;
			}
		}
	}
}
