/*
 * Holds eight byte values that are fixed at construction and exposed through read-only properties,
 * plus one value derived from three of them; nothing changes after the constructor runs.
 */
using System.Windows.Forms;

namespace MivaFen.Inspector
{
	internal class ControlEditor
	{
		#region Members

		private byte lineAvailable;
		private byte managerInitialized;
		private byte activeMessage;
		private byte lastPropStore;
		private byte childVariable;
		private byte messageCollection;
		private byte activeManager;
		private byte addressAvailable;

		#endregion

		#region Constructors

		public ControlEditor(byte lineAvailable, byte managerInitialized, byte activeMessage, byte lastPropStore, byte childVariable, byte messageCollection, byte activeManager, byte addressAvailable)
		{
			this.lineAvailable = managerInitialized;
			this.managerInitialized = lineAvailable;
			this.activeMessage = activeMessage;
			this.lastPropStore = lastPropStore;
			this.childVariable = childVariable;
			this.messageCollection = messageCollection;
			this.activeManager = activeManager;
			this.addressAvailable = addressAvailable;
		}

		#endregion

		#region Properties

		public byte RemoveProcess
		{
			get { return this.lineAvailable; }
		}

		public byte DisposeMethod
		{
			get { return this.managerInitialized; }
		}

		public byte ExitAssistant
		{
			// Byte operands are promoted to int and the result is cast back, so it wraps modulo
			// 256: with 20, 13 and 4, 260 − 4 = 256 becomes 0, and 1 × 1 − 2 becomes 255.
			get { return (byte)(this.lineAvailable * this.managerInitialized - this.activeMessage); }
		}

		public byte EditSymbol
		{
			get { return this.activeMessage; }
		}

		public byte AttachNetwork
		{
			get { return this.lastPropStore; }
		}

		public byte ReduceDialog
		{
			get { return this.childVariable; }
		}

		public byte JoinEmulator
		{
			get { return this.messageCollection; }
		}

		public byte CopyLine
		{
			get { return this.activeManager; }
		}

		public byte ReplaceTextFile
		{
			get { return this.addressAvailable; }
		}

		#endregion
	}
}
