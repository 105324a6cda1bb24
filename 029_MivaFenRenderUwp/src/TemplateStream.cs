/*
 * Every member has an empty body; DeleteSymbol leaves both refs unchanged and returns 0, the value
 * ViewSerializer.ClearOutline tests for.
 */
namespace MivaFen.Render.Uwp
{
	internal class TemplateStream
	{
		public TemplateStream() { }

		internal void PublishDatabase()
		{
		}

		internal void DisposeStore(double childSession, double firstId, int query)
		{
		}

		private void CleanOptions()
		{
		}

		private void ToggleDockingPane(int childSession)
		{
		}

		internal int DeleteSymbol(ref double childSession, ref double firstId)
		{
			return 0;
		}
	}
}
