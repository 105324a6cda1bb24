namespace MivaFen.Render.Xamarin.iOS {
	/// <summary>
	/// Base vertex generator: every member does nothing and Detach returns 0. IconStream clears it,
	/// adds a run of vertices, rewinds it and then reads its output.
	/// </summary>
	internal class OptionsType {
		public OptionsType() {
		}

		/// <summary>
		/// Adds a vertex with the specified command.
		/// </summary>
		internal virtual void HideAspect(double x, double y, int command) {
		}

		/// <summary>
		/// Rewinds the generated vertices.
		/// </summary>
		/// <param name="pathId">The path id.</param>
		internal virtual void RegisterPlugin(int pathId) {
		}

		/// <summary>
		/// Gets the next generated vertex.
		/// </summary>
		/// <param name="x">The x.</param>
		/// <param name="y">The y.</param>
		/// <returns>The vertex command.</returns>
		internal virtual int Detach(ref double x, ref double y) {
			return 0;
		}

		/// <summary>
		/// Removes all vertices.
		/// </summary>
		internal virtual void ConnectAction() {
		}
	}
}
