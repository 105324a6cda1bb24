using System.Runtime.CompilerServices;

namespace MivaFen.Render.Xamarin.iOS {
	/// <summary>
	/// A reusable chain of ToolboxProvider entries. The head entry is never handed out.
	/// </summary>
	internal class ComponentSerializer {
		private ToolboxProvider head;

		private ToolboxProvider current;
		internal ComponentSerializer() => this.AllocateTextFile();

		/// <summary>
		/// Gets an extended structure instance from the pool.
		/// </summary>
		/// <param name="x">The x.</param>
		/// <param name="y">The y.</param>
		/// <param name="command">The command.</param>
		/// <returns>The next extended structure instance.</returns>
		internal ToolboxProvider ClearClient(double x, double y, int command) {
			// Entries left from an earlier pass are overwritten in place. A new entry is appended
			// only at the end of the chain, so the chain never shrinks.
			var entry = this.current.variableCount;
			if (entry == null) {
				entry = new ToolboxProvider(x, y, command);
				this.current.variableCount = entry;
			} else {
				entry.fontAvailable = x;
				entry.rootPath = y;
				entry.handlerPosition = command;
			}

			this.current = this.current.variableCount;
			return entry;
		}

		/// <summary>
		/// Resets this instance.
		/// </summary>
		internal void NavigateActivity() {
			// Returning to head makes the following calls reuse the existing entries from the
			// start.
			this.current = this.head;
		}

		/// <summary>
		/// Allocates the free entries.
		/// </summary>
		internal void AllocateTextFile() {
			// Starts a new chain, dropping all earlier entries.
			this.head = (this.current = new ToolboxProvider(0.0, 0.0, 0));
		}
	}
}
