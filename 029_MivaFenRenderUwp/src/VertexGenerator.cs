namespace MivaFen.Render.Uwp
{
	/// <summary>
	/// Base whose members do nothing; GetVertex returns 0.
	/// </summary>
	internal class VertexGenerator
	{
		public VertexGenerator()
		{
		}

		internal virtual void AddVertex(double x, double y, int command)
		{
		}

		internal virtual void Rewind(int pathId)
		{
		}

		internal virtual int GetVertex(ref double x, ref double y)
		{
			return 0;
		}

		internal virtual void RemoveAll()
		{
		}
	}
}
