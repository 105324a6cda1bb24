namespace MivaFen.Render.Uwp
{
	/// <summary>
	/// Base whose members do nothing; SplitAssistant returns 0.
	/// </summary>
	internal class DatabaseDictionary
	{
		public DatabaseDictionary()
		{
		}

		internal virtual void Deploy(double x, double y, int kind)
		{
		}

		internal virtual void ClearPlugin(int value)
		{
		}

		internal virtual int SplitAssistant(ref double x, ref double y)
		{
			return 0;
		}

		internal virtual void CloneProcess()
		{
		}
	}
}
