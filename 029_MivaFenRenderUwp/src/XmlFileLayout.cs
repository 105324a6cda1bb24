namespace MivaFen.Render.Uwp
{
	/// <summary>
	/// Base whose members do nothing; SelectLine returns 0.
	/// </summary>
	internal class XmlFileLayout
	{

		public XmlFileLayout()
		{
		}

		internal virtual int SelectLine(ref double x, ref double y)
		{
			return 0;
		}

		internal virtual void SelectBitmap(int value)
		{
		}
	}
}
