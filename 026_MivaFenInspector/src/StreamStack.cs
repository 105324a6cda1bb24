/*
 * Adds three flags read through SaveStub, AttachConnection and SearchControl; this class never
 * assigns them, so they stay false, and construction is left to MemoryLoader.
 */
using System.Xml.Schema;
namespace MivaFen.Inspector {
	internal class StreamStack : MemoryLoader {

		bool activeMessage;
		bool lastPropStore;
		bool childVariable;

		internal StreamStack(TextFileStack lineAvailable, byte[] managerInitialized) : base(lineAvailable,managerInitialized) {
		}

		internal bool SaveStub {
			get {
				return this.activeMessage;
			}
		}

		internal bool AttachConnection {
			get {
				return this.lastPropStore;
			}
		}

		internal bool SearchControl {
			get {
				return this.childVariable;
			}
		}
	}

}
