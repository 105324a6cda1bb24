namespace MivaFen.Render.Uwp
{
	/// <summary>
	/// Base whose members do nothing; Vertex returns 0.
	/// </summary>
	internal class VertexSource
	{

		public VertexSource()
		{
		}

		internal virtual int Vertex(ref double x, ref double y)
		{
			return 0;
		}

		internal virtual void Rewind(int pathId)
		{
		}
	}
}
