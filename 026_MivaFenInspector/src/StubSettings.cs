namespace MivaFen.Inspector {
	/// <summary>
	/// Provides an abstract type for a <see cref="StubSettings"/> object that contains a custom container settings.
	/// </summary>
	public abstract class StubSettings {
		/// <summary>
		/// Initializes a new instance of the <see cref="StubSettings"/> class.
		/// </summary>
		protected StubSettings() { 
			
		}
		/// <summary>
		/// Calculates the pane width available for the given pane.
		/// </summary>
		internal virtual int AttachDrive(System.Collections.Generic.List<ViewerPage> panes, int paneIndex, int availableWidth, double scale) {
			// The base configurator gives no width. Subclasses that size panes override this.
			return 0;
		}
		/// <summary>
		/// Obtains the range of arranged frame panes.
		/// </summary>
		internal virtual void EditConfig(System.Collections.Generic.List<ViewerPage> panes, out int firstPaneIndex, out int lastPaneIndex) {
			// By default every pane is in range, with an exclusive end.
			firstPaneIndex = 0;
			lastPaneIndex = panes.Count;
		}
		/// <summary>
		/// Arranges given frame panes and shifts them to its new position.
		/// </summary>
		internal virtual void RemoveProcess(System.Collections.Generic.List<ViewerPage> panes, int offsetX, int offsetY) {
			// This moves every pane from its computed layout position by the offset. It assumes
			// the layout positions have already been set.
			for (int index = 0; index < panes.Count; index++) {
				panes[index].X = offsetX + panes[index].TestOutline;
				panes[index].Y = offsetY + panes[index].ExtractOutline;
			}
		}
		/// <summary>
		/// Obtains the minimum container size required for the parent container.
		/// </summary>
		internal virtual System.Drawing.Size ToggleDatabase(System.Collections.Generic.List<ViewerPage> panes, int paneIndex, int spacingX, int spacingY) {
			// The base returns the default size, meaning no minimum.
			return default(System.Drawing.Size);
		}

		/// <summary>
		/// Determines whether the frame pane was iterated by the configurator
		///  inside the <see cref="EditConfig"/> method.
		/// </summary>
		internal virtual bool DisposeMethod(int paneIndex) { 
			// The base reports no pane as belonging to the arranged range.
			return false;
		}
	}
}
