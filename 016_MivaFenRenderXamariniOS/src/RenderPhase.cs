namespace MivaFen.Render.Xamarin.iOS {
	/// <summary>
	/// Members get implicit values in declaration order, so Initial is zero.
	/// </summary>
	internal enum RenderPhase {
		Initial,
		Prepared,
		Running,
		Completed,
		Cancelled
	}
}
