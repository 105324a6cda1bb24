/*
 * Plain mutable holder for five values: a MenuSettings, a GroupLoader, a uint, a double and an
 * int. Each value has a get/set property with no checks, so callers read back exactly what was
 * last assigned. Nothing links the values to each other, and a new instance starts with nulls and
 * zeros.
 */
namespace MivaFen.Inspector
{
	internal class PageQueue
	{
		private MenuSettings lineAvailable;
		private GroupLoader managerInitialized;
		private uint activeMessage;
		private double lastPropStore;
		private int childVariable;

		internal PageQueue() {
		}

		internal MenuSettings AttachDrive {
			get {
				return lineAvailable;
			}
			set {
				lineAvailable = value;
			}
		}

		internal GroupLoader ToggleDatabase {
			get {
				return managerInitialized;
			}
			set {
				managerInitialized = value;
			}
		}

		internal uint EditConfig {
			get {
				return activeMessage;
			}
			set {
				activeMessage = value;
			}
		}

		internal double RemoveProcess {
			get {
				return lastPropStore;
			}
			set {
				lastPropStore = value;
			}
		}

		internal int DisposeMethod {
			get {
				return childVariable;
			}
			set {
				childVariable = value;
			}
		}
	}
}
