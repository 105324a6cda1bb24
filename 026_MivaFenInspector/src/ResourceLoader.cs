/*
 * Immutable holder of eight ints set once by the constructor. Most getters return a stored value
 * as-is, and four derive counts and rounded sizes from them.
 */
namespace MivaFen.Inspector
{
	internal class ResourceLoader

	{
		private int lineAvailable;

		private int managerInitialized;

		private int activeMessage;

		private int lastPropStore;

		private int childVariable;

		private int messageCollection;

		private int activeManager;

		private int addressAvailable;

		internal ResourceLoader(int lineAvailable, int managerInitialized, int activeMessage, int lastPropStore, int childVariable, int messageCollection, int activeManager, int addressAvailable)
		{
			this.lineAvailable = lineAvailable;
			this.managerInitialized = managerInitialized;
			this.activeMessage = activeMessage;
			this.lastPropStore = lastPropStore;
			this.childVariable = childVariable;
			this.messageCollection = messageCollection;
			this.activeManager = activeManager;
			this.addressAvailable = addressAvailable;
		}

		internal int RemoveProcess
		{
			get
			{
				return lineAvailable;
			}
		}

		internal int DisposeMethod
		{
			get
			{
				return managerInitialized;
			}
		}

		internal int ExitAssistant
		{
			get
			{
				// Integer division rounds toward zero and throws DivideByZeroException when
				// lastPropStore is 0.
				return (lineAvailable - PaneManagerContextEditor.SaveLine(1237465) * lastPropStore) / lastPropStore;
			}
		}

		internal int EditSymbol
		{
			get
			{
				// Same calculation on managerInitialized and activeMessage; it throws
				// DivideByZeroException when activeMessage is 0.
				return (managerInitialized - PaneManagerContextEditor.SaveLine(1237469) * activeMessage) / activeMessage;
			}
		}

		internal int AttachNetwork
		{
			get
			{
				return activeMessage;
			}
		}

		internal int ReduceDialog
		{
			get
			{
				return lastPropStore;
			}
		}

		internal int JoinEmulator
		{
			get
			{
				// Rounds to a multiple of lastPropStore: if the numerator in ExitAssistant is 30
				// and lastPropStore is 8, ExitAssistant is 3 and this returns 24.
				return ExitAssistant * lastPropStore;
			}
		}

		internal int CopyLine
		{
			get
			{
				// Same rounding as JoinEmulator, with activeMessage as the unit and EditSymbol as
				// the count.
				return EditSymbol * activeMessage;
			}
		}

		internal int ReplaceTextFile
		{
			get
			{
				return childVariable;
			}
		}

		internal int HidePartition
		{
			get
			{
				return messageCollection;
			}
		}

		internal int DetachStore
		{
			get
			{
				return activeManager;
			}
		}

		internal int PublishReference
		{
			get
			{
				return addressAvailable;
			}
		}

	}
}
