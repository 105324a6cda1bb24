namespace MivaFen.Inspector
{
	/// <summary>
	/// A brush: the colour (SaveLine) a shape is filled with. Written from its callers and from
	/// BuilderFactory, which derives from it and narrows the colour it takes.
	/// </summary>
	public class FormFactory
	{
		protected MenuType lineAvailable;

		public FormFactory(MenuType lineAvailable)
		{
			this.SaveLine = lineAvailable;
		}

		public virtual MenuType SaveLine
		{
			get { return lineAvailable; }
			set { lineAvailable = value; }
		}
	}
}
