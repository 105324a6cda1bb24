/*
 * A mutable record of five ints, a short and a byte, each reached through a plain property.
 * JoinEmulator resets six of the seven fields to looked-up values. ToString formats four of the
 * ints. PaneSerializer keeps arrays of these records and adds up their RemoveProcess values in its
 * EditSymbol property.
 */
namespace MivaFen.Inspector
{
	internal class EmulatorEditor
	{
		private int lineAvailable;
		private int managerInitialized;
		private int activeMessage;
		private int lastPropStore;
		private int childVariable;
		private short messageCollection;
		private byte activeManager;

		public EmulatorEditor()
		{
		}

		internal int EditConfig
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

		internal int RemoveProcess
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

		internal int DisposeMethod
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

		internal int ExitAssistant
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

		internal int EditSymbol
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

		internal short AttachNetwork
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

		internal byte ReduceDialog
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

		/// <summary>
		/// Leaves the first int (EditConfig) as it was; every other field is overwritten.
		/// </summary>
		internal void JoinEmulator()
		{
			managerInitialized = PaneManagerContextEditor.SaveLine(1401782);
			activeMessage = PaneManagerContextEditor.SaveLine(1401786);
			lastPropStore = PaneManagerContextEditor.SaveLine(1401790);
			childVariable = PaneManagerContextEditor.SaveLine(1401794);
			messageCollection = (short)PaneManagerContextEditor.SaveLine(1401798);
			activeManager = (byte)PaneManagerContextEditor.SaveLine(1401802);
		}

		public override string ToString()
		{
			// The format string, the length of the argument array, and each slot index all come
			// from lookups. The ints go in this order: ExitAssistant, EditSymbol, RemoveProcess,
			// DisposeMethod.
			string format = IconConverterContextEditor.NavigateXmlFile(102220);
			object[] args = new object[PaneManagerContextEditor.SaveLine(1401806)];
			args[PaneManagerContextEditor.SaveLine(1401810)] = lastPropStore;
			args[PaneManagerContextEditor.SaveLine(1401814)] = childVariable;
			args[PaneManagerContextEditor.SaveLine(1401818)] = managerInitialized;
			args[PaneManagerContextEditor.SaveLine(1401822)] = activeMessage;
			return string.Format(format, args);
		}
	}
}
