#pragma warning disable 1591

namespace Mivoza.Graphics.Wpf.Aurora {
	using System.Runtime.InteropServices;

	internal class ContextManager {
		/// <summary>
		/// Sequential with no padding, since the struct is handed by value to native constructors.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		internal struct AssemblyStack {
			internal double lastPropStore;
			internal double userDataSet;
			internal double nextFilter;
			internal double generatorID;
		}

		internal AssemblyStack lastPropStore;

		internal ContextManager(double component1, double component2, double component3, double component4) {
			this.lastPropStore = new AssemblyStack();
			this.lastPropStore.lastPropStore = component1;
			this.lastPropStore.userDataSet = component2;
			this.lastPropStore.nextFilter = component3;
			this.lastPropStore.generatorID = component4;
		}

		/// <summary>
		/// Packs four components expected in 0..1 into one 32-bit value, first in the top byte,
		/// rounded to nearest. Example: (1, 0.5, 0, 1) gives 0xFF8000FF.
		/// </summary>
		internal uint ExtractEditor() {
			return (((uint)((lastPropStore.lastPropStore * byte.MaxValue) + 0.5)) << 24)
				+ (((uint)((lastPropStore.userDataSet * byte.MaxValue) + 0.5)) << 16)
				+ (((uint)((lastPropStore.nextFilter * byte.MaxValue) + 0.5)) << 8)
				+ ((uint)((lastPropStore.generatorID * byte.MaxValue) + 0.5));
		}
	}
}
