/*
 * Holds a detached flag and two byte buffers sized by PaneManagerContextEditor.SaveLine at
 * construction; the properties return the same two arrays on every call.
 */
namespace MivaFen.Inspector {
	internal class FormSettings {
		public bool DetachDirectory {
			get {
				return detached;
			}
			set {
				detached = value;
			}
		}

		private bool detached;

		private readonly byte[] firstBuffer = new byte[PaneManagerContextEditor.SaveLine(2690486)];
		private readonly byte[] secondBuffer = new byte[PaneManagerContextEditor.SaveLine(2690490)];

		internal FormSettings() {
		}

		internal byte[] UnregisterDirectory {
			get {
				return firstBuffer;
			}
		}

		internal byte[] JoinControl {
			get {
				return secondBuffer;
			}
		}
	}
}
